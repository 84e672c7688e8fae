public enum eConnectionState
{
	/// <summary>
	/// Dosconnected is 0, the state of a manager that has not connected yet.
	/// </summary>
	Dosconnected,
	Connecting,
	Connected,

	qty
}
