/*
 * Runs the upgrade screens twice on one data folder. The first run moves the acceleration slider,
 * opens the dyno, buys air intake stage one, taps the locked stage two and the unlock-all offer,
 * and goes on to the shop. The second run checks that the tuning and the installed stage were
 * kept, and taps a reset.
 */
using Xunit;

public class VehicleUpgradeTests
{
	[Fact]
	public void BuysAStageTunesAndKeepsBothWhileLockedStagesStayLocked()
	{
		string data = PlayProcess.NewDataFolder();

		var first = PlayProcess.Run(data,
			"tap UIButtonLayer/UICareerBtn",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UIPerfModsBtn",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"slider UIAccelerationSlider 0.8",
			"tap UIDynoBtn",
			"show",
			"tap UIDynoCloseBtn",
			"tap UIEngineBtn",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UIEnginePanel/1_AIR_INTAKE/STAGE_1/STAGE",
			"tap UIPopupPanel/UIButtonLayer/UIYesBtn",
			"tap UIEnginePanel/1_AIR_INTAKE/STAGE_2/STAGE",
			"show",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UIUnlockAllBtn",
			"show",
			"tap UIRoot/UIButtonLayer/UIRightBtn");
		Assert.Contains("ACCEL/TEXT/VALUE = \"48%\"", first.output);
		Assert.Contains("UIDynoLayer/UITextLayer/UICarNameText = \"Kodora Turbo\"", first.output);
		Assert.Contains("UIDynoLayer/UITextLayer/3_ENGINE_TYPE/VALUE = \"4-cylinder turbo\"", first.output);
		// The fresh profile's 1,000 less stage one's price leaves 950, so that stage costs 50.
		Assert.Contains("UITextCashValue = \"950\"", first.output);
		Assert.Contains("UITextBody = \"This upgrade is locked. Win medals to unlock it.\"", first.output);
		Assert.Contains("UITextPrice = \" $5,000\"", first.output);
		Assert.Contains("scene shop", first.output);

		var second = PlayProcess.Run(data,
			"tap UIButtonLayer/UICareerBtn",
			"tap UIPerfModsBtn",
			"show",
			"tap UIReset1Btn",
			"tap UIEngineBtn",
			"show");
		Assert.Contains("ACCEL/TEXT/VALUE = \"49%\"", second.output);
		Assert.Contains("ACCEL/TEXT/VALUE = \"45%\"", second.output);
		Assert.Contains("1_AIR_INTAKE/STAGE_1/UITextLayer/INSTALLED = \"INSTALLED\"", second.output);
		Assert.Contains("1_AIR_INTAKE/STAGE_2/UITextLayer/LOCKED = \"LOCKED\"", second.output);
		// The second run shows the same 950 the first run ended with.
		Assert.Contains("UITextCashValue = \"950\"", second.output);
	}
}
