using System;
using UnityEngine;

/// <summary>
/// NGUI button whose action is set from code. With clickMethod set, the click goes through it
/// (e.g. a payment) and clickAction runs only when that method calls it back.
/// </summary>
public class ButtonClick : MonoBehaviour
{
	public delegate void ClickMethod(Action onSuccess);

	public Action clickAction;
	public ClickMethod clickMethod;
	public UILabel label;

	void OnPress(bool isPressed)
	{
		if (isPressed)
			Control.GUIClick = true;
	}

	void OnClick()
	{
		if (clickMethod != null)
			clickMethod(clickAction);
		else if (clickAction != null)
			clickAction();
	}
}
