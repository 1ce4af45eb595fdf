/*
 * Shows a confirmation window that lists seed icons and, on confirm, resumes the action that
 * opened it. Both init overloads fill the labels and the seed container. The first marks the
 * window as opened for board delivery; the second stores an entity and a target state. That
 * context lives in static fields, so the static onConfirm acts on whichever init ran last. Hiding
 * goes through a ShowHideTweener when one is attached; otherwise OnHide runs at once and
 * re-enables input.
 */
using System.Collections.Generic;
using UnityEngine;

public class LastSeed : MonoBehaviour
{
	public NAItemsContainer seeds;

	public UILabel label;

	public UILabel okBut;

	public UILabel cancelBut;

	public UILabel text;

	private static EntityBase myEntity = null;

	private static string newState;

	private static bool forBoardDelivery;

	/// <summary>
	/// Set to true by onConfirm and never reset in this class.
	/// </summary>
	public static bool confirmed;

	public void init(List<string> names)
	{
		this.label.text = Language.GetValue("LSWINDOW", string.Empty, string.Empty);
		this.text.text = Language.GetValue("LSTEXT", string.Empty, string.Empty);
		this.okBut.text = Language.GetValue("CONFIRM", string.Empty, string.Empty);
		this.cancelBut.text = Language.GetValue("CANCEL", string.Empty, string.Empty);
		this.seeds.numItems = names.Count;
		LastSeed.forBoardDelivery = true;
		for (int i = 0; i < names.Count; i++)
		{
			this.seeds.getItems()[i].init(names[i]);
		}
	}

	public void init(List<string> names, EntityBase pEntity, string pState)
	{
		LastSeed.myEntity = pEntity;
		LastSeed.newState = pState;
		this.label.text = Language.GetValue("LSWINDOW", string.Empty, string.Empty);
		this.text.text = Language.GetValue("LSTEXT", string.Empty, string.Empty);
		this.okBut.text = Language.GetValue("CONFIRM", string.Empty, string.Empty);
		this.cancelBut.text = Language.GetValue("CANCEL", string.Empty, string.Empty);
		this.seeds.numItems = names.Count;
		LastSeed.forBoardDelivery = false;
		for (int i = 0; i < names.Count; i++)
		{
			this.seeds.getItems()[i].init(names[i]);
		}
	}

	public static void onConfirm()
	{
		LastSeed.confirmed = true;
		if (LastSeed.forBoardDelivery)
		{
			BoardDelivery.runQuest();
		}
		else
		{
			// Non-MOB entities switch to the stored state; a MOB runs its quest instead, with
			// false passed to execQuest.
			if (LastSeed.myEntity.WhoAmI != EntityTypes.MOB)
			{
				LastSeed.myEntity.setJob(LastSeed.newState);
			}
			else
			{
				LastSeed.myEntity.gameObject.GetComponent<EntityMOB>().execQuest(false);
			}
		}
		GUID.instance.closeLastSeed();
	}

	public bool visible
	{
		get
		{
			// The getter returns true whether or not the window is shown.
			return true;
		}
		set
		{
			ShowHideTweener tweener = base.GetComponent<ShowHideTweener>();
			if (!value)
			{
				if (tweener)
				{
					tweener.Hide();
				}
				else
				{
					this.OnHide();
				}
			}
			else
			{
				NGUITools.SetActive(base.gameObject, true);
				if (tweener)
				{
					tweener.Show();
				}
			}
		}
	}

	private void OnHide()
	{
		NGUITools.SetActive(base.gameObject, false);
		Control.Enable();
	}
}
