/*
 * Car upgrade popup: prepare fills the name, icon and upgrade text before each show, and the
 * upgrade button hides the window and then calls Car.LevelUp. At level 5 or more, the price is
 * hidden and the button is relabeled and rewired to close the window. Control is disabled while
 * the window is shown and re-enabled in OnHide.
 */
using UnityEngine;

public class CarWindow : MonoBehaviour 
{
	public ButtonClick closeButton;
	
	public ButtonClick upgradeButton;
	public UILabel mainLabel;
	public UILabel textLabel;
	public UILabel priceLabel;
	public UISprite currSprite;
	public StaticMovieClipBehaviour carIcon;
	public GameObject priceContainer;
	
	void Awake()
	{
		closeButton.clickAction = CloseWindow;
		upgradeButton.clickAction = UpgradeCar;
	}
	
	private void CloseWindow()
	{
		visible = false;
	}
	
	private void UpgradeCar()
	{
		visible = false;
		GUID.instance.Car.LevelUp();
	}
	
	private void prepare()
	{
		mainLabel.text = Language.GetValue("CAR_NAME", string.Empty, string.Empty);
		string carName = GUID.instance.Car.GetNextCarName();
		// Awake on the clip is rerun only when the next car's name differs from the one shown.
		if(carIcon.symbolName != carName)
		{
			carIcon.symbolName = carName;
			carIcon.Awake();
		}
		upgradeButton.label.text = Language.GetValue("UPGRADE", string.Empty, string.Empty);
		if(GUID.instance.Car.carLevel >= 5)
		{
			priceContainer.gameObject.SetActive(false);
			upgradeButton.clickAction = CloseWindow;
			upgradeButton.label.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
			// The values are fractions turned into percent, so 0.25 shows as 25.
			textLabel.text = string.Format(Language.GetValue("CAR_MAX", string.Empty, string.Empty), GUID.instance.Car.GetSpeedPercentAddition(GUID.instance.Car.carLevel) * 100, GUID.instance.Car.GetSpecialDropChance(GUID.instance.Car.carLevel) * 100);
		}else{		
			// carLevelsData is indexed by the current level to get the next upgrade's cost and
			// currency, while the text shows the stats of carLevel + 1.
			priceLabel.text = GUID.instance.Car.carLevelsData[GUID.instance.Car.carLevel].cost.ToString();
			currSprite.spriteName = GUID.instance.Car.carLevelsData[GUID.instance.Car.carLevel].currItemName;
			priceContainer.gameObject.SetActive(true);
			textLabel.text = string.Format(Language.GetValue("CAR_UPGRADE", string.Empty, string.Empty), GUID.instance.Car.GetSpeedPercentAddition(GUID.instance.Car.carLevel + 1) * 100, GUID.instance.Car.GetSpecialDropChance(GUID.instance.Car.carLevel + 1) * 100);
		}
	}
	
	public bool visible
	{
		set
		{
			ShowHideTweener tweener = GetComponent<ShowHideTweener>();
			if (value)
			{
				Control.Disable();
				gameObject.SetActive(true);
				prepare();
				if (tweener)
				{
					tweener.Show();
				}
			}
			else
			{
				if (tweener)
				{
					tweener.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
		get
		{
			return gameObject.activeSelf;
		}
	}
	
	void OnShow()
	{
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
	
}
