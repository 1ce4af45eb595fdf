using UnityEngine;

public class RateWindow : GUIWindow
{
	public ButtonClick rateButton;

	protected override void Awake()
	{
		base.Awake();
		rateButton.clickAction = Rate;
	}

	void Rate()
	{
		// Asked once: a rated game does not ask again.
		Player.needLike = false;
		Player.instance.doRate();
		visible = false;
	}
}
