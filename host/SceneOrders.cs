using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of orders, story quests and build quests.</summary>
	static void Orders()
	{
		// a workshop that makes the garland the orders keep back until level 5 (Quests.questSpecialItems)
		Prefab<EntityFactory>("garland_table", EntityTypes.FACTORY, "idle", 2, State("idle", PlaintState.EMPTY),
			State("garl_havai", PlaintState.SOW, 120, "f_knapweed:2", "garl_havai:1,experience:2")).dropType = DropType.TABLE;

		// story quests: the farm one first, the town one after it, a later one from level 10
		game.GetComponent<StoryList>().ActualList = new[] {
			Story("SQ_FARM", "npc_farmer", 1, "coin:50,experience:10", new string[0],
				Request(StoryQuestType.GETITEM, "honey", "", 2), Request(StoryQuestType.ENTITY, "garden_bed", "", 3),
				Request(StoryQuestType.SPEEDUP, "batton", "", 1)),
			Story("SQ_TOWN", "npc_mayor", 1, "ruby:3", new[] { "SQ_FARM" },
				Request(StoryQuestType.TOWNSTATE, "lvl_2", "v_antique", 1), Request(StoryQuestType.STATE, "wheat", "garden_bed", 1)),
			Story("SQ_HARBOR", "npc_captain", 10, "coin:100", new string[0], Request(StoryQuestType.SPENDITEM, "icon_saw", "", 1))
		};

		// the HUD list of story quests and the story window with its request rows
		NAItem entry = gui.facedQList.items.NAItemPrefab;
		entry.name = "Quest";
		entry.button.AddComponent<ButtonClick>();
		gui.facedQList.items.vertical = true;
		NAItemQuest row = Asset<NAItemQuest>("Request");
		row.button.AddComponent<ButtonClick>();
		row.FindButton.AddComponent<ButtonClick>();
		gui.storyWind.requests.NAItemPrefab = row;
		gui.storyWind.requests.vertical = true;
		gui.storyWind.rewards.NAItemPrefab.name = "Reward";

		// the sticker notebook: one sticker per order, the chosen order's items and rewards below
		StickerItem sticker = Obj("Sticker").AddComponent<StickerItem>();
		sticker.page = Obj("page", sticker.transform).transform;
		Obj("Bg", sticker.page).AddComponent<UISprite>();
		Obj("Label", sticker.page).AddComponent<UILabel>();
		sticker.ready = Obj("OkIcon", sticker.page).AddComponent<UISprite>().gameObject;
		for (int i = 0; i < 3; i++)
		{
			Obj("Icon" + i, sticker.page).AddComponent<UISprite>();
			Obj("Label" + i, sticker.page).AddComponent<UILabel>();
		}
		EngineHost.MakeAsset(sticker.gameObject);
		gui.board.stickers.StickerItem = sticker;
		ReqItemsContainer req = gui.board.stickers.req;
		req.rewardIcons = Many<UISprite>("rewardIcon", req.transform, 3);
		req.rewLabels = Many<UILabel>("rewLabel", req.transform, 3);
		req.CancelButton.AddComponent<ButtonClick>().clickAction = req.cancelQuest;

		// build quests: the call button opens the villas window, its close button hides it
		buildQuest bq = ui.Find("BuildQuest").GetComponent<buildQuest>();
		bq.WindowCallButton.AddComponent<buildQuest_toggleVisible>();
		Add<buildQuest_toggleVisible>("Close", bq.questWindow.transform).Show = false;
		buildQuest_menuItem template = bq.questWindow.SampleButton;
		template.ElemMain.Stars = Many<UISprite>("Star", template.ElemMain.transform, 5);
		template.ElemReward.enablingComponents = new[] { Obj("glow", template.ElemReward.transform) };

		// the desk's flags stand in a row above it; new ones fly in from the side
		DeskBuilding desk = GameObject.Find("desk").GetComponent<DeskBuilding>();
		for (int i = 0; i < desk.flags.Count; i++)
			desk.flags[i].transform.localPosition = new Vector3(-0.6f + 0.4f * i, 1.5f, 0);
		desk.flagStartPosition.transform.localPosition = new Vector3(2, 3, 0);
	}

	static StoryQuest Story(string name, string giver, int level, string reward, string[] parents, params StoryItem[] requests)
	{
		StoryQuest q = new StoryQuest();
		q.name = name;
		q.questgiver = giver;
		q.level = level;
		q.reward = Prices(reward);
		q.parents = parents;
		q.request = requests;
		return q;
	}

	static StoryItem Request(StoryQuestType type, string name, string target, int count)
	{
		StoryItem r = new StoryItem();
		r.myType = type;
		r.name = name;
		r.target = target;
		r.count = count;
		return r;
	}
}
