using UnityEngine;

/// <summary>
/// Handle of the shop's side panel; publishes the panel width for the tutorial arrows.
/// </summary>
public class DragButton : MonoBehaviour
{
	public static float panelWidth;
	public float width = 650f;

	void Awake()
	{
		panelWidth = width;
	}
}
