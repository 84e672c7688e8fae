using UnityEngine;


/* NOTES:
 * - Available multiplayer match-making states
 */
public enum eMMState {
	/// <summary>
	/// none sits between real states and qty, so qty equals 3.
	/// </summary>
	host,
	join,
	none,

    qty
}
