using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The registry of mobs by name. A villa's inhabitants are the mobs named villa + "_mob_" + slot
/// (from 1): levelUpEvent puts them into the villa's myMobs and lets those of taken slots walk.
/// </summary>
public class Mobs : MonoBehaviour
{
	public static Mobs instance;

	private Dictionary<string, EntityMOB> mobs = new Dictionary<string, EntityMOB>();

	void Awake()
	{
		instance = this;
		Player.LevelUpEvent -= levelUpEvent;
		Player.LevelUpEvent += levelUpEvent;
	}

	public void AddMob(EntityMOB mob)
	{
		mobs[mob.name] = mob;
		levelUpEvent();
	}

	public static EntityMOB getMob(string pName)
	{
		EntityMOB mob = null;
		if (instance != null)
			instance.mobs.TryGetValue(pName, out mob);
		return mob;
	}

	public static void levelUpEvent()
	{
		foreach (EntityVilla villa in Object.FindObjectsOfType<EntityVilla>())
			for (int i = 0; i < villa.workerIDs.Length; i++)
			{
				villa.myMobs[i] = getMob(villa.name + "_mob_" + (i + 1));
				if (villa.myMobs[i] != null && villa.workerIDs[i] != string.Empty)
					villa.myMobs[i].gameObject.SetActive(true);
			}
	}
}
