// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null rules, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// This gives the short type name, as in "Cube (GameObject)", where Unity writes the full
		/// name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.destroyQueue.Add(obj);
		}

		// Destroyed at the end of the frame in which t seconds of game time have passed.
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) Destroy(obj);
			else Engine.destroyAt[obj] = Time.time + t;
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) Engine.kept.Add(go.transform.root.gameObject);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			return all.Length > 0 ? (T)all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return FindAllOfType(type, false);
		}

		internal static Object[] FindAllOfType(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.Objects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T copy = (T)Clone(original, parent);
			Transform t = copy is GameObject ? ((GameObject)(Object)copy).transform : (copy as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Engine.Quietly(() => CloneHierarchy(source, map));
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.transform.SetParentQuiet(parent, false);
			root.transform.localPosition = source.transform.localPosition;
			root.transform.localRotation = source.transform.localRotation;
			root.transform.localScale = source.transform.localScale;
			if (root.activeInHierarchy) Engine.Activate(root);
			return map[original];
		}

		// A copy of an asset; assets holding arrays or tables copy them too.
		internal virtual Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			copy.activeSelfValue = source.activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			source.transform.CopyLocal(copy.transform);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component added = copy.AddComponent(c.GetType());
				map[c] = added;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneHierarchy(child.gameObject, map);
				childCopy.transform.SetParentQuiet(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			// The walk stops before Behaviour, so its private enabled flag is not copied. A cloned
			// Behaviour keeps the enabled state that AddComponent gave it, while Unity's
			// Instantiate keeps a disabled component disabled.
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					object value;
					if (CopyValue(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null || type.IsPrimitive || type.IsEnum || value is string) return true;
			if (value is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped)) copy = mapped;
				return true;
			}
			// Any struct is copied as it stands, whereas Unity copies only structs it can
			// serialize and leaves a field of any other struct at its default.
			if (type.IsValueType) return true;
			if (type.IsArray)
			{
				if (type.GetArrayRank() != 1) return false;
				Array source = (Array)value;
				Array result = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object item;
					if (CopyValue(source.GetValue(i), type.GetElementType(), map, out item)) result.SetValue(item, i);
				}
				copy = result;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value;
				IList result = (IList)Activator.CreateInstance(type);
				Type item = type.GetGenericArguments()[0];
				foreach (object o in source)
				{
					object c;
					CopyValue(o, item, map, out c);
					result.Add(c);
				}
				copy = result;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
			{
				copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object v;
					if (CopyValue(f.GetValue(value), f.FieldType, map, out v)) f.SetValue(copy, v);
				}
				return true;
			}
			return false;
		}
	}
}
