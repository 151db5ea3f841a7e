// Stand-in for the Unity player loop: sends the engine's messages (Awake, OnEnable, Start, Update, OnDisable,
// OnApplicationPause, OnDestroy), runs coroutines and Invoke on game time (60 frames a second) and destroys
// objects at the end of the frame. The start and the tests drive it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int created;
		static bool loading;

		/// <summary>Set by Application.Quit: the start ends its loop.</summary>
		public static bool quit;
		/// <summary>Exceptions thrown by the scripts' messages, printed and counted as Unity's console would.</summary>
		public static int exceptions;

		/// <summary>Clears the scene, time and input: a new start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			quit = false; exceptions = 0; loading = false;
			Time.Reset(); Input.Reset(); Camera._main = null;
		}

		/// <summary>While a scene is being built no message is sent; EndLoad wakes its active objects.</summary>
		public static void BeginLoad() { loading = true; }
		public static void EndLoad()
		{
			loading = false;
			foreach (GameObject go in Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) Activate(c);
		}

		internal static void Register(GameObject go) { go.order = created++; objects.Add(go); }
		internal static List<GameObject> Objects() { objects.RemoveAll(o => o.destroyed); return new List<GameObject>(objects); }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) l.Add((MonoBehaviour)c);
			return l;
		}

		public static void Frame()
		{
			Input.BeginFrame();
			List<MonoBehaviour> bs = Behaviours();
			foreach (MonoBehaviour b in bs)
				if (!b.started && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					IEnumerator r = Call(b, "Start") as IEnumerator;
					if (r != null) StartCoroutine(b, r);
				}
			// Only Update is sent each frame, whereas Unity also sends FixedUpdate and LateUpdate,
			// which this loop never calls.
			foreach (MonoBehaviour b in bs) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (c.frame <= Time.frameCount && Time.time >= c.waitUntil) Step(c);
			foreach (var i in invokes.ToArray())
				if (i.Key <= Time.time) { invokes.Remove(i); if (!i.Value.Key.destroyed) Call(i.Value.Key, i.Value.Value); }
			foreach (var d in destroys.ToArray())
				if (d.Key <= Time.time) { destroys.Remove(d); if (!d.Value.destroyed) DestroyNow(d.Value); }
			Input.EndFrame();
			Time.Advance();
		}

		/// <summary>Runs frames for the given seconds of game time (at least one frame).</summary>
		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * 60));
			for (int i = 0; i < frames && !quit; i++) Frame();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", paused);
			Frame();
		}

		internal static object Call(object target, string name, params object[] args)
		{
			Type t = target.GetType();
			string key = t.FullName + "." + name + "/" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type ty = t; ty != null && m == null; ty = ty.BaseType)
					foreach (MethodInfo mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length == args.Length) { m = mi; break; }
				methods[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				exceptions++;
				Console.Error.WriteLine("Exception in " + t.Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		internal static void Activate(Component c)
		{
			if (loading || c.destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) { c.Activated(); return; }
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		/// <summary>Runs a change of the tree and sends OnEnable/OnDisable to the objects whose activity it changed.</summary>
		internal static void ChangeHierarchy(GameObject go, Action change)
		{
			List<GameObject> sub = new List<GameObject>();
			Subtree(go.transform, sub);
			bool[] before = sub.ConvertAll(o => o.activeInHierarchy).ToArray();
			change();
			if (loading) return;
			for (int i = 0; i < sub.Count; i++)
			{
				bool now = sub[i].activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in sub[i].components.ToArray())
				{
					if (now) Activate(c);
					else if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Call(c, "OnDisable");
				}
			}
		}
		static void Subtree(Transform t, List<GameObject> l) { l.Add(t.gameObject); foreach (Transform c in t.children) Subtree(c, l); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { exceptions++; Console.Error.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e); more = false; }
			if (!more) { c.done = true; coroutines.Remove(c); return; }
			object y = c.routine.Current;
			c.frame = Time.frameCount + 1;
			c.waitUntil = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		internal static void Invoke(MonoBehaviour b, string method, float t)
		{
			invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + t, new KeyValuePair<MonoBehaviour, string>(b, method)));
		}
		internal static void CancelInvoke(MonoBehaviour b, string method) { invokes.RemoveAll(i => i.Value.Key == (object)b && (method == null || i.Value.Value == method)); }
		internal static bool IsInvoking(MonoBehaviour b, string method) { return invokes.Exists(i => i.Value.Key == (object)b && i.Value.Value == method); }

		internal static void QueueDestroy(Object o, float t) { destroys.Add(new KeyValuePair<float, Object>(t, o)); }
		internal static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = o as Component;
				if (c != null && c.gameObject != null)
				{
					if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) Call(c, "OnDisable");
					if (c is MonoBehaviour) Call(c, "OnDestroy");
					c.gameObject.components.Remove(c);
				}
				o.destroyed = true;
				return;
			}
			if (go.activeInHierarchy) go.SetActive(false);
			List<GameObject> sub = new List<GameObject>();
			Subtree(go.transform, sub);
			foreach (GameObject g in sub)
				foreach (Component c in g.components) { if (c is MonoBehaviour) Call(c, "OnDestroy"); c.destroyed = true; }
			foreach (GameObject g in sub) g.destroyed = true;
			Transform p = go.transform.parent;
			if (p != null) p.children.Remove(go.transform);
		}
	}

	public static class Time
	{
		static double t;
		public static float time { get { return (float)t; } }
		/// <summary>
		/// The value is a fixed sixtieth of a second that ignores timeScale, whereas Unity scales
		/// deltaTime by timeScale.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float unscaledDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// This returns game time, whereas Unity's value is real time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)t; } }
		/// <summary>
		/// Nothing reads this field, so changing it affects neither time, deltaTime nor
		/// WaitForSeconds, whereas in Unity all three follow it.
		/// </summary>
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		internal static void Advance() { t += 1.0 / 60.0; frameCount++; }
		internal static void Reset() { t = 0; frameCount = 0; timeScale = 1; }
	}
}
