/*
 * Builds six bank tiles from a prefab on first request, 290 units apart along x, and returns the
 * same array on later calls; an empty array triggers the build.
 */
using UnityEngine;

public class BankItemsContainer : MonoBehaviour
{
	public BankItem[] BankItems;
	public BankItem itemPrefab;
	
	public BankItem[] getItems()
	{
		if(BankItems.Length < 1)
		{
			BankItems = new BankItem[6];
			GameObject item;
			for(int i = 0; i < 6; i++)
			{
				item = (GameObject)Instantiate(itemPrefab.gameObject);
				item.transform.parent = gameObject.transform;
				item.transform.localPosition = new Vector3(i * 290, 0, 0);
				item.transform.localScale = Vector3.one;
				BankItems[i] = item.GetComponent<BankItem>();
			}
		}
		return BankItems;
	}
}
