using UnityEngine;


/* NOTES:
 * - Available match making types
 */
public enum eMMType {
	/// <summary>
	/// qty counts the match types and must stay last.
	/// </summary>
	local,	// over LAN, same network
	online,	// online
	broadcast,	// over LAN, found by broadcast
	
	qty	// this needs to be always last!
}
