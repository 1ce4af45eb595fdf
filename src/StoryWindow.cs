using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One story quest: a row per request (with ruby-buy and find buttons) and the reward. Closing a
/// finished quest (StoryClose.completer) hands out the reward through completeQuest.
/// </summary>
public class StoryWindow : GUIWindow
{
	public NAItemsContainer requests;
	public NAItemsContainer rewards;
	public StoryClose closer;

	private StoryQuest quest;

	public void init(StoryQuest pQuest)
	{
		quest = pQuest;
	}

	protected override void Prepare()
	{
		base.Prepare();
		quest.seen = true;
		StoryList.rebuild = true;
		GUID.instance.facedQList.init();
		title.text = Language.GetValue(quest.name);
		text.text = Language.GetValue(quest.name + "_DESC");
		requests.numItems = quest.request.Length;
		List<NAItem> rows = requests.getItems();
		for (int i = 0; i < rows.Count; i++)
			((NAItemQuest)rows[i]).init(quest, i, quest.request[i].Buy, Refresh);
		rewards.numItems = quest.reward.Length;
		List<NAItem> cells = rewards.getItems();
		for (int i = 0; i < cells.Count; i++)
			cells[i].init(quest.reward[i].typeName, quest.reward[i].count);
		Refresh();
	}

	void Refresh()
	{
		closer.completer = quest.checkDone();
		StoryList.rebuild = true;
	}

	public void completeQuest()
	{
		// A negative value ends the quest and unlocks the quests that name it as parent. It is set
		// first so the item events of the reward no longer see this quest as active.
		quest.isComplete = -1;
		foreach (ItemPrice ip in quest.reward)
			PlayerItems.AddItem(ip.typeName, ip.count, null, false, true);
		StoryList.rebuild = true;
		Training.changeState(EnableAction.QUEST_GOTREWARD);
		GUID.instance.facedQList.init();
	}
}
