using UnityEngine;

/// <summary>
/// Title, text and up to two buttons; both buttons close the window. Empty a gives an OK button,
/// empty b hides the second one.
/// </summary>
public class MessageWindow : GUIWindow
{
	public ButtonClick buttonA;
	public ButtonClick buttonB;

	protected override void Awake()
	{
		base.Awake();
		buttonA.clickAction = Close;
		buttonB.clickAction = Close;
	}

	public void init(string pTitle, string pText, string a = "", string b = "")
	{
		title.text = pTitle;
		text.text = pText;
		buttonA.label.text = a == string.Empty ? Language.GetValue("OK") : a;
		buttonB.label.text = b;
		buttonB.gameObject.SetActive(b != string.Empty);
	}
}
