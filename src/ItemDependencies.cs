using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which entities make an item, from the drops of the prefabs' states.
/// </summary>
public static class ItemDependencies {
	/// <summary>
	/// Names of the prefabs with a state that drops the item, in Entities.prefabs order; null when
	/// none does.
	/// </summary>
	public static string[] FindProducers(string item){
		List<string> producers = new List<string>();
		foreach(GameObject prefab in Entities.instance.prefabs){
			EntityBase entity = prefab == null ? null : prefab.GetComponent<EntityBase>();
			if(entity == null || entity.states == null){
				continue;
			}
			foreach(EntityStateType state in entity.states){
				if(state.IsDroppingItem(item)){
					producers.Add(prefab.name);
					break;
				}
			}
		}
		return producers.Count > 0 ? producers.ToArray() : null;
	}
}
