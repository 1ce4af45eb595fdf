// Stand-in for NGUI (the UI library): NGUITools, Localization, UILocalize and the DragDropRoot example script.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state) { go.SetActive(state); }
}

// NGUI's localization component; present only when the scene has one.
public class Localization : MonoBehaviour
{
	public static Localization instance;
	string mLanguage = "English";

	// Another language tells the shown labels (OnLocalize), as NGUI does.
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			EngineHost.Broadcast("OnLocalize", this);
		}
	}

	void Awake () { instance = this; }
	void OnDestroy () { if (instance == this) instance = null; }
}

// NGUI's UILocalize: the scene's label of a language key, set again when shown and on OnLocalize. The texts
// are the game's own (Language), which SwitchLanguage loads before it sets Localization's language.
public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable () { OnLocalize(null); }
	void OnLocalize (Localization loc) { GetComponent<UILabel>().text = Language.GetValue(key); }
}

// Dragged icons are parented under this object's transform.
public class DragDropRoot : MonoBehaviour
{
	public static Transform root;

	void Awake () { root = transform; }
}
