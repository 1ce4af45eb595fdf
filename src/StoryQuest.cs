/*
 * Describes a story quest: its requests, rewards, parent quests and minimum level. Progress on
 * each request is measured live from the player's entities, villas or items, and checkDone latches
 * a request's isDone once progress reaches its count. checkActive gates a quest on its own state,
 * the player level and its parents. The icon and text-key helpers choose what to show for the
 * first unfinished request.
 */
using System;

[Serializable]
public class StoryQuest
{
	public string name;
	public int isComplete;
	public string questgiver;
	public StoryItem[] request;
	public ItemPrice[] reward;
	public string[] parents;
	public int level;
	public bool seen;
	public bool progress;

	/// <summary>
	/// Calls checkDone, which may mark requests done. Done takes priority, so an unseen finished
	/// quest reports 3.
	/// </summary>
	public int getState()
	{
		if (checkDone())
			return 3;
		if (!seen)
			return 2;
		if (progress)
			return 1;
		return 0;
	}

	/// <summary>
	/// An explicit requestTextKey wins. AUTO derives a key from the request type and names, and
	/// when no rule matches it returns the string AUTO.
	/// </summary>
	public static string GetRequestShortTextKey(StoryQuest quest, int req_ind = 0)
	{
		if (quest.request[req_ind].requestTextKey == StoryItem.REQUEST_TEXT.AUTO)
		{
			switch (quest.request[req_ind].myType)
			{
				case StoryQuestType.ENTITY:
					{
						return StoryItem.REQUEST_TEXT.SQ_BUY.ToString();
					}
				case StoryQuestType.GETITEM:
					{
						// If the item lookup throws, the quest name is logged and the result falls
						// back to AUTO.
						try
						{
							if (Items.GetItemType(quest.request[req_ind].name.ToLower()).category == ItemCategory.SEED)
							{
								return StoryItem.REQUEST_TEXT.SQ_GTHR .ToString();
							}
							return StoryItem.REQUEST_TEXT.SQ_GET.ToString();
						}
						catch 
						{
							UnityEngine.Debug.LogError(quest.name);
						}
						break;
					}

				case StoryQuestType.STATE:
					{
						if (quest.request[req_ind].target.ToLower().Contains("garden_bed"))
						{
							return StoryItem.REQUEST_TEXT.SQ_SOW.ToString();
						}
						if (quest.request[req_ind].target.ToLower() == "bush")
						{
							return StoryItem.REQUEST_TEXT.SQ_BUSH.ToString();
						}
						if (quest.request[req_ind].target.ToLower() == "stone")
						{
							return StoryItem.REQUEST_TEXT.SQ_STONE.ToString();
						}
						if (quest.request[req_ind].target.ToLower() == "tree")
						{
							return StoryItem.REQUEST_TEXT.SQ_TREE.ToString();
						}
						break;
					}

				case StoryQuestType.TOWNSTATE:
					{
						if (quest.request[req_ind].name == "sleep")
						{
							return StoryItem.REQUEST_TEXT.SQ_BUILD.ToString();
						}
						if (quest.request[req_ind].name == "recipe_1")
						{
							return StoryItem.REQUEST_TEXT.SQ_TRADE.ToString();
						}
						if (quest.request[req_ind].name == "lvl_1")
						{
							return StoryItem.REQUEST_TEXT.SQ_BUILD.ToString();
						}
						if ((quest.request[req_ind].name.Contains("lvl")) && quest.request[req_ind].name != "lvl_1")
						{
							return StoryItem.REQUEST_TEXT.UPGRADE.ToString();
						}
						break;
					}

				case StoryQuestType.SPENDITEM:
					{
						if (quest.request[req_ind].name.Contains("icon_") ||
							quest.request[req_ind].name == "cutter")
						{
							return StoryItem.REQUEST_TEXT.SQ_USE.ToString();
						}
						return StoryItem.REQUEST_TEXT.SQ_SPEND.ToString();
					}
				case StoryQuestType.SPEEDUP:
					return StoryItem.REQUEST_TEXT.SPEED_UP.ToString();
			}
		}
		return quest.request[req_ind].requestTextKey.ToString();
	}
	
