using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One quest request row. It shows progress, a pay-to-finish button with its ruby price, and a find
/// button that moves the camera to where the request can be done.
/// </summary>
public class NAItemQuest : NAItem
{
	public UILabel rubyCount;

	public GameObject checkDone;

	private Action updAction;

	private StoryItem myRequest;

	private StoryItem.REQUEST_TEXT myRequestType;

	public GameObject FindButton;

	private static Dictionary<StoryItem.REQUEST_TEXT, SearchItem> goToList;

	/// <summary>
	/// Request types that reach the default branch of FindRequestItem. SQ_TRADE searches mobs with
	/// no name filter.
	/// </summary>
	static NAItemQuest()
	{
		Dictionary<StoryItem.REQUEST_TEXT, SearchItem> rEQUESTTEXTS = new Dictionary<StoryItem.REQUEST_TEXT, SearchItem>();
		rEQUESTTEXTS.Add(StoryItem.REQUEST_TEXT.SQ_BUSH, new SearchItem(typeof(EntityGarbage), new string[] { "Bush", "Bush_2", "Bush_3", "Bush_4" }));
		rEQUESTTEXTS.Add(StoryItem.REQUEST_TEXT.SQ_STONE, new SearchItem(typeof(EntityGarbage), new string[] { "Stone" }));
		rEQUESTTEXTS.Add(StoryItem.REQUEST_TEXT.SQ_TREE, new SearchItem(typeof(EntityGarbage), new string[] { "Tree", "Tree_small" }));
		rEQUESTTEXTS.Add(StoryItem.REQUEST_TEXT.SQ_TRADE, new SearchItem(typeof(EntityMOB), new string[0]));
		NAItemQuest.goToList = rEQUESTTEXTS;
	}

	public NAItemQuest()
	{
	}

	/// <summary>
	/// Runs when the camera arrives. A fruit inside the target is selected in the target's place.
	/// </summary>
	private void ClickTarget(GameObject go, bool needShowMenu, bool pMoving)
	{
		EntityFruit componentInChildren = go.GetComponentInChildren<EntityFruit>();
		if (componentInChildren != null)
		{
			Control.instance.ChangeCurrentTarget(componentInChildren.gameObject);
		}
		else
		{
			Control.instance.ChangeCurrentTarget(go);
		}
		Control.instance.doShowMenu();
		Control.Enable();
		// Unsubscribes so later camera moves don't select this target again.
		IsoCameraMove.cameraAtPosition -= new CameraAtPos(this.ClickTarget);
	}

	/// <summary>
	/// Prefers idle beds, then beds ready for a field drop. If there are none, it opens the shop
	/// when allowed and under the bed limit, otherwise it takes any bed. Returns the nearest of the
	/// chosen set. Returns null when no beds exist or the shop was opened.
	/// </summary>
	private MonoBehaviour FindEmptyGardenbed(bool canGoToShop = false)
	{
		MonoBehaviour[] monoBehaviourArray = SearchItem.FindObjects(typeof(EntityGardenBed), new string[0]);
		List<MonoBehaviour> monoBehaviours = new List<MonoBehaviour>();
		if (monoBehaviourArray != null && monoBehaviourArray.Length != 0)
		{
			MonoBehaviour[] monoBehaviourArray1 = monoBehaviourArray;
			for (int i = 0; i < monoBehaviourArray1.Length; i++)
			{
				MonoBehaviour monoBehaviour = monoBehaviourArray1[i];
				if (((EntityGardenBed)monoBehaviour).currentState.name == "idle")
				{
					monoBehaviours.Add(monoBehaviour);
				}
			}
			if (monoBehaviours.Count == 0)
			{
				MonoBehaviour[] monoBehaviourArray2 = monoBehaviourArray;
				for (int j = 0; j < monoBehaviourArray2.Length; j++)
				{
					MonoBehaviour monoBehaviour1 = monoBehaviourArray2[j];
					if (((EntityGardenBed)monoBehaviour1).IsReadyForDrop(DropType.FIELD))
					{
						monoBehaviours.Add(monoBehaviour1);
					}
				}
			}
			if (canGoToShop && monoBehaviours.Count == 0 && monoBehaviourArray.Length < ShopTable.GetType("garden_bed").MaxCountDynamic)
			{
				Shop.ShowItem("garden_bed");
				return null;
			}
			if (monoBehaviours.Count == 0)
			{
				// Every bed is busy, so the nearest bed in any state is used.
				monoBehaviours.AddRange(monoBehaviourArray);
			}
			return SearchItem.FindNearest(monoBehaviours.ToArray());
		}
		return null;
	}

	private void FindRequestItem()
	{
		this.FindRequestItem(StoryItem.REQUEST_TEXT.AUTO);
	}

