using UnityEngine;

/// <summary>
/// "Storage is full" window; its button opens the storage window to enlarge it.
/// </summary>
public class StoreInc : GUIWindow
{
	public static StoreInc instance;
	public ButtonClick enlargeButton;

	private EntityStorage storage;

	protected override void Awake()
	{
		base.Awake();
		enlargeButton.clickAction = OpenStore;
	}

	public void init(EntityStorage pStorage)
	{
		storage = pStorage;
	}

	void OpenStore()
	{
		GUID.instance.HideStoreInc();
		GUID.instance.ShowStore(true, storage);
	}
}
