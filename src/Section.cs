/*
 * Represents a building area unlocked once Player level reaches userLevel. Start tags every child
 * EntityBase, inactive ones included, with this GameObject as its building. Serialize writes
 * sectionNumber and child entity data, but only for an unlocked section. loadData hands each saved
 * entry to the child whose name matches. A click on a locked section is routed to GUID.blockWait.
 */
using UnityEngine;

public class Section : MonoBehaviour
{
	public int sectionNumber;
	public int userLevel;
	public Collider collide;
	public GameObject[] notifyObjectsOnLevelUp;
	public string notificationMethodName;
	
	void Start()
	{
		EntityBase[] entities = GetComponentsInChildren<EntityBase>(true);
		
		foreach(EntityBase item in entities)
		{
			item.myBuildingObject = gameObject;
		}
	}
	
	public void NotyfyObjectsOnLevelUp()
	{
		for (int t = 0; t < notifyObjectsOnLevelUp.Length; t++)
		{
			notifyObjectsOnLevelUp[t].SendMessage(notificationMethodName, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Notifications go out on every call; the collider is removed only once the level is high
	/// enough.
	/// </summary>
	public void checkCollider()
	{
		NotyfyObjectsOnLevelUp();
		if((Player.instance.level >= userLevel) && (collide != null))
		{
			Destroy(collide);
		}
	}
	
	public JSONObject Serialize()
	{
		if(Player.instance.level >= userLevel)
		{
			JSONObject e = new JSONObject(JSONObject.Type.OBJECT);
			e.AddField("sectionNumber", sectionNumber);
			
			JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
			
			EntityBase[] entities = GetComponentsInChildren<EntityBase>(true);
			EntityBase[] fruits = GetComponentsInChildren<EntityFruit>(true);
			
			foreach(EntityBase item in entities)
			{
				// Exact type checks: garbage is never saved, and fruits are skipped here only so
				// that the second loop appends them after all other entities.
				if(item.GetType() == typeof(EntityGarbage) || item.GetType() == typeof(EntityFruit))
				{
					continue;
				}
				else
				{
					JSONObject ser = item.Serialize();
					if(ser != null)
					{
						arr.Add(ser);
					}
				}
			}
			
			foreach(EntityBase item in fruits)
			{
				JSONObject ser = item.Serialize();
				if(ser != null)
				{
					arr.Add(ser);
				}
			}
			
			e.AddField("entities", arr);
			return e;
		}
		
		return null;
	}
	
	public void loadData(JSONObject data)
	{
		if(data.HasField("entities"))
		{
			JSONObject entit = data.GetField("entities", null);
			EntityBase[] entities = this.GetComponentsInChildren<EntityBase>(true);
			
			foreach(JSONObject ent in entit.list)
			{
				string asset = ent.GetField("asset", null).str;
				// The first non-garbage child whose name equals the entry's asset receives it;
				// entries that match nothing are dropped.
				foreach(EntityBase item in entities)
				{
					if(item.GetType() == typeof(EntityGarbage))
						continue;
					if(item.name == asset)
					{
						item.LoadParameters(ent);
						break;
					}
				}
			}
		}
	}
	
	public bool operationEnabled()
	{
		if(Player.instance.level >= userLevel)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns true when the click counts as blocked because the level is too low; when unlocked it
	/// removes the collider and returns false.
	/// </summary>
	public bool OnClick()
	{
		if(Player.instance.level >= userLevel)
		{
			Destroy(collide);
			return false;
		}
		else
		{
			GUID.instance.blockWait(userLevel);
			return true;
		}
	}
}
