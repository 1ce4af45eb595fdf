/*
 * Indexes the inspector-set story quests by name and saves their progress as a compact JSON
 * object. Keys come from a running index over Quests, so loading relies on the same quests
 * enumerating in the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryList : MonoBehaviour
{
	public StoryQuest[] ActualList;
	public Dictionary<string, StoryQuest> Quests;
	public static StoryList instance;
	public static string serializedData = string.Empty;
	public static bool rebuild = true;

	private void Awake()
	{
		instance = this;
		Quests = new Dictionary<string, StoryQuest>();
		for (int i = 0; i < ActualList.Length; i++)
		{
            // A duplicate name makes Add throw, so it is logged and the first quest with that name
            // is kept.
            try
            {
                this.Quests.Add(ActualList[i].name, ActualList[i]);
            }
            catch
            {
                Debug.LogError(ActualList[i].name);
            }
		}
	}
	
	public List<StoryQuest> getActiveQuests()
	{
		List<StoryQuest> ret = new List<StoryQuest>();
		foreach ( KeyValuePair<string, StoryQuest> to in Quests)
		{
			if (to.Value.checkActive())
				ret.Add(to.Value);
		}
		rebuild = true;
		return ret;
	}
	
	/// <summary>
	/// Writes key n for a nonzero isComplete, key ns for a seen quest that is still active, and key
	/// nrj for each finished request j when the quest has more than one request. Quest 2 with
	/// isComplete 1 and request 1 done saves 2 and 2r1.
	/// </summary>
	public static string serialize(bool now)
	{
		if (serializedData == null || serializedData == string.Empty || rebuild || now)
		{
			rebuild = false;
			JSONObject jQuests = new JSONObject(JSONObject.Type.OBJECT);
			int cnt = 0;
			foreach (StoryQuest value in instance.Quests.Values)
			{
				if (value.isComplete != 0)
					jQuests.AddField(cnt.ToString(), value.isComplete);
				if (value.seen )
					if (value.checkActive())
						jQuests.AddField(cnt.ToString() + "s", 1);
				if (value.request.Length > 1)
				{
					for (int j = 0; j < value.request.Length; j++)
					{
						if (value.request[j].isDone)
							jQuests.AddField(cnt.ToString() + "r" + j.ToString(),  1);
					}
				}
				cnt++;
			}
			serializedData = jQuests.print();
		}
		return serializedData;
	}
	
	/// <summary>
	/// Marks matching SPEEDUP requests done and flags the save string for a rebuild.
	/// </summary>
	public static void speedUp(string pItemName)
	{
		foreach (StoryQuest tQ in instance.ActualList)
		{
			foreach (StoryItem item in tQ.request)
			{
				if (item.myType == StoryQuestType.SPEEDUP && item.name == pItemName)
				{
					item.count = 1;
					item.isDone = true;
					rebuild = true;
				}
			}
		}
	}

	/// <summary>
	/// Sets only the values present in the data, and absent keys leave the current values in place.
	/// </summary>
	public static void unSerialize()
	{
		if (serializedData != string.Empty)
		{
			int cnt = 0;
			JSONObject jQuests = new JSONObject(serializedData);
			foreach (StoryQuest value in instance.Quests.Values)
			{
				if (jQuests.HasField(cnt.ToString()))
					 value.isComplete =(int) jQuests.GetField(cnt.ToString()).n;
                if (jQuests.HasField(cnt.ToString() + "s"))
					 value.seen = true;
				if (value.request.Length > 1)
				{
					for (int j = 0; j < value.request.Length; j++)
					{
						if (jQuests.HasField(cnt.ToString() + "r" + j.ToString()))
							 value.request[j].isDone = true;
					}
				}
				cnt++;
			}
		}
	}
}
