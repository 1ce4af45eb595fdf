/*
 * Marks an object with the quest type it stands for; no behaviour.
 */
using UnityEngine;

public class DeskJob : MonoBehaviour
{
    public QuestType myQuest;

}
