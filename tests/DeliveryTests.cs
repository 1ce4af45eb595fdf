/*
 * Acceptance tests that drive the game only through the GameHost command strings tap, tapmap,
 * drag, dragto and wait. They then check named UI objects and static singletons for the delivery
 * board, the car and its upgrades, the wharf window and the ship's cycle. Each Play.Start begins a
 * new session, and tests that start twice read the singletons of the newest one. The wait timings
 * show that "wait N" moves the game clock on by N seconds: a ten-minute lock drops from 9m 5x to
 * 7m 5x after "wait 120".
 */
using UnityEngine;
using Xunit;

/// <summary>The delivery board, the car and its upgrade, the wharf and the ship (J60-J78).</summary>
public class DeliveryTests
{
	/// <summary>
	/// A property rather than a field, so after a later Play.Start it reads the new session's
	/// board.
	/// </summary>
	static BoardDelivery B { get { return BoardDelivery.instance; } }
	static GameObject F(string name) { return GameHost.Find(name); }
	static int N(string item) { return PlayerItems.itemCount(item); }
	/// <summary>
	/// F gives null for a missing object, so this throws there instead of returning text.
	/// </summary>
	static string Text(string path) { return F(path).GetComponent<UILabel>().text; }

	/// <summary>A player past the tutorial with the board open on the order of the given villa.</summary>
	static GameHost Board(string villa = "v_mexico", string items = "coin:500,ruby:20,wheat:10,corn:10")
	{
		GameHost h = Play.Start(5, items);
		h.Do("tapmap desk");
		h.Do("tap board_" + villa);
		return h;
	}

