// Stand-in for the studio's PMS analytics server: an HTTP receiver on 127.0.0.1 (started by the PlayFab stand-in) that
// prints one line per request that arrives ("[PMS] <customevent> ...") and answers 200.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace OutsideServices
{
	public static class AnalyticsReceiver
	{
		static HttpListener listener;
		static bool tried;

		/// <summary>Starts the receiver for the first analytics URL of the title data that points at 127.0.0.1.</summary>
		internal static void StartFor(Dictionary<string, string> titleData)
		{
			string config;
			if (tried || !titleData.TryGetValue("analytics_configs", out config)) return;
			using (JsonDocument doc = JsonDocument.Parse(config))
			{
				foreach (string key in new[] { "url_dev", "url_live" })
				{
					JsonElement url;
					Uri uri;
					if (doc.RootElement.TryGetProperty(key, out url) && Uri.TryCreate(url.GetString(), UriKind.Absolute, out uri) && uri.Host == "127.0.0.1")
					{
						Start(uri.Port);
						return;
					}
				}
			}
		}

		static void Start(int port)
		{
			tried = true;
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + port + "/");
			try { l.Start(); }
			catch (HttpListenerException e)
			{
				Console.WriteLine("[PMS] receiver: port " + port + " on 127.0.0.1 is not available (" + e.Message + "); going on without it");
				return;
			}
			listener = l;
			Task.Run(Serve);
		}

		static async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				Console.WriteLine("[PMS] " + Describe(body));
				byte[] answer = Encoding.UTF8.GetBytes("{\"status\":\"ok\"}");
				context.Response.StatusCode = 200;
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			}
		}

		/// <summary>The event's name and what identifies it, from the posted JSON (the raw text if it isn't JSON).</summary>
		static string Describe(string body)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(body))
				{
					JsonElement root = doc.RootElement;
					StringBuilder line = new StringBuilder(Text(root, "customevent"));
					foreach (string field in new[] { "eventnumber", "eventtype", "userid", "customeventdata" })
					{
						string value = Text(root, field);
						if (value != "") line.Append(' ').Append(field).Append('=').Append(value);
					}
					return line.ToString();
				}
			}
			catch (JsonException)
			{
				return body;
			}
		}

		static string Text(JsonElement root, string name)
		{
			JsonElement v;
			if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(name, out v)) return "";
			return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
		}
	}
}
