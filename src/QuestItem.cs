/// <summary>
/// Holds one quest entry: an item name, a count and a done flag, read from and written to JSON
/// under the keys name, count and isDone.
/// </summary>
public class QuestItem
{
	public QuestItem(string pName, int pCount, bool pIsDone = false)
	{
		this.itemName = pName;
		this.count = pCount;
		this.isDone = pIsDone;
	}

	public QuestItem(JSONObject json)
	{
		if (json.HasField("name"))
			this.itemName = json.GetField("name").str;
		if (json.HasField("count"))
			this.count = (int)json.GetField("count").n;
		if (json.HasField("isDone"))
			this.isDone = json.GetField("isDone").b;
	}

	public JSONObject serialize()
	{
		JSONObject ret = new JSONObject();
		ret.AddField("name", itemName);
		ret.AddField("count", count);
		ret.AddField("isDone", isDone);
		return ret;
	}

	/// <summary>
	/// Read from the player's inventory on every access, not stored.
	/// </summary>
	public int haveCount { get { return PlayerItems.itemCount(itemName); } }

	public string itemName;
	public int count;
	public bool isDone;
}
