// Stand-in for Photon PUN classic: rooms (RoomInfo, Room), the options to create one, and the lobby type.
using ExitGames.Client.Photon;

public class RoomOptions
{
	public bool IsVisible = true;
	public bool IsOpen = true;
	public byte MaxPlayers;
	public bool CleanupCacheOnLeave = true;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomInfo
{
	internal string nameField;
	internal byte maxPlayersField;
	internal bool openField = true;
	internal bool visibleField = true;
	internal Hashtable customPropertiesField = new Hashtable();

	internal RoomInfo(string roomName)
	{
		nameField = roomName;
	}

	public string Name { get { return nameField; } }
	public string name { get { return nameField; } }
	public Hashtable CustomProperties { get { return customPropertiesField; } }
	public int PlayerCount { get; internal set; }
	public byte MaxPlayers { get { return maxPlayersField; } }
}

// The room this client is in: PhotonNetwork.player, and the other players a test plays.
public class Room : RoomInfo
{
	internal Room(string roomName, RoomOptions options) : base(roomName)
	{
		if (options != null)
		{
			maxPlayersField = options.MaxPlayers;
			openField = options.IsOpen;
			visibleField = options.IsVisible;
			customPropertiesField.Merge(options.CustomRoomProperties);
		}
		PlayerCount = 1;
	}

	public new string Name
	{
		get { return nameField; }
		set { nameField = value; }
	}

	public new int MaxPlayers
	{
		get { return maxPlayersField; }
		set { maxPlayersField = (byte)value; }
	}

	public bool IsOpen
	{
		get { return openField; }
		set { openField = value; }
	}

	public bool IsVisible
	{
		get { return visibleField; }
		set { visibleField = value; }
	}

	// Sets the given properties on the room (a null value removes its key).
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		customPropertiesField.Merge(propertiesToSet);
		PhotonNetwork.SendProperties(0, propertiesToSet);
	}
}
