/*
 * The arena main menu screen. It shows gold, gems and stamina from GameInformation, switches the
 * BGM on show and on back, and routes the three mode buttons. Each mode coroutine shows a loading
 * panel, stores the HUD panel name for its mode in ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING, and
 * then runs LoadRank_WithinClass. That coroutine posts the player's identity and class rank to a
 * leaderboard endpoint, stores the returned rank, closes the loading panel and branches on the
 * stored HUD name to open the next screen. Flags set before Show let another screen jump straight
 * into a mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class ArenaScreen : ActiveScreen {

    //각종 버튼들.
    [SerializeField] private Button aiVsAiButton, companionBrawlButton, pvpButton;



    //플레이어 재화들.
    [Space(10)]
    [Header("PLAYER CURRENCIES")]
    [SerializeField] private Text goldValueLabel;
    [SerializeField] private Text gemValueLabel;
    [SerializeField] private Text arenaPointsValueLabel;



    // 업적창에서 왔을 때 플래그.
    public bool isFromAchievementAiVsAi;
    /// <summary>
    /// Show checks these in order: AI vs AI, companion brawl, then team battle. Only the first flag
    /// that is set fires and is cleared, so any other set flag waits for a later Show.
    /// </summary>
    public bool isFromAchievementCompBrawlMode;
    public bool isFromAchievementTeamBattleMode;


    //플레이어 재화들을 초기화
    public void InitializePlayerCurrencies()
    {
        goldValueLabel.text = GameInformation.PlayerGold.ToString();
        gemValueLabel.text = GameInformation.PlayerGem.ToString();
        // Stamina is shown as current/max; for example, 3 and 10 give "3/10".
        arenaPointsValueLabel.text = GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
    }

    public override void Show()
    {

        base.Show();

        LobbyHUDScreen lobbyUIScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (lobbyUIScreen != null)
        {
        }

        //Initialize the player currencies.
        InitializePlayerCurrencies();

        //Change the current bgm to the arena main menu.
        SoundManager.Instance.PlayBGM("BGMArenaMainMenu", true, -1.0f, 1.0f);

        // 업적창에서 왔을 때 강제로 출력 .
        if (isFromAchievementAiVsAi) {

            // The flag is cleared before the mode starts so the next Show does not replay it.
            isFromAchievementAiVsAi = false;
            OnAiVsAiButtonClick();

        } else if (isFromAchievementCompBrawlMode) {

            isFromAchievementCompBrawlMode = false;
            OnCompanionBrawlButtonClick();

        } else if (isFromAchievementTeamBattleMode) {

            isFromAchievementTeamBattleMode = false;
            OnPVPButtonClick();

        }



    }

    public override void OnBack()
    {

        LobbyHUDScreen lobbyUIScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (lobbyUIScreen != null)
        {

            // The lobby HUD container is re-enabled before base.OnBack closes this screen.
            lobbyUIScreen.HudContainer.gameObject.SetActive(true);

        }


        base.OnBack();
        SoundManager.Instance.PlayBGM("BGMLobby", true, -1.0f, 1.0f);



    }

    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1.0f, -1.0f);
        OnBack();
    }

    public void OnAiVsAiButtonClick()
    {
        StartCoroutine (ShowAiVsAi ());
    }

    public IEnumerator ShowAiVsAi()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1.0f, -1.0f);
        // This HUD name also acts as the mode selector that LoadRank_WithinClass reads once the
        // rank is loaded, so it must be set before that call.
        ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING = "PVPHUDPanel";

        yield return StartCoroutine (LoadRank_WithinClass ());
    }

    public void OnCompanionBrawlButtonClick()
    {

        StartCoroutine (ShowCompanionBrawl ());

    }

    public IEnumerator ShowCompanionBrawl()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1.0f, -1.0f);
        ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING = "PVPPetHUDPanel";

        yield return StartCoroutine (LoadRank_WithinClass ());
    }


    public void OnPVPButtonClick()
    {
        StartCoroutine (ShowTeamBattle ());

    }

    public IEnumerator ShowTeamBattle()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1.0f, -1.0f);
        ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING = "PVPGroupHUDPanel";

        yield return StartCoroutine (LoadRank_WithinClass ());
    }


    public void OnGoldPlusButtonClick()
    {
        LobbyHUDScreen lobbyUIScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (lobbyUIScreen != null)
        {
            lobbyUIScreen.OnGoldPlusButtonClick();
        }
    }

    public void OnGemPlusButtonClick()
    {

    }

    public void OnArenaPointsPlusButtonClick()
    {
        LobbyHUDScreen lobbyUIScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (lobbyUIScreen != null)
        {
            lobbyUIScreen.OnStaminaPlusButtonClick();
        }
    }


    public void OnMailButtonClick()
    {


    }

    public void OnSettingsButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1.0f, -1.0f);
        UIScreenManager.Instance.Show("SettingsPanel", string.Empty);

    }


    public IEnumerator LoadRank_WithinClass()
    {

        // The request code is the MD5 of user id, character and the passcode taken from
        // timerLoadingScreen.key_val, and the server receives it as the "codec" field.
        string passcode = timerLoadingScreen.key_val;

        string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + (GameInformation.CharacterPlayer).ToString () 
            + passcode);
        // When either stop flag is set, the coroutine returns before any request is built.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer) yield break;

        string getRank_Url = "https://www.belretor.com/DatabasePhp/LeaderBoard/PlayerRank_ClassGroup.php";

        WWWForm PlayerRank_Form = new WWWForm();

        PlayerRank_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        PlayerRank_Form.AddField("chargen", GameInformation.CharacterPlayer);
        PlayerRank_Form.AddField("codec", code);
        PlayerRank_Form.AddField("pname", GameInformation.FinalUsername);
        PlayerRank_Form.AddField("class", GameInformation.PlayerClassRank);

        WWW getRank_post = new WWW(getRank_Url, PlayerRank_Form);

        // The coroutine waits here until the post completes.
        yield return getRank_post.Get;



        // On any error the whole request runs again, with a freshly computed code, and this run
        // waits for that nested run before ending.
        if (getRank_post.error != null)
        {
            yield return StartCoroutine (LoadRank_WithinClass ());
            yield break;
        }

        // The reply "0" is the server's rejection of the code; the loading panel is closed and an
        // error panel shows "Invalid Code".
        if (getRank_post.text == "0")
        {
            LoadingWindowScreen loadingPanel = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

            if (loadingPanel != null) loadingPanel.OnBack();

            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);

            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

            dynamicErrorScreen.InitializeMessage("Invalid Code");

            yield break;
        }

        // The reply "no res" is treated the same way, except the message is "No Data".
        if (getRank_post.text == "no res")
        {
            LoadingWindowScreen loadingPanel = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

            if (loadingPanel != null) loadingPanel.OnBack();

            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);

            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

            dynamicErrorScreen.InitializeMessage("No Data");

            yield break;
        }

        // Any other reply is stored as the rank string as it was received.
        GameInformation.PlayerRank = getRank_post.text;

        LoadingWindowScreen loadingPanel2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        
        if (loadingPanel2 != null) loadingPanel2.OnBack();






        // AI vs AI opens its own panel, while the companion and team modes both hand off to the
        // lobby HUD's ForArenaScreen. Any other name opens nothing once loading has closed.
        if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPHUDPanel")
        {

            UIScreenManager.Instance.Show ("AiVsAiPanel", string.Empty);

        }
        else if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPPetHUDPanel")
        {

            LobbyHUDScreen lobbyUIScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

            lobbyUIScreen.ForArenaScreen ();



        }
        else if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPGroupHUDPanel")
        {

            LobbyHUDScreen lobbyUIScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

            lobbyUIScreen.ForArenaScreen ();



        }



    }






}
