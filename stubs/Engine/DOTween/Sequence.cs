// Stand-in for DOTween's Sequence (DG.Tweening.Sequence).
// A plain replacement written for this project from the callers and the documented behaviour:
// the appended tweens play one after another, each after its own delay, driven by the sequence.
using System.Collections.Generic;

namespace DG.Tweening
{
	/// <summary>
	/// Tweens played one after the other. An appended tween no longer runs on its own; the
	/// sequence reads its start values when it reaches it.
	/// </summary>
	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		int current;
		int completedLoops;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		/// <summary>
		/// Adds a tween at the end of the sequence. Ignored once the sequence has started, and for a
		/// tween that is killed or already in a sequence.
		/// </summary>
		public Sequence Append(Tween t)
		{
			if (t == null || t == this || !t.active || t.parent != null || started || isComplete)
			{
				return this;
			}
			if (t.started)
			{
				// A tween that already ran on its own is not taken in.
				return this;
			}
			DOTween.Unregister(t);
			t.parent = this;
			t.paused = false;
			children.Add(t);
			return this;
		}

		/// <summary>Seconds one loop of the sequence takes: each child's delay and plays.</summary>
		float LoopDuration()
		{
			float total = 0f;
			for (int i = 0; i < children.Count; i++)
			{
				total += children[i].delay + children[i].FullDuration();
			}
			return total;
		}

		internal override float FullDuration()
		{
			int totalLoops = EffectiveLoops;
			return totalLoops < 0 ? float.PositiveInfinity : LoopDuration() * totalLoops;
		}

		internal override bool StepBody(ref float dt)
		{
			int totalLoops = EffectiveLoops;
			bool emptyLoop = LoopDuration() <= 0f;
			while (true)
			{
				while (current < children.Count)
				{
					Tween child = children[current];
					bool done = child.Step(ref dt);
					if (!active)
					{
						return false;
					}
					if (!done)
					{
						if (!child.active)
						{
							// The child died (its target is gone, or its setter threw).
							KillSilently();
						}
						return false;
					}
					child.FireComplete();
					if (!active)
					{
						return false;
					}
					current++;
				}
				completedLoops++;
				if (totalLoops >= 0 && completedLoops >= totalLoops)
				{
					isComplete = true;
					return true;
				}
				// Loops restart: the children play again from their first start values.
				current = 0;
				for (int i = 0; i < children.Count; i++)
				{
					children[i].Rewind();
				}
				if (emptyLoop)
				{
					// An endless loop that takes no time runs once a tick.
					dt = 0f;
					return false;
				}
			}
		}

		internal override void Rewind()
		{
			base.Rewind();
			current = 0;
			completedLoops = 0;
			for (int i = 0; i < children.Count; i++)
			{
				children[i].Rewind();
			}
		}

		internal override bool CompleteNow()
		{
			started = true;
			while (current < children.Count)
			{
				Tween child = children[current];
				if (!child.isComplete)
				{
					if (!child.CompleteNow() || !active)
					{
						if (active)
						{
							KillSilently();
						}
						return false;
					}
				}
				current++;
			}
			isComplete = true;
			FireComplete();
			return true;
		}
	}
}
