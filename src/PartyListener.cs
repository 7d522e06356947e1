/*
 * Drives incoming party invites and party teardown for the local player, through a single
 * scene-wide instance and the party state held in GameInformation. SetPartyInvite resets the
 * invite popup, copies the inviter's data onto its PartyInviter component and starts DoFade.
 * DoFade places and labels the popup, fades it out, and sends a decline RPC if the invite was
 * neither accepted nor cancelled. LeaveParty and Out (run on quit) both hand party mastership to
 * another member, release the party over Photon RPCs and reset the shared party lists. Out also
 * posts an offline status to the game server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Photon;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PartyListener : UnityEngine.MonoBehaviour
{
    public static PartyListener instance;
    /// <summary>
    /// Lazily resolves the instance: it uses the cached field, then searches the scene, and as a
    /// last resort creates a new GameObject with a fresh PartyListener and logs that none existed.
    /// </summary>
    public static PartyListener Get
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PartyListener)) as PartyListener;
                if (instance == null)
                {
                    GameObject container = new GameObject("PartyListener");
                    instance = container.AddComponent<PartyListener>();
                    Debug.Log("No Party Listener");
                }
            }
            return instance;
        }
    }
    [SerializeField]
    GameObject partyPopUp;
    [SerializeField]
    List<string> CodeFromDB;
    [SerializeField]
    string testString;

    public string Partydata;

    Coroutine fadeRoutine;

    /// <summary>
    /// Clears the static reference unconditionally, so Get will search or create again after this
    /// object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }
    /// <summary>
    /// Each newly awakened listener replaces the cached instance, so the most recent one wins.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Fully re-shows the popup (root, image and every child) and sets alpha to 1 so a popup left
    /// faded or hidden by an earlier invite starts visible. The coroutine itself only yields one
    /// frame; the fade runs separately.
    /// </summary>
    public IEnumerator SetPartyInvite(string PartyInvite, int InviterID, int InviterGender, int PartyID, string InviterName, int inviterlevel, int stage = 0)
    {
        partyPopUp.gameObject.SetActive(true);
        partyPopUp.GetComponent<Image>().enabled = true;
        for (int i = 0; i < partyPopUp.transform.childCount; i++)
        {
            partyPopUp.transform.GetChild(i).gameObject.SetActive(true);
        }
        // Both flags must start false, because DoFade reads them to decide whether to stop early
        // and whether to send the decline.
        partyPopUp.GetComponent<PartyInviter>().isSuccess = false;
        partyPopUp.GetComponent<PartyInviter>().isCancel = false;
        var cg = partyPopUp.GetComponent<CanvasGroup>();
        if (cg != null) cg.alpha = 1.0f;
        partyPopUp.gameObject.GetComponent<PartyInviter>().EnableButtons();

        partyPopUp.gameObject.GetComponent<PartyInviter>().inviterID = InviterID;
        partyPopUp.gameObject.GetComponent<PartyInviter>().inviterGender = InviterGender;
        partyPopUp.gameObject.GetComponent<PartyInviter>().partyID = PartyID;
        partyPopUp.gameObject.GetComponent<PartyInviter>().inviterName = InviterName;
        partyPopUp.gameObject.GetComponent<PartyInviter>().inviterLevel = inviterlevel;
        partyPopUp.gameObject.GetComponent<PartyInviter>().inviterStage = stage;

        // Stopping the earlier fade keeps two fades from lowering the same alpha or sending two
        // replies for one popup.
        if (fadeRoutine != null) StopCoroutine(fadeRoutine);
        fadeRoutine = StartCoroutine(DoFade(cg, PartyInvite));
        yield return null;
    }
    /// <summary>
    /// After 2.5 s the alpha drops by 0.03 every 0.1 s; starting from 1.0 that takes 34 steps,
    /// about 3.4 s, so an untouched invite lasts roughly 5.9 s.
    /// </summary>
    private IEnumerator DoFade(CanvasGroup cg, string party)
    {
        // Checks the listener's own child count, not the popup's. Only the Lobby, WorldMap and
        // Forest scenes get a new parent; in any other scene the popup keeps its current parent
        // but is still rescaled, relabeled and repositioned.
        if (transform.childCount > 0)
        {
            if (GameInformation.SceneName == "Lobby")
            {
                partyPopUp.transform.SetParent(GameObject.Find("LobbyHUDPanel").transform);
            }
            else if (GameInformation.SceneName == "WorldMap")
            {
                partyPopUp.transform.SetParent(GameObject.Find("WorldMapHUDPanel").transform);
            }
            else if (GameInformation.SceneName == "Forest")
            {
                partyPopUp.transform.SetParent(GameObject.Find("ForestHUDPanel").transform);
            }
            partyPopUp.transform.localScale = new Vector3(1, 1, 1);
            // The first child of the popup must carry the Text that shows the localized invite
            // message.
            partyPopUp.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize(party);
            partyPopUp.transform.localPosition = new Vector3(320, 191, 212);
        }
        partyPopUp.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        while (cg.alpha > 0.0f)
        {
            // Accepting leaves the coroutine without hiding the popup or sending any reply.
            if (partyPopUp.GetComponent<PartyInviter>().isSuccess)
                yield break;
            if (cg != null) cg.alpha -= .03f;
            yield return new WaitForSeconds(0.1f);
        }
        // When the fade ends without a cancel, the inviter is looked up by nickname in the full
        // player list and sent PartyNo with this player's name and false. If no player has that
        // nickname, nothing is sent.
        if(!partyPopUp.GetComponent<PartyInviter>().isCancel)
        {
            PhotonPlayer _contactToSend = Array.Find(PhotonNetwork.playerList, x => x.NickName.Equals(partyPopUp.gameObject.GetComponent<PartyInviter>().inviterName));

            if (_contactToSend != null)
            {
                GameInformation.MyPhotonView.RPC("PartyNo", _contactToSend, GameInformation.FinalUsername, false);
            }
        }
        partyPopUp.gameObject.SetActive(false);

        // The final value is 0, so the popup stays transparent until SetPartyInvite restores alpha
        // to 1.
        if (cg != null) { cg.alpha = 1.0f; cg.alpha = 0.0f; }
    }

    /// <summary>
    /// Only acts when the party has more than one name. Only the current master sends
    /// PartyMasterAssignmentRPC to the chosen member. A party of one or none just clears the stored
    /// master ID, name and view ID.
    /// </summary>
    public void MasterChange()
    {
        if (GameInformation.partyMembersName.Count > 1)
        {
            // Counts leading entries equal to this player's name and stops at the first other
            // name, which becomes the next master: ["me","bob"] gives 1 (bob), ["bob","me"] gives
            // 0 (bob).
            int count = 0;
            foreach (string name in GameInformation.partyMembersName)
            {
                if (!name.Equals(GameInformation.FinalUsername)) break;
                else count++;
            }

            if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            {
                PhotonPlayer _contactToSend = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.partyMembersName[count]));
                if (_contactToSend != null)
                {
                    GameInformation.MyPhotonView.RPC("PartyMasterAssignmentRPC", _contactToSend);
                }
            }
        }
        else
        {
            GameInformation.partyMasterID = 0;
            GameInformation.partyMasterName = string.Empty;
            GameInformation.partyMasterViewID = 0;
        }
    }
    /// <summary>
    /// Must run while partyMembersName is still filled, because MasterChange and the release loop
    /// both read it before it is cleared.
    /// </summary>
    public void LeaveParty()
    {
        MasterChange();
        // Uses the full player list, so the local player also receives ReleaseParty if its own
        // nickname is among the members.
        PhotonPlayer[] _contactToSend = Array.FindAll(PhotonNetwork.playerList,
            x => GameInformation.partyMembersName.Contains(x.NickName));
        foreach (PhotonPlayer playerToSend in _contactToSend)
            GameInformation.MyPhotonView.RPC("ReleaseParty", playerToSend, GameInformation.FinalUsername);

        GameInformation.PartyID = string.Empty;
        GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;

        // These lists are emptied in place, so every holder of the same list objects sees them
        // empty, unlike the screens' LeaveParty, which assigns new lists.
        GameInformation.partyMembersName.Clear();
        GameInformation.partyViewID.Clear();
        GameInformation.partyMembersGender.Clear();
        GameInformation.partyMembersLevel.Clear();
        GameInformation.partyMembersHP.Clear();
        GameInformation.partyMembersMP.Clear();
        GameInformation.partyMembersID.Clear();

        // A new array of PARTY_MEMBER_MAX zeros replaces the previous stage values.
        GameInformation.partyStageAvail = new int[GameInformation.PARTY_MEMBER_MAX];

        GameInfoProperties.SetProperties(null);

        // The pattern match already excludes null, so the close only happens when the active
        // Partymanagement screen is a PartyMemberDetailScreen.
        if (UIScreenManager.Instance.GetActiveScreen("Partymanagement") is PartyMemberDetailScreen _tempDetailScreen)
        {

            if (_tempDetailScreen != null)
            {
                _tempDetailScreen.OnCloseButtonClick();
            }
        }

        // Hides only the party widget for the current scene. The Lobby and Forest HUD screens are
        // looked up by name, and other scenes are left alone.
        Scene c = SceneManager.GetActiveScene();
        if (c.name.Equals("Lobby"))
        {
            if (UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") is LobbyHUDScreen _tempScreen)
            {
                if (_tempScreen != null)
                {
                    _tempScreen.m_PartyView.gameObject.SetActive(false);
                }
            }
        }
        else if (SceneManager.GetActiveScene().name.Equals("Forest"))
        {
            if (UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") is ForestHUDScreen _temp)
            {

                if (_temp != null)
                {
                    _temp.partyPopUp.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Quitting with a party still set notifies the other players and the server through Out.
    /// </summary>
    private void OnApplicationQuit()
    {
        Out();
    }

    /// <summary>
    /// Repeats MasterChange's choice of next master inline. It then sends ReleaseParty for each
    /// stored member name, looked up among the other players only, and finally posts the offline
    /// status.
    /// </summary>
    void Out()
    {
        if (GameInformation.partyMembersName != null && GameInformation.partyMembersName.Count > 0)
        {
            if (GameInformation.partyMembersName.Count > 1)
            {
                int count = 0;
                foreach (string name in GameInformation.partyMembersName)
                {
                    if (!name.Equals(GameInformation.FinalUsername)) break;
                    else count++;
                }

                if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
                {
                    PhotonPlayer _contactToSend = Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.partyMembersName[count]));
                    if (_contactToSend != null)
                    {
                        GameInformation.MyPhotonView.RPC("PartyMasterAssignmentRPC", _contactToSend);
                    }
                }
            }

            foreach (string nextMasterName in GameInformation.partyMembersName)
            {
                GameInformation.MyPhotonView.RPC("ReleaseParty", Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(nextMasterName)), GameInformation.FinalUsername);
            }
        }

        {
            WWW www = null;
            // The LocalServer branch sends the unique ID without a hash. The other branch signs
            // the request with a code.
            if (ReadOnlyValue.LocalServer)
            {
                var PlayerStatusURL = "https://www.gameserver.example/DatabasePhp/UpdatePlayerStatus/renew_UpdatePlayerStatusOffline.php";

                UnityEngine.WWWForm PlayerStatusFORM = new UnityEngine.WWWForm();
                PlayerStatusFORM.AddField("uuid", GameInformation.UserUniqueID);
                PlayerStatusFORM.AddField("chargen", GameInformation.CharacterPlayer);

                var _Status = new UnityEngine.WWW(PlayerStatusURL, PlayerStatusFORM);
            }
            else
            {
                var passcode = timerLoadingScreen.key_val;
                // The code is the MD5 of the user number, the character value and the passcode,
                // joined with no separators.
                var code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + "" + GameInformation.CharacterPlayer + passcode);

                var PlayerStatusURL = "https://www.gameserver.example/DatabasePhp/UpdatePlayerStatus/UpdatePlayerStatusOffline.php";

                WWWForm PlayerStatusFORM = new WWWForm();
                PlayerStatusFORM.AddField("idnum", GameInformation.UserIDRandNumber);
                PlayerStatusFORM.AddField("chargen", GameInformation.CharacterPlayer);
                PlayerStatusFORM.AddField("codec", code);

                www = new WWW(PlayerStatusURL, PlayerStatusFORM);
            }

            // Runs in both branches after the status request is created.
            GameInformation.UpdateCharacter_Playtime(true);
        }
    }
}
