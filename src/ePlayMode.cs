/// <summary>
/// Play modes numbered from 0; playmode_freeplay shares practice's value 2, and playmode_qty is 5.
/// </summary>
public enum ePlayMode {
	playmode_none	= -1,
	playmode_career,
    playmode_multiplayer,
    playmode_practice,
    playmode_tournament,
    playmode_tutorial,
	playmode_qty,
	playmode_freeplay = playmode_practice
}
