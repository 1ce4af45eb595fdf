using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts. The Resources files "en" and "ru" hold one "KEY=text" per line; "\n" inside a
/// text is a line break.
/// </summary>
public static class Language {
	public static string curLang = "en";
	static Dictionary<string, string> texts;
	
	public static void doLoad(string lang){
		curLang = lang;
		texts = new Dictionary<string, string>();
		TextAsset asset = (TextAsset)Resources.Load(lang, typeof(TextAsset));
		foreach(string line in asset.text.Split('\n')){
			int eq = line.IndexOf('=');
			if(eq > 0){
				texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}
	
	/// <summary>
	/// A missing key gives the key itself. {0} and {1} are filled with a and b when those are given
	/// (not null or empty); otherwise they stay for the caller's own string.Format (CAR_MAX).
	/// </summary>
	public static string GetValue(string key, object a = null, object b = null){
		if(texts == null){
			doLoad(string.IsNullOrEmpty(curLang) ? "en" : curLang);
		}
		string text;
		if(!texts.TryGetValue(key, out text)){
			return key;
		}
		if(a != null && a.ToString() != string.Empty){
			text = text.Replace("{0}", a.ToString());
		}
		if(b != null && b.ToString() != string.Empty){
			text = text.Replace("{1}", b.ToString());
		}
		return text;
	}
}
