/// <summary>
/// Arena mode as ArenaHandler.GetArenaType numbers it; the companion match (1c vs 1c) brings the
/// equipped companions.
/// </summary>
public enum ArenaTypes
{
	COMPETITIVE = 1
}
