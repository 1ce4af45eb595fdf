/*
 * Keeps the player's experience, level, tutorial step and scene on a singleton, plus static
 * profile flags, and converts them to and from a JSON string kept in serializedProfile.
 * AddExperience caps experience at the last threshold of PlayerExperience and calls UpdateLevel.
 * UpdateLevel recomputes the level, runs the level-up reactions and raises ExperienceChangeEvent.
 * Unserialize restores the fields and calls UpdateLevel itself, so PlayerExperience.instance must
 * exist before it runs.
 */
using UnityEngine;

public delegate void PlayerHandler();

public class Player : MonoBehaviour {
	
	public int experience = 0;
	public int level = 0;
	public int tutstep = 0;
	public string lastScene;
	public static bool needLike = true;
	public static int version = 0;
	public static string lastBonusDay = string.Empty;
	public static int BonusDayNo = 0;
	
	public static PlayerHandler ExperienceChangeEvent;
	public static PlayerHandler LevelUpEvent;
	public static Player instance;
	public string serializedProfile = string.Empty;
		
	public void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// Once the stored level has reached the last index of the experience table, it is no longer
	/// recomputed. At or above the last threshold the experience is capped and the progress bounds
	/// are set to the last two thresholds, which needs at least two table entries.
	/// </summary>
	public static void UpdateLevel(){
		int oldLevel = instance.level;
		if(oldLevel < PlayerExperience.instance.types.Length - 1){
			instance.level = PlayerExperience.GetLevel(instance.experience);
		}
		if(instance.experience >= PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience){
			instance.experience = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience;
			PlayerExperience.maxExp = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience;
			PlayerExperience.minExp = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 2].experience;
		}
		// The level-up reactions run only for a real change from a nonzero level while
		// Profile.loaded is set.
		if(oldLevel != instance.level && oldLevel > 0 && Profile.loaded){
			NerdFlurry.levelTime = 0;
			GUID.instance.showLevelUp();
			Quests.instance.fillQuests();
			BGObjects.resetSmoke();
			foreach(Section section in Sections.instance.GetComponentsInChildren<Section>()){
				section.checkCollider();
			}
		}
		Player.ExperienceChangeEvent();
	}
	
	public static void wasLevelUp(){
		Player.LevelUpEvent();
	}
	
	public static void AddExperience(int amount){
		instance.experience += amount;
		if(instance.experience >= PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience){
			instance.experience = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience;
		}
		Player.UpdateLevel();
	}
		
	public static void Unserialize(){		
		JSONObject the_JSON = new JSONObject(instance.serializedProfile);
		if(the_JSON.HasField("experience")){
			instance.experience = (int)the_JSON.GetField("experience").n;
		}else{
			instance.experience = 0;
		}
		// A saved profile keeps the flag only while it is still set; a new one still needs it.
		needLike = !the_JSON.HasField("version") || the_JSON.HasField("needLike");
		if(the_JSON.HasField("version")){
			version = (int)the_JSON.GetField("version").n;
		}else{
			version = 0;
		}
		
		// The saved level is applied before UpdateLevel, which compares against it. A save at
		// level 3 holding enough experience for level 4 reports a level-up when Profile.loaded is
		// set.
		if(the_JSON.GetField("level") != null){
			instance.level = (int)the_JSON.GetField("level").n;			
		}else{
			instance.level = 0;
		}
		UpdateLevel();		
		
		// The tutorial step is kept only below level 7. Training.Active below is switched on for a
		// pending step or for a level under 4, and is never switched off here.
		if (the_JSON.GetField ("tutstep") != null && instance.level < 7) {
			instance.tutstep = (int)the_JSON.GetField("tutstep").n;			
		} else {
			instance.tutstep = 0;
		}
			
				
		if(instance.tutstep > 0 || instance.level < 4) {
			Training.Active = true;
		}
		
		if (the_JSON.GetField ("scene") != null) {
			instance.lastScene = the_JSON.GetField("scene").str;			
		} else {
			instance.lastScene = "start";			
		}	
		
		// Bonus-day fields that are absent leave the static values as they were.
		if(the_JSON.HasField("BONUSDAY")){
			lastBonusDay = the_JSON.GetField("BONUSDAY").str;
		}
		if(the_JSON.HasField("BONUSDAYNO")){
			BonusDayNo = (int)the_JSON.GetField("BONUSDAYNO").n;
		}
		
		if (instance.experience >= PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience) {
			instance.experience = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience;
		}			
		
		if(the_JSON.HasField("totalTime")){
			NerdFlurry.globalTime = double.Parse(the_JSON.GetField("totalTime").str);
		}
		
		if(the_JSON.HasField("quality")){			
			RenderTarget.instance.Quality = the_JSON.GetField("quality").n;
		}else{
			RenderTarget.instance.Quality = 0.75f;
		}
		
		if(BGObjects.instance){
			BGObjects.resetSmoke();
		}
	}
	
	public static string Serialize(){		
		// Each save raises version, so a profile that has been saved once always carries a version
		// field.
		version++;
		JSONObject the_JSON = new JSONObject(JSONObject.Type.OBJECT);
		the_JSON.AddField("experience", instance.experience);
		the_JSON.AddField("level", instance.level);		
		the_JSON.AddField("BONUSDAY", lastBonusDay);
		the_JSON.AddField("BONUSDAYNO", BonusDayNo);
		// A zero step is not written; loading then falls back to 0.
		if(instance.tutstep > 0){
			the_JSON.AddField("tutstep", instance.tutstep);
		}
		the_JSON.AddField("version", version);
		if(needLike){
			the_JSON.AddField("needLike", 1);
		}
		the_JSON.AddField("quality", RenderTarget.instance.Quality);
		the_JSON.AddField("scene", instance.lastScene);
		the_JSON.AddField("totalTime", NerdFlurry.globalTime.ToString());
		instance.serializedProfile = the_JSON.print();		
		return instance.serializedProfile;
	}
	
	public void doRate(){
		Application.OpenURL("market://details?id=" + CurrentBundle.identifier);
	}
}
