/*
 * Checks the build shop, the bank and the town shop. Each test starts a level-5 farm, or a new
 * tutorial farm with Play.Start(), and drives it with GameHost tap, drag and wait commands. It
 * then reads labels, tab positions, entity counts and item counts. Shop.instance and GUID.instance
 * are singletons renewed by each Play.Start or Play.Restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The build shop, the bank and the town shop (J31-J37).</summary>
public class ShopTests
{
	static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }
	/// <summary>
	/// The selected tab sits at local x -23 and the others at 0, so X tells which tab is raised.
	/// </summary>
	static float X(string tab) { return GameHost.Find("Shop/Tabs/" + tab).transform.localPosition.x; }
	/// <summary>
	/// getEnteties gives null when no entity of that kind exists, counted here as 0.
	/// </summary>
	static int Count(string entity) { EntityBase[] all = PlayerEntities.getEnteties(entity); return all == null ? 0 : all.Length; }

	[Fact]
	public void ShopButtonOpensAndClosesTheShop()
	{
		GameHost h = Play.Start(5);
		h.Do("tap ShopButton");
		Assert.True(Shop.instance.visible);
		Assert.Equal("Shop", Text("Shop/label"));
		Assert.Equal("50", Text("Shop/ItemsPanel/garden_bed/priceLabel"));
		Assert.Equal("Garden bed", Text("Shop/ItemsPanel/garden_bed/nameLabel"));
		h.Do("tap ShopButton");
		Assert.Null(GameHost.Find("Shop"));
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void TabShowsItsPage()
	{
		GameHost h = Play.Start(5);
		h.Do("tap ShopButton");
		Assert.Equal(-23, X("FARM"));
		h.Do("tap ANIMAL");
		Assert.Equal("ANIMAL", Shop.instance.currentPage);
		Assert.Equal("100", Text("Shop/ItemsPanel/bee/priceLabel"));
		Assert.NotNull(GameHost.Find("Shop/ItemsPanel/hive"));
		Assert.Null(GameHost.Find("Shop/ItemsPanel/garden_bed"));
		Assert.Equal(-23, X("ANIMAL"));
		Assert.Equal(0, X("FARM"));
	}

	[Fact]
	public void TutorialRefusedTabKeepsPageAndPlace()
	{
		GameHost h = Play.Start();
		// A farm started without a level is in the tutorial, where a tap on CRAFT is refused
		// without changing the page, the items or the tab positions.
		Assert.True(Training.Active);
		Shop.ShowItem("bee");
		h.Do("wait 1");
		h.Do("tap CRAFT");
		Assert.Equal("ANIMAL", Shop.instance.currentPage);
		Assert.Null(GameHost.Find("Shop/ItemsPanel/food_processor"));
		Assert.Equal(0, X("CRAFT"));
	}

	[Fact]
	public void ShowItemOpensItsPageWithTheItemFirst()
	{
		GameHost h = Play.Start(5);
		// An unknown item opens no shop; a known one opens its page with that row placed highest
		// and its background tinted, while the other rows stay white.
		Shop.ShowItem("no_such_item");
		h.Do("wait 1");
		Assert.Null(GameHost.Find("Shop"));
		Shop.ShowItem("hive");
		h.Do("wait 1");
		Assert.Equal("ANIMAL", Shop.instance.currentPage);
		GameObject first = GameHost.Find("Shop/ItemsPanel").GetComponentsInChildren<ShopItem>().OrderByDescending(r => r.transform.localPosition.y).First().gameObject;
		Assert.Equal("hive", first.name);
		Assert.NotEqual(Color.white, first.GetComponent<ShopItem>().bg.color);
		Assert.Equal(Color.white, GameHost.Find("Shop/ItemsPanel/bee").GetComponent<ShopItem>().bg.color);
	}

	[Fact]
	public void DraggedRowIsPlacedAndPaidOnce()
	{
		GameHost h = Play.Start(5);
		h.Do("tap ShopButton");
		h.Do("tap ANIMAL");
		h.Do("dragto Shop/ItemsPanel/bee Player/hive");
		h.Do("wait 2");
		// Dropping the bee row on the hive buys one bee; 400 coins afterwards means its 100 price
		// was taken once, and the new bee is neither frozen nor left in move mode.
		Assert.Equal(2, Count("bee"));
		Assert.False(ControlMoveTarget.enable);
		Assert.All(PlayerEntities.getEnteties("bee"), b => Assert.False(b.frozen));
		Assert.Equal(400, PlayerItems.itemCount("coin"));
	}

	// After placing a purchase the open shop shows the new count and a map tap closes it, as when opened from its button.
	[Fact]
	public void PlacedPurchaseLeavesTheMapOn()
	{
		GameHost h = Play.Start(5);
		h.Do("tap ShopButton");
		h.Do("dragto Shop/ItemsPanel/garden_bed Ground");
		// The count label reads placed/allowed, here 4 of 9 garden beds after the drop.
		Assert.Equal("4/9", Text("Shop/ItemsPanel/garden_bed/countLabel"));
		h.Do("tapmap well");
		Assert.False(Shop.instance.visible);
	}

	[Fact]
	public void FullRowIsGreyAndRefusedAndShortPurseOpensTheBank()
	{
		GameHost h = Play.Start(5, "coin:350");
		h.Do("tap ShopButton");
		h.Do("tap ANIMAL");
		// With 350 coins, one hive at 300 leaves 50 and reaches the allowed count of 2. Switching
		// tabs away and back redraws the row greyed (alpha 0.5, no price), and dragging it no
		// longer buys.
		h.Do("dragto Shop/ItemsPanel/hive Ground");
		Assert.Equal(2, Count("hive"));
		Assert.Equal(50, PlayerItems.itemCount("coin"));
		h.Do("tap FARM");
		h.Do("tap ANIMAL");
		Assert.Equal(0.5f, GameHost.Find("Shop/ItemsPanel/hive").GetComponent<ShopItem>().bg.color.a);
		Assert.Null(GameHost.Find("Shop/ItemsPanel/hive/priceLabel"));
		h.Do("drag Shop/ItemsPanel/hive -300 0");
		Assert.Equal(2, Count("hive"));

		// A 100-coin bee with only 50 coins is refused without a charge and opens the bank on its
		// coin page.
		h.Do("dragto Shop/ItemsPanel/bee Player/hive");
		Assert.Equal(1, Count("bee"));
		Assert.Equal(50, PlayerItems.itemCount("coin"));
		Assert.True(GUID.instance.Bank.visible);
		Assert.Equal("Coins", Text("Bank/title"));
	}

	[Fact]
	public void BankOpensOnTheTappedCurrency()
	{
		GameHost h = Play.Start(5);
		h.Do("tap RubyButtonHUD");
		// The ruby page lists four packs and the coin page three; the unselected tab's background
		// is tinted and the selected one white.
		Assert.Equal("Rubies", Text("Bank/title"));
		Assert.Equal("ruby", GameHost.Find("Pack0/currency").GetComponent<UISprite>().spriteName);
		Assert.Equal("55", Text("Pack1/count"));
		Assert.Equal("$4.99", Text("Pack1/price"));
		Assert.Equal("Bonus!", Text("Pack1/BonusLabel"));
		Assert.NotNull(GameHost.Find("Pack3"));
		Assert.NotEqual(Color.white, GameHost.Find("CoinTab/Background").GetComponent<UISprite>().color);
		h.Do("tap CoinTab");
		Assert.Equal("Coins", Text("Bank/title"));
		Assert.Equal("1000", Text("Pack0/count"));
		Assert.Null(GameHost.Find("Pack3"));
		Assert.Equal(Color.white, GameHost.Find("CoinTab/Background").GetComponent<UISprite>().color);
		h.Do("tap BankClose");
		Assert.False(GUID.instance.Bank.visible);
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void PackIsGrantedOnlyWhenThePaymentCompletes()
	{
		GameHost h = Play.Start(5);
		h.Do("tap RubyButtonHUD");
		// answerPaid starts false, so the tap reports an incomplete payment and grants nothing.
		// Once it is true, the pack adds 55 rubies and one icon_saw, closes the bank and shows a
		// message.
		Assert.Contains("did not complete", h.Do("tap Pack1"));
		Assert.Equal(20, PlayerItems.itemCount("ruby"));
		Assert.Equal(2, PlayerItems.itemCount("icon_saw"));
		StoreListener.answerPaid = true;
		h.Do("tap Pack1");
		h.Do("wait 3");
		Assert.Equal(75, PlayerItems.itemCount("ruby"));
		Assert.Equal(3, PlayerItems.itemCount("icon_saw"));
		Assert.False(GUID.instance.Bank.visible);
		Assert.Contains("You got 55 rubies!", GameHost.Show(GameHost.Find("Message")));
	}

	[Fact]
	public void TappingAnEmptyTownShopSlotChangesNothing()
	{
		GameHost h = Play.Start(5);
		h.Do("tapmap town_shop");
		h.Do("tap TownShop/goods/wheat/button");
		h.Do("tap TownShop/goods/corn/button");
		h.Do("tap Slot0");
		// Slot1 holds nothing when tapped, and the tap must leave corn showing in Slot0.
		h.Do("tap Slot1");
		Assert.Equal("corn", GameHost.Find("Slot0/icon").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void TownShopSellsChosenGoodsAndTheCarFetchesTheTakingsOnce()
	{
		GameHost h = Play.Start(5);
		EntityShop shop = GameHost.Find("town_shop").GetComponent<EntityShop>();
		h.Do("tapmap town_shop");
		Assert.Null(GameHost.Find("TownShop/goods/cabbage"));
		// Selling with no goods chosen does nothing, and the shop stays in its sleep state.
		h.Do("tap sellButton");
		Assert.Equal("sleep", shop.currentState.name);
		h.Do("tap TownShop/goods/wheat/button");
		h.Do("tap TownShop/goods/wheat/button");
		// Two taps on wheat stack in Slot0 as 2, and tapping Slot1 takes the corn back out.
		h.Do("tap TownShop/goods/corn/button");
		Assert.Equal("corn", GameHost.Find("Slot1/icon").GetComponent<UISprite>().spriteName);
		h.Do("tap Slot1");
		Assert.Null(GameHost.Find("Slot1/icon"));
		Assert.Equal("2", Text("Slot0/num"));
		h.Do("tap sellButton");
		Assert.Null(GameHost.Find("TownShop"));
		Assert.Equal(carDestEnum.SHOP_PRODUCT, GUID.instance.Car.dest);
		// A restart mid-trip keeps the car moving, with the goods already taken out of stock.
		h = Play.Restart(h);
		shop = GameHost.Find("town_shop").GetComponent<EntityShop>();
		Assert.Equal(8, PlayerItems.itemCount("wheat"));
		Assert.Equal(10, PlayerItems.itemCount("corn"));
		Assert.Equal(CarState.MoveToTarget, GUID.instance.Car.carState);
		h.Do("wait 70");
		Assert.Equal("tableReady", shop.coinMark.symbolName);
		// Once the table shows tableReady, a tap sends the car for the takings; afterwards coins
		// reach 504, no more wheat is taken and the mark returns to tableSleep.
		h.Do("tapmap town_shop");
		Assert.Equal(carDestEnum.SHOP_MONEY, GUID.instance.Car.dest);
		h.Do("wait 61");
		Assert.Equal(504, PlayerItems.itemCount("coin"));
		Assert.Equal(8, PlayerItems.itemCount("wheat"));
		Assert.Equal("tableSleep", shop.coinMark.symbolName);
	}
}
