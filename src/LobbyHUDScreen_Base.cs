using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Behaviour of the lobby HUD, chosen by LobbyHUDScreenHandler (normal or tutorial). The widgets
/// live on the LobbyHUDScreen passed to Link, so the accessors below need Link called first.
/// </summary>
public class LobbyHUDScreen_Base : MonoBehaviour
{
	protected string code;

	protected float hpAddTimer;
	protected float hpBuffAddTimer;
	protected float mpAddTimer;
	protected float mpBuffAddTimer;

	public bool isFromDropScreen;
	public bool toCollection;
	public bool toLoadCompanion;

	protected LobbyHUDScreen m_pLobbyHUDScreen;

#region accessor
	public GameObject hudContainer
	{
		get { return m_pLobbyHUDScreen.hudContainer; }
		set { m_pLobbyHUDScreen.hudContainer = value; }
	}
	public Toggle chatToggleButton
	{
		get { return m_pLobbyHUDScreen.chatToggleButton; }
		set { m_pLobbyHUDScreen.chatToggleButton = value; }
	}
	public Toggle showHUDToggle
	{
		get { return m_pLobbyHUDScreen.showHUDToggle; }
		set { m_pLobbyHUDScreen.showHUDToggle = value; }
	}
	public Text playerNameLabel
	{
		get { return m_pLobbyHUDScreen.playerNameLabel; }
		set { m_pLobbyHUDScreen.playerNameLabel = value; }
	}
	public Text playerLevelLabel
	{
		get { return m_pLobbyHUDScreen.playerLevelLabel; }
		set { m_pLobbyHUDScreen.playerLevelLabel = value; }
	}
	public Text goldValueLabel
	{
		get { return m_pLobbyHUDScreen.goldValueLabel; }
		set { m_pLobbyHUDScreen.goldValueLabel = value; }
	}
	public Text gemValueLabel
	{
		get { return m_pLobbyHUDScreen.gemValueLabel; }
		set { m_pLobbyHUDScreen.gemValueLabel = value; }
	}
	public Text staminaValueLabel
	{
		get { return m_pLobbyHUDScreen.staminaValueLabel; }
		set { m_pLobbyHUDScreen.staminaValueLabel = value; }
	}
	public Image EXPBar
	{
		get { return m_pLobbyHUDScreen.EXPBar; }
		set { m_pLobbyHUDScreen.EXPBar = value; }
	}
	public Text expPercentage
	{
		get { return m_pLobbyHUDScreen.expPercentage; }
		set { m_pLobbyHUDScreen.expPercentage = value; }
	}
	public GameObject mailImage
	{
		get { return m_pLobbyHUDScreen.mailImage; }
		set { m_pLobbyHUDScreen.mailImage = value; }
	}
	public GameObject mailSpine
	{
		get { return m_pLobbyHUDScreen.mailSpine; }
		set { m_pLobbyHUDScreen.mailSpine = value; }
	}
	public GameObject collectionImage
	{
		get { return m_pLobbyHUDScreen.collectionImage; }
		set { m_pLobbyHUDScreen.collectionImage = value; }
	}
	public GameObject collectionSpine
	{
		get { return m_pLobbyHUDScreen.collectionSpine; }
		set { m_pLobbyHUDScreen.collectionSpine = value; }
	}
	public PotionSlot potionSlotOne
	{
		get { return m_pLobbyHUDScreen.potionSlotOne; }
		set { m_pLobbyHUDScreen.potionSlotOne = value; }
	}
	public PotionSlot potionSlotTwo
	{
		get { return m_pLobbyHUDScreen.potionSlotTwo; }
		set { m_pLobbyHUDScreen.potionSlotTwo = value; }
	}
	public bool otherPlayerPetClicked
	{
		get { return m_pLobbyHUDScreen.otherPlayerPetClicked; }
		set { m_pLobbyHUDScreen.otherPlayerPetClicked = value; }
	}
	public string otherPlayerPetName
	{
		get { return m_pLobbyHUDScreen.otherPlayerPetName; }
		set { m_pLobbyHUDScreen.otherPlayerPetName = value; }
	}
	public string otherPlayerPetGender
	{
		get { return m_pLobbyHUDScreen.otherPlayerPetGender; }
		set { m_pLobbyHUDScreen.otherPlayerPetGender = value; }
	}
	public string TutorialQuitLine_1
	{
		get { return m_pLobbyHUDScreen.TutorialQuitLine_1; }
	}
	public string TutorialQuitLine_2
	{
		get { return m_pLobbyHUDScreen.TutorialQuitLine_2; }
	}
#endregion

	public virtual void Link(LobbyHUDScreen _pLobbyHUDScreen)
	{
		m_pLobbyHUDScreen = _pLobbyHUDScreen;
	}

	/// <summary>
	/// Shows the player's labels and bars; the regen timers start at their full interval.
	/// </summary>
	public virtual void Init()
	{
		hpAddTimer = mpAddTimer = 3f;
		hpBuffAddTimer = mpBuffAddTimer = 1f;
		m_pLobbyHUDScreen.InitializePlayerInfoHUD();
	}

	/// <summary>
	/// Runs once a frame while the lobby HUD is up.
	/// </summary>
	public virtual void Run()
	{
	}

	public virtual void CheckForHandTutorial()
	{
	}

