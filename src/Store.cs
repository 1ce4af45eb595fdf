/*
 * Fills a storage window from the EntityStorage given to init: Prepare shows the item total
 * against capacity, the next capacity, and one cell per required material with owned against
 * needed counts. The upgrade button, wired in Awake, upgrades and redraws on success, or passes
 * the required materials to GUID.instance.notEnought. init must run before Prepare, which reads
 * storage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Storage window: fill level, next capacity and the materials of the next upgrade.
/// </summary>
public class Store : GUIWindow
{
	public static Store instance;
	public UILabel capacityLabel;
	public UILabel nextCapacityLabel;
	public NAItemsContainer materials;
	public ButtonClick upgradeButton;

	private EntityStorage storage;

	protected override void Awake()
	{
		base.Awake();
		upgradeButton.clickAction = Upgrade;
	}

	public void init(EntityStorage pStorage)
	{
		storage = pStorage;
	}

	protected override void Prepare()
	{
		base.Prepare();
		capacityLabel.text = PlayerItems.TotalCount + "/" + storage.capacity;
		nextCapacityLabel.text = storage.nextCapacity.ToString();
		materials.numItems = storage.needMaterials.Length;
		List<NAItem> cells = materials.getItems();
		for (int i = 0; i < cells.Count; i++)
		{
			ItemPrice ip = storage.needMaterials[i];
			cells[i].init(ip.typeName, PlayerItems.itemCount(ip.typeName) + "/" + ip.count);
		}
	}

	void Upgrade()
	{
		if (storage.upGrade())
			Prepare();
		else
			GUID.instance.notEnought(storage.needMaterials);
	}
}
