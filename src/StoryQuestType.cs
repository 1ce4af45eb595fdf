/// <summary>
/// Kind of a story quest request (StoryItem.myType). Serialized in scene data, so the order stays.
/// </summary>
public enum StoryQuestType {
	ENTITY,
	GETITEM,
	STATE,
	TOWNSTATE,
	SPENDITEM,
	SPEEDUP
}
