// Stand-in for the Unity 4 engine (UnityEngine): time, input, screen, application, log, GUI and quality
// settings, fed and run by the host in Host.cs. Plain replacement written from this game's calls; not Unity's code.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Engine statics set by the host; deltaTime is a fixed 1/60 times timeScale, not measured as
	/// in Unity.
	/// </summary>
	public static class Time
	{
		public const float FrameLength = 1f / 60f;
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get { return FrameLength * timeScale; } }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = "";
		internal static bool held, down, up;
		/// <summary>
		/// Only button 0 can read as pressed, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
		public static bool showCursor = true;
		/// <summary>
		/// Fixed value, unlike Unity's actual desktop mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate)
		{
			width = w; height = h; fullScreen = full;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void Quit() { Host.QuitRequested = true; Host.Print("[quit]"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}
}
