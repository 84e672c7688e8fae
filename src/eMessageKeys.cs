/* REMARKS:
 * 
 * - Data keys to be used to in the smartfox messages.
 * 
 */

public enum eMessageKeys {
    // smartfox socket message and its payload
    header      = 0,
    /// <summary>
    /// Index of each part within a message; sender and receiver must agree.
    /// </summary>
    payload     = 1,
    token       = 2,

    // always keep last
    qty
}
