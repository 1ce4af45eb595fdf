/*
 * Fills the hunt panel from a recipe. Button 0 shows the recipe item, the next buttons show one
 * ingredient each with a coin price for a hint, and buttons left over are hidden. If no shown
 * ingredient is still unfound, it asks HiddenObjectProcessor for the reward. Update refreshes
 * button 0's label once a second while a hunt is running.
 */
using UnityEngine;

public class HOContainer : MonoBehaviour 
{
	public HoButtonScript[] hoButtons;
	
	public void Init(HORecipe recipe)
	{	
		float k;
		switch(HiddenObjectProcessor.hintCount)
		{
		case 0:
			k = .4f;
			break;
		case 1:
			k = .4f;
			break;
		case 2:
			k = .8f;
			break;
		case 3:
			k = 1.6f;
			break;
		default:
			k = 2;
			break;
		}
		
		// The hint price rises with hints already used and with the square of the level; for
		// example, hintCount 2 at level 10 gives 0.8 × 10 × 10 = 80 coins.
		int coinPrize = (int)(k * Player.instance.level * Player.instance.level);
		
		int cnt = 0;
		for (int i=0;i<hoButtons.Length;i++)
		{
			hoButtons[i].gameObject.SetActive(true);
			// Button i shows ingredient i-1 because slot 0 is taken by the recipe itself.
			if (i==0)
			{
				hoButtons[i].init(recipe.name, false, 0, "1");
			}
			else if (recipe.ingridients.Length >= i)
			{
				hoButtons[i].init(recipe.ingridients[i-1].typeName, recipe.ingridients[i-1].count != 0, coinPrize);
				if (recipe.ingridients[i-1].count == 0)
				{
					cnt ++;
				}
			} 
			else
			{
				hoButtons[i].gameObject.SetActive(false);
			}
		}
		
		// cnt counts unfound ingredients, so zero means all are found and the reward is given
		// right away.
		if (cnt == 0)
		{
			HiddenObjectProcessor.instance.doRewart();
		}
	}

	float refreshTimer;
	void Update() 
	{
		refreshTimer -= Time.deltaTime;
		if (refreshTimer < 0)
		{
			refreshTimer = 1;
			// A negative timeStatus marks a running hunt, and its negation, the hunt's end time,
			// is what gets formatted.
			if (HiddenObjectProcessor.timeStatus < 0 && hoButtons[0].gameObject.activeSelf)
			{
				string res = Clocks.ConvertTime(-HiddenObjectProcessor.timeStatus);
				hoButtons[0].showTime(res);
			}
		}
	}
}
