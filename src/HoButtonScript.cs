/*
 * Draws one slot of the hunt panel: its item icon and, for an ingredient, either a found mark or a
 * coin price for a hint. Pressing an unfound slot buys a hint, which removes the coins, raises
 * hintCount (and so the price HOContainer sets next), and moves the camera to the object. When the
 * camera arrives, CameraAtPos records the find and removes the object.
 */
using UnityEngine;
using P31RestKit;

public class HoButtonScript : MonoBehaviour 
{
	public UISprite bgBtn,rubyIcon, item;
	public UILabel rubyCnt;
	public UISprite okIcon;
	hiddenGameObject ho;
	int price;
	public void init(string pIco, bool found, int pPrice, string pLost = "")
	{
		price = pPrice;
		// The recipe slot passes "1" here, so this block is skipped and only its icon is set.
		if (pLost == string.Empty)
		{
			if (found)
			{
				if (rubyIcon != null && rubyIcon.gameObject.activeSelf)
				{
					rubyIcon.gameObject.SetActive(false);
				}
				if (rubyCnt != null && rubyCnt.gameObject.activeSelf)
				{
					rubyCnt.gameObject.SetActive(false);
				}
				if (bgBtn != null && bgBtn.gameObject.activeSelf)
				{
					bgBtn.gameObject.SetActive(false);
				}
				if (okIcon != null && !okIcon.gameObject.activeSelf)
				{
					okIcon.gameObject.SetActive(true);
				}
			}
			else
			{
				if (rubyIcon != null && !rubyIcon.gameObject.activeSelf)
				{
					rubyIcon.gameObject.SetActive(true);
				}
				if (rubyCnt != null)
				{
					if (!rubyCnt.gameObject.activeSelf)
					{
						rubyCnt.gameObject.SetActive(true);
					}
					rubyCnt.text = price.ToString();
				}
				if (bgBtn != null && !bgBtn.gameObject.activeSelf)
				{
					bgBtn.gameObject.SetActive(true);
				}
				if (okIcon != null && okIcon.gameObject.activeSelf)
				{
					okIcon.gameObject.SetActive(false);
				}
			}
		}

		// The icon is swapped and resized only when it actually changes.
		if (item != null && item.spriteName != pIco)
		{
			item.spriteName = pIco;
			item.MakePixelPerfect();
		}
	}

	public void showTime(string pLost)
	{
		// Button 0 reuses the price label to show the hunt's time.
		rubyCnt.text = pLost;
	}
	
	void OnPress(bool pressed)
	{
		if (pressed && Training.isEnabled(EnableAction.HIDDEN_HELP))
		{
			// The lookup is by icon name and gives null once the ingredient is found, so pressing
			// a found slot does nothing.
			ho = HiddenObjectProcessor.getHidden(item.spriteName);
			
			if (ho != null)
			{		
				// Holding exactly the price is enough; fewer coins open the bank instead.
				if (PlayerItems.itemCount("coin") >= price)
				{
					HiddenObjectProcessor.hintCount ++;
					
					PlayerItems.RemoveItem("coin", price, ho.gameObject, "hidden");
					
					// CameraAtPos unsubscribes itself, so each paid hint handles exactly one
					// camera arrival.
					IsoCameraMove.cameraAtPosition += CameraAtPos;
					IsoCameraMove.SetTarget(ho.gameObject, false, true);
				} 
				else 
				{
					GUID.instance.ShowBank("coin", false, "Hidden Object");
				}
				
				Control.GUIClick = true;
			}
		}
	}
	
	void CameraAtPos (GameObject go, bool needShowMenu, bool pMoving)
	{
		IsoCameraMove.cameraAtPosition -= CameraAtPos;
		
		if (ho != null)
		{				
			HiddenObjectProcessor.instance.hitTo(ho);
			
			// kill returns true only when a hide tween runs, and only then is the training state
			// moved on.
			if (ho.kill())
			{
				Training.changeState(EnableAction.HIDDEN_HIT, null);
			}
		}
	}
}
