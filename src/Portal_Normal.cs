/*
 * Runs the world-map portal outside the tutorial. OnTriggerEnter filters the entering collider and
 * requires an equipped weapon. PartyCheckAndGoToWorld then either loads LoadingScreen at once for
 * a player with no party members or hands over to GotoWorld. GotoWorld checks that each member is
 * present and in the same party, then asks for confirmation. Yes runs Loading, which sends RPCs to
 * members through the static playerView and shows a waiting counter in SelectDelay. Timed
 * CancelPanel calls close the prompt, and DeportationMemeber and RemoveParty edit the shared
 * GameInformation party lists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Portal_Normal : Portal_Base
{
    /// <summary>
    /// Set from the entering player's parent in OnTriggerEnter and used by Loading to send RPCs;
    /// because it is static, every Portal_Normal shares it.
    /// </summary>
    public static PhotonView playerView;

    private WaitForSeconds waitSeconds = new WaitForSeconds(1.0f);

    public void OnTriggerEnter(Collider col)
    {
        // This runs before the checks below, so the world-map destination is set even for
        // colliders that are then turned away.
        GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);

        // While connected, a Player-tagged collider whose parent PhotonView belongs to another
        // client is ignored, so another client's avatar does not start this client's transfer.
        if (PhotonNetwork.connected && col.tag == "Player" &&
            col.GetComponentInParent<PhotonView>() != null && !col.GetComponentInParent<PhotonView>().isMine)
            return;

        // This weapon check runs for any collider that got past the filter, not only Player-tagged
        // ones.
        if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            error.InitializeMessage(string.Format("You can't go to the world map with no weapon equipped!"));

            return;
        }
        else
        {
            if (col.tag == "Player")
            {
                if (Singleton<GameManager>.Instance.IsTutorial())
                {
                    timerLoadingScreen_Tutorial.g_arrToScene[1] = true;
                }

                // Requires the collider's parent to hold the PhotonView; its owner's nickname
                // becomes EnterPartyWorldName, which is passed on through GotoWorld to Loading's
                // RPCs.
                playerView = col.transform.parent.GetComponent<PhotonView>();

                GameInformation.EnterPartyWorldName = playerView.owner.NickName;
                PartyCheckAndGoToWorld(GameInformation.EnterPartyWorldName);
            }
        }
    }

    /// <summary>
    /// With an empty member list, the player leaves for the world map at once and Photon is
    /// disconnected even if PartyID is still set; otherwise GotoWorld runs the party checks.
    /// </summary>
    public void PartyCheckAndGoToWorld(string EnterPlayerName = " ")
    {
        GameInformation.phpLogString.Add(string.Format("--------------GotoWorldMap--------------" + GetType()));
        GameInformation.Character_Location = "World Map";
        GameInformation.ToWorldMap = true;

        if (GameInformation.ChangeStageAvail >= 135)
            GameInformation.ChangeStageAvail = 134;

        if (GameInformation.partyMembersName.Count == 0)
        {
            GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);
            GameInformation.Character_Location = "World Map";
            PhotonNetwork.Disconnect();
            UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
            return;
        }

        GotoWorld(EnterPlayerName);
    }

    /// <summary>
    /// Closes the prompt and clears PartyLoading. The no-argument CancelInvoke drops every pending
    /// Invoke on this component, including both CancelPanel timers and a scheduled ResetAndLobby.
    /// </summary>
    void CancelPanel()
    {
        GameInformation.PartyLoading = false;
        CancelInvoke();
        UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
    }

    /// <summary>
    /// With a PartyID set, each member is looked up by nickname among PhotonNetwork.otherPlayers
    /// before the prompt; with no PartyID, control goes straight to the confirmation.
    /// </summary>
    void GotoWorld(string EnterPlayerName = "")
    {
        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            GameInformation.PartyLoading = true;
            PhotonPlayer targetPlayer = null;

            // A PartyID with an empty member list takes the else branch, which clears the party UI
            // and state and leaves for the world map with no prompt.
            if (GameInformation.partyMembersName.Count > 0)
            {
                // Count is re-read on each pass because RemoveParty shortens the lists inside the
                // loop.
                for (int iCnt = 0; iCnt < GameInformation.partyMembersName.Count; ++iCnt)
                {
                    targetPlayer = System.Array.Find(PhotonNetwork.otherPlayers,
                            x => x.NickName.Equals(GameInformation.partyMembersName[iCnt]));

                    // An absent member stops the loop. Only the master may remove them; the Yes
                    // button runs DeportationMemeber, which calls PartyCheckAndGoToWorld again.
                    if (targetPlayer == null)
                    {
                        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
                        {
                            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                            DynamicYesNoConfirmationScreen yesnoScreen = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
                            yesnoScreen.bIsCustomYesButton = true;
                            yesnoScreen.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
                            // The lambda captures iCnt; the return below ends the loop, so Yes
                            // deports the member at the index where the search stopped.
                            yesnoScreen.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(
                                () => DeportationMemeber(iCnt, GameInformation.partyMembersName[iCnt])
                                );
                            yesnoScreen.MessageLabel.text = string.Format(Localization.Localize("{0} did not respond. Would you like to proceed after deportation?"), GameInformation.partyMembersName[iCnt]);
                        }
                        else
                        {
                            UIScreenManager.Instance.Show("DynamicErrorPanel");
                            DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                            error.InitializeMessage(string.Format("A user without an answer exists and cannot proceed. You do not have permission to proceed."));
                        }
                        
                        return;
                    }

                    // Reads the found player's PartyID custom property; a member now in another
                    // party gets the OutParty RPC and is dropped locally.
                    string partyID = targetPlayer.CustomProperties["PartyID"].ToString();

                    if (!GameInformation.PartyID.Equals(partyID))
                    {
                        GameInformation.MyPhotonView.RPC("OutParty", targetPlayer);
                        RemoveParty(iCnt);
                        // Steps back so the next pass checks the member that shifted into this
                        // index: removing index 1 of [A,B,C] puts C at index 1.
                        --iCnt;
                    }
                }
            }
            else
            {
                PartyMemberDetailScreen partyDetail = (PartyMemberDetailScreen)UIScreenManager.Instance.GetActiveScreen("Partymanagement");
                if (partyDetail != null)
                    partyDetail.OnCloseButtonClick();

                LobbyHUDScreen lobbyHUD = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");
                if (lobbyHUD != null)
                    lobbyHUD.m_PartyView.gameObject.SetActive(false);

                GameInformation.PartyID = string.Empty;
                GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;

                GameInformation.Character_Location = "World Map";
                PhotonNetwork.Disconnect();
                UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");

                return;
            }
        }

        // Reached once every member was found, or when no party is set. Yes runs Loading with the
        // entering name, No runs CancelPanel, and the prompt closes itself after 7 seconds unless
        // Loading cancels that timer first.
        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
        DynamicYesNoConfirmationScreen screen = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
        screen.bIsCustomYesButton = true;
        screen.bIsCustomNoButton = true;
        // Old listeners are removed first so that a handler left from an earlier prompt does not
        // also fire.
        screen.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
        screen.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(
            () => Loading(EnterPlayerName)
            );
        screen.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
        screen.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(
            CancelPanel);

        screen.MessageLabel.text = Localization.Localize("Would you like to enter the adventure stage?");
        Invoke("CancelPanel", 7.0f);
    }


    private void Loading(string EnterPlayerName)
    {
        // Stops the 7-second auto-cancel before the waiting display starts; a new 10-second
        // CancelPanel is scheduled at the end.
        CancelInvoke();
        StartCoroutine(SelectDelay());

        for (int iCnt = 0; iCnt < GameInformation.partyMembersName.Count; iCnt++)
        {
            // Searches playerList by nickname, so every player with a matching name receives
            // PartyEnterWorldPlayer and then LoadLevelConfirm, in that order.
            PhotonPlayer[] partyplayer = System.Array.FindAll(PhotonNetwork.playerList, x => GameInformation.partyMembersName[iCnt].Equals(x.NickName));
            foreach (PhotonPlayer _player in partyplayer)
            {
                playerView.RPC("PartyEnterWorldPlayer", _player, EnterPlayerName);
                playerView.RPC("LoadLevelConfirm", _player);
            }
        }
        Invoke("CancelPanel", 10.0f);
    }

    /// <summary>
    /// Removes the member, rebuilds the party string as the local player then each member, joined
    /// by "@", sends it to the remaining members, and retries PartyCheckAndGoToWorld.
    /// </summary>
    public void DeportationMemeber(int iCnt, string Username)
    {
        // Only the party master acts; for anyone else the call does nothing.
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            // Removal comes first so that the rebuilt string and the RPC recipients leave the
            // deported member out.
            RemoveParty(iCnt);

            string PartyData = string.Empty;

            // Each entry holds seven comma-separated fields in this order: name, view ID,
            // CharacterPlayer or gender value, level, HP, MP and ID number.
            PartyData = string.Format("{0},{1},{2},{3},{4},{5},{6}"
                                     , GameInformation.FinalUsername, GameInformation.MyPhotonView.viewID
                                     , GameInformation.CharacterPlayer, GameInformation.PlayerLevel
                                     , GameInformation.MaxHp, GameInformation.MaxMp, GameInformation.UserIDRandNumber);

            for (int iCnt2 = 0; iCnt2 < GameInformation.partyMembersName.Count; iCnt2++)
            {
                PartyData += string.Format("@{0},{1},{2},{3},{4},{5},{6}",
                                                GameInformation.partyMembersName[iCnt2], GameInformation.partyViewID[iCnt2], GameInformation.partyMembersGender[iCnt2],
                                                GameInformation.partyMembersLevel[iCnt2], GameInformation.partyMembersHP[iCnt2], GameInformation.partyMembersMP[iCnt2], GameInformation.partyMembersID[iCnt2]);
            }

            // Each other player whose nickname is in the member list gets the PartyData RPC once
            // for each matching name.
            foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
            {
                GameInformation.partyMembersName.ForEach(names =>
                {
                    if (player.NickName.Equals(names))
                        GameInformation.MyPhotonView.RPC("PartyData", player, PartyData);

                });
            }

            // Re-runs the full check with the stored EnterPartyWorldName, so any further absent
            // member raises its own prompt.
            PartyCheckAndGoToWorld(GameInformation.EnterPartyWorldName);
        }
    }

    /// <summary>
    /// All party lists are kept index-aligned, so every one must lose the same entry.
    /// partyStageAvail is shifted down and its freed last slot zeroed, not shortened.
    /// </summary>
    public void RemoveParty(int index)
    {
        GameInformation.partyMembersName.RemoveAt(index);
        GameInformation.partyViewID.RemoveAt(index);
        GameInformation.partyMembersGender.RemoveAt(index);
        GameInformation.partyMembersLevel.RemoveAt(index);
        GameInformation.partyMembersHP.RemoveAt(index);
        GameInformation.partyMembersMP.RemoveAt(index);
        GameInformation.partyMembersID.RemoveAt(index);
        // Shift example: with stage values [5,6,7,0] and index 0 removed, two names remain; the
        // loop gives [6,7,7,0] and the zeroing gives [6,7,0,0]. The array must hold at least the
        // old member count.
        for (int i = index; i < GameInformation.partyMembersName.Count; i++)
            GameInformation.partyStageAvail[i] = GameInformation.partyStageAvail[i + 1];
        GameInformation.partyStageAvail[GameInformation.partyMembersName.Count] = 0;

        // When the last member is removed, the party view and detail screen are closed and PartyID
        // and master state are cleared; otherwise both screens are refreshed.
        if (GameInformation.partyMembersName.Count < 1)
        {
            PartyMemberDetailScreen partyDetail = (PartyMemberDetailScreen)UIScreenManager.Instance.GetActiveScreen("Partymanagement");
            if (partyDetail != null)
                partyDetail.OnCloseButtonClick();

            LobbyHUDScreen lobbyHUD = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");
            if (lobbyHUD != null)
                lobbyHUD.m_PartyView.gameObject.SetActive(false);

            GameInformation.PartyID = string.Empty;
            GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
            return;
        }

        LobbyHUDScreen lobby = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");
        if (lobby != null)
        {
            lobby.m_PartyView.gameObject.SetActive(true);
            if (lobby.m_PartyView != null)
                lobby.m_PartyView.DataUpdate();

            PartyMemberDetailScreen partyDetail = (PartyMemberDetailScreen)UIScreenManager.Instance.GetActiveScreen("Partymanagement");
            if (partyDetail != null)
                partyDetail.DisplayPartyMembers();
        }
    }

    public IEnumerator SelectDelay()
    {
        // Reuses the confirmation panel opened by GotoWorld and hides both of its buttons, so it
        // must run while that panel is active.
        DynamicYesNoConfirmationScreen screen = (DynamicYesNoConfirmationScreen)UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel");
        screen.InitializeMessage(string.Format("{0}...", Localization.Localize("Waiting for selection")), string.Empty);
        screen.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        screen.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        string Text = ".";
        for (int iCnt = 0; iCnt < 10; iCnt++)
        {
            Text = ".";
            int count = iCnt;

            // Reduces iCnt modulo 3, so Text cycles through ".", "..", "..." on passes 0, 1 and 2
            // and repeats from pass 3.
            while (count >= 3)
                count -= 3;

            while (count > 0)
            {
                Text += '.';
                count--;
            }

            if (screen != null)
            {
                // The count adds one to the confirm and no counts and is shown against members
                // plus one: two confirms, no refusals and three members show 3/4.
                int counting = GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().nConfirmcount + 1 + GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().nNoCount;
                if (counting == 0)
                {
                    counting = 1;
                }
                screen.InitializeMessage(string.Format("{0}{1}\n{2}/{3}", Localization.Localize("Waiting for selection"), Text,counting, GameInformation.partyMembersName.Count + 1), string.Empty);
            }
            else
                yield break;

            yield return waitSeconds;
        }

        // After about ten one-second passes, ResetAndLobby is scheduled by name for 1000 seconds
        // later; any later CancelPanel call cancels it.
        Invoke("ResetAndLobby", 1000.0f);
        yield return null;
    }
}
