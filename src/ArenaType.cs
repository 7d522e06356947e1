/// <summary>
/// Opponent kind of an arena match, compared with ArenaHandler.isUser (0: players, 1: AI).
/// </summary>
public enum ArenaType
{
	PLAYER = 0,
	NPC = 1
}
