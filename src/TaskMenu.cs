/*
 * Fills the production menu of a building. init stores the entity, sets the unlocked slot count,
 * shows the current job with its timer and drop count, puts a two-line name in the label, and
 * fills each active slot with a queued job icon, an empty marker or a lock. When showTween is true
 * it also prepares the paid extend button and plays the show tween. buySlot logs the purchase,
 * adds a slot and runs init again; Update refreshes the boost price each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskMenu : MonoBehaviour
{
	private const int MAX_NAME_LENGTH = 15;
	
	public Transform Background;
	public Transform Label;
	
	public TaskItemsContainer TaskItems;
	public TaskItem mainItem;
	
	public RubyButton extendButton;
	public UILabel boostPrice;
	public UISprite rubyIcon;
	
	// родительское здание
	private EntityBase myEntity = null;
	
	public static TaskMenu instance;

	public void init(EntityBase es, bool showTween = true)
	{
		instance = this;
	
		// проблема - если я нажал на какое-то здание, инициализировал меню,
		// закрыл меню, открыл меню другого здания, а потом снова первого здания
		// myEntity будет корректным, только если снова -init-ить его
		
		myEntity = es;
		
		// Must run before the slots are filled: the numItems setter decides which slots getItems
		// returns.
		slotCount = es.stackSlotAvail;
		
		Label.gameObject.SetActive(!Training.Active);
		mainItem.timeLabel.gameObject.SetActive(!Training.Active);
		
		if (es.currentState != null)
		{
			mainItem.setSprite(es.currentState.iconName);
			mainItem.time = es.currentTimer - Clocks.time;
			mainItem.ShowButton();
			
			// A job yielding more than one item shows an "x N" count.
			int dropCount = es.currentState.dropCount();
			if (dropCount > 1)
			{
				mainItem.count.gameObject.SetActive(true);
				mainItem.x.gameObject.SetActive(true);
				mainItem.count.text = dropCount.ToString(); 
			}
			else
			{
				mainItem.count.gameObject.SetActive(false);
				mainItem.x.gameObject.SetActive(false);
			}
		}
		else
		{
			mainItem.setSprite(string.Empty);
			mainItem.time = 0;
			mainItem.HideButton();
			mainItem.count.gameObject.SetActive(false);
			mainItem.x.gameObject.SetActive(false);
		}
		
		UILabel nameLabel = Label.gameObject.GetComponentsInChildren<UILabel>(true)[0];
		nameLabel.text = Language.GetValue(es.gameObject.name);
		// Over 15 characters, the first space becomes a line break: "Very Long Name Here" turns
		// into "Very" over "Long Name Here".
		if (nameLabel.text.Length > MAX_NAME_LENGTH)
		{
			int spaceIndex = nameLabel.text.IndexOf(' ');
			if (spaceIndex >= 0)
			{
				nameLabel.text = nameLabel.text.Remove(spaceIndex, 1);
				nameLabel.text = nameLabel.text.Insert(spaceIndex, "\n");
			}
		}

		// загрузка иконок из es.jobStack
		List<TaskItem> itemsSlots = TaskItems.getItems();
		// With four unlocked slots, getItems returns slots 0–3 and 5; list index 4 meets 4 >= 6 -
		// 2 and shows the lock.
		for (int i = 0; i < itemsSlots.Count; ++i)
		{
			if (es.jobStack != null && i < es.jobStack.Count)
			{
				itemsSlots[i].empty.gameObject.SetActive(false);
				itemsSlots[i].setSprite(es.jobStack[i]);
				
				EntityStateType est = es.GetStateByName(es.jobStack[i]);
				if (est.dropCount() > 1)
				{
					itemsSlots[i].count.gameObject.SetActive(true);
					itemsSlots[i].x.gameObject.SetActive(true);
					itemsSlots[i].count.text = est.dropCount().ToString();
				}
				else
				{
					itemsSlots[i].count.gameObject.SetActive(false);
					itemsSlots[i].x.gameObject.SetActive(false);
				}
			}
			else
			{
				if (i >= (TaskItemsContainer.MAX_SLOTS_COUNT - TaskItemsContainer.NonActiveCount))
				{
					itemsSlots[i].setSprite(TaskItem.LOCK_SPRITE_NAME);
					itemsSlots[i].empty.gameObject.SetActive(false);
					itemsSlots[i].count.gameObject.SetActive(false);
					itemsSlots[i].x.gameObject.SetActive(false);
				}
				else
				{
			    	itemsSlots[i].setSprite(string.Empty);
					itemsSlots[i].empty.gameObject.SetActive(true);
					itemsSlots[i].count.gameObject.SetActive(false);
					itemsSlots[i].x.gameObject.SetActive(false);
				}	
			}
		}

		// Passing false skips both the extend button setup and the tween.
		if (showTween)
		{
		 	initSlotUp();	
		 	ShowHideTweener tween = GetComponent<ShowHideTweener>();
			if (tween)
			{
				tween.Show();
			}
		}
	}
	
	private void initSlotUp()
	{
        if (extendButton != null)
        {
            if (Training.Active)
            {
                extendButton.gameObject.SetActive(false);
                return;
            }
            else
            {
                extendButton.gameObject.SetActive(true);
            }
			
			// The button is hidden once slotCount reaches StackSlotMax.
			NGUITools.SetActive(extendButton.gameObject, (slotCount < myEntity.StackSlotMax));
			
		    // Price is 10 times 2 raised to the slots bought beyond stackSlotBase: base 2 and
		    // slotCount 3 give 20, slotCount 4 gives 40.
		    int rubyPrice = (int)Mathf.Pow(2, slotCount - myEntity.stackSlotBase) * 10;
			if (rubyPrice < 0) rubyPrice = 10; 
			extendButton.init("expand", 1, rubyPrice);
            // Removing before adding keeps a single handler however often init runs.
            extendButton.ClickEvent -= buySlot;
		    extendButton.ClickEvent += buySlot;
        }
	}
	
	private int slotCount
	{
		get { return TaskItems.numItems;}
		set { TaskItems.numItems = value;}
	}
	
	private List<TaskItem> getSlots()
	{
		return TaskItems.getItems();
	}
	
	private void buySlot()
	{
		NerdFlurry.log("Monetization - Additional Production Slot Purchase", NerdFlurry.str("Building ID", myEntity.name) + NerdFlurry.num("Slot ID", slotCount) +
				NerdFlurry.num("Rubies", extendButton.price) + NerdFlurry.userLevel() +
				 NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());	
	
			NerdFlurry.log("Monetization - Additional Production Slot Purchase - " + myEntity.name, NerdFlurry.num("Slot ID", slotCount) +
				NerdFlurry.num("Rubies", extendButton.price) + NerdFlurry.userLevel() +
				 NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());	
		
		// init reads stackSlotAvail again and overwrites slotCount, so the entity field is the
		// value that lasts.
		myEntity.stackSlotAvail++;
		slotCount++;
		init(myEntity);
	}
	
	public void doBoost()
	{
		if (myEntity)
		{
			myEntity.boost();
		}
		
		// Interfaces close even when no entity is set.
		Control.instance.closeAllInterfaces();
	}
	
	void Update()
	{	
		boostPrice.text = myEntity.boostPrice().ToString();
		// A zero price shows the localized FREE text and hides the ruby icon.
		if (boostPrice.text == "0")
		{
			boostPrice.text = Language.GetValue("FREE");
			
			if (rubyIcon.gameObject.activeSelf)
			{
				rubyIcon.gameObject.SetActive(false);
			}
			
		}
		else
		{
			if (!rubyIcon.gameObject.activeSelf)
			{
				rubyIcon.gameObject.SetActive(true);
			}			
		}
	}
}
