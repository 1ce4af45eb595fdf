/*
 * Keeps a shared static list of delivery quests for the villa buildings unlocked on the desk, and
 * refills it after a quest is delivered. makeNewQuest picks required items from the building's
 * table and prefers items the player already holds while helper points remain. It scales rewards
 * by villa profit or the train multipliers, and falls back to a fixed sequence for one villa.
 * Delivering a quest pays its rewards, counts the delivery and rebuilds the list. Everything is
 * saved as one JSON string. Awake must run before any other call because it sets the instance and
 * the special item tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Quests : MonoBehaviour
{
	/// <summary>
	/// Train quests pay half the table experience and 80% of the table coins.
	/// </summary>
	private const float TRAIN_EXP_MULT = 0.5f;
	private const float TRAIN_COIN_MULT = 0.8f;

	public static List<QuestType> quests = new List<QuestType>();

	public static float specmobChanse = 0.95f;
	/// <summary>
	/// Pool for one extra random item that a delivery may grant from player level 5, using the
	/// car's special drop chance.
	/// </summary>
	public static string[] specrewardCar = new string[]
	{
		"stone",
		"icon_shovel",
		"icon_saw",
		"dynamite",
		"log",
		"cutter",
		"icon_axe"
	};
	public static string[] specrewardMob = new string[]
	{
		"icon_saw",
		"icon_pick",
		"icon_shovel"
	};

	/// <summary>
	/// Pool from which each train quest gets one extra reward item.
	/// </summary>
	public static string[] specrewardTrain = new string[]
	{
		"stone",
		"icon_shovel",
		"icon_saw",
		"dynamite",
		"log",
		"cutter"
	};

	private static int _questsDone;

	/// <summary>
	/// Setting this can award a helper point: below player level 10 on every 5th delivery, and from
	/// level 10 on every 10th. At level 12, reaching 20 adds a point and 15 does not. A value of
	/// zero, or no player, awards nothing.
	/// </summary>
	private static int questsDone
	{
		get
		{
			return _questsDone;
		}
		set
		{
			_questsDone = value;

			if (Player.instance == null || _questsDone == 0)
				return;

			// Additional quest delivery point: every 5 delivery in phase 1 and every 10 delivery in pahse 2 
			if (Player.instance.level < 10 && questsDone % 5 == 0 
				|| Player.instance.level >= 10 && questsDone % 10 == 0)
			{
				questHelperCount++;
				Debug.Log("You got additional delivery point. Current points: " + questHelperCount);
			}
		}
	}

	/// <summary>
	/// While above zero, new quests draw on items the player already holds, and each such quest
	/// spends one point.
	/// </summary>
	private static int questHelperCount = 5;
	public static bool questTrainingComplete = false;
	public static string serializedQuests;

	public static Quests instance;
	/// <summary>
	/// Caps on the requested count of an item for train and villa quests, applied by
	/// SetSpecialItemCount.
	/// </summary>
	private static Dictionary<string, int> trainSpecialItems;
	private static Dictionary<string, int> villaSpecialItems;
	/// <summary>
	/// Minimum player level before an item may appear in any quest.
	/// </summary>
	private static Dictionary<string, int> questSpecialItems;

	private enum QuestGiver
	{
		OTHER,
		VILLA,
		TRAIN
	}

	private void Awake()
	{
		instance = this;

		PlayerItems.ItemsUpdatedEvent += checkQuestsDone;

		trainSpecialItems = new Dictionary<string, int>()
		{
			{"balustrade", 1},
			{"roof_tiles", 3},
			{"glass", 2},
			{"bricks", 4},
			{"granite", 7},
			{"pack_sand", 5},
			{"pack_marble", 3},
			{"pack_gips", 3},
			{"pack_clay", 14},
			{"wool", 9},
			{"beacon", 12},
			{"milk", 58},
			{"feather_peacock", 21},
			{"feed_goat", 28},
			{"feed_pig", 45},
			{"lemon", 38},
			{"banana", 12},
			{"garden_stawbery", 35},
			{"strawbery", 45},
			{"apple", 38},
			{"cherry", 38},
			{"cacao", 34},
			{"raspbery", 45},
			{"coffee", 21}
		};

		villaSpecialItems = new Dictionary<string, int>()
		{
			{"pitcher_2", 1},
			{"vase_chn", 1},
			{"vase_gr", 1},
			{"vase_ind", 1},
			{"vase_jpn", 1},
			{"porc_cat", 1},
			{"dish2", 1},
			{"table", 1},
			{"secretaire", 1},
			{"wardrobe", 1},
			{"chair", 1},
			{"mirror", 1},
			{"rocking", 1},
			{"sofa", 1},
			{"s_freed", 1},
			{"s_leo", 1},
			{"s_angel", 1},
			{"s_eleph", 1},
			{"s_tower", 1},
			{"s_korea", 1}
		};

		questSpecialItems = new Dictionary<string, int>()
		{
			{"garl_havai", 5}
		};
	}

	/// <summary>
	/// Builds quests only when none exist and the training step allows quest checks.
	/// </summary>
	public static void prepareQuests()
	{
		if(quests.Count < 1 && Training.isEnabled(EnableAction.QUEST_CHECK))
		{
            instance.fillQuests();
		}
	}
	
	public void checkQuestsDone()
	{
		if(quests.Count > 0)
		{
			foreach (QuestType quest in quests)
				quest.checkDone();

			if (DeskBuilding.instance)
				DeskBuilding.instance.check();
		}
	}
	
	/// <summary>
	/// Villas with level above zero count as available buildings. Each one without a quest first
	/// gets a new one. Random buildings are then drawn until the quest count matches the building
	/// count, so a building can end up with a second quest. If there are already more quests than
	/// buildings, nothing changes.
	/// </summary>
	public void fillQuests()
	{
		List<string> availQuests = new List<string>();

		GameObject[] vills = DeskBuilding.instance.gameObject.GetComponent<MyObjects>().gameObjects;
		for (int i = 0; i < vills.Length; i++)
		{
			if (vills[i].GetComponent<EntityVilla>().GetLevel > 0)
				availQuests.Add(vills[i].name);
		}

		if (quests.Count > availQuests.Count)
			return;

		// true marks a building that still needs a quest, and each existing quest clears its
		// building's flag.
		Dictionary<string, bool> filled = new Dictionary<string, bool>();

		for (int i = 0; i < availQuests.Count; i++)
			filled[availQuests[i]] = true;

		foreach (QuestType quest in quests)
		{
			if (quest != null)
				filled[quest.building] = false;
		}

		foreach (KeyValuePair<string, bool> aq in filled)
		{
			if (aq.Value)
			{
				QuestType in_quest = makeNewQuest(aq.Key);
				if (in_quest != null)
					quests.Add(in_quest);
			}
		}

		// Each building is drawn at most once here, so the loop ends even when makeNewQuest keeps
		// returning null.
		while (availQuests.Count > 0 && quests.Count < availQuests.Count)
		{
			int index = UnityEngine.Random.Range(0, availQuests.Count);
			string vill = availQuests[index];
			availQuests.RemoveAt(index);

			QuestType in_quest = makeNewQuest(vill);
			if (in_quest != null)
			{
				quests.Add(in_quest);
			}
		}
		instance.checkQuestsDone();
		Serialize(true);
	}

	public static QuestType GetQuestType(string questName)
	{
		foreach (var q in quests)
		{
			if (q.name == questName)
				return q;
		}
		return null;
	}

	/// <summary>
	/// Drops items whose minimum level is above the player's level, so garl_havai stays out below
	/// level 5.
	/// </summary>
	private static void RemoveSpecialItems(List<string> items)
	{
		foreach (var item in questSpecialItems)
		{
			if (item.Value > Player.instance.level && items.Remove(item.Key))
			{
				Debug.Log("Removed quest " + item.Key);
			}
		}
	}

	/// <summary>
	/// An unknown building gets an empty list. Otherwise the table entries are narrowed to items
	/// Entities.canMake reports, less the special items above the player's level.
	/// </summary>
	private static List<ItemQuestType> BuildingAvailQuests(string pBld)
	{
		List<ItemQuestType> buildingQuest = null;
		List<ItemQuestType> availQuests = new List<ItemQuestType>();
		List<string> availableItems = new List<string>(Entities.canMake(999));
		RemoveSpecialItems(availableItems);

		if (QuestTable.buildings.ContainsKey(pBld))
		{
			buildingQuest = QuestTable.buildings[pBld];
		}
		else
		{
			return availQuests;
		}

		if(buildingQuest != null)
		{
			foreach (var qttuple in buildingQuest)
			{

				if (availableItems.Contains(qttuple.name))
					availQuests.Add(qttuple);
			}
		}
		return availQuests;
	}

	/// <summary>
	/// Serves a fixed sequence only for the villa object named v_mexico, stepping its
	/// lastHardCodedQuestIndex on each call. Index 0 gives no quest but moves to 1. Indices 1 to 10
	/// fill the passed quest and return true. After 10 the index becomes -1, which hits the default
	/// and returns false from then on. Any other villa, or null, returns false and leaves the quest
	/// untouched.
	/// </summary>
	private static bool MakeHardCodedQuest(EntityVilla villa, ref QuestType quest)
	{
		if (villa == null)
			return false;

		string mexVillaName = "v_mexico";
		if (villa.gameObject.name == mexVillaName)
		{
			Debug.Log("Adding hardcoded quest " + villa.lastHardCodedQuestIndex);

			switch (villa.lastHardCodedQuestIndex)
			{
				case 0:
					{
                        villa.lastHardCodedQuestIndex++;
						return false;
					}
				case 1:
					{
						quest.requiredItems.Add(new QuestItem("wheat", 2));
						quest.rewardItems.Add(new QuestItem("coin", 2));
						quest.rewardItems.Add(new QuestItem("experience", 2));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}
				case 2:
					{
						quest.requiredItems.Add(new QuestItem("wheat", 1)); 
						quest.requiredItems.Add(new QuestItem("corn", 3));
						quest.rewardItems.Add(new QuestItem("coin", 7));
						quest.rewardItems.Add(new QuestItem("experience", 4));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}	
				case 3:
					{
						quest.requiredItems.Add(new QuestItem("batton", 1));
						quest.requiredItems.Add(new QuestItem("honey", 1));
						quest.rewardItems.Add(new QuestItem("experience", 3));
						quest.rewardItems.Add(new QuestItem("coin", 7));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}	
				case 4:
					{
						quest.requiredItems.Add(new QuestItem("cabbage", 1));
						quest.requiredItems.Add(new QuestItem("honey", 2));
						quest.rewardItems.Add(new QuestItem("experience", 6));
						quest.rewardItems.Add(new QuestItem("coin", 11));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}	
				case 5: 
					{
						quest.requiredItems.Add(new QuestItem("batton", 2)); 
						quest.requiredItems.Add(new QuestItem("egg", 1));
						quest.rewardItems.Add(new QuestItem("experience", 4));
						quest.rewardItems.Add(new QuestItem("coin", 12));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}	
				case 6:
					{
						quest.requiredItems.Add(new QuestItem("honey", 2)); 
						quest.requiredItems.Add(new QuestItem("batton", 2));
						quest.requiredItems.Add(new QuestItem("corn", 2));
						quest.rewardItems.Add(new QuestItem("experience", 8));
						quest.rewardItems.Add(new QuestItem("coin", 18));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}
				case 7:
					{
						quest.requiredItems.Add(new QuestItem("beet", 1)); 
						quest.requiredItems.Add(new QuestItem("cabbage", 2));
						quest.requiredItems.Add(new QuestItem("batton", 1));
						quest.rewardItems.Add(new QuestItem("experience", 7));
						quest.rewardItems.Add(new QuestItem("coin", 18));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}
				case 8:
					{
						quest.requiredItems.Add(new QuestItem("egg", 2)); 
						quest.requiredItems.Add(new QuestItem("corn_bread", 1)); 
						quest.rewardItems.Add(new QuestItem("experience", 6));
						quest.rewardItems.Add(new QuestItem("coin", 20));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}
				case 9:
					{
						quest.requiredItems.Add(new QuestItem("sugar", 1));
						quest.requiredItems.Add(new QuestItem("egg", 2)); 
						quest.requiredItems.Add(new QuestItem("honey", 1));
						quest.rewardItems.Add(new QuestItem("experience", 9));
						quest.rewardItems.Add(new QuestItem("coin", 19));
                        villa.lastHardCodedQuestIndex++;
						return true;
					}
				case 10:
					{
						quest.requiredItems.Add(new QuestItem("wheat", 1));
						quest.requiredItems.Add(new QuestItem("cookies", 1)); 
						quest.requiredItems.Add(new QuestItem("batton", 1));
						quest.rewardItems.Add(new QuestItem("experience", 9));
						quest.rewardItems.Add(new QuestItem("coin", 29));
                        villa.lastHardCodedQuestIndex = -1;
						return true;
					}
				default: return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks at random among the listed items the player holds enough of: at least 3 for seeds, 1
	/// otherwise. It returns the item's index in the list, or -1 if none qualify. The count is cut
	/// to what can be delivered while 2 seeds stay in stock, so 5 seeds held against a request of 4
	/// gives min(5-2, 4) = 3.
	/// </summary>
	private static int getAvailItem(List<ItemQuestType> _itemList, ref int _count)
	{
		ItemType info;
		Dictionary<ItemQuestType, int> availdItems = new Dictionary<ItemQuestType, int>();

		for (int i = 0; i < _itemList.Count; i++)
		{
			ItemQuestType itemType = _itemList[i];
			info = Items.GetItemType(itemType.name);
			int cnt = PlayerItems.itemCount(itemType.name);
			int reqCnt = 0;

			reqCnt = (info != null) && (info.category == ItemCategory.SEED) ? 3 : 1;

			if (cnt >= reqCnt)
			{
				availdItems.Add(itemType, i);
			}
		}

		if (availdItems.Count == 0)
			return -1;

		int index = UnityEngine.Random.Range(0, availdItems.Count);

		var item = availdItems.ElementAt(index);
		info = Items.GetItemType(item.Key.name);
		_count = Mathf.Min(PlayerItems.itemCount(item.Key.name) - ((info != null) && (info.category == ItemCategory.SEED) ? 2 : 0), _count);
		return item.Value;
	}

	/// <summary>
	/// Returns null when the building's table offers no available item and no fixed quest applies.
	/// </summary>
	public static QuestType makeNewQuest(string pBld)
	{
		QuestGiver questGiver = QuestGiver.OTHER;
		List<ItemQuestType> availQuests = BuildingAvailQuests(pBld);
		int maxNames = 3;
		float villProfit = 0.0f;

		GameObject bldGo = DeskBuilding.instance.GetComponent<MyObjects>().GetByName(pBld);
		EntityVilla villa = null;
		if (bldGo != null)
		{
			villa = bldGo.GetComponent<EntityVilla>();
			if (villa != null)
			{
				villProfit = EntityVilla.GetProfit(villa.GetLevel);
				questGiver = QuestGiver.VILLA;
				// Villas ask for 2 or 3 item kinds, because the integer Random.Range excludes its
				// upper bound. Other givers ask for 3.
				maxNames = UnityEngine.Random.Range(2, 4);
			}
		}

		if (pBld == EntityTrain.instance.gameObject.name)
			questGiver = QuestGiver.TRAIN;

		int playerLevel = Player.instance.level;
		// The train's total requested count equals the player level, and that total also sets how
		// many tool rewards the train adds.
		int trainToolsTotalCountRequest = playerLevel;
		int trainToolsDropCount = TrainToolsDropCount(trainToolsTotalCountRequest);

		QuestType quest = new QuestType(pBld, pBld);
		// Fixed quests are tried up front only once helper points have run out.
		if (questHelperCount <= 0 && MakeHardCodedQuest(villa, ref quest))
		{
			return quest;
		}

		if (availQuests.Count == 0)
			return null;

		List<ItemQuestType> availableQuestsCopy = new List<ItemQuestType>(availQuests);

		// With the helper, items come from what the player holds. If the first pick finds nothing,
		// a fixed quest is tried; otherwise the loop runs once more without the helper, on the
		// untouched copy of the list.
		bool useHelper = questHelperCount > 0;
		bool noCreateHelper;
		do
		{
			noCreateHelper = true;

			for (int i = 0; i < maxNames; i++)
			{
				int itemCount;
				if(questGiver == QuestGiver.TRAIN)
				{
					if (i != maxNames - 1)
					{
						// The last item takes what remains, so before any capping the train counts
						// add up to the player level. At level 12 with 3 items, picks of 3 and 2
						// leave 7 for the last.
						itemCount = UnityEngine.Random.Range(1, playerLevel / 2);
						playerLevel -= itemCount;
					}
					else
					{
						itemCount = playerLevel;
					}
				}
				else
				{
					// The count runs from 1 to 3 plus the player level integer-divided by ten, so
					// at level 25 it runs from 1 to 5.
					itemCount = UnityEngine.Random.Range(1, 4 + Mathf.RoundToInt(Player.instance.level / 10));
				}

				int index;
				if(useHelper)
				{
					index = getAvailItem(availQuests, ref itemCount);
					if(index == -1)
					{
						if(i == 0)
						{
							quest = new QuestType(pBld, pBld);
							if (MakeHardCodedQuest(villa, ref quest))
							{
								return quest;
							}
							noCreateHelper = false;
							useHelper = false;
							availQuests = availableQuestsCopy;
						}
						// A failed pick after the first item just ends the list early, and the
						// quest keeps what it has.
						break;
					}
				}
				else
				{
					index = UnityEngine.Random.Range(0, availQuests.Count);
				}

				ItemQuestType itemType = availQuests[index];

				// Counts are capped before rewards are computed, so a cap also lowers the reward.
				SetSpecialItemCount(itemType.name, ref itemCount, questGiver);
				quest.requiredItems.Add(new QuestItem(itemType.name, itemCount));
				foreach (ItemPrice price in itemType.reward)
				{	
					// Each table reward scales with the requested count. Train quests take 80% of
					// coins, and other givers add the villa profit share on top, so 20 coins with
					// profit 0.1 become 22. Train experience is halved.
					int rewardCount = price.count * itemCount;
					if (price.typeName == "coin")
					{
						if (questGiver == QuestGiver.TRAIN)
						{
							rewardCount = Mathf.RoundToInt(rewardCount * TRAIN_COIN_MULT);
						}
						else
						{
							rewardCount += Mathf.RoundToInt(rewardCount * villProfit);
						}
					}
					else if (price.typeName == "experience" && questGiver == QuestGiver.TRAIN)
					{
						rewardCount = Mathf.RoundToInt(rewardCount * TRAIN_EXP_MULT);
					}
					quest.addReward(price.typeName, rewardCount);
				}
				// Removing the chosen item keeps a quest from asking for the same item twice.
				availQuests.RemoveAt(index);

				if(availQuests.Count < 1)
				{
					break;
				}
			}
		} while (!noCreateHelper);
		
		// One point is spent per quest built with the helper, however many items it got.
		if (useHelper)
		{
			questHelperCount--;
			Debug.Log("Used up delivery quest helper. Left: " + questHelperCount);
		}

		if (questGiver == QuestGiver.TRAIN)
		{
			quest.addReward(specrewardTrain[UnityEngine.Random.Range(0, specrewardTrain.Length)], trainToolsDropCount);
		}

		return quest;
	}

	/// <summary>
	/// Maps the train's total request to a tool count: 1 below 21, then one more for each further
	/// 15, capped at 6 from 81.
	/// </summary>
	private static int TrainToolsDropCount(int totalCountRequest)
	{
		if (totalCountRequest < 21)
			return 1;

		if (totalCountRequest < 36)
			return 2;

		if (totalCountRequest < 51)
			return 3;

		if (totalCountRequest < 66)
			return 4;

		if (totalCountRequest < 81)
			return 5;

		return 6;
	}

	/// <summary>
	/// Lowers the count to the giver's cap for listed items, and leaves OTHER givers and unlisted
	/// items alone. A train asking for 9 granite is cut to 7.
	/// </summary>
	private static void SetSpecialItemCount(string itemName, ref int count, QuestGiver questGiver)
	{
		if (questGiver == QuestGiver.OTHER)
			return;

		switch (questGiver)
		{
			case QuestGiver.TRAIN:
				if (trainSpecialItems.ContainsKey(itemName))
				{
					int specialItemCount = trainSpecialItems[itemName];
					if (count > specialItemCount)
						count = specialItemCount;
				}
				break;
			case QuestGiver.VILLA:
				if (villaSpecialItems.ContainsKey(itemName))
				{
					int specialItemCount = villaSpecialItems[itemName];
					if (count > specialItemCount)
						count = specialItemCount;
				}
				break;
		}
	}

	/// <summary>
	/// Rescales coin rewards in this villa's open quests from the previous level's profit to the
	/// new one and rounds the result: 22 coins going from 0.1 to 0.2 become 22 / 1.1 * 1.2 = 24.
	/// </summary>
	public static void UpdatePricesForVillaQuest(EntityVilla villa)
	{
		int villaLevel = villa.GetLevel;
		if (villaLevel < 2)
			return;

		for (int qi = 0; qi < quests.Count; qi++)
		{
			if (quests[qi].building == villa.gameObject.name)
			{
				for(int i = 0; i < quests[qi].rewardItems.Count; i++)
				{
					if(quests[qi].rewardItems[i].itemName == "coin")
					{
						quests[qi].rewardItems[i].count = Mathf.RoundToInt(quests[qi].rewardItems[i].count
							/ (EntityVilla.GetProfit(villaLevel - 1) + 1) * (EntityVilla.GetProfit(villaLevel) + 1));
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// Quests on the way cannot be removed, and matching is by reference, not by name.
	/// </summary>
	public static bool delQuest(QuestType pQuest)
	{
		if (pQuest.onWay)
			return false;
		
		for (int i = 0; i < quests.Count; i++)
		{
			if (pQuest == quests[i])
			{
				quests.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Counts the delivery, grants every reward item, and returns the coin total, so coin rewards
	/// of 12 and 7 return 19.
	/// </summary>
	public static int doneQuest(QuestType pQuest, GameObject obj)
	{
		if (pQuest == null)
			return 0;

		questsDone++;
        
		int coins = 0;
		foreach (QuestItem item in pQuest.rewardItems)
		{
			if (item.itemName == "coin")
				coins += item.count;
			PlayerItems.AddItem(item.itemName, item.count, obj, false, true);
		}
		if (Player.instance.level > 4 && UnityEngine.Random.value > 1f - GUID.instance.Car.GetSpecialDropChance(GUID.instance.Car.carLevel))
			PlayerItems.AddItem(specrewardCar[UnityEngine.Random.Range(0, specrewardCar.Length)], 1, obj, false, true);
		// Cleared first because delQuest refuses quests that are on the way.
		pQuest.onWay = false;
		Quests.delQuest(pQuest);
		instance.fillQuests();
		return coins;
	}
	
	public static void Unserialize()
	{
		JSONObject serialized = string.IsNullOrEmpty(serializedQuests) ? null : new JSONObject(serializedQuests);
		if (serialized != null && serialized.list.Count > 0)
		{
			quests.Clear();
			// Data without questsDone is a plain array of quests, and loading it resets the
			// counters and marks quest training complete. Otherwise questHelperCount and
			// questTrainingComplete default to 5 and false when absent.
			bool oldFormat = !serialized.HasField("questsDone");
			JSONObject jsonQuestList = null;
			if (oldFormat)
			{
				questsDone = 0;
				questHelperCount = 5;
				questTrainingComplete = true;
				jsonQuestList = serialized;
			}
			else
			{
				questsDone = (int)serialized.GetField("questsDone").n;
				questHelperCount = (int)((serialized.GetField("questHelperCount") ?? new JSONObject(5f)).n);
				questTrainingComplete = (serialized.GetField("questTrainingComplete") ?? new JSONObject(false)).b;
				jsonQuestList = serialized.GetField("questList");
			}
			
			foreach (JSONObject jq in jsonQuestList.list)
				quests.Add(new QuestType(jq, true));
		}
		else
		{
			prepareQuests();
		}
		// Runs after both branches so completion reflects the current inventory.
		instance.checkQuestsDone();
	}
	
	/// <summary>
	/// Returns the cached string unless rebuild is set or the cache is empty. Each quest is written
	/// in full: name, building, onWay and its items.
	/// </summary>
	public static string Serialize(bool rebuild = false)
	{
		if (rebuild || string.IsNullOrEmpty(serializedQuests))
		{
			JSONObject jsonList = new JSONObject(JSONObject.Type.ARRAY);
			
			if (quests == null)
				return string.Empty;
			
			foreach (QuestType quest in quests)
				jsonList.Add( quest.serialize(false, false) );

			// The saved object puts the counters next to questList, and Unserialize takes the
			// presence of questsDone as the sign of this layout.
			JSONObject newJson = new JSONObject();
			newJson.AddField("questsDone", questsDone);
			newJson.AddField("questHelperCount", questHelperCount);
			newJson.AddField("questList", jsonList);
			newJson.AddField("questTrainingComplete", questTrainingComplete);

			serializedQuests = newJson.print();
		}
		return serializedQuests;
	}
	
	public static QuestType getAwakeQuest()
	{
		foreach (QuestType quest in quests)
		{
			if (quest.onWay)
				return quest;
		}
		return null;
	}
}
