using UnityEngine;

// A land plot that can be locked; a tap on a locked one offers to buy it for price coins.
public class closedTerrain : MonoBehaviour
{
	public int id;
	public int price;
	public bool terrainEnabled;
}
