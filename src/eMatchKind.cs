/// <summary>
/// Arena match kind (ArenaStaticData.m_eMatchKind); the _Ai kinds are the same matches against AI.
/// </summary>
public enum eMatchKind
{
	none,
	is1vs1,
	is1vs1c,
	is3vs3,
	is1vs1_Ai,
	is1vs1c_Ai,
	is3vs3_Ai,
	is3vs3_Solo
}
