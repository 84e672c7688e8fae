using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunReachesMainMenuAndLaterRunRestoresProfile()
	{
		string data = PlayProcess.NewDataFolder();

		var first = PlayProcess.Run(data, "show");
		Assert.Contains("scene main_menu", first.output);
		Assert.Contains("Run 1,", first.log);

		var second = PlayProcess.Run(data, "show");
		Assert.Contains("scene main_menu", second.output);
		Assert.Contains("Run 2,", second.log);
	}
}
