using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of the delivery board, the car, the wharf and the ship.</summary>
	static void Delivery()
	{
	}
}
