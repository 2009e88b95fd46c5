// Stand-in for the game's progress server and the Facebook graph, written from the game's calls:
// the progress part (sign-in, progress download and uploads, daily gifts). Answers are in the
// layout that AmazonProgressResponseDecoder and AmazonProgressResponseSubdataDecoder read: the
// lifetime progress, the gift flags (for the player's own record only) and "ServerTimeUtc" at the
// top level, the weekly endless runs in "Weekly" (this week's best and, as "Last*", last week's).
// Times are UTC without an offset, as the decoders assume. The server keeps the furthest floor and
// the best endless wave it is sent, and each week's best run (wave, then enemies killed, then fewest
// perks, the game's own leaderboard order); weeks are the game's, 168 hours from 2014-02-03 UTC.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;

internal sealed class ProgressApi
{
	private const string Provider = "fb";
	private const string TimeFormat = "yyyy-MM-ddTHH:mm:ss";
	private static readonly TimeSpan SessionLifetime = TimeSpan.FromHours(1);
	private static readonly DateTime WeekOne = new DateTime(2014, 2, 3, 0, 0, 0, DateTimeKind.Utc);
	private const double HoursInWeek = 168;

	private readonly ServerStore store;
	private readonly GraphUsers users;

	public ProgressApi(ServerStore store, GraphUsers users)
	{
		this.store = store;
		this.users = users;
	}

	/// <summary>
	/// Null for a path that is not the progress server's.
	/// </summary>
	public Reply Handle(Request request)
	{
		switch (request.Path)
		{
			case ProgressServer.AuthenticatePath:
				return request.Method == "GET" ? Authenticate(request) : NotAllowed();
			case ProgressServer.LoadProgressPath:
				return request.Method == "POST" ? Signed(request, LoadProgress) : NotAllowed();
			case ProgressServer.SaveProgressPath:
				return request.Method == "POST" ? Signed(request, SaveProgress) : NotAllowed();
			case ProgressServer.SaveWeeklyProgressPath:
				return request.Method == "POST" ? Signed(request, SaveWeeklyProgress) : NotAllowed();
			case ProgressServer.GiftSendPath:
				return request.Method == "POST" ? Signed(request, SendGift) : NotAllowed();
			case ProgressServer.GiftClaimPath:
				return request.Method == "POST" ? Signed(request, ClaimGift) : NotAllowed();
			case ProgressServer.ReceiptPath:
				// The receipt verifier: no receipt passes, for the stand-in billing signs none. The
				// answer is a ReceiptVerifyReturnCode name, as plain text.
				return request.Method == "POST" ? Reply.Text(200, "InvalidReceipt") : NotAllowed();
			default:
				return null;
		}
	}

	private Reply Authenticate(Request request)
	{
		string provider = request.Field("providerName");
		string userId = request.Field("providerUserId");
		string token = request.Field("providerToken");
		if (string.IsNullOrEmpty(provider) || string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(token))
		{
			return Reply.Text(400, "providerName, providerUserId and providerToken are required");
		}
		if (provider != Provider)
		{
			return Reply.Text(400, "unknown provider " + provider);
		}
		if (users.UserOfToken(token) != userId)
		{
			return Reply.Text(403, "the token is not a token of " + userId);
		}
		Session session = new Session
		{
			AccessId = RandomHex(8),
			SecretKey = RandomHex(16),
			Provider = provider,
			UserId = userId,
			ExpiryTimeUtc = DateTime.UtcNow + SessionLifetime
		};
		store.Data.Sessions[session.AccessId] = session;
		DropExpiredSessions();
		store.Player(session.PlayerId);
		store.Save();
		return Reply.Json(200, new Dictionary<string, object>
		{
			{ "AccessId", session.AccessId },
			{ "SecretKey", session.SecretKey },
			{ "ExpiryTimeUtc", session.ExpiryTimeUtc.ToString(TimeFormat, CultureInfo.InvariantCulture) }
		});
	}

	private Reply LoadProgress(Request request, Session session)
	{
		string playerId = request.Field("playerId");
		if (string.IsNullOrEmpty(playerId))
		{
			return Reply.Text(400, "playerId is required");
		}
		PlayerRecord player;
		if (!store.Data.Players.TryGetValue(playerId, out player))
		{
			return Reply.Json(200, null);
		}
		return Reply.Json(200, Describe(playerId, player, playerId == session.PlayerId));
	}

