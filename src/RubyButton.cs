using UnityEngine;
using System;

/// <summary>
/// A button priced in rubies: a tap pays price and raises ClickEvent; without enough rubies the bank
/// opens instead.
/// </summary>
public class RubyButton : MonoBehaviour
{
	public UILabel label;
	public int price;

	public event Action ClickEvent;

	private string id;

	// id names the purchase (statistics, bank); n is how many it buys.
	public void init(string pId, int n, int pPrice)
	{
		id = pId;
		price = pPrice;
		label.text = pPrice.ToString();
	}

	void OnClick()
	{
		if (price > 0 && !PlayerItems.RemoveItem(PlayerItems.rubyName, price, gameObject, id))
		{
			GUID.instance.ShowBank(PlayerItems.rubyName, true, id);
			return;
		}
		if (ClickEvent != null)
			ClickEvent();
	}
}
