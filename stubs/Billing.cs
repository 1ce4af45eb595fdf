// Stand-in for the store billing bridges (AMListener, AmazonIAPEventListener): there is no store here.
// A purchase answers unpaid: it is logged as not completed and nothing is granted. Only a test may
// set answerPaid; then purchase grants through PlayerItems.purchase(sku), as the store's success would.
using UnityEngine;

public class StoreListener : MonoBehaviour {
	public static bool answerPaid;
	
	public void purchase(string sku){
		if(answerPaid){
			PlayerItems.purchase(sku);
		}else{
			Debug.Log("purchase of " + sku + " did not complete: no store");
		}
	}
}

public class AMListener : StoreListener {
	public static AMListener instance;
	
	void Awake(){
		instance = this;
	}
}

public class AmazonIAPEventListener : StoreListener {
	public static AmazonIAPEventListener instance;
	
	void Awake(){
		instance = this;
	}
}
