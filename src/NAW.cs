using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "Not enough" window: lists the missing items. Closed by NAWClose.
/// </summary>
public class NAW : GUIWindow
{
	public NAItemsContainer items;

	public void init(List<ItemPrice> missing)
	{
		items.numItems = missing.Count;
		List<NAItem> cells = items.getItems();
		for (int i = 0; i < cells.Count; i++)
			cells[i].init(missing[i].typeName, missing[i].count);
	}
}
