/*
 * Holds one storage building, kept in the static instance set by AfterWake, whose capacity limits
 * the player's total item count through CanAccommodate. upGrade spends needMaterials only if every
 * one is held, then adds 25 to capacity and raises each material's cost. Serialize and
 * LoadParameters keep position, level, capacity and materials, and lounch loads from the static
 * Serialized string when it is not empty. Several state and action overrides are empty, and
 * ActionState always returns NONE.
 */
using UnityEngine;
using System;

public class EntityStorage : EntityBase
{
	/// <summary>
	/// When non-empty, lounch parses this string and loads the storage from it.
	/// </summary>
	public static string Serialized = string.Empty;
	
	public int CurrentLevel;
	public ItemPrice[] needMaterials;
	
	/// <summary>
	/// Set in AfterWake, so it holds the storage that woke last.
	/// </summary>
	public static EntityStorage instance;
	public int capacity = 100;
	
	public override void AfterWake()
	{
		instance = this;
		WhoAmI = EntityTypes.STORAGE;
	}
	
	public override void Show()
	{
		if (texturedObject != null && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
	}
	
	public override void Hide()
	{
		if (texturedObject != null && texturedObject.activeSelf)
			texturedObject.SetActive(false);
	}

	void Start()
	{
		lounch();
	}

	public int nextCapacity {
		get {
			// Capacity after one more upgrade, using the same step of 25 as upGrade.
			return capacity + 25;
		}
	}

	public bool upGrade()
	{
		// Every material is checked before any is spent, so a shortfall leaves the inventory,
		// capacity and level unchanged.
		foreach (ItemPrice ip in needMaterials)
			if (PlayerItems.itemCount(ip.typeName) < ip.count)
				return false;

		capacity += 25;
		CurrentLevel ++;
		foreach (ItemPrice ip in needMaterials) {
			PlayerItems.RemoveItem(ip.typeName,ip.count, gameObject, "storeUp");
			// Runs after the level rises, so each cost grows by an odd step: reaching level 1 adds
			// 1, level 2 adds 3 and level 3 adds 5.
			ip.count += (2 * (CurrentLevel - 1) + 1);
		}
		
		NerdFlurry.log("Gameplay - Storage upgrade",
		               NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
		
		return true;
	}
	
	public override JSONObject Serialize()
	{
		serialized = new JSONObject(JSONObject.Type.OBJECT);
		serialized.AddField("X", transform.position.x);
		serialized.AddField("Z", transform.position.z);
		serialized.AddField("asset", gameObject.name);
		serialized.AddField("ID", ID);
		serialized.AddField("lvl", CurrentLevel);
		serialized.AddField("cpc", capacity);
		var req = new JSONObject(JSONObject.Type.ARRAY);
		foreach (ItemPrice ip in needMaterials) {
			req.Add (ip.serialize());
		}
		serialized.AddField("req", req);
		
		return serialized;
	}
	
	public override void LoadParameters(JSONObject data)
	{
		if (data.HasField("ID"))
			this.ID = (int)data.GetField("ID").n;
		if (data.HasField("X")) {
			var x = data.GetField("X").n;
			var current = transform.position;
			// Z is read whenever X is present, and y keeps its current value.
			transform.position = new Vector3(x,	current.y,		data.GetField("Z").n);
		}
		if (data.HasField("lvl"))
			this.CurrentLevel = (int)data.GetField("lvl").n;
		if (data.HasField("cpc"))
			this.capacity = (int)data.GetField("cpc").n;
		if (data.HasField("req")) {
			var mat = data.GetField("req");
			if (mat != null)	{
				int i = 0;
				// Loaded materials overwrite the existing array by index, so the array keeps its
				// length.
				foreach (JSONObject jo in mat.list)
					needMaterials[i++] = new ItemPrice(jo);
			}
		}
		AttachToParent();
	}
	
	public override void lounch(bool forcibly = false)
	{
		if (Serialized != string.Empty)
		{
			LoadParameters(new JSONObject(Serialized));
		}
		
		currentState = GetStateByName(defaultState);
		
		AttachToParent();
	}
	
	public override PlaintState ActionState()
	{
		return PlaintState.NONE;
	}
	
	public override bool setJob(string pName) {
		return false;
	}
	
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return false;
	}
	
	public override void harvest()
	{
		
	}
	
	public override void boost()
	{
		
	}
	
	public override int boostPrice()
	{
		return 0;
	}
	
	public override void ChangeState(string stateName)
	{
		
	}
	
	public override void NextState()
	{
		
	}

	public override bool revert { get; set; }

	public override void stop()
	{
	}
	public override void AttachToParent()
	{
	}
	
	public override void ChangeViewState(AnimationSituation pSituation)
	{
	}

	public override void placed()
	{
		afterPlaced();
	}
	
	public override void OnClick()
	{
	}
	
	public static bool CanAccommodate(int count)
	{
		// True while current total plus the new count fits, e.g. capacity 100 with 90 held accepts
		// 10 but not 11.
		return (instance.capacity >= PlayerItems.TotalCount + count);
	}
}
