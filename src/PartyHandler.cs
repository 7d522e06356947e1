/*
 * Sends the local player's name, level and stage value to the party leader over the network, and
 * tracks the current party ID. SetObj adds the component only in the Lobby scene and registers it
 * with the object's PhotonView. Start copies the local player's data into the serialized fields.
 * Each Update refreshes partyID from GameInformation. When GameInformation.partyTransData is
 * raised, FixedUpdate finds the leader by nickname, refreshes the fields, sends them as a JSON
 * string through an RPC, and then clears the flag. The PartyView property finds the lobby HUD's
 * party view the first time it is needed and then reuses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PartyHandler : Photon.MonoBehaviour
{
    [Header("Party")]
    public bool isParty;

    private PartyView partyView;
    private PhotonView view;
    public string partyID = string.Empty;
    /// <summary>
    /// Static, so the number shared by all instances rises by one on each SetObj(GameObject) call
    /// and only numbers the log line.
    /// </summary>
    private static int count;
    /// <summary>
    /// These fields hold the last level and stage values seen by SendingData. Both start at 0, so
    /// the first pass with a nonzero level counts as a change.
    /// </summary>
    private int pastLevel;
    private int pastAvailStage;
    private PhotonPlayer master;

    /// <summary>
    /// These fields are filled by Init and SetData, and GetJSonString reads them.
    /// </summary>
    [SerializeField] private string FinalUserName;
    [SerializeField] private int PlayerLevel;
    [SerializeField] private int ChangeStageAvail;

    public PartyView PartyView
    {
        get
        {
            if (partyView != null) return partyView;
            return GetPartyView();
        }
    }

    public static void SetObj()
    {
        var obj = new GameObject("PartyHandler");
        obj.AddComponent<PartyHandler>();
    }

    public static void SetObj(GameObject _obj)
    {
        DebugLogHandler.Log("partyHandler 호출 : " + count++);

        // The early return keeps repeated calls from adding a second handler. The object must
        // already carry a PhotonView, because the new component is added to its observed list.
        if (_obj.GetComponent<PartyHandler>() != null)
            return;

        if (SceneManager.GetActiveScene().name.Equals("Lobby"))
            _obj.GetComponent<PhotonView>().ObservedComponents.Add(_obj.AddComponent<PartyHandler>());
    }

    private void Init()
    {
        view = GetComponent<PhotonView>();

        // Only the owner of the view copies the local player's data. Remote copies keep their
        // serialized values.
        if (!view.isMine)
            return;

        FinalUserName = GameInformation.FinalUsername;
        PlayerLevel = GameInformation.PlayerLevel;
        ChangeStageAvail = GameInformation.ChangeStageAvail;
    }

    private void Run()
    {
        view = GetComponent<PhotonView>();
        if (view == null || !view.isMine) return;
        CheckParty();
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        Run();
    }

    private void FixedUpdate()
    {
        // partyTransData works as a one-shot request. Each return before the last line leaves it
        // raised, so the send is tried again on the next fixed step until the leader is found.
        if (GameInformation.partyTransData)
        {
            if (GameInformation.PartyID == null)
                return;

            PhotonPlayer targetPlayer = null;
            var masterName = GameInformation.partyMasterName;

            // If several players share the leader's nickname, the last one in playerList is
            // chosen.
            foreach (var player in PhotonNetwork.playerList)
            {
                if (player.NickName.Equals(masterName))
                    targetPlayer = player;
            }

            if (targetPlayer == null)
                return;

            SetData();

            // The leader does not send its own data to itself, but the flag is still cleared.
            if (!GameInformation.FinalUsername.Equals(targetPlayer.NickName))
                GameInformation.MyPhotonView.RPC("SendingMyPartyInfo", targetPlayer, GetJSonString());

            GameInformation.partyTransData = false;
        }
    }

    private void CheckParty()
    {
        if (!PhotonNetwork.connected)
            return;

        if (view == null || !view.isMine)
            return;

        // isParty is computed from partyID before partyID is refreshed below, so it trails by one
        // frame. For example, on the first frame after GameInformation.PartyID is set, isParty is
        // still false.
        if (string.IsNullOrEmpty(partyID))
            isParty = false;
        else
            isParty = true;

        partyID = GameInformation.PartyID;
    }

    private void ModifyPartyInfo(PartyMember _partyMember)
    {
        if (!partyID.Equals(_partyMember.m_partyID))
            return;

        // The index of the name in partyMembersName also selects the entries in the HP, MP and
        // level lists. Those lists must stay aligned with the name list and have at least as many
        // entries.
        var member = GameInformation.partyMembersName.IndexOf(_partyMember.m_name);
        if (member == -1)
            return;

        GameInformation.partyMembersHP[member] = _partyMember.m_curHP.ToString();
        GameInformation.partyMembersMP[member] = _partyMember.m_curMP.ToString();
        GameInformation.partyMembersLevel[member] = _partyMember.m_level.ToString();

        PartyView.PartySlotUpdate(member, _partyMember);
    }

    private PartyView GetPartyView()
    {
        // The cast yields null when the active screen is not a LobbyHUDScreen.
        var screen = UIScreenManager.Instance.CreateGetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        partyView = screen.m_PartyView;

        return partyView;
    }

    private void SearchMasterPlayer()
    {
        var masterName = GameInformation.partyMasterName;
        // The search is skipped while the cached leader still has the leader's nickname.
        if (master != null && master.NickName.Equals(masterName))
            return;

        foreach (var player in PhotonNetwork.playerList)
        {
            if (player.NickName.Equals(masterName))
                master = player;
        }
    }

    /// <summary>
    /// The coroutine polls once per second while this client's role is E_NORMAL. It marks a pass
    /// when the level or stage value differs from the last one seen. When no leader is found, it
    /// searches again before the next pass.
    /// </summary>
    IEnumerator SendingData()
    {
        DebugLogHandler.Log("SendingData() 실행함");
        SearchMasterPlayer();
        while (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL)
        {
            var sending = false;
            if (pastLevel != GameInformation.PlayerLevel)
            {
                pastLevel = GameInformation.PlayerLevel;
                sending = true;
            }

            if (pastAvailStage != GameInformation.ChangeStageAvail)
            {
                pastAvailStage = GameInformation.ChangeStageAvail;
                sending = true;
            }

            if (master == null)
            {
                SearchMasterPlayer();
                yield return new WaitForSeconds(1f);
                continue;
            }

            // A detected change is only logged here. Nothing is sent.
            if (sending)
            {
                DebugLogHandler.Log("내정보 전송함");
            }

            yield return new WaitForSeconds(1f);
        }

        // Once the role leaves E_NORMAL, the coroutine waits two seconds and then starts a new run
        // of itself. That run exits its loop at once until the role returns.
        yield return new WaitForSeconds(2f);
        yield return StartCoroutine(SendingData());
    }


    public void SetData()
    {
        FinalUserName = GameInformation.FinalUsername;
        PlayerLevel = GameInformation.PlayerLevel;
        ChangeStageAvail = GameInformation.ChangeStageAvail;
    }

    /// <summary>
    /// The string is built from the serialized fields, not from live GameInformation values, so
    /// SetData must run first for the output to be current.
    /// </summary>
    public string GetJSonString()
    {
        JSONNode n;
        var data = new JSONObject();
        data.AddField("member_Name", FinalUserName);
        data.AddField("member_Level", PlayerLevel);
        data.AddField("member_AvailStage", ChangeStageAvail);
        n = JSONNode.Parse(data.ToString());
        return data.ToString();
    }
}
