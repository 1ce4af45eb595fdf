/*
 * Shows one bank bonus: its sprite resized pixel-perfect, and its count.
 */
using UnityEngine;

public class BankBonus : MonoBehaviour
{
	public UISprite icon;
	public UILabel count;

	public void init(virtualBonus bonus)
	{
		icon.spriteName = bonus.name;
		icon.MakePixelPerfect();
		count.text = bonus.count.ToString();
	}
}
