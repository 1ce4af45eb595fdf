/*
 * A list cell with an icon and two labels. Each init overload chooses which label is visible: the
 * count label for an int, the alternate label for a text comment, and neither when only a name is
 * given. Every overload sets the sprite and resizes it with MakePixelPerfect.
 */
using UnityEngine;

public class NAItem : MonoBehaviour
{
	public UILabel label;

	public UILabel altLabel;

	public UISprite sprite;

	public GameObject button;

	public void init(string pName, int pCount)
	{
		this.label.gameObject.SetActive(true);
		this.altLabel.gameObject.SetActive(false);
		this.sprite.spriteName = pName;
		this.sprite.MakePixelPerfect();
		this.label.text = pCount.ToString();
	}

	public void init(string pName, string comment)
	{
		this.label.gameObject.SetActive(false);
		this.altLabel.gameObject.SetActive(true);
		this.sprite.spriteName = pName;
		this.sprite.MakePixelPerfect();
		this.altLabel.text = comment;
	}

	public void init(string pName)
	{
		this.label.gameObject.SetActive(false);
		this.altLabel.gameObject.SetActive(false);
		this.sprite.spriteName = pName;
		this.sprite.MakePixelPerfect();
	}
}
