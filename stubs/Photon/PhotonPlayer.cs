// Stand-in for Photon PUN classic: PhotonPlayer, a player in a room; this client's own player is the only one there is.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	readonly Hashtable m_Properties = new Hashtable();

	internal PhotonPlayer(int actorId)
	{
		ID = actorId;
		NickName = "";
	}

	// The actor number in the room: 1 for this client inside a room, -1 outside one.
	public int ID { get; internal set; }

	public string NickName { get; set; }

	public Hashtable CustomProperties { get { return m_Properties; } }

	// Sets the given properties on this player (a null value removes its key).
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		m_Properties.Merge(propertiesToSet);
	}

	// The player with this actor number in the current room, or null.
	public static PhotonPlayer Find(int ID)
	{
		PhotonPlayer me = PhotonNetwork.player;
		return PhotonNetwork.room != null && me.ID == ID ? me : null;
	}
}
