/*
 * Drives the bonus and sound screens in a play process: a partner logo asks before it leaves the
 * game, a sound track opens its page, and the credits list their entries before the back arrow
 * returns to the main menu.
 */
using Xunit;

public class ExtraTests
{
	[Fact]
	public void PartnerLinkAsksThenOpensAndCreditsAreListed()
	{
		string data = PlayProcess.NewDataFolder();

		var run = PlayProcess.Run(data, "tap UILeftBtn", "tap UIBonusBtn", "tap LOGO2", "tap UILeftBtn",
			"tap LOGO1", "show", "tap UIRightBtn", "tap UISoundBtn", "tap BAND1", "tap UIRightBtn",
			"tap UICreditsBtn", "show", "tap UILeftArrowBtn");
		Assert.Contains("UITextBody = \"THIS WILL LEAVE THE GAME. CONTINUE?\"", run.output);
		// The question after LOGO2 was answered with UILeftBtn, so no partner2 link is opened.
		Assert.DoesNotContain("partner2", run.log);
		Assert.Contains("OpenURL: http://studio.example/dmso/partner1/", run.log);
		Assert.Contains("OpenURL: http://www.example.com/soundtrack/curbside", run.log);
		Assert.Contains("CREDIT_0/ATTRIB = \"Game\"", run.output);
		Assert.Contains("UITitleText = \"Credits\"", run.output);
		Assert.Contains("UILeftArrowBtn; scene main_menu", run.output);
	}
}
