/*
 * Shows one request of a story quest as a row with progress, a ruby price, a complete button and a
 * find button. init reads the progress and wires the buttons. Find dispatches on the request type
 * to buy something, to locate a producer, a garden bed or a named object, or to use a static table
 * of search rules. Locating hides the story window, disables input and hooks ClickTarget to the
 * camera-arrival event. ClickTarget then selects the target, opens its menu, re-enables input and
 * unhooks itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NAItemQuest : NAItem
{
	public UILabel rubyCount;

	public GameObject checkDone;

	private Action updAction;

	private StoryItem myRequest;

	private StoryItem.REQUEST_TEXT myRequestType;

	public GameObject FindButton;

	/// <summary>
	/// Maps request types that target scenery or MOBs to a search by entity type and object names;
	/// SQ_TRADE has an empty name list.
	/// </summary>
	private static Dictionary<StoryItem.REQUEST_TEXT, SearchItem> goToList;

	static NAItemQuest()
	{
		NAItemQuest.goToList = new Dictionary<StoryItem.REQUEST_TEXT, SearchItem>();
		NAItemQuest.goToList.Add(StoryItem.REQUEST_TEXT.SQ_BUSH, new SearchItem(typeof(EntityGarbage), new string[] { "Bush", "Bush_2", "Bush_3", "Bush_4" }));
		NAItemQuest.goToList.Add(StoryItem.REQUEST_TEXT.SQ_STONE, new SearchItem(typeof(EntityGarbage), new string[] { "Stone" }));
		NAItemQuest.goToList.Add(StoryItem.REQUEST_TEXT.SQ_TREE, new SearchItem(typeof(EntityGarbage), new string[] { "Tree", "Tree_small" }));
		NAItemQuest.goToList.Add(StoryItem.REQUEST_TEXT.SQ_TRADE, new SearchItem(typeof(EntityMOB), new string[0]));
	}

	/// <summary>
	/// Camera-arrival callback added by SelectObject. A fruit under the arrived object is preferred
	/// as the target. The handler removes itself, so it fires once per SelectObject call.
	/// </summary>
	private void ClickTarget(GameObject go, bool needShowMenu, bool pMoving)
	{
		EntityFruit fruit = go.GetComponentInChildren<EntityFruit>();
		if (fruit != null)
		{
			Control.instance.ChangeCurrentTarget(fruit.gameObject);
		}
		else
		{
			Control.instance.ChangeCurrentTarget(go);
		}
		Control.instance.doShowMenu();
		Control.Enable();
		IsoCameraMove.cameraAtPosition -= new CameraAtPos(this.ClickTarget);
	}

	/// <summary>
	/// Candidates are gathered in priority order: idle beds first, then beds ready for a FIELD
	/// drop, then any bed, and FindNearest picks among them. With canGoToShop, if nothing is free
	/// and there are fewer beds than the shop's dynamic maximum, it opens the shop on garden_bed
	/// and returns null. With no beds at all it also returns null.
	/// </summary>
	private MonoBehaviour FindEmptyGardenbed(bool canGoToShop = false)
	{
		MonoBehaviour[] gardenBeds = SearchItem.FindObjects(typeof(EntityGardenBed), new string[0]);
		List<MonoBehaviour> candidates = new List<MonoBehaviour>();
		if (gardenBeds != null && gardenBeds.Length != 0)
		{
			for (int i = 0; i < gardenBeds.Length; i++)
			{
				MonoBehaviour bed = gardenBeds[i];
				if (((EntityGardenBed)bed).currentState.name == "idle")
				{
					candidates.Add(bed);
				}
			}
			if (candidates.Count == 0)
			{
				for (int j = 0; j < gardenBeds.Length; j++)
				{
					MonoBehaviour bed = gardenBeds[j];
					if (((EntityGardenBed)bed).IsReadyForDrop(DropType.FIELD))
					{
						candidates.Add(bed);
					}
				}
			}
			if (canGoToShop && candidates.Count == 0 && gardenBeds.Length < ShopTable.GetType("garden_bed").MaxCountDynamic)
			{
				Shop.ShowItem("garden_bed");
				return null;
			}
			if (candidates.Count == 0)
			{
				candidates.AddRange(gardenBeds);
			}
			return SearchItem.FindNearest(candidates.ToArray());
		}
		return null;
	}

	private void FindRequestItem()
	{
		this.FindRequestItem(StoryItem.REQUEST_TEXT.AUTO);
	}

	/// <summary>
	/// AUTO stands for this row's own request type. SQ_USE recurses with the scenery type that its
	/// tool clears.
	/// </summary>
	private void FindRequestItem(StoryItem.REQUEST_TEXT otherRequest)
	{
		SearchItem searchItem;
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
				StoryItem.REQUEST_TEXT toolTarget = StoryItem.REQUEST_TEXT.AUTO;
				string name = this.myRequest.name;
				if (name != null)
				{
					if (name == "icon_saw")
					{
						toolTarget = StoryItem.REQUEST_TEXT.SQ_TREE;
					}
					else if (name == "icon_shovel")
					{
						toolTarget = StoryItem.REQUEST_TEXT.SQ_BUSH;
					}
					else if (name == "icon_pick")
					{
						toolTarget = StoryItem.REQUEST_TEXT.SQ_STONE;
					}
				}
				// Only the saw, shovel and pick icons map to a target; any other tool leaves AUTO
				// and nothing is found.
				if (toolTarget == StoryItem.REQUEST_TEXT.AUTO)
				{
					break;
				}
				this.FindRequestItem(toolTarget);
				break;
			}
			case StoryItem.REQUEST_TEXT.SQ_SOW:
			{
				MonoBehaviour bed = this.FindEmptyGardenbed(true);
				if (bed)
				{
					this.SelectObject(bed.gameObject);
				}
				break;
			}
			case StoryItem.REQUEST_TEXT.SQ_BUILD:
			case StoryItem.REQUEST_TEXT.SQ_REP:
			case StoryItem.REQUEST_TEXT.UPGRADE:
			{
				// Looks the object up in the scene by the request's target name; if it is absent,
				// nothing is selected.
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
			// Remaining types go through goToList; unknown types only log an error.
			default:
			{
				if (NAItemQuest.goToList.TryGetValue(otherRequest, out searchItem))
				{
					MonoBehaviour found = searchItem.Find();
					if (found != null)
					{
						Debug.Log(string.Concat("Moving camera to ", found.name));
						this.SelectObject(found.gameObject);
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

	/// <summary>
	/// Once the request is flagged done, progress is raised to count, so checkProgress returning 3
	/// of 5 still shows 5/5. isDone is then recomputed from that progress. The short text key must
	/// parse as a REQUEST_TEXT name, or Enum.Parse throws.
	/// </summary>
	public void init(StoryQuest quest, int requestIndex, ButtonClick.ClickMethod onClick, Action updateAction)
	{
		int progress = quest.checkProgress(requestIndex, false);
		this.myRequest = quest.request[requestIndex];
		if (this.myRequest.isDone && progress < this.myRequest.count)
		{
			progress = this.myRequest.count;
		}
		this.myRequest.isDone = progress >= this.myRequest.count;
		this.updAction = updateAction;
		this.label.gameObject.SetActive(true);
		this.altLabel.gameObject.SetActive(true);
		this.sprite.spriteName = quest.getIcon(requestIndex);
		this.sprite.MakePixelPerfect();
		this.label.text = string.Concat(progress.ToString(), "/", this.myRequest.count.ToString());
		this.myRequestType = (StoryItem.REQUEST_TEXT)Enum.Parse(typeof(StoryItem.REQUEST_TEXT), StoryQuest.GetRequestShortTextKey(quest, requestIndex));
		this.altLabel.text = Language.GetValue(this.myRequestType.ToString(), string.Empty, string.Empty);
		// A done row shows only the check mark; no buttons or price are wired.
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
	/// Click action of the complete button. It swaps the buttons for the check mark, calls the
	/// owner's update action and shows full progress.
	/// </summary>
	private void OnDone()
	{
		this.SwitchButton(false);
		this.updAction();
		this.label.text = string.Concat(this.myRequest.count.ToString(), "/", this.myRequest.count.ToString());
	}

	private void SelectObject(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		if (GUID.instance.storyWind.visible)
		{
			GUID.instance.storyWind.visible = false;
		}
		// Subscribed before the camera moves so the arrival reaches ClickTarget; input stays
		// disabled until ClickTarget re-enables it.
		IsoCameraMove.cameraAtPosition += new CameraAtPos(this.ClickTarget);
		IsoCameraMove.SetTarget(obj, false, false);
		Control.instance.closeAllInterfaces();
		Control.Disable();
	}

	/// <summary>
	/// If the item has no producer types, it shows a message. If none are placed, it tries to buy
	/// the first producer type. Among placed producers, those whose current state drops the item
	/// win. Otherwise the nearest producer is chosen, or for garden beds a free bed from
	/// FindEmptyGardenbed.
	/// </summary>
	private void SelectProducer(string _itemName)
	{
		string[] producers = ItemDependencies.FindProducers(_itemName);
		if (producers == null)
		{
			Debug.Log("Producer for item '" + _itemName + "' not found. May be a hidden object.");
			GUID.instance.message(Language.GetValue("SQ_GTHR_TITLE", string.Empty, string.Empty), Language.GetValue("SQ_GTHR_MESSAGE", string.Empty, string.Empty), string.Empty, string.Empty);
			return;
		}
		MonoBehaviour[] producerObjects = SearchItem.FindObjects(typeof(EntityBase), producers);
		if (producerObjects == null || producerObjects.Length == 0)
		{
			this.TryBuy(producers[0]);
			return;
		}
		List<EntityBase> droppingProducers = new List<EntityBase>();
		for (int i = 0; i < producerObjects.Length; i++)
		{
			EntityBase producer = (EntityBase)producerObjects[i];
			// Producers with no state or no drops are skipped, since they cannot be yielding the
			// item.
			if (producer.currentState == null || producer.currentState.dropCount() == 0)
			{
				continue;
			}
			if (producer.currentState.IsDroppingItem(_itemName))
			{
				droppingProducers.Add(producer);
			}
		}
		if (droppingProducers.Count == 0)
		{
			if (producers[0] != "garden_bed")
			{
				MonoBehaviour nearest = SearchItem.FindNearest(producerObjects);
				this.SelectObject(nearest.gameObject);
			}
			else
			{
				MonoBehaviour nearest = this.FindEmptyGardenbed(false);
				this.SelectObject(nearest ? nearest.gameObject : null);
			}
		}
		else
		{
			MonoBehaviour nearest = SearchItem.FindNearest(droppingProducers.ToArray());
			this.SelectObject(nearest.gameObject);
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
	/// When the entity belongs to a building that is not in the scene, the shop opens on that
	/// building instead of the item.
	/// </summary>
	private void TryBuy(string _itemName)
	{
		if (GUID.instance.storyWind.visible)
		{
			GUID.instance.storyWind.visible = false;
		}
		GameObject entityPrefab = Entities.GetEntityPrefab(_itemName);
		EntityBase entity = entityPrefab.GetComponent<EntityBase>();
		if (entity.myBuilding == string.Empty)
		{
			Shop.ShowItem(_itemName);
		}
		else
		{
			GameObject building = GameObject.Find(entity.myBuilding);
			if (building == null)
			{
				Shop.ShowItem(entity.myBuilding);
			}
			else
			{
				Shop.ShowItem(_itemName);
			}
		}
	}
}
