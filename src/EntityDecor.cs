/// <summary>
/// A decoration. One prefab serves several variants: each state is a variant, named like the shop
/// row, so a loaded or bought variant renames the object and shows that state.
/// </summary>
public class EntityDecor : EntityBase
{
	public override bool revert { get; set; }

	public override void LoadParameters(JSONObject data)
	{
		string asset = data.GetField("asset").str;
		if (GetStateByName(asset) != null)
		{
			gameObject.name = asset;
			defaultState = asset;
		}
		base.LoadParameters(data);
	}
}
