/*
 * Flying icon spawned by DropContainer. DoDrop sends it along a wobbling TweenDrop path to a
 * target and may pulse the destination icon, doUse fades it while it drifts, and both destroy the
 * object when their tween finishes.
 */
using System;
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public enum DropTo
    {
        NONE,
        STORE_RED,
        STORE_BLUE,
        EXP,
        RUBY,
        COIN
    }

    public UISprite Icon;
    public UILabel Count;

    public void DoDrop(Vector3 positionTo, bool moveRight, DropTo dropTo)
    {
        var tween = TweenDrop.Begin(gameObject, 2.4f, positionTo);
        tween.method = UITweener.Method.EaseIn;
        // The sign sets which way the wobble swings; TweenDrop multiplies its bounce by this
        // value.
        tween.offset = moveRight ? -100 : 100;
        tween.eventReceiver = gameObject;

		// Only STORE_RED and EXP pulse an icon; the object is destroyed in every case.
		tween.onFinished = delegate
		{
			if (dropTo == DropTo.STORE_RED)
			{
				StoreIcon.DoTween();
			}
			if (dropTo == DropTo.EXP)
			{
				ExpIcon.DoTween();
			}
			 
			UnityEngine.Object.Destroy(gameObject);
		};
    }

    void onFinishTweenUse()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public void doUse(Vector3 positionTo)
    {
        // Icon and label fade over the same 2 s as the move, so the popup is gone when it arrives.
        TweenAlpha.Begin(Icon.gameObject, 2f, 0f);
        TweenAlpha.Begin(Count.gameObject, 2f, 0f);

        var tween = TweenPosition.Begin(gameObject, 2f, positionTo);
        tween.method = UITweener.Method.EaseOut;
        tween.eventReceiver = gameObject;
        tween.onFinished = delegate { UnityEngine.Object.Destroy(gameObject); };
    }
}
