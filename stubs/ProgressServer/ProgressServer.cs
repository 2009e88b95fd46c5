// Stand-in for the game's progress server and the Facebook graph, written from the game's calls
// (ProgressAuthenticatorAmazon, ProgressionRetrieverFromWWWFactory, the PostToAmazon* posters,
// AmazonProgressResponseDecoder, FriendLoaderFacebook, FacebookGetProfileData,
// FacebookGetProfilePictureJob, the permission jobs, FacebookPostActionJob and the Facebook
// stand-in in stubs/Plugins/Facebook.cs). One HttpListener on 127.0.0.1 serves both: the game
// reaches it through the settings GAME_PROGRESS_URL and FACEBOOK_GRAPH_URL, both set to BaseUrl.
// It keeps what it is sent (in memory, and in the JSON file named by PROGRESS_SERVER_DATA when that
// is set) and answers from it.
//
// Progress API (the paths are the factories' URL fields, put after GAME_PROGRESS_URL):
//   GET  auth?providerName=fb&providerUserId=ID&providerToken=TOKEN   sign-in: a session for a
//        Facebook token of that user -> {"AccessId","SecretKey","ExpiryTimeUtc"}
//   POST progress?playerId=fb.ID              a player's progress (body ignored) -> the layout that
//        AmazonProgressResponseDecoder reads, or null for a player the server does not know
//   POST progress/save    JSON {"PlayerId","MaxDistrict","MaxTower","MaxFloor","MaxEndless"}
//   POST progress/weekly  JSON {"PlayerId","MaxEndless","EnemiesKilled","PerksUsed"}
//   POST gift/send?targetPlayerId=fb.ID       a gift from the signed-in player into a free slot
//   POST gift/claim?slotId=1..3               hands the gift in that slot over, once
//   POST receipt          the receipt verifier (GAME_RECEIPT_URL = BaseUrl + "receipt"): refuses
//        every receipt, answering "InvalidReceipt" as ReceiptVerifier reads it
// Every request but sign-in and the receipt check carries the session in the headers X-Auth-Prov, X-Auth-ID, X-Auth-AID
// and X-Auth-SKey; a missing, wrong or expired session is answered 403.
//
// Graph API (paths as FB.API asks them, with access_token):
//   GET  me?fields=..., me/friends?fields=..., me/permissions, {id}/picture?type=...
//   POST me/{namespace}:{action}   an Open Graph action, recorded -> {"id"}
//   POST {appId}/activities         an app event (FB.PublishInstall), recorded
//
// Settings: PROGRESS_SERVER_PORT (Main's default port), PROGRESS_SERVER_FRIENDS (the players the
// graph knows besides the stand-in user, "id:name,id:name"; all of them are friends of each other),
// PROGRESS_SERVER_DATA (the JSON file that keeps the data across a restart).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class ProgressServer : IDisposable
{
	public const string PortSetting = "PROGRESS_SERVER_PORT";
	public const string FriendsSetting = "PROGRESS_SERVER_FRIENDS";
	public const string DataFileSetting = "PROGRESS_SERVER_DATA";

	// The values of the factories' URL fields (AmazonAuthenticatorUrl, AmazonWebServerURL, savePostURL).
	public const string AuthenticatePath = "auth";
	public const string LoadProgressPath = "progress";
	public const string SaveProgressPath = "progress/save";
	public const string SaveWeeklyProgressPath = "progress/weekly";
	public const string GiftSendPath = "gift/send";
	public const string GiftClaimPath = "gift/claim";
	public const string ReceiptPath = "receipt";

	private readonly HttpListener listener;
	private readonly Thread loop;
	private readonly ServerStore store;
	private readonly ProgressApi progressApi;
	private readonly GraphApi graphApi;

	private ProgressServer(HttpListener listener, int port, ServerStore store, GraphUsers users)
	{
		this.listener = listener;
		this.store = store;
		Port = port;
		BaseUrl = "http://127.0.0.1:" + port + "/";
		Log = TextWriter.Null;
		progressApi = new ProgressApi(store, users);
		graphApi = new GraphApi(store, users);
		loop = new Thread(Serve) { IsBackground = true, Name = "ProgressServer" };
		loop.Start();
	}

	public int Port { get; private set; }

	/// <summary>
	/// Ends with a slash: the value for GAME_PROGRESS_URL and FACEBOOK_GRAPH_URL.
	/// </summary>
	public string BaseUrl { get; private set; }

	/// <summary>
	/// Where each request is logged, one line each.
	/// </summary>
	public TextWriter Log { get; set; }

	/// <summary>
	/// Starts on the port given (0: a free one), with the friends and the data file named by the
	/// settings.
	/// </summary>
	public static ProgressServer Start(int port)
	{
		return Start(port, Environment.GetEnvironmentVariable(FriendsSetting), Environment.GetEnvironmentVariable(DataFileSetting));
	}

	/// <summary>
	/// friends: "id:name,id:name" (may be null); dataFile: the JSON file to keep the data in, or null
	/// to keep it in memory only.
	/// </summary>
	public static ProgressServer Start(int port, string friends, string dataFile)
	{
		ServerStore store = new ServerStore(dataFile);
		GraphUsers users = new GraphUsers(friends);
		for (int attempt = 0; ; attempt++)
		{
			int chosen = port != 0 ? port : FreePort();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
			listener.Prefixes.Add("http://localhost:" + chosen + "/");
			try
			{
				listener.Start();
				return new ProgressServer(listener, chosen, store, users);
			}
			catch (HttpListenerException)
			{
				listener.Close();
				if (port != 0 || attempt >= 10)
				{
					throw;
				}
			}
		}
	}

	/// <summary>
	/// The Open Graph actions posted so far, oldest first: "id", "user", "action" and the posted
	/// fields.
	/// </summary>
	public List<Dictionary<string, string>> PostedActions()
	{
		lock (store)
		{
			List<Dictionary<string, string>> actions = new List<Dictionary<string, string>>();
			foreach (GraphAction action in store.Data.Actions)
			{
				Dictionary<string, string> entry = new Dictionary<string, string>(action.Fields);
				entry["id"] = action.Id;
				entry["user"] = action.UserId;
				entry["action"] = action.Action;
				actions.Add(entry);
			}
			return actions;
		}
	}

	public void Dispose()
	{
		// Close alone: after a Stop, the listener's second release of its prefixes binds the port
		// again, and fails once another server has taken it.
		listener.Close();
		loop.Join(TimeSpan.FromSeconds(5));
	}

	private static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				return;
			}
			Answer(context);
		}
	}

	private void Answer(HttpListenerContext context)
	{
		Reply reply;
		try
		{
			Request request = Request.Read(context.Request);
			lock (store)
			{
				reply = progressApi.Handle(request) ?? graphApi.Handle(request);
			}
		}
		catch (Exception e)
		{
			reply = Reply.Text(500, e.Message);
		}
		try
		{
			context.Response.StatusCode = reply.Status;
			context.Response.ContentType = reply.ContentType;
			context.Response.ContentLength64 = reply.Body.Length;
			context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
			context.Response.Close();
		}
		catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
		{
		}
		Log.WriteLine("[progress-server] " + context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + reply.Status);
		Log.Flush();
	}
}

