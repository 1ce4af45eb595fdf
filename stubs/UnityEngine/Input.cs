// Stand-in for the Unity engine (UnityEngine): Input (fed by EngineHost) and Time (advanced by EngineHost.Step).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	// The mouse button is button 0; Down/Up are true during the frame where the held state changed.
	public static class Input
	{
		internal static bool mouseDown, mouseUp, lastMouse;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>(),
			keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
		public static int touchCount { get { return EngineHost.TouchCount; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// Start of a frame: edges from the held states since the last frame.
		internal static void NextFrame()
		{
			mouseDown = EngineHost.MouseHeld && !lastMouse;
			mouseUp = !EngineHost.MouseHeld && lastMouse;
			lastMouse = EngineHost.MouseHeld;
			keysDown.Clear();
			foreach (KeyCode k in keys) if (!lastKeys.Contains(k)) keysDown.Add(k);
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
		}

		internal static void Clear()
		{
			mouseDown = mouseUp = lastMouse = false;
			keys.Clear(); lastKeys.Clear(); keysDown.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class GUIUtility
	{
		public static int hotControl;
	}
}
