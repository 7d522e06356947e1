/*
 * Shows the party management list and sends the request to leave a party. DisplayPartyMembers
 * fills five PartyInfo slots: slot 0 holds the local player and slots 1 and up follow
 * GameInformation.partyMembersName. LeaveParty posts a signed request to the server. On success it
 * announces the departure over the chat socket and replaces every party list in GameInformation
 * with a new empty one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class PartyMemberDetailScreen : ActiveScreen
{
    private CanvasGroup cg;

    public PartyInfo[] partyInfos;

    [SerializeField]
    Button InviteButton;
    [SerializeField]
    Button ManageButton;
    [SerializeField]
    ScrollRect scrollRect;

    /// <summary>
    /// Refilled on each LeaveParty call before the request is built.
    /// </summary>
    string passcode = string.Empty;
    string code = string.Empty;

    public override void Show()
    {
        base.Show();
        // Each time the screen is shown, the list is rebuilt from current GameInformation state.
        DisplayPartyMembers();
    }

    public void DisplayPartyMembers()
    {
        ClearMemberPanel();
        // The title shows the count of items in the list.
        transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "파티 (" + GameInformation.partyMyNumberCheck.Count + ")";

        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            // Slot 0 is always the local player, and only while a party ID is set. With no party,
            // all slots stay hidden.
            partyInfos[0].gameObject.SetActive(true);
            partyInfos[0].SetNameLevelText();
            partyInfos[0].SetDetailMine();

            // Members shift by one slot, so partyInfos needs at least Count + 1 entries. With the
            // five slots cleared, four members fill slots 1 to 4.
            for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
            {
                partyInfos[i + 1].gameObject.SetActive(true);
                partyInfos[i + 1].SetNameLevelText();
                partyInfos[i + 1].SetPlayerDetail(i);
            }
        }
        scrollRect.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Chatbackground");
    }

    public void ClearMemberPanel()
    {
        // Assumes partyInfos holds at least five entries.
        for (int i = 0; i < 5; i++)
        {
            partyInfos[i].gameObject.SetActive(false);
        }
    }

    public void OnLeavePartyClick()
    {
        // Leaving starts with a yes/no dialog flagged as a party leave, and this screen does not
        // run LeaveParty itself.
        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
        DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
        dynamicYesNoConfirmationScreen.IsPartyLeave = true;
        dynamicYesNoConfirmationScreen.InitializeMessage(Localization.Localize("Are you sure you want to leave the party?"), string.Empty);

    }

    /// <summary>
    /// The playerName argument is not used in the request. The party ID is sent together with the
    /// signed player identity.
    /// </summary>
    public IEnumerator LeaveParty(string partyID, string playerName)
    {
        passcode = timerLoadingScreen.key_val;
        // Same signature as the offline-status post: MD5 of user number, character value and
        // passcode, joined with no separators.
        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + "" + GameInformation.CharacterPlayer.ToString() + passcode);

        var Leave_Party_URL = "https://www.gameserver.example/DatabasePhp/Party/Leave_Party.php";
        WWWForm Leave_Party_Form = new WWWForm();

        Leave_Party_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Leave_Party_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Leave_Party_Form.AddField("codec", code);
        Leave_Party_Form.AddField("partyid", partyID);

        var Leave_Party_post = new WWW(Leave_Party_URL, Leave_Party_Form);
        yield return Leave_Party_post.Get;

        if (Leave_Party_post.error != null)
        {
            // A network error is only logged; the player can request to leave again.
            Debug.Log("network error: " + Leave_Party_post.error);
        }
        else
        {
            // Only "1" or "2" count as a successful leave. "0", "rb" and "ce" are logged, and any
            // other reply is ignored, so party state is unchanged in those cases.
            if (Leave_Party_post.text == "0")
            {
                Debug.Log("db_sp error");
            }
            else if (Leave_Party_post.text == "1" || Leave_Party_post.text == "2")
            {
                Debug.Log("success leave");
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["partyid"] = partyID.ToString();
                data["name"] = GameInformation.FinalUsername;
                // The chat server is told the party ID and this player's name so other members can
                // update.
                ChatUI.chatUi.socket.Emit("LEAVE_PARTY", new JSONObject(data));

                // Assigning new lists, rather than clearing, leaves any code still holding the old
                // list objects with their old contents.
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

                GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
            }
            else if (Leave_Party_post.text == "rb")
            {
                Debug.Log("db error");
            }
            else if (Leave_Party_post.text == "ce")
            {
                Debug.Log("code error");
            }
        }
    }

    public void OnCloseButtonClick()
    {
        UIScreenManager.Instance.ForceHide("Partymanagement");
    }
}
