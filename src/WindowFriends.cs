using UnityEngine;

public class ButtonFriends : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
		}
	}
}

public class FBButton : MonoBehaviour 
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			// firstLogin is set before reLogin runs; the settings window is then closed.
			WrapperBase.firstLogin = true;
			WrapperBase.instance.reLogin();	
			GUID.instance.ShowSettingsWindow(false);
		}
	}
}

public class FBQuestButton : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		// GUIClick is set on both press and release; the window opens on release only.
		Control.GUIClick = true;
		
		if (isPressed)
			return;
				
		Friends.instance.showQuestWindow();
	}
}

public class FBQuestClose : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
			Friends.instance.hideQuestWindow();
		}
	}
}

public class FBQuestItem : MonoBehaviour
{
	public int FBType;
	public UILabel buttonText;
	public UILabel rewardText;
	
	public UISprite doneFlag;
	
	public void Init()
	{
		buttonText.text = Language.GetValue("FB_QUEST_" + FBType);
		// подсветка = статус
		if (Friends.questStage < FBType)
		{
			rewardText.text = Language.GetValue("FB_REWARD");
			rewardText.gameObject.SetActive(true);
			doneFlag.gameObject.SetActive(false);
			collider.enabled = true;
		}
		else 
		{ 
			collider.enabled = false;
			doneFlag.gameObject.SetActive(true);	
			rewardText.gameObject.SetActive(false);	
		}
	}
	
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			Control.GUIClick = true;
			Friends.instance.FBButtonPressed(FBType);
		}	
	}
}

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
			// instance is assigned here, on the first visibility change, not in Awake.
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
					// With no tweener, hiding happens at once: the window is deactivated and
					// Control is enabled.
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
