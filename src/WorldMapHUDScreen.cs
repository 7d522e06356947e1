/*
 * Drives the world map HUD buttons, chiefly the route back to the lobby. OnBackButtonClick
 * branches on the party role: a party master tells the other members by RPC and leaves at once, a
 * normal member must confirm in a yes/no panel wired to BackToPartyInLobby, and anyone else leaves
 * directly. Every path ends in BackToLobby. That method leaves the Photon room, then loads the
 * LoadingScreen scene unless the equipment-upgrade tutorial is unfinished or the connection
 * checker reports a stop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldMapHUDScreen : ActiveScreen
{
    public void OnBackButtonClick()
    {
        // Set on every path, even when BackToLobby later returns early without changing scene.
        GameInformation.partyTransData = true;

        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            try
            {
                GameInformation.PartyLoading = true;
                // OthersBuffered keeps the RPC on the server so members who join the room later
                // still get it; an exception is only logged and the master still goes to the lobby
                // below.
                GameInformation.MyPhotonView.RPC("PartyBackToLobbyRPC", PhotonTargets.OthersBuffered, new object[0]);
            }
            catch
            {
                Debug.Log("WorldMapBackButtonError");
            }
            BackToLobby();
        }
        else if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL)
        {
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
            DynamicYesNoConfirmationScreen activeScreen = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
            activeScreen.InitializeMessage(Localization.Localize("Do you want to go to Lobby?"), string.Empty);
            // Listeners are removed first so the confirm button runs only BackToPartyInLobby, not
            // handlers added by earlier uses of the shared panel.
            activeScreen.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
            activeScreen.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(BackToPartyInLobby);
        }
        else
        {
            ChattingManager.Get.ViewRaycasterActive(true);
            BackToLobby();
        }
    }

    public void BackToPartyInLobby()
    {
        // A normal member drops all local party data and becomes E_NONE; with an empty member list
        // the role is left as it was.
        if (GameInformation.partyMembersName.Count > 0 && GameInformation.ePartyMaster != GameInformation.E_PARTYMASTER.E_MASTER)
        {
            GameInformation.PartyID = string.Empty;
            GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;

            GameInformation.partyMembersName.Clear();
            GameInformation.partyViewID.Clear();
            GameInformation.partyMembersGender.Clear();
            GameInformation.partyMembersLevel.Clear();
            GameInformation.partyMembersHP.Clear();
            GameInformation.partyMembersMP.Clear();
            GameInformation.partyMembersID.Clear();
            GameInformation.partyStageAvail = new int[GameInformation.PARTY_MEMBER_MAX];
        }

        // Only a master reaches this, since the block above resets non-masters to E_NONE; the RPC
        // goes out once per entry in the member list, each time with the same username.
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
            {
                GameInformation.MyPhotonView.RPC("ReleaseParty", PhotonTargets.OthersBuffered, GameInformation.FinalUsername);
            }
            GameInfoProperties.SetProperties(null);
        }
        BackToLobby();
    }

    public void BackToLobby()
    {
        // The room is left before the early returns below, so a blocked return still leaves the
        // room.
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.networkingPeer.OpLeave();
        }

        // Same tutorial flag that Show uses to open the hand tutorial: until it is done, the scene
        // does not change.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
            return;

        if (DatabaseChecker.Instance.IsStopConnectingToInternet ||
            DatabaseChecker.Instance.IsStopConnectingToServer)
            return;

        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap");

        GameInformation.ToForest = false;
        GameInformation.ToLobby = true;
        ChattingManager.Get.ViewRaycasterActive(true);
        SceneManager.LoadScene("LoadingScreen");
    }

    public void OnGoldPlusButtonClick()
    {
        // do nothing
    }

    public void OnStaminaPlusButtonClick()
    {
        // do nothing
    }

    public void OnSkipTicketsPlusButtonClick()
    {
        // do nothing
    }

    public void OnMailButtonClick()
    {
        // do nothing
    }

    public void OnSettingsButtonClick()
    {
        UIScreenManager.Instance.Show("SettingsPanel", string.Empty, -1);
    }

    public override void Show()
    {
        base.Show();

        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            UIScreenManager.Instance.Show("HandTutorialPanel", string.Empty, -1);
        }
    }

    public override void OnBack()
    {
        base.OnBack();
    }
}
