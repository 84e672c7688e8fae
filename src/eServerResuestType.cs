public enum eServerResuestType {
	/// <summary>
	/// qty counts the two request kinds and must stay last.
	/// </summary>
	getdata,	// get 
	postdata,	// post
	// helper
	qty
}
