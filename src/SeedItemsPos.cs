using UnityEngine;

/// <summary>
/// Layouts of the seed menu: items in rows of up to three cells (240 x 260) centred on the menu, the
/// background sized around them, the title above and the page dots below.
/// </summary>
public class SeedItemsPos
{
	/// <summary>
	/// Values are item counts (1 and 2 are cast straight from the count). FIVE serves 4-5 items,
	/// SEVEN 6-8.
	/// </summary>
	public enum ITEMS_TEMPLATE : int
	{
		ONE = 1,
		TWO = 2,
		THREE = 3,
		FIVE = 5,
		SEVEN = 7,
		NINE = 9
	}

	public static ArrowController arrowController;

	public Vector3[] itemPositions;
	public Vector3 backScale;
	public Vector3 taskLabelPosition;
	public Vector3 navBarPosition;

	public static SeedItemsPos GetData(ITEMS_TEMPLATE template)
	{
		int count = (int)template;
		int columns = Mathf.Min(count, 3);
		int rows = (count + 2) / 3;
		SeedItemsPos data = new SeedItemsPos();
		// Whole rows, so SEVEN has the 8 places it may need.
		data.itemPositions = new Vector3[rows * 3];
		for (int i = 0; i < data.itemPositions.Length; i++)
			data.itemPositions[i] = new Vector3((i % 3 - (columns - 1) * 0.5f) * 240, ((rows - 1) * 0.5f - i / 3) * 260, 0);
		data.backScale = new Vector3(columns * 240 + 60, rows * 260 + 60, 1);
		data.taskLabelPosition = new Vector3(0, rows * 130 + 40, 0);
		data.navBarPosition = new Vector3(0, -rows * 130 - 30, 0);
		return data;
	}
}
