// Stand-in for NGUI (the UI library): panels, roots, anchors, the UI camera, scroll panels and popup lists.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIAnchor : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	// The stand-in's UI units are screen pixels.
	public float pixelSizeAdjustment { get { return 1f; } }

	void OnEnable () { list.Add(this); }
	void OnDisable () { list.Remove(this); }
}

public class UICamera : MonoBehaviour
{
	// Touch input has no pointer hovering over an object.
	public static bool IsHighlighted (GameObject go) { return false; }
}

public class UIDraggablePanel : MonoBehaviour
{
	// Nothing scrolls the panel in the stand-in, so it is always at its start position.
	public void ResetPosition () { }
}

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange (string item);

	public GameObject eventReceiver;
	public OnSelectionChange onSelectionChange;
	string mSelectedItem = "";

	// Choosing another entry tells onSelectionChange.
	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (onSelectionChange != null) onSelectionChange(value);
		}
	}
}
