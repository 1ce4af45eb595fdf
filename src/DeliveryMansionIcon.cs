/*
 * Villa icon on the delivery board: init stores a quest and reruns Awake to redraw. The redraw
 * either shows the quest's rewards and done mark or, when there is no quest, switches to a locked
 * look. Pressing the icon, when training allows, makes it the board's selection.
 */
using UnityEngine;

public class DeliveryMansionIcon : MonoBehaviour 
{
	private const string LOCK_SPRITE_NAME = "house_locked_ico";
	public DeliveryReward[] rewards;
	public DeliveryReward specialDropChance;
	public UISprite houseSprite;
	public UISprite doneSprite;
	private string myIconName;
	public UISprite mySprite;
	
	public QuestType myQuest;
	public int time;
	
	public void init(QuestType pItem, int t = -1)
	{
		// The rate at the car's level; 0.05 would read "5%".
		specialDropChance.countLabel.text = string.Format("{0:G7}%", GUID.instance.Car.GetSpecialDropChance(GUID.instance.Car.carLevel) * 100);
		myQuest = pItem;
		time = t;
		Awake();
	}
	
	void Awake()
	{
		// The prefab's own sprite name is cached once, so it can be restored after the lock sprite
		// has replaced it.
		if(string.IsNullOrEmpty(myIconName))
		{
			myIconName = mySprite.spriteName;
		}
		if(myQuest == null)
		{
			Activate(false);
			return;
		}
		Activate(true);
		// Reward slots past the quest's reward count are hidden by a Set call without arguments.
		for(int i = 0; i < rewards.Length; ++i)
		{
			if(i < myQuest.rewardItems.Count)
			{
				rewards[i].Set(myQuest.rewardItems[i].itemName, myQuest.rewardItems[i].count.ToString());		
			}else{
				rewards[i].Set();
				continue;
			}
		}
	}
	
	public void OnPress(bool isPressed)
	{
		if(isPressed && Training.isEnabled(EnableAction.CAR_DESK_SWITCH, string.Empty))
		{
			BoardDelivery.instance.ChoiceItem(this);
		}
	}
	
	private void Activate(bool b)
	{
		// With the collider off, an empty villa gets no presses.
		collider.enabled = b;
		if(b)
		{
			GetComponent<UIPanel>().alpha = 1f;
			specialDropChance.gameObject.SetActive(true);
			mySprite.spriteName = myIconName;
			if(myQuest.isDone)
			{
				doneSprite.gameObject.SetActive(true);
			}else{
				doneSprite.gameObject.SetActive(false);
			}
		}else{
			specialDropChance.gameObject.SetActive(false);
			GetComponent<UIPanel>().alpha = 0.83f;
			mySprite.spriteName = LOCK_SPRITE_NAME;
			for(int i = 0; i < rewards.Length; ++i)
			{
				rewards[i].gameObject.SetActive(false);
				doneSprite.gameObject.SetActive(false);
			}
		}
	}	

}
