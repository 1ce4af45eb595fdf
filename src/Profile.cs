using UnityEngine;
using System.Collections;

/// <summary>
/// Owns the save. Each part is kept under its own PlayerPrefs key: profile, items, entities,
/// sections, quests, story, buildQuest, hidden, flowers, storage, terrains (and buys, the SKUs
/// bought). With no save a new farm starts: the default entities and PlayerItems' starter kit.
/// </summary>
public class Profile : MonoBehaviour {
	public static Profile instance;
	public static bool MyFarm;
	public static Friend curFriend;
	public static bool loaded { get; set; }
	
	/// <summary>
	/// The default farm: a JSON array of entities {asset, ID, X, Z}, placed unless the save holds
	/// or deleted that ID.
	/// </summary>
	public TextAsset defaultEntities;
	
	void Awake(){
		instance = this;
		MyFarm = true;
		curFriend = null;
		loaded = false;
		// Parts whose saved text is read later by their own objects (the storage's Start, the
		// flowers after the entities) get it before anything starts.
		Sections.SerializedObjects = PlayerPrefs.GetString("sections", string.Empty);
		Quests.serializedQuests = PlayerPrefs.GetString("quests", string.Empty);
		StoryList.serializedData = PlayerPrefs.GetString("story", string.Empty);
		buildQuest.SerializedObjects = PlayerPrefs.GetString("buildQuest", string.Empty);
		HiddenObjectProcessor.SerializedData = PlayerPrefs.GetString("hidden", string.Empty);
		FlowersProcessor.serialized = PlayerPrefs.GetString("flowers", string.Empty);
		EntityStorage.Serialized = PlayerPrefs.GetString("storage", string.Empty);
	}
	
	void Start(){
		// The tables are read before any other Start needs them (the shop builds its first page).
		Tables.Load();
		StartCoroutine(load());
	}
	
	/// <summary>
	/// Waits one frame so every object of the scene has started, then loads the profile, the items
	/// and the saved entities. Entities adds the default farm and reports through GameLoaded.
	/// </summary>
	IEnumerator load(){
		yield return null;
		NetworkProfile.loading = true;
		Player.instance.serializedProfile = PlayerPrefs.GetString("profile", "{}");
		Player.Unserialize();
		PlayerItems.instance.serializedItems = PlayerPrefs.GetString("items", string.Empty);
		PlayerItems.Unserialize();
		Terrains.instance.Unserialize(PlayerPrefs.GetString("terrains", string.Empty));
		Entities.LoadEntities(new JSONObject(PlayerPrefs.GetString("entities", "[]")));
	}
	
	/// <summary>
	/// The rest needs the entities in place (villas, section objects). Hiding the preloader hands
	/// input to Control and starts the tutorial.
	/// </summary>
	public void GameLoaded(){
		Sections.instance.loadData();
		Quests.Unserialize();
		StoryList.unSerialize();
		buildQuest.Unserialize();
		// The saved hunt comes back once the farm is in place; where no hunt may run, the flowers
		// the load placed stay.
		if(Training.isEnabled(EnableAction.HIDDEN_GEN)){
			HiddenObjectProcessor.instance.Regenerate(true);
		}
		preloader.instance.hide();
	}
	
	/// <summary>
	/// now rebuilds every part's text instead of using the cached one. Nothing is written before
	/// the farm has loaded, so an unfinished load never replaces the save.
	/// </summary>
	public void SaveNow(bool now){
		if(!loaded){
			return;
		}
		PlayerPrefs.SetString("profile", Player.Serialize());
		PlayerPrefs.SetString("items", PlayerItems.Serialize());
		PlayerPrefs.SetString("entities", PlayerEntities.Serialize());
		PlayerPrefs.SetString("sections", Sections.instance.Serialize(now));
		PlayerPrefs.SetString("quests", Quests.Serialize(now));
		PlayerPrefs.SetString("story", StoryList.serialize(now));
		PlayerPrefs.SetString("buildQuest", buildQuest.Serialize(now));
		PlayerPrefs.SetString("hidden", HiddenObjectProcessor.serialize(now));
		PlayerPrefs.SetString("flowers", FlowersProcessor.serialize(now));
		PlayerPrefs.SetString("storage", EntityStorage.instance.Serialize().print());
		PlayerPrefs.SetString("terrains", Terrains.instance.Serialize());
		PlayerPrefs.Save();
	}
	
	void OnApplicationQuit(){
		SaveNow(true);
	}
	
	/// <summary>
	/// Keeps the store SKUs bought so far, comma separated.
	/// </summary>
	public static void addBuy(string sku){
		PlayerPrefs.SetString("buys", PlayerPrefs.GetString("buys", string.Empty) + sku + ",");
	}
}