/// <summary>
/// One request: the path without its leading slash, the query and the posted form fields decoded.
/// </summary>
internal sealed class Request
{
	public string Method;
	public string Path;
	public Dictionary<string, string> Query;
	public Dictionary<string, string> Form;
	public byte[] Body;
	public System.Collections.Specialized.NameValueCollection Headers;

	public static Request Read(HttpListenerRequest raw)
	{
		MemoryStream body = new MemoryStream();
		if (raw.HasEntityBody)
		{
			raw.InputStream.CopyTo(body);
		}
		Request request = new Request
		{
			Method = raw.HttpMethod.ToUpperInvariant(),
			Path = Uri.UnescapeDataString(raw.Url.AbsolutePath).Trim('/'),
			Query = ParseFields(raw.Url.Query.TrimStart('?')),
			Body = body.ToArray(),
			Headers = raw.Headers
		};
		bool isForm = raw.ContentType != null && raw.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase);
		request.Form = isForm ? ParseFields(Encoding.UTF8.GetString(request.Body)) : new Dictionary<string, string>();
		return request;
	}

	/// <summary>
	/// The query's value for name, else the form's; null when neither has it.
	/// </summary>
	public string Field(string name)
	{
		string value;
		if (Query.TryGetValue(name, out value) || Form.TryGetValue(name, out value))
		{
			return value;
		}
		return null;
	}

	private static Dictionary<string, string> ParseFields(string text)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int equals = pair.IndexOf('=');
			string name = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
			string value = equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
			fields[name] = value;
		}
		return fields;
	}
}

internal sealed class Reply
{
	public int Status;
	public string ContentType;
	public byte[] Body;

	public static Reply Json(int status, object value)
	{
		return new Reply { Status = status, ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(System.Text.Json.JsonSerializer.Serialize(value)) };
	}

	public static Reply Text(int status, string text)
	{
		return new Reply { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
	}

	public static Reply Png(byte[] image)
	{
		return new Reply { Status = 200, ContentType = "image/png", Body = image };
	}
}
