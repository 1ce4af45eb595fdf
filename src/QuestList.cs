/*
 * Shows the active story quests in the HUD. The list is first built once Profile.loaded is set,
 * and rebuilt on item updates (when Training allows QUEST_CHECK) and on checkAll. A rebuild orders
 * the quests done-first, sizes the container and binds each cell to open its quest. Check also
 * reports QUEST_COMPLETE when any active quest is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HUD list of the active story quests, done ones first; an entry opens the story window.
/// </summary>
public class QuestList : MonoBehaviour
{
	public NAItemsContainer items;

	void Awake()
	{
		PlayerItems.ItemsUpdatedEvent += OnItemsUpdated;
	}

	void OnDestroy()
	{
		PlayerItems.ItemsUpdatedEvent -= OnItemsUpdated;
	}

	void Start()
	{
		StartCoroutine(InitWhenLoaded());
	}

	IEnumerator InitWhenLoaded()
	{
		while (!Profile.loaded)
			yield return null;
		init();
	}

	void OnItemsUpdated()
	{
		if (Profile.loaded && Training.isEnabled(EnableAction.QUEST_CHECK))
			checkAll();
	}

	public void init()
	{
		List<StoryQuest> quests = StoryList.instance.getActiveQuests();
		// Done quests come first and the rest follow in list order; for example, [A, B done, C]
		// becomes [B, A, C].
		List<StoryQuest> ordered = quests.FindAll(q => q.checkDone());
		quests.RemoveAll(q => ordered.Contains(q));
		ordered.AddRange(quests);

		items.numItems = ordered.Count;
		List<NAItem> cells = items.getItems();
		for (int i = 0; i < cells.Count; i++)
		{
			StoryQuest quest = ordered[i];
			int state = quest.getState();
			cells[i].init(quest.questgiver, state == 3 ? Language.GetValue("QUEST_DONE") : state == 2 ? Language.GetValue("QUEST_NEW") : string.Empty);
			// quest is declared inside the loop, so each delegate opens its own quest.
			cells[i].button.GetComponent<ButtonClick>().clickAction = delegate { Open(quest); };
		}
	}

	void Open(StoryQuest quest)
	{
		// The tutorial key is "done" for a finished quest, otherwise the quest's name.
		if (!Training.isEnabled(EnableAction.QUEST_OPEN, quest.checkDone() ? "done" : quest.name))
			return;
		GUID.instance.showStory(quest);
		Training.changeState(EnableAction.QUEST_OPEN);
	}

	public List<NAItem> getItems()
	{
		return items.getItems();
	}

	/// <summary>
	/// Re-checks the quests after delay seconds (0 = now): refreshes the list and reports a
	/// finished quest to the tutorial.
	/// </summary>
	public void checkAll(int delay = 0)
	{
		// A delayed check needs an active object to run its coroutine; otherwise it checks at
		// once.
		if (delay > 0 && gameObject.activeInHierarchy)
			StartCoroutine(CheckLater(delay));
		else
			Check();
	}

	IEnumerator CheckLater(int delay)
	{
		yield return new WaitForSeconds(delay);
		Check();
	}

	void Check()
	{
		init();
		if (StoryList.instance.getActiveQuests().Exists(q => q.checkDone()))
			Training.changeState(EnableAction.QUEST_COMPLETE);
	}
}
