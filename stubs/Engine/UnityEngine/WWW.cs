// Stand-in for Unity's WWW and WWWForm: a plain replacement making real HTTP requests with
// HttpClient. A coroutine that yields a WWW resumes on its next turn with the answer in hand, so
// runs repeat frame for frame; a failure sets error.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string failure;
		bool finished;

		public WWW(string url)
		{
			request = Send(() => client.GetAsync(url));
		}

		public WWW(string url, WWWForm form)
		{
			request = Send(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields)));
		}

		static Task<HttpResponseMessage> Send(Func<Task<HttpResponseMessage>> start)
		{
			try
			{
				return start();
			}
			catch (Exception e)
			{
				return Task.FromException<HttpResponseMessage>(e);
			}
		}

		internal void WaitUntilDone()
		{
			if (finished)
			{
				return;
			}
			finished = true;
			try
			{
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode)
				{
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = (e.InnerException ?? e).Message;
				body = new byte[0];
			}
		}

		public bool isDone
		{
			get { return finished || request.IsCompleted; }
		}

		public string error
		{
			get
			{
				if (!isDone)
				{
					return null;
				}
				WaitUntilDone();
				return failure;
			}
		}

		public byte[] bytes
		{
			get
			{
				// Blocks the calling thread until the response has arrived, even before isDone is
				// true, unlike Unity's WWW, which logs a warning and returns an empty array while
				// a download is still in progress.
				WaitUntilDone();
				return body;
			}
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(8, 8);
				tex.LoadImage(bytes);
				return tex;
			}
		}
	}
}
