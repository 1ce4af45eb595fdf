/*
 * On press down, marks the tap as UI and hides the Friends quest window.
 */
using UnityEngine;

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
