/*
 * Runs the guild detail panel, which sits under a GuildDataScreen parent. Tab events switch among
 * the index-aligned g_GuildEventObejct panels and m_ButtonImage highlights. Event 1 is exile mode,
 * open only in one's own guild at position 9 or higher. The introduction field is editable only by
 * position 10 in one's own guild. SignUp branches on the guild status to join, donate or request
 * an alliance. Leaving waits on GuildScreenController.m_DelayType, which the confirmation panel
 * sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildDetailContent : MonoBehaviour {
	public List<Image> m_ButtonImage;

	public List<GameObject> g_GuildEventObejct;

	[Space(20), Header("Guild Introduction")]
	public Text IntroductionText;

	public Text PlaceholderText;

	public InputField m_inputField;

	[Header("Animation")]
	public GameObject SlotAnim;
	
	/// <summary>
	/// Taken from the direct parent in Awake; if the parent lacks a GuildDataScreen, Init, SignUp
	/// and the event handlers throw.
	/// </summary>
	private GuildDataScreen dataScreen; //Main

	[Header("Delegation")]
	public Image DelegationButton;

	public Text DelegationButtonLabel;

	[Header("Appointment")]
	public Image AppointmentButton;

	public Text AppointmentButtonLabel;

	[Header("Exile")]
	public Image ExileButton;

	public Text ExileButtonLabel;

	void Awake() {
		dataScreen = transform.parent.GetComponent<GuildDataScreen>();
	}

	void Start() {
		// Hides every panel, then shows panel 0 and highlights button 0 as the default tab.
		ResetUpdate();
		g_GuildEventObejct[0].gameObject.SetActive(true);

		m_ButtonImage.ForEach(
			(Image img) => img.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
							"https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle",
							GameInformation.lobbyBundleVersion,
							"Red Button Off"));

		//Default Button
		m_ButtonImage[0].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
							"https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle",
							GameInformation.lobbyBundleVersion,
							"Red Button");

		// Uses each Text's current text as its localization key. This runs after panels other than
		// 0 were hidden, and GetComponentsInChildren without an argument skips inactive objects,
		// so only texts active at this moment are localized.
		System.Array.ForEach<Text>(
			this.GetComponentsInChildren<Text>(),
			(Text _text) => _text.text = Localization.Localize(_text.text));
	}

	public void Init() {
		//길드의 전체 설정을 위한 InputField
		bool inputValue = false;

		// Only position 10 in one's own guild may edit; e.g. position 9 in one's own guild leaves
		// the field disabled.
		if (dataScreen.m_GuildStatus == GuildDataScreen.eGuildStatus.MyGuild) {
			if (GameInformation.GuildPoition == 10) {
				inputValue = true;
			} else { inputValue = false; }
		} else { inputValue = false; }

		m_inputField.enabled = inputValue;
	}

	void ResetUpdate() {
		System.Array.ForEach<GameObject>(g_GuildEventObejct.ToArray(), (GameObject obj) => {
			obj.SetActive(false);
		});
	}

	public void OnEventButtonClick(int guildEvent) {
		GuildScreenController GuildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		// Same rule as Init: own guild and position 10.
		bool ison = dataScreen.m_GuildStatus == GuildDataScreen.eGuildStatus.MyGuild && GameInformation.GuildPoition == 10;

		// Exile checks run before any tab change: a foreign guild, or a position below 9 (such as
		// the 8 given on joining), shows the error and returns.
		if (guildEvent == 1) { //추방모드
			if(dataScreen.m_GuildStatus != GuildDataScreen.eGuildStatus.MyGuild) {
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
				DynamicErrorScreen touchScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				touchScreen.InitializeMessage("You do not have access to the feature.");
				return;
			}
			if (GameInformation.GuildPoition < 9) {
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
				DynamicErrorScreen touchScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				touchScreen.InitializeMessage("You do not have access to the feature.");
				return;
			}
		}

		if (guildEvent == 1) { //추방모드
			// Exile mode: every member slot shows its exile button, Exile is highlighted while the
			// others are dimmed, and SlotAnim moves onto ExileButton at its local origin.
			GuildScreen.m_DataScreen.memberSlots.ForEach((MemberSlot PlayerSlot) => PlayerSlot.SetButtonState(MemberSlot.ButtonState.Exile));

			AppointmentButton.color = ReadOnlyValue.Outcolor;
			AppointmentButtonLabel.color = ReadOnlyValue.Outcolor;
			DelegationButton.color = ReadOnlyValue.Outcolor;
			DelegationButtonLabel.color = ReadOnlyValue.Outcolor;
			ExileButton.color = Color.white;
			ExileButtonLabel.color = Color.white;

			SlotAnim.gameObject.SetActive(true);
			SlotAnim.transform.SetParent(ExileButton.transform);
			SlotAnim.transform.localPosition = Vector3.zero;
		} else {
			// Every other event, 0 included, returns the slots to the information state,
			// highlights Delegation and hides SlotAnim.
			GuildScreen.m_DataScreen.memberSlots.ForEach((MemberSlot PlayerSlot) => PlayerSlot.SetButtonState(MemberSlot.ButtonState.Infomation));

			AppointmentButton.color = ReadOnlyValue.Outcolor;
			AppointmentButtonLabel.color = ReadOnlyValue.Outcolor;
			DelegationButton.color = Color.white;
			DelegationButtonLabel.color = Color.white;
			ExileButton.color = ReadOnlyValue.Outcolor;
			ExileButtonLabel.color = ReadOnlyValue.Outcolor;

			SlotAnim.gameObject.SetActive(false);
		}

		// This enables the field for every event, only for the users that Init allows.
		m_inputField.enabled = ison;
		ResetUpdate();
		// guildEvent must be a valid index into both g_GuildEventObejct and m_ButtonImage.
		g_GuildEventObejct[guildEvent].gameObject.SetActive(true);

		m_ButtonImage.ForEach((Image img) => img.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
														"https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle",
														GameInformation.lobbyBundleVersion,
														"Red Button Off"));

		m_ButtonImage[guildEvent].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
														"https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle",
														GameInformation.lobbyBundleVersion,
														"Red Button");
	}

	//Guild Leave
	public void OnLeaveButtonClick() {
		GuildScreenController GuildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		GuildScreen.m_YesNoConfirmationLabel.text = Localization.Localize("Would you like to leave the guild?");

		// DelayTime opens the confirmation panel and acts on the answer; this only sets its text.
		StartCoroutine(DelayTime());
	}
	
	//Guild Singup
	public void SignUp() {
		// With no guild it applies to join; in one's own guild it opens donation. For another
		// guild it returns silently when the player has no guild, shows an error below position
		// 10, and otherwise requests an alliance.
		switch (dataScreen.m_GuildStatus) {
			case GuildDataScreen.eGuildStatus.NoGuild:
				StartCoroutine(GuildSingup()); break;
			case GuildDataScreen.eGuildStatus.MyGuild: //기부
				UIScreenManager.Instance.Show("GuildFundDonate",
											"https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle",
											GameInformation.lobbyBundleVersion);
				break;
			case GuildDataScreen.eGuildStatus.OtherGuild: {
					if (string.IsNullOrEmpty(GameInformation.GuildNames))
						return;

					if (GameInformation.GuildPoition < 10) {
						UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
						DynamicErrorScreen touchScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
						touchScreen.InitializeMessage("You do not have access to the feature.");
					} else { StartCoroutine(OtherGuildAlliance()); } //동맹
				}
				break;
		}
	}

	public IEnumerator DelayTime() {
		GuildScreenController GuildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		GuildScreen.m_YesNoConfirmationPanel.SetActive(true);

		// Polls each frame until the panel sets m_DelayType: 1 starts leaving and 2 cancels. Both
		// reset it to 0 so the next confirmation waits again. Any other non-zero value ends the
		// wait with no reset.
		while (GuildScreen.m_DelayType == 0) {
			yield return null;
		}

		if (GuildScreen.m_DelayType == 1) {
			StartCoroutine(GuildLeave());
			GuildScreen.m_DelayType = 0;
		}

		if (GuildScreen.m_DelayType == 2) { GuildScreen.m_DelayType = 0; }
	}

	IEnumerator GuildLeave() {
		yield return StartCoroutine(ServerFunction.Guild.GuildLeave(dataScreen.m_GuildName));
	}

	//Guild Singup
	IEnumerator GuildSingup() {
		// The callback gets the server's result code. 0 means joined: it closes all screens,
		// records the guild with position 8, reopens the guild panel and confirms. 3 marks a
		// pending application. 2, 4 and 5 show the already-in-guild, already-applied and
		// rejoin-wait messages. -2 and any other code show an error with the guild name.
		yield return StartCoroutine(ServerFunction.Guild.JoinGuild((System.Int32 EchoData) => {
			switch (EchoData) {
				case 0: //Join In Guild!
					UIScreenManager.Instance.AllBack();

					GameInformation.GuildNames = dataScreen.m_GuildName;
					GameInformation.GuildPoition = 8;

					UIScreenManager.Instance.Show("GuildPanel",
												"https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle",
												GameInformation.lobbyBundleVersion);

					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen mainScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					mainScreen.InitializeMessage("Your guild subscription is complete.");
					break;
				case 3:
					GameInformation.GuildMemeberApply = true;

					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen touchScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					touchScreen.InitializeTradeMessage(string.Format("[ {0} ] ", dataScreen.m_GuildName), "I applied for a guild membership.");
					break;
				case 2:
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen hasGuildPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					hasGuildPanel.InitializeMessage("already has a guild.");
					break;
				case -2:
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen failedPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					failedPanel.InitializeTradeMessage(string.Format("[ {0} ] ", dataScreen.m_GuildName), "Error");
					break;
				case 4:
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen alreadyAppliedPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					alreadyAppliedPanel.InitializeMessage("I already applied for subscription.");
					break;
				case 5:
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen rejoinWaitPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					rejoinWaitPanel.InitializeMessage("24 hours after leaving the guild did not go.");
					break;
				default:
					UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
					DynamicErrorScreen errorPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					errorPanel.InitializeTradeMessage(string.Format("[ {0} ] ", dataScreen.m_GuildName), "Error");
					break;
			}
		}, dataScreen.m_GuildName));
	}

	public void OnBuffHelpButtonClick() {
		UIScreenManager.Instance.Show("BuffGuide",
										"https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle",
										GameInformation.lobbyBundleVersion);
	}

	//Guild OtherGuild Alliance
	IEnumerator OtherGuildAlliance() {
		// Unlike joining and leaving, this request passes no guild name.
		yield return StartCoroutine(ServerFunction.Guild.OtherGuildAlliance());
	}
}
