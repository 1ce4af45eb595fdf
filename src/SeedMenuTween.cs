using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Show-in effect: widgets fade from 0.3 alpha while the arrow and container slide in. The end
/// state is restored whether the tweens or the 1 s timer finish first.
/// </summary>
public class SeedMenuTween : ShowHideTweener 
{
	public Transform Arrow;
	public Transform Container;
	
	Vector3 arrowPos;
	Vector3 contPos;
	
	bool working;
	float tm;
	
	/// <summary>
	/// The widgets Show faded, and their alphas at the same index. The restore step looks each widget
	/// up, as a drag or a page turn during the show changes which widgets are active.
	/// </summary>
	UIWidget[] fadedWidgets;
	float[] widgetsAlpha;
	
	void Update()
	{
		if (working && tm > 0)
		{
			tm -= Time.deltaTime;
			if (tm <= 0)
			{
				tweenComplete();
			}
		}
	}

	public override void Show()
	{
		// можем анимировать только если жива
		if (!working)
		{
			working = true;
			arrowPos = Arrow.localPosition;
			contPos = Container.localPosition;
			
			// Fallback timer, so the completion step still runs if neither tween reports
			// completion.
			tm = 1.0f;

			// box2d bug
			UIWidget[] allWidgets = GetComponentsInChildren<UIWidget>();
			fadedWidgets = allWidgets;
			widgetsAlpha = new float[allWidgets.Length];
			for (int i = 0; i < allWidgets.Length; i++)
			{
				Color colr = allWidgets[i].color;
				widgetsAlpha[i] = colr.a;
				// The target colour is copied before alpha drops to 0.3, so the tween fades back
				// to the original alpha.
				HOTween.To(allWidgets[i], 0.7f, new TweenParms().Prop("color", colr));
				colr.a = 0.3f;
				allWidgets[i].color = colr;
			}
	
			// From tweens start at the offset and end at the current position.
			HOTween.From( Arrow, 0.6f, new TweenParms().
                    Prop("localPosition",  Arrow.localPosition + new Vector3(-200, -70, 0)).
                    Ease(EaseType.EaseOutBack).OnComplete(delegate ()
                                                				{if (working){tweenComplete();}})
                     );
			
			HOTween.From( Container, 0.5f, new TweenParms().
                    Prop("localPosition",  Container.localPosition + new Vector3(-150, -50, 0)).
                    Ease(EaseType.EaseOutBack).OnComplete(delegate () {if (working){tweenComplete();}})
                     );
		}
	}
	
	void tweenComplete()
	{
		// Clearing working first stops the second OnComplete and the timer from running the
		// restore again.
		working = false;
		tm = 0;
		UIWidget[] allWidgets = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < allWidgets.Length; i++)
		{
			if (!allWidgets[i].gameObject.activeSelf)
			{
				allWidgets[i].gameObject.SetActive(true);
			}
			// A widget shown since Show was never faded.
			int saved = System.Array.IndexOf(fadedWidgets, allWidgets[i]);
			Color colr = allWidgets[i].color;
			colr.a = saved < 0 ? colr.a : widgetsAlpha[saved];
			allWidgets[i].color = colr;
		}
		Arrow.transform.localPosition = arrowPos;
		Container.localPosition = contPos;
		
		// Reaches SeedMenuContainer.OnShow on the same object, which advances training.
		SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void Hide()
	{
	}
}
