// Stand-in for the Unity engine's static services: Time, Screen, Debug, PlayerPrefs, Application, Resources (the real engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		internal static double clock;

		public static float time { get { return (float)clock; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	// Settable here so a host can pick the screen size; 960 x 640 by default.
	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	public static class Debug
	{
		// Where log lines go; null (the default) keeps them quiet.
		public static Action<string> output;

		public static void Log(object message) { if (output != null) output(message + ""); }
		public static void LogWarning(object message) { if (output != null) output("Warning: " + message); }
		public static void LogError(object message) { if (output != null) output("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		// Prefs live in memory for the process, so there is nothing to write.
		public static void Save() { }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		// The last URL given to OpenURL.
		public static string lastOpenedURL { get; internal set; }

		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.additiveLoads.Add(new KeyValuePair<string, AsyncOperation>(levelName, op));
			return op;
		}

		public static void OpenURL(string url) { lastOpenedURL = url; }

		// Sends OnApplicationQuit to every script, as the engine does before the player closes.
		public static void Quit()
		{
			foreach (GameObject g in EngineHost.objects.ToArray())
			{
				foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) EngineHost.Call(c, "OnApplicationQuit");
			}
		}
	}

	public static class Resources
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			PropertyNameCaseInsensitive = true,
			Converters = { new JsonStringEnumConverter() }
		};

		public static Object Load(string path)
		{
			return EngineHost.resources.TryGetValue(path, out Object asset) && asset != null ? asset : null;
		}

		// A ScriptableObject that nothing registered is read from Resources/<path>.json and kept.
		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			if (asset != null || !typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return asset as T;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			T loaded = (T)JsonSerializer.Deserialize(File.ReadAllText(file), typeof(T), options);
			loaded.name = Path.GetFileName(path);
			EngineHost.resources[path] = loaded;
			return loaded;
		}
	}
}
