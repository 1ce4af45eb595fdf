using UnityEngine;

// A tourist from the ship; its wish bubbles can be switched off while the tutorial walks it around.
public class EntityTourist : EntityBase
{
	public GameObject[] icons;

	public override bool revert { get; set; }

	public void switchIconsOff()
	{
		foreach (GameObject icon in icons)
			icon.SetActive(false);
	}
}
