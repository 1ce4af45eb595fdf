/*
 * Holds the Slot components of one panel; it has no behaviour of its own.
 */
using UnityEngine;

public class SlotContainer : MonoBehaviour
{
    public Slot[] SlotItems;
}
