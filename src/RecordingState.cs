/// <summary>
/// Recorder states under the names the AI replay code checks, as eRecorderState values.
/// </summary>
public static class RecordingState
{
	/// <summary>
	/// Neither recording nor playing: stopRecording, stopPlayBack and the end of a replay leave
	/// the Recorder in state_none.
	/// </summary>
	public const eRecorderState RecordingStateStopped = eRecorderState.state_none;
}
