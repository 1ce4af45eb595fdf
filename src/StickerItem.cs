/*
 * Shows one quest as a sticker: the building name, reward icons with counts, an optional time in
 * the third slot, and a done mark. Child labels and sprites are matched by name, "Label"/"LabelN"
 * and "OkIcon"/"IconN", where N is a single digit giving the slot. init stores a quest and a time
 * and reruns Awake to refill the sticker; a press, when training allows, hands it to the owning
 * container.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// предмет стикерной тетрадки
/// </summary>
public class StickerItem : MonoBehaviour
{
    public QuestType myQuest;

    /// <summary>
    /// Not read here.
    /// </summary>
    public int tab;

    public StickerItemsContainer cont;

    /// <summary>
    /// Done mark; if not assigned it is taken from the child named OkIcon.
    /// </summary>
    public GameObject ready;

    public Transform page;

    /// <summary>
    /// Hours for a timed quest; -1 (or any value up to 0) means no time slot.
    /// </summary>
    public int time = -1;


	void Awake () 
    {
        // A sticker without a quest hides itself, which is how unused pool items stay invisible.
        if (myQuest == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }

        UILabel[] labels = GetComponentsInChildren<UILabel>(true);

        foreach (UILabel label in labels)
        {
            // The plain "Label" carries the building name.
            if (label.name == "Label")
            {
                label.text = myQuest.localeBuilding();

            }
            else if ((label.name.Length == 6) && (label.name.Substring(0, 5) == "Label"))
            {
                // The one digit after "Label" picks the reward slot, e.g. "Label1" is slot 1.
                int pNum = int.Parse(label.name.Substring(5, 1));

                if (myQuest.rewardItems.Count > pNum)
                {
                    NGUITools.SetActive(label.gameObject, true);
                    label.text = myQuest.rewardItems[pNum].count.ToString();
                }
                else if (pNum == 2 && time > 0)
                {
                    NGUITools.SetActive(label.gameObject, true);
                    label.text = Clocks.HourTime(time);
                }
                else
                {
                    NGUITools.SetActive(label.gameObject, false);
                }

            }
        }

        UISprite[] icons = GetComponentsInChildren<UISprite>(true);

        foreach (UISprite icon in icons)
        {
            if (icon.name == "OkIcon")
            {
                // Visible only when the quest is done.
                NGUITools.SetActive(icon.gameObject, myQuest.isDone);

                if (!ready)
                {
                    ready = icon.gameObject;
                }
            }
            else if ((icon.name.Length == 5) && (icon.name.Substring(0, 4) == "Icon"))
            {
                // The one digit after "Icon" picks the slot, matching the labels above.
                int pNum = int.Parse(icon.name.Substring(4, 1));

                if (myQuest.rewardItems.Count > pNum)
                {
                    icon.spriteName = myQuest.rewardItems[pNum].itemName;
                    NGUITools.SetActive(icon.gameObject, true);
                }
                else if (pNum == 2 && time > 0)
                {
                    icon.spriteName = "but_ico_time";
                    NGUITools.SetActive(icon.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(icon.gameObject, false);
                }
            }



            
        }

	}

    /// <summary>
    /// инициализация предмета
    /// </summary>
    /// <param name="pItem"> _quest</param>
    public void init(QuestType pItem, int t = -1)
    {
        // time defaults to -1, so init without a time shows an untimed sticker.
        myQuest = pItem;
        time = t;
        // Awake is called again so the new quest is drawn at once.
        Awake();
    }

    public void OnPress(bool isPressed)
    {
        // Acts on press-down only, and only while training enables CAR_DESK_SWITCH.
        if (isPressed && Training.isEnabled(EnableAction.CAR_DESK_SWITCH, string.Empty))
        {
            cont.choiceItem(this);
        }
    }
}
