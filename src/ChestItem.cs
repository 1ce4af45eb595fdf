/*
 * Fills one chest reward cell from an ItemPrice with its icon and count, and shows the check mark
 * when pActivated is true.
 */
using UnityEngine;

public class ChestItem : MonoBehaviour
{
	public UILabel label;

	public UISprite sprite;

	public UISprite checker;

	public void init(ItemPrice pItem, bool pActivated)
	{
		this.sprite.spriteName = pItem.typeName;
		this.sprite.MakePixelPerfect();
		this.label.text = pItem.count.ToString();
		this.checker.gameObject.SetActive(pActivated);
	}
}
