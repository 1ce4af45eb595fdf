using UnityEngine;
using System;

/// <summary>
/// An item of the seed menu (a seed, a job or a harvest item). Dragging it makes it Control's active
/// item, which follows the finger and is applied to the entities it passes over; letting go tells
/// the menu how far it was dragged, and the item goes back to its cell.
/// </summary>
public class GardenBedItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel count;
	// The entity the item belongs to; the drag ignores every other one until it has reached it.
	[NonSerialized] public GameObject myItem;
	public EntityTypes whoItem;
	public PlaintState useInState;
	public string sowName;
	public bool mIsDragging;

	private Vector3 startPos;
	private Vector3 pressPos;

	public void init(menuState st, EntityTypes type)
	{
		sowName = st.name;
		icon.spriteName = st.icon;
		myItem = st.obj;
		whoItem = type;
		useInState = st.name == SeedMenuContainer.harvestState ? PlaintState.READY : PlaintState.EMPTY;
		count.text = PlayerItems.itemCount(st.icon).ToString();
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			startPos = transform.localPosition;
			pressPos = Input.mousePosition;
			Control.GUIClick = true;
		}
		else if (mIsDragging)
		{
			GUID.SeedMenu.CheckDrop((Input.mousePosition - pressPos).magnitude);
			Hide();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (mIsDragging)
			return;
		mIsDragging = true;
		Control.instance.activeItem = this;
	}

	public void UpdatePosition()
	{
		transform.localPosition = startPos + (Input.mousePosition - pressPos) * UIRoot.list[0].pixelSizeAdjustment;
	}

	public void Hide()
	{
		mIsDragging = false;
		transform.localPosition = startPos;
		if (Control.instance.activeItem == this)
			Control.instance.activeItem = null;
	}
}
