/// <summary>
/// A DMEvent subclass that adds string constants naming game-flow event types, from start and pause
/// through win, loss and practice end; its constructors pass straight through.
/// </summary>
public class GameEvent : DMEvent
{
	public static string START_GAME = "Start Game";

	public static string PAUSE_GAME = "Pause Game";

	public static string RESUME_GAME = "Resume Game";

	public static string GAME_WIN = "Game Win";

	public static string GAME_LOST = "Game Lost";

	public static string GAME_TIME_UP = "Game Time Up";

	public static string GAME_FINISHED = "Game Finished";

	public static string PRACTICE_END = "Practice End";

	public GameEvent(string name) : base(name)
	{
	}

	public GameEvent(string name, object data) : base(name, data)
	{
	}
}
