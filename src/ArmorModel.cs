/// <summary>
/// Armor icon set by GameInformation.CharacterPlayer (0 is the male character).
/// </summary>
public enum ArmorModel
{
	Male = 0
}
