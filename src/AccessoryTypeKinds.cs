/// <summary>
/// Companion accessory slot.
/// </summary>
public enum AccessoryTypeKinds
{
	Amulet,
	Ring1,
	Ring2
}
