// Stand-in for Photon PUN classic: NetworkingPeer, the client's connection (its state and the leave operation).

public class NetworkingPeer
{
	internal NetworkingPeer()
	{
		State = ClientState.PeerCreated;
		MaximumTransferUnit = 1200;
		M_SendStream = new PhotonStream(true, null);
	}

	public ClientState State { get; internal set; }

	public int MaximumTransferUnit { get; set; }

	// The stream the observed views' updates are written into before they are sent.
	public PhotonStream M_SendStream { get; private set; }

	public bool OpLeave()
	{
		return PhotonNetwork.LeaveRoom();
	}
}