	private void FindRequestItem(StoryItem.REQUEST_TEXT otherRequest)
	{
		SearchItem searchItem;
		// AUTO means use this row's own type, which lets a case redirect by calling itself with
		// another type.
		if (otherRequest == StoryItem.REQUEST_TEXT.AUTO)
		{
			otherRequest = this.myRequestType;
		}
		Debug.Log(string.Concat(new object[] { "Executing request type ", otherRequest, " for item ", this.myRequest.name, " of target ", this.myRequest.target }));
		switch (otherRequest)
		{
			case StoryItem.REQUEST_TEXT.SQ_BUY:
			{
				this.TryBuy(this.myRequest.name);
				break;
			}
			case StoryItem.REQUEST_TEXT.SQ_USE:
			{
				// Tool icons map to the object they clear. Any other name does nothing.
				StoryItem.REQUEST_TEXT rEQUESTTEXTAUTO = StoryItem.REQUEST_TEXT.AUTO;
				string name = this.myRequest.name;
				string str = name;
				if (name != null)
				{
					if (str == "icon_saw")
					{
						rEQUESTTEXTAUTO = StoryItem.REQUEST_TEXT.SQ_TREE;
					}
					else if (str == "icon_shovel")
					{
						rEQUESTTEXTAUTO = StoryItem.REQUEST_TEXT.SQ_BUSH;
					}
					else if (str == "icon_pick")
					{
						rEQUESTTEXTAUTO = StoryItem.REQUEST_TEXT.SQ_STONE;
					}
				}
				if (rEQUESTTEXTAUTO == StoryItem.REQUEST_TEXT.AUTO)
				{
					break;
				}
				this.FindRequestItem(rEQUESTTEXTAUTO);
				break;
			}
			case StoryItem.REQUEST_TEXT.SQ_SOW:
			{
				MonoBehaviour monoBehaviour = this.FindEmptyGardenbed(true);
				if (monoBehaviour)
				{
					this.SelectObject(monoBehaviour.gameObject);
				}
				break;
			}
			case StoryItem.REQUEST_TEXT.SQ_BUILD:
			case StoryItem.REQUEST_TEXT.SQ_REP:
			case StoryItem.REQUEST_TEXT.UPGRADE:
			{
				GameObject targetObject = GameObject.Find(this.myRequest.target);
				if (targetObject != null)
				{
					this.SelectObject(targetObject);
				}
				break;
			}
			case StoryItem.REQUEST_TEXT.SQ_MAKE:
			case StoryItem.REQUEST_TEXT.SQ_GET:
			case StoryItem.REQUEST_TEXT.SQ_GTHR:
			case StoryItem.REQUEST_TEXT.SQ_COOK:
			case StoryItem.REQUEST_TEXT.SPEED_UP:
			{
				this.SelectProducer(this.myRequest.name);
				break;
			}
			default:
			{
				if (NAItemQuest.goToList.TryGetValue(otherRequest, out searchItem))
				{
					MonoBehaviour monoBehaviour1 = searchItem.Find();
					if (monoBehaviour1 != null)
					{
						Debug.Log(string.Concat("Moving camera to ", monoBehaviour1.name));
						this.SelectObject(monoBehaviour1.gameObject);
					}
				}
				else
				{
					Debug.LogError(string.Concat("Request type not found: ", otherRequest));
				}
				break;
			}
		}
	}

	public void init(StoryQuest quest, int requestIndex, ButtonClick.ClickMethod onClick, Action updateAction)
	{
		// Progress can read below count after the request was marked done, so done requests show
		// full. For example, with count 5, progress 3 and isDone set, the row shows 5/5.
		int num = quest.checkProgress(requestIndex, false);
		this.myRequest = quest.request[requestIndex];
		if (this.myRequest.isDone && num < this.myRequest.count)
		{
			num = this.myRequest.count;
		}
		// Written back to the shared StoryItem, so reaching count marks the request done outside
		// this row too.
		this.myRequest.isDone = num >= this.myRequest.count;
		this.updAction = updateAction;
		this.label.gameObject.SetActive(true);
		this.altLabel.gameObject.SetActive(true);
		this.sprite.spriteName = quest.getIcon(requestIndex);
		this.sprite.MakePixelPerfect();
		this.label.text = string.Concat(num.ToString(), "/", this.myRequest.count.ToString());
		// Enum.Parse throws if the short text key is not a REQUEST_TEXT name.
		this.myRequestType = (StoryItem.REQUEST_TEXT)Enum.Parse(typeof(StoryItem.REQUEST_TEXT), StoryQuest.GetRequestShortTextKey(quest, requestIndex));
		this.altLabel.text = Language.GetValue(this.myRequestType.ToString(), string.Empty, string.Empty);
		// Done rows show only the check, so no handlers or price are set.
		if (this.myRequest.isDone)
		{
			this.SwitchButton(false);
			return;
		}
		this.SwitchButton(true);
		this.button.GetComponent<ButtonClick>().clickMethod = onClick;
		this.button.GetComponent<ButtonClick>().clickAction = new Action(this.OnDone);
		this.FindButton.GetComponent<ButtonClick>().clickAction = new Action(this.FindRequestItem);
		int price = this.myRequest.GetPrice;
		this.rubyCount.text = price.ToString();
	}

