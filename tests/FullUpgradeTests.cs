/*
 * Taps purchase on the upgrade screen, reached from the lite menu's Multiplayer, with no paid
 * answer from billing, and checks that the game stays lite: the purchase button stays, no continue
 * arrow appears, and a later run still labels Multiplayer as the upgrade.
 */
using Xunit;

public class FullUpgradeTests
{
	[Fact]
	public void UnpaidPurchaseStaysLite()
	{
		string data = PlayProcess.NewDataFolder();

		var first = PlayProcess.Run(data,
			"tap UIRoot/UIButtonLayer/UILeftBtn",
			"tap UIButtonLayer/UIMultiplayerBtn",
			"tap UIBotBar/UIPurchaseBtn",
			"show",
			"tap UIBotBar/UILeftArrowBtn");
		Assert.Contains("scene upgrade", first.output);
		Assert.Contains("RRIAP: purchase of full_version not paid", first.log);
		Assert.Contains("UIBotBar/UIPurchaseBtn", first.output);
		Assert.DoesNotContain("UIBotBar/UIRightArrowBtn", first.output);
		Assert.Contains("tapped UILeftArrowBtn; scene main_menu", first.output);

		// A new process on the same data folder shows the lite state outlasts the run.
		var second = PlayProcess.Run(data, "show");
		Assert.Contains("UIMultiplayerBtn/NORMAL = \"Upgrade\"", second.output);
	}
}
