/// <summary>
/// An amount of one item: a price, a reward or a requirement. Saved as {"type", "count"}.
/// </summary>
[System.Serializable]
public class ItemPrice {
	public string typeName;
	public int count;
	
	public ItemPrice(){
	}
	
	public ItemPrice(string typeName, int count){
		this.typeName = typeName;
		this.count = count;
	}
	
	public ItemPrice(JSONObject data){
		typeName = data.GetField("type").str;
		count = (int)data.GetField("count").n;
	}
	
	public JSONObject serialize(){
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("type", typeName);
		data.AddField("count", count);
		return data;
	}
}
