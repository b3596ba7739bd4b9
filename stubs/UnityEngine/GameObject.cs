// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		// False for prefab templates loaded by Resources and for objects dropped by a level load.
		internal bool inScene;
		// Set on a root by DontDestroyOnLoad.
		internal bool kept;
		Transform trans;
		string tagName = "Untagged";

		// Stand-in-only: an active object with a Transform in the current scene.
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			trans = new Transform();
			Attach(trans);
			if (inScene) Engine.objects.Add(this);
		}

		public Transform transform { get { return trans; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the Tag Manager.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool CompareTag(string tag) { return tagName == tag; }

		internal bool activeInHierarchy
		{
			get { return inScene && activeSelf && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		// Finds an active object in the scene by name.
		public static GameObject Find(string name)
		{
			// Only an exact name is matched here, unlike Unity, where a name containing '/' is
			// followed as a path through the hierarchy.
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			if (value)
			{
				activeSelf = true;
				if (activeInHierarchy) Engine.Wake(this);
			}
			else
			{
				if (activeInHierarchy) Engine.Sleep(this);
				activeSelf = false;
			}
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (activeInHierarchy) Engine.WakeComponent(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		// By class name ("Token", "GameControl").
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type) return c;
			return null;
		}

		internal T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		// Depth first, the object itself first; inactive children are skipped.
		public Component GetComponentInChildren(Type t)
		{
			Component c = GetComponent(t);
			if (c != null) return c;
			foreach (Transform child in trans.children)
			{
				if (!child.gameObject.activeSelf) continue;
				c = child.gameObject.GetComponentInChildren(t);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			Collect(typeof(T), found);
			T[] result = new T[found.Count];
			for (int i = 0; i < result.Length; i++) result[i] = (T)found[i];
			return result;
		}

		internal Component[] GetComponentsInChildren(Type t)
		{
			List<Component> found = new List<Component>();
			Collect(t, found);
			return found.ToArray();
		}

		void Collect(Type t, List<Component> found)
		{
			foreach (Component c in components)
				if (t.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in trans.children)
				if (child.gameObject.activeSelf) child.gameObject.Collect(t, found);
		}
	}
}
