/*
 * One sell slot showing an item icon and count; clicking asks TownShop to remove that item when
 * the tutorial allows it.
 */
using UnityEngine;

public class Slot : MonoBehaviour
{
    public UILabel num;
    public UISprite icon;

    public void init(string name, int count = 0)
    {
        // A null name hides icon and count and clears the sprite, leaving the slot blank.
        if (name == null)
        {
            num.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
            icon.spriteName = name;
            return;
        }

        // Visibility is checked through the label alone, and both parts are turned back on
        // together.
        if (!num.gameObject.activeSelf)
        {
            num.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
        }    
        
        icon.spriteName = name;
        icon.MakePixelPerfect();
        num.text = count.ToString();
    }

    private void OnClick()
    {
        if (Training.isEnabled(EnableAction.SHOP_REMOVE))
        {
            TownShop.instance.removeFromSell(icon.spriteName);
        }
    }
}
