using UnityEngine;

public class CmpCoinAnimator : MonoBehaviour {

    /// <summary>
    /// Frame glyphs are the letters 'a' to 'z' in the label's font.
    /// </summary>
    const int maxFrames = 26; // the max number of frames in the animation using #_ a-z

    UILabel label = null; // We need a reference to the UILabel.

    void Awake()
    {
        label = GetComponent<UILabel>();

        if (label == null)
        {
            Debug.LogError("CmpCoinAnimator must be attached to a gameobject with a UILabel component.");
            this.enabled = false;
            return;
        }
    }

    // Reference ticks so we don't have determine the current animation frame more than once per game loop.
    static int updateTick = 0;
    static string coinChar = "";

    void Update()
	{
        // Set the current animation letter that is to be rendered.
        if (Time.frameCount != updateTick)
        {
            updateTick = Time.frameCount; // we are updating on a new tick.
            // Advances 25 letters per unscaled second and wraps after 'z', so animation keeps
            // going while timeScale is 0.
            coinChar = ((char)('a' + (int)(Time.unscaledTime * 25.0f) % maxFrames)) + ""; // output the animation letter for the current time.
        }

        // We need there to be some text to be looking at.
        if (string.IsNullOrEmpty(label.text))
        {
            return;
        }

        // The * char indicates that this is a label that needs to be animated with a coin.
        // If the first char has already been replaced, look for a lower-case from the prev frame.
        if (label.text[0] == '*' || (label.text[0] >= 'a' && label.text[0] <= 'z'))
        {
            // Replace the first character (which needs to be animated a moneycoin) with the
            // current animation character.
            label.text = coinChar + label.text.Substring(1);
        }
    }
}
