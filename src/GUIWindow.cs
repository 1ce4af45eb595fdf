using UnityEngine;

/// <summary>
/// Base of the simple windows: visible shows/hides the object through its ShowHideTweener (or at
/// once), disables map control while shown and fills the title/text labels from language keys.
/// </summary>
public class GUIWindow : MonoBehaviour
{
	public UILabel title;
	public UILabel text;
	public string titleKey;
	public string textKey;
	public ButtonClick closeButton;

	protected virtual void Awake()
	{
		if (closeButton)
			closeButton.clickAction = Close;
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			SetVisible(value);
		}
	}

	protected void SetVisible(bool value)
	{
		ShowHideTweener tween = GetComponent<ShowHideTweener>();
		if (value)
		{
			Control.Disable();
			gameObject.SetActive(true);
			Prepare();
			if (tween)
				tween.Show();
			else
				OnShow();
		}
		else if (gameObject.activeSelf)
		{
			if (tween)
				tween.Hide();
			else
				OnHide();
		}
	}

	public void Close()
	{
		visible = false;
	}

	/// <summary>
	/// Runs after the object is active, before the show tween.
	/// </summary>
	protected virtual void Prepare()
	{
		if (title && !string.IsNullOrEmpty(titleKey))
			title.text = Language.GetValue(titleKey);
		if (text && !string.IsNullOrEmpty(textKey))
			text.text = Language.GetValue(textKey);
	}

	protected virtual void OnShow()
	{
	}

	protected virtual void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
