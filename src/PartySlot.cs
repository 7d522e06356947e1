/*
 * Shows one party member's name, level and HP/MP bars. While the scene is "Lobby", Update polls on
 * every 61st frame for the Photon player whose nickname equals PlayerName. If that player is
 * absent, the slot shows a yellow localized loading label. If the player is present but their
 * "PartyID" custom property differs from GameInformation.PartyID, the slot counts down
 * WaitPlayerTime and finally expels them through RemoveParty. PartyView fills the public Player
 * fields and then calls InitText, and it drives the bars through HpFillAmount and MpFillAmount.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class PartySlot : MonoBehaviour
{
    [HideInInspector] public string PlayerName;
    [HideInInspector] public int PlayerLevel;
    [HideInInspector] public int PlayerMaxHp;
    [HideInInspector] public int PlayerMaxMp;
    [HideInInspector] public int PlayerGender;
    [SerializeField] private Image hp_bar;
    [SerializeField] private Image mp_bar;
    [SerializeField] private Text NameText;
    [SerializeField] private Text LevelText;
    /// <summary>
    /// Counts Update calls in the Lobby; each poll resets it to 0, so a poll runs once it reaches
    /// 61.
    /// </summary>
    private int TickCount = 0;
    PhotonPlayer player;
    /// <summary>
    /// Counts polls that find a mismatching PartyID. It is not restored when the ID matches again,
    /// so mismatches add up across polls, and expulsion happens on the 21st one.
    /// </summary>
    private int WaitPlayerTime = 20;

    void Update()
    {
        // Outside the Lobby this component does nothing, and the counters stay as they are.
        if (!GameInformation.SceneName.Equals("Lobby"))
        {
            return;
        }

        TickCount++;
        if (TickCount > 60)
        {
            // Matches by nickname alone, so the slot follows the first Photon player carrying that
            // name.
            player = System.Array.Find(PhotonNetwork.playerList, x => x.NickName.Equals(PlayerName));
        
            if(player == null)
            {
				hp_bar.fillAmount = 0f;
				mp_bar.fillAmount = 0f;
                LevelText.text = string.Empty;
                NameText.text = Localization.Localize("Loading");
                NameText.color = Color.yellow;
                TickCount = 0;
            }
            else
            {
                hp_bar.gameObject.SetActive(true);
                mp_bar.gameObject.SetActive(true);
                LevelText.gameObject.SetActive(true);
                NameText.color = Color.white;
                TickCount = 0;

                // A player who is in the room but whose PartyID no longer matches is treated as
                // having left the party.
                if(!GameInformation.PartyID.Equals(player.CustomProperties["PartyID"].ToString()))
                {
                    WaitPlayerTime--;

                    if(WaitPlayerTime < 0)
                    {
                        // The player is told to leave before the local lists drop them.
                        // RemoveParty relies on PlayerName still being in partyMembersName to get
                        // a valid index.
                        GameInformation.MyPhotonView.RPC("OutParty", player);
                        RemoveParty(GameInformation.partyMembersName.IndexOf(PlayerName));
                        gameObject.SetActive(false);
                        // Resets the countdown so a reused slot starts again from 20 polls.
                        WaitPlayerTime = 20;
                    }
                }
                else
                    InitText();
            }
        }
    }

    /// <summary>
    /// The seven member lists are parallel and must all lose the same index to stay aligned.
    /// partyStageAvail keeps its length: later entries shift down and its freed last slot is zeroed.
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

        // Shifts later entries down by one. With length 4 and index 1, [a,b,c,d] becomes
        // [a,c,d,0].
        for (int i = index; i < GameInformation.partyStageAvail.Length - 1; i++)
            GameInformation.partyStageAvail[i] = GameInformation.partyStageAvail[i + 1];
        GameInformation.partyStageAvail[GameInformation.partyStageAvail.Length - 1] = 0;        // 파티원 탈퇴시

        // Removing the last member dissolves the party. The management screen closes, the party
        // panel for the current scene is hidden, and the party ID and master state are cleared.
        if (GameInformation.partyMembersName.Count < 1)
        {
            PartyMemberDetailScreen pm = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;
            if (pm != null)
            {
                pm.OnCloseButtonClick();
            }

            if (GameInformation.SceneName.Equals("Lobby"))
            {
                LobbyHUDScreen lobby = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                if (lobby != null)
                {
                    lobby.m_PartyView.gameObject.SetActive(false);
                }
            }
            else if (GameInformation.SceneName.Equals("Forest"))
            {
                ForestHUDScreen forest = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;

                forest.partyPopUp.SetActive(false);
            }

            GameInformation.PartyID = string.Empty;
            GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
            ChattingManager.Get.ViewRaycasterActive(false);
        }
        else
        {
            // If members remain, the visible party panel is rebuilt from the shortened lists, so
            // slots shift up to match the new indices.
            if (GameInformation.SceneName.Equals("Lobby"))
            {
                LobbyHUDScreen lobby = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

                if (lobby != null)
                {
                    lobby.m_PartyView.gameObject.SetActive(true);
                    lobby.m_PartyView.DataUpdate();

                    PartyMemberDetailScreen pm = UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;
                    if (pm != null)
                    {
                        pm.DisplayPartyMembers();
                    }
                }
            }
            else if (GameInformation.SceneName.Equals("Forest"))
            {
                ForestHUDScreen forest = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
                // The Forest panel is refreshed only while it is shown.
                var partyView = forest.partyPopUp.GetComponent<PartyView>();
                if (partyView != null && partyView.gameObject.activeSelf)
                {
                    forest.partyPopUp.GetComponent<PartyView>().DataUpdate();
                }
            }
        }
    }

    public void InitText()
    {
		// Bars are reset to full whatever the member's current HP/MP, until PartySlotUpdate sets
		// real ratios.
		hp_bar.fillAmount = 1f;
		mp_bar.fillAmount = 1f;
		hp_bar.fillMethod = Image.FillMethod.Horizontal;
		mp_bar.fillMethod = Image.FillMethod.Horizontal;
        NameText.text = PlayerName;
        LevelText.text = PlayerLevel.ToString();
    }

    public void HpFillAmount(float hp_amount)
    {
        hp_bar.fillAmount = hp_amount;
    }

    public void MpFillAmount(float mp_amount)
    {
        mp_bar.fillAmount = mp_amount;
    }
}
