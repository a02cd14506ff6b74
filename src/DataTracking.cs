using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One analytics event; base of the DB.tracking rows. Each value passed is sent under the key at
/// the same place in keys. A timed event counts from its Track to its TrackEnd.
/// </summary>
public class DataTracking
{
	public string eventLabel;
	public bool isTimed;
	public string[] keys;

	private float timeStarted = 0f;

	/// <summary>
	/// A timed event only starts counting here; any other is sent at once.
	/// </summary>
	public void Track(params string[] values)
	{
		if (isTimed)
		{
			timeStarted = Time.realtimeSinceStartup;
		}
		else
		{
			Umeng.GA.Event(eventLabel, Attributes(values));
		}
	}

	/// <summary>
	/// A timed event is sent with the whole seconds since its Track; any other is sent as Track
	/// sends it.
	/// </summary>
	public void TrackEnd(params string[] values)
	{
		if (isTimed)
		{
			int seconds = (int)(Time.realtimeSinceStartup - timeStarted);
			Umeng.GA.Event(eventLabel, Attributes(values), seconds);
		}
		else
		{
			Umeng.GA.Event(eventLabel, Attributes(values));
		}
	}

	private Dictionary<string, string> Attributes(string[] values)
	{
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		for (int i = 0; i < keys.Length; i++)
		{
			attributes[keys[i]] = values[i];
		}
		return attributes;
	}
}
