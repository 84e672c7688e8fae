/// <summary>
/// Tournament stages 1 to 3 follow none (0); qty is 4.
/// </summary>
public enum eTournamentStage {
	none,
	quater_final,
	semi_final,
	final,

	qty
}
