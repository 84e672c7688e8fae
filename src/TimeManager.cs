using UnityEngine;

/// <summary>
/// Multiplayer clock: asks the server for its time at a fixed interval through
/// GameController.TimeSyncRequest, measures the ping from each answer and keeps the server
/// ("network") time running between answers. Times are in milliseconds.
/// </summary>
public class TimeManager : MonoBehaviour
{
	// Seconds between time requests.
	private const float SYNC_INTERVAL = 1.0f;
	// Number of pings averaged.
	private const int PING_SAMPLES = 10;

	private static TimeManager s_instance;

	private double[] m_arPings = new double[PING_SAMPLES];
	private int m_nbPings = 0;
	private int m_nextPing = 0;
	private double m_averagePing = 0;
	private double m_lastPing = 0;

	// Local time (ms) when the last request went out, or -1 when no request is waiting.
	private double m_requestTime = -1;
	private double m_lastServerTime = 0;
	private double m_localTimeAtSync = 0;
	private bool m_synchronized = false;

	public static TimeManager Instance { get { return s_instance; } }

	/// <summary>
	/// Average round trip of the last answers, halved.
	/// </summary>
	public double AveragePing { get { return m_averagePing; } }

	/// <summary>
	/// Server time now: the last server time plus the local time since, plus the ping it took to
	/// arrive. Before the first answer it is the local time.
	/// </summary>
	public double NetworkTime
	{
		get
		{
			if (!m_synchronized)
			{
				return LocalTime();
			}
			return m_lastServerTime + m_lastPing + (LocalTime() - m_localTimeAtSync);
		}
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	/// <summary>
	/// Starts asking the server for its time now and then every SYNC_INTERVAL seconds.
	/// </summary>
	public void Init()
	{
		m_nbPings = 0;
		m_nextPing = 0;
		m_averagePing = 0;
		m_synchronized = false;

		CancelInvoke("RequestTime");
		InvokeRepeating("RequestTime", 0f, SYNC_INTERVAL);
	}

	/// <summary>
	/// Server's answer to a time request.
	/// </summary>
	public void Synchronize(double serverTime)
	{
		double now = LocalTime();

		if (m_requestTime >= 0)
		{
			m_lastPing = (now - m_requestTime) / 2.0;
			AddPing(m_lastPing);
			m_requestTime = -1;
		}

		m_lastServerTime = serverTime;
		m_localTimeAtSync = now;
		m_synchronized = true;
	}

	private void RequestTime()
	{
		GameController controller = GameController.GetInstance();

		if (controller == null)
		{
			return;
		}

		m_requestTime = LocalTime();
		controller.TimeSyncRequest();
	}

	private void AddPing(double ping)
	{
		m_arPings[m_nextPing] = ping;
		m_nextPing = (m_nextPing + 1) % PING_SAMPLES;
		m_nbPings = Mathf.Min(m_nbPings + 1, PING_SAMPLES);

		double sum = 0;
		for (int i = 0; i < m_nbPings; ++i)
		{
			sum += m_arPings[i];
		}
		m_averagePing = sum / m_nbPings;
	}

	private static double LocalTime()
	{
		return Time.realtimeSinceStartup * 1000.0;
	}
}
