using System;

/// <summary>
/// Work state of an entity state. EMPTY must stay first (value 0): the tutorial tests a hungry bee
/// with plaintState == 0. A SOW state grows while its timer runs and is ready once it has run out.
/// </summary>
public enum PlaintState { EMPTY, NONE, READY, SOW, GROW, BROKEN }

/// <summary>
/// How a state picks its view when it has no DEFAULT situation. RANDOM stays first, so a state without
/// situations never reaches the SERIESLY branch, which reads situations[0].
/// </summary>
public enum changeViewType { RANDOM, SERIESLY, TODEFAULT }

public enum AnimationSituation { NONE, DEFAULT, HARVEST, RANDOMMOVE, MOVEFORW, MOVEBACK, MOVERIGHT, MOVELEFT }

// A view of a state: the animations played for one situation, and its weight for random choice.
[Serializable]
public class SituationView
{
	public string name = string.Empty;
	public AnimationSituation situation;
	public int AutoUseChance;
	public PercentView[] views = new PercentView[0];
}

// A product a state drops on harvest: between minCount and maxCount of itemType.
[Serializable]
public class EntityDropItem
{
	public string itemType = string.Empty;
	public int minCount = 1;
	public int maxCount = 1;
}

/// <summary>
/// One state of an entity. timer is in seconds (0 = untimed); nextState names the state that follows
/// (its own name = final). requiredItems are paid when the state is started as a job.
/// </summary>
[Serializable]
public class EntityStateType
{
	public string name = string.Empty;
	public int PlayerLevel;
	public PlaintState plaintState;
	public int timer;
	public string nextState = string.Empty;
	public string iconName = string.Empty;
	public changeViewType AutoChangeType;
	public SituationView[] situations = new SituationView[0];
	public EntityDropItem[] dropItems = new EntityDropItem[0];
	public ItemPrice[] requiredItems = new ItemPrice[0];

	// Most products one harvest gives; coins, rubies and experience are not counted.
	public int dropCount()
	{
		int count = 0;
		if (dropItems != null)
			foreach (EntityDropItem d in dropItems)
				if (d.itemType != "coin" && d.itemType != "ruby" && d.itemType != "experience")
					count += d.maxCount;
		return count;
	}

	public bool IsDroppingItem(string item)
	{
		if (dropItems != null)
			foreach (EntityDropItem d in dropItems)
				if (d.itemType == item)
					return true;
		return false;
	}

	public int StateIndex(EntityStateType[] pStates)
	{
		return Array.IndexOf(pStates, this);
	}

	// The parts the game changes at run time: the required items and the drop counts.
	public JSONObject serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject req = new JSONObject(JSONObject.Type.ARRAY);
		foreach (ItemPrice ip in requiredItems)
			req.Add(ip.serialize());
		data.AddField("req", req);
		JSONObject drops = new JSONObject(JSONObject.Type.ARRAY);
		foreach (EntityDropItem d in dropItems)
		{
			JSONObject drop = new JSONObject(JSONObject.Type.OBJECT);
			drop.AddField("type", d.itemType);
			drop.AddField("min", d.minCount);
			drop.AddField("max", d.maxCount);
			drops.Add(drop);
		}
		data.AddField("drop", drops);
		return data;
	}

	public void unserialize(JSONObject data)
	{
		if (data.HasField("req"))
		{
			requiredItems = new ItemPrice[data.GetField("req").list.Count];
			for (int i = 0; i < requiredItems.Length; i++)
				requiredItems[i] = new ItemPrice(data.GetField("req").list[i]);
		}
		if (data.HasField("drop"))
		{
			dropItems = new EntityDropItem[data.GetField("drop").list.Count];
			for (int i = 0; i < dropItems.Length; i++)
			{
				JSONObject drop = data.GetField("drop").list[i];
				dropItems[i] = new EntityDropItem();
				dropItems[i].itemType = drop.GetField("type").str;
				dropItems[i].minCount = (int)drop.GetField("min").n;
				dropItems[i].maxCount = (int)drop.GetField("max").n;
			}
		}
	}
}
