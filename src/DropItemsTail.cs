using UnityEngine;

/// <summary>
/// An item slot whose icon can be dragged out, followed by a tail of copies. Released at least
/// dropDistance pixels away, the drop counts if CheckDrop allows it and OnDrop runs; the icon
/// always returns to its slot.
/// </summary>
public class DropItemsTail : MonoBehaviour
{
	/// <summary>
	/// Each frame a tail icon covers TAIL_SPEED * deltaTime of its gap to the icon ahead.
	/// </summary>
	const float TAIL_SPEED = 6f;

	public UISprite icon;
	public UISprite[] tailIcons;
	public UILabel countLabel;
	public float dropDistance = 100f;
	public bool lockDrag;
	public bool mIsDragging;

	Transform mIconTrans;
	Vector3 startPos;
	Vector2 dragged;

	void Awake()
	{
		mIconTrans = icon.transform;
		startPos = mIconTrans.localPosition;
	}

	public void Init(string typeName, int count)
	{
		icon.spriteName = typeName;
		icon.MakePixelPerfect();
		foreach (UISprite tail in tailIcons)
			tail.spriteName = typeName;
		int have = PlayerItems.itemCount(typeName);
		countLabel.text = have + "/" + count;
		countLabel.color = have < count ? new Color(0.85f, 0.51f, 0.51f) : Color.white;
	}

	public virtual void OnDrop()
	{
	}

	public virtual bool CheckDrop()
	{
		return true;
	}

	/// <summary>
	/// Puts the icon and its tail back into the slot.
	/// </summary>
	public void Hide(bool instant)
	{
		mIsDragging = false;
		dragged = Vector2.zero;
		mIconTrans.localPosition = startPos;
		foreach (UISprite tail in tailIcons)
			tail.transform.localPosition = startPos;
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
			return;
		}
		if (!mIsDragging)
			return;
		bool drop = dragged.magnitude >= dropDistance && CheckDrop();
		Hide(true);
		if (drop)
			OnDrop();
	}

	void OnDrag(Vector2 delta)
	{
		if (lockDrag)
			return;
		mIsDragging = true;
		dragged += delta;
		mIconTrans.localPosition += new Vector3(delta.x, delta.y, 0) * UIRoot.list[0].pixelSizeAdjustment;
	}

	void Update()
	{
		if (!mIsDragging)
			return;
		Vector3 ahead = mIconTrans.localPosition;
		foreach (UISprite tail in tailIcons)
		{
			Transform t = tail.transform;
			t.localPosition += (ahead - t.localPosition) * TAIL_SPEED * Time.deltaTime;
			ahead = t.localPosition;
		}
	}
}