	/// <summary>
	/// Shows full progress without asking the quest again.
	/// </summary>
	private void OnDone()
	{
		this.SwitchButton(false);
		this.updAction();
		this.label.text = string.Concat(this.myRequest.count.ToString(), "/", this.myRequest.count.ToString());
	}

	private void SelectObject(GameObject obj)
	{
		// FindEmptyGardenbed can return null, and that case moves nothing.
		if (obj == null)
		{
			return;
		}
		if (GUID.instance.storyWind.visible)
		{
			GUID.instance.storyWind.visible = false;
		}
		// Subscribes before moving so ClickTarget fires on arrival. Input stays disabled until
		// ClickTarget enables it.
		IsoCameraMove.cameraAtPosition += new CameraAtPos(this.ClickTarget);
		IsoCameraMove.SetTarget(obj, false, false);
		Control.instance.closeAllInterfaces();
		Control.Disable();
	}

	/// <summary>
	/// With no producer known, a message is shown. With none placed, the first producer is offered
	/// for purchase. Otherwise the nearest producer dropping the item is chosen, falling back to
	/// the nearest producer.
	/// </summary>
	private void SelectProducer(string _itemName)
	{
		string[] strArrays = ItemDependencies.FindProducers(_itemName);
		if (strArrays == null)
		{
			Debug.Log("Producer for item '" + _itemName + "' not found. May be a hidden object.");
			GUID.instance.message(Language.GetValue("SQ_GTHR_TITLE", string.Empty, string.Empty), Language.GetValue("SQ_GTHR_MESSAGE", string.Empty, string.Empty), string.Empty, string.Empty);
			return;
		}
		MonoBehaviour[] monoBehaviourArray = SearchItem.FindObjects(typeof(EntityBase), strArrays);
		if (monoBehaviourArray == null || monoBehaviourArray.Length == 0)
		{
			this.TryBuy(strArrays[0]);
			return;
		}
		List<EntityBase> entityBases = new List<EntityBase>();
		MonoBehaviour[] monoBehaviourArray1 = monoBehaviourArray;
		for (int i = 0; i < monoBehaviourArray1.Length; i++)
		{
			EntityBase entityBase = (EntityBase)monoBehaviourArray1[i];
			// Entities with no state or no drops cannot be producing the item.
			if (entityBase.currentState == null || entityBase.currentState.dropCount() == 0)
			{
				continue;
			}
			if (entityBase.currentState.IsDroppingItem(_itemName))
			{
				entityBases.Add(entityBase);
			}
		}
		if (entityBases.Count == 0)
		{
			if (strArrays[0] != "garden_bed")
			{
				MonoBehaviour monoBehaviour = SearchItem.FindNearest(monoBehaviourArray);
				this.SelectObject(monoBehaviour.gameObject);
			}
			else
			{
				MonoBehaviour monoBehaviour1 = this.FindEmptyGardenbed(false);
				this.SelectObject(monoBehaviour1 ? monoBehaviour1.gameObject : null);
			}
		}
		else
		{
			MonoBehaviour monoBehaviour2 = SearchItem.FindNearest(entityBases.ToArray());
			this.SelectObject(monoBehaviour2.gameObject);
		}
	}

	private void SwitchButton(bool enabled)
	{
		if (enabled)
		{
			this.button.SetActive(true);
			this.FindButton.SetActive(true);
			this.checkDone.SetActive(false);
		}
		else
		{
			this.button.SetActive(false);
			this.FindButton.SetActive(false);
			this.checkDone.SetActive(true);
		}
	}

	/// <summary>
	/// If the item needs a building that is not on the map, the shop shows the building. Otherwise
	/// it shows the item.
	/// </summary>
	private void TryBuy(string _itemName)
	{
		if (GUID.instance.storyWind.visible)
		{
			GUID.instance.storyWind.visible = false;
		}
		GameObject entityPrefab = Entities.GetEntityPrefab(_itemName);
		EntityBase component = entityPrefab.GetComponent<EntityBase>();
		if (component.myBuilding == string.Empty)
		{
			Shop.ShowItem(_itemName);
		}
		else
		{
			GameObject gameObject = GameObject.Find(component.myBuilding);
			if (gameObject == null)
			{
				Shop.ShowItem(component.myBuilding);
			}
			else
			{
				Shop.ShowItem(_itemName);
			}
		}
	}
}
