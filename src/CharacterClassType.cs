/// <summary>
/// Character class by GameInformation.CharacterPlayer number; also the index into the PvP logos.
/// </summary>
public enum CharacterClassType
{
	Jin = 0,
	Sheenbit = 1
}
