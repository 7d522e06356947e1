/// <summary>
/// Who controls an arena unit (PhotonView_Arena.PlayMode).
/// </summary>
public enum ePlayerMod
{
	Player,
	AI,
	Pet
}
