/*
 * Plays the first tutorial end to end, then checks the branches it does not take, the later
 * lessons and the input gates. At writes a save file with a chosen tutorial step, items and entity
 * records and boots it, so a lesson can start part way through. Go runs commands split on ";" and
 * then asserts the step reached, read from Player.instance.tutstep as a TranStateNums value. Away
 * drags the menu item 1500 pixels down, away from any target, so a lesson fails once.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using S = TranStateNums;

/// <summary>The first tutorial end to end, the branches it does not take (from a saved step), the later tutorials and the gates (J8, J103-J124).</summary>
public class TutorialTests
{
	const string OK = "tap TraningWindow/Button", Item = "PlantMenu/ItemContainer/SeedItem", Away = "drag " + Item + " 0 -1500";
	const string Intro = "wait 5;wait 5;" + OK + ";tap ComixSlides;tap ComixSlides;tap ComixSlides;" + OK + ";" + OK;

	/// <summary>
	/// Wraps s in double quotes and turns each single quote into an escaped double quote, so a
	/// record written with single quotes nests as a string value: {'a':1} becomes "{\"a\":1}".
	/// </summary>
	static string Q(string s) { return "\"" + s.Replace("'", "\\\"") + "\""; }

	/// <summary>A farm saved at a step: items, entity records (after bed 1001; beds 1002-3 and stone 1008 removed), v_mexico's record (default: repaired).</summary>
	static GameHost At(S step, string items, string ents = "", int exp = 0, string villa = "", string bed = "")
	{
		// Builds {'type':name,'count':n} records from "name:count" pairs; Substring(1) drops the
		// leading comma, so items must hold at least one pair.
		string list = "";
		foreach (string i in items.Split(','))
			list += ",{'type':'" + i.Split(':')[0] + "','count':" + i.Split(':')[1] + "}";
		string prefs = Path.GetTempFileName();
		// Profile, items, entities and sections each go in as a Q-quoted string inside the outer
		// object, and the file is then booted as a fresh start.
		File.WriteAllText(prefs, "{\"profile\":" + Q("{'experience':" + exp + ",'tutstep':" + (int)step + "}") + ",\"items\":" + Q("[" + list.Substring(1) + "]")
			+ ",\"entities\":" + Q("[{'asset':'del','ids':'1002,1003,1008,'}" + E("garden_bed", 1001, 0, -2, bed) + ents + "]")
			+ ",\"sections\":" + Q("[{'sectionNumber':0,'entities':[{'asset':'v_mexico'" + (villa == "" ? St("lvl_1") : villa) + "}]}]") + "}");
		return Play.Boot(prefs);
	}

	static string E(string asset, int id, float x, float z, string more = "") { return ",{'asset':'" + asset + "','ID':" + id + ",'X':" + x + ",'Z':" + z + more + "}"; }
	static string St(string state, long inSeconds = 0)
	{
		// A timer is stored as the absolute Unix second when it runs out, now plus inSeconds; 0
		// leaves the timer out.
		return ",'state':'" + state + "'" + (inSeconds == 0 ? "" : ",'timer':'" + (System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + inSeconds) + "'");
	}
	/// <summary>
	/// Hive 1005 and bee 1006 are linked through the bee's p_id.
	/// </summary>
	static string Bee(string state, long t = 0) { return E("hive", 1005, 2, 3) + E("bee", 1006, 2.5f, 2.5f, ",'p_id':1005" + St(state, t)); }

	static S Step { get { return (S)Player.instance.tutstep; } }
	static void Do(GameHost h, string cmds) { foreach (string c in cmds.Split(';')) h.Do(c); }
	static string J(params string[] cmds) { return string.Join(";", cmds); }
	static void Go(GameHost h, string cmds, S step) { Do(h, cmds); Assert.Equal(step, Step); }
	static int N(string item) { return PlayerItems.itemCount(item); }
	/// <summary>
	/// Returns the arrow's sprite name, or "" when no arrow is shown.
	/// </summary>
	static string Arrow() { GameObject a = GameHost.Find("TArrow/ArrowSprite"); return a == null ? "" : a.GetComponent<UISprite>().spriteName; }
	static string State(string name) { return GameObject.Find(name).GetComponent<EntityBase>().currentState.name; }

	/// <summary>Drags a UI item to the screen point of a map object (plus a pixel offset), as the hand shows.</summary>
	static void DragTo(GameHost h, string item, GameObject target, S step, float dx = 0, float dy = 0)
	{
		// drag takes relative pixels, so the length is the screen distance from the item to the
		// target plus the offset.
		Vector3 a = GameHost.ScreenOf(GameHost.Find(item)), b = GameHost.ScreenOf(target) + new Vector3(dx, dy, 0);
		Go(h, "drag " + item + " " + (b.x - a.x) + " " + (b.y - a.y), step);
	}

	[Fact]
	public void J103_NewFarmStartsTheTutorialAndASavedStepResumesItsSection()
	{
		GameHost h = Play.Start();
		Assert.Equal(S.TRAIN_FOLLOW, Step);
		Assert.False(Control.enableControl);
		h.Do("wait 5");
		Play.Restart(h);
		Assert.Equal(S.TRAIN_FOLLOW, Step);
		// a FAIL step resumes its lesson, VILLA_6..9 resume at VILLA_6 (not at the quarry again)
		S[] saved = { S.MAKEFOOD_5, S.MAKEFOOD_1, S.PLANTSEED_FAIL, S.PLANTSEED_1, S.VILLA_8, S.VILLA_6, S.TASKS_1, S.END_FIRST_TRANING_BYE };
		// saved holds pairs: each even entry is a saved step, and the next entry is the step the
		// tutorial resumes at.
		for (int i = 0; i < saved.Length; i += 2)
		{
			At(saved[i], "coin:1");
			Assert.Equal(saved[i + 1], Step);
		}
		Play.Start(5);
		Assert.False(Training.Active);
		Assert.Null(GameHost.Find("ComixSlides"));
	}

	[Fact]
	public void J104_J122_J124_TrainTouristAndComic()
	{
		GameHost h = Play.Start();
		Go(h, "wait 5", S.MOB_FOLLOW);
		Assert.Equal(GameHost.Find("stopPoint").transform.position, GameHost.Find("railway_train").transform.position);
		EntityBase girl = EntityWharf.getTourist("florist");
		Assert.Equal("mc_girl4_a", girl.texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>().symbolName);
		Go(h, "wait 5", S.COMIX_HI);
		Assert.Contains("face [fermer]", h.Do("show TraningWindow"));
		h.Do(OK);
		Assert.Null(GameHost.Find("TraningWindow"));
		Assert.NotNull(GameHost.Find("ComixSlides/slide1"));
		Go(h, "tap ComixSlides;tap ComixSlides;tap ComixSlides", S.COMIX_LEAVE);
		Assert.Null(GameHost.Find("ComixSlides"));
		Go(h, OK + ";" + OK, S.HARVEST_1);
		// No orders exist during this part of the tutorial, and the tourist is hidden once the
		// comic is over.
		Assert.Empty(Quests.quests);
		Assert.False(girl.gameObject.activeSelf);
	}

	[Fact]
	public void J105_HarvestWithOneFailedDrag()
	{
		// The bed is saved in state wheat so the harvest lesson has a crop; after one failed drag
		// the next harvest adds 2 wheat to the 8 held.
		GameHost h = At(S.HARVEST_1, "wheat:8", "", 0, "", St("wheat"));
		Go(h, Intro + ";tapmap garden_bed", S.HARVEST_2);
		Assert.Equal("hand1", Arrow());
		Go(h, Away, S.HARVEST_FAIL);
		Go(h, OK + ";tapmap garden_bed;dragto " + Item + " garden_bed", S.HARVEST_3);
		Assert.Equal(10, N("wheat"));
	}

	[Fact]
	public void J106_PlantWithOneFailedDrag()
	{
		GameHost h = At(S.PLANTSEED_1, "corn:2,wheat:8");
		Go(h, "tapmap garden_bed", S.PLANTSEED_2);
		Go(h, Away, S.PLANTSEED_FAIL);
		Go(h, OK + ";tapmap garden_bed;dragto " + Item + " garden_bed", S.PLANTSEED_3);
	}

	[Fact]
	public void J108_CollectHoneyWithOneFailedDrag()
	{
		GameHost h = At(S.PET_1, "coin:1", Bee("ready"));
		Go(h, "tapmap bee", S.PET_2);
		Go(h, Away, S.PET_FAIL);
		Assert.Equal("hand1", Arrow());
		DragTo(h, Item, Control.currentTarget, S.PET_3);
		Assert.Equal(1, N("honey"));
	}

	[Fact]
	public void J109_OnlyTheAnimalPageLeadsOnToTheBee()
	{
		GameHost h = At(S.PETBUY_1, "coin:300", Bee("idle"));
		// CRAFT only reaches PETBUY_2; the ANIMAL tab leads on to PETBUY_3.
		Go(h, "tap ShopButton;tap CRAFT", S.PETBUY_2);
		Go(h, "tap ANIMAL", S.PETBUY_3);
		// the hand after the one-point tab arrow is drawn unscaled
		Assert.Equal(Vector3.one, GameHost.Find("TArrow").transform.localScale);
	}

	[Fact]
	public void J110_ResumeFeedingWhileTheBeeEats()
	{
		// A bee saved mid-meal, with its timer 9000 seconds ahead, resumes at FEED_1 and writes no
		// error.
		GameHost h = At(S.FEED_2, "coin:1", Bee("eat", 9000));
		Assert.Equal(S.FEED_1, Step);
		Assert.DoesNotContain("ERROR", h.TakeOutput());
	}

	[Fact]
	public void J113_PickFlowersWithOneFailedDrag()
	{
		GameHost h = At(S.MAKEFOOD_1, "coin:1", E("food_processor", 2000, 6, -4, St("idle")), 100);
		Go(h, OK + ";tapmap bush_knapweed;" + Away, S.MAKEFOOD_HARVEST_FAIL);
		Do(h, OK + ";tapmap bush_knapweed;dragto " + Item + " bush_knapweed");
		Assert.Equal(2, N("f_knapweed"));
	}

	[Fact]
	public void J114_ClearTheStoneWithOneFailedDrag()
	{
		GameHost h = At(S.VILLA_1, "icon_pick:2", "", 200);
		Go(h, OK + ";" + OK, S.VILLA_3);
		Assert.Equal("help_arrow_down", Arrow());
		Go(h, "tapmap Stone;" + Away, S.VILLA_4);
		Go(h, "tapmap Stone;dragto " + Item + " Stone", S.VILLA_5);
		Assert.Equal(1, N("icon_pick"));
	}

	[Fact]
	public void NewPlayerPlaysTheFirstTutorialToTheEnd()
	{
		// "tapmap Camera" taps the screen centre (the UI camera's point), where each step brings its target
		const string Tap = "tapmap Camera", Put = "drag " + Item + " 0 250", Boost = "tap TaskMenu/mainItem/speedUpButton", Up = "tap LevelUp/takeButton";
		// A fixed seed makes the run repeatable, so this long command chain lands on the same
		// targets each time.
		EngineHost.Seed(0);
		GameHost h = Play.Start();
		int rubies = N("ruby");
		Go(h, J(Intro, Tap, "dragto " + Item + " garden_bed", OK, Tap, "dragto " + Item + " garden_bed"), S.PLANTSEED_3);
		// All three beds hold corn after the planting lesson.
		Assert.Equal(3, PlayerEntities.getEnteties("garden_bed", "corn").Length);
		Go(h, J(OK, Tap, Boost, Tap, Up, Tap, Put, "tapmap bee"), S.PET_2);
		// the bakery's first speed-up is free
		Assert.Equal(rubies, N("ruby"));
		DragTo(h, Item, Control.currentTarget, S.PET_3);
		Go(h, J(OK, "tap ShopButton", "tap ANIMAL", "dragto Shop/ItemsPanel/bee Player/hive", OK, "tapmap bee"), S.FEED_2);
		DragTo(h, Item, Control.currentTarget, S.FEED_FAIL);
		DragTo(h, Item, PlayerEntities.getEnteties("bee", "idle")[0].gameObject, S.LEVELUP_2);
		Go(h, J(Up, "tap ShopButton", "tap CRAFT"), S.BUILD_3);
		DragTo(h, "Shop/ItemsPanel/food_processor", GameObject.Find("coop"), S.BUILD_4, 450, 50);
		Go(h, J(OK, Tap, "tap TraningWindow/SpeedBut", OK, Tap, "dragto " + Item + " bush_knapweed", "tapmap food_processor"), S.MAKEFOOD_6);
		Go(h, J(Put, Up, OK, OK, Tap, "drag " + Item + " 30 0", OK, Tap, Put, Boost, Tap), S.VILLA_6);
		Assert.Equal("feed_bee", State("food_processor"));
		Go(h, J(Tap, "tap RepairWindow/RubyButton", "tap RepairWindow/buttonOk", Tap, "tap TraningWindow/SpeedBut", "wait 2"), S.HIREJAMES_1);
		Assert.Equal("lvl_1", State("v_mexico"));
		Go(h, J(OK, Tap, "tap SocialItem0", "tap FriendsMenu/friendsContainer/inhabitant/button", OK, Tap, "dragto dropItem0 carIcon"), S.CAR_3);
		Assert.Equal(0, N("honey"));
		// The last part sends honey by car, sells, waits out the trip and ends at NONE with level
		// 4 and one metal.
		Go(h, J(OK, OK, OK, Tap, "tap QuestWindow/butSell", OK, "wait 60", "tapmap car", OK, OK, OK), S.NONE);
		Assert.Equal(4, Player.instance.level);
		Assert.Equal(1, N("metal"));
	}

	[Fact]
	public void RestartOnALessonsLastHintGoesOnWithTheNextLesson()
	{
		GameHost h = Play.Start();
		Go(h, J(Intro, "tapmap Camera", "dragto " + Item + " garden_bed", OK, "tapmap Camera", "dragto " + Item + " garden_bed"), S.PLANTSEED_3);
		h = Play.Restart(h);
		// A restart at PLANTSEED_3 goes on with the bakery lesson.
		Go(h, "tapmap bakery", S.BAKE_1B);
	}

	[Fact]
	public void RestartInTheBakeryLessonGoesOnWithItAndItsLevelUp()
	{
		GameHost h = Play.Start();
		Go(h, J(Intro, "tapmap Camera", "dragto " + Item + " garden_bed", OK, "tapmap Camera", "dragto " + Item + " garden_bed", OK, "tapmap Camera"), S.BAKE_1B);
		h = Play.Restart(h);
		Go(h, "tapmap Camera;tap TaskMenu/mainItem/speedUpButton", S.BAKE_1C);
		h = Play.Restart(h);
		Go(h, "tapmap Camera", S.LEVELUP_1);
		int coins = N("coin"), xp = Player.instance.experience;
		h = Play.Restart(h);
		// the level-up window comes back: its bonus once, the step's experience not again
		Go(h, "tap LevelUp/takeButton", S.BAKE_2);
		// The bonus pays 40 coins once, and the experience stays as it was before the restart.
		Assert.Equal(coins + 40, N("coin"));
		Assert.Equal(xp, Player.instance.experience);
	}

	[Fact]
	public void J117_TheFirstTutorialEnds()
	{
		GameHost h = At(S.END_FIRST_TRANING_BYE, "coin:1", "", 200);
		Do(h, OK + ";" + OK);
		Assert.False(Training.Active);
		Assert.Equal(0, Player.instance.tutstep);
		Assert.Null(GameHost.Find("TraningWindow"));
		Assert.NotNull(GameHost.Find("QuestList"));
		h.Do("tap RateWindow/closeButton");
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void J8_J121_OnlyWhatTheStepAsksIsAllowed()
	{
		GameHost h = At(S.PLANTSEED_1, "wheat:8");
		Vector3 cam = Camera.main.transform.position;
		// During PLANTSEED_1, taps on another building, panning and the shop button are all
		// refused; settings stay allowed until PLANTSEED_2.
		Do(h, "tapmap bakery;pan 200 0;tap ShopButton");
		Assert.Null(GameHost.Find("PlantMenu"));
		Assert.Equal(cam, Camera.main.transform.position);
		Assert.False(Shop.instance.visible);
		Assert.False(Training.isEnabled(EnableAction.ENTITY_BOOST));
		Assert.True(Training.isEnabled(EnableAction.SETTINGS_OPEN));
		Go(h, "tapmap garden_bed", S.PLANTSEED_2);
		Assert.False(Training.isEnabled(EnableAction.SETTINGS_OPEN));
		// Outside the tutorial every action is allowed again.
		Play.Start(5);
		Assert.True(Training.isEnabled(EnableAction.ENTITY_BOOST));
	}

	[Fact]
	public void J119_J124_QuestListLesson()
	{
		GameHost h = At(S.NONE, "ruby:5,honey:2", E("garden_bed", 2001, 0, -4) + E("garden_bed", 2002, 0, -6) + E("bakery", 1004, -2, 2, St("batton", 120)), 300);
		Go(h, "tapmap bakery;tap TaskMenu/mainItem/speedUpButton;tapmap bakery", S.TASKS_INIT);
		// A negative x scale means the arrow is drawn mirrored.
		Assert.True(GameHost.Find("TArrow").transform.localScale.x < 0);
		Go(h, "tap QuestList/items/Quest(Clone)/button", S.TASKS_1);
		Assert.Equal(160, GameHost.Find("TraningWindow/Bubble").transform.localPosition.y);
		Go(h, "tap StoryWindow/closer", S.TASKS_2);
		// The lesson bubble moves from y 160 to 43 between the steps; the last OK ends the lesson
		// and sets questTrainingComplete.
		Assert.Equal(43, GameHost.Find("TraningWindow/Bubble").transform.localPosition.y);
		h.Do(OK);
		Assert.False(Training.Active);
		Assert.True(Quests.questTrainingComplete);
	}

	[Fact]
	public void ClosingTheFriendsPanelAtLevel13StartsNoWharfLesson()
	{
		GameHost h = Play.Start(13);
		h.Do("tap FriendsButton");
		Assert.NotNull(GameHost.Find("FriendsMenu"));
		h.Do("tap FriendsButton");
		Assert.Null(GameHost.Find("FriendsMenu"));
		Assert.False(Training.Active);
	}

	[Fact]
	public void J120_WharfAtLevel13()
	{
		GameHost h = At(S.NONE, "coin:1", "", 3390);
		// 3390 experience plus 20 reaches level 13, and taking its bonus starts the wharf lesson.
		PlayerItems.AddItem("experience", 20);
		Go(h, "tap LevelUp/takeButton", S.WHARF_TRAINING);
		Do(h, "tapmap wharf;" + OK);
		Assert.True(EntityWharf.instance.trainingComplete);
		Assert.False(Training.Active);
	}

	[Fact]
	public void J118_ABoughtFlowerbedGrowsThenTheFlowersLessonThenFlowersByLevel()
	{
		GameHost h = Play.Start(5);
		// the flowers lesson starts without an arrow, then points at the first flower
		Go(h, "tap ShopButton;tap DECOR;dragto Shop/ItemsPanel/flowerbed Ground;wait 60", S.FLOWERS_INIT);
		Assert.Null(GameHost.Find("TArrow"));
		Assert.Contains("Flowerbed: the flowers have grown.", h.Do("show TraningWindow"));
		Do(h, OK + ";" + OK);
		Assert.NotNull(GameHost.Find("TArrow"));
		Do(h, "tapmap flower;tapmap flower;tapmap flower;wait 1800");
		Assert.False(Training.Active);
		Assert.Equal(1, N("f_campanula"));
		h = Play.Restart(h);
		// After three flower taps and 1800 seconds the lesson ends with one campanula; after a
		// restart the flower spots show bush_campanula and bush_camomile.
		Assert.Equal(new[] { "bush_campanula", "bush_camomile" }, Object.FindObjectsOfType<hiddenGameObject>().Where(f => f.name == "flower").Select(f => f.spriteName));
	}
}
