using UnityEngine;

/// <summary>
/// HUD button of the friends side panel: a tap opens or closes the panel.
/// </summary>
public class FriendsDragButton : MonoBehaviour
{
	public static FriendsDragButton instance;

	void Awake()
	{
		instance = this;
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
			Control.GUIClick = true;
	}

	void OnClick()
	{
		GUID.instance.callFriends(!GUID.instance.friendsMenu.visible);
	}

	public void doClosePanel()
	{
		GUID.instance.callFriends(false);
	}
}
