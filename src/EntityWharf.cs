using UnityEngine;

/// <summary>
/// The wharf: the ship stays away for awaySeconds, arrives, waits taskSeconds while the tourists
/// do their tasks, and departs again. When every task was done by then, a chest waits at the wharf.
/// </summary>
public class EntityWharf : EntityBase
{
	public static EntityWharf instance;

	public long awaySeconds = 3600;
	public long taskSeconds = 1800;
	public int rewardCoins = 100;
	public bool trainingComplete;
	public bool isTask;
	public bool showArrivalNotification;
	public EntityBase[] myTourists;
	public bool[] touristsTaskDone;
	private bool rewardWaiting;
	private bool shipPlaced;

	public override void AfterWake()
	{
		instance = this;
		WhoAmI = EntityTypes.BUILDING;
		if (touristsTaskDone.Length != myTourists.Length)
			touristsTaskDone = new bool[myTourists.Length];
	}

	public override bool revert { get; set; }

	public static EntityBase getTourist(string name)
	{
		foreach (EntityBase tourist in instance.myTourists)
		{
			if (tourist.gameObject.name == name)
				return tourist;
		}
		return null;
	}

	void Update()
	{
		// The ship is put where the saved (or fresh) cycle says once the controller exists.
		if (!shipPlaced)
		{
			shipPlaced = true;
			ShipController.Instance.SetShipState(isTask ? ShipController.ShipState.STOP : ShipController.ShipState.AWAY);
		}

		long remain = currentTimer - Clocks.time;
		percent = Mathf.Clamp(100f - remain * 100f / (isTask ? taskSeconds : awaySeconds), 0, 100);
		if (remain > 0)
			return;
		if (isTask)
		{
			isTask = false;
			showArrivalNotification = false;
			rewardWaiting = true;
			foreach (bool done in touristsTaskDone)
				rewardWaiting &= done;
			currentTimer = Clocks.time + awaySeconds;
			ShipController.Instance.SetShipState(ShipController.ShipState.DEPARTURE);
			Sections.changed = true;
		}
		else if (ShipController.Instance.GetShipState() == ShipController.ShipState.AWAY)
			ShipController.Instance.SetShipState(ShipController.ShipState.ARRIVING);
	}

	/// <summary>
	/// The ship is at the wharf: the tourists' tasks start (a restored task keeps its state).
	/// </summary>
	public void OnShipStop()
	{
		if (isTask)
			return;
		isTask = true;
		for (int i = 0; i < touristsTaskDone.Length; i++)
			touristsTaskDone[i] = false;
		currentTimer = Clocks.time + taskSeconds;
		Sections.changed = true;
	}

	public string timeToReady()
	{
		return Clocks.secToStr(System.Math.Max(0L, currentTimer - Clocks.time));
	}

	/// <summary>
	/// Rubies to call the ship now: one per started half hour of waiting; free near the end.
	/// </summary>
	public override int boostPrice()
	{
		long remain = currentTimer - Clocks.time;
		if (isTask || remain < Game.freeSpeedUpTime)
			return 0;
		return (int)(remain / 1800) + 1;
	}

	public override void boost()
	{
		int price = boostPrice();
		if (price > 0 && !PlayerItems.RemoveItem("ruby", price, gameObject, "boost"))
		{
			GUID.instance.ShowBank("ruby", true, "Wharf");
			return;
		}
		currentTimer = Clocks.time;
		Sections.changed = true;
	}

	/// <summary>
	/// The chest: coins and one random tool.
	/// </summary>
	public void GetReward()
	{
		if (!rewardWaiting)
			return;
		rewardWaiting = false;
		PlayerItems.AddItem("coin", rewardCoins, gameObject, false, true);
		PlayerItems.AddItem(Quests.specrewardCar[Random.Range(0, Quests.specrewardCar.Length)], 1, gameObject, false, true);
		Sections.changed = true;
	}

	public override void OnClick()
	{
		bool training = Training.Active;
		Training.changeState(EnableAction.WHARF_CLICK, gameObject);
		if (training)
			return;
		if (rewardWaiting)
			GUID.instance.wharfRewardWindow.visible = true;
		else
			GUID.instance.wharfWindow.visible = true;
	}

	public override JSONObject Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("asset", gameObject.name);
		data.AddField("timer", currentTimer.ToString());
		data.AddField("isTask", isTask);
		data.AddField("reward", rewardWaiting);
		data.AddField("training", trainingComplete);
		JSONObject done = new JSONObject(JSONObject.Type.ARRAY);
		foreach (bool d in touristsTaskDone)
			done.Add(new JSONObject(d));
		data.AddField("done", done);
		return data;
	}

	public override void LoadParameters(JSONObject data)
	{
		currentTimer = long.Parse(data.GetField("timer").str);
		isTask = data.GetField("isTask").b;
		rewardWaiting = data.GetField("reward").b;
		trainingComplete = data.GetField("training").b;
		for (int i = 0; i < touristsTaskDone.Length && i < data.GetField("done").list.Count; i++)
			touristsTaskDone[i] = data.GetField("done").list[i].b;
		shipPlaced = false;
	}
}
