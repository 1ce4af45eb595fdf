/*
 * Checks delivery orders, the sticker notebook, story quests and the villa build-quest window.
 * Each test starts a farm with Play.Start at a given level and items, then drives it with GameHost
 * text commands (tap, tapmap, dragto, wait, show). The helpers read shared singletons such as
 * Quests.quests, StoryList.instance and buildQuest.instance, so every test first gets a fresh farm
 * from Play.Start, Play.Restart or Play.Boot. Play.Restart reloads the saved profile and is how
 * persistence is checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Delivery orders, the sticker notebook, story quests and build quests (J41-J59).</summary>
public class OrderTests
{
	static GameObject F(string name) { return GameHost.Find(name); }
	static int N(string item) { return PlayerItems.itemCount(item); }
	static QuestType Order(string villa) { return Quests.GetQuestType(villa); }
	static EntityVilla Villa(string name) { return GameObject.Find(name).GetComponent<EntityVilla>(); }
	static StoryQuest Story(string name) { return StoryList.instance.Quests[name]; }
	/// <summary>
	/// Joins the names of the active story quests with commas, so one expected string checks which
	/// quests are active and that no others are.
	/// </summary>
	static string Active() { return string.Join(",", StoryList.instance.getActiveQuests().Select(q => q.name)); }
	static buildQuest_menuItem Row(int i) { return buildQuest.instance.questWindow.buttons[i]; }
	/// <summary>
	/// True when the object's screen point lies within 2 pixels of (512, 384), the point where a
	/// camera flight is expected to end.
	/// </summary>
	static bool AtCentre(GameObject go) { return Vector3.Distance(GameHost.ScreenOf(go), new Vector3(512, 384, 0)) < 2; }

	// taps one of several objects of the same name (rows, stickers) by naming it first
	static void Tap(GameHost h, Object o, string name) { o.name = name; h.Do("tap " + name); }

	static string Orders()
	{
		// Flattens every order into "building:item+count,..." with required items before reward
		// items and orders joined by ";". One string comparison then catches any change of item,
		// count or order; an order for v_mexico needing 3 wheat and paying 33 coin reads
		// "v_mexico:wheat3,coin33".
		return string.Join(";", Quests.quests.Select(q => q.building + ":" + string.Join(",", q.requiredItems.Concat(q.rewardItems).Select(i => i.itemName + i.count))));
	}

	/// <summary>
	/// Starts a level-5 farm with 500 coins and 20 rubies unless other items are given, and taps
	/// the first HUD quest entry, which opens that story quest's window.
	/// </summary>
	static GameHost OpenStory(string items = "coin:500,ruby:20")
	{
		GameHost h = Play.Start(5, items);
		h.Do("tap QuestList/items/Quest(Clone)/button");
		return h;
	}

	[Fact]
	public void J41_OrdersComeFromOpenVillas()
	{
		Play.Start(5);
		Assert.Equal("v_antique,v_mexico", string.Join(",", Quests.quests.Select(q => q.building).OrderBy(b => b)));
		foreach (QuestType q in Quests.quests)
		{
			List<ItemQuestType> table = QuestTable.buildings[q.building];
			Assert.InRange(q.requiredItems.Count, 2, 3);
			// Expected coin reward: for each required item, its table reward[0].count times the
			// needed count, plus 10% rounded, summed over the items. A table reward of 15 needed
			// twice gives 30 + RoundToInt(3.0) = 33.
			int coins = q.requiredItems.Sum(i => { int c = table.First(t => t.name == i.itemName).reward[0].count * i.count; return c + Mathf.RoundToInt(c * 0.1f); });
			Assert.Equal(coins, q.rewardItems.First(r => r.itemName == "coin").count);
		}
		// The v_mexico order starts out done, and a second prepareQuests call adds nothing while
		// each open villa already has an order.
		Assert.True(Order("v_mexico").isDone);
		Quests.prepareQuests();
		Assert.Equal(2, Quests.quests.Count);

		// the garland is kept back below level 5, even when it is all the player holds
		Play.Start(4, "coin:500,garl_havai:5");
		Assert.Equal(2, Quests.quests.Count);
		Assert.DoesNotContain("garl_havai", Orders());
		Play.Start(5, "coin:500,garl_havai:5");
		Assert.Contains("v_antique:garl_havai", Orders());
	}

	[Fact]
	public void J42_StockedOrdersRaiseDeskFlags()
	{
		GameHost h = Play.Start(5);
		DeskBuilding desk = DeskBuilding.instance;
		Assert.True(desk.flags[0].gameObject.activeSelf && desk.Bubble.activeSelf);
		Assert.False(desk.flags[1].gameObject.activeSelf);
		foreach (QuestItem i in Order("v_antique").requiredItems)
			PlayerItems.AddItem(i.itemName, i.count);
		Assert.True(desk.flags[1].gameObject.activeSelf);
		// The flag starts at flagStartPosition and after three seconds sits at about (-0.2, 1.5,
		// 0).
		Assert.Equal(desk.flagStartPosition.transform.localPosition, desk.flags[1].transform.localPosition);
		h.Do("wait 3");
		Assert.True(Vector3.Distance(new Vector3(-0.2f, 1.5f, 0), desk.flags[1].transform.localPosition) < 0.01f);

		// a desk woken after the orders were checked keeps its bubble
		DeskBuilding late = (DeskBuilding)Object.Instantiate(desk);
		PlayerItems.AddItem("wheat", 1);
		h.Do("wait 1");
		Assert.True(late.Bubble.activeSelf);
	}

	[Fact]
	public void J43_J48_DeliveredOrderPaysReward()
	{
		GameHost h = Play.Start(5);
		QuestType q = Order("v_mexico");
		int coins = N("coin") + q.rewardItems.First(r => r.itemName == "coin").count;
		h.Do("tapmap desk");
		h.Do("tap board_v_mexico");
		h.Do("dragto dropItem0 carIcon");
		// While the car is out, the sent order is the awake quest and delQuest refuses to remove
		// it; after 40 seconds the reward is paid and v_mexico gets a new order object.
		Assert.Same(q, Quests.getAwakeQuest());
		Assert.False(Quests.delQuest(q));
		h.Do("wait 40");
		Assert.Equal(coins, N("coin"));
		Assert.NotSame(q, Order("v_mexico"));
		// A villa with no order gives null, and doneQuest with null arguments returns 0.
		Assert.Null(Quests.GetQuestType("v_japanese"));
		Assert.Equal(0, Quests.doneQuest(null, null));
	}

	[Fact]
	public void J44_StickerBoardShowsChosenOrder()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap desk");
		h.Do("tap notebookButton");
		List<StickerItem> stickers = Board.instance.stickers.getItems();
		Assert.Equal(2, stickers.Count);
		QuestType q = stickers[1].myQuest;
		h.Do("tap Sticker(Clone)#2");
		ReqItemsContainer req = ReqItemsContainer.instance;
		Assert.Same(q, req.myQuest);
		Assert.Equal(Language.GetValue(q.building), req.label.text);
		Assert.Equal(q.requiredItems.Select(i => i.itemName), req.getItems().Select(r => r.icon.spriteName));
		Assert.Equal(q.rewardItems[0].count.ToString(), req.rewLabels[0].text);
		Assert.False(req.rewardIcons[2].gameObject.activeSelf);
		Assert.Equal(30, stickers[1].page.localPosition.y, 2);
		Assert.Equal(0, stickers[0].page.localPosition.y, 2);
		Assert.Equal(q.isDone, stickers[1].page.Find("OkIcon").gameObject.activeInHierarchy);
		// An order already on its way must not offer the cancel button when its sticker is opened
		// again.
		q.onWay = true;
		h.Do("tap Sticker(Clone)#2");
		Assert.False(req.CancelButton.activeSelf);
	}

	[Fact]
	public void J46_OrdersSurviveRestart()
	{
		GameHost h = Play.Start(5);
		string before = Orders();
		Play.Restart(h);
		Assert.Equal(before, Orders());
		Assert.False(Order("v_antique").isDone);
		// With serializedQuests cleared, Serialize still writes a questList entry.
		Quests.serializedQuests = null;
		Assert.Contains("questList", Quests.Serialize());
	}

	[Fact]
	public void J47_VillaUpgradeRepricesOrders()
	{
		Play.Start(5);
		QuestItem coins = Order("v_mexico").rewardItems.First(r => r.itemName == "coin");
		int before = coins.count, antique = Order("v_antique").rewardItems[0].count;
		Villa("v_mexico").ChangeState("lvl_2");
		// Upgrading to lvl_2 reprices the existing coin QuestItem in place, from a 10% to a 20%
		// mark-up on the same base: 33 becomes 33 / 1.1 * 1.2 = 36.
		Assert.Equal(Mathf.RoundToInt(before / 1.1f * 1.2f), coins.count);
		Quests.UpdatePricesForVillaQuest(Villa("v_antique"));
		Assert.Equal(antique, Order("v_antique").rewardItems[0].count);
	}

	[Fact]
	public void J49_StoryListShowsActiveQuests()
	{
		GameHost h = Play.Start(5);
		StoryQuest farm = Story("SQ_FARM");
		Assert.Equal("SQ_FARM", Active());
		// An unseen active story quest has state 2 and its HUD row shows "New!"; opening its
		// window sets the state to 0.
		Assert.Equal(2, farm.getState());
		Assert.Contains("altLabel \"New!\"", h.Do("show QuestList"));
		h.Do("tap QuestList/items/Quest(Clone)/button");
		string w = h.Do("show StoryWindow");
		Assert.Contains("title \"The farm\"", w);
		Assert.Contains("label \"0/2\"", w);
		Assert.Contains("label \"3/3\"", w);
		Assert.Equal(0, farm.getState());
		// checkProgress on SQ_TOWN counts upgraded villas: 0 before v_antique reaches lvl_2, 1
		// after.
		Assert.Equal(0, Story("SQ_TOWN").checkProgress(0, false));
		Villa("v_antique").ChangeState("lvl_2");
		Assert.Equal(1, Story("SQ_TOWN").checkProgress(0, false));
		Profile.MyFarm = false;
		Assert.Equal(-1, farm.checkProgress());
	}

	[Fact]
	public void J50_PayRubiesToFinishRequest()
	{
		GameHost h = OpenStory();
		h.Do("tap StoryWindow/requests/Request(Clone)/button");
		// Paying the first request costs 2 rubies (20 to 18) and marks it done; with only 1 ruby
		// the payment is refused and the bank opens.
		Assert.Equal(18, N("ruby"));
		Assert.True(Story("SQ_FARM").request[0].isDone);
		Assert.Contains("label \"2/2\"", h.Do("show StoryWindow"));

		h = OpenStory("coin:500,ruby:1");
		h.Do("tap StoryWindow/requests/Request(Clone)/button");
		Assert.Equal(1, N("ruby"));
		Assert.False(Story("SQ_FARM").request[0].isDone);
		Assert.NotNull(F("Bank"));
	}

	[Fact]
	public void J51_FindGoesWhereRequestIsDone()
	{
		GameHost h = OpenStory();
		h.Do("tap StoryWindow/requests/Request(Clone)/FindButton");
		Assert.Null(F("StoryWindow"));
		Assert.Contains("Icon [feed_bee]", h.Do("show PlantMenu"));

		// upgrading a villa leads to the villa
		Story("SQ_FARM").isComplete = -1;
		// Marking SQ_FARM complete and rebuilding the HUD list puts SQ_TOWN first, and its find
		// button flies the camera to v_antique and opens that villa's window.
		GUID.instance.facedQList.init();
		h.Do("tap QuestList/items/Quest(Clone)/button");
		h.Do("tap StoryWindow/requests/Request(Clone)/FindButton");
		Assert.True(AtCentre(Villa("v_antique").gameObject));
		Assert.Contains("\"Antique villa\"", h.Do("show VillaWindow"));
	}

	[Fact]
	public void J52_SpeedUpCompletesStoryRequest()
	{
		GameHost h = Play.Start(5);
		GameObject.Find("bakery").GetComponent<EntityBase>().ChangeState("batton");
		h.Do("tapmap bakery");
		h.Do("tap TaskMenu/mainItem/speedUpButton");
		Assert.True(Story("SQ_FARM").request[2].isDone);
		Assert.False(Story("SQ_FARM").request[0].isDone);
	}

	// The HUD list refreshes when a story window is seen and when a ruby speed-up finishes the last request.
	[Fact]
	public void StoryListRefreshesOnSeenAndSpeedUp()
	{
		GameHost h = OpenStory("coin:500,ruby:20,honey:2");
		h.Do("tap StoryWindow/closer");
		Assert.Contains("altLabel \"\"", h.Do("show QuestList"));
		GameObject.Find("bakery").GetComponent<EntityBase>().ChangeState("batton");
		h.Do("tapmap bakery");
		h.Do("tap TaskMenu/mainItem/speedUpButton");
		Assert.Contains("altLabel \"Done!\"", h.Do("show QuestList"));
	}

	[Fact]
	public void J53_StoryProgressSurvivesRestart()
	{
		GameHost h = OpenStory();
		h.Do("tap StoryWindow/requests/Request(Clone)/button");
		Play.Restart(h);
		StoryQuest farm = Story("SQ_FARM");
		Assert.True(farm.request[0].isDone && farm.seen);
		Assert.False(farm.request[2].isDone);
	}

	[Fact]
	public void J54_CloseStoryCompletesQuest()
	{
		GameHost h = OpenStory();
		int coins = N("coin");
		List<NAItem> rows = GUID.instance.storyWind.requests.getItems();
		// Tap renames each button so the command reaches that exact row; rows 0 and 2 are the open
		// ones, since row 1 already reads 3/3.
		Tap(h, rows[0].button, "payHoney");
		Assert.False(GUID.instance.storyWind.closer.completer);
		Tap(h, rows[2].button, "payBatton");
		// completer turns true only once every request is done; closing then pays 50 coins, resets
		// completer and makes SQ_TOWN the only active quest, also after a restart.
		Assert.True(GUID.instance.storyWind.closer.completer);
		h.Do("tap StoryWindow/closer");
		Assert.Equal(coins + 50, N("coin"));
		Assert.Null(F("StoryWindow"));
		Assert.False(GUID.instance.storyWind.closer.completer);
		Assert.Equal("SQ_TOWN", Active());
		Play.Restart(h);
		Assert.Equal("SQ_TOWN", Active());
	}

	[Fact]
	public void J55_BuildQuestWindowOpensAndCloses()
	{
		GameHost h = Play.Start(5);
		h.Do("tap WindowCallButton");
		string w = h.Do("show questWindow");
		Assert.Contains("title \"Villas\"", w);
		Assert.Contains("LabelName \"Mexican villa\"", w);
		Assert.Contains("LabelName \"Antique villa\"", w);
		Assert.False(Control.enableControl);
		h.Do("tap questWindow/Close");
		Assert.Null(F("questWindow"));
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void J56_BuildQuestRowsShowVillaStage()
	{
		GameHost h = Play.Start(5);
		// An opening level of 6, above the player's 5, makes v_antique's row show the too-low
		// text.
		Villa("v_antique").levelToOpen = 6;
		h.Do("tap WindowCallButton");
		Assert.Equal("star_filled,star_empty", Row(0).ElemMain.Stars[0].spriteName + "," + Row(0).ElemMain.Stars[1].spriteName);
		Assert.Equal("v_mexico_2", Row(0).ElemSlider.building.symbolName);
		Assert.Equal("Upgrade", Row(0).ElemSlider.text.text);
		Assert.Equal("Your level is too low", Row(1).ElemSlider.text.text);
		Tap(h, Row(0).ElemMain, "row0");
		Assert.True(Row(0).ElemSlider.isOpen && Row(0).ElemSlider.collider.enabled);
		Tap(h, Row(1).ElemMain, "row1");
		Assert.False(Row(0).ElemSlider.isOpen || Row(0).ElemSlider.collider.enabled);
		Assert.True(Row(1).ElemSlider.isOpen);
	}

	[Fact]
	public void J57_BuildQuestRowFliesToVilla()
	{
		GameHost h = Play.Start(5);
		h.Do("tap WindowCallButton");
		Tap(h, Row(0).ElemMain, "row0");
		int flights = 0;
		// Reads the private static cameraAtPosition event by reflection, and counts how many of
		// its subscribers belong to a buildQuest_slider at the moment the camera arrives; exactly
		// one is expected.
		FieldInfo handlers = typeof(IsoCameraMove).GetField("cameraAtPosition", BindingFlags.NonPublic | BindingFlags.Static);
		IsoCameraMove.cameraAtPosition += (go, m, p) => flights = ((System.Delegate)handlers.GetValue(null)).GetInvocationList().Count(d => d.Target is buildQuest_slider);
		Tap(h, Row(0).ElemSlider, "slider0");
		Assert.Equal(1, flights);
		Assert.Null(F("questWindow"));
		Assert.True(AtCentre(Villa("v_mexico").texturedObject));
		Assert.NotNull(F("VillaWindow"));
	}

	[Fact]
	public void J58_VillaUpgradeEarnsRubyReward()
	{
		GameHost h = Play.Start(5);
		Villa("v_mexico").ChangeState("lvl_2");
		Assert.Equal(2, Row(0).Reward);
		h.Do("tap WindowCallButton");
		Assert.True(Row(0).ElemReward.collider.enabled);
		int grants = 0;
		// ItemsUpdatedEvent must fire once as rubies go from 20 to 22, and the reward collider is
		// then disabled so the reward cannot be taken twice.
		PlayerItems.ItemsUpdatedEvent += () => grants++;
		Tap(h, Row(0).ElemReward, "reward0");
		Assert.Equal(22, N("ruby"));
		Assert.Equal(1, grants);
		Assert.False(Row(0).ElemReward.collider.enabled);
	}

	[Fact]
	public void J59_BuildQuestRewardSurvivesRestart()
	{
		GameHost h = Play.Start(5);
		Villa("v_mexico").ChangeState("lvl_2");
		int reward = Row(0).Reward;
		h = Play.Restart(h);
		Assert.True(reward > 0);
		Assert.Equal(reward, Row(0).Reward);
		h.Do("tap WindowCallButton");
		Tap(h, Row(0).ElemReward, "reward0");
		// a save that keeps cached parts (as a purchase or a car upgrade makes), then the app is killed
		Profile.instance.SaveNow(false);
		// Booting the same prefs file skips the normal shutdown save, so a reward of 0 shows that
		// SaveNow already wrote the claim.
		h = Play.Boot(h.PrefsFile);
		Assert.Equal(0, Row(0).Reward);
	}
}
