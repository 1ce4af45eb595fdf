using UnityEngine;

public enum PlatformTypes {
	AMAZON,
	GOOGLE
}

/// <summary>
/// Game-wide settings and the end of the start-up.
/// </summary>
public static class Game {
	public static PlatformTypes platform = PlatformTypes.GOOGLE;
	/// <summary>
	/// A production with less than this many seconds left is sped up for free.
	/// </summary>
	public const int freeSpeedUpTime = 60;
	/// <summary>
	/// Analytics key; empty means no analytics session.
	/// </summary>
	public static string FlurryID = string.Empty;
	/// <summary>
	/// Turns on the tutorial's trace (Log).
	/// </summary>
	public static bool debug = false;
	
	/// <summary>
	/// Entities calls this once every entity of the farm is in place.
	/// </summary>
	public static void doGameLoaded(){
		Profile.instance.GameLoaded();
	}
	
	public static void Log(string message){
		if(debug){
			Debug.Log(message);
		}
	}
}
