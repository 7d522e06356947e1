/// <summary>
/// Where a required item can be found (the navigation type numbers RequirementNavScreen labels).
/// </summary>
public enum ItemNavigationType
{
	NAV_DUNGEON = 1,
	NAV_FORGE = 2,
	NAV_MERCHANT = 3,
	NAV_ITEMMALL = 4,
	NAV_EVOLVING = 5,
	NAV_INVENTORY = 6,
	NAV_SKILL = 7,
	NAV_ARENA = 8,
	NAV_FRIENDS = 9,
	NAV_CHAOSGATE = 10
}
