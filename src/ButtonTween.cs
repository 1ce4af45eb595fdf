/*
 * Makes sibling tab buttons act as a single selector. Pressing a tab shifts it 23 units left,
 * raises its background sprite and asks every ButtonTween under the same parent to restore
 * whichever tab was active. Releasing it marks it active and plays a bounce scale tween. Init runs
 * lazily on first use: it fills tweenTarget and backgroundSprite (the child named "Background")
 * and records the starting scale, which OnDisable writes back into any TweenScale.
 */
using UnityEngine;

public class ButtonTween : MonoBehaviour
{
	public Transform tweenTarget;
	public UISlicedSprite backgroundSprite;

	Vector3 mScale;
	bool mInitDone = false;
	bool mStarted = false;
	bool mHighlighted = false;
	bool mActiveTab = false;

	void Start () { mStarted = true; }

	void OnEnable () { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }

	void OnDisable ()
	{
		if (tweenTarget != null)
		{
			TweenScale tc = tweenTarget.GetComponent<TweenScale>();

			if (tc != null)
			{
				tc.scale = mScale;
				tc.enabled = false;
			}
		}
	}

	void Init ()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = transform;

		if(backgroundSprite == null)
		{
			backgroundSprite = transform.FindChild("Background").GetComponent<UISlicedSprite>();
		}

		mScale = tweenTarget.localScale;
	}

	public void OnPress (bool isPressed)
	{
		// A tab the tutorial refuses stays where it is, as ShopTab keeps the page. The current page's
		// tab (ShopTab may have switched to it first) and the shop's own press at start pass.
		ShopTab tab = GetComponent<ShopTab>();
		if (tab != null && Shop.instance.visible && Shop.instance.currentPage != tab.pageName && !Training.isEnabled(EnableAction.SHOP_PAGE_SWITCH, tab.pageName))
			return;
		if (enabled)
		{
			if (!mInitDone) Init();

			// An active tab ignores further presses; it only returns to normal through
			// DisableButton when a sibling is pressed.
			if(!mActiveTab)
			{
				if(isPressed)
				{
					backgroundSprite.depth = 1;
					tweenTarget.localPosition = new Vector3(tweenTarget.localPosition.x - 23, tweenTarget.localPosition.y, tweenTarget.localPosition.z);

					// The list includes this tab, but its mActiveTab is still false here, so
					// DisableButton only undoes the sibling left active; passing true also reaches
					// inactive siblings.
					ButtonTween[] commonTabs = transform.parent.GetComponentsInChildren<ButtonTween>(true);
					foreach(ButtonTween tabs in commonTabs)
					{
						tabs.DisableButton();
					}
				}
				else
				{
					mActiveTab = true;

					TweenScale.Begin(gameObject, 0.7f, transform.localScale).from = new Vector3(transform.localScale.x - 100, transform.localScale.y - 100, transform.localScale.z);
			
					TweenScale ts = TweenScale.Begin(gameObject, 0.7f, transform.localScale);
					ts.from = new Vector3(transform.localScale.x - 0.7f, 0, transform.localScale.z);
					ts.method = UITweener.Method.BounceIn;
				}
			}
		}
	}

	void OnHover (bool isOver)
	{
		if (enabled)
		{
		}
	}

	void DisableButton()
	{
		if (!mInitDone) Init();

		if(mActiveTab)
		{
			// Reverses the press shift when tweenTarget is this transform, e.g. x 100 pressed to
			// 77 comes back to 100.
			mActiveTab = false;
			backgroundSprite.depth = -1;
			transform.localPosition = new Vector3(transform.localPosition.x + 23, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
