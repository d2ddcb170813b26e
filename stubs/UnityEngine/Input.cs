// Plain stand-in for the Unity engine's input, time, screen, application and log (UnityEngine).
// Members marked "host" are set by the host (the example, the tests), not by the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public enum RuntimePlatform
	{
		WindowsPlayer,
		OSXPlayer,
		LinuxPlayer
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
		public static bool lockCursor;
		public static bool showCursor = true;
	}

	/// <summary>What the host presses lasts one frame; axes are held until changed.</summary>
	public static class Input
	{
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly bool[] mouseButtons = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>Screen pixels, origin bottom left.</summary>
		public static Vector3 mousePosition;
		public static int touchCount;

		public static bool GetButtonDown(string buttonName)
		{
			return buttons.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseButtons[button];
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool anyKeyDown
		{
			get { return buttons.Count > 0 || keys.Count > 0 || mouseButtons.Any(b => b); }
		}

		/// <summary>Host: a button or key down for the next frame.</summary>
		public static void Press(string name)
		{
			KeyCode key;
			if (Enum.TryParse(name, out key))
				keys.Add(key);
			else
				buttons.Add(name);
		}

		/// <summary>Host: a mouse button down at a screen point (origin bottom left) for the next frame.</summary>
		public static void Click(int button, Vector3 position)
		{
			mouseButtons[button] = true;
			mousePosition = position;
		}

		/// <summary>Host: an axis held at a value.</summary>
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		internal static void EndFrame()
		{
			buttons.Clear();
			keys.Clear();
			Array.Clear(mouseButtons, 0, mouseButtons.Length);
			touchCount = 0;
		}
	}

	public static class Application
	{
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static string _pendingLevel;

		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; private set; } = string.Empty;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "adventure-saves");
		/// <summary>Host: set once Quit was called.</summary>
		public static bool isQuitting;

		/// <summary>Takes effect at the end of the frame: every object not kept with DontDestroyOnLoad
		/// is destroyed, the level's builder runs and OnLevelWasLoaded goes to every behaviour.</summary>
		public static void LoadLevel(string name)
		{
			_pendingLevel = name;
		}

		public static void Quit()
		{
			isQuitting = true;
		}

		/// <summary>Host: the code that builds a level, as a scene file would.</summary>
		public static void RegisterLevel(string name, Action build)
		{
			levels.RemoveAll(l => l.Key == name);
			levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static void LoadPendingLevel()
		{
			string name = _pendingLevel;
			_pendingLevel = null;
			if (name == null)
				return;
			int index = levels.FindIndex(l => l.Key == name);
			if (index < 0)
			{
				Debug.LogWarning("Level " + name + " is not registered");
				return;
			}
			foreach (GameObject gameObject in GameObject.all.Where(g => g.transform.parent == null && !g.persistent).ToArray())
				Engine.DestroyNow(gameObject);
			loadedLevelName = name;
			levels[index].Value();
			Engine.SendToAll("OnLevelWasLoaded", index);
		}

		internal static void Reset()
		{
			_pendingLevel = null;
			loadedLevelName = string.Empty;
			isQuitting = false;
		}
	}

	public static class Debug
	{
		/// <summary>Host: where log lines go.</summary>
		public static Action<string> output = Console.WriteLine;

		public static void Log(object message)
		{
			output(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			output("Warning: " + message);
		}
	}
}