	private Reply SaveProgress(Request request, Session session)
	{
		Dictionary<string, int> values;
		Reply refusal = ReadUpload(request, session, out values, "MaxDistrict", "MaxTower", "MaxFloor", "MaxEndless");
		if (refusal != null)
		{
			return refusal;
		}
		PlayerRecord player = store.Player(session.PlayerId);
		LifetimeProgress kept = player.Lifetime;
		if (kept == null)
		{
			kept = new LifetimeProgress { MaxDistrict = values["MaxDistrict"], MaxTower = values["MaxTower"], MaxFloor = values["MaxFloor"], MaxEndless = values["MaxEndless"] };
			player.Lifetime = kept;
		}
		else
		{
			if (IsFurther(values["MaxDistrict"], values["MaxTower"], values["MaxFloor"], kept))
			{
				kept.MaxDistrict = values["MaxDistrict"];
				kept.MaxTower = values["MaxTower"];
				kept.MaxFloor = values["MaxFloor"];
			}
			kept.MaxEndless = Math.Max(kept.MaxEndless, values["MaxEndless"]);
		}
		store.Save();
		return Reply.Json(200, Describe(session.PlayerId, player, true));
	}

	private Reply SaveWeeklyProgress(Request request, Session session)
	{
		Dictionary<string, int> values;
		Reply refusal = ReadUpload(request, session, out values, "MaxEndless", "EnemiesKilled", "PerksUsed");
		if (refusal != null)
		{
			return refusal;
		}
		PlayerRecord player = store.Player(session.PlayerId);
		DateTime now = DateTime.UtcNow;
		int week = WeekOf(now);
		WeeklyProgress sent = new WeeklyProgress { MaxEndless = values["MaxEndless"], EnemiesKilled = values["EnemiesKilled"], PerksUsed = values["PerksUsed"], UpdatedAt = now };
		WeeklyProgress best;
		if (!player.Weeks.TryGetValue(week, out best) || IsBetter(sent, best))
		{
			player.Weeks[week] = sent;
		}
		foreach (int old in new List<int>(player.Weeks.Keys))
		{
			if (old < week - 1)
			{
				player.Weeks.Remove(old);
			}
		}
		store.Save();
		return Reply.Json(200, Describe(session.PlayerId, player, true));
	}

	private Reply SendGift(Request request, Session session)
	{
		string target = request.Field("targetPlayerId");
		if (string.IsNullOrEmpty(target))
		{
			return Reply.Text(400, "targetPlayerId is required");
		}
		if (target == session.PlayerId)
		{
			return Reply.Text(400, "a player cannot send a gift to himself");
		}
		PlayerRecord player = store.Player(target);
		int slot = Array.IndexOf(player.Gifts, null);
		if (slot < 0)
		{
			return Reply.Text(409, target + " has no free gift slot");
		}
		player.Gifts[slot] = new Gift { FromPlayerId = session.PlayerId, SentAt = DateTime.UtcNow };
		store.Save();
		return Reply.Json(200, new Dictionary<string, object> { { "TargetPlayerId", target }, { "SlotId", slot + 1 } });
	}

