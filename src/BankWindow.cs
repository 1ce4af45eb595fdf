/*
 * Bank popup that lists one tab page's goods in pooled tiles, logs analytics on each refresh and
 * routes purchases to the platform's store listener. Showing it disables game control, refills the
 * tiles through doInit and plays the tweener. Hiding re-enables control in OnHide, which runs
 * either directly or from a tweener's OnHide message. instance is set in Start, so static access
 * works only after the window has started once.
 */
using System;
using UnityEngine;

public class BankWindow : MonoBehaviour {
	public static string from = string.Empty;
	public string item = "coin";
	public BankItemsContainer Items;
	public static BankWindow instance;
	public StoreButtonTween rubyTab;
	public StoreButtonTween coinTab;
	
	public UILabel title;
	
	public virtualGood buyingItem;
	
	private void Start () {
		instance = this;
	}
	
	public void doInit()
	{
		changeGoods();		
	}
	
	public void changeGoods()
	{
		// Only goods of the current page are placed, in list order, one per tile. Tiles not
		// reached are hidden.
		int ins = 0;
		BankItem[] _items = Items.getItems();
		foreach(virtualGood igood in BankAssets.virtualGoods)
		{
			if(item == igood.page)
			{
				_items[ins++].init(igood);
			}
		}
		while(ins < _items.Length)
			_items[ins++].gameObject.SetActive(false);
		// For item "coin" this reads the key BANK_COIN.
		title.text = Language.GetValue("BANK_" + item.ToUpper(),string.Empty, string.Empty);
		
		NerdFlurry.log(
			"UI - Bank Opened",
			NerdFlurry.str("Reference", from)
			+ NerdFlurry.str("Tab", NerdFlurry.inAppName(item))
			+ NerdFlurry.userLevel()
			+ NerdFlurry.userCoins()
			+ NerdFlurry.userRubies()
			+ NerdFlurry.totalTime()
			+ NerdFlurry.levTime()
		);
		// A second event whose name carries the tab, so each tab can be counted on its own.
		NerdFlurry.log(
			"UI - Bank Opened " +  NerdFlurry.inAppName(item),
			NerdFlurry.str("Reference",from)
			+ NerdFlurry.userLevel()
			+ NerdFlurry.userCoins()
			+ NerdFlurry.userRubies()
			+ NerdFlurry.totalTime()
			+ NerdFlurry.levTime()
		);
	}
	
	public void purchase(string pName)
	{
		// Amazon builds use the Amazon listener; every other platform uses AMListener.
		if(Game.platform == PlatformTypes.AMAZON){
			AmazonIAPEventListener.instance.purchase(pName);
		}else{
			AMListener.instance.purchase(pName);
		}
	}
	
	public bool visible
	{
		set
		{
			ShowHideTweener tweener = GetComponent<ShowHideTweener>();
			if (value)
			{
				Control.Disable();
				gameObject.SetActive(true);
				doInit();
				if (tweener)
				{
					tweener.Show();
				}
			}
			else
			{
				if (tweener)
				{
					tweener.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
		get
		{
			return gameObject.activeSelf;
		}
	}
	
	public void TabChange()
	{
		rubyTab.setStatus(item == "ruby");
		coinTab.setStatus(item == "coin");	
	}
	
	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
