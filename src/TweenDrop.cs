/*
 * NGUI tweener that moves a transform in a straight line from its current local position to a
 * target, adding a decaying wobble to both x and y scaled by offset. DropItem uses it for flying
 * pickups.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Drop")]
public class TweenDrop : UITweener
{
    public Vector3 from;
    public Vector3 to;
		
    const float amplitude = 5f;
    public int offset;
    Transform mTrans;
    const float TwoPi = (float)(Math.PI * 2);

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    protected override void OnUpdate (float factor, bool isFinished)
    {
        // The bounce is 5 * 2^(-10c) * sin(c * factor * 2π / (factor + 0.001)); the 0.001 keeps
        // the divisor above zero at factor 0. At factor 0.5 it is about 0.88, so offset -100
        // shifts the icon about -88 on both axes; at factor 1 it is about 0.0005, so the icon ends
        // almost exactly at the target.
        float c = factor * 0.5f;
        const float tc  = 0.001f;

        float p = factor + tc;

        float bounceRt = amplitude * Mathf.Pow(2, -10f * c) * Mathf.Sin( c * factor*TwoPi / p );

		cachedTransform.localPosition = from * (1.0f - factor) + to * factor +  new Vector3(bounceRt * offset, bounceRt * offset, 0);
	}

    public static TweenDrop Begin (GameObject go, float duration, Vector3 pos)
    {
        TweenDrop comp = UITweener.Begin<TweenDrop>(go, duration);
        // The start is the object's local position when the tween begins.
        comp.from = comp.position;
        comp.to = pos;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }
}
