/*
 * Friends quests window: showing activates it, sets the localized title and refreshes every quest
 * button before the show tween; hiding runs the hide tween, or OnHide at once.
 */
using UnityEngine;

public class FBQuestWindow : MonoBehaviour
{
	public FBQuestItem[] buttons;
	public UILabel title;
	public static FBQuestWindow instance;	
	
	public bool visible
	{
		get { return gameObject.activeSelf;}
		set
		{
			// instance stays null until visible is first assigned.
			instance = this;
			ShowHideTweener tween = GetComponent<ShowHideTweener>();
			if (value)
			{
				NGUITools.SetActive(gameObject, true);
				title.text = Language.GetValue("FB_FRIENDLY");
				Init();
				if (tween)
				{
					tween.Show();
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
	
	public void Init()
	{
		foreach (FBQuestItem i in buttons)
		{
			i.Init();
		}
	}
	
	void OnShow()
	{
	}
	
	void OnHide()
	{
		NGUITools.SetActive(gameObject, false);
		Control.Enable();
	}
}
