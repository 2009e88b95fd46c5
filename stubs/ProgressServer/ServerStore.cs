// Stand-in for the game's progress server and the Facebook graph, written from the game's calls:
// what the server keeps (sessions, each player's lifetime and weekly progress and gift slots, the
// Open Graph actions and app events posted), in memory and, when a file is named, in that JSON
// file, rewritten after each change and read again at start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

internal sealed class ServerStore
{
	private static readonly JsonSerializerOptions FileFormat = new JsonSerializerOptions { WriteIndented = true };

	private readonly string file;

	public ServerStore(string file)
	{
		this.file = string.IsNullOrEmpty(file) ? null : file;
		Data = this.file != null && File.Exists(this.file)
			? JsonSerializer.Deserialize<ServerData>(File.ReadAllText(this.file), FileFormat)
			: new ServerData();
	}

	public ServerData Data { get; private set; }

	public void Save()
	{
		if (file == null)
		{
			return;
		}
		string folder = Path.GetDirectoryName(Path.GetFullPath(file));
		Directory.CreateDirectory(folder);
		string temporary = file + ".tmp";
		File.WriteAllText(temporary, JsonSerializer.Serialize(Data, FileFormat));
		File.Move(temporary, file, true);
	}

	/// <summary>
	/// The record of a player ("fb.ID"), made when missing.
	/// </summary>
	public PlayerRecord Player(string playerId)
	{
		PlayerRecord player;
		if (!Data.Players.TryGetValue(playerId, out player))
		{
			player = new PlayerRecord();
			Data.Players[playerId] = player;
		}
		return player;
	}
}

internal sealed class ServerData
{
	/// <summary>
	/// By network-qualified id, "fb.ID".
	/// </summary>
	public Dictionary<string, PlayerRecord> Players { get; set; } = new Dictionary<string, PlayerRecord>();

	/// <summary>
	/// By access id.
	/// </summary>
	public Dictionary<string, Session> Sessions { get; set; } = new Dictionary<string, Session>();

	public List<GraphAction> Actions { get; set; } = new List<GraphAction>();

	public List<AppEvent> AppEvents { get; set; } = new List<AppEvent>();
}

internal sealed class Session
{
	public string AccessId { get; set; }
	public string SecretKey { get; set; }
	public string Provider { get; set; }
	public string UserId { get; set; }
	public DateTime ExpiryTimeUtc { get; set; }

	public string PlayerId
	{
		get { return Provider + "." + UserId; }
	}
}

internal sealed class PlayerRecord
{
	/// <summary>
	/// Null until the player uploads progress.
	/// </summary>
	public LifetimeProgress Lifetime { get; set; }

	/// <summary>
	/// The best run of each week, by week number counted from the game's leaderboard start.
	/// </summary>
	public Dictionary<int, WeeklyProgress> Weeks { get; set; } = new Dictionary<int, WeeklyProgress>();

	/// <summary>
	/// The three daily gift slots; null where nothing waits.
	/// </summary>
	public Gift[] Gifts { get; set; } = new Gift[3];
}

internal sealed class LifetimeProgress
{
	public int MaxDistrict { get; set; }
	public int MaxTower { get; set; }
	public int MaxFloor { get; set; }
	public int MaxEndless { get; set; }
}

internal sealed class WeeklyProgress
{
	public int MaxEndless { get; set; }
	public int EnemiesKilled { get; set; }
	public int PerksUsed { get; set; }
	public DateTime UpdatedAt { get; set; }
}

internal sealed class Gift
{
	public string FromPlayerId { get; set; }
	public DateTime SentAt { get; set; }
}

internal sealed class GraphAction
{
	public string Id { get; set; }
	public string UserId { get; set; }
	public string Action { get; set; }
	public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
	public DateTime PostedAt { get; set; }
}

internal sealed class AppEvent
{
	public string AppId { get; set; }
	public string UserId { get; set; }
	public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
	public DateTime PostedAt { get; set; }
}
