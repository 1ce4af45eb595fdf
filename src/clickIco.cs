using UnityEngine;

// A bubble over a friend's entity: a tap helps the friend and gives the visitor the reward.
public class clickIco : MonoBehaviour
{
	public string item = "experience";
	public int count = 1;

	public void go(EntityBase entity)
	{
		gameObject.SetActive(false);
		PlayerItems.AddItem(item, count, entity.gameObject);
	}
}
