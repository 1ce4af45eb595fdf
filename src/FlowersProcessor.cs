/*
 * Spawns collectible flower bushes as clones of a prefab, keeps them in a static list, and turns a
 * tap near a bush into an item for the player, after which that bush has a cooldown. generate
 * first calls load, then respawns bushes only when active is set and Profile.MyFarm holds. A bush
 * is spawned for each setting whose level requirement is met and whose cooldown has run out. hit
 * finds the first bush in range and passes it to hitTo, which adds the item, sets the next
 * lastTime and re-saves. serialize and load round-trip the active flag and pending cooldowns
 * through the static serialized JSON text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FlowersProcessor : MonoBehaviour 
{
	public static FlowersProcessor instance;
	public hiddenGameObject hoPrefab;
	/// <summary>
	/// Static, so hit, killAll and GetHob work on it without an instance, and it holds bushes made
	/// by both generate and GenerateForTraning.
	/// </summary>
	static List<hiddenGameObject> HObjects = new List<hiddenGameObject>();
	public flowerSetting[] flowerSettings;
	public static string serialized; 
	public bool active;
	
	void Awake()
	{
		instance = this;
	}
	
	public static bool hit(Vector3 place) 
	{
		foreach (hiddenGameObject ho in HObjects)
		{
			// A squared distance below 0.35 means a tap within about 0.59 units of the bush.
			if (Vector3.SqrMagnitude(ho.gameObject.transform.position - place) < 0.35f)
			{
				// hitTo returns 1 when the item was given, -1 when storage is full (the tap is
				// used up but the bush stays), and 0 when no setting matches the sprite.
				int res = instance.hitTo(ho);
				if (res > 0)
				{
					// Removing during the foreach is fine only because the method returns right
					// after.
					HObjects.Remove(ho);
					ho.kill();
					return true;
				}
				else if (res < 0)
				{
					return true;
				} 
				else 
				{
					return false;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Places each setting named one of the three bush names at a fixed spot, in setting order, and
	/// marks it ready; cases 3 and default are reached only when more than three settings carry
	/// these names. It neither clears nor saves existing bushes.
	/// </summary>
	public static void GenerateForTraning()
	{
		Vector3 place = Vector3.zero;
		GameObject go;
		hiddenGameObject ho;
		int tutCount=0;
		foreach (flowerSetting fs in instance.flowerSettings)
		{
			if (fs.name == "bush_campanula" || fs.name == "bush_camomile" || fs.name == "bush_clever")
			{
				fs.lastTime = 0;
				switch(tutCount++)
				{
				case 0:
					place = new Vector3(5.4f, 0, 0.6f);
					break;
				case 1:
					place = new Vector3(7.8f, 0, -2);
					break;
				case 2:
					place = new Vector3(8.7f, 0, -4.3f);
					break;
				case 3:
					place = new Vector3(8.7f, 0, 7);
					break;
				default:
					place = new Vector3(3.4f, 0, 6);
					break;
				}
				go = Instantiate(instance.hoPrefab.gameObject) as GameObject;
				go.transform.parent = instance.gameObject.transform;
				// Strips the "(Clone)" suffix Unity adds, so the object keeps the prefab's name.
				go.name = go.name.Replace("(Clone)", string.Empty);
				go.transform.position = place;
				ho = go.GetComponent<hiddenGameObject>();
				ho.alpha = 1;
				ho.spriteName = fs.name;
				HObjects.Add(ho);
			}
		}
		instance.active = true;
	}

	public static GameObject GetHob()
	{
		if (HObjects.Count > 0)
		{
			return HObjects[0].gameObject;
		} 
		else
		{
			return null;
		}
	}

	public void generate()
	{
		// Runs before the active check because active itself is restored by load.
		load ();
		
		if (!active || !Profile.MyFarm)
		{
			return;
		}
		
		killAll();
		Vector3 place;
		GameObject go;
		hiddenGameObject ho;
		foreach (flowerSetting fs in flowerSettings)
		{
			if (Player.instance.level < fs.minLevel)
			{
				continue;
			}
			// A lastTime of 0 is always below Clocks.time, so it spawns; after a pick with
			// periodInMinutes 10, lastTime is 600 ahead and the bush stays away until a later
			// generate runs after that point.
			if (fs.lastTime < Clocks.time)
			{
				fs.lastTime = 0;
				place = Chestprocessor.findFreePlace(HiddenObjectProcessor.places);
				go = Instantiate(hoPrefab.gameObject) as GameObject;
				go.transform.parent = gameObject.transform;
				go.name = go.name.Replace("(Clone)", string.Empty);
				go.transform.position = place;
				ho = go.GetComponent<hiddenGameObject>();
				ho.alpha = 1;
				ho.spriteName = fs.name;
				HObjects.Add(ho);
			}
		}
		serialize(true);
	}
	
	public static void killAll()
	{
		foreach(hiddenGameObject go in HObjects)
		{
			Destroy(go.gameObject);
		}
		HObjects.Clear();
	}
	
	public int hitTo(hiddenGameObject ho)
	{	
		foreach (flowerSetting fs in flowerSettings)
		{
			if (fs.name == ho.spriteName)
			{
				EntityStorage store = null;
				if (!PlayerItems.CanAccommodate(fs.itemName, 1, out store))
                {
                    GUID.instance.ShowStoreInc(store);
					return -1;
				}

                // The period is multiplied by 60 before it is added to Clocks.time; for example 5
                // minutes adds 300.
                fs.lastTime = Clocks.time + fs.periodInMinutes * 60; 
				PlayerItems.AddItem(fs.itemName, 1, ho.gameObject, false, true);	
				serialize(true);
				return 1;
			}
		}
		return 0;
	}
	
	public static string serialize(bool pNow)
	{
		// Keeps the cached text unless it is empty or pNow forces a rebuild.
		if (serialized == null || serialized == string.Empty || pNow)
		{
			JSONObject ja = new JSONObject();
			ja.AddField("active", instance.active);
			foreach (flowerSetting fs in instance.flowerSettings)
			{
				// Only cooldowns still in the future are written; expired ones are left out, so
				// load leaves those settings' lastTime as it is.
				if (fs.lastTime > 0 && fs.lastTime > Clocks.time)
				{
					ja.AddField(fs.name, fs.lastTime.ToString());
				}
			}
			
			serialized = ja.print();
		}
		
		return serialized;
	}
	
	public void load()
	{
		// With no saved text, nothing changes and active keeps its current value.
		if (serialized != null && serialized != string.Empty)
		{
			JSONObject ja = new JSONObject(serialized);
			bool act = false; 
			if (ja.HasField("active"))
			{
				act = ja.GetField("active").b;
			}

			// A saved false is overridden when any object tagged flower_tutorial_call has an
			// EntityBase whose state is not "build".
			if (!act)
			{
				GameObject[] pull = GameObject.FindGameObjectsWithTag("flower_tutorial_call");
				for (int i = 0; i < pull.Length; i++)
				{
					if (pull[i].GetComponent<EntityBase>().currentState.name != "build")
					{
						act = true;
						break;
					}
				}
			}

			active = act;

			foreach (flowerSetting fs in flowerSettings)
			{
				if (ja.HasField(fs.name))
				{
					// serialize writes the time as text, so it is read back with long.Parse.
					fs.lastTime = long.Parse(ja.GetField(fs.name).str);
				}
			}
		}
	}
}
