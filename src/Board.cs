using UnityEngine;

/// <summary>
/// Sticker notebook of the delivery orders: one sticker per quest, the first one selected.
/// </summary>
public class Board : GUIWindow
{
	public static Board instance;
	public StickerItemsContainer stickers;

	protected override void Prepare()
	{
		base.Prepare();
		Quests.prepareQuests();
		stickers.numItems = Quests.quests.Count;
		// init activates each sticker again (new clones hide themselves while they have no quest).
		for (int i = 0; i < Quests.quests.Count; i++)
			stickers.itemsList[i].init(Quests.quests[i]);
		if (Quests.quests.Count > 0)
			stickers.choiceItem(stickers.getItems()[0]);
	}
}
