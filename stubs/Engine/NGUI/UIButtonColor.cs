// Stand-in for NGUI's UIButtonColor: a plain replacement written for this project from the game's
// scripts. A button is in one of four states and tints its tween target (its own object unless set)
// with that state's colour through TweenColor; the normal colour is the target widget's colour when
// the button starts, unless defaultColor is set. Nothing is drawn.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public GameObject tweenTarget;
	public Color hover = Color.white;
	public Color pressed = new Color(0.75f, 0.75f, 0.75f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected State mState = State.Normal;
	protected Color mDefaultColor = Color.white;

	private bool mInitDone = false;

	public Color defaultColor
	{
		get
		{
			Init();
			return mDefaultColor;
		}
		set
		{
			Init();
			mDefaultColor = value;
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void Awake()
	{
		Init();
	}

	// Done once, when the button is first used: the target defaults to this object and the normal
	// colour to the target widget's colour at that moment.
	protected void Init()
	{
		if (mInitDone)
		{
			return;
		}
		mInitDone = true;

		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}

		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null)
		{
			mDefaultColor = widget.color;
		}
	}

	public void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		UpdateColor(instant);
	}

	// Tweens the target to the colour of the current state over duration; instant jumps to it.
	public virtual void UpdateColor(bool instant)
	{
		Init();
		if (tweenTarget == null)
		{
			return;
		}

		TweenColor tc = TweenColor.Begin(tweenTarget, duration, GetStateColor(mState));
		if (instant && tc != null)
		{
			tc.value = tc.to;
			tc.enabled = false;
		}
	}

	protected Color GetStateColor(State state)
	{
		switch (state)
		{
			case State.Hover:
				return hover;
			case State.Pressed:
				return pressed;
			case State.Disabled:
				return disabledColor;
			default:
				return mDefaultColor;
		}
	}
}
