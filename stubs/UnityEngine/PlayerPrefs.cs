// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and written to EngineHost.PrefsFile as one
// JSON object on every Set and Save (read on first use after EngineHost.Reset).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				// an empty file is a new save
				if (EngineHost.PrefsFile != null && File.Exists(EngineHost.PrefsFile) && new FileInfo(EngineHost.PrefsFile).Length > 0)
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(EngineHost.PrefsFile)).RootElement.EnumerateObject())
						prefs[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
							: p.Value.TryGetInt32(out int i) ? i : (object)p.Value.GetSingle();
				return prefs;
			}
		}
		internal static void Forget() { prefs = null; }
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && !(v is string) ? System.Convert.ToInt32(v) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out object v) && !(v is string) ? System.Convert.ToSingle(v) : defaultValue; }
		public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Prefs[key] = value; Save(); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save()
		{
			if (EngineHost.PrefsFile != null) File.WriteAllText(EngineHost.PrefsFile, JsonSerializer.Serialize(Prefs, options));
		}
	}
}
