/*
 * Holds the game's entity prefabs and answers questions about them: which items can be produced up
 * to a level, which are new at a level, and which prefab has a given name or decor state name. It
 * also rebuilds the world from saved JSON. LoadEntities first creates the saved entries, then
 * starts a coroutine that waits two frames and adds the default entities from the profile. Default
 * entries whose IDs were already created or marked deleted are skipped, using the two shared ID
 * lists. The static members depend on `instance`, which Awake sets, so Awake must run before any
 * of them is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Entities : MonoBehaviour {
	
	/// <summary>
	/// Matched by GameObject name in GetEntityPrefab. Entries may be null; every loop skips them.
	/// </summary>
	public GameObject[] prefabs;
	static Dictionary<string, int> prefNames;
    public static Entities instance;
    /// <summary>
    /// Snapshot taken by collectEnteties; it is not updated until collectEnteties runs again.
    /// </summary>
    public static EntityBase[] allEnteties;
    static Dictionary<string, int> dj;
    static Dictionary<string, int> dk;
    /// <summary>
    /// Cached result of canMake for lastLevel. The same list object is returned to every caller, so
    /// changing it changes the cache.
    /// </summary>
    private static List<string> userItems = new List<string>();
    private static int lastLevel = 0;
    
    /// <summary>
    /// IDs of default entities that must not be created. Serialize writes this list and unSerialize
    /// reads it back.
    /// </summary>
    public static List<int> deletedIDS = new List<int>();
    /// <summary>
    /// IDs already instantiated during the current load. This list is never serialized.
    /// </summary>
    public static List<int> haveIDS = new List<int>();
    
    void Awake() {
    	instance = this;
    }


    public static void collectEnteties() {
        allEnteties = Object.FindObjectsOfType<EntityBase>();
    }

    /// <summary>
    /// The sentinel 999 means "player level + 1". For example, at level 4 pMaxLevel becomes 5, and
    /// a second call at 5 returns the cached list. The cache is skipped when the list is empty, so
    /// an empty result is recomputed on each call.
    /// </summary>
    public static List<string> canMake(int pMaxLevel = 999) {
        if (pMaxLevel == 999) {
            pMaxLevel = Player.instance.level + 1;
        }

        if (pMaxLevel == lastLevel && (userItems.Count > 0)) {
            return userItems;
        }

        userItems.Clear();
        for (int i=0; i<instance.prefabs.Length; i++) {
            if (instance.prefabs[i] == null) {
                Debug.LogError("NULL PREFAB " + i);
                continue;
            }
            EntityBase myBase = instance.prefabs[i].GetComponent<EntityBase>();
            if (myBase == null) continue;
            // Empty strings are dropped and each item is kept only once, in the order it is first
            // found across the prefabs.
            string[] production = myBase.getMyProduction(pMaxLevel);
            foreach (string item in production) {
                if (item == string.Empty || userItems.Contains(item)) {
                    continue;
                }
                userItems.Add(item);
            }
        }

        lastLevel = pMaxLevel;
        return userItems;
    }

    /// <summary>
    /// Builds a new list on every call, with no cache, and ignores FRUIT entities.
    /// </summary>
    public static List<string> getNewProduction(int pLevel) {
        List<string> newProduction = new List<string>();
        EntityBase myBase = null;
        foreach (GameObject prefab in instance.prefabs) {
            if (prefab == null) continue;
            myBase = prefab.GetComponent<EntityBase>();
            if (myBase == null) continue;
            if (myBase.WhoAmI == EntityTypes.FRUIT) continue;
            string[] production = myBase.getNewProduction(pLevel);
            foreach (string item in production) {
                if (item == string.Empty || newProduction.Contains(item)) {
                    continue;
                }
                newProduction.Add(item);
            }
        }

        return newProduction;
    }

    /// <summary>
    /// Exact prefab names are tried first, so a prefab name wins over a decor state with the same
    /// name. Returns null when neither matches.
    /// </summary>
    public static GameObject GetEntityPrefab(string prefabName) {       
        foreach (GameObject prefab in instance.prefabs) {
            if (prefab == null) continue;
            if (prefab.name == prefabName) {
                return prefab;
            }
        }

        EntityDecor entity = null;
        foreach (GameObject prefab in instance.prefabs) {
            if (prefab == null) continue;
            entity = prefab.GetComponent<EntityDecor>();
            if (entity == null) continue;
            foreach (EntityStateType state in entity.states) {
                if (state.name == prefabName) {
                    return prefab;
                }
            }
        }

        return null;
    }
    
    /// <summary>
    /// For example, deletedIDS [3,7] gives ids "3,7,". The asset "del" lets LoadEntity recognise
    /// this record.
    /// </summary>
    public static JSONObject  Serialize() {
    	string ids = string.Empty;
    	foreach(int i in deletedIDS) {
    		ids += i.ToString() + ",";
    	}
    	
    	JSONObject data = new JSONObject();
    	data.AddField("asset", "del");
    	data.AddField("ids", ids);
    	return data;
    }
    
    public static void unSerialize(string pData) {
    	deletedIDS.Clear();
    	// The trailing comma leaves an empty last piece, which the IsNullOrEmpty check skips.
    	// int.Parse throws on any non-numeric piece.
    	string[] ids = pData.Split(',');
    	foreach(string s in ids) {
    		if (!string.IsNullOrEmpty(s)) deletedIDS.Add(int.Parse(s));
    	}
    }
    
    public static void addDel(int pID) {
    	if (!deletedIDS.Contains(pID)) deletedIDS.Add(pID);
    }
    
    public static bool hasCreatedOrDeleted(int pID) {
    	if (deletedIDS.Contains(pID)) return true;
    	if (haveIDS.Contains(pID)) return true;
    	if (pID == 0) return false;
    	return false;
    }
    
    public static void addHave(int pID) {
    	
    	if (!haveIDS.Contains(pID)) haveIDS.Add(pID);
    }

    /// <summary>
    /// A "del" record restores deletedIDS and creates nothing. On the first run, prefabs that carry
    /// EntityGarbage are not created. On later runs, IDs already in either list are skipped. ID 0
    /// is never added to haveIDS, so default entries without an ID are never treated as duplicates.
    /// </summary>
    public static GameObject LoadEntity(JSONObject entityData, bool firstRun = false) {
        string prefabName = entityData.GetField("asset", (JSONObject)null).str;
        
        if (prefabName == "del") { // Delete cmd
        	unSerialize(entityData.GetStringField("ids"));
        	return null;
        } 
        		
		// The JSON number is truncated to int. A missing ID field gives 0.
		int pID = (int)(entityData.HasField("ID") ? entityData.GetField("ID", (JSONObject)null).n : 0);
				
        if (!firstRun && hasCreatedOrDeleted(pID)) return null;

        GameObject prefab = GetEntityPrefab(prefabName);
        
        if (firstRun && prefab != null) {
        	EntityGarbage needWork = prefab.GetComponent<EntityGarbage>();
        	if (needWork != null) return null;
        }

        if (prefab == null) {
            Debug.LogError("prefab " + prefabName + " not found!");
            return null;
        }
        
        if (pID != 0) addHave(pID);

        GameObject obj = (GameObject)Object.Instantiate(prefab);
        // Strips the clone suffix so the instance name equals the prefab name that GetEntityPrefab
        // compares against.
        obj.name = obj.name.Replace("(Clone)", string.Empty);

        EntityBase baseEnt = obj.GetComponent<EntityBase>();
        if (baseEnt) {
            baseEnt.LoadParameters(entityData);
        }
        return obj;
    }

    /// <summary>
    /// Calls Awake directly on every EntityBase found, to reset it before saved entries are loaded.
    /// </summary>
    public void beforeLoad() {
        EntityBase[] entView = Object.FindObjectsOfType(typeof(EntityBase)) as EntityBase[];
        foreach(EntityBase e in entView) {
            if (e != null && e.gameObject != null) {
                e.Awake();//reinitialize
            }
        }
    }

    /// <summary>
    /// The ID lists are cleared before the saved entries are read. A "del" record among them
    /// refills deletedIDS, and each created entity adds its ID to haveIDS. The coroutine then uses
    /// both lists to filter the defaults.
    /// </summary>
    public static void LoadEntities(JSONObject serializedEntities) {
    	haveIDS.Clear();
    	deletedIDS.Clear();
        instance.beforeLoad();
        foreach (JSONObject entityData in serializedEntities.list) {
            if (entityData != null) {
		        LoadEntity(entityData, true);
            }
        }
        instance.StartCoroutine(updateEntities());
    }

    public static IEnumerator updateEntities() {
        yield return null;
        yield return null;
        int i = 0;
    		// Needs Profile.instance.defaultEntities to be set; the defaults are reparsed on every
    		// load.
    		JSONObject serializedEntities = new JSONObject(Profile.instance.defaultEntities.text);
        foreach (JSONObject entityData in serializedEntities.list)
        {
        		LoadEntity(entityData, false);
        		// The old value of i is compared, so the coroutine yields after every 17 entities.
        		// For example, the 17th entity sees 16>15.
        		if (i++>15){
        			i = 0;
        			yield return null;
        		}
        }

        NetworkProfile.loading = false;
        Profile.loaded = true;

        // Uses the own account on the player's farm and the current friend otherwise.
        if (Profile.MyFarm) {
            PostLoader(WrapperBase.myAcc);
        } else {
            PostLoader(Profile.curFriend);
        }

        Game.doGameLoaded();
    }

    /// <summary>
    /// Attaches each player entity to its parent and places chests only when pFriend is not null.
    /// It registers mobs, including inactive ones, and refreshes allEnteties last so the snapshot
    /// includes everything created during the load.
    /// </summary>
    public static void PostLoader(Friend pFriend) {
        EntityBase[] entView = PlayerEntities.getEnteties();
        foreach (EntityBase e in entView) {
            e.AttachToParent();
        }
        PlayerEntities.instance.renestPets = false;

        if (Terrains.instance) {
            Terrains.instance.disableColliders();
        }
        if (pFriend != null) {
            Chestprocessor.instance.PlaceNewChests(pFriend);
        }
        FlowersProcessor.instance.generate();
        
        EntityMOB[] mobs = Scene.instance.GetComponentsInChildren<EntityMOB>(true);
        foreach(EntityMOB mob in mobs) {
        	Mobs.instance.AddMob(mob);
        }

        SpecialOffer.loaded();
        collectEnteties();
    }
    
    /// <summary>
    /// Converts older save data pData against the default entities, in four passes. First, each
    /// default natural object (Bush, Tree, etc.) is matched to a pData entry of the same asset
    /// whose squared distance is under 0.1, about 0.32 units. Each matched ID is kept and every
    /// unmatched one is marked deleted. Other default assets give their ID to the first same-asset
    /// pData entry that has no numeric ID. Then IDs are filled in and positions normalised.
    /// Finally, parent references are remapped.
    /// </summary>
    static void convert(JSONObject pData) {
        if (Profile.instance == null || Profile.instance.defaultEntities == null) return;
    	JSONObject serializedEntities = new JSONObject(Profile.instance.defaultEntities.text);
    	int id;
    	string asset;
    	Vector2 pos = Vector2.zero;
        deletedIDS.Clear();
        Dictionary<string, int> newIDS = new Dictionary<string, int>();
    	foreach (JSONObject que in serializedEntities.list) {
    		if (que.HasField("asset")) {
		        asset = que.GetField("asset", (JSONObject)null).str;
				id     = (int)que.GetField("ID", (JSONObject)null).n;
				pos.x = que.GetField("X", (JSONObject)null).n;
				pos.y = que.GetField("Z", (JSONObject)null).n;
				
				switch (asset) {
					case "Bush":
					case "Tree":
					case "Tree_small":
					case "Swamp":
					case "Stone":
					case "Snag":
						JSONObject search = null;
						foreach(JSONObject j in pData.list) {
							if (j.HasField("asset")) {
								pos = Vector2.zero;
					        	if (j.HasField("positionX")) {
					        		pos.x = j.GetField("positionX", (JSONObject)null).n;
					        	} else if (j.HasField("X")) {
					        		pos.x = j.GetField("X", (JSONObject)null).n;
					        	}
					        	if (j.HasField("positionZ")) {
					        		pos.y = j.GetField("positionZ", (JSONObject)null).n;
					        	} else if (j.HasField("Z")) {
					        		pos.y = j.GetField("Z", (JSONObject)null).n;
					        	}
					        	if (j.GetField("asset", (JSONObject)null).str == asset && (pos - new Vector2(que.GetField("X", (JSONObject)null).n, que.GetField("Z", (JSONObject)null).n)).sqrMagnitude < 0.1f) {
									search = j;
									break;
								}
							}
						}
						if (search != null) {
							addHave(id);
							// The matched entry is removed so it cannot be paired with a second
							// default object.
							pData.list.Remove(search);
						} else addDel(id);
									
					break;
					default:
						foreach(JSONObject j in pData.list) {
							if (j.HasField("asset") && j.GetField("asset", (JSONObject)null).str == asset) {
								JSONObject jid = j.GetField("ID", (JSONObject)null);
								int aid = jid == null ? 0 : (int)jid.n;
								if (aid == 0) {
									string p_id = jid == null ? null : jid.str;
									// Records the old string ID as asset + old ID so that pass
									// four can remap children. Dictionary.Add throws if the same
									// key appears twice.
									if (!string.IsNullOrEmpty(p_id)) newIDS.Add(asset + p_id, id);
									j.AddField("ID", id);
									break;
								}
							}
						}
					break;
				}
    		}
    	}
    	
    	// A second check over the natural defaults. addDel ignores IDs already listed, so any
    	// repeats have no effect.
    	foreach (JSONObject que in serializedEntities.list) {
		        id     = (int)que.GetField("ID", (JSONObject)null).n;
		        asset = que.GetField("asset", (JSONObject)null).str;
				switch (asset) {
					case "Bush":
					case "Tree":
					case "Tree_small":
					case "Swamp":
					case "Stone":
					case "Snag":
						if (!haveIDS.Contains(id)) {
							addDel(id);
						}
					break;
					default:
					break;
				}
    	}
        
        // haveIDS is cleared here, so only deletedIDS carries the result of the conversion.
        haveIDS.Clear();
    	foreach (JSONObject que in pData.list) {
    		if (que != null) {
    			id = ((que.HasField("ID")) ? (int)que.GetField("ID", (JSONObject)null).n : 0);
		        asset = que.GetField("asset", (JSONObject)null).str;
		        if (que.HasField("territoryNumber")) {
					que.AddField("terrID", (int)que.GetField("territoryNumber", (JSONObject)null).n);
				}
		        if (id == 0) {
		        	// Entries still without an ID receive EntityBase.nextID, with their old string
		        	// ID recorded as in pass one.
		        	id = EntityBase.nextID;
		        	string p_id = ((que.HasField("ID")) ? que.GetField("ID", (JSONObject)null).str : string.Empty);
		        	if (!string.IsNullOrEmpty(p_id)) newIDS.Add(asset + p_id, id);
		        	que.AddField("ID", id);
		        }
				pos = Vector2.zero;
	        	if (que.HasField("positionX")) {
	        		pos.x = que.GetField("positionX", (JSONObject)null).n;
	        	} else if (que.HasField("X")) {
	        		pos.x = que.GetField("X", (JSONObject)null).n;
	        	}
	        	if (que.HasField("positionZ")) {
	        		pos.y = que.GetField("positionZ", (JSONObject)null).n;
	        	} else if (que.HasField("Z")) {
	        		pos.y = que.GetField("Z", (JSONObject)null).n;
	        	}
	        	// Positions are written back to X and Z whichever field they came from, with
	        	// positionX and positionZ taking priority.
	        	que.AddField("X", pos.x);
	        	que.AddField("Z", pos.y);
    		}
    	}
    	
    	foreach (JSONObject que in pData.list) {
    		if (que != null) {
    			string p_id = string.Empty;
		        asset = que.GetField("asset", (JSONObject)null).str;
		        // Parent IDs are read from p_id, parent_id or PARENT_ID, in that order.
		        if (que.HasField("p_id")) {
		        	p_id = que.GetField("p_id", (JSONObject)null).str;
		        } else if (que.HasField("parent_id")) {
		        	p_id = que.GetField("parent_id", (JSONObject)null).str;
		        } else if (que.HasField("PARENT_ID")) {
		        	p_id = que.GetField("PARENT_ID", (JSONObject)null).str;
		        }
		        if (!string.IsNullOrEmpty(p_id)) {
		        	GameObject prefab = GetEntityPrefab(asset);
		        	if (prefab != null) {
		        		EntityBase eb = prefab.GetComponent<EntityBase>();
		        		// The key uses the prefab's myBuilding rather than the child's own asset,
		        		// because the mapping was stored under the parent's asset name.
		        		if (eb != null && !string.IsNullOrEmpty(eb.myBuilding) && newIDS.ContainsKey(eb.myBuilding + p_id)) {
			        		que.AddField("p_id", newIDS[eb.myBuilding + p_id]);
			        	}
		        	}
		        }
    		}
    	}
    }

    /// <summary>
    /// Destroys the object immediately, then refreshes allEnteties only after loading has finished
    /// so the snapshot no longer includes it.
    /// </summary>
    public static void DestroyEntity(GameObject destroyEntity) {
        if (destroyEntity) {
            Object.DestroyImmediate(destroyEntity);
        }
        if (Profile.loaded) {
            collectEnteties();
        }
    }
    
    public static void disableAllClickers() {
    		// Includes inactive clickIco objects under PlayerEntities.
    		clickIco[] clkrs = PlayerEntities.instance.gameObject.GetComponentsInChildren<clickIco>(true);
    		foreach(clickIco c in clkrs) {
    			c.gameObject.SetActive(false);
    		}
    }
}
