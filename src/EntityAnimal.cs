using UnityEngine;

/// <summary>
/// A pet (a bee in its hive): fed from the seed menu, harvested like a field, and wandering between the
/// positioners of the building it sits in.
/// </summary>
public class EntityAnimal : EntityBase
{
	public override bool revert { get; set; }

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.ANIMAL;
	}

	public override void AttachToParent()
	{
		base.AttachToParent();
		RandomMove move = GetComponent<RandomMove>();
		if (move != null && transform.parent != null)
		{
			positioner[] points = transform.parent.GetComponentsInChildren<positioner>();
			if (points.Length > 0)
				move.initPoints(points, move.speed);
		}
	}

	public override void placed()
	{
		Training.changeState(EnableAction.ENTITY_PLACED_DOCK, gameObject);
		afterPlaced();
		AttachToParent();
	}
}
