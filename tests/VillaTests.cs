/*
 * Drives the game through a GameHost with text commands such as tapmap, tap, dragto, wait and key,
 * then checks UI labels, villa and shop state, item counts and the car through static lookups.
 * Each test starts a fresh session with Play.Start. Where saving matters, Play.Restart returns a
 * new host that reloads the world, and that host must replace the old one. The helpers find scene
 * objects by name, so they only work after Play.Start has built the scene.
 */
using UnityEngine;
using Xunit;

/// <summary>Villas and their inhabitants (J79-J81); town shops (J19, J25).</summary>
public class VillaTests
{
	/// <summary>
	/// Both lookups call GetComponent on the found object, so a missing object throws instead of
	/// returning null. That is why the tests check for absence with GameHost.Find directly.
	/// </summary>
	static EntityVilla Villa(string name) { return GameObject.Find(name).GetComponent<EntityVilla>(); }
	static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }

	static EntityShop Shop() { return GameObject.Find("town_shop").GetComponent<EntityShop>(); }

	/// <summary>
	/// Writes straight into the Friends.instance.friends map, replacing any entry with the same id,
	/// and returns the Friend for further edits.
	/// </summary>
	static Friend AddFriend(string id, int works)
	{
		Friend f = new Friend { FBid = id, Name = "Ann", works = works };
		Friends.instance.friends[id] = f;
		return f;
	}

	[Fact]
	public void J79_TapOnVillaOpensItsWindowAndTapClosesIt()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap v_mexico");
		Assert.Equal("Mexican villa", Text("villaNameLabel"));
		Assert.Equal("1", Text("entityLevel"));
		Assert.Equal("+10%", Text("entityProfit"));
		Assert.Equal("Hire a worker", Text("SocialItem0/addLabel"));
		Assert.Null(GameHost.Find("SocialItem1/addLabel"));
		Assert.Equal("Upgrade", Text("updateButton/label"));
		Assert.Null(GameHost.Find("ShopButton"));
		// Control.enableControl stays off while the window is open and comes back once the window
		// is tapped closed.
		Assert.False(Control.enableControl);
		h.Do("tap VillaWindow");
		Assert.Null(GameHost.Find("VillaWindow"));
		Assert.NotNull(GameHost.Find("ShopButton"));
		Assert.True(Control.enableControl);
	}

	// A percentage prints with 7 significant digits, as Unity's runtime printed floats (0.3f * 100 is 30.000002).
	[Fact]
	public void ProfitPrintsRoundedPercent()
	{
		GameHost h = Play.Start(5);
		Villa("v_mexico").ChangeState("lvl_3");
		h.Do("wait 181");
		h.Do("tapmap v_mexico");
		Assert.Equal("+30%", Text("entityProfit"));
	}

	[Fact]
	public void J80_StandInInhabitantMovesIntoTheFreeSlot()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap v_mexico");
		h.Do("tap SocialItem0");
		Assert.Equal("Inhabitant", Text("friendsContainer/inhabitant/altLabel"));
		h.Do("tap friendsContainer/inhabitant/button");
		Assert.Null(GameHost.Find("FriendsMenu"));
		Assert.Equal("Rosa", Text("SocialItem0/Name"));
		Assert.Equal("v_mexico_mob_1_small", GameHost.Find("SocialItem0/Face").GetComponent<UISprite>().spriteName);
		Assert.Null(GameHost.Find("SocialItem0/sendBut"));
		// The chosen inhabitant is stored as worker id "0" in the villa's first slot, and its mob
		// object appears on the map.
		Assert.Equal("0", Villa("v_mexico").workerIDs[0]);
		Assert.NotNull(GameHost.Find("v_mexico_mob_1"));
		Assert.Equal(20, PlayerItems.itemCount("ruby"));
		// h.Do returns the command's output, so tapping the filled slot again is checked for
		// exception text and must not reopen the friends menu.
		Assert.DoesNotContain("Exception", h.Do("tap SocialItem0"));
		Assert.Null(GameHost.Find("FriendsMenu"));
	}

	[Fact]
	public void J81_DroppedItemsUpgradeTheVillaOnce()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap v_mexico");
		h.Do("tap updateButton");
		Assert.Equal("5/2", Text("UpdateItem0/countLabel"));
		Assert.Equal("glass", GameHost.Find("UpdateItem1/icon").GetComponent<UISprite>().spriteName);
		Assert.Null(GameHost.Find("UpdateItem2"));
		Assert.Equal("+20%", Text("updateWindow/entityProfit"));
		Assert.Equal("2", Text("inhabitantsCount"));
		Assert.Null(GameHost.Find("SocialItem0"));
		// One drop completes the whole upgrade: bricks fall from the 5 shown in 5/2 to 3, the
		// window closes, and level 2 opens a second inhabitant slot.
		h.Do("dragto UpdateItem0 updateWindow/entityClip");
		Assert.Equal(2, Villa("v_mexico").GetLevel);
		Assert.Equal(3, PlayerItems.itemCount("bricks"));
		Assert.Equal(3, PlayerItems.itemCount("glass"));
		Assert.Null(GameHost.Find("updateWindow"));
		Assert.Equal("2", Text("entityLevel"));
		Assert.NotNull(GameHost.Find("SocialItem1/addButton"));
		h.Do("tap VillaWindow");
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void J81_UpgradeRefusedWhenItemsAreShortAndOpensOnPressOnly()
	{
		GameHost h = Play.Start(5, "bricks:1,glass:5");
		h.Do("tapmap v_mexico");
		// OnPress with false is a release and must not open the window; only the full tap command
		// does.
		GameHost.Find("updateButton").SendMessage("OnPress", false);
		Assert.Null(GameHost.Find("updateWindow"));
		h.Do("tap updateButton");
		Assert.Equal("1/2", Text("UpdateItem0/countLabel"));
		// With 1 brick against 2 needed, the drop is refused: level stays 1, glass keeps its
		// seeded 5, and naw becomes visible.
		h.Do("dragto UpdateItem1 updateWindow/entityClip");
		Assert.Equal(1, Villa("v_mexico").GetLevel);
		Assert.Equal(5, PlayerItems.itemCount("glass"));
		Assert.True(GUID.instance.naw.visible);
	}

	[Fact]
	public void J25_VillaKeepsLevelInhabitantAndBuildingTimeAcrossRestart()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap v_mexico");
		h.Do("tap SocialItem0");
		h.Do("tap friendsContainer/inhabitant/button");
		h.Do("tap updateButton");
		h.Do("dragto UpdateItem0 updateWindow/entityClip");
		h.Do("tap VillaWindow");
		h = Play.Restart(h);
		Assert.Equal(2, Villa("v_mexico").GetLevel);
		Assert.Equal("0", Villa("v_mexico").workerIDs[0]);
		Assert.NotNull(GameHost.Find("v_mexico_mob_1"));
		h.Do("tapmap v_mexico");
		// After the restart the villa is still building, so a tap shows the TimerBar instead of
		// the window until escape and the wait let the build finish.
		Assert.Null(GameHost.Find("VillaWindow"));
		Assert.NotNull(GameHost.Find("TimerBar"));
		h.Do("key escape");
		h.Do("wait 150");
		h.Do("tapmap v_mexico");
		Assert.Equal("2", Text("entityLevel"));
		Assert.Equal("Rosa", Text("SocialItem0/Name"));
	}

	[Fact]
	public void J19_SellingShopShowsItsTimerAndReadyOneWithoutSaleSendsNoCar()
	{
		GameHost h = Play.Start(5);
		Shop().ChangeState("sell");
		h.Do("tapmap town_shop");
		Assert.NotNull(GameHost.Find("TimerBar"));
		h.Do("key escape");
		h.Do("wait 61");
		h.Do("tapmap town_shop");
		// A shop that reaches ready without a sale leaves the car waiting for a command.
		Assert.Equal(CarState.WaitCommand, GUID.instance.Car.carState);
		Assert.Equal("ready", Shop().currentState.name);
	}

	[Fact]
	public void J25_TownShopDropsWorkersWhoAreNoLongerFriends()
	{
		GameHost h = Play.Start(5);
		AddFriend("7", 0);
		Shop().workerIDs[0] = "7";
		h = Play.Restart(h);
		// The slot pointed at the added friend id before the restart and is cleared to an empty
		// string after the reload.
		Assert.Equal("", Shop().workerIDs[0]);
	}

	[Fact]
	public void J25_ShopLoadedFromASaveKeepsItsSale()
	{
		GameHost h = Play.Start(5);
		// activeQuest is a JSON string nested inside the entity JSON, hence the double escaping.
		// The one-unit wait runs before the quest and state are read.
		GameObject go = Entities.LoadEntity(new JSONObject("{\"asset\":\"town_shop\",\"ID\":1201,\"state\":\"ready\",\"activeQuest\":\"{\\\"name\\\":\\\"sale\\\"}\"}"));
		h.Do("wait 1");
		EntityShop shop = go.GetComponent<EntityShop>();
		Assert.Equal("sale", shop.currentQuest.name);
		Assert.Equal("ready", shop.currentState.name);
	}
}