	private Reply ClaimGift(Request request, Session session)
	{
		int slotId;
		if (!int.TryParse(request.Field("slotId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out slotId) || slotId < 1 || slotId > 3)
		{
			return Reply.Text(400, "slotId must be 1, 2 or 3");
		}
		PlayerRecord player = store.Player(session.PlayerId);
		Gift gift = player.Gifts[slotId - 1];
		if (gift == null)
		{
			return Reply.Text(409, "no gift waits in slot " + slotId);
		}
		player.Gifts[slotId - 1] = null;
		store.Save();
		return Reply.Json(200, new Dictionary<string, object> { { "SlotId", slotId }, { "FromPlayerId", gift.FromPlayerId } });
	}

	/// <summary>
	/// Runs the handler for the session the request's headers name, or answers 403.
	/// </summary>
	private Reply Signed(Request request, Func<Request, Session, Reply> handler)
	{
		Session session;
		string accessId = request.Headers["X-Auth-AID"];
		if (string.IsNullOrEmpty(accessId) || !store.Data.Sessions.TryGetValue(accessId, out session)
		 || session.SecretKey != request.Headers["X-Auth-SKey"]
		 || session.Provider != request.Headers["X-Auth-Prov"]
		 || session.UserId != request.Headers["X-Auth-ID"])
		{
			return Reply.Text(403, "not signed in");
		}
		if (DateTime.UtcNow >= session.ExpiryTimeUtc)
		{
			return Reply.Text(403, "the session has expired");
		}
		return handler(request, session);
	}

	/// <summary>
	/// Reads an upload's JSON body, whose PlayerId must be the signed-in player's; the values come as
	/// strings (or numbers). Null when it is good, else the answer refusing it.
	/// </summary>
	private static Reply ReadUpload(Request request, Session session, out Dictionary<string, int> values, params string[] names)
	{
		values = new Dictionary<string, int>();
		JsonElement body;
		try
		{
			body = JsonDocument.Parse(request.Body).RootElement;
		}
		catch (JsonException)
		{
			return Reply.Text(400, "the body is not JSON");
		}
		JsonElement field;
		if (body.ValueKind != JsonValueKind.Object || !body.TryGetProperty("PlayerId", out field) || field.ValueKind != JsonValueKind.String)
		{
			return Reply.Text(400, "PlayerId is required");
		}
		if (field.GetString() != session.PlayerId)
		{
			return Reply.Text(400, "PlayerId is not the signed-in player " + session.PlayerId);
		}
		foreach (string name in names)
		{
			int value;
			if (!body.TryGetProperty(name, out field)
			 || !int.TryParse(field.ValueKind == JsonValueKind.String ? field.GetString() : field.GetRawText(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return Reply.Text(400, name + " must be a whole number");
			}
			values[name] = value;
		}
		return null;
	}

	private static Dictionary<string, object> Describe(string playerId, PlayerRecord player, bool own)
	{
		DateTime now = DateTime.UtcNow;
		Dictionary<string, object> answer = new Dictionary<string, object> { { "PlayerId", playerId } };
		if (player.Lifetime != null)
		{
			answer["MaxDistrict"] = player.Lifetime.MaxDistrict;
			answer["MaxTower"] = player.Lifetime.MaxTower;
			answer["MaxFloor"] = player.Lifetime.MaxFloor;
			answer["MaxEndless"] = player.Lifetime.MaxEndless;
		}
		if (own)
		{
			for (int slot = 0; slot < player.Gifts.Length; slot++)
			{
				answer["Gift" + (slot + 1) + "Waiting"] = player.Gifts[slot] != null;
			}
		}
		Dictionary<string, object> weekly = new Dictionary<string, object>();
		WeeklyProgress run;
		int week = WeekOf(now);
		if (player.Weeks.TryGetValue(week, out run))
		{
			weekly["MaxEndless"] = run.MaxEndless;
			weekly["EnemiesKilled"] = run.EnemiesKilled;
			weekly["PerksUsed"] = run.PerksUsed;
			weekly["UpdatedAt"] = run.UpdatedAt.ToString(TimeFormat, CultureInfo.InvariantCulture);
		}
		if (player.Weeks.TryGetValue(week - 1, out run))
		{
			weekly["LastMaxEndless"] = run.MaxEndless;
			weekly["LastEnemiesKilled"] = run.EnemiesKilled;
			weekly["LastPerksUsed"] = run.PerksUsed;
			weekly["LastUpdatedAt"] = run.UpdatedAt.ToString(TimeFormat, CultureInfo.InvariantCulture);
		}
		answer["Weekly"] = weekly;
		// To the tick: the game sets its clock from this time, and a clock set back by a cut-off
		// fraction of a second looks to FriendTrackerProxy like a weekly reset, reloading the friends.
		answer["ServerTimeUtc"] = now.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
		return answer;
	}

	private static bool IsFurther(int district, int tower, int floor, LifetimeProgress kept)
	{
		if (district != kept.MaxDistrict)
		{
			return district > kept.MaxDistrict;
		}
		if (tower != kept.MaxTower)
		{
			return tower > kept.MaxTower;
		}
		return floor > kept.MaxFloor;
	}

	private static bool IsBetter(WeeklyProgress sent, WeeklyProgress best)
	{
		if (sent.MaxEndless != best.MaxEndless)
		{
			return sent.MaxEndless > best.MaxEndless;
		}
		if (sent.EnemiesKilled != best.EnemiesKilled)
		{
			return sent.EnemiesKilled > best.EnemiesKilled;
		}
		return sent.PerksUsed < best.PerksUsed;
	}

	private static int WeekOf(DateTime utc)
	{
		return (int)Math.Floor((utc - WeekOne).TotalHours / HoursInWeek);
	}

	private void DropExpiredSessions()
	{
		DateTime now = DateTime.UtcNow;
		foreach (Session session in new List<Session>(store.Data.Sessions.Values))
		{
			if (session.ExpiryTimeUtc <= now)
			{
				store.Data.Sessions.Remove(session.AccessId);
			}
		}
	}

	private static Reply NotAllowed()
	{
		return Reply.Text(405, "method not allowed");
	}

	private static string RandomHex(int bytes)
	{
		return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes));
	}
}
