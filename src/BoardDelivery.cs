/*
 * Delivery order board: one icon per villa shows that villa's quest, and the selected quest is
 * mirrored into mainItem with its required items. runQuest sends the car once every item is held.
 * Cancelling an order locks its villa for NEXT_ORDER_TIMER on the Clocks.time scale. While a villa
 * is locked, a countdown ticked by Update replaces the items area, and one ruby ends the lock
 * early. Setting visible to true rebuilds everything through fillQuests.
 */
using System.Collections.Generic;

using UnityEngine;

public class BoardDelivery : MonoBehaviour
{
	public const long NEXT_ORDER_TIMER = 600L;
	
	public DeliveryMansionIcon mainItem;
	public DeliveryMansionIcon[] mansionItems;
	public DragDropItem[] dropItems;
	public ButtonClick closeButton;
	public UILabel nameLabel; 
	public StaticMovieClipBehaviour carIcon;
	public static BoardDelivery instance;
	/// <summary>
	/// Static copy of mainItem set in Awake, so the static runQuest can read the selected quest.
	/// </summary>
	private static DeliveryMansionIcon myItem;
	private ShowHideTweener tweener;
	
	public ButtonClick speedUpButton;
	public GameObject timeContainer;
	public GameObject itemsContainer;
	public UILabel timeLabel;
	public UILabel timeNameLabel;
	/// <summary>
	/// Unlock time per villa, indexed by EntityVilla.IndexByVillaName and sized in Awake to the
	/// icon count; a villa is locked while its entry is above Clocks.time.
	/// </summary>
	private long[] ordersTimers;
	private int lastVillaIndex;
	

	void Awake()
	{
		instance = this;
		myItem = mainItem;
		tweener = GetComponent<ShowHideTweener>();
		Quests.prepareQuests();
		closeButton.clickAction = CloseClick;
		speedUpButton.clickAction = SpeedUpClick;
		ordersTimers = new long[mansionItems.Length];
	}
	
	private void SpeedUpClick() {
		if(PlayerItems.RemoveItem("ruby", 1, DeskBuilding.instance.gameObject, "boost")) {
			// Moving the unlock time into the past unlocks the villa, and reopening rebuilds the
			// board without the countdown.
			ordersTimers[lastVillaIndex] = Clocks.time - 10;
			instance.visible = true;
		} else {
			GUID.instance.ShowBank("ruby", true, "Delivery");
		}
		
	}

	void Update() 
	{
		// Ticks only while the lock panel is shown. On expiry the timer is pushed into the past, so
		// this branch does not fire again every frame, and then the board is rebuilt (which may
		// select another villa).
		if(timeContainer.activeSelf) {
			if(Clocks.time >= ordersTimers[lastVillaIndex]) {
				ordersTimers[lastVillaIndex] = Clocks.time - 10;
				visible = true;
			} else {
				timeLabel.text = Clocks.secToStr(ordersTimers[lastVillaIndex] - Clocks.time);
			}
		}
	}

	public void cancelQuest() {
		// An order on its way cannot be deleted, so its villa is not locked either.
		if(myItem.myQuest.onWay)
			return;
		int ind = EntityVilla.IndexByVillaName(myItem.myQuest.building);
		// Example: cancelling at time 1000 locks that villa until 1600.
		ordersTimers[ind] = Clocks.time + NEXT_ORDER_TIMER;
		Quests.delQuest(myItem.myQuest);
		Quests.instance.fillQuests();
		DeskBuilding.instance.check();
		instance.visible = true;
	}
	
