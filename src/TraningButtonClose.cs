/*
 * On press, flags a GUI click and sends the tutorial the TRANING_OK action.
 */
using UnityEngine;

public class TraningButtonClose : MonoBehaviour
{
	void OnPress (bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
			Training.changeState(EnableAction.TRANING_OK);
		}
	}

}