	/// <summary>
	/// Stops at the first unfinished request, so later requests are not latched in that call.
	/// isDone is never cleared here, so a request stays done if progress drops later.
	/// </summary>
	public bool checkDone()
	{
		for (int i = 0; i < request.Length; i++)
		{
			if (request[i].count <= checkProgress(i, false))
                 request[i].isDone = true;
			if (!request[i].isDone)
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Returns -1 when there is no farm. For types it does not measure, it returns -1 with allItems
	/// and 0 without.
	/// </summary>
	public int checkProgress( int requestIndex = 0, bool allItems = true)
	{
		if (!Profile.MyFarm)
			return -1;
		if (request[requestIndex].myType == StoryQuestType.ENTITY)
		{
			EntityBase[] myEnts = PlayerEntities.getEnteties(request[requestIndex].name, string.Empty);
			if (myEnts != null)
				return myEnts.Length;
			return 0;
		}
		else if (request[requestIndex].myType == StoryQuestType.STATE)
		{
			// Counts entities in the named state whose name equals the target. For tree or bush
			// targets, any entity name containing the word counts.
			int outVal = 0;
			EntityBase[] myEnts = PlayerEntities.getEnteties(string.Empty, request[requestIndex].name);
			if (myEnts != null)
			{
				foreach (EntityBase tE in myEnts)
				{
					if (tE.name == request[requestIndex].target || ((request[requestIndex].target.ToLower() == "tree" || request[requestIndex].target.ToLower() == "bush") && tE.name.ToLower().Contains(request[requestIndex].target.ToLower())))
					{
						outVal += 1;
					}
				}
			}
			return outVal;
		}
		else if (request[requestIndex].myType == StoryQuestType.TOWNSTATE)
		{
			// Targets containing v_ are villas, which score 1 once the villa's level reaches the
			// level mapped from the state name.
			if (request[requestIndex].target.Contains("v_"))
			{
				int outVal = 0;
				EntityVilla villa = Sections.GetEntity<EntityVilla>(request[requestIndex].target);
				if (villa != null)
				{
					int lvlByState = EntityVilla.GetLevelByState(request[requestIndex].name);
					int villaLvl = villa.GetLevel;
					if (villaLvl >= lvlByState)
						++outVal;
				}
				return outVal;
			}
			else
			{
				EntityBase[] myEnts = Sections.getEnteties(request[requestIndex].target, request[requestIndex].name);
				if (myEnts != null)
					return myEnts.Length;
				return 0;
			}
		}
		else if (request[requestIndex].myType == StoryQuestType.GETITEM)
		{
			int outVal = 0;
			// allItems sums the holdings of every request's item. checkDone passes false to count
			// only this item.
			if (!allItems)
				outVal = PlayerItems.itemCount(request[requestIndex].name);
			else
			{
				for (int i = 0; i < request.Length; i++)
                     outVal += PlayerItems.itemCount( request[i].name);
			}
			return outVal;
		}
		else if (request[requestIndex].myType == StoryQuestType.SPENDITEM)
		{
			// Counts as 1 while this item is the last one removed, or once the request is done,
			// which keeps it met afterwards.
			if (request[requestIndex].name == PlayerItems.lastRemoved || request[requestIndex].isDone)
				return 1;
			return 0;
		}
		else
		{
			if (!allItems)
				return 0;
		}
		return -1;
	}
	
	
	/// <summary>
	/// A quest with negative isComplete is never active. Otherwise it waits until every listed
	/// parent has negative isComplete, and parent names not in the list are skipped.
	/// </summary>
	public bool checkActive()
	{
		if (isComplete < 0)
			return false;
		if (Player.instance.level < level)
			return false;
		for (int i = 0; i < parents.Length; i++)
		{
			if (StoryList.instance.Quests.ContainsKey(parents[i]))
			{
				if (StoryList.instance.Quests[parents[i]].isComplete >= 0)
					return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns the icon of the first unfinished request, or currentName when all are done.
	/// </summary>
	public string getIcon(string currentName)
	{
		for (int i = 0; i < request.Length; i++)
		{
			if (!request[i].isDone)
				return getIcon(i);
		}
		return currentName;
	}
	
	/// <summary>
	/// mine_ore uses the target itself. Other STATE icons come from the target prefab's state and
	/// fall back to the state name. Level states join target and name, as in v_mexico_lvl_2.
	/// </summary>
	public string getIcon( int index)
	{
		switch (request[index].myType)
		{
			case StoryQuestType.ENTITY:
				return request[index].name;
			case StoryQuestType.STATE:{
				if (request[index].target == "mine_ore")
					return request[index].target;
				else
				{
					EntityStateType ts = Entities.GetEntityPrefab( request[index].target).GetComponent<EntityBase>().GetStateByName(request[index].name);
					if (ts.iconName != string.Empty)
						return ts.iconName;
					return request[index].name;
				}
			}
			case StoryQuestType.TOWNSTATE:{
				if (request[index].name.Contains("lvl_"))
					return request[index].target + "_" + request[index].name;
				return request[index].target;
			}
			default:
				return request[index].name;
		}
	}
}
