using UnityEngine;
using Holoville.HOTween;

public class OpenVillaUpdateWindow : MonoBehaviour
{
	public UILabel label;

	void	OnPress(bool isPressed)
	{
		// Opens on the press only (not again on the release); ignored while the tutorial is active.
		if (!isPressed || Training.Active) return;
		VillaWindow.instance.OpenVillaUpdateWindow ();
	}
}
