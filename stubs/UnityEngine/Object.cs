// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";

		// A component shares its GameObject's name, as in Unity.
		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : objectName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
		}

		// Nothing is destroyed in the game, so these are plain null tests.
		public static implicit operator bool(Object o) { return (object)o != null; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !ReferenceEquals(a, b); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			GameObject root = RootOf(original);
			if (root == null) return CopyAsset(original);
			return Clone(original, root, root.transform.position, root.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject root = RootOf(original);
			if (root == null) return CopyAsset(original);
			// new Quaternion() is all zeros; Unity treats it as no rotation.
			if (rotation.x == 0f && rotation.y == 0f && rotation.z == 0f && rotation.w == 0f) rotation = Quaternion.identity;
			return Clone(original, root, position, rotation);
		}

		// Live, active objects of the type as a typed array, newest first.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			List<GameObject> all = Engine.objects;
			for (int i = all.Count - 1; i >= 0; i--)
			{
				if (!all[i].activeInHierarchy) continue;
				foreach (Component c in all[i].components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// Keeps the object's whole root GameObject across level loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null) go = ((Component)target).gameObject;
			go.transform.Root().gameObject.kept = true;
		}

		static GameObject RootOf(Object o)
		{
			if (o == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (o is GameObject) return (GameObject)o;
			if (o is Component) return ((Component)o).gameObject;
			return null;
		}

		// Assets (materials and the like) are copied field by field.
		static Object CopyAsset(Object original)
		{
			Object copy = (Object)original.MemberwiseClone();
			copy.objectName = original.objectName + "(Clone)";
			return copy;
		}

		// Deep-copies the hierarchy; references into it are remapped to the copy, then the copy wakes.
		static Object Clone(Object original, GameObject root, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(root, map);
			copy.name = root.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			Engine.Wake(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.activeSelf = source.activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			Transform from = source.transform, to = copy.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in from.children)
				CopyTree(child.gameObject, map).transform.Link(to);
			return copy;
		}

		// The engine's own components copy whole. A script copies what Unity serializes: its public fields
		// (not [NonSerialized] or readonly) of values, strings, engine types, and arrays or Lists of those.
		// Its other fields keep what the new object was built with, so clones share no private state.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (engine || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serialized(f.FieldType)))
						f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static bool Serialized(Type type)
		{
			if (type.IsArray) return Serialized(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(type.GetGenericArguments()[0]);
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.Assembly == typeof(Object).Assembly;
		}

		// In-hierarchy references point into the copy; arrays, lists and dictionaries get new containers.
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in (IDictionary)value) dict[e.Key] = Remap(e.Value, map);
				return dict;
			}
			return value;
		}
	}
}
