// Stand-in for the Unity player's frame loop, scenes, time, keyboard and mouse input, PlayerPrefs and the console (Engine is this stand-in's own driver for the host and tests): plain, for this game's code to run; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<string> placeholderPaths = new HashSet<string>();
		internal static readonly Dictionary<Transform, HashSet<string>> placeholderChildren = new Dictionary<Transform, HashSet<string>>(ReferenceEqualityComparer.Instance);
		internal static bool inSetup, physicsDone;
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static int pendingScene = -1;

		public static bool QuitRequested { get; internal set; }
		public static int LoadedScene { get; private set; } = -1;
		public static event Action FrameStarted;

		public static void RegisterScene(int index, Action setup) { scenes[index] = setup; }
		internal static void RequestScene(int index) { pendingScene = index; }

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

		public static void Frame()
		{
			Time.frameCount++;
			physicsDone = false;
			Input.NewFrame();
			if (FrameStarted != null) FrameStarted();
			StartPending();
			// One FixedUpdate pass and one physics step run in every frame, unlike Unity, which
			// runs zero or more fixed steps per frame depending on elapsed real time.
			Pass(Msg.FixedUpdate);
			Physics.Step();
			physicsDone = true;
			Resume(true);
			StartPending();
			Pass(Msg.Update);
			Resume(false);
			Pass(Msg.LateUpdate);
			for (int guard = 0; guard < 100; guard++)
			{
				List<Object> due = new List<Object>();
				destroyQueue.RemoveAll(p => { if (p.Value > Time.time + 1e-4f) return false; due.Add(p.Key); return true; });
				if (due.Count == 0) break;
				foreach (Object o in due) Lifecycle.DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			if (pendingScene >= 0) LoadNow(pendingScene);
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.isEnabled && b.go.activeInHierarchy; }

		static void StartPending()
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.started && Live(b)) { b.started = true; Messages.Send(b, Msg.Start); }
		}

		static void Pass(Msg m)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!Messages.Has(b, m) || !Live(b)) continue;
				if (!b.started) { b.started = true; Messages.Send(b, Msg.Start); if (!Live(b)) continue; }
				Messages.Send(b, m);
			}
		}

		static void Resume(bool fixedPhase)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready(fixedPhase)) c.Step();
		}

		static void LoadNow(int index)
		{
			pendingScene = -1;
			foreach (GameObject g in objects.ToArray()) if (g.tr.parentTr == null && !g.dontDestroy) Lifecycle.DestroyNow(g);
			behaviours.RemoveAll(b => b.destroyed);
			foreach (GameObject g in objects) g.settled = true;
			placeholderPaths.Clear();
			placeholderChildren.Clear();
			LoadedScene = index;
			Time.levelLoadTime = Time.time;
			Console.WriteLine("scene " + index);
			Action setup;
			if (!scenes.TryGetValue(index, out setup)) return;
			inSetup = true;
			try { setup(); }
			finally { inSetup = false; }
		}

		public static void PressKey(KeyCode key) { Input.presses.Add(key); }
		public static void HoldKey(KeyCode key) { Input.held.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.held.Remove(key); }
		public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.tr.parentTr == null) Lifecycle.DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			placeholderPaths.Clear();
			placeholderChildren.Clear();
			Physics.contacts.Clear();
			pendingScene = -1;
			LoadedScene = -1;
			QuitRequested = false;
			Input.Clear();
			PlayerPrefs.Forget();
		}

		internal static void LogException(Exception ex)
		{
			Console.WriteLine("error: " + ex.GetType().Name + ": " + ex.Message);
			foreach (string line in (ex.StackTrace ?? "").Split('\n'))
			{
				if (line.Contains("InvokeStub_") || line.Contains("System.Reflection.")) break;
				Console.WriteLine(line.TrimEnd());
			}
		}
	}

	public static class Time
	{
		internal static float levelLoadTime;
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Time advances by a fixed 1/60 s per frame counted here: deltaTime never varies, and
		/// unscaledTime and realtimeSinceStartup equal time. In Unity these follow the real clock
		/// and the frame rate, so 120 frames here always read as 2 s.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float fixedDeltaTime { get { return 1f / 60f; } }
		public static float time { get { return frameCount / 60f; } }
		public static float unscaledTime { get { return time; } }
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		/// <summary>
		/// Setting captureFramerate changes nothing in this stub; in Unity it makes game time
		/// advance by 1/captureFramerate per frame.
		/// </summary>
		public static int captureFramerate { get; set; }
	}

	public static class Application
	{
		public static void LoadLevel(int index) { Engine.RequestScene(index); }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Writes no file, unlike Unity, which saves a screenshot under the given name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("error: " + Text(message)); }
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly List<KeyCode> presses = new List<KeyCode>();
		static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>(), pressedLast = new HashSet<KeyCode>();

		// A key pressed for one frame is down in that frame and up in the next; a second press of it waits a frame.
		internal static void NewFrame()
		{
			before = now;
			now = new HashSet<KeyCode>(held);
			HashSet<KeyCode> pressedNow = new HashSet<KeyCode>();
			presses.RemoveAll(k => { if (pressedLast.Contains(k) || pressedNow.Contains(k)) return false; pressedNow.Add(k); now.Add(k); return true; });
			pressedLast = pressedNow;
		}
		internal static void Clear()
		{
			held.Clear(); presses.Clear(); now.Clear(); before.Clear(); pressedLast.Clear();
			mousePosition = Vector3.zero;
		}

		// the pointer, in screen pixels from the bottom left, where the host last put it
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyByName(name)); }

		// Unity's key names: "a", "1", "space", "return", "escape", "up", "left shift", "f1", ...
		static KeyCode KeyByName(string name)
		{
			string n = name.ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter;
			}
			KeyCode k;
			if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43,
		Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	// Kept in one text file: a line per key, "type<TAB>key<TAB>value" with \\, \n, \r, \t escaped.
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> data;

		static string FilePath
		{
			get { string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); return string.IsNullOrEmpty(p) ? "playerprefs.txt" : p; }
		}

		static Dictionary<string, KeyValuePair<char, string>> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, KeyValuePair<char, string>>();
				if (!File.Exists(FilePath)) return data;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] f = line.Split('\t');
					if (f.Length == 3 && f[0].Length == 1) data[Unescape(f[1])] = new KeyValuePair<char, string>(f[0][0], Unescape(f[2]));
				}
				return data;
			}
		}
		internal static void Forget() { data = null; }

		/// <summary>
		/// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until PlayerPrefs.Save or quitting.
		/// </summary>
		static void Set(string key, char type, string value)
		{
			Data[key] = new KeyValuePair<char, string>(type, value);
			Save();
		}
		/// <summary>
		/// A key stored under another type reads as absent, so GetInt on a string key gives the
		/// default.
		/// </summary>
		static string Get(string key, char type)
		{
			KeyValuePair<char, string> v;
			return Data.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		internal static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		internal static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }

		internal static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var kv in Data) sb.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
			}
			return sb.ToString();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
	}
}
