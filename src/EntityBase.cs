using UnityEngine;
using System;
using System.Collections.Generic;

public enum EntityTypes { BUILDING, FACTORY, MAILBOX, CAR, MOB, FRUIT, PADDOCK, MINE, WELL, TREE, STORAGE, GARDENBED, ANIMAL }

/// <summary>
/// How a ready product is picked up: FIELD by dragging the seed menu's item over the entity, TABLE by
/// tapping the entity.
/// </summary>
public enum DropType { FIELD, TABLE }

/// <summary>
/// Base of every map entity: a state machine on timers. currentTimer is an absolute Clocks.time deadline
/// (-1 = none); when it passes, a SOW state becomes ready in place and any other state moves to its
/// nextState. Harvest drops the state's products into PlayerItems and starts the next queued job (or
/// nextState, or defaultState).
/// </summary>
public abstract class EntityBase : MonoBehaviour
{
	public EntityTypes WhoAmI;
	public EntityStateType[] states = new EntityStateType[0];
	public string defaultState = string.Empty;
	public DropType dropType = DropType.FIELD;
	[NonSerialized] public EntityStateType currentState;
	[NonSerialized] public SituationView currentSituation;
	public long currentTimer = -1;
	public float percent;
	public int ID;
	public bool lounched;
	[NonSerialized] public JSONObject serialized;
	public GameObject texturedObject;
	public clickIco clickMe;
	public int collController;
	public bool movable = true;
	public int territory_id;
	public string myBuilding = string.Empty;
	public GameObject myBuildingObject;
	[NonSerialized] public ShopType shopItem;
	public int stackSlotAvail = 2;
	public int StackSlotMax = 6;
	public int stackSlotBase = 2;
	public List<string> jobStack = new List<string>();
	// A new purchase still being placed: not started and not saved.
	public bool frozen;
	// ID of the entity this one sits in (a pet in its hive); 0 = none.
	public int parentID;
	// Seconds a wandering entity rests between two walks of its RandomMove.
	public float wanderPause = 3;

	private RandomMove randomMove;
	private float nextWander;

	public abstract bool revert { get; set; }

	public void Awake()
	{
		jobStack = new List<string>();
		if (stackSlotAvail < stackSlotBase)
			stackSlotAvail = stackSlotBase;
		randomMove = GetComponent<RandomMove>();
		AfterWake();
	}

	public virtual void AfterWake()
	{
	}

	void Start()
	{
		lounch();
	}

	void Update()
	{
		if (!lounched)
			return;

		if (currentTimer > 0 && currentState != null)
		{
			long remain = currentTimer - Clocks.time;
			percent = currentState.timer > 0 ? Mathf.Clamp(100f - remain * 100f / currentState.timer, 0, 100) : 100;
			if (remain <= 0)
				timerEnd();
		}

		if (randomMove != null && randomMove.enabled && !randomMove.moving && randomMove.points.Length > 0 && Time.time >= nextWander)
		{
			nextWander = Time.time + wanderPause;
			// RandomMove picks a new point only from a RANDOMMOVE situation.
			currentSituation = EntityShop.getSituation(currentState, string.Empty, AnimationSituation.RANDOMMOVE);
			if (currentSituation == null || currentSituation.situation != AnimationSituation.RANDOMMOVE)
			{
				currentSituation = new SituationView();
				currentSituation.situation = AnimationSituation.RANDOMMOVE;
			}
			randomMove.doRandMove();
		}
	}

	private void timerEnd()
	{
		currentTimer = -1;
		percent = 100;
		Training.changeState(EnableAction.ENTITY_TIMER_END, gameObject);
		if (currentState.name == "build")
			Training.changeState(EnableAction.ENTITY_BUILT, gameObject);
		if (currentState.plaintState != PlaintState.SOW)
			NextState();
		if (ActionState() == PlaintState.READY)
			Training.changeState(EnableAction.ENTITY_DROP, gameObject);
		Sections.changed = true;
		if (Control.instance != null)
			Control.instance.updateState(gameObject);
	}

