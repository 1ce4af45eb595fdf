/*
 * Reward part of a building entry: while rubies wait it shows the amount and can be pressed to
 * collect them. Otherwise it shows the reward for the next upgrade, or a trophy once the building
 * reaches level 5.
 */
using System;
using UnityEngine;

public class buildQuest_reward : MonoBehaviour
{
    public GameObject[] enablingComponents;
    public GameObject group_reward;
    public GameObject group_trophy;

    public UILabel labelValue;
    public UILabel rewardLabel;
    [System.NonSerialized]
    public buildQuest_menuItem Parent;

    private BoxCollider clsn;

    private bool _rewardEnabled;
    public bool rewardEnabled
    {
        get { return _rewardEnabled; }
        set
        {
            _rewardEnabled = value;
            // Collider and extra parts follow the flag, so the part is pressable only when
            // enabled.
            clsn.enabled = value;
            for (int i = 0; i < enablingComponents.Length; i++) { enablingComponents[i].SetActive(value); }
        }
    }
    
    public void ApplyTarget(EntityVilla _target)
    {
        // The trophy replaces the reward group only at level 5 or above with nothing to collect.
        bool showRewardGroup = Parent.Reward > 0 || Parent.Level < 5;
        group_reward.SetActive(showRewardGroup);
        group_trophy.SetActive(!showRewardGroup);

        rewardEnabled = showRewardGroup && Parent.Reward > 0;
        
        // Without a pending reward it shows the next one, e.g. v_japanese at level 2 shows 9, the
        // amount PutReward adds at level 3.
        labelValue.text = (rewardEnabled ? Parent.Reward : buildQuest.GetReward(Parent.Level, Parent.Target.name)).ToString();
    }

    void Awake()
    {
        // The collider is fetched before rewardEnabled is set, since the setter uses it.
        clsn = gameObject.GetComponent<BoxCollider>();
        rewardEnabled = false;
        group_reward.SetActive(true);
        group_trophy.SetActive(false);
        labelValue.text = "3";
        rewardLabel.text = Language.GetValue("FB_REWARD");
    }

    void OnPress(bool isPressed)
    {
        if (!isPressed) return;
        Control.GUIClick = true;
        // Pending rubies go to the player, the reward is zeroed and the save cache marked stale.
        PlayerItems.AddItem("ruby", Parent.Reward, null, false, true);
        Parent.Reward = 0;
        buildQuest.changed = true;
        Parent.Apply();
    }
}
