/*
 * Shows one row of a guild member list and runs that row's single action button. Other code sets
 * the member fields; InitializeText draws them, and SetButtonState picks what the button does. On
 * a click, the local player's guild position (GameInformation.GuildPoition) is checked against
 * this member. Each check either shows the error panel or sets the shared yes/no text and starts
 * DelayTime. DelayTime waits on GuildScreenController.m_DelayType and, on YES, runs the server
 * call. Its success callback updates this row, the matching entry in the data screen's memberSlots
 * and GameInformation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MemberSlot : MonoBehaviour
{
	/// <summary>
	/// The current state picks the label and sprite in SetButtonState and the branch taken on
	/// click.
	/// </summary>
	public enum ButtonState
	{
		Infomation,
		Delegation,
		Appointment,
		Exile
	}

	[HideInInspector]
	public int m_PlayerID;

	[HideInInspector]
	public int m_Gender;

	[HideInInspector]
	public string m_PlayerName;

	[HideInInspector]
	public int m_Position;

	[HideInInspector]
	public int m_ChechkLoint;

	[HideInInspector]
	public string m_LastLogin;

	[HideInInspector]
	public int m_PlayerLevel;

	[HideInInspector]
	public int MyGuild;

	public Image m_PlayerIcon;

	public Text m_PlayerLevelLabel;

	public Text m_LastLoginLabe;

	public Text m_PlayerNameLabel;

	public Text m_ButtonTextLabel;

	private ButtonState buttonState;

	public Image m_ButtonImage;

	public Image PositionMark;

	/// <summary>
	/// Only these four states change the look. Any other value still stores the state but leaves
	/// the label and sprite unchanged.
	/// </summary>
	public void SetButtonState(ButtonState state)
	{
		buttonState = state;
		switch (state)
		{
		case ButtonState.Infomation:
			m_ButtonTextLabel.text = Localization.Localize("Information");
			m_ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button blue");
			break;
		case ButtonState.Delegation:
			m_ButtonTextLabel.text = Localization.Localize("Delegation");
			m_ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button gray");
			break;
		case ButtonState.Appointment:
			m_ButtonTextLabel.text = Localization.Localize("appointment");
			m_ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button green");
			break;
		case ButtonState.Exile:
			m_ButtonTextLabel.text = Localization.Localize("exile");
			m_ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button red");
			break;
		}
	}

	private void Start()
	{
		// z is flattened to 0 and scale reset to 1. Defaulting to Information here overrides any
		// state set on the row before its first Start.
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 0f);
		base.transform.localScale = Vector3.one;
		SetButtonState(ButtonState.Infomation);
	}

	public void InitializeText()
	{
		// The gender number, as text, is used as the sprite name.
		m_PlayerIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, m_Gender.ToString());
		m_PlayerLevelLabel.text = $"{Localization.Localize("LV")} {m_PlayerLevel}";
		// This tests the label's old text before it is replaced below, so rich text turns on only
		// if the previous text contained the localized word.
		if (m_LastLoginLabe.text.Contains(Localization.Localize("Exist")))
		{
			m_LastLoginLabe.supportRichText = true;
		}
		m_LastLoginLabe.text = m_LastLogin;
		m_PlayerNameLabel.text = m_PlayerName;
		// Only positions 10, 9 and 8 set a mark. Any other value keeps whatever sprite
		// PositionMark already had.
		switch (m_Position)
		{
		case 10:
			PositionMark.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildMaster");
			break;
		case 9:
			PositionMark.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildMaster_Sub");
			break;
		case 8:
			PositionMark.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "LightRay");
			break;
		}
	}

	public void OnPlayerInfomationButtonClick()
	{
		GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		// Every action except Information requires the local player's guild name to match the
		// guild shown. For another guild's list, only Information is allowed.
		if (buttonState != ButtonState.Infomation && GameInformation.GuildNames != guildScreen.m_DataScreen.m_GuildName)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("You do not have access to the feature.");
			return;
		}
		switch (buttonState)
		{
		case ButtonState.Infomation:
			StartCoroutine(Infomation());
			break;
		case ButtonState.Delegation:
			// Delegation needs local position 10 and a target other than the player's own member.
			// A member is identified by both user id and character number.
			if (GameInformation.GuildPoition < 10)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("You do not have access to the feature.");
			}
			else if (m_PlayerID == GameInformation.UserIDRandNumber && m_Gender == GameInformation.CharacterPlayer)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("You can not delegate to yourself.");
			}
			else
			{
				guildScreen.m_YesNoConfirmationLabel.text = string.Format(Localization.Localize("Would you like to delegate guild to {0}?"), m_PlayerName);
				// On YES the target moves to position 10.
				StartCoroutine(DelayTime(10));
			}
			break;
		case ButtonState.Appointment:
		{
			// Sub-leaders are counted from the rows loaded in the data screen whose position is 9.
			List<MemberSlot> subLeaders = guildScreen.m_DataScreen.memberSlots.FindAll((MemberSlot x) => x.m_Position == 9);
			// Example: with 25 members, 25 × 0.1 truncates to 2, so this branch refuses while
			// there are 2 or more sub-leaders (position 9). At 10 members or fewer this check is
			// skipped.
			if (guildScreen.m_DataScreen.m_PeopleCount > 10 && subLeaders.Count >= (int)(guildScreen.m_DataScreen.m_PeopleCount * 0.1f))
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("The position of the sub-guild master is full.");
			}
			else if (guildScreen.m_DataScreen.m_PeopleCount == GameInformation.g_GuildMemberMaxCount && subLeaders.Count >= 4)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("The position of the sub-guild master is full.");
			}
			else if (GameInformation.GuildPoition < 10)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("You do not have access to the feature.");
			}
			else if (GameInformation.GuildPoition < 9)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeTradeMessage(m_PlayerName, "is already a sub-guild master.");
			}
			else
			{
				guildScreen.m_YesNoConfirmationLabel.text = string.Format(Localization.Localize("Would you like to nominate {0} to be a Fighting Guild Master?"), m_PlayerName);
				// On YES the target becomes position 9.
				StartCoroutine(DelayTime(9));
			}
			break;
		}
		case ButtonState.Exile:
			// The master cannot remove their own member. Otherwise the local position must be
			// strictly higher than the target's. Example: 9 against 9 is refused, and 10 against 9
			// goes on.
			if (GameInformation.GuildPoition == 10 && m_PlayerID == GameInformation.UserIDRandNumber && m_Gender == GameInformation.CharacterPlayer)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("You can not kick yourself out.");
			}
			else if (GameInformation.GuildPoition <= m_Position)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("My position is low and I can not expel it.");
			}
			else if (m_Position == 9)
			{
				guildScreen.m_YesNoConfirmationLabel.text = string.Format(Localization.Localize("{0} Would you demote a user to a normal memeber?"), m_PlayerName);
				StartCoroutine(DelayTime(8));
			}
			else
			{
				guildScreen.m_YesNoConfirmationLabel.text = string.Format(Localization.Localize("Are you sure you want to retire {0} members?"), m_PlayerName);
				StartCoroutine(DelayTime(0, Exit: true));
			}
			break;
		}
	}

	/// <summary>
	/// Opens the shared confirmation panel and polls every frame until the panel's buttons set
	/// m_DelayType to YES or NO. NextPosition is ignored when Exit is true.
	/// </summary>
	public IEnumerator DelayTime(int NextPosition, bool Exit = false)
	{
		GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		guildScreen.m_YesNoConfirmationPanel.SetActive(value: true);
		while (guildScreen.m_DelayType == GuildScreenController.DelayTypes.Waiting)
		{
			yield return null;
		}
		if (guildScreen.m_DelayType == GuildScreenController.DelayTypes.YES)
		{
			if (Exit)
			{
				yield return StartCoroutine(ExitPlayer());
			}
			else
			{
				yield return StartCoroutine(SetDelegationAndAppointment(NextPosition));
			}
			// Resetting to Waiting readies the shared flag for the next confirmation. After this
			// reset, the NO check below is false, so a YES answer is handled only once.
			guildScreen.m_DelayType = GuildScreenController.DelayTypes.Waiting;
		}
		if (guildScreen.m_DelayType == GuildScreenController.DelayTypes.NO)
		{
			guildScreen.m_DelayType = GuildScreenController.DelayTypes.Waiting;
		}
	}

	/// <summary>
	/// Marks the guild screen and lobby HUD as showing another player, then passes this member's id
	/// and character as strings, plus the name. It waits for the equipment load, sets
	/// BackScreen.Count to 3 if that screen is active, and closes loading panel 3.
	/// </summary>
	public IEnumerator Infomation()
	{
		GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		UIScreenManager.Instance.Show("LoadingWindowPanel3", string.Empty);
		guildScreen.CompanionInfo = true;
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		lobbyHUDScreen.otherPlayerInfoClicked = true;
		lobbyHUDScreen.otherPlayerPetClicked = true;
		lobbyHUDScreen.otherPlayerPetName = m_PlayerID.ToString();
		lobbyHUDScreen.otherPlayerPetGender = m_Gender.ToString();
		lobbyHUDScreen.otherPlayerName = m_PlayerName;
		yield return StartCoroutine(lobbyHUDScreen.LoadCompanionEquipmentData());
		BackScreen activeScreen = UIScreenManager.Instance.GetActiveScreen<BackScreen>();
		if (activeScreen != null)
		{
			activeScreen.Count = 3;
		}
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
		if (loadingWindowScreen != null)
		{
			loadingWindowScreen.OnBack();
		}
		yield return null;
	}

	public IEnumerator SetDelegationAndAppointment(int NextPosition)
	{
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
		GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		// The callback acts only on success. It updates this row and also the memberSlots entry
		// found by user id plus character number.
		System.Action<bool> action = delegate(bool value)
		{
			if (value)
			{
				m_Position = NextPosition;
				guildScreen.m_DataScreen.memberSlots.Find((MemberSlot x) => x.m_PlayerID == m_PlayerID && x.m_Gender == m_Gender).m_Position = NextPosition;
				// Handing over mastership (10) drops the local player to 8, both in
				// GameInformation and in their own row, which is redrawn. Example: the master
				// delegates to X, so X becomes 10 and the master becomes 8.
				if (NextPosition == 10)
				{
					GameInformation.GuildPoition = 8;
					guildScreen.m_DataScreen.memberSlots.Find((MemberSlot x) => x.m_PlayerID == GameInformation.UserIDRandNumber && x.m_Gender == GameInformation.CharacterPlayer).m_Position = 8;
					guildScreen.m_DataScreen.memberSlots.Find((MemberSlot x) => x.m_PlayerID == GameInformation.UserIDRandNumber && x.m_Gender == GameInformation.CharacterPlayer).InitializeText();
				}
				else if (NextPosition == 9)
				{
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
					DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					dynamicErrorScreen.InitializeMessage(string.Format(Localization.Localize("Appointed as a subordinate guild master. {0} to"), m_PlayerName));
				}
				InitializeText();
				// The flag is raised after any successful change.
				GameInformation.GuildMemeberApply = true;
			}
		};
		yield return StartCoroutine(ServerFunction.Guild.SetDelegationAndAppointment(NextPosition, m_PlayerID, m_Gender, action));
		// The loading panel closes once the server coroutine ends, whether or not the change
		// succeeded.
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loadingWindowScreen != null)
		{
			loadingWindowScreen.OnBack();
		}
	}

	public IEnumerator ExitPlayer()
	{
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
		GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		// On success the row is removed from memberSlots and destroyed. The closure can still read
		// m_PlayerName afterward because Unity destroys objects at the end of the frame.
		System.Action<bool> action = delegate(bool value)
		{
			if (value)
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeTradeMessage(m_PlayerName, "is being kicked out.");
				guildScreen.m_DataScreen.memberSlots.Remove(this);
				UnityEngine.Object.Destroy(base.gameObject);
				GameInformation.GuildMemeberApply = true;
				// The guild chat notice is sent only when a Photon player with this member's name
				// as nickname is in the current player list.
				if (Array.FindIndex(PhotonNetwork.playerList, (PhotonPlayer x) => x.NickName == m_PlayerName) != -1)
				{
					SendChat(GameInformation.GuildNames, "It's been kicked out.", m_PlayerName);
				}
			}
		};
		yield return StartCoroutine(ServerFunction.Guild.ExitPlayer(m_PlayerID, m_Gender, action));
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loadingWindowScreen != null)
		{
			loadingWindowScreen.OnBack();
		}
	}

	private void SendChat(string name, string SendText, string target)
	{
		ChatUI.chatUi.C_GuildMessage(name, SendText, target);
	}
}
