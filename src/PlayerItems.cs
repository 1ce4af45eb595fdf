/*
 * Holds the player's inventory as item names mapped to counters on a singleton, and credits bank
 * purchases. AddItem and RemoveItem change the counts and then call OnItemsUpdate. OnItemsUpdate
 * records the last added name, recomputes TotalCount, shows a dropped item when an object is given
 * and raises ItemsUpdatedEvent. Experience is never stored here and goes to Player instead.
 * Serialize and Unserialize convert the dictionary to and from a JSON array kept in
 * serializedItems, and the capacity checks ask EntityStorage whether new goods fit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void PlayerItemsHandler();

/// <summary>
/// Stores a value split at random between two fields, and reading adds the fields back together.
/// Setting 10 might store 4 and 6, and reading gives 10. Add and Dec change only the second part,
/// while setting a value again re-splits it.
/// </summary>
public class counter {
	private int cnt1;
	private int cnt2;
	
	public counter(int cnt) {
		count = cnt;
	}
	public int count {
		get {
			return cnt1 + cnt2;
		}
		set {
			cnt1 = Random.Range(0, value);
			cnt2 = value - cnt1;
		} 
	}
	
	public void Add(int cnt) {
		cnt2 += cnt;
	}
	
	public void Dec(int cnt) {
		cnt2 -= cnt;
	}
}

public class PlayerItems : MonoBehaviour {	
	public const string experienceName = "experience";
	public const string rubyName = "ruby";
	public const string coinName = "coin";
	
	public static int TotalCount;
	
	Dictionary<string, counter> items = new Dictionary<string, counter>();	
	public string serializedItems;
	public static PlayerItems instance;

	public static string lastRemoved;
	public static string lastAdded;
	
	/// <summary>
	/// Runs two seconds after AddItem asked for a delay, then adds the items without a delay and
	/// saves the profile.
	/// </summary>
	IEnumerator delayer(string pName, int count, GameObject obj){
		yield return new WaitForSeconds(2.0f);
		AddItem(pName, count, obj, false, false );	
		
		Profile.instance.SaveNow(false);
	}
	
	public static void purchase(string sku) {		
		virtualGood good = BankAssets.getGood(sku);
		if(good == null){
			Debug.LogError("not found good for " + sku);
			return;
		}
		
		// Logging failures are caught, so the purchase is still credited.
		try{
			NerdFlurry.log("Monetization - Purchase Currency", NerdFlurry.str("Currency", NerdFlurry.inAppName(good.item)) + NerdFlurry.str("Tier ID", good.price.ToString()) + NerdFlurry.str("Reference", BankWindow.from) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
			if(good.item == PlayerItems.rubyName){
				NerdFlurry.log("Monetization - Purchase Rubies", NerdFlurry.str("Tier ID", good.price.ToString()) + NerdFlurry.str("Reference", BankWindow.from) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
				NerdFlurry.log("Monetization - Purchase Rubies - " + good.price, NerdFlurry.str("Reference", BankWindow.from) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
			}else if(good.item == PlayerItems.coinName){
				NerdFlurry.log("Monetization - Purchase Coins", NerdFlurry.str("Tier ID", good.price.ToString()) + NerdFlurry.str("Reference", BankWindow.from) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
				NerdFlurry.log("Monetization - Purchase Coins - " + good.price, NerdFlurry.str("Reference", BankWindow.from) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
			}
		}catch{
			Debug.LogError("log exception when buying");
		}			
		
		// The pack's own coins or rubies come at once, its bonuses below.
		AddItem(good.item, good.count, null, false, false);
		// Bonuses use the delayed path, so each one arrives two seconds later, drops at the
		// storage object and triggers its own save.
		if(good.bonuses != null && good.bonuses.Length > 0){
			foreach(virtualBonus bonus in good.bonuses){
				if(bonus.count > 0){
					PlayerItems.AddItem(bonus.name, bonus.count, EntityStorage.instance.gameObject, true, false);
				}
			}		
		}
		Mimenia.SDK.BannerRouter.BannerRouter.SetEvent(Mimenia.SDK.BannerRouter.RouterEvent.BUY, good.item + ":" + good.price + "/" + good.tag);
		GUID.instance.HideBank();
		
		GUID.instance.message(
			Language.GetValue("BUY"), Language.GetValue("BUY_" + good.item.ToUpper(), good.count)
		);
		
		
		// The purchase is recorded and saved only after the goods have been credited.
		Profile.addBuy(sku);
		SpecialOffer.stopOffer();
		Profile.instance.SaveNow(true);
	}
	
	public static event PlayerItemsHandler ItemsUpdatedEvent;
	
	public static void callEvent(){
		PlayerItems.ItemsUpdatedEvent();
	}
	
	public static void OnItemsUpdate(string pName, int pCount, GameObject pObject){		
		lastAdded = pName;
		TotalCount = totalCount();		
		// Only a nonzero change with an object shows a drop; RemoveItem passes the negative amount
		// here.
		if(pObject && pCount != 0){
			GUID.instance.DropContainer.DropItem(pName, pObject? pObject : Control.currentTarget, pCount);
		}		
		PlayerItems.ItemsUpdatedEvent();				
	}
	
	public static void adddelayed(string pName, int count, GameObject obj) {
		instance.StartCoroutine(instance.delayer(pName, count, obj));
	}
	
	void Awake(){
		instance = this;	
	}
		
	public static void AddItem(string pName, int count, GameObject obj = null, bool delay = false, bool free = false){
		if(instance == null){
			return;
		}
		
		// A delayed add returns at once and the count changes only when the coroutine finishes, so
		// itemCount shows the old value in the meantime.
		if(delay) {
			adddelayed(pName, count, obj);
			return;
		}
		
		// Experience goes to Player.AddExperience and never into the dictionary, so
		// itemCount("experience") stays 0.
		if(pName == experienceName){
			if(obj!=null) {
				SoundControl.instance.PlaySound(SoundControl.instance.expSound);
			}
			Player.AddExperience(count);	
			OnItemsUpdate(pName, count, obj);
			return;
		}
		
		// Only rubies granted with free set are logged as earned for free.
		if(pName == rubyName && free){		
			try{
				NerdFlurry.log("Monetization - Free Rubies Earned", NerdFlurry.num("Rubies", count) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
			}catch{
				Debug.Log("Error log when add rubies");
			}
		}
		
		if(pName == coinName && obj != null) {
			SoundControl.instance.PlaySound(SoundControl.instance.coinSound);
		}
		
		if(pName == null || pName == string.Empty) {
			return;
		}
		
		// A new name starts a counter with the amount, and an existing one adds to it: 5 corn plus
		// 3 gives 8.
		if(instance.items.ContainsKey(pName)){
			instance.items[pName].Add(count);
		}
		else{
			instance.items[pName] = new counter(count);
		}
		OnItemsUpdate(pName, count, obj);
	}
	
	public static bool RemoveItem(string pName, int rate, GameObject obj, string pStatisticTag ){
		if(pName == null || pName == string.Empty) {
			return false;
		}
		// Fails without any change when the item is missing or short. Taking the exact amount
		// removes the key, so Serialize omits the item; otherwise the new total is set and
		// re-split.
		if(instance.items.ContainsKey(pName)){
			int cnt = instance.items[pName].count;
			if(cnt < rate){
				return false;
			}
			if(cnt == rate) {
				instance.items.Remove(pName);
			}
			else {
				instance.items[pName].count = cnt - rate;
			}
			OnItemsUpdate(pName, -rate, obj);
			
			if(pName == coinName) {
				SoundControl.instance.PlaySound(SoundControl.instance.coinSound);
			}
			// lastRemoved is set only on success.
			lastRemoved = pName;
			return true;
		}else{
			return false;
		}
	}
	
	public static void Unserialize(){
		instance.items.Clear();
		// With nothing saved and the player below level 2, a starter set is granted instead. This
		// reads Player.instance.level, so the player's profile has to be loaded first. free is
		// set, so the 10 rubies are logged as free rubies earned.
		if(string.IsNullOrEmpty(instance.serializedItems) && Player.instance.level < 2){
				AddItem(coinName, 100, null, false, true);
				AddItem(rubyName, 10, null, false, true);
				AddItem("corn", 8, null, false, true);
				AddItem("wheat", 8, null, false, true);
				AddItem("feed_chicken", 2, null, false, true);
				AddItem("glass", 2, null, false, true);
				AddItem("bricks", 2, null, false, true);
				AddItem("feed_bee", 5, null, false, true);
				AddItem("icon_pick", 2, null, false, true);
				AddItem("icon_saw", 1, null, false, true);
				AddItem("icon_axe", 1, null, false, true);
				AddItem("cutter", 3, null, false, true);
				AddItem("icon_shovel", 1, null, false, true);
				AddItem("cabbage", 5, null, false, true);
				AddItem("f_clever", 5, null, false, true);
				AddItem("f_knapweed", 4, null, false, true);
				
				AddItem("water", 1, null, false, true);
				
				AddItem("beet", 3, null, false, true);
				AddItem("f_magnolia", 2, null, false, true);
		}
		else{
			JSONObject the_JSON = new JSONObject(instance.serializedItems);	
			foreach (JSONObject element in the_JSON.list){
				// Elements without a type field are skipped, and counts are read as numbers and
				// truncated to int.
				if(element.HasField("type")) {
					instance.items[element.GetField("type").str] = new counter((int)element.GetField("count").n);
				}
			}
		}
		// A single update with an empty name and a zero count refreshes TotalCount and raises the
		// event without a drop.
		PlayerItems.OnItemsUpdate(string.Empty, 0, null);
	}
	
	public static string Serialize(){
		JSONObject the_JSON = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach(KeyValuePair<string, counter> item in instance.items){
			JSONObject item_json = new JSONObject(JSONObject.Type.OBJECT);
			item_json.AddField("type", item.Key);
			item_json.AddField("count", item.Value.count);
			the_JSON.Add(item_json);
		}			
		
		instance.serializedItems = the_JSON.print();
		return instance.serializedItems;
	}
	
	public string[] itemsKeys(){
		string[] keys = new string[items.Count];
		int i = 0;
		foreach(KeyValuePair<string, counter> item in items){
			keys[i++] = item.Key;
		}
		return keys;
	}
	
	public static int itemCount(string pName) {
		if(pName == null || pName == string.Empty) {
			return 0;
		}
		if(instance.items.ContainsKey(pName)) {
			return instance.items[pName].count;
		}
		return 0;
	}
	
	/// <summary>
	/// An empty price list counts as affordable.
	/// </summary>
	public static bool Enought(ItemPrice[] items) {		
		foreach(ItemPrice item in items) {
			if(itemCount(item.typeName) < item.count) {
				return false;
			}
		}		
		return true;
	}
	
	/// <summary>
	/// RemoveItem results are ignored. An item the player is short of stays untouched while the
	/// others are still taken.
	/// </summary>
	public static void pay(ItemPrice[] items, GameObject go) {
		foreach(ItemPrice item in items) {
			RemoveItem(item.typeName, item.count, go, "pay");
		}
	}
	
	/// <summary>
	/// Coins and tools are left out of the total; names with no item type are logged and not
	/// counted.
	/// </summary>
	static int totalCount() {
		int result = 0;
		ItemType type;
		foreach(KeyValuePair<string, counter> kvp in instance.items) {
			type = Items.GetItemType(kvp.Key);
			if(type != null && type.category != ItemCategory.COIN && type.category != ItemCategory.TOOL) {
				result += kvp.Value.count;
			}
			else if(type == null) {
				Debug.Log(kvp.Key + " have not category!");
			}
		}
		return result;
	}
	
	public static bool CanAccommodate(EntityDropItem[] items, out EntityStorage storage) {				
		int products = 0;
		int animals = 0;
		for(int i = 0; i < items.Length; i++) {
			// Experience and coin drops are ignored. Every other drop counts at its maxCount, so
			// the check assumes the largest possible drop.
			if(items[i].itemType != PlayerItems.experienceName && items[i].itemType != PlayerItems.coinName) {
				ItemCategory cat = Items.GetItemType(items[i].itemType).category; 
				if(cat == ItemCategory.SEED) {
					products += items[i].maxCount;
				}
				else if(cat != ItemCategory.COIN) { //ANIMAL
					animals += items[i].maxCount;
				}
			}
		}		
		
		bool all = EntityStorage.CanAccommodate(animals + products);
		
		// On failure the storage is returned through the out parameter; on success it is null.
		if(!all) {			
			storage = EntityStorage.instance;
			return false;
		}
		storage = null;
		return true;
	}
	
	public static bool CanAccommodate(string itemName, int count, out EntityStorage storage) {		
		
		int products = 0;
		int animals = 0;		
		
		// Unlike the array overload, this one does not check the name against experience or coin
		// first.
		ItemCategory cat = Items.GetItemType(itemName).category; 
		if(cat == ItemCategory.SEED) {
			products += count;
		}
		else if(cat != ItemCategory.COIN) { //ANIMAL
			animals += count;
		}		
		
		bool all = EntityStorage.CanAccommodate(animals + products);
		
		if(!all) {			
			storage = EntityStorage.instance;
			return false;
		}
		storage = null;
		return true;
	}
	
	
}
