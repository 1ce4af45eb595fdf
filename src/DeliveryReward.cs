/*
 * One reward cell: shows a sprite and count, or hides itself when either is null or empty, as with
 * Set().
 */
using UnityEngine;

public class DeliveryReward : MonoBehaviour 
{
	public UISprite sprite;
	public UILabel countLabel;
	
	public void Set(string spriteName = null, string count = null)
	{
		if(string.IsNullOrEmpty(spriteName) || string.IsNullOrEmpty(count))
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			sprite.spriteName = spriteName;
			countLabel.text = count;
		}
	}
}
