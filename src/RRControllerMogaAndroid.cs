/*
 * Adapts a MOGA gamepad on Android to the RRInput controller interface. Each Update checks the
 * Android activity's window focus and pauses audio while it is unfocused. It then calls
 * PollMogaInput, which tracks the connection, reads twelve buttons and the sticks, and passes each
 * button through ProcessInput to get DOWN, HOLD and UP states. Releases, looked up through the
 * eKey-to-key-code table, raise navigation, OK, cancel, start and select. When polling returns
 * false, only an Escape release is handled, as a device back event.
 */
using System;
using UnityEngine;

public class RRControllerMogaAndroid : RRControllerBase
{
	/// <summary>
	/// ProcessInput treats 0 as pressed and 1 as released, matching ACTION_DOWN and ACTION_UP.
	/// </summary>
	private class Controller
	{
		public const int ACTION_DOWN = 0;

		public const int ACTION_UP = 1;

		public const int ACTION_FALSE = 0;

		public const int ACTION_TRUE = 1;

		public const int ACTION_DISCONNECTED = 0;

		public const int ACTION_CONNECTED = 1;

		public const int ACTION_CONNECTING = 2;
	}

	/// <summary>
	/// MOGA_KEY_UP is the zero value, so mInputList slots the constructor does not set start in
	/// that state.
	/// </summary>
	public enum eMogaKeyState
	{
		MOGA_KEY_UP,
		MOGA_KEY_HOLD,
		MOGA_KEY_DOWN,
		MOGA_KEY_UNDEFINE
	}

	public enum eMogaKeyCode
	{
		KEYCODE_BUTTON_A,
		KEYCODE_BUTTON_B,
		KEYCODE_BUTTON_X,
		KEYCODE_BUTTON_Y,
		KEYCODE_BUTTON_START,
		KEYCODE_BUTTON_SELECT,
		KEYCODE_BUTTON_L1,
		KEYCODE_BUTTON_R1,
		KEYCODE_DPAD_UP,
		KEYCODE_DPAD_DOWN,
		KEYCODE_DPAD_LEFT,
		KEYCODE_DPAD_RIGHT,
		qty
	}

	public enum eMogaAxisCode
	{
		AXIS_Y,
		AXIS_X,
		AXIS_Z,
		AXIS_RZ,
		AXIS_LT,
		AXIS_RT,
		qty
	}

	/// <summary>
	/// Dead zone: a stick deflection of 0.2 or more either way overrides the matching d-pad
	/// readings in PollMogaInput.
	/// </summary>
	private static float CLAMP_VALUE = 0.2f;

	private bool mFocused;

	private bool mConnected;

	private bool mAnyKey;

	private bool mAnyAxis;

	private MOGAController mController;

	private AndroidJavaObject mActivity;

	/// <summary>
	/// State for each eMogaKeyCode value; only the first 12 slots are ever processed.
	/// </summary>
	private eMogaKeyState[] mInputList = new eMogaKeyState[14];

	/// <summary>
	/// Maps an RRInput.eKey index to an eMogaKeyCode. Slots 0 to 11 map to themselves, and slots 12
	/// and 13 keep the default KEYCODE_BUTTON_A.
	/// </summary>
	private eMogaKeyCode[] mKeyCodeMap = new eMogaKeyCode[14];

	/// <summary>
	/// Maps an RRInput.eAxis index to an mAxisValue slot. Slots 6 to 9 default to AXIS_Y, so those
	/// axes read the same value as axis 0.
	/// </summary>
	private eMogaAxisCode[] mAxisCodeMap = new eMogaAxisCode[10];

	private float[] mAxisValue = new float[10];

	/// <summary>
	/// Last seen focus; Update compares against it so focus events fire only on a change.
	/// </summary>
	private bool mWindowFocusState = true;

