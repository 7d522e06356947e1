/*
 * In-field HUD that fills in the player's name, level, HP, MP, gold, gems, stamina and EXP from
 * GameInformation each time the screen is shown, and pauses play from its pause button. Show runs
 * InitializePlayerData, which ends with InitializeEXPSlider. It also opens the hand tutorial,
 * shows the party popup when a party ID is set, and hides the currency and EXP widgets in the
 * arena field scene. OnPauseClick picks between a skip-tutorial prompt and the pause panel,
 * disables the controls of the current scene's generator and sets Time.timeScale from party and
 * connection state.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class ForestHUDScreen : ActiveScreen
{
	#region Members
	[SerializeField]
	private Image playerIcon;
	[SerializeField]
	private Text playerName;
	[SerializeField]
	private Text playerLevel;
	[SerializeField]
	private Image hpSlider;
	[SerializeField]
	private Text hpNumerator;
	[SerializeField]
	private Text hpDenominator;
	[SerializeField]
	private Image mpSlider;
	[SerializeField]
	private Text mpNumerator;
	[SerializeField]
	private Text mpDenominator;
	[SerializeField]
	private Text goldValue;
	[SerializeField]
	private GameObject goldGetAnimation;
	[SerializeField]
	private Text gemValue;
	[SerializeField]
	private Text staminaValue;
	[SerializeField]
	private Image expBar;
	[SerializeField]
	private Text expPercentage;
	public GameObject partyPopUp;
	#endregion Members

	#region Properties
	public Text PlayerLevel
	{
		get { return this.playerLevel; }
		set { this.playerLevel = value; }
	}

	public Image HpSlider
	{
		get { return this.hpSlider; }
		set { this.hpSlider = value; }
	}

	public Text HpNumerator
	{
		get { return this.hpNumerator; }
		set { this.hpNumerator = value; }
	}

	public Text HpDenominator
	{
		get { return this.hpDenominator; }
		set { this.hpDenominator = value; }
	}

	public Image MpSlider
	{
		get { return this.mpSlider; }
		set { this.mpSlider = value; }
	}

	public Text MpNumerator
	{
		get { return this.mpNumerator; }
		set { this.mpNumerator = value; }
	}

	public Text MpDenominator
	{
		get { return this.mpDenominator; }
		set { this.mpDenominator = value; }
	}

	public Text GoldValue
	{
		get { return this.goldValue; }
		set { this.goldValue = value; }
	}

	public GameObject GoldGetAnimation
	{
		get { return this.goldGetAnimation; }
		set { this.goldGetAnimation = value; }
	}

	public Text GemValue
	{
		get { return this.gemValue; }
		set { this.gemValue = value; }
	}

	public Text StaminaValue
	{
		get { return this.staminaValue; }
		set { this.staminaValue = value; }
	}

	public Image EXPBar
	{
		get { return this.expBar; }
		set { this.expBar = value; }
	}
	#endregion Properties

	#region Methods
	public override void Show()
	{
		base.Show();
		// When no stamina label is assigned, it is looked up by the object name StaminaValueLabel;
		// InitializePlayerData skips the label if it is still null.
		if (staminaValue == null)
			staminaValue = GameObject.Find("StaminaValueLabel").GetComponent<Text>();
		InitializePlayerData();

		if(!GameInformation.IsForestTutorialDones)
		{
			UIScreenManager.Instance.Show("HandTutorialPanel");
		}

		if (!string.IsNullOrEmpty(GameInformation.PartyID)) {
			partyPopUp.gameObject.SetActive (true);
			partyPopUp.GetComponent<PartyView> ().DataUpdate ();
		}
		if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
		{
			string name = "PlayerCurrencyContainer";
			string name2 = "EXP|Slider";
			// Both names must match children of this screen, otherwise Find returns null and
			// SetActive throws.
			this.transform.Find(name).gameObject.SetActive(false);
			this.transform.Find(name2).gameObject.SetActive(false);
		}
	}

	public void InitializePlayerData()
	{
		// An existing Outline is reused so that repeated calls don't stack extra outline
		// components on the name label.
		Outline outline = playerName.gameObject.GetComponent<Outline>();
		if (outline == null)
		{
			outline = playerName.gameObject.AddComponent<Outline>();
		}
		outline.effectColor = Color.black;
		outline.effectDistance = new Vector2(2, 2);
		// HP is refilled to its maximum every time the HUD is initialized, before the HP labels
		// and fill bar are written.
		GameInformation.CurHp = GameInformation.MaxHp;

		playerName.text = GameInformation.FinalUsername;
		playerLevel.text = GameInformation.PlayerLevel.ToString();

		hpNumerator.text = GameInformation.CurHp.ToString();
		hpDenominator.text = GameInformation.MaxHp.ToString();
		hpSlider.fillAmount = GameInformation.CurHp / GameInformation.MaxHp;

        // N0 formats MP with group separators and no decimals, e.g. 12345 shows as 12,345 under an
        // English culture.
        mpNumerator.text = string.Format("{0:N0}", GameInformation.CurMp);
		mpDenominator.text = GameInformation.MaxMp.ToString();
		mpSlider.fillAmount = GameInformation.CurMp / GameInformation.MaxMp;

		goldValue.text = GameInformation.PlayerGold.ToString();
		gemValue.text = GameInformation.PlayerGem.ToString();

		if (staminaValue != null)
		{
			staminaValue.text = GameInformation.PlayerStamina.ToString() + "/100";
		}

		InitializeEXPSlider();
	}

	public void OnPauseClick()
	{
		// A pause click while the forest generator is loading is ignored.
		if (ForestGenerator.isStartLoading)
		{
			return;
		}

		ForestGenerator.isStartLoading = false;
		SoundManager.Instance.PlaySFX("ButtonTap");

		// Before the upgrade-equipment tutorial is done, pause instead shows a skip-tutorial
		// prompt drawn above other canvases (its own raycaster, sorting order 5). It also disables
		// the joystick, the panel controls and the auto-play buttons, and freezes time.
		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
		{
			UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
			DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			dynamicYesNoConfirmationScreen.gameObject.AddComponent<GraphicRaycaster>();
			dynamicYesNoConfirmationScreen.GetComponent<Canvas>().overrideSorting = true;
			dynamicYesNoConfirmationScreen.GetComponent<Canvas>().sortingOrder = 5;
			dynamicYesNoConfirmationScreen.IsTutorial = true;
			dynamicYesNoConfirmationScreen.InitializeMessage("Do you wish to skip the tutorial?");
			GeneratorParent.forestGenerator.IsPause = true;
            GeneratorParent.forestGenerator.panelController.transform.GetChild(0).gameObject.SetActive(false);
			GeneratorParent.forestGenerator.Controllerjoystick.SetActive(false);
			GeneratorParent.forestGenerator.AutoPlayButtonOff.GetComponent<Button>().enabled = false;
			GeneratorParent.forestGenerator.AutoPlayButtonOn.GetComponent<Button>().enabled = false;
			Time.timeScale = 0.0f;
			return;
		}

		UIScreenManager.Instance.Show("PausePanel");
		if (GameInformation.SceneName == "ForestBoss") {
			// Only a solo player (no party ID and no party members) actually pauses the boss
			// generator; in a party the generator keeps running.
			if (string.IsNullOrEmpty(GameInformation.PartyID) && GameInformation.partyMembersName.Count <= 0) {
				BossGenerator.bossGenerator.IsPause = true;
			}
            BossGenerator.bossGenerator.panelController.transform.GetChild(0).gameObject.SetActive(false);
		}
		else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
		{
			ArenaGenerator.arenaGenerator.HideUI();
			ChatUI.chatUi.hideChatUI = true;
		}
		else {
			if (string.IsNullOrEmpty(GameInformation.PartyID) && GameInformation.partyMembersName.Count <= 0) {
				GeneratorParent.forestGenerator.IsPause = true;
			}
            GeneratorParent.forestGenerator.panelController.transform.GetChild(0).gameObject.SetActive(false);
			GeneratorParent.forestGenerator.Controllerjoystick.SetActive(false);
            ChatUI.chatUi.hideChatUI = true;
			GeneratorParent.forestGenerator.AutoPlayButtonOff.GetComponent<Button>().enabled = false;
			GeneratorParent.forestGenerator.AutoPlayButtonOn.GetComponent<Button>().enabled = false;
		}

		// Time freezes only when playing solo or when Photon is disconnected; a connected party
		// keeps normal speed.
		if ((string.IsNullOrEmpty (GameInformation.PartyID) && GameInformation.partyMembersName.Count <= 0) || !PhotonNetwork.connected) {
			Time.timeScale = 0.0f;
		}
		// The arena field scene always runs at normal speed, overriding the freeze above.
		if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
		{
			Time.timeScale = 1.0f;
		}
	}

	public virtual void InitializeEXPSlider()
	{
		// The fill is current experience over the requirement for the player's level, looked up in
		// RequiredExp by that level.
		EXPBar.fillAmount = GameInformation.Expirience / GameInformation.RequiredExp[Singleton<GameManager>.Instance.GetPlayerLevel()];
		// The fill is shown as a percentage with up to four decimals: 0.1234567 × 1,000,000 rounds
		// to 123457, and dividing by 10,000 gives 12.3457 %.
		this.expPercentage.text = "EXP : " + ((Mathf.Round(this.EXPBar.fillAmount * 1000000.0f))/ 10000.0f).ToString() + " %";
	}
	#endregion Methods
}
