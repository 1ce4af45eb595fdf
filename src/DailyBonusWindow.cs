using System;
using UnityEngine;

/// <summary>
/// Once a day: consecutive days count up through days[] (then wrap), a missed day starts again at
/// day 1. The bonus is granted when taken by TakeBonus; the window only shows it.
/// </summary>
public class DailyBonusWindow : GUIWindow
{
	public ItemPrice[] days;
	public UILabel dayLabel;
	public NAItem bonusItem;

	static string Day(long shift)
	{
		return new DateTime(1970, 1, 1).AddSeconds(Clocks.time + shift).ToString("yyyyMMdd");
	}

	public bool TakeBonus()
	{
		string today = Day(0);
		if (Player.lastBonusDay == today)
			return false;
		Player.BonusDayNo = Player.lastBonusDay == Day(-86400) ? Player.BonusDayNo % days.Length + 1 : 1;
		Player.lastBonusDay = today;
		ItemPrice bonus = days[Player.BonusDayNo - 1];
		PlayerItems.AddItem(bonus.typeName, bonus.count, null, false, true);
		return true;
	}

	protected override void Prepare()
	{
		base.Prepare();
		ItemPrice bonus = days[Player.BonusDayNo - 1];
		dayLabel.text = Language.GetValue("DAY", Player.BonusDayNo);
		bonusItem.init(bonus.typeName, bonus.count);
	}
}
