/*
 * Runs the boss-raid party lobby. It fills the player slots from GameInformation.teamMembers,
 * drops members who are no longer among the Photon players, and handles the invite, ready, exile,
 * info and leave actions. Every action checks ButtonClikcEvent: Show sets it to true and CountDown
 * clears it, so once the three-second countdown starts no button does anything. Leaving and the
 * countdown both reset the shared party fields in GameInformation before calling
 * GameInfoProperties.SetProperties(null). When the local master leaves or quits, MasterChange
 * sends BossTeamMaster to the first other member still in the room.
 */
using ExitGames.Client.Photon;
using Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossRaidMatchingScreen : ActiveScreen
{
	[SerializeField]
	private GameObject PlayerSlotList;

	[SerializeField]
	public BossRaidChat bossRaidChat;

	[SerializeField]
	public List<BossRaidPlayerSlot> BossRaidInfoPlayer;

	[SerializeField]
	private Image MasterImage;

	/// <summary>
	/// Local offset applied to the master badge after it is reparented into a slot, so it sits at
	/// the same spot in whichever slot holds it.
	/// </summary>
	private readonly Vector3 MasterImagePos = new Vector3(-80f, 0f, 0f);

	/// <summary>
	/// Gate for every button handler and for CountDown. Show sets it to true and CountDown sets it
	/// to false, so clicks made during the countdown are ignored.
	/// </summary>
	private bool ButtonClikcEvent;

	/// <summary>
	/// Result of the last FindIndex in Update; -1 means that member's nickname was not found among
	/// PhotonNetwork.otherPlayers.
	/// </summary>
	private int photonindex = -1;

	/// <summary>
	/// Set by Update after it drops a departed member, so that the next frame checks whether the
	/// party still has a master.
	/// </summary>
	private bool chechkMaster;

	public override void Show()
	{
		this.ButtonClikcEvent = true;
		base.Show();
	}

	/// <summary>
	/// Hides the single master badge and resets every slot to empty. SetPlayerView runs after this,
	/// so slots past the new member count stay empty.
	/// </summary>
	public void PlayerAllInit()
	{
		this.MasterImage.gameObject.SetActive(false);
		this.BossRaidInfoPlayer.ForEach(delegate(BossRaidPlayerSlot slot)
		{
			slot.OnInitialized();
		});
	}

	/// <summary>
	/// Closes the button group of every slot. BossRaidPlayerSlot.OnOpenButtonGroup calls this
	/// first, so at most one slot's group is open at a time.
	/// </summary>
	public void ResetPlayerView()
	{
		this.BossRaidInfoPlayer.ForEach(delegate(BossRaidPlayerSlot slot)
		{
			slot.OnCloseButtonGroup();
		});
	}

	public void InviteButtonClick()
	{
		if (!this.ButtonClikcEvent)
		{
			return;
		}
		UIScreenManager.Instance.Show("BossInvitePanel", string.Empty, -1);
	}

	/// <summary>
	/// Fills slot i from teamMembers[i], index by index, so there must be at least as many slots as
	/// members. For example, with three members slots 0 to 2 are filled and the rest keep whatever
	/// PlayerAllInit left.
	/// </summary>
	public void SetPlayerView()
	{
		for (int iCnt = 0; iCnt < GameInformation.teamMembers.Count; iCnt++)
		{
			this.BossRaidInfoPlayer[iCnt].PlusImage.gameObject.SetActive(false);
			this.BossRaidInfoPlayer[iCnt].LevelText.text = string.Format("LV {0}", GameInformation.teamMembers[iCnt].Level);
			this.BossRaidInfoPlayer[iCnt].NameText.text = GameInformation.teamMembers[iCnt].Name;
			this.BossRaidInfoPlayer[iCnt].PhotonViewID = GameInformation.teamMembers[iCnt].P_id;
			this.BossRaidInfoPlayer[iCnt].RandID = GameInformation.teamMembers[iCnt].R_id;
			// Matches the Photon player by nickname against the member name. playerList includes
			// the local player, so the local player's own slot can also receive the badge.
			PhotonPlayer photonPlayer = Array.Find(PhotonNetwork.playerList, (PhotonPlayer x) => x.NickName == GameInformation.teamMembers[iCnt].Name);
			if (photonPlayer != null)
			{
				// Expects each matched player to carry an int TeamState custom property. A value
				// of 2 moves the badge into this slot.
				int teamState = (int)photonPlayer.CustomProperties["TeamState"];
				if (teamState == 2)
				{
					this.MasterImage.gameObject.SetActive(true);
					// There is only one badge object, so reparenting moves it. If several members
					// had TeamState 2, the last one in list order would keep it.
					this.MasterImage.GetComponent<RectTransform>().SetParent(this.BossRaidInfoPlayer[iCnt].transform);
					this.MasterImage.transform.localPosition = this.MasterImagePos;
					this.MasterImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildMaster");
				}
			}
			// Puts the button group last among the slot's children so it is drawn above the badge
			// and the texts.
			this.BossRaidInfoPlayer[iCnt].ButtonGroup.transform.SetAsLastSibling();
		}
	}

	/// <summary>
	/// Does not leave the party itself. It only opens the yes/no panel, flags it with IsBossLeave
	/// and sets the leave warning text.
	/// </summary>
	public override void OnBack()
	{
		if (!this.ButtonClikcEvent)
		{
			return;
		}
		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
		DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
		dynamicYesNoConfirmationScreen.IsBossLeave = true;
		dynamicYesNoConfirmationScreen.InitializeMessage(Localization.Localize("Would you like to leave the Boss Attack Party?"), Localization.Localize("(If there is a regular party, the regular party will be canceled.)"));
	}

	/// <summary>
	/// Sends BossReleaseMemeber with the local random ID to each other member, hands over
	/// mastership if this player is master, then clears all party fields and closes screens through
	/// OnBackAll.
	/// </summary>
	public void OnBackEvent()
	{
		for (int iCnt = 0; iCnt < GameInformation.teamMembers.Count; iCnt++)
		{
			if (GameInformation.teamMembers[iCnt].R_id != GameInformation.UserIDRandNumber)
			{
				PhotonPlayer thisplayer = Array.Find(PhotonNetwork.playerList, (PhotonPlayer x) => x.NickName == GameInformation.teamMembers[iCnt].Name);
				GameInformation.MyPhotonView.RPC("BossReleaseMemeber", thisplayer, GameInformation.UserIDRandNumber);
			}
		}
		if (GameInformation.BossteamState == GameInformation.TeamState.TeamMaster)
		{
			// Has to run before teamMembers is replaced below, because MasterChange walks that
			// list to find a successor.
			this.MasterChange();
		}
		GameInformation.BossteamState = GameInformation.TeamState.NO;
		GameInformation.teamMembers = new List<TeamMemberData>();
		GameInformation.BossTeamString = string.Empty;
		if (GameInformation.BossTeamData != null)
		{
			GameInformation.BossTeamData = null;
		}
		// Called after the party fields are reset, so it sees the emptied state.
		GameInfoProperties.SetProperties(null);
		base.OnBackAll();
	}

	/// <summary>
	/// Each frame, looks for the first non-local member missing from otherPlayers. It removes that
	/// member, redraws the slots and returns, so at most one member is dropped per frame. On a
	/// later frame with no removal, it runs the master check below.
	/// </summary>
	private void Update()
	{
		if (GameInformation.teamMembers != null && GameInformation.teamMembers.Count > 0)
		{
			for (int iCnt = 0; iCnt < GameInformation.teamMembers.Count; iCnt++)
			{
				if (GameInformation.teamMembers[iCnt].R_id != GameInformation.UserIDRandNumber)
				{
					this.photonindex = Array.FindIndex(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName == GameInformation.teamMembers[iCnt].Name);
					if (this.photonindex == -1)
					{
						// Removing inside the loop is only safe because the method returns right
						// after it.
						GameInformation.teamMembers.RemoveAt(iCnt);
						this.PlayerAllInit();
						this.SetPlayerView();
						this.chechkMaster = true;
						return;
					}
				}
			}
		}
		// Collects the members who are still present. The party stays open if the local player is
		// master or any present member has TeamState 2. Example: with the local player, master A
		// and member B, once A is gone and B's TeamState is not 2, the local player leaves the
		// party and sees the error.
		if (this.chechkMaster)
		{
			List<PhotonPlayer> teamPlayers = new List<PhotonPlayer>();
			for (int iCnt = 0; iCnt < GameInformation.teamMembers.Count; iCnt++)
			{
				PhotonPlayer photonPlayer = Array.Find(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName == GameInformation.teamMembers[iCnt].Name);
				if (photonPlayer != null)
				{
					teamPlayers.Add(photonPlayer);
				}
			}
			bool OutView = true;
			if (GameInformation.BossteamState == GameInformation.TeamState.TeamMaster)
			{
				OutView = false;
			}
			teamPlayers.ForEach(delegate(PhotonPlayer user)
			{
				int teamState = (int)user.CustomProperties["TeamState"];
				if (teamState == 2)
				{
					OutView = false;
				}
			});
			// Cleared before OnBackEvent so the check does not repeat on the next frame.
			this.chechkMaster = false;
			if (OutView)
			{
				this.OnBackEvent();
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				if (dynamicErrorScreen != null)
				{
					dynamicErrorScreen.InitializeMessage("The connection to the party master is unstable.");
				}
			}
		}
	}

	/// <summary>
	/// Hands mastership to another member when the app quits while this player is master.
	/// </summary>
	private void OnApplicationQuit()
	{
		if (GameInformation.BossteamState == GameInformation.TeamState.TeamMaster)
		{
			this.MasterChange();
		}
	}

	/// <summary>
	/// Sends BossTeamMaster to the first non-local member found in otherPlayers and stops there.
	/// The second loop is reached only when the first found no such member.
	/// </summary>
	private void MasterChange()
	{
		for (int iCnt = 0; iCnt < GameInformation.teamMembers.Count; iCnt++)
		{
			TeamMemberData teamMemberData = GameInformation.teamMembers[iCnt];
			if (teamMemberData.R_id != GameInformation.UserIDRandNumber)
			{
				PhotonPlayer photonPlayer = Array.Find(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName.Equals(GameInformation.teamMembers[iCnt].Name));
				if (photonPlayer == null)
				{
					continue;
				}
				GameInformation.MyPhotonView.RPC("BossTeamMaster", photonPlayer, new object[0]);
				return;
			}
		}
		for (int iCnt = 0; iCnt < GameInformation.teamMembers.Count; iCnt++)
		{
			if (GameInformation.teamMembers[iCnt].R_id != GameInformation.UserIDRandNumber)
			{
				PhotonPlayer photonPlayer = Array.Find(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName.Equals(GameInformation.teamMembers[iCnt].Name));
				if (photonPlayer == null)
				{
					continue;
				}
				GameInformation.MyPhotonView.RPC("BossOutMaster", photonPlayer, new object[0]);
			}
		}
	}

	/// <summary>
	/// Sets GameInformation.StageAvailable and ToForest, then loads the LoadingScreen scene through
	/// the older Application.LoadLevel call.
	/// </summary>
	public void OnReadyButtonClick()
	{
		if (!this.ButtonClikcEvent)
		{
			return;
		}
		GameInformation.StageAvailable = 3000;
		GameInformation.ToForest = true;
		Application.LoadLevel("LoadingScreen");
	}

	/// <summary>
	/// Master only; other players get an error panel. The master sends BossRaidExileMemeber with
	/// the target's name to every other member found in the room, including the target. It then
	/// removes the target locally, rebuilds the boss string, calls
	/// GameInfoProperties.SetProperties(null), redraws the slots and confirms.
	/// </summary>
	public void OnExileButtonClick(int index)
	{
		if (!this.ButtonClikcEvent)
		{
			return;
		}
		if (GameInformation.BossteamState != GameInformation.TeamState.TeamMaster)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("You have not power");
			return;
		}
		// The name is captured before PlayerAllInit clears the slot texts below.
		string targetNameString = this.BossRaidInfoPlayer[index].NameText.text;
		GameInformation.teamMembers.ForEach(delegate(TeamMemberData data)
		{
			if (!GameInformation.FinalUsername.Equals(data.Name))
			{
				PhotonPlayer photonPlayer = Array.Find(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName.Equals(data.Name));
				if (photonPlayer != null)
				{
					GameInformation.MyPhotonView.RPC("BossRaidExileMemeber", photonPlayer, targetNameString);
				}
			}
		});
		// Finds the member to remove by the slot's RandID, not by name.
		int memberIndex = GameInformation.teamMembers.FindIndex((TeamMemberData x) => x.R_id.Equals(this.BossRaidInfoPlayer[index].RandID));
		GameInformation.teamMembers.RemoveAt(memberIndex);
		if (GameInformation.BossTeamData != null)
		{
			GameInformation.SetBossString(GameInformation.BossTeamData.BossType);
		}
		GameInfoProperties.SetProperties(null);
		this.PlayerAllInit();
		this.SetPlayerView();
		UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
		DynamicErrorScreen resultScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
		resultScreen.InitializeMessage(string.Format(Localization.Localize("You have banned {0}."), targetNameString));
	}

	/// <summary>
	/// Opens another player's info through the lobby HUD. It passes the slot's RandID as
	/// otherPlayerPetName, the player's Gender property and the name, then starts
	/// LoadCompanionEquipmentData on this component, so that coroutine stops if this object is
	/// disabled.
	/// </summary>
	public void OnInformation(int index)
	{
		if (!this.ButtonClikcEvent)
		{
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		ChatUI.chatUi.hideChatUI = true;
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		lobbyHUDScreen.otherPlayerInfoClicked = true;
		lobbyHUDScreen.otherPlayerPetClicked = true;
		PhotonPlayer photonPlayer = Array.Find(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName.Equals(this.BossRaidInfoPlayer[index].NameText.text));
		lobbyHUDScreen.otherPlayerPetName = this.BossRaidInfoPlayer[index].RandID.ToString();
		lobbyHUDScreen.otherPlayerPetGender = ((int)photonPlayer.CustomProperties["Gender"]).ToString();
		lobbyHUDScreen.otherPlayerName = this.BossRaidInfoPlayer[index].NameText.text;
		base.StartCoroutine(lobbyHUDScreen.LoadCompanionEquipmentData());
	}

	/// <summary>
	/// Refuses to start if the gate is already false, so a second call during a countdown ends at
	/// once. It prints 3, 2 and 1 one second apart, clears the party state, records roomName as
	/// currentRoom and currentBossRoom, disconnects, sets ToBoss and loads LoadingScreen.
	/// </summary>
	public IEnumerator CountDown(string roomName)
	{
		if (!this.ButtonClikcEvent)
		{
			yield break;
		}
		this.ButtonClikcEvent = false;
		// A single WaitForSeconds instance is reused for all three one-second waits.
		WaitForSeconds waitFor = new WaitForSeconds(1f);
		this.bossRaidChat.PrintBossRaidMessage(string.Format(Localization.Localize("Start in {0} seconds"), 3));
		yield return waitFor;
		this.bossRaidChat.PrintBossRaidMessage(string.Format(Localization.Localize("Start in {0} seconds"), 2));
		yield return waitFor;
		this.bossRaidChat.PrintBossRaidMessage(string.Format(Localization.Localize("Start in {0} seconds"), 1));
		yield return waitFor;
		GameInformation.BossteamState = GameInformation.TeamState.NO;
		GameInformation.teamMembers = new List<TeamMemberData>();
		GameInformation.BossTeamString = string.Empty;
		if (GameInformation.BossTeamData != null)
		{
			GameInformation.BossTeamData = null;
		}
		GameInfoProperties.SetProperties(null);
		// The room is recorded before disconnecting so currentBossRoom can be copied from it
		// afterwards.
		GameInformation.currentRoom = roomName;
		PhotonNetwork.Disconnect();
		GameInformation.ToBoss = true;
		GameInformation.currentBossRoom = GameInformation.currentRoom;
		GameInformation.bIsBossRaidInfoRoom = false;
		PhotonNetwork.networkingPeer.OpLeave();
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
		yield break;
	}
}
