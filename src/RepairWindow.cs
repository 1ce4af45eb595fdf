using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Repair ("repair", a broken building) or start ("mine") window. The entity goes to its next
/// state, paying that state's required items. The ruby button buys the missing items (price per
/// unit: 5 rubies for CRAFT items, else 1); OK pays and changes the state.
/// </summary>
public class RepairWindow : GUIWindow
{
	public static RepairWindow instance;
	public ButtonClick buttonOk;
	public NAItemsContainer items;

	private RubyButton rubyButton;
	private EntityBase entity;
	private string mode;
	private EntityStateType next;

	protected override void Awake()
	{
		base.Awake();
		buttonOk.clickAction = Repair;
		rubyButton = GetComponentInChildren<RubyButton>();
		rubyButton.ClickEvent += BuyMissing;
	}

	public void init(EntityBase pEntity, string pMode)
	{
		entity = pEntity;
		mode = pMode;
		next = entity.GetStateByName(entity.currentState.nextState);
	}

	protected override void Prepare()
	{
		base.Prepare();
		title.text = Language.GetValue(mode.ToUpper());
		text.text = Language.GetValue(entity.name);
		Fill();
		Training.changeState(EnableAction.TOWNSHOP_REP_SHOW);
	}

	void Fill()
	{
		items.numItems = next.requiredItems.Length;
		List<NAItem> cells = items.getItems();
		int price = 0;
		for (int i = 0; i < cells.Count; i++)
		{
			ItemPrice ip = next.requiredItems[i];
			int have = PlayerItems.itemCount(ip.typeName);
			cells[i].init(ip.typeName, have + "/" + ip.count);
			if (have < ip.count)
				price += (ip.count - have) * (ShopTable.IsShopItemExist(ip.typeName, "CRAFT") ? 5 : 1);
		}
		rubyButton.init(mode, 1, price);
	}

	/// <summary>
	/// Raised by the ruby button after it has charged its price.
	/// </summary>
	void BuyMissing()
	{
		foreach (ItemPrice ip in next.requiredItems)
		{
			int have = PlayerItems.itemCount(ip.typeName);
			if (have < ip.count)
				PlayerItems.AddItem(ip.typeName, ip.count - have, null, false, false);
		}
		Fill();
		if (Training.isEnabled(EnableAction.TOWNSHOP_BUY))
			Training.changeState(EnableAction.TOWNSHOP_BUY);
	}

	void Repair()
	{
		if (!Training.isEnabled(EnableAction.TOWNSHOP_REPAIR))
			return;
		if (!PlayerItems.Enought(next.requiredItems))
		{
			GUID.instance.notEnought(next.requiredItems);
			return;
		}
		PlayerItems.pay(next.requiredItems, entity.gameObject);
		entity.ChangeState(next.name);
		Sections.changed = true;
		visible = false;
		Training.changeState(EnableAction.TOWNSHOP_REPAIR);
	}
}
