public enum eLicenseState
{
	/// <summary>
	/// Cached licence check result; the name is what GameUtil stores, INIT when nothing was stored.
	/// </summary>
	INIT,
	ACCEPTED,
	STOP
}
