using UnityEngine;

// Zoom of the map camera; Control switches it off while map control is off.
public class IsoCameraZoom : MonoBehaviour
{
}
