using UnityEngine;

// A treasure chest on the map and what it gives.
public class chestObject : MonoBehaviour
{
	public string item = "coin";
	public int count = 10;
}
