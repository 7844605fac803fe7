// Stand-in for Unity's small services: Application, Debug, PlayerPrefs (kept in a file), Random
// (System.Random with Unity's ranges), Input (fed by the host), Screen, Handheld, Resources, LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, French, German, Italian, Portuguese, Spanish, Turkish, Unknown }
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }
	public enum KeyCode { None, Escape, Return, Space, Menu }

	public static class Application
	{
		static string sDataPath;
		/// <summary>Where PlayerPrefs and the database live: $GAME_DATA_PATH, else a folder in the user's data.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (sDataPath == null)
					sDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FutsalGame");
				Directory.CreateDirectory(sDataPath);
				return sDataPath;
			}
			set { sDataPath = value; PlayerPrefs.Reload(); }
		}
		/// <summary>
		/// These always report Android and English, whatever machine runs the host, where Unity
		/// reports the running platform and the system's language.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static bool isQuitting { get; private set; }
		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name); }
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= EngineLoop.LevelNames.Count) { Debug.LogError("Level " + index + " couldn't be loaded"); return; }
			EngineLoop.RequestLoad(EngineLoop.LevelNames[index]);
		}
		/// <summary>
		/// Only a flag is set and a line logged, whereas Unity shuts down the player.
		/// </summary>
		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only a line is logged, where Unity opens the address in the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class Debug
	{
		/// <summary>Every line logged, for the tests; standard output gets them too.</summary>
		public static readonly List<string> Lines = new List<string>();
		public static bool Echo = true;
		/// <summary>Every line goes into Lines; the console, as the engine's collapse does, echoes a line that repeats the one before it only once.</summary>
		static void Write(string s) { if (Echo && (Lines.Count == 0 || Lines[Lines.Count - 1] != s)) Console.WriteLine(s); Lines.Add(s); }
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception e) { EngineLoop.LogException(e); }
		/// <summary>
		/// These bodies are empty and draw nothing, while Unity draws the line in the editor views.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration, bool depthTest) { }
	}

	/// <summary>Kept as "key\ttype\tvalue" lines in PlayerPrefs.txt under persistentDataPath, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { sValues = null; }
		static Dictionary<string, object> Values
		{
			get
			{
				if (sValues != null) return sValues;
				sValues = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string v = string.Join("\t", p.Skip(2));
						sValues[p[0]] = p[1] == "i" ? (object)int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v.Replace("\\n", "\n");
					}
				return sValues;
			}
		}
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
				(kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString().Replace("\n", "\\n"))));
		}
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public static class Random
	{
		static System.Random sRandom = new System.Random();
		public static int seed { set { sRandom = new System.Random(value); } }
		/// <summary>The top is left out.</summary>
		public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
		/// <summary>Both ends may come out.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return sRandom.Next(0, 16777217) / 16777216f; } }
	}

	/// <summary>The host presses keys and touches through Press; GetKeyDown is true for the frame after.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sPending = new HashSet<KeyCode>();
		public static void Press(KeyCode key) { sPending.Add(key); }
		internal static void Reset() { sDown.Clear(); sPending.Clear(); }
		internal static void EndFrame() { sDown.Clear(); sDown.UnionWith(sPending); sPending.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Handheld
	{
		/// <summary>
		/// These bodies are empty, where Unity shows or hides a spinner on the device.
		/// </summary>
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	/// <summary>Paths the host registered return its prefab or asset; a prefix registered as blank, or a
	/// typed load, returns a blank object of that type; anything else is null.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> sBlankPrefixes = new Dictionary<string, Type>();
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject) EngineLoop.MakeAsset((GameObject)asset);
			sAssets[path] = asset;
		}
		public static void RegisterBlank(string prefix, Type type) { sBlankPrefixes[prefix] = type; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object o;
			if (sAssets.TryGetValue(path, out o) && type.IsInstanceOfType(o)) return o;
			foreach (var p in sBlankPrefixes) if (path.StartsWith(p.Key) && type.IsAssignableFrom(p.Value)) type = p.Value;
			if (type == typeof(Object)) return null;
			if (type == typeof(GameObject)) { var go = new GameObject(path.Split('/').Last()); EngineLoop.MakeAsset(go); return go; }
			o = (Object)Activator.CreateInstance(type, true);
			o.name = path.Split('/').Last();
			sAssets[path] = o;
			return o;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}

	public struct LayerMask
	{
		static readonly List<string> sNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>The engine's layers, then each other name gets the next user layer the first time it is asked for.</summary>
		public static int NameToLayer(string name)
		{
			// An unknown name gets a new layer here, whereas Unity returns -1 for a layer that
			// isn't defined.
			int i = sNames.IndexOf(name);
			if (i >= 0 && name.Length > 0) return i;
			if (sNames.Count >= 32) return -1;
			sNames.Add(name);
			return sNames.Count - 1;
		}
	}
}
