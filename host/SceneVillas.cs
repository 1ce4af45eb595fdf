using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of villas, inhabitants and friends.</summary>
	static void Villas()
	{
	}
}
