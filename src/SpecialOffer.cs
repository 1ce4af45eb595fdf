using UnityEngine;

/// <summary>
/// Paid special-offer popup: shown once the farm has loaded (outside the tutorial) while the save records no
/// purchase (Profile.addBuy); a purchase closes it. The buy button goes through the bank's store purchase.
/// </summary>
public class SpecialOffer : GUIWindow
{
	public static SpecialOffer instance;
	public string sku;
	public ButtonClick buyButton;

	protected override void Awake()
	{
		base.Awake();
		buyButton.clickAction = Buy;
	}

	void Buy()
	{
		GUID.instance.Bank.purchase(sku);
	}

	public static bool offerVisible()
	{
		return instance != null && instance.visible;
	}

	public static void hideOffer()
	{
		if (offerVisible())
			instance.visible = false;
	}

	public static void stopOffer()
	{
		hideOffer();
	}

	public static void loaded()
	{
		if (instance != null && !Training.Active && PlayerPrefs.GetString("buys", string.Empty) == string.Empty)
			instance.visible = true;
	}
}
