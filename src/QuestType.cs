/*
 * Describes one delivery quest tied to a building, with the items it requires and the items it
 * rewards. Completion is judged against the player's current item counts, and checkDone fires the
 * registered callbacks once those counts are enough. The type converts to and from JSON, and the
 * compact form leaves out the item lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class QuestType
{
	public string name;
	public string building;
	public List<QuestItem> requiredItems = new List<QuestItem>();
	public List<QuestItem> rewardItems  = new List<QuestItem>();
	public bool onWay;

	public QuestType(string pName)
	{
		this.name = pName;
	}

	public QuestType(string pName, string pBuilding)
	{
		this.name = pName;
		this.building = pBuilding;
	}
	
	/// <summary>
	/// Keeps the passed lists in place of the empty ones created by the field initializers.
	/// </summary>
	public QuestType(string pName, string pBuilding, List<QuestItem> pReq, List<QuestItem> pRew) : this(pName, pBuilding)
	{
		this.requiredItems = pReq;
		this.rewardItems = pRew;
	}

	/// <summary>
	/// The tiny flag is not read, so item lists load whenever they are present. A missing building
	/// falls back to the quest name.
	/// </summary>
	public QuestType(JSONObject json, bool tiny)
	{
		if (json.HasField("name"))
			name = json.GetField("name").str;
		if (json.HasField("building"))
			building = json.GetField("building").str;
		if (json.HasField("onWay"))
			onWay = json.GetField("onWay").b;

		if (json.HasField("requiredItems"))
		{
			foreach (JSONObject item in json.GetField("requiredItems").list)
				requiredItems.Add(new QuestItem(item));
		}
		if (json.HasField("rewardItems"))
		{
			foreach (JSONObject item in json.GetField("rewardItems").list)
				rewardItems.Add(new QuestItem(item));
		}

		if (building == null)
			building = name;
	}

	public delegate void QuestDone();
	private event QuestDone OnDoneEvent;

	public void OnDone(QuestDone pEvent)
	{
		this.OnDoneEvent += pEvent;
	}

	/// <summary>
	/// Callbacks fire on every call while the quest stays completed. The tutorial marker is hidden
	/// only when at least one callback is registered.
	/// </summary>
	public void checkDone()
	{
		if (IsCompleted() && OnDoneEvent != null)
		{
			OnDoneEvent();

			if (DeskBuilding.instance)
				DeskBuilding.instance.tutorialMarker.SetVisible(false);
		}
	}

	public bool isDone { get { return IsCompleted(); } }

	public string localeBuilding()
	{
		return Language.GetValue(building);
	}

	/// <summary>
	/// A requirement passes if it is flagged done or the player holds at least its count, and an
	/// empty list counts as completed. Needing 3 wheat while holding 2, not flagged, gives false.
	/// </summary>
	public bool IsCompleted()
	{
		foreach(QuestItem reqItem in requiredItems)
		{
			int haveCount = PlayerItems.itemCount(reqItem.itemName);

			if (!reqItem.isDone && reqItem.count > haveCount)
				return false;
		}

		return true;
	}

	public JSONObject serialize(bool asArray, bool tiny)
	{
		JSONObject ret = new JSONObject();
		ret.AddField("name", name);
		ret.AddField("building", building);
		ret.AddField("onWay", onWay);
		if(!tiny)
		{
			JSONObject jsonReqList = new JSONObject(JSONObject.Type.ARRAY);
			foreach (QuestItem item in requiredItems)
				jsonReqList.Add(item.serialize());
			ret.AddField("requiredItems", jsonReqList);
			
			JSONObject jsonRewList = new JSONObject(JSONObject.Type.ARRAY);
			foreach (QuestItem item in rewardItems)
				jsonRewList.Add(item.serialize());
			ret.AddField("rewardItems", jsonRewList);
		}
		return ret;
	}

	/// <summary>
	/// Merges rewards by item name: adding 5 coin to a quest that already rewards 10 coin gives 15,
	/// not a second coin entry.
	/// </summary>
	public void addReward(string typeName, int count)
	{
		foreach (QuestItem reward in rewardItems)
		{
			if (reward.itemName == typeName)
			{
				reward.count += count;
				return;
			}
		}
		rewardItems.Add(new QuestItem(typeName, count));
	}
}
