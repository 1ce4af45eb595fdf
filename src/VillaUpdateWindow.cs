/*
 * Shows the next villa level's profit, inhabitant slots, build time and up to three required
 * items, and performs the upgrade when an item is dropped. init stores the index of the state
 * after the current one in nextStateIndex. LevelUp pays for that state's items and switches the
 * villa to it, or opens the not-enough prompt. The visible setter unlocks the drag slots before
 * showing, and cancels any drag and locks the slots before hiding. OnHide then reinitialises and
 * reshows the villa window when it still counts as visible, and re-enables game control.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class VillaUpdateWindow : MonoBehaviour
{
	public UISprite entityIcon;
	public StaticMovieClipBehaviour entityClip;
	public UILabel inhabitantsCount;
	public UILabel entityProfit;
	public UILabel time;
	public static VillaUpdateWindow instance;
	public EntityVilla myEntity;
	private const int MAX_UPDATE_ITEMS_COUNT = 3;
	private int nextStateIndex = 0;
	
	public UpdateItems[] updateItems = new UpdateItems[MAX_UPDATE_ITEMS_COUNT];
	
	public void Awake()
	{
		instance = this;
	}
	
	public void LevelUp()
	{
		// nextStateIndex must already be set by init, and the state is looked up again by name to
		// get its required items.
		string stateName = myEntity.states[nextStateIndex].name;
		EntityStateType state = myEntity.GetStateByName(stateName);
		if (PlayerItems.Enought(state.requiredItems))
		{
			PlayerItems.pay(state.requiredItems, myEntity.gameObject);
			myEntity.ChangeState(stateName);
			Sections.changed = true;
			// Paid once: the window closes.
			visible = false;
		}
		else
		{
			GUID.instance.notEnought(state.requiredItems, myEntity, stateName);
		}
	}
	
	private void EnableDrop(bool enable)
	{
		for (int i = 0; i < updateItems.Length; i++)
		{
			updateItems[i].collider.enabled = enable;
			updateItems[i].lockDrag = !enable;
		}
	}
	
	/// <summary>
	/// Any slot still mid-drag is hidden first, then every slot is locked so no drop can land while
	/// the window closes.
	/// </summary>
	private void ResetDrop()
	{
		for (int i = 0; i < updateItems.Length; i++)
		{
			if (updateItems[i].mIsDragging)
			{
				updateItems[i].Hide(true);
			}
		}
		EnableDrop(false);
	}
	
	public void init(EntityVilla pEntity)
	{
		myEntity = pEntity;
		int level = pEntity.GetLevel;
		// G7 prints the profit with up to seven significant digits, so 0.15 becomes "+15%".
		entityProfit.text =  string.Format("+{0:G7}%", EntityVilla.GetProfit(level + 1) * 100);
		entityClip.swf = pEntity.player.AnimationFile();
		// The preview shows the next level, so a level-2 villa named "villa" uses the symbol
		// "villa_fence3".
		entityClip.symbolName = pEntity.name + "_fence" + (level + 1).ToString();
		entityClip.Awake();
		inhabitantsCount.text = EntityVilla.GetMaxInhabitantsSlots(level + 1).ToString();
		//actualy current state will not be null
		nextStateIndex = pEntity.currentState.StateIndex(pEntity.states) + 1;
		// At the last state nothing is filled in, so the time label and the slots keep what they
		// showed before.
		if (nextStateIndex < pEntity.states.Length)
		{
			time.text = Clocks.secToStr(pEntity.states[nextStateIndex].timer);
			for (int i = 0; i < pEntity.states[nextStateIndex].requiredItems.Length; i++)
			{
				// Only the first three required items are shown, and any beyond that are skipped.
				if (i >= MAX_UPDATE_ITEMS_COUNT)
					break;
				updateItems[i].Init(pEntity.states[nextStateIndex].requiredItems[i].typeName, pEntity.states[nextStateIndex].requiredItems[i].count);
			}
			// Slots beyond the state's required item count are hidden, so a state with two items
			// leaves the third slot off.
			for (int i = 0; i < updateItems.Length; i++)
				updateItems[i].gameObject.SetActive(i < pEntity.states[nextStateIndex].requiredItems.Length);
		}
	}
	
	private void Prepare()
	{
		EnableDrop(true);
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
				gameObject.SetActive(value);
				Prepare();
				if (tween)
				{
					tween.Show();
				}
			}
			else
			{
				// With a tween, OnHide arrives through the tween's SendMessage, and without one it
				// is called directly.
				ResetDrop();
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
	
	private void OnShow()
	{
	}
	
	private void OnHide()
	{
		gameObject.SetActive(false);
		// The villa window was only instant-hidden under this one: it shows again, at its new level.
		if (VillaWindow.instance.visible)
		{
			VillaWindow.instance.init(myEntity);
			VillaWindow.instance.visible = true;
		}
		Control.Enable();
	}
}
