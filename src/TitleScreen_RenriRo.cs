using UnityEngine;

public class TitleScreen_RenriRo : MonoBehaviour
{
    public GameObject mainCamera;
    public GameObject titleScreen1_Extension;
    public GameObject tapToFadeIn;
    public GameObject agreement;
    public GameObject statusBar;
    public GameObject copyright;
    public GameObject dg;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        SoundManager.Instance.UpdateVolume();

        // Each toggle is stored as a float, and a missing key reads as 1, so the toggle defaults
        // to on. Any other saved value, such as 0, leaves the GameInformation flag unchanged
        // rather than setting it to false.
        if(PlayerPrefs.GetFloat("GameInformation.AutoHPPotionIsOn", 1) == 1)
        {
            GameInformation.AutoHPPotionIsOn = true;
        }
        if (PlayerPrefs.GetFloat("GameInformation.AutoMPPotionIsOn", 1) == 1)
        {
            GameInformation.AutoMPPotionIsOn = true;
        }
        if (PlayerPrefs.GetFloat("GameInformation.Partyinvite", 1) == 1)
        {
            GameInformation.Partyinvite = true;
        }
        if (PlayerPrefs.GetFloat("GameInformation.Tradeinvite", 1) == 1)
        {
            GameInformation.Tradeinvite = true;
        }
        if (PlayerPrefs.GetFloat("GameInformation.Bossinvite", 1) == 1)
        {
            GameInformation.Bossinvite = true;
        }


        // A missing key gives 0.5.
        GameInformation.AutoHPPotionValue = PlayerPrefs.GetFloat("GameInformation.AutoHPPotionValue", 0.5f);
        GameInformation.AutoMPPotionValue = PlayerPrefs.GetFloat("GameInformation.AutoMPPotionValue", 0.5f);

        // The settings screen's saved account settings (shadow, push messages, auto play, the stories told).
        PlayerSaveData.Load();
    }

    void Start()
    {
        Skip.SkipAgre();
        Skip.GetPlayTime();
        NextTitle();
    }

    void NextTitle()
    {
        titleScreen1_Extension.gameObject.SetActive(true);

        // The loop runs only for i equal to 0, so only the camera's first child is enabled, and
        // the camera needs at least one child.
        for (int i = 0; i < 1; i++)
        {
            mainCamera.transform.GetChild(i).gameObject.SetActive(true);
        }
        copyright.SetActive(true);
        dg.SetActive(true);
    }
    public void ChecNewLogIn()
    {
        // The agreement panel opens only when GameInformation says it has not been completed, and
        // the lobby is told that this is a new login.
        if (!GameInformation.IsAgreementDone)
        {
            agreement.SetActive(true);
            LobbyNotificationData.Instance.IsNewLogin = true;
        }
    }
}
