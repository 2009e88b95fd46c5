// Part of the stand-in for Unity's UnityEngine assembly: Time (driven by the frame loop, not the
// wall clock, so that runs repeat), Application, Debug, Screen, PlayerPrefs (kept in a file) and
// Input (touches and the mouse as the host feeds them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		// The length of one frame of the loop, in seconds.
		public static float frameTime = 1f / 30f;
		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = Mathf.Max(0f, value); }
		}

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = frameTime;
			realtimeSinceStartup += frameTime;
			deltaTime = frameTime * scale;
			time += deltaTime;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;

		// The stand-in reports the Android player, the build whose code paths the game takes.
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		// A setting: the folder the saves go to.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name, false);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.RequestLoad(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Engine.RequestLoad(name, true);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("[device] open URL " + url);
		}

		public static void Quit()
		{
			Engine.Quit();
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			Engine.Log.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Engine.Log.WriteLine("[warning] " + message);
		}

		public static void LogError(object message)
		{
			Engine.Log.WriteLine("[error] " + message);
		}

		public static void LogException(Exception exception)
		{
			Engine.Log.WriteLine("[exception] " + exception);
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public static class QualitySettings
	{
		static int level;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			level = index;
		}
	}

	// Kept in a JSON file in Application.persistentDataPath (or where PlayerPrefs.FilePath says),
	// written on Save and when the application quits.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		public static string FilePath;

		static string PathNow
		{
			get { return FilePath ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(PathNow))
					{
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(PathNow)))
						{
							foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							{
								JsonElement v = p.Value.GetProperty("v");
								switch (p.Value.GetProperty("t").GetString())
								{
									case "i": values[p.Name] = v.GetInt32(); break;
									case "f": values[p.Name] = v.GetSingle(); break;
									default: values[p.Name] = v.GetString(); break;
								}
							}
						}
					}
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			Dictionary<string, object> file = Values.ToDictionary(p => p.Key, p => (object)new { t = p.Value is int ? "i" : p.Value is float ? "f" : "s", v = p.Value });
			File.WriteAllText(PathNow, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }

		internal Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}
	}

	public static class Input
	{
		static readonly Queue<Touch> queued = new Queue<Touch>();
		static Touch[] current = new Touch[0];
		static bool mouseHeld, mouseDown, mouseUp;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		internal static void Queue(Touch touch)
		{
			queued.Enqueue(touch);
		}

		internal static int QueuedFrames
		{
			get { return queued.Count; }
		}

		internal static void NextFrame()
		{
			mouseDown = mouseUp = false;
			if (queued.Count == 0)
			{
				current = new Touch[0];
				keysDownThisFrame.Clear();
				keysDownThisFrame.UnionWith(keysDown);
				keysDown.Clear();
				return;
			}
			Touch touch = queued.Dequeue();
			current = new[] { touch };
			mousePosition = touch.position;
			mouseDown = touch.phase == TouchPhase.Began;
			mouseUp = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			mouseHeld = !mouseUp;
			keysDownThisFrame.Clear();
			keysDownThisFrame.UnionWith(keysDown);
			keysDown.Clear();
		}

		static readonly HashSet<KeyCode> keysDownThisFrame = new HashSet<KeyCode>();

		public static Touch[] touches
		{
			get { return (Touch[])current.Clone(); }
		}

		public static int touchCount
		{
			get { return current.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDownThisFrame.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			return keysDownThisFrame.Any(k => string.Equals(k.ToString(), name, StringComparison.OrdinalIgnoreCase));
		}

		public static DeviceOrientation deviceOrientation
		{
			get { return DeviceOrientation.LandscapeLeft; }
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }
}
