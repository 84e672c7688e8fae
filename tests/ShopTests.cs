/*
 * Drives a fresh profile through the cash shop in a separate play process: an unpaid in-app
 * package, then the free-cash video and offer wall, then back to the main menu. The checks read
 * the run's log and shown texts.
 */
using Xunit;

public class ShopTests
{
	[Fact]
	public void UnpaidPackageGivesNothingAndFreeOffersFindNoAd()
	{
		var run = PlayProcess.Run(PlayProcess.NewDataFolder(),
			"tap UIRoot/UIButtonLayer/UILeftBtn",
			"tap UIButtonLayer/UIGetCashBtn",
			"tap 3_UIInAppPocketmoneyBtn",
			"show",
			"tap UIFreeCashBtn",
			"tap UIOfferWall/UIVideoBtn",
			"show",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UIFreeCashBtn",
			"tap UIOfferWall/UIWallBtn",
			"show",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UIBotBar/UILeftArrowBtn");
		Assert.Contains("RRIAP: purchase of cash_bundle_3 not paid", run.log);
		// Cash stays at the fresh profile's 1,000, since the package was not paid.
		Assert.Contains("UITextCashValue = \"1,000\"", run.output);
		Assert.Contains("UITextBody = \"No video is available right now. Please try again later.\"", run.output);
		Assert.Contains("UITextBody = \"The purchase could not be completed.\"", run.output);
		Assert.Contains("tapped UILeftArrowBtn; scene main_menu", run.output);
	}
}
