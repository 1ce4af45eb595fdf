/*
 * Checks signing in, from settings or from a friends quest, and what a signed-in farm then gets:
 * chests after a restart, friends hired into villas, and a gift that meets an offline server.
 * SignedIn starts a level-5 farm and taps the settings button and FBButton. Hire opens a villa,
 * taps one of its social slots and picks a friend by ID.
 */
using UnityEngine;
using Xunit;

/// <summary>Signing in (J101, J102) and what a signed-in player gets: chests (J2), friends in villas (J80), gifts (J100).</summary>
public class SocialTests
{
	static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }

	static GameHost SignedIn(string items = "ruby:20")
	{
		GameHost h = Play.Start(5, items);
		h.Do("tap SettingsButton");
		h.Do("tap FBButton");
		return h;
	}

	static void Hire(GameHost h, string villa, string slot, string friend)
	{
		h.Do("tapmap " + villa);
		h.Do("tap " + slot);
		h.Do("tap friendsContainer/" + friend + "/button");
	}

	[Fact]
	public void J101_SignInFromSettingsCompletesTheSignInQuestAlsoAfterARestart()
	{
		GameHost h = SignedIn();
		Assert.Null(GameHost.Find("Settings"));
		h.Do("tap FBQuestButton");
		Assert.Equal("Friends quests", Text("FBQuestWindow/title"));
		// Signing in marks FBQuest1 done and disables its collider, so it cannot be claimed again.
		Assert.NotNull(GameHost.Find("FBQuest1/doneFlag"));
		Assert.False(GameHost.Find("FBQuest1").GetComponent<Collider>().enabled);
		Assert.Equal("Reward", Text("FBQuest2/rewardText"));
		h.Do("tap FBQuestClose");
		Assert.Null(GameHost.Find("FBQuestWindow"));
		Assert.True(Control.enableControl);
		// the kept session signs in again at start: the quest stays done
		h = Play.Restart(h);
		h.Do("tap FBQuestButton");
		Assert.NotNull(GameHost.Find("FBQuest1/doneFlag"));
	}

	[Fact]
	public void J102_QuestTappedSignedOutSignsInFirst()
	{
		GameHost h = Play.Start(5);
		h.Do("tap FBQuestButton");
		// Tapped while signed out, the quest signs in first (three friends load) without
		// completing; a second tap completes it.
		h.Do("tap FBQuest2");
		Assert.Equal("Reward", Text("FBQuest2/rewardText"));
		Assert.Equal(3, Friends.instance.friends.Count);
		h.Do("tap FBQuest2");
		Assert.NotNull(GameHost.Find("FBQuest2/doneFlag"));
	}

	[Fact]
	public void J2_SignedInFarmHasChestsAfterRestart()
	{
		GameHost h = SignedIn();
		// Chests appear only on the first start after signing in, three of them; each tap removes
		// one and opens its window, and together they leave 30 coins.
		Assert.Empty(Object.FindObjectsOfType<chestObject>());
		h = Play.Restart(h);
		Assert.Equal(3, Object.FindObjectsOfType<chestObject>().Length);
		// each chest, wherever it was placed, can be tapped
		for (int left = 2; left >= 0; left--)
		{
			h.Do("tapmap chest");
			Assert.Equal(left, Object.FindObjectsOfType<chestObject>().Length);
			Assert.NotNull(GameHost.Find("ChestWindow"));
			h.Do("tapmap Ground");
			Assert.Null(GameHost.Find("ChestWindow"));
		}
		Assert.Equal(30, PlayerItems.itemCount("coin"));
	}

	[Fact]
	public void J80_FriendsMoveIntoVillasAndOneWorkingElsewhereCostsRubies()
	{
		GameHost h = SignedIn("ruby:7,bricks:2,glass:2");
		h.Do("tapmap v_mexico");
		h.Do("tap SocialItem0");
		Assert.Equal("Boris", Text("friendsContainer/102/altLabel"));
		h.Do("tap friendsContainer/101/button");
		Assert.Equal("101", GameObject.Find("v_mexico").GetComponent<EntityVilla>().workerIDs[0]);
		// The first hire costs nothing. Hiring friend 101 into v_antique while 101 works in
		// v_mexico costs 5 rubies (7 to 2).
		Assert.Equal(7, PlayerItems.itemCount("ruby"));
		h.Do("tap VillaWindow");
		// signing in again keeps where the friends work
		h.Do("tap SettingsButton");
		h.Do("tap FBButton");
		Hire(h, "v_antique", "SocialItem0", "101");
		Assert.Equal(2, PlayerItems.itemCount("ruby"));
		h.Do("tap updateButton");
		h.Do("dragto UpdateItem0 updateWindow/entityClip");
		// The upgrade opens a second slot; hiring 101 there again with only 2 rubies is refused,
		// leaves the slot empty and opens the bank.
		h.Do("tap SocialItem1");
		h.Do("tap friendsContainer/101/button");
		Assert.Equal(2, PlayerItems.itemCount("ruby"));
		Assert.Equal("", GameObject.Find("v_antique").GetComponent<EntityVilla>().workerIDs[1]);
		Assert.True(GUID.instance.Bank.visible);
	}

	[Fact]
	public void J100_GiftToAFriendInTheVillaFindsTheServerOffline()
	{
		GameHost h = SignedIn();
		Hire(h, "v_mexico", "SocialItem0", "103");
		// Tapping the slot of a hired friend offers a gift, which reports no connection.
		h.Do("tap SocialItem0");
		Assert.Equal("Internet", Text("Message/title"));
		Assert.Equal("No connection to the server.", Text("Message/text"));
	}
}
