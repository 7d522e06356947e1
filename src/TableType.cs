/// <summary>
/// Inventory tables as bit flags, sent as inventoryType when the inventory is loaded.
/// </summary>
[System.Flags]
public enum TableType
{
	None = 0,
	Weapon = 1,
	Armor = 2,
	Accessory = 4,
	Item = 8,
	Material = 16,
	Costume = 32
}
