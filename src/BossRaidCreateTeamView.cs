/*
 * Collects a raid team's title, boss choice and minimum level, then builds the team data and
 * member list in GameInformation and opens the matching screen. Start clears the form and
 * localizes its labels. OnLevelChechk, when called, keeps m_MinLevel within 0 to 150.
 * OnCreateTeamButtonClick uses that value to reject a party with a member below it. It then writes
 * the team state, joins the members into one string and sends that string to each party member by
 * RPC. In a party, only the party master gets past the checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossRaidCreateTeamView : ActiveScreen
{
    public InputField TitleNameinput;
    public Dropdown BossDropDown;
    public InputField Levelinput;

    /// <summary>
    /// Fallback title, localized when used, for a team created with the title field left empty.
    /// </summary>
    private readonly string baseTitle = "Let's help Raid eagerly.";
    private readonly string baseLevel = "I do not drink";

    /// <summary>
    /// Minimum member level. Only OnLevelChechk sets it after Start, and OnCreateTeamButtonClick
    /// reads it to check party members.
    /// </summary>
    private int m_MinLevel;

    private void Start()
    {
        this.m_MinLevel = 0;
        this.TitleNameinput.text = string.Empty;
        this.Levelinput.text = string.Empty;
        this.BossDropDown.value = 0;
        
        // Each label's current text serves as its localization key and is replaced by the
        // localized result.
        Array.ForEach(this.GetComponentsInChildren<Text>(), (Text x) => { x.text = Localization.Localize(x.text); });
        this.BossDropDown.options.ForEach(op => op.text = Localization.Localize(op.text));
        Levelinput.placeholder.GetComponent<Text>().text = Localization.Localize(this.baseLevel);
    }

    public void OnLevelChechk()
    {
        if (!string.IsNullOrEmpty(this.Levelinput.text))
        {
            // A failed TryParse writes 0, so input such as "abc" resets the minimum to 0, while an
            // empty field keeps the previous value.
            int.TryParse(this.Levelinput.text, out this.m_MinLevel);
        }
        // Clamps the value: "200" gives 150, and "-5" gives 0.
        if (this.m_MinLevel > 150)
        {
            this.m_MinLevel = 150;
        }
        else if (this.m_MinLevel < 0)
        {
            this.m_MinLevel = 0;
        }
    }

    public void OnCreateTeamButtonClick()
    {
        // The level check applies only to a player in a party that has members; a solo player
        // skips it.
        if (!string.IsNullOrEmpty(GameInformation.PartyID) && GameInformation.partyMembersName.Count > 0)
        {
            if (GameInformation.ePartyMaster != GameInformation.E_PARTYMASTER.E_MASTER)
            {
                // A party member who is not the master returns here without any message.
                return;
            }
            for (int i = 0; i < GameInformation.partyMembersLevel.Count; i++)
            {
                // With a minimum of 30, a member at level 25 shows the error and stops before any
                // team state is written. int.Parse throws if a stored level is not numeric.
                if (int.Parse(GameInformation.partyMembersLevel[i]) < this.m_MinLevel)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    activeScreen.InitializeMessage("The condition of the party member is not correct.");
                    return;
                }
            }
        }
        // From here on the shared team state is written. teamMembers is only appended to, so any
        // entries already in it stay ahead of the creator.
        GameInformation.BossteamState = GameInformation.TeamState.TeamMaster;
        GameInformation.BossTeamData = new TeamMainData();
        GameInformation.BossTeamData.MasterViewID = GameInformation.MyPhotonView.viewID;
        GameInformation.BossTeamData.TitleName = string.IsNullOrEmpty(this.TitleNameinput.text) ? Localization.Localize(this.baseTitle) : this.TitleNameinput.text;
        GameInformation.BossTeamData.BossType = this.BossDropDown.value;
        if (GameInformation.teamMembers == null)
        {
            GameInformation.teamMembers = new List<TeamMemberData>();
        }
        GameInformation.teamMembers.Add(new TeamMemberData(GameInformation.FinalUsername, GameInformation.UserIDRandNumber, GameInformation.MyPhotonView.viewID, GameInformation.CharacterPlayer, GameInformation.PlayerLevel));
        if (!string.IsNullOrEmpty(GameInformation.PartyID) && (GameInformation.partyMembersName.Count > 0))
        {
            for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
            {
                // The party lists are parallel and read at the same index, so each must have at
                // least as many entries as partyMembersName.
                GameInformation.teamMembers.Add(new TeamMemberData(GameInformation.partyMembersName[i], GameInformation.partyMembersID[i], GameInformation.partyViewID[i], int.Parse(GameInformation.partyMembersGender[i]), int.Parse(GameInformation.partyMembersLevel[i])));
            }
        }
        GameInformation.SetBossString(this.BossDropDown.value);
        int result = 0;
        // LevelSetting is parsed again from the raw field rather than taken from m_MinLevel, so it
        // is not clamped: "200" is stored as 200.
        if (!string.IsNullOrEmpty(this.Levelinput.text))
        {
            int.TryParse(this.Levelinput.text, out result);
        }
        GameInformation.BossTeamData.LevelSetting = result;
        // Closes this view before the matching screen is shown.
        this.OnBack();
        GameInfoProperties.SetProperties(null);
        
        string teamMemberString = string.Empty;
        // Separates entries with '/' and adds none after the last one, so three members give
        // "a/b/c".
        for (int i = 0; i < GameInformation.teamMembers.Count; i++)
        {
            if ((i + 1) == GameInformation.teamMembers.Count)
            {
                teamMemberString += string.Format("{0}", GameInformation.teamMembers[i].GetSerializbleString());
            }
            else
            {
                teamMemberString += string.Format("{0}/", GameInformation.teamMembers[i].GetSerializbleString());
            }
        }
        UIScreenManager.Instance.Show("BossRaidMatchingPanel", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion);
        BossRaidMatchingScreen screen = UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel") as BossRaidMatchingScreen;
        screen.PlayerAllInit();
        screen.SetPlayerView();
                
        for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
        {
            // Each member is addressed by the actor id at the same index in partyMembersActID.
            GameInformation.MyPhotonView.RPC("BossRaidClickRPC", PhotonPlayer.Find(GameInformation.partyMembersActID[i]), teamMemberString);
        }
    }  
}
