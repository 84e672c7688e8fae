public enum eMedal
{
	/// <summary>
	/// Order ranks medals: none &lt; bronze &lt; silver &lt; gold.
	/// </summary>
	none,
	nomedal = none,
	bronze,
	silver,
	gold,
	
	qty	// always last!
}
