/*
 * Closes the NAW window on click and notifies Training, and sets Control.GUIClick on press.
 */
using UnityEngine;

public class NAWClose : MonoBehaviour
{
	private void OnClick()
	{
		GUID.instance.closeNAW();
		Training.changeState(EnableAction.NAW_CLOSE, null);
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
		}
	}
}
