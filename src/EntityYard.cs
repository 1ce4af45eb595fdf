using UnityEngine;
using System.Collections.Generic;

// A yard (coop, hive): its child entities share one seed menu.
public class EntityYard : EntityBase
{
	public override bool revert { get; set; }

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