	/// <summary>
	/// True while the chat covers the whole screen; the HUD buttons ignore taps then.
	/// </summary>
	public static bool FullChat()
	{
		return GameInformation.FullChattingView == 1;
	}

	public void InitializeHPSlider()
	{
		m_pLobbyHUDScreen.InitializeHPSlider();
	}

	public void InitializeMPSlider()
	{
		m_pLobbyHUDScreen.InitializeMPSlider();
	}

	/// <summary>
	/// Puts the player controller back in charge of the lobby camera and touch input.
	/// </summary>
	public void SetController()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player == null)
		{
			return;
		}
		PlayerControllerLobby controller = player.GetComponent<PlayerControllerLobby>();
		if (controller != null)
		{
			controller.isPlayerSkillPreviewOpen = false;
		}
	}

	/// <summary>
	/// The shared part of the menu buttons: the tap sound, and the HUD and chat hidden while the
	/// opened screen is up.
	/// </summary>
	protected void HideHUDForScreen()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		hudContainer.gameObject.SetActive(false);
		if (ChatUI.chatUi != null)
		{
			ChatUI.chatUi.hideChatUI = true;
		}
	}

	public virtual void OnGuildButtonClick()
	{
	}

	public virtual void OnInventoryClick()
	{
		HideHUDForScreen();
	}

	public virtual void OnRankingButtonClick()
	{
	}

	public virtual void OnSettingsButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
	}

	public virtual void OnCompanionOrganizeButtonClick()
	{
		if (FullChat())
		{
			return;
		}
		HideHUDForScreen();
	}

	/// <summary>
	/// The companion button: the player's companions and their PvE team (ShowCompanionInventory; the
	/// tutorial's companion lesson leads on from it).
	/// </summary>
	public virtual void OnCompanionButtonClick()
	{
		if (FullChat())
		{
			return;
		}
		HideHUDForScreen();
		StartCoroutine(ShowCompanionInventory());
	}

	public virtual void OnCollectionButtonClick()
	{
	}

	public virtual void OnItemMallButtonClick()
	{
	}

	public virtual void OnSkillsButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
	}

	public virtual void OnGoldPlusButtonClick()
	{
	}

	public virtual void OnGemPlusButtonClick()
	{
	}

	public virtual void OnStaminaPlusButtonClick()
	{
	}

	public virtual void OnChatButtonClick()
	{
	}

	/// <summary>
	/// Opens the companion inventory and the PvE team on the player's own companions.
	/// </summary>
	protected virtual IEnumerator ShowCompanionInventory()
	{
		otherPlayerPetClicked = false;
		yield return StartCoroutine(LoadCompanionInventoryData(true, false));
	}

	/// <summary>
	/// Opens the skill screen once the player's skills are loaded.
	/// </summary>
	protected virtual IEnumerator ShowSkills()
	{
		yield return StartCoroutine(ServerFunction.Skill.Load_Init_Player_Skills_Info(delegate(int slot) { }));
		UIScreenManager.Instance.Show("SkillsPanel");
		UIScreenManager.Instance.Show("BackPanel");
	}

	/// <summary>
	/// Loads the companion inventory (another player's while one is being viewed), then opens the
	/// collection, the companion inventory with the PvE team, or the PvP companion screens.
	/// </summary>
	public IEnumerator LoadCompanionInventoryData(bool isFirstLoad = false, bool isOnPVPBattle = false)
	{
		if (otherPlayerPetClicked)
		{
			yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(otherPlayerPetName, otherPlayerPetGender, false, null));
		}
		else
		{
			yield return StartCoroutine(ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.CharacterPlayer.ToString(), false, null));
		}

		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
		if (loadingWindowScreen != null)
		{
			loadingWindowScreen.OnBack();
		}
		PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = true;

		if (toCollection)
		{
			toCollection = false;
			UIScreenManager.Instance.Show("CollectionPanel");
		}
		else if (!isOnPVPBattle)
		{
			UIScreenManager.Instance.Show("CompanionPVEEquipPanel");
			UIScreenManager.Instance.Show("CompanionInventoryPanel");
			// One back closes both panels under the bar.
			((BackScreen)UIScreenManager.Instance.Show("BackPanel")).Count = 2;
		}
		else if (toLoadCompanion)
		{
			StartCoroutine(Load_Player_Companion_Equipped_PVP(false));
		}
		else
		{
			UIScreenManager.Instance.Show("BackPVPCompanionPanel");
			UIScreenManager.Instance.Show("CompanionPVPEquipPanel");
			UIScreenManager.Instance.Show("CompanionInventoryPanel");
		}
	}

	/// <summary>
	/// Loads the companions the player has equipped, then opens the arena battle screen
	/// (isArena) or the PvP companion screens.
	/// </summary>
	public IEnumerator Load_Player_Companion_Equipped_PVP(bool isArena)
	{
		yield return StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData(null, string.Empty, string.Empty, false, false));
		toLoadCompanion = false;

		if (isArena)
		{
			if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPPetHUDPanel")
			{
				UIScreenManager.Instance.Show("CompanionBrawlPanel");
			}
			else
			{
				UIScreenManager.Instance.Show("TeamBattlePanel");
			}
		}
		else
		{
			UIScreenManager.Instance.Show("BackPVPCompanionPanel");
			UIScreenManager.Instance.Show("CompanionPVPEquipPanel");
			UIScreenManager.Instance.Show("CompanionInventoryPanel");
		}
	}
}
