/*
 * Shows one required-item slot with an icon, the owned count and the needed count, and lets the
 * player drag the icon across the screen while a chain of tail icons trails behind it. Awake
 * caches the icon's start position and each tail icon's original parent. OnDrag moves the icon and
 * the tails under the drag root. While dragging, Update puts the icon at the mouse and eases each
 * tail toward the one ahead of it. Releasing the press calls Hide, which restores the icon and
 * tail parents and positions.
 */
using UnityEngine;

public class DragDropItem : MonoBehaviour
{
	const float TAIL_SPEED = 6f;
	const float TAIL_STEP_DISTANCE = 200f;

	public UISprite icon;
	public UISprite[] tailIcons;
	public UISprite bg;

	Transform mTrans;
	Transform mIconTrans;
	public bool mIsDragging;
	Vector3 startpos;
	static float pixSize;

	public UILabel countMy;
	public UILabel countNeed;

	Transform mParent;

	Vector2[] tailDestPoints;
	Transform[] tailParents;

	void Awake()
	{
		mTrans = transform;
		mIconTrans = icon.transform;
		startpos = mIconTrans.localPosition;

		// Both arrays are sized to tailIcons, so every tail loop indexes the three arrays in step.
		tailDestPoints = new Vector2[tailIcons.Length];
		tailParents = new Transform[tailIcons.Length];
		for (int i = 0; i < tailParents.Length; i++)
		{
			tailParents[i] = tailIcons[i].transform.parent;
		}
	}

	void UpdateDestPoints()
	{
		for (int i = 0; i < tailDestPoints.Length; i++)
		{
			// Each tail chases the tail before it, and the first tail chases the dragged icon,
			// which forms a chain.
			if (i > 0)
			{
				tailDestPoints[i] = tailIcons[i-1].transform.localPosition;
			}
			else
			{
				tailDestPoints[i] = mIconTrans.localPosition;
			}
		}
	}
	public void init(string itemName = null, int reqCount = 0)
	{
		// A null or empty name gives an empty slot at half opacity, with no icon and no counts.
		if (string.IsNullOrEmpty(itemName))
		{
			icon.gameObject.SetActive(false);
			countMy.text = countNeed.text = string.Empty;
			bg.alpha = 0.5f;
			return;
		}
		bg.alpha = 1f;
		icon.gameObject.SetActive(true);
		icon.spriteName = itemName;
		countNeed.text = '/' + reqCount.ToString();
		int count = PlayerItems.itemCount(itemName);
		countMy.text = count.ToString();
		// The owned count turns reddish when the player holds fewer than required, for example 2
		// owned against 5 needed, and is white otherwise.
		if (reqCount > count)
		{
			countMy.color = new Color(0.85f, 0.51f, 0.51f);
		}
		else
		{
			countMy.color = Color.white;
		}

		icon.MakePixelPerfect();
	}

	//Hides the dragged icon and return it to item's layout
	public void Hide()
	{
		mIsDragging = false;
		mIconTrans.parent = transform;
		mIconTrans.localPosition  = startpos;
		ResetTail();
	}

	void Drop()
	{
		Hide();
	}

	void OnDrag(Vector2 delta)
	{
		if (!mIsDragging)
		{
			mIsDragging = true;
			mIconTrans.parent = DragDropRoot.root;
			// The pixel scale is read once when each drag starts and is stored in a static field,
			// so all items share the last value read.
			pixSize = UIRoot.list[0].pixelSizeAdjustment;
			for (int i = 0; i < tailDestPoints.Length; i++)
			{
				tailIcons[i].transform.parent = mIconTrans.parent;
			}
		}
	}

	void UpdateTail()
	{
		UpdateDestPoints();
		for (int i = 0; i < tailIcons.Length; i++)
		{
			float dx = tailDestPoints[i].x - tailIcons[i].transform.localPosition.x;
			float dy = tailDestPoints[i].y - tailIcons[i].transform.localPosition.y;
			
			// Moving by the gap × 6 × deltaTime closes a fixed share of the gap each frame, so the
			// tails lag more when the pointer moves fast. At 30 fps each step covers 20% of the
			// gap.
			tailIcons[i].transform.localPosition += new Vector3(dx, dy, 0) * TAIL_SPEED * Time.deltaTime;
		}
	}

	void ResetTail()
	{
		for (int i = 0; i < tailIcons.Length; i++)
		{
			tailIcons[i].transform.parent = tailParents[i];
			// Each tail returns to its own original parent but takes the icon's start position,
			// not its own earlier spot.
			tailIcons[i].transform.localPosition = startpos;
		}
	}

	public void UpdatePosition()
	{
		// Mouse pixel coordinates are multiplied by pixSize to give UI coordinates, and z is kept.
		mIconTrans.localPosition = new Vector3(Input.mousePosition.x * pixSize,Input.mousePosition.y * pixSize, mIconTrans.localPosition.z);

		UpdateTail();
	}

	void Update()
	{
		if (mIsDragging)
		{
			UpdatePosition();
		}
	}

	void OnPress(bool isPressed)
	{
		// Any press or release stops dragging, but only a release also resets the icon and the
		// tails.
		mIsDragging = false;
		
		if (!isPressed)
		{
			Drop();
		}
	}
}
