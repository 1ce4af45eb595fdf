/*
 * Shows a villa's name, level, profit and inhabitant slots, handles assigning friends as workers,
 * and opens the upgrade window. init fills the labels and decides whether the upgrade button
 * appears. The visible setter disables game control and fills the slots through prepare before
 * showing. Closing is allowed only when the tutorial permits TOWNSHOP_HIDE, and otherwise the
 * window is forced visible again. addWorker puts a friend into the first free slot, charging
 * rubies when required, then refreshes the slots.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class VillaWindow : MonoBehaviour
{
	public UISprite entityIcon;
	public StaticMovieClipBehaviour entityClip;
	public UILabel entityLevel;
	public UILabel entityProfit;
	public VillaUpdateWindow updateWindow;
	public UILabel villaNameLabel;
	public SocialItem[] SocialItems;
	public static VillaWindow instance;
	public EntityVilla myEntity;
	public OpenVillaUpdateWindow updateButton;

	public void Awake()
	{
		instance = this;
	}
	
	public void init(EntityVilla pEntity, bool showUpgradeButton = true)
	{
		entityClip.symbolName = pEntity.name + "_fence" + pEntity.GetLevel.ToString();
		entityClip.swf = pEntity.player.AnimationFile();
		entityClip.Awake();

		myEntity = pEntity;

		villaNameLabel.text = Language.GetValue(myEntity.name);
		entityLevel.text = (pEntity.GetLevel).ToString();
		entityProfit.text = string.Format("+{0:G7}%", EntityVilla.GetProfit(pEntity.GetLevel) * 100);
		updateButton.label.text = Language.GetValue("UPGRADE");

		// The button hides at the last state, where the current index + 1 reaches the state count,
		// or when the caller asks for it. With 4 states, index 3 hides it.
		if (pEntity.currentState.StateIndex(pEntity.states) + 1 >= pEntity.states.Length || !showUpgradeButton)
			updateButton.gameObject.SetActive(false);
		else
			updateButton.gameObject.SetActive(true);
	}

	void OnClick()
	{
		visible = false;
	}

	public void OpenVillaUpdateWindow()
	{
		// The upgrade window is initialised before it is shown so that it reads this villa.
		// InstantHide is used instead of setting visible to false, so this window's closing path,
		// with its tutorial check and OnHide, does not run.
		updateWindow.init(myEntity);
		updateWindow.visible = true;
		var tween = GetComponent<ShowHideTweener>();
		tween.InstantHide();
	}
	
	private void prepare()
	{
		for (int i = 0; i < SocialItems.Length; i++)
		{
			// Slots up to the level's inhabitant count are shown: filled ones get the mob's face
			// and localised name, and empty ones get the empty look. The remaining slots are
			// deactivated.
			if (i < EntityVilla.GetMaxInhabitantsSlots(myEntity.GetLevel))
			{
				SocialItems[i].Active(true);
				// workerIDs and myMobs are indexed in step with SocialItems, so both need entries
				// for every shown slot.
				if (myEntity.workerIDs[i] == string.Empty)
				{
					SocialItems[i].setEmpty();
				}
				else
				{
					SocialItems[i].setFull(myEntity.workerIDs[i]);
					SocialItems[i].Face.spriteName = myEntity.myMobs[i].name + "_small";
					SocialItems[i].Face.MakePixelPerfect();

					SocialItems[i].Name.text = Language.GetValue("NAME_" + myEntity.myMobs[i].name);
				}
			}
			else
			{
				SocialItems[i].Active(false);
			}
		}
	}

	/// <summary>
	/// Returns the count of the first lastSet entry whose type matches the name, or 0 if none
	/// matches.
	/// </summary>
	public int inSlotCount(string itemName)
	{
		for (int i = 0; i < myEntity.lastSet.Count; i++)
		{
			if (myEntity.lastSet[i].typeName == itemName)
			{
				return myEntity.lastSet[i].count;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// The villa is ready when every slot open at the current level holds a worker ID, since an
	/// empty string marks a free slot.
	/// </summary>
	public bool isReady()
	{
		for (int i = 0; i < EntityVilla.GetMaxInhabitantsSlots(myEntity.GetLevel); i++)
		{
			if (myEntity.workerIDs[i] == string.Empty)
				return false;
		}
		return true;
	}

	public GameObject getShop()
	{
		if (myEntity != null)
			return myEntity.gameObject;
		else
			return null;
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
				gameObject.SetActive(true);
				prepare();
				if (tween)
				{
					tween.Show();
				}
			}
			else
			{
				// Without this tutorial permission, a close request sets visible back to true,
				// which reruns the show path.
				if (Training.isEnabled (EnableAction.TOWNSHOP_HIDE))
				{
					// The friends panel and timer bar are closed before this window hides, the
					// upgrade window after it (so it does not show this window again).
					if (GUID.instance.friendsMenu.visible)
					{
						FriendsDragButton.instance.doClosePanel();
					}
					if (Control.instance.timerBar.gameObject.activeSelf)
						Control.instance.timerBar.close();
					if (tween)
					{
						tween.Hide();
					}
					else
					{
						OnHide();
					}
					updateWindow.visible = false;
				}
				else
					visible = true;
			}
		}
	}
	/// <summary>
	/// The tween sends this when the show animation ends, and it advances the tutorial.
	/// </summary>
	void OnShow()
	{
		Training.changeState (EnableAction.TOWNSHOP_SHOW);
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}

	public void addWorker(Friend friend, int price, bool realFriend = true)
	{
		if (isReady())
			return;
		Training.changeState (EnableAction.TOWNSHOP_ADDWORKER);
		// Only the first workNum slots are scanned, and the break means at most one slot is
		// filled.
		for (int i = 0; i < myEntity.workNum; i++)
			if (myEntity.workerIDs[i] == string.Empty)
			{
				// The analytics call is wrapped so that a failure there only logs an error and the
				// assignment continues.
				try
				{
					NerdFlurry.log("Social - Assign Friend", NerdFlurry.str("Building ID", myEntity.name) + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
				}
				catch
				{
					Debug.LogError("error log assign friend");
				}

				// Rubies are charged only when the friend already works somewhere; a first
				// assignment costs nothing. Short of rubies, the bank opens and nobody moves in.
				if (friend.works > 0 && !PlayerItems.RemoveItem("ruby", price, gameObject, "add worker"))
				{
					GUID.instance.ShowBank("ruby", true, "add worker");
					return;
				}
				if (realFriend)
				{
					friend.works++;
					myEntity.workerIDs[i] = friend.FBid;
				}
				else
				{
					// A non-real friend takes the slot with the ID "0" and raises the global fake
					// inhabitant count instead of a friend's work count.
					EntityVilla.totalFakeInhabitants++;
					myEntity.workerIDs[i] = "0";
				}
				Mobs.levelUpEvent();
				Sections.changed = true;

				break;
			}
			
		// This runs even when no free slot was found, refreshing the slots and calling
		// callFriends(false).
		prepare();
		GUID.instance.callFriends (false);
	}

	public void resetWorkers()
	{
		// Passes null to setFull for every slot.
		for (int i = 0; i < SocialItems.Length; i++)
		{
			SocialItems[i].setFull(null);
		}
	}}
