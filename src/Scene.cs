using UnityEngine;

/// <summary>
/// The scene root. Entities collects the mobs under it once the farm is loaded.
/// </summary>
public class Scene : MonoBehaviour {
	public static Scene instance;
	
	void Awake(){
		instance = this;
	}
}
