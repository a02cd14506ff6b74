using UnityEngine;

/// <summary>
/// Base class for game GUI screens.
/// </summary>
public class ExtGui : MonoBehaviour
{
}
