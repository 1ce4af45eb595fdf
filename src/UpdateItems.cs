using UnityEngine;

/// <summary>
/// Dropping an item here attempts the villa level-up, and drops are accepted only while the upgrade
/// window exists and is visible.
/// </summary>
public class UpdateItems : DropItemsTail
{
	public override void OnDrop()
	{
		VillaUpdateWindow.instance.LevelUp();
	}
	public override bool CheckDrop()
	{
		if (VillaUpdateWindow.instance != null && VillaUpdateWindow.instance.visible)
			return true;
		return false;
	}
}
