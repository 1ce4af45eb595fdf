using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmTests
{
	// The default farm's three beds as saved: the middle one ripe with wheat, the others empty.
	const string Beds = "{\"asset\":\"garden_bed\",\"ID\":1001,\"X\":0,\"Z\":-2},{\"asset\":\"garden_bed\",\"ID\":1002,\"X\":-0.4,\"Z\":-3.8,"
		+ "\"state\":\"wheat\",\"timer\":\"-1\"},{\"asset\":\"garden_bed\",\"ID\":1003,\"X\":-0.8,\"Z\":-5.6}";

	static string Q(string s) { return "\"" + s.Replace("\"", "\\\"") + "\""; }

	/// <summary>A level-5 player whose saved farm holds these records; the default farm adds the rest.</summary>
	static GameHost Farm(string entities)
	{
		string prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, "{\"profile\":" + Q("{\"experience\":300,\"level\":5}")
			+ ",\"items\":" + Q("[{\"type\":\"corn\",\"count\":10},{\"type\":\"feed_bee\",\"count\":5}]")
			+ ",\"entities\":" + Q("[" + entities + "]") + "}");
		return Play.Boot(prefs);
	}

	static EntityBase Ent(string name) { return PlayerEntities.getEnteties(name)[0]; }
	static Vector3 At(string name) { return GameHost.ScreenOf(GameHost.Find(name)); }
	static string Show(string name) { return GameHost.Show(GameHost.Find(name)); }
	static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }
	static string[] Icons() { return GameHost.Find("PlantMenu").GetComponentsInChildren<GardenBedItem>().Select(i => i.icon.spriteName + ":" + i.count.text).ToArray(); }

	// Drags the first seed-menu item in a straight line to the entity's screen point.
	static void Sweep(GameHost h, EntityBase to)
	{
		Vector3 d = GameHost.ScreenOf(to.gameObject) - At("SeedItem");
		h.Do("drag SeedItem " + (int)d.x + " " + (int)d.y);
	}

	[Fact]
	public void J1_PanMovesTheMapWithInertia()
	{
		GameHost h = Play.Start(5);
		float x = At("bakery").x;
		h.Do("pan 200 0");
		Assert.InRange(At("bakery").x - x, 150, 250);
		// a second finger cancels the pan
		x = At("bakery").x;
		EngineHost.TouchCount = 2;
		h.Do("pan 200 0");
		Assert.Equal(x, At("bakery").x, 1);
	}

	[Fact]
	public void J2_TapOpensWhatEachObjectOffers()
	{
		GameHost h = Farm("{\"asset\":\"well\",\"ID\":1011,\"X\":2.5,\"Z\":-6,\"state\":\"water_ready\"}");
		h.Do("tapmap garden_bed");
		Assert.Contains("Icon [corn]", Show("PlantMenu"));
		Assert.InRange((At("garden_bed") - new Vector3(512, 384)).magnitude, 0, 1);
		h.Do("tapmap Ground");
		Assert.Null(GameHost.Find("PlantMenu"));
		h.Do("tapmap bakery");
		Assert.Contains("Icon [batton]", Show("PlantMenu"));
		Assert.Equal("Bakery", Text("TaskMenu/Label/name"));
		h.Do("tapmap Ground");
		h.Do("tapmap hive");
		Assert.Contains("Icon [honey]", Show("PlantMenu"));
		h.Do("tapmap Ground");
		h.Do("tapmap Tree");
		Assert.Contains("Icon [icon_saw]", Show("PlantMenu"));
		h.Do("tapmap Ground");
		h.Do("tapmap bush_knapweed");
		Assert.StartsWith("4m", Text("TimerBar/label"));
		h.Do("tapmap Ground");
		// a ready well gives its water at a tap, an empty one offers its job
		h.Do("tapmap well");
		Assert.Equal(1, PlayerItems.itemCount("water"));
		h.Do("tapmap well");
		Assert.Contains("Icon [water]", Show("PlantMenu"));
		h.Do("tapmap Ground");
		h.Do("tapmap storage");
		Assert.NotNull(GameHost.Find("Store"));
		h.Do("tap Store/closeButton");
		// a mine above the player's level, a thing on a closed plot, the closed plot itself
		h.Do("tapmap mine");
		Assert.Equal("Available from level 7.", Text("Message/text"));
		h.Do("tap Message/buttonA");
		h.Do("tapmap fence");
		Assert.NotNull(GameHost.Find("TerrainWindow"));
		h.Do("tap TerrainWindow/closeButton");
		h.Do("tapmap terrain_1");
		Assert.NotNull(GameHost.Find("TerrainWindow"));
	}

	[Fact]
	public void J2_TheLockedPlotIsBoughtForCoins()
	{
		// too few coins: the coin bank opens and the plot stays locked
		GameHost h = Play.Start(5, "coin:50");
		h.Do("tapmap garland_table");
		Assert.Equal("Plot 1 opens for 100 coins.", Text("TerrainWindow/text"));
		h.Do("tap TerrainWindow/buyButton");
		Assert.Equal("Coins", Text("Bank/title"));
		Assert.False(Terrains.instance.enTerrs[1]);
		h = Play.Start(5);
		h.Do("tapmap terrain_1");
		h.Do("tap TerrainWindow/buyButton");
		Assert.Equal(400, PlayerItems.itemCount("coin"));
		Assert.Null(GameHost.Find("TerrainWindow"));
		// still open after a restart: the workshop on it opens its menu
		h = Play.Restart(h);
		h.Do("tapmap garland_table");
		Assert.Equal("Garland table", Text("TaskMenu/Label/name"));
	}

	[Fact]
	public void J4_LongPressMovesAndPlaces()
	{
		GameHost h = Play.Start(5);
		Vector3 p = At("bakery");
		h.Do("hold bakery 0 80");
		Assert.Equal(p.y + 80, At("bakery").y, 1);
		// dropped onto the hive it goes back
		p = At("bakery");
		Vector3 d = At("hive") - p;
		h.Do("hold bakery " + (int)d.x + " " + (int)d.y);
		Assert.Equal(p, At("bakery"));
		// a stone does not move; a fruit moves its bush
		p = At("Stone");
		h.Do("hold Stone 100 0");
		Assert.Equal(p, At("Stone"));
		p = At("bush");
		h.Do("hold bush_knapweed -100 100");
		Assert.Equal(p.y + 100, At("bush").y, 1);
		Assert.Equal(GameHost.Find("bush").transform.position, GameHost.Find("bush_knapweed").transform.position);
	}

	[Fact]
	public void J5_DraggingASeedOverBedsPlantsThemAndTheCropHarvestsThem()
	{
		GameHost h = Farm(Beds);
		EntityBase[] beds = PlayerEntities.getEnteties("garden_bed");
		h.Do("tapmap garden_bed");
		Sweep(h, beds[2]);
		// the ripe wheat bed on the way is skipped
		Assert.Equal(new[] { "corn", "wheat", "corn" }, beds.Select(b => b.currentState.name));
		Assert.Equal(8, PlayerItems.itemCount("corn"));
		h.Do("wait 120");
		h.Do("tapmap garden_bed");
		Assert.Contains("Icon [corn]", Show("PlantMenu/ItemContainer/SeedItem"));
		Sweep(h, beds[2]);
		Assert.Equal(new[] { "idle", "wheat", "idle" }, beds.Select(b => b.currentState.name));
		Assert.Equal(12, PlayerItems.itemCount("corn"));
	}

	[Fact]
	public void J7_AWindowTurnsMapControlOffUntilItCloses()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap storage");
		Assert.False(Control.enableControl);
		float x = At("bakery").x;
		h.Do("pan 200 0");
		Assert.Equal(x, At("bakery").x, 1);
		h.Do("tap Store/closeButton");
		Assert.True(Control.enableControl);
		// while the tutorial forbids control, Enable keeps it off
		h = Play.Start();
		Assert.False(Training.isEnabled(EnableAction.CONTROL));
		Control.Enable();
		Assert.False(Control.enableControl);
	}

	[Fact]
	public void J12_GainsFlyUpAndSpendsFade()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap Stone");
		h.Do("dragto SeedItem Stone");
		// the stone is gone before its drops fly, so only the spent pick shows
		Assert.Equal(new[] { "-1" }, GameHost.Find("DropContainer").GetComponentsInChildren<DropItem>().Select(d => d.Count.text));
		h.Do("tapmap bakery");
		h.Do("drag SeedItem 0 250");
		h.Do("wait 120");
		h.Do("tapmap bakery");
		string drops = Show("DropContainer");
		Assert.Contains("Icon [batton]\n    Count \"+1\"", drops.Replace("\r", ""));
		Assert.Contains("Icon [experience]\n    Count \"+2\"", drops.Replace("\r", ""));
		// the experience reaches the star, which pulses
		h.Do("wait 1.6");
		Assert.NotEqual(Vector3.one, GameHost.Find("MainStar").transform.localScale);
	}

	[Fact]
	public void J13_ALockedSectionOpensAtItsLevel()
	{
		GameHost h = Play.Start(4);
		h.Do("tapmap Hills");
		Assert.Equal("Opens at level 5.", Text("Message/text"));
		h.Do("tap Message/buttonA");
		PlayerItems.AddItem("experience", 120);
		Assert.Equal(5, Player.instance.level);
		h.Do("wait 1");
		Assert.Null(GameHost.Find("Hills").GetComponent<Collider>());
		h.Do("tap LevelUp/takeButton");
		h.Do("tapmap Hills");
		Assert.Null(GameHost.Find("Message"));
	}

	[Fact]
	public void J14_TheSeedMenuListsTheJobsOpenAtTheLevel()
	{
		GameHost h = Play.Start(4);
		h.Do("tapmap garden_bed");
		Assert.Equal(new[] { "corn:10", "wheat:10", "cabbage:0", "beet:0", "garden_stawbery:0" }, Icons());
		Assert.Null(GameHost.Find("PlantMenu/NavBar"));
		// the bees of one hive share a menu: the hungry one's feed, the ready one's honey
		h = Farm("{\"asset\":\"bee\",\"ID\":1018,\"X\":2,\"Z\":3,\"p_id\":1005}");
		h.Do("tapmap hive");
		Assert.Equal(new[] { "feed_bee:5", "honey:0" }, Icons().OrderBy(i => i));
	}

	[Fact]
	public void J15_TheNavBarTurnsThePagesOfTheSeedMenu()
	{
		GameHost h = Play.Start(9);
		h.Do("tapmap garden_bed");
		Assert.Equal(9, Icons().Length);
		Assert.Contains("[page_selected]\n  Indicator(Clone) [page_notselected]", Show("PlantMenu/NavBar").Replace("\r", ""));
		h.Do("tap PlantMenu/NavBar");
		Assert.Equal(new[] { "sunflower:0" }, Icons());
		h.Do("tap PlantMenu/NavBar");
		Assert.Equal(9, Icons().Length);
		// reopened on page 0, the next tap goes to page 1 again
		h.Do("tap PlantMenu/NavBar");
		h.Do("tapmap Ground");
		h.Do("tapmap garden_bed");
		Assert.Equal(9, Icons().Length);
		h.Do("tap PlantMenu/NavBar");
		Assert.Equal(new[] { "sunflower:0" }, Icons());
	}

	// Taps the bakery and drops its first job into it.
	static void Bake(GameHost h)
	{
		h.Do("tapmap bakery");
		h.Do("drag SeedItem 0 250");
		h.Do("tapmap bakery");
	}

	[Fact]
	public void J16_TheTaskMenuShowsTheFactorysQueue()
	{
		GameHost h = Play.Start(5);
		Bake(h);
		h.Do("drag SeedItem 0 250");
		h.Do("tapmap bakery");
		Assert.Contains("Sprite [batton]", Show("TaskMenu/mainItem"));
		Assert.StartsWith("1m 5", Text("TaskMenu/mainItem/timeLabel"));
		Assert.Equal("1", Text("TaskMenu/mainItem/speedUpButton/boostPrice"));
		string slots = Show("TaskMenu/TaskItems");
		Assert.Equal(2, slots.Split("Sprite [batton]").Length);
		Assert.Equal(4, slots.Split("[item_locker]").Length);
		Assert.Equal("10", Text("TaskMenu/TaskItems/extendButton/label"));
		// refreshed for an entity without a state, the main slot is empty
		EntityBase bakery = Ent("bakery");
		bakery.stop();
		Control.instance.updateState(bakery.gameObject);
		h.Do("wait 1");
		Assert.Equal("", Text("TaskMenu/mainItem/timeLabel"));
		Assert.Null(GameHost.Find("TaskMenu/mainItem/speedUpButton"));
	}

	[Fact]
	public void J17_RubiesBuyAnotherProductionSlot()
	{
		GameHost h = Play.Start(5);
		Bake(h);
		h.Do("tap TaskMenu/TaskItems/extendButton");
		Assert.Equal(10, PlayerItems.itemCount("ruby"));
		Assert.Equal(3, Ent("bakery").stackSlotAvail);
		Assert.Equal("20", Text("TaskMenu/TaskItems/extendButton/label"));
		Assert.Equal(3, Show("TaskMenu/TaskItems").Split("[item_locker]").Length);
		// without the rubies the bank opens and nothing is bought
		h.Do("tap TaskMenu/TaskItems/extendButton");
		Assert.NotNull(GameHost.Find("Bank"));
		Assert.Equal(3, Ent("bakery").stackSlotAvail);
		Assert.Equal(10, PlayerItems.itemCount("ruby"));
	}

	[Fact]
	public void J18_RubiesSpeedUpAJob()
	{
		GameHost h = Play.Start(5, "ruby:1,wheat:10");
		Bake(h);
		h.Do("tap TaskMenu/mainItem/speedUpButton");
		Assert.Equal(0, PlayerItems.itemCount("ruby"));
		Assert.Equal(PlaintState.READY, Ent("bakery").ActionState());
		Assert.Null(GameHost.Find("TaskMenu"));
		h.Do("tapmap bakery");
		Assert.Equal(1, PlayerItems.itemCount("batton"));
		// not enough rubies: the job goes on and the bank opens
		Bake(h);
		h.Do("tap TaskMenu/mainItem/speedUpButton");
		Assert.Equal(PlaintState.GROW, Ent("bakery").ActionState());
		Assert.NotNull(GameHost.Find("Bank"));
	}

	[Fact]
	public void J22_BeesWanderBetweenTheCornersOfTheirHive()
	{
		GameHost h = Play.Start(5);
		Transform bee = GameHost.Find("bee").transform;
		Vector3[] seen = new Vector3[4];
		for (int i = 0; i < 4; i++)
		{
			h.Do("wait 3");
			seen[i] = bee.localPosition;
			Assert.InRange(Mathf.Max(Mathf.Abs(seen[i].x), Mathf.Abs(seen[i].z)), 0, 0.61f);
		}
		Assert.True(seen.Distinct().Count() > 1);
	}

	[Fact]
	public void J23_QuestsAndTheTutorialFindEntitiesAndProducts()
	{
		Play.Start(5);
		Assert.Equal(2, PlayerEntities.getEnteties("garden_bed", "wheat").Length);
		Assert.Equal(1013, PlayerEntities.getEnteties("Stone", "", 0, 2f, 0.6f, true).Single().ID);
		Assert.Null(PlayerEntities.getEnteties("bee", "ready"));
		Assert.Equal("v_mexico", Sections.GetEntity<EntityVilla>("v_mexico").name);
		Assert.Null(Entities.GetEntityPrefab("unicorn"));
		Assert.DoesNotContain("carrot", Entities.canMake(4));
		Assert.Contains("carrot", Entities.canMake(5));
		Assert.DoesNotContain("wheat", Entities.getNewProduction(5));
	}

	[Fact]
	public void J24_TheFarmIsSavedAndLoaded()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap garden_bed");
		h.Do("dragto SeedItem garden_bed");
		h.Do("tapmap Stone");
		h.Do("dragto SeedItem Stone");
		h.Do("hold bakery 0 80");
		Vector3 bakery = Ent("bakery").transform.position;
		long timer = Ent("garden_bed").currentTimer;
		h = Play.Restart(h);
		EntityBase bed = PlayerEntities.getEnteties("garden_bed").Single(b => b.ID == 1001);
		Assert.Equal("corn", bed.currentState.name);
		Assert.Equal(timer, bed.currentTimer);
		Assert.Equal(3, PlayerEntities.getEnteties("garden_bed").Length);
		Assert.InRange((bakery - Ent("bakery").transform.position).magnitude, 0, 0.001f);
		Assert.Equal("hive", Ent("bee").transform.parent.name);
		Assert.Equal("bush", Ent("bush_knapweed").transform.parent.name);
		// the cleared stone stays gone
		Assert.Equal(1013, PlayerEntities.getEnteties("Stone").Single().ID);
		// a record of an unknown object is left out
		h = Farm("{\"asset\":\"unicorn\",\"ID\":2000}");
		Assert.Contains("prefab unicorn not found!", h.TakeOutput());
		Assert.Null(GameHost.Find("unicorn"));
	}
}
