using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A walking townsperson with trade orders: in an EMPTY state (e.g. "wait") a tap opens its order
/// (requiredItems wanted, dropItems given). It walks its Pather route and tells the tutorial when the
/// camera has reached it.
/// </summary>
public class EntityMOB : EntityBase
{
	public override bool revert { get; set; }

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.MOB;
		IsoCameraMove.cameraAtPosition -= camAtPos;
		IsoCameraMove.cameraAtPosition += camAtPos;
		if (Mobs.instance != null)
			Mobs.instance.AddMob(this);
	}

	void OnDestroy()
	{
		IsoCameraMove.cameraAtPosition -= camAtPos;
	}

	void camAtPos(GameObject go, bool needShowMenu, bool pMoving)
	{
		if (go == gameObject || go == texturedObject)
			Training.changeState(EnableAction.CAM_AT_PLACE, gameObject);
	}

	// World position of a named point of this mob's route.
	public Vector3 getPathPoint(string pName)
	{
		return GetComponent<Pather>().getPoint(pName).position;
	}

	/// <summary>
	/// The trade: takes the wanted items, gives the reward, moves to the next state and walks on. With
	/// checkSeeds, giving away the last seeds of a kind asks first (LastSeed confirms with false).
	/// </summary>
	public void execQuest(bool checkSeeds)
	{
		if (!PlayerItems.Enought(currentState.requiredItems))
		{
			notEnough(currentState.requiredItems, "mob");
			return;
		}
		List<string> seeds = checkSeeds ? PlayerEntities.checkSeeds(currentState.requiredItems) : null;
		if (seeds != null)
		{
			GUID.instance.lastSeed(seeds, this, currentState.name);
			return;
		}
		PlayerItems.pay(currentState.requiredItems, gameObject);
		drop();
		NextState();
		Sections.changed = true;
		Pather pather = GetComponent<Pather>();
		if (pather != null)
			pather.moveTo(null);
	}
}
