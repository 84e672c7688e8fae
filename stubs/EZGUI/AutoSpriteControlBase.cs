// Replacement for the EZGUI UI toolkit: the base of every control. It takes pointer events through OnInput, passes
// each one to the registered input delegates and, on the whenToInvoke event, calls methodToInvoke on
// scriptWithMethodToInvoke (at once when delayedInvoke is 0, else through MonoBehaviour.Invoke).
//
// A control takes no input while it is disabled (controlIsEnabled false), hidden, on an inactive object, or while
// the scene's UIManager blocks or locks input. Tap() is the host's click: PRESS then TAP.
using System;
using System.Reflection;
using UnityEngine;

public class AutoSpriteControlBase : SpriteRoot
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delayedInvoke = 0f;
	public Vector3 touchScaleFactor = Vector3.one;

	protected bool m_controlIsEnabled = true;
	private EZInputDelegate m_inputDelegate;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	// Whether a pointer event sent now would be taken.
	public bool AcceptsInput
	{
		get
		{
			return m_controlIsEnabled && !m_hidden && gameObject.activeInHierarchy && !UIManager.IsInputBlocked();
		}
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		m_inputDelegate += del;
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!AcceptsInput)
		{
			return;
		}
		if (ptr.targetObj == null)
		{
			ptr.targetObj = this;
		}

		TakeInput(ref ptr);

		if (m_inputDelegate != null)
		{
			m_inputDelegate(ref ptr);
		}

		if (InvokesOn(ptr.evt))
		{
			InvokeMethod();
		}
	}

	// A click from the host: PRESS then TAP. Returns false when the control did not take the press.
	public bool Tap()
	{
		if (!AcceptsInput)
		{
			return false;
		}
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		OnInput(ref ptr);

		ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		OnInput(ref ptr);
		return true;
	}

	// What the control itself does with an event before the delegates and the method run.
	protected virtual void TakeInput(ref POINTER_INFO ptr)
	{
	}

	// Whether the control calls its method on this event.
	protected virtual bool InvokesOn(POINTER_INFO.INPUT_EVENT evt)
	{
		return evt == whenToInvoke;
	}

	protected void InvokeMethod()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
		{
			return;
		}
		if (delayedInvoke > 0f)
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delayedInvoke);
			return;
		}

		MethodInfo method = FindMethod(scriptWithMethodToInvoke.GetType(), methodToInvoke);
		if (method == null)
		{
			Debug.LogError("Trying to Invoke method: " + scriptWithMethodToInvoke.GetType().Name + "." + methodToInvoke + " couldn't be called.");
			return;
		}
		try
		{
			method.Invoke(scriptWithMethodToInvoke, null);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
	}

	private static MethodInfo FindMethod(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method != null)
			{
				return method;
			}
		}
		return null;
	}
}
