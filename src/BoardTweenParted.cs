/*
 * Show/hide animator that flies a window in as separate pieces with HOTween while hiding the main
 * HUD elements behind it. Show starts From tweens that bring each part in from an offset to its
 * current place. The first tween to finish restores every part's recorded position, clears working
 * and sends OnShow to this object. Hide hides the center and bottom at once, restores the HUD,
 * sends OnHide immediately and then slides the two corners out. The right corner's completion
 * disables all parts and puts the corners back.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

using UnityEngine;

public class BoardTweenParted : ShowHideTweener
{ 
    public GameObject leftConerPart;
	public GameObject rightConerPart;
	public GameObject centerPart;
	public GameObject backBack;
	public GameObject bottomPart;
	/// <summary>
	/// True from Show until the first show tween completes; it blocks a second Show meanwhile and
	/// makes the later completions do nothing.
	/// </summary>
	private bool working = false;
	private List<Tweener> HideTweeners = new List<Tweener>();
	private Vector3 rightConerPartStartPos;
	private Vector3 leftConerPartStartPos;
	private Vector3 centerPartStartPos;
	private Vector3 bottomPartStartPos;
	
	private void SwitchWindowParts(bool enable)
	{
		leftConerPart.SetActive(enable);
		rightConerPart.SetActive(enable);
		centerPart.SetActive(enable);
		if(bottomPart != null)
		{
			bottomPart.SetActive(enable);
		}
	}
	
	private void SwitchBackElements(bool enable)
	{
		GUID.instance.facedQList.gameObject.SetActive(enable);
		GUID.instance.ShopButton.gameObject.SetActive(enable);
		GUID.instance.friendsButton.gameObject.SetActive(enable);
		if(enable)
		{
			HiddenObjectProcessor.instance.Show();
		}else{
			HiddenObjectProcessor.instance.Hide();
		}
	}
	
	override public void Show()
	{
		if(working == false)
		{
			working = true;
			SwitchBackElements(false);
			SwitchWindowParts(true);
			// Recorded before the From tweens so tweenComplete and tweenCompleteHide can put parts
			// back exactly, since EaseOutBack overshoots and Hide moves the corners away.
			rightConerPartStartPos = rightConerPart.transform.localPosition;
			leftConerPartStartPos = leftConerPart.transform.localPosition;
			centerPartStartPos = centerPart.transform.localPosition;
			if(bottomPart != null)
			{
				bottomPartStartPos = bottomPart.transform.localPosition;
				HOTween.From(bottomPart.transform, 0.4f, new TweenParms()
				             .Prop("localPosition", bottomPart.transform.localPosition + new Vector3(0, -100f, 0))
				             .Ease(EaseType.EaseOutBack)
					.OnComplete(delegate(){
						if(working == true)
						{
							tweenComplete();
						}}));
			}
			HOTween.From(centerPart.transform, 0.4f, new TweenParms()
			             .Prop("localPosition", centerPart.transform.localPosition + new Vector3(0, -100f, 0))
			             .Ease(EaseType.EaseOutBack).OnComplete(delegate(){
				if(working == true)
				{
					tweenComplete();
				}})
				.AutoKill(true));
			
			// Corners start 300 units out diagonally: a part resting at (0,0) starts from
			// (-300,-300) on the left and (300,-300) on the right.
			HOTween.From(leftConerPart.transform, 0.4f, new TweenParms()
			             .Prop("localPosition", leftConerPart.transform.localPosition + new Vector3(-300f, -300f, 0))
			             .Ease(EaseType.EaseOutBack)
				.OnComplete(delegate(){
					if(working == true)
					{
						tweenComplete();
					}})
				.AutoKill(true));
			
			HOTween.From(rightConerPart.transform, 0.4f, new TweenParms()
			             .Prop("localPosition", rightConerPart.transform.localPosition + new Vector3(300f, -300f, 0))
			             .Ease(EaseType.EaseOutBack)
				.OnComplete(delegate(){
					if(working == true)
					{
						tweenComplete();
					}})
				.AutoKill(true));
		}
		
	}
	
	private void tweenComplete()
	{
		if(bottomPart != null)
		{
			bottomPart.transform.localPosition  = bottomPartStartPos;
		}
		leftConerPart.transform.localPosition = leftConerPartStartPos;
		rightConerPart.transform.localPosition = rightConerPartStartPos;
		centerPart.transform.localPosition = centerPartStartPos;
		working = false;
		SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
	}
	
	private void tweenCompleteHide()
	{
		SwitchWindowParts(false);
		working = false;
		leftConerPart.transform.localPosition = leftConerPartStartPos;
		rightConerPart.transform.localPosition = rightConerPartStartPos;
	}
	
	/// <summary>
	/// Disables the parts without animating, leaves the HUD as it is and sends no OnHide.
	/// </summary>
	override public void InstantHide()
	{
		SwitchWindowParts(false);
	}
	
	override public void Hide()
	{
		centerPart.SetActive(false);
		SwitchBackElements(true);
		// Sent before the slide-out, so the owner's OnHide runs while the corners are still
		// animating.
		SendMessage("OnHide", SendMessageOptions.DontRequireReceiver);
		if(bottomPart != null)
		{
			bottomPart.SetActive(false);
		}
		HOTween.To(leftConerPart.transform, 0.4f, new TweenParms()
		           .Prop("localPosition", leftConerPart.transform.localPosition + new Vector3(-300f, -300f, 0))
		           .AutoKill(true)
		           );
        // Only this tween has a completion; the left corner has the same 0.4 s duration and
        // finishes with it.
        HOTween.To(rightConerPart.transform, 0.4f, new TweenParms()
			           .Prop("localPosition", rightConerPart.transform.localPosition + new Vector3(300f, -300f, 0))
			           .OnComplete(delegate(){ tweenCompleteHide();})
			           .AutoKill(true)
			           );
	}
}
