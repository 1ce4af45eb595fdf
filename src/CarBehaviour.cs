using UnityEngine;
using System;

/// <summary>
/// Where a car trip goes: a villa order, or a town shop for its money or with its products.
/// </summary>
public enum carDestEnum
{
	VILLA,
	SHOP_MONEY,
	SHOP_PRODUCT
}

public enum CarState
{
	WaitCommand,
	MoveToTarget,
	MoveHome
}

/// <summary>
/// Price of the upgrade from one car level to the next, paid in currItemName.
/// </summary>
[Serializable]
public class CarLevelData
{
	public int cost;
	public string currItemName;
}

public class CarBehaviour : EntityBase
{
	/// <summary>
	/// Seconds of game time for one way at level 0; each level adds GetSpeedPercentAddition to the
	/// speed.
	/// </summary>
	public float tripSeconds = 30f;
	/// <summary>
	/// The car's sprite symbol is carSymbol + level, e.g. "car2".
	/// </summary>
	public string carSymbol = "car";
	public CarLevelData[] carLevelsData;
	public int carLevel;
	public CarState carState = CarState.WaitCommand;
	public carDestEnum dest;
	public GameObject myWay;
	[NonSerialized]
	public GameObject coinMark;

	private QuestType quest;
	private float tripTime;
	private Vector3 homePos;
	private bool homeSet;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.CAR;
		// The place the car stands on when the scene wakes is its home.
		if (!homeSet)
		{
			homePos = transform.position;
			homeSet = true;
		}
	}

	public override bool revert { get; set; }

	public float GetSpecialDropChance(int level)
	{
		return 0.05f + 0.05f * level;
	}

	public float GetSpeedPercentAddition(int level)
	{
		return 0.1f * level;
	}

	public string GetNextCarName()
	{
		return carSymbol + Mathf.Min(carLevel + 1, 5);
	}

	private void ShowCar()
	{
		SpriteSheetMovieClipBehaviour clip = texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>();
		clip.symbolName = carSymbol + carLevel;
		clip.Awake();
	}

	public void LevelUp()
	{
		CarLevelData data = carLevelsData[carLevel];
		if (!PlayerItems.RemoveItem(data.currItemName, data.cost, gameObject, "car upgrade"))
		{
			// Coins and rubies can be bought in the bank; other items only get the not-enough message.
			if (data.currItemName == "ruby" || data.currItemName == "coin")
				GUID.instance.ShowBank(data.currItemName, true, "Car");
			else
				StartCoroutine(GUID.instance.notEnoughtDelay(data.currItemName, data.cost - PlayerItems.itemCount(data.currItemName), "Car"));
			return;
		}
		carLevel++;
		ShowCar();
		Sections.changed = true;
		Profile.instance.SaveNow(false);
	}

	public override void OnClick()
	{
		// During the tutorial a tap only advances the step.
		bool training = Training.Active;
		Training.changeState(EnableAction.CAR_CLICK, gameObject);
		if (training)
			return;
		if (carState == CarState.WaitCommand)
			GUID.instance.carWindow.visible = true;
		else
			IsoCameraMove.SetTarget(texturedObject);
	}

	/// <summary>
	/// Sends the car with a villa order: the order's items are taken now, the reward is paid on
	/// arrival at the villa.
	/// </summary>
	public void SendQuest(QuestType pQuest)
	{
		foreach (QuestItem item in pQuest.requiredItems)
			PlayerItems.RemoveItem(item.itemName, item.count, gameObject, "quest");
		pQuest.onWay = true;
		Quests.Serialize(true);
		setQuest(pQuest, carDestEnum.VILLA);
		Training.changeState(EnableAction.CAR_SEND, gameObject);
	}

	/// <summary>
	/// Starts a trip to the object named by the quest's building and back home.
	/// </summary>
	public void setQuest(QuestType pQuest, carDestEnum pDest)
	{
		quest = pQuest;
		dest = pDest;
		myWay = GameObject.Find(pQuest.building);
		tripTime = 0;
		carState = CarState.MoveToTarget;
		Sections.changed = true;
	}

	void Update()
	{
		if (carState == CarState.WaitCommand)
		{
			// An order still on its way after loading without a running trip is driven again.
			if (Profile.loaded && Quests.getAwakeQuest() != null)
				setQuest(Quests.getAwakeQuest(), carDestEnum.VILLA);
			return;
		}

		tripTime += Time.deltaTime;
		float t = Mathf.Min(tripTime * (1f + GetSpeedPercentAddition(carLevel)) / tripSeconds, 1f);
		Vector3 way = myWay.transform.position - homePos;
		transform.position = homePos + way * (carState == CarState.MoveToTarget ? t : 1f - t);
		if (t < 1f)
			return;

		tripTime = 0;
		if (carState == CarState.MoveToTarget)
		{
			carState = CarState.MoveHome;
			Arrive();
		}
		else
		{
			carState = CarState.WaitCommand;
			quest = null;
			Training.changeState(EnableAction.CAR_COME, gameObject);
		}
		Sections.changed = true;
	}

	private void Arrive()
	{
		if (dest == carDestEnum.VILLA)
		{
			// After a load the car holds its saved copy (with the rewards); the order of the same
			// name in the list (one per villa) is closed first.
			QuestType listed = Quests.GetQuestType(quest.name);
			if (listed != null && listed != quest)
			{
				listed.onWay = false;
				Quests.delQuest(listed);
			}
			Quests.doneQuest(quest, myWay);
		}
		else if (dest == carDestEnum.SHOP_MONEY)
		{
			if (coinMark)
				coinMark.SetActive(false);
			foreach (QuestItem item in quest.rewardItems)
				PlayerItems.AddItem(item.itemName, item.count, myWay, false, true);
		}
	}

	public override JSONObject Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("asset", gameObject.name);
		data.AddField("carLevel", carLevel);
		if (carState != CarState.WaitCommand)
		{
			data.AddField("state", (int)carState);
			data.AddField("dest", (int)dest);
			data.AddField("trip", tripTime);
			data.AddField("way", myWay.name);
			data.AddField("quest", quest.serialize(false, false).print());
		}
		return data;
	}

	public override void LoadParameters(JSONObject data)
	{
		if (data.HasField("carLevel"))
			carLevel = (int)data.GetField("carLevel").n;
		ShowCar();
		if (data.HasField("quest"))
		{
			quest = new QuestType(new JSONObject(data.GetField("quest").str), false);
			carState = (CarState)(int)data.GetField("state").n;
			dest = (carDestEnum)(int)data.GetField("dest").n;
			tripTime = data.GetField("trip").n;
			myWay = GameObject.Find(data.GetField("way").str);
		}
		else
			carState = CarState.WaitCommand;
	}
}
