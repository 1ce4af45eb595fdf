/*
 * One row of the Friends quest window, labelled by its FBType. Init shows either the reward text
 * with an active collider, or the done flag with the collider off; presses report FBType to
 * Friends.
 */
using UnityEngine;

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
