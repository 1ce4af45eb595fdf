using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A social friend: FBid and Name from the network, works = villas and shops employing them,
/// present = Clocks time from which the next gift can be sent.
/// </summary>
public class Friend {
	public string FBid;
	public string Name;
	public int works;
	public long present;
}

/// <summary>
/// The player's friends, by friend ID, and the friends quests (questStage = last one done).
/// </summary>
public class Friends : MonoBehaviour {
	public static Friends instance;
	public static int questStage;
	public Dictionary<string, Friend> friends = new Dictionary<string, Friend>();
	public FBQuestWindow questWindow;
	
	void Awake(){
		instance = this;
		// A session the sign-in kept signs in again before the farm loads, so the friends are known to the
		// villas and shops that load their workers.
		WrapperBase.instance.init();
	}
	
	/// <summary>
	/// The sign-in's answer: the account's friends join the list (those known already keep their works and
	/// gift times). Being signed in completes the sign-in quest, a session kept from before too; the sign-in
	/// the player asked for also refreshes the quests.
	/// </summary>
	public void onLogin(List<Friend> list){
		foreach(Friend f in list){
			if(!friends.ContainsKey(f.FBid)){
				friends[f.FBid] = f;
			}
		}
		if(questStage < 1){
			questStage = 1;
		}
		if(WrapperBase.firstLogin){
			WrapperBase.firstLogin = false;
			questWindow.Init();
		}
	}
	
	public void showQuestWindow(){
		Control.Disable();
		questWindow.visible = true;
	}
	
	public void hideQuestWindow(){
		questWindow.visible = false;
	}
	
	/// <summary>
	/// Every friends quest needs a signed-in account; without one the sign-in is asked for again.
	/// </summary>
	public void FBButtonPressed(int fbType){
		if(WrapperBase.myAcc == null){
			WrapperBase.instance.reLogin();
			return;
		}
		if(questStage < fbType){
			questStage = fbType;
		}
		questWindow.Init();
	}
}
