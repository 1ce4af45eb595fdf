/// <summary>
/// The train station as an order giver: a tap makes its order (Quests.makeNewQuest with the station's
/// name) when it has none, and opens the train window. The order lasts until delivered.
/// </summary>
public class EntityTrain : EntityBase
{
	public static EntityTrain instance;
	public QuestType quest;

	public override bool revert { get; set; }

	public override void AfterWake()
	{
		instance = this;
	}

	public override void OnClick()
	{
		if (quest == null)
			quest = Quests.makeNewQuest(gameObject.name);
		GUID.instance.trainWindow.visible = true;
	}
}
