using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of hidden objects, flowers, chests and the casino.</summary>
	static void Hunt()
	{
		// The hunt's objects stand on the map (they are its children), so it leaves the UI; its panel stays there.
		HiddenObjectProcessor hunt = ui.Find("HiddenObjects").GetComponent<HiddenObjectProcessor>();
		hunt.transform.parent = game.transform;
		hunt.container.name = "HuntPanel";
		hunt.container.transform.parent = ui;
		hunt.container.gameObject.SetActive(false);
		hunt.container.hoButtons = Many<HoButtonScript>("hoButton", hunt.container.transform, 5);
		hunt.recipes = new[] { new HORecipe { name = "garl_havai", ingridients = Prices("ho_shell:0,ho_feather:0,ho_ribbon:0,ho_orchid:0") } };
		Hidden(hunt.HOPrefab, "hidden");

		FlowersProcessor flowers = game.GetComponent<FlowersProcessor>();
		Hidden(flowers.hoPrefab, "flower");
		flowers.flowerSettings = new[] { Flower("bush_campanula", "f_campanula", 1, 5), Flower("bush_camomile", "f_camomile", 4, 30),
			Flower("bush_clever", "f_clever", 6, 60), Flower("bush_magnolia", "f_magnolia", 9, 120) };

		// Free ground for hidden objects, flowers and chests: the grid points of this box, with nothing on them or in
		// front of them as the camera sees them.
		GameObject area = Obj("hob_spawn_area", scene, -1, 0, 7);
		area.tag = "hob_spawn_area";
		area.AddComponent<BoxCollider>().size = new Vector3(5, 0.01f, 5);

		Chestprocessor chests = game.GetComponent<Chestprocessor>();
		chests.chestPrefab = Asset<chestObject>("chest");
		Box(chests.chestPrefab.gameObject, ClickLayer, 0.8f, 0.5f, 0.8f);
		chests.window = Obj("ChestWindow", ui);
		chests.window.AddComponent<UISprite>().spriteName = "chest_open";
		chests.window.SetActive(false);

		CasinoWindow casino = gui.casinoWindow;
		casino.reel1 = Many<CasinoStuff>("reel1_", casino.transform, 3);
		casino.reel2 = Many<CasinoStuff>("reel2_", casino.transform, 3);
		casino.reel3 = Many<CasinoStuff>("reel3_", casino.transform, 3);
		ButtonClick open = Add<ButtonClick>("CasinoButton", ui);
		open.gameObject.AddComponent<UISprite>().spriteName = "casino";
		open.clickAction = gui.ShowCasino;
	}

	/// <summary>A hidden object or bush prefab: its sprite (named by the code), a box so nothing else is placed on it, the hide tween.</summary>
	static void Hidden(hiddenGameObject prefab, string name)
	{
		prefab.name = name;
		Obj("sprite", prefab.transform).AddComponent<UISprite>();
		Box(prefab.gameObject, ChildClickLayer, 0.5f, 0.5f, 0.5f);
		prefab.gameObject.AddComponent<HOGameTween>();
	}

	static flowerSetting Flower(string name, string item, int minLevel, int periodInMinutes)
	{
		return new flowerSetting { name = name, itemName = item, minLevel = minLevel, periodInMinutes = periodInMinutes };
	}
}
