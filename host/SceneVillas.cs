using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of villas, inhabitants and friends.</summary>
	static void Villas()
	{
		foreach (EntityVilla villa in scene.GetComponentsInChildren<EntityVilla>(true))
		{
			for (int i = 1; i <= 3; i++)
			{
				EntityMOB mob = Entity<EntityMOB>(villa.name + "_mob_" + i, scene, EntityTypes.MOB, "walk", 0.5f, State("walk", PlaintState.NONE));
				mob.transform.position = villa.transform.position + new Vector3(2, 0, i - 2);
				mob.gameObject.SetActive(false);
			}
		}

		// A town shop in the town (and its prefab): it sleeps until goods are put on sale, sells a minute, then its takings
		// are ready for the car; then it sleeps again.
		foreach (bool prefab in new[] { false, true })
		{
			EntityStateType[] states = { State("sleep", PlaintState.EMPTY, 0, "", "", 0, "sell"), State("sell", PlaintState.GROW, 60, "", "", 0, "ready"), State("ready", PlaintState.READY) };
			EntityShop shop = prefab ? Prefab<EntityShop>("town_shop", EntityTypes.BUILDING, "sleep", 2, states)
				: Entity<EntityShop>("town_shop", scene.Find("Sections/Town"), EntityTypes.BUILDING, "sleep", 2, states);
			shop.myGoods = new[] { "wheat", "corn", "cabbage" };
			shop.transform.localPosition = new Vector3(-3, 0, -9);
			shop.coinMark = Obj("coinMark", shop.transform, 0, 2).AddComponent<SpriteSheetMovieClipBehaviour>();
			shop.coinMark.gameObject.SetActive(false);
		}

		// The villa window: its parts fly in (VillaTween); the upgrade window opens over it.
		VillaWindow vw = gui.villaWindow;
		VillaTween tween = vw.gameObject.AddComponent<VillaTween>();
		Wire(tween, 1);
		tween.leftConerPart.transform.localPosition = new Vector3(-200, 0, 0);
		tween.rightConerPart.transform.localPosition = new Vector3(200, 0, 0);
		tween.bottomPart.transform.localPosition = new Vector3(0, -250, 0);
		foreach (Component c in new Component[] { vw.villaNameLabel, vw.entityClip, vw.entityLevel, vw.entityProfit, vw.entityIcon })
			c.transform.parent = tween.leftConerPart.transform;
		vw.updateButton.transform.parent = tween.bottomPart.transform;
		Box(vw.updateButton.gameObject, 0, 120, 40, 1);
		vw.SocialItems = new SocialItem[3];
		for (int i = 0; i < 3; i++)
		{
			SocialItem si = vw.SocialItems[i] = Add<SocialItem>("SocialItem" + i, tween.rightConerPart.transform);
			si.transform.localPosition = new Vector3(0, 100 - 100 * i, 0);
			si.gameObject.AddComponent<UIPanel>();
			foreach (GameObject part in new[] { si.sendBut, si.waitIcon, si.waitTimerIcon, si.waitTimer.gameObject, si.addLabel.gameObject })
				part.SetActive(false);
			Box(si.gameObject, 0, 200, 90, 1);
		}

		VillaUpdateWindow uw = vw.updateWindow;
		uw.gameObject.SetActive(false);
		uw.entityClip.transform.localPosition = new Vector3(0, 150, 0);
		for (int i = 0; i < 3; i++)
		{
			UpdateItems item = uw.updateItems[i] = Add<UpdateItems>("UpdateItem" + i, uw.transform);
			item.transform.localPosition = new Vector3(-120 + 120 * i, -150, 0);
			item.tailIcons = Many<UISprite>("tail", item.transform, 2);
			Box(item.gameObject, 0, 90, 90, 1);
		}

		// Friends panel: the list entries hire into the open villa.
		NAItemsContainer list = gui.friendsMenu.friendsContainer;
		list.vertical = true;
		list.CellWidth = 80;
		list.NAItemPrefab.button.AddComponent<ButtonClick>();
		Box(list.NAItemPrefab.button, 0, 160, 70, 1);

		// Sign-in from the settings window; the friends quests window with its HUD button.
		Obj("FBButton", gui.settingsWindow.transform, 0, 100).AddComponent<FBButton>();
		Obj("FBQuestButton", ui, 480, 250).AddComponent<FBQuestButton>();
		FBQuestWindow fq = Game().GetComponent<Friends>().questWindow;
		Obj("FBQuestClose", fq.transform, 250, 200).AddComponent<FBQuestClose>();
		fq.buttons = new FBQuestItem[3];
		for (int i = 0; i < 3; i++)
		{
			FBQuestItem q = fq.buttons[i] = Add<FBQuestItem>("FBQuest" + (i + 1), fq.transform);
			q.FBType = i + 1;
			q.transform.localPosition = new Vector3(0, 100 - 100 * i, 0);
			Box(q.gameObject, 0, 300, 80, 1);
		}
	}
}
