using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>The farm: entity prefabs (Entities.prefabs) that the default farm and the shop place, and the parts of the
	/// seed menu, task menu and HUD its jobs use.</summary>
	static void Farm()
	{
		// Crops "name:seconds:level": a seed pays one and gives two back; an empty bed is "idle" (story quests look for that).
		List<EntityStateType> bed = new List<EntityStateType> { State("idle", PlaintState.EMPTY) };
		foreach (string crop in new[] { "wheat:60:0", "corn:120:0", "cabbage:180:2", "beet:240:3", "garden_stawbery:300:4", "carrot:360:5",
			"potato:420:6", "tomato:480:7", "pumpkin:540:8", "sunflower:600:9" })
		{
			string[] c = crop.Split(':');
			bed.Add(State(c[0], PlaintState.SOW, int.Parse(c[1]), c[0] + ":1", c[0] + ":2,experience:1", int.Parse(c[2])));
		}
		Prefab<EntityGardenBed>("garden_bed", EntityTypes.GARDENBED, "idle", 1.2f, bed.ToArray());
		Prefab<EntityFactory>("bakery", EntityTypes.FACTORY, "idle", 2, State("idle", PlaintState.EMPTY),
			State("batton", PlaintState.SOW, 120, "wheat:2", "batton:1,experience:2", 0, "", "batton"),
			State("corn_bread", PlaintState.SOW, 180, "corn:2", "corn_bread:2,experience:3", 0, "", "corn_bread"),
			State("cookies", PlaintState.SOW, 180, "wheat:1,honey:1", "cookies:1,experience:3", 0, "", "cookies")).dropType = DropType.TABLE;
		// The food processor makes bee feed of the flowers the tutorial picks (MAKEFOOD), and sugar.
		Prefab<EntityFactory>("food_processor", EntityTypes.FACTORY, "build", 2, State("build", PlaintState.BROKEN, 300, "", "", 0, "idle"),
			State("idle", PlaintState.EMPTY),
			State("feed_bee", PlaintState.SOW, 120, "f_knapweed:2", "feed_bee:2,experience:3", 0, "", "feed_bee"),
			State("sugar", PlaintState.SOW, 120, "beet:2", "sugar:1,experience:2", 0, "", "sugar")).dropType = DropType.TABLE;

		// The hive pools its bees' menu; bees walk between its four corners and are hit before the hive.
		EntityYard hive = Prefab<EntityYard>("hive", EntityTypes.PADDOCK, "idle", 2, State("idle", PlaintState.NONE));
		Flat(hive);
		for (int i = 0; i < 4; i++)
			Obj("corner" + i, hive.transform, i % 2 == 0 ? -0.6f : 0.6f, 0, i < 2 ? -0.6f : 0.6f).AddComponent<positioner>();
		EntityAnimal bee = Prefab<EntityAnimal>("bee", EntityTypes.ANIMAL, "idle", 0.5f, State("idle", PlaintState.EMPTY),
			State("eat", PlaintState.GROW, 60, "feed_bee:1", "", 0, "ready", "feed_bee"),
			State("ready", PlaintState.READY, 0, "", "honey:1,experience:1", 0, "idle", "honey"));
		bee.myBuilding = "hive";
		bee.gameObject.layer = ChildClickLayer;
		bee.gameObject.AddComponent<RandomMove>().speed = 0.5f;

		// A fruit hangs on its bush (moved with it) and ripens again after each picking.
		Flat(Prefab<EntityDecor>("bush", EntityTypes.BUILDING, "bush", 1, State("bush", PlaintState.NONE)));
		Prefab<EntityFruit>("bush_knapweed", EntityTypes.FRUIT, "grow", 1, State("grow", PlaintState.SOW, 300, "", "f_knapweed:2", 0, "grow", "f_knapweed"))
			.gameObject.layer = ChildClickLayer;

		// Stones and trees stay where they are; the seed menu offers the tool that clears them.
		EntityGarbage stone = Prefab<EntityGarbage>("Stone", EntityTypes.TREE, "stone", 1,
			State("stone", PlaintState.READY, 0, "icon_pick:1", "stone:2,experience:2", 0, "", "icon_pick"));
		EntityGarbage tree = Prefab<EntityGarbage>("Tree", EntityTypes.TREE, "tree", 1,
			State("tree", PlaintState.READY, 0, "icon_saw:1", "log:3,experience:2", 0, "", "icon_saw"));
		stone.movable = tree.movable = false;

		// The quarry works like the bakery: a pick's job gives stone (the tutorial's CARRIER lesson). The mine is repaired,
		// then worked with a pick (RepairWindow pays the next state's items).
		Prefab<EntityFactory>("quarry", EntityTypes.FACTORY, "idle", 2, State("idle", PlaintState.EMPTY),
			State("stone", PlaintState.SOW, 60, "icon_pick:1", "stone:2,experience:3", 0, "", "stone")).dropType = DropType.TABLE;
		Prefab<EntityFactory>("mine", EntityTypes.MINE, "broken", 2, State("broken", PlaintState.BROKEN, 0, "", "", 7, "idle"),
			State("idle", PlaintState.EMPTY, 0, "bricks:2", "", 7, "mine_ore"),
			State("mine_ore", PlaintState.GROW, 60, "icon_pick:1", "", 7, "mine_ore_ready"),
			State("mine_ore_ready", PlaintState.READY, 0, "", "mine_ore:1,experience:3", 7, "idle")).dropType = DropType.TABLE;
		Prefab<EntityFactory>("well", EntityTypes.WELL, "empty", 1, State("empty", PlaintState.EMPTY),
			State("water", PlaintState.GROW, 30, "", "", 0, "water_ready"),
			State("water_ready", PlaintState.READY, 0, "", "water:1", 0, "empty")).dropType = DropType.TABLE;
		EntityStorage storage = Prefab<EntityStorage>("storage", EntityTypes.STORAGE, "idle", 2, State("idle", PlaintState.NONE));
		storage.needMaterials = Prices("glass:2,bricks:2");
		storage.capacity = 100;
		Prefab<EntityDecor>("fence", EntityTypes.BUILDING, "fence", 1, State("fence", PlaintState.NONE));

		// The locked plot belongs to Terrains (plot 1) and sells for 100 coins.
		Transform plot = scene.Find("terrain_1");
		plot.GetComponent<closedTerrain>().id = 1;
		plot.GetComponent<closedTerrain>().price = 100;
		plot.parent = game.transform;

		// Control catches dragged items on bees and fruits too.
		Control control = GameObject.Find("Control").GetComponent<Control>();
		control.catchMask = (1 << ClickLayer) | (1 << ChildClickLayer);

		// Seed menu: its arrow, background and page dots (a tap turns the page). The UI parts of the farm get scale 1 (in UI
		// pixels), as Obj keeps the world scale when it puts an object under the scaled UI root.
		SeedMenuContainer menu = gui.seedMenu;
		menu.transform.localScale = Vector3.one;
		menu.GetComponent<SeedMenuTween>().Arrow.gameObject.AddComponent<ArrowController>();
		UnityEngine.Object.DestroyImmediate(menu.transform.Find("itemPrefab").gameObject);
		menu.Background.AddComponent<UISprite>().spriteName = "menu_back";
		menu.NavBar.gameObject.AddComponent<NavBarButton>().SeedMenu = menu;
		menu.NavBar.Indicator.spriteName = "page_selected";

		// Task menu: the name label, the product sprite of each slot, the speed-up button and the extend button.
		TaskMenu task = control.taskMenu;
		task.transform.localScale = Vector3.one;
		task.transform.localPosition = new Vector3(300, 0, 0);
		Add<UILabel>("name", task.Label);
		Add<UISprite>("Sprite", task.mainItem.transform);
		Add<UISprite>("Sprite", task.TaskItems.TaskItem.transform);
		UnityEngine.Object.DestroyImmediate(task.TaskItems.TaskItem.speedUpButton);
		task.mainItem.speedUpButton.AddComponent<speedUpTaskClick>();
		task.boostPrice.transform.parent = task.rubyIcon.transform.parent = task.mainItem.speedUpButton.transform;
		task.rubyIcon.spriteName = "ruby";
		UnityEngine.Object.DestroyImmediate(task.TaskItems.ExtendButton.gameObject);
		task.TaskItems.ExtendButton = task.extendButton.transform;
		task.extendButton.transform.parent = task.TaskItems.transform;
		control.timerBar.transform.localScale = Vector3.one;

		// The long-press ring (its arrows light up one by one around the finger) and the flying "+N" icons place
		// themselves from the top-left corner of the screen; the star pulses for experience, the store icon for goods.
		Vector3 topLeft = new Vector3(-Screen.width / 2f, Screen.height / 2f, 0);
		Transform corner = Obj("TopLeft", ui).transform;
		corner.localScale = Vector3.one;
		corner.localPosition = topLeft;
		DragRotateBar bar = ui.Find("DragRotateBar").GetComponent<DragRotateBar>();
		bar.transform.localScale = Vector3.one;
		bar.transform.parent = corner;
		for (int i = 0; i < bar.Arrows.Length; i++)
		{
			bar.Arrows[i].transform.parent = bar.transform;
			bar.Arrows[i].transform.localPosition = Quaternion.Euler(0, 0, -72 * i) * new Vector3(0, 60, 0);
			bar.Arrows[i].spriteName = "arrow";
		}

		DropContainer drops = gui.DropContainer;
		drops.transform.localScale = Vector3.one;
		drops.transform.localPosition = topLeft;
		drops.MainStar.gameObject.AddComponent<ExpIcon>();
		drops.MainStar.transform.localPosition = new Vector3(150, -40, 0);
		drops.CoinIcon.transform.localPosition = new Vector3(350, -40, 0);
		drops.RubyIcon.transform.localPosition = new Vector3(550, -40, 0);
		Add<UISprite>("StoreIcon", drops.transform).gameObject.AddComponent<StoreIcon>().transform.localPosition = new Vector3(750, -40, 0);
	}

	// A low box, so the finger's ray meets the animal or fruit standing in it first.
	static void Flat(EntityBase e)
	{
		BoxCollider box = e.GetComponent<BoxCollider>();
		box.size = new Vector3(box.size.x, 0.2f, box.size.z);
		box.center = new Vector3(0, 0.1f, 0);
	}
}
