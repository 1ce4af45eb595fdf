/*
 * One requirement of a story quest, which the player can also finish by paying rubies.
 */
using System;
using UnityEngine;

[Serializable]
public class StoryItem
{
	public string name;
	public string target;
	public int count;
	public bool isDone;
	private int rubyPrice;
	public StoryQuestType myType;
	public REQUEST_TEXT requestTextKey = REQUEST_TEXT.AUTO;

	public enum REQUEST_TEXT
	{
		AUTO, SQ_BUY, SQ_BUSH, SQ_STONE, SQ_TREE, SQ_BUILD, SQ_TRADE, SQ_REP, SQ_SPEND, SQ_SOW, SQ_GET, SQ_GTHR, SQ_MAKE, SQ_COOK, SQ_USE,UPGRADE, SPEED_UP
	};

	public void Buy(System.Action method)
	{
		if (PlayerItems.RemoveItem("ruby", GetPrice, null, "boost"))
		{
			isDone = true;
			StoryList.rebuild = true;
			method();
		}
		else
		{
			GUID.instance.ShowBank("ruby", true, "Monetization - Quest buy");
		}
	}

	/// <summary>
	/// The unit price is set on first read: 5 rubies if a CRAFT shop item has this name, else 1,
	/// times count. Three craft items cost 15.
	/// </summary>
	public int GetPrice
	{
		get {
			if (rubyPrice < 1)
			{
				if (ShopTable.IsShopItemExist (name, "CRAFT"))
					rubyPrice = 5;
				else
					rubyPrice = 1;
			}

			return rubyPrice * count;
		}
	}
}
