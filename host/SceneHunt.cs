using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of hidden objects, flowers, chests and the casino.</summary>
	static void Hunt()
	{
	}
}