	public static void runQuest()
	{
		// Only an idle car takes an order; otherwise the board closes and the camera is sent to
		// the car.
		if(GUID.instance.Car.carState == CarState.WaitCommand)
		{
			// A non-null result from checkSeeds stops the send and goes to GUID.instance.lastSeed
			// instead.
			List<string> seeds = PlayerEntities.checkSeeds(myItem.myQuest.requiredItems);
			if(seeds != null)
			{
				GUID.instance.lastSeed(seeds);
				return;
			}
			// Any required item short of its count aborts with the notEnought notice; the car
			// leaves only when all are covered.
			foreach(QuestItem iques in myItem.myQuest.requiredItems){
				if(PlayerItems.itemCount(iques.itemName) < iques.count){
					GUID.instance.notEnought(myItem.myQuest);
					GUID.instance.CloseBoard();
					return;
				}
			}			
			GUID.instance.CloseBoard();
			GUID.instance.doSendCar(myItem.myQuest);
		}else{
			GUID.instance.CloseBoard();
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject);
		}
	}
	
	private void CloseClick()
	{
		if(Training.isEnabled(EnableAction.CAR_DESK_CLOSE, string.Empty) && GUID.instance.boardObject.visible == true)
		{
			GUID.instance.CloseBoard();
		}
	}
	
	public void openNotebook()
	{
		// Closes the board and opens the sticker notebook of the same orders.
		if(Training.isEnabled(EnableAction.CAR_DESK_CLOSE, string.Empty))
		{
			GUID.instance.CloseBoard();
			Board.instance.visible = true;
		}
	}
	
	public void ChoiceItem(DeliveryMansionIcon selectedItem)
	{
		myItem.init(selectedItem.myQuest);
		myItem.houseSprite.spriteName = selectedItem.houseSprite.spriteName;
		if(selectedItem.myQuest != null)
		{
			nameLabel.text = myItem.myQuest.localeBuilding();
			// Drop slots beyond the quest's needs are cleared: with two required items and three
			// slots, slot 2 gets init(null, 0).
			for(int i = 0; i < dropItems.Length; ++i){
				if(i >= myItem.myQuest.requiredItems.Count)
				{
					dropItems[i].init(null, 0);
				}
				else{
					dropItems[i].init(myItem.myQuest.requiredItems[i].itemName, myItem.myQuest.requiredItems[i].count);
				}
			}
		}
		else{
			nameLabel.text = string.Empty;
			for(int i = 0; i < dropItems.Length; ++i){
				dropItems[i].init(null, 0);
			}
		}
		LockQuestIfNeed(myItem.myQuest);
	}
	
	public bool visible
	{
		set
		{
			if (value)
			{				
				gameObject.SetActive(true);
				fillQuests();
				if (tweener)
				{
					tweener.Show();
				}
			}
			else
			{
				if (tweener)
				{
					tweener.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
		get
		{
			return gameObject.activeSelf;
		}
	}
	
	private void fillQuests()
	{
		carIcon.symbolName = GUID.instance.Car.texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>().symbolName;
		carIcon.Awake();
		Quests.prepareQuests();
		for(int i = 0; i < mansionItems.Length; ++i)
		{
			mansionItems[i].init(null);
		}
		bool choice = true;
		int index = 0;
		// Walks quests from last to first, and the first completed one met is selected. If none is
		// completed, the icon of the last quest placed (that of quests[0]) is selected, or icon 0
		// when there are no quests. Selection goes through OnPress, which the training gate can
		// block.
		for(int i = Quests.quests.Count - 1; i >= 0; --i)
		{
			index = EntityVilla.IndexByVillaName(Quests.quests[i].building);
			mansionItems[index].init(Quests.quests[i]);
			if(choice && mansionItems[index].myQuest.IsCompleted())
			{
				mansionItems[index].OnPress(true);
				choice = false;
			}
		}
		if(choice)
		{
			mansionItems[index].OnPress(true);
		}
		LockQuestIfNeed(myItem.myQuest);
	}
	
	private void LockQuestIfNeed(QuestType quest) {
		if(quest != null) {
			lastVillaIndex = EntityVilla.IndexByVillaName(quest.building);
			if(ordersTimers[lastVillaIndex] > Clocks.time) {
				timeContainer.SetActive(true);
				itemsContainer.SetActive(false);
				speedUpButton.gameObject.SetActive(true);
				timeNameLabel.text = Language.GetValue("DELIV_T", string.Empty, string.Empty);
			} else {
				timeContainer.SetActive(false);
				itemsContainer.SetActive(true);
				speedUpButton.gameObject.SetActive(false);
			}
		} else {
			timeContainer.SetActive(false);
			itemsContainer.SetActive(true);
			speedUpButton.gameObject.SetActive(false);
		}
	}
	
	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
	
	void OnShow()
	{
		Training.changeState(EnableAction.CAR_DESK_OPEN);
	}
}
