/*
 * Controls the slide-in shop panel singleton. Setting visible to true hides hidden objects,
 * enables dragging, tweens in from x 650, reports SHOP_OPEN to Training when the tween ends, and
 * rebuilds the current page. Setting it to false tweens out to x 300, then deactivates the panel
 * and re-enables Control. While active, ControlAnchor disables the other controls. changePage
 * fills the items panel with one ShopItem per ShopType of the page, reusing existing rows, cloning
 * ItemPrefab for extras and destroying leftovers. Start selects and builds ShopTable.startPage,
 * then deactivates the shop.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop : MonoBehaviour
{
	public static Shop instance;
	public UIDraggablePanel itemsPanel;
	public GameObject ItemPrefab;
	public string currentPage;
	public UILabel label;

	private bool isOpened = false;

	void Awake()
	{
		instance = this;
	}

	public bool visible
	{
		get
		{
			return isOpened;
		}
		set
		{
			if(value) 
			{
				HiddenObjectProcessor.instance.Hide();
				endbleDragging(true);
				label.text = Language.GetValue("SHOP", string.Empty, string.Empty);

				TweenPosition tween = TweenPosition.Begin(gameObject, 0.4f, Vector3.zero);
				tween.from = new Vector3(650, 0, 0);
				tween.method = UITweener.Method.EaseOut;
				tween.onFinished = delegate(UITweener ut)
				{
					Training.changeState(EnableAction.SHOP_OPEN, gameObject);
				};
		
				gameObject.SetActive(true);
				isOpened = true;
				
				if (currentPage != string.Empty)
				{
					changePage(currentPage);
				}
			}
			else
			{
				TweenPosition tween = TweenPosition.Begin(gameObject, 0.2f, new Vector3(300, 0, 0));
				tween.from = new Vector3(0, 0, 0);
				tween.method = UITweener.Method.EaseIn;
				// isOpened drops at once, while deactivation and Control.Enable wait for the 0.2 s
				// tween to finish.
				isOpened = false;
				
				tween.onFinished = delegate(UITweener ut)
				{
					Control.Enable();
					gameObject.SetActive(false);
				};
			}
		}
	}
	
	void OnEnable()
	{
		ControlAnchor.EnableButThis(gameObject, false);
	}

	void OnDisable()
	{
		ControlAnchor.EnableButThis(gameObject, true);
	}

	void Start()
	{
		foreach(UIPanel panel in GetComponentsInChildren<UIPanel>())
		{
			if(panel.name == "ItemsPanel")
			{
				itemsPanel = panel.GetComponent<UIDraggablePanel>();
				break;
			}
		}

		foreach(ShopTab tab in GetComponentsInChildren<ShopTab>())
		{
			if(tab.pageName == ShopTable.startPage)
			{
				ButtonTween buttonTween =  tab.gameObject.GetComponent<ButtonTween>();
				if(buttonTween != null)
				{
					// A press followed by a release selects the tab the same way a tap does: the
					// tab is shifted and any other active tab is restored.
					buttonTween.OnPress(true);
					buttonTween.OnPress(false);
				}
			}
		}

		changePage(ShopTable.startPage);
		gameObject.SetActive(false);
	}

	ShopItem[] getShopItems()
	{
		return itemsPanel.GetComponentsInChildren<ShopItem>(true);
	}

	public void UpdateTabs()
	{
		ShopTab[] tabs = gameObject.GetComponentsInChildren<ShopTab>(true);
		if(tabs != null)
		{
			foreach(ShopTab tab in tabs)
			{
				if(tab.pageName == currentPage)
				{
					ButtonTween buttonTween = tab.GetComponent<ButtonTween>();
					buttonTween.OnPress(true);
					buttonTween.OnPress(false);
					break;
				}
			}
		}
	}

	public static void ShowItem(string name)
	{
		ShopType t = ShopTable.GetType(name);
		if (t != null)
			GUID.instance.OpenShop(t.page, name);
	}

	public void changePage(string pName, bool resetPos = false, string highlight_item = "")
	{
		if(instance == null) { Awake(); }

		// The scroll position resets only when the page changes or resetPos is asked.
		if (currentPage != pName || resetPos)
		{
			if(itemsPanel != null)
			{
				Debug.Log("reset pos on change");
				itemsPanel.ResetPosition();
			}
		}

		if(itemsPanel == null) { return; }  

		int i = 0;
		currentPage = pName;

		ShopItem si;
		ShopItem[] items = getShopItems();
		GameObject inst;
		Dictionary<string, ShopType> sTypes = ShopTable.getTypes(EntityBase.calcStat(), pName);

		// The highlighted type is moved to the front; the others keep dictionary enumeration
		// order.
		List<ShopType> ordered = new List<ShopType>();
		foreach(ShopType t in sTypes.Values)
		{
			if (t.name != highlight_item)
				ordered.Add(t);
			else
				ordered.Insert(0, t);
		}

		foreach(ShopType t in ordered)
		{
			if(i < items.Length)
			{
				si = items[i];
			}
			else
			{
				inst = (GameObject)Instantiate(ItemPrefab.gameObject);
				si = inst.GetComponent<ShopItem>();
				si.gameObject.name = si.gameObject.name.Replace("(Clone)", string.Empty);
				si.gameObject.transform.parent = itemsPanel.gameObject.transform;
				si.gameObject.transform.localScale = new Vector3(1,1,1);
			}

			// Rows are stacked 240 units apart from y 625: the first at 625, the third at 145, the
			// fifth at -335.
			si.gameObject.transform.localPosition = new Vector3(0, 625 - i * 240, 0);
			si.type = t;
			si.gameObject.name = t.name;
			// Only available rows get their background recoloured; unavailable ones keep the
			// half-transparent colour set by ShopItem.avalible.
			if (si.avalible)
				si.bg.color = highlight_item == t.name ? new Color(0.9882353f, 0.8862745f, 0.5254902f) : Color.white;

			i++;
		}

		// Surplus rows left from a longer earlier page are destroyed immediately instead of at
		// frame end.
		while(i < items.Length)
		{
			inst = items[i++].gameObject;
			DestroyImmediate(inst);
		}

		Training.changeState(EnableAction.SHOP_PAGE_SWITCH, gameObject);
	}

	public void endbleDragging(bool pEnable)
	{
		if(itemsPanel)
			itemsPanel.enabled = pEnable;
	}
}
