using UnityEngine;

/// <summary>
/// The component has no behaviour; both callbacks are empty.
/// </summary>
public class ScaleButtonTween : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
