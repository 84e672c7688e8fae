/// <summary>
/// Called by a ServerJob when its request to the game server has finished, with the request,
/// its timing and its job id.
/// </summary>
public delegate void ServerCallback(sServerResponse response);
