/*
 * Tests of the hidden-object hunt, the flower bushes and the casino, driven by GameHost commands.
 * HiddenObjectProcessor.timeStatus carries the hunt's state in its sign, as these tests read it. A
 * negative value is minus the end time of a running hunt, a positive value is the end of the pause
 * after every object was found, and 0 means no hunt. A hunt lasts 43200 s, and waits of 43260 s
 * step past an end. Paid decodes the reel icons, so the casino tests can check balances after each
 * spin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HuntTests
{
	static GameObject Find(string name) { return GameHost.Find(name); }
	static int Count(string item) { return PlayerItems.itemCount(item); }
	static string Sprite(string name) { return Find(name).GetComponent<UISprite>().spriteName; }
	// Hours of game time in one-minute frames (the host's wait runs 30 frames a second).
	static List<hiddenGameObject> Bushes() { return Object.FindObjectsOfType<hiddenGameObject>().Where(b => b.name == "flower").ToList(); }
	/// <summary>
	/// Sorted, so the assertions do not depend on creation order.
	/// </summary>
	static string[] BushNames() { return Bushes().Select(b => b.spriteName).OrderBy(n => n).ToArray(); }

	// A player past the flower tutorial (it leaves the flowers active in the save).
	static GameHost Flowers(string items = "coin:500")
	{
		// Play.Restart builds a new session from this one, so the bushes come up as after a
		// reload.
		GameHost h = Play.Start(5, items);
		FlowersProcessor.instance.active = true;
		return Play.Restart(h);
	}

	[Fact]
	public void J82_HuntStartsOnOwnFarmNotInTutorial()
	{
		// A start with 5 gives four hidden objects and the garl_havai recipe. A plain start gives
		// no hunt and no panel.
		Play.Start(5);
		Assert.True(HiddenObjectProcessor.timeStatus < 0);
		Assert.Equal(new[] { "ho_feather", "ho_orchid", "ho_ribbon", "ho_shell" }, HiddenObjectProcessor.HObjects.Select(o => o.spriteName).OrderBy(n => n));
		Assert.Equal("garl_havai", Sprite("HuntPanel/hoButton0/item"));
		Play.Start();
		Assert.Empty(HiddenObjectProcessor.HObjects);
		Assert.Equal(0, HiddenObjectProcessor.timeStatus);
		Assert.Null(Find("HuntPanel"));
	}

	[Fact]
	public void J83_TapFindsHiddenObject()
	{
		GameHost h = Play.Start(5);
		hiddenGameObject shell = HiddenObjectProcessor.HObjects[0];
		h.Do("tapmap hidden");
		// Compared with == so that the engine's Object equality, which treats a destroyed object
		// as null, decides the result.
		Assert.True(shell == null);
		Assert.NotNull(Find("HuntPanel/hoButton1/okIcon"));
		Assert.Contains("\"ho_shell\":1", HiddenObjectProcessor.SerializedData);
	}

	[Fact]
	public void J84_AllFoundGivesRecipeAndPausesHunt()
	{
		GameHost h = Play.Start(5);
		// Finding all four gives the recipe and pauses the hunt for 43200 s. The range allows up
		// to ten seconds between the pause starting and the read.
		for (int i = 0; i < 4; i++)
			h.Do("tapmap hidden");
		Assert.Equal(1, Count("garl_havai"));
		Assert.InRange(HiddenObjectProcessor.timeStatus - Clocks.time, 43190, 43200);
		Assert.Null(Find("HuntPanel"));
	}

	[Fact]
	public void J85_HintCostsCoinsExactPriceIsEnough_ShortOpensBank()
	{
		// The hint costs 10 coins, and exactly 10 is enough: coins go to 0, hintCount to 1, and
		// ho_shell is removed. A second hint with no coins opens the Bank and removes nothing.
		GameHost h = Play.Start(5, "coin:10");
		Assert.Equal("10", Find("HuntPanel/hoButton1/rubyCnt").GetComponent<UILabel>().text);
		h.Do("tap hoButton1");
		Assert.Equal(0, Count("coin"));
		Assert.Equal(1, HiddenObjectProcessor.hintCount);
		Assert.Null(HiddenObjectProcessor.getHidden("ho_shell"));
		Assert.Equal(3, HiddenObjectProcessor.HObjects.Count);
		h.Do("tap hoButton2");
		Assert.NotNull(Find("Bank"));
		Assert.Equal(3, HiddenObjectProcessor.HObjects.Count);
	}

	[Fact]
	public void J86_PanelHidesWithMenuAndShowsAgain()
	{
		GameHost h = Play.Start(5);
		Assert.NotNull(Find("HuntPanel"));
		h.Do("tapmap garden_bed");
		Assert.NotNull(Find("PlantMenu"));
		Assert.Null(Find("HuntPanel"));
		h.Do("tapmap Ground");
		Assert.Null(Find("PlantMenu"));
		Assert.NotNull(Find("HuntPanel"));
	}

	[Fact]
	public void J87_CountdownShowsTimeLeft()
	{
		// Button 0's label counts down the hunt as h:mm:ss, so 11:59:5x turns to 10:59:5x after an
		// hour.
		GameHost h = Play.Start(5);
		h.Do("wait 2");
		Assert.StartsWith("11:59:5", Find("HuntPanel/hoButton0/rubyCnt").GetComponent<UILabel>().text);
		h.Do("wait 3600");
		Assert.StartsWith("10:59:5", Find("HuntPanel/hoButton0/rubyCnt").GetComponent<UILabel>().text);
	}

	[Fact]
	public void J88_ExpiredHuntAndPauseRegenerate()
	{
		GameHost h = Play.Start(5);
		hiddenGameObject old = HiddenObjectProcessor.HObjects[0];
		h.Do("tapmap hidden");
		// The end of the running hunt, since timeStatus holds it negated.
		long end = -HiddenObjectProcessor.timeStatus;
		// An expired hunt starts a new one with a later end and four objects, and the found marks
		// are cleared. A finished hunt pauses, and after the pause a hunt runs again.
		h.Do("wait 43260");
		Assert.True(-HiddenObjectProcessor.timeStatus > end);
		Assert.Equal(4, HiddenObjectProcessor.HObjects.Count);
		Assert.Null(Find("HuntPanel/hoButton1/okIcon"));
		for (int i = 0; i < 4; i++)
			h.Do("tapmap hidden");
		Assert.True(HiddenObjectProcessor.timeStatus > 0);
		h.Do("wait 43260");
		Assert.True(HiddenObjectProcessor.timeStatus < 0);
		Assert.Equal(4, HiddenObjectProcessor.HObjects.Count);
		Assert.NotNull(Find("HuntPanel"));
	}

	[Fact]
	public void J89_HuntSurvivesReload_SaveNeverNull()
	{
		GameHost h = Play.Start(5);
		// A find and a hint remove two objects. The remaining order, the end time and hintCount
		// must come back from the save.
		h.Do("tapmap hidden");
		h.Do("tap hoButton2");
		long time = HiddenObjectProcessor.timeStatus;
		h = Play.Restart(h);
		Assert.Equal(time, HiddenObjectProcessor.timeStatus);
		Assert.Equal(1, HiddenObjectProcessor.hintCount);
		Assert.Equal(new[] { "ho_ribbon", "ho_orchid" }, HiddenObjectProcessor.HObjects.Select(o => o.spriteName));
		Assert.NotNull(Find("HuntPanel/hoButton1/okIcon"));
		Assert.NotNull(Find("HuntPanel/hoButton2/okIcon"));
		// Serializing with no saved data must still produce text.
		HiddenObjectProcessor.SerializedData = null;
		Assert.NotNull(HiddenObjectProcessor.serialize(false));
	}

	[Fact]
	public void J91_BushesByLevel()
	{
		Flowers();
		Assert.Equal(new[] { "bush_camomile", "bush_campanula" }, BushNames());
	}

	[Fact]
	public void J92_PickFlower_FullStorageOpensStoreInc()
	{
		GameHost h = Flowers();
		// Picking the campanula bush gives one flower and starts a 300 s cooldown. The range
		// allows two seconds of drift.
		h.Do("tapmap flower");
		Assert.Equal(1, Count("f_campanula"));
		Assert.Equal(new[] { "bush_camomile" }, BushNames());
		Assert.InRange(FlowersProcessor.instance.flowerSettings[0].lastTime - Clocks.time, 298, 300);
		// With wheat:100 the storage is full: StoreInc opens and the bush stays.
		h = Flowers("coin:500,wheat:100");
		h.Do("tapmap flower");
		Assert.NotNull(Find("StoreInc"));
		Assert.Equal(0, Count("f_campanula"));
		Assert.Equal(2, Bushes().Count);
	}

	[Fact]
	public void J94_RegenerateRemovesAllBushes()
	{
		GameHost h = Flowers();
		List<hiddenGameObject> old = Bushes();
		h.Do("tapmap flower");
		// A new hunt destroys every old bush and grows both kinds again.
		h.Do("wait 43260");
		Assert.All(old, b => Assert.True(b == null));
		Assert.Equal(new[] { "bush_camomile", "bush_campanula" }, BushNames());
	}

	[Fact]
	public void J95_CooldownSurvivesReload()
	{
		GameHost h = Flowers();
		h.Do("tapmap flower");
		h = Play.Restart(h);
		// After a reload the picked bush is still missing and still listed in the save. After 360
		// s, past the 300 s cooldown, serialize(true) drops it.
		Assert.Equal(new[] { "bush_camomile" }, BushNames());
		Assert.Contains("bush_campanula", FlowersProcessor.serialized);
		h.Do("wait 360");
		Assert.DoesNotContain("bush_campanula", FlowersProcessor.serialize(true));
		Assert.Contains("\"active\":true", FlowersProcessor.serialized);
	}

	[Fact]
	public void J96_SpinCostsCoins_ShortOpensBank()
	{
		// A spin costs 200. With 199 coins the Bank opens, no coins are taken and the reels stay
		// blank.
		GameHost h = Play.Start(5, "coin:199");
		h.Do("tap CasinoButton");
		Assert.Equal("200", Find("Casino/priceLabel").GetComponent<UILabel>().text);
		h.Do("tap spinButton");
		Assert.NotNull(Find("Bank"));
		Assert.Equal(199, Count("coin"));
		Assert.Equal("", Sprite("reel1_0/icon"));
		h = Play.Start(5, "coin:200");
		h.Do("tap CasinoButton");
		h.Do("tap spinButton");
		Assert.StartsWith("casino_", Sprite("reel1_0/icon"));
		// Starting from exactly 200 coins, the balance after the spin equals the coin winnings.
		Assert.Equal(Paid()["coin"], Count("coin"));
	}

	// What the three pay lines on the reels give.
	static Dictionary<string, int> Paid()
	{
		// Three equal icons on a line pay. The icon name is read as casino_<kind>_<amount>, with
		// nail counted as metal: "casino_coin_50" adds 50 coins. Any other kind throws
		// KeyNotFoundException.
		Dictionary<string, int> won = new Dictionary<string, int> { { "coin", 0 }, { "ruby", 0 }, { "metal", 0 } };
		for (int line = 0; line < 3; line++)
		{
			string s = Sprite("reel1_" + line + "/icon");
			if (s == Sprite("reel2_" + line + "/icon") && s == Sprite("reel3_" + line + "/icon"))
			{
				string[] p = s.Split('_');
				won[p[1] == "nail" ? "metal" : p[1]] += int.Parse(p[2]);
			}
		}
		return won;
	}

	[Fact]
	public void J97_ThreeEqualPayOut()
	{
		GameHost h = Play.Start(5, "coin:5000,ruby:0");
		h.Do("tap CasinoButton");
		// Spins up to eight times until an item prize comes up. Every spin is checked as costing
		// 200 and paying exactly what its lines show.
		for (int i = 0; i < 8 && CasinoGameLogic.winStuff == CasinoStuff.STUFF_TYPE.NOTHING; i++)
		{
			int coins = Count("coin"), rubies = Count("ruby"), metal = Count("metal");
			h.Do("tap spinButton");
			Dictionary<string, int> won = Paid();
			Assert.Equal(coins - 200 + won["coin"], Count("coin"));
			Assert.Equal(rubies + won["ruby"], Count("ruby"));
			Assert.Equal(metal + won["metal"], Count("metal"));
		}
		Assert.NotEqual(CasinoStuff.STUFF_TYPE.NOTHING, CasinoGameLogic.winStuff);
		Assert.StartsWith("You won", Find("Casino/resultLabel").GetComponent<UILabel>().text);
	}

	// The engine's Random is seeded differently at each start: two sessions spin other reels.
	[Fact]
	public void EachStartSpinsOtherReels()
	{
		string[] reels = { "", "" };
		for (int s = 0; s < 2; s++)
		{
			GameHost h = Play.Start(5, "coin:5000");
			h.Do("tap CasinoButton");
			for (int i = 0; i < 4; i++)
			{
				h.Do("tap spinButton");
				// Collects one cell from each reel over four spins, and the two strings must
				// differ.
				reels[s] += Sprite("reel1_0/icon") + Sprite("reel2_1/icon") + Sprite("reel3_2/icon");
			}
		}
		Assert.NotEqual(reels[0], reels[1]);
	}

	[Fact]
	public void J98_RandomLineWinsAfterLosses_LineWithinThree()
	{
		// From seed 0, draw 5800139 of Random.Range(0f, 3f) is 3.0 (the end is included).
		EngineHost.Seed(0);
		int outside = 0;
		// Six million draws pass the draw that yields 3.0, so a line index of 3 would be counted
		// here.
		for (int i = 0; i < 6000000; i++)
		{
			CasinoGameLogic.UpdateRandomLineIndex();
			if (CasinoGameLogic.GetRandomLineIndex() > 2)
				outside++;
		}
		Assert.Equal(0, outside);
		GameHost h = Play.Start(5, "coin:50000");
		h.Do("tap CasinoButton");
		// Loses up to the maximum loss count. The next spin must then match all three reels on the
		// chosen line and reset the count.
		for (int i = 0; i < 60 && CasinoGameLogic.looseCount < CasinoGameLogic.MAX_LOOSE_COUNT; i++)
			h.Do("tap spinButton");
		h.Do("tap spinButton");
		string line = CasinoGameLogic.GetRandomLineIndex() + "/icon";
		Assert.Equal(Sprite("reel1_" + line), Sprite("reel2_" + line));
		Assert.Equal(Sprite("reel1_" + line), Sprite("reel3_" + line));
		Assert.Equal(0, CasinoGameLogic.looseCount);
	}
}
