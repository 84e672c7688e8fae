// Replacement for the iTween animation library: MoveTo, RotateTo and ValueTo (and Hash to build their
// arguments). Each call adds an iTween component to the target object that runs the tween over the
// following frames with Time.deltaTime, after "delay" seconds, for "time" seconds, with the "easetype"
// named (linear, easeInOutSine, easeOutExpo; easeOutExpo when none is given). "onupdate" is sent every
// frame to "onupdatetarget" (the ValueTo value, else "onupdateparams") and "oncomplete" at the end to
// "oncompletetarget" with "oncompleteparams"; both targets default to the tweened object. A new tween of
// the same kind replaces one still running on the object. Argument names are read without regard to case.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private enum eTweenType
	{
		Move,
		Rotate,
		Value
	}

	private eTweenType m_type;
	private Hashtable m_args;
	private bool m_stopped;
	private bool m_started;
	private float m_delayLeft;
	private float m_time;
	private float m_elapsed;
	private bool m_isLocal;
	private string m_easeType;

	// Move and Rotate: position or euler angles. Value: the "from" and "to" arguments.
	private Vector3 m_fromVector;
	private Vector3 m_toVector;
	private object m_fromValue;
	private object m_toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);

		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash needs pairs of name and value.");
			return null;
		}

		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Moves to "position" (Vector3 or Transform) and/or "x", "y", "z"; "islocal" moves the local
	/// position.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, eTweenType.Move, args);
	}

	/// <summary>
	/// Turns to the euler angles "rotation" (Vector3 or Transform) and/or "x", "y", "z" by the
	/// shortest way; "islocal" turns the local rotation.
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, eTweenType.Rotate, args);
	}

	/// <summary>
	/// Runs a value from "from" to "to" (float, Vector2, Vector3, Color or Rect) and sends it to
	/// "onupdate" each frame.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, eTweenType.Value, args);
	}

	private static void Launch(GameObject target, eTweenType type, Hashtable args)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry entry in args)
		{
			clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}

		foreach (iTween other in target.GetComponents<iTween>())
		{
			if (other.m_type == type && !other.m_stopped)
			{
				other.m_stopped = true;
				Destroy(other);
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.m_type = type;
		tween.m_args = clean;
		tween.m_delayLeft = GetFloat(clean, "delay", 0f);
		tween.m_time = GetFloat(clean, "time", 1f);
		tween.m_isLocal = clean["islocal"] is bool && (bool)clean["islocal"];
		tween.m_easeType = clean["easetype"] != null ? clean["easetype"].ToString() : "easeOutExpo";
	}

	void Update()
	{
		if (m_stopped || m_args == null)
		{
			return;
		}

		if (!m_started)
		{
			m_delayLeft -= Time.deltaTime;
			if (m_delayLeft > 0f)
			{
				return;
			}
			Begin();
		}

		m_elapsed += Time.deltaTime;
		float t = m_time <= 0f ? 1f : Mathf.Clamp01(m_elapsed / m_time);

		Apply(Ease(t));

		if (t >= 1f)
		{
			m_stopped = true;
			Send("oncomplete", "oncompletetarget", m_args["oncompleteparams"]);
			Destroy(this);
		}
	}

	// Start values are read when the tween begins, after its delay.
	private void Begin()
	{
		m_started = true;

		switch (m_type)
		{
		case eTweenType.Move:
			m_fromVector = m_isLocal ? transform.localPosition : transform.position;
			m_toVector = TargetVector("position", m_fromVector, false);
			break;
		case eTweenType.Rotate:
			m_fromVector = m_isLocal ? transform.localEulerAngles : transform.eulerAngles;
			m_toVector = TargetVector("rotation", m_fromVector, true);
			// Each angle goes the short way round.
			m_toVector = new Vector3(m_fromVector.x + Mathf.DeltaAngle(m_fromVector.x, m_toVector.x),
			                         m_fromVector.y + Mathf.DeltaAngle(m_fromVector.y, m_toVector.y),
			                         m_fromVector.z + Mathf.DeltaAngle(m_fromVector.z, m_toVector.z));
			break;
		case eTweenType.Value:
			m_fromValue = m_args["from"];
			m_toValue = m_args["to"];
			break;
		}
	}

	private Vector3 TargetVector(string name, Vector3 current, bool euler)
	{
		Vector3 target = current;
		object value = m_args[name];

		if (value is Vector3)
		{
			target = (Vector3)value;
		}
		else if (value is Transform)
		{
			Transform t = (Transform)value;
			if (euler)
			{
				target = m_isLocal ? t.localEulerAngles : t.eulerAngles;
			}
			else
			{
				target = m_isLocal ? t.localPosition : t.position;
			}
		}

		target.x = GetFloat(m_args, "x", target.x);
		target.y = GetFloat(m_args, "y", target.y);
		target.z = GetFloat(m_args, "z", target.z);
		return target;
	}

	private void Apply(float e)
	{
		switch (m_type)
		{
		case eTweenType.Move:
			Vector3 position = m_fromVector + (m_toVector - m_fromVector) * e;
			if (m_isLocal)
			{
				transform.localPosition = position;
			}
			else
			{
				transform.position = position;
			}
			Send("onupdate", "onupdatetarget", m_args["onupdateparams"]);
			break;
		case eTweenType.Rotate:
			Quaternion rotation = Quaternion.Euler(m_fromVector + (m_toVector - m_fromVector) * e);
			if (m_isLocal)
			{
				transform.localRotation = rotation;
			}
			else
			{
				transform.rotation = rotation;
			}
			Send("onupdate", "onupdatetarget", m_args["onupdateparams"]);
			break;
		case eTweenType.Value:
			Send("onupdate", "onupdatetarget", ValueAt(e));
			break;
		}
	}

	private object ValueAt(float e)
	{
		if (m_fromValue is Color && m_toValue is Color)
		{
			Color from = (Color)m_fromValue;
			Color to = (Color)m_toValue;
			return new Color(from.r + (to.r - from.r) * e, from.g + (to.g - from.g) * e, from.b + (to.b - from.b) * e, from.a + (to.a - from.a) * e);
		}
		if (m_fromValue is Vector3 && m_toValue is Vector3)
		{
			Vector3 from = (Vector3)m_fromValue;
			return from + ((Vector3)m_toValue - from) * e;
		}
		if (m_fromValue is Vector2 && m_toValue is Vector2)
		{
			Vector2 from = (Vector2)m_fromValue;
			return from + ((Vector2)m_toValue - from) * e;
		}
		if (m_fromValue is Rect && m_toValue is Rect)
		{
			Rect from = (Rect)m_fromValue;
			Rect to = (Rect)m_toValue;
			return new Rect(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.width + (to.width - from.width) * e, from.height + (to.height - from.height) * e);
		}
		float f = Convert.ToSingle(m_fromValue);
		return f + (Convert.ToSingle(m_toValue) - f) * e;
	}

	private void Send(string methodKey, string targetKey, object parameter)
	{
		object method = m_args[methodKey];
		if (method == null)
		{
			return;
		}

		GameObject target = m_args[targetKey] as GameObject;
		if (target == null)
		{
			target = gameObject;
		}

		if (parameter == null)
		{
			target.SendMessage(method.ToString(), SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(method.ToString(), parameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	private float Ease(float t)
	{
		switch (m_easeType)
		{
		case "linear":
			return t;
		case "easeInOutSine":
			return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
		default:
			// easeOutExpo
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}

	private static float GetFloat(Hashtable args, string name, float defaultValue)
	{
		object value = args[name];
		return value == null ? defaultValue : Convert.ToSingle(value);
	}
}
