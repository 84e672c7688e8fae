/*
 * A MonoBehaviour that passes each add, remove and dispatch call to the one shared
 * EventDispatcherManager, so every instance uses the same listener table.
 */
using UnityEngine;

public class EventDispatcher1 : MonoBehaviour, IEventDispatcher
{
	public void addEventListener(string type, CallBack func)
	{
		EventDispatcherManager.GetInstance().addEventListener(type, func);
	}

	public bool dispatchEvent(DMEvent evt)
	{
		return EventDispatcherManager.GetInstance().dispatchEvent(evt);
	}

	public bool removeEventListener(string type, CallBack func)
	{
		return EventDispatcherManager.GetInstance().removeEventListener(type, func);
	}
}
