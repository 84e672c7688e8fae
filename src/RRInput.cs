using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Input hub: keeps the RRControllerBase controllers, polls them every frame, hands their events
/// on to whoever bound to them, and tracks whether the player is on the touch screen or on a
/// controller. One lives in the start scene and survives level loads; Instance is null until then.
/// </summary>
public class RRInput : MonoBehaviour
{
	#region Enums
	/// <summary>
	/// Controller buttons. Each controller maps them to its own keys; MaxKeys must stay last.
	/// </summary>
	public enum eKey
	{
		Action0,
		Action1,
		Action2,
		Action3,
		Action4,
		Action5,
		Action6,
		Action7,
		Action8,
		Action9,
		Action10,
		Action11,
		Action12,
		Action13,
		MaxKeys
	}

	/// <summary>
	/// Controller axes, indexing RRControllerBase.arDefaultAxisNames; MaxAxises must stay last.
	/// </summary>
	public enum eAxis
	{
		Axis0,
		Axis1,
		Axis2,
		Axis3,
		Axis4,
		Axis5,
		Axis6,
		Axis7,
		Axis8,
		Axis9,
		MaxAxises
	}

	/// <summary>
	/// UP is the same value as Up, under the spelling some screens use.
	/// </summary>
	public enum eInputNavigation
	{
		Up,
		Down,
		Left,
		Right,
		UP = Up
	}

	public enum eInputMode
	{
		Touchscreen,
		Controller
	}

	/// <summary>
	/// Events handed on, one slot each for the once-per-frame check; a direction counts as its
	/// own event.
	/// </summary>
	private enum eEvent
	{
		Ok,
		Cancel,
		Select,
		Active,
		Inactive,
		DeviceBack,
		NavUp,
		NavDown,
		NavLeft,
		NavRight,
		qty
	}
	#endregion Enums

	#region Members
	private static RRInput s_instance;

	private List<RRControllerBase> m_controllers = new List<RRControllerBase>();
	private RRControllerBase m_currentController;

	private eInputMode m_inputMode = eInputMode.Touchscreen;
	private bool m_touchBlocked;

	// A controller has been used since the last touch.
	private bool m_hadActivity;

	// Frame in which each event was last handed on. Several controllers watch the same key (the
	// Android back key is Escape for more than one), so one press is handed on once.
	private int[] m_arLastEventFrame = new int[(int)eEvent.qty];

	private event RRControllerBase.RRControllerEvent m_onOk;
	private event RRControllerBase.RRControllerEvent m_onCancel;
	private event RRControllerBase.RRControllerEvent m_onSelect;
	private event RRControllerBase.RRControllerEvent m_onActive;
	private event RRControllerBase.RRControllerEvent m_onInactive;
	private event RRControllerBase.RRControllerEvent m_onDeviceBack;
	private event RRControllerBase.RRControllerEvent m_onUpdate;
	private event RRControllerBase.RRControllerEvent m_onTouch;
	private event RRControllerBase.RRControllerNavEvent m_onNavigate;
	private event RRControllerBase.RRControllerBoolEvent m_onFocus;
	private event RRControllerBase.RRControllerBoolEvent m_onActivity;
	#endregion Members

	#region Properties
	public static RRInput Instance { get { return s_instance; } }

	/// <summary>
	/// The controller last used; the keyboard until another one is used.
	/// </summary>
	public RRControllerBase CurrentController { get { return m_currentController; } }

	public eInputMode InputMode { get { return m_inputMode; } }

	/// <summary>
	/// True on TV devices, which have no touch screen: taps are then ignored.
	/// </summary>
	public bool TouchBlocked { get { return m_touchBlocked; } }

	/// <summary>
	/// Left stick as (Axis0, Axis1) of the controllers in use.
	/// </summary>
	public static Vector2 LeftStick
	{
		get
		{
			if (s_instance == null)
			{
				return Vector2.zero;
			}
			return new Vector2(s_instance.GetAxis(eAxis.Axis0), s_instance.GetAxis(eAxis.Axis1));
		}
	}
	#endregion Properties

