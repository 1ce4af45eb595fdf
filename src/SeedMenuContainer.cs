/*
 * Builds a paged menu of plantable states for a tapped entity and handles dragging an entry out of
 * it. init collects menuState entries from the entity, or from every item of the EntityYard its
 * move target holds, merges duplicates in addItems, sorts them, and matches the GardenBedItem
 * children to that list. Reposition then shows one page of up to nine children and lays it out
 * from a SeedItemsPos template. NextPage cycles through the pages. CheckDrag and visibleChilds
 * hide the menu while an entry is dragged, and CheckDrop closes it once the drag goes far enough.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SeedMenuContainer : MonoBehaviour
{
	public int CellWidth = 240;
	public int CellHeight = 260;
	public int MaxColumns = 3;
	public int MaxRows = 2;
	/// <summary>
	/// Page size used by Reposition; MaxColumns and MaxRows play no part in paging.
	/// </summary>
	public const int MAX_ELEMENTS = 9;
	/// <summary>
	/// Drag distance beyond which CheckDrop leaves the menu.
	/// </summary>
	private const float DROP_DISTANCE = 200;

	public GameObject Background;
	public NavBarContainer NavBar;
	public Transform ItemContainer;
	
	public GameObject itemPrefab;
	public GameObject taskMenuLabel;
	
	public static SeedMenuContainer instance;

	public static string harvestState = "harvest";
	
	/// <summary>
	/// Rebuilt from scratch on each successful init.
	/// </summary>
	List<menuState> AvailStates = new List<menuState>();
	static menuStateComparer MSC = new menuStateComparer();
		
	int curPageIndex;
	int numPages;
	
	/// <summary>
	/// Set once dragging hides the menu; from then on any CheckDrop leaves the menu whatever the
	/// distance, until init clears it.
	/// </summary>
	bool wasDrop;
	
	void Awake()
	{
		instance = this;
		SeedItemsPos.arrowController = GetComponentInChildren<ArrowController>();
	}
	
	/// <summary>
	/// Entries match on name and icon; a match keeps its place and only takes the new obj when that
	/// state belongs to baseObject, so the tapped object's own state wins over a yard neighbour's
	/// copy.
	/// </summary>
	void addItems(GameObject baseObject, List<menuState> newStates)
	{
	 	bool alreadyListed;
		foreach (menuState newState in newStates )
		{
			alreadyListed = false;
			foreach (menuState mySt in AvailStates)
			{
				if (mySt.name == newState.name && mySt.icon == newState.icon)
				{
					alreadyListed = true;
					if (baseObject == newState.obj)
					{
						mySt.obj = newState.obj;
					}
					break;
				}
			}
			
			if (!alreadyListed)
			{	
				AvailStates.Add(newState);
			}
		}
	}
	
	public bool init(GameObject target)
	{
		wasDrop = false;
		curPageIndex = 0;
		
		// entity на который нажали
		EntityBase es = target.GetComponent<EntityBase>();
		if (es == null)
		{
			return false;
		}
		
		// Cleared only after the EntityBase check, so a non-entity target leaves the previous list
		// as it was.
		AvailStates.Clear();
		
		// попробуем проверить входит ли этот двор в какой-то планетарий
		EntityYard yard = null;
		if (es.myBuilding != string.Empty)
		{
			GameObject BuildingStore = es.getMoveTarget();
			if (BuildingStore != null)
				yard = BuildingStore.GetComponent<EntityYard>();
		}
		
		// если двор входит в Station
		if (yard != null)
		{
			// Each yard item's states are merged, so a state offered by several items appears
			// once.
			foreach (GameObject lgo in yard.items)
			{
				EntityBase ems = lgo.GetComponent<EntityBase>();
				if (ems != null)
				{	
					List<menuState> internalstates = ems.getAvailStates();
					addItems(target, internalstates);
				}
			} // foreach in yard.Items
			
		}
		else
		{
			List<menuState> internalstates = es.getAvailStates();
			addItems(target, internalstates);
		}
		
		AvailStates.Sort(MSC);
		
		// по аналогии с init-меню
		GardenBedItem gbi;
		int i = 0;
		foreach (menuState st in AvailStates)
		{
			// Existing children are reused by index before any new one is instantiated.
			if (i < ItemContainer.childCount)
			{
				gbi = ItemContainer.GetChild(i).GetComponent<GardenBedItem>();
			}
			else
			{
				GameObject obj = (GameObject)GameObject.Instantiate(itemPrefab.gameObject);
				gbi = (GardenBedItem)obj.GetComponent("GardenBedItem");
				// Drops the suffix Unity adds to instantiated copies.
				gbi.gameObject.name = gbi.gameObject.name.Replace("(Clone)", string.Empty);
				gbi.gameObject.transform.parent = ItemContainer;
				gbi.gameObject.transform.localScale = new Vector3(1, 1, 1);
			}
			gbi.init(st, es.WhoAmI);
			i++;
		}

		// With no states, false is returned before the cleanup below, so the old children stay in
		// place.
		if (i == 0)
		{
			return false;
		}
		
		// DestroyImmediate detaches the child at once, so childCount shrinks and index i reaches
		// the next surplus child; with deferred Destroy this loop would not end.
		while (i < ItemContainer.childCount)
        {
            DestroyImmediate(ItemContainer.GetChild(i).gameObject);
        }		
		
		Reposition();
		
		ShowHideTweener tween = GetComponent<ShowHideTweener>();
		if (tween)
		{
			tween.Show();
		}
		
		return true;
	}
	
	void OnShow()
	{
		// Runs when SeedMenuTween sends OnShow on this GameObject after its show finishes.
		Training.changeState(EnableAction.ENTITY_SEED_SHOW);
	}

	/// <summary>
	/// With dist 250 the menu closes; with dist 150 it closes only if a drag already hid the menu.
	/// </summary>
	public void CheckDrop(float dist)
	{
		if (dist > DROP_DISTANCE || wasDrop)
		{
			wasDrop = true;
			Control.instance.leaveMenu(); 
		}
	}
	
	public void CheckDrag()
	{
		visibleChilds(false);
	}	
	
	/// <summary>
	/// A dragged item stays active and only its count label is toggled; sprites named Icon are
	/// never toggled, so the dragged icon stays visible.
	/// </summary>
	public void visibleChilds(bool visible)
	{
		wasDrop = true;
		
		GardenBedItem[] itemArray = ItemContainer.GetComponentsInChildren<GardenBedItem>(true);
		UISprite[] allSprites = GetComponentsInChildren<UISprite>(true);					
		
		
		foreach( GardenBedItem it in itemArray )
		{
			if (!it.mIsDragging)
			{
				it.gameObject.SetActive(visible);
			}
			else
			{
				it.count.gameObject.SetActive(visible);
			}
		}
			
		foreach ( UISprite sp in allSprites )
		{
			if (sp.name != "Icon")
				sp.gameObject.SetActive(visible);
		}
	}
	
	/// <summary>
	/// Wraps to the first page: with two pages, index 1 goes back to 0.
	/// </summary>
	public void NextPage()
	{
		if (curPageIndex < numPages - 1)
		{
			curPageIndex++;
		}
		else
		{
			curPageIndex = 0;
		}
		
		Reposition(curPageIndex);
	}
	
	/// <summary>
	/// With 11 children, numPages is 2 and page 1 shows children 9 and 10 while hiding the rest.
	/// </summary>
	public void Reposition(int pageIndex = 0)
	{
		int itemsInContainer = ItemContainer.childCount;
		
		int startItemIndex = pageIndex * MAX_ELEMENTS;
		numPages = Mathf.CeilToInt((float)itemsInContainer / MAX_ELEMENTS);
		
		List<Transform> _items = new List<Transform>();	  
		for (int i = 0; i < itemsInContainer; ++i)
		{
			Transform child = ItemContainer.GetChild(i);
			// показываем нужных детей, прочих - прячем
			if (i >= startItemIndex && i < startItemIndex + MAX_ELEMENTS)
			{
				_items.Add(child);
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
		
		int currItemsCount = _items.Count;
		// Counts 1 and 2 keep this direct cast; 3 gives THREE, 4–5 FIVE, 6–8 SEVEN, 9 NINE, and
		// any later page uses NINE even when it holds only two items.
		SeedItemsPos.ITEMS_TEMPLATE initTemplate = (SeedItemsPos.ITEMS_TEMPLATE)currItemsCount;
		if (currItemsCount == MAX_ELEMENTS || pageIndex > 0)
		{
			initTemplate = SeedItemsPos.ITEMS_TEMPLATE.NINE;
		}
		else if (currItemsCount > 5)
		{
			initTemplate = SeedItemsPos.ITEMS_TEMPLATE.SEVEN;
		} 
		else if (currItemsCount > 3)
		{
			initTemplate = SeedItemsPos.ITEMS_TEMPLATE.FIVE;
		} 
		else if (currItemsCount > 2)
		{
			initTemplate = SeedItemsPos.ITEMS_TEMPLATE.THREE;
		}
		
		int X;
		int Y;
		if (currItemsCount < MaxColumns)
		{
			X = currItemsCount;
			Y = 1;
		} 
		else
		{
			X = MaxColumns;
			Y = Mathf.CeilToInt((float)currItemsCount/MaxColumns);
		}
		
		// геометрия
		Background.transform.localScale = SeedItemsPos.GetData(initTemplate).backScale;
		
		//TaskMenuLabel
		taskMenuLabel.transform.localPosition = SeedItemsPos.GetData(initTemplate).taskLabelPosition;
		
		// The nav bar appears only when there are more than nine children.
		if (numPages > 1)
		{
			NavBar.gameObject.SetActive(true);
			NavBar.numPages = numPages;
			NavBar.pageIndex = pageIndex;
			NavBar.transform.localPosition = SeedItemsPos.GetData(initTemplate).navBarPosition;
		}
		else
		{
			NavBar.gameObject.SetActive(false);
		}
		
		var _y = 0;
		for (var _i = 0; _i < currItemsCount; ++_i)
		{
			if (_i >= X * (_y+1))
			{
				_y++;
			}
			
			// Positions come from the template by slot number within the page.
			_items[_i].localPosition = SeedItemsPos.GetData(initTemplate).itemPositions[_i];
		}
	}
}
