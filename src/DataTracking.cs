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

	public void Track(params string[] values)
	{
		Umeng.GA.Event(eventLabel, Attributes(values));

		if (isTimed)
		{
			timeStarted = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// A timed event is sent again with the whole seconds since its Track; any other is sent as
	/// Track sends it.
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
