using Xunit;

public class VersionCheckTests
{
	const string UPDATE = "UITextTitle = \"Update available\"";

	[Fact]
	public void NewerServedVersionShowsTheUpdatePopupAndAnOlderOrUnreadableOneDoesNot()
	{
		var newer = PlayProcess.RunWith(new[] { "RR_SERVED_VERSION=1.1" }, PlayProcess.NewDataFolder(),
			"show",
			"tap UIRoot/UIButtonLayer/UICloseBtn");
		Assert.Contains(UPDATE, newer.output);
		Assert.Contains("OpenURL: https://play.google.com/store", newer.log);

		var older = PlayProcess.RunWith(new[] { "RR_SERVED_VERSION=0.9" }, PlayProcess.NewDataFolder(), "show");
		Assert.Contains("using latest version: 0.9", older.log);
		Assert.DoesNotContain(UPDATE, older.output);

		// A version it can't read: the check at the start and the one on coming back to the main menu both pass over it.
		var unreadable = PlayProcess.RunWith(new[] { "RR_SERVED_VERSION=abc" }, PlayProcess.NewDataFolder(),
			"tap UIRoot/UIButtonLayer/UILeftBtn", "tap UICareerBtn", "tap UICloseBtn", "tap UILeftArrowBtn");
		Assert.Contains("UILeftArrowBtn; scene main_menu", unreadable.output);
		Assert.DoesNotContain("Exception", unreadable.log);
	}
}
