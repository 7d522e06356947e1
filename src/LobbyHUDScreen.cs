using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The lobby HUD panel (LobbyHUDPanel): player labels and bars, currency, the menu buttons, and the
/// player or companion another screen asked to view. The button logic lives in the
/// LobbyHUDScreen_Base that LobbyHUDScreenHandler picks (normal or tutorial) the first time the
/// panel is shown. The loaders at the end also work on a bare copy added to another screen.
/// </summary>
public class LobbyHUDScreen : ActiveScreen
{
	public GameObject hudContainer;
	public GameObject PlayerCurrencyContainer;

	public Toggle chatToggleButton;
	public Toggle showHUDToggle;
	public Text ChannelText;

	public Button settingsButton;
	public Button companionButton;
	public Button companionOrganizeButton;
	public Button inventoryButton;
	public Button skillButton;
	public Text companionText;
	public Text companionOrganizeText;
	public Text inventoryText;
	public Text skillText;

	public PartyView m_PartyView;

	public Text playerNameLabel;
	public Text playerLevelLabel;
	public Text goldValueLabel;
	public Text gemValueLabel;
	public Text staminaValueLabel;
	public Text playerCurrentHPLabel;
	public Text playerMaxHPLabel;
	public Text playerCurrentMPLabel;
	public Text playerMaxMPLabel;
	public Image hpSlider;
	public Image mpSlider;
	public Image EXPBar;
	public Text expPercentage;

	public GameObject mailImage;
	public GameObject mailSpine;
	public GameObject collectionImage;
	public GameObject collectionSpine;

	public PotionSlot potionSlotOne;
	public PotionSlot potionSlotTwo;

	/// <summary>
	/// The two localization keys of the quit-tutorial question.
	/// </summary>
	public string TutorialQuitLine_1;
	public string TutorialQuitLine_2;

	/// <summary>
	/// The player or companion another screen asked to view; LoadCompanionEquipmentData loads it.
	/// </summary>
	public bool otherPlayerInfoClicked;
	public bool otherPlayerPetClicked;
	public string otherPlayerName;
	public string otherPlayerPetName;
	public string otherPlayerPetGender;

	public bool otherPlayerRankingClicked;
	public string otherPlayerRankingName;
	public string otherPlayerRankingGender;
	public string otherPlayerRankingIdNumber;

	private LobbyHUDScreenHandler m_pHandler;

	public GameObject HudContainer
	{
		get { return hudContainer; }
	}

	public Toggle ChatToggleButton
	{
		get { return chatToggleButton; }
	}

	public Button SettingsButton
	{
		get { return settingsButton; }
	}

	/// <summary>
	/// The normal or tutorial behaviour; null until the panel is first shown.
	/// </summary>
	private LobbyHUDScreen_Base Core
	{
		get { return m_pHandler == null ? null : m_pHandler.lobbyHUDScreen; }
	}

	public override void Show()
	{
		BaseShow();

		if (m_pHandler == null)
		{
			m_pHandler = GetComponent<LobbyHUDScreenHandler>();
			if (m_pHandler == null)
			{
				m_pHandler = gameObject.AddComponent<LobbyHUDScreenHandler>();
			}
			m_pHandler.Link(this);
			m_pHandler.Init();
		}
		else
		{
			InitializePlayerInfoHUD();
		}
	}

	/// <summary>
	/// The plain ActiveScreen show, without the HUD set-up.
	/// </summary>
	public void BaseShow()
	{
		base.Show();
	}

	private void Update()
	{
		if (m_pHandler != null)
		{
			m_pHandler.Run();
		}
	}

	/// <summary>
	/// The back panel calls this when the screens over the HUD close: a viewed player is
	/// forgotten and the HUD comes back with fresh labels.
	/// </summary>
	public override void CloseRun()
	{
		otherPlayerInfoClicked = false;
		otherPlayerPetClicked = false;
		hudContainer.SetActive(true);
		InitializeHUDLabels();
		if (ChatUI.chatUi != null && !chatToggleButton.isOn)
		{
			ChatUI.chatUi.hideChatUI = false;
		}
	}

	public void InitializePlayerInfoHUD()
	{
		InitializeHUDLabels();
		InitializeHPSlider();
		InitializeMPSlider();
		InitializeEXPSlider();
	}

	public void InitializeHUDLabels()
	{
		Outline outline = playerNameLabel.gameObject.GetComponent<Outline>();
		if (outline == null)
		{
			outline = playerNameLabel.gameObject.AddComponent<Outline>();
		}
		outline.effectColor = Color.black;
		outline.effectDistance = new Vector2(2f, 2f);

		playerLevelLabel.text = GameInformation.PlayerLevel.ToString();
		playerNameLabel.text = GameInformation.FinalUsername;

		goldValueLabel.text = GameInformation.PlayerGold.ToString();
		gemValueLabel.text = GameInformation.PlayerGem.ToString();

		staminaValueLabel.text = GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
	}

	public void InitializeHPSlider()
	{
		playerCurrentHPLabel.text = Mathf.RoundToInt(GameInformation.CurHp).ToString();
		playerMaxHPLabel.text = Mathf.RoundToInt(GameInformation.MaxHp).ToString();
		hpSlider.fillAmount = GameInformation.MaxHp > 0f ? GameInformation.CurHp / GameInformation.MaxHp : 0f;
	}

