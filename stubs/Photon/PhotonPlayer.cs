// Stand-in for Photon PUN classic: PhotonPlayer, a player in a room (this client's own, or another a test plays).
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	readonly Hashtable m_Properties = new Hashtable();

	internal PhotonPlayer(int actorId)
	{
		ID = actorId;
		NickName = "";
	}

	// The actor number in the room: 1 for this client inside a room, -1 outside one; 2 on for other players.
	public int ID { get; internal set; }

	public string NickName { get; set; }

	public Hashtable CustomProperties { get { return m_Properties; } }

	// Sets the given properties on this player (a null value removes its key).
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		m_Properties.Merge(propertiesToSet);
		PhotonNetwork.SendProperties(ID, propertiesToSet);
	}

	// The player with this actor number in the current room, or null.
	public static PhotonPlayer Find(int ID)
	{
		return System.Array.Find(PhotonNetwork.playerList, p => p.ID == ID);
	}
}
