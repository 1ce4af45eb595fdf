// Stand-in for NGUI (the UI library): NGUITools, Localization and the DragDropRoot example script.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state) { go.SetActive(state); }
}

// NGUI's localization component; present only when the scene has one.
public class Localization : MonoBehaviour
{
	public static Localization instance;
	public string currentLanguage = "English";

	void Awake () { instance = this; }
	void OnDestroy () { if (instance == this) instance = null; }
}

// Dragged icons are parented under this object's transform.
public class DragDropRoot : MonoBehaviour
{
	public static Transform root;

	void Awake () { root = transform; }
}
