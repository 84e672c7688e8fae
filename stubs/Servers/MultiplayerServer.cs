// Stand-in for the game's SmartFoxServer 2X multiplayer server (the game's zone and its matchmaking extension),
// for the client stand-in in stubs/Sfs2X. Listens on 127.0.0.1 (port 9933 by default); protocol: one JSON object
// per line over TCP (typed tables as in Sfs2X.Util.WireFormat).
// What it does, worked out from src/OnlineConnectionManager.cs and src/GameController.cs:
// - on connect it sends "hello" with a session token; login gives a guest name "Guest(<id>)" when the name is empty;
// - the room "The Lobby" always exists; its user count goes to its members when it changes;
// - extension "host_game" {private, host_id}: makes a game room named "<user name>'s game" and moves the host from the
//   lobby into it; "join_game" {private, host_id}: the joiner waits until a game room with one player and the same
//   private flag (and, when private, the same host_id, case ignored) is open, then is moved into it;
// - the game commands are relayed to the other players of the sender's game room as extension responses carrying the
//   sender's "id": sendUserInfo -> "userinfo" {id, data}, loadLevel -> "loadlevel", skipIntro -> "skipintro",
//   startCountDown -> "startcountdown", sendEndGame -> "endgame", sendReplayDone -> "replaydone" (each {id, data}),
//   sendTransform -> "transform" {id, timestamp (server time, ms since 1970), snapshot}; getTime answers the sender
//   with "time" {id 0, t (server time, ms since 1970)}; the last user info of each player is kept and handed to a
//   player who joins the room later, so both sides get the other's info;
// - user variables are kept per user and sent to the other users of the sender's rooms.
// Logs go to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Servers
{
	public class MultiplayerServer
	{
		public const int DEFAULT_PORT = 9933;
		public const string LOBBY = "The Lobby";
		const int GAME_ROOM_SIZE = 2;

		static readonly Dictionary<string, string> RELAYED = new Dictionary<string, string>
		{
			{ "sendUserInfo", "userinfo" },
			{ "loadLevel", "loadlevel" },
			{ "skipIntro", "skipintro" },
			{ "startCountDown", "startcountdown" },
			{ "sendEndGame", "endgame" },
			{ "sendReplayDone", "replaydone" },
		};

		class Player
		{
			public int Id;
			public string Name;
			public TcpClient Socket;
			public StreamWriter Writer;
			public readonly object WriteLock = new object();
			public readonly List<GameRoom> Rooms = new List<GameRoom>();
			public readonly JsonObject Variables = new JsonObject();
			public JsonObject UserInfo;
		}

		class GameRoom
		{
			public string Name;
			public bool IsGame;
			public bool Private;
			public string HostId;
			public readonly List<Player> Members = new List<Player>();
		}

		class Waiting
		{
			public Player Joiner;
			public bool Private;
			public string HostId;
		}

		readonly object m_lock = new object();
		readonly TcpListener m_listener;
		readonly List<Player> m_players = new List<Player>();
		readonly List<GameRoom> m_rooms = new List<GameRoom>();
		readonly List<Waiting> m_waiting = new List<Waiting>();
		int m_nextId = 1;
		bool m_stopped;

		MultiplayerServer(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_rooms.Add(new GameRoom { Name = LOBBY, IsGame = false });
		}

		/// <summary>The port listened on (the one given, or the one picked when 0 was given).</summary>
		public int Port { get; private set; }

		/// <summary>Starts listening on 127.0.0.1:port (0 picks a free port).</summary>
		public static MultiplayerServer Start(int port = DEFAULT_PORT)
		{
			MultiplayerServer server = new MultiplayerServer(port);
			server.m_listener.Start();
			server.Port = ((IPEndPoint)server.m_listener.LocalEndpoint).Port;
			Thread accept = new Thread(server.AcceptLoop);
			accept.IsBackground = true;
			accept.Name = "MultiplayerServer accept";
			accept.Start();
			Log("listening on 127.0.0.1:" + server.Port);
			return server;
		}

		/// <summary>Stops listening and closes every player's connection.</summary>
		public void Stop()
		{
			lock (m_lock)
			{
				if (m_stopped)
				{
					return;
				}
				m_stopped = true;
				m_listener.Stop();
				foreach (Player p in m_players)
				{
					p.Socket.Close();
				}
			}
			Log("stopped");
		}

		static void Log(string text)
		{
			Console.Error.WriteLine("[mp-server] " + text);
		}

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient socket;
				try
				{
					socket = m_listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				Player player;
				lock (m_lock)
				{
					if (m_stopped)
					{
						socket.Close();
						return;
					}
					player = new Player { Id = m_nextId++, Socket = socket };
					player.Writer = new StreamWriter(socket.GetStream(), new UTF8Encoding(false));
					m_players.Add(player);
					Send(player, new JsonObject { ["op"] = "hello", ["token"] = Guid.NewGuid().ToString("N") });
				}
				Thread reader = new Thread(() => ReadLoop(player));
				reader.IsBackground = true;
				reader.Name = "MultiplayerServer player " + player.Id;
				reader.Start();
			}
		}

		void ReadLoop(Player player)
		{
			try
			{
				StreamReader reader = new StreamReader(player.Socket.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					JsonObject message = JsonNode.Parse(line) as JsonObject;
					if (message == null)
					{
						continue;
					}
					lock (m_lock)
					{
						Handle(player, message);
					}
				}
			}
			catch (Exception e)
			{
				if (!m_stopped)
				{
					Log("player " + player.Id + ": " + e.GetBaseException().Message);
				}
			}
			lock (m_lock)
			{
				Remove(player);
			}
			player.Socket.Close();
		}

		static void Send(Player player, JsonObject message)
		{
			string line = message.ToJsonString();
			lock (player.WriteLock)
			{
				try
				{
					player.Writer.Write(line + "\n");
					player.Writer.Flush();
				}
				catch (Exception)
				{
					// The player's reading thread sees the closed connection and removes the player.
				}
			}
		}

		static JsonObject UserInfo(Player p)
		{
			return new JsonObject { ["id"] = p.Id, ["name"] = p.Name };
		}

		static JsonArray Typed(string type, JsonNode value)
		{
			return new JsonArray(type, value);
		}

		// Everything below runs under m_lock.

		void Handle(Player player, JsonObject message)
		{
			string op = (string)message["op"];
			if (op != "login" && player.Name == null)
			{
				Send(player, new JsonObject { ["op"] = op, ["ok"] = false, ["error"] = "Not logged in" });
				return;
			}
			switch (op)
			{
				case "login":
					Login(player, (string)message["user"], (string)message["zone"]);
					break;
				case "udpInit":
					Send(player, new JsonObject { ["op"] = "udpInit", ["ok"] = true });
					break;
				case "join":
					JoinByName(player, (string)message["room"]);
					break;
				case "ext":
					Extension(player, (string)message["cmd"], (message["params"] as JsonObject) ?? new JsonObject());
					break;
				case "setVars":
					SetVariables(player, (message["vars"] as JsonObject) ?? new JsonObject());
					break;
				default:
					Log("player " + player.Id + ": unknown op " + op);
					break;
			}
		}

		void Login(Player player, string name, string zone)
		{
			if (player.Name != null)
			{
				Send(player, new JsonObject { ["op"] = "login", ["ok"] = false, ["error"] = "Already logged in" });
				return;
			}
			if (string.IsNullOrEmpty(name))
			{
				name = "Guest(" + player.Id + ")";
			}
			if (m_players.Exists(p => p.Name == name))
			{
				Send(player, new JsonObject { ["op"] = "login", ["ok"] = false, ["error"] = "User name " + name + " is already in use" });
				return;
			}
			player.Name = name;
			Log(name + " logged in to zone " + zone);
			Send(player, new JsonObject { ["op"] = "login", ["ok"] = true, ["user"] = UserInfo(player), ["zone"] = zone });
		}

		void JoinByName(Player player, string roomName)
		{
			GameRoom room = m_rooms.Find(r => r.Name == roomName);
			if (room == null)
			{
				Send(player, new JsonObject { ["op"] = "join", ["ok"] = false, ["error"] = "Room " + roomName + " does not exist" });
				return;
			}
			if (room.Members.Contains(player))
			{
				Send(player, new JsonObject { ["op"] = "join", ["ok"] = false, ["error"] = "Already in room " + roomName });
				return;
			}
			if (room.IsGame && room.Members.Count >= GAME_ROOM_SIZE)
			{
				Send(player, new JsonObject { ["op"] = "join", ["ok"] = false, ["error"] = "Room " + roomName + " is full" });
				return;
			}
			Enter(player, room);
		}

		/// <summary>Puts the player in the room; entering a game room leaves the lobby and any other game room.</summary>
		void Enter(Player player, GameRoom room)
		{
			if (room.IsGame)
			{
				foreach (GameRoom old in player.Rooms.ToArray())
				{
					Leave(player, old);
				}
			}
			room.Members.Add(player);
			player.Rooms.Add(room);
			Log(player.Name + " joined " + room.Name);
			Send(player, new JsonObject
			{
				["op"] = "join",
				["ok"] = true,
				["room"] = new JsonObject { ["name"] = room.Name, ["isGame"] = room.IsGame, ["count"] = room.Members.Count }
			});
			SendCount(room);
		}

		void Leave(Player player, GameRoom room)
		{
			room.Members.Remove(player);
			player.Rooms.Remove(room);
			if (player.Socket.Connected)
			{
				Send(player, new JsonObject { ["op"] = "leave", ["room"] = room.Name });
			}
			if (room.IsGame && room.Members.Count == 0)
			{
				m_rooms.Remove(room);
			}
			else
			{
				SendCount(room);
			}
		}

		void SendCount(GameRoom room)
		{
			foreach (Player member in room.Members)
			{
				Send(member, new JsonObject { ["op"] = "count", ["room"] = room.Name, ["count"] = room.Members.Count });
			}
		}

		void Remove(Player player)
		{
			if (!m_players.Remove(player))
			{
				return;
			}
			m_waiting.RemoveAll(w => w.Joiner == player);
			foreach (GameRoom room in player.Rooms.ToArray())
			{
				room.Members.Remove(player);
				player.Rooms.Remove(room);
				if (room.IsGame && room.Members.Count == 0)
				{
					m_rooms.Remove(room);
				}
				else
				{
					SendCount(room);
				}
			}
			Log((player.Name ?? "player " + player.Id) + " disconnected");
		}

		GameRoom GameRoomOf(Player player)
		{
			return player.Rooms.Find(r => r.IsGame);
		}

		void Extension(Player player, string cmd, JsonObject parameters)
		{
			switch (cmd)
			{
				case "host_game":
					HostGame(player, parameters);
					return;
				case "join_game":
					m_waiting.RemoveAll(w => w.Joiner == player);
					m_waiting.Add(new Waiting
					{
						Joiner = player,
						Private = BoolParam(parameters, "private"),
						HostId = StringParam(parameters, "host_id")
					});
					Log(player.Name + " looks for a game");
					Pair();
					return;
				case "getTime":
					Send(player, Response("time", new JsonObject { ["id"] = Typed("i", 0), ["t"] = Typed("l", Now()) }));
					return;
				case "sendTransform":
					RelayToRoom(player, Response("transform", new JsonObject
					{
						["id"] = Typed("i", player.Id),
						["timestamp"] = Typed("l", Now()),
						["snapshot"] = Typed("o", parameters.DeepClone())
					}));
					return;
			}
			string responseCmd;
			if (!RELAYED.TryGetValue(cmd, out responseCmd))
			{
				Log(player.Name + ": unknown extension command " + cmd);
				return;
			}
			if (cmd == "sendUserInfo")
			{
				player.UserInfo = (JsonObject)parameters.DeepClone();
			}
			RelayToRoom(player, Response(responseCmd, new JsonObject
			{
				["id"] = Typed("i", player.Id),
				["data"] = Typed("o", parameters.DeepClone())
			}));
		}

		static JsonObject Response(string cmd, JsonObject parameters)
		{
			return new JsonObject { ["op"] = "ext", ["cmd"] = cmd, ["params"] = parameters };
		}

		static bool BoolParam(JsonObject parameters, string key)
		{
			JsonArray typed = parameters[key] as JsonArray;
			return typed != null && typed.Count == 2 && typed[1] != null && (bool)typed[1];
		}

		static string StringParam(JsonObject parameters, string key)
		{
			JsonArray typed = parameters[key] as JsonArray;
			return typed != null && typed.Count == 2 && typed[1] != null ? typed[1].ToString() : string.Empty;
		}

		void HostGame(Player host, JsonObject parameters)
		{
			m_waiting.RemoveAll(w => w.Joiner == host);
			GameRoom room = new GameRoom
			{
				Name = host.Name + "'s game",
				IsGame = true,
				Private = BoolParam(parameters, "private"),
				HostId = StringParam(parameters, "host_id")
			};
			GameRoom old = m_rooms.Find(r => r.Name == room.Name);
			if (old != null)
			{
				Leave(host, old);
			}
			m_rooms.Add(room);
			Enter(host, room);
			Pair();
		}

		/// <summary>Moves each waiting joiner, oldest first, into an open game room that fits its request.</summary>
		void Pair()
		{
			foreach (Waiting w in m_waiting.ToArray())
			{
				GameRoom room = m_rooms.Find(r => r.IsGame
					&& r.Members.Count == 1
					&& !r.Members.Contains(w.Joiner)
					&& r.Private == w.Private
					&& (!w.Private || string.Equals(r.HostId, w.HostId, StringComparison.OrdinalIgnoreCase)));
				if (room == null)
				{
					continue;
				}
				m_waiting.Remove(w);
				Player host = room.Members[0];
				Enter(w.Joiner, room);
				Log("paired " + host.Name + " with " + w.Joiner.Name + " in " + room.Name);
				// The info that the host sent while alone in the room.
				if (host.UserInfo != null)
				{
					Send(w.Joiner, Response("userinfo", new JsonObject
					{
						["id"] = Typed("i", host.Id),
						["data"] = Typed("o", host.UserInfo.DeepClone())
					}));
				}
			}
		}

		void RelayToRoom(Player sender, JsonObject message)
		{
			GameRoom room = GameRoomOf(sender);
			if (room == null)
			{
				return;
			}
			foreach (Player member in room.Members)
			{
				if (member != sender)
				{
					Send(member, (JsonObject)message.DeepClone());
				}
			}
		}

		void SetVariables(Player player, JsonObject vars)
		{
			foreach (var pair in vars)
			{
				player.Variables[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
			}
			HashSet<Player> others = new HashSet<Player>();
			foreach (GameRoom room in player.Rooms)
			{
				foreach (Player member in room.Members)
				{
					if (member != player)
					{
						others.Add(member);
					}
				}
			}
			foreach (Player other in others)
			{
				Send(other, new JsonObject { ["op"] = "vars", ["user"] = UserInfo(player), ["vars"] = vars.DeepClone() });
			}
		}
	}
}
