using UnityEngine;

/// <summary>
/// Goods a town shop has been given to sell; tapping a slot takes the goods back.
/// </summary>
public class TownShop : GUIWindow
{
	public static TownShop instance;
	public SlotContainer slots;

	private EntityShop shop;

	public void init(EntityShop pShop)
	{
		shop = pShop;
	}

	protected override void Prepare()
	{
		base.Prepare();
		Fill();
	}

	void Fill()
	{
		for (int i = 0; i < slots.SlotItems.Length; i++)
		{
			if (i < shop.lastSet.Count)
				slots.SlotItems[i].init(shop.lastSet[i].typeName, shop.lastSet[i].count);
			else
				slots.SlotItems[i].init(null);
		}
	}

	public void removeFromSell(string item)
	{
		ItemPrice ip = shop.lastSet.Find(p => p.typeName == item);
		if (ip == null)
			return;
		shop.lastSet.Remove(ip);
		PlayerItems.AddItem(ip.typeName, ip.count, null, false, true);
		Sections.changed = true;
		Fill();
	}
}
