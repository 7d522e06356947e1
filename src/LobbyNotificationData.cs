/// <summary>
/// The lobby's "new" markers (crafting, inventory, item mall, skills) and the levels at which the
/// next item and skill notices are due. TapToFadeIn loads them from PlayerPrefs at login.
/// </summary>
public class LobbyNotificationData
{
	private static LobbyNotificationData instance;

	public static LobbyNotificationData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LobbyNotificationData();
			}
			return instance;
		}
	}

	public bool IsNewLogin;
	public bool HasNewCraft;
	public bool HasNewItemInInventory;
	public bool HasNewItemInItemMall;
	public bool HasNewSkill;
	public int ItemLevelChecker;
	public int SkillLevelChecker;
}
