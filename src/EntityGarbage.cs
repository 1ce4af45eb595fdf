using UnityEngine;

/// <summary>
/// A tree, stone or bush to clear: its ready state names the tool (requiredItems, iconName) that the
/// seed menu offers. Clearing pays the tool, drops the state's items and removes the object for good.
/// Never saved; the deletion list keeps it from coming back.
/// </summary>
public class EntityGarbage : EntityBase
{
	public override bool revert { get; set; }

	public override void harvest()
	{
		if (ActionState() != PlaintState.READY)
			return;
		if (!PlayerItems.Enought(currentState.requiredItems))
		{
			notEnough(currentState.requiredItems, "garbage");
			return;
		}
		PlayerItems.pay(currentState.requiredItems, gameObject);
		drop();
		Training.changeState(EnableAction.ENTITY_HARVEST, gameObject);
		Entities.addDel(ID);
		Sections.changed = true;
		Entities.DestroyEntity(gameObject);
	}

	public override JSONObject Serialize()
	{
		return null;
	}
}
