using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Plays the task menu's entrance. Every widget not already tweening starts at half-transparent
/// white and fades to white; active widgets named Sprite also fall from 50 units higher, each one
/// finishing 0.07 seconds sooner than the previous one. The background and elements slide in from
/// lower-left offsets. Hide does nothing.
/// </summary>
public class TaskMenuTween : ShowHideTweener 
{
	public GameObject background;
	public GameObject elements;

	public override void Show()
	{
		Color wcolor = new Color(1f,1f,1f,0.5f);
		float cnt = 0f;
		
		// box2d bug
		UIWidget[] allWidgets = GetComponentsInChildren<UIWidget>();
		foreach (UIWidget widg in allWidgets)
		{
			// Widgets that are already tweening are skipped, so a second Show does not stack a new
			// tween on top of theirs.
			if (HOTween.GetTweenersByTarget(widg, false).Count == 0)
			{
				widg.color = wcolor;
				HOTween.To(widg, 0.5f, new TweenParms().Prop("color", Color.white));
				if (widg.name == "Sprite" && widg.gameObject.activeSelf)
				{
					// First sprite takes 0.63 seconds, the second 0.56, and so on.
					cnt += 0.07f;
					HOTween.From( widg.transform, 0.7f - cnt, new TweenParms().
                          Prop("localPosition",  widg.transform.localPosition + new Vector3(0, 50, 0)).
                          Ease(EaseType.EaseOutBack)
						 );
				}
			}
		}
		
		HOTween.From( background.transform, 0.5f, new TweenParms().
                    Prop("localPosition",  background.transform.localPosition + new Vector3(150, 50, 0)).
                    Ease(EaseType.EaseOutBack)
                     );
		
		HOTween.From( elements.transform, 0.6f, new TweenParms().
                    Prop("localPosition",  elements.transform.localPosition + new Vector3(200, 70, 0)).
                    Ease(EaseType.EaseOutBack)
                     );
	}
	
	public override void Hide()
	{
	}
}
