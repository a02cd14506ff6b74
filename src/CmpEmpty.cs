using UnityEngine;

/// <summary>
/// Empty component that the GUI states add to their object to run coroutines on.
/// </summary>
public class CmpEmpty : MonoBehaviour
{
}