	public void InitializeMPSlider()
	{
		playerCurrentMPLabel.text = Mathf.RoundToInt(GameInformation.CurMp).ToString();
		playerMaxMPLabel.text = Mathf.RoundToInt(GameInformation.MaxMp).ToString();
		mpSlider.fillAmount = GameInformation.MaxMp > 0f ? GameInformation.CurMp / GameInformation.MaxMp : 0f;
	}

	/// <summary>
	/// Experience over the threshold of the current level, shown as a bar and a percentage.
	/// </summary>
	public void InitializeEXPSlider()
	{
		float requiredExp = GameInformation.RequiredExp[Singleton<GameManager>.Instance.GetPlayerLevel()];
		EXPBar.fillAmount = requiredExp > 0f ? GameInformation.Expirience / requiredExp : 0f;
		expPercentage.text = "EXP : " + (Mathf.Round(EXPBar.fillAmount * 1000000f) / 10000f).ToString() + " %";
	}

	/// <summary>
	/// Brings the currency bar in front of the screens opened over the HUD.
	/// </summary>
	public void PlayerCurrenyContainerHierarchyUp()
	{
		PlayerCurrencyContainer.transform.SetAsLastSibling();
	}

	public void CheckForHandTutorial()
	{
		if (Core != null)
		{
			Core.CheckForHandTutorial();
		}
	}

	public void OnInventoryClick()
	{
		if (Core != null)
		{
			Core.OnInventoryClick();
		}
	}

	public void OnRankingButtonClick()
	{
		if (Core != null)
		{
			Core.OnRankingButtonClick();
		}
	}

	public void OnItemMallButtonClick()
	{
		if (Core != null)
		{
			Core.OnItemMallButtonClick();
		}
	}

	public void OnSkillsButtonClick()
	{
		if (Core != null)
		{
			Core.OnSkillsButtonClick();
		}
	}

	public void OnChatButtonClick()
	{
		if (Core != null)
		{
			Core.OnChatButtonClick();
		}
	}

	public void OnGoldPlusButtonClick()
	{
		if (Core != null)
		{
			Core.OnGoldPlusButtonClick();
		}
	}

	public void OnGemPlusButtonClick()
	{
		if (Core != null)
		{
			Core.OnGemPlusButtonClick();
		}
	}

	public void OnStaminaPlusButtonClick()
	{
		if (Core != null)
		{
			Core.OnStaminaPlusButtonClick();
		}
	}

	/// <summary>
	/// The companion button opens the companion organize screens.
	/// </summary>
	public void OnCompanionButtonClick()
	{
		if (Core != null)
		{
			Core.OnCompanionOrganizeButtonClick();
		}
	}

	public void OnArenaButtonClick()
	{
		LobbyHUDScreen_Normal normal = Core as LobbyHUDScreen_Normal;
		if (normal != null)
		{
			normal.OnArenaButtonClick();
		}
	}

	public void OnFriendButtonClick()
	{
		LobbyHUDScreen_Normal normal = Core as LobbyHUDScreen_Normal;
		if (normal != null)
		{
			normal.OnFriendButtonClick();
		}
	}

	public void For_PVP_Companion()
	{
		LobbyHUDScreen_Normal normal = Core as LobbyHUDScreen_Normal;
		if (normal != null)
		{
			normal.For_PVP_Companion();
		}
	}

	public void ForArenaScreen()
	{
		LobbyHUDScreen_Normal normal = Core as LobbyHUDScreen_Normal;
		if (normal != null)
		{
			normal.ForArenaScreen();
		}
	}

	public IEnumerator ShowInventoryPanel()
	{
		UIScreenManager.Instance.Show("InventorySystemPanel");
		UIScreenManager.Instance.Show("EquipmentPanel");
		// One back closes both panels under the bar.
		((BackScreen)UIScreenManager.Instance.Show("BackPanel")).Count = 2;
		yield return null;
	}

	/// <summary>
	/// Loads the player's own companions and opens the companion organize screens.
	/// </summary>
	public IEnumerator ShowCompanionInventory()
	{
		yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.CharacterPlayer.ToString(), false, null));
		PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;

		UIScreenManager.Instance.Show("CompanionDetailPanel");
		UIScreenManager.Instance.Show("CompanionInventoryPanel");
		UIScreenManager.Instance.Show("BackPanel");
	}

	public IEnumerator Load_Init_Player_Skills_Info()
	{
		yield return StartCoroutine(ServerFunction.Skill.Load_Init_Player_Skills_Info(delegate(int slot) { }));
	}

	/// <summary>
	/// Loads the equipped companions of the viewed player (or the player's own when none is
	/// viewed).
	/// </summary>
	public IEnumerator LoadCompanionEquipmentData()
	{
		yield return StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData(null, otherPlayerPetName, otherPlayerPetGender, otherPlayerPetClicked, otherPlayerInfoClicked));
		// The viewed player's equipment and companion team open over the HUD (CloseRun of the mine's HUD closes these three).
		if (otherPlayerInfoClicked)
		{
			UIScreenManager.Instance.Show("EquipmentPanel");
			UIScreenManager.Instance.Show("CompanionPVEEquipPanel");
			// One back closes both panels under the bar.
			((BackScreen)UIScreenManager.Instance.Show("BackPanel")).Count = 2;
		}
	}
}
