/*
 * Drives the guild HUD: it fills the player's name, level, HP and MP bars with their current and
 * maximum numbers, and the gold and gem counts from the static GameInformation values. Show()
 * fills every widget before the screen appears, while PlayerUpdate() can be called later to
 * refresh only the HP and MP widgets, so name, level, gold and gems change only on the next
 * Show(). The pause button either offers to skip the upgrade-equipment tutorial or opens the pause
 * panel. Both paths freeze the active generator's input and set Time.timeScale to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildHUDScreen : ActiveScreen
{
    #region SERIALIED_VARIABLES
    //==================================

    //Player Info
    [SerializeField]
    Image playerIcon;
    [SerializeField]
    Text playerName;
    [SerializeField]
    Text playerLevel;

    [Header("Player Info")]

    [SerializeField]
    Slider hpSlider;
    [SerializeField]
    Text hpNumerator;
    [SerializeField]
    Text hpDenominator;

    [SerializeField]
    Slider mpSlider;
    [SerializeField]
    Text mpNumerator;
    [SerializeField]
    Text mpDenominator;

    [SerializeField]
    Text goldValue;
    [SerializeField]
    GameObject goldGetAnimation;

    [SerializeField]
    Text gemValue;

    //==================================
    #endregion

    #region EXPOSED_VARIABLES
    //==================================

    public Text PlayerLevel
    {
        // These accessors expose the serialized widgets so other code can read them or swap them
        // out; whatever widget is assigned here is the one InitializePlayerData and PlayerUpdate
        // write to next.
        get
        {
            return playerLevel;
        }
        set
        {
            playerLevel = value;
        }
    }

    public Slider HpSlider
    {
        get
        {
            return hpSlider;
        }
        set
        {
            hpSlider = value;
        }
    }

    public Text HpNumerator
    {
        get
        {
            return hpNumerator;
        }
        set
        {
            hpNumerator = value;
        }
    }

    public Text HpDenominator
    {
        get
        {
            return hpDenominator;
        }
        set
        {
            hpDenominator = value;
        }
    }

    public Slider MpSlider
    {
        get
        {
            return mpSlider;
        }
        set
        {
            mpSlider = value;
        }
    }

    public Text MpNumerator
    {
        get
        {
            return mpNumerator;
        }
        set
        {
            mpNumerator = value;
        }
    }

    public Text MpDenominator
    {
        get
        {
            return mpDenominator;
        }
        set
        {
            mpDenominator = value;
        }
    }
    
    public Text GoldValue
    {
        get
        {
            return goldValue;
        }
        set
        {
            goldValue = value;
        }
    }

    public GameObject GoldGetAnimation
    {
        get
        {
            return goldGetAnimation;
        }
        set
        {
            goldGetAnimation = value;
        }
    }

    public Text GemValue
    {
        get
        {
            return gemValue;
        }
        set
        {
            gemValue = value;
        }
    }

    //==================================
    #endregion

    #region BUTTON_FUNCTIONS
    //==================================
    
    public void OnChatButtnClick()
    {

    }

    public void OnPauseButtonClick()
    {
        // While the tutorial is unfinished, the button asks whether to skip it instead of pausing,
        // and it freezes the forest generator rather than the guild or boss generator; the return
        // keeps the pause panel from also opening.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);

            // The screen is looked up only after Show, so the instance configured below is the one
            // just displayed.
            DynamicYesNoConfirmationScreen script = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			// The added GraphicRaycaster lets the panel receive clicks, and overriding sorting
			// with order 5 draws it above canvases with a lower sorting order.
			script.gameObject.AddComponent<GraphicRaycaster>();
            script.GetComponent<Canvas>().overrideSorting = true;
			script.GetComponent<Canvas>().sortingOrder = 5;
            script.IsTutorial = true;
            script.InitializeMessage("Do you wish to skip the tutorial?", string.Empty);

            GeneratorParent.forestGenerator.IsPause = true;
            GeneratorParent.forestGenerator.panelController.transform.GetChild(0).gameObject.SetActive(false);
            GeneratorParent.forestGenerator.Controllerjoystick.SetActive(false);
            GeneratorParent.forestGenerator.AutoPlayButtonOff.GetComponent<Button>().enabled = false;
            GeneratorParent.forestGenerator.AutoPlayButtonOn.GetComponent<Button>().enabled = false;
            // A timeScale of 0 stops scaled time and physics, but Update still runs, so UI buttons
            // keep working.
            Time.timeScale = 0;

            return;
        }

        UIScreenManager.Instance.Show("PausePanel", string.Empty, -1);

        // The boss scene has its own generator, so only that one is paused there; every other
        // scene pauses the guild generator, hides chat and disables both auto-play buttons.
        if (GameInformation.SceneName == "ForestBoss")
        {
            BossGenerator.bossGenerator.IsPause = true;
            BossGenerator.bossGenerator.panelController.transform.GetChild(0).gameObject.SetActive(false);
        }
        else 
        {
            GuildGenerator.guildGenerator.IsPause = true;
            GuildGenerator.guildGenerator.panelController.transform.GetChild(0).gameObject.SetActive(false);
            ChatUI.chatUi.hideChatUI = true;
            GuildGenerator.guildGenerator.AutoPlayButtonOff.GetComponent<Button>().enabled = false;
            GuildGenerator.guildGenerator.AutoPlayButtonOn.GetComponent<Button>().enabled = false;
        }

        // Shared by both branches, after the scene-specific input is frozen.
        Time.timeScale = 0;
    }

    //==================================
    #endregion

    // Use this for initialization
    void Start () {
        // Orthographic sort mode orders transparent sprites by their distance along the camera's
        // view direction rather than from the camera position.
        Camera.main.transparencySortMode = UnityEngine.TransparencySortMode.Orthographic;
		transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    void InitializePlayerData()
    {
		playerName.text = GameInformation.FinalUsername;
        playerLevel.text = GameInformation.PlayerLevel.ToString();
		hpNumerator.text = Mathf.RoundToInt(GameInformation.CurHp).ToString();
		hpDenominator.text = Mathf.RoundToInt(GameInformation.MaxHp).ToString();
        // The slider takes the ratio while the labels show rounded values; for example, CurHp 44.6
        // of MaxHp 60 gives a value of about 0.74 and the text "45 / 60".
        hpSlider.value = GameInformation.CurHp / GameInformation.MaxHp;
		mpNumerator.text = Mathf.RoundToInt(GameInformation.CurMp).ToString();
		mpDenominator.text = Mathf.RoundToInt(GameInformation.MaxMp).ToString();
        mpSlider.value = GameInformation.CurMp / GameInformation.MaxMp;
        goldValue.text = GameInformation.PlayerGold.ToString();
        gemValue.text = GameInformation.PlayerGem.ToString();
    }

    /// <summary>
    /// This is a lighter refresh for health and mana changes during play; it leaves name, level,
    /// gold and gems as they were.
    /// </summary>
    public void PlayerUpdate()
    {
        hpNumerator.text = Mathf.RoundToInt(GameInformation.CurHp).ToString();
		hpDenominator.text = Mathf.RoundToInt(GameInformation.MaxHp).ToString();
		hpSlider.value = GameInformation.CurHp / GameInformation.MaxHp;
		mpNumerator.text = Mathf.RoundToInt(GameInformation.CurMp).ToString();
		mpDenominator.text = Mathf.RoundToInt(GameInformation.MaxMp).ToString();
		mpSlider.value = GameInformation.CurMp / GameInformation.MaxMp;
    }

    public override void Show()
    {
        // The data is filled before base.Show so the screen never appears with stale or empty
        // values.
        InitializePlayerData();
        base.Show();
    }
}
