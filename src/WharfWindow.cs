/*
 * Shows the ship's countdown, a progress bar and the tourists' task status, refreshed every frame
 * from EntityWharf. Prepare picks the time caption and shows the boost button only when no task is
 * running. Update rewrites the time, progress and boost price, and swaps a price of 0 for a free
 * label with the ruby icon hidden. Showing disables game control, and OnHide re-enables it.
 */
using UnityEngine;

public class WharfWindow : MonoBehaviour
{
	public UISprite Fill;
	public float FillMaxWitdh;
	public float FillMinWidth;
	public static WharfWindow instance;
	public UILabel nameLabel, timeLabel, timeLabelName, costLabel, taskLabel;
	public UISprite rubyIcon;
	public GameObject boostButton;
	UnityEngine.Transform mFillTrans;
	float mProgress;
	float FillWidth;
	public WharfTaskItem[] taskIcons;
	public float progress
	{
		get 
		{ 
			return mProgress; 
		}		
		set 
		{
			mProgress = value;
			if (mProgress <= 0f)
				mFillTrans.gameObject.SetActive(false);
			else
				mFillTrans.gameObject.SetActive(true);
			// Progress is a percentage: the bar's x scale runs from FillMinWidth at 0 to
			// FillMaxWitdh at 100, so a min of 20 and a max of 220 give 120 at 50. The height is
			// fixed at 64, and the bar is hidden at 0 or below.
			mFillTrans.localScale = new Vector3(mProgress * 0.01f * FillWidth + FillMinWidth, 64, 1);
		}
	}



	void Awake()
	{
		mFillTrans = Fill.transform;
		FillWidth = FillMaxWitdh - FillMinWidth;
		// progress is set only after mFillTrans and FillWidth are ready, because its setter uses
		// both.
		progress = 0f;
		instance = this;
	}
	
	public void Prepare()
	{
		nameLabel.text = Language.GetValue("SHIP_NAME");
		taskLabel.text = Language.GetValue("WHARF_TASK");
		if (EntityWharf.instance.isTask){
			timeLabelName.text = Language.GetValue("TIME_TO_ESCAPE");
			boostButton.SetActive(false);
		} else {
			timeLabelName.text = Language.GetValue("TIME_TO_ARRIVE");
			boostButton.SetActive(true);
		}
		// The loop runs over the tourist count, so taskIcons needs at least that many entries.
		for (int i = 0; i < EntityWharf.instance.myTourists.Length; i ++)
			taskIcons[i].SetItem(EntityWharf.instance.touristsTaskDone[i], EntityWharf.instance.myTourists[i]);
	}
	
	public void close()
	{
		this.visible = false;
	}
	
	void Update()
	{
		if (EntityWharf.instance != null)
		{
			timeLabel.text = EntityWharf.instance.timeToReady();
			progress = EntityWharf.instance.percent;
			if (boostButton.activeSelf)
			{
				costLabel.text = EntityWharf.instance.boostPrice().ToString();
				// Comparing the formatted price to "0" is how a free boost is detected.
				if (costLabel.text == "0"){
					costLabel.text = Language.GetValue("FREE");
					if (rubyIcon.gameObject.activeSelf){
						rubyIcon.gameObject.SetActive(false);					}
				}
				else if (!rubyIcon.gameObject.activeSelf){
					rubyIcon.gameObject.SetActive(true);				}
			}
		}
	}
	
	private void OnShow()
	{
	}
	
	private void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
	
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		
		set
		{
			var tween = GetComponent<ShowHideTweener>();
			
			if(value)
			{
				Control.Disable();
				Prepare();
				gameObject.SetActive(true);
				if (tween)
				{
					tween.Show();
				}
				else
				{
					OnShow();
				}
			}
			else
			{
				if (tween)
				{
					tween.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
	}
	
	public void doBoost()
	{
		EntityWharf.instance.boost();
		// After the wharf is boosted, the window closes through the visible setter.
		this.close();
	}
}
