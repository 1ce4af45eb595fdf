using UnityEngine;

/// <summary>
/// Bank tab button: the active tab is drawn at full colour, the other one dimmed.
/// </summary>
public class StoreButtonTween : MonoBehaviour
{
	public Color inactiveColor = new Color(0.6f, 0.6f, 0.6f);

	public void setStatus(bool active)
	{
		foreach (UISprite sprite in GetComponentsInChildren<UISprite>(true))
			sprite.color = active ? Color.white : inactiveColor;
	}
}
