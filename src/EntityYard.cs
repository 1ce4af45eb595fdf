using UnityEngine;
using System.Collections.Generic;

// A yard (coop, hive): its child entities share one seed menu.
public class EntityYard : EntityBase
{
	public override bool revert { get; set; }

	// A tap on the yard opens the shared menu of its first animal.
	public override void OnClick()
	{
		foreach (GameObject item in items)
		{
			Control.instance.ChangeCurrentTarget(item);
			Control.instance.doShowMenu();
			return;
		}
	}

	public IEnumerable<GameObject> items
	{
		get
		{
			for (int i = 0; i < transform.childCount; i++)
				if (transform.GetChild(i).GetComponent<EntityBase>() != null)
					yield return transform.GetChild(i).gameObject;
		}
	}
}
