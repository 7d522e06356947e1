/*
 * Runs the compact party HUD panel that lists members with their levels and shows the party's gold
 * and experience bonus. It starts transparent, and DisplayPartyMembers makes it visible and fills
 * up to four PartyInfo slots from GameInformation's party lists. LeaveParty posts the same signed
 * leave request as the detail screen, retries once on a network error, and on success resets all
 * party state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class PartyMemberScreen : ActiveScreen
{
    public PartyInfo[] partyInfos;

    [SerializeField]
    GameObject partyLayout;
    [SerializeField]
    GameObject showButton;
    [SerializeField]
    GameObject hideButton;

    private CanvasGroup cg;

    public List<string> forestPartyNames;

    [SerializeField]
    Text goldBonusLabel;
    [SerializeField]
    Text expBonusLabel;

    string passcode = string.Empty;
    string code = string.Empty;
    /// <summary>
    /// Guards the single retry in LeaveParty and stays true only while the nested attempt runs.
    /// </summary>
    bool leaveRetrying = false;

    private void Start()
    {
        // The panel starts hidden through its CanvasGroup. In the Forest scene it shows at once if
        // party members are already known.
        cg = gameObject.GetComponent<CanvasGroup>();
        cg.alpha = 0.0f;
        if (GameInformation.SceneName == "Forest")
        {
            forestPartyNames = new List<string>();

            if (GameInformation.partyMembersName.Count > 0)
            {
                DisplayPartyMembers();
            }
        }
    }

    public void OnLeavePartyClick()
    {
        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
        DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
        dynamicYesNoConfirmationScreen.IsPartyLeave = true;
        dynamicYesNoConfirmationScreen.InitializeMessage(Localization.Localize("Are you sure you want to leave the party?"), string.Empty);
    }

    /// <summary>
    /// Relies on forestPartyNames being created in Start, which only happens in the Forest scene.
    /// The redraw reads GameInformation's lists, not this list.
    /// </summary>
    public void AddToPartyList(string name)
    {
        forestPartyNames.Add(name);
        DisplayPartyMembers();
    }

    public void RemoveFromPartyList(string name)
    {
        forestPartyNames.Remove(name);
        DisplayPartyMembers();
    }

    /// <summary>
    /// Forces alpha to 1, then hides all slots before refilling them, so slots left from a larger
    /// party disappear.
    /// </summary>
    public void DisplayPartyMembers()
    {
        if (cg.alpha != 1.0f)
        {
            cg.alpha = 1.0f;
        }
        ClearMemberPanel();

        if (GameInformation.SceneName == "Lobby")
        {
            // In the Lobby the panel is moved under HUDContainer at a fixed local position and
            // unit scale on every redraw.
            transform.SetParent(GameObject.Find("HUDContainer").transform);
            transform.localScale = new Vector3(1, 1, 1);
            transform.localPosition = new Vector3(-468.24f, 58f, 185.5f);
        }

        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            // Slot i shows name i with its level, for example "bob(Lvl.7)" when the localized
            // prefix is "Lvl.", so partyMembersLevel must be at least as long as partyMembersName.
            for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
            {
                partyInfos[i].gameObject.SetActive(true);
                partyInfos[i].SetPlayerInfoLobby(GameInformation.partyMembersName[i], GameInformation.partyMembersName[i] + "(" + Localization.Localize("Lvl.") + GameInformation.partyMembersLevel[i]+")", i);
            }

            // Bonus grows with member count: 1 gives 15%/5%, 2 gives 30%/10%, 3 gives 50%/15%, 4
            // gives 70%/20% (gold/exp). Any other count leaves the labels as they were.
            if (GameInformation.partyMembersName.Count == 1)
            {
                goldBonusLabel.text = "15%";
                expBonusLabel.text = "5%";
            }
            else if (GameInformation.partyMembersName.Count == 2)
            {
                goldBonusLabel.text = "30%";
                expBonusLabel.text = "10%";
            }
            else if (GameInformation.partyMembersName.Count == 3)
            {
                goldBonusLabel.text = "50%";
                expBonusLabel.text = "15%";
            }
            else if (GameInformation.partyMembersName.Count == 4)
            {
                goldBonusLabel.text = "70%";
                expBonusLabel.text = "20%";
            }
        }
    }

    public void OnHideButtonClick()
    {
        partyLayout.gameObject.SetActive(false);
    }

    public void OnShowButtonClick()
    {
        partyLayout.gameObject.SetActive(true);
    }

    public void ClearMemberPanel()
    {
        // Four slots are cleared here, against five on the detail screen, because this panel lists
        // members without a separate slot for the local player.
        for (int i = 0; i < 4; i++)
        {
            partyInfos[i].gameObject.SetActive(false);
        }
    }

    public void ClosePartyMemberPanel()
    {
        cg.alpha = 0.0f;
    }

    /// <summary>
    /// Sends the same signed leave request as PartyMemberDetailScreen.LeaveParty, with the same
    /// success handling.
    /// </summary>
    public IEnumerator LeaveParty(string partyID, string playerName)
    {
        passcode = timerLoadingScreen.key_val;
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + "" + GameInformation.CharacterPlayer.ToString() + passcode);

        var Leave_Party_URL = "https://www.gameserver.example/DatabasePhp/Party/Leave_Party.php";
        WWWForm Leave_Party_Form = new WWWForm();

        Leave_Party_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Leave_Party_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Leave_Party_Form.AddField("codec", code);
        Leave_Party_Form.AddField("partyid", partyID);

        var Leave_Party_post = new WWW(Leave_Party_URL, Leave_Party_Form);
        yield return Leave_Party_post.Get;

        // Trace: the first error sets the flag and waits for a nested call. If that call also
        // errors, it sees the flag set and returns, and the outer call then resets the flag. So
        // each call makes at most two attempts.
        if (Leave_Party_post.error != null)
        {
            // Network errors retry once.
            if (!leaveRetrying)
            {
                leaveRetrying = true;
                yield return StartCoroutine(LeaveParty(partyID, playerName));
                leaveRetrying = false;
            }
        }
        else
        {
            // Unlike the detail screen, failure replies are not logged, and party state is only
            // reset for "1" or "2".
            if (Leave_Party_post.text == "0")
                yield break;
            else if (Leave_Party_post.text == "1" || Leave_Party_post.text == "2")
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["partyid"] = partyID.ToString();
                data["name"] = GameInformation.FinalUsername;
                ChatUI.chatUi.socket.Emit("LEAVE_PARTY", new JSONObject(data));

                GameInformation.PartyID = string.Empty;
                GameInformation.partyMembersHP = new List<string>();
                GameInformation.partyMembersGender = new List<string>();
                GameInformation.partyMembersMP = new List<string>();
                GameInformation.partyMembersName = new List<string>();
                GameInformation.partyMembersLevel = new List<string>();
                GameInformation.partyMembersID = new List<int>();
                GameInformation.partyMyNumberCheck = new List<string>();
                GameInformation.partyViewID = new List<int>();
                GameInformation.partyMembersActID = new List<int>();
                GameInformation.partyMembersID = new List<int>();

                GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
            }
            else if (Leave_Party_post.text == "rb")
                yield break;
            else if (Leave_Party_post.text == "ce")
            {

            }
         }
    }

    public void OnPartyClick()
    {
        UIScreenManager.Instance.Show("Partymanagement", string.Empty, -1);
    }
}
