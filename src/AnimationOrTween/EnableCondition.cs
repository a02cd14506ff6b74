/*
 * Playback direction and auto-disable conditions share signed values: forward cases are 1 and
 * reverse cases are -1, so the two can be compared directly. Enable handling runs from 0 to 2.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the animation will play in.
	/// </summary>

	public enum Direction
	{
		Reverse	= -1,
		/// <summary>
		/// Zero means the direction flips instead of being fixed.
		/// </summary>
		Toggle	= 0,
		Forward = 1,
	}

	/// <summary>
	/// Conditional evaluation for disabling the game object when the animation completes.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse	= -1,
		DoNotDisable		= 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do with the enable condition and disabled game objects.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
