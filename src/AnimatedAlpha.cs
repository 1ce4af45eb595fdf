using UnityEngine;

/// <summary>
/// Simple script that adjusts the alpha of the widget or the panel that's on the same game object.
/// </summary>

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	void Awake ()
	{
		mWidget = GetComponent<UIWidget>();
		mPanel = GetComponent<UIPanel>();
	    // Applies alpha once in Awake so the first rendered frame already uses it; Update then
	    // follows any animation of the field.
	    Update();
	}

	void Update ()
	{
		if (mWidget != null) mWidget.alpha = alpha;
		if (mPanel != null) mPanel.alpha = alpha;
	}
}
