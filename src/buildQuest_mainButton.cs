/*
 * Main button of a building entry: shows the building's localized name and its level as filled
 * stars, and toggles the entry's slider when pressed.
 */
using UnityEngine;

public class buildQuest_mainButton : MonoBehaviour
{
    public UILabel LabelName;
    public UISprite[] Stars;
    [System.NonSerialized]
    public buildQuest_menuItem Parent;

    private bool fSelectable = true;
    public bool Selectable
    {
        get { return fSelectable; }
        set
        {
            fSelectable = value;
            // Turning selection off closes an open slider.
            if (!value && isOpen) Parent.ElemSlider.close();
        }
    }
    private bool isOpen { get { return Parent.ElemSlider.isOpen; } set { } }


    void Awake()
    {
        // Starts with all stars empty until a target is applied.
        SetLevel(0);
    }


    public void ApplyTarget(EntityVilla _target)
    {
        LabelName.text = Language.GetValue(_target.name);

        SetLevel(Parent.Level);
    }

    public void SetLevel(int _level)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            // Stars below the level are filled, e.g. level 2 with five stars fills two.
            Stars[i].spriteName = (i < _level) ? "star_filled" : "star_empty";
        }
    }

    void OnPress(bool isPressed)
    {
        if (!isPressed) return;
        // GUIClick is set even when the button is not selectable.
        Control.GUIClick = true;
        if (!Selectable) return;
        buildQuest.instance.questWindow.CloseSliders(Parent);
        if (isOpen) Parent.ElemSlider.close();
        else Parent.ElemSlider.open();

        isOpen = !isOpen;
    }
}
