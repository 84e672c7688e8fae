using System;

/// <summary>
/// Addresses of the game's servers and the keys sent with requests. The server host comes from the
/// environment variable RR_SERVER_HOST (default 127.0.0.1) and the web port of the leaderboard,
/// e-mail and version services from RR_WEB_PORT (default 8480), the multiplayer port from RR_MP_PORT
/// (default 9933); all are read once, when KEYS is
/// first used. The keys are placeholders of this build.
/// </summary>
public class KEYS
{
	private const string c_defaultServerHost = "127.0.0.1";
	private const int c_defaultWebPort = 8480;
	private const int c_defaultServerPort = 9933;

	/// <summary>
	/// Host of the leaderboard, e-mail, version and multiplayer servers.
	/// </summary>
	public static readonly string SERVER_HOST = GetServerHost();
	/// <summary>
	/// Port of the multiplayer server, from RR_MP_PORT.
	/// </summary>
	public static readonly int SERVER_PORT = GetPort("RR_MP_PORT", c_defaultServerPort);
	private static readonly int WEB_PORT = GetPort("RR_WEB_PORT", c_defaultWebPort);
	private static readonly string WEB_ROOT = "http://" + SERVER_HOST + ":" + WEB_PORT;

	public static readonly string SCORE_URL_LIVE = WEB_ROOT + "/score";
	public static readonly string EMAIL_URL_LIVE = WEB_ROOT + "/email";
	public static readonly string VERSION_URL_LIVE = WEB_ROOT + "/version";

	/// <summary>
	/// Pages of the soundtrack bands, opened in the browser from the extra screen.
	/// </summary>
	public static readonly string BANDURL_1 = "http://www.example.com/soundtrack/curbside";
	public static readonly string BANDURL_2 = "http://www.example.com/soundtrack/baliztic";
	public static readonly string BANDURL_3 = "http://www.example.com/soundtrack/sample-artist";
	public static readonly string BANDURL_4 = "http://www.example.com/soundtrack/samplebeat";

	/// <summary>
	/// Salt of the request hashes, game key and database flag of the score requests, analytics
	/// key: placeholders.
	/// </summary>
	public static readonly string SERVER_HASH_KEY = "server-hash-key-placeholder";
	public static readonly string FLASH_KEY = "game-key-placeholder";
	public static readonly string RESET_DB = "0";
	public static readonly string FLURRY_KEY = "analytics-key-placeholder";

	private static string GetServerHost()
	{
		string host = Environment.GetEnvironmentVariable("RR_SERVER_HOST");
		return string.IsNullOrEmpty(host) ? c_defaultServerHost : host.Trim();
	}

	private static int GetPort(string setting, int defaultPort)
	{
		int port;
		string value = Environment.GetEnvironmentVariable(setting);
		if (!string.IsNullOrEmpty(value) && int.TryParse(value.Trim(), out port) && port > 0 && port < 65536)
		{
			return port;
		}
		return defaultPort;
	}
}
