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
