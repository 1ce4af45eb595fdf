using UnityEngine;

/// <summary>
/// Offers a locked land plot for its price in coins. The buy button pays and closes the window
/// with hideTerrainWindow(true), which opens the plot; too few coins open the coin bank.
/// </summary>
public class TerrainWindow : GUIWindow
{
	public ButtonClick buyButton;

	public closedTerrain terrain { get; set; }

	protected override void Awake()
	{
		base.Awake();
		buyButton.clickAction = Buy;
	}

	protected override void Prepare()
	{
		base.Prepare();
		text.text = Language.GetValue(textKey, terrain.id, terrain.price);
	}

	void Buy()
	{
		if (!PlayerItems.RemoveItem(PlayerItems.coinName, terrain.price, gameObject, "terrain"))
		{
			GUID.instance.ShowBank(PlayerItems.coinName, true, "Terrain");
			return;
		}
		GUID.instance.hideTerrainWindow(true);
	}
}
