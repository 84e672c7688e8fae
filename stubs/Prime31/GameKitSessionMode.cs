// Stand-in for the GameKit plug-in's session mode (GameKitSessionMode): whether this device hosts a multiplayer
// session (Server) or joins one (Client). CONST.SESSION_MODE is compared with it and, in GameController, with
// eSessionMode.MP_Master (the host), so MP_Master is here too, as another name of Server.
public enum GameKitSessionMode
{
	Server,
	Client,
	MP_Master = Server
}
