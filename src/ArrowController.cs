using UnityEngine;

// The pointer of the seed menu; SeedItemsPos keeps it.
public class ArrowController : MonoBehaviour
{
}
