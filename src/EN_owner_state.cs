/// <summary>
/// ArenaHandler.isUser value of a match the local player owns alone (against AI).
/// </summary>
public static class EN_owner_state
{
	public const int owner = 1;
}
