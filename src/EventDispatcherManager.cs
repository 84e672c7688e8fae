/*
 * Created on the first GetInstance call, this keeps one table from event type to a list of
 * callbacks. Adding appends to the list, so a callback added twice runs twice per dispatch.
 * Removing drops one occurrence and returns true whenever the type has a list, even if the
 * callback was not in it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class EventDispatcherManager
{
	/// <summary>
	/// Lists stay in the table after they empty; nothing shown removes a type's key.
	/// </summary>
	private Dictionary<string, List<CallBack>> _propDictionary = new Dictionary<string, List<CallBack>>();

	private static EventDispatcherManager instance = null;

	private EventDispatcherManager()
	{
	}

	public static EventDispatcherManager GetInstance()
	{
		if (EventDispatcherManager.instance == null)
		{
			EventDispatcherManager.instance = new EventDispatcherManager();
		}
		return EventDispatcherManager.instance;
	}

	public void addEventListener(string key, CallBack func)
	{
		List<CallBack> list = null;
		if (this._propDictionary.ContainsKey(key))
		{
			list = this._propDictionary[key];
		}
		else
		{
			list = new List<CallBack>();
			this._propDictionary.Add(key, list);
		}
		list.Add(func);
	}

	public bool removeEventListener(string key, CallBack func)
	{
		if (this._propDictionary.ContainsKey(key))
		{
			List<CallBack> list = this._propDictionary[key];
			list.Remove(func);
			return true;
		}
		return false;
	}

	public bool dispatchEvent(DMEvent evt)
	{
		bool result = false;
		string type = evt.Type;
		if (this._propDictionary.ContainsKey(type))
		{
			List<CallBack> list = this._propDictionary[type];
			// A callback that adds or removes a listener for this same type during dispatch does not
			// affect the current dispatch, which runs over a snapshot.
			foreach (CallBack current in new List<CallBack>(list))
			{
				current(evt);
			}
			// Returns true whenever the type has a list, even an empty one, and false only for a
			// type that was never registered.
			result = true;
		}
		return result;
	}
}
