using System.IO;
using UnityEngine;
using Xunit;

public class WindowTests
{
	static bool Shown(string name) { return GameHost.Find(name) != null; }

	static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }

	// J6 Back key closes windows or asks to quit; the quit button quits.
	[Fact]
	public void BackKeyClosesWindowsOrAsksToQuit()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap garden_bed");
		h.Do("key escape");
		Assert.False(Shown("PlantMenu"));
		Assert.False(Shown("QuitWindow"));
		h.Do("key escape");
		Assert.Equal("Do you want to leave the farm?", Text("QuitWindow/text"));
		h.Do("key escape");
		Assert.False(Shown("QuitWindow"));

		// A held key acts once (it used to toggle the quit window every frame).
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Run(4 * GameHost.Frame, GameHost.Frame);
		EngineHost.SetKey(KeyCode.Escape, false);
		h.Do("wait 1");
		Assert.True(Shown("QuitWindow"));
		h.Do("key escape");

		// The shop and the sticker board count as open windows and are closed (the lists used to differ).
		h.Do("tapmap desk");
		h.Do("tap notebookButton");
		h.Do("key escape");
		Assert.False(Shown("Board"));
		Assert.False(Shown("QuitWindow"));
		h.Do("tap ShopButton");
		h.Do("key escape");
		Assert.False(Shop.instance.visible);
		Assert.False(Shown("QuitWindow"));

		// No build-quest panel in the scene: counting the open windows still works.
		h.Do("key escape");
		buildQuest panel = buildQuest.instance;
		buildQuest.instance = null;
		Control.Enable();
		buildQuest.instance = panel;

		File.Delete(h.PrefsFile);
		h.Do("tap QuitWindow/quitButton");
		Assert.True(EngineHost.QuitRequested);
		Assert.True(File.Exists(h.PrefsFile));

		// During the tutorial the key asks to quit.
		h = Play.Start();
		h.Do("key escape");
		Assert.True(Shown("QuitWindow"));
	}

	// Back closes the level-up, settings, not-enough, last-seeds, town shop and friends' quests windows instead of asking to quit.
	[Fact]
	public void BackKeyClosesTheSmallWindows()
	{
		GameHost h = Play.Start(5, "coin:500,corn:1");
		GUID.instance.showLevelUp();
		h.Do("key escape");
		Assert.False(Shown("LevelUp"));
		h.Do("tap SettingsButton");
		h.Do("key escape");
		Assert.False(Shown("Settings"));
		h.Do("tapmap storage");
		h.Do("tap Store/upgradeButton");
		h.Do("key escape");
		Assert.False(Shown("NAW"));
		h.Do("tapmap garden_bed");
		h.Do("dragto PlantMenu/ItemContainer/SeedItem garden_bed");
		h.Do("key escape");
		Assert.False(Shown("LastSeed"));
		h.Do("tapmap town_shop");
		h.Do("key escape");
		Assert.False(Shown("TownShop"));
		h.Do("tap FBQuestButton");
		h.Do("key escape");
		Assert.False(Shown("FBQuestWindow"));
		Assert.False(Shown("QuitWindow"));
	}

	// J28 Pause saves; resume gives the daily bonus once a day, not during the tutorial.
	[Fact]
	public void PauseSavesAndResumeGivesDailyBonus()
	{
		GameHost h = Play.Start(5);
		File.Delete(h.PrefsFile);
		h.Do("pause");
		Assert.Contains("storage", File.ReadAllText(h.PrefsFile));
		h.Do("resume");
		Assert.Equal("Day 1", Text("DailyBonus/dayLabel"));
		Assert.Equal(550, PlayerItems.itemCount("coin"));
		h.Do("tap DailyBonus/closeButton");
		Assert.False(Shown("DailyBonus"));
		h.Do("resume");
		Assert.False(Shown("DailyBonus"));
		Assert.Equal(550, PlayerItems.itemCount("coin"));

		h = Play.Start();
		h.Do("resume");
		Assert.False(Shown("DailyBonus"));
	}

	// J38 The storage window shows the next capacity; its upgrade pays the materials, or opens the
	// not-enough window when they are short.
	[Fact]
	public void StorageUpgradeIsPaidOrRefused()
	{
		GameHost h = Play.Start(5, "coin:500,glass:2,bricks:2");
		h.Do("tapmap storage");
		Assert.Equal("125", Text("Store/nextCapacityLabel"));
		h.Do("tap Store/upgradeButton");
		Assert.Equal(125, EntityStorage.instance.capacity);
		Assert.Equal(0, PlayerItems.itemCount("glass") + PlayerItems.itemCount("bricks"));
		Assert.Equal("150", Text("Store/nextCapacityLabel"));
		h.Do("tap Store/upgradeButton");
		Assert.Equal(125, EntityStorage.instance.capacity);
		Assert.Contains("glass", GameHost.Show(GameHost.Find("NAW")));
	}

	// J39 A product that does not fit opens the storage-full window, whose button opens the storage.
	[Fact]
	public void FullStorageOpensStoreInc()
	{
		GameHost h = Play.Start(5, "coin:500,wheat:100");
		h.Do("tapmap well");
		h.Do("dragto PlantMenu/ItemContainer/SeedItem well");
		h.Do("wait 31");
		h.Do("tapmap well");
		Assert.Equal("The storage is full", Text("StoreInc/title"));
		Assert.Equal(0, PlayerItems.itemCount("water"));
		h.Do("tap StoreInc/enlargeButton");
		Assert.False(Shown("StoreInc"));
		Assert.Equal("125", Text("Store/nextCapacityLabel"));
	}

	// J40 The storage keeps its level, capacity and next price over a restart.
	[Fact]
	public void StorageSurvivesRestart()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap storage");
		h.Do("tap Store/upgradeButton");
		h = Play.Restart(h);
		Assert.Equal(125, EntityStorage.instance.capacity);
		Assert.Equal(1, EntityStorage.instance.CurrentLevel);
		Assert.Equal(3, EntityStorage.instance.needMaterials[0].count);
	}

	// J63's entity branch: OK on the last seeds plants the bed (the board branch is in DeliveryTests).
	[Fact]
	public void LastSeedOkPlantsTheBed()
	{
		GameHost h = Play.Start(5, "coin:500,corn:1");
		h.Do("tapmap garden_bed");
		h.Do("dragto PlantMenu/ItemContainer/SeedItem garden_bed");
		EntityBase bed = GameHost.Find("garden_bed").GetComponent<EntityBase>();
		Assert.Equal("idle", bed.currentState.name);
		h.Do("tap LastSeedOk");
		Assert.Equal("corn", bed.currentState.name);
		Assert.Equal(0, PlayerItems.itemCount("corn"));
		Assert.False(Shown("LastSeed"));
	}

	// J130 A window spins in over the dim background and out again, then gets OnHide.
	[Fact]
	public void WindowSpinsInAndOut()
	{
		GameHost h = Play.Start(5, "coin:500,corn:1");
		h.Do("tapmap garden_bed");
		h.Do("dragto PlantMenu/ItemContainer/SeedItem garden_bed");
		LastSeed w = GUID.instance.lastSeedWindow;
		Transform spin = w.GetComponent<LUWindowTween>().RotateContainer;
		Assert.Equal(Vector3.one, spin.localScale);
		Assert.Equal(w.gameObject, GUID.currentWindow);
		Assert.True(Shown("BgFill"));

		// Shown again halfway through its hide: the background is whole again.
		w.visible = false;
		EngineHost.Run(0.5f, GameHost.Frame);
		w.visible = true;
		h.Do("wait 1");
		Assert.Equal(1f, GUID.instance.BgFill.color.a);

		h.Do("tap LastSeedCancel");
		Assert.False(Shown("LastSeed"));
		Assert.False(Shown("BgFill"));
		Assert.Null(GUID.currentWindow);
		Assert.True(Control.enableControl);
	}

	// J134 The HUD parts under the dim background hide while it shows.
	[Fact]
	public void DimBackgroundHidesTheHud()
	{
		GameHost h = Play.Start(5);
		h.Do("tap CoinButtonHUD");
		Assert.True(Shown("Bank"));
		Assert.False(Shown("XpBar"));
		bgFill.enableEl();
		Assert.True(Shown("XpBar"));
		h.Do("tap BankClose");
		Assert.True(Shown("XpBar"));
		h.Do("tap CoinButtonHUD");
		Assert.False(Shown("XpBar"));
	}

	// The special offer greets a loaded farm past the tutorial; its purchase goes to the store (unpaid here, the save
	// stays); Back or its close button closes it and the farm answers taps. None in the tutorial or after a purchase.
	[Fact]
	public void SpecialOfferGreetsTheLoadedFarm()
	{
		GameHost h = new GameHost(Play.Start(5).PrefsFile);
		Assert.Equal("120 rubies, 2 saws and a dynamite", Text("SpecialOffer/text"));
		string save = File.ReadAllText(h.PrefsFile);
		Assert.Contains("ruby_120", h.Do("tap SpecialOffer/buyButton"));
		Assert.Equal(save, File.ReadAllText(h.PrefsFile));
		h.Do("key escape");
		Assert.False(Shown("SpecialOffer"));
		h.Do("tapmap garden_bed");
		Assert.True(Shown("PlantMenu"));
		h = new GameHost(h.PrefsFile);
		h.Do("tap SpecialOffer/closeButton");
		Assert.False(Shown("SpecialOffer"));
		Assert.True(Control.enableControl);
		// a farm whose save records a purchase is not greeted again
		h = new GameHost(h.PrefsFile);
		StoreListener.answerPaid = true;
		h.Do("tap SpecialOffer/buyButton");
		new GameHost(h.PrefsFile);
		Assert.False(Shown("SpecialOffer"));
		new GameHost();
		Assert.False(Shown("SpecialOffer"));
	}

	// J126 The settings window opens from the HUD and closes.
	[Fact]
	public void SettingsOpenAndClose()
	{
		GameHost h = Play.Start(5);
		h.Do("tap SettingsButton");
		Assert.Equal("Settings", Text("Settings/title"));
		h.Do("tap SettingsClose");
		Assert.False(Shown("Settings/title"));
	}

	// J127 Settings -> Language -> Russian turns the windows' texts and the scene's captions Russian, and back.
	[Fact]
	public void LanguageListSwitchesTheTexts()
	{
		GameHost h = Play.Start(5);
		h.Do("tap SettingsButton");
		h.Do("tap Language");
		h.Do("tap Russian");
		Assert.Equal("Закрыть", Text("SettingsClose"));
		h.Do("tap SettingsClose");
		h.Do("key escape");
		Assert.Equal("Вы хотите покинуть ферму?", Text("QuitWindow/text"));
		Assert.Equal("Выйти", Text("QuitWindow/quitButton/label"));
		h.Do("key escape");
		h.Do("tap SettingsButton");
		Assert.Equal("Настройки", Text("Settings/title"));
		h.Do("tap Language");
		h.Do("tap English");
		Assert.Equal("Close", Text("SettingsClose"));
		Assert.Equal("Mexican villa", Language.GetValue("v_mexico"));
	}

	// J137 and the messages of other jobs: level too low, locked section, not enough seeds (NAW,
	// closed by NAWClose), not enough coins (the bank).
	[Fact]
	public void MessagesAndNotEnoughWindows()
	{
		GameHost h = Play.Start(4, "coin:1");
		h.Do("tapmap mine");
		Assert.Equal("Available from level 7.", Text("Message/text"));
		h.Do("tap Message/buttonA");
		Assert.False(Shown("Message"));
		h.Do("tapmap Hills");
		Assert.Equal("Opens at level 5.", Text("Message/text"));
		h.Do("tap Message/buttonA");

		h.Do("tapmap garden_bed");
		h.Do("dragto PlantMenu/ItemContainer/SeedItem garden_bed");
		Assert.Contains("corn", GameHost.Show(GameHost.Find("NAW")));
		h.Do("tap NAWClose");
		Assert.False(Shown("NAW"));
		Assert.True(Control.enableControl);

		h.Do("tap ShopButton");
		h.Do("dragto Shop/ItemsPanel/garden_bed Ground");
		Assert.Equal("Coins", Text("Bank/title"));
		Assert.Equal(1, PlayerItems.itemCount("coin"));
	}
}
