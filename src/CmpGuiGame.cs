using UnityEngine;

/// <summary>
/// Component for game GUI screens.
/// </summary>
public class CmpGuiGame : ExtGui
{
}
