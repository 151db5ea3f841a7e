// Stand-in for the Unity engine's serialization as Instantiate and the scene loader use it: serialized
// fields (public or [SerializeField]) are copied, references inside a cloned tree point at the clone's own
// objects, and [Serializable] class fields, arrays and lists are never null on a component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly object Skip = new object();
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type ty = type; ty != null && ty != typeof(Component) && ty != typeof(Object) && ty != typeof(object); ty = ty.BaseType)
			{
				bool stub = ty.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in ty.GetFields(Fields))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.Name.Contains("k__BackingField")) continue;
					yield return f;
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& !t.IsArray && !t.IsAbstract && t.IsSerializable && !t.IsGenericType;
		}

		/// <summary>Gives null [Serializable] class fields, arrays and lists a value, as a loaded object has.</summary>
		internal static void FillSerializable(object o) { Fill(o, 0); }
		static void Fill(object o, int depth)
		{
			if (depth > 6) return;
			foreach (FieldInfo f in Serialized(o.GetType()))
			{
				if (f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				object v = null;
				if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null) { v = Activator.CreateInstance(t); Fill(v, depth + 1); }
				if (v != null) f.SetValue(o, v);
			}
		}

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, object unused)
		{
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)MemberwiseCopy(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Transform> src = new List<Transform>();
			Walk(srcGo.transform, src);
			foreach (Transform t in src)
			{
				GameObject g = t.gameObject;
				GameObject ng = new GameObject(g.name, (Transform)Activator.CreateInstance(t.GetType(), true));
				ng._activeSelf = g._activeSelf; ng.tag = g.tag; ng.layer = g.layer;
				map[g] = ng; map[t] = ng.transform;
				for (int i = 1; i < g.components.Count; i++)
				{
					Component nc = (Component)Activator.CreateInstance(g.components[i].GetType(), true);
					nc.gameObject = ng;
					ng.components.Add(nc);
					map[g.components[i]] = nc;
				}
			}
			foreach (Transform t in src)
				foreach (Component c in t.gameObject.components) CopyFields(c, map[c], map, 0);
			foreach (Transform t in src)
			{
				if (t == srcGo.transform) continue;
				Transform nt = (Transform)map[t];
				nt._parent = (Transform)map[t.parent];
				nt._parent.children.Add(nt);
			}
			GameObject root = (GameObject)map[srcGo];
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform;
			if (parent == null) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }
			else
			{
				rt._parent = parent;
				parent.children.Add(rt);
				if (worldPositionStays) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }
			}
			foreach (Transform t in src)
			{
				GameObject g = ((Transform)map[t]).gameObject;
				if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) PlayerLoop.Activate(c);
			}
			return (Object)map[original];
		}
		static void Walk(Transform t, List<Transform> l) { l.Add(t); foreach (Transform c in t.children) Walk(c, l); }

		static object MemberwiseCopy(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Serialized(from.GetType()))
			{
				object v = Copy(f.GetValue(from), map, depth);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Delegate) return Skip;
			if (v is Events.UnityEventBase) return ((Events.UnityEventBase)v).CloneFor(o => map.TryGetValue(o, out mapped) ? mapped : o);
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = Copy(a.GetValue(i), map, depth); n.SetValue(e == Skip ? null : e, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = Copy(e, map, depth); n.Add(c == Skip ? null : c); }
				return n;
			}
			// Nesting stops after seven levels here, while Unity's serializer allows ten; a field
			// that is skipped keeps whatever the new instance already holds.
			if (!t.IsSerializable || depth > 6 || t.IsGenericType) return Skip;
			object copy = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
