/*
 * On waking, seeds lobby notification state for a newly logged-in low-level player. The four
 * sprite fields are assigned in the Inspector.
 */
using UnityEngine;

public class LobbyNotificationHandler : MonoBehaviour
{
    [SerializeField]
    private UISprite inventoryNotifSprite;

    [SerializeField]
    private UISprite skillNotifSprite;

    [SerializeField]
    private UISprite craftNotifSprite;

    [SerializeField]
    private UISprite itemMallNotifSprite;

    // Use this for initialization.
    void Awake ()
    {
        // Runs once per new login, since clearing IsNewLogin stops it repeating, and applies only
        // at level 1 or below.
        if (LobbyNotificationData.Instance.IsNewLogin && GameInformation.PlayerLevel <= 1)
        {
            LobbyNotificationData.Instance.IsNewLogin = false;
            LobbyNotificationData.Instance.HasNewItemInItemMall = true;
            PlayerPrefs.SetInt("HasNewItemInItemMall", 1);
            // The checkers point one level ahead, so level 1 gives 2. The values also go to
            // PlayerPrefs so they survive a restart.
            LobbyNotificationData.Instance.ItemLevelChecker = GameInformation.PlayerLevel + 1;
            LobbyNotificationData.Instance.SkillLevelChecker = GameInformation.PlayerLevel + 1;
            PlayerPrefs.SetInt("ItemLevelChecker", LobbyNotificationData.Instance.ItemLevelChecker);
            PlayerPrefs.SetInt("SkillLevelChecker", LobbyNotificationData.Instance.SkillLevelChecker);
        }
    }

    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }
}
