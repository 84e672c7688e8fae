public enum eDebugMode
{
	/// <summary>
	/// None is normal play; RecordingAI drives with replay recording settings.
	/// </summary>
	None,
	RecordingAI,

	qty
}
