/*
 * Fills one shop row and turns a leftward drag into a purchase. Setting type copies the price,
 * count, name and info into the labels, and marks the row unavailable when the type has disabled
 * set, which greys it and hides the price widgets. OnPress resets the drag total and re-enables
 * panel dragging. OnDrag accumulates x movement and buys through PlayerEntities.AddEntity at most
 * once per press, then stops panel dragging.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
	public UISprite bg;
	public UISprite icon;
	public UISprite coin;
	public UILabel priceLabel;
	public UILabel countLabel;
	public UILabel nameLabel;
	public UILabel textLabel;

	ShopType myType;
	bool isBuyed = false;
	float xPos = 0;
	private bool isAvalible = true;
	public bool avalible
	{
		set
		{
			// Equal values return early, so widgets change only on a real switch.
			if(isAvalible == value) return;
			isAvalible = value;
			if(value)
			{
				bg.color = icon.color = Color.white;
				coin.gameObject.SetActive(true);
				countLabel.gameObject.SetActive(true);
				priceLabel.gameObject.SetActive(true);
			}
			else
			{
				bg.color = new Color(1, 1, 1, 0.5f);
				icon.color = new Color(0.65f, 0.65f, 0.65f, 1);
				coin.gameObject.SetActive(false);
				countLabel.gameObject.SetActive(false);
				priceLabel.gameObject.SetActive(false);
			}
		}
		get
		{
			return isAvalible;
		}
	}

	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			Control.GUIClick = true;
			isBuyed = false;
			xPos = 0;
			Shop.instance.endbleDragging(true);
		}
	}
	
	bool collisions
	{
		set
		{
			Collider cl = collider;
			if (cl != null)
				cl.enabled = value;
		}
		get
		{
			Collider cl = collider;
			if (cl != null)
				return cl.enabled;
			return false;
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (Training.isEnabled(EnableAction.SHOP_BUY, myType.name))
		{
			xPos += delta.x;
			if (!isBuyed)
			{
				// E.g. with a pixel adjustment of 2, a leftward drag totalling 101 gives -202 and
				// buys; while Training.Active, any drag the tutorial permits buys.
				if (xPos * UIRoot.list[0].pixelSizeAdjustment < -200 || Training.Active)
				{
					// Disabled types are never bought, even past the threshold.
					if(myType.disabled == null)
					{
						GameObject newEntity = PlayerEntities.AddEntity(this, myType.name, true);
						EntityBase eb = newEntity.GetComponent<EntityBase>();
						if(eb)
						{
							eb.shopItem = myType;
						}
						
						isBuyed = true;
						Shop.instance.endbleDragging(false);
					}
				}
			}
		}
	}

	public ShopType type
	{
		get
		{
			return myType;
		}
		set
		{
			myType = value;

			priceLabel.text = myType.priceVal.ToString();
			countLabel.text = myType.countVal;
			nameLabel.text = myType.localeName;
			textLabel.text = myType.localeInfo;
			if(type.disabled != null)
			{
				avalible = false; 
			}
			else
			{
				avalible = true;
			}
			icon.spriteName = myType.name;
			icon.MakePixelPerfect();
		}
	}
}
