using System.Collections.Generic;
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
		List<StickerItem> items = stickers.getItems();
		for (int i = 0; i < items.Count; i++)
			items[i].init(Quests.quests[i]);
		if (items.Count > 0)
			stickers.choiceItem(items[0]);
	}
}
