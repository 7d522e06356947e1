/// <summary>
/// AccessoryItem.AccessoryType numbers of the companion accessories (1 and 2 are the character's).
/// </summary>
public static class AccessoryUIMaterialSlot
{
	public const int RING = 3;
	public const int NECKLACE = 4;
}
