/*
 * Page indicator dots. numPages clones the Indicator template to grow the list and toggles which
 * dots are shown, and pageIndex gives one dot the selected sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavBarContainer : MonoBehaviour
{
  public UISprite Indicator;

  private List<UISprite> Indicators;

  private void Awake()
  {
    Indicators = new List<UISprite>();
    Indicators.Add(Indicator);
  }

  public int pageIndex
  {
    set
    {
      int count = Indicators.Count;

      // An index past the last dot is ignored and the previous highlight stays; a negative value
      // passes and leaves every dot unselected.
      if (value >= count)
      {
        return;
      }
      for (int i = 0; i < count; i++)
      {
        if (i == value)
        {
          Indicators[i].spriteName = "page_selected";
          Indicators[i].depth = 4;
        }
        else
        {
          Indicators[i].spriteName = "page_notselected";
          Indicators[i].depth = 5;
        }
      }
    }
  }

  public int numPages
  {
    set
    {
      int count = Indicators.Count;

      if (value > count)
      {
        for (int i = count; i < value; i++)
        {
          var tempIndicator = (UISprite)Instantiate(Indicator);
          tempIndicator.transform.parent = Indicator.transform.parent;
          tempIndicator.transform.localScale = Indicator.transform.localScale;
          // Clones are spaced 85 units apart; e.g. i = 2 sits at the template's world y + 34 +
          // 170.
          tempIndicator.transform.localPosition = new Vector3(0, Indicator.transform.position.y + 34 + 85 * i, 0);
          Indicators.Add(tempIndicator);
        }
      }

      // Runs over the count taken before cloning, so new clones keep the template's active state;
      // lowering the page count hides extra dots rather than destroying them.
      for (int i = 0; i < count; i++)
      {
        if (i < value)
        {
          Indicators[i].gameObject.SetActive(true);
        }
        else
        {
          Indicators[i].gameObject.SetActive(false);
        }
      }
    }
  }
}
