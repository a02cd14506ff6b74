/*
 * Holds fixed build details as constants and a build timestamp. Age is measured from that
 * timestamp.
 */
using System;
using UnityEngine;


/// <summary>
/// This class contains properties that are filled automatically by the build system.
///
/// Warning:
/// Any change you make inside this class will be overwritten by the build system.
/// </summary>
public static class Version
{
	public const string name = "EAST2WEST-3";
	public const string version = "1.0.1";
	public const string identifier = "com.solnofen.insideout";
	public const string scriptSymbols = "UNITY_ANDROID";
    public static DateTime date = new DateTime(2017, 8, 22, 10, 17, 11);
    /// <summary>
    /// Recomputed on every read against the local clock, so it is negative if that clock is earlier
    /// than the build time.
    /// </summary>
    public static TimeSpan age { get { return DateTime.Now.Subtract( date ); } }
}
