// Stand-in for the social network sign-in wrapper (not rebuilt): reLogin signs in a local account and
// hands the game its friends, read from stubs/friends.json; the session is kept in PlayerPrefs, so init
// signs the account in again at start, as the network's SDK keeps its session.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WrapperBase {
	public static Friend myAcc = null;
	public static bool firstLogin;
	private static WrapperBase mInstance;
	
	public static WrapperBase instance {
		get {
			if(mInstance == null){
				mInstance = new WrapperBase();
			}
			return mInstance;
		}
	}
	
	public void init(){
		if(PlayerPrefs.GetString("session") != string.Empty){
			reLogin();
		}
	}
	
	public virtual void reLogin(){
		PlayerPrefs.SetString("session", "me");
		myAcc = new Friend { FBid = "me", Name = "Me" };
		List<Friend> friends = new List<Friend>();
		string data = new StreamReader(typeof(WrapperBase).Assembly.GetManifestResourceStream("friends.json")).ReadToEnd();
		foreach(JSONObject f in new JSONObject(data).list){
			friends.Add(new Friend { FBid = f.GetField("id").str, Name = f.GetField("name").str });
		}
		Friends.instance.onLogin(friends);
	}
}
