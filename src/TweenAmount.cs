/*
 * NGUI tweener that moves a UIFilledSprite's fillAmount from its current value to a target. Begin
 * reuses UITweener.Begin and takes the start value from the sprite; a duration of zero or less
 * jumps to the end and disables the tween.
 */
using UnityEngine;

/// <summary>
/// Tween used to change a filled sprite's fill amount.
/// </summary>
[AddComponentMenu("NGUI/Tween/Volume")]
public class TweenAmount : UITweener
{
    public float from = 0.0f;
    public float to = 1.0f;

    UIFilledSprite mSource;

    public UIFilledSprite filledSprite { set { mSource = value; } get { return mSource; } }

    public float amount { get { return filledSprite.fillAmount; } set { filledSprite.fillAmount = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Linear blend of the two ends; e.g. from 0.2 to 1 at factor 0.5 gives 0.6.
        amount = from * (1.0f - factor) + to * factor;
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenAmount Begin(GameObject go, float duration, float targetAmount)
    {
        TweenAmount comp = UITweener.Begin<TweenAmount>(go, duration);
        // The next line reads the fill amount through this sprite, so go must carry a
        // UIFilledSprite.
        comp.filledSprite = go.GetComponent<UIFilledSprite>();
        comp.from = comp.amount;
        comp.to = targetAmount;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
