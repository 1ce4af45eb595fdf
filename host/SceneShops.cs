using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of the build shop, the bank and the town shop.</summary>
	static void Shops()
	{
		// Build shop: the scroll panel "ItemsPanel" (rows are named after their item: Shop/ItemsPanel/bee), the row
		// prefab and one tab per page of Resources/shop.txt (Shop/Tabs/FARM ...). It starts active, as in the
		// loaded scene, so its Start builds the first page and hides it.
		Shop shop = gui.shop;
		GameObject panel = shop.itemsPanel.gameObject;
		panel.name = "ItemsPanel";
		panel.AddComponent<UIPanel>();
		panel.transform.localPosition = new Vector3(250, -450, 0);
		UnityEngine.Object.DestroyImmediate(shop.ItemPrefab);
		shop.ItemPrefab = Asset<ShopItem>("ShopItem").gameObject;
		Transform tabs = Obj("Tabs", shop.transform, -400, 0).transform;
		string[] pages = { "FARM", "ANIMAL", "CRAFT", "DECOR" };
		for (int i = 0; i < pages.Length; i++)
		{
			GameObject tab = Obj(pages[i], tabs, 0, 150 - 100 * i);
			tab.AddComponent<ButtonTween>().backgroundSprite = Obj("Background", tab.transform).AddComponent<UISlicedSprite>();
			tab.AddComponent<ShopTab>().pageName = pages[i];
		}
		shop.gameObject.SetActive(true);

		// Bank: six pack tiles Bank/Items/Pack0..Pack5, the tabs RubyTab/CoinTab (they reopen the bank on their
		// currency), a close button BankClose; in the HUD the bank openers RubyButtonHUD and CoinButtonHUD.
		BankWindow bank = gui.Bank;
		foreach (string orphan in new[] { "rubyTab", "coinTab" })
			UnityEngine.Object.DestroyImmediate(bank.transform.Find(orphan).gameObject);
		bank.Items.BankItems = new BankItem[6];
		for (int i = 0; i < 6; i++)
		{
			bank.Items.BankItems[i] = Add<BankItem>("Pack" + i, bank.Items.transform);
			bank.Items.BankItems[i].transform.localPosition = new Vector3(290 * i - 725, 0, 0);
		}
		foreach (StoreButtonTween tab in new[] { bank.rubyTab, bank.coinTab })
		{
			Obj("Background", tab.transform).AddComponent<UISprite>();
			tab.gameObject.AddComponent<BankOpener>().RubyCoin = tab == bank.rubyTab;
		}
		ButtonClick close = Add<ButtonClick>("BankClose", bank.transform);
		close.clickAction = () => GUID.instance.HideBank();
		Caption(close, "CLOSE");
		Add<BankOpener>("RubyButtonHUD", ui);
		Add<BankOpener>("CoinButtonHUD", ui).RubyCoin = false;

		// Town shop: three sale slots TownShop/slots/Slot0..Slot2, the goods to choose (TownShop/goods/wheat/button), sellButton.
		TownShop town = gui.townShop;
		town.slots.SlotItems = Many<Slot>("Slot", town.slots.transform, 3);
		town.goods.NAItemPrefab.button.AddComponent<ButtonClick>();
		Texts(town, "TOWN_SHOP", "TOWN_SHOP_TEXT", "CLOSE");
		Caption(town.sellButton, "SELL");
	}
}
