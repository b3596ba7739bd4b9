// Stand-in for the Unity engine: the frame loop that the Unity player runs, and the host/test API.
// Stand-in-only public members (not in Unity):
//   Engine.Reset()              clears the scene, kept objects, coroutines, PlayerPrefs, Time, the level name,
//                               the Resources cache, Input, Screen and GUI state, and errors
//   Engine.Frame()              runs one frame
//   Engine.Run(float seconds)   runs frames for that many seconds of frame time
//   Engine.frameTime            seconds per frame (default 1/30)
//   Engine.SendMessage(go, method, arg)  calls a message (OnTriggerEnter...) on each component of go that declares it
//   Engine.errors               exceptions thrown by message methods and coroutines (logged, as Unity does, and kept here)
//   new GameObject(name)        an active object with a Transform in the current scene
//   PlayerPrefs.Load(file), PlayerPrefs.SaveTo(file)  read and write the store as a file (the start program)
// Input, Screen and GUI name their own stand-in-only members at the top of their files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 1f / 30f;
		public static List<Exception> errors = new List<Exception>();

		// Every GameObject in the current scene, oldest first.
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int frameCount;
		internal static string pendingLevel;
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset()
		{
			// The scene ends as a level load ends it: OnDisable first.
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && go.activeInHierarchy) Sleep(go);
			foreach (GameObject go in objects) go.inScene = false;
			objects = new List<GameObject>();
			routines.Clear();
			errors.Clear();
			pendingLevel = null;
			frameCount = 0;
			frameTime = 1f / 30f;
			Time.timeScale = 1f;
			Time.time = 0f;
			Time.deltaTime = frameTime;
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = "";
			Resources.cache.Clear();
			Input.Clear();
			Screen.Reset();
			GUI.Clear();
		}

		// One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines.
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			// Fixed steps follow scaled time, so none run while paused.
			if (Time.deltaTime > 0f) Broadcast("FixedUpdate");
			Broadcast("Update");
			Resume(false);
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			Resume(true);
			Input.NextFrame();
			if (pendingLevel != null) LoadPending();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / frameTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void SendMessage(GameObject go, string method, object arg)
		{
			foreach (Component c in go.components.ToArray())
				Call(c, method, new object[] { arg });
		}

		// The most derived declaration of a message, public or not, cached per type.
		static MethodInfo FindMessage(Type type, string name)
		{
			MethodInfo found;
			if (messages.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			messages[(type, name)] = found;
			return found;
		}

		static void Call(Component c, string message, object[] args)
		{
			MethodInfo m = FindMessage(c.GetType(), message);
			if (m == null) return;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : (args ?? new object[1]));
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Report(c.GetType().Name + "." + message, e.InnerException);
			}
		}

		// Unity logs an exception from a script and carries on.
		static void Report(string where, Exception e)
		{
			errors.Add(e);
			// The first stack line outside the engine names the script's line.
			string at = "";
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
				if (at == "" || at.StartsWith("at UnityEngine.")) at = line.Trim();
			Debug.LogError(e.GetType().Name + " in " + where + ": " + e.Message + " " + at);
		}

		static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.enabled;
		}

		static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(root);
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
			return list;
		}

		// Awake (once) and OnEnable for the active components of a newly active hierarchy.
		internal static void Wake(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
				foreach (Component c in go.components.ToArray())
					if (go.activeInHierarchy) WakeComponent(c);
		}

		internal static void WakeComponent(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake", null);
			}
			if (!c.enableSent && IsEnabled(c) && c.gameObject.activeInHierarchy)
			{
				c.enableSent = true;
				Call(c, "OnEnable", null);
			}
		}

		// OnDisable for a hierarchy about to go inactive.
		internal static void Sleep(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
				foreach (Component c in go.components.ToArray())
					if (c.enableSent)
					{
						c.enableSent = false;
						Call(c, "OnDisable", null);
					}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled != b.enableSent)
			{
				b.enableSent = b.enabled;
				Call(b, b.enabled ? "OnEnable" : "OnDisable", null);
			}
		}

		// Start runs once, before the first update, for enabled components on active objects.
		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (GameObject go in objects.ToArray())
					foreach (Component c in go.components.ToArray())
						if (c.awoken && !c.started && IsEnabled(c) && go.activeInHierarchy)
						{
							c.started = true;
							any = true;
							Call(c, "Start", null);
						}
			}
		}

		static void Broadcast(string message)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c.started && IsEnabled(c) && go.activeInHierarchy) Call(c, message, null);
		}

		// Drops every object whose root was not kept by DontDestroyOnLoad. No scene data exists.
		static void LoadPending()
		{
			string level = pendingLevel;
			pendingLevel = null;
			List<GameObject> keep = new List<GameObject>();
			List<string> kept = new List<string>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.Root().gameObject.kept)
				{
					keep.Add(go);
					if (go.transform.parent == null) kept.Add(go.name);
				}
				else if (go.transform.parent == null && go.activeInHierarchy) Sleep(go);
			}
			foreach (GameObject go in objects)
				if (!keep.Contains(go)) go.inScene = false;
			objects = keep;
			routines.RemoveAll(r => !r.owner.gameObject.inScene);
			Application.loadedLevelName = level;
			Debug.Log("Loaded level \"" + level + "\": no scene data exists, so it holds only the objects kept by DontDestroyOnLoad ("
				+ (kept.Count == 0 ? "none" : string.Join(", ", kept)) + ").");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.stack.Push(routine);
			Step(r);
			if (!r.done) routines.Add(r);
			return r.handle;
		}

		// Runs a coroutine to its next yield; nested IEnumerators run inline.
		static void Step(Routine r)
		{
			while (true)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Report(r.owner.GetType().Name + " coroutine", e);
					r.done = r.handle.done = true;
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { r.done = r.handle.done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				r.frame = frameCount;
				if (y is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		// Resumes the coroutines that are ready; endOfFrame is the phase after OnGUI.
		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				bool ready;
				if (r.wait is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || r.frame == frameCount) ready = false;
				else if (r.wait is WaitForSeconds) ready = Time.time >= r.until;
				else if (r.wait is Coroutine) ready = ((Coroutine)r.wait).done;
				else ready = true;
				if (!ready) continue;
				Step(r);
				if (r.done) routines.Remove(r);
			}
		}

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public int frame;
			public float until;
			public bool done;
			public Coroutine handle = new Coroutine();
		}
	}
}
