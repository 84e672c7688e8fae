// Replacement for the EZGUI UI toolkit: the scene's UI manager, holding the input switches that controls obey.
//
// One per scene, made on first use: it is not kept across level loads (the game sets blockInput before a load and
// never clears it on the next screen, so it relies on a fresh manager in each scene). Taps are refused while
// blockInput is set or LockInput has been called more often than UnlockInput.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	private static UIManager s_instance;

	public bool isMultitouchEnabled = true;
	public bool blockInput = false;
	public float dragThreshold = 8f;
	public bool m_isXamlOverride = false;

	private int m_lockCount = 0;
	private EZCameraSettings[] m_uiCameras = new EZCameraSettings[] { new EZCameraSettings() };

	public static UIManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = (UIManager)FindObjectOfType(typeof(UIManager));
				if (s_instance == null)
				{
					GameObject go = new GameObject("UIManager");
					s_instance = go.AddComponent<UIManager>();
				}
			}
			return s_instance;
		}
	}

	// The cameras input goes through; an unset camera is taken from FindUICamera.
	public EZCameraSettings[] uiCameras
	{
		get
		{
			foreach (EZCameraSettings settings in m_uiCameras)
			{
				if (settings.camera == null)
				{
					settings.camera = FindUICamera();
				}
			}
			return m_uiCameras;
		}
		set { m_uiCameras = value; }
	}

	void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public void LockInput()
	{
		m_lockCount++;
	}

	// Undoes one LockInput.
	public void UnlockInput()
	{
		if (m_lockCount > 0)
		{
			m_lockCount--;
		}
	}

	// The game passes either value; both undo one LockInput here.
	public void UnlockInput(bool flag)
	{
		UnlockInput();
	}

	// Lets input through again: no lock left, and no block (the game blocks input, then clears the lock to end it).
	public void ClearInputLock()
	{
		m_lockCount = 0;
		blockInput = false;
	}

	// True when this scene's manager refuses pointer input. Asking does not create a manager.
	public static bool IsInputBlocked()
	{
		UIManager mgr = s_instance;
		if (mgr == null)
		{
			mgr = (UIManager)FindObjectOfType(typeof(UIManager));
		}
		return mgr != null && (mgr.blockInput || mgr.m_lockCount > 0);
	}

	// The camera named "UICamera", else the main camera.
	public static Camera FindUICamera()
	{
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.name == "UICamera")
			{
				return cam;
			}
		}
		return Camera.main;
	}
}
