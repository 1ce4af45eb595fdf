/*
 * Window listing one button per building in the scene, each with a main button, a slider and a
 * reward part. Init builds the buttons once from a sample button, then closes all sliders and
 * reapplies each button's target. Showing the window disables other control and plays a tween;
 * hiding goes through the tween or OnHide. CheckRewards drives the call button's animation from
 * whether any button holds a reward.
 */
using UnityEngine;

public class buildQuestWindow : MonoBehaviour
{
    public buildQuest_menuItem SampleButton;
    private buildQuest_menuItem[] fButtons;

    public buildQuest_menuItem[] buttons
    {
        // First access builds the buttons, so callers never see a null array.
        get { if (fButtons == null) Init(); return fButtons; }
        set { fButtons = value; }
    }

    public UILabel title;

    public bool visible
    {
        get { return gameObject.activeSelf; }
        set
        {
            // Setting the current state again does nothing.
            if (value == gameObject.activeSelf) return;
            print("QuestWindow Status: " + value);
            ShowHideTweener tweener = GetComponent<ShowHideTweener>();

            if (value)
            {
                Control.Disable();
                NGUITools.SetActive(gameObject, true);
                title.text = Language.GetValue("BQ_TITLE");
                Init();

                if (tweener)
                    tweener.Show();
            }
            else
            {
                // Without a ShowHideTweener the window is hidden and control enabled at once.
                if (tweener) tweener.Hide();
                else OnHide();

                CloseSliders();
            }
        }
    }

    public void Init()
    {
        // The sample button is destroyed and cleared after use, so buttons are built only on the
        // first Init.
        if (SampleButton != null)
        {
            EntityVilla[] _Villas = FindObjectsOfType<EntityVilla>();
            fButtons = new buildQuest_menuItem[_Villas.Length];
            for (int i = 0; i < buttons.Length; i++)
            {
                GameObject _button = (GameObject)Instantiate(SampleButton.gameObject);
                fButtons[i] = _button.GetComponent<buildQuest_menuItem>();
                _button.transform.parent = SampleButton.transform.parent;
                // Buttons stack 150 units apart downward and move forward in z by 25 each, e.g.
                // with 4 buildings button 0 sits at z -200 and button 3 at y -450, z -125.
                _button.transform.localPosition = SampleButton.gameObject.transform.localPosition +
                                                  new Vector3(0, i * -150, -(buttons.Length - i) * 25 - 100);
                _button.transform.localScale = Vector3.one;
                fButtons[i].TargetName = _Villas[i].name;
            }

            Destroy(SampleButton.gameObject);
            SampleButton = null;
        }

        // Later Init calls only close the sliders and reapply targets.
        CloseSliders();
        foreach (buildQuest_menuItem item in buttons)
        {
            item.Apply();
        }
    }

    public static buildQuest_menuItem FindItem(EntityVilla _owner)
    {
        // Matches by building reference and returns null when no button has it.
        foreach (buildQuest_menuItem item in buildQuest.instance.questWindow.buttons)
        {
            if (item.Target == _owner)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// All sliders except the given one are closed, so one slider stays open when toggled.
    /// </summary>
    public void CloseSliders(buildQuest_menuItem _notThisOne = null)
    {
        foreach (buildQuest_menuItem menuItem in buttons)
        {
            if (menuItem != _notThisOne)
            {
                menuItem.ElemSlider.close();
            }
        }
    }

    void OnShow()
    {

    }
    void OnHide()
    {
        NGUITools.SetActive(gameObject, false);
        Control.Enable();
    }

    public void CheckRewards()
    {
        bool hasReward = false;
        foreach (buildQuest_menuItem item in buttons)
            if (item.Reward > 0)
            {
                hasReward = true;
                break;
            }
        // The flag is set only while the animator is active and enabled.
        if (buildQuest.instance.CallButtonAnimator.isActiveAndEnabled)
            buildQuest.instance.CallButtonAnimator.SetBool("got_reward", hasReward);
    }
}
