using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of windows of GUID and their parts.</summary>
	static void Windows()
	{
		// Title/text keys (GUIWindow fills them when shown) and the button captions of the plain windows.
		Texts(gui.messageWindow, "", "", "CLOSE");
		Texts(gui.naw, "NOT_ENOUGH", "NOT_ENOUGH_TEXT", null);
		Texts(gui.store, "storage", "STORE_TEXT", "CLOSE");
		Texts(gui.storeInc, "STORE_FULL", "STORE_FULL_TEXT", "CLOSE");
		Texts(gui.quitWindow, "QUIT_TITLE", "QUIT_TEXT", "CANCEL");
		Texts(gui.rateWnd, "RATE_TITLE", "RATE_TEXT", "LATER");
		Texts(gui.bonusWindow, "DAILY_BONUS", "", "OK");
		Texts(gui.levelUpWindow, "LEVELUP", "LEVELUP_TEXT", "CLOSE");
		Texts(gui.repairWindow, "", "", "CLOSE");
		Texts(gui.buyTerrWND, "TERRAIN", "TERRAIN_TEXT", "CLOSE");
		Texts(gui.presents, "PRESENTS", "", "CLOSE");
		Texts(gui.settingsWindow, "SETTINGS", "", null);
		UnityEngine.Object.DestroyImmediate(gui.settingsWindow.text.gameObject);
		Texts(gui.specialOffer, "SPECIAL_OFFER", "SPECIAL_OFFER_TEXT", "CLOSE");
		Texts(gui.casinoWindow, "CASINO", "CASINO_TEXT", "CLOSE");
		Texts(gui.friendsMenu, "FRIENDS", "FRIENDS_TEXT", "CLOSE");
		Texts(gui.questWindow, "MOB_ORDER", "MOB_ORDER_TEXT", "CLOSE");
		Texts(gui.board, "NOTEBOOK", "NOTEBOOK_TEXT", "CLOSE");
		Caption(gui.store.upgradeButton, "UPGRADE");
		Caption(gui.storeInc.enlargeButton, "UPGRADE");
		Caption(gui.quitWindow.quitButton, "QUIT");
		Caption(gui.rateWnd.rateButton, "RATE");
		Caption(gui.levelUpWindow.takeButton, "TAKE");
		Caption(gui.repairWindow.buttonOk, "REPAIR");
		Caption(gui.carWindow.closeButton, "CLOSE");
		Caption(gui.buyTerrWND.buyButton, "BUY");
		Caption(gui.specialOffer.buyButton, "BUY");
		Caption(gui.casinoWindow.spinButton, "SPIN");
		Caption(gui.storyWind.closeButton, "CLOSE");
		Caption(gui.ShopButton, "SHOP");
		Caption(gui.questWindow.butSell, "SELL");

		// The special offer sells one pack of the bank's table.
		gui.specialOffer.sku = "ruby_120";

		// The not-enough window closes through NAWClose, which also tells the tutorial.
		Label(Obj("NAWClose", gui.naw.transform), "CLOSE").gameObject.AddComponent<NAWClose>();
		UnityEngine.Object.DestroyImmediate(gui.naw.closeButton.gameObject);

		// Settings: opened by the HUD button "SettingsButton" (a HUD anchor the shop hides), closed by SettingsClose.
		GameObject open = Label(Obj("SettingsButton", ui, 480, 340), "SETTINGS").gameObject;
		open.AddComponent<SettingsClick>().OnOff = true;
		open.AddComponent<ControlAnchor>();
		GUIWindow settings = gui.settingsWindow;
		UnityEngine.Object.DestroyImmediate(settings.closeButton.gameObject);
		Label(Obj("SettingsClose", settings.transform), "CLOSE").gameObject.AddComponent<SettingsClick>();

		// The last-seed buttons belong in their window; their captions are the window's okBut/cancelBut.
		LastSeed last = gui.lastSeedWindow;
		foreach (ButtonClick b in new[] { gui.lastSeedOk, gui.lastSeedCancel })
		{
			b.transform.parent = last.transform;
			UnityEngine.Object.DestroyImmediate(b.label.gameObject);
		}
		last.okBut.transform.parent = gui.lastSeedOk.transform;
		last.cancelBut.transform.parent = gui.lastSeedCancel.transform;
		gui.lastSeedOk.label = last.okBut;
		gui.lastSeedCancel.label = last.cancelBut;

		// The dim background hides the HUD parts drawn over it while it shows.
		gui.BgFill.gameObject.AddComponent<bgFill>().disablers = new[] { ui.Find("XpBar").gameObject };
	}

	static void Texts(GUIWindow w, string title, string text, string close)
	{
		w.titleKey = title;
		w.textKey = text;
		if (close != null)
			Caption(w.closeButton, close);
	}

	static void Caption(ButtonClick b, string key)
	{
		b.label.text = Language.GetValue(key);
		b.label.gameObject.AddComponent<UILocalize>().key = key;
	}

	static UILabel Label(GameObject go, string key)
	{
		UILabel l = go.AddComponent<UILabel>();
		l.text = Language.GetValue(key);
		go.AddComponent<UILocalize>().key = key;
		return l;
	}
}
