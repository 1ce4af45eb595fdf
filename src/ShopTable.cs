using System.Collections.Generic;

/// <summary>
/// Why a shop row cannot be bought: the player's level is below the row's level, or the row's
/// maximum count is already on the farm.
/// </summary>
public enum disType {
	LEVEL,
	COUNT
}

/// <summary>
/// One shop row. priceVal is in coins; MaxCountDynamic is how many may stand on the farm (0 = no
/// limit). localeName and localeInfo are the texts of the row's Language keys.
/// </summary>
public class ShopType {
	public string name;
	public string page;
	public int priceVal;
	public int level;
	public int MaxCountDynamic;
	public string nameKey;
	public string infoKey;
	/// <summary>
	/// Null when the row can be bought; set by ShopTable.getTypes.
	/// </summary>
	public disableType disabled;
	
	public string localeName {
		get { return Language.GetValue(nameKey); }
	}
	
	public string localeInfo {
		get { return Language.GetValue(infoKey); }
	}
	
	/// <summary>
	/// "placed/max" for a limited row, otherwise empty.
	/// </summary>
	public string countVal {
		get { return MaxCountDynamic > 0 ? placed() + "/" + MaxCountDynamic : string.Empty; }
	}
	
	public int placed(){
		EntityBase[] entities = PlayerEntities.getEnteties(name);
		return entities == null ? 0 : entities.Length;
	}
}

/// <summary>
/// The build shop, read on first use from the Resources table "shop" (name, page, price, level,
/// count, localeName, localeInfo), kept in table order.
/// </summary>
public static class ShopTable {
	public const string startPage = "FARM";
	static Dictionary<string, ShopType> types;
	
	static Dictionary<string, ShopType> table {
		get {
			if(types == null){
				types = new Dictionary<string, ShopType>();
				foreach(Dictionary<string, string> row in TextTable.Load("shop")){
					ShopType type = new ShopType();
					type.name = row["name"];
					type.page = row["page"];
					type.priceVal = int.Parse(row["price"]);
					type.level = int.Parse(row["level"]);
					type.MaxCountDynamic = int.Parse(row["count"]);
					type.nameKey = row["localeName"];
					type.infoKey = row["localeInfo"];
					types[type.name] = type;
				}
			}
			return types;
		}
	}
	
	/// <summary>
	/// Null for a name the shop does not sell.
	/// </summary>
	public static ShopType GetType(string name){
		ShopType type;
		table.TryGetValue(name, out type);
		return type;
	}
	
	/// <summary>
	/// The rows of a page. Rows above the player's level, or already at their maximum count, stay
	/// in the list but get disabled set, so the shop shows them greyed and refuses them.
	/// </summary>
	public static Dictionary<string, ShopType> getTypes(int playerLevel, string page){
		Dictionary<string, ShopType> result = new Dictionary<string, ShopType>();
		foreach(ShopType type in table.Values){
			if(type.page != page){
				continue;
			}
			type.disabled = null;
			if(type.level > playerLevel){
				type.disabled = new disableType();
				type.disabled.type = disType.LEVEL;
				type.disabled.count = type.level;
			}
			else if(type.MaxCountDynamic > 0 && type.placed() >= type.MaxCountDynamic){
				type.disabled = new disableType();
				type.disabled.type = disType.COUNT;
				type.disabled.count = type.MaxCountDynamic;
			}
			if(type.disabled != null){
				type.disabled.name = type.name;
			}
			result[type.name] = type;
		}
		return result;
	}
	
	public static bool IsShopItemExist(string name, string page){
		ShopType type = GetType(name);
		return type != null && type.page == page;
	}
}