	#region Unity Methods
	void Awake()
	{
		if (s_instance != null && s_instance != this)
		{
			Destroy(gameObject);
			return;
		}

		s_instance = this;
		DontDestroyOnLoad(gameObject);

		for (int i = 0; i < m_arLastEventFrame.Length; ++i)
		{
			m_arLastEventFrame[i] = -1;
		}

		m_touchBlocked = RREtcetera.IsGoogleTV() || RREtcetera.IsAndroidTV();

		// The keyboard is always there and is the current controller until another one is used;
		// the platform decides which pads are looked for.
		AddController(new RRControllerKeyboard());
		m_currentController = m_controllers[0];

		if (Application.platform == RuntimePlatform.Android)
		{
			if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Amazon)
			{
				AddController(new RRControllerAmazon());
			}
			else
			{
				AddController(new RRControllerHIDJoystick());
			}

			// Last, as it reaches into the Android activity when made.
			AddController(new RRControllerMogaAndroid());
		}
		else
		{
			AddController(new RRControllerJoystick());
		}
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	void Update()
	{
		// Controllers may call SetController or SetAnotherController from their Update.
		for (int i = 0; i < m_controllers.Count; ++i)
		{
			m_controllers[i].Update();
		}

		PollTouch();
		PollActivity();
	}
	#endregion Unity Methods

	#region Controllers
	private void AddController(RRControllerBase controller)
	{
		m_controllers.Add(controller);

		controller.onOk += delegate() { Raise(eEvent.Ok, m_onOk); };
		controller.onCancel += delegate() { Raise(eEvent.Cancel, m_onCancel); };
		controller.onSelect += delegate() { Raise(eEvent.Select, m_onSelect); };
		controller.onActive += delegate() { Raise(eEvent.Active, m_onActive); };
		controller.onInactive += delegate() { Raise(eEvent.Inactive, m_onInactive); };
		controller.onDeviceBack += delegate() { Raise(eEvent.DeviceBack, m_onDeviceBack); };
		controller.onNavigation += OnControllerNavigation;
		controller.onFocusChange += OnControllerFocus;
	}

