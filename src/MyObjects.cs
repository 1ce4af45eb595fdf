using UnityEngine;

/// <summary>
/// On the order desk: the villas that give orders. They are looked up each time, so villas loaded
/// from the save or the default farm are included.
/// </summary>
public class MyObjects : MonoBehaviour {
	public GameObject[] gameObjects {
		get {
			EntityVilla[] villas = FindObjectsOfType<EntityVilla>();
			GameObject[] result = new GameObject[villas.Length];
			for(int i = 0; i < villas.Length; i++){
				result[i] = villas[i].gameObject;
			}
			return result;
		}
	}
	
	/// <summary>
	/// Null when no villa has that name.
	/// </summary>
	public GameObject GetByName(string name){
		foreach(GameObject go in gameObjects){
			if(go.name == name){
				return go;
			}
		}
		return null;
	}
}
