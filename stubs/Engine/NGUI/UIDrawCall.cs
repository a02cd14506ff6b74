// Stand-in for NGUI's UIDrawCall: a plain replacement written for this project that holds only the
// clipping modes a panel can use. Nothing is drawn, so there are no draw calls.
public static class UIDrawCall
{
	public enum Clipping
	{
		None,
		SoftClip,
	}
}
