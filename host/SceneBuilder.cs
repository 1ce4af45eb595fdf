/*
 * Builds the whole game scene in code. Build clears the entity prefab list, runs the section
 * builders in a fixed order, and finally hands the collected prefabs to the Entities component on
 * the Game object. The order matters because later sections read what earlier ones made. Core
 * creates the camera, the Game object and the scene root. Interface needs those and fills the GUID
 * hub. Town adds the Town section that Delivery finds by path, and the car that the hub sends out.
 * The helpers do the repeated work: Wire fills a component's empty UI fields with named children,
 * and the static ui, scene, gui and game fields carry the roots between the builder methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene a Unity build would load: the game's objects and prefabs with the real classes and their field values.
/// UI fields that a window only needs to exist (labels, sprites, buttons, containers) are made as children named
/// after the field (see Wire); everything else is set here by hand.
/// </summary>
public static partial class SceneBuilder
{
	/// <summary>
	/// Physics layers for the ground plane and for clickable objects. Interface turns each layer
	/// into a one-bit mask for Control; for example, ClickLayer 9 gives 1 &lt;&lt; 9 = 512.
	/// </summary>
	public const int GroundLayer = 8, ClickLayer = 9, ChildClickLayer = 10;
	/// <summary>
	/// Roots set by Interface and Core. Win places windows under ui by default, and Town and
	/// Delivery hang their objects under scene.
	/// </summary>
	public static Transform ui, scene;
	/// <summary>
	/// The GUID hub made in Interface. Town later reads it to store the car, and Delivery reads its
	/// board, car and wharf windows.
	/// </summary>
	static GUID gui;
	static GameObject game;
	/// <summary>
	/// Entity prefabs collected by Prefab. Build clears the list first and copies it out at the
	/// end, so a second Build does not list the prefabs twice.
	/// </summary>
	static readonly List<GameObject> prefabs = new List<GameObject>();

	public static void Build()
	{
		prefabs.Clear();
		Core();
		Interface();
		Town();
		Farm();
		Windows();
		Shops();
		Orders();
		Delivery();
		Villas();
		Hunt();
		Tutorial();
		// Runs last so that every Prefab call made by the sections above is included.
		Game().GetComponent<Entities>().prefabs = prefabs.ToArray();
	}

	// ---------- helpers ----------

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		// Position is local. SetParent with false keeps these local values relative to the parent
		// instead of keeping a world position.
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = Obj(name, parent);
		T c = go.AddComponent<T>();
		// Depth 5 lets Wire build nested UI up to five levels deep, all under the new object.
		Wire(c, 5);
		return c;
	}

	/// <summary>A window (or other UI part) that starts hidden.</summary>
	public static T Win<T>(string name, Transform parent = null) where T : Component
	{
		// The component is hidden only after Add has wired it, so its children already exist under
		// the inactive window.
		T c = Add<T>(name, parent ?? ui);
		c.gameObject.SetActive(false);
		return c;
	}

	/// <summary>A prefab asset: never in the scene, cloned by Instantiate.</summary>
	public static T Asset<T>(string name) where T : Component
	{
		T c = Add<T>(name);
		EngineHost.MakeAsset(c.gameObject);
		return c;
	}

	/// <summary>
	/// Wire leaves fields with these names alone; they are set by hand or left to the game. For
	/// example, Interface sets Parent on each part of a buildQuest row.
	/// </summary>
	static readonly string[] notWired = { "Parent", "myEntity", "cont", "SeedMenu", "myBuildingObject", "activeItem", "tweenTarget", "myItem" };

	/// <summary>Fills the null UI fields of c with children named after the fields (prefab fields get assets).</summary>
	public static void Wire(Component c, int depth)
	{
		// Depth bounds the recursion through nested UI types. Entity components are never wired;
		// their parts are made by Entity and the section builders.
		if (depth <= 0 || c is EntityBase)
			return;
		// Walks from the concrete type up through its base classes and stops before MonoBehaviour.
		// Each level yields only the fields it declares itself, so no field is seen twice.
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				Type ft = f.FieldType;
				// Skips fields named in notWired and fields already holding a Unity object, so
				// values set before Wire, or by an earlier Wire, are kept.
				if (Array.IndexOf(notWired, f.Name) >= 0 || (f.GetValue(c) as UnityEngine.Object) != null)
					continue;
				// A field counts as a prefab when its name contains Prefab or equals its type's
				// name. Only the component branch below uses this, so a GameObject field named
				// with Prefab still becomes a plain child.
				bool prefab = f.Name.Contains("Prefab") || f.Name == ft.Name;
				if (ft == typeof(GameObject))
					f.SetValue(c, Obj(f.Name, c.transform));
				else if (ft == typeof(Transform))
					f.SetValue(c, Obj(f.Name, c.transform).transform);
				else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft.Namespace == null && Wirable(ft))
				{
					// Only concrete component types in the global namespace that Wirable accepts
					// reach this point, so UnityEngine types are skipped. A prefab part gets no
					// parent and is made an asset only after its own fields are wired one level
					// shallower.
					GameObject go = Obj(f.Name, prefab ? null : c.transform);
					Component part = go.AddComponent(ft);
					Wire(part, depth - 1);
					if (prefab)
						EngineHost.MakeAsset(go);
					f.SetValue(c, part);
				}
			}
	}

	/// <summary>
	/// These types are never created by Wire: entities, the hub, Control, GUIWindow and its
	/// subclasses, and the listed windows and menus. A field of one of these types stays null
	/// unless Interface or a section sets it by hand.
	/// </summary>
	static bool Wirable(Type t)
	{
		return !typeof(EntityBase).IsAssignableFrom(t) && t != typeof(GUID) && t != typeof(Control) && t != typeof(TraningWindow)
			&& !typeof(GUIWindow).IsAssignableFrom(t) && t != typeof(BankWindow) && t != typeof(BoardDelivery) && t != typeof(CarWindow)
			&& t != typeof(WharfWindow) && t != typeof(WharfRewardWindow) && t != typeof(VillaWindow) && t != typeof(FBQuestWindow)
			&& t != typeof(SeedMenuContainer) && t != typeof(TaskMenu) && t != typeof(DropContainer) && t != typeof(FriendsDragButton);
	}

	public static BoxCollider Box(GameObject go, int layer, float sx, float sy, float sz)
	{
		// The layer lets layer-masked raycasts find the object. The centre is raised by half the
		// height so the box stands on the object's origin; for example, sy 1 gives centre y 0.5.
		go.layer = layer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(sx, sy, sz);
		box.center = new Vector3(0, sy / 2, 0);
		return box;
	}

	public static T[] Many<T>(string name, Transform parent, int n) where T : Component
	{
		// Names run from name0 to name(n-1), each object wired by Add. For example, Many("Arrow",
		// ui, 5) gives Arrow0 to Arrow4.
		T[] all = new T[n];
		for (int i = 0; i < n; i++)
			all[i] = Add<T>(name + i, parent);
		return all;
	}

	/// <summary>"a:1,b:2" as item prices.</summary>
	public static ItemPrice[] Prices(string s)
	{
		// Empty pieces are dropped, so an empty string gives an empty array. Each piece must be
		// name:integer or int.Parse throws. For example, "coin:50,ruby:1" gives coin 50 and ruby
		// 1.
		List<ItemPrice> list = new List<ItemPrice>();
		foreach (string p in s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			list.Add(new ItemPrice(p.Split(':')[0], int.Parse(p.Split(':')[1])));
		return list.ToArray();
	}

	/// <summary>One state of an entity: requirements and drops as "item:count" lists ("item:min-max" for a range).</summary>
	public static EntityStateType State(string name, PlaintState kind, int timer = 0, string req = "", string drop = "", int level = 0, string next = "", string icon = "")
	{
		EntityStateType s = new EntityStateType();
		s.name = name;
		s.plaintState = kind;
		s.timer = timer;
		s.requiredItems = Prices(req);
		List<EntityDropItem> drops = new List<EntityDropItem>();
		foreach (string d in drop.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			EntityDropItem di = new EntityDropItem();
			di.itemType = d.Split(':')[0];
			// A drop written "seed:2" has one range part, so its min and max are both 2. A drop
			// written "seed:1-3" gives min 1 and max 3.
			string[] range = d.Split(':')[1].Split('-');
			di.minCount = int.Parse(range[0]);
			di.maxCount = int.Parse(range[range.Length - 1]);
			drops.Add(di);
		}
		s.dropItems = drops.ToArray();
		s.PlayerLevel = level;
		s.nextState = next;
		s.iconName = icon;
		// situations is always set to an empty array here, never left null.
		s.situations = new SituationView[0];
		return s;
	}

	/// <summary>An entity with its clickable box and its visual child (texturedObject).</summary>
	public static T Entity<T>(string name, Transform parent, EntityTypes who, string defaultState, float size, params EntityStateType[] states) where T : EntityBase
	{
		// The click box lies on ClickLayer, with a square base of the given size and a height of
		// 1. The child "view" carries the sprite clip and becomes texturedObject. States are
		// stored in the order given.
		GameObject go = Obj(name, parent);
		Box(go, ClickLayer, size, 1, size);
		GameObject view = Obj("view", go.transform);
		view.AddComponent<SpriteSheetMovieClipBehaviour>();
		T e = go.AddComponent<T>();
		e.WhoAmI = who;
		e.defaultState = defaultState;
		e.states = states;
		e.texturedObject = view;
		return e;
	}

	/// <summary>An entity prefab listed in Entities.prefabs.</summary>
	public static T Prefab<T>(string name, EntityTypes who, string defaultState, float size, params EntityStateType[] states) where T : EntityBase
	{
		// Prefab entities have no parent; they become assets and are also recorded for
		// Entities.prefabs.
		T e = Entity<T>(name, null, who, defaultState, size, states);
		EngineHost.MakeAsset(e.gameObject);
		prefabs.Add(e.gameObject);
		return e;
	}

	public static GameObject Game() { return game; }

	// ---------- the scene ----------

	static void Core()
	{
		// An orthographic main camera with half-height 8, tilted 45 degrees down and turned 45
		// degrees, for an isometric view.
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		Camera c = cam.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = 8;
		cam.AddComponent<IsoCameraZoom>();
		cam.transform.rotation = Quaternion.Euler(45, 45, 0);
		// Moves the camera 40 units back along its own view direction, so it looks at the world
		// origin.
		cam.transform.position = -cam.transform.forward * 40;

		// A flat 200 by 200 box on GroundLayer. Box raised its centre by half the height, so the
		// centre is reset to the origin.
		Box(Obj("Ground"), GroundLayer, 200, 0.01f, 200).center = Vector3.zero;

		// Game holds the global components; Interface later adds Friends to it as well.
		game = Obj("Game");
		game.AddComponent<Profile>().defaultEntities = (TextAsset)Resources.Load("defaultEntities", typeof(TextAsset));
		game.AddComponent<Entities>();
		game.AddComponent<Quests>();
		game.AddComponent<StoryList>();
		game.AddComponent<Mobs>();
		// enTerrs is indexed by terrain id: plot 0 starts open and plot 1 closed until
		// GUID.hideTerrainWindow marks it bought.
		game.AddComponent<Terrains>().enTerrs = new[] { true, false };
		game.AddComponent<Chestprocessor>();
		game.AddComponent<AudioSource>();
		game.AddComponent<SoundControl>();
		game.AddComponent<RenderTarget>();
		game.AddComponent<BGObjects>();
		game.AddComponent<AMListener>();
		game.AddComponent<Localization>();
		game.AddComponent<NerdFlurry>();
		Wire(game.AddComponent<FlowersProcessor>(), 2);
		// Four tables are read from file, each named after its entry and given the path
		// /Resources/name; for example, items uses /Resources/items.
		Tables tables = game.AddComponent<Tables>();
		tables.fromFile = true;
		tables.tables = new Table[4];
		string[] names = { "items", "shop", "orders", "bank" };
		for (int i = 0; i < names.Length; i++)
		{
			tables.tables[i] = new Table();
			tables.tables[i].name = names[i];
			tables.tables[i].file = "/Resources/" + names[i];
		}

		scene = Obj("Scene").transform;
		scene.gameObject.AddComponent<Scene>();
		GameObject player = Obj("Player", scene);
		player.AddComponent<Player>();
		player.AddComponent<PlayerItems>();
		player.AddComponent<PlayerEntities>();
		PlayerExperience exp = player.AddComponent<PlayerExperience>();
		// Experience values in rising order. Level i's bonus is 20 * (i + 1) coins, so the first
		// entry gives coin:20 and the sixteenth coin:320.
		int[] levels = { 10, 40, 90, 180, 300, 450, 650, 900, 1200, 1600, 2100, 2700, 3400, 4200, 5100, 6100 };
		exp.types = new ExperienceType[levels.Length];
		for (int i = 0; i < levels.Length; i++)
		{
			exp.types[i] = new ExperienceType();
			exp.types[i].experience = levels[i];
			exp.types[i].Bonus = Prices("coin:" + (20 * (i + 1)));
		}
	}

	static void Interface()
	{
		// The UI root sits at y 500 and is scaled by 2/768. This makes 768 UI units span 2 world
		// units, which is the full height seen by a camera of orthographic size 1.
		GameObject root = Obj("UI", null, 0, 500, 0);
		root.AddComponent<UIRoot>();
		root.transform.localScale = new Vector3(2f / 768, 2f / 768, 2f / 768);
		ui = root.transform;
		Camera uiCam = Obj("Camera", ui).AddComponent<Camera>();
		uiCam.orthographic = true;
		uiCam.orthographicSize = 1;
		// Under the root's scale, a local z of -1000 is about 2.6 world units behind the UI.
		uiCam.transform.localPosition = new Vector3(0, 0, -1000);

		GameObject loading = Obj("Loading", ui);
		preloader pre = loading.AddComponent<preloader>();
		// The preloader is wired one level only, then its anchor list is emptied.
		Wire(pre, 1);
		pre.disabling = new UIAnchor[0];

		Obj("DragDropRoot", ui).AddComponent<DragDropRoot>();
		Add<XpBar>("XpBar", ui);
		Add<DragRotateBar>("DragRotateBar", ui).Arrows = Many<UISprite>("Arrow", ui, 5);

		// GUID is added without Wire, so each of its fields is set here by hand. gui keeps a
		// reference for Town and Delivery.
		GUID g = gui = Obj("GUID", ui).AddComponent<GUID>();
		g.BgFill = Add<UIFilledSprite>("BgFill", ui);
		g.BgFill.gameObject.SetActive(false);
		g.ShopButton = Add<ButtonClick>("ShopButton", ui);
		g.lastSeedOk = Add<ButtonClick>("LastSeedOk", ui);
		g.lastSeedCancel = Add<ButtonClick>("LastSeedCancel", ui);
		g.friendsButton = Add<FriendsDragButton>("FriendsButton", ui);
		g.DropContainer = Add<DropContainer>("DropContainer", ui);
		g.traningWindow = Win<TraningWindow>("TraningWindow");
		g.comixSlides = Obj("ComixSlides", ui);
		g.comixSlides.AddComponent<ComixSlides>();
		g.facedQList = Add<QuestList>("QuestList", ui);
		buildQuest bq = Add<buildQuest>("BuildQuest", ui);
		// WindowCallButton is a GameObject child that Wire made, so the animator goes on that
		// child.
		bq.CallButtonAnimator = bq.WindowCallButton.AddComponent<Animator>();
		bq.questWindow.gameObject.SetActive(false);
		buildQuest_menuItem row = bq.questWindow.SampleButton;
		// Parent is listed in notWired, so each part of the sample row is pointed at the row here.
		row.ElemMain.Parent = row.ElemSlider.Parent = row.ElemReward.Parent = row;
		Box(row.ElemSlider.gameObject, 0, 1, 1, 1);
		Box(row.ElemReward.gameObject, 0, 1, 1, 1);
		Add<HiddenObjectProcessor>("HiddenObjects", ui);

		g.seedMenu = Win<SeedMenuContainer>("PlantMenu");
		Wire(g.seedMenu.gameObject.AddComponent<SeedMenuTween>(), 2);
		// A parentless asset used as the seed menu's item prefab. Its wired icon child is renamed
		// from icon to Icon.
		GardenBedItem seed = Asset<GardenBedItem>("SeedItem");
		seed.icon.name = "Icon";
		Box(seed.gameObject, 0, 60, 60, 1);
		g.seedMenu.itemPrefab = seed.gameObject;
		TaskMenu task = Win<TaskMenu>("TaskMenu");
		Wire(task.gameObject.AddComponent<TaskMenuTween>(), 2);
		// TaskMenu and TimerBar are not hub fields; they reach the game through Control below.
		TimerBar timer = Win<TimerBar>("TimerBar");

		g.Bank = Win<BankWindow>("Bank");
		g.Bank.rubyTab = Add<StoreButtonTween>("RubyTab", g.Bank.transform);
		g.Bank.coinTab = Add<StoreButtonTween>("CoinTab", g.Bank.transform);
		g.boardObject = Win<BoardDelivery>("BoardDelivery");
		g.carWindow = Win<CarWindow>("CarWindow");
		g.wharfWindow = Win<WharfWindow>("WharfWindow");
		g.wharfRewardWindow = Win<WharfRewardWindow>("WharfRewardWindow");
		g.villaWindow = Win<VillaWindow>("VillaWindow");
		g.lastSeedWindow = Win<LastSeed>("LastSeed");
		// These five windows get the spin tween, with its Rotate and Frame containers.
		foreach (Component w in new Component[] { g.Bank, g.carWindow, g.wharfWindow, g.wharfRewardWindow, g.lastSeedWindow })
			Spin(w.gameObject);

		g.bonusWindow = Win<DailyBonusWindow>("DailyBonus");
		// Five daily rewards, in order: 50 coins, 100 coins, 1 ruby, 200 coins, 2 rubies.
		g.bonusWindow.days = Prices("coin:50,coin:100,ruby:1,coin:200,ruby:2");
		g.buyTerrWND = Win<TerrainWindow>("TerrainWindow");
		g.casinoWindow = Win<CasinoWindow>("Casino");
		g.friendsMenu = Win<FriendsMenu>("FriendsMenu");
		g.messageWindow = Win<MessageWindow>("Message");
		g.presents = Win<GUIWindow>("Presents");
		g.questWindow = Win<QuestWindow>("QuestWindow");
		g.rateWnd = Win<RateWindow>("RateWindow");
		g.repairWindow = Win<RepairWindow>("RepairWindow");
		Add<RubyButton>("RubyButton", g.repairWindow.transform);
		g.storyWind = Win<StoryWindow>("StoryWindow");
		g.trainWindow = Win<GUIWindow>("TrainWindow");
		g.hintWindow = Win<GUIWindow>("Hint");
		g.shop = Win<Shop>("Shop");
		g.store = Win<Store>("Store");
		g.storeInc = Win<StoreInc>("StoreInc");
		g.board = Win<Board>("Board");
		g.townShop = Win<TownShop>("TownShop");
		g.naw = Win<NAW>("NAW");
		g.levelUpWindow = Win<LevelUpWindow>("LevelUp");
		g.settingsWindow = Win<GUIWindow>("Settings");
		UIPopupList languages = Add<UIPopupList>("Language", g.settingsWindow.transform);
		languages.items.AddRange(new[] { "English", "Russian" });
		languages.gameObject.AddComponent<SwitchLanguage>();
		g.quitWindow = Win<QuitWindow>("QuitWindow");
		g.specialOffer = Win<SpecialOffer>("SpecialOffer");
		// Wirable excludes FBQuestWindow, so Friends is given its window here.
		game.AddComponent<Friends>().questWindow = Win<FBQuestWindow>("FBQuestWindow");

		// Control is a root object outside the UI. Camera.main finds the camera that Core tagged
		// MainCamera, so Core must run before Interface.
		Control control = Obj("Control").AddComponent<Control>();
		control.GUICamera = Camera.main;
		// Each mask has one bit per layer; for example, GroundLayer 8 gives 256. catchMask uses
		// the click layer too.
		control.groundMask = 1 << GroundLayer;
		control.clickableMask = 1 << ClickLayer;
		control.childClickableMask = 1 << ChildClickLayer;
		control.catchMask = 1 << ClickLayer;
		control.plantMenu = g.seedMenu.gameObject;
		control.taskMenu = task;
		control.timerBar = timer;
	}

	/// <summary>The spin-in/out tween of a window (LUWindowTween) with its two containers.</summary>
	static void Spin(GameObject window)
	{
		LUWindowTween t = window.AddComponent<LUWindowTween>();
		t.RotateContainer = Obj("Rotate", window.transform).transform;
		t.FrameContainer = Obj("Frame", window.transform).transform;
	}

	static void Town()
	{
		// Town is the section at the origin. Hills, 18 units along x, is section 1 for user level
		// 5 and has its own 6 by 6 click box.
		Transform sections = Obj("Sections", scene).transform;
		sections.gameObject.AddComponent<Sections>();
		Section town = Obj("Town", sections).AddComponent<Section>();
		Section locked = Obj("Hills", sections, 18, 0, 0).AddComponent<Section>();
		locked.sectionNumber = 1;
		locked.userLevel = 5;
		locked.collide = Box(locked.gameObject, ClickLayer, 6, 1, 6);
		// A closed plot at x -16 whose click box carries closedTerrain.
		Box(Obj("terrain_1", scene, -16, 0, 0), ClickLayer, 6, 1, 6).gameObject.AddComponent<closedTerrain>();

		foreach (string name in new[] { "v_mexico", "v_antique" })
		{
			List<EntityStateType> levels = new List<EntityStateType>();
			// Level 0 stands broken and needs 2 bricks to move on to lvl_1.
			levels.Add(State("lvl_0", PlaintState.BROKEN, 0, "bricks:2", "", 0, "lvl_1"));
			// a level is entered by its upgrade only (its timer is the building time). A new farm's villas stand broken:
			// the tutorial repairs v_mexico and waits for its building (VILLA_6..9), the only villa whose order the
			// tutorial rewrites (CAR_0); v_antique's level 1 stands built at once.
			for (int i = 1; i <= 5; i++)
				levels.Add(State("lvl_" + i, PlaintState.NONE, i == 1 && name != "v_mexico" ? 0 : 60 * i, "bricks:" + i + ",glass:" + i));
			// Level i costs i bricks and i glass and takes 60 * i seconds; for example, lvl_3
			// costs bricks:3,glass:3 and takes 180. v_antique's lvl_1 takes 0.
			EntityVilla villa = Entity<EntityVilla>(name, town.transform, EntityTypes.BUILDING, "lvl_0", 3, levels.ToArray());
			villa.transform.localPosition = name == "v_mexico" ? new Vector3(-7, 0, 0) : new Vector3(-7, 0, -5);
			villa.texturedObject.AddComponent<StatePlayerStatic>().symbolName = name + "_1";
			villa.texturedObject.AddComponent<StaticMovieClipBehaviour>().swf = name;
			// v_mexico opens at level 1 and v_antique at level 2.
			villa.levelToOpen = name == "v_mexico" ? 1 : 2;
		}

		GameObject desk = Obj("desk", town.transform, 3, 0, -8);
		Box(desk, ClickLayer, 2, 1, 2);
		DeskBuilding db = desk.AddComponent<DeskBuilding>();
		desk.AddComponent<MyObjects>();
		db.flags = new List<SpriteRenderer>();
		// Four flag sprites under the desk, named flag0 to flag3.
		for (int i = 0; i < 4; i++)
			db.flags.Add(Obj("flag" + i, desk.transform).AddComponent<SpriteRenderer>());
		db.Bubble = Obj("Bubble", desk.transform);
		db.flagStartPosition = Obj("flagStart", desk.transform);
		db.tutorialMarker = Obj("marker", desk.transform).AddComponent<TutorialMarker>();

		CarBehaviour car = Entity<CarBehaviour>("car", town.transform, EntityTypes.CAR, "", 1.5f);
		car.transform.localPosition = new Vector3(5, 0, -8);
		car.carLevelsData = new CarLevelData[5];
		// Car levels 0 and 1 cost 500 and 1500 coins; levels 2 to 4 cost 5, 10 and 20 rubies.
		int[] costs = { 500, 1500, 5, 10, 20 };
		for (int i = 0; i < 5; i++)
		{
			car.carLevelsData[i] = new CarLevelData();
			car.carLevelsData[i].cost = costs[i];
			car.carLevelsData[i].currItemName = i < 2 ? "coin" : "ruby";
		}
		car.coinMark = Obj("coinMark", car.transform);
		// GUID.doSendCar reaches the car through this reference.
		gui.Car = car;

		Entity<EntityTrain>("train", town.transform, EntityTypes.BUILDING, "", 2).transform.localPosition = new Vector3(10, 0, -10);
	}
}
