/*
 * Shows the wharf reward dialog with localised text and disables game control while it is open. On
 * hide it re-enables control and asks the wharf to grant the reward. Showing and hiding go through
 * the tween when there is one, which sends OnShow and OnHide, and otherwise call them directly.
 */
using UnityEngine;

public class WharfRewardWindow : MonoBehaviour 
{
	public UILabel nameLabel;
	public UILabel buttonLabel;
	public UILabel message;
		
	public static WharfRewardWindow instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public void Prepare()
	{
		nameLabel.text = Language.GetValue("SHIP_NAME");
		buttonLabel.text = Language.GetValue("GET_CHEST");
		message.text = Language.GetValue("WHARF_WIN");
	}
	
	private void OnShow()
	{
	}
	
	private void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
		// The reward is claimed only here, so any close that reaches OnHide grants it.
		EntityWharf.instance.GetReward();
	}
	
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		
		set
		{
			var tween = GetComponent<ShowHideTweener>();
			
			if(value)
			{
				Control.Disable();
				// The text is filled in before the object is activated and the show tween starts.
				Prepare();
				gameObject.SetActive(true);
				if (tween)
				{
					tween.Show();
				}
				else
				{
					OnShow();
				}
			}
			else
			{
				if (tween)
				{
					tween.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
	}
}
