/*
 * Shows one required item of a quest: its icon, the count the player holds and the count needed,
 * marked done when enough is held.
 */
using UnityEngine;

public class ReqItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel count;
    public UILabel reqCount;

    public UISprite done;


    public void init(QuestItem pItem)
    {
        NGUITools.SetActive(done.gameObject, true);
        icon.spriteName = pItem.itemName;
        icon.MakePixelPerfect();

        // Enough held shows the done mark and a white count; otherwise the mark hides and the
        // count turns reddish, e.g. count 5 and haveCount 3 gives "5 /" and a reddish "3".
        if (pItem.haveCount >= pItem.count)
        {
            NGUITools.SetActive(done.gameObject, true);
            count.color = Color.white;
        }
        else
        {
            NGUITools.SetActive(done.gameObject, false);
            count.color = new Color(1, 0.2f, 0, 1);
        }

        reqCount.text = pItem.count.ToString() + " /";
        count.text = pItem.haveCount.ToString();
    }
}
