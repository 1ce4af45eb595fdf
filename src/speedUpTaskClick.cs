/*
 * Boosts the open task menu's entity on press when training allows boosting.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

// нажатие на speedUp
public class speedUpTaskClick : MonoBehaviour
{

	void OnPress(bool isPressed)
	{
		if (isPressed && Training.isEnabled(EnableAction.ENTITY_BOOST))
		{
			TaskMenu.instance.doBoost();
		}
	}
}
