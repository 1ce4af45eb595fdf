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
}
