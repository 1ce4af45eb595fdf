using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Friends side panel. The first entry is a fake inhabitant (not a real friend), then the
/// signed-in player's friends. With the villa window open, an entry moves into the villa.
/// </summary>
public class FriendsMenu : GUIWindow
{
	public NAItemsContainer friendsContainer;
	/// <summary>
	/// Rubies asked for a friend who already works in another building.
	/// </summary>
	public int hirePrice = 5;

	protected override void Prepare()
	{
		base.Prepare();
		List<Friend> friends = new List<Friend>(Friends.instance.friends.Values);
		friendsContainer.numItems = friends.Count + 1;
		List<NAItem> cells = friendsContainer.getItems();
		for (int i = 0; i < cells.Count; i++)
		{
			bool real = i > 0;
			Friend friend = real ? friends[i - 1] : new Friend();
			cells[i].name = real ? friend.FBid : "inhabitant";
			cells[i].init(real ? "friend" : "inhabitant", real ? friend.Name : Language.GetValue("INHABITANT"));
			cells[i].button.GetComponent<ButtonClick>().clickAction = delegate { Hire(friend, real); };
		}
		// Filled before it is reported open, so the tutorial can point at the first entry.
		Training.changeState(EnableAction.FRIENDS_INIT);
		Training.changeState(EnableAction.FRIENDS_OPEN);
	}

	void Hire(Friend friend, bool real)
	{
		if (GUID.instance.villaWindow.visible)
			GUID.instance.villaWindow.addWorker(friend, hirePrice, real);
	}
}
