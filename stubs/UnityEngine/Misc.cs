// Stand-in for the rest of the Unity engine the game's scripts use (UnityEngine): Time, Application,
// SystemInfo, PlayerPrefs (kept in a text file the host names), Debug, Gizmos, and plain state holders
// for renderers, materials, audio, particles, animations, GUIText and TextAsset (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double exactTime, unscaledExact;
		public static float time { get { return (float)exactTime; } }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static float unscaledTime { get { return (float)unscaledExact; } }

		internal static void Reset() { exactTime = unscaledExact = 0; deltaTime = 0f; timeScale = 1f; frameCount = 0; }
		internal static void Advance(float unscaledDelta)
		{
			unscaledExact += unscaledDelta;
			deltaTime = unscaledDelta * timeScale;
			exactTime += deltaTime;
			frameCount++;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>
		/// Always reports LinuxPlayer and never the editor; Unity reports the platform the game
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		// The level's objects are not built here; the game's own objects stay. Next frame the name is set and
		// OnLevelWasLoaded(index) goes to every behaviour of the active objects.
		public static void LoadLevel(string name) { StandIn.LoadLevel(name); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed text; Unity returns the model of the device the game runs on.
		/// </summary>
		public static string deviceModel { get { return "Headless stand-in"; } }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static string file;

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }

		// One line a key: type letter, key and value, tab-separated, backslash-escaped.
		public static void Save()
		{
			// Without a file named by the host, Save writes nothing and the values live only in
			// memory; Unity writes them to the platform's own store.
			if (file == null) return;
			var sb = new StringBuilder();
			foreach (var p in prefs) {
				string type = p.Value is int ? "i" : "s";
				string value = Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		internal static void Reset() { prefs.Clear(); file = null; }
		internal static void UseFile(string path)
		{
			file = path;
			if (path == null || !File.Exists(path)) return;
			prefs.Clear();
			foreach (string line in File.ReadAllLines(path)) {
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), value = Unescape(f[2]);
				if (f[0] == "i") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else prefs[key] = value;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
		/// <summary>
		/// Both DrawLine forms and Gizmos.DrawSphere do nothing here; in Unity they draw in the
		/// Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled { get; set; } = true;
		public Material material { get { return mat ?? (mat = new Material { name = name + " (Instance)" }); } set { mat = value; } }
		// A unit mesh at the object's position, scaled as the object.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }
	public class LineRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// Audio and animations play a blank placeholder clip of one second.
	public class Animation : Behaviour
	{
		float playedAt = float.NegativeInfinity;
		public bool isPlaying { get { return Time.time - playedAt < 1f; } }
		public bool Play() { playedAt = Time.time; return true; }
		public void Stop() { playedAt = float.NegativeInfinity; }
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		float playedAt = float.NegativeInfinity;
		public bool isPlaying { get { return Time.time - playedAt < 1f; } }
		public void Play() { playedAt = Time.time; }
		public void Stop() { playedAt = float.NegativeInfinity; }
	}

	public class GUIText : Behaviour { public string text { get; set; } = ""; }

	public class TextAsset : Object { }
}
