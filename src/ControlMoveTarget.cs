using UnityEngine;

/// <summary>
/// Move mode: the picked entity follows the finger over the ground until Control's release confirms or
/// cancels it. A new purchase (frozen) is paid in coins on confirm and then placed; cancelling it, or
/// lacking the coins, removes it. A moved entity goes back to where it was on cancel.
/// </summary>
public static class ControlMoveTarget
{
	public static bool enable;

	private static EntityBase entity;
	private static Vector3 startPos;
	private static Vector3 offset;
	private static Driver driver;

	class Driver : MonoBehaviour
	{
		void Update()
		{
			if (enable && entity != null)
				entity.transform.position = pointer() + offset;
		}
	}

	// The ground point under the finger, at the entity's height.
	static Vector3 pointer()
	{
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0));
		return ray.GetPoint((entity.transform.position.y - ray.origin.y) / ray.direction.y);
	}

	// Starts moving Control's current entity; a new one jumps under the finger.
	public static bool Enable(bool isNew)
	{
		entity = Control.currentTargetEntity;
		if (entity == null)
			return false;
		startPos = entity.transform.position;
		offset = isNew ? Vector3.zero : startPos - pointer();
		enable = true;
		if (driver == null)
			driver = new GameObject("ControlMoveTarget").AddComponent<Driver>();
		return true;
	}

	public static void OnConfirmButton()
	{
		enable = false;
		if (!entity.frozen)
			entity.afterPlaced();
		else
		{
			int price = entity.shopItem != null ? entity.shopItem.priceVal : 0;
			int coins = PlayerItems.itemCount(PlayerItems.coinName);
			if (price > 0 && !PlayerItems.RemoveItem(PlayerItems.coinName, price, entity.gameObject, "buy"))
			{
				OnCancelButton();
				GUID.instance.StartCoroutine(GUID.instance.notEnoughtDelay(PlayerItems.coinName, price - coins, "Buy"));
				return;
			}
			entity.placed();
			Shop.instance.changePage(Shop.instance.currentPage);
			Profile.instance.SaveNow(false);
		}
		Control.Enable();
	}

	public static void OnCancelButton()
	{
		enable = false;
		if (entity.frozen)
			Entities.DestroyEntity(entity.gameObject);
		else
			entity.transform.position = startPos;
		Control.Enable();
	}
}
