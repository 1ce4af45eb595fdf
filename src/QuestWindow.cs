using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mob's order: the good it wants (first required item of its state) and what it pays (its
/// state's drops). The sell button lets the mob execute the order.
/// </summary>
public class QuestWindow : GUIWindow
{
	public static QuestWindow instance;
	public NAItem good;
	public ButtonClick butSell;
	public NAItemsContainer rewards;

	private EntityMOB mob;

	protected override void Awake()
	{
		base.Awake();
		butSell.clickAction = Sell;
	}

	public void init(EntityBase pMob)
	{
		mob = (EntityMOB)pMob;
	}

	protected override void Prepare()
	{
		base.Prepare();
		ItemPrice req = mob.currentState.requiredItems[0];
		good.init(req.typeName, req.count);
		EntityDropItem[] drops = mob.currentState.dropItems ?? new EntityDropItem[0];
		rewards.numItems = drops.Length;
		List<NAItem> cells = rewards.getItems();
		for (int i = 0; i < cells.Count; i++)
			cells[i].init(drops[i].itemType, drops[i].maxCount);
	}

	void Sell()
	{
		visible = false;
		mob.execQuest(true);
		Training.changeState(EnableAction.MOB_SALE);
	}
}
