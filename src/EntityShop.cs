/*
 * Runs a shop building through a chain of named states, each of which can have a countdown.
 * LoadParameters restores the quest, worker IDs, state and timer from JSON, and Serialize writes
 * the same fields back. Update runs every half second: it shows or hides the coin mark by the
 * state's plaintState, and once currentTimer passes Clocks.time it calls NextState. NextState goes
 * through ChangeState and UpdateState to start the next countdown and redraw the view via
 * OnStateUpdate and ChangeViewState. OnClick dispatches on plaintState to the repair window, the
 * shop window, harvest (which sends the car with currentQuest) or the timer bar, and boost spends
 * rubies to finish a countdown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EntityShop : EntityBase
{
	[NonSerialized]
	private PercentView currentView;
	/// <summary>
	/// Collects frame time so the body of Update runs only about every 0.5 seconds.
	/// </summary>
	private float myDeltaTime;

	public SpriteSheetMovieClipBehaviour coinMark;
	public string[] myGoods;
	public QuestType currentQuest;
	public Vector3 spriteShift;
	public Vector2 drawScale;
	/// <summary>
	/// Rebuilt on load from the restored quest's required items, one ItemPrice per QuestItem.
	/// </summary>
	public List<ItemPrice> lastSet;
	public int workNum = 3;
	/// <summary>
	/// One slot per worker, where an empty string means the slot is free; slots are saved under the
	/// keys Worker0, Worker1 and so on.
	/// </summary>
	public string[] workerIDs = new string[]{string.Empty, string.Empty, string.Empty};

	/// <summary>
	/// Time.time, in seconds, at which the coin mark next plays its animation; -1 while the mark is
	/// not running.
	/// </summary>
	private int timer = -1;

	public override void AfterWake()
	{
		// Cleared on waking, before a save's LoadParameters fills them (Start comes after it).
		currentQuest = null;
		lastSet.Clear();
	}

	private void Start()
	{
		lounch();
	}

	public override void lounch(bool forcibly = false)
	{
		// Start and the end of LoadParameters both call this, so without forcibly only the first
		// call does anything.
		if (lounched && !forcibly)
			return;
		
		lounched = true;
		// With no state or an unnamed one, the shop enters defaultState through ChangeState, which
		// resets the countdown; a state restored from a save is kept and only its view is
		// refreshed.
		if (currentState == null || currentState.name == string.Empty)
			ChangeState(defaultState);
		else
			OnStateUpdate(AnimationSituation.DEFAULT);
	}

	public override void stop()
	{
		lounched = false;
		// Clearing the state lets the lounch at the end of LoadParameters pick between the saved
		// state and defaultState.
		currentState = null;
		currentSituation = null;
	}

	public override void AttachToParent()
	{
	}

	public override void LoadParameters(JSONObject data)
	{
		// Stopping first resets lounched, so the lounch call at the end of this method runs again
		// with the freshly read data.
		stop();
		if (data.HasField("ID"))
			this.ID = (int)data.GetField("ID").n;

		if (coinMark && coinMark.gameObject.activeSelf)
		{
			coinMark.gameObject.SetActive(false);
		}

		if (data.HasField("activeQuest"))
		{
			// The quest is stored as a printed JSON string inside the save, so it is parsed a
			// second time here.
			var json_quest = new JSONObject(data.GetField("activeQuest").str);
			currentQuest = new QuestType(json_quest,true);
			lastSet.Clear();
			foreach (QuestItem x in currentQuest.requiredItems)
			{
				lastSet.Add(new ItemPrice(x.itemName, x.count));
			}
		}
		else
			currentQuest = null;
		
		if (data.HasField("shopWorkers"))
		{
			var json_workers = new JSONObject(data.GetField("shopWorkers").str);
			// Each saved worker adds one to that friend's works count; an ID missing from Friends
			// is blanked, e.g. Worker1 "abc" with no friend "abc" leaves workerIDs[1] empty.
			for (int i = 0; i < workerIDs.Length; i++)
			{
				if (json_workers.HasField("Worker" + i.ToString()))
				{
					workerIDs[i] = json_workers.GetField("Worker" + i.ToString()).str;
					if (workerIDs[i] != string.Empty)
					{
						if (Friends.instance.friends.ContainsKey(workerIDs[i]))
						{
							Friends.instance.friends[workerIDs[i]].works++;
						}
						else
							workerIDs[i] = string.Empty;
					}
				}
			}
		}
		else
		{
			for (int i = 0;i<workerIDs.Length;i++)
				workerIDs[i] = string.Empty;
		}

		if (data.HasField("state"))
		{
			// The state object is looked up by name, and its own saved values are then restored
			// into it from stateVals.
			currentState = GetStateByName(data.GetField("state").str);
			currentSituation = null;
			if (data.HasField("stateVals"))
				currentState.unserialize(data.GetField("stateVals"));
			
		}
		
		// The timer is saved as a string; a value of 0 was written as "-5" by Serialize and comes
		// back as -5.
		if (data.HasField("timer") &&  data.GetField("timer").str != string.Empty)
			currentTimer = long.Parse(data.GetField("timer").str);
		// A shop of the scene loads after its Start: it is launched again here.
		lounch();
	}
	
	public override JSONObject Serialize()
	{
		var serialized = new JSONObject(JSONObject.Type.OBJECT);
		serialized.AddField("asset", gameObject.name);
		serialized.AddField("ID", ID);
		var json_workers = new JSONObject(JSONObject.Type.OBJECT);
		for (int i = 0; i < workerIDs.Length; i ++)
		{
			json_workers.AddField("Worker"+i,workerIDs[i]);
		}
		// Workers are nested as a printed string, which matches the string parse in
		// LoadParameters.
		serialized.AddField("shopWorkers", json_workers.print());
		if (currentQuest != null)
			serialized.AddField("activeQuest",currentQuest.serialize(false, false).print());

		if (currentState != null)
		{
			serialized.AddField("state", currentState.name);
			serialized.AddField("stateVals",currentState.serialize());
			
		}
		
		if (currentTimer == 0)
			serialized.AddField("timer", "-5");
		else
			serialized.AddField("timer", currentTimer.ToString());
	
		return serialized;
	}
	
	void Update()
	{
		if (!lounched)
			return;
		
		myDeltaTime += Time.deltaTime;
		if (myDeltaTime < 0.5f)
			return;
		myDeltaTime = 0;
		
		// The mark was switched off elsewhere, so its animation timer is dropped.
		if (timer > 0 && !coinMark.gameObject.activeSelf) // выключили плашку - отменить таймер.
			timer = -1;
		else if (timer > 0 && Time.time > timer)
		{
			// Rounds up to the next 4-second boundary, e.g. Time.time 9.3 gives (int)2.325 = 2,
			// then 2*4+4 = 12, so the mark replays every 4 seconds.
			timer = (int)(Time.time / 4) * 4 + 4;
			coinMark.spriteSheet.playAnim(0);
		}
		else
		{
			if (timer > 0) {
				// While the shop is building (BROKEN) or working (GROW), the mark is hidden.
				if (currentState.plaintState == PlaintState.GROW || currentState.plaintState == PlaintState.BROKEN) {
					timer = -1; // выключили-что нужно 
					coinMark.gameObject.SetActive(false);
				}
			}
			if (timer < 0) {
				// Awake is called again after symbolName changes so the mark takes the new symbol.
				if (currentState.plaintState == PlaintState.READY) { // построено
					timer = (int)(Time.time / 4) * 4 + 4;
					coinMark.symbolName = "tableReady";
					coinMark.gameObject.SetActive( true);
					coinMark.Awake();
				}
				else if (currentState.plaintState == PlaintState.EMPTY) { // ничего не нужно, можно делать выводы.
					timer = (int)(Time.time / 4) * 4 + 4;
					coinMark.symbolName = "tableSleep";
					coinMark.gameObject.SetActive( true);
					coinMark.Awake();
				}
			}
		}
		
		
		// Once the countdown has expired, it is set to -1 before NextState so this branch fires
		// only once.
		if (currentTimer < Clocks.time && currentTimer > 0) { // таймер закончился.
			Training.changeState(EnableAction.ENTITY_TIMER_END, gameObject);
            currentTimer = -1;
			NextState();
		} else if (currentTimer > 0) {
			float remain = currentTimer - Clocks.time;
			// A remainder over a day restarts the countdown from the state's full duration.
			if (remain > (86400)) { // 24 hours
				currentTimer = currentState.timer + Clocks.time;
				remain = currentTimer - Clocks.time;
			}
			
			if (currentState == null)
				percent = 0;
			else
				percent = (1 - (remain / currentState.timer)) * 100;
			
			if (percent > 100)
				percent = 100;
		} else
			percent = 100;


		
	}

	public override bool revert { get; set; }
	
	public void UpdateState(bool action, bool success, AnimationSituation pSituation)
	{		
		if (states.Length == 0)
			return;
	
		// A zero timer means the state was just entered by ChangeState: the countdown starts if
		// the state has a duration, and -1 marks a state without one.
		if (currentTimer == 0)
		{
			if (currentState.timer > 0)
			{
				currentTimer = Clocks.time + currentState.timer;
			}
			else
				currentTimer = -1;
		}

		// Only a state without a countdown moves on at once when the call reports success, as
		// OnSuccess does.
		if (currentTimer == -1 && success)
			NextState();
		
		OnStateUpdate(pSituation);
	}
	
	public void OnStateUpdate(AnimationSituation pSituation)
	{
		if (currentState == null)
			return;
		
		Show();
		ChangeViewState(pSituation);
		
		if (gameObject != null && Control.instance != null)
			Control.instance.updateState(gameObject);
	}




	private ItemPrice[] getPrice(string pName) // неиспользуемый метод
	{
		EntityStateType t = GetStateByName(pName);
		if (t.requiredItems.Length > 0) {
			foreach (ItemPrice ip in t.requiredItems)
				if (PlayerItems.itemCount(ip.typeName) < ip.count)
					return t.requiredItems;
			foreach (ItemPrice ip in t.requiredItems)
				PlayerItems.RemoveItem(ip.typeName,ip.count,gameObject,"seed");
		}
		return null;
	}
	
	public override bool setJob(string pName)
	{
		return false;
	}
	
	public override int boostPrice()
	{
		// Nothing to pay when there is no running countdown or the remainder is under
		// Game.freeSpeedUpTime.
		if (currentTimer < 1)
			return 0;
		var remain = currentTimer - Clocks.time;
		if (remain < Game.freeSpeedUpTime)
			return 0;
		if (Training.isEnabled(EnableAction.COST_BOOST_PRICE))
			return (int)(remain / 1800) + 1;
		return 0;
	}
	
	public override void boost()
	{
		int rubies = PlayerItems.itemCount("ruby");
		int price = boostPrice();
		string product = currentProduct();
		
		// BOOST SHOP
		if (rubies >= price) { 	/// ХВАТАЕТ ЛИ РУБИНОВ, ЗНАЧИТ
			// Analytics run inside the try block, so a logging error only writes to the log and
			// the boost still goes ahead.
			try {
			if (currentState != null && currentState.plaintState == PlaintState.BROKEN && product == string.Empty)
			NerdFlurry.log("Monetization - Speed-up Construction",
		               NerdFlurry.str("Building ID", name)
		               + (NerdFlurry.num("Rubies", price))
		               + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
			
			else if (product != string.Empty) {
				NerdFlurry.log("Monetization - Speed-up Production",
		               NerdFlurry.str("Resource ID", product)
		               + (NerdFlurry.num("Rubies", price))
		               + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
				NerdFlurry.log("Monetization - Speed-up Production - " + product,
		               NerdFlurry.str("Resource ID", product)
		               + (NerdFlurry.num("Rubies", price))
		               + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
			}
			} catch { Debug.LogError("Error log when boost"); }
			
			PlayerItems.RemoveItem("ruby",price,gameObject,"boost"); // списать рубины согласно цене
			Control.Enable();
			// Leaving one second makes the expiry check in Update end the countdown on a following
			// tick, which then runs NextState.
			currentTimer = Clocks.time + 1; // убыстряем процесс
			StoryList.speedUp(product);
			Sections.changed = true;
		} else {
			// The shortfall price - rubies is passed on to the not-enough notice.
			StartCoroutine(GUID.instance.notEnoughtDelay("ruby", price - rubies, "Speed-up"));
		}
		
		// Training is notified whether or not the boost was paid.
		Training.changeState(EnableAction.ENTITY_BOOST, null); // триггер на ускорение
	}
	
	public override void ChangeState(string stateName)
	{ // изменение состояния
		if (states.Length == 0)
			return;
		
		currentState = GetStateByName(stateName);
		// A zero timer makes the following UpdateState start the new state's countdown.
		currentTimer = 0; // сбросить таймер
		percent = 0;
		currentView = null; 
		currentSituation = null; // аннулировать и текущую ситуацию и её отображение.
		UpdateState(false,false,AnimationSituation.NONE);
		// Quest checks run only after the profile is loaded and when Training allows them.
		if (Profile.loaded && GUID.instance != null && Training.isEnabled(EnableAction.QUEST_CHECK)) {
			Sections.changed = true;
			GUID.instance.facedQList.checkAll();
		}
	}
	
	public override PlaintState ActionState()
	{
		if (currentState == null || currentState.plaintState == PlaintState.NONE)
			return PlaintState.NONE;
		else if (currentState.plaintState == PlaintState.EMPTY) 	
			return PlaintState.EMPTY;
		else if (currentState.plaintState == PlaintState.READY)
			return PlaintState.READY;
		else if (currentState.plaintState == PlaintState.SOW) 	
		{
			// SOW counts as GROW while its countdown runs and as READY after it ends; any state
			// not listed above counts as GROW.
			if (currentTimer > 0)
				return PlaintState.GROW;
			else
				return PlaintState.READY;
		}
		else
			return PlaintState.GROW;
	}	
	
	public override void NextState()
	{
		if (currentState == null)
			return;

		if (currentState.nextState != string.Empty) {
			// A state naming itself as next is not re-entered, which would reset its countdown; an
			// empty nextState keeps the current state.
			if (currentState.nextState == currentState.name)
				return;
			ChangeState(currentState.nextState);
		}
	}
	
	/// <summary>
	/// Returns the first situation matching a non-empty name or a non-NONE situation code; failing
	/// that, the last DEFAULT seen. With no DEFAULT at all, it chooses one by the state's
	/// AutoChangeType, and any other type gives null.
	/// </summary>
	public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE, SituationView cs = null)
	{
		SituationView defout = null;
		// определяем текущую ситуацию по имени и типу. Ситуациями управляют NextState-changeState установкой значений аниматора.
		if (state == null)
			return null;

		foreach (SituationView sv in state.situations)
		{ // проверка по коду ситуации и по имени.
			if ((sv.name == pName && pName != string.Empty) || (sv.situation == pSit && pSit != AnimationSituation.NONE))
				return sv;
			else if (sv.situation == AnimationSituation.DEFAULT) // если ничего не нашлось, записываем Дефолт.
				defout = sv;
		}
		
		if (defout == null) // если дефолт не записался, автовыбор ситуации 
		{
			if ( state.AutoChangeType == changeViewType.RANDOM ) // случайное число
			{
				// An integer from 0 to 98 that is compared against the running sum of chances.
				int rnP = UnityEngine.Random.Range(0,99);
				int i = 0;
				SituationView r_def = null;

				for (int j = 0; j < state.situations.Length; j++ ) {
					SituationView ssv = state.situations[j];
					if (ssv.AutoUseChance > 0) {
						if (r_def == null)
							r_def = ssv;

						// For example, with chances 30 and 50 and rnP 40: the sum 30 is not above
						// 40, but 80 is, so the second situation is chosen.
						i += ssv.AutoUseChance;
						if (i > rnP)
							return ssv;
					}
				}

				// When the chances never add up past rnP, the first situation with a positive
				// chance is used, and otherwise the first situation of all.
				if (r_def != null)
					return r_def;
				
				if (defout != null)
					return defout;

				if (state.situations.Length > 0)
					return state.situations[0];


			} else if (state.AutoChangeType == changeViewType.SERIESLY)
			// 2)автоближайшая ситуация, переключающая f -> sit -> def
			{
				// Steps to the situation after cs; when cs is the last one or is not found, the
				// sequence starts again at the first.
				if (cs != null)
					for (int j = 0; j < state.situations.Length - 1; j++)
						if (state.situations[j] == cs)
							return state.situations[j + 1];

				return state.situations[0];
			}
		}
		
		return defout;
	}
	
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return false;
	}
	
	public override void harvest()
	{
		if (currentQuest == null)
			return;

		// The car takes a quest only while it is waiting: it gets currentQuest with a SHOP_MONEY
		// destination and the coin mark, and the shop moves to "sleep". Otherwise the shop window
		// closes and the camera follows the car.
		if (GUID.instance.Car.carState == CarState.WaitCommand) {
			GUID.instance.Car.setQuest(currentQuest, carDestEnum.SHOP_MONEY);
			GUID.instance.Car.coinMark = coinMark.gameObject;
			ChangeState("sleep");
			Sections.changed = true;
		} else {
			TownShop.instance.visible = false;
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject);
		}
	}

	public void OnSuccess(ItemPrice[] requiredItems)
	{
		// Every required item is taken before the successful update with the HARVEST situation.
		foreach (ItemPrice ip in requiredItems)
		{
			PlayerItems.RemoveItem(ip.typeName,ip.count,gameObject,"seed");
		}
		UpdateState(true, true, AnimationSituation.HARVEST);
	}
	
	public override void Show()
	{
		if (texturedObject && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
	}
	
	public override void Hide()
	{
		if (texturedObject && texturedObject.activeSelf)
			texturedObject.SetActive(false);
	}
	
	private void OnAnimationComplete()
	{
		// In TODEFAULT mode a finished non-default situation falls back to DEFAULT; in other cases
		// an already chosen view stays as it is.
		if (currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT)
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
		else if (currentView != null)
			return;
			 
		currentView = currentSituation.views[0];
		if (currentView.name != string.Empty) {
			// The textured object is shown only when playAnimation reports success, and hidden
			// otherwise or for an unnamed view.
			if (playAnimation(currentView)) {
				Show();
			} else
				Hide();
		} else { 
			Hide();
		}
	}
	
	public override void ChangeViewState(AnimationSituation pSituation)
	{
		// проверка устарел ли индикатор ситуации (или её не должно быть), если устарел (поменялась ситуация) - изменение отображения
		if (currentSituation == null || (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE))
		{
			currentSituation = getSituation(currentState, string.Empty, pSituation);
			currentView = null;
		}
		
		if (currentSituation != null) {
			currentView = currentSituation.views[0];
			if (currentView.name != string.Empty) {
				if (currentView.playSound && SoundControl.instance.enableSounds)
                {
                    audio.Play();
				}

				if (playAnimation(currentView))
					Show();
				else
					Hide();
			} else {
				Hide();
			}
		}
	}

	/// <summary>
	/// Returns the first drop item that is neither coin nor ruby, or an empty string; boost uses it
	/// for its log entries and for StoryList.speedUp.
	/// </summary>
	public string currentProduct()
	{
		if (currentState == null || currentState.dropItems == null)
			return string.Empty;
		
		foreach (EntityDropItem a in currentState.dropItems)
		{
			if (a.itemType != "coin" &&
			    a.itemType != "ruby")
				return a.itemType;
		}

		return string.Empty;
	}
	
	public override void placed()
	{
		Training.changeState(EnableAction.ENTITY_PLACED_BUILD, gameObject);
		afterPlaced();
	}

	public override void OnClick()
	{
		if (currentState == null)
			return;
		
		if (currentState.plaintState == PlaintState.BROKEN) // Постройка
		{
			
			GUID.instance.showRepairWindow(this, "repair");
		}
		else if (currentState.plaintState == PlaintState.EMPTY) // Not selling: choose goods in the shop window
		{
			TownShop.instance.init(this);
			TownShop.instance.visible = true;
		}
		else if (currentState.plaintState == PlaintState.READY)
		{ // поехать за деньгами
			if (GUID.instance.Car.carState == CarState.WaitCommand)
				harvest();
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject);
			Control.flag = true;
		}
		else if (currentState.plaintState == PlaintState.GROW) // Есть продукция в машинке - показать направление
		{
			// When the car is out on a SHOP_PRODUCT trip whose route carries this shop's name, the
			// camera follows the car; otherwise the timer bar opens for this shop.
			if (GUID.instance.Car.carState != CarState.WaitCommand && GUID.instance.Car.dest == carDestEnum.SHOP_PRODUCT && GUID.instance.Car.myWay.name == name)// смотрим есть ли путь
			{ // ЕСЛИ ИДЁТ И от нас - узнают нас. а если нет - то таймер 
				IsoCameraMove.SetTarget(GUID.instance.Car.gameObject);
				Control.flag = true;
			} else{
				NGUITools.SetActive(Control.instance.timerBar.gameObject, true);
				Control.instance.timerBar.init(this);
			}
		}
		else if (ActionState() == PlaintState.GROW)
		{ // идёт (продукция в работе [таймер]) - за машинкой.
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject);
			Control.flag = true;
		}
	}
	
}
