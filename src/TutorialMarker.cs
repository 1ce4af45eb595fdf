using UnityEngine;

/// <summary>
/// Tutorial pointer over the desk; hidden once an order can be delivered.
/// </summary>
public class TutorialMarker : MonoBehaviour
{
	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
	}
}
