public enum eGameState
{
	/// <summary>
	/// Values 0 to 27 index GameManager.arSceneNames, so the order must follow that table; the
	/// track states must stay together for GameManager.IsPlayingLevel. gamestate_none follows the
	/// last scene.
	/// </summary>
	gamestate_main_menu = 0,
	gamestate_select_vehicle,
	gamestate_perfmods,			// upgrade_vehicle
	gamestate_select_course,
	gamestate_congratulations,
	gamestate_drift_battle,
	gamestate_game_options,
	gamestate_leaderboards,
	gamestate_multiplayer,
	gamestate_race_results,
	gamestate_shop,
	gamestate_extra,

	gamestate_dummy_loader,
	gamestate_tutorial,
	gamestate_upgrade,			// lite version upsell

	gamestate_track1,
	gamestate_track2,
	gamestate_track3,
	gamestate_track4,
	gamestate_track5,
	gamestate_track6,
	gamestate_track7,
	gamestate_track8,
	gamestate_track9,
	gamestate_track10,
	gamestate_track11,
	gamestate_track12,
	gamestate_track13,

	gamestate_none
}
