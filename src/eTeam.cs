/// <summary>
/// Arena team of a player, pet or AI (PhotonView_Arena.Team, ArenaStaticData.m_eTeam).
/// </summary>
public enum eTeam
{
	none,
	Blue,
	Red
}
