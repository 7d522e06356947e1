/// <summary>
/// Flags of the first data load after login.
/// </summary>
public static class LoadInitialPlayerCharactersData
{
	/// <summary>
	/// Set when a reconnect happens during the tap-to-start load, so the monster data is fetched again.
	/// </summary>
	public static bool reDLMonsterData;
}
