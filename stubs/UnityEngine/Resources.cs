// Stand-in for the Unity engine: Resources, loading files from the Resources folder beside the program.
// Load("A/B") finds Resources/A/B.<ext> (case ignored); the extension picks the type:
//   .prefab -> GameObject template (not in the scene: not found by Find/FindObjectsOfType, no Awake until instantiated)
//   .png .jpg .tga .psd -> Texture2D   .mat -> Material   .wav .mp3 .ogg .aif -> AudioClip
//   .txt .bytes .xml .json -> TextAsset holding the file's text
// Missing -> null. The same path returns the same object each time, as in Unity.
// A prefab is a plain text file, one setting a line; "#" starts a comment line. Lines of the root object
// start in column 0; the lines of a child are indented more than its "child:" line (tabs or spaces).
//   name: Achievements                 object name (default: the file name)
//   tag: Player                        tag
//   layer: 8                           layer
//   active: false                      inactive (default true)
//   position: 0 1 2                    local position
//   rotation: 0 90 0                   local rotation as Euler angles in degrees
//   scale: 1 1 1                       local scale
//   component: AchievementsControl     adds a component; the class name (game or UnityEngine), any namespace
//   field: Coin.value = 5              sets a public field of that component (only those reach clones, as in Unity):
//                                      a number, bool, string, enum, "x y z" Vector3, "r g b a" Color, a Resources path for an asset field, or the name of an object in
//                                      this prefab for a GameObject, Transform or component field
//   child: CoinObject                  adds a child object
// Public Texture, Texture2D, Material, AudioClip and GUISkin fields the prefab leaves null get a blank placeholder named after the field;
// a public Material[] left null gets one such material (Unity's serializer never leaves a public array null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static Object Load(string path)
		{
			Object found;
			if (cache.TryGetValue(path, out found)) return found;
			string file = FindFile(path);
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".prefab") found = LoadPrefab(file, name);
			else if (ext == ".png" || ext == ".jpg" || ext == ".tga" || ext == ".psd") found = Blank(typeof(Texture2D), name);
			else if (ext == ".mat") found = Blank(typeof(Material), name);
			else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg" || ext == ".aif") found = Blank(typeof(AudioClip), name);
			else if (ext == ".txt" || ext == ".bytes" || ext == ".xml" || ext == ".json")
			{
				TextAsset text = (TextAsset)Blank(typeof(TextAsset), name);
				text.text = File.ReadAllText(file);
				found = text;
			}
			cache[path] = found;
			return found;
		}

		public static void UnloadUnusedAssets() { }

		static string FindFile(string path)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return null;
			foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
				string bare = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
				if (string.Equals(bare, path, StringComparison.OrdinalIgnoreCase) && Path.GetExtension(rel) != ".meta") return file;
			}
			return null;
		}

		static Object Blank(Type type, string name)
		{
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		static GameObject LoadPrefab(string file, string name)
		{
			GameObject root = new GameObject(name, false);
			// Each entry: the indent of the "child:" line that made the object (-1 for the root).
			List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
			stack.Add(new KeyValuePair<int, GameObject>(-1, root));
			List<string[]> fields = new List<string[]>();
			List<GameObject> all = new List<GameObject>();
			all.Add(root);
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int indent = raw.Length - raw.TrimStart().Length;
				while (stack[stack.Count - 1].Key >= indent) stack.RemoveAt(stack.Count - 1);
				GameObject go = stack[stack.Count - 1].Value;
				int colon = line.IndexOf(':');
				string key = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
				switch (key)
				{
					case "name": go.name = value; break;
					case "tag": go.tag = value; break;
					case "layer": go.layer = int.Parse(value); break;
					case "active": go.activeSelf = bool.Parse(value); break;
					case "position": go.transform.localPosition = ParseVector(value); break;
					case "rotation": go.transform.localRotation = Quaternion.Euler(ParseVector(value)); break;
					case "scale": go.transform.localScale = ParseVector(value); break;
					case "component": go.AddComponent(FindType(value)); break;
					case "field": fields.Add(new string[] { all.IndexOf(go).ToString(), value }); break;
					case "child":
						GameObject child = new GameObject(value, false);
						child.transform.Link(go.transform);
						all.Add(child);
						stack.Add(new KeyValuePair<int, GameObject>(indent, child));
						break;
					default: throw new FormatException(file + ": unknown line \"" + line + "\"");
				}
			}
			foreach (string[] f in fields) SetField(all[int.Parse(f[0])], f[1], all);
			foreach (GameObject go in all)
				foreach (Component c in go.components) FillPlaceholders(c);
			return root;
		}

		// "Type.field = value"
		static void SetField(GameObject go, string spec, List<GameObject> all)
		{
			int eq = spec.IndexOf('=');
			string target = spec.Substring(0, eq).Trim(), value = spec.Substring(eq + 1).Trim();
			int dot = target.LastIndexOf('.');
			Component c = go.GetComponent(FindType(target.Substring(0, dot)));
			FieldInfo f = c.GetType().GetField(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public);
			f.SetValue(c, ParseValue(f.FieldType, value, all));
		}

		static object ParseValue(Type type, string value, List<GameObject> all)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(string)) return value.Trim('"');
			if (type == typeof(int)) return int.Parse(value, inv);
			if (type == typeof(float)) return float.Parse(value, inv);
			if (type == typeof(bool)) return bool.Parse(value);
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(Vector3)) return ParseVector(value);
			if (type == typeof(Color))
			{
				string[] p = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				return new Color(float.Parse(p[0], inv), float.Parse(p[1], inv), float.Parse(p[2], inv), p.Length > 3 ? float.Parse(p[3], inv) : 1f);
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject named = all.Find(g => g.name == value);
				if (type == typeof(GameObject)) return named;
				return named.GetComponent(type);
			}
			return Load(value);
		}

		static Vector3 ParseVector(string value)
		{
			string[] p = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			CultureInfo inv = CultureInfo.InvariantCulture;
			return new Vector3(float.Parse(p[0], inv), float.Parse(p[1], inv), float.Parse(p[2], inv));
		}

		static void FillPlaceholders(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if ((t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Material) || t == typeof(AudioClip) || t == typeof(GUISkin)) && f.GetValue(c) == null)
					f.SetValue(c, Blank(t, f.Name));
				if (t == typeof(Material[]) && f.GetValue(c) == null) f.SetValue(c, new Material[] { (Material)Blank(typeof(Material), f.Name) });
			}
		}

		// A component class by name, from any loaded assembly (the game's included).
		static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type t in all)
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) found = t;
			}
			if (found == null) throw new TypeLoadException("Resources: no component class named " + name);
			types[name] = found;
			return found;
		}
	}
}
