/*
 * On press down, sets Control.GUIClick to mark the tap as UI.
 */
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
