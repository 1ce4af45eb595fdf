/*
 * Hides the wharf window through its shared instance when this object is clicked.
 */
using UnityEngine;

public class CloseWharfWindow : MonoBehaviour
{
	void OnClick ()
	{
		WharfWindow.instance.visible = false;
	}
}
