using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own PlayerPrefs folder, frame 0 and the fixed
/// random seed.
/// </summary>
public abstract class TestBase : IDisposable
{
	protected readonly string dataPath;

	protected TestBase()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset(dataPath);
		// The ad wrapper keeps its caching clocks in statics; a new run of the game starts them
		// anew, and so does each test.
		foreach (string clock in new[] { "cachingInterstitials", "cachingRewardVideos" })
		{
			typeof(CALVAVEX_Ads).GetField(clock, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1000f);
		}
	}

	/// <summary>
	/// Answers one request on a free loopback port with that text; the task gives the request's body.
	/// </summary>
	protected static Task<string> AnswerOnce(string text, out string url)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		return Task.Run(() =>
		{
			HttpListenerContext context = listener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			context.Response.Close(Encoding.UTF8.GetBytes(text), false);
			listener.Close();
			return body;
		});
	}

	public virtual void Dispose()
	{
		EngineHost.Reset(dataPath);
		try
		{
			Directory.Delete(dataPath, true);
		}
		catch (IOException)
		{
		}
	}
}
