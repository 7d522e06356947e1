/// <summary>
/// GameInformation.CharacterPlayer numbers by gender.
/// </summary>
public static class CharacterGender
{
	public const int Male = 0;
}
