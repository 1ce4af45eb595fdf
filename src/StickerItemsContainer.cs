using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Контейнер под ворох заданий
/// </summary>
public class StickerItemsContainer : MonoBehaviour
{
    // предмет который отображается
    public StickerItem StickerItem;

    // Кол-во колонок в плитке
    private const int maxCollumns = 4;

    // Ширина плитки
    public float CellWidth = 190.0f;
    // Высота плитки
    public float CellHeight = 190.0f;

    public ReqItemsContainer req;

    // список предметов с дублированием
    public List<StickerItem> itemsList = new List<StickerItem>();


    /// <summary>
    /// Верхушка списка предметов.
    /// </summary>
    public int numItems
    {
        get { return getItems().Count; }

        set
        {
            // The pool only grows; slots above value are deactivated. New slots are enabled too,
            // since a sticker without a quest hides itself in Awake.
            int existing = itemsList.Count;

            if (value > existing)
            {
                for (int i = existing; i < value; i++)
                {
                    AddNewItem();
                }
            }

            for (int i = 0; i < itemsList.Count; i++)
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

    /// <summary>
    /// Обходим молотком-дубликатором
    /// </summary>
    /// <returns></returns>
    public List<StickerItem> getItems()
    {
        List<StickerItem> ret = new List<StickerItem>();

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
    /// добавляет новый StickerItem 
    /// </summary>
    private void AddNewItem()
    {
        int ind = itemsList.Count;

        // Four columns: slot 5 lands in row 1, column 1, at (190, -190) with the default cell
        // size.
        int row = ind / maxCollumns;
        int collumn = ind - (row * maxCollumns);

        StickerItem clrItem = Object.Instantiate(StickerItem) as StickerItem;
        clrItem.transform.parent = transform;
        clrItem.transform.localScale = StickerItem.transform.localScale;

        clrItem.transform.localPosition = new Vector3(collumn * CellWidth, row * -CellHeight, 0);
        clrItem.transform.localRotation = Quaternion.identity;

        // The back-reference lets the sticker's OnPress reach choiceItem.
        clrItem.cont = this;
        itemsList.Add(clrItem);
    }

    /// <summary>
    /// Выбор предмета
    /// перебирает и возвращает все предметы на свои исходные места
    /// выделяет представляемый новым предметом
    /// выдает в окошко предметов то что выбрали
    /// </summary>
    /// <param name="pItem"></param>
    public void choiceItem(StickerItem pItem)
    {
        foreach (StickerItem item in getItems())
        {
            // Every active page snaps at once to the prefab page's position; only the chosen page
            // is then tweened 30 units up over 0.2 s.
            item.page.localPosition = StickerItem.page.localPosition;
        }

        HOTween.To(pItem.page, 0.2f, new TweenParms().Prop("localPosition", pItem.page.localPosition + new Vector3(0, 30, 0)));

        if (pItem.time < 0)
        {
            req.showQuest(pItem.myQuest);
        }
        else
        {
            req.showTimedQuest(pItem.myQuest, pItem.time);
        }

        // The singleton's quest is set too, which is the quest cancelQuest removes.
        ReqItemsContainer.instance.myQuest = pItem.myQuest;
    }

}
