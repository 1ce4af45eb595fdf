/*
 * On release, opens or closes the settings window per OnOff; opening needs the tutorial to allow
 * it, closing never does.
 */
using UnityEngine;

public class SettingsClick : MonoBehaviour
{
    public bool OnOff;

    void OnPress(bool isPressed)
    {
        Control.GUIClick = true;
        if (!isPressed)
        {
            if (Training.isEnabled(EnableAction.SETTINGS_OPEN) || OnOff == false)
            {
                Control.GUIClick = true;
                GUID.instance.ShowSettingsWindow(OnOff);
            }
        }
    }
}
