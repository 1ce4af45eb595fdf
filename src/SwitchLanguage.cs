/*
 * Binds a popup list to the game language. Start selects English when the current language is en,
 * and each later selection loads either en or ru. Any choice other than English loads Russian and
 * is passed on as "Russian"; nothing happens while Localization.instance is null.
 */
using UnityEngine;

public class SwitchLanguage : MonoBehaviour
{
    void Start()
    {
        UIPopupList list = GetComponent<UIPopupList>();
        if(Language.curLang == "en")
            list.selection = "English";

        list.onSelectionChange = OnSelected;
        list.eventReceiver = gameObject;
    }

    void OnSelected(string language)
    {
        if (Localization.instance != null)
        {
            Debug.Log(language);
            if (language == "English")
            {
                Language.doLoad("en");
            }
            else
            {
                Language.doLoad("ru");
                language = "Russian";
            }
            Localization.instance.currentLanguage = language;
        }
    }
}
