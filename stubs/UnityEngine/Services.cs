// Stand-in for the Unity engine: time, input, saved settings, resources, scene loading, the store and
// sign-in services. What the engine would do outside the game (sounds, URLs, achievements, scene
// loads) is printed; no player is ever signed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float smoothDeltaTime { get { return Engine.FrameTime; } }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static bool pressed;
		internal static bool released;
		internal static KeyCode key;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) { return pressed; }

		public static bool GetMouseButtonUp(int button) { return released; }

		public static bool GetKeyDown(KeyCode code) { return key == code; }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values;
		private static string loadedFrom;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, int> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
							values[line.Substring(0, line.IndexOf('='))] = int.Parse(line.Substring(line.IndexOf('=') + 1));
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(FilePath, values.Select(v => v.Key + "=" + v.Value));
		}
	}

	public static class Application
	{
		// The host chooses this folder.
		public static string persistentDataPath { get; set; }

		public static int loadedLevel { get; internal set; }

		// There is no browser.
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// A GameObject is the prefab the host registered; a TextAsset is the file at that path, any
		// extension, under Resources beside the program; a Sprite or AudioClip is a blank placeholder.
		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject))
			{
				GameObject prefab;
				return Engine.Prefabs.TryGetValue(path, out prefab) ? prefab : null;
			}
			if (type == typeof(TextAsset))
			{
				string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			Object placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}
	}

	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options); }

		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Options); }
	}

	public static class Social
	{
		public class LocalUser
		{
			// The sign-in service is not rebuilt: no player is signed in.
			public bool authenticated { get { return false; } }
		}

		public static LocalUser localUser { get { return new LocalUser(); } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Engine.Print("achievement: " + achievementID + " " + progress);
			callback(false);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene is replaced at the end of the frame.
		public static void LoadSceneAsync(int sceneBuildIndex)
		{
			Engine.Print("scene: " + sceneBuildIndex);
			Engine.PendingScene = sceneBuildIndex;
		}
	}
}
