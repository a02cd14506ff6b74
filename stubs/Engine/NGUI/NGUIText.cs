// Stand-in for NGUI's NGUIText (text settings): a plain replacement written for this project that
// holds only the alignment choices the game's labels use.
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
	}
}
