using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of windows of GUID and their parts.</summary>
	static void Windows()
	{
	}
}
