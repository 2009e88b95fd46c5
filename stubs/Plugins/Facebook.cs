// Stand-in for the Facebook SDK for Unity (namespace Facebook: FB, FBResult, the delegates, HttpMethod
// and Facebook.MiniJSON), written from the game's calls (FacebookMobileIntegration and the Facebook*Job
// classes). A plain sign-in on this machine: Login succeeds at once as a fixed stand-in user with a
// generated access token, and Logout clears them. Graph calls (API, PublishInstall) are real HTTP
// requests to the graph host named by the setting FACEBOOK_GRAPH_URL (for example
// http://127.0.0.1:PORT/), with the access token added as the SDK adds it; when the setting is unset
// the callback gets an error saying so. Dialogs (Feed, AppRequest) are recorded in FB.Feeds and
// FB.AppRequests, logged, and answered as sent. Init's callback comes on the next frame, as the SDK's
// does; the other callbacks come at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isGameShown);

	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST
	}

	public class FBResult
	{
		internal FBResult(string text, string error, Texture2D texture)
		{
			Text = text;
			Error = error;
			Texture = texture;
		}

		public string Text { get; private set; }
		public string Error { get; private set; }
		public Texture2D Texture { get; private set; }
	}

	public static class FB
	{
		public const string StandInUserId = "100000000000001";
		public const string GraphUrlSetting = "FACEBOOK_GRAPH_URL";
		const string NoGraphHost = "no Facebook graph host is configured (set " + GraphUrlSetting + ")";

		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		static string appId = "";
		static int logins;

		// The dialogs the game opened, with the SDK's parameter names as keys.
		public static readonly List<Dictionary<string, string>> Feeds = new List<Dictionary<string, string>>();
		public static readonly List<Dictionary<string, string>> AppRequests = new List<Dictionary<string, string>>();

		public static bool IsLoggedIn { get; private set; }
		public static string UserId { get; private set; } = "";
		public static string AccessToken { get; private set; } = "";

		/// <summary>
		/// The cookie, logging, status, xfbml and frictionlessRequests flags are ignored, and
		/// onHideUnity is never called, whereas the SDK calls it when the game is hidden or shown
		/// again.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests, HideUnityDelegate onHideUnity)
		{
			FB.appId = appId ?? "";
			Debug.Log("[facebook] init app " + appId);
			if (onInitComplete != null)
			{
				NextFrame.Post(() => onInitComplete());
			}
		}

		/// <summary>
		/// The scope is echoed back as fully granted whatever it holds, while the SDK's login can
		/// be cancelled or refused.
		/// </summary>
		public static void Login(string scope, FacebookDelegate callback)
		{
			logins++;
			IsLoggedIn = true;
			UserId = StandInUserId;
			AccessToken = "STANDIN" + logins.ToString("D4") + "ZZ" + StandInUserId;
			Debug.Log("[facebook] login as " + UserId + " (scope " + scope + ")");
			string text = global::MiniJSON.Json.Serialize(new Dictionary<string, object>
			{
				{ "is_logged_in", true },
				{ "user_id", UserId },
				{ "access_token", AccessToken },
				{ "granted_scopes", scope ?? "" }
			});
			Answer(callback, new FBResult(text, null, null));
		}

		public static void Logout()
		{
			Debug.Log("[facebook] logout");
			IsLoggedIn = false;
			UserId = "";
			AccessToken = "";
		}

		/// <summary>
		/// Always answers with empty text, as if the game had not been opened from a deep link,
		/// however it was launched.
		/// </summary>
		public static void GetDeepLink(FacebookDelegate callback)
		{
			Answer(callback, new FBResult("", null, null));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
		{
			Answer(callback, Graph(query, method, formData));
		}

		public static void PublishInstall(FacebookDelegate callback)
		{
			Dictionary<string, string> form = new Dictionary<string, string> { { "event", "MOBILE_APP_INSTALL" } };
			Answer(callback, Graph("/" + appId + "/activities", HttpMethod.POST, form));
		}

		/// <summary>
		/// The properties argument is dropped: it is neither recorded in FB.Feeds nor logged,
		/// unlike the SDK, which passes it to the feed dialog.
		/// </summary>
		public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
		{
			Dictionary<string, string> feed = new Dictionary<string, string>
			{
				{ "toId", toId },
				{ "link", link },
				{ "linkName", linkName },
				{ "linkCaption", linkCaption },
				{ "linkDescription", linkDescription },
				{ "picture", picture },
				{ "mediaSource", mediaSource },
				{ "actionName", actionName },
				{ "actionLink", actionLink },
				{ "reference", reference }
			};
			Feeds.Add(feed);
			Debug.Log("[facebook] feed " + global::MiniJSON.Json.Serialize(feed));
			string text = global::MiniJSON.Json.Serialize(new Dictionary<string, object> { { "id", UserId + "_" + Feeds.Count } });
			Answer(callback, new FBResult(text, null, null));
		}

		/// <summary>
		/// No dialog opens, so when to is null nobody is picked and the answer's to list is empty,
		/// where the SDK's dialog lets the user choose recipients.
		/// </summary>
		public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
		{
			Dictionary<string, string> request = new Dictionary<string, string>
			{
				{ "message", message },
				{ "to", to == null ? "" : string.Join(",", to) },
				{ "filters", filters },
				{ "excludeIds", excludeIds == null ? "" : string.Join(",", excludeIds) },
				{ "maxRecipients", maxRecipients.HasValue ? maxRecipients.Value.ToString() : "" },
				{ "data", data },
				{ "title", title }
			};
			AppRequests.Add(request);
			Debug.Log("[facebook] app request " + global::MiniJSON.Json.Serialize(request));
			string text = global::MiniJSON.Json.Serialize(new Dictionary<string, object>
			{
				{ "request", "standin-request-" + AppRequests.Count },
				{ "to", to == null ? new List<string>() : to.ToList() }
			});
			Answer(callback, new FBResult(text, null, null));
		}

		static void Answer(FacebookDelegate callback, FBResult result)
		{
			if (callback != null)
			{
				callback(result);
			}
		}

		static FBResult Graph(string query, HttpMethod method, Dictionary<string, string> formData)
		{
			string host = Environment.GetEnvironmentVariable(GraphUrlSetting);
			if (string.IsNullOrEmpty(host))
			{
				Debug.Log("[facebook] " + method + " " + query + ": " + NoGraphHost);
				return new FBResult("", NoGraphHost, null);
			}
			Dictionary<string, string> fields = formData == null ? new Dictionary<string, string>() : new Dictionary<string, string>(formData);
			if (IsLoggedIn && !fields.ContainsKey("access_token") && !query.Contains("access_token="))
			{
				fields["access_token"] = AccessToken;
			}
			string url = host.TrimEnd('/') + "/" + query.TrimStart('/');
			HttpRequestMessage request;
			if (method == HttpMethod.GET)
			{
				if (fields.Count > 0)
				{
					url += (url.Contains("?") ? "&" : "?") + string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
				}
				request = new HttpRequestMessage(System.Net.Http.HttpMethod.Get, url);
			}
			else
			{
				request = new HttpRequestMessage(System.Net.Http.HttpMethod.Post, url);
				request.Content = new FormUrlEncodedContent(fields);
			}
			try
			{
				using (request)
				using (HttpResponseMessage response = http.Send(request))
				{
					MemoryStream body = new MemoryStream();
					response.Content.ReadAsStream().CopyTo(body);
					byte[] bytes = body.ToArray();
					string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					Debug.Log("[facebook] " + method + " " + query + ": " + (int)response.StatusCode);
					return new FBResult(Encoding.UTF8.GetString(bytes), error, ImageOf(bytes));
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is IOException || e is InvalidOperationException)
			{
				Debug.Log("[facebook] " + method + " " + query + ": " + e.Message);
				return new FBResult("", e.Message, null);
			}
		}

		// A texture of the picture's size for a PNG, GIF or JPEG body (pixels are not decoded); null otherwise.
		static Texture2D ImageOf(byte[] bytes)
		{
			int width = 0;
			int height = 0;
			if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
				height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
			}
			else if (bytes.Length >= 10 && bytes[0] == 'G' && bytes[1] == 'I' && bytes[2] == 'F')
			{
				width = bytes[6] | (bytes[7] << 8);
				height = bytes[8] | (bytes[9] << 8);
			}
			else if (bytes.Length >= 4 && bytes[0] == 0xFF && bytes[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < bytes.Length && bytes[i] == 0xFF)
				{
					byte marker = bytes[i + 1];
					int length = (bytes[i + 2] << 8) | bytes[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (bytes[i + 5] << 8) | bytes[i + 6];
						width = (bytes[i + 7] << 8) | bytes[i + 8];
						break;
					}
					i += 2 + length;
				}
			}
			return width > 0 && height > 0 ? new Texture2D(width, height) : null;
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}
	}
}
