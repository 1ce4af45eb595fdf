using System;
using System.Collections.Generic;

/// <summary>
/// COIN: currencies; TOOL: tools (not stored); SEED: field crops; ANIMAL: every other stored good.
/// </summary>
public enum ItemCategory {
	COIN,
	TOOL,
	SEED,
	ANIMAL
}

public class ItemType {
	public string name;
	public ItemCategory category;
	public bool plantable;
}

/// <summary>
/// The item catalogue, read on first use from the Resources table "items" (name, category,
/// plantable = 1 for seeds a garden bed grows).
/// </summary>
public static class Items {
	static Dictionary<string, ItemType> types;
	
	/// <summary>
	/// Null for an unknown name.
	/// </summary>
	public static ItemType GetItemType(string name){
		if(types == null){
			types = new Dictionary<string, ItemType>();
			foreach(Dictionary<string, string> row in TextTable.Load("items")){
				ItemType type = new ItemType();
				type.name = row["name"];
				type.category = (ItemCategory)Enum.Parse(typeof(ItemCategory), row["category"]);
				type.plantable = row["plantable"] == "1";
				types[type.name] = type;
			}
		}
		ItemType result;
		types.TryGetValue(name, out result);
		return result;
	}
}
