// Stand-in for the Unity engine (UnityEngine): Resources, TextAsset, WWW (local files only), Application and Debug.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string mText;
		public TextAsset(string text) { mText = text; }
		public string text { get { return mText; } }
	}

	public static class Resources
	{
		// A TextAsset read from EngineHost.ResourcesDir/path with ".txt", ".json" or no extension; null when absent.
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in new[] { ".txt", ".json", "" })
			{
				string file = Path.Combine(EngineHost.ResourcesDir, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	// Reads a local file ("file://" or a plain path) at once; anything else fails with an error.
	public sealed class WWW
	{
		public readonly string url;
		public WWW(string url)
		{
			this.url = url;
			string file = url.StartsWith("file://") ? url.Substring(7) : url;
			if (!url.Contains("://") || url.StartsWith("file://"))
			{
				if (File.Exists(file)) text = File.ReadAllText(file);
				else error = "Couldn't open file " + file;
			}
			else error = "Could not resolve host: no network";
		}
		public bool isDone { get { return true; } }
		public string text { get; } = "";
		public string error { get; }
	}

	public enum RuntimePlatform { Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		// The folder that holds Resources, as the Assets folder does in the editor.
		public static string dataPath { get { return Path.GetDirectoryName(Path.GetFullPath(EngineHost.ResourcesDir).TrimEnd('/', '\\')); } }
		public static void OpenURL(string url) { EngineHost.Out.WriteLine("OpenURL: " + url); }
		// The player would send OnApplicationQuit and close; here the host sees EngineHost.QuitRequested.
		public static void Quit()
		{
			EngineHost.Broadcast("OnApplicationQuit");
			EngineHost.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Out.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { EngineHost.Out.WriteLine("ERROR: " + (message ?? "Null")); }
	}
}
