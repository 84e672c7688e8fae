/*
 * Created on the first GetInstance call, this maps each event type to a table from target object
 * to one callback. Adding a second callback for the same target and type throws, because
 * Dictionary.Add rejects duplicate keys. Removal matches by target alone and never reads the func
 * argument. Dispatch calls only the given target's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEventDispatcherManager
{
	private Dictionary<string, Dictionary<object, CallBack>> _propDictionary = new Dictionary<string, Dictionary<object, CallBack>>();

	private static UIEventDispatcherManager instance = null;

	private UIEventDispatcherManager()
	{
	}

	public static UIEventDispatcherManager GetInstance()
	{
		if (UIEventDispatcherManager.instance == null)
		{
			UIEventDispatcherManager.instance = new UIEventDispatcherManager();
		}
		return UIEventDispatcherManager.instance;
	}

	public void addEventListener(object target, string key, CallBack func)
	{
		Dictionary<object, CallBack> dictionary = null;
		if (this._propDictionary.ContainsKey(key))
		{
			dictionary = this._propDictionary[key];
		}
		else
		{
			dictionary = new Dictionary<object, CallBack>();
			this._propDictionary.Add(key, dictionary);
		}
		dictionary.Add(target, func);
	}

	public bool removeEventListener(object target, string key, CallBack func)
	{
		if (this._propDictionary.ContainsKey(key))
		{
			Dictionary<object, CallBack> dictionary = this._propDictionary[key];
			if (dictionary.ContainsKey(target))
			{
				dictionary.Remove(target);
				return true;
			}
		}
		return false;
	}

	public bool dispatchEvent(object target, DMEvent evt)
	{
		bool result = false;
		string type = evt.Type;
		if (this._propDictionary.ContainsKey(type))
		{
			Dictionary<object, CallBack> dictionary = this._propDictionary[type];
			if (dictionary.ContainsKey(target))
			{
				CallBack callBack = dictionary[target];
				callBack(evt);
			}
			// Returns true whenever the type has a table, even when the target had no callback and
			// nothing ran.
			result = true;
		}
		return result;
	}
}
