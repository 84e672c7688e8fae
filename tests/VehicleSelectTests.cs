/*
 * Runs the career's car selection twice on one data folder. The first run captures a photo and
 * tries to share it by mail and Twitter, looks at the next car and its purchase offer, then buys a
 * tint and continues to track selection. The second run checks the tint and money kept from the
 * first.
 */
using Xunit;

public class VehicleSelectTests
{
	[Fact]
	public void SharesAPhotoBrowsesCarsBuysATintAndKeepsItAfterRestart()
	{
		// Both runs use this folder, so the second starts from the profile the first saved.
		string data = PlayProcess.NewDataFolder();

		var first = PlayProcess.Run(data,
			"tap UIButtonLayer/UICareerBtn",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UICameraBtn",
			"tap UIScreenShot/UICaptureBtn",
			"wait 8",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UIScreenShot/UIShareBtn",
			"tap UIEmailBtn",
			"show",
			"tap UIRoot/UIButtonLayer/UILeftBtn",
			"tap UIScreenShot/UIShareBtn",
			"tap UITWBtn",
			"tap UIScreenShot/UIBackButton",
			"tap UIMainRightArrowBtn",
			"show",
			"tap UIBotBar/UIPurchaseBtn",
			"show",
			"tap UIRoot/UIButtonLayer/UILeftBtn",
			"tap UIMainLeftArrowBtn",
			"tap UITintColorBtn",
			"tap UIMainRightArrowBtn",
			"show",
			"tap UIBotBar/UIPurchaseBtn",
			"tap UIRoot/UIButtonLayer/UIRightBtn",
			"show",
			"tap UIBotBar/UIRightArrowBtn");
		Assert.Contains("UITextBody = \"THE IMAGE COULD NOT BE SHARED.\"", first.output);
		Assert.Contains("RRMail: Mail is not available", first.log);
		Assert.Contains("Twitter login failed", first.log);
		Assert.Contains("UICarNameText = \"INTENZA GS\"", first.output);
		Assert.Contains("UICarPriceText = \"$8,500\"", first.output);
		Assert.Contains("UIRightBtn/NORMAL = \"SHOP\"", first.output);
		Assert.Contains("UICarPriceText = \"$550\"", first.output);
		// The fresh profile's 1,000 less the $550 tint leaves 450.
		Assert.Contains("UITextCashValue = \"450\"", first.output);
		Assert.Contains("scene select_course", first.output);

		var second = PlayProcess.Run(data, "tap UIButtonLayer/UICareerBtn", "tap UITintColorBtn", "show");
		Assert.Contains("UICarNameText = \"TINT 2\"", second.output);
		Assert.Contains("UICarInfoText = \"Available\"", second.output);
		Assert.Contains("UITextCashValue = \"450\"", second.output);
	}
}
