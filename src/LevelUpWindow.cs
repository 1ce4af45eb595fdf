using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the new level and its bonus. The take button grants the bonus; closing notifies
/// Player.LevelUpEvent and the tutorial (LEVELUP_HIDE).
/// </summary>
public class LevelUpWindow : GUIWindow
{
	public UILabel levelLabel;
	public NAItemsContainer bonusItems;
	public ButtonClick takeButton;

	private ItemPrice[] bonus;

	protected override void Awake()
	{
		base.Awake();
		takeButton.clickAction = Take;
	}

	protected override void Prepare()
	{
		base.Prepare();
		levelLabel.text = Player.instance.level.ToString();
		bonus = PlayerExperience.getBonus(Player.instance.level) ?? new ItemPrice[0];
		bonusItems.numItems = bonus.Length;
		List<NAItem> cells = bonusItems.getItems();
		for (int i = 0; i < cells.Count; i++)
			cells[i].init(bonus[i].typeName, bonus[i].count);
	}

	void Take()
	{
		foreach (ItemPrice ip in bonus)
			PlayerItems.AddItem(ip.typeName, ip.count, null, false, true);
		bonus = new ItemPrice[0];
		visible = false;
	}

	protected override void OnHide()
	{
		base.OnHide();
		Player.wasLevelUp();
		Training.changeState(EnableAction.LEVELUP_HIDE);
	}
}
