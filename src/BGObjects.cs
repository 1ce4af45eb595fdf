using UnityEngine;

/// <summary>
/// Background decoration. Each smoke[i] shows once the player has reached smokeLevel[i].
/// </summary>
public class BGObjects : MonoBehaviour {
	public static BGObjects instance;
	public GameObject[] smoke;
	public int[] smokeLevel;
	
	void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// Does nothing in a scene without background objects.
	/// </summary>
	public static void resetSmoke(){
		if(!instance){
			return;
		}
		for(int i = 0; i < instance.smoke.Length; i++){
			instance.smoke[i].SetActive(Player.instance.level >= instance.smokeLevel[i]);
		}
	}
}
