/*
 * Fills one bank shop tile from a virtualGood and starts its purchase when tapped. init shows the
 * tile, sets icon, amount, localized price and optional sticker, then destroys the previous good's
 * bonus badges before building new ones in a two-column grid. OnClick stores the good on
 * GUID.instance.Bank.buyingItem and passes its tag to BankWindow.purchase.
 */
using UnityEngine;

public class BankItem : MonoBehaviour
{
	public virtualGood myGood;
	public int mult;
	public UILabel count;
	public UILabel price;
	public UISprite currency;
	public UISprite sticker;
	public UISprite SpriteStar;
	public BankBonus bonusPrefab;
	private BankBonus[] bonuses;
	public UILabel BonusLabel;
	
	public void init(virtualGood good)
	{
		gameObject.SetActive(true);
		myGood = good;
		currency.spriteName = good.item;
		currency.MakePixelPerfect();
		count.text = good.count.ToString();
		price.text = Language.GetValue("MONEY", good.price.ToString(), string.Empty);
		if(good.icon == string.Empty)
		{
			sticker.gameObject.SetActive(false);
		}else{
			sticker.spriteName = good.icon;
			sticker.gameObject.SetActive(true);		}
		if(bonuses != null && bonuses.Length > 0)
		{
			// The finally clears the array even if a Destroy throws, so the next init starts with
			// no badges.
			try{
				foreach(BankBonus ibonus in bonuses)
				{
					if(ibonus != null && ibonus.gameObject != null)
					{
						Destroy(ibonus.gameObject);
					}
				}}finally{
					bonuses = null;
				}
		}
		if(good.bonuses != null && good.bonuses.Length > 0)
		{
			// The array is sized to all bonuses, but ruby and coin entries get no badge, so
			// trailing slots can stay null; the destroy loop above skips nulls.
			bonuses = new BankBonus[good.bonuses.Length];
			BonusLabel.text = Language.GetValue("MEGA_BONUS", string.Empty, string.Empty);
			GameObject bonus;
			int positionX = -132;
			int positionY = -255;
			int k = 0;
			foreach(virtualBonus ibonus in good.bonuses)
			{
				if(ibonus.name == "ruby" || ibonus.name == "coin")
				{
				}else{
					bonus = (GameObject)Instantiate(bonusPrefab.gameObject);
					bonus.transform.parent = gameObject.transform;
					bonus.transform.localPosition = new Vector3(positionX, positionY, 0f);
					bonus.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
					bonuses[k] = bonus.GetComponent<BankBonus>();
					bonuses[k].init(ibonus);
					k++;
					// Badges fill two columns: (-132,-255), (-22,-255), then down 125 to
					// (-132,-380), and so on.
					if(positionX == -132){
						positionX = -22;
					}else{
						positionY -= 125;
						positionX = -132;
					}
				}
			}
		}else{
			BonusLabel.text = Language.GetValue("NO_BONUS", string.Empty, string.Empty);
		}
	}
	
	void OnClick()
	{
		Debug.Log("Buying "+myGood.tag+" pack");
		GUID.instance.Bank.buyingItem = myGood;		
		BankWindow.instance.purchase(myGood.tag);		
	}
}
