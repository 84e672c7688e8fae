using System;
using System.Threading;
using RRPlugin;
using Servers;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

// The multiplayer screen opens only in the full game (the lite main menu sends Multiplayer to the upgrade screen), and
// only a completed purchase makes the game full, so these tests run the game in the test's own process: the test
// buys the full game through billing's paid answer (RRIAP.TestAnswerPaid) and the game's own purchase callback.
public class MultiplayerTests
{
	[Fact]
	public void JoinerEntersHostNameAndLoadsTheHostsLevel()
	{
		MultiplayerServer server = MultiplayerServer.Start(StartFullGame());
		SmartFox host = new SmartFox();
		string levelSent = null;
		try
		{
			// The other player hosts a private game as ACE, sends its info and, on the joiner's info, the level.
			host.AddEventListener(SFSEvent.CONNECTION, e => host.Send(new LoginRequest("", "", "TestZone")));
			host.AddEventListener(SFSEvent.LOGIN, e => host.Send(new JoinRoomRequest("The Lobby")));
			host.AddEventListener(SFSEvent.ROOM_JOIN, e =>
			{
				if (!((Room)e.Params["room"]).IsGame)
				{
					ISFSObject game = Payload("");
					game.PutBool("private", true);
					game.PutUtfString("host_id", "ACE");
					host.Send(new ExtensionRequest("host_game", game));
				}
				else
				{
					host.Send(new ExtensionRequest("sendUserInfo", Payload("{\"name\":\"ACE\",\"car_index\":\"0\",\"car_body_kit\":\"0\",\"car_body_color\":\"0\","
						+ "\"car_wheel\":\"0\",\"car_wheel_color\":\"0\",\"car_window_tint\":\"0\",\"car_spoiler\":\"0\"}")));
				}
			});
			host.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
			{
				if ((string)e.Params["cmd"] == "userinfo")
				{
					levelSent = "track_7";
					host.Send(new ExtensionRequest("loadLevel", Payload(levelSent)));
				}
			});
			host.Connect("127.0.0.1", server.Port);

			string screen = InProcess.Run("tap UIJoinModeBtn", "tap UICloseBtn", "tap UIRightArrowBtn", "show");
			Assert.Contains("This name is not valid.", screen);

			screen = InProcess.Run("tap UICloseBtn", "tap UINameBtn", "type ace", "tap UIConfirmBtn", "show");
			Assert.Contains("UIPlayerNameText = \"ACE\"", screen);

			InProcess.Run("tap UIRightArrowBtn");
			RunUntil(() => EngineHost.CurrentScene.StartsWith("track_"), host);

			Assert.Equal("track_7", levelSent);
			Assert.Equal("track_7", EngineHost.CurrentScene);
			Assert.Equal(eTrack.sanfrancisco1, CONST.TRACK_TYPE);

			// The connection is lost in the race: the native alert stops it, and its button leads back to the screen.
			server.Stop();
			string alert = InProcess.Run("wait 3", "show", "tap OK");
			Assert.Contains("alert   \"Disconnected\" \"Your opponent has disconnected.\" [OK]", alert);
			Assert.Contains("tapped alert button OK; scene multiplayer", alert);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ServerNotAnsweringShowsUnableToConnect()
	{
		StartFullGame();

		string screen = InProcess.Run("tap UIRightArrowBtn", "show");
		Assert.Contains("WAITING...", screen);

		screen = InProcess.Run("wait " + (CONST.ONLINE_MM_TIME_OUT + 2), "show");
		Assert.Contains("UNABLE TO CONNECT TO THE GAME SERVER.", screen);
		Assert.Contains("scene multiplayer", screen);
	}

	/// <summary>
	/// A fresh profile on the main menu, the full game bought, Multiplayer tapped, then the vehicle selection's Continue,
	/// which opens the multiplayer screen in multiplayer mode. Returns the multiplayer port, where no server runs.
	/// </summary>
	static int StartFullGame()
	{
		Environment.SetEnvironmentVariable("RR_WEB_PORT", PlayProcess.FreePort().ToString());
		Environment.SetEnvironmentVariable("RR_MP_PORT", PlayProcess.FreePort().ToString());
		InProcess.Start();
		RRIAP.TestAnswerPaid = true;
		try
		{
			RRPlugins.GetInstance().IAP.PurchaseProduct(PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.FULL_VERSION).ProductKey, 1);
		}
		finally
		{
			RRIAP.TestAnswerPaid = false;
		}
		Assert.Equal(eAppType.full, CONST.APP_TYPE);

		Assert.Contains("scene select_vehicle", InProcess.Run("tap UILeftBtn", "tap UIButtonLayer/UIMultiplayerBtn"));
		// The showroom's first-visit tip, when it shows, is closed as a person would.
		Assert.Contains("scene multiplayer", InProcess.Run("tap UIRoot/UIButtonLayer/UICloseBtn", "tap UIBotBar/UIRightArrowBtn"));
		return KEYS.SERVER_PORT;
	}

	/// <summary>Runs frames at the real pace, the other client's events too, until done or 20 seconds passed.</summary>
	static void RunUntil(Func<bool> done, SmartFox other)
	{
		DateTime end = DateTime.Now.AddSeconds(20);
		while (!done() && DateTime.Now < end)
		{
			other.ProcessEvents();
			EngineHost.Frame();
			Thread.Sleep(20);
		}
	}

	static ISFSObject Payload(string payload)
	{
		ISFSObject obj = new SFSObject();
		obj.PutUtfString("payload", payload);
		return obj;
	}
}
