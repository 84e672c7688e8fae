using UnityEngine;

/// <summary>
/// Kept across scenes, made on first use. Watches the screen size each frame and tells the
/// screens when it changed, so they can scale their layouts again; also carries the volume and
/// in-game settings events that screens listen to, and keeps the screen awake during replays.
/// </summary>
public class RRCore : MonoBehaviour
{
	public delegate void RRCoreEvent();

	/// <summary>
	/// Raised when the screen size changed and by ForceResize.
	/// </summary>
	public event RRCoreEvent onScreenResize;
	/// <summary>
	/// Raised when the volumes or the in-game settings were changed from outside the screens that
	/// listen to them.
	/// </summary>
	public event RRCoreEvent onVolumeChanged;
	public event RRCoreEvent onIngameSettingsChanged;

	private static RRCore m_instance = null;

	private int m_screenWidth;
	private int m_screenHeight;
	private int m_sleepTimeout;
	private bool m_isNeverSleep = false;

	public static RRCore Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("RRCore");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<RRCore>();
			}
			return m_instance;
		}
	}

	void Awake()
	{
		m_screenWidth = Screen.width;
		m_screenHeight = Screen.height;
	}

	void Update()
	{
		if (Screen.width != m_screenWidth || Screen.height != m_screenHeight)
		{
			m_screenWidth = Screen.width;
			m_screenHeight = Screen.height;
			RaiseScreenResize();
		}
	}

	/// <summary>
	/// Makes every listener lay itself out again for the current screen.
	/// </summary>
	public void ForceResize()
	{
		m_screenWidth = Screen.width;
		m_screenHeight = Screen.height;
		RaiseScreenResize();
	}

	private void RaiseScreenResize()
	{
		CONST.RefreshScreenRatio();
		if (onScreenResize != null)
		{
			onScreenResize();
		}
	}

	/// <summary>
	/// Switches the language dependent fonts of the texts in the scene to the current language.
	/// </summary>
	public void OnLanguageChange()
	{
		Object[] handlers = FindObjectsOfType(typeof(LanguageFontHandler));
		foreach (Object obj in handlers)
		{
			LanguageFontHandler handler = obj as LanguageFontHandler;
			if (handler != null)
			{
				handler.Refresh();
			}
		}
	}

	/// <summary>
	/// true keeps the screen on; false gives back the timeout the screen had before.
	/// </summary>
	public void SetScreenNeverSleep(bool neverSleep)
	{
		if (neverSleep == m_isNeverSleep)
		{
			return;
		}

		m_isNeverSleep = neverSleep;
		if (neverSleep)
		{
			m_sleepTimeout = Screen.sleepTimeout;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		else
		{
			Screen.sleepTimeout = m_sleepTimeout;
		}
	}
}
