// Stand-in for the game server client: always offline. A gift is answered "-1" (not delivered).
using System;
using System.Collections;

public static class Onliner {
	public static bool isOnline = false;
	
	public static IEnumerator sendGift(string friendId, int n, Action<string> reply){
		yield return null;
		reply("-1");
	}
}
