// Stand-in for NGUI's UILabel: a plain replacement written for this project from the game's scripts.
// It keeps the text, font, font size, overflow and alignment beside the widget state. Nothing is
// drawn: when the label sizes itself to its text, the size is an estimate (see MeasureLine).
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ResizeFreely,
		ResizeHeight,
	}

	public UIFont bitmapFont;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

	private string mText = string.Empty;
	private int mFontSize = 16;
	private Overflow mOverflow = Overflow.ShrinkContent;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? string.Empty;
			FitToText();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = Mathf.Max(value, 1);
			FitToText();
		}
	}

	// What happens when the text does not fit: shrink it, clip it, or resize the label to it.
	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			FitToText();
		}
	}

	public override void MakePixelPerfect()
	{
		FitToText();
		base.MakePixelPerfect();
	}

	// A label that resizes to its text takes the text's estimated size: ResizeFreely both ways,
	// ResizeHeight the height for its width, wrapping long lines.
	private void FitToText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
		{
			return;
		}

		string[] lines = mText.Replace("\r", string.Empty).Split('\n');
		float widest = 0f;
		int lineCount = 0;

		foreach (string line in lines)
		{
			float w = MeasureLine(line);
			widest = Mathf.Max(widest, w);

			if (mOverflow == Overflow.ResizeHeight && w > mWidth)
			{
				lineCount += Mathf.CeilToInt(w / mWidth);
			}
			else
			{
				++lineCount;
			}
		}

		if (mOverflow == Overflow.ResizeFreely)
		{
			width = Mathf.CeilToInt(widest);
		}
		height = lineCount * mFontSize;
	}

	// No glyphs are measured: a full-width character (CJK and the like) counts as wide as the font
	// size, any other as half of it.
	private float MeasureLine(string line)
	{
		float w = 0f;
		foreach (char c in line)
		{
			w += c >= '\u2E80' ? mFontSize : mFontSize * 0.5f;
		}
		return w;
	}
}
