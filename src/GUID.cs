/*
 * Central UI hub that SceneBuilder fills with every window and button. Awake publishes the hub and
 * several windows as statics, and attaches the shop and last-seed button callbacks. The rest of
 * the game calls its show and hide methods. These usually init a window with data and then set its
 * visible flag. Several gate opening behind Training.isEnabled and report the step to
 * Training.changeState afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI hub: holds every window of the scene and opens/closes them for the rest of the game.
/// </summary>
public class GUID : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other code reaches the hub through GUID.instance.
	/// </summary>
	public static GUID instance;
	/// <summary>
	/// Static copies of seedMenu and hintWindow, set in Awake.
	/// </summary>
	public static SeedMenuContainer SeedMenu;
	public static GUIWindow Hint;
	/// <summary>
	/// Window that owns the shared dim background (LUWindowTween).
	/// </summary>
	public static GameObject currentWindow;

	public BankWindow Bank;
	public UIFilledSprite BgFill;
	public bool blackScreen;
	public BoardDelivery boardObject;
	public DailyBonusWindow bonusWindow;
	public TerrainWindow buyTerrWND;
	public CarBehaviour Car;
	public CarWindow carWindow;
	public CasinoWindow casinoWindow;
	public GameObject comixSlides;
	public DropContainer DropContainer;
	public QuestList facedQList;
	public FriendsDragButton friendsButton;
	public FriendsMenu friendsMenu;
	public MessageWindow messageWindow;
	public GUIWindow presents;
	public QuestWindow questWindow;
	public RateWindow rateWnd;
	public RepairWindow repairWindow;
	public ButtonClick ShopButton;
	public StoryWindow storyWind;
	public GUIWindow trainWindow;
	public TraningWindow traningWindow;
	public VillaWindow villaWindow;
	public WharfRewardWindow wharfRewardWindow;
	public WharfWindow wharfWindow;

	public SeedMenuContainer seedMenu;
	public GUIWindow hintWindow;
	public Shop shop;
	public Store store;
	public StoreInc storeInc;
	public Board board;
	public TownShop townShop;
	public NAW naw;
	public LevelUpWindow levelUpWindow;
	public GUIWindow settingsWindow;
	public QuitWindow quitWindow;
	public SpecialOffer specialOffer;
	public LastSeed lastSeedWindow;
	public ButtonClick lastSeedOk;
	public ButtonClick lastSeedCancel;

	void Awake()
	{
		instance = this;
		SeedMenu = seedMenu;
		Hint = hintWindow;
		// Windows may start inactive, so their singletons are set here rather than in their Awake.
		Store.instance = store;
		StoreInc.instance = storeInc;
		Board.instance = board;
		TownShop.instance = townShop;
		QuestWindow.instance = questWindow;
		RepairWindow.instance = repairWindow;
		QuitWindow.instance = quitWindow;
		SpecialOffer.instance = specialOffer;
		// Callbacks are attached here, so ShopButton, lastSeedOk and lastSeedCancel must be
		// assigned before Awake.
		ShopButton.clickAction = OnShopButton;
		lastSeedOk.clickAction = LastSeed.onConfirm;
		lastSeedCancel.clickAction = closeLastSeed;
	}

	void OnShopButton()
	{
		// Closing is always allowed; opening only when Training permits SHOP_OPEN.
		if (shop.visible)
			CloseShop();
		else if (Training.isEnabled(EnableAction.SHOP_OPEN))
			shop.visible = true;
	}

	public void OpenShop(string page, string itemName)
	{
		shop.visible = true;
		shop.changePage(page, true, itemName);
	}

	public void CloseShop()
	{
		shop.visible = false;
	}

	public void ShowBank(string tab, bool flag, string from)
	{
		// The tab and source are stored and the tab switched before the window is shown or
		// refilled.
		Bank.item = tab;
		BankWindow.from = from;
		Bank.TabChange();
		// A tab switch inside the open bank only refills the goods.
		if (Bank.visible)
			Bank.changeGoods();
		else
			Bank.visible = true;
	}

	public void HideBank()
	{
		if (Bank.visible)
			Bank.visible = false;
	}

	public void message(string title, string text, string a = "", string b = "")
	{
		messageWindow.init(title, text, a, b);
		messageWindow.visible = true;
	}

	public void blockWait(int level)
	{
		message(Language.GetValue("BLOCKED"), Language.GetValue("BLOCK_WAIT", level));
	}

	public void closedBuilding(int level, string name)
	{
		message(Language.GetValue(name), Language.GetValue("CLOSED_BUILDING", level));
	}

	public void OpenBoard()
	{
		boardObject.visible = true;
	}

	public void CloseBoard()
	{
		boardObject.visible = false;
	}

	public void doSendCar(QuestType quest)
	{
		Car.SendQuest(quest);
	}

	public void lastSeed(List<string> seeds)
	{
		// Both lastSeed overloads disable Control before opening the window.
		Control.Disable();
		lastSeedWindow.init(seeds);
		lastSeedWindow.visible = true;
	}

	public void lastSeed(List<string> seeds, EntityBase entity, string state)
	{
		Control.Disable();
		lastSeedWindow.init(seeds, entity, state);
		lastSeedWindow.visible = true;
	}

	public void closeLastSeed()
	{
		lastSeedWindow.visible = false;
	}

	/// <summary>
	/// Lists what is missing of items in the not-enough window.
	/// </summary>
	public void notEnought(ItemPrice[] items)
	{
		// Only shortfalls are listed; for example, needing 5 wood with 3 in stock lists wood:2. If
		// nothing is short, the window opens with an empty list.
		List<ItemPrice> missing = new List<ItemPrice>();
		foreach (ItemPrice ip in items)
		{
			int have = PlayerItems.itemCount(ip.typeName);
			if (have < ip.count)
				missing.Add(new ItemPrice(ip.typeName, ip.count - have));
		}
		naw.init(missing);
		naw.visible = true;
	}

	public void notEnought(QuestType quest)
	{
		List<ItemPrice> items = new List<ItemPrice>();
		foreach (QuestItem qi in quest.requiredItems)
			items.Add(new ItemPrice(qi.itemName, qi.count));
		notEnought(items.ToArray());
	}

	public void notEnought(ItemPrice[] items, EntityVilla villa, string stateName)
	{
		notEnought(items);
	}

	/// <summary>
	/// Waits so the tap that caused it does not close the window at once. Missing currency opens the
	/// bank, any other item the not-enough window.
	/// </summary>
	public IEnumerator notEnoughtDelay(string item, int missing, string reason)
	{
		yield return new WaitForSeconds(0.3f);
		// Coins and rubies open the bank. Any other item passes have + missing as the required
		// count, so notEnought computes the shortfall back: with 3 in stock and 2 missing it
		// requires 5 and shows 2.
		if (item == PlayerItems.rubyName || item == PlayerItems.coinName)
			ShowBank(item, true, reason);
		else
			notEnought(new ItemPrice[] { new ItemPrice(item, PlayerItems.itemCount(item) + missing) });
	}

	public void closeNAW()
	{
		naw.visible = false;
	}

	public void ShowStore(bool show, EntityStorage storage)
	{
		if (show)
		{
			store.init(storage);
			store.visible = true;
		}
		else
			store.visible = false;
	}

	public void ShowStoreInc(EntityStorage storage)
	{
		storeInc.init(storage);
		storeInc.visible = true;
	}

	public void HideStoreInc()
	{
		storeInc.visible = false;
	}

	public void showRepairWindow(EntityBase entity, string mode)
	{
		repairWindow.init(entity, mode);
		repairWindow.visible = true;
	}

	public void showMobQuest(EntityBase mob)
	{
		// The quest window may be blocked by Training, and the step is reported only after it
		// opens.
		if (!Training.isEnabled(EnableAction.MOB_QUEST_OPEN))
			return;
		questWindow.init(mob);
		questWindow.visible = true;
		Training.changeState(EnableAction.MOB_QUEST_OPEN);
	}

	public void hideMobQuest()
	{
		questWindow.visible = false;
	}

	public void showVillaWindow(EntityVilla villa)
	{
		if (!Training.isEnabled(EnableAction.TOWNSHOP_SHOW))
			return;
		// The second argument is true only outside the tutorial.
		villaWindow.init(villa, !Training.Active);
		villaWindow.visible = true;
	}

	public void callFriends(bool show)
	{
		// Only opening is gated; hiding always goes through.
		if (show && !Training.isEnabled(EnableAction.FRIENDS_OPEN))
			return;
		friendsMenu.visible = show;
	}

	public void showStory(StoryQuest quest)
	{
		storyWind.init(quest);
		storyWind.visible = true;
	}

	public void closeStory()
	{
		storyWind.visible = false;
	}

	public void showTerrainWindow(closedTerrain terrain)
	{
		buyTerrWND.terrain = terrain;
		buyTerrWND.visible = true;
	}

	public void showTerrainWindow(int territoryId)
	{
		// Looks up the plot by id and reuses the overload above.
		showTerrainWindow(Terrains.instance.getTerrain(territoryId));
	}

	// bought opens the window's plot.
	public void hideTerrainWindow(bool bought)
	{
		if (bought)
		{
			// Marks the plot open in enTerrs by its id and refreshes the colliders before the
			// window hides.
			Terrains.instance.enTerrs[buyTerrWND.terrain.id] = true;
			Terrains.instance.disableColliders();
		}
		buyTerrWND.visible = false;
	}

	public void ShowComix(int slide)
	{
		comixSlides.GetComponent<ComixSlides>().show(slide);
	}

	public void showDailyBonusWindow()
	{
		// Because of short-circuit evaluation, TakeBonus runs only outside the tutorial, and it
		// must return true for the window to open.
		if (!Training.Active && bonusWindow.TakeBonus())
			bonusWindow.visible = true;
	}

	public void showLevelUp()
	{
		levelUpWindow.visible = true;
	}

	public void showPresents()
	{
		presents.visible = true;
	}

	public void hidePresents()
	{
		presents.visible = false;
	}

	public void showRateWindow()
	{
		// Shown only while Player.needLike is set.
		if (Player.needLike)
			rateWnd.visible = true;
	}

	public void hideRateWindow()
	{
		rateWnd.visible = false;
	}

	public void ShowSettingsWindow(bool show)
	{
		settingsWindow.visible = show;
	}

	public void ShowCasino()
	{
		casinoWindow.visible = true;
	}
}
