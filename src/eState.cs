/// <summary>
/// Life state of an arena unit (PhotonView_Arena.State).
/// </summary>
public enum eState
{
	Alive,
	Die
}
