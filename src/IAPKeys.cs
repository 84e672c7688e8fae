/// <summary>
/// In-app products. PluginDatabase gives each one its store definition. The shop packages and
/// the cash bundles the purchase handler credits are the same products, as are the three names of
/// the full version, so they are aliases of one value each.
/// </summary>
public class IAPKeys
{
	public enum ProductKeys
	{
		FULL_VERSION = 0,
		CashBundle1,
		CashBundle2,
		CashBundle3,
		CashBundle4,
		CashBundle5,
		CashBundle6,
		CashBundle7,
		CashBundle8,

		FullUnlock						= FULL_VERSION,
		LiteUpgradeToFullVersion		= FULL_VERSION,

		Keys_GetMoreCash_PackageOne		= CashBundle1,
		Keys_GetMoreCash_PackageTwo		= CashBundle2,
		Keys_GetMoreCash_PackageThree	= CashBundle3,
		Keys_GetMoreCash_PackageFour	= CashBundle4,
		Keys_GetMoreCash_PackageFive	= CashBundle5,
		Keys_GetMoreCash_PackageSix		= CashBundle6,
		Keys_GetMoreCash_PackageSeven	= CashBundle7,
		Keys_GetMoreCash_PackageEight	= CashBundle8
	}
}
