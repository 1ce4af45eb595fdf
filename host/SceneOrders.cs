using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of orders, story quests and build quests.</summary>
	static void Orders()
	{
	}
}
