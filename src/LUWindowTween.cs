/*
 * Animates a window's appearance and disappearance with HOTween and manages the full-screen
 * background shared through GUID. Show puts both containers at 1% scale, turned 180 degrees, and
 * tweens them back to rest with an overshoot. The frame starts 0.15 s after the rotate container.
 * Hide reverses this over one second and keeps its tweens so that a later Show can cancel them.
 * Only the window held in GUID.currentWindow fades and finally releases the background.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class LUWindowTween : ShowHideTweener {
		
	public Transform RotateContainer;
	public Transform FrameContainer;
	
	private List<Tweener> HideTweeners = new List<Tweener>();
	
	public override void Show(){
		// Stops an unfinished hide so its OnComplete cannot reset the transforms or clear
		// currentWindow after this window has been shown again; the half-faded background is restored.
		foreach(Tweener t in HideTweeners){
			if(!t.isComplete){
				t.Kill();
				GUID.instance.BgFill.color = Color.white;
			}
		}
		// Only a window opened over an empty screen switches the background on; a window opened
		// over another one reuses it.
		if(!GUID.currentWindow) {
			GUID.instance.BgFill.gameObject.SetActive(true);
			GUID.instance.blackScreen = true;
		}
		GUID.currentWindow = gameObject;
		
		// HOTween.To animates from the current values, so the start pose has to be set before the
		// tweens are created.
		RotateContainer.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
		RotateContainer.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		
		FrameContainer.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		FrameContainer.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);				
		
		HOTween.To(RotateContainer, 0.7f, new TweenParms().Prop("localEulerAngles", Vector3.zero).Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		HOTween.To(FrameContainer, 0.6f, new TweenParms().Prop("localEulerAngles", Vector3.zero).Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack).Delay(0.15f));
	}
	
	public override void Hide(){
		HideTweeners.Clear();
		
		if(GUID.currentWindow == gameObject){
			HideTweeners.Add(HOTween.To(GUID.instance.BgFill, 1.0f, new TweenParms().Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseInOutCirc)));
		}				
		HideTweeners.Add(HOTween.To(RotateContainer, 1.0f, new TweenParms().Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f)).Prop("localRotation", Quaternion.Euler(new Vector3(0.0f, 0.0f, 180.0f))).Ease(EaseType.EaseInBack)));
		HideTweeners.Add(HOTween.To(FrameContainer, 1.0f, new TweenParms().Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f)).Prop("localRotation", Quaternion.Euler(new Vector3(0.0f, 0.0f, 180.0f))).Ease(EaseType.EaseInBack).OnComplete(
			delegate(){
				RotateContainer.localScale = Vector3.one;
				RotateContainer.localRotation = Quaternion.identity;
				FrameContainer.localScale = Vector3.one;
				FrameContainer.localRotation = Quaternion.identity;
				// Another window may have become current while this one was closing; the
				// background then stays with that window.
				if(GUID.currentWindow == gameObject){
					GUID.instance.BgFill.color = Color.white;
					GUID.instance.BgFill.gameObject.SetActive(false);
					GUID.instance.blackScreen = false;
					GUID.currentWindow = null;
				}
				
				SendMessage("OnHide");
			}
		)));			
	}	
}
