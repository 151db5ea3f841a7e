// Stand-in for the Unity engine's device side: Input (one touch as mouse button 0, keys), Screen (640 x 960),
// an orthographic Camera at (0, 0, -10) showing 100 pixels a world unit, Physics2D over BoxCollider2D boxes,
// PlayerPrefs kept in a file, Application, Debug, Gizmos, Animator and ParticleSystem.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Input
	{
		static bool held, down, up, pendingDown, pendingUp;
		static string key, pendingKey;
		static Vector3 position;

		public static Vector3 mousePosition { get { return position; } }
		/// <summary>
		/// Only button 0 ever reads true, and touchCount is at most 1: there is a single finger,
		/// unlike Unity's multi-touch and several mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButton(int b) { return b == 0 && held; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetKeyDown(string k) { return key == k; }
		public static bool GetKeyDown(KeyCode k) { return key != null && string.Equals(key, k.ToString(), StringComparison.OrdinalIgnoreCase); }
		public static int touchCount { get { return held ? 1 : 0; } }

		/// <summary>The finger touches the screen at x, y; seen by the scripts in the next frame.</summary>
		public static void Press(float x, float y) { position = new Vector3(x, y, 0); pendingDown = true; }
		public static void Move(float x, float y) { position = new Vector3(x, y, 0); }
		public static void Release(float x, float y) { position = new Vector3(x, y, 0); pendingUp = true; }
		public static void PressKey(string k) { pendingKey = k; }

		internal static void BeginFrame()
		{
			if (pendingDown) { down = true; held = true; pendingDown = false; }
			else if (pendingUp) { up = true; held = false; pendingUp = false; }
			if (pendingKey != null) { key = pendingKey; pendingKey = null; }
		}
		internal static void EndFrame() { down = false; up = false; key = null; }
		internal static void Reset() { held = down = up = pendingDown = pendingUp = false; key = pendingKey = null; position = Vector3.zero; }
	}

	public enum KeyCode { None, Space, Escape, Return, G }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 x 960, whereas Unity gives the real screen or window size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	/// <summary>An orthographic camera looking along z; a screen pixel is 2 * orthographicSize / Screen.height
	/// world units, the screen's centre is the camera's position, a screen point's z its distance in front.</summary>
	public class Camera : Behaviour
	{
		internal static Camera _main;
		public static Camera main
		{
			get
			{
				if (_main != null) return _main;
				_main = FindObjectOfType<Camera>();
				// Any camera found is taken, and when there is none one is made at (0, 0, -10);
				// Unity takes only a camera tagged MainCamera and otherwise gives null.
				if (_main == null)
				{
					GameObject go = new GameObject("Main Camera");
					go.transform.position = new Vector3(0, 0, -10);
					_main = go.AddComponent<Camera>();
				}
				return _main;
			}
		}
		public bool orthographic = true;
		public float orthographicSize = 4.8f;
		public RenderTexture targetTexture;
		/// <summary>
		/// orthographic, rotation and aspect are ignored. With size 4.8 a pixel is 2 * 4.8 / 960 =
		/// 0.01 world units, so 100 pixels make one unit.
		/// </summary>
		float Unit { get { return 2 * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / Unit + Screen.width / 2f, (p.y - c.y) / Unit + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}
	public class RenderTexture : Texture { }

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal virtual bool Contains(Vector2 p) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override bool Contains(Vector2 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			return Mathf.Abs(l.x - offset.x) <= size.x / 2 && Mathf.Abs(l.y - offset.y) <= size.y / 2;
		}
	}

	/// <summary>The 3D box that sprites of the monster atlas carry; nothing casts against it here.</summary>
	public class BoxCollider : Behaviour
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		public bool isTrigger;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		static List<Collider2D> At(Vector2 p)
		{
			List<Collider2D> l = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled && c.Contains(p)) l.Add(c);
			return l;
		}
		public static Collider2D OverlapPoint(Vector2 p) { List<Collider2D> l = At(p); return l.Count > 0 ? l[l.Count - 1] : null; }
		/// <summary>The 2D game casts along the view axis: every box under the point is hit.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			// Direction and distance are ignored, unlike Unity, which casts along direction; only
			// boxes under origin are hit.
			return At(origin).ConvertAll(c => new RaycastHit2D { collider = c }).ToArray();
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		/// <summary>The file that holds the preferences; tests point it elsewhere.</summary>
		public static string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int i = line.IndexOf('\t');
							if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
						}
				}
				return values;
			}
		}
		/// <summary>Forgets what was read so that the next read comes from the file again, as at a new start.</summary>
		public static void Reload() { values = null; }

		public static bool HasKey(string k) { return Values.ContainsKey(k); }
		public static void DeleteKey(string k) { Values.Remove(k); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static int GetInt(string k) { return GetInt(k, 0); }
		public static int GetInt(string k, int d) { string v; return Values.TryGetValue(k, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : d; }
		public static void SetInt(string k, int v) { Values[k] = v.ToString(CultureInfo.InvariantCulture); }
		public static float GetFloat(string k) { return GetFloat(k, 0); }
		public static float GetFloat(string k, float d) { string v; return Values.TryGetValue(k, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : d; }
		public static void SetFloat(string k, float v) { Values[k] = v.ToString("R", CultureInfo.InvariantCulture); }
		public static string GetString(string k) { return GetString(k, ""); }
		public static string GetString(string k, string d) { string v; return Values.TryGetValue(k, out v) ? v : d; }
		/// <summary>
		/// Newlines and tabs become spaces here, because the file stores one tab-separated pair per
		/// line; Unity keeps the string as given.
		/// </summary>
		public static void SetString(string k, string v) { Values[k] = v.Replace("\n", " ").Replace("\t", " "); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			List<string> lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MonsterPuzzle")).FullName; }
		}
		public static string dataPath { get { return persistentDataPath; } }
		public static int targetFrameRate = 60;
		/// <summary>
		/// Always true here, whereas Unity gives true only on mobile platforms.
		/// </summary>
		public static bool isMobilePlatform { get { return true; } }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); PlayerLoop.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object m) { Console.WriteLine(m); }
		public static void LogWarning(object m) { Console.WriteLine(m); }
		public static void LogError(object m) { Console.WriteLine("Error: " + m); }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 a, Vector3 b) { }
	}

	/// <summary>Keeps its parameters; when its object becomes active it plays its default clip, if the scene gave
	/// it one: after the clip's length it calls the clip's event functions on its object's behaviours.</summary>
	public class Animator : Behaviour
	{
		public float clipLength;
		public string[] clipEvents = new string[0];
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string n, bool v) { parameters[n] = v; }
		public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && (bool)v; }
		public void SetTrigger(string n) { parameters[n] = true; }
		public void SetInteger(string n, int v) { parameters[n] = v; }
		public void SetFloat(string n, float v) { parameters[n] = v; }
		internal override void Activated()
		{
			if (clipEvents.Length == 0) return;
			MonoBehaviour host = GetComponent<MonoBehaviour>() ?? gameObject.AddComponent<AnimatorHost>();
			host.StartCoroutine(Play());
		}
		System.Collections.IEnumerator Play()
		{
			yield return new WaitForSeconds(clipLength);
			if (!enabled) yield break;
			foreach (string e in clipEvents)
				foreach (Component c in gameObject.components.ToArray())
					if (c is MonoBehaviour) PlayerLoop.Call(c, e);
		}
	}
	class AnimatorHost : MonoBehaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public Color startColor = Color.white;
		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }
	public static class SceneManager
	{
		/// <summary>
		/// Always named Game, even when Program.Start built another scene; Unity gives the scene
		/// actually loaded.
		/// </summary>
		public static Scene GetActiveScene() { return new Scene { name = "Game" }; }
		/// <summary>
		/// Only prints the name and loads no scene, unlike Unity.
		/// </summary>
		public static void LoadScene(string name) { Console.WriteLine("LoadScene: " + name); }
		public static void LoadScene(int index) { Console.WriteLine("LoadScene: " + index); }
	}
}
