// Stand-in for the Unity 4 player (the host program): the frame loop, scene builders registered by name,
// the mouse and keyboard a player would use, and the console on standard input.
// Plain replacement written for this game; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// A component that the console can show (`look`) and click (`click PATH`): EZ GUI texts and buttons.
	public interface IHostLook
	{
		// What `look` prints for this component, or null when it is not shown.
		string HostLook();
		// Where a click on it lands, in world space.
		Vector3 HostCenter();
	}

	public static class Host
	{
		public static TextWriter Out = Console.Out;
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested;
		static bool wantHeld;
		static string nextInput = "";

		public static void Print(string line) { Out.WriteLine(line); }

		internal static void ReportException(Exception e, Component where, string message)
		{
			string line = e.GetType().Name + ": " + e.Message + " (" + where.GetType().Name + "." + message + " on " + PathOf(where.gameObject) + ")";
			Errors.Add(line + "\n" + e.StackTrace);
			Print(line);
		}

		// Forget every object, scene and input state: a fresh player.
		public static void Reset()
		{
			Engine.Reset();
			Errors.Clear();
			QuitRequested = false;
			Time.time = 0f; Time.timeScale = 1f; Time.frameCount = 0;
			Input.mousePosition = Vector3.zero; Input.held = Input.down = Input.up = false; Input.inputString = "";
			wantHeld = false; nextInput = "";
			// A fixed 1024x768 window; in Unity, Screen.width and Screen.height follow the real
			// window or display.
			Screen.width = 1024; Screen.height = 768; Screen.fullScreen = false; Screen.showCursor = true;
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
			// A fixed seed, so every reset replays the same random numbers; the Unity player
			// starts from a different seed on each run.
			Random.InitState(12345);
		}

		public static void RegisterScene(string name, Action builder)
		{
			if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
			Engine.scenes[name] = builder;
		}

		// Runs code that creates objects as a scene file would: every Awake comes after all of it.
		public static void Build(Action builder) { Engine.Build(builder); }

		// A GameObject held as an asset (a prefab): not in the scene, kept across level loads.
		// Children parented under it and components added to it stay assets too.
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		// ---- frames and input ----
		public static void Frame()
		{
			Input.down = wantHeld && !Input.held;
			Input.up = !wantHeld && Input.held;
			Input.held = wantHeld;
			Input.inputString = nextInput;
			nextInput = "";
			Engine.Frame();
			Time.time += Time.deltaTime;
			Time.frameCount++;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		public static void MouseAt(Vector3 screen) { Input.mousePosition = new Vector3(screen.x, screen.y, 0f); }
		public static void MouseDown() { wantHeld = true; Frame(); }
		public static void MouseUp() { wantHeld = false; Frame(); }
		public static void Type(string text) { nextInput = text; Frame(); }

		// ---- finding objects by path ----
		public static string PathOf(GameObject go)
		{
			StringBuilder sb = new StringBuilder(go.name);
			for (Transform t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.gameObject.name + "/");
			return sb.ToString();
		}

		static bool Shown(GameObject go)
		{
			foreach (Component c in go.components) if (c is IHostLook l && l.HostLook() != null && OnScreen(l.HostCenter())) return true;
			return false;
		}

		// Inside the main camera's view: what a player can see and put the mouse on.
		static bool OnScreen(Vector3 world)
		{
			Camera cam = Camera.main;
			if (cam == null) return false;
			Vector3 p = cam.WorldToScreenPoint(world);
			return p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
		}

		// The scene object at PATH: its whole path from a root, else the end of a path; a shown one first.
		public static GameObject FindPath(string path)
		{
			GameObject best = null;
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.IsAsset) continue;
				string p = PathOf(go);
				if (p != path && !p.EndsWith("/" + path)) continue;
				if (go.activeInHierarchy && Shown(go)) return go;
				if (best == null || (!best.activeInHierarchy && go.activeInHierarchy)) best = go;
			}
			return best;
		}

		public static Vector3 ScreenPointOf(GameObject go)
		{
			Vector3 world = go.transform.position;
			foreach (Component c in go.components) if (c is IHostLook l) { world = l.HostCenter(); break; }
			Camera cam = Camera.main;
			return cam == null ? Vector3.zero : cam.WorldToScreenPoint(world);
		}

		public static bool Click(string path)
		{
			GameObject go = FindPath(path);
			if (go == null) { Print("no object " + path); return false; }
			Vector3 at = ScreenPointOf(go);
			if (at.x < 0f || at.x > Screen.width || at.y < 0f || at.y > Screen.height) { Print(path + " is off screen"); return false; }
			MouseAt(at);
			MouseDown();
			MouseUp();
			return true;
		}

		public static bool Drag(string fromPath, string toPath)
		{
			GameObject from = FindPath(fromPath), to = FindPath(toPath);
			if (from == null || to == null) { Print("no object " + (from == null ? fromPath : toPath)); return false; }
			Vector3 a = ScreenPointOf(from), b = ScreenPointOf(to);
			MouseAt(a);
			MouseDown();
			const int steps = 10;
			for (int i = 1; i <= steps; i++) { MouseAt(Vector3.Lerp(a, b, (float)i / steps)); Frame(); }
			MouseUp();
			return true;
		}

		// Each shown text (path and text) and button (path), optionally only paths containing PART.
		public static List<string> Look(string part)
		{
			List<string> lines = new List<string>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || go.IsAsset || !go.activeInHierarchy) continue;
				string path = PathOf(go);
				if (!string.IsNullOrEmpty(part) && path.IndexOf(part, StringComparison.OrdinalIgnoreCase) < 0) continue;
				foreach (Component c in go.components)
					if (c is IHostLook l)
					{
						string shown = l.HostLook();
						if (shown != null && OnScreen(l.HostCenter())) lines.Add(path + " " + shown);
					}
			}
			return lines;
		}

		// ---- the console ----
		public static void Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0) return;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd)
			{
				case "run": Run(rest.Length == 0 ? 1 : int.Parse(rest, CultureInfo.InvariantCulture)); break;
				case "click": Click(rest.Trim('"')); break;
				case "drag":
					{
						string[] parts = SplitTwo(rest);
						if (parts == null) Print("drag needs two paths (quote a path with spaces: \"a b/c\")");
						else Drag(parts[0], parts[1]);
						break;
					}
				case "mouse":
					{
						string[] xy = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						MouseAt(new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f));
						break;
					}
				case "down": MouseDown(); break;
				case "up": MouseUp(); break;
				case "type": Type(rest.Replace("\\n", "\r").Replace("\\b", "\b")); break;
				case "look": foreach (string l in Look(rest)) Print(l); break;
				case "level": Print(Application.loadedLevelName); break;
				case "quit": QuitRequested = true; break;
				default: Print("unknown command: " + cmd + " (run N, click PATH, drag PATH PATH, mouse X Y, down, up, type TEXT, look [PART], level, quit)"); break;
			}
		}

		// Two paths, each either "quoted" or one word.
		static string[] SplitTwo(string s)
		{
			List<string> parts = new List<string>();
			int i = 0;
			while (i < s.Length)
			{
				if (s[i] == ' ') { i++; continue; }
				if (s[i] == '"')
				{
					int end = s.IndexOf('"', i + 1);
					if (end < 0) return null;
					parts.Add(s.Substring(i + 1, end - i - 1));
					i = end + 1;
				}
				else
				{
					int end = s.IndexOf(' ', i);
					if (end < 0) end = s.Length;
					parts.Add(s.Substring(i, end - i));
					i = end;
				}
			}
			return parts.Count == 2 ? parts.ToArray() : null;
		}

		public static void RunConsole(TextReader input)
		{
			string line;
			while (!QuitRequested && (line = input.ReadLine()) != null) Execute(line);
		}
	}
}
