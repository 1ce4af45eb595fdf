/*
 * Component whose only content is a public Transform field, parentObject.
 */
using UnityEngine;

public class parenter : MonoBehaviour
{
	public Transform parentObject;
}
