using UnityEngine;

public class DragRotateBar : MonoBehaviour
{
	public static DragRotateBar instance;
	public UISprite[] Arrows;
	public GameObject RotateButton;

	private int maxIndex;
	private bool mEnabled = true;

	public bool isEnabled { get { return mEnabled; } }

	private void Awake()
	{
		instance = this;

		maxIndex = Arrows.Length;
		// mEnabled starts true, so this call passes the change check and really hides the bar.
		Enabled(false);
	}

	public float progress
	{
		set
		{
			// Maps a 0..1 progress onto an arrow index; with 4 arrows, 0.6 lights arrow 2 and 1.0 the
			// last one. Arrows are only switched on here, and HideArrows clears them.
			int index = Mathf.Min((int)(value * maxIndex), maxIndex - 1);

			if (!Arrows[index].enabled) Arrows[index].enabled = true;
		}
	}

	public void Enabled(bool enable)
	{
		if (enable != mEnabled)
		{
			mEnabled = enable;

			if (mEnabled)
			{
				gameObject.SetActive(true);
			}
			else
			{
				HideArrows();
				RotateButton.SetActive(false);
				gameObject.SetActive(false);
			}
		}
	}

	public void HideArrows()
	{
		for (int i = 0; i < Arrows.Length; i++) Arrows[i].enabled = false;
	}

	public void SetCoord(Vector3 pos)
	{
		float coef = UIRoot.list[0].pixelSizeAdjustment;
		// Unity screen y grows upward from the bottom, so subtracting Screen.height gives a
		// negative offset from the top edge, scaled to UI units.
		transform.localPosition = new Vector3(pos.x * coef, (pos.y - Screen.height) * coef, 0.0f);
	}
}
