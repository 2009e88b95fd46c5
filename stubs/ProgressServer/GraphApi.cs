// Stand-in for the game's progress server and the Facebook graph, written from the game's calls:
// the graph part. The users it knows are the stand-in user that stubs/Plugins/Facebook.cs signs in
// and the players of the seed list (PROGRESS_SERVER_FRIENDS, "id:name,id:name"); every one of them
// is a friend of every other and has the game installed. An access token belongs to the user whose
// id follows its last "ZZ", the form the Facebook stand-in hands out ("STANDIN0001ZZ" + user id).
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class GraphUsers
{
	public const string StandInUserId = "100000000000001";
	public const string StandInUserName = "Stand-in Player";

	// Granted to every user: the Facebook stand-in grants each scope the game asks for.
	private static readonly string[] GrantedPermissions = { "installed", "basic_info", "publish_actions" };

	private readonly List<KeyValuePair<string, string>> users = new List<KeyValuePair<string, string>>();

	public GraphUsers(string seedList)
	{
		foreach (string entry in (seedList ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			int colon = entry.IndexOf(':');
			string id = (colon < 0 ? entry : entry.Substring(0, colon)).Trim();
			string name = colon < 0 ? id : entry.Substring(colon + 1).Trim();
			if (id.Length > 0 && !IsKnown(id))
			{
				users.Add(new KeyValuePair<string, string>(id, name));
			}
		}
		if (!IsKnown(StandInUserId))
		{
			users.Insert(0, new KeyValuePair<string, string>(StandInUserId, StandInUserName));
		}
	}

	public bool IsKnown(string id)
	{
		return users.Any(user => user.Key == id);
	}

	public string NameOf(string id)
	{
		return users.First(user => user.Key == id).Value;
	}

	public IEnumerable<string> Permissions
	{
		get { return GrantedPermissions; }
	}

	/// <summary>
	/// Every other known user, in the seed list's order.
	/// </summary>
	public IEnumerable<KeyValuePair<string, string>> FriendsOf(string id)
	{
		return users.Where(user => user.Key != id);
	}

	/// <summary>
	/// The known user the token belongs to, or null.
	/// </summary>
	public string UserOfToken(string token)
	{
		if (string.IsNullOrEmpty(token))
		{
			return null;
		}
		int mark = token.LastIndexOf("ZZ", StringComparison.Ordinal);
		string id = mark < 0 ? null : token.Substring(mark + 2);
		return id != null && IsKnown(id) ? id : null;
	}
}

internal sealed class GraphApi
{
	private readonly ServerStore store;
	private readonly GraphUsers users;

	public GraphApi(ServerStore store, GraphUsers users)
	{
		this.store = store;
		this.users = users;
	}

	public Reply Handle(Request request)
	{
		string[] parts = request.Path.Split('/', StringSplitOptions.RemoveEmptyEntries);
		string token = request.Field("access_token");
		string tokenUser = users.UserOfToken(token);
		if (!string.IsNullOrEmpty(token) && tokenUser == null)
		{
			return Error(400, "Invalid OAuth access token.", 190);
		}
		if (parts.Length == 0 || parts.Length > 2)
		{
			return Error(404, "Unknown path: /" + request.Path, 2500);
		}

		if (parts.Length == 2 && parts[1] == "activities" && request.Method == "POST" && !users.IsKnown(parts[0]) && parts[0] != "me")
		{
			return PostAppEvent(parts[0], tokenUser, request);
		}

		string subject = parts[0] == "me" ? tokenUser : parts[0];
		if (subject == null)
		{
			return Error(400, "An active access token must be used to query information about the current user.", 2500);
		}
		if (!users.IsKnown(subject))
		{
			return Error(404, "Unknown user: " + subject, 803);
		}

		if (parts.Length == 1 && request.Method == "GET")
		{
			return Profile(subject, request.Field("fields"));
		}
		if (parts.Length == 2 && parts[1] == "picture" && request.Method == "GET")
		{
			return Picture(subject, request.Field("type"));
		}
		// The rest is the signed-in user's own.
		if (tokenUser == null || subject != tokenUser)
		{
			return Error(400, "An access token of this user is required.", 200);
		}
		if (parts[1] == "friends" && request.Method == "GET")
		{
			return Friends(subject, request.Field("fields"));
		}
		if (parts[1] == "permissions" && request.Method == "GET")
		{
			return Reply.Json(200, new Dictionary<string, object> { { "data", new List<object> { users.Permissions.ToDictionary(permission => permission, permission => (object)1) } } });
		}
		if (parts[1].Contains(':') && request.Method == "POST")
		{
			return PostAction(subject, parts[1], request);
		}
		return Error(404, "Unknown path: " + request.Method + " /" + request.Path, 2500);
	}

	private Reply Profile(string id, string fields)
	{
		List<string> asked = Fields(fields, "id", "name");
		Dictionary<string, object> profile = new Dictionary<string, object> { { "id", id } };
		if (asked.Contains("name"))
		{
			profile["name"] = users.NameOf(id);
		}
		return Reply.Json(200, profile);
	}

	private Reply Friends(string id, string fields)
	{
		List<string> asked = Fields(fields, "id", "name");
		List<object> data = new List<object>();
		foreach (KeyValuePair<string, string> friend in users.FriendsOf(id))
		{
			Dictionary<string, object> entry = new Dictionary<string, object> { { "id", friend.Key } };
			if (asked.Contains("name"))
			{
				entry["name"] = friend.Value;
			}
			if (asked.Contains("installed"))
			{
				entry["installed"] = true;
			}
			data.Add(entry);
		}
		return Reply.Json(200, new Dictionary<string, object> { { "data", data } });
	}

	private static Reply Picture(string id, string type)
	{
		int size = type == "normal" ? 100 : type == "large" ? 200 : 50;
		return Reply.Png(Png.Solid(size, size, id));
	}

	private Reply PostAction(string userId, string action, Request request)
	{
		// Facebook hands out its own ids for posted actions; here an id is the count of stored
		// posts plus one, as six digits, followed by the user id. With two posts already stored,
		// the user 100000000000001 gets 000003100000000000001.
		GraphAction posted = new GraphAction
		{
			Id = (store.Data.Actions.Count + store.Data.AppEvents.Count + 1).ToString("D6") + userId,
			UserId = userId,
			Action = action,
			Fields = Posted(request),
			PostedAt = DateTime.UtcNow
		};
		store.Data.Actions.Add(posted);
		store.Save();
		return Reply.Json(200, new Dictionary<string, object> { { "id", posted.Id } });
	}

	private Reply PostAppEvent(string appId, string userId, Request request)
	{
		store.Data.AppEvents.Add(new AppEvent { AppId = appId, UserId = userId, Fields = Posted(request), PostedAt = DateTime.UtcNow });
		store.Save();
		return Reply.Json(200, new Dictionary<string, object> { { "success", true } });
	}

	/// <summary>
	/// The posted fields, less the access token.
	/// </summary>
	private static Dictionary<string, string> Posted(Request request)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>(request.Form);
		fields.Remove("access_token");
		return fields;
	}

	private static List<string> Fields(string fields, params string[] byDefault)
	{
		return string.IsNullOrEmpty(fields) ? byDefault.ToList() : fields.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
	}

	private static Reply Error(int status, string message, int code)
	{
		return Reply.Json(status, new Dictionary<string, object>
		{
			{ "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" }, { "code", code } } }
		});
	}
}
