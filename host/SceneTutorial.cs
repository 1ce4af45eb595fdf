using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of the tutorial: train, mobs, comic slides, arrow and the objects its steps look up.</summary>
	static void Tutorial()
	{
	}
}
