/*
 * One building entry in the window, linking its main button, slider and reward part. It finds its
 * building by TargetName, reads its level and base symbol name, and pushes them to all three
 * parts. Reward holds rubies waiting to be collected; changing it tells the window to update the
 * call button.
 */
using UnityEngine;

public class buildQuest_menuItem : MonoBehaviour
{
    public buildQuest_mainButton ElemMain;
    public buildQuest_slider ElemSlider;
    public buildQuest_reward ElemReward;

    private int _Reward = 0;

    public int Reward { get { return _Reward; } set { _Reward = value; buildQuest.instance.questWindow.CheckRewards(); } }

    [System.NonSerialized]
    public int Level;
    [System.NonSerialized]
    public string SymbolName = string.Empty;

    public string TargetName;
    private EntityVilla fTarget;

    public EntityVilla Target
    {
        get
        {
            // The lookup is cached once found; while the building is missing it is retried on each
            // access.
            if (fTarget == null)
            {
                GameObject go = GameObject.Find(TargetName);

                if (go != null) fTarget = go.GetComponent<EntityVilla>();
            }
            return fTarget;
        }
        set
        {
            fTarget = value;
            ApplyTarget(value);
        }
    }

    
    void Awake()
    {
        // Child parts read the level, symbol and reward through Parent.
        ElemMain.Parent = this;
        ElemSlider.Parent = this;
        ElemReward.Parent = this;
    }


    private void GetLevel(EntityVilla _target)
    {
        StatePlayerStatic targetState = _target.texturedObject.GetComponent<StatePlayerStatic>();
        string targetSymbol = targetState.symbolName;
        Level = buildQuest.GetLevel(_target);
        // The level's digits are removed to get the base symbol, e.g. "house3" at level 3 gives
        // "house".
        SymbolName = targetSymbol.Replace(Level.ToString(), "");
    }

    void ApplyTarget(EntityVilla _target)
    {
        // Without a building nothing is updated.
        if(_target == null) return;
        GetLevel(_target);
        ElemMain.ApplyTarget(_target);
        ElemSlider.ApplyTarget(_target);
        ElemReward.ApplyTarget(_target);
    }

    public void SetLevel(int _level)
    {
        ElemMain.SetLevel(_level);
        ElemSlider.SetLevel(_level);
    }

    public void Apply(string _targetName = "")
    {
        // An empty name keeps the current target.
        if (_targetName != string.Empty)
            TargetName = _targetName;

        ApplyTarget(Target);
    }

    public void PutReward(int _count)
    {
        Reward += _count;
        Apply();
    }
}
