// Stand-in for NGUI (the UI library): panels, roots, anchors, the UI camera, scroll panels, popup lists and event listeners.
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

	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public OnSelectionChange onSelectionChange;
	string mSelectedItem = "";
	GameObject mChild;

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

	// A tap opens the entries, a label each under the list; a tap on one picks it and closes them.
	void OnClick ()
	{
		if (mChild != null) return;
		mChild = new GameObject("Drop-down List");
		mChild.transform.SetParent(transform, false);
		foreach (string item in items)
		{
			GameObject go = new GameObject(item);
			go.transform.SetParent(mChild.transform, false);
			go.AddComponent<UILabel>().text = item;
			go.AddComponent<UIEventListener>().onClick = OnItemClick;
		}
	}

	void OnItemClick (GameObject go)
	{
		Destroy(mChild);
		selection = go.name;
	}
}

// Forwards a widget's click to a delegate.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate (GameObject go);

	public VoidDelegate onClick;

	void OnClick () { if (onClick != null) onClick(gameObject); }
}
