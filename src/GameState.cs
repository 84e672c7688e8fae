public enum GameState
{
	/// <summary>
	/// Race states in the order a race runs through them. Values 0 to 10 index
	/// EnvironmentOcclusionSystem.m_arIsAutoOccludedGameState, and the < tests against GameRunning
	/// and GameEnding rely on this order. GameInactive is -1, before the race scene set a state.
	/// </summary>
	GameInactive		= -1,
	GameIntro			= 0,
	GameIntroFade		= 1,
	GameCountDownFade	= 2,
	GameCountDownStart	= 3,
	GameCountDown		= 4,
	GameRunning			= 5,
	GamePaused			= 6,
	GameFinished		= 7,
	GameEnding			= 8,
	GameReplay			= 9,
	GameWaitingResults	= 10
}
