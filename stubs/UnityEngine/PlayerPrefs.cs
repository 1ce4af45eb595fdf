// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and written to EngineHost.PrefsFile as one
// JSON object of strings on every Set and Save (read on first use after EngineHost.Reset).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				// an empty file is a new save
				if (EngineHost.PrefsFile != null && File.Exists(EngineHost.PrefsFile) && new FileInfo(EngineHost.PrefsFile).Length > 0)
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(EngineHost.PrefsFile)).RootElement.EnumerateObject())
						prefs[p.Name] = p.Value.GetString();
				return prefs;
			}
		}
		internal static void Forget() { prefs = null; }
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out string s) ? s : defaultValue; }
		public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
		public static void Save()
		{
			if (EngineHost.PrefsFile != null) File.WriteAllText(EngineHost.PrefsFile, JsonSerializer.Serialize(Prefs, options));
		}
	}
}
