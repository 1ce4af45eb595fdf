/*
 * Runs the tutorial as a static state machine over TranStateNums. Game code asks isEnabled whether
 * an action is allowed in the current step. It reports events through changeState, which picks the
 * next step by assigning the private state property. Most steps take effect in that setter: it
 * saves the step number to Player.instance.tutstep, drops the old targets, fills the training
 * window from the Language table, aims the camera and the TArrow pointer, and then disables or
 * re-enables input. When the camera reaches a target, AtPositionEvent draws the pending arrow
 * once, and resume maps a saved step back to the start of its section.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween.Plugins;
using System.Linq;

public class Training
{
	/// <summary>
	/// Used both as a face key for the training window and as a game object name: MOB_FOLLOW
	/// renames the spawned tourist to it, and later steps pass this same string to
	/// EntityWharf.getTourist.
	/// </summary>
	private static string emilyFace = "florist";
	/// <summary>
	/// Backing field of state; only resume writes it directly, which skips all of the setter's side
	/// effects.
	/// </summary>
	private static TranStateNums mCurState;
	/// <summary>
	/// Objects the current step asks the player to tap; changeState answers ENTITY_GET_TARGET by
	/// checking whether the tapped object is in this list.
	/// </summary>
	private static List<GameObject> _targetObjects = null;
	/// <summary>
	/// Never returns null: the getter creates a fresh empty list after the setter or targetObject
	/// has stored null, so a step can clear the targets and Add to them right away.
	/// </summary>
	public static List<GameObject> targetObjects {
		get {
			if (_targetObjects == null) {
				_targetObjects = new List<GameObject> ();
			}
			return _targetObjects;
		}
		set {
			_targetObjects = value;
		}
	}
	/// <summary>
	/// Single-target view of the list: reading gives the first entry, or null for an empty list;
	/// writing replaces the whole list with one element, or clears it when given null.
	/// </summary>
	public static GameObject targetObject {
		get {
			return targetObjects == null || targetObjects.Count == 0 ? null : targetObjects [0];
		}
		set {
			targetObjects = value != null ? new List<GameObject> { value } : null;
		}
	}

	/// <summary>
	/// Picks the target with the smallest world x, which multi-target steps hand to the camera.
	/// Uses a strict less-than, so on equal x the earlier entry wins; an empty list gives null.
	/// Example: targets at x = 4, -2, -2 give the second one.
	/// </summary>
	static private GameObject targetObject_MostLeft {
		get {
			GameObject curGo = null;
			if (targetObjects != null) {
				float minX = float.MaxValue;
				foreach (var go in targetObjects) {
					if (go.transform.position.x < minX) {
						minX = go.transform.position.x;
						curGo = go;
					}
				}
			}
			return curGo;
		}
	}

	/// <summary>
	/// True while a step is running. The state setter sets it on every assignment and only the NONE
	/// step clears it; while false, isEnabled allows everything and changeState only listens for
	/// the events that start a tutorial.
	/// </summary>
	private static bool active;
	static public bool Active	{
		get { return active; }
		set { active = value; }
	}

	/// <summary>
	/// Whether the delivery car has come back: CAR_SEND clears it and CAR_COME sets it. CAR_3b and
	/// resume read it so they don't wait for a car that is already back. It starts true.
	/// </summary>
	static private bool car_arrived = true;
	/// <summary>
	/// Cleared by MOB_1 when the mob starts walking and set by MOB_COME in any step; MOB_2 shows
	/// its close button only if the mob has already arrived.
	/// </summary>
	static private bool mob_arrived = true;

	/// <summary>
	/// callCounter counts harvest, plant or feed events against callNedded, the number of targets
	/// gathered when the lesson's first step ran. HARVEST_1, PLANTSEED_1, PET_1 and FEED_1 reset
	/// both together.
	/// </summary>
	private static int callCounter;
	private static int callNedded;
	/// <summary>
	/// Answers whether the UI or an entity may perform pAction in the current step; pName narrows
	/// some checks, such as which shop item or page. Every query except ENTITY_MOVE is logged with
	/// its answer. Actions without a case, ENTITY_MOVE included, are refused while a tutorial runs.
	/// </summary>
	static public bool isEnabled(EnableAction pAction, string pName = "")
	{
		// With no tutorial running, every action is allowed and nothing is logged.
		if (!active)
		{
			return true;
		}
		bool result = false;
		switch (pAction) {
			// Steps in which the player has to tap a world object; changeState then checks the
			// tapped object against targetObjects.
			case (EnableAction.ENTITY_GET_TARGET):
				switch (state) {
				case (TranStateNums.BAKE_2):
				case (TranStateNums.BAKE_1A):
				case (TranStateNums.BAKE_1C):
				case (TranStateNums.PET_1):
				case (TranStateNums.CARRIER_4):
				case (TranStateNums.VILLA_6):
				case (TranStateNums.VILLA_8):
				case (TranStateNums.HIREJAMES_2):
				case (TranStateNums.BOOST_1):
				case (TranStateNums.MAKEFOOD_3):
				case (TranStateNums.MAKEFOOD_5):
				case (TranStateNums.MAKEFOOD_6):
				case (TranStateNums.MOB_3):
				case (TranStateNums.CAR_3b):
				case (TranStateNums.CAR_4):
				case (TranStateNums.HARVEST_1):
				case (TranStateNums.PLANTSEED_1):
				case (TranStateNums.VILLA_3):
				case (TranStateNums.CARRIER_1):
				case (TranStateNums.FEED_1):
				case (TranStateNums.CAR_1):
				case (TranStateNums.WHARF_TRAINING):
						result = true;
						break;
				default:
						break;
												}
				break;
			case (EnableAction.TOWNSHOP_SHOW):
				if (state == TranStateNums.HIREJAMES_2) {
					result = true;
				}
				break;
			case (EnableAction.TOWNSHOP_HIDE):
				if (state == TranStateNums.HIREJAMES_5) {
					result = true;
				}
				break;
			case EnableAction.TOWNSHOP_BUY:
				if (state == TranStateNums.VILLA_7) {
					result = true;
				}
				break;
			case EnableAction.TOWNSHOP_REPAIR:
				if (state == TranStateNums.VILLA_7A) {
					result = true;
				}
				break;
			case (EnableAction.TO_SHOW_COMIX):
				if (state == TranStateNums.NONE) {
					result = true;
				}			
				break;
			// Depends only on whether the train controller exists, not on the step.
			case (EnableAction.TO_TRAIN_FOLLOW):
				result = TrainController.Instance != null;
				break;
			case (EnableAction.SHOP_OPEN):
				if (state == TranStateNums.BUILD_1 || state == TranStateNums.BUILD_2 || state == TranStateNums.PETBUY_1 || state == TranStateNums.PETBUY_2) {
					result = true;
				}
				break;
			case (EnableAction.MOB_QUEST_OPEN):
				if (state == TranStateNums.MOB_3 || state == TranStateNums.MOB_4) {
					result = true;
				}
				break;
			case (EnableAction.QUEST_OPEN):
				// Inside a running tutorial this passes only in TASKS_INIT and only when pName is
				// "done".
				if (!active || state == TranStateNums.TASKS_INIT && pName == "done") {
					result = true;
				}
				break;
			case (EnableAction.FRIENDS_OPEN):
				if (state == TranStateNums.HIREJAMES_3) {
					result = true;
				}
				break;
			// Only the bee in PETBUY_3 or the food_processor in BUILD_3 may be bought; names are
			// compared exactly.
			case (EnableAction.SHOP_BUY):
				if (state == TranStateNums.PETBUY_3 && pName == "bee")
				{
					result = true;
				}
				else if (state == TranStateNums.BUILD_3 && pName == "food_processor")
				{
					result = true;
				}
				break;
			case (EnableAction.SHOP_PAGE_SWITCH):
				// Page names must match case exactly here, while the PETBUY_2 and BUILD_2 setups
				// find their tabs with a lowercase compare.
				if (state == TranStateNums.PETBUY_2 && pName == "ANIMAL" || state == TranStateNums.BUILD_2 && pName == "CRAFT") {
					result = true;
				}
				break;
			case (EnableAction.SETTINGS_OPEN):
				// Settings may open only when no window is open.
				result = !Control.instance.anyWindowOpened(false);
				break;
			case (EnableAction.CAR_DESK_SWITCH):
				result = true;
				break;
			case (EnableAction.HIDDEN_HIT):
				switch (state) {
					case (TranStateNums.FLOWERS_2):
					case (TranStateNums.FLOWERS_3):
					case (TranStateNums.FLOWERS_END):
					case (TranStateNums.MAKEFOOD_3):
						result = true;
						break;
					default:
						break;	
				}
				break;
			case (EnableAction.COST_BOOST_PRICE):
				// False in BAKE_1A and BAKE_1B, true in every other step.
				result = (state != TranStateNums.BAKE_1A && state != TranStateNums.BAKE_1B);
				break;
			case (EnableAction.FACTORY_ADD):
				// Allowed in each lesson's menu step and in its FAIL retry, so a retried step
				// still accepts the action.
				result = state == TranStateNums.HARVEST_2
                         || state == TranStateNums.HARVEST_FAIL
						 || state == TranStateNums.PLANTSEED_1
						 || state == TranStateNums.PLANTSEED_2
						 || state == TranStateNums.PLANTSEED_3
						 || state == TranStateNums.PLANTSEED_FAIL
						 || state == TranStateNums.BAKE_3
						 || state == TranStateNums.PET_2
						 || state == TranStateNums.PET_FAIL
						 || state == TranStateNums.FEED_2
						 || state == TranStateNums.FEED_FAIL
						 || state == TranStateNums.VILLA_4
						 || state == TranStateNums.VILLA_5
						 || state == TranStateNums.CARRIER_2
						 || state == TranStateNums.MAKEFOOD_HARVEST_FAIL
						 || state == TranStateNums.MAKEFOOD_3a
						 || state == TranStateNums.MAKEFOOD_6;
				break;
			case (EnableAction.ENTITY_BOOST):
				if (state == TranStateNums.BAKE_1B || state == TranStateNums.CARRIER_3)
				{
					result = true;
				}
				break;
			case (EnableAction.MOB_FOLLOW):
				// The mob may be followed only in MOB_2 or MOB_3, and only for the name "teacher".
				result = (state == TranStateNums.MOB_2 || state == TranStateNums.MOB_3) && pName == "teacher";
				break;
			case (EnableAction.CAR_FOLLOW):
				result = (state == TranStateNums.CAR_3 || state == TranStateNums.CAR_3b);
				break;
			default:
				result = false;
				break;
		}

		// ENTITY_MOVE queries are left out of the log; all others are written with their result.
		if (pAction != EnableAction.ENTITY_MOVE)
		{
			Game.Log("ask " + pAction.ToString() + (pName == string.Empty ? string.Empty : " for " + pName ) + " : " + result.ToString());	
		}

		return result;
	}

	/// <summary>
	/// Assigning a step runs its whole setup at once. Several cases assign state again, or call
	/// changeState, from inside this setter, and a nested assignment runs fully before the outer
	/// case continues.
	/// </summary>
	private static TranStateNums state
	{
		get
		{
			return mCurState;
		}
		set 
		{
			// Checks the old step before it is overwritten, so the message appears only when
			// leaving NONE.
			if (mCurState == TranStateNums.NONE) {
				Game.Log("Tutorial begin.");
			}

			mCurState = value;

			// The step is saved as its int value, and resume casts it back. The order of the
			// TranStateNums values is therefore part of saved progress. TRANLOAD is never saved.
			if(mCurState != TranStateNums.TRANLOAD) 
				Player.instance.tutstep = (int)mCurState;

			// Every assignment marks the tutorial active; only the NONE case below turns it off.
			active = true;

			// Drops the previous step's targets before the new case fills them. Setting
			// targetObject to null also nulls the list, and targetObjects rebuilds it empty on the
			// next read.
			targetEs = null;
			targetObject = null;

			GUID.instance.traningWindow.visible = true;

			EntityBase[] entities;
			List<Vector3> arrowPoints = new List<Vector3>();
			// The enum name of the step is the Language key for the text, so renaming a value
			// needs a matching entry; FLOWERS_INIT replaces this text below.
			GUID.instance.traningWindow.UItext.text = Language.GetValue(mCurState.ToString(), string.Empty, string.Empty);
			GUID.instance.traningWindow.UIbuttonText.text = Language.GetValue("LVL_CLOSE", string.Empty, string.Empty);
			Game.Log("To training state" + mCurState.ToString());

			switch (mCurState) {			
			// Ends the tutorial: hides the window and arrow, drops a pending camera callback,
			// clears active and brings back the faced quest list.
			case TranStateNums.NONE:
				GUID.instance.traningWindow.visible = false;
				TArrow.visible = false;
				Control.Enable();
				IsoCameraMove.cameraAtPosition -= AtPositionEvent;
				active = false;
				GUID.instance.facedQList.gameObject.SetActive(true);
				GUID.instance.facedQList.init();
				bgFill.enableEl();
				break;
			// Hides the window; tutstep keeps the last saved step, because the setter doesn't save
			// TRANLOAD.
			case TranStateNums.TRANLOAD:
				GUID.instance.traningWindow.visible = false;
				GUID.instance.traningWindow.UIbuttonText.gameObject.SetActive(true);
				GUID.instance.facedQList.gameObject.SetActive(false);
				break;
			// Starts the train arriving and keeps the camera on it. TrainController.Instance must
			// exist, which isEnabled checks for TO_TRAIN_FOLLOW.
			case TranStateNums.TRAIN_FOLLOW:
				GUID.instance.traningWindow.visible = false;
				TrainController.Instance.SetTrainState(TrainController.TrainState.ARRIVING);
				IsoCameraMove.GoToPosition(TrainController.Instance.gameObject);
				IsoCameraMove.follow(TrainController.Instance.gameObject);
				break;
			// The tourist found as "tourist_6" is renamed to emilyFace, given the mc_girl4_a clip,
			// placed at the train spawn point and sent to the farmer's StationPoint with random
			// moving off. There is no close button; MOB_COME moves on to COMIX_HI.
			case TranStateNums.MOB_FOLLOW:
				targetEs = EntityWharf.getTourist("tourist_6");
				SpriteSheetMovieClipBehaviour touristClip = targetEs.texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>();
				targetEs.gameObject.name = emilyFace;
				touristClip.symbolName = "mc_girl4_a";
				IsoCameraMove.follow(targetEs.gameObject);
				targetEs.gameObject.SetActive(true);
				targetEs.GetComponent<EntityTourist>().ChangeState("start");
				targetEs.transform.position = TrainController.Instance.spawnPoint.position;
				targetEs.GetComponent<Pather>().WalkTo(Mobs.getMob("fermer").getPathPoint("StationPoint"));
				targetEs.GetComponent<EntityTourist>().switchIconsOff();
				targetEs.GetComponent<RandomMove> ().enabled = false;
				GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// The tourist walks to the farmer's MiddleWayPoint1 with the camera following; the
			// close button is shown again.
			case TranStateNums.COMIX_HI:
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(true);

				targetEs = EntityWharf.getTourist(emilyFace);
				EntityMOB farmer = Mobs.getMob("fermer");
				targetEs.GetComponent<Pather>().WalkTo(farmer.getPathPoint("MiddleWayPoint1"));
				targetEs.GetComponent<EntityTourist>().switchIconsOff();
				IsoCameraMove.follow(targetEs.gameObject);
				break;

			// ComixSlides.slideNo picks where the tourist stands and walks for this slide, and
			// ShowComix gets the next slide number. Example: slideNo 2 teleports her to
			// MiddleWayPoint2, walks her to MiddleWayPoint3 and shows slide 3. At 3 or more this
			// case does nothing.
			case TranStateNums.COMIX_1:
			case TranStateNums.COMIX_2:
			case TranStateNums.COMIX_3:
				if(ComixSlides.slideNo < 3){
					targetEs = EntityWharf.getTourist(emilyFace);
					EntityMOB farmer2 = Mobs.getMob("fermer");
					IsoCameraMove.follow(targetEs.gameObject);

					switch (ComixSlides.slideNo)
					{
					case 0:
						targetEs.transform.position = farmer2.getPathPoint("MiddleWayPoint1");
						targetEs.GetComponent<Pather>().WalkTo(farmer2.getPathPoint("MiddleWayPoint2"));
						break;
					case 1:
						targetEs.GetComponent<Pather>().WalkTo(farmer2.getPathPoint("MiddleWayPoint2"));
						GUID.instance.traningWindow.faceInit(emilyFace);
						break;
					case 2:
						targetEs.transform.position = farmer2.getPathPoint("MiddleWayPoint2");
						targetEs.GetComponent<Pather>().WalkTo(farmer2.getPathPoint("MiddleWayPoint3"));
						break;
					default:
							break;
					}
					GUID.instance.traningWindow.visible = false;
					GUID.instance.ShowComix(ComixSlides.slideNo + 1);
				}
				break;

			// Clears every quest, refreshes the desk, stops the camera following and hides the
			// faced quest list.
			case TranStateNums.HELLO:
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.UIbuttonText.gameObject.SetActive(true);
				Quests.quests.Clear();
				DeskBuilding.instance.check();
				IsoCameraMove.follow(null);
				GUID.instance.facedQList.gameObject.SetActive(false);
				break;

			// Each level-up step grants its experience through PlayerItems.AddItem with the window
			// and arrow hidden; LEVELUP_3 first closes open interfaces.
			case TranStateNums.LEVELUP_1:
				GUID.instance.traningWindow.visible = false;
				TArrow.visible = false;
				PlayerItems.AddItem("experience", 48);
				break;
			case TranStateNums.LEVELUP_2:
				GUID.instance.traningWindow.visible = false;
				TArrow.visible = false;
				PlayerItems.AddItem("experience", 48);
				break;
			case TranStateNums.LEVELUP_3:
				Control.instance.closeAllInterfaces();
				GUID.instance.traningWindow.visible = false;
				TArrow.visible = false;
				PlayerItems.AddItem("experience", 85);
				break;

			// Repeats the HELLO setup, hides the tourist and turns her random moving back on, then
			// makes every bed in the SOW state a target. The foreach casts each entity to
			// EntityGardenBed, so getEnteties("garden_bed") must return only that type.
			case TranStateNums.HARVEST_1:
				GUID.instance.traningWindow.faceInit("fermer");				
				GUID.instance.traningWindow.UIbuttonText.gameObject.SetActive(true);
				Quests.quests.Clear();
				DeskBuilding.instance.check();
				IsoCameraMove.follow(null);
				GUID.instance.facedQList.gameObject.SetActive(false);
				
				targetEs = EntityWharf.getTourist(emilyFace);
				targetEs.GetComponent<RandomMove> ().enabled = true;
				targetEs.gameObject.SetActive(false);
				GUID.instance.traningWindow.Button.SetActive(false);

				int count = 0;
				targetObject = null;
				entities = PlayerEntities.getEnteties("garden_bed");
				foreach (EntityGardenBed entity in entities)
				{
					if (entity.currentState.plaintState == PlaintState.SOW)
					{
						targetObjects.Add(entity.gameObject);
						count ++;
					}
				}

				// With at least one target, the camera goes to the leftmost one and
				// AtPositionEvent draws the arrow there on arrival; with none, no camera move is
				// made.
				if (targetObject)
				{
					TArrow.waitFlag = true;
					IsoCameraMove.cameraAtPosition += AtPositionEvent;
					IsoCameraMove.SetTarget(targetObject_MostLeft);
				}
				callCounter = 0;
				// Example: three sown beds give callNedded 3, and the third ENTITY_HARVEST in
				// HARVEST_2 or HARVEST_FAIL moves on to HARVEST_3. With 0, the first such event
				// moves on.
				callNedded = count;
				break;
			// The arrow path holds every bed and then the GetSeedCoord point, and is reversed so
			// it starts at that point. Example: [bed A, bed B, seed] plays as seed, bed B, bed A.
			case TranStateNums.HARVEST_2:
				entities = PlayerEntities.getEnteties("garden_bed");
				foreach (EntityGardenBed entity in entities)
				{
					arrowPoints.Add(TArrow.ConvertCoord(entity.gameObject.transform.position));
				}
				arrowPoints.Add(TArrow.GetSeedCoord(-1.2f, 0.4f));
				arrowPoints.Reverse();
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.HARVEST_3:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			// Both fail steps show the close button; TRANING_OK from them restarts HARVEST_1 or
			// MAKEFOOD_3.
			case TranStateNums.HARVEST_FAIL:
			case TranStateNums.MAKEFOOD_HARVEST_FAIL:
				Control.instance.closeAllInterfaces();
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			
			// Mirrors HARVEST_1 but targets every bed not in the SOW state, found among the
			// EntityGardenBed children of PlayerEntities; ENTITY_PLANT counts against callNedded.
			case TranStateNums.PLANTSEED_1:
				count = 0;
				targetObject = null;
				foreach (EntityGardenBed entity in PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>())
				{
					if (entity.currentState.plaintState != PlaintState.SOW)
					{
						targetObjects.Add(entity.gameObject);
						count ++;
					}
				}

				if (targetObject)
				{
					TArrow.waitFlag = true;
					IsoCameraMove.cameraAtPosition += AtPositionEvent;
					IsoCameraMove.SetTarget(targetObject_MostLeft);
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				callCounter = 0;
				callNedded = count;
				break;
			// Same reversed path as HARVEST_2, built from every garden bed with a different
			// GetSeedCoord offset.
			case TranStateNums.PLANTSEED_2:
                foreach (EntityGardenBed entity in PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>())
				{
					arrowPoints.Add(TArrow.ConvertCoord(entity.gameObject.transform.position));
				}
				arrowPoints.Add(TArrow.GetSeedCoord(-1.0f, -0.5f));
				arrowPoints.Reverse();
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.PLANTSEED_3:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			case TranStateNums.PLANTSEED_FAIL:
				Control.instance.closeAllInterfaces();
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			
			// Targets the first bakery. getEnteties("bakery") must return at least one entity or
			// the indexing throws; BAKE_1C and BAKE_2 use the same lookup.
			case TranStateNums.BAKE_1A:
				targetEs = PlayerEntities.getEnteties("bakery")[0];
				targetObject = targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Points at the task menu's ruby icon; ENTITY_BOOST, or a drop on the bakery, moves to
			// BAKE_1C.
			case TranStateNums.BAKE_1B:
				arrowPoints.Clear();
				arrowPoints.Add(TArrow.ConvertGUICoord(Control.instance.taskMenu.rubyIcon.gameObject.transform.position));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
				break;
			case TranStateNums.BAKE_1C:
                Control.instance.closeAllInterfaces();
                targetEs = PlayerEntities.getEnteties("bakery")[0];
				targetObject = targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BAKE_2:
                Control.instance.closeAllInterfaces();
                targetEs = PlayerEntities.getEnteties("bakery")[0];
				targetObject = targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// The path runs from the GetSeedCoord point to 120 units above the bakery. It is not
			// reversed, because the menu point is already first.
			case TranStateNums.BAKE_3:
				arrowPoints.Add(TArrow.GetSeedCoord(-1.1f,-0.4f));
				targetEs = PlayerEntities.getEnteties("bakery")[0];
				arrowPoints.Add(TArrow.ConvertCoord(targetEs.gameObject.transform.position) + new Vector3(0, 120, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Closes the bakery lesson and moves straight on to the next enum value.
			case TranStateNums.BAKE_4:
				GUID.instance.traningWindow.Button.SetActive(true);			
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				// Advancing inside the setter calls the setter again. The nested step's setup and
				// the tail at the end of this setter both run before this case returns. After
				// that, this call's tail runs for its own step (value), not the new one.
				state += 1;
				break;

			// Sends the mob named v_mexico_mob_1 to its pather point "three" with the camera
			// following it; MOB_COME later records its arrival.
			case TranStateNums.MOB_1:
				mob_arrived = false;
				targetEs = Mobs.getMob("v_mexico_mob_1");
                Pather pather;
                // If Mobs.getMob doesn't return the mob, the scene is searched by object name and
                // the mob's pather is set to point "two". A mob with that name must exist, or the
                // next line throws.
                if (targetEs == null)
				{
					EntityMOB[] mobs = UnityEngine.Object.FindObjectsOfType<EntityMOB>();
					for(int m_i = 0; m_i < mobs.Length; ++m_i)
					{
                        if (mobs[m_i].name == "v_mexico_mob_1")
                        {
							targetEs = mobs[m_i];
							break;
						}
					}

                    pather = targetEs.GetComponent<Pather>();
                    pather.currentPoint = pather.getPoint("two");
                }
                else
                {
                    pather = targetEs.GetComponent<Pather>();
                }
                // Unless the pather's current point is already "three", the mob is moved to the
                // Tutorial_Waypoint object first, so the walk starts from a known place.
                if (pather.currentPoint.name != "three")
                {
                    targetEs.transform.position = GameObject.Find("Tutorial_Waypoint").transform.position;
                }
                pather.moveTo("three");
                pather.reverseMoving = false;
                pather.waitTraining = false;
                pather.curPause = 0.01f;
                TArrow.visible = false;
                GUID.instance.traningWindow.Button.SetActive(true);
                IsoCameraMove.follow(targetEs.gameObject);
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
			    break;
			// The close button shows only if MOB_COME has already run; otherwise MOB_COME moves
			// the step on to MOB_3 itself.
			case TranStateNums.MOB_2:
				GUID.instance.traningWindow.faceInit("v_mexico_mob_1");
				GUID.instance.traningWindow.Button.SetActive(mob_arrived);
				break;
			// Puts the mob in its wait state and rewrites its first required item to 1 batton and
			// its first drop to exactly 1, so requiredItems and dropItems must each have an entry.
			// shift raises the arrow 50 units above the mob.
			case TranStateNums.MOB_3:
				GUID.instance.traningWindow.faceInit("fermer");

				targetEs = Mobs.getMob("v_mexico_mob_1");
				targetObject = targetEs.gameObject;

                targetEs.ChangeState("wait");
                targetEs.currentState.requiredItems[0].typeName = "batton";
                targetEs.currentState.requiredItems[0].count = 1;
                targetEs.currentState.dropItems[0].maxCount = 1;
                targetEs.currentState.dropItems[0].minCount = 1;

				TArrow.waitFlag = true;
				shift = new Vector3(0, 50, 0);
				IsoCameraMove.follow(targetEs.gameObject);
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;

			// Points at the quest window's goods and then its sell button; MOB_SALE moves on to
			// MOB_5.
			case TranStateNums.MOB_4:
				GUID.instance.traningWindow.Button.SetActive(false);
				arrowPoints.Add(TArrow.ConvertGUICoord(GUID.instance.questWindow.good.transform.position));
				arrowPoints.Add(TArrow.ConvertGUICoord(GUID.instance.questWindow.butSell.gameObject.transform.position));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
				IsoCameraMove.follow(null);
				break;
			case TranStateNums.MOB_5:
				GUID.instance.traningWindow.faceInit("v_mexico_mob_1");
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				break;

			// A null result from getEnteties counts as no ready bees. Every ready bee becomes a
			// target and targetEs ends as the last one; with none, targetEs keeps the setter's
			// null and no camera move is made.
			case TranStateNums.PET_1:
                count = 0;
				entities = PlayerEntities.getEnteties("bee", "ready") ?? new EntityBase[0];
				foreach (EntityBase entity in entities)
				{
					targetEs = entity;
					targetObjects.Add(entity.gameObject);
					count ++;
				}

				if (targetEs)
				{
					TArrow.waitFlag = true;
					IsoCameraMove.cameraAtPosition += AtPositionEvent;
					// The camera goes to the texturedObject of the leftmost bee rather than to its
					// root object.
					IsoCameraMove.SetTarget(targetObject_MostLeft.GetComponent<EntityBase> ().texturedObject);
				}

				GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(false);
				callCounter = 0;
				callNedded = count;
				break;
			// Builds a reversed path over the ready bees' texturedObject positions; ENTITY_HARVEST
			// counts against callNedded.
			case TranStateNums.PET_2:
				GUID.instance.traningWindow.faceInit("fermer");
				
				entities = PlayerEntities.getEnteties("bee", "ready");
				foreach (EntityAnimal entity in entities)
				{
					arrowPoints.Add(TArrow.ConvertCoord(entity.texturedObject.transform.position));
				}
				arrowPoints.Add(TArrow.GetSeedCoord(-1.2f, 0.4f));
				arrowPoints.Reverse();
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.PET_3:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			// Same as PET_2, but the path uses each bee's root object position instead of its
			// texturedObject.
			case TranStateNums.PET_FAIL:
				entities = PlayerEntities.getEnteties("bee", "ready");
				foreach (EntityAnimal entity in entities)
				{
					arrowPoints.Add(TArrow.ConvertCoord(entity.gameObject.transform.position));
				}
				arrowPoints.Add(TArrow.GetSeedCoord(-1.2f, 0.4f));
				arrowPoints.Reverse();
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;

            // The arrow sits 100 units right of the shop button; SHOP_OPEN with a Shop object
            // moves to PETBUY_2.
            case TranStateNums.PETBUY_1:
				arrowPoints.Add(TArrow.ConvertGUICoord(GUID.instance.ShopButton.gameObject.transform.position) + new Vector3(100, 0, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// The arrow's x is the screen width in UI units minus the DragButton panel width,
			// level with the tab. Only the first tab whose name lowercases to "animal" is used;
			// with none, no arrow plays.
			case TranStateNums.PETBUY_2:
                foreach (ShopTab tab in Shop.instance.GetComponentsInChildren<ShopTab>())
				{
					if (tab.pageName.ToLower() == "animal")
					{
						arrowPoints.Add(new Vector3(Screen.width * UIRoot.list[0].pixelSizeAdjustment - DragButton.panelWidth, TArrow.ConvertGUICoord(tab.gameObject.transform.position).y, 0) );
						TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
						break;
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// The path starts at the first shop item that is a bee and has a visible count label,
			// and ends 120 units above the first hive. If no bee item matches, only the hive point
			// remains, and the hive list must not be empty.
			case TranStateNums.PETBUY_3:
                foreach (ShopItem item in Shop.instance.itemsPanel.GetComponentsInChildren<ShopItem>())
				{
					if (item.countLabel.gameObject.activeSelf && item.type.name == "bee")
					{
						arrowPoints.Add(TArrow.ConvertGUICoord(item.gameObject.transform.position));
						break;
					}
				}
				entities = PlayerEntities.getEnteties("hive");
				arrowPoints.Add(TArrow.ConvertCoord(entities[0].gameObject.transform.position) + new Vector3(0, 120, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Closes the shop and every interface and shows the close button.
			case TranStateNums.PETBUY_4:
				GUID.instance.traningWindow.Button.SetActive(true);			
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
                Shop.instance.visible = false;
                break;
			
			// Targets idle bees whose plaintState is 0, again treating a null result as empty;
			// ENTITY_PLANT in FEED_2 or FEED_FAIL counts against callNedded.
			case TranStateNums.FEED_1:
				count = 0;
				entities = PlayerEntities.getEnteties("bee", "idle") ?? new EntityBase[0];
				foreach (EntityAnimal entity in entities)
				{
					if (entity.currentState.plaintState == 0)
					{
						targetObjects.Add(entity.gameObject);
						count ++;
					}
				}

				if (targetObject)
				{
					TArrow.waitFlag = true;
					IsoCameraMove.cameraAtPosition += AtPositionEvent;
					IsoCameraMove.SetTarget(targetObject_MostLeft);
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				callCounter = 0;
				callNedded = count;
				break;
			// The path visits every ANIMAL child whose plaintState is 0 and is reversed to start
			// at the GetSeedCoord point.
			case TranStateNums.FEED_2:
				bool grass_ready = false;
                foreach (EntityAnimal entity in PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>())
				{
					if (entity.WhoAmI == EntityTypes.ANIMAL && entity.currentState.plaintState == 0)
					{
						arrowPoints.Add(TArrow.ConvertCoord(entity.gameObject.transform.position));
					}
					else if (entity.WhoAmI == EntityTypes.ANIMAL && entity.currentState.plaintState == PlaintState.READY)
					{
						grass_ready = true;
					}
				}
				arrowPoints.Add(TArrow.GetSeedCoord(-1.2f, 0.4f));
				arrowPoints.Reverse();
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Ends the feeding lesson and advances at once to the next enum value, the same way
			// BAKE_4 does.
			case TranStateNums.FEED_3:
				GUID.instance.traningWindow.Button.SetActive(true);			
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				state += 1;
				break;
			// Unlike FEED_2, the path takes every animal with plaintState 0 without checking
			// WhoAmI.
			case TranStateNums.FEED_FAIL:
				grass_ready = false;
                foreach (EntityAnimal entity in PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>())
				{
					if (entity.currentState.plaintState == 0)
					{
						arrowPoints.Add(TArrow.ConvertCoord(entity.gameObject.transform.position));
					}
					else if (entity.WhoAmI == EntityTypes.ANIMAL && entity.currentState.plaintState == PlaintState.READY)
					{
						grass_ready = true;
					}
				}
				arrowPoints.Add(TArrow.GetSeedCoord(-1.2f, 0.4f));
				arrowPoints.Reverse();
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;

			// Rebuilds quest 0 to ask for 1 honey and 2 corn and to reward 3 experience and 7
			// coin. Quests.quests must have an entry at index 0 after the first fillQuests. The
			// step then refreshes the desk and items and advances to the next enum value.
			case TranStateNums.CAR_0:
				Quests.instance.fillQuests();
				Quests.quests[0].requiredItems.Clear();
				Quests.quests[0].requiredItems.Add(new QuestItem("honey", 1));
				Quests.quests[0].requiredItems.Add(new QuestItem("corn", 2));
				Quests.quests[0].rewardItems.Clear();
				Quests.quests[0].addReward("experience", 3);
				Quests.quests[0].addReward("coin", 7);
				Quests.instance.fillQuests();
				DeskBuilding.instance.check();
				PlayerItems.callEvent();
				GUID.instance.traningWindow.Button.SetActive(true);
				GUID.instance.traningWindow.faceInit("fermer");

				state += 1;
				break;
			// shift moves the arrow 50 units right and 180 up from the desk; CAR_DESK_OPEN or
			// CAR_CLICK moves to CAR_2.
			case TranStateNums.CAR_1:				
				targetObject = DeskBuilding.instance.gameObject;
				TArrow.waitFlag = true;
				shift = new Vector3(50, 180, 0);
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// The path runs from the first DragDropItem on the delivery board to the car icon, so
			// itemsContainer must hold one; CAR_SEND moves to CAR_3.
			case TranStateNums.CAR_2:				
                arrowPoints.Add(TArrow.ConvertGUICoord(BoardDelivery.instance.itemsContainer.GetComponentInChildren<DragDropItem>().transform.position));
                arrowPoints.Add(TArrow.ConvertGUICoord(BoardDelivery.instance.carIcon.transform.position));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.CAR_3:
				IsoCameraMove.follow(GUID.instance.Car.gameObject);
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			// If CAR_COME already ran, the step passes at once through changeState. That works
			// here because this setter has already set active. Otherwise the camera follows the
			// car, with no button, until CAR_COME.
			case TranStateNums.CAR_3b:		
				targetObject = GUID.instance.Car.gameObject;
				if(car_arrived) {
					changeState(EnableAction.CAR_COME);
				} else {
					GUID.instance.traningWindow.faceInit("fermer");	
					IsoCameraMove.follow(GUID.instance.Car.gameObject);
					TArrow.visible = false;
					GUID.instance.traningWindow.Button.SetActive(false);
				}
				break;
			// Stops following the car, moves the camera to its texturedObject and arrows it on
			// arrival; CAR_DESK_OPEN or CAR_CLICK moves to CAR_5.
			case TranStateNums.CAR_4:				
				IsoCameraMove.follow(null);

                targetObject = GUID.instance.Car.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetObject.GetComponent<EntityBase>().texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				GUID.instance.traningWindow.faceInit("fermer");
				break;
			// Grants 1 metal, passing the car as the source object.
			case TranStateNums.CAR_5:
                GUID.instance.traningWindow.Button.SetActive(true);			
				TArrow.visible = false;
				PlayerItems.AddItem("metal", 1, GUID.instance.Car.gameObject);
				break;

			// Shows the area 2 units right of the first yard and points at the shop button;
			// SHOP_OPEN moves to BUILD_2.
			case TranStateNums.BUILD_1:
				
				EntityYard yard = PlayerEntities.instance.GetComponentInChildren<EntityYard>();
				IsoCameraMove.SetTarget(yard.transform.position + new Vector3(2, 0, 0));
				

				GUID.instance.traningWindow.faceInit("fermer");
				arrowPoints.Add(TArrow.ConvertGUICoord(GUID.instance.ShopButton.gameObject.transform.position) + new Vector3(100, 0, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BUILD_2:
				foreach (ShopTab tab in Shop.instance.GetComponentsInChildren<ShopTab>())
				{
					if (tab.pageName.ToLower() == "craft")
					{
						arrowPoints.Add(new Vector3(Screen.width * UIRoot.list[0].pixelSizeAdjustment - DragButton.panelWidth, TArrow.ConvertGUICoord(tab.gameObject.transform.position).y, 0) );
						TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
						break;
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// The path starts at the first shop item with a visible count label, whatever its
			// type, and ends 450 units right and 50 up from the yard named coop.
			// ENTITY_PLACED_BUILD or ENTITY_TIMER_SHOW moves on to BUILD_4.
			case TranStateNums.BUILD_3:
                foreach (ShopItem item in Shop.instance.itemsPanel.GetComponentsInChildren<ShopItem>())
				{
					if (item.countLabel.gameObject.activeSelf)
					{
						arrowPoints.Add(TArrow.ConvertGUICoord(item.gameObject.transform.position));
						break;
					}
				}

				foreach (EntityYard _yard in PlayerEntities.instance.GetComponentsInChildren<EntityYard>())
				{
					if (_yard.name == "coop")
					{
						arrowPoints.Add(TArrow.ConvertCoord(_yard.gameObject.transform.position) + new Vector3(450, 50 ,0));
						break;
					}
				}
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BUILD_4:
                GUID.instance.traningWindow.Button.SetActive(true);			
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
                Shop.instance.visible = false;

				
				break;

			// Targets the first food_processor; ENTITY_TIMER_SHOW moves to BOOST_2.
			case TranStateNums.BOOST_1:
				targetEs = PlayerEntities.getEnteties("food_processor")[0];				
				targetObject = targetEs.gameObject;
				TArrow.waitFlag = true;

				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);				
				break;
			// Points 150 units right of the training window's speed button; ENTITY_BOOST or the
			// processor's ENTITY_TIMER_END moves to MAKEFOOD_1.
			case TranStateNums.BOOST_2:
				arrowPoints.Add(TArrow.ConvertGUICoord(GUID.instance.traningWindow.SpeedBut.transform.position) + new Vector3(150, 0, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			
			// Sets waitFlag without subscribing AtPositionEvent, so the flag waits for the next
			// camera arrival that calls it.
			case TranStateNums.MAKEFOOD_1:
                TArrow.waitFlag = true;
				TArrow.visible = false;

				GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			// Takes the fruit under the bush_knapweed object, which must exist, and sets its
			// currentTimer to Clocks.time. HIDDEN_HIT is allowed here, but changeState doesn't
			// advance on it; ENTITY_SEED_SHOW does.
			case TranStateNums.MAKEFOOD_3:
        		Control.instance.closeAllInterfaces();
				
				GUID.instance.traningWindow.Button.SetActive(false);
				targetEs = GameObject.Find("bush_knapweed").GetComponentInChildren<EntityFruit>();
				targetEs.currentTimer = Clocks.time;
				targetObject = targetEs.gameObject;
				TArrow.waitFlag = true;

				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetObject);
				break;

			// Reversed path from the GetSeedCoord point to the bush; ENTITY_HARVEST moves to
			// MAKEFOOD_5.
			case TranStateNums.MAKEFOOD_3a:

				targetEs = GameObject.Find("bush_knapweed").GetComponentInChildren<EntityFruit>();
				arrowPoints.Add(TArrow.ConvertCoord(targetEs.gameObject.transform.position));
				arrowPoints.Add(TArrow.GetSeedCoord(-1.2f, 0.4f));
				arrowPoints.Reverse();
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;

			// Targets the first food_processor; ENTITY_SEED_SHOW moves to the next enum value.
			case TranStateNums.MAKEFOOD_5:
				Control.instance.closeAllInterfaces();

				targetEs = PlayerEntities.getEnteties("food_processor")[0];				
				targetObject = targetEs.gameObject;
				TArrow.waitFlag = true;

				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;

			// Path from the GetSeedCoord point to 120 units above the processor; MENU_LEAVE_ACTIVE
			// moves to LEVELUP_3.
			case TranStateNums.MAKEFOOD_6:
				arrowPoints.Add(TArrow.GetSeedCoord(-1.1f,-0.4f));
				targetEs = PlayerEntities.getEnteties("food_processor")[0];
				arrowPoints.Add(TArrow.ConvertCoord(targetEs.gameObject.transform.position) + new Vector3(0, 120, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;

			// The target is the object tagged flower_tutorial_call. Its translated name is passed
			// to Language.GetValue as an argument, replacing the text set above. Training flowers
			// are then generated; this step does not set waitFlag itself.
			case TranStateNums.FLOWERS_INIT:
				Control.instance.closeAllInterfaces();
				targetObject = GameObject.FindGameObjectWithTag("flower_tutorial_call");
				string textEx = Language.GetValue(targetObject.name, string.Empty, string.Empty);
				GUID.instance.traningWindow.UItext.text = Language.GetValue(state.ToString(), textEx, string.Empty);
				
				TArrow.visible = false;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetObject);
				GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(true);
				FlowersProcessor.GenerateForTraning();
				break;

			case TranStateNums.FLOWERS_1:
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			// FLOWERS_2 and FLOWERS_3 switch the face and FLOWERS_END keeps the previous one. Each
			// targets FlowersProcessor.GetHob(), and HIDDEN_HIT advances, ending the tutorial
			// after FLOWERS_END.
			case TranStateNums.FLOWERS_2:
			case TranStateNums.FLOWERS_3:
			case TranStateNums.FLOWERS_END:
				if(mCurState == TranStateNums.FLOWERS_2)
					GUID.instance.traningWindow.faceInit("fermer");
				if(mCurState == TranStateNums.FLOWERS_3)
					GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(false);		
				targetObject =  FlowersProcessor.GetHob();
				TArrow.visible = false;
				
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetObject);
				break;

			// Moves the window 200 units right, and TASKS_1 moves it back, so these two must run
			// as a pair or the window stays shifted. The arrow points left at the first QuestList
			// item, which must exist.
			case TranStateNums.TASKS_INIT:
				GUID.instance.closeStory();
				Control.Disable();
				Control.instance.closeAllInterfaces();
				GUID.instance.traningWindow.faceInit("fermer");
                GUID.instance.traningWindow.transform.localPosition += new Vector3(200, 0, 0);
                
                QuestList qlist = GameObject.Find("QuestList").GetComponent<QuestList>();
                arrowPoints.Add(TArrow.ConvertGUICoord(qlist.getItems()[0].gameObject.transform.position) + new Vector3(100, 0, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_LEFT);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Undoes the 200-unit shift from TASKS_INIT and switches to the slim layout;
			// QUEST_GOTREWARD moves to TASKS_2.
			case TranStateNums.TASKS_1:
				TArrow.visible = false;
                TraningWindow wnd = GUID.instance.traningWindow;
                wnd.transform.localPosition -= new Vector3(200, 0, 0);
                wnd.SetLayout(TraningWindow.WindowLayout.SLIM);
                break;
			// Restores the default layout; TRANING_OK here marks quest training complete and ends
			// the tutorial.
			case TranStateNums.TASKS_2:
                GUID.instance.traningWindow.gameObject.SetActive(true);
                GUID.instance.traningWindow.SetLayout(TraningWindow.WindowLayout.DEFAULT);
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			
			case TranStateNums.VILLA_1:
				TArrow.visible = false;
				GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			case TranStateNums.VILLA_2:
				TArrow.visible = false;
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			// With no Stone found, only an error is logged and the step keeps no target; otherwise
			// the first stone is targeted.
			case TranStateNums.VILLA_3:
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(false);
				
				entities = PlayerEntities.getEnteties("Stone", string.Empty, 0, 2f, 0.6f, true);
				if ( entities == null || entities.Length < 1 )
				{
					Debug.LogError("stone not found!");
				}
				else
				{
					targetEs = entities[0];
					targetObject = targetEs.gameObject;
					TArrow.waitFlag = true;
					IsoCameraMove.cameraAtPosition += AtPositionEvent;
					IsoCameraMove.SetTarget(targetEs.texturedObject);
				}
				break;
			// ENTITY_HARVEST moves to VILLA_5; MENU_LEAVE_EMPTY reassigns VILLA_4, which reruns
			// this setup.
			case TranStateNums.VILLA_4:
				TArrow.visible = false;
				break;
			case TranStateNums.VILLA_5:
				GUID.instance.traningWindow.Button.SetActive(true);
				break;

			// Targets the first quarry; ENTITY_SEED_SHOW moves to CARRIER_2.
			case TranStateNums.CARRIER_1:
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(false);
				entities = PlayerEntities.getEnteties("quarry");
				targetEs = entities[0];
				targetObject = targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				break;
			// Path from the GetSeedCoord point to 120 units above the quarry; MENU_LEAVE_ACTIVE
			// moves to CARRIER_3.
			case TranStateNums.CARRIER_2:
				arrowPoints.Add(TArrow.GetSeedCoord(-1.1f,-0.4f));
				targetEs = PlayerEntities.getEnteties("quarry")[0];
				arrowPoints.Add(TArrow.ConvertCoord(targetEs.gameObject.transform.position) + new Vector3(0, 120, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Points 100 units left of the task items; ENTITY_BOOST moves to CARRIER_4.
			case TranStateNums.CARRIER_3:
				arrowPoints.Add(TArrow.ConvertGUICoord(TaskMenu.instance.TaskItems.gameObject.transform.position) - new Vector3(100, 0, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Targets the quarry again; ENTITY_DROP_TABLE moves to VILLA_6.
			case TranStateNums.CARRIER_4:
				entities = PlayerEntities.getEnteties("quarry");
				targetEs = entities[0];
				targetObject = targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				break;
			// Both steps target the v_mexico section entity. TOWNSHOP_REP_SHOW moves VILLA_6 to
			// VILLA_7; ENTITY_TIMER_SHOW moves VILLA_8 to VILLA_9.
			case TranStateNums.VILLA_6:			
			case TranStateNums.VILLA_8:
				TArrow.visible = false;
                targetEs = Sections.GetEntity<EntityBase>("v_mexico");
				targetObject = targetEs.gameObject;
				IsoCameraMove.SetTarget(targetEs.gameObject);
				
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(false);
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += AtPositionEvent;	
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				break;

			// Points 150 units right of the repair window's ruby button; TOWNSHOP_BUY moves to
			// VILLA_7A.
			case TranStateNums.VILLA_7:
				
				RubyButton but = RepairWindow.instance.GetComponentInChildren<RubyButton>();
				arrowPoints.Add(TArrow.ConvertGUICoord(but.gameObject.transform.position) + new Vector3(150, 0, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);

				break;
			// Points at the repair window's OK button; TOWNSHOP_REPAIR moves to VILLA_8.
			case TranStateNums.VILLA_7A:

				arrowPoints.Add(TArrow.ConvertGUICoord(RepairWindow.instance.buttonOk.gameObject.transform.position));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				break;
			// Points at the speed button; the next ENTITY_TIMER_END, from any object, moves to
			// HIREJAMES_1.
			case TranStateNums.VILLA_9:
				
				arrowPoints.Add(TArrow.ConvertGUICoord(GUID.instance.traningWindow.SpeedBut.transform.position) + new Vector3(100, 0, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
				GUID.instance.traningWindow.Button.SetActive(false);
				
				break;
			
			case TranStateNums.HIREJAMES_1:				
				TArrow.visible = false;
				GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(true);

				targetEs = Sections.GetEntity<EntityBase>("v_mexico");
				targetObject = targetEs.gameObject;
				IsoCameraMove.SetTarget(targetEs.gameObject);
				break;
			// Arrows the v_mexico entity; TOWNSHOP_SHOW moves to HIREJAMES_3.
			case TranStateNums.HIREJAMES_2:
				GUID.instance.traningWindow.faceInit("fermer");
				
				targetEs = Sections.GetEntity<EntityBase>("v_mexico");
				targetObject = targetEs.gameObject;
				arrowPoints.Add(TArrow.ConvertCoord(targetObject.transform.position));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				IsoCameraMove.SetTarget(targetEs.gameObject);
				break;
			// Makes the arrow visible before playing it on the first social item of VillaWindow;
			// FRIENDS_OPEN moves to HIREJAMES_4.
			case TranStateNums.HIREJAMES_3:
				
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(false);

				arrowPoints.Add(TArrow.ConvertGUICoord(VillaWindow.instance.SocialItems[0].gameObject.transform.position));
				TArrow.visible = true;
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.FACING_RIGHT);
				break;
			// Points 200 units above the first friend item; FRIENDS_INIT or TOWNSHOP_ADDWORKER
			// moves to HIREJAMES_5.
			case TranStateNums.HIREJAMES_4:
                arrowPoints.Add(TArrow.ConvertGUICoord(GUID.instance.friendsMenu.friendsContainer.getItems()[0].gameObject.transform.position) + new Vector3(0, 200, 0));
				TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.HIREJAMES_5:
				GUID.instance.traningWindow.Button.SetActive(true);			
				VillaWindow.instance.visible = false;
				TArrow.visible = false;
				break;


			case TranStateNums.END_FIRST_TRANING_BYE:
				IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false, true);
				GUID.instance.traningWindow.faceInit("fermer");
                TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			// TRANING_OK here ends the tutorial, checks the faced quest list and regenerates
			// hidden objects.
			case TranStateNums.END_FIRST_TRANING:
				IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false, true);
				GUID.instance.traningWindow.faceInit(emilyFace);
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			// Targets the wharf with the arrow 150 units higher; WHARF_CLICK moves to WHARF_END.
			case TranStateNums.WHARF_TRAINING:
				Game.Log("Wharf Training");
				Control.instance.closeAllInterfaces();
				GUID.instance.traningWindow.faceInit("fermer");
				targetObject = EntityWharf.instance.gameObject;
				TArrow.waitFlag = true;
				shift = new Vector3(0, 150, 0);
				IsoCameraMove.cameraAtPosition += AtPositionEvent;
				IsoCameraMove.SetTarget(EntityWharf.instance.texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Clears waitFlag, so a camera arrival that is still pending draws no arrow.
			case TranStateNums.WHARF_END:
				TArrow.waitFlag = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			default:
				break;
			}
			// Tests value, the step this call was given, not mCurState, which a nested assignment
			// may have changed. Any step but NONE is logged and leaves input disabled. NONE shows
			// the rate window and enables input, so every end of the tutorial shows it, Stop
			// included.
			if (value != TranStateNums.NONE)
			{
				NerdFlurry.log("Gameplay - Tutorial Part Completed " + (int)value + ". " + value.ToString(), 
				               NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
                Control.Disable();
            }
			else 
			{
				GUID.instance.showRateWindow();				
				Control.Enable();
			}
			
		}
	}

    /// <summary>
    /// Reports a game event and moves the tutorial on when the event fits the step. The result
    /// depends on the event: ENTITY_GET_TARGET tells whether go is a target; starting a tutorial, a
    /// FAIL switch, LEVELUP_HIDE and events without a case return true; the rest return false. go
    /// may be null except for ENTITY_DROP and the shop events.
    /// </summary>
    static public bool changeState(EnableAction pAction, GameObject go = null)
	{
		// Without a player, or outside the player's own farm, no event is handled.
		if(Player.instance == null || !Profile.MyFarm)
		{
			return false;
		}
		// With no tutorial running, only three things can start one: the wharf lesson at level 13,
		// the first flower_tutorial_call object built, and a completed quest before quest training
		// is done.
		if (!active)
		{
            if (Player.instance.level == 13)
			{
				if (pAction == EnableAction.LEVELUP_HIDE
                    || pAction == EnableAction.FRIENDS_GO_HOME)
				{
					if (Profile.MyFarm && !EntityWharf.instance.trainingComplete)
					{				
						state = TranStateNums.WHARF_TRAINING;
						return true;
					}
					return false;
				}	
			}
			if (pAction == EnableAction.ENTITY_BUILT)
			{
				if(go == null || (go.tag != "flower_tutorial_call")) 
					return false;
				
				// Counts the tagged objects in the scene; the flower lesson starts only when the
				// built one is the only one, so building a second doesn't start it again.
				int objectCount = GameObject.FindGameObjectsWithTag("flower_tutorial_call").Length;
				if(objectCount > 1)
					return false;
				
				active = true;
				state = TranStateNums.FLOWERS_INIT;
				return true;
			}else if (pAction == EnableAction.QUEST_COMPLETE)
			{
				if(!Quests.questTrainingComplete)
				{
					active = true;
					state = TranStateNums.TASKS_INIT;
					return true;
				}
				return false;
			}
			return false;
		}

        Game.Log("TO state " + pAction.ToString());
        switch (pAction)
        {
            // Continues from the saved tutstep through resume, which picks the start of that
            // step's section.
            case EnableAction.TO_TRAIN_FOLLOW:
                TranStateNums curState = (TranStateNums)Player.instance.tutstep;
                resume(curState);
                break;
		// COMIX_LEAVE jumps to HARVEST_1; any other step takes the next enum value.
		case (EnableAction.TO_SHOW_COMIX):
			case (EnableAction.TO_TRAIN_STOP):
				if (state == TranStateNums.COMIX_LEAVE)
				{
					state = TranStateNums.HARVEST_1;
				}
				else
				{
					state += 1;
				}
				break;
			case EnableAction.ENTITY_PLANT:
				if (state == TranStateNums.PLANTSEED_2 || state == TranStateNums.PLANTSEED_FAIL)
				{
					// With callNedded 0 the short-circuit skips the increment and the step
					// advances at once.
					if (callNedded == 0 || ++callCounter >= callNedded)
                    {
                        state = TranStateNums.PLANTSEED_3;
                    }                         
				}
				else if (state == TranStateNums.FEED_2 || state == TranStateNums.FEED_FAIL)
				{
					if (callNedded == 0 || ++callCounter >= callNedded)
					{
						state = TranStateNums.FEED_3;
					}
				}
				break;
			// Moves to VILLA_7A without checking the current step; isEnabled allows this action
			// only in VILLA_7.
			case (EnableAction.TOWNSHOP_BUY):
				state = TranStateNums.VILLA_7A;
				break;
			case (EnableAction.TOWNSHOP_SHOW):
				if (state == TranStateNums.HIREJAMES_2)
				{						
					state = TranStateNums.HIREJAMES_3;		
				}
				break;
			case (EnableAction.FRIENDS_OPEN):
				if (state == TranStateNums.HIREJAMES_3)
				{
					state = TranStateNums.HIREJAMES_4;
				}	
				break;
			case (EnableAction.ENTITY_HARVEST):
				if (state == TranStateNums.HARVEST_2 || state == TranStateNums.HARVEST_FAIL)
				{
					if (callNedded == 0 || ++callCounter >= callNedded)
                    {
						state = TranStateNums.HARVEST_3;
					}                    
				}
				else if (state == TranStateNums.PET_2 || state == TranStateNums.PET_FAIL)
				{
					if (callNedded == 0 || ++callCounter >= callNedded)
					{
						state = TranStateNums.PET_3;
					}
				}
				else if (state == TranStateNums.VILLA_4)
				{
					state = TranStateNums.VILLA_5;
				}
				else if (state == TranStateNums.MAKEFOOD_HARVEST_FAIL || state == TranStateNums.MAKEFOOD_3a)
				{
					state = TranStateNums.MAKEFOOD_5;
				}
				break;
			// FLOWERS_END ends the tutorial and then generates the normal flowers, MAKEFOOD_3
			// ignores the hit, and any other step moves one enum value on.
			case (EnableAction.HIDDEN_HIT):
				if (state == TranStateNums.FLOWERS_END)
				{
					state = TranStateNums.NONE;
					FlowersProcessor.instance.generate();
				}
				else if (state != TranStateNums.MAKEFOOD_3)
				{
					state += 1;
				}
				break;
			case (EnableAction.ENTITY_GET_TARGET):
				// A tapped object counts only if it is in the step's list; otherwise the call
				// falls through to the shared false.
				if (targetObjects != null && targetObjects.Contains(go)) {
					return true;
                }
				break;
			// Opening an entity's menu on a tapping step moves to that lesson's menu step;
			// MAKEFOOD_3 and MAKEFOOD_5 take the next enum value.
			case EnableAction.ENTITY_SEED_SHOW:
				switch (state) 
				{
					case (TranStateNums.HARVEST_1):
						state = TranStateNums.HARVEST_2;
						break;
					case (TranStateNums.MAKEFOOD_3):
					case (TranStateNums.MAKEFOOD_5):
						state += 1;
						break;
					case (TranStateNums.PLANTSEED_1):
						state = TranStateNums.PLANTSEED_2;
						break;
					case (TranStateNums.BAKE_1A):
						state = TranStateNums.BAKE_1B;
						break;
					case (TranStateNums.BAKE_2):
						state = TranStateNums.BAKE_3;
						break;
					case (TranStateNums.PET_1):
						state = TranStateNums.PET_2;
						break;
					case (TranStateNums.FEED_1):
						state = TranStateNums.FEED_2;
						break;
					case (TranStateNums.VILLA_3):
						state = TranStateNums.VILLA_4;
						break;
					case (TranStateNums.CARRIER_1):
						state = TranStateNums.CARRIER_2;
						break;

					default:
						break;
				}
				break;
			// mob_arrived is recorded in any step, so MOB_2 can see an earlier arrival. The two
			// checks run one after the other, but the first one's result, MOB_3, doesn't match the
			// second.
			case (EnableAction.MOB_COME):
				mob_arrived = true;
				if (state == TranStateNums.MOB_2) {
					state = TranStateNums.MOB_3;
				}
				if (state == TranStateNums.MOB_FOLLOW) {
					state = TranStateNums.COMIX_HI;			
				}
				break;
			// In MOB_2, the camera starts following the mob once it has reached its place.
			case (EnableAction.CAM_AT_PLACE):
				if (state == TranStateNums.MOB_2) {
					IsoCameraMove.follow(Mobs.getMob("v_mexico_mob_1").gameObject);
				}
				break;
			// Leaving a menu after acting finishes the bakery, quarry or food menu step.
			case EnableAction.MENU_LEAVE_ACTIVE:
				if (state == TranStateNums.BAKE_3)
				{
					state = TranStateNums.BAKE_4;
				}
				else if (state == TranStateNums.CARRIER_2) {
					state = TranStateNums.CARRIER_3;
				}
				else if (state == TranStateNums.MAKEFOOD_6) {
					state = TranStateNums.LEVELUP_3;
				}
				break;

		// Leaving a menu without acting sends the lesson to its FAIL step. Assigning a FAIL step
		// that is already current reruns its setup and redraws the arrow; VILLA_4 reassigns itself
		// the same way. Returns true only when a lesson matched.
		case EnableAction.MENU_LEAVE_EMPTY:
		{
			if (state == TranStateNums.HARVEST_2 || state == TranStateNums.HARVEST_FAIL) {	
				state = TranStateNums.HARVEST_FAIL;
				return true;
			}
			if (state == TranStateNums.PLANTSEED_2 || state == TranStateNums.PLANTSEED_FAIL) {	
				state = TranStateNums.PLANTSEED_FAIL;
				return true;
			}
			if (state == TranStateNums.PET_2 || state == TranStateNums.PET_FAIL) {	
				state = TranStateNums.PET_FAIL;
				return true;
			}
			if (state == TranStateNums.FEED_2 || state == TranStateNums.FEED_FAIL) {	
				state = TranStateNums.FEED_FAIL;
				return true;
			}
			if (state == TranStateNums.MAKEFOOD_3a || state == TranStateNums.MAKEFOOD_HARVEST_FAIL) {	
				state = TranStateNums.MAKEFOOD_HARVEST_FAIL;
				return true;
			}
			if (state == TranStateNums.VILLA_4)
			{
				state = TranStateNums.VILLA_4;
				return true;
			}
			break;
		}
		// Closing the level-up window advances one step, except in TASKS_1 and TASKS_2, and
		// returns true either way.
		case EnableAction.LEVELUP_HIDE:
            if (state != TranStateNums.TASKS_2 && state != TranStateNums.TASKS_1)
            {
                state += 1;
            }
            return true;

		case (EnableAction.ENTITY_PLACED_DOCK):
			if (state == TranStateNums.PETBUY_3)
			{
				state = TranStateNums.PETBUY_4;
			}				
			break;
		case (EnableAction.ENTITY_PLACED_BUILD):
			if (state == TranStateNums.BUILD_3)
			{
				state = TranStateNums.BUILD_4;
			}				
			break;
		case (EnableAction.ENTITY_BUILT):
			break;
		// The food_processor check compares the lowercased object name; the VILLA_9 check runs for
		// any object, including a null go.
		case (EnableAction.ENTITY_TIMER_END):
			if (go != null && go.name.ToLower() == "food_processor")
			{
				if (state == TranStateNums.BUILD_4 || state == TranStateNums.BOOST_1 || state == TranStateNums.BOOST_2)
				{
					state = TranStateNums.MAKEFOOD_1;
				}
			}
			if (state == TranStateNums.VILLA_9)
			{
				state = TranStateNums.HIREJAMES_1;
			}
			break;
		// A boost finishes the bakery or carrier boost step, or skips BOOST_2 straight to
		// MAKEFOOD_1.
		case (EnableAction.ENTITY_BOOST):
			if (state == TranStateNums.BAKE_1B)
			{
				state = TranStateNums.BAKE_1C;
			}
			else if (state == TranStateNums.BOOST_2)
			{
				state = TranStateNums.MAKEFOOD_1;
			}else if (state == TranStateNums.CARRIER_3)
			{
				state = TranStateNums.CARRIER_4;
			}
			break;
		// go is read without a null check, so callers must pass the object dropped on.
		case (EnableAction.ENTITY_DROP):
			if (go.name == "bakery" && state == TranStateNums.BAKE_1B)
			{
				state = TranStateNums.BAKE_1C;
			}
			break;
		// The checks run one after the other; BAKE_1C leads to LEVELUP_1, which is not CARRIER_4,
		// so at most one applies.
		case (EnableAction.ENTITY_DROP_TABLE):
			if (state == TranStateNums.BAKE_1C)
			{
				state = TranStateNums.LEVELUP_1;
			}
			if (state == TranStateNums.CARRIER_4)
			{
				state = TranStateNums.VILLA_6;
			}
			break;
		case (EnableAction.FRIENDS_INIT):
			if (state == TranStateNums.HIREJAMES_4)
			{
				state = TranStateNums.HIREJAMES_5;
			}
			break;
					
		case (EnableAction.MOB_QUEST_OPEN):
			if (state == TranStateNums.MOB_3)
			{
				state = TranStateNums.MOB_4;
			}	
			break;
		case (EnableAction.MOB_SALE):
			if (state == TranStateNums.MOB_4)
			{
				state = TranStateNums.MOB_5;
			}	
			break;
					
		// state is assigned before car_arrived is cleared, so the CAR_3 setup runs while the flag
		// still holds its old value; that setup doesn't read it.
		case (EnableAction.CAR_SEND):
			if (state == TranStateNums.CAR_2) {
				state = TranStateNums.CAR_3;
				car_arrived = false;
			}
			break;
		// CAR_1 moves to CAR_2, and the second check then sees CAR_2, so one event moves at most
		// one step.
		case (EnableAction.CAR_DESK_OPEN):
        case (EnableAction.CAR_CLICK):
			if (state == TranStateNums.CAR_1) {
				state = TranStateNums.CAR_2;
			}
			if (state == TranStateNums.CAR_4) {
				state = TranStateNums.CAR_5;
			}
			break;
		// car_arrived is recorded in any step, so a later CAR_3b can skip waiting.
		case (EnableAction.CAR_COME):
			car_arrived = true;
			if (state == TranStateNums.CAR_3b) {
				state = TranStateNums.CAR_4;
			}
			break;

		// go must be non-null, and only an object with a Shop component counts. Page names are
		// compared case-sensitively against ANIMAL and CRAFT.
		case EnableAction.SHOP_OPEN:
		case EnableAction.SHOP_PAGE_SWITCH:
			Shop s = go.GetComponent<Shop> ();
			if (s) {
				if (state == TranStateNums.PETBUY_1) {
					state = TranStateNums.PETBUY_2;
				} else if (state == TranStateNums.PETBUY_2 && s.currentPage == "ANIMAL") {
					state = TranStateNums.PETBUY_3;
				} else if (state == TranStateNums.BUILD_1) {
					state = TranStateNums.BUILD_2;
				} else if (state == TranStateNums.BUILD_2 && s.currentPage == "CRAFT") {
					state = TranStateNums.BUILD_3;
				}
			}
			break;
		// Showing an entity's timer finishes BOOST_1, BUILD_3 or VILLA_8.
		case (EnableAction.ENTITY_TIMER_SHOW):
			if (state == TranStateNums.BOOST_1) {

				state = TranStateNums.BOOST_2;

			} else if (state == TranStateNums.BUILD_3) {

				state = TranStateNums.BUILD_4;

			} else if (state == TranStateNums.VILLA_8) {

				state = TranStateNums.VILLA_9;
				
			}
			break;
		case (EnableAction.TOWNSHOP_REPAIR):
			if (state == TranStateNums.VILLA_7A) {
				state = TranStateNums.VILLA_8;
			}
			break;			
		case (EnableAction.TOWNSHOP_ADDWORKER):
			if (state == TranStateNums.HIREJAMES_4)
			{
				state = TranStateNums.HIREJAMES_5;
			}
			break;
		// The close button usually moves to the next enum value. Exceptions: TRANLOAD returns to
		// loadState, the end steps set their completion flags and end the tutorial, and FAIL steps
		// restart their lesson.
		case (EnableAction.TRANING_OK):
			if (state == TranStateNums.TRANLOAD) {
				state = loadState;
			}
			else if (state == TranStateNums.END_FIRST_TRANING) {
				state = TranStateNums.NONE;
                GUID.instance.facedQList.checkAll(300);
                HiddenObjectProcessor.instance.Regenerate(false, false);
			}
			else if (state == TranStateNums.WHARF_END)
			{
				EntityWharf.instance.trainingComplete = true;
				state = TranStateNums.NONE;
			}
			else if (state == TranStateNums.TASKS_2)
			{
				Quests.questTrainingComplete = true;
				state = TranStateNums.NONE;
			}
			else if (state == TranStateNums.HARVEST_FAIL) {
				state = TranStateNums.HARVEST_1;
				break;
			}
			else if (state == TranStateNums.MAKEFOOD_HARVEST_FAIL) {
				state = TranStateNums.MAKEFOOD_3;
				break;
			}
			else if (state == TranStateNums.PLANTSEED_FAIL) {
				state = TranStateNums.PLANTSEED_1;
				break;
			}
			else {
				state += 1;
			}
			break;
			
		case (EnableAction.WHARF_CLICK):
			if (state == TranStateNums.WHARF_TRAINING)
			{
				state = TranStateNums.WHARF_END;	
			}
			break;
		case (EnableAction.QUEST_OPEN):
			if( state == TranStateNums.TASKS_INIT)
			{
				state +=1;
            }
			break;
		case (EnableAction.QUEST_GOTREWARD):
			if( state == TranStateNums.TASKS_1)
			{
				state +=1;
			}
			break;
		case (EnableAction.TOWNSHOP_REP_SHOW):
			if( state == TranStateNums.VILLA_6)
			{
				state = TranStateNums.VILLA_7;
			}
			break;
		// Events without a case change nothing and return true.
		default:
			return true;
		}
	// Every case that doesn't return early ends here with false, even after changing the step.
	return false;
	}

     /// <summary>
     /// Ends the tutorial through the NONE step, which also shows the rate window and enables
     /// input, then releases the camera.
     /// </summary>
     static public void Stop() {
         state = TranStateNums.NONE;
         IsoCameraMove.follow(null);
     }
	/// <summary>
	/// Step that TRANING_OK restores when the current step is TRANLOAD.
	/// </summary>
	static private TranStateNums loadState;
	/// <summary>
	/// Entity the current step works on; the setter clears it on every change, and PET_1 tests it
	/// to decide whether to move the camera.
	/// </summary>
	static private EntityBase targetEs;

	/// <summary>
	/// Screen offset added once to the next arrow drawn by AtPositionEvent, then reset to zero;
	/// steps set it before calling SetTarget.
	/// </summary>
	static private Vector3 shift = new Vector3();
	/// <summary>
	/// Camera-arrival callback that steps subscribe before calling IsoCameraMove.SetTarget. If
	/// waitFlag is set, it draws one arrow at go plus shift and clears the flag. It always disables
	/// input and unsubscribes itself, so each subscription is answered by one arrival.
	/// </summary>
	static public void AtPositionEvent(GameObject go, bool needShowMenu, bool pMoving)
	{
		if(TArrow.waitFlag)
		{
			List<Vector3> arrowPoints = new List<Vector3>();
			arrowPoints.Add(TArrow.ConvertCoord(go.transform.position) + shift);
			shift = Vector3.zero;
			TArrow.PlayAnim(arrowPoints, TArrow.RotateType.NONE);
			TArrow.waitFlag = false;
		}
		Control.Disable();
		IsoCameraMove.cameraAtPosition -= AtPositionEvent;		
	}

	static private string exText;
	/// <summary>
	/// Maps a saved step number to the first step of its section, so a player never resumes in the
	/// middle of a sequence. Each threshold is the step that begins the next range, compared by the
	/// enum's order. Example: a saved 40 falls in 39..43 and restarts
	/// at MAKEFOOD_1; 13 restarts at PLANTSEED_1; a lesson's last hint restarts the next lesson
	/// (14, PLANTSEED_3, at BAKE_1A); the bakery lesson restarts at BAKE_1A, or at BAKE_1C once the
	/// baking is sped up; a level-up step shows its window again; a FAIL step restarts its lesson;
	/// anything else from 76 up goes to END_FIRST_TRANING_BYE.
	/// </summary>
	static public void resume(TranStateNums pState) {
		// A FAIL step resumes the lesson it belongs to.
		TranStateNums[] failed = { TranStateNums.HARVEST_1, TranStateNums.PLANTSEED_1, TranStateNums.PET_1, TranStateNums.FEED_1, TranStateNums.MAKEFOOD_1 };
		// The fail values serve as offsets into failed, so they must be consecutive in the enum
		// and in the array's order; HARVEST_FAIL is offset 0 and maps to HARVEST_1. The mapped
		// step then goes through the range checks below.
		if (pState >= TranStateNums.HARVEST_FAIL && pState <= TranStateNums.MAKEFOOD_HARVEST_FAIL)
			pState = failed[pState - TranStateNums.HARVEST_FAIL];
		// A level-up step's experience is saved already: only its window, whose Take grants the bonus, comes back.
		if (pState == TranStateNums.LEVELUP_1 || pState == TranStateNums.LEVELUP_2)
		{
			// Writes mCurState directly, so none of the setter's setup, saving or input handling
			// runs; only the level-up window is shown.
			mCurState = pState;
			GUID.instance.showLevelUp();
		}
		else if (pState < TranStateNums.HARVEST_3)
		{
			// The remaining checks compare enum order, each bound being the first value of the
			// next range, so inserting a value into TranStateNums shifts these boundaries.
			state = TranStateNums.TRAIN_FOLLOW;
		}
		else if (pState < TranStateNums.PLANTSEED_3)
		{
			state = TranStateNums.PLANTSEED_1;
		}
		else if (pState < TranStateNums.BAKE_1C)
		{
			state = TranStateNums.BAKE_1A;
		}
		else if (pState < TranStateNums.LEVELUP_1)
		{
			state = TranStateNums.BAKE_1C;
		}
		else if (pState < TranStateNums.PET_1)
		{
			state = TranStateNums.BAKE_2;
		}
		else if (pState < TranStateNums.PET_3)
		{
			state = TranStateNums.PET_1;
		}
		else if (pState < TranStateNums.PETBUY_4)
		{
			state = TranStateNums.PETBUY_1;
		}
		else if (pState < TranStateNums.LEVELUP_2)
		{
			state = TranStateNums.FEED_1;
		}
		else if (pState < TranStateNums.BUILD_4)
		{
			state = TranStateNums.BUILD_1;
		}
		else if (pState < TranStateNums.MAKEFOOD_1)
		{
			state = TranStateNums.BOOST_1;
		}
		else if (pState < TranStateNums.LEVELUP_3)
		{
			state = TranStateNums.MAKEFOOD_1;
		}
		else if (pState < TranStateNums.VILLA_5)
		{
			state = TranStateNums.VILLA_1;
		}
		else if (pState < TranStateNums.VILLA_6)
		{
			state = TranStateNums.CARRIER_1;
		}
		else if (pState < TranStateNums.VILLA_9)
		{
			state = TranStateNums.VILLA_6;
		}
		else if (pState < TranStateNums.HIREJAMES_5)
		{
			state = TranStateNums.HIREJAMES_1;
		}
		else if (pState < TranStateNums.CAR_3)
		{
			state = TranStateNums.CAR_0;
		}
		else if (pState < TranStateNums.CAR_3b)
		{
			state = TranStateNums.CAR_3;
		}
		else if (pState < TranStateNums.END_FIRST_TRANING_BYE)
		{
			// car_arrived starts true and only CAR_SEND clears it, so in a new session this
			// resumes at CAR_4; it resumes at CAR_3b only while the car sent in this session is
			// still away.
			if(!car_arrived) 
			{
				state = TranStateNums.CAR_3b;
			}
			else 
			{
				state = TranStateNums.CAR_4;
			}
		}
		else 
		{
			// Every step from END_FIRST_TRANING_BYE on resumes at the farewell step.
			state = TranStateNums.END_FIRST_TRANING_BYE;
		}
	}
}