	// Sent by RandomMove on arrival: rest, then walk again.
	public virtual void OnCome()
	{
		nextWander = Time.time + wanderPause;
		ChangeViewState(AnimationSituation.DEFAULT);
	}

	public virtual void lounch(bool forcibly = false)
	{
		if ((lounched && !forcibly) || frozen)
			return;

		lounched = true;
		if (currentState == null)
			ChangeState(defaultState);
		else
		{
			// A record's timer 0 marks a just-entered state (as EntityShop reads it): its countdown starts now.
			if (currentTimer == 0)
				currentTimer = currentState.timer > 0 ? Clocks.time + currentState.timer : -1;
			ChangeViewState(AnimationSituation.DEFAULT);
		}
	}

	public virtual void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}

	/// <summary>
	/// A loaded entity at the scene root goes under PlayerEntities; one with a parentID goes under that
	/// entity once it exists. Entities already inside a section stay where they are.
	/// </summary>
	public virtual void AttachToParent()
	{
		Transform parent = transform.parent == null ? PlayerEntities.instance.transform : transform.parent;
		if (parentID != 0)
			foreach (EntityBase e in PlayerEntities.getEnteties())
				if (e.ID == parentID && e != this)
					parent = e.transform;
		if (transform.parent != parent)
			transform.parent = parent;
	}

	public virtual void LoadParameters(JSONObject data)
	{
		if (data.HasField("ID"))
			ID = (int)data.GetField("ID").n;
		if (data.HasField("X"))
			transform.position = new Vector3(data.GetField("X").n, transform.position.y, data.GetField("Z").n);
		frozen = data.HasField("frozen") && data.GetField("frozen").b;
		if (data.HasField("terrID"))
			territory_id = (int)data.GetField("terrID").n;
		if (data.HasField("p_id"))
			parentID = (int)data.GetField("p_id").n;
		if (data.HasField("slots"))
			stackSlotAvail = (int)data.GetField("slots").n;
		if (data.HasField("jobs"))
		{
			jobStack.Clear();
			foreach (string job in data.GetField("jobs").str.Split(','))
				if (job != string.Empty)
					jobStack.Add(job);
		}
		if (data.HasField("state") && GetStateByName(data.GetField("state").str) != null)
		{
			currentState = GetStateByName(data.GetField("state").str);
			currentSituation = null;
			if (data.HasField("stateVals"))
				currentState.unserialize(data.GetField("stateVals"));
			if (lounched)
				ChangeViewState(AnimationSituation.DEFAULT);
		}
		if (data.HasField("timer"))
			currentTimer = long.Parse(data.GetField("timer").str);
		AttachToParent();
	}

	/// <summary>
	/// Keys: asset, ID, X, Z, terrID, p_id (when nested), slots, jobs (comma list), state, stateVals,
	/// timer. A purchase not yet placed is not saved.
	/// </summary>
	public virtual JSONObject Serialize()
	{
		if (frozen)
			return null;
		serialized = new JSONObject(JSONObject.Type.OBJECT);
		serialized.AddField("asset", gameObject.name);
		serialized.AddField("ID", ID);
		serialized.AddField("X", transform.position.x);
		serialized.AddField("Z", transform.position.z);
		serialized.AddField("terrID", territory_id);
		if (parentID != 0)
			serialized.AddField("p_id", parentID);
		serialized.AddField("slots", stackSlotAvail);
		serialized.AddField("jobs", string.Join(",", jobStack.ToArray()));
		if (currentState != null)
		{
			serialized.AddField("state", currentState.name);
			serialized.AddField("stateVals", currentState.serialize());
		}
		serialized.AddField("timer", currentTimer.ToString());
		return serialized;
	}

	public EntityStateType GetStateByName(string pName)
	{
		foreach (EntityStateType s in states)
			if (s.name == pName)
				return s;
		return null;
	}

	/// <summary>
	/// Starts a job: an idle entity switches to it at once, a busy one queues it while slots are free.
	/// The job's required items are paid now.
	/// </summary>
	public virtual bool setJob(string pName)
	{
		EntityStateType job = GetStateByName(pName);
		bool idle = ActionState() == PlaintState.EMPTY;
		if (job == null || (!idle && jobStack.Count >= stackSlotAvail))
			return false;
		// Missing items, or the last seeds of a kind, end the drag and open a window instead.
		bool enough = PlayerItems.Enought(job.requiredItems);
		List<string> seeds = enough ? PlayerEntities.checkSeeds(job.requiredItems) : null;
		if (!enough || seeds != null)
		{
			if (Control.instance.activeItem)
				Control.instance.closeAllInterfaces();
			if (seeds != null)
				GUID.instance.lastSeed(seeds, this, pName);
			else
				notEnough(job.requiredItems, "seed");
			return false;
		}
		PlayerItems.pay(job.requiredItems, gameObject);
		if (idle)
			ChangeState(pName);
		else
			jobStack.Add(pName);
		Sections.changed = true;
		return true;
	}

	protected void notEnough(ItemPrice[] items, string reason)
	{
		foreach (ItemPrice ip in items)
			if (PlayerItems.itemCount(ip.typeName) < ip.count)
			{
				StartCoroutine(GUID.instance.notEnoughtDelay(ip.typeName, ip.count - PlayerItems.itemCount(ip.typeName), reason));
				return;
			}
	}

	/// <summary>
	/// Rubies to finish now: one per started half hour left; free under Game.freeSpeedUpTime or while
	/// the tutorial keeps boosts free.
	/// </summary>
	public virtual int boostPrice()
	{
		if (currentTimer < 1)
			return 0;
		long remain = currentTimer - Clocks.time;
		if (remain < Game.freeSpeedUpTime || !Training.isEnabled(EnableAction.COST_BOOST_PRICE))
			return 0;
		return (int)(remain / 1800) + 1;
	}

	public virtual void boost()
	{
		int price = boostPrice();
		if (price == 0 || PlayerItems.RemoveItem("ruby", price, gameObject, "boost"))
		{
			// A deadline of now lets the next Update end the timer the usual way.
			if (currentTimer > 0)
			{
				currentTimer = Clocks.time;
				foreach (EntityDropItem d in currentState.dropItems)
					if (d.itemType != "coin" && d.itemType != "ruby")
						StoryList.speedUp(d.itemType);
				GUID.instance.facedQList.init();
			}
			Sections.changed = true;
			Control.Enable();
		}
		else
			StartCoroutine(GUID.instance.notEnoughtDelay("ruby", price - PlayerItems.itemCount("ruby"), "Speed-up"));
		Training.changeState(EnableAction.ENTITY_BOOST, null);
	}

	public virtual void ChangeState(string stateName)
	{
		EntityStateType state = GetStateByName(stateName);
		if (state == null)
			return;

		currentState = state;
		currentTimer = state.timer > 0 ? Clocks.time + state.timer : -1;
		percent = 0;
		currentSituation = null;
		ChangeViewState(AnimationSituation.DEFAULT);
		Sections.changed = true;
		if (Control.instance != null)
			Control.instance.updateState(gameObject);
	}

	/// <summary>
	/// A SOW state grows while its timer runs and is ready afterwards; a building under construction
	/// counts as growing.
	/// </summary>
	public virtual PlaintState ActionState()
	{
		if (currentState == null)
			return PlaintState.NONE;
		if (currentState.plaintState == PlaintState.SOW)
			return currentTimer > 0 ? PlaintState.GROW : PlaintState.READY;
		if (currentState.plaintState == PlaintState.BROKEN)
			return PlaintState.GROW;
		return currentState.plaintState;
	}

	public virtual void NextState()
	{
		if (currentState == null || currentState.nextState == string.Empty || currentState.nextState == currentState.name)
			return;
		ChangeState(currentState.nextState);
	}

	public virtual bool IsReadyForDrop(DropType pDropType = DropType.FIELD)
	{
		return pDropType == dropType && ActionState() == PlaintState.READY;
	}

	/// <summary>
	/// Collects a ready product when the storage has room (else the storage window opens), then tells
	/// the tutorial (ENTITY_HARVEST for a field, ENTITY_DROP_TABLE for a tap) and goes on.
	/// </summary>
	public virtual void harvest()
	{
		if (ActionState() != PlaintState.READY)
			return;
		EntityStorage storage;
		if (EntityStorage.instance != null && !PlayerItems.CanAccommodate(currentState.dropItems, out storage))
		{
			// A drag ends first, so its release does not close the window again.
			if (Control.instance.activeItem)
				Control.instance.closeAllInterfaces();
			GUID.instance.ShowStoreInc(storage);
			return;
		}
		drop();
		Training.changeState(dropType == DropType.TABLE ? EnableAction.ENTITY_DROP_TABLE : EnableAction.ENTITY_HARVEST, gameObject);
		string next = currentState.nextState != string.Empty ? currentState.nextState : defaultState;
		if (jobStack.Count > 0)
		{
			next = jobStack[0];
			jobStack.RemoveAt(0);
		}
		ChangeState(next);
	}

	protected void drop()
	{
		foreach (EntityDropItem d in currentState.dropItems)
		{
			int count = UnityEngine.Random.Range(d.minCount, d.maxCount + 1);
			if (count > 0)
				PlayerItems.AddItem(d.itemType, count, gameObject);
		}
	}

	public virtual void Show()
	{
		if (texturedObject && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
	}

	public virtual void Hide()
	{
		if (texturedObject && texturedObject.activeSelf)
			texturedObject.SetActive(false);
	}

	public virtual void ChangeViewState(AnimationSituation pSituation)
	{
		if (currentSituation == null || (pSituation != AnimationSituation.NONE && currentSituation.situation != pSituation))
			currentSituation = EntityShop.getSituation(currentState, string.Empty, pSituation, currentSituation);
		if (currentSituation != null && currentSituation.views.Length > 0)
		{
			if (playAnimation(currentSituation.views[0]))
				Show();
			else
				Hide();
		}
	}

	// Puts the view's symbol on texturedObject's clip; false when the view shows nothing.
	public bool playAnimation(PercentView view)
	{
		if (view == null || view.name == string.Empty || texturedObject == null)
			return false;
		SpriteSheetMovieClipBehaviour clip = texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>();
		if (clip != null && clip.symbolName != view.name)
		{
			clip.symbolName = view.name;
			clip.Awake();
		}
		return true;
	}

	// A new purchase goes to work here; a pet docks in the nearest building named myBuilding.
	public virtual void placed()
	{
		Training.changeState(EnableAction.ENTITY_PLACED_BUILD, gameObject);
		afterPlaced();
	}

	public void afterPlaced()
	{
		EntityBase building = myBuilding != string.Empty ? findBuilding() : null;
		if (building != null)
		{
			parentID = building.ID;
			transform.parent = building.transform;
		}
		if (frozen)
		{
			frozen = false;
			if (ID == 0)
				ID = nextID;
			lounch(true);
		}
		Sections.changed = true;
	}

	public virtual void OnClick()
	{
		if (IsReadyForDrop(DropType.TABLE))
			harvest();
	}

	// The icon the seed menu shows for a state (its iconName, else its name).
	static string stateIcon(EntityStateType s)
	{
		return s.iconName != string.Empty ? s.iconName : s.name;
	}

	// True when the dragged harvest item is for this entity's crop.
	public bool checkIcon(string spriteName)
	{
		return currentState != null && stateIcon(currentState) == spriteName;
	}

	/// <summary>
	/// The seed menu's items: the harvest item when a field product is ready, else the jobs (SOW and
	/// GROW states open at the player's level) of an idle entity or of a factory.
	/// </summary>
	public List<menuState> getAvailStates()
	{
		List<menuState> list = new List<menuState>();
		PlaintState st = ActionState();
		if (st == PlaintState.READY)
		{
			if (IsReadyForDrop(DropType.FIELD))
				list.Add(new menuState(SeedMenuContainer.harvestState, stateIcon(currentState), gameObject));
		}
		else if (st == PlaintState.EMPTY || WhoAmI == EntityTypes.FACTORY)
		{
			foreach (EntityStateType s in states)
				if ((s.plaintState == PlaintState.SOW || s.plaintState == PlaintState.GROW) && s.PlayerLevel <= Player.instance.level)
					list.Add(new menuState(s.name, stateIcon(s), gameObject));
		}
		return list;
	}

	// What moves with this entity: its building when it has one.
	public GameObject getMoveTarget()
	{
		return myBuilding != string.Empty && transform.parent != null ? transform.parent.gameObject : gameObject;
	}

	public string[] getMyProduction(int maxLevel)
	{
		return production(maxLevel, false);
	}

	public string[] getNewProduction(int level)
	{
		return production(level, true);
	}

	private string[] production(int level, bool exact)
	{
		List<string> items = new List<string>();
		foreach (EntityStateType s in states)
			if ((exact ? s.PlayerLevel == level : s.PlayerLevel <= level) && s.dropItems != null)
				foreach (EntityDropItem d in s.dropItems)
					if (!items.Contains(d.itemType))
						items.Add(d.itemType);
		return items.ToArray();
	}

	// Ground area (minX, minZ, maxX, maxZ) of the box collider, or one unit around the position.
	private Vector4 area()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		Vector3 c = transform.position + (box != null ? box.center : Vector3.zero);
		Vector3 s = box != null ? box.size : new Vector3(1, 1, 1);
		return new Vector4(c.x - s.x / 2, c.z - s.z / 2, c.x + s.x / 2, c.z + s.z / 2);
	}

	private static bool overlap(Vector4 a, Vector4 b)
	{
		return a.x < b.z && b.x < a.z && a.y < b.w && b.y < a.w;
	}

	// The building named myBuilding whose area holds this entity.
	private EntityBase findBuilding()
	{
		Vector3 p = transform.position;
		foreach (EntityBase e in UnityEngine.Object.FindObjectsOfType<EntityBase>())
			if (e.name == myBuilding && overlap(e.area(), new Vector4(p.x, p.z, p.x, p.z)))
				return e;
		return null;
	}

	/// <summary>
	/// Placement check: a pet must stand in its building; anything else must not overlap another
	/// entity's collider (pets and its own parent/children are ignored).
	/// </summary>
	public bool collided()
	{
		if (myBuilding != string.Empty)
			return findBuilding() == null;
		foreach (EntityBase e in UnityEngine.Object.FindObjectsOfType<EntityBase>())
		{
			if (e == this || e.myBuilding != string.Empty || e.GetComponent<BoxCollider>() == null || e.transform.parent == transform || transform.parent == e.transform)
				continue;
			if (overlap(area(), e.area()))
				return true;
		}
		return false;
	}

	// A fresh ID above every ID in use or deleted; it is recorded at once so the next call differs.
	public static int nextID
	{
		get
		{
			int id = 0;
			foreach (int i in Entities.haveIDS)
				id = Mathf.Max(id, i);
			foreach (int i in Entities.deletedIDS)
				id = Mathf.Max(id, i);
			foreach (EntityBase e in UnityEngine.Object.FindObjectsOfType<EntityBase>())
				id = Mathf.Max(id, e.ID);
			Entities.addHave(++id);
			return id;
		}
	}

	// What the shop needs to decide which rows can be bought: the player's level.
	public static int calcStat()
	{
		return Player.instance.level;
	}
}
