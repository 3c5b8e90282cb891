// Part of the engine stand-in: Object.Instantiate as Unity does it for a prefab — the whole hierarchy is copied,
// components get the fields Unity would serialize (public ones: values, Unity objects, arrays and
// lists of them, [Serializable] classes), references inside the original point at their copies, and every other
// field keeps the clone's own initialiser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool loading = Engine.Loading;
			Engine.Loading = true;		// 全部そろってから Awake
			GameObject root = Copy(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
				if (kv.Key is Component) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			Engine.Loading = loading;
			if (!loading && root.activeInHierarchy) Engine.Activated(root);
			return root;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
			if (!src.activeSelf) go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Transform t in src.transform.children) Copy(t.gameObject, go.transform, map);
			return go;
		}

		static bool EngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || f.Name == "parentT") continue;
					bool engine = EngineType(t);
					// Non-public fields of game scripts are never copied here, even with
					// [SerializeField]; Unity copies those too.
					if (!engine && !f.IsPublic) continue;
					object v = f.GetValue(src);
					if (engine ? v is Coroutine : !Serializable(f.FieldType)) continue;
					f.SetValue(dst, Value(v, map));
				}
			Behaviour b = src as Behaviour;
			if (b != null) ((Behaviour)dst).enabled = b.enabled;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (EngineType(t) && t.IsValueType) return true;
			return t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Value(object v, Dictionary<Object, Object> map)
		{
			// A null [Serializable] class field stays null in the clone; Unity's serializer gives
			// such a field a new instance.
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in list) copy.Add(Value(e, map));
				return copy;
			}
			if (t.IsValueType && EngineType(t)) return v;
			object clone = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(clone, Value(f.GetValue(v), map));
			return clone;
		}
	}
}