	[Fact]
	public void J60_DeskOpensBoard()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap desk");
		Assert.NotNull(F("BoardDelivery"));
		Assert.Null(F("ShopButton"));
		// Slot 0 holds the open v_mexico order and slot 3 a villa without an order.
		DeliveryMansionIcon open = B.mansionItems[0], shut = B.mansionItems[3];
		Assert.Equal("v_mexico", open.myQuest.building);
		Assert.True(open.collider.enabled);
		Assert.Equal("house_ico", open.mySprite.spriteName);
		Assert.Null(shut.myQuest);
		Assert.False(shut.collider.enabled);
		Assert.Equal(0.83f, shut.GetComponent<UIPanel>().alpha);
		Assert.Equal("house_locked_ico", shut.mySprite.spriteName);
		// The name label shows the localized text of the building key, not the key itself.
		Assert.Equal(Language.GetValue(B.mainItem.myQuest.building), B.nameLabel.text);
	}

	[Fact]
	public void J61_PickVillaOrder()
	{
		GameHost h = Board("v_antique");
		QuestType q = B.mansionItems[1].myQuest;
		Assert.Same(q, B.mainItem.myQuest);
		Assert.Equal("Antique villa", B.nameLabel.text);
		Assert.Equal(q.requiredItems[0].itemName, B.dropItems[0].icon.spriteName);
		// The need label is "/" plus the required count, and the held count sits in a separate
		// label.
		Assert.Equal("/" + q.requiredItems[0].count, B.dropItems[0].countNeed.text);
		Assert.Equal(q.rewardItems[0].itemName, B.mainItem.rewards[0].sprite.spriteName);
	}

	[Fact]
	public void J62_DropOnCarSendsOrder()
	{
		GameHost h = Board();
		QuestType q = B.mainItem.myQuest;
		int coins = N("coin"), held = N(q.requiredItems[0].itemName);
		// Dropping the first required item on the car sends the whole order. The items are taken
		// at once, before the car arrives.
		h.Do("dragto dropItem0 carIcon");
		Assert.Null(F("BoardDelivery"));
		Assert.Equal(CarState.MoveToTarget, GUID.instance.Car.carState);
		Assert.True(q.onWay);
		Assert.Equal(held - q.requiredItems[0].count, N(q.requiredItems[0].itemName));
		// One minute later the car is back, the coin reward is paid and the quest has left
		// Quests.quests.
		h.Do("wait 60");
		Assert.Equal(CarState.WaitCommand, GUID.instance.Car.carState);
		Assert.True(N("coin") > coins);
		Assert.DoesNotContain(q, Quests.quests);
	}

	[Fact]
	public void J62_SendRefusedWhenShortOrCarAway()
	{
		// Without wheat and corn the antique order cannot go: the NAW window opens, the board
		// closes and the car stays.
		GameHost h = Board("v_antique", "coin:500,ruby:20");
		h.Do("dragto dropItem0 carIcon");
		Assert.NotNull(F("NAW"));
		Assert.Null(F("BoardDelivery"));
		Assert.Equal(CarState.WaitCommand, GUID.instance.Car.carState);

		// Second case: the first drag sends the car. A second drag while it is away closes the
		// board and takes no wheat.
		h = Board();
		h.Do("dragto dropItem0 carIcon");
		int wheat = N("wheat");
		h.Do("tapmap desk");
		h.Do("dragto dropItem0 carIcon");
		Assert.Null(F("BoardDelivery"));
		Assert.Equal(wheat, N("wheat"));
	}

	[Fact]
	public void J63_LastSeedsAskFirst()
	{
		GameHost h = Board();
		// Trims each required item to exactly the needed count, so the send would use the last
		// ones. For example, holding 10 with 4 needed removes 6.
		foreach (QuestItem i in B.mainItem.myQuest.requiredItems)
			PlayerItems.RemoveItem(i.itemName, N(i.itemName) - i.count, null, "test");
		h.Do("dragto dropItem0 carIcon");
		// The LastSeed prompt holds the car until LastSeedOk is tapped.
		Assert.NotNull(F("LastSeed"));
		Assert.Equal(CarState.WaitCommand, GUID.instance.Car.carState);
		h.Do("tap LastSeedOk");
		Assert.Equal(CarState.MoveToTarget, GUID.instance.Car.carState);
		Assert.Equal(0, N("wheat"));
	}

	[Fact]
	public void J64_CancelLocksVillaTenMinutes()
	{
		GameHost h = Board("v_antique");
		QuestType old = B.mainItem.myQuest;
		// Cancelling gives the villa a new order and locks it for ten minutes. Read a few seconds
		// later, the timer shows 9m 5x.
		h.Do("tap cancelButton");
		h.Do("tap board_v_antique");
		Assert.NotSame(old, B.mainItem.myQuest);
		Assert.True(B.timeContainer.activeSelf);
		Assert.False(B.itemsContainer.activeSelf);
		Assert.Equal("Next order in", B.timeNameLabel.text);
		Assert.StartsWith("9m 5", B.timeLabel.text);

		// an order on its way cannot be cancelled, and its villa stays open
		h = Board();
		h.Do("dragto dropItem0 carIcon");
		h.Do("tapmap desk");
		h.Do("tap board_v_mexico");
		h.Do("tap cancelButton");
		h.Do("tap board_v_mexico");
		Assert.True(B.mainItem.myQuest.onWay);
		Assert.False(B.timeContainer.activeSelf);
	}

	[Fact]
	public void J65_SkipLockForRuby()
	{
		GameHost h = Board("v_antique");
		h.Do("tap cancelButton");
		h.Do("tap board_v_antique");
		// Skipping the lock costs one ruby, 20 down to 19.
		h.Do("tap speedUpButton");
		h.Do("tap board_v_antique");
		Assert.Equal(19, N("ruby"));
		Assert.True(B.itemsContainer.activeSelf);

		// With no rubies the Bank opens and the lock stays.
		h = Board("v_antique", "coin:500,wheat:10,corn:10");
		h.Do("tap cancelButton");
		h.Do("tap board_v_antique");
		h.Do("tap speedUpButton");
		Assert.NotNull(F("Bank"));
		Assert.True(B.timeContainer.activeSelf);
	}

	[Fact]
	public void J66_CloseBoard()
	{
		GameHost h = Board();
		h.Do("tap UI/BoardDelivery/bottomPart/closeButton");
		Assert.Null(F("BoardDelivery"));
		Assert.NotNull(F("ShopButton"));
		// Closing the board gives input back to the map.
		Assert.True(Control.enableControl);
	}

	// The board's notebook button opens the sticker notebook; its cancel removes the chosen order, not one on its way.
	[Fact]
	public void BoardOpensNotebook()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap desk");
		h.Do("tap notebookButton");
		Assert.Null(F("BoardDelivery"));
		// The stickers mirror Quests.quests in the same order, and the first one is selected.
		Assert.Equal(Quests.quests, GUID.instance.board.stickers.getItems().ConvertAll(s => s.myQuest));
		QuestType q = ReqItemsContainer.instance.myQuest;
		Assert.Same(Quests.quests[0], q);
		h.Do("tap CancelButton");
		Assert.DoesNotContain(q, Quests.quests);
		Assert.Equal(Quests.quests, GUID.instance.board.stickers.getItems().ConvertAll(s => s.myQuest));
		q = ReqItemsContainer.instance.myQuest;
		// The flag is set directly to test the on-way guard without sending the car.
		q.onWay = true;
		h.Do("tap CancelButton");
		Assert.Contains(q, Quests.quests);
		// Control stays disabled after the refused cancel.
		Assert.False(Control.enableControl);
	}

	[Fact]
	public void J67_LockCountdown()
	{
		GameHost h = Board("v_antique");
		h.Do("tap cancelButton");
		h.Do("tap board_v_antique");
		h.Do("wait 120");
		// 120 seconds after the ten-minute lock started, about 7m 5x remains. 480 more seconds end
		// it.
		Assert.StartsWith("7m 5", B.timeLabel.text);
		h.Do("wait 480");
		Assert.False(B.timeContainer.activeSelf);
		Assert.True(B.itemsContainer.activeSelf);

		// the lock that ends is the one lifted, not that of a villa still locked whose new order is ready
		h = Board("v_antique", "coin:500");
		h.Do("tap cancelButton");
		h.Do("wait 300");
		h.Do("tap board_v_mexico");
		h.Do("tap cancelButton");
		// A locked villa already holds its next order, so its required items can be read and
		// supplied.
		foreach (QuestItem i in B.mansionItems[0].myQuest.requiredItems)
			PlayerItems.AddItem(i.itemName, i.count);
		h.Do("tap board_v_antique");
		h.Do("wait 300");
		h.Do("tap board_v_mexico");
		Assert.True(B.timeContainer.activeSelf);
	}

	[Fact]
	public void J68_ItemSlotDragsAndReturns()
	{
		GameHost h = Board("v_antique", "coin:500,ruby:20");
		DragDropItem slot = B.dropItems[0], empty = B.dropItems[3];
		// The held count of a missing item is "0", drawn in a colour other than white.
		Assert.Equal("0", slot.countMy.text);
		Assert.NotEqual(Color.white, slot.countMy.color);
		// A slot with no required item hides its icon and shows its background at half alpha.
		Assert.False(empty.icon.gameObject.activeSelf);
		Assert.Equal(0.5f, empty.bg.alpha);
		// A drag that ends away from the car leaves the board open. The icon and its tail icons go
		// back under the slot at local (0,10,0).
		h.Do("drag dropItem0 120 80");
		Assert.Same(slot.transform, slot.icon.transform.parent);
		Assert.Equal(new Vector3(0, 10, 0), slot.icon.transform.localPosition);
		Assert.Equal(new Vector3(0, 10, 0), slot.tailIcons[1].transform.localPosition);
		Assert.NotNull(F("BoardDelivery"));
	}

	[Fact]
	public void J69_CarWindowShowsOffer()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap car");
		Assert.NotNull(F("CarWindow"));
		Assert.Equal("Delivery car", Text("UI/CarWindow/mainLabel"));
		// The first upgrade costs 500 coins.
		Assert.Equal("500", Text("UI/CarWindow/priceContainer/priceLabel"));
		Assert.Equal("coin", GUID.instance.carWindow.currSprite.spriteName);
		Assert.Equal("car1", GUID.instance.carWindow.carIcon.symbolName);
		Assert.Equal("Upgrade: speed +10%, rare goods chance 10%", GUID.instance.carWindow.textLabel.text);
	}

	[Fact]
	public void J70_UpgradeCar()
	{
		// The upgrade uses all 500 coins, sets level 1, swaps the car sprite to car1 and shows a
		// 10% rare-goods chance on the board.
		GameHost h = Play.Start(5);
		h.Do("tapmap car");
		h.Do("tap UI/CarWindow/upgradeButton");
		Assert.Equal(1, GUID.instance.Car.carLevel);
		Assert.Equal(0, N("coin"));
		Assert.Equal("car1", GUID.instance.Car.texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>().symbolName);
		h.Do("tapmap desk");
		Assert.Equal("10%", B.mansionItems[0].specialDropChance.countLabel.text);

		// With 100 coins the upgrade is refused, the level stays 0 and the Bank opens.
		h = Play.Start(5, "coin:100");
		h.Do("tapmap car");
		h.Do("tap UI/CarWindow/upgradeButton");
		Assert.Equal(0, GUID.instance.Car.carLevel);
		Assert.NotNull(F("Bank"));

		// Five upgrades spend the coins and all 35 rubies. At the top level the button reads
		// Close, the price is hidden, and tapping it closes the window after a second.
		h = Play.Start(5, "coin:2000,ruby:35");
		for (int i = 0; i < 5; i++)
		{
			h.Do("tapmap car");
			h.Do("tap UI/CarWindow/upgradeButton");
		}
		Assert.Equal(5, GUID.instance.Car.carLevel);
		Assert.Equal(0, N("ruby"));
		h.Do("tapmap car");
		Assert.Equal("Close", GUID.instance.carWindow.upgradeButton.label.text);
		Assert.False(GUID.instance.carWindow.priceContainer.activeSelf);
		h.Do("tap UI/CarWindow/upgradeButton");
		h.Do("wait 1");
		Assert.Null(F("CarWindow"));
	}

	[Fact]
	public void J71_CloseCarWindow()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap car");
		h.Do("tap UI/CarWindow/closeButton");
		h.Do("wait 1");
		Assert.Null(F("CarWindow"));
		Assert.True(Control.enableControl);
		// Closing the window costs nothing.
		Assert.Equal(500, N("coin"));
	}

	/// <summary>
	/// Adds up the counts of all special car reward items, so a gain of any one of them shows.
	/// </summary>
	static int Tools()
	{
		int n = 0;
		foreach (string t in Quests.specrewardCar)
			n += N(t);
		return n;
	}

	static WharfWindow W { get { return GUID.instance.wharfWindow; } }
	static ShipController.ShipState Ship { get { return ShipController.Instance.GetShipState(); } }

	[Fact]
	public void J72_WharfWindowOpens()
	{
		GameHost h = Play.Start(5);
		// Before the ship docks, the window counts down to arrival and offers a boost. 20 seconds
		// later the ship is docked, the label turns to "Leaves in" and the boost is gone.
		h.Do("tapmap wharf");
		Assert.NotNull(F("WharfWindow"));
		Assert.Equal("Ship", W.nameLabel.text);
		Assert.Equal("Arrives in", W.timeLabelName.text);
		Assert.True(W.boostButton.activeSelf);
		Assert.Equal("tourist_6", W.taskIcons[0].faceSprite.spriteName);
		Assert.False(W.taskIcons[0].taskDone.activeSelf);
		h.Do("tap UI/WharfWindow/closeButton");
		h.Do("wait 20");
		h.Do("tapmap wharf");
		Assert.Equal("Leaves in", W.timeLabelName.text);
		Assert.False(W.boostButton.activeSelf);
	}

	[Fact]
	public void J73_WharfLiveStatus()
	{
		GameHost h = Play.Start(5);
		// At 700 s the ship has left (it docks at 20 s and leaves after 600 s plus 60 s of
		// departure). The boost costs 2 rubies with about 58 minutes to go, and 3480 s later it is
		// free.
		h.Do("wait 700");
		h.Do("tapmap wharf");
		Assert.StartsWith("58m", W.timeLabel.text);
		Assert.Equal("2", W.costLabel.text);
		Assert.True(W.rubyIcon.gameObject.activeSelf);
		// The fill bar's x scale follows the wharf percent times 2 plus 10, checked to one
		// decimal.
		Assert.Equal(EntityWharf.instance.percent * 2 + 10, W.Fill.transform.localScale.x, 1);
		h.Do("wait 3480");
		Assert.Equal("Free", W.costLabel.text);
		Assert.False(W.rubyIcon.gameObject.activeSelf);
		EntityWharf wharf = EntityWharf.instance;
		// One frame with no wharf instance must log no ERROR. The instance is put back because it
		// is static.
		EntityWharf.instance = null;
		Assert.DoesNotContain("ERROR", h.Do("wait 1"));
		EntityWharf.instance = wharf;
	}

	[Fact]
	public void J74_BoostShip()
	{
		GameHost h = Play.Start(5, "coin:500,ruby:3");
		h.Do("wait 700");
		h.Do("tapmap wharf");
		// The boost costs 2 rubies, leaving 1, and the ship docks within a minute.
		h.Do("tap boostButton");
		Assert.Equal(1, N("ruby"));
		Assert.Null(F("WharfWindow"));
		h.Do("wait 60");
		Assert.Equal(ShipController.ShipState.STOP, Ship);
		// 660 seconds covers the 600 s stay and the 60 s departure, so the ship is away again. One
		// ruby is then too few: the Bank opens and the ship stays away.
		h.Do("wait 660");
		h.Do("tapmap wharf");
		h.Do("tap boostButton");
		Assert.Equal(1, N("ruby"));
		Assert.NotNull(F("Bank"));
		Assert.Equal(ShipController.ShipState.AWAY, Ship);
	}

	[Fact]
	public void J75_JumpToTourist()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap wharf");
		// Tapping a task jumps the view so the tourist lands near screen x 480-544, y 350-420.
		h.Do("tap task0");
		h.Do("wait 2");
		Assert.Null(F("WharfWindow"));
		Vector3 p = GameHost.ScreenOf(F("tourist_6"));
		Assert.InRange(p.x, 480, 544);
		Assert.InRange(p.y, 350, 420);
	}

	[Fact]
	public void J76_CloseWharfWindow()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap wharf");
		h.Do("tap UI/WharfWindow/closeButton");
		h.Do("wait 1");
		Assert.Null(F("WharfWindow"));
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void J77_WharfChestReward()
	{
		GameHost h = Play.Start(5);
		// Once the ship docks, tapping tourist_6 completes task 0. When the ship departs, the
		// wharf opens the reward window instead of the normal one: 100 coins and one special car
		// item, after which the normal window returns.
		h.Do("wait 20");
		h.Do("tapmap tourist_6");
		Assert.True(EntityWharf.instance.touristsTaskDone[0]);
		h.Do("wait 600");
		int coins = N("coin"), tools = Tools();
		h.Do("tapmap wharf");
		Assert.Null(F("WharfWindow"));
		Assert.Equal("The tourists are happy!", Text("UI/WharfRewardWindow/message"));
		h.Do("tap getButton");
		h.Do("wait 1");
		Assert.Null(F("WharfRewardWindow"));
		Assert.Equal(coins + 100, N("coin"));
		Assert.Equal(tools + 1, Tools());
		h.Do("tapmap wharf");
		Assert.NotNull(F("WharfWindow"));
	}

	[Fact]
	public void J78_ShipArrivesStopsDeparts()
	{
		GameHost h = Play.Start(5);
		Transform ship = ShipController.Instance.transform;
		Assert.Equal(ShipController.ShipState.ARRIVING, Ship);
		// The ship starts ARRIVING at local z -2, docks at x -4.58 after 20 s, departs 600 s later
		// and is AWAY, with its sprite removed, 60 s after that.
		Assert.Equal(-2, ship.localPosition.z);
		h.Do("wait 20");
		Assert.Equal(ShipController.ShipState.STOP, Ship);
		Assert.Equal(-4.58f, ship.localPosition.x, 2);
		Assert.True(EntityWharf.instance.isTask);
		h.Do("wait 600");
		Assert.Equal(ShipController.ShipState.DEPARTURE, Ship);
		Assert.False(EntityWharf.instance.showArrivalNotification);
		h.Do("wait 60");
		Assert.Equal(ShipController.ShipState.AWAY, Ship);
		Assert.Null(F("shipSprite"));
	}
}
