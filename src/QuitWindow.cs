using UnityEngine;

/// <summary>
/// "Quit the game?" window, reached statically by Control (Back key).
/// </summary>
public class QuitWindow : GUIWindow
{
	public static QuitWindow instance;
	public ButtonClick quitButton;

	public new static bool visible
	{
		get
		{
			return instance != null && instance.gameObject.activeSelf;
		}
		set
		{
			if (instance != null)
				instance.SetVisible(value);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		quitButton.clickAction = Quit;
	}

	void Quit()
	{
		Profile.instance.SaveNow(true);
		Application.Quit();
	}
}