	/// <summary>
	/// First controller of that type, or null.
	/// </summary>
	public RRControllerBase GetController(RRControllerBase.eControllerType type)
	{
		for (int i = 0; i < m_controllers.Count; ++i)
		{
			if (m_controllers[i].Type() == type)
			{
				return m_controllers[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Makes the controller of that type the one in use, as when the player presses one of its
	/// keys or plugs it in.
	/// </summary>
	public void SetController(RRControllerBase.eControllerType type)
	{
		RRControllerBase controller = GetController(type);

		if (controller != null)
		{
			UseController(controller);
		}
	}

	/// <summary>
	/// The controller of that type lost its device: another controller that has been used takes
	/// over, else the touch screen does.
	/// </summary>
	public void SetAnotherController(RRControllerBase.eControllerType type)
	{
		RRControllerBase lost = GetController(type);

		if (lost != null)
		{
			lost.SetActivityState(false);
		}

		if (m_currentController != lost)
		{
			return;
		}

		RRControllerBase fallback = null;

		for (int i = 0; i < m_controllers.Count; ++i)
		{
			RRControllerBase controller = m_controllers[i];

			if (controller == lost || !controller.IsAvailable())
			{
				continue;
			}

			if (controller.HadActivity())
			{
				m_currentController = controller;
				return;
			}

			if (fallback == null)
			{
				fallback = controller;
			}
		}

		if (fallback != null)
		{
			m_currentController = fallback;
		}

		m_inputMode = eInputMode.Touchscreen;
		m_hadActivity = false;
	}

	/// <summary>
	/// True while a connected controller is in use (used since the last touch).
	/// </summary>
	public static bool AnyActiveController()
	{
		if (s_instance == null || s_instance.m_inputMode != eInputMode.Controller)
		{
			return false;
		}

		for (int i = 0; i < s_instance.m_controllers.Count; ++i)
		{
			RRControllerBase controller = s_instance.m_controllers[i];

			if (controller.IsAvailable() && controller.HadActivity())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True while a connected controller of that type is in use.
	/// </summary>
	public static bool IsActive(RRControllerBase.eControllerType type)
	{
		if (s_instance == null)
		{
			return false;
		}

		for (int i = 0; i < s_instance.m_controllers.Count; ++i)
		{
			RRControllerBase controller = s_instance.m_controllers[i];

			if (controller.Type() == type && controller.IsAvailable() && controller.HadActivity())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True while the current controller is connected and in use rather than the touch screen.
	/// </summary>
	public bool IsInputAvailable()
	{
		return m_inputMode == eInputMode.Controller && m_currentController != null && m_currentController.IsAvailable();
	}
	#endregion Controllers

	#region Keys and Axes
	/// <summary>
	/// Held on any connected controller.
	/// </summary>
	public bool GetKey(eKey key)
	{
		for (int i = 0; i < m_controllers.Count; ++i)
		{
			if (m_controllers[i].IsAvailable() && m_controllers[i].GetKey(key))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Released this frame on any connected controller.
	/// </summary>
	public bool GetKeyUp(eKey key)
	{
		for (int i = 0; i < m_controllers.Count; ++i)
		{
			if (m_controllers[i].IsAvailable() && m_controllers[i].GetKeyUp(key))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The strongest deflection of that axis among the connected controllers.
	/// </summary>
	public float GetAxis(eAxis axis)
	{
		float value = 0f;

		for (int i = 0; i < m_controllers.Count; ++i)
		{
			if (!m_controllers[i].IsAvailable())
			{
				continue;
			}

			float current = m_controllers[i].GetAxis(axis);

			if (Mathf.Abs(current) > Mathf.Abs(value))
			{
				value = current;
			}
		}
		return value;
	}

	/// <summary>
	/// Any controller key held on any connected controller.
	/// </summary>
	public bool AnyKey()
	{
		for (int key = 0; key < (int)eKey.MaxKeys; ++key)
		{
			if (GetKey((eKey)key))
			{
				return true;
			}
		}
		return false;
	}
	#endregion Keys and Axes

	#region Bind and Unbind
	public void BindOkEvent(RRControllerBase.RRControllerEvent handler) { m_onOk += handler; }
	public void UnbindOkEvent(RRControllerBase.RRControllerEvent handler) { m_onOk -= handler; }

	public void BindCancelEvent(RRControllerBase.RRControllerEvent handler) { m_onCancel += handler; }
	public void UnbindCancelEvent(RRControllerBase.RRControllerEvent handler) { m_onCancel -= handler; }

	public void BindSelectEvent(RRControllerBase.RRControllerEvent handler) { m_onSelect += handler; }
	public void UnbindSelectEvent(RRControllerBase.RRControllerEvent handler) { m_onSelect -= handler; }

	public void BindActiveEvent(RRControllerBase.RRControllerEvent handler) { m_onActive += handler; }
	public void UnbindActiveEvent(RRControllerBase.RRControllerEvent handler) { m_onActive -= handler; }

	public void BindInactiveEvent(RRControllerBase.RRControllerEvent handler) { m_onInactive += handler; }
	public void UnbindInactiveEvent(RRControllerBase.RRControllerEvent handler) { m_onInactive -= handler; }

	public void BindDeviceBackEvent(RRControllerBase.RRControllerEvent handler) { m_onDeviceBack += handler; }
	public void UnbindDeviceBackEvent(RRControllerBase.RRControllerEvent handler) { m_onDeviceBack -= handler; }

	public void BindNavigateEvent(RRControllerBase.RRControllerNavEvent handler) { m_onNavigate += handler; }
	public void UnbindNavigateEvent(RRControllerBase.RRControllerNavEvent handler) { m_onNavigate -= handler; }

	/// <summary>
	/// Called in each frame in which a controller is used.
	/// </summary>
	public void BindUpdateEvent(RRControllerBase.RRControllerEvent handler) { m_onUpdate += handler; }
	public void UnbindUpdateEvent(RRControllerBase.RRControllerEvent handler) { m_onUpdate -= handler; }

	/// <summary>
	/// Called with true when the app window gains focus and false when it loses it.
	/// </summary>
	public void BindFocusEvent(RRControllerBase.RRControllerBoolEvent handler) { m_onFocus += handler; }

	/// <summary>
	/// Called in each frame in which a controller is used, with whether one had already been used
	/// since the last touch; false means input just moved from the touch screen to a controller.
	/// </summary>
	public void BindListenToActivity(RRControllerBase.RRControllerBoolEvent handler) { m_onActivity += handler; }
	public void UnbindListenToActivity(RRControllerBase.RRControllerBoolEvent handler) { m_onActivity -= handler; }

	/// <summary>
	/// Called on each tap of the screen.
	/// </summary>
	public void BindListenToTouch(RRControllerBase.RRControllerEvent handler) { m_onTouch += handler; }
	public void UnbindListenToTouch(RRControllerBase.RRControllerEvent handler) { m_onTouch -= handler; }
	#endregion Bind and Unbind

	#region Private Functions
	private bool FirstThisFrame(eEvent evt)
	{
		if (m_arLastEventFrame[(int)evt] == Time.frameCount)
		{
			return false;
		}
		m_arLastEventFrame[(int)evt] = Time.frameCount;
		return true;
	}

	/// <summary>
	/// Hands the press to the handlers in the order they bound; once it has closed an open popup, the popup took
	/// it and the screens behind it do not get it.
	/// </summary>
	private void Raise(eEvent evt, RRControllerBase.RRControllerEvent handlers)
	{
		if (FirstThisFrame(evt) && handlers != null)
		{
			bool popupOpen = PopupOpen();
			foreach (RRControllerBase.RRControllerEvent handler in handlers.GetInvocationList())
			{
				if (popupOpen && !PopupOpen())
				{
					return;
				}
				handler();
			}
		}
	}

	private static bool PopupOpen()
	{
		return PopUpController.INSTANCE != null && PopUpController.INSTANCE.IsPopupActive(false);
	}

	private void OnControllerNavigation(eInputNavigation direction)
	{
		if (FirstThisFrame((eEvent)((int)eEvent.NavUp + (int)direction)) && m_onNavigate != null)
		{
			m_onNavigate(direction);
		}
	}

	private void OnControllerFocus(bool focus)
	{
		if (m_onFocus != null)
		{
			m_onFocus(focus);
		}
	}

	/// <summary>
	/// Marks the controller as the one in use and tells the listeners.
	/// </summary>
	private void UseController(RRControllerBase controller)
	{
		m_currentController = controller;
		controller.SetActivityState(true);
		m_inputMode = eInputMode.Controller;

		bool hadActivity = m_hadActivity;
		m_hadActivity = true;

		if (m_onActivity != null)
		{
			m_onActivity(hadActivity);
		}

		if (m_onUpdate != null)
		{
			m_onUpdate();
		}
	}

	private void PollActivity()
	{
		for (int i = 0; i < m_controllers.Count; ++i)
		{
			RRControllerBase controller = m_controllers[i];

			if (controller.IsAvailable() && controller.HasActivity())
			{
				UseController(controller);
				return;
			}
		}
	}

	/// <summary>
	/// A tap hands input back to the touch screen: no controller counts as used any more.
	/// </summary>
	private void PollTouch()
	{
		if (m_touchBlocked)
		{
			return;
		}

		bool tapped = Input.GetMouseButtonDown(0);

		for (int i = 0; i < Input.touchCount && !tapped; ++i)
		{
			tapped = Input.GetTouch(i).phase == TouchPhase.Began;
		}

		if (!tapped)
		{
			return;
		}

		m_inputMode = eInputMode.Touchscreen;
		m_hadActivity = false;

		for (int i = 0; i < m_controllers.Count; ++i)
		{
			m_controllers[i].SetActivityState(false);
		}

		if (m_onTouch != null)
		{
			m_onTouch();
		}
	}
	#endregion Private Functions
}
