using UnityEngine;

// The walking character's controller (not used on this farm).
public class CharacterControl : MonoBehaviour
{
}
