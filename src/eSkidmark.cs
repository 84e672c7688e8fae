using UnityEngine;
public enum eSkidmark {
	/// <summary>
	/// One skidmark per wheel, indexed 0 to 3.
	/// </summary>
	skidmark_fl,	// fl:	front-left	
	skidmark_fr,	// fr:	front-right
	skidmark_rl,	// rl:	rear-left
	skidmark_rr,	// rr:	rear-right
	
	// helper
	skidmark_qty
}
