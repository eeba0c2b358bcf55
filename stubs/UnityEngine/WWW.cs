// Stands in for the engine's WWW and WWWForm: real HTTP requests through System.Net.Http.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		readonly Task<HttpResponseMessage> request;
		byte[] data;
		string failure;
		bool finished;

		public WWW(string url)
		{
			request = client.GetAsync(new Uri(url));
		}

		public WWW(string url, WWWForm form)
		{
			request = client.PostAsync(new Uri(url), new FormUrlEncodedContent(form.fields));
		}

		internal bool Wait(float seconds)
		{
			if (!request.IsCompleted)
				try { request.Wait(TimeSpan.FromSeconds(seconds)); } catch (Exception) { }
			return isDone;
		}

		internal bool isDone
		{
			get
			{
				if (finished) return true;
				if (!request.IsCompleted) return false;
				if (request.IsFaulted || request.IsCanceled)
				{
					Exception e = request.Exception == null ? null : request.Exception.GetBaseException();
					failure = e == null ? "Request cancelled" : e.Message;
					data = new byte[0];
				}
				else
				{
					HttpResponseMessage r = request.Result;
					data = r.Content.ReadAsByteArrayAsync().Result;
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				finished = true;
				return true;
			}
		}

		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(data) : ""; } }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// The encoding argument is ignored here; Unity's WWWForm encodes the value with it.
		/// </summary>
		public void AddField(string fieldName, string value, Encoding e) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
