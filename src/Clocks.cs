using System;
using UnityEngine;

/// <summary>
/// The game clock in Unix seconds: the real time at boot plus the engine's Time.time, so every
/// timer moves with the engine's frames. Boot is the first use, and again whenever Time.time has
/// gone back (the engine was reset).
/// </summary>
public static class Clocks {
	static long boot;
	static float lastTime;
	
	public static long time {
		get {
			if(boot == 0 || Time.time < lastTime){
				boot = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.time;
			}
			lastTime = Time.time;
			return boot + (long)Time.time;
		}
	}
	
	/// <summary>
	/// Short countdown text: 3723 gives "1h 02m 03s", 123 gives "2m 03s", 3 gives "3s". Negative
	/// counts as 0.
	/// </summary>
	public static string secToStr(double seconds){
		long s = seconds > 0 ? (long)seconds : 0;
		if(s >= 3600){
			return string.Format("{0}h {1:00}m {2:00}s", s / 3600, s / 60 % 60, s % 60);
		}
		if(s >= 60){
			return string.Format("{0}m {1:00}s", s / 60, s % 60);
		}
		return s + "s";
	}
	
	/// <summary>
	/// Clock text "h:mm:ss": 3723 gives "1:02:03". Negative counts as 0.
	/// </summary>
	public static string HourTime(long seconds){
		long s = seconds > 0 ? seconds : 0;
		return string.Format("{0}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
	}
	
	/// <summary>
	/// Time left until endTime, a Clocks time, as HourTime. The hidden-object hunt passes its end
	/// time.
	/// </summary>
	public static string ConvertTime(long endTime){
		return HourTime(endTime - time);
	}
}
