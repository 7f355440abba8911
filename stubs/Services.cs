// Stand-in for the Unity engine's services (UnityEngine): Input, Time, Screen, PlayerPrefs,
// Resources, Application and the immediate-mode GUI, which records what a frame drew for the host
// instead of drawing it. Also the ad service (UnityEngine.Advertisements), which fetches no ad.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Set by the host each frame.</summary>
	public static class Input
	{
		public static HashSet<string> keys = new HashSet<string>();
		public static HashSet<string> keysDown = new HashSet<string>();
		public static Vector3 mousePosition;
		public static bool mouseButton, mouseButtonDown;
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];

		/// <summary>Held, or pressed this frame.</summary>
		public static bool GetKey(string name) { return keys.Contains(name) || keysDown.Contains(name); }
		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLowerInvariant()); }
		public static float GetAxis(string axis) { return (GetKey("right") ? 1 : 0) - (GetKey("left") ? 1 : 0); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		public static float realtimeSinceStartup;
	}

	public static class Screen
	{
		public static int width = 540, height = 910;
		public static int sleepTimeout;
	}

	/// <summary>Kept in memory, and in a text file of key=value lines when the host names one.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		/// <summary>Forgets all values, then reads those saved in path (null: memory only).</summary>
		public static void Open(string path)
		{
			file = path;
			values.Clear();
			if (path != null && File.Exists(path))
				foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')))
					values[pair[0]] = int.Parse(pair[1]);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (file != null)
				File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Returns what the host registered under a path.</summary>
	public static class Resources
	{
		public static Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static Object Load(string path) { return registered.GetValueOrDefault(path); }
		public static Object Load(string path, Type type) { return Load(path); }
	}

	public static class Application
	{
		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public enum TextAnchor { UpperCenter }

	public enum ScaleMode { ScaleToFit }

	public class GUIStyleState
	{
		public Color textColor = new Color(1, 1, 1, 1);
	}

	public class GUIStyle
	{
		public string name;
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			alignment = other.alignment;
			normal = new GUIStyleState { textColor = other.normal.textColor };
		}
	}

	/// <summary>What one GUI call drew: kind is label, button or texture; text is a texture's name.</summary>
	public class Drawn
	{
		public string kind, text;
		public Rect rect;
		public GUIStyle style;
	}

	public static class GUI
	{
		/// <summary>What the last frame drew, in order.</summary>
		public static List<Drawn> drawn = new List<Drawn>();
		/// <summary>A click that the host put on the screen for this frame (GUI pixels, y down).</summary>
		public static Vector2? click;

		static void Draw(string kind, Rect rect, string text, GUIStyle style)
		{
			drawn.Add(new Drawn { kind = kind, rect = rect, text = text, style = style });
		}

		public static void Label(Rect position, string text, GUIStyle style) { Draw("label", position, text, style); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Draw("texture", position, image.name, null);
		}

		/// <summary>True once, for a click inside the button.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw("button", position, text, style);
			if (click == null || !position.Contains(click.Value))
				return false;
			click = null;
			return true;
		}
	}
}

namespace UnityEngine.Advertisements
{
	public class ShowOptions { }

	/// <summary>Fetches no ad: Show records the zone for the host.</summary>
	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode) { initialized = true; }
		public static bool isReady(string zone) { return initialized; }
		public static void Show(string zone, ShowOptions options) { Engine.log.Add("ad: " + zone); }
	}
}
