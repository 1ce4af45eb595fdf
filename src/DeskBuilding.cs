using System.Collections.Generic;
using Holoville.HOTween;
using System;
using UnityEngine;

/// <summary>
/// класс ответственен за флажки на здании стола
/// </summary>
public class DeskBuilding : MonoBehaviour
{
    /// <summary>
    /// Each entry is indexed by the value EntityVilla.IndexByVillaName returns for a quest's
    /// building, so the list order must follow that index.
    /// </summary>
    public List<SpriteRenderer> flags;
    public GameObject Bubble;
    public GameObject flagStartPosition;
    public TutorialMarker tutorialMarker;
    public static DeskBuilding instance;

    /// <summary>
    /// Slot positions read from the scene at Awake; currentFlags[i] is always tweened to slot i, so
    /// flags fill slots in the order they appear, not by building.
    /// </summary>
    private Vector3[] flagPositions;
    private List<SpriteRenderer> currentFlags = new List<SpriteRenderer>();

    /// <summary>
    /// Slots and the hidden Bubble are set here, since Quests can call check before Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
        flagPositions = new Vector3[flags.Count];

        for (int i = 0; i < flags.Count; i++)
        {
            flagPositions[i] = flags[i].gameObject.transform.localPosition;
        }

        Bubble.SetActive(false);
    }

    /// <summary>
    /// Оповестить мне о готовности
    /// </summary>
    public void check()
    {
        Bubble.SetActive(false);

        bool changed = false;
        for (int i = 0; i < flags.Count; i++) 
        {
            flags[i].gameObject.SetActive(false);
        }

        // All flags were hidden above; this loop re-shows only those with a finished quest, and
        // the loop below drops tracked flags left hidden.
        for (int i = 0; i < Quests.quests.Count; i++)
        {
            if (Quests.quests[i].isDone)
            {
                int pNum = EntityVilla.IndexByVillaName(Quests.quests[i].building);

                if(!currentFlags.Contains(flags[pNum]))
                {
                    changed = true;
                    currentFlags.Add(flags[pNum]);
                    // A disabled renderer marks a flag that has not flown in yet;
                    // UpdateFlagPositions starts it at flagStartPosition with a 3 s tween.
                    flags[pNum].enabled = false;

                }

                flags[pNum].gameObject.SetActive(true);

                Bubble.SetActive(true);
            }
        }

        for (int i = 0; i < currentFlags.Count; i++)
        {
            if (!currentFlags[i].gameObject.activeSelf)
            {
                changed = true;
                currentFlags.Remove(currentFlags[i]);
                // Step back because Remove shifts the later flags down one place.
                i--;
            }
        }

        if(changed)
        {
            UpdateFlagPositions();
        }

    }

    void UpdateFlagPositions()
    {
        for (int i = 0; i < currentFlags.Count; i++)
        {
            // Flags already shown slide 1 s to their new slot when earlier ones leave.
            if(currentFlags[i].enabled)
            {
                var tweenParams = new TweenParms().Prop("localPosition", flagPositions[i]).AutoKill(true);
                HOTween.To(currentFlags[i].gameObject.transform, 1, tweenParams);
            }
            else
            {
                currentFlags[i].enabled = true;
                currentFlags[i].gameObject.transform.localPosition = flagStartPosition.transform.localPosition;
                var tweenParams = new TweenParms().Prop("localPosition", flagPositions[i]).AutoKill(true);
                HOTween.To(currentFlags[i].gameObject.transform, 3f, tweenParams);


            }

        }
    }


    // клик по столу
    public void OnClick()
    {
        GUID.instance.OpenBoard();
        IsoCameraMove.SetTarget(this.gameObject, false, false);
    }
}
