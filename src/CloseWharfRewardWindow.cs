/*
 * Hides the wharf reward window when this object is clicked.
 */
using UnityEngine;

public class CloseWharfRewardWindow : MonoBehaviour
{
	void OnClick ()
	{
		WharfRewardWindow.instance.visible = false;
	}
}
