/*
 * Opens the friends quests window when the press is released.
 */
using UnityEngine;

public class FBQuestButton : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		Control.GUIClick = true;
		
		if (isPressed)
			return;
				
		Friends.instance.showQuestWindow();
	}
}
