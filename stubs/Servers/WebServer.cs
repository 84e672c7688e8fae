// Stand-in for the game's web servers (leaderboard, e-mail registration and version file) that src/ServerManager.cs
// reaches over WWW. Plain HTTP on 127.0.0.1 (port from the environment setting RR_WEB_PORT, default 8480):
// - POST /score, form field "data": the hex text of the Triple-DES (CBC, PKCS7) encrypted record that SCORE.FormatScore
//   builds ("uuid#model#name#car#track#play_time#score#max_drift#max_combo#score|combo|career#getdata|postdata#
//   platform#flash_key#reset_db#md5#submit_high#date"), decrypted with the shared key and IV of src/Encription.cs
//   (the DesKey and DesIv settings). "postdata" records the player's best score on board "track <n>", adds the
//   score and play time to board "career" (career posts), and keeps the best max_combo on board "combo" (every
//   post). Both kinds answer the board asked for as the JSON that RRLeaderboardsController parses:
//   {"rank":"<the poster's rank, 0 when absent>","payload":[{"name","car_model","time","score","date"}...]}, best first,
//   every value a string.
// - POST /email, form field "data": encrypted "udid#email#fb_email#md5#date"; keeps the addresses per udid; answers "OK".
// - GET /version (any query): the version XML that VersionCheck parses: versions/platform[@id]/type[@id]/version[@id,@app_url],
//   one platform node per entry of Platforms and one type node per entry of Types, all with Version and AppUrl.
// Scores and e-mails are kept in memory, and also in <dataFolder>/leaderboard.json and emails.json when a data folder
// is given. Logs go to standard error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Servers
{
	public class WebServer
	{
		public const int DEFAULT_PORT = 8480;
		public const string PORT_SETTING = "RR_WEB_PORT";
		public const int PAYLOAD_SIZE = 100;

		public class ScoreEntry
		{
			public string uuid { get; set; }
			public string name { get; set; }
			public string car_model { get; set; }
			public double time { get; set; }
			public long score { get; set; }
			public string date { get; set; }
		}

		public class EmailEntry
		{
			public string email { get; set; }
			public string fb_email { get; set; }
			public string date { get; set; }
		}

		/// <summary>The version served by /version: the setting RR_SERVED_VERSION, else 1.0; a newer one than the game's shows its update popup.</summary>
		public string Version = Environment.GetEnvironmentVariable("RR_SERVED_VERSION") ?? "1.0";
		public string AppUrl = "https://play.google.com/store";
		/// <summary>The platform ids (VersionCheck: CONST.APP_PLATFORM, or "amazon") and type ids (CONST.APP_VERSION_TYPE) listed.</summary>
		public string[] Platforms = { "android", "amazon" };
		public string[] Types = { "release" };
		/// <summary>The key and IV that the game encrypts its posts with (src/Encription.cs).</summary>
		public string DesKey = "KEY_PLACEHOLDER_24CHARS!";
		public string DesIv = "IV_PLACE";

		readonly object m_lock = new object();
		readonly HttpListener m_listener = new HttpListener();
		readonly string m_dataFolder;
		readonly Dictionary<string, List<ScoreEntry>> m_boards;
		readonly Dictionary<string, EmailEntry> m_emails;

		WebServer(int port, string dataFolder)
		{
			Port = port;
			m_dataFolder = dataFolder;
			m_boards = Load<Dictionary<string, List<ScoreEntry>>>("leaderboard.json") ?? new Dictionary<string, List<ScoreEntry>>();
			m_emails = Load<Dictionary<string, EmailEntry>>("emails.json") ?? new Dictionary<string, EmailEntry>();
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public int Port { get; private set; }

		/// <summary>The port from RR_WEB_PORT, or 8480.</summary>
		public static int PortSetting()
		{
			int port;
			string value = Environment.GetEnvironmentVariable(PORT_SETTING);
			return int.TryParse(value, out port) ? port : DEFAULT_PORT;
		}

		/// <summary>Starts serving on 127.0.0.1:port (0: the RR_WEB_PORT setting); dataFolder null keeps scores in memory only.</summary>
		public static WebServer Start(int port = 0, string dataFolder = null)
		{
			WebServer server = new WebServer(port > 0 ? port : PortSetting(), dataFolder);
			server.m_listener.Start();
			Thread loop = new Thread(server.Serve);
			loop.IsBackground = true;
			loop.Name = "WebServer";
			loop.Start();
			Log("listening on http://127.0.0.1:" + server.Port + "/ (score, email, version)");
			return server;
		}

		public void Stop()
		{
			if (m_listener.IsListening)
			{
				m_listener.Stop();
				m_listener.Close();
				Log("stopped");
			}
		}

		static void Log(string text)
		{
			Console.Error.WriteLine("[web-server] " + text);
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = m_listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			int status = 200;
			string contentType = "text/plain";
			string body;
			try
			{
				string path = request.Url.AbsolutePath.TrimEnd('/');
				if (path == "/version" && request.HttpMethod == "GET")
				{
					contentType = "text/xml";
					body = VersionXml();
				}
				else if ((path == "/score" || path == "/email") && request.HttpMethod == "POST")
				{
					string data;
					ReadForm(request).TryGetValue("data", out data);
					string[] fields = string.IsNullOrEmpty(data) ? null : Decrypt(data).Split('#');
					if (fields == null)
					{
						status = 400;
						body = "missing data";
					}
					else if (path == "/score")
					{
						contentType = "application/json";
						body = Score(fields);
					}
					else
					{
						body = RegisterEmail(fields);
					}
				}
				else
				{
					status = 404;
					body = "not found";
				}
			}
			catch (Exception e)
			{
				status = 400;
				body = "bad request: " + e.Message;
			}
			Log(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status);
			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.StatusCode = status;
				context.Response.ContentType = contentType + "; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
				// The client went away.
			}
		}

		/// <summary>The fields of a form body, url-encoded or multipart.</summary>
		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			string text;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				text = reader.ReadToEnd();
			}
			string type = request.ContentType ?? string.Empty;
			int boundaryAt = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && boundaryAt >= 0)
			{
				string boundary = "--" + type.Substring(boundaryAt + 9).Trim('"');
				foreach (string part in text.Split(boundary))
				{
					int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					int nameAt = part.IndexOf("name=", StringComparison.Ordinal);
					if (headerEnd < 0 || nameAt < 0 || nameAt > headerEnd)
					{
						continue;
					}
					// name="data" or name=data
					string name = part.Substring(nameAt + 5, headerEnd - nameAt - 5).Split(';', '\r')[0].Trim('"', ' ');
					string value = part.Substring(headerEnd + 4);
					form[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
				}
				return form;
			}
			foreach (string pair in text.Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
				{
					form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
			}
			return form;
		}

		string Decrypt(string hex)
		{
			byte[] cipher = Convert.FromHexString(hex.Trim());
			using (TripleDES des = TripleDES.Create())
			{
				des.Key = Encoding.ASCII.GetBytes(DesKey);
				des.IV = Encoding.ASCII.GetBytes(DesIv);
				des.Mode = CipherMode.CBC;
				des.Padding = PaddingMode.PKCS7;
				using (ICryptoTransform decryptor = des.CreateDecryptor())
				{
					return Encoding.ASCII.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
				}
			}
		}

		static double ParseNumber(string text)
		{
			double value;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
				|| double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
			{
				return value;
			}
			return 0;
		}

		string Score(string[] f)
		{
			if (f.Length < 17)
			{
				throw new FormatException("a score record has 17 fields, got " + f.Length);
			}
			string uuid = f[0], name = f[2], car = f[3], track = f[4], kind = f[9], post = f[10], date = f[16];
			double playTime = ParseNumber(f[5]);
			long score = (long)ParseNumber(f[6]);
			long maxCombo = (long)ParseNumber(f[8]);
			string board = kind == "career" ? "career" : kind == "combo" ? "combo" : "track " + track;
			lock (m_lock)
			{
				if (post == "postdata")
				{
					if (kind == "score")
					{
						Record(board, uuid, name, car, date, playTime, score, false);
					}
					else if (kind == "career")
					{
						Record(board, uuid, name, car, date, playTime, score, true);
					}
					Record("combo", uuid, name, car, date, playTime, maxCombo, false);
					Save("leaderboard.json", m_boards);
				}
				return BoardJson(board, uuid);
			}
		}

		/// <summary>Keeps the best value of the player (or, when adding, the sum of its values and play times).</summary>
		void Record(string board, string uuid, string name, string car, string date, double playTime, long value, bool add)
		{
			List<ScoreEntry> entries;
			if (!m_boards.TryGetValue(board, out entries))
			{
				entries = new List<ScoreEntry>();
				m_boards[board] = entries;
			}
			ScoreEntry entry = entries.Find(e => e.uuid == uuid);
			if (entry == null)
			{
				entry = new ScoreEntry { uuid = uuid, score = add ? 0 : long.MinValue };
				entries.Add(entry);
			}
			entry.name = name;
			entry.car_model = car;
			if (add)
			{
				entry.score += value;
				entry.time += playTime;
				entry.date = date;
			}
			else if (value > entry.score)
			{
				entry.score = value;
				entry.time = playTime;
				entry.date = date;
			}
		}

		List<ScoreEntry> Sorted(string board)
		{
			List<ScoreEntry> entries;
			if (!m_boards.TryGetValue(board, out entries))
			{
				return new List<ScoreEntry>();
			}
			// Stable: equal scores keep the order in which they were first recorded.
			return entries.OrderByDescending(e => e.score).ToList();
		}

		string BoardJson(string board, string uuid)
		{
			List<ScoreEntry> sorted = Sorted(board);
			int rank = sorted.FindIndex(e => e.uuid == uuid) + 1;
			List<Dictionary<string, string>> payload = new List<Dictionary<string, string>>();
			for (int i = 0; i < sorted.Count && i < PAYLOAD_SIZE; i++)
			{
				ScoreEntry e = sorted[i];
				payload.Add(new Dictionary<string, string>
				{
					{ "name", e.name },
					{ "car_model", e.car_model },
					{ "time", Math.Round(e.time).ToString(CultureInfo.InvariantCulture) },
					{ "score", e.score.ToString(CultureInfo.InvariantCulture) },
					{ "date", e.date }
				});
			}
			return JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "rank", rank.ToString(CultureInfo.InvariantCulture) },
				{ "payload", payload }
			});
		}

		string RegisterEmail(string[] f)
		{
			if (f.Length < 5)
			{
				throw new FormatException("an e-mail record has 5 fields, got " + f.Length);
			}
			lock (m_lock)
			{
				EmailEntry entry;
				if (!m_emails.TryGetValue(f[0], out entry))
				{
					entry = new EmailEntry();
					m_emails[f[0]] = entry;
				}
				// An empty field leaves the address stored before.
				if (f[1] != string.Empty)
				{
					entry.email = f[1];
				}
				if (f[2] != string.Empty)
				{
					entry.fb_email = f[2];
				}
				entry.date = f[4];
				Save("emails.json", m_emails);
			}
			return "OK";
		}

		string VersionXml()
		{
			StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<versions>\n");
			foreach (string platform in Platforms)
			{
				xml.Append("  <platform id=\"").Append(WebUtility.HtmlEncode(platform)).Append("\">\n");
				foreach (string type in Types)
				{
					xml.Append("    <type id=\"").Append(WebUtility.HtmlEncode(type)).Append("\">\n");
					xml.Append("      <version id=\"").Append(WebUtility.HtmlEncode(Version))
						.Append("\" app_url=\"").Append(WebUtility.HtmlEncode(AppUrl)).Append("\"/>\n");
					xml.Append("    </type>\n");
				}
				xml.Append("  </platform>\n");
			}
			xml.Append("</versions>\n");
			return xml.ToString();
		}

		T Load<T>(string file) where T : class
		{
			if (m_dataFolder == null || !File.Exists(Path.Combine(m_dataFolder, file)))
			{
				return null;
			}
			return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(m_dataFolder, file)));
		}

		void Save(string file, object data)
		{
			if (m_dataFolder == null)
			{
				return;
			}
			Directory.CreateDirectory(m_dataFolder);
			File.WriteAllText(Path.Combine(m_dataFolder, file), JsonSerializer.Serialize(data));
		}
	}
}
