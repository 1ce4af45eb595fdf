using UnityEngine;

// The land plots: enTerrs[id] is true for an open plot (plot 0 is the farm itself).
public class Terrains : MonoBehaviour
{
	public static Terrains instance;
	public bool[] enTerrs = new bool[] { true };

	void Awake()
	{
		instance = this;
	}

	// Marks the closed plots under this object from enTerrs; open ones stop catching taps.
	public void disableColliders()
	{
		foreach (closedTerrain terrain in GetComponentsInChildren<closedTerrain>(true))
		{
			terrain.terrainEnabled = terrain.id < enTerrs.Length && enTerrs[terrain.id];
			if (terrain.collider != null)
				terrain.collider.enabled = !terrain.terrainEnabled;
		}
	}

	public closedTerrain getTerrain(int id)
	{
		foreach (closedTerrain terrain in GetComponentsInChildren<closedTerrain>(true))
			if (terrain.id == id)
				return terrain;
		return null;
	}

	// The open plots' ids, comma separated.
	public string Serialize()
	{
		string open = string.Empty;
		for (int i = 0; i < enTerrs.Length; i++)
			if (enTerrs[i])
				open += i + ",";
		return open;
	}

	public void Unserialize(string open)
	{
		foreach (string id in open.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
			enTerrs[int.Parse(id)] = true;
	}
}
