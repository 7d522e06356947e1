/*
 * Backs one row of the boss raid invite list: BossInviteScreen fills its level text, name text and
 * PhotonPlayer, and the row's button sends a raid invite to that player. The invite carries the
 * team packed by GetPartyString plus the boss settings. It is sent only when the local player is
 * team master, the target's level meets the boss level setting and the target is still in the
 * room's player list. After a sent invite or the not-connected error the invite screen closes; the
 * other exits leave it open.
 */
using UnityEngine;
using UnityEngine.UI;



	
	public class BossInvitePlayerSlot : MonoBehaviour
    {
		[SerializeField]
		public PhotonPlayer InvitePlayer;
		[SerializeField]
		public Text PlayerLevel;
		[SerializeField]
		public Text PlayerName;

		/// <summary>
		/// Packs every team member as Name,R_id,P_id,Gender,Level, with "/" between members and
		/// none after the last: two members give "A,1,2,x,10/B,3,4,y,12". An empty team gives an
		/// empty string.
		/// </summary>
		public string GetPartyString()                          //-Pre-Boss mode party information 
        {
            string format = string.Empty;
            string Party = string.Empty;

            for (int i = 0; i < GameInformation.teamMembers.Count; i++)
            {
                if (i + 1 == GameInformation.teamMembers.Count)
                {
                    format = "{0},{1},{2},{3},{4}";
                }
                else
                {
                    format = "{0},{1},{2},{3},{4}/";
                }

                Party += string.Format(format, GameInformation.teamMembers[i].Name
                                               , GameInformation.teamMembers[i].R_id
                                               , GameInformation.teamMembers[i].P_id
					                           , GameInformation.teamMembers[i].Gender
                                               , GameInformation.teamMembers[i].Level);
            }

            return Party;
        }

        public void OnInviteButtonClick()
		{
            //-Level Check 

            int playerLevel = int.Parse(PlayerLevel.text.Split('.')[1]);

            // The level is read back from the slot text: "Lv.25" splits on '.' into "Lv" and "25",
            // giving 25, which must reach LevelSetting.
            if (playerLevel < GameInformation.BossTeamData.LevelSetting)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("The level condition is not correct.");
                return;
            }
            else
            {
                if (GameInformation.BossteamState == GameInformation.TeamState.TeamMaster)
                {
                    if (InvitePlayer == null)
                    {
                        ResetPlayerData();
                        return;
                    }

                    // The player is matched by nickname against the current room list, so one who
                    // left after the list was built falls into the error branch.
                    int index = System.Array.FindIndex(PhotonNetwork.playerList, (x) => x.NickName.Equals(InvitePlayer.NickName));
                    if (index != -1)
                    {
                        // Boss settings are packed as
                        // MasterViewID,TitleName,BossType,LevelSetting.
                        string BossString = string.Format("{0},{1},{2},{3}", GameInformation.BossTeamData.MasterViewID,
			                                                                  GameInformation.BossTeamData.TitleName,
                                                                              GameInformation.BossTeamData.BossType,
                                                                              GameInformation.BossTeamData.LevelSetting);
                        // Sent only to InvitePlayer; the last two arguments are the prompt text,
                        // and the first of them holds a {0} placeholder.
                        GameInformation.MyPhotonView.RPC("BossInvitePlayer",
                                               InvitePlayer,
                                               GameInformation.FinalUsername,
                                               GetPartyString(),
                                               BossString,
                                               GameInformation.BossTeamString,
                                               "{0} has invited you to a boss raid party.",
                                               "Would you like to join?");
                    }
                    else
                    {
						ResetPlayerData();
                    }
                }
                else
                {
                    return;
                }
            }

			// Reached after a sent invite or the not-connected error; closes the invite screen
			// when the lookup finds it.
			BossInviteScreen bossInviteScreen = UIScreenManager.Instance.GetActiveScreen("BossInvitePanel") as BossInviteScreen;
			if (bossInviteScreen != null)
				bossInviteScreen.OnBack();
		}

		/// <summary>
		/// Shows the not-connected error with the slot's player name in the localized message; the
		/// slot's fields stay as they are.
		/// </summary>
		public void ResetPlayerData()
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage(string.Format(Localization.Localize("{0} is not connected. Please refresh and try again."), PlayerName.text));
        }

}
