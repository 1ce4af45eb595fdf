using UnityEngine;
using Holoville.HOTween;

// HUD icon that pulses when a flying item reaches it.
public class ExpIcon : MonoBehaviour
{
	private static ExpIcon instance;
	private Vector3 baseScale;

	void Awake()
	{
		instance = this;
		baseScale = transform.localScale;
	}

	public static void DoTween()
	{
		if (instance == null)
			return;
		foreach (Tweener t in HOTween.GetTweenersByTarget(instance.transform, false))
			t.Kill();
		instance.transform.localScale = instance.baseScale;
		HOTween.To(instance.transform, 0.15f, new TweenParms().Prop("localScale", instance.baseScale * 1.2f).Loops(2, LoopType.Yoyo));
	}
}
