using UnityEngine;
using Holoville.HOTween;

public class OpenVillaUpdateWindow : MonoBehaviour
{
	public UILabel label;

	void	OnPress()
	{
		// Presses are ignored while the tutorial is active.
		if (Training.Active) return;
		VillaWindow.instance.OpenVillaUpdateWindow ();
	}
}
