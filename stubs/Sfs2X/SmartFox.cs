// Stand-in for the SmartFoxServer 2X client library (Sfs2X.SmartFox): a small client over TCP for the server
// stand-in in stubs/Servers/MultiplayerServer.cs (not SmartFox's own protocol: one JSON object per line, see
// Sfs2X.Util.WireFormat). A background thread reads the socket and queues what arrives; the state (user, rooms)
// changes and the listeners run only in ProcessEvents, which the game calls from its update loop, so every
// handler runs on the game's thread. InitUDP asks the server over the same TCP connection: no UDP socket is used.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		/// <summary>How long Connect waits for the server before reporting a failed connection.</summary>
		public static int ConnectTimeoutMs = 10000;

		readonly bool m_debug;
		readonly ConcurrentQueue<JsonObject> m_inbox = new ConcurrentQueue<JsonObject>();
		readonly Dictionary<string, List<EventListenerDelegate>> m_listeners = new Dictionary<string, List<EventListenerDelegate>>();
		readonly List<KeyValuePair<LogLevel, EventListenerDelegate>> m_logListeners = new List<KeyValuePair<LogLevel, EventListenerDelegate>>();
		readonly Dictionary<int, SFSUser> m_users = new Dictionary<int, SFSUser>();
		readonly List<Room> m_rooms = new List<Room>();
		readonly object m_sendLock = new object();
		StreamWriter m_writer;
		TcpClient m_socket;

		public SmartFox() : this(false) { }

		/// <param name="debug">true also logs every line sent and received at LogLevel.DEBUG.</param>
		public SmartFox(bool debug)
		{
			m_debug = debug;
		}

		public bool IsConnected { get; private set; }

		public bool IsConnecting { get; private set; }

		public bool IsJoining { get; private set; }

		public string SessionToken { get; private set; }

		public string CurrentZone { get; private set; }

		public User MySelf { get; private set; }

		public Room LastJoinedRoom { get; private set; }

		public Room GetRoomByName(string name)
		{
			foreach (Room room in m_rooms)
			{
				if (room.Name == name)
				{
					return room;
				}
			}
			return null;
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> list;
			if (!m_listeners.TryGetValue(eventType, out list))
			{
				list = new List<EventListenerDelegate>();
				m_listeners[eventType] = list;
			}
			list.Add(listener);
		}

		public void RemoveAllEventListeners()
		{
			m_listeners.Clear();
		}

		public void AddLogListener(LogLevel logLevel, EventListenerDelegate eventListener)
		{
			m_logListeners.Add(new KeyValuePair<LogLevel, EventListenerDelegate>(logLevel, eventListener));
		}

		/// <summary>Starts connecting; SFSEvent.CONNECTION (Params "success", "error") comes from ProcessEvents.</summary>
		public void Connect(string host, int port)
		{
			if (IsConnected || IsConnecting)
			{
				Log(LogLevel.WARN, "Connect ignored: already connected or connecting");
				return;
			}
			IsConnecting = true;
			Log(LogLevel.INFO, "Connecting to " + host + ":" + port);
			Thread reader = new Thread(() => ReadLoop(host, port));
			reader.IsBackground = true;
			reader.Name = "Sfs2X client " + host + ":" + port;
			reader.Start();
		}

		/// <summary>Closes the connection; the loss comes as SFSEvent.CONNECTION_LOST from ProcessEvents.</summary>
		public void Disconnect()
		{
			TcpClient socket = m_socket;
			if (socket != null)
			{
				socket.Close();
			}
		}

		/// <summary>Answered by SFSEvent.UDP_INIT; the server is asked over the TCP connection, host and port are not used.</summary>
		public void InitUDP(string udpHost, int udpPort)
		{
			Write(new JsonObject { ["op"] = "udpInit" });
		}

		public void Send(IRequest request)
		{
			if (request is JoinRoomRequest && IsConnected)
			{
				IsJoining = true;
			}
			Write(request.ToWire());
		}

		/// <summary>Applies what the server sent since the last call and runs the listeners, in arrival order.</summary>
		public void ProcessEvents()
		{
			JsonObject message;
			while (m_inbox.TryDequeue(out message))
			{
				Handle(message);
			}
		}

		void Write(JsonObject message)
		{
			if (!IsConnected)
			{
				Log(LogLevel.WARN, "Not connected: " + message["op"] + " not sent");
				return;
			}
			string line = message.ToJsonString();
			Log(LogLevel.DEBUG, "Sending: " + line);
			lock (m_sendLock)
			{
				try
				{
					m_writer.Write(line + "\n");
					m_writer.Flush();
				}
				catch (Exception e)
				{
					// The reading thread sees the broken connection and queues the loss.
					Log(LogLevel.WARN, "Send failed: " + e.Message);
				}
			}
		}

		void ReadLoop(string host, int port)
		{
			string reason = "Connection closed by the server";
			TcpClient socket = new TcpClient();
			m_socket = socket;
			try
			{
				if (!socket.ConnectAsync(host, port).Wait(ConnectTimeoutMs))
				{
					throw new TimeoutException("Connection to " + host + ":" + port + " timed out");
				}
				NetworkStream stream = socket.GetStream();
				lock (m_sendLock)
				{
					m_writer = new StreamWriter(stream, new UTF8Encoding(false));
				}
				StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					JsonObject message = JsonNode.Parse(line) as JsonObject;
					if (message != null)
					{
						m_inbox.Enqueue(message);
					}
				}
			}
			catch (Exception e)
			{
				reason = e.GetBaseException().Message;
			}
			finally
			{
				socket.Close();
			}
			m_inbox.Enqueue(new JsonObject { ["op"] = "_closed", ["reason"] = reason });
		}

		void Handle(JsonObject message)
		{
			Log(LogLevel.DEBUG, "Received: " + message.ToJsonString());
			switch ((string)message["op"])
			{
				case "hello":
					IsConnecting = false;
					IsConnected = true;
					SessionToken = (string)message["token"];
					Log(LogLevel.INFO, "Connected, session " + SessionToken);
					Dispatch(SFSEvent.CONNECTION, new Hashtable { { "success", true } });
					break;

				case "_closed":
					if (IsConnected)
					{
						IsConnected = false;
						IsJoining = false;
						MySelf = null;
						CurrentZone = null;
						LastJoinedRoom = null;
						m_rooms.Clear();
						m_users.Clear();
						Log(LogLevel.INFO, "Connection lost: " + (string)message["reason"]);
						Dispatch(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", (string)message["reason"] } });
					}
					else if (IsConnecting)
					{
						IsConnecting = false;
						Log(LogLevel.INFO, "Connection failed: " + (string)message["reason"]);
						Dispatch(SFSEvent.CONNECTION, new Hashtable { { "success", false }, { "error", (string)message["reason"] } });
					}
					break;

				case "login":
					if ((bool)message["ok"])
					{
						SFSUser me = UserFrom(message["user"] as JsonObject);
						MySelf = me;
						CurrentZone = (string)message["zone"];
						Dispatch(SFSEvent.LOGIN, new Hashtable { { "user", me }, { "data", new SFSObject() } });
					}
					else
					{
						Dispatch(SFSEvent.LOGIN_ERROR, new Hashtable { { "errorMessage", (string)message["error"] } });
					}
					break;

				case "udpInit":
					Dispatch(SFSEvent.UDP_INIT, new Hashtable { { "success", (bool)message["ok"] } });
					break;

				case "join":
					IsJoining = false;
					if ((bool)message["ok"])
					{
						JsonObject info = (JsonObject)message["room"];
						Room room = new Room((string)info["name"], (bool)info["isGame"]);
						room.UserCount = (int)info["count"];
						m_rooms.RemoveAll(r => r.Name == room.Name);
						m_rooms.Add(room);
						LastJoinedRoom = room;
						Dispatch(SFSEvent.ROOM_JOIN, new Hashtable { { "room", room } });
					}
					else
					{
						Dispatch(SFSEvent.ROOM_JOIN_ERROR, new Hashtable { { "errorMessage", (string)message["error"] } });
					}
					break;

				case "leave":
					m_rooms.RemoveAll(r => r.Name == (string)message["room"]);
					if (LastJoinedRoom != null && LastJoinedRoom.Name == (string)message["room"])
					{
						LastJoinedRoom = m_rooms.Count > 0 ? m_rooms[m_rooms.Count - 1] : null;
					}
					break;

				case "count":
					Room counted = GetRoomByName((string)message["room"]);
					if (counted != null)
					{
						counted.UserCount = (int)message["count"];
					}
					break;

				case "ext":
					Dispatch(SFSEvent.EXTENSION_RESPONSE, new Hashtable
					{
						{ "cmd", (string)message["cmd"] },
						{ "params", WireFormat.Decode(message["params"] as JsonObject) }
					});
					break;

				case "vars":
					SFSUser user = UserFrom(message["user"] as JsonObject);
					List<string> changed = new List<string>();
					JsonObject vars = message["vars"] as JsonObject;
					if (vars != null)
					{
						foreach (var pair in vars)
						{
							user.SetVariable(new SFSUserVariable(pair.Key, WireFormat.DecodeValue(pair.Value as JsonArray)));
							changed.Add(pair.Key);
						}
					}
					Dispatch(SFSEvent.USER_VARIABLES_UPDATE, new Hashtable { { "user", user }, { "changedVars", changed } });
					break;

				default:
					Log(LogLevel.WARN, "Unknown message from the server: " + message.ToJsonString());
					break;
			}
		}

		/// <summary>One SFSUser object per user id, so events hand out the same object each time.</summary>
		SFSUser UserFrom(JsonObject info)
		{
			int id = (int)info["id"];
			SFSUser user;
			if (!m_users.TryGetValue(id, out user))
			{
				user = new SFSUser(id, (string)info["name"]);
				m_users[id] = user;
			}
			return user;
		}

		void Dispatch(string eventType, Hashtable args)
		{
			List<EventListenerDelegate> list;
			if (!m_listeners.TryGetValue(eventType, out list))
			{
				return;
			}
			SFSEvent evt = new SFSEvent(eventType, args);
			// A copy: listeners may add or remove listeners while they run.
			foreach (EventListenerDelegate listener in list.ToArray())
			{
				listener(evt);
			}
		}

		void Log(LogLevel level, string message)
		{
			if (level == LogLevel.DEBUG && !m_debug)
			{
				return;
			}
			foreach (KeyValuePair<LogLevel, EventListenerDelegate> pair in m_logListeners.ToArray())
			{
				if (level >= pair.Key)
				{
					pair.Value(new LoggerEvent(level, message));
				}
			}
		}
	}
}
