using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of the build shop, the bank and the town shop.</summary>
	static void Shops()
	{
	}
}