	public RRControllerMogaAndroid()
	{
		mInputList[0] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[1] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[2] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[3] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[4] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[5] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[6] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[7] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[8] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[9] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[10] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mInputList[11] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		mKeyCodeMap[0] = eMogaKeyCode.KEYCODE_BUTTON_A;
		mKeyCodeMap[1] = eMogaKeyCode.KEYCODE_BUTTON_B;
		mKeyCodeMap[2] = eMogaKeyCode.KEYCODE_BUTTON_X;
		mKeyCodeMap[3] = eMogaKeyCode.KEYCODE_BUTTON_Y;
		mKeyCodeMap[4] = eMogaKeyCode.KEYCODE_BUTTON_START;
		mKeyCodeMap[5] = eMogaKeyCode.KEYCODE_BUTTON_SELECT;
		mKeyCodeMap[6] = eMogaKeyCode.KEYCODE_BUTTON_L1;
		mKeyCodeMap[7] = eMogaKeyCode.KEYCODE_BUTTON_R1;
		mKeyCodeMap[8] = eMogaKeyCode.KEYCODE_DPAD_UP;
		mKeyCodeMap[9] = eMogaKeyCode.KEYCODE_DPAD_DOWN;
		mKeyCodeMap[10] = eMogaKeyCode.KEYCODE_DPAD_LEFT;
		mKeyCodeMap[11] = eMogaKeyCode.KEYCODE_DPAD_RIGHT;
		mAxisCodeMap[0] = eMogaAxisCode.AXIS_Y;
		mAxisCodeMap[1] = eMogaAxisCode.AXIS_X;
		mAxisCodeMap[2] = eMogaAxisCode.AXIS_Z;
		mAxisCodeMap[3] = eMogaAxisCode.AXIS_RZ;
		mAxisCodeMap[4] = eMogaAxisCode.AXIS_LT;
		mAxisCodeMap[5] = eMogaAxisCode.AXIS_RT;
		// The activity fetched through Unity's player class is kept for the focus check in each
		// Update.
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		mActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		mWindowFocusState = mActivity.Call<bool>("hasWindowFocus", new object[0]);
		if (mFocused)
		{
			resumeController();
		}
		UnityEngine.Debug.Log(GetType().ToString() + " Initialized!");
	}

	public override string Name()
	{
		return Type().ToString();
	}

	public override bool IsAvailable()
	{
		return mConnected;
	}

	public override bool IsUIDependant()
	{
		return false;
	}

	public override RRControllerBase.eControllerType Type()
	{
		return RRControllerBase.eControllerType.MogaAndroid;
	}

	public override float GetAxis(RRInput.eAxis nAxis)
	{
		eMogaAxisCode eMogaAxisCode = mAxisCodeMap[(int)nAxis];
		return mAxisValue[(int)eMogaAxisCode];
	}

	public override bool GetKey(RRInput.eKey nKey)
	{
		eMogaKeyCode eMogaKeyCode = mKeyCodeMap[(int)nKey];
		if (mInputList[(int)eMogaKeyCode] == eMogaKeyState.MOGA_KEY_HOLD)
		{
			return true;
		}
		return false;
	}

	public override bool GetKeyDown(RRInput.eKey nKey)
	{
		eMogaKeyCode eMogaKeyCode = mKeyCodeMap[(int)nKey];
		if (mInputList[(int)eMogaKeyCode] == eMogaKeyState.MOGA_KEY_DOWN)
		{
			return true;
		}
		return false;
	}

	public override bool GetKeyUp(RRInput.eKey nKey)
	{
		eMogaKeyCode eMogaKeyCode = mKeyCodeMap[(int)nKey];
		if (mInputList[(int)eMogaKeyCode] == eMogaKeyState.MOGA_KEY_UP)
		{
			return true;
		}
		return false;
	}

	public override bool HasActivity()
	{
		return mAnyKey;
	}

	public override bool HasAxisActivity()
	{
		return mAnyAxis;
	}

	public override bool HasKeyActivity()
	{
		return mAnyKey;
	}

