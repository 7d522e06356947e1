/// <summary>
/// Finds the generator of the scene being played, for code shared by several battle scenes.
/// </summary>
public static class TestGeneratorParent
{
	public static GeneratorParent GetClass()
	{
		if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
		{
			return ArenaGenerator.arenaGenerator;
		}

		GeneratorParent generator = GuildGenerator.guildGenerator;
		if (generator == null)
		{
			generator = BossGenerator.bossGenerator;
		}
		if (generator == null)
		{
			generator = GeneratorParent.forestGenerator;
		}
		return generator;
	}
}
