// Stand-in for the game's config, time and gift-code web server: a plain replacement written for
// this project from its callers (Server_Miririo, CALVAVEX_Ads.CheckAdConfigServer). It serves the
// files of its data/www folder (copied next to this assembly as ConfigServerData/www) on 127.0.0.1,
// the current time at /datetime.php and gift-code checks at /op/index.php/Api/Excode/verify from
// data/giftcodes.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class ConfigServer : IDisposable
{
	const string VerifyPath = "/op/index.php/Api/Excode/verify";
	const string TimePath = "/datetime.php";
	const string ServerToken = "{server}";

	HttpListener listener;
	string dataFolder;
	string wwwFolder;

	/// <summary>"http://127.0.0.1:PORT", with no trailing slash.</summary>
	public string BaseUrl { get; }

	ConfigServer(HttpListener listener, int port)
	{
		this.listener = listener;
		BaseUrl = "http://127.0.0.1:" + port;
		string folder = Path.GetDirectoryName(typeof(ConfigServer).Assembly.Location);
		if (string.IsNullOrEmpty(folder))
		{
			folder = AppContext.BaseDirectory;
		}
		dataFolder = Path.Combine(folder, "ConfigServerData");
		wwwFolder = Path.GetFullPath(Path.Combine(dataFolder, "www"));
	}

	/// <summary>
	/// Finds a free loopback port, starts listening on it and serves requests in the background
	/// until Dispose.
	/// </summary>
	public static ConfigServer Start()
	{
		for (int attempt = 0; ; attempt++)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			try
			{
				listener.Start();
			}
			catch (HttpListenerException)
			{
				// Another process took the port between the probe and the start.
				listener.Close();
				if (attempt >= 10)
				{
					throw;
				}
				continue;
			}
			ConfigServer server = new ConfigServer(listener, port);
			Task.Run(server.Serve);
			return server;
		}
	}

	public void Dispose()
	{
		if (listener.IsListening)
		{
			listener.Stop();
		}
		listener.Close();
	}

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				if (!listener.IsListening)
				{
					// Stopped by Dispose.
					return;
				}
				continue;
			}
			_ = Task.Run(() => Answer(context));
		}
	}

	void Answer(HttpListenerContext context)
	{
		HttpListenerResponse response = context.Response;
		try
		{
			Handle(context.Request, response);
		}
		catch (Exception e)
		{
			try
			{
				Send(response, 500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(e.Message));
			}
			catch (Exception)
			{
			}
		}
		finally
		{
			try
			{
				response.Close();
			}
			catch (Exception)
			{
			}
		}
	}

	void Handle(HttpListenerRequest request, HttpListenerResponse response)
	{
		string path = request.RawUrl ?? "/";
		int query = path.IndexOf('?');
		if (query >= 0)
		{
			path = path.Substring(0, query);
		}
		path = Uri.UnescapeDataString(path);
		// The game's exchange address holds "//op": doubled slashes are collapsed.
		while (path.Contains("//"))
		{
			path = path.Replace("//", "/");
		}

		if (request.HttpMethod == "POST" && path == VerifyPath)
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			string code = HttpUtility.ParseQueryString(body)["code"];
			SendText(response, 200, "application/json; charset=utf-8", Verify(code));
			return;
		}
		if (request.HttpMethod != "GET")
		{
			SendNotFound(response);
			return;
		}
		if (path == TimePath)
		{
			SendText(response, 200, "text/plain; charset=utf-8", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
			return;
		}

		string file = Path.GetFullPath(Path.Combine(wwwFolder, path.TrimStart('/')));
		if (!file.StartsWith(wwwFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
		{
			SendNotFound(response);
			return;
		}
		string extension = Path.GetExtension(file).ToLowerInvariant();
		if (extension == ".json")
		{
			SendText(response, 200, "application/json; charset=utf-8", File.ReadAllText(file).Replace(ServerToken, BaseUrl));
		}
		else if (extension == ".txt")
		{
			SendText(response, 200, "text/plain; charset=utf-8", File.ReadAllText(file).Replace(ServerToken, BaseUrl));
		}
		else if (extension == ".png")
		{
			Send(response, 200, "image/png", File.ReadAllBytes(file));
		}
		else
		{
			Send(response, 200, "application/octet-stream", File.ReadAllBytes(file));
		}
	}

	/// <summary>
	/// Looks the code up in data/giftcodes.json; Server_Miririo.Gift_GetPid reads errorcode and,
	/// when it is "0", reward_type and reward_num.
	/// </summary>
	string Verify(string code)
	{
		Dictionary<string, string> answer = new Dictionary<string, string>();
		using (JsonDocument codes = JsonDocument.Parse(File.ReadAllText(Path.Combine(dataFolder, "giftcodes.json"))))
		{
			JsonElement reward;
			if (!string.IsNullOrEmpty(code) && codes.RootElement.TryGetProperty(code.Trim(), out reward))
			{
				answer["errorcode"] = "0";
				answer["reward_type"] = reward.GetProperty("reward_type").GetString();
				answer["reward_num"] = reward.GetProperty("reward_num").GetString();
			}
			else
			{
				answer["errorcode"] = "1";
				answer["errmsg"] = "invalid code";
			}
		}
		return JsonSerializer.Serialize(answer);
	}

	static void SendNotFound(HttpListenerResponse response)
	{
		SendText(response, 404, "text/plain; charset=utf-8", "not found");
	}

	static void SendText(HttpListenerResponse response, int status, string contentType, string text)
	{
		Send(response, status, contentType, new UTF8Encoding(false).GetBytes(text));
	}

	static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
	{
		response.StatusCode = status;
		response.ContentType = contentType;
		response.ContentLength64 = body.Length;
		response.OutputStream.Write(body, 0, body.Length);
	}
}
