/*
 * Pressing the tab switches the shop to pageName when the tutorial allows it, marking the click as
 * GUI input.
 */
using UnityEngine;

public class ShopTab : MonoBehaviour
{
	public string pageName;
	
	void OnPress (bool isPressed)
	{
		if(isPressed && Training.isEnabled(EnableAction.SHOP_PAGE_SWITCH, pageName))
		{
			Control.GUIClick = true;
			Shop.instance.changePage(pageName);
		}
	}
}
