/*
 * Lays out six task slots and tracks how many are unlocked. TaskItemsPos holds slot positions and
 * a background scale per template; GetTemplate returns SIX for any count, so every slot and the
 * extend button read the same table. TaskItemsContainer clones six TaskItem slots on Awake at
 * positions 0 to 5. Setting numItems reactivates all slots, counts the locked ones into a static
 * shared by every instance, hides the first locked slot and moves the extend button to its place.
 * getItems returns the active slots, which TaskMenu fills in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskItemsPos
{
    public enum TASK_ITEMS_TEMPLATE: int 
    {
        SIX = 6
    }
    
    public Vector3[] itemPositions;
    public Vector3 backScale;
    public Vector3 boostPosition;
    
    public TaskItemsPos(Vector3[] n_itemPositions, Vector3 n_backScale, Vector3 n_boostPosition)
    {
        itemPositions = n_itemPositions;
        backScale = n_backScale;
        boostPosition = n_boostPosition;        
    }
    
    public static TASK_ITEMS_TEMPLATE GetTemplate(int itemsCount)
    {
		return TASK_ITEMS_TEMPLATE.SIX;
    }
    
    public static TaskItemsPos GetData(TASK_ITEMS_TEMPLATE template)
    {
        switch(template)
        {		
			case TASK_ITEMS_TEMPLATE.SIX:
				
				return new TaskItemsPos(
				
					new Vector3[]
						{
            				new Vector3(152.4414f, 199.3438f, 0f),
            				new Vector3(4.695313f, 23.44531f, 0f),
            				new Vector3(202.8633f, 15.23828f, 0f),
            				new Vector3(15.25391f, -163.0039f, 0f),
            				new Vector3(210.3711f, -180.418f, 0f),
            				new Vector3(78.57816f, -341.2422f, 0f),
            				new Vector3(0f, 0f, 0f)
						},
						
						new Vector3(0.7421749f, 0.9818307f, 1), //backScale
						new Vector3(0, 0, 0) // boostPosition                            
				);
		}
		
		// Any template other than SIX ends here and returns null.
		Debug.Log("Task menu init error.");
		return null;
	}
}

public class TaskItemsContainer : MonoBehaviour
{
    public const int MAX_SLOTS_COUNT = 6;
    
    /// <summary>
    /// Static, so the last numItems set by any container decides NonActiveCount for all of them.
    /// </summary>
    private static int nonActive = 0;
    public static int NonActiveCount
    {
        get 
        {
            return nonActive;
        }
    }
    
    public TaskItem TaskItem;
    public Transform ExtendButton;
    private List<TaskItem> itemsList = new List<TaskItem>();
    
    void Awake()
    {
        for (int i = 0; i < MAX_SLOTS_COUNT; ++i)
            AddNewItem();
    }
    
    public int numItems
    {
        get { return MAX_SLOTS_COUNT - nonActive; }
        set 
        { 
            // For value 4: nonActive becomes 2, the button moves to position 4 and slot 4 is
            // hidden while slot 5 stays active; a value of 6 or more leaves nonActive at 0 and all
            // six slots shown.
            nonActive = 0;
            for (int i = 0; i < MAX_SLOTS_COUNT; ++i)
            {
                itemsList[i].gameObject.SetActive(true);
                
                if (i >= value)
                    ++nonActive;
            }
                        
            if (nonActive != 0)
            {
                ExtendButton.localPosition = TaskItemsPos.GetData(TaskItemsPos.GetTemplate(MAX_SLOTS_COUNT)).itemPositions[(MAX_SLOTS_COUNT - nonActive)];
                itemsList[MAX_SLOTS_COUNT - nonActive].gameObject.SetActive(false);
            }
        }
    }
    
    public List<TaskItem> getItems()
    {
        List<TaskItem> result = new List<TaskItem>();
        for (int i = 0, cnt = itemsList.Count; i < cnt; ++i)
        {
            if (itemsList[i].gameObject.activeSelf)
            {
                result.Add(itemsList[i]);
            }
        }
        return result;
    }
    
    private void AddNewItem()
    {
        int currItemsCount = itemsList.Count; 
        TaskItem item = Instantiate(TaskItem) as TaskItem;
        item.transform.parent = transform;
        item.transform.localScale = TaskItem.transform.localScale;
        // Slot n gets position n, since the template ignores the count.
        item.transform.localPosition = TaskItemsPos.GetData(TaskItemsPos.GetTemplate(currItemsCount)).itemPositions[currItemsCount];
        itemsList.Add(item);
    }
}
