/*
 * Button that opens or closes the building quest window on release.
 */
using UnityEngine;

public class buildQuest_toggleVisible : MonoBehaviour
{
    public bool Show = true;

    void OnPress(bool isPressed)
    {
        Control.GUIClick = true;
        // Acts on release only, and only while training enables BUILDQUEST_SHOW; GUIClick is set
        // on both press and release.
        if (isPressed || !Training.isEnabled(EnableAction.BUILDQUEST_SHOW)) return;
        if (Show)
        {
            buildQuest.instance.ShowQuestWindow();
        }
        else
        {
            buildQuest.instance.HideQuestWindow();
        }
    }
}
