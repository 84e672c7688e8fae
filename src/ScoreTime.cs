/// <summary>
/// A score of a replay and the playback time (seconds) at which it was first reached.
/// </summary>
public class ScoreTime
{
	public long score;
	public float time;
}
