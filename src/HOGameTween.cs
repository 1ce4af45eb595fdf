/*
 * Pops the object to full scale on Show, and on Hide shrinks it and notifies the object through
 * OnHide.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HOGameTween : ShowHideTweener 
{
	public override void Show ()
	{
		HOTween.To(transform, 0.5f,new TweenParms().Prop("localScale",  new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
	}
	
	public override void Hide ()
	{
		// Two YoyoInverse loops shrink the object and then bring it back over 0.4 s in total, and
		// only then is OnHide sent, which hiddenGameObject uses to destroy itself.
		HOTween.To(gameObject.transform, 0.2f,new TweenParms()
		           .Prop("localScale", new Vector3(0.005f, 0.005f, 0.005f))
		           .Ease(EaseType.EaseOutBack)
		           .Loops(2, LoopType.YoyoInverse)
		           .OnComplete(delegate(){ SendMessage("OnHide", SendMessageOptions.DontRequireReceiver); }));
	}
}
