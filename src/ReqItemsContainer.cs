/*
 * Shows the details of a chosen quest: a grid of required items, reward icons with counts, an
 * optional time, a cancel button and the building name. Required items come from a pool of ReqItem
 * clones that only grows; numItems activates as many as the quest needs and hides the rest, and
 * getItems returns the active ones in pool order. showQuest fills everything from a QuestType, and
 * showTimedQuest sets the time icon and label first and then calls it. cancelQuest removes the
 * stored quest and then refreshes the quest list, the desk flags and the board.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// контейнер для требуемых предметов
/// </summary>
public class ReqItemsContainer : MonoBehaviour
{
    /// <summary>
    /// Template cloned for each grid cell; clones copy its local scale.
    /// </summary>
    public ReqItem ReqItem;
    public static ReqItemsContainer instance;

    // Кол-во колонок в плитке
    private const int maxCollumns = 3;

    // Первый - вознаграждение
    public UISprite[] rewardIcons;
    // Второй - кол-во часов
    public UISprite timeIcon;

    /// <summary>
    /// Paired with rewardIcons by index, so it must hold at least as many labels.
    /// </summary>
    public UILabel[] rewLabels;
    public UILabel timeLabel;

    // Ветка выполнения квеста
    public GameObject OkButton;

    // Ветка отклонения квестов
    public GameObject CancelButton;

    public UILabel label;

    // Ширина плитки
    public float CellWidth = 190.0f;
    // Высота плитки
    public float CellHeight = 190.0f;

    public QuestType myQuest;

    // список предметов с дублированием
    private List<ReqItem> itemsList = new List<ReqItem>();

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Верхушка списка предметов.
    /// </summary>
    public int numItems
    {
        // Counts only active pool items, not the pool size.
        get { return getItems().Count; }

        set
        {
            // Existing items keep their place; only new ones are added at the end, so grid
            // positions stay stable.
            int existing = itemsList.Count;

            if (value > existing)
            {
                for (int i = existing; i < value; i++)
                {
                    AddNewItem();
                }
            }

            // Items below value are shown and the rest hidden, e.g. a pool of 5 set to 2 leaves
            // items 0 and 1 active.
            for (int i = 0; i < existing; i++)
            {
                if (i < value)
                {
                    itemsList[i].gameObject.SetActive(true);
                }
                else
                {
                    itemsList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    // Обходим молотком-дубликатором
    public List<ReqItem> getItems()
    {
        // Keeps pool order, so the i-th result lines up with the i-th required item in showQuest.
        List<ReqItem> ret = new List<ReqItem>();

        for (int i = 0; i < itemsList.Count; i++)
        {
            if (itemsList[i].gameObject.activeSelf)
            {
                ret.Add(itemsList[i]);
            }
        }

        return ret;
    }

    /// <summary>
    /// добавляет новый ReqItem
    /// </summary>
    private void AddNewItem()
    {
        // The new item's index in the pool decides its cell.
        int ind = itemsList.Count;

        // Row-major layout over 3 columns: index 4 gives row 1, column 1, placed at (190, -190)
        // with the default cell size.
        int row = ind / maxCollumns;
        int collumn = ind - (row * maxCollumns);

        ReqItem item = Object.Instantiate(ReqItem) as ReqItem;
        // Parented to the container so the grid offsets are local to it.
        item.transform.parent = transform;
        item.transform.localScale = ReqItem.transform.localScale;

        item.transform.localPosition = new Vector3(collumn * CellWidth, row * -CellHeight, 0);
        item.transform.localRotation = Quaternion.identity;

        itemsList.Add(item);
    }

    public void showTimedQuest(QuestType pQuest, int time)
    {
        timeIcon.spriteName = "but_ico_time";
        timeLabel.text = Clocks.HourTime(time);
        showQuest(pQuest);
    }

    public void showQuest(QuestType pQuest)
    {
        myQuest = pQuest;

        // Sizing the pool first ensures getItems below returns one item per required item.
        numItems = pQuest.requiredItems.Count;

        // Reward slots past the quest's reward count are hidden, so a quest with one reward shows
        // only slot 0.
        for (int i = 0; i < rewardIcons.Length; i++)
        {
            if (i < pQuest.rewardItems.Count)
            {

                NGUITools.SetActive(rewardIcons[i].gameObject, true);
                NGUITools.SetActive(rewLabels[i].gameObject, true);

                rewardIcons[i].spriteName = pQuest.rewardItems[i].itemName;
                rewLabels[i].text = pQuest.rewardItems[i].count.ToString();
            }
            else
            {
                NGUITools.SetActive(rewardIcons[i].gameObject, false);
                NGUITools.SetActive(rewLabels[i].gameObject, false);
            }

        }

        List<ReqItem> activeItems = getItems();

        for (int i = 0; i < activeItems.Count; i++)
        {
            // Pairs each active item with the required item at the same index.
            activeItems[i].init(pQuest.requiredItems[i]);
        }

        // The cancel button, when set, is hidden for quests already under way.
        if (CancelButton)
        {
            NGUITools.SetActive(CancelButton, !pQuest.onWay);
        }

        if (label)
        {
            label.text = pQuest.localeBuilding();
        }
    }

    /// <summary>
    /// Runs on the stored myQuest, which showQuest or a sticker choice sets beforehand.
    /// </summary>
    public void cancelQuest()
    {
        Quests.delQuest(myQuest);
        Quests.instance.fillQuests();
        // The desk flags are rechecked after the list is refilled, so they reflect the quests
        // left.
        DeskBuilding.instance.check();
        Board.instance.visible = true;
    }
}
