/// <summary>
/// Listener of a DMEvent, registered under the event's type with the event dispatchers.
/// </summary>
public delegate void CallBack(DMEvent evt);
