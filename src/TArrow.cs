/*
 * Single tutorial pointer driven through static members, so Awake must have run first. PlayAnim
 * shows it and starts looping HOTween animations: for one point a bobbing arrow facing down, right
 * or left, for several points a hand that fades in, taps the first point, drags through the rest
 * and fades out. Every tween goes into Tweeners so StopAllAnims can kill them before a new
 * animation or when hiding. The coordinate helpers map screen, world or GUI positions into
 * parent-local space with z at -20.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TArrow : MonoBehaviour
{
    public enum RotateType
    {
        NONE,
        FACING_RIGHT,
        FACING_LEFT
    }

    private const string CURSOR_HAND = "hand1";
    private const string CURSOR_HAND_POINT = "hand2";
    private const string CURSOR_ARROW_DOWN = "help_arrow_down";
    private const string CURSOR_ARROW_RIGHT = "help_arrow_right";

    /// <summary>
    /// Arrow sprites sit 200 units above the pivot.
    /// </summary>
    private const float ARROW_OFFSET = 200.0f;

    /// <summary>
    /// Hand sprites are shifted 90 right and 55 down from the pivot.
    /// </summary>
    private const float HAND_OFFSET_X = 90.0f;
    private const float HAND_OFFSET_Y = -55.0f;
    private const float HAND_MOVE_TIME = 0.5f;

    private const float HAND_MOVE_START_OFFSET_X = 200.0f;
    private const float HAND_MOVE_START_OFFSET_Y = -200.0f;

    public const int ANIM_CATCH = 1;
    public const int ANIM_ARROW = 2;

    public UISprite ArrowSprite;

    private static TArrow instance;
    /// <summary>
    /// Shared by all static calls; holds every running pointer tween.
    /// </summary>
    static List<IHOTweenComponent> Tweeners = new List<IHOTweenComponent>();

    public static bool waitFlag = false;

    private void Awake()
    {
        instance = this;
        // A render queue of 7500 is later than Unity's standard queues, so the pointer draws after
        // them.
        instance.ArrowSprite.material.renderQueue = 7500;
        instance.ArrowSprite.transform.localPosition = new Vector2(0, ARROW_OFFSET);
        instance.gameObject.SetActive(false);
    }
    
	public static bool visible
    {
		get { return instance.gameObject.activeSelf;}
		set 
		{
			var showHideTweener = instance.GetComponent<ShowHideTweener>();

		    // Activates first so the tweener's Show runs on an active object.
		    if (value)
		    {
			    instance.gameObject.SetActive(true);
			    if (showHideTweener)
			    {
				    showHideTweener.Show();
			    }	
			}
            else
            {
	            // Hiding always kills the animations; without a ShowHideTweener the pointer is
	            // deactivated at once, otherwise the tweener's Hide handles it.
	            StopAllAnims();
			    if (showHideTweener)
			    {
				    showHideTweener.Hide();
			    }
			    else
			    {
				    OnHide();
			    }
            }
		}
    }

    public static void SetCoord(Vector3 pos)
    {
        var coef = UIRoot.list[0].pixelSizeAdjustment;

        // Same mapping as the drop popups: y measured down from the top, scaled by
        // pixelSizeAdjustment, and z -20.
        instance.transform.localPosition = new Vector3(pos.x * coef, (pos.y - Screen.height) * coef, -20);
    }

    public static Vector3 ConvertCoord(Vector3 vec)
    {
        float coef = UIRoot.list[0].pixelSizeAdjustment;
        // World point to viewport, then pixels, then the top-anchored scaled space; a world point
        // at screen centre of 1920x1080 with coef 1 gives (960, -540, -20).
        Vector3 screenPos = Camera.main.WorldToViewportPoint(vec);
        screenPos.Scale(new Vector3(Screen.width, Screen.height, 1));
        return new Vector3(screenPos.x * coef, (screenPos.y - Screen.height) * coef, -20);
    }

	public static Vector3 ConvertGUICoord(Vector3 vec)
	{
		// Moves a world point into the parent's local space, then adds -20 minus its own z so z
		// ends at -20.
		return instance.transform.parent.InverseTransformPoint(vec) + new Vector3(0, 0, -20 - instance.transform.parent.InverseTransformPoint(vec).z);
	}

    /// <summary>
    /// Screen centre plus 250 units per step; e.g. num 1, pY 0.5, coef 1 on 1920x1080 gives (1210,
    /// -665, 0).
    /// </summary>
    public static Vector3 GetSeedCoord(float num, float pY)
    {
        float x = num * 250;
        float coef = UIRoot.list[0].pixelSizeAdjustment;
        return new Vector3(Screen.width*0.5f*coef + x, -Screen.height * 0.5f * coef - pY * 250, 0);
    }

    public static void PlayAnim(List<Vector3> coords, RotateType rotate = RotateType.NONE)
    {
        // An empty list is ignored and any current animation keeps running.
        if (coords.Count <= 0)
        {
            return;
        }

        // Old tweens are killed first so two animations never fight over the transform.
        StopAllAnims();

        visible = true;

		if (coords.Count == 1)
        {
			instance.transform.localPosition = coords[0];
			instance.ArrowSprite.color = new Color(1, 1, 1, 1);
		    switch (rotate)
		    {
		        case RotateType.FACING_RIGHT:
		            SetCursor(CURSOR_ARROW_RIGHT);
                    instance.transform.localScale = new Vector3(0.9f, 1.05f, 1);
					// Starts 400 left and 200 below the target, then swings 70 right and back
					// forever while unsquashing from (0.9, 1.05) to 1.
					instance.transform.localPosition += new Vector3(-400.0f, HAND_MOVE_START_OFFSET_Y, 0);
					var tweener = HOTween.To(instance.transform, 0.4f, new TweenParms().Prop("localPosition", instance.transform.localPosition + new Vector3(70.0f, 0.0f, 0.0f)).Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutQuad).Loops(-1, LoopType.Yoyo));
		            tweener.Play();
		            Tweeners.Add(tweener);
		            break;
		        case RotateType.FACING_LEFT:
					SetCursor(CURSOR_ARROW_RIGHT);
                    // Mirrored by negative x scale; starts 150 right of the target and swings 70
                    // left.
                    instance.transform.localScale = new Vector3(-0.9f, 1.05f, 1);
					instance.transform.localPosition += new Vector3(150.0f, HAND_MOVE_START_OFFSET_Y, 0);
					var tweenerL = HOTween.To(instance.transform, 0.4f, new TweenParms().Prop("localPosition", instance.transform.localPosition + new Vector3(-70.0f, 0.0f, 0.0f)).Prop("localScale", new Vector3(-1, 1, 1)).Ease(EaseType.EaseOutQuad).Loops(-1, LoopType.Yoyo));
		            tweenerL.Play();
		            Tweeners.Add(tweenerL);
		            break;
		        case RotateType.NONE:
					// Downward arrow bobs 70 units up from the target and back.
					SetCursor(CURSOR_ARROW_DOWN);
                    instance.transform.localScale = new Vector3(1.05f, 0.9f, 1);
		            var tweenerN = HOTween.To(instance.transform, 0.4f, new TweenParms().Prop("localPosition", instance.transform.localPosition + new Vector3(0.0f, 70.0f, 0.0f)).Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutQuad).Loops(-1, LoopType.Yoyo));
		            tweenerN.Play();
		            Tweeners.Add(tweenerN);
		            break;
		    }
		}
        else
        {
			instance.ArrowSprite.spriteName = CURSOR_HAND;
			instance.ArrowSprite.MakePixelPerfect();
			// A one-point arrow leaves the pointer squashed or mirrored; the hand is drawn unscaled.
			instance.transform.localScale = Vector3.one;
			instance.ArrowSprite.transform.localPosition = new Vector2(HAND_OFFSET_X, HAND_OFFSET_Y);
			float coef = UIRoot.list[0].pixelSizeAdjustment;
			// The hand starts invisible, 15 scaled units left of and below the first point, so it
			// slides in.
			instance.transform.localPosition = coords[0] - new Vector3(15*coef, 15*coef, 0);
            instance.ArrowSprite.color = new Color(1, 1, 1, 0);

            // Restarts forever: a 0.25 s fade-in, a 0.75 s overshooting move onto the first point,
            // a 0.07 s press, 0.5 s per further point, a 0.1 s settle and a 0.5 s fade-out.
            var mySequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
			mySequence.Insert(0.0f, HOTween.To(instance.ArrowSprite, 0.25f, new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseInOutQuad)));
            mySequence.Append(HOTween.To(instance.transform, 0.75f, new TweenParms().Prop("localPosition", coords[0]).Ease(EaseType.EaseOutBack)));
			// The 0.07 s dip 5 right and 10 down acts as the tap and switches to the pointing
			// hand.
			mySequence.Append(HOTween.To(instance.transform, 0.07f, new TweenParms().Prop("localPosition", coords[0] + new Vector3(5, -10, 0)).OnComplete(() => SetCursor(CURSOR_HAND_POINT))));
            for (int i = 1; i < coords.Count; i++)
            {
				mySequence.Append(HOTween.To(instance.transform, 0.5f, new TweenParms().Prop("localPosition", coords[i]).Ease(EaseType.EaseInOutQuad)));
            }
			// Ends where the previous step did, so it works as a short pause before the open hand
			// returns.
			mySequence.Append(HOTween.To(instance.transform, 0.1f, new TweenParms().Prop("localPosition", coords[coords.Count - 1]).Ease(EaseType.EaseInOutQuad).OnComplete(() => SetCursor(CURSOR_HAND))));
			mySequence.Append(HOTween.To(instance.ArrowSprite, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad)));
            mySequence.Play();
            Tweeners.Add(mySequence);
        }
    }

    public static void StopAllAnims()
    {
        for (int i = 0; i < Tweeners.Count; i++)
        {
            Tweeners[i].Kill();
        }
        // Clearing keeps killed tweens from being killed again on the next call.
        Tweeners.Clear();
    }

    private static void SetCursor(string cursorType, bool invert = false)
    {
        instance.ArrowSprite.spriteName = cursorType;
        instance.ArrowSprite.MakePixelPerfect();
        // Hands use the hand offset and arrows the 200-unit offset, so each sprite lines up with
        // the pivot after a swap.
        instance.ArrowSprite.transform.localPosition = cursorType == CURSOR_HAND || cursorType == CURSOR_HAND_POINT ? new Vector2(HAND_OFFSET_X, HAND_OFFSET_Y) : new Vector2(0, ARROW_OFFSET);
    }

    private static void OnHide()
    {
        instance.gameObject.SetActive(false);
    }
}
