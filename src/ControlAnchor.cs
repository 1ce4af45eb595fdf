using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A HUD anchor that full-screen panels (the shop) switch off while they are shown.
/// </summary>
public class ControlAnchor : MonoBehaviour
{
	private static List<ControlAnchor> anchors;

	void Awake()
	{
		if (anchors == null)
			anchors = new List<ControlAnchor>();
		anchors.Add(this);
	}

	void OnDestroy()
	{
		if (anchors != null)
			anchors.Remove(this);
	}

	/// <summary>
	/// Switches every anchor on or off except the one holding except.
	/// </summary>
	public static void EnableButThis(GameObject except, bool enable)
	{
		if (anchors == null)
			return;
		foreach (ControlAnchor anchor in anchors)
		{
			Transform t = except.transform;
			while (t != null && t != anchor.transform)
				t = t.parent;
			if (t == null)
				anchor.gameObject.SetActive(enable);
		}
	}
}
