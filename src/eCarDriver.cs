public enum eCarDriver
{
	/// <summary>
	/// Who drives a car: the local player, the AI replaying a recorded run, or the remote player in
	/// a multiplayer race.
	/// </summary>
	player,
	ai,
	remote,

	qty
}
