// Stand-in for the game engine's application services: Application, PlayerPrefs (kept in a file
// in persistentDataPath, so a second launch sees the first), Screen, Input, Time, Debug and
// QualitySettings. What the phone would report (screen size, touches, orientation) is set by
// the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsEditor,
		Android,
		IPhonePlayer
	}

	public enum DeviceOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Application
	{
		public static string persistentDataPath;
		public static string streamingAssetsPath;
		public static bool isEditor;
		public static bool runInBackground;
		public static string lastOpenedURL;
		public static string lastLoadedLevel;

		public static RuntimePlatform platform
		{
			// Always Android in this stub, whereas Unity reports the platform the player actually
			// runs on.
			get { return RuntimePlatform.Android; }
		}

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			EngineHost.Print("OpenURL " + url);
		}

		public static void LoadLevel(string name)
		{
			lastLoadedLevel = name;
			// Only recorded and printed; no scene is loaded, unlike Unity.
			EngineHost.Print("LoadLevel " + name);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string loadedFrom;

		static Dictionary<string, int> Values()
		{
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (values == null || loadedFrom != file)
			{
				loadedFrom = file;
				values = new Dictionary<string, int>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						int split = line.LastIndexOf('=');
						values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
					}
				}
			}
			return values;
		}

		static void Save()
		{
			File.WriteAllLines(loadedFrom, values.Select(pair => pair.Key + "=" + pair.Value));
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values().TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			// Written to the file at once, whereas Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			Save();
		}

		public static bool HasKey(string key)
		{
			return Values().ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Values().Clear();
			Save();
		}
	}

	public static class Screen
	{
		public static int width;
		public static int height;
		public static bool fullScreen = true;
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
	}

	public static class Input
	{
		/// <summary>The fingers on the screen this frame, set by the host.</summary>
		public static Touch[] touches = new Touch[0];
		public static bool mouseButtonUp;
		public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseButtonUp;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class Debug
	{
		public static bool isDebugBuild;

		public static void Log(object message)
		{
			EngineHost.Print(Convert.ToString(message));
		}
	}

	public static class QualitySettings
	{
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static int GetQualityLevel()
		{
			// A fixed level in this stub; Unity returns the level currently set.
			return 3;
		}
	}
}
