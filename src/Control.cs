/*
 * Turns mouse and touch input into camera drags, object selection and long-press moves in the farm
 * scene, and opens or closes the game's windows around them. Update runs once per frame: it waits
 * out the preloader, handles Escape and dragged garden items, then tracks each press to decide
 * between a map drag with inertia, a short tap or a long press. A tap ends in GetCurrentTarget,
 * which raycasts the scene and dispatches by the component hit; selecting an entity usually leads
 * to showItemMenu through doShowMenu. State is shared through statics such as instance,
 * currentTarget, currentTargetEntity, enableControl and GUIClick. closeAllInterfaces ends by
 * calling Enable, so closing windows also decides whether control comes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

// Main control script

public class Control : MonoBehaviour
{
    /// <summary>
    /// Layers raycast by GetCurrentTarget in this order: child clickables, then clickables, then
    /// ground; the first mask with a hit wins.
    /// </summary>
    public LayerMask childClickableMask;
    public LayerMask clickableMask;
    public LayerMask groundMask;
    public LayerMask moveMask;
    /// <summary>
    /// Layer checked while a garden item is dragged, to find the bed or entity under the pointer.
    /// </summary>
    public LayerMask catchMask;
    /// <summary>
    /// Camera used to turn the mouse position into rays; the mouse is first normalised to 0..1
    /// viewport coordinates.
    /// </summary>
    public Camera GUICamera;

    public static GameObject character;
    public static CharacterControl characterManager;

    /// <summary>
    /// Master switch for world input; Enable and Disable keep the camera zoom component's enabled
    /// flag equal to it.
    /// </summary>
    public static bool enableControl = false;
    /// <summary>
    /// Long-press timing in seconds: the progress bar appears once the timer passes 0.3 and the
    /// move triggers past 0.9 (0.3 + 0.6).
    /// </summary>
    private const float waitForMove = 0.6f;
    private const float whaitWhaitForMove = 0.3f;
    private const float sumWhait = waitForMove + whaitWhaitForMove;

    /// <summary>
    /// True only while a press that started outside an open menu is being tracked as a possible
    /// tap, drag or long press.
    /// </summary>
    private bool mouseButtonDown = false;
    /// <summary>
    /// Pixel distance the pointer has travelled during the current press; values above
    /// maxClickDistance turn it into a drag, and 255 is used to force "not a tap".
    /// </summary>
    private float movement;
    public static int maxClickDistance = 40;
    /// <summary>
    /// Pointer position from the previous frame, used to measure per-frame movement.
    /// </summary>
    private Vector3 exMousePosition;
    /// <summary>
    /// Smoothed per-frame drag delta in pixels; after release it keeps moving the camera and
    /// decays, giving the map inertia.
    /// </summary>
    private Vector2 MouseSpeed;

    // entity things
    public static GameObject currentTarget = null;
    public static EntityBase currentTargetEntity = null;

    /// <summary>
    /// Set in Awake; the static Enable and the coroutine reach the scene's Control through it.
    /// </summary>
    public static Control instance = null;
    /// <summary>
    /// When false, ChangeCurrentTarget ignores every call, freezing the selection.
    /// </summary>
    public static bool enableTargetChange = true;
    
    // plantMenu
    private bool menuOpened = false;
    public GameObject plantMenu;
    public TaskMenu taskMenu;
    
    /// <summary>
    /// Garden item being dragged by the player; while set, Update moves it each frame and tries to
    /// apply it to the entity under the pointer.
    /// </summary>
    public GardenBedItem activeItem;
    /// <summary>
    /// Long-press timer: -1 means idle, a press sets it to 0.1 and Update adds frame time to it.
    /// </summary>
    private float fWaitForMove = -1;
    public TimerBar timerBar;
    public static IsoCameraZoom zoom;
    /// <summary>
    /// Set elsewhere when a press lands on the GUI; it blocks drags, taps and long-press timing and
    /// is cleared on every release.
    /// </summary>
    public static bool GUIClick = false;

    /// <summary>
    /// Registers the singleton and the zoom component before any Enable or Disable call needs them,
    /// and subscribes to camera arrival events.
    /// </summary>
    void Awake()
    {
        instance = this;
        zoom = Camera.main.GetComponent<IsoCameraZoom>();
        IsoCameraMove.cameraAtPosition += camAtPos;
    }

    /// <summary>
    /// Recomputes enableControl only when training allows CONTROL; otherwise the previous value
    /// stays. Press tracking is reset so a stale press cannot turn into a tap or drag.
    /// </summary>
    public static void Enable()
    {
        if (Training.isEnabled(EnableAction.CONTROL))
        {
            // anyWindowOpened(true) ignores the shop and timer bar, so those two windows do not
            // keep control disabled.
            zoom.enabled = enableControl = !instance.anyWindowOpened(true);
            instance.mouseButtonDown = false;
            instance.fWaitForMove = -1;
            instance.exMousePosition = Input.mousePosition;
            instance.MouseSpeed = Vector2.zero;
            instance.movement = 0;
        }

        // Hidden objects are shown again only when control ends up enabled and the shop is not
        // visible.
        if (enableControl)
        {
            if (Shop.instance == null || !Shop.instance.visible)
                HiddenObjectProcessor.instance.Show();
        }
    }

    /// <summary>
    /// Turns off world input and camera zoom together.
    /// </summary>
    public static void Disable()
    {
        zoom.enabled = enableControl = false;
    }

    /// <summary>
    /// On the player's own farm, while the training step that follows the train is enabled,
    /// advances training; in every other case the comic slides object is destroyed.
    /// </summary>
    public void OnPreloaderDisabled()
    {
        if (Profile.MyFarm && Training.Active && Training.isEnabled(EnableAction.TO_TRAIN_FOLLOW))
        {
            Training.changeState(EnableAction.TO_TRAIN_FOLLOW);
        }else
            Destroy(GUID.instance.comixSlides);
    }

    /// <summary>
    /// Saves whenever the app is paused or resumed once the profile is loaded; only on resume
    /// (pauseStatus false) is the daily bonus window shown.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (Profile.loaded)
        {
            Profile.instance.SaveNow(true);
            if (!pauseStatus)
                GUID.instance.showDailyBonusWindow();
        }
    }

    /// <summary>
    /// Step order matters: Escape and the dragged item come first, then move-mode confirmation,
    /// then the control gate, then press tracking, inertia, long press and finally tap handling on
    /// release.
    /// </summary>
    void Update()
    {
        // No input is processed until the preloader exists and has been hidden.
        if (preloader.instance == null || preloader.instance.gameObject.activeSelf)
            return;

        // Escape saves first, then closes the level-up window, else all open windows, else opens
        // the quit dialog; during training only the quit dialog is reachable.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Profile.instance.SaveNow(true);
            if (GUID.instance.levelUpWindow.visible && !Training.Active)
                GUID.instance.levelUpWindow.visible = false;
            else if (anyWindowOpened(false) && !Training.Active)
                closeAllInterfaces();
            else
                QuitWindow.visible = true;
        }

        // While an item is dragged, a factory target or a successful sow or harvest ends Update
        // for this frame, so camera and tap handling are skipped.
        if (activeItem)
        {
            activeItem.UpdatePosition();
            if (currentTargetEntity.WhoAmI == EntityTypes.FACTORY)
                return;

            // Maps the mouse to viewport space, e.g. x=480 on a 960-wide screen gives 0.5, then
            // casts up to 100 units against catchMask.
            Ray ray = GUICamera.ViewportPointToRay(new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100, catchMask))
            {
                EntityBase entity = hit.collider.gameObject.GetComponent<EntityBase>();
                if (entity != null)
                {
                    // An item bound to a specific object only applies to that object; a free item
                    // only applies to entities of its own type.
                    if (activeItem.myItem != null)
                    {
                        if (activeItem.myItem != entity.gameObject)
                            return;
                        else
                        {
                            activeItem.myItem = null;
                            GUID.SeedMenu.CheckDrag();
                        }
                    }
                    else if (entity.WhoAmI != activeItem.whoItem)
                        return;
                    
                    // Sowing needs an EMPTY entity and an item meant for EMPTY; harvesting needs
                    // READY, an item meant for READY and a matching icon.
                    PlaintState curState = entity.ActionState();
                    if ((curState == PlaintState.EMPTY && activeItem.useInState == curState))
                    {
                        entity.setJob(activeItem.sowName);
                        Training.changeState(EnableAction.ENTITY_PLANT);
                        return;
                    }
                    else if (curState == PlaintState.READY && activeItem.useInState == curState && entity.checkIcon(activeItem.icon.spriteName))
                    {
                        if (entity.IsReadyForDrop(DropType.FIELD))
                            entity.harvest();
                        else
                            Debug.Log("not ready");
                        return;
                    }
                }
            }
        }

        // While move mode is active, a release confirms the new position, or cancels it if the
        // entity overlaps something.
        if (Input.GetMouseButtonUp(0))
        {
            // This return ends Update for the frame, so the release is not also treated as a tap.
            if (currentTargetEntity != null && ControlMoveTarget.enable)
            {
                if (currentTargetEntity.collided())
                    ControlMoveTarget.OnCancelButton();
                else
                    ControlMoveTarget.OnConfirmButton();
                return;
            }
            else if (plantMenu.gameObject.activeSelf && !Training.Active)
                closeAllInterfaces();
        }
        // Multi-touch (e.g. pinch zoom) drops the current press and sets movement to 255 so the
        // eventual release cannot count as a tap.
        if (Input.touchCount > 1)
        {
            mouseButtonDown = false;
            exMousePosition = Input.mousePosition;
            movement = 255;
            fWaitForMove = -1;
        }
        // With control off outside training, the selection is cleared and nothing else runs.
        // During training, taps may still hit hidden objects or pick targets, and the code only
        // continues to drag handling if ENTITY_MOVE is enabled.
        if (!enableControl)
        {
            Control.GUIClick = false;
            if(!Training.Active)
            {
                ChangeCurrentTarget(null);
                return;
            }
            else
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (HiddenObjectProcessor.hit())
                        Training.changeState(EnableAction.HIDDEN_HIT);
                    else if(Training.isEnabled(EnableAction.ENTITY_GET_TARGET))
                        GetCurrentTarget(true, false);
                }

                if (Training.Active && !Training.isEnabled(EnableAction.ENTITY_MOVE))
                    return;
            }
        }

        // A nonzero hotControl means an immediate-mode GUI control owns the mouse, so world input
        // is skipped.
        if (GUIUtility.hotControl != 0)
            return;

        // A new press resets drag tracking; the long-press timer starts only when no item menu is
        // open.
        if (Input.GetMouseButtonDown(0))
        {
            exMousePosition = Input.mousePosition;
            MouseSpeed = Vector2.zero;
            mouseButtonDown = true;

            if (!menuOpened)
                fWaitForMove = 0.1f;
        }

        if (mouseButtonDown)
        {
            // Movement is only accumulated while training allows map scrolling, so under training
            // a press can stay below the click threshold however far it moves.
            if (Training.isEnabled(EnableAction.MAP_SCROLL))
                movement += Mathf.Abs(exMousePosition.x - Input.mousePosition.x) + Mathf.Abs(exMousePosition.y - Input.mousePosition.y);
            // Past 40 pixels the press becomes a drag and the long-press timer is cancelled.
            if (movement > maxClickDistance && !menuOpened && !GUIClick)
            {
                Vector2 tempSpeed = new Vector2(exMousePosition.x - Input.mousePosition.x, exMousePosition.y - Input.mousePosition.y);
                // Blends old and new deltas 35/65; e.g. a previous speed (0,0) and a 10-pixel move
                // give (6.5,0).
                MouseSpeed = MouseSpeed * 0.35f + tempSpeed * 0.65f;
                IsoCameraMove.moveBy(MouseSpeed.x, MouseSpeed.y);
                fWaitForMove = -1;
            }
            // Stored every frame so each frame's delta is measured from the previous frame, not
            // from the press point.
            exMousePosition = Input.mousePosition;
        }
        else
        if (MouseSpeed.magnitude > 0)
        {
            IsoCameraMove.moveBy(MouseSpeed.x, MouseSpeed.y);

            // Decays speed by 6 per second of frame time; at 60 fps (dt=1/60) each frame keeps
            // 90%, e.g. 10 becomes 9.
            MouseSpeed = (MouseSpeed - MouseSpeed * 0.1f * 60 * Time.deltaTime);
            // Snaps to zero below 0.05 so inertia ends instead of creeping forever.
            if (MouseSpeed.magnitude <= 0.05f)
                MouseSpeed = Vector2.zero;
        }

        // Long press to move objects exists only on the player's own farm.
        if (Profile.MyFarm)
        {
            // The timer pauses while GUIClick is set, so presses on the GUI never reach the move
            // stage.
            if (fWaitForMove > 0)
            {
                if (!GUIClick)
                    fWaitForMove += Time.deltaTime;
                // At 0.9 the press becomes a move: press tracking is cleared and movement set to
                // 255 so the release is not a tap, windows close and the object under the pointer
                // is picked in moving mode.
                if (fWaitForMove > sumWhait)
                {
                    fWaitForMove = -1;
                    DragRotateBar.instance.HideArrows();
                    movement = 255;
                    mouseButtonDown = false;
                    closeAllInterfaces();
                    GetCurrentTarget(false, true);
                }
                else if (fWaitForMove > whaitWhaitForMove)
                {
                    // Between 0.3 and 0.9 the bar fills from 0 to 1; e.g. a timer of 0.6 gives
                    // (0.6-0.3)/0.6 = 0.5.
                    if (DragRotateBar.instance.isEnabled)
                        DragRotateBar.instance.progress = (fWaitForMove - whaitWhaitForMove) / waitForMove;
                    else
                    {
                        DragRotateBar.instance.Enabled(true);
                        DragRotateBar.instance.SetCoord(Input.mousePosition);
                    }
                }
            }
            else
                DragRotateBar.instance.Enabled(false);
        }

        // On release, a tracked short press with no GUI click and no hidden-object hit becomes a
        // tap: it closes open windows first, or else picks a target.
        if (Input.GetMouseButtonUp(0))
        {
            if (mouseButtonDown)
            {
                if (movement < maxClickDistance && !GUIClick && enableControl && !HiddenObjectProcessor.hit())
                {
                    if (anyWindowOpened(false))
                        closeAllInterfaces();
                    else
                        GetCurrentTarget(true, false);
                }
                
                // Clears the press whatever the outcome, so the next frame starts idle.
                fWaitForMove = -1;
                mouseButtonDown = false;
                movement = 0;
            }
            else if(anyWindowOpened(false))
                closeAllInterfaces();
            // GUIClick lasts for one press only.
            GUIClick = false;
        }
    }

    /// <summary>
    /// Closing interfaces first also re-runs Enable, then the menu for currentTarget is opened.
    /// </summary>
    public void doShowMenu()
    {
        if (enableControl)
            closeAllInterfaces();
        showItemMenu();
    }

    void OnDestroy()
    {
        IsoCameraMove.cameraAtPosition -= camAtPos;
    }

    /// <summary>
    /// Subscribed in Awake and removed in OnDestroy; its body is empty, so camera arrival events do
    /// nothing here.
    /// </summary>
    void camAtPos(GameObject go, bool needShowMenu, bool pMoving)
    {
    }
    
    /// <summary>
    /// Cleared before doShowMenu; if it is true afterwards, GetCurrentTarget skips the camera focus
    /// and clears it again.
    /// </summary>
    public static bool flag = false;

    /// <summary>
    /// Returns true when the click was consumed by a window, section, building or entity action;
    /// pass needShowMenu to open the item menu and pMoving to pick an object for moving.
    /// </summary>
    public bool GetCurrentTarget(bool needShowMenu, bool pMoving)
    {
        // Rays are cast in viewport space as in Update, up to 100 units per mask.
        Ray ray = GUICamera.ViewportPointToRay(new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0));
        RaycastHit hit;
        
        if (enableControl)
        {
            closeAllInterfaces();
        }
        // Masks are tried in priority order and short-circuit, so a child clickable in front of
        // the ground always wins.
        if (Physics.Raycast(ray, out hit, 100, childClickableMask) || Physics.Raycast(ray, out hit, 100, clickableMask) || Physics.Raycast(ray, out hit, 100, groundMask))
        {
            GameObject newTarget = hit.collider.gameObject;
            EntityBase ent = newTarget.GetComponent<EntityBase>();
            closedTerrain terr = newTarget.GetComponent<closedTerrain>();
            chestObject chest = newTarget.GetComponent<chestObject>();
            Section sect = newTarget.GetComponent<Section>();

            // With control off (training), the training script must accept this exact object or
            // the click is refused.
            if (!enableControl)
            {
                if (!Training.changeState(EnableAction.ENTITY_GET_TARGET, newTarget))
                    return false;
            }
            // Every picked object except terrain and sections bounces: its collider is disabled,
            // it scales to 1.1/1.05/1.1 over 0.15 s, returns (two yoyo loops) and the collider is
            // re-enabled on completion.
            if (terr == null && sect == null)
            {
                newTarget.collider.enabled = false;
                if (ent != null)
                    ent.collController = 3;
                HOTween.To(newTarget.transform, 0.15f, new TweenParms()
                            .Prop("localScale", new Vector3(1.1f, 1.05f, 1.1f))
                            .Ease(EaseType.EaseOutBack)
                            .Loops(2, LoopType.YoyoInverse).OnComplete(delegate
                {
                    newTarget.collider.enabled = true;
                }));
            }

            // Moving is refused for entities that are not movable, clearing the selection.
            if (pMoving && ent != null && !ent.movable)
            {
                ChangeCurrentTarget(null);
                return false;
            }

            // On someone else's farm only chests and entities with an active clickMe react;
            // nothing here returns true.
            if (!Profile.MyFarm)
            {
                if (chest != null)
                {
                    ChangeCurrentTarget(newTarget);
                    Chestprocessor.instance.clickChest(chest);
                    // The camera focuses on the entity's textured object when there is an entity,
                    // otherwise on the hit object itself.
                    IsoCameraMove.SetTarget(ent ? ent.texturedObject : newTarget, needShowMenu, pMoving);
                }
                else if (ent != null && ent.clickMe != null && ent.clickMe.gameObject.activeSelf)
                    ent.clickMe.go(ent);
            }
            else
            {
                // On the own farm, branches are checked in order: desk building, section, chest,
                // entity, locked terrain, else the selection is cleared.
                if (newTarget.GetComponent<DeskBuilding>())
                {
                    DeskBuilding.instance.OnClick();
                    return true;
                }
                else if (newTarget.GetComponent<Section>())
                {
                    // A section decides the result itself.
                    return newTarget.GetComponent<Section>().OnClick();
                }
                else if (chest != null)
                {
                    Chestprocessor.instance.clickChest(chest);
                }
                else if (ent)
                {
                    if (ent.WhoAmI == EntityTypes.MAILBOX)
                    {
                        GUID.instance.showPresents();
                        IsoCameraMove.SetTarget(ent ? ent.texturedObject : newTarget, needShowMenu, pMoving);
                        return true;
                    }
                    else if (ent.WhoAmI == EntityTypes.CAR)
                    {
                        GUID.instance.Car.OnClick();
                        return true;
                    }
                    else if (ent.WhoAmI == EntityTypes.MOB)
                    {
                        if (ent.ActionState() == PlaintState.EMPTY)
                        {
                            GUID.instance.showMobQuest(ent);
                            IsoCameraMove.SetTarget(ent ? ent.texturedObject : newTarget, needShowMenu, pMoving);
                        }
                        return true;
                    }
                    else
                    if (pMoving)
                    {
                        // For fruit the parent object is selected, so the whole holder is moved;
                        // move mode then starts, and this branch reaches the final return false.
                        if (ent.WhoAmI != EntityTypes.FRUIT)
                            ChangeCurrentTarget(newTarget);
                        else
                            ChangeCurrentTarget(newTarget.transform.parent.gameObject);
                        ControlMoveTarget.Enable(false);
                    }
                    else
                    {
                        if (ent.WhoAmI == EntityTypes.PADDOCK)
                        {
                            ent.OnClick();
                            IsoCameraMove.SetTarget(ent ? ent.texturedObject : newTarget, needShowMenu, pMoving);
                            return true;
                        }

                        // A normal tap selects the entity and harvests it if it is ready for table
                        // drop; otherwise it shows the menu when asked and focuses the camera.
                        ChangeCurrentTarget(newTarget);
                        if (ent.IsReadyForDrop(DropType.TABLE))
                            ent.harvest();
                        else
                        {
                            Control.flag = false;

                            if (needShowMenu)
                                doShowMenu();
                            else
                                Debug.Log("no menu");

                            if (Control.flag)
                                Control.flag = false;
                            else
                                IsoCameraMove.SetTarget(ent ? ent.texturedObject : newTarget, needShowMenu, pMoving);
                        }
                        return true;
                    }
                }
                else if(terr != null && !terr.terrainEnabled)
                {
                    // A closed terrain offers its purchase window and focuses the camera on it.
                    GUID.instance.showTerrainWindow(terr);
                    IsoCameraMove.SetTarget(ent ? ent.texturedObject : newTarget, needShowMenu, pMoving);
                    return true;
                }
                else
                    ChangeCurrentTarget(null);
            }
        }

        return false;
    }

    /// <summary>
    /// Refreshes the task menu only when a menu is open for this very object, so state changes of
    /// other objects do not redraw it.
    /// </summary>
    public void updateState(GameObject obj)
    {
        if (menuOpened && currentTarget == obj)
        {
            EntityBase ent = obj.GetComponent<EntityBase>();

            TaskMenu t = taskMenu.GetComponent<TaskMenu>();
            if (t != null && t.gameObject.activeSelf)
                t.init(ent, false);
        }
    }

    /// <summary>
    /// For a factory, applies the item bound to the dragged seed to that item's entity and
    /// refreshes the task menu, then resets the press so the release is not read as a tap. For
    /// other targets, unless training consumes the event, it closes everything and clears the
    /// selection.
    /// </summary>
    public void leaveMenu()
    {
        // Reads currentTargetEntity directly, so a target must have been selected before this is
        // called.
        if (currentTargetEntity.WhoAmI == EntityTypes.FACTORY)
        {
            if (activeItem != null && activeItem.myItem != null)
            {
                EntityBase ent = activeItem.myItem.GetComponent<EntityBase>();
                if (ent != null)
                {
                    GardenBedItem item = activeItem;
                    ent.setJob(item.sowName);
                    TaskMenu t = taskMenu.GetComponent<TaskMenu>();
                    t.init(ent, true);
                    Training.changeState(EnableAction.MENU_LEAVE_ACTIVE, item.gameObject);
                }
            }
            fWaitForMove = -1;
            mouseButtonDown = false;
            movement = 0;
        }
        else
        if (!Training.changeState(EnableAction.MENU_LEAVE_EMPTY))
        {
            closeAllInterfaces();
            ChangeCurrentTarget(null);
        }
    }

    /// <summary>
    /// True if any known window is visible; the checks are independent, so order only affects which
    /// one returns first.
    /// </summary>
    public bool anyWindowOpened(bool outerClick = false)
    {
        if (plantMenu && plantMenu.activeSelf)
            return true;
        if (taskMenu && taskMenu.gameObject.activeSelf)
            return true;
        // With outerClick true the timer bar and shop are ignored; Enable relies on this so those
        // two do not disable control.
        if (!outerClick && timerBar != null && timerBar.gameObject.activeSelf)
            return true;
        if (GUID.Hint.visible)
            return true;
        if (!outerClick && Shop.instance && Shop.instance.visible)
            return true;
        if (Store.instance && Store.instance.visible)
            return true;
        if (StoreInc.instance && StoreInc.instance.visible)
            return true;
        if (BoardDelivery.instance && BoardDelivery.instance.visible)
            return true;
        if (GUID.instance.blackScreen)
            return true;
        if (Board.instance && Board.instance.visible)
            return true;
        if (QuestWindow.instance != null && QuestWindow.instance.visible)
            return true;
        if (GUID.instance.buyTerrWND != null && GUID.instance.buyTerrWND.visible)
            return true;
        if (GUID.instance.repairWindow != null && GUID.instance.repairWindow.visible)
            return true;
        if (GUID.instance.Bank != null && GUID.instance.Bank.visible)
            return true;
        if (GUID.instance.friendsMenu != null && GUID.instance.friendsMenu.visible)
            return true;
        if (GUID.instance.storyWind != null && GUID.instance.storyWind.visible)
            return true;
        if (GUID.instance.rateWnd != null && GUID.instance.rateWnd.visible)
            return true;
        if (GUID.instance.casinoWindow != null && GUID.instance.casinoWindow.visible)
            return true;
        if (GUID.instance.wharfWindow != null && GUID.instance.wharfWindow.visible)
            return true;
        if (GUID.instance.carWindow != null && GUID.instance.carWindow.visible)
            return true;
        if (GUID.instance.wharfRewardWindow != null && GUID.instance.wharfRewardWindow.visible)
            return true;
        if (GUID.instance.trainWindow != null && GUID.instance.trainWindow.visible)
            return true;
        if (GUID.instance.messageWindow != null && GUID.instance.messageWindow.visible)
            return true;
        if (GUID.instance.villaWindow != null && GUID.instance.villaWindow.visible)
            return true;
        if (Chestprocessor.windowVisible())
            return true;
        if (GUID.instance.presents != null && GUID.instance.presents.visible)
            return true;
        if (GUID.instance.bonusWindow != null && GUID.instance.bonusWindow.visible)
            return true;
        if (SpecialOffer.offerVisible())
            return true;
        if (buildQuest.instance != null && buildQuest.instance.questWindow.visible)
            return true;
        if (GUID.instance.settingsWindow != null && GUID.instance.settingsWindow.visible)
            return true;
        if (GUID.instance.naw != null && GUID.instance.naw.visible)
            return true;
        if (GUID.instance.lastSeedWindow != null && GUID.instance.lastSeedWindow.gameObject.activeSelf)
            return true;
        if (TownShop.instance != null && TownShop.instance.visible)
            return true;
        if (FBQuestWindow.instance != null && FBQuestWindow.instance.visible)
            return true;
        if (QuitWindow.visible)
            return true;

        return false;
    }

    /// <summary>
    /// Hides each window only if it is visible, resets the menu flag and any dragged item, then
    /// calls Enable.
    /// </summary>
    public void closeAllInterfaces()
    {
        if (activeItem)
        {
            GUID.SeedMenu.visibleChilds(true);
            activeItem.Hide();
        }
        if (plantMenu) plantMenu.SetActive(false);
        if (taskMenu && taskMenu.gameObject.activeSelf) taskMenu.gameObject.SetActive(false);
        if (timerBar) timerBar.close();
        if (GUID.Hint.visible) GUID.Hint.visible = false;
        // Cleared here so a new press can start the long-press timer again.
        menuOpened = false;
        if (Shop.instance && Shop.instance.visible) GUID.instance.CloseShop();
        if (Store.instance && Store.instance.visible) GUID.instance.ShowStore(false, null);
        if (StoreInc.instance && StoreInc.instance.visible) GUID.instance.HideStoreInc();
        if (BoardDelivery.instance && BoardDelivery.instance.visible) GUID.instance.CloseBoard();
        if (GUID.instance.blackScreen) GUID.instance.blackScreen = false;
        if (Board.instance && Board.instance.visible) Board.instance.visible = false;
        if (QuestWindow.instance != null && QuestWindow.instance.visible) GUID.instance.hideMobQuest();
        if (GUID.instance.buyTerrWND != null && GUID.instance.buyTerrWND.visible) GUID.instance.hideTerrainWindow(false);
        if (GUID.instance.repairWindow != null && GUID.instance.repairWindow.visible) GUID.instance.repairWindow.visible = false;
        if (GUID.instance.Bank != null && GUID.instance.Bank.visible) GUID.instance.Bank.visible = false;
        if (GUID.instance.friendsMenu != null && GUID.instance.friendsMenu.visible) GUID.instance.callFriends(false);
        if (GUID.instance.storyWind != null && GUID.instance.storyWind.visible) GUID.instance.storyWind.visible = false;
        if (GUID.instance.rateWnd != null && GUID.instance.rateWnd.visible) GUID.instance.hideRateWindow();
        if (Chestprocessor.windowVisible()) Chestprocessor.hideWindow();
        if (GUID.instance.presents != null && GUID.instance.presents.visible) GUID.instance.hidePresents();
        if (GUID.instance.bonusWindow != null && GUID.instance.bonusWindow.visible) GUID.instance.bonusWindow.visible = false;
        if (GUID.instance.casinoWindow != null && GUID.instance.casinoWindow.visible) GUID.instance.casinoWindow.visible = false;
        if (GUID.instance.wharfWindow != null && GUID.instance.wharfWindow.visible) GUID.instance.wharfWindow.visible = false;
        if (GUID.instance.carWindow != null && GUID.instance.carWindow.visible) GUID.instance.carWindow.visible = false;
        if (GUID.instance.wharfRewardWindow != null && GUID.instance.wharfRewardWindow.visible) GUID.instance.wharfRewardWindow.visible = false;
        if (GUID.instance.messageWindow != null && GUID.instance.messageWindow.visible) GUID.instance.messageWindow.visible = false;
        if (GUID.instance.villaWindow != null && GUID.instance.villaWindow.visible) GUID.instance.villaWindow.visible = false;
        if (SpecialOffer.offerVisible()) SpecialOffer.hideOffer();
        if (buildQuest.instance != null)
            buildQuest.instance.HideQuestWindow();
        if (GUID.instance.trainWindow != null && GUID.instance.trainWindow.visible) GUID.instance.trainWindow.visible = false;
        if (GUID.instance.settingsWindow != null && GUID.instance.settingsWindow.visible) GUID.instance.settingsWindow.visible = false;
        if (GUID.instance.naw != null && GUID.instance.naw.visible) GUID.instance.closeNAW();
        if (GUID.instance.lastSeedWindow != null && GUID.instance.lastSeedWindow.gameObject.activeSelf) GUID.instance.closeLastSeed();
        if (TownShop.instance != null && TownShop.instance.visible) TownShop.instance.visible = false;
        if (FBQuestWindow.instance != null && FBQuestWindow.instance.visible) FBQuestWindow.instance.visible = false;
        if (QuitWindow.visible) QuitWindow.visible = false;
        // Re-enabling here means closing windows may turn world control back on, subject to
        // training and the remaining windows.
        Enable();
    }

    /// <summary>
    /// Chooses the interface for currentTarget by storage, territory lock, entity type and state;
    /// each chosen path sets menuOpened when a timer bar or menu stays open.
    /// </summary>
    private void showItemMenu()
    {
        HiddenObjectProcessor.instance.Hide();
        menuOpened = false;
        fWaitForMove = -1;
        // Logs "empty" for no target or the object name when it is inactive, and opens nothing.
        if (currentTarget == null || !currentTarget.activeSelf)
        {
            Debug.LogError(currentTarget == null ? "empty" : currentTarget.name + " inactive!");
            return;
        }

        EntityStorage store = currentTarget.GetComponent<EntityStorage>();
        
        // Storage objects open the store window instead of any entity menu.
        if (store)
        {
            GUID.instance.ShowStore(true, store);
            return;
        }
        else if (!Terrains.instance.enTerrs[currentTargetEntity.territory_id])
        {
            // A target on a territory whose enTerrs entry is false opens that territory's window.
            GUID.instance.showTerrainWindow(currentTargetEntity.territory_id);
            return;
        }else
        if (currentTargetEntity.WhoAmI == EntityTypes.BUILDING)
            currentTargetEntity.OnClick();
        else
        if (currentTargetEntity.WhoAmI == EntityTypes.MINE)
        { 
            // Mines are checked in order: level lock, broken, ready, growing, and any other state
            // opens the repair window with "mine".
            if (currentTargetEntity.currentState.PlayerLevel > Player.instance.level)
                GUID.instance.closedBuilding(currentTargetEntity.currentState.PlayerLevel, currentTargetEntity.name);
            else
            if (currentTargetEntity.currentState.plaintState == PlaintState.BROKEN)
                GUID.instance.showRepairWindow(currentTargetEntity, "repair");
            else
            if (currentTargetEntity.currentState.plaintState == PlaintState.READY)
            {
                if (currentTargetEntity.IsReadyForDrop(DropType.TABLE))
                    currentTargetEntity.OnClick();
                Enable();
            }
            else
            if (currentTargetEntity.currentState.plaintState == PlaintState.GROW)
            {
                // While growing, the timer bar opens for the entity and menuOpened blocks long
                // presses.
                NGUITools.SetActive(timerBar.gameObject, true);
                menuOpened = true;
                timerBar.init(currentTargetEntity);
                currentTargetEntity.OnClick();
            }
            else
                GUID.instance.showRepairWindow(currentTargetEntity, "mine");
        }
        else
        if (currentTargetEntity.WhoAmI == EntityTypes.WELL)
        {
            // Wells collect when ready, show the timer while growing, and otherwise open the seed
            // menu.
            if (currentTargetEntity.currentState.plaintState == PlaintState.READY)
            {
                if (currentTargetEntity.IsReadyForDrop(DropType.TABLE))
                   currentTargetEntity.OnClick();
                Enable();
            }else
            if (currentTargetEntity.currentState.plaintState == PlaintState.GROW)
            {
                NGUITools.SetActive(timerBar.gameObject, true);
                menuOpened = true;
                timerBar.init(currentTargetEntity);
                currentTargetEntity.OnClick();
            }
            else
            {
                // The seed menu is hidden again when its container reports nothing to show.
                plantMenu.SetActive(true);
                SeedMenuContainer container = plantMenu.GetComponent<SeedMenuContainer>();
                if (container.init(currentTarget))
                    menuOpened = true;
                else
                    plantMenu.SetActive(false);
            }
        }
        else if (currentTargetEntity.WhoAmI != EntityTypes.FACTORY && currentTargetEntity.ActionState() == PlaintState.GROW ||
                currentTargetEntity.WhoAmI == EntityTypes.FACTORY && currentTargetEntity.currentState.plaintState == PlaintState.BROKEN)
        {
            // && binds tighter than ||, so this branch is taken by a growing non-factory or a
            // broken factory; trees that match get no interface.
            if (currentTargetEntity.WhoAmI == EntityTypes.TREE)
                return;
            NGUITools.SetActive(timerBar.gameObject, true);
            menuOpened = true;
            timerBar.init(currentTargetEntity);
            currentTargetEntity.OnClick();
        }
        else
        {
            // The remaining cases open the seed menu; factories also open the task menu, which is
            // initialised whenever it is active.
            plantMenu.SetActive(true);
            if (currentTargetEntity.WhoAmI == EntityTypes.FACTORY)
                taskMenu.gameObject.SetActive(true);
            SeedMenuContainer container = plantMenu.GetComponent<SeedMenuContainer>();
            if (container.init(currentTarget))
                menuOpened = true;
            else
                plantMenu.SetActive(false);
            if (taskMenu.gameObject.activeSelf)
            {
                taskMenu.init(currentTargetEntity, true);
                menuOpened = true;
            }
        }
    }

    /// <summary>
    /// Does nothing while enableTargetChange is false. Otherwise it resets press tracking and
    /// restores the old target's collider, which the bounce tween disables, before switching.
    /// </summary>
    public void ChangeCurrentTarget(GameObject newTarget)
    {
        if (!enableTargetChange)
            return;
        
        fWaitForMove = -1;
        movement = 0;
        mouseButtonDown = false;
        if (currentTarget != null && currentTarget.collider != null && !currentTarget.collider.enabled)
        {
            currentTarget.collider.enabled = true;
        }
        currentTarget = newTarget;
        // Clearing the target to null leaves currentTargetEntity holding the previous entity.
        if (currentTarget)
            currentTargetEntity = currentTarget.GetComponent<EntityBase>();
    }

    /// <summary>
    /// Coroutine, to be run with StartCoroutine: after 0.25 s it focuses the camera without a menu,
    /// selects the object and opens its menu.
    /// </summary>
    public IEnumerator delayChangeTarget(GameObject obj)
    {
        yield return new WaitForSeconds(0.25f);
        IsoCameraMove.SetTarget(obj, false, false);
        Control.instance.ChangeCurrentTarget(obj);
        Control.instance.doShowMenu();
    }
}
