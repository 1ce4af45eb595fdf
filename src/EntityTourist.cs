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

	/// <summary>
	/// A tap while the ship waits at the wharf grants this tourist's wish (its task there).
	/// </summary>
	public override void OnClick()
	{
		int i = System.Array.IndexOf(EntityWharf.instance.myTourists, this);
		if (!EntityWharf.instance.isTask || i < 0)
			return;
		EntityWharf.instance.touristsTaskDone[i] = true;
		switchIconsOff();
		Sections.changed = true;
	}
}
