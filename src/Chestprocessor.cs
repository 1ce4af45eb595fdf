using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Treasure chests and free ground places. Places are whole-unit grid points "x:z"; a place is free
/// when nothing clickable stands on it.
/// </summary>
public class Chestprocessor : MonoBehaviour
{
	public static Chestprocessor instance;
	public chestObject chestPrefab;
	public int chestCount = 3;
	// Shown after a chest is opened (optional).
	public GameObject window;

	void Awake()
	{
		instance = this;
	}

	public void clickChest(chestObject chest)
	{
		PlayerItems.AddItem(chest.item, chest.count, chest.gameObject);
		Destroy(chest.gameObject);
		if (window != null)
			window.SetActive(true);
	}

	public static bool windowVisible()
	{
		return instance != null && instance.window != null && instance.window.activeSelf;
	}

	public static void hideWindow()
	{
		instance.window.SetActive(false);
	}

	// Puts chestCount new chests on free places (the old ones go).
	public void PlaceNewChests(Friend friend)
	{
		foreach (chestObject old in GetComponentsInChildren<chestObject>(true))
			Destroy(old.gameObject);
		for (int i = 0; i < chestCount; i++)
		{
			GameObject chest = (GameObject)Instantiate(chestPrefab.gameObject);
			chest.name = chest.name.Replace("(Clone)", string.Empty);
			chest.transform.parent = transform;
			chest.transform.position = findFreePlace(HiddenObjectProcessor.places);
		}
	}

	// The grid points inside an area given as (minX, minZ, maxX, maxZ).
	public static IEnumerable<string> feelPlaces(Vector4 area)
	{
		for (int x = Mathf.CeilToInt(area.x); x <= area.z; x++)
			for (int z = Mathf.CeilToInt(area.y); z <= area.w; z++)
				yield return x + ":" + z;
	}

	// A random free place; after as many tries as there are places, the last one tried.
	public static Vector3 findFreePlace(List<string> places)
	{
		Vector3 place = Vector3.zero;
		int mask = Control.instance.clickableMask | Control.instance.childClickableMask;
		RaycastHit hit;
		for (int i = 0; i < places.Count; i++)
		{
			string[] xz = places[Random.Range(0, places.Count)].Split(':');
			place = new Vector3(int.Parse(xz[0]), 0, int.Parse(xz[1]));
			if (!Physics.Raycast(new Ray(place + new Vector3(0, 50, 0), new Vector3(0, -1, 0)), out hit, 100, mask))
				return place;
		}
		return place;
	}
}
