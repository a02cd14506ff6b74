// Stand-in for the Umeng analytics SDK's Unity plugin (Umeng.GA and Umeng.Analytics).
// A plain replacement written for this project from the callers: each report is written to the log
// through UnityEngine.Debug.Log and kept in Analytics.Reports; nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Umeng
{
	public static class Analytics
	{
		static readonly List<string> reports = new List<string>();
		static readonly object gate = new object();

		/// <summary>Every line reported so far, oldest first (a copy taken when read).</summary>
		public static IReadOnlyList<string> Reports
		{
			get
			{
				lock (gate)
				{
					return reports.ToArray();
				}
			}
		}

		/// <summary>Forgets the reports kept so far.</summary>
		public static void ClearReports()
		{
			lock (gate)
			{
				reports.Clear();
			}
		}

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Report("StartWithAppKeyAndChannelId appKey=" + appKey + ", channelId=" + channelId);
		}

		public static void SetLogEnabled(bool value)
		{
			Report("SetLogEnabled " + value);
		}

		public static void onPause()
		{
			Report("onPause");
		}

		public static void onResume()
		{
			Report("onResume");
		}

		public static void onKillProcess()
		{
			Report("onKillProcess");
		}

		internal static void Report(string text)
		{
			string line = "Umeng: " + text;
			lock (gate)
			{
				reports.Add(line);
			}
			UnityEngine.Debug.Log(line);
		}

		internal static string Number(double value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	public static class GA
	{
		/// <summary>The store or channel that a payment went through.</summary>
		public enum PaySource
		{
			yxbbg,
			yxxiaomi,
			yxhuawei,
			yx360,
			yxuc,
			yxwdj,
			yxyouku,
			yxyyb1,
			yxqqllq,
			yxqqgj,
			yxanzhi,
			yxkupai,
			yxmeizu,
			yxtaptap,
			yxoppo,
			yxjinli,
			test1,
			test2
		}

		public static void StartLevel(string level)
		{
			Analytics.Report("StartLevel " + level);
		}

		public static void FinishLevel(string level)
		{
			Analytics.Report("FinishLevel " + level);
		}

		public static void Use(string item, int amount, double price)
		{
			Analytics.Report("Use " + item + " " + amount + " " + Analytics.Number(price));
		}

		public static void Pay(double cash, PaySource source, string item, int amount, double price)
		{
			Analytics.Report("Pay " + Analytics.Number(cash) + " " + source + " " + item + " " + amount + " " + Analytics.Number(price));
		}

		public static void Event(string eventId)
		{
			Analytics.Report("Event " + eventId);
		}

		public static void Event(string eventId, Dictionary<string, string> attributes)
		{
			Analytics.Report("Event " + eventId + " " + Attributes(attributes));
		}

		public static void Event(string eventId, Dictionary<string, string> attributes, int value)
		{
			Analytics.Report("Event " + eventId + " " + Attributes(attributes) + " " + value);
		}

		/// <summary>The attributes in the dictionary's own order, e.g. "{a=1, b=x}".</summary>
		static string Attributes(Dictionary<string, string> attributes)
		{
			StringBuilder text = new StringBuilder("{");
			if (attributes != null)
			{
				bool first = true;
				foreach (KeyValuePair<string, string> pair in attributes)
				{
					if (!first)
					{
						text.Append(", ");
					}
					text.Append(pair.Key).Append('=').Append(pair.Value);
					first = false;
				}
			}
			return text.Append('}').ToString();
		}
	}
}
