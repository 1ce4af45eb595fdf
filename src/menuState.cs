using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One choice of the seed menu: a state name (or SeedMenuContainer.harvestState), its icon, and the
/// entity offering it.
/// </summary>
public class menuState
{
	public string name;
	public string icon;
	public GameObject obj;

	public menuState(string pName, string pIcon, GameObject pObj)
	{
		name = pName;
		icon = pIcon;
		obj = pObj;
	}
}

// Seed menu order: by the level that opens the state, then by name.
public class menuStateComparer : IComparer<menuState>
{
	public int Compare(menuState a, menuState b)
	{
		int result = level(a).CompareTo(level(b));
		return result != 0 ? result : string.CompareOrdinal(a.name, b.name);
	}

	static int level(menuState st)
	{
		EntityStateType state = st.obj.GetComponent<EntityBase>().GetStateByName(st.name);
		return state != null ? state.PlayerLevel : 0;
	}
}
