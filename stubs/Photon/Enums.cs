// Stand-in for Photon PUN classic: the enums the game names (RPC targets, client states, server kinds).

public enum PhotonTargets
{
	All,
	Others,
	AllBuffered,
	OthersBuffered
}

public enum ClientState
{
	PeerCreated,
	ConnectingToMasterserver,
	JoinedLobby,
	Joining,
	Joined,
	Leaving,
	Disconnected
}

public enum ServerConnection
{
	MasterServer,
	GameServer
}
