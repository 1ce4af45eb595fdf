/*
 * Runs a timed hidden-object hunt: the unfound ingredients of one recipe are spawned as tappable
 * objects, finds are recorded, and finding all of them gives the recipe item followed by a
 * cooldown. timeStatus holds the phase: 0 idle, negative the hunt's end time negated, positive the
 * time the cooldown ends. Update calls Regenerate when either deadline passes. Regenerate tears
 * down hunt objects and bushes, restores or starts a hunt, respawns, saves, and then calls
 * FlowersProcessor.generate. hit turns a screen tap into a hunt find, or hands it on to
 * FlowersProcessor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using P31RestKit;

/// <summary>
/// Each ingredient's count is used as a found flag: 0 means not yet found, and any other value
/// means found.
/// </summary>
[System.Serializable]
public class HORecipe
{
	public ItemPrice[] ingridients;
	public string name;
}

public class HiddenObjectProcessor : MonoBehaviour 
{	
	public HORecipe[] recipes;
	public static string SerializedData;
	public static HiddenObjectProcessor instance;
	public hiddenGameObject HOPrefab;
	public static long timeStatus = 0;
	int currentRecipe = -1;
	public static List<hiddenGameObject> HObjects = new List<hiddenGameObject>();
	/// <summary>
	/// The same value is added to Clocks.time both for a hunt's length and for the cooldown after a
	/// reward.
	/// </summary>
	static int timeDelay = 43200;
	public HOContainer container;
	public static int hintCount;
	bool interfaceEnabled;
	/// <summary>
	/// Holds only until the next createHObjects, which uses the fixed positions once and then
	/// clears it.
	/// </summary>
	bool defaultGen;

	void Awake()
	{
		instance = this; 
	}

	public void Hide()
	{
		interfaceEnabled = false;
		doShowInterface();
	}

	public void Show()
	{
		interfaceEnabled = true;
		doShowInterface();
	}

    private void doShowInterface()
    {
        // The panel is shown only while Show is in effect and a hunt is running; a cooldown or
        // idle state hides it.
        if (interfaceEnabled && timeStatus < 0)
        {
            if (!container.gameObject.activeSelf)
            {
                container.gameObject.SetActive(true);
            }
        }
        else
        {
            if (container.gameObject.activeSelf)
            {
                container.gameObject.SetActive(false);
            }
        }
    }

	public void Regenerate (bool doLoad = false, bool pDef = false)
	{
		defaultGen = pDef;
		FlowersProcessor.killAll();
		// destroyHObjects sets timeStatus to 0, so without doLoad a pending cooldown is dropped
		// and a hunt starts at once.
		destroyHObjects();
		if (Profile.MyFarm && Training.isEnabled(EnableAction.HIDDEN_GEN))
		{
			// doLoad reads the saved hunt back before serialize replaces the saved text. Idle
			// starts a hunt: a new recipe when the last one was reset, running for timeDelay.
			if (doLoad && !string.IsNullOrEmpty(SerializedData))
			{
				load(new JSONObject(SerializedData));
			}
			if (timeStatus == 0)
			{
				// A kept currentRecipe (for example after a cooldown) restarts the same recipe
				// with the counts doRewart cleared; only an expired hunt or a fresh start draws a
				// new one.
				if (currentRecipe < 0)
				{
					currentRecipe = UnityEngine.Random.Range(0, recipes.Length);
					foreach (ItemPrice ip in recipes[currentRecipe].ingridients)
					{
						ip.count = 0;
					}
				}
				// With Clocks.time at 1000, this stores -(1000 + 43200) = -44200, and Update ends
				// the hunt once the clock passes 44200.
				timeStatus = -(Clocks.time + timeDelay);
			}
			if (timeStatus < 0)
			{
				createHObjects();
			}
			serialize(true);
			FlowersProcessor.instance.generate();
		}
	}
	
	/// <summary>
	/// Reads back what serialize wrote: found ingredients, "no", "time" and "hint".
	/// </summary>
	void load(JSONObject ja)
	{
		// "no" and "time" are read without checks, while "hint" defaults to 0; an ingredient
		// counts as found exactly when its name is a key.
		currentRecipe = (int)ja.GetField("no").n;
		timeStatus = long.Parse(ja.GetField("time").str);
		hintCount = ja.HasField("hint") ? (int)ja.GetField("hint").n : 0;
		if (currentRecipe >= 0)
		{
			foreach (ItemPrice ip in recipes[currentRecipe].ingridients)
			{
				ip.count = ja.HasField(ip.typeName) ? 1 : 0;
			}
		}
	}

	/// <summary>
	/// Built once from every object tagged hob_spawn_area and then cached for the rest of the
	/// session.
	/// </summary>
	static List<string> myPlaces;
	public static List<string> places
	{
		get
		{
			if (myPlaces == null)
			{
				myPlaces = new List<string>();
				
				GameObject[] sourceAreas = GameObject.FindGameObjectsWithTag("hob_spawn_area");
				foreach (GameObject sa in sourceAreas)
				{
					BoxCollider bc = sa.GetComponent<BoxCollider>();
					// The box's world XZ rectangle uses the collider center plus the object
					// position and ignores rotation and scale; a center of (2,0,3) at position
					// (10,0,0) with size (4,1,6) gives (10,0,14,6) as min x, min z, max x, max z.
					Vector2 c2d = new Vector2(bc.center.x + sa.transform.position.x, bc.center.z + sa.transform.position.z);
					myPlaces.AddRange(Chestprocessor.feelPlaces(new Vector4(c2d.x - bc.size.x * 0.5f, c2d.y - bc.size.z * 0.5f,
					                                                        c2d.x + bc.size.x * 0.5f, c2d.y + bc.size.z * 0.5f)));
				}
			} 
			return myPlaces;
		} 
	}

	private void createHObjects()
	{
		HORecipe recipe = recipes[currentRecipe];
		Vector3 place;
		GameObject go;
		hiddenGameObject ho;
		int tutCount=0;
		foreach (ItemPrice ip in recipe.ingridients)
		{
			if (ip.count == 0)
			{
				if (defaultGen)
				{
					switch(tutCount++)
					{
					case 0:
						place = new Vector3(8.5f, 0, .25f);
						break;
					case 1:
						place = new Vector3(1.75f, 0, -1);
						break;
					case 2:
						place = new Vector3(11, 0, -1);
						break;
					case 3:
						place = new Vector3(.75f, 0, 12.25f);
						break;
					default:
						place = new Vector3(4.75f, 0, 12.25f);
						break;
					}
				}
				else
				{
					place = Chestprocessor.findFreePlace(places);
				}
				go = Instantiate(HOPrefab.gameObject) as GameObject;
				go.transform.parent = gameObject.transform;
				go.name = go.name.Replace("(Clone)", string.Empty);
				go.transform.position = place;
				ho = go.GetComponent<hiddenGameObject>();
				ho.spriteName = ip.typeName;
				HObjects.Add(ho);
			}
		}
		defaultGen = false;
        // The container is turned on so Init can run, which may give the reward at once;
        // doShowInterface then hides it again if the interface is disabled.
        container.gameObject.SetActive(true);
		container.Init(recipe);
        doShowInterface();
	}
		
	private void destroyHObjects()
	{
		// Zeroes timeStatus, and DestroyImmediate removes the old objects before new ones are
		// spawned in the same call.
		container.gameObject.SetActive(false);
		timeStatus = 0;
		foreach(hiddenGameObject go in HObjects)
		{
			DestroyImmediate(go.gameObject);
		}
		HObjects.Clear();
	}
	
	void Update() 
	{
		if (timeStatus != 0)
		{
			// A finished cooldown starts the next hunt, since Regenerate zeroes timeStatus and
			// then sees it idle.
			if (timeStatus > 0 && Clocks.time > timeStatus)
			{
				Regenerate(false, false);
			} 
			else if (timeStatus < 0 && Clocks.time > -timeStatus)
			{
				// An expired hunt drops its recipe so that Regenerate draws a new one.
				currentRecipe = -1;
				Regenerate(false, false);
			}
		}
	}
	
	public static string serialize(bool pNow)
	{
		if (pNow || string.IsNullOrEmpty(SerializedData))
		{
			// Writes one key per found ingredient with value 1, plus "no", "time" as text, and
			// "hint" only when it is above 0.
			JSONObject ja = new JSONObject(JSONObject.Type.OBJECT);
			if (instance.currentRecipe >= 0)
			{
				HORecipe lastRecipe = instance.recipes[instance.currentRecipe];
				foreach (ItemPrice ingredient in lastRecipe.ingridients)
				{
					if (ingredient.count != 0)
					{
						ja.AddField(ingredient.typeName, 1);
					}
				}
			}
			ja.AddField("no", instance.currentRecipe);
			ja.AddField("time", timeStatus.ToString());
			if (hintCount > 0)
			{
				ja.AddField("hint", hintCount);
			}
			SerializedData = ja.print();
		}
		
		return SerializedData;
	}

	public void hitTo(hiddenGameObject ho)
	{	
		HORecipe HR = recipes[currentRecipe];
		for(int ir=0;ir<HR.ingridients.Length;ir++)
		{
			if (HR.ingridients[ir].typeName == ho.spriteName)
			{
				// Marks every ingredient whose name matches the object's sprite, then redraws the
				// panel, which may trigger doRewart.
				HR.ingridients[ir].count = 1;
			}
		}
		serialize(true);
		container.Init(HR);
		HObjects.Remove(ho);
	}

	public static hiddenGameObject getHidden(string pName)
	{
		foreach (hiddenGameObject hg in HObjects)
		{
			if (hg.spriteName == pName)
			{
				return hg;
			}
		}
		return null;
	}
	
	public static hiddenGameObject getFirstHidden()
	{
		if (HObjects.Count > 0)
		{
			return HObjects[0];
		} 
		else 
		{
			return null;
		}
	}
	
	public static HoButtonScript getUnfoundButton()
	{
		// Returns the first unfound ingredient's button, offset by one because button 0 shows the
		// recipe.
		HORecipe hiddingRecipe = instance.recipes[instance.currentRecipe];
		for(int ir=0;ir<hiddingRecipe.ingridients.Length;ir++)
		{
			if (hiddingRecipe.ingridients[ir].count == 0)
			{
				return instance.container.hoButtons[ir+1];
			}
		}
		return null;
	}
	
	public void doRewart()
	{
		HORecipe HR = recipes[currentRecipe];
		GameObject go = null;
		if (HObjects.Count > 0)
		{
			// The reward is shown at the first remaining hunt object when one exists, otherwise
			// with no object.
			go = HObjects[0].gameObject;
		}

		PlayerItems.AddItem(HR.name, 1, go, false, true);
		// A positive timeStatus starts the cooldown, so the next doShowInterface hides the panel.
		timeStatus = Clocks.time + timeDelay;
        doShowInterface();
		for(int ir=0;ir<HR.ingridients.Length;ir++)
		{
			HR.ingridients[ir].count = 0;
		}
		hintCount = 0;		
		serialize(true);
	}

    public static bool hit()
    {
		if (Training.isEnabled(EnableAction.HIDDEN_HIT))
		{
	        Camera kam = Camera.main;
	        // Dividing the mouse position by the screen size gives the 0–1 viewport coordinates
	        // this ray call expects.
	        Ray ray = kam.ViewportPointToRay(new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0));
	        RaycastHit hit;

	        // Only ground within 100 units, on the mask, counts as a tap point.
	        if (Physics.Raycast(ray, out hit, 100, (int)Control.instance.groundMask))
	        {
	            Vector3 place = hit.point;

	            if (HObjects != null && HObjects.Count > 0)
	            {
	                foreach (hiddenGameObject ho in HObjects)
	                {
	                    if (Vector3.SqrMagnitude(ho.gameObject.transform.position - place) < 0.35f)
	                    {
	                        // hitTo also takes an object destroyed at once (no hide tween) out of
	                        // HObjects. Returning right after hitTo's Remove keeps the foreach valid.
	                        ho.kill();
	                        instance.hitTo(ho);
	                        return true;
	                    }
	                }
				}

				// A tap that misses every hunt object is tried against the flower bushes.
				return FlowersProcessor.hit(place);
			}
        }

        return false;
    }
}
