/*
 * Tracks the player's placed entities as EntityBase children of the singleton's object. New
 * entities come from Entities.LoadEntity, and the name-based overload also selects the new entity
 * and starts moving it. Serialize and destroyNow walk every child. getEnteties filters the
 * children by name, state, territory and exact position.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerEntities : MonoBehaviour {
	
	public bool renestPets = false;
	public static PlayerEntities instance;	
	public string serializedEntities;
	
	private void Awake(){
		instance = this;
	}
	
	public static GameObject AddEntity(MonoBehaviour sender, JSONObject entityData){
		GameObject entity = Entities.LoadEntity(entityData, false);	
		if(sender) {
			sender.SendMessage("OnAddEntity", entity, SendMessageOptions.DontRequireReceiver);
		}
		
		return entity;		
	}
	
	/// <summary>
	/// Builds minimal entity data, then selects the entity as the control target, disables normal
	/// control and switches to move mode; a refused move is only logged.
	/// </summary>
	public static GameObject AddEntity(MonoBehaviour sender, string name, bool frozen = false){
	
		JSONObject entityData = new JSONObject();
		
		entityData.AddField("asset", name);
		if(frozen) {
			entityData.AddField("frozen", true);
		}
		
		GameObject entity = AddEntity(sender, entityData);
		
		
		Control.instance.ChangeCurrentTarget(entity);
		Control.Disable();
		entity.GetComponent<EntityBase>().AttachToParent();
		
		
		if(!ControlMoveTarget.Enable(true)){			
			Debug.Log("cant move");			
		}		
		
		return entity;		
	}
	
	public static string Serialize(){
		// The array starts with the output of Entities.Serialize(), followed by one element per
		// entity that returns data; entities returning null are skipped.
		JSONObject the_JSON = new JSONObject(JSONObject.Type.ARRAY);
		EntityBase[] entities =  getEnteties(string.Empty);
		the_JSON.Add(Entities.Serialize());
		for(int i=0; i<entities.Length; i++){
			JSONObject entityData = entities[i].Serialize();
			if(entityData!=null){
				the_JSON.Add(entityData);
			}
		}		
		
		return the_JSON.print();
	}
	
	public static void destroyNow(){
		EntityBase[] entities =  getEnteties(string.Empty);
		for(int i=0; i<entities.Length; i++){
			Destroy(entities[i].gameObject);
		}		
	}
	
	public static EntityBase[] getEnteties(string pName = "", string pState = "", int pTerrID = -1, float pX = 0.0f, float pZ = 0.0f, bool first = false){
		// With no name and no state, every child is returned, inactive ones included, and the
		// other filters are ignored.
		if(pName == string.Empty && pState == string.Empty) {
			return instance.gameObject.GetComponentsInChildren<EntityBase>(true);
		}
		
		List<EntityBase> matches = new List<EntityBase>();
		EntityBase[] entities =  getEnteties(string.Empty);
		for(int i=0; i<entities.Length; i++){
			if(pName == string.Empty || entities[i].name == pName) {
				if(pState == string.Empty || (entities[i].currentState != null && entities[i].currentState.name == pState)){
					// Territory and position are checked only when pTerrID is above -1. A
					// coordinate of 0 means any value; other coordinates must match exactly.
					if(pTerrID > -1) {
						if(entities[i].territory_id == pTerrID) {
							if(pX == 0 || entities[i].gameObject.transform.position.x == pX) {
								if(pZ == 0 || entities[i].gameObject.transform.position.z == pZ) {
									matches.Add(entities[i]);
									if(first) {
										break;
									}
								}
							}
						}
					}
					else {
						matches.Add(entities[i]);
						if(first) {
							break;
						}
					}
				}
			}
		}
		// No match gives null, not an empty array.
		if(matches.Count < 1) {
			return null;
		}
		entities = new EntityBase[matches.Count];
		for(int i=0; i<matches.Count; i++) {
			entities[i] = matches[i];
		}
		
		return entities;
	}
	
	public static List<string> checkSeeds(List<QuestItem> pReq) {
		ItemPrice[] req = new ItemPrice[pReq.Count];
		int i = 0;
		foreach(QuestItem item in pReq) {
			req[i++] = new ItemPrice(item.itemName, item.count);
		}
		return checkSeeds(req);
	}
	
	public static List<string> checkSeeds(ItemPrice[] req) {
		// A confirmed flag is consumed: this call returns null and the next call checks normally.
		if(LastSeed.confirmed) {
			LastSeed.confirmed = false;
			return null;
		}
		if(req.Length > 0) {
			List<string> seeds = new List<string>();
			foreach(ItemPrice item in req) {
				// An item is offered only when it is plantable and the player owns exactly the
				// required count. Requiring 3 wheat while owning 3 lists wheat; owning 4 does not.
				// A garden bed under Player.instance already in a state named after the item
				// excludes it.
				if(PlayerItems.itemCount(item.typeName) == item.count && Items.GetItemType(item.typeName).plantable) {
					bool doit = true;
					foreach(EntityBase entity in Player.instance.GetComponentsInChildren<EntityBase>()) {
						if(entity.WhoAmI == EntityTypes.GARDENBED && entity.currentState.name == item.typeName) {
							doit = false;
							break;
						}
					}
					if(doit) {
						seeds.Add(item.typeName);
					}
				}
			}
			if(seeds.Count > 0) {
				return seeds;
			}
		}
		return null;
	}
}
