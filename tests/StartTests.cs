/*
 * Checks start-up, experience and levels, item giving and spending, saving across a restart, the
 * rate window and the analytics timers, each on a fresh farm from Play.Start.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoadingScreenHidesAndInputStarts()
	{
		GameHost host = Play.Start(5);
		Assert.True(Profile.loaded);
		Assert.Null(GameHost.Find("Loading"));
		Assert.True(Control.enableControl);
		host.Do("tapmap garden_bed");
		Assert.NotNull(GameHost.Find("PlantMenu"));
	}

	[Fact]
	public void ExperienceLevelsUpAndTheBonusIsTaken()
	{
		GameHost host = Play.Start(2);
		Assert.Equal("0 / 50", GameHost.Find("XpBar/label").GetComponent<UILabel>().text);
		// At level 2, 60 experience passes the 50 needed for level 3 and carries 10 toward the
		// next 90; the level-up bonus then pays 60 coins.
		PlayerItems.AddItem("experience", 60);
		host.Do("wait 1");
		Assert.Equal(3, Player.instance.level);
		Assert.Equal("10 / 90", GameHost.Find("XpBar/label").GetComponent<UILabel>().text);
		int coins = PlayerItems.itemCount("coin");
		host.Do("tap LevelUp/takeButton");
		Assert.Equal(coins + 60, PlayerItems.itemCount("coin"));
		Assert.Null(GameHost.Find("LevelUp"));
		// experience past the last threshold is clipped
		PlayerItems.AddItem("experience", 100000);
		Assert.Equal(6100, Player.instance.experience);
	}

	[Fact]
	public void ItemsAreGivenAndSpentOnlyWhenHeld()
	{
		GameHost host = Play.Start(5, "coin:100,wheat:3");
		PlayerItems.AddItem("corn", 2);
		// An empty item name adds nothing; a removal larger than the balance fails and leaves it
		// unchanged, and Enought is true only when every price is covered.
		PlayerItems.AddItem("", 5);
		Assert.Equal(2, PlayerItems.itemCount("corn"));
		Assert.False(PlayerItems.RemoveItem("coin", 101, null, "test"));
		Assert.Equal(100, PlayerItems.itemCount("coin"));
		Assert.False(PlayerItems.Enought(Prices("wheat:4")));
		Assert.True(PlayerItems.Enought(Prices("wheat:3,corn:2")));
		PlayerItems.pay(Prices("wheat:3,corn:1"), null);
		Assert.Equal(0, PlayerItems.itemCount("wheat"));
		Assert.Equal(1, PlayerItems.itemCount("corn"));
	}

	static ItemPrice[] Prices(string s) { return SceneBuilder.Prices(s); }

	[Fact]
	public void ProfileSurvivesAReload()
	{
		GameHost host = Play.Start(6);
		PlayerItems.AddItem("experience", 30);
		host = Play.Restart(host);
		Assert.Equal(6, Player.instance.level);
		// Level 6 and 480 experience are kept, and needLike and lastScene reload exactly as last
		// set.
		Assert.Equal(480, Player.instance.experience);
		Assert.False(Training.Active);
		// the rate request and the scene are kept as they were, not flipped or lost
		Assert.True(Player.needLike);
		Player.needLike = false;
		Player.instance.lastScene = "town";
		host = Play.Restart(host);
		Assert.False(Player.needLike);
		Assert.Equal("town", Player.instance.lastScene);
	}

	[Fact]
	public void NewFarmGetsTheStarterKitAndKeepsItsInventory()
	{
		GameHost host = Play.Start();
		Assert.Equal(100, PlayerItems.itemCount("coin"));
		Assert.Equal(10, PlayerItems.itemCount("ruby"));
		Assert.Equal(8, PlayerItems.itemCount("wheat"));
		Assert.NotNull(GameHost.Find("garden_bed"));
		PlayerItems.RemoveItem("coin", 40, null, "test");
		host = Play.Restart(host);
		Assert.Equal(60, PlayerItems.itemCount("coin"));
		Assert.Equal(3, PlayerEntities.getEnteties("garden_bed").Length);
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		GameHost host = Play.Start(5);
		GUID.instance.showRateWindow();
		string printed = host.Do("tap RateWindow/rateButton");
		// The rate button opens the store page for CurrentBundle.identifier and clears needLike.
		Assert.Contains("OpenURL: market://details?id=" + CurrentBundle.identifier, printed);
		Assert.False(Player.needLike);
	}

	[Fact]
	public void AnalyticsLevelTimeRestartsOnLevelUpAndTotalTimeIsSaved()
	{
		GameHost host = Play.Start(5);
		NerdFlurry.levelTime = 50;
		NerdFlurry.globalTime = 700;
		PlayerItems.AddItem("experience", 200);
		// Gaining a level resets levelTime to 0; globalTime is saved and reloads no lower than
		// 700.
		Assert.Equal(0, NerdFlurry.levelTime);
		host = Play.Restart(host);
		Assert.True(NerdFlurry.globalTime >= 700);
	}
}
