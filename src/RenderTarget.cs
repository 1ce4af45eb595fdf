using UnityEngine;

/// <summary>
/// Render quality of the map view (0..1), kept in the player profile.
/// </summary>
public class RenderTarget : MonoBehaviour {
	public static RenderTarget instance;
	
	public float Quality { get; set; }
	
	void Awake(){
		instance = this;
	}
}
