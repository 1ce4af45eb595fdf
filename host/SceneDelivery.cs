/*
 * Finishes the delivery board, the car and wharf windows, and the wharf scene objects. It needs
 * Interface to have made the windows and Town to have made the Town section. The board's
 * BoardTweenParted gets its four parts from Wire, then Place moves each board field into a part at
 * a fixed UI offset. Mansion turns an icon into a tappable villa slot with two reward places. The
 * wharf, its tourist and its docked ship are built last under the Town section, found by path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of the delivery board, the car, the wharf and the ship.</summary>
	static void Delivery()
	{
		// The board: villa slots on the left, the chosen order in the centre, the car to drop on at the right.
		BoardDelivery board = gui.boardObject;
		BoardTweenParted parts = board.gameObject.AddComponent<BoardTweenParted>();
		// Depth 1 makes the part fields as direct children of the board, which Place then fills.
		Wire(parts, 1);
		Place(parts.leftConerPart, board.transform, -400, 0);
		Place(parts.rightConerPart, board.transform, 350, 0);
		Place(parts.bottomPart, board.transform, 0, -300);
		Transform center = parts.centerPart.transform;
		// The main item, name label and speed-up button share one spot, 200 units above the centre
		// part.
		foreach (Component c in new Component[] { board.mainItem, board.nameLabel, board.speedUpButton })
			Place(c.gameObject, center, 0, 200);
		Place(board.timeContainer, center, 0, 0);
		Place(board.itemsContainer, center, 0, 0);
		Place(board.timeLabel.gameObject, board.timeContainer.transform, 0, 0);
		Place(board.timeNameLabel.gameObject, board.timeContainer.transform, 0, 50);
		Place(board.carIcon.gameObject, parts.rightConerPart.transform, 0, 0);
		Box(board.carIcon.gameObject, 0, 120, 120, 1);
		board.carIcon.gameObject.AddComponent<DeliveryCarIcon>();
		Place(board.closeButton.gameObject, parts.bottomPart.transform, 400, 0);
		Mansion(board.mainItem);
		// mainItem comes from the board's own wiring. The four villa slots go under the left part,
		// 100 units apart, from y 150 down to -150.
		board.mansionItems = new DeliveryMansionIcon[4];
		string[] villas = { "v_mexico", "v_antique", "v_japanese", "v_european" };
		for (int i = 0; i < 4; i++)
		{
			board.mansionItems[i] = Mansion(Add<DeliveryMansionIcon>("board_" + villas[i], parts.leftConerPart.transform));
			board.mansionItems[i].transform.localPosition = new Vector3(0, 150 - 100 * i, 0);
			board.mansionItems[i].houseSprite.spriteName = villas[i];
		}
		// Four drop items spaced 100 apart, from x -150 to 150, each with two tail sprites and an
		// 80 by 80 box.
		board.dropItems = Many<DragDropItem>("dropItem", board.itemsContainer.transform, 4);
		for (int i = 0; i < 4; i++)
		{
			DragDropItem item = board.dropItems[i];
			item.transform.localPosition = new Vector3(-150 + 100 * i, 0, 0);
			item.icon.transform.localPosition = new Vector3(0, 10, 0);
			item.tailIcons = Many<UISprite>("tail", item.transform, 2);
			Box(item.gameObject, 0, 80, 80, 1);
		}
		ButtonClick cancel = Add<ButtonClick>("cancelButton", board.itemsContainer.transform);
		cancel.transform.localPosition = new Vector3(0, -100, 0);
		// The board buttons call the board's own methods directly.
		cancel.clickAction = board.cancelQuest;
		ButtonClick notebook = Add<ButtonClick>("notebookButton", parts.bottomPart.transform);
		notebook.transform.localPosition = new Vector3(-400, 0, 0);
		notebook.clickAction = board.openNotebook;
		Caption(board.closeButton, "CLOSE");
		Caption(cancel, "CANCEL");
		Caption(notebook, "NOTEBOOK");

		// The car and wharf windows: prices under what hides them, the bar's widths, the tourists' task icons and the buttons.
		gui.carWindow.priceLabel.transform.parent = gui.carWindow.currSprite.transform.parent = gui.carWindow.priceContainer.transform;
		gui.wharfWindow.FillMinWidth = 10;
		// The fill bar's width range, from 10 to 210 UI units.
		gui.wharfWindow.FillMaxWitdh = 210;
		gui.wharfWindow.taskIcons = Many<WharfTaskItem>("task", gui.wharfWindow.transform, 1);
		// The cost label and ruby icon move under the boost button, which then gets a ButtonClick
		// that runs doBoost.
		gui.wharfWindow.costLabel.transform.parent = gui.wharfWindow.rubyIcon.transform.parent = gui.wharfWindow.boostButton.transform;
		gui.wharfWindow.boostButton.AddComponent<ButtonClick>().clickAction = gui.wharfWindow.doBoost;
		Obj("closeButton", gui.wharfWindow.transform).AddComponent<CloseWharfWindow>();
		Obj("getButton", gui.wharfRewardWindow.transform).AddComponent<CloseWharfRewardWindow>();

		// The wharf in town with its tourist and the ship that docks beside it.
		Transform town = scene.Find("Sections/Town");
		EntityWharf wharf = Entity<EntityWharf>("wharf", town, EntityTypes.BUILDING, "", 3);
		wharf.transform.localPosition = new Vector3(12, 0, 6);
		// Each wharf task lasts 600 seconds.
		wharf.taskSeconds = 600;
		EntityTourist tourist = Entity<EntityTourist>("tourist_6", town, EntityTypes.BUILDING, "", 0.6f);
		tourist.transform.localPosition = new Vector3(9, 0, 8);
		wharf.myTourists = new EntityBase[] { tourist };
		// The ship's position is local to the wharf, so the ship moves with it.
		GameObject ship = Obj("ship", wharf.transform, 6.4f, 0.5f, -2);
		ShipController sc = ship.AddComponent<ShipController>();
		sc.shipSprite = Obj("shipSprite", ship.transform);
		Obj("swim", ship.transform).AddComponent<SpriteSheetMovieClipBehaviour>();
		ship.AddComponent<AudioSource>();
	}

	static void Place(GameObject go, Transform parent, float x, float y)
	{
		// Setting the parent and then overwriting localPosition puts the object at (x, y, 0) in
		// the parent's space, wherever it was before.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
	}

	/// <summary>A villa slot of the board: a tappable panel with two reward places.</summary>
	static DeliveryMansionIcon Mansion(DeliveryMansionIcon icon)
	{
		// Returns the icon, so a new slot can be created and set up in one call.
		icon.gameObject.AddComponent<UIPanel>();
		Box(icon.gameObject, 0, 80, 80, 1);
		icon.rewards = Many<DeliveryReward>("reward", icon.transform, 2);
		icon.mySprite.spriteName = "house_ico";
		return icon;
	}
}
