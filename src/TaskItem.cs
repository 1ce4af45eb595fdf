/*
 * Shows one production slot: a countdown label, an optional speed-up button and an icon. Each
 * frame it subtracts elapsed time, prints what is left, and hides the button once less than a
 * second remains; setSprite sets and toggles the child sprites named Sprite.
 */
using UnityEngine;

public class TaskItem : MonoBehaviour
{
	public const string LOCK_SPRITE_NAME = "item_locker";
	public const string LOCK_BACK_NAME = "";
	
	/// <summary>
	/// Seconds remaining; TaskMenu sets it from the entity's timer.
	/// </summary>
	public float time;
	public UILabel timeLabel;
	
	public UILabel x;
	public UILabel count;
	public UILabel empty;

	public GameObject speedUpButton;
	
	void Update()
	{
		if (timeLabel != null)
		{
			if (time > 0)
			{
				time -= Time.deltaTime;
				timeLabel.text = Clocks.secToStr(time);
				
				if (time < 1.0f)
				{
					HideButton();
				}
			}
			else
			{
				timeLabel.text = string.Empty;
			} 
		}	
	}
		
	public void ShowButton() 
	{
		if (speedUpButton != null && time > 0)
		{
			speedUpButton.SetActive(true);
		}
		else
		{
			HideButton();
		}
	}

	public void HideButton() 
	{
		if (speedUpButton != null)
		{
			speedUpButton.SetActive(false);
		}
	}
	
	public void setSprite(string pName)
	{
		UISprite[] all = GetComponentsInChildren<UISprite>(true);
		foreach (UISprite spr in all)
		{
			if (spr.name == "Sprite")
			{
				spr.spriteName = pName;
				spr.MakePixelPerfect();
				// An empty name hides the sprite instead of showing a blank one.
				if (pName == string.Empty)
				{
					NGUITools.SetActive(spr.gameObject, false);
				}
				else
				{
					NGUITools.SetActive(spr.gameObject, true);
				}
			}
		}
	}
}
