/*
 * A press starts a requested sign-in and closes the settings window.
 */
using UnityEngine;

public class FBButton : MonoBehaviour 
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			WrapperBase.firstLogin = true;
			WrapperBase.instance.reLogin();	
			GUID.instance.ShowSettingsWindow(false);
		}
	}
}
