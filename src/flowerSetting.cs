/// <summary>
/// One kind of flower bush: the bush sprite, the item it gives, the level it needs and its regrow
/// period. lastTime is the Clocks time until which the bush stays away (0 = ready).
/// </summary>
[System.Serializable]
public class flowerSetting {
	public string name;
	public string itemName;
	public int minLevel;
	public int periodInMinutes;
	public long lastTime;
}
