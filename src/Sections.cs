/*
 * Acts as the root over all Section objects and caches their serialized JSON array in the static
 * SerializedObjects. Serialize rebuilds that string when it is empty or when reBuild or changed is
 * set. loadData parses the same string back, zeroes every friend's works count, and routes each
 * entry to the Section with a matching sectionNumber. The static finders search every EntityBase
 * under the instance, including inactive ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sections : MonoBehaviour
{
	public static Sections instance;
	public static string SerializedObjects = string.Empty;
	public static bool changed = false;
	
	void Awake()
	{
		instance = this;
	}
	
	public string Serialize(bool reBuild = false)
	{
		if(SerializedObjects != string.Empty && !reBuild && !changed)
		{
			return SerializedObjects;
		}
		
		Section[] sections = this.GetComponentsInChildren<Section>();
		
		SerializedObjects = string.Empty;
		
		JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach(Section item in sections)
		{
			JSONObject ser = item.Serialize();
			if(ser != null)
			{
				arr.Add(ser);
			}
		}

		SerializedObjects = arr.print();
		return SerializedObjects;
	}
	
	public void loadData()
	{
		if(string.IsNullOrEmpty(SerializedObjects))
			return;

		foreach(KeyValuePair<string, Friend> item in Friends.instance.friends)
		{
			item.Value.works = 0;
		}

		JSONObject data = new JSONObject(SerializedObjects);
		Section[] items = this.GetComponentsInChildren<Section>();
		
		foreach(JSONObject j in data.list)
		{
			// Entries are matched by sectionNumber; an entry with no matching Section is skipped,
			// and if numbers repeat, the first Section found wins.
			int n = (int)j.GetField("sectionNumber", null).n;
			
			foreach(Section sect in items)
			{
				if(sect.sectionNumber == n)
				{
					sect.loadData(j);
					break;
				}
			}
		}
	}
	
	public static T GetEntity<T>(string pName) where T : EntityBase
	{
		if(!instance)	return null;
	
		EntityBase[] entities = instance.gameObject.GetComponentsInChildren<T>(true);
		foreach(EntityBase eb in entities)
		{
			if(eb.name == pName)
			{
				return (T)eb;
			}
		}
		return null;
	}
	
	/// <summary>
	/// With both filters empty it returns all EntityBase children, inactive ones included.
	/// Otherwise it filters that list: an empty filter matches everything, and a state filter never
	/// matches an entity with no currentState. It returns null when no instance exists.
	/// </summary>
	public static EntityBase[] getEnteties(string pName = "", string pState = "")
	{
		if(!instance)	return null;
		
		if(pName == string.Empty && pState == string.Empty)			
		{
			return instance.gameObject.GetComponentsInChildren<EntityBase>(true);
		}
		else
		{
			List<EntityBase> rt = new List<EntityBase>();
			EntityBase[] entities = getEnteties();
			
			foreach(EntityBase eb in entities)
			{
				if((pName == string.Empty || eb.name == pName) )
				{
					if((pState == string.Empty || (eb.currentState != null && eb.currentState.name == pState )))
					{
						rt.Add(eb);
					}
				}
			}
			entities = new EntityBase[rt.Count];
			for(int a = 0; a < rt.Count; a++)
			{
				entities[a] = rt[a];
			}

			return entities;
		}
	}
}
