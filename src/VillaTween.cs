/*
 * Animates a villa window in and out. Show hides the background HUD elements, enables the corner
 * and bottom parts and tweens them from offset positions into place, optionally covering the
 * screen with a fill. Hide restores the HUD and disables the parts at once, with no animation. The
 * working flag blocks a second Show until the first animation finishes, and tweenComplete restores
 * the recorded start positions and sends OnShow to the window's own scripts. InstantHide only
 * disables the parts and leaves the HUD hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class VillaTween : ShowHideTweener {
	public GameObject leftConerPart;
	public GameObject rightConerPart;
	public GameObject bottomPart;
	public bool blackBack = false;

	private List<Tweener> HideTweeners = new List<Tweener>();
	/// <summary>
	/// This flag is true from Show until the first tween completes. Every tween's completion checks
	/// it, so only the first one to finish runs tweenComplete.
	/// </summary>
	private bool working = false;
	private Vector3 rightConerPartStartPos;
	private Vector3 leftConerPartStartPos;
	private Vector3 bottomPartStartPos;

	private void SwitchWindowParts(bool enable){
		leftConerPart.SetActive(enable);
		rightConerPart.SetActive(enable);
		if (bottomPart != null)
			bottomPart.SetActive(enable);
	}

	private void SwitchBackElements(bool enable){
		GUID.instance.facedQList.gameObject.SetActive (enable);
		GUID.instance.ShopButton.gameObject.SetActive (enable);
		GUID.instance.friendsButton.gameObject.SetActive (enable);
		if (enable)
			HiddenObjectProcessor.instance.Show ();
		else
			HiddenObjectProcessor.instance.Hide ();
	}

	public override void Show(){
		if (!working) {
			working = true;
			SwitchBackElements (false);
			SwitchWindowParts (true);
			// Start positions are recorded before tweening so that tweenComplete can snap every
			// part back to them.
			rightConerPartStartPos = rightConerPart.transform.localPosition;
			leftConerPartStartPos = leftConerPart.transform.localPosition;
			if (bottomPart != null) {
				bottomPartStartPos = bottomPart.transform.localPosition;
				// HOTween.From animates from the given offset to the current position, so the
				// bottom part rises from 100 units below.
				HOTween.From (bottomPart.transform, 0.4f, new TweenParms ().Prop ("localPosition", bottomPart.transform.localPosition + new Vector3 (0, -100, 0)).Ease (EaseType.EaseOutElastic).OnComplete (() => {if (working) tweenComplete ();}));
			}
			// The left corner comes in from 300 left and 300 below, and the right corner from 300
			// right and 300 below, each with an elastic ease over 0.4 s.
			HOTween.From (leftConerPart.transform, 0.4f, new TweenParms().Prop("localPosition",leftConerPart.transform.localPosition + new Vector3(-300, -300, 0)).Ease(EaseType.EaseOutElastic).OnComplete(() => {if (working) tweenComplete();}));
			HOTween.From (rightConerPart.transform, 0.4f, new TweenParms().Prop("localPosition", rightConerPart.transform.localPosition + new Vector3(300, -300, 0)).Ease(EaseType.EaseOutElastic).OnComplete(() => {if (working) tweenComplete();}));
			if (blackBack) {
				GUID.instance.BgFill.gameObject.SetActive (true);
				GUID.instance.blackScreen = true;
				GUID.instance.BgFill.color = Color.white;
			}
		}
	}

	private void tweenComplete(){
		working = false;
		leftConerPart.transform.localPosition = leftConerPartStartPos;
		rightConerPart.transform.localPosition = rightConerPartStartPos;
		if (bottomPart != null)
			bottomPart.transform.localPosition = bottomPartStartPos;
		// SendMessage reaches OnShow on any script on this object, and DontRequireReceiver avoids
		// an error when none defines it.
		SendMessage ("OnShow", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only the parts are disabled: the HUD stays hidden and no OnHide is sent. VillaWindow uses
	/// this when it opens the upgrade window.
	/// </summary>
	public override void InstantHide(){
		SwitchWindowParts (false);
	}

	/// <summary>
	/// There is no closing animation. The HUD and parts switch at once, and the OnHide receiver is
	/// left to deactivate the window.
	/// </summary>
	public override void Hide(){
		SwitchBackElements (true);
		SwitchWindowParts (false);
		SendMessage ("OnHide", SendMessageOptions.DontRequireReceiver);
		if (blackBack)
		{
			GUID.instance.BgFill.gameObject.SetActive(false);
			GUID.instance.blackScreen = false;
			GUID.instance.BgFill.color = Color.white;
		}
	}
}
