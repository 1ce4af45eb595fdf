/*
 * Base for show and hide animations; TArrow.visible calls these. InstantHide falls back to the
 * animated Hide.
 */
using UnityEngine;

public abstract class ShowHideTweener : MonoBehaviour
{
    public abstract void Show();
    public abstract void Hide();

    public virtual void InstantHide()
    {
        Hide();
    }
}
