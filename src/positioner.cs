using UnityEngine;

// A point a wandering object can claim; busy while myObject holds it.
public class positioner : MonoBehaviour
{
	public bool busy;
	public GameObject myObject;
}
