/*
 * Shows a loading overlay: show hides the listed UI anchors, activates the overlay and disables
 * control, and hide restores them and notifies Control.
 */
using UnityEngine;
using System.Collections;

public class preloader : MonoBehaviour {
	public static preloader instance;
		
	public UITexture texture;
	
    public UIAnchor[] disabling;
	
	public int Value {
		get {
			return 0;
		}
		set {
		}
	}
	
	public void Start() {
		instance = this;
	}
	
	public void show(){
        enableAnchors(false);		
		gameObject.SetActive(true);
		Control.Disable();
	}
	
	public void hide(){
		enableAnchors(true);
		Control.Enable();
		gameObject.SetActive(false);
		Control.instance.OnPreloaderDisabled();
	}
	
	IEnumerator delayedHider(){	
        yield return null;
        enableAnchors(true);
		Control.Enable();
		gameObject.SetActive(false);
		Control.instance.OnPreloaderDisabled();
	}
	
	/// <summary>
	/// Every anchor in disabling is switched together, so each entry must be assigned.
	/// </summary>
	private void enableAnchors(bool pEna) {
		foreach(UIAnchor anchor in disabling) {
			anchor.gameObject.SetActive(pEna);		
		}		
	}
}
