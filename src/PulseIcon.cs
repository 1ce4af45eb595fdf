using UnityEngine;
using Holoville.HOTween;

// HUD icon that pulses when a flying item reaches it (ExpIcon, StoreIcon).
public class PulseIcon : MonoBehaviour
{
	private Vector3 baseScale;

	protected virtual void Awake()
	{
		baseScale = transform.localScale;
	}

	protected static void Pulse(PulseIcon icon)
	{
		if (icon == null)
			return;
		foreach (Tweener t in HOTween.GetTweenersByTarget(icon.transform, false))
			t.Kill();
		icon.transform.localScale = icon.baseScale;
		HOTween.To(icon.transform, 0.15f, new TweenParms().Prop("localScale", icon.baseScale * 1.2f).Loops(2, LoopType.Yoyo));
	}
}
