// The start: builds one scene's objects as the Unity editor would have held them, then runs the stand-in
// player loop on commands read from standard input (the phone's touch screen and display).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
	/// <summary>
	/// Runs the scene named by the first argument (Game when there is none) and passes the second
	/// argument to Start. It then hands each non-blank line of standard input, trimmed, to Run and
	/// prints whatever Run returns. It returns 0 once input ends or PlayerLoop.quit is set.
	/// </summary>
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Game";
		Start(scene, args.Length > 1 ? args[1] : null);
		string line;
		// The quit flag is checked before each read, so once a command ends in Application.Quit,
		// no further line is read.
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			string result = Run(line.Trim());
			if (result.Length > 0) Console.Write(result);
		}
		return 0;
	}

	/// <summary>A new start: a clean player loop, then the scene as the editor saved it.</summary>
	public static void Start(string scene, string arg)
	{
		// The loop is reset and the kept preferences are forgotten before the scene is built. A
		// second Start therefore begins from the preferences file, not from values held in memory.
		PlayerLoop.Reset();
		PlayerPrefs.Reload();
		// The scene is built between BeginLoad and EndLoad, and one frame runs after it, before
		// any command is read.
		PlayerLoop.BeginLoad();
		switch (scene)
		{
			case "Game": GameScene.Build(); Cloud.CloudSave.Begin(); break;
			// SolverTester takes an integer second argument, 0 when it is absent; a non-numeric
			// one makes int.Parse throw.
			case "SolverTester": ToolScenes.SolverTester(int.Parse(arg ?? "0")); break;
			case "MonstersSample": ToolScenes.MonstersSample(); break;
			case "Prototype": ToolScenes.Prototype(); break;
			default: throw new ArgumentException("unknown scene " + scene);
		}
		PlayerLoop.EndLoad();
		PlayerLoop.Frame();
	}

	/// <summary>Runs one input command; gives what `show` prints.</summary>
	public static string Run(string line)
	{
		// Words are split on single spaces, and rest is the line after the first word and its
		// space. So "tap Play Button" gives rest "Play Button", and "show" alone gives an empty
		// rest.
		string[] w = line.Split(' ');
		string rest = line.Length > w[0].Length ? line.Substring(w[0].Length + 1) : "";
		switch (w[0])
		{
			// A missing or non-numeric argument throws here, and nothing in Main catches it.
			case "wait": PlayerLoop.Wait(F(w[1])); break;
			case "tap": Tap(Find(rest)); break;
			case "down":
				// The optional name is rebuilt from the fourth word on. Input.Press only queues
				// the press until Input.BeginFrame takes it up, hence the frame run below.
				Input.Press(F(w[1]), F(w[2]));
				GameObject target = w.Length > 3 ? Find(string.Join(" ", w, 3, w.Length - 3)) : null;
				if (target != null) Send<IPointerDownHandler>(target, h => h.OnPointerDown(Pointer(target)));
				PlayerLoop.Frame();
				break;
			case "move": Input.Move(F(w[1]), F(w[2])); PlayerLoop.Frame(); break;
			case "up": Input.Release(F(w[1]), F(w[2])); PlayerLoop.Frame(); break;
			case "key": Input.PressKey(rest); PlayerLoop.Frame(); break;
			// Pause and resume run no frame.
			case "pause": PlayerLoop.Pause(true); break;
			case "resume": PlayerLoop.Pause(false); break;
			case "show":
				GameObject under = rest.Length > 0 ? Find(rest) : null;
				// A name that Find cannot resolve gives empty output, since Find has already
				// printed its message; with no name, every root's tree is listed.
				return rest.Length > 0 && under == null ? "" : Show(under);
			default: return "unknown command: " + w[0] + "\n";
		}
		return "";
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any system locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The active object named NAME; NAME[i] is the i-th of several with that name.</summary>
	public static GameObject Find(string name)
	{
		int index = 0, open = name.LastIndexOf('[');
		// "Coin[2]" becomes name "Coin" with index 2. open > 0 keeps a name that starts with '['
		// whole, and a bracket whose content is not a number leaves the name as it is, with index
		// 0.
		if (name.EndsWith("]") && open > 0 && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index)) name = name.Substring(0, open);
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name && t.gameObject.activeInHierarchy && index-- == 0) return t.gameObject;
		Console.WriteLine("no active object named " + name);
		return null;
	}

	static Vector3 OnScreen(Transform t) { return Camera.main.WorldToScreenPoint(t.position); }

	static PointerEventData Pointer(GameObject go) { return new PointerEventData { position = OnScreen(go.transform), pointerPress = go }; }

	/// <summary>
	/// Calls every component of type T. A Behaviour is skipped unless it is active and enabled,
	/// while other components always get the call. An exception is counted in PlayerLoop.exceptions
	/// and written to standard error, and the remaining handlers still run.
	/// </summary>
	static void Send<T>(GameObject go, Action<T> call)
	{
		foreach (Component c in go.GetComponents<Component>())
			if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled))
				try { call((T)(object)c); }
				catch (Exception e) { PlayerLoop.exceptions++; Console.Error.WriteLine("Exception in " + c.GetType().Name + ": " + e); }
	}

	/// <summary>A finger pressed and lifted on the object: its pointer-down then its click handlers run.</summary>
	public static void Tap(GameObject go)
	{
		// A missing object still advances one frame, where a real tap advances two.
		if (go == null) { PlayerLoop.Frame(); return; }
		Vector3 p = OnScreen(go.transform);
		// The press is queued at the object's screen point and the pointer-down handlers run at
		// once. The first frame lets scripts see the press. Then the release is queued and the up
		// and click handlers run, and the second frame lets scripts see the release.
		Input.Press(p.x, p.y);
		Send<IPointerDownHandler>(go, h => h.OnPointerDown(Pointer(go)));
		PlayerLoop.Frame();
		Input.Release(p.x, p.y);
		Send<IPointerUpHandler>(go, h => h.OnPointerUp(Pointer(go)));
		Send<IPointerClickHandler>(go, h => h.OnPointerClick(Pointer(go)));
		PlayerLoop.Frame();
	}

	public static string Show(GameObject under)
	{
		StringBuilder sb = new StringBuilder();
		if (under != null) Show(under.transform, 0, sb);
		else
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (t.parent == null) Show(t, 0, sb);
		return sb.ToString();
	}

	static void Show(Transform t, int depth, StringBuilder sb)
	{
		// An inactive object is left out together with its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		Renderer r = t.GetComponent<Renderer>();
		if (r != null && !r.enabled && t.childCount == 0) return; // shows nothing
		Vector3 p = OnScreen(t), s = t.localScale;
		// The position is the main camera's screen point, with the world z added when it is
		// nonzero. With the stub's default camera (orthographicSize 4.8 at (0, 0, -10), so 0.01
		// world units a pixel), world (1, 2, 0) prints " @(420,680)".
		sb.Append(new string(' ', depth * 2)).Append(t.name).Append(string.Format(CultureInfo.InvariantCulture, t.position.z == 0 ? " @({0:0.#},{1:0.#})" : " @({0:0.#},{1:0.#},{2:0.###})", p.x, p.y, t.position.z));
		if (t.eulerAngles.z != 0) sb.Append(string.Format(CultureInfo.InvariantCulture, " rot={0:0.#}", t.eulerAngles.z));
		if (s.x != 1 || s.y != 1) sb.Append(string.Format(CultureInfo.InvariantCulture, " scale=({0:0.##},{1:0.##})", s.x, s.y));
		foreach (Component c in t.GetComponents<Component>())
		{
			// Only disabled Behaviours are marked this way; the stub's Renderer is a Component,
			// not a Behaviour, so its enabled flag never shows here.
			if (c is Behaviour && !((Behaviour)c).enabled) sb.Append(" [" + c.GetType().Name + " off]");
			// Newlines are escaped so that each object stays on one output line.
			if (c is UnityEngine.UI.Text) sb.Append(" text=\"" + ((UnityEngine.UI.Text)c).text.Replace("\n", "\\n") + "\"");
			UnityEngine.UI.Image img = c as UnityEngine.UI.Image;
			if (img != null)
				sb.Append(" image=" + (img.sprite == null ? "none" : img.sprite.name) + " " + Col(img.color) + (img.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, " fill={0:0.##}", img.fillAmount) : ""));
			if (img != null && img.m_Material != null)
				foreach (var f in img.m_Material.floats) sb.Append(string.Format(CultureInfo.InvariantCulture, " {0}={1:0.##}", f.Key, f.Value));
			UnityEngine.UI.RawImage raw = c as UnityEngine.UI.RawImage;
			if (raw != null) sb.Append(string.Format(CultureInfo.InvariantCulture, " raw={0} uv=({1:0.##},{2:0.##})", raw.texture == null ? "none" : raw.texture.name, raw.uvRect.x, raw.uvRect.y));
			UnityEngine.UI.ScrollRect scroll = c as UnityEngine.UI.ScrollRect;
			if (scroll != null) sb.Append(string.Format(CultureInfo.InvariantCulture, " scroll=({0:0.##},{1:0.##})", scroll.normalizedPosition.x, scroll.normalizedPosition.y));
			SpriteRenderer sr = c as SpriteRenderer;
			// [hidden] can only appear on a disabled SpriteRenderer whose object has children,
			// since a childless one was skipped above.
			if (sr != null) sb.Append(" sprite=" + (sr.sprite == null ? "none" : sr.sprite.name) + " " + Col(sr.color) + (sr.enabled ? "" : " [hidden]"));
			MeshFilter mf = c as MeshFilter;
			if (mf != null && mf.sharedMesh != null)
			{
				Mesh m = mf.sharedMesh;
				sb.Append(" mesh=" + m.vertices.Length + "v");
				// Only the vertex count and the first UV are printed.
				if (m.uv.Length > 0) sb.Append(string.Format(CultureInfo.InvariantCulture, " uv0=({0:0.##},{1:0.##})", m.uv[0].x, m.uv[0].y));
			}
		}
		sb.Append('\n');
		// Children follow their parent's line, indented two spaces deeper.
		foreach (Transform ch in t) Show(ch, depth + 1, sb);
	}

	static string Col(Color c)
	{
		// White prints by name. Any other colour prints as RGBA hex with each channel truncated,
		// so r = 0.5 gives (int)127.5 = 127 = 7F.
		if (c == Color.white) return "white";
		return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", (int)(c.r * 255), (int)(c.g * 255), (int)(c.b * 255), (int)(c.a * 255));
	}
}
