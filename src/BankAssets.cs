using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// An extra item that comes with a bank pack.
/// </summary>
public class virtualBonus {
	public string name;
	public int count;
}

/// <summary>
/// A bank pack: count of item ("ruby" or "coin") for price (real money), sold under the store SKU
/// tag. page is the bank tab, the same as item. icon is a sticker sprite ("" = none).
/// </summary>
public class virtualGood {
	public string tag;
	public string item;
	public string page;
	public int count;
	public float price;
	public string icon;
	public virtualBonus[] bonuses;
}

/// <summary>
/// The bank packs, read on first use from the Resources table "bank" (tag, item, count, price,
/// icon, bonuses as "icon_saw:2,dynamite:1"), in table order.
/// </summary>
public static class BankAssets {
	static List<virtualGood> goods;
	
	public static IEnumerable<virtualGood> virtualGoods {
		get {
			if(goods == null){
				goods = new List<virtualGood>();
				foreach(Dictionary<string, string> row in TextTable.Load("bank")){
					virtualGood good = new virtualGood();
					good.tag = row["tag"];
					good.item = good.page = row["item"];
					good.count = int.Parse(row["count"]);
					good.price = float.Parse(row["price"], CultureInfo.InvariantCulture);
					good.icon = row["icon"];
					ItemPrice[] bonuses = TableBase.GetPrice(row["bonuses"]);
					good.bonuses = new virtualBonus[bonuses.Length];
					for(int i = 0; i < bonuses.Length; i++){
						good.bonuses[i] = new virtualBonus();
						good.bonuses[i].name = bonuses[i].typeName;
						good.bonuses[i].count = bonuses[i].count;
					}
					goods.Add(good);
				}
			}
			return goods;
		}
	}
	
	/// <summary>
	/// Null for an unknown SKU.
	/// </summary>
	public static virtualGood getGood(string sku){
		foreach(virtualGood good in virtualGoods){
			if(good.tag == sku){
				return good;
			}
		}
		return null;
	}
}
