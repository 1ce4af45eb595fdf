using UnityEngine;
using System;

// A named point of a RandomMove route.
[Serializable]
public class PathPoint2
{
	public string name;
	public GameObject point;
}