	public override void Update()
	{
		if (mActivity != null)
		{
			// Audio is paused for exactly as long as the window lacks focus.
			bool flag = mActivity.Call<bool>("hasWindowFocus", new object[0]);
			if (mWindowFocusState != flag)
			{
				mWindowFocusState = flag;
				AudioListener.pause = !mWindowFocusState;
				UnityEngine.Debug.Log("Focus State has Changed -> " + mWindowFocusState);
				if (mWindowFocusState)
				{
					OnFocusChange(true);
				}
				else
				{
					OnFocusChange(false);
				}
			}
		}
		if (PollMogaInput())
		{
			// Events fire on release, once per press; the checks are independent, so several can
			// fire on one frame.
			if (GetKeyUp(RRInput.eKey.Action10))
			{
				OnNavigationChange(RRInput.eInputNavigation.Left);
			}
			if (GetKeyUp(RRInput.eKey.Action11))
			{
				OnNavigationChange(RRInput.eInputNavigation.Right);
			}
			if (GetKeyUp(RRInput.eKey.Action8))
			{
				OnNavigationChange(RRInput.eInputNavigation.Up);
			}
			if (GetKeyUp(RRInput.eKey.Action9))
			{
				OnNavigationChange(RRInput.eInputNavigation.Down);
			}
			if (GetKeyUp(RRInput.eKey.Action0))
			{
				OnOk();
			}
			if (GetKeyUp(RRInput.eKey.Action1))
			{
				OnCancel();
			}
			if (GetKeyUp(RRInput.eKey.Action4))
			{
				OnStart();
			}
			if (GetKeyUp(RRInput.eKey.Action5))
			{
				OnSelect();
			}
		}
		else if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Reached only when PollMogaInput returned false.
			OnDeviceBack();
		}
	}

	private void resumeController()
	{
		if (mController != null)
		{
			mController.onResume();
		}
	}

	private void pauseController()
	{
		if (mController != null)
		{
			mController.onPause();
		}
	}

	/// <summary>
	/// Both helpers do nothing while mController is null.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		mFocused = focus;
		if (mFocused)
		{
			resumeController();
		}
		else
		{
			pauseController();
		}
	}

	/// <summary>
	/// Clearing the reference makes later polls return false.
	/// </summary>
	private void OnDestroy()
	{
		if (mController != null)
		{
			mController.exit();
			mController = null;
		}
	}

	/// <summary>
	/// Returns true only when a controller object exists and reports connected. mConnected guards
	/// the connect and disconnect transitions, so each switches the active controller once.
	/// </summary>
	private bool PollMogaInput()
	{
		if (mController != null)
		{
			int state = mController.getState(1);
			int state2 = mController.getState(4);
			if (state == 1)
			{
				if (!mConnected)
				{
					RRInput.Instance.SetController(RRControllerBase.eControllerType.MogaAndroid);
					OnActive();
					UnityEngine.Debug.Log("Activating " + Type());
				}
				mConnected = true;
			}
			else
			{
				if (mConnected)
				{
					OnInactive();
					RRInput.Instance.SetAnotherController(RRControllerBase.eControllerType.MogaAndroid);
					UnityEngine.Debug.Log("DeActivating " + Type());
				}
				mConnected = false;
			}
			if (!mConnected)
			{
				return false;
			}
			// Each reading feeds the ProcessInput call in the same position below.
			int keyCode = mController.getKeyCode(96);
			int keyCode2 = mController.getKeyCode(97);
			int keyCode3 = mController.getKeyCode(99);
			int keyCode4 = mController.getKeyCode(100);
			int keyCode5 = mController.getKeyCode(108);
			int keyCode6 = mController.getKeyCode(109);
			int keyCode7 = mController.getKeyCode(102);
			int keyCode8 = mController.getKeyCode(103);
			int keyCode9 = mController.getKeyCode(19);
			int keyCode10 = mController.getKeyCode(20);
			int keyCode11 = mController.getKeyCode(21);
			int keyCode12 = mController.getKeyCode(22);
			// Axes are cleared first, so when the second state check fails GetAxis returns 0
			// instead of a stale value.
			mAxisValue[1] = 0f;
			mAxisValue[0] = 0f;
			mAxisValue[2] = 0f;
			mAxisValue[3] = 0f;
			mAxisValue[4] = 0f;
			mAxisValue[5] = 0f;
			if (state2 == 1)
			{
				mAxisValue[1] = mController.getAxisValue(0);
				mAxisValue[0] = mController.getAxisValue(1);
				mAxisValue[4] = mController.getAxisValue(17);
				mAxisValue[5] = mController.getAxisValue(18);
				float num = mAxisValue[1];
				float num2 = mAxisValue[0];
				// Outside the dead zone the stick replaces both horizontal d-pad readings. With
				// num = 0.6, left gets 1 (released) and right 0 (pressed); -0.6 gives the reverse.
				// Inside ±0.2 the real d-pad readings stay.
				if (Mathf.Abs(num) >= CLAMP_VALUE)
				{
					keyCode11 = 0;
					keyCode12 = 0;
					if (num >= CLAMP_VALUE)
					{
						keyCode11 = 1;
					}
					if (num <= -CLAMP_VALUE)
					{
						keyCode12 = 1;
					}
				}
				// The vertical pair works the same way: 0.2 or more presses down and releases up,
				// and -0.2 or less presses up.
				if (Mathf.Abs(num2) >= CLAMP_VALUE)
				{
					keyCode9 = 0;
					keyCode10 = 0;
					if (num2 >= CLAMP_VALUE)
					{
						keyCode9 = 1;
					}
					if (num2 <= -CLAMP_VALUE)
					{
						keyCode10 = 1;
					}
				}
			}
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_A, keyCode);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_B, keyCode2);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_X, keyCode3);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_Y, keyCode4);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_START, keyCode5);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_SELECT, keyCode6);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_L1, keyCode7);
			ProcessInput(eMogaKeyCode.KEYCODE_BUTTON_R1, keyCode8);
			ProcessInput(eMogaKeyCode.KEYCODE_DPAD_UP, keyCode9);
			ProcessInput(eMogaKeyCode.KEYCODE_DPAD_DOWN, keyCode10);
			ProcessInput(eMogaKeyCode.KEYCODE_DPAD_LEFT, keyCode11);
			ProcessInput(eMogaKeyCode.KEYCODE_DPAD_RIGHT, keyCode12);
			// True when at least one of the twelve readings is 0, the pressed value.
			if (keyCode == 0 || keyCode2 == 0 || keyCode3 == 0 || keyCode4 == 0 || keyCode5 == 0 || keyCode6 == 0 || keyCode7 == 0 || keyCode8 == 0 || keyCode9 == 0 || keyCode10 == 0 || keyCode11 == 0 || keyCode12 == 0)
			{
				mAnyKey = true;
			}
			else
			{
				mAnyKey = false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A pressed value moves UNDEFINE to DOWN, then DOWN or HOLD to HOLD. A released value from
	/// HOLD gives UP, and every other case resets to UNDEFINE. Readings 0, 0, 1, 1 give DOWN, HOLD,
	/// UP, UNDEFINE, so GetKeyUp is true for one poll. A press seen on a single poll goes DOWN then
	/// UNDEFINE and never reports UP.
	/// </summary>
	private void ProcessInput(eMogaKeyCode key, int value)
	{
		if (value == 0 && mInputList[(int)key] == eMogaKeyState.MOGA_KEY_DOWN)
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_HOLD;
		}
		else if (value == 0 && mInputList[(int)key] == eMogaKeyState.MOGA_KEY_UNDEFINE)
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_DOWN;
		}
		else if (value == 1 && mInputList[(int)key] == eMogaKeyState.MOGA_KEY_HOLD)
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_UP;
		}
		else if (mInputList[(int)key] == eMogaKeyState.MOGA_KEY_HOLD && value == 0)
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_HOLD;
		}
		else
		{
			mInputList[(int)key] = eMogaKeyState.MOGA_KEY_UNDEFINE;
		}
	}
}
