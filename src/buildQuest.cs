/*
 * Tracks pending ruby rewards for building upgrades and saves them as JSON. PutReward reads a
 * building's level from its symbol name, looks the reward up in a table by building name and adds
 * it to the matching window button. Serialize caches its string until a reward changes or a
 * rebuild is asked for; Unserialize restores rewards from that string into the window buttons.
 * Static members depend on instance, so Awake must have run before they are used.
 */
using UnityEngine;
using System.Collections.Generic;

public class buildQuest : MonoBehaviour
{
    [System.NonSerialized]
    public static buildQuest instance;
    /// <summary>
    /// Cached JSON of all rewards; Unserialize reads it, Serialize rewrites it.
    /// </summary>
    public static string SerializedObjects = string.Empty;
    /// <summary>
    /// Set whenever a reward changes so the next Serialize rebuilds the cache.
    /// </summary>
    public static bool changed = false; 

    public buildQuestWindow questWindow;
    public Animator CallButtonAnimator;
    public GameObject WindowCallButton;

    /// <summary>
    /// Reward per upgrade step, indexed by building level minus one.
    /// </summary>
    private static readonly Dictionary<string, int[]> RewardTable = new Dictionary<string, int[]>()
                                                  {
                                                      {"v_mexico", new[] {1, 2, 3, 5,  7}},
                                                      {"v_antique", new[]  {2, 4, 6, 8,  10}},
                                                      {"v_japanese", new[]  {3, 6, 9, 12, 15}},
                                                      {"v_european", new[]  {4, 8, 12, 16, 20}}
                                                  };

    private void Awake()
    {
        instance = this;
    }

    public void ShowQuestWindow()
    {
        Control.instance.closeAllInterfaces();
        Control.GUIClick = true;
        questWindow.visible = true;
    }

    public void HideQuestWindow()
    {
        questWindow.visible = false;
    }

    public static int GetReward(int _levelFrom, string _villa)
    {
        int[] _reward;
        // An unknown building name gives 100; a level past the table gives 0, e.g. v_antique at
        // index 5 gives 0.
        if (!RewardTable.TryGetValue(_villa, out _reward)) return 100;
        return _levelFrom >= _reward.Length ? 0 : _reward[_levelFrom];
    }

    public static int GetLevel(EntityVilla _target)
    {

        StatePlayerStatic targetState = _target.texturedObject.GetComponent<StatePlayerStatic>();
        
        string targetSymbol = targetState.symbolName;

        // Keeps only digits and dots from the symbol name and parses them, e.g. "house3" gives 3.
        return int.Parse(System.Text.RegularExpressions.Regex.Replace(targetSymbol, "[^.0-9]", ""));
        
    }

    public static void PutReward(EntityVilla _target)
    {
        buildQuest_menuItem _item = buildQuestWindow.FindItem(_target);

        int _level = GetLevel(_target);

        // Level 3 of v_japanese uses index 2 and adds 9.
        _item.PutReward(GetReward(_level - 1, _target.name));
        changed = true;
    }

    public static string Serialize(bool reBuild = false)
    {
        // The cached string is reused unless it is empty, a rebuild is asked for, or a reward
        // changed.
        if (SerializedObjects != string.Empty && !reBuild && !changed) return SerializedObjects;

        JSONObject obj = new JSONObject();

        for (int i = 0; i < instance.questWindow.buttons.Length; i++)
        {
            buildQuest_menuItem item = instance.questWindow.buttons[i];

            JSONObject sub = new JSONObject();
            // Each button saves its building's object name and pending reward under ITEM_0, ITEM_1
            // and so on.
            sub.AddField("owner", item.Target.name);
            sub.AddField("reward", item.Reward);
            obj.AddField("ITEM_" + i, sub);
        }

        SerializedObjects = obj.print();
        changed = false;
        return SerializedObjects;
    }
    public static void Unserialize()
    {
        // The call button is shown only on the player's own farm, even when there is nothing to
        // restore.
        instance.WindowCallButton.SetActive(Profile.MyFarm);
        if (string.IsNullOrEmpty(SerializedObjects)) return;
        // The first Init builds the buttons so FindItem below can match buildings.
        instance.questWindow.Init();
        JSONObject obj = new JSONObject(SerializedObjects);
        int i = 0;
        JSONObject item;
        do
        {
            // In a do-while, continue jumps to the condition, so a missing ITEM_i ends the loop
            // while other skips move to the next index.
            item = obj.GetField("ITEM_" + i);
            i++;
            if (item == null) continue;
            GameObject targetGO = GameObject.Find(item.GetField("owner").str);
            if (targetGO == null) continue;

            EntityVilla target = targetGO.GetComponent<EntityVilla>();
            if (target == null) continue;

            buildQuest_menuItem _item = buildQuestWindow.FindItem(target);

            if (_item == null) continue;

            // Setting Reward also updates the call button's reward animation.
            int reward = Mathf.RoundToInt(item.GetField("reward").n);
            _item.Reward = reward;
        } while (item != null);
        // The second Init redraws every button with the restored rewards.
        instance.questWindow.Init();
    }
}
