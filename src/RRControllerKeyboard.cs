/*
 * Keyboard controller for RRInput. A fixed table maps RRInput.eKey slots to Unity key codes for
 * the key queries. Update hard-wires Escape, Return, Backspace and the arrow or WASD keys to
 * start, OK, cancel and navigation events.
 */
using System;
using UnityEngine;

public class RRControllerKeyboard : RRControllerBase
{
	/// <summary>
	/// When set, A, D, W and S no longer navigate in Update; HasKeyActivity still counts them.
	/// </summary>
	private bool m_onlyNavWithArrows;

	/// <summary>
	/// Indexed by the integer value of RRInput.eKey; KeyCode.None marks an unbound slot.
	/// </summary>
	private KeyCode[] m_arKeyCodeMap = new KeyCode[14];

	public bool OnlyNavWithArrows
	{
		set
		{
			m_onlyNavWithArrows = value;
		}
	}

	public RRControllerKeyboard()
	{
		// All 14 slots start unbound, so only the defaults below and later BindAction calls answer
		// queries.
		for (int i = 0; i < 14; i++)
		{
			m_arKeyCodeMap[i] = KeyCode.None;
		}
		m_arKeyCodeMap[0] = KeyCode.W;
		m_arKeyCodeMap[1] = KeyCode.Space;
		m_arKeyCodeMap[2] = KeyCode.S;
		m_arKeyCodeMap[3] = KeyCode.C;
		m_arKeyCodeMap[8] = KeyCode.UpArrow;
		m_arKeyCodeMap[9] = KeyCode.DownArrow;
		m_arKeyCodeMap[13] = KeyCode.Escape;
	}

	public override string Name()
	{
		return Type().ToString();
	}

	public override bool IsAvailable()
	{
		return true;
	}

	public override bool IsUIDependant()
	{
		return false;
	}

	public override RRControllerBase.eControllerType Type()
	{
		return RRControllerBase.eControllerType.Keyboard;
	}

	public override bool GetKey(RRInput.eKey nKey)
	{
		// An unbound slot reports not pressed without asking Unity.
		if (m_arKeyCodeMap[(int)nKey] == KeyCode.None)
		{
			return false;
		}
		return Input.GetKey(m_arKeyCodeMap[(int)nKey]);
	}

	public override bool GetKeyUp(RRInput.eKey nKey)
	{
		if (m_arKeyCodeMap[(int)nKey] == KeyCode.None)
		{
			return false;
		}
		return Input.GetKeyUp(m_arKeyCodeMap[(int)nKey]);
	}

	public override bool HasKeyActivity()
	{
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
		{
			return true;
		}
		return false;
	}

	public override bool HasAxisActivity()
	{
		return false;
	}

	public override void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// An Escape release raises start, not a back event.
			OnStart();
			RRInput.Instance.SetController(RRControllerBase.eControllerType.Keyboard);
		}
		if (Input.GetKeyUp(KeyCode.Return))
		{
			OnOk();
			RRInput.Instance.SetController(RRControllerBase.eControllerType.Keyboard);
		}
		else if (Input.GetKeyUp(KeyCode.Backspace))
		{
			OnCancel();
			RRInput.Instance.SetController(RRControllerBase.eControllerType.Keyboard);
		}
		// Left and up are tested first, so when opposite keys go down on the same frame only left
		// or up fires.
		if (Input.GetKeyDown(KeyCode.LeftArrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(KeyCode.A)))
		{
			OnNavigationChange(RRInput.eInputNavigation.Left);
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(KeyCode.D)))
		{
			OnNavigationChange(RRInput.eInputNavigation.Right);
		}
		if (Input.GetKeyDown(KeyCode.UpArrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(KeyCode.W)))
		{
			OnNavigationChange(RRInput.eInputNavigation.Up);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow) || (!m_onlyNavWithArrows && Input.GetKeyDown(KeyCode.S)))
		{
			OnNavigationChange(RRInput.eInputNavigation.Down);
		}
		// Runs on every Update, whether or not a key moved.
		ResetNavigationTimer();
	}

	/// <summary>
	/// Replaces one slot's binding; passing KeyCode.None unbinds it.
	/// </summary>
	public void BindAction(RRInput.eKey rrKey, KeyCode nKey)
	{
		m_arKeyCodeMap[(int)rrKey] = nKey;
	}
}
