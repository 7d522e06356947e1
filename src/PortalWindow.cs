/*
 * Handles the portal window's choices in the lobby. The Mine and Forest buttons each check the
 * player level, rewrite the channel name and set production flags, then share Initialize.
 * Initialize leaves any party, writes production-area movement bounds into PlayerControllerLobby,
 * clamps the stage, disconnects Photon and loads LoadingScreen. The No button closes the window
 * and restores the lobby HUD. State reaches the next scene through static fields of
 * GameInformation, ProductionManager and PlayerControllerLobby.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class PortalWindow : ActiveScreen {

    /// <summary>
    /// These bounds are copied into PlayerControllerLobby by Initialize; ExitMine in
    /// ProductionStart writes the lobby values back.
    /// </summary>
    float Min_X = -10.87f;
    float Char_Min_X = -13.33f;
    float Max_X = 63.4f;
    float Char_Max_X = 74.4f;

    /// <summary>
    /// Must run after a button handler has set the location, scene name and channel, because it
    /// ends by loading LoadingScreen.
    /// </summary>
    void Initialize()
    {
        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            StartCoroutine(LeaveParty(GameInformation.PartyID, GameInformation.FinalUsername));
        }

        PlayerControllerLobby.Min_X = Min_X;
        PlayerControllerLobby.Max_X = Max_X;
        PlayerControllerLobby.Char_Max_X = Char_Max_X;
        PlayerControllerLobby.Char_Min_X = Char_Min_X;

        ProductionManager.Mining = true;
        GameInformation.ProducionChannel = true;

        GameInformation.ToWorldMap = false;

        // Clamps the stage: 140 becomes 134, while 100 is kept, and the result is copied to
        // TempStageNumber.
        if (GameInformation.ChangeStageAvail >= 135)
            GameInformation.ChangeStageAvail = 134;

        GameInformation.TempStageNumber = GameInformation.ChangeStageAvail;

        GameInformation.ToProduction = true;

        if (PhotonNetwork.connected == true)
            PhotonNetwork.Disconnect();

        ChatUI.chatUi.hideChatUI = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
    }

    public void OnMiningButtonClick()
    {
        // Level gate: at level 9 the error panel is shown and nothing else changes; level 10 goes
        // on.
        if (GameInformation.PlayerLevel < 10)
        {
            SoundManager.Instance.PlaySFX("ButtonTap", false);
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            error.InitializeMessage("Minimum level of mining and collection is 10.");
            return;
        }

        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap", false);

        // The Contains guard stops repeat clicks from nesting the prefix: "Channel2" becomes
        // "MineChannel2" once, then stays that way.
        if (!GameInformation.channelToConnect.Contains("MineChannel"))
        {
            GameInformation.channelToConnect = GameInformation.channelToConnect.Replace("Channel", "MineChannel");
        }

        AnimationNames.PRODUCTION_TYPE = "[Cave]";
        ProductionManager.Jungle = false;

        GameInformation.Character_Location = "Mine";
        GameInformation.SceneName = "Mine";

        Initialize();
    }

    public void OnForestButtonClick()
    {
        if (GameInformation.PlayerLevel < 10)
        {
            SoundManager.Instance.PlaySFX("ButtonTap", false);
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            error.InitializeMessage("Minimum level of mining and collection is 10.");
            return;
        }

        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap", false);

        if (!GameInformation.channelToConnect.Contains("JungleChannel"))
        {
            GameInformation.channelToConnect = GameInformation.channelToConnect.Replace("Channel", "JungleChannel");
        }

        AnimationNames.PRODUCTION_TYPE = "[Jungle]";
        
        GameInformation.Character_Location = "Jungle";
        ProductionManager.Jungle = true;
        // Forest loads the same Mine scene; the two buttons differ only in
        // ProductionManager.Jungle, PRODUCTION_TYPE, Character_Location and the channel name.
        GameInformation.SceneName = "Mine";

        Initialize();
    }

    public void OnNoButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);
        ChatUI.chatUi.hideChatUI = false;

        OnBack();

        // After OnBack closes the window, the lobby HUD is shown or hidden to match its show-HUD
        // toggle.
        LobbyHUDScreen lobbyHUD = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");

        if(lobbyHUD.showHUDToggle.isOn)
        {
            lobbyHUD.HudContainer.gameObject.SetActive(true);
        }
        else
        {
            lobbyHUD.hudContainer.gameObject.SetActive(false);
        }
    }

    void MasterChange()
    {
        int index = -1;
        foreach (string name in GameInformation.partyMembersName)
        {
            if (!name.Equals(GameInformation.FinalUsername))
                break;
            index++;
        }

        if (index != -1)
            index += 1;
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            PhotonPlayer targetPlayerView = System.Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.partyMembersName[index]));

            if (targetPlayerView != null)
            {
                GameInformation.MyPhotonView.RPC("PartyMasterAssignmentRPC", targetPlayerView);
            }
        }
    }

    /// <summary>
    /// Calls PartyListener.Get.LeaveParty once and finishes without waiting.
    /// </summary>
    IEnumerator LeaveParty(string partyID, string playerName)
    {
        PartyListener.Get.LeaveParty();
        yield break;
    }
}
