/*
 * Builds the pads the ball hops between. Each pad is derived only from its level's seed, the run's
 * seed offset and its step index, so the same inputs always give the same pad. listPads is a
 * sliding window. Init clears the old pads and places step 0 of the chosen level at the origin.
 * Each time a pad is reached, AddPad creates pads until count_ahead lie beyond it and destroys the
 * oldest so that no more than count_total remain. Steps run through a level's step count, then
 * move to step 0 of the next level, stopping at the last level. The Get_ helpers and
 * GetClosestPointOnPath read from this window.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGenerator
{
	public static DBTypes.Levels level;

	static int count_total = 10;
	static int count_ahead = 6;
	static int seed_offset = 0;
	/// <summary>
	/// This is the step index of the next pad that carries a pickup. It is shared between
	/// Create_Pad calls.
	/// </summary>
	static int pickup_next = 0;

	static List<GameObject> listDestroy = new List<GameObject>();
	public static List<CmpPad> listPads = new List<CmpPad>();

	#region ##### LIST MODIFIERS #####

	public static void Clear()
	{

		foreach (CmpPad pad in listPads)
		{
			if (pad)
			{
				GameObject.Destroy(pad.gameObject);
			}
		}
		foreach (GameObject go in listDestroy)
		{
			if (go)
			{
				GameObject.Destroy(go);
			}
		}

		// Fresh lists replace the old ones once their objects have been destroyed.
		listPads = new List<CmpPad>();
		listDestroy = new List<GameObject>();
	}

	public static void Init(int idxLevel, int seedOffset)
	{
		seed_offset = seedOffset;
		Clear();
		level = DB.levels[idxLevel];
		CreateLevel_Stable(idxLevel);
	}

	static void CreateLevel_Stable(int idxLevel)
	{
		if (idxLevel < DB.levels.Length)
		{
			//Pad 0
			var pad = Create_Pad(idxLevel, 0, null);
			pad.transform.position = Vector3.zero;
			AddPad(pad);
			Main.ReachedPad(pad);
			CmpBall.padLastTouched = pad;
		}
	}

	public static void AddPad(CmpPad padReached)
	{
		//Add new pad if not enough
		int idxPadReached = listPads.IndexOf(padReached);
		// Adds enough pads to leave six beyond the reached one. With one pad reached at index 0, 6
		// - 0 = 6 are added and max(0, 7 - 10) = 0 are removed. With ten pads and index 4 reached,
		// 1 is added and max(0, 11 - 10) = 1 is removed.
		int added = count_ahead - (listPads.Count - 1 - idxPadReached);
		int removed = Mathf.Max(0, (listPads.Count + added) - count_total);

		for (int a = 0; a < added; a++)
		{
			CmpPad latestPad = listPads[listPads.Count - 1];
			int idxLevel = latestPad.idxLevel;
			int idxStep = latestPad.idxStep + 1;
			// Going past a level's last step moves to step 0 of the next level, but never beyond
			// the last level in the table.
			if (idxStep > DB.levels[latestPad.idxLevel].steps - 1)
			{
				idxLevel = Mathf.Min(DB.levels.Length - 1, idxLevel + 1);
				idxStep = 0;
			}

			// Create_Pad appends the new pad to listPads itself, so the next iteration continues
			// from it.
			var pad = Create_Pad(idxLevel, idxStep, latestPad);
		}

		for (int a = 0; a < removed; a++)
		{
			// Pads are removed from the front, so the oldest go first.
			if (listPads.Count > 0 && listPads[0] && listPads[0].gameObject)
			{
				GameObject.Destroy(listPads[0].gameObject);
				listPads.RemoveAt(0);
			}
		}
	}

	#endregion ---------------



	#region ##### NEXT / PREVIOUS PADS #####

	/// <summary>
	/// Returns the pad after the given one. For the last pad or an unknown pad it returns the first
	/// pad, and it returns null only when the list is empty.
	/// </summary>
	public static CmpPad Get_Next(CmpPad pad)
	{
		int idx = listPads.IndexOf(pad);

		if (idx != -1 && idx < (listPads.Count - 1))
		{
			return listPads[idx + 1];
		}
		else if (listPads.Count > 0)
		{
			return listPads[0];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Returns the preceding pad for any pad after the first. The first pad or an unknown pad gives
	/// the first pad.
	/// </summary>
	public static CmpPad Get_Previous(CmpPad pad)
	{
		int idx = listPads.IndexOf(pad);

		if (idx != -1 && idx > 0)
		{
			return listPads[idx - 1];
		}
		else if (listPads.Count > 0)
		{
			return listPads[0];
		}
		else
		{
			return null;
		}
	}

	#endregion ---------------


	public static CmpPad Create_Pad(int idxLevel, int idxStep, CmpPad previous)
	{
		DBTypes.Levels thisLevel = GetLevel(idxLevel);
		// The seed is the level seed plus the offset plus twice the step index; for example, seed
		// 100, offset 0 and step 3 give 106. Every draw below consumes from this sequence, so
		// reordering or adding draws changes all later values for the same seed.
		System.Random random = new System.Random(thisLevel.seed + seed_offset + idxStep * 2);
		CmpPad newPadInstance = GameObject.Instantiate(Main.instance.padPrefab);
		newPadInstance.idxLevel = idxLevel;
		newPadInstance.idxStep = idxStep;
		newPadInstance.transform.name = "pad_" + idxLevel + "_" + idxStep;

		Vector3 posPrevious = previous ? previous.transform.position : Vector3.forward * -20;
		//path
		float widthPath = GetRangeFloat(random, thisLevel.pathWidth);
		float offsetPath = GetRangeFloat(random, thisLevel.pathOffset);

		Vector3 posPathZero = previous ? previous.posPath : Vector3.forward * -10;
		// The new direction is the previous direction's angle plus or minus a random pathAngle in
		// degrees. From a previous heading along +x, a draw of 30 gives 30° or -30°. Step 0 of
		// level 0 is forced straight forward with zero width.
		float dirPath = previous ? Mathf.Atan2(previous.dirPath.z, previous.dirPath.x) : 0;
		float anglePath = GetRangeFloat(random, thisLevel.pathAngle);
		anglePath *= GetBool(random, 0.5f) ? 1 : -1;
		float finalAnglePath = dirPath + anglePath * Mathf.Deg2Rad;
		Vector3 dirVectorPath = new Vector3(Mathf.Cos(finalAnglePath), 0, Mathf.Sin(finalAnglePath));
		if (idxStep == 0 && idxLevel == 0)
		{
			dirVectorPath = Vector3.forward;
			widthPath = 0;
		}

		Vector3 posPath = posPathZero + dirVectorPath * offsetPath;
		newPadInstance.dirPath = dirVectorPath;
		// The cross product of d and d + 4·up equals 4·(d × up), which is a horizontal vector
		// perpendicular to the path once normalised.
		Vector3 sideVectorPath = Vector3.Cross(dirVectorPath, dirVectorPath + Vector3.up * 4).normalized;

		// The side alternates with step parity and is flipped with probability 1 -
		// padOffsetVariation. A variation of 1 gives strict alternation, and 0.5 makes the side
		// random.
		bool oddOffset = (idxStep % 2) == 0;
		if (GetBool(random, 1 - thisLevel.padOffsetVariation))
		{
			oddOffset = !oddOffset;
		}

		newPadInstance.transform.position = posPath + sideVectorPath * widthPath * (oddOffset ? 1 : -1);
		newPadInstance.posPath = posPath;
		newPadInstance.transform.eulerAngles = new Vector3(0, GetRangeFloat(random, new Vector2(0, 360)), 0);

		//Pad config	
		float sizePad = GetRangeFloat(random, thisLevel.padSize);
		newPadInstance.Setup(idxStep == 0, sizePad, posPrevious);

		//walls
		int rings = sizePad <= 6f ? 1 : GetRangeInt(random, thisLevel.wallRings);
		int sidesX = GetRangeInt(random, thisLevel.wallSides);
		int sidesY = GetRangeInt(random, thisLevel.wallSides);
		float wallVolume = GetRangeFloat(random, thisLevel.wallVolume);
		bool spikes = GetBool(random, thisLevel.wallSpikes);
		// Steps 0 and 1 of each level have no walls, and step 2 has one ring with one side each
		// way and no spikes.
		if (idxStep <= 1)
		{
			rings = 0;
			spikes = false;
		}
		else if (idxStep <= 2)
		{
			rings = 1;
			sidesY = sidesX = 1;
			spikes = false;
		}
		// The score range depends on spikes, and steps 0 and 1 are then forced to 1.
		int scoreValue = GetRangeInt(random, spikes ? thisLevel.scoreSpikes : thisLevel.scoreWalls);
		if (idxStep <= 1)
		{
			scoreValue = 1;
		}
		// The pickup flag is compared with pickup_next before it is advanced below.
		newPadInstance.Setup_Walls(idxStep, rings, sidesX, sidesY, wallVolume, spikes, idxStep == pickup_next, scoreValue);

		//pickup
		if (idxStep == 0)
		{
			// Step 0 schedules the first pickup, and each pickup step adds another interval. With
			// pickupEvery (3, 5), a first draw of 4 puts a pickup on step 4; a later draw of 3
			// then puts the next on step 7.
			pickup_next = GetRangeInt(random, thisLevel.pickupEvery);
		}
		else if (idxStep == pickup_next)
		{
			pickup_next += GetRangeInt(random, thisLevel.pickupEvery);
		}





		//Boring config

		//physics
		newPadInstance.dampingFactor = GetRangeFloat(random, thisLevel.padSticky);
		// Step 0 pads get a timeStayAlive of zero; other pads draw it from padTime.
		newPadInstance.timeStayAlive = idxStep == 0 ? 0 : GetRangeFloat(random, thisLevel.padTime);
		// A random sign picks the wall turn direction.
		newPadInstance.turnSpeed = GetRangeFloat(random, thisLevel.wallSpeed) * (GetBool(random, 0.5f) ? -1 : 1);


		//finish
		listPads.Add(newPadInstance);
		if (listPads.Count > 1)
		{
			// The pad that was newest before this one gets CheckDeathMark once it has a successor.
			listPads[listPads.Count - 2].CheckDeathMark();
		}
		return newPadInstance;
	}

	/// <summary>
	/// An index past the table falls back to level 0.
	/// </summary>
	static DBTypes.Levels GetLevel(int idx)
	{
		if (idx < DB.levels.Length)
		{
			return DB.levels[idx];
		}
		else
		{
			return DB.levels[0];
		}
	}

	/// <summary>
	/// Projects inp onto the segment between each pad's path point and the one before it; the first
	/// pad uses the origin as the start. It returns the projection with the least distance, or
	/// the zero vector when there are no pads. The sorted copy gives the smallest distance, and
	/// IndexOf finds the first projection with that distance.
	/// </summary>
	public static Vector3 GetClosestPointOnPath(Vector3 inp)
	{
		List<Vector3> l_paths = new List<Vector3>();
		List<float> l_valA = new List<float>();
		List<float> l_valB = new List<float>();

		for (int a = 0; a < listPads.Count; a++)
		{
			Vector3 vA = a > 0 ? listPads[a - 1].posPath : Vector3.zero;
			Vector3 vB = listPads[a].posPath;
			Vector3 point = ClosestPointOnLine(vA, vB, inp);
			l_paths.Add(point);
			l_valA.Add(Vector3.Distance(point, inp));
			l_valB.Add(Vector3.Distance(point, inp));
		}

		l_valB.Sort();

		if (l_valB.Count > 0)
		{
			return l_paths[l_valA.IndexOf(l_valB[0])];
		}
		else
		{
			return Vector3.zero;
		}
	}

	/// <summary>
	/// Projects vPoint onto segment AB and clamps the result to the ends. With A at (0,0,0), B at
	/// (10,0,0) and P at (4,0,3), t is 4 and the result is (4,0,0); any P with negative t returns
	/// A. If A equals B, the direction is zero, t is 0, and A is returned.
	/// </summary>
	static Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint)
	{
		Vector3 vVector1 = vPoint - vA;
		Vector3 vVector2 = (vB - vA).normalized;

		float d = Vector3.Distance(vA, vB);
		float t = Vector3.Dot(vVector2, vVector1);
		if (t <= 0)
			return vA;

		if (t >= d)
			return vB;

		Vector3 vVector3 = vVector2 * t;
		Vector3 vClosestPoint = vA + vVector3;
		return vClosestPoint;
	}

	#region ##### RANDOM FUNCTIONS #####
	static float GetRangeFloat(System.Random random, Vector2 inp)
	{
		// This is a uniform float between inp.x and inp.y.
		return inp.x + ((float)random.NextDouble() * (inp.y - inp.x));
	}

	static int GetRangeInt(System.Random random, Vector2 inp)
	{
		// Next excludes its upper bound, so the + 1 makes inp.y possible; (1, 3) yields 1, 2 or 3.
		// Fractional bounds are truncated.
		return random.Next((int)inp.x, (int)inp.y + 1);
	}

	static bool GetBool(System.Random random, float chance)
	{
		// This is true with probability chance: never when chance is 0 or below, always when it is
		// 1 or above.
		return random.NextDouble() < chance;
	}
	#endregion ---------------
}
