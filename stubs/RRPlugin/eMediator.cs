// Stand-in for the maker's ad-mediation plug-in (RRMediation.eMediator): the ad networks the game registers.
namespace RRMediation
{
	public enum eMediator
	{
		AdMob,
		Fyber,
		MoPub,
		Hyprmkt
	}
}
