using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Window of an idle town shop: the shop's goods the player holds, the slots of the goods chosen
/// for sale (tapping a slot takes the goods back) and the sell button. Nothing is paid until the
/// sale starts.
/// </summary>
public class TownShop : GUIWindow
{
	public static TownShop instance;
	public SlotContainer slots;
	public NAItemsContainer goods;
	public ButtonClick sellButton;

	private EntityShop shop;

	protected override void Awake()
	{
		base.Awake();
		sellButton.clickAction = Sell;
	}

	/// <summary>
	/// Each opening starts with empty slots.
	/// </summary>
	public void init(EntityShop pShop)
	{
		shop = pShop;
		shop.lastSet.Clear();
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
		List<string> held = new List<string>(shop.myGoods).FindAll(g => PlayerItems.itemCount(g) > 0);
		goods.numItems = held.Count;
		List<NAItem> cells = goods.getItems();
		for (int i = 0; i < cells.Count; i++)
		{
			string item = held[i];
			cells[i].name = item;
			cells[i].init(item, PlayerItems.itemCount(item));
			cells[i].button.GetComponent<ButtonClick>().clickAction = delegate { addToSell(item); };
		}
	}

	/// <summary>
	/// Puts one more of the item on sale, up to what the player holds; an item takes one slot, a
	/// new item a free one.
	/// </summary>
	void addToSell(string item)
	{
		ItemPrice ip = shop.lastSet.Find(p => p.typeName == item);
		if (ip == null && shop.lastSet.Count < slots.SlotItems.Length)
			shop.lastSet.Add(ip = new ItemPrice(item, 0));
		if (ip != null && ip.count < PlayerItems.itemCount(item))
			ip.count++;
		Fill();
	}

	public void removeFromSell(string item)
	{
		ItemPrice ip = shop.lastSet.Find(p => p.typeName == item);
		if (ip == null)
			return;
		shop.lastSet.Remove(ip);
		Fill();
	}

	/// <summary>
	/// Starts the sale of the chosen goods: the takings are their per-unit rewards in the shop's rows
	/// of the order table times the count; the goods are paid and the car drives them to the shop.
	/// Nothing starts with empty slots or while the car is out.
	/// </summary>
	void Sell()
	{
		if (shop.lastSet.Count == 0 || GUID.instance.Car.carState != CarState.WaitCommand)
			return;
		QuestType sale = new QuestType(shop.name, shop.name);
		foreach (ItemPrice ip in shop.lastSet)
		{
			sale.requiredItems.Add(new QuestItem(ip.typeName, ip.count));
			foreach (ItemQuestType row in QuestTable.buildings[shop.name])
				if (row.name == ip.typeName)
					foreach (ItemPrice price in row.reward)
						sale.addReward(price.typeName, price.count * ip.count);
		}
		shop.currentQuest = sale;
		shop.OnSuccess(shop.lastSet.ToArray());
		GUID.instance.Car.setQuest(sale, carDestEnum.SHOP_PRODUCT);
		visible = false;
	}
}
