using UnityEngine;

/// <summary>
/// A villa of the town. Its states lvl_0..lvl_5 are its levels; a villa above level 0 gives
/// delivery orders, and each level adds profit and inhabitant slots.
/// </summary>
public class EntityVilla : EntityShop
{
	/// <summary>
	/// Villa order shared by the desk flags and the delivery board slots.
	/// </summary>
	private static readonly string[] villaNames = new string[]{"v_mexico", "v_antique", "v_japanese", "v_european"};
	public static int totalFakeInhabitants;

	public int levelToOpen;
	public int lastHardCodedQuestIndex;
	/// <summary>
	/// The inhabitants' mobs, parallel to workerIDs; filled by Mobs.levelUpEvent.
	/// </summary>
	public EntityMOB[] myMobs = new EntityMOB[3];

	public static int IndexByVillaName(string building)
	{
		return System.Array.IndexOf(villaNames, building);
	}

	/// <summary>
	/// Extra share of order coins: level 2 gives 0.2 (+20%).
	/// </summary>
	public static float GetProfit(int level)
	{
		return 0.1f * level;
	}

	/// <summary>
	/// "lvl_3" gives 3; a name without a level number gives 0.
	/// </summary>
	public static int GetLevelByState(string stateName)
	{
		int level;
		int.TryParse(stateName.Substring(stateName.LastIndexOf('_') + 1), out level);
		return level;
	}

	public static int GetMaxInhabitantsSlots(int level)
	{
		return Mathf.Min(level, 3);
	}

	public int GetLevel
	{
		get { return currentState == null ? 0 : GetLevelByState(currentState.name); }
	}

	public StatePlayerStatic player
	{
		get { return texturedObject.GetComponent<StatePlayerStatic>(); }
	}

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.BUILDING;
	}

	/// <summary>
	/// Entering a higher level re-prices the villa's open orders and adds its build-quest reward.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		int level = GetLevel;
		bool upgrade = currentState != null;
		base.ChangeState(stateName);
		showLevel();
		if (upgrade && GetLevel > level)
		{
			Quests.UpdatePricesForVillaQuest(this);
			if (buildQuest.instance != null)
				buildQuest.PutReward(this);
		}
	}

	public override void OnClick()
	{
		if (currentState == null)
			return;

		if (currentState.plaintState == PlaintState.BROKEN)
			GUID.instance.showRepairWindow(this, "repair");
		else if (currentTimer > 0)
		{
			// Building the next level: the timer bar shows how long is left.
			NGUITools.SetActive(Control.instance.timerBar.gameObject, true);
			Control.instance.timerBar.init(this);
		}
		else
			GUID.instance.showVillaWindow(this);
	}

	public override JSONObject Serialize()
	{
		JSONObject data = base.Serialize();
		data.AddField("lastHardCodedQuestIndex", lastHardCodedQuestIndex);
		return data;
	}

	public override void LoadParameters(JSONObject data)
	{
		base.LoadParameters(data);
		if (data.HasField("lastHardCodedQuestIndex"))
			lastHardCodedQuestIndex = (int)data.GetField("lastHardCodedQuestIndex").n;
		// Fake inhabitants ("0") are not in the friends list, so the base load clears them;
		// they are put back here.
		if (data.HasField("shopWorkers"))
		{
			JSONObject workers = new JSONObject(data.GetField("shopWorkers").str);
			for (int i = 0; i < workerIDs.Length; i++)
			{
				if (workers.HasField("Worker" + i) && workers.GetField("Worker" + i).str == "0")
					workerIDs[i] = "0";
			}
		}
		// The inhabitants of the loaded slots walk again.
		Mobs.levelUpEvent();
		showLevel();
	}

	/// <summary>
	/// The villa's picture carries its level (the build quests read it from the symbol).
	/// </summary>
	void showLevel()
	{
		if (currentState != null)
			player.symbolName = name + "_" + GetLevel;
	}
}
