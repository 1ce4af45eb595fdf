/*
 * On press, marks a GUI click and opens the bank on the ruby or coin tab.
 */
using UnityEngine;

public class BankOpener : MonoBehaviour
{
	public bool RubyCoin = true;
	private void OnPress(bool isPressed){
		if(isPressed)
		{
			Control.GUIClick = true;
			GUID.instance.ShowBank(RubyCoin ? "ruby" : "coin", gameObject.GetComponent<StoreButtonTween>() == null, "Bank Button" );
		}
	}
}
