using System.Collections.Generic;

/// <summary>
/// One item a building orders, with its reward per unit delivered.
/// </summary>
public class ItemQuestType {
	public string name;
	public ItemPrice[] reward;
}

/// <summary>
/// What each building orders, read on first use from the Resources table "orders" (building, name,
/// reward as "coin:5,experience:2").
/// </summary>
public static class QuestTable {
	static Dictionary<string, List<ItemQuestType>> table;
	
	public static Dictionary<string, List<ItemQuestType>> buildings {
		get {
			if(table == null){
				table = new Dictionary<string, List<ItemQuestType>>();
				foreach(Dictionary<string, string> row in TextTable.Load("orders")){
					ItemQuestType item = new ItemQuestType();
					item.name = row["name"];
					item.reward = TableBase.GetPrice(row["reward"]);
					if(!table.ContainsKey(row["building"])){
						table[row["building"]] = new List<ItemQuestType>();
					}
					table[row["building"]].Add(item);
				}
			}
			return table;
		}
	}
}
