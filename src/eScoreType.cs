// NOTE: make sure the server knows about the below categories to handle them properly
public enum eScoreType	{	
	/// <summary>
	/// The server must know these categories; order gives their values.
	/// </summary>
	score,
	combo,
	career,
	
	qty
}
