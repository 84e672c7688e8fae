/*
 * An event object with a string type and an optional payload, both set only by a constructor;
 * GAME_STARTED and GAME_ENDED are two type names.
 */
using System;
using UnityEngine;

public class DMEvent
{
	public static string GAME_STARTED = "Game_Started";

	public static string GAME_ENDED = "Game_Ended";

	private object data;

	private string name;

	public string Type
	{
		get
		{
			return this.name;
		}
	}

	public object Data
	{
		get
		{
			return this.data;
		}
	}

	/// <summary>
	/// Leaves Data null.
	/// </summary>
	public DMEvent(string name)
	{
		this.name = name;
	}

	public DMEvent(string type, object data)
	{
		this.name = type;
		this.data = data;
	}
}
