using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Servers;
using Xunit;

public class LeaderboardsTests
{
	[Fact]
	public async Task WorldListShowsPostedScoresAndAServerThatDoesNotAnswerIsReported()
	{
		// Another player's score on track 1, posted to the leaderboard server that play then serves from the data folder.
		string data = PlayProcess.NewDataFolder();
		int port = PlayProcess.FreePort();
		WebServer server = WebServer.Start(port, data);
		string record = "rival-uuid#phone#RIVAL#KODORA TURBO#1#180#54321#12#9000#score#postdata#phone#key#0#md5#1#01/02/25";
		using (HttpClient client = new HttpClient())
		{
			FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "data", Encription.SimpleTripleDes(record) } });
			(await client.PostAsync("http://127.0.0.1:" + port + "/score", form)).EnsureSuccessStatusCode();
		}
		server.Stop();

		// A tournament round on the same track (a score of 0, which the list leaves out), submitted from the results
		// screen: its post comes back as the player's world rank.
		var run = PlayProcess.Run(data,
			"tap UITournamentBtn", "tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn",
			"tap UIBotBar/UIRightArrowBtn", "wait 500",
			"tap UILeftArrowBtn", "tap UICloseBtn", "tap UIRightBtn", "type ACE", "tap UIConfirmBtn",
			"tap UIBotBar/UIRightArrowBtn", "tap UIBotBar/UILeftArrowBtn", "tap UIRightBtn",
			"tap UILeaderboardsBtn",
			"tap UIWorldBtn",
			"tap UIMainRightArrowBtn",
			"show",
			"tap UILocalBtn",
			"show");
		string world = run.output.Substring(0, run.output.IndexOf("tapped LEADERBOARDS(Clone)/UIButtonLayer/UILocalBtn"));
		string local = run.output.Substring(world.Length);
		Assert.Contains("VALUE_MM = \"JAPAN III\"", world);
		Assert.Contains("UIRows/1/2_NAME = \"RIVAL\"", world);
		Assert.Contains("UIRows/1/5_HIGH_SCORE = \"54,321 \"", world);
		Assert.Contains("_WorldRankInfo/VALUE_MM = \"2\"", world);
		Assert.Contains("ATTRIB = \"LOCAL LEADERBOARDS\"", local);
		Assert.DoesNotContain("RIVAL", local);
		Assert.DoesNotContain("Exception", run.log);

		var refused = PlayProcess.RunWith(new[] { "RR_SERVER_HOST=127.0.0.2" }, PlayProcess.NewDataFolder(),
			"tap UIRoot/UIButtonLayer/UILeftBtn",
			"tap UILeaderboardsBtn",
			"tap UIWorldBtn",
			"show");
		Assert.Contains("UITextBody = \"Your score cannot be submitted.\"", refused.output);
	}
}
