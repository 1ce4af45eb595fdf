using UnityEngine;

/// <summary>
/// One symbol on a casino reel; its sprite is "casino_" + the lower-case type name.
/// </summary>
public class CasinoStuff : MonoBehaviour
{
	public enum STUFF_TYPE
	{
		NOTHING, COIN_500, COIN_1000, RUBY_1, RUBY_5, NAIL_1
	}

	public UISprite icon;
	private STUFF_TYPE stuffType;

	public STUFF_TYPE StuffType
	{
		get
		{
			return stuffType;
		}
		set
		{
			stuffType = value;
			icon.spriteName = "casino_" + value.ToString().ToLower();
		}
	}
}
