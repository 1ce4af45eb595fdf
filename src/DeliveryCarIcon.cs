using UnityEngine;

/// <summary>
/// The car on the delivery board: an order's item dropped on it sends the car with the order.
/// </summary>
public class DeliveryCarIcon : MonoBehaviour
{
	void OnDrop(GameObject dragged)
	{
		DragDropItem item = dragged.GetComponent<DragDropItem>();
		if (item != null && item.icon.gameObject.activeSelf)
			BoardDelivery.runQuest();
	}
}
