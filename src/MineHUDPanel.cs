/*
 * Drives the mine scene's HUD screen on top of LobbyHUDScreen. Start wires the channel button, and
 * Show and CloseRun refresh level, name, currency, stamina, HP and MP from GameInformation. The
 * button handlers open other panels through UIScreenManager; most first require the lobby tutorial
 * to be done and the player to be outside certain tutorial stages. Before opening a panel they set
 * ChatUI.chatUi.hideChatUI so chat is hidden. Opening the inventory runs as a coroutine that shows
 * its panels over successive frames.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

///
/// Description : 광산 HUD Panel
/// 

public class MineHUDPanel : LobbyHUDScreen
{
    public GameObject[] m_arrMineTip;
    public int m_nMineTip = 2;
    public GameObject ChannelSelectionBG;
    #region Potion
    [SerializeField] Image potionImage1;
    [SerializeField] Image potionCooldown1;
    [SerializeField] Text potion1Value;
    [SerializeField] Image potionImage2;
    [SerializeField] Image potionCooldown2;
    [SerializeField] Text potion2Value;
    #endregion
    void Start()
    {
        // Requires a child named pickax; Find returns null otherwise, and the next line throws.
        Transform trParentPickAxe = transform.Find("pickax");
        trParentPickAxe.gameObject.SetActive(false);
        // Chat starts visible when this HUD loads.
        ChatUI.chatUi.hideChatUI = false;

        // Channel button on click
        this.transform.Find("ChannelSelectionBG").transform.GetChild(0).GetComponent<Button>().onClick.AddListener(
            delegate
            {
                OnChannelSelectClick();
            });

        // Sets the channel button's first-child label to the translated name of the channel being
        // connected to.
        GameObject trParent = Util.UtilEVTAFEN.FindGetChildObject(gameObject, "ChannelSelectionBG");
        trParent.transform.GetChild(0).GetComponent<Text>().text = ChannelStaticFunction.TranslationChannelName(GameInformation.channelToConnect);
    }

    public override void Show()
    {
        // Labels are refreshed before the tutorial check. A player at level 3 or higher, whose
        // flags InitializePlayerInfoHUD sets, therefore sees the channel label on this same call.
        BaseShow();
        InitializePlayerInfoHUD();

        if (GameInformation.IsUpgradeEquipmentTutorialDone)
            ChannelText.text = ChannelStaticFunction.TranslationChannelName(GameInformation.channelToConnect);
        else
            ChannelText.transform.parent.gameObject.SetActive(false);
    }

    public override void CloseRun()
    {
        // Two-step close while another player's info is open. A first close from the companion
        // detail screen only hides it and brings the equipment panel back, keeping the flags set.
        // The next close resets the flags and hides the equipment, companion and back panels.
        if (otherPlayerInfoClicked)
        {

            CompanionDetailScreen compPanel = (UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen);

            //Check if this was called from CompanionDetail screen or not
            if (compPanel != null)
            {
                UIScreenManager.Instance.ForceHide("CompanionDetailPanel");
                var equipentPanel = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
                equipentPanel.gameObject.SetActive(true);
            }
            else
            {
                otherPlayerInfoClicked = false;
                otherPlayerPetClicked = false;
                UIScreenManager.Instance.ForceHide("CompanionPVEEquipPanel");
                UIScreenManager.Instance.ForceHide("EquipmentPanel");
                UIScreenManager.Instance.ForceHide("BackPanel");
            }

        }
        else
        {
            InitializeHUDLabels();
            // Chat returns only when its toggle is off, so a toggle the player turned on keeps
            // chat hidden.
            if (!ChatToggleButton.isOn)
            {
                ChatUI.chatUi.hideChatUI = false;
            }
        }
    }

    /// <summary>
    /// Initializes the HP slider.
    /// </summary>
    public void InitializeHPSlider()
    {
        // Zero or negative HP restarts at 20% of max, rounded, e.g. MaxHp 450 gives 90. Any
        // positive HP is raised to the full MaxHp.
        if (GameInformation.CurHp <= 0)
            HpNumerator.text = (Mathf.RoundToInt(0.2f * GameInformation.MaxHp)).ToString();  // 마을 처음 접속시 초기화
        else
            HpNumerator.text = GameInformation.MaxHp.ToString();

        // The label text is the value carried here: it is parsed back into CurHp, and both labels
        // are then rewritten from GameInformation.
        GameInformation.CurHp = Int32.Parse(HpNumerator.text); //Update DB
        playerMaxHPLabel.text = GameInformation.MaxHp.ToString();

        HpNumerator.text = Mathf.RoundToInt(GameInformation.CurHp).ToString();
        playerMaxHPLabel.text = Mathf.RoundToInt(GameInformation.MaxHp).ToString();
        // The fill runs from 0 for empty to 1 for full.
        hpSlider.fillAmount = GameInformation.CurHp / GameInformation.MaxHp;
    }

    /// <summary>
    /// Initializes the MP slider.
    /// </summary>
    public void InitializeMPSlider()
    {
        // MP is shown as stored, with no reset, unlike HP above.
        playerCurrentMPLabel.text = Mathf.RoundToInt(GameInformation.CurMp).ToString();
        playerMaxMPLabel.text = Mathf.RoundToInt(GameInformation.MaxMp).ToString();
        mpSlider.fillAmount = GameInformation.CurMp / GameInformation.MaxMp;
    }

    public void InitializeHUDLabels()
    {
        // Reuses an existing Outline, so repeated refreshes don't stack outlines on the name.
        Outline outline = playerNameLabel.gameObject.GetComponent<Outline>();
        if (outline == null)
        {
            outline = playerNameLabel.gameObject.AddComponent<Outline>();
        }
        outline.effectColor = Color.black;
        outline.effectDistance = new Vector2(2.0f, 2.0f);

        playerLevelLabel.text = GameInformation.PlayerLevel.ToString();
        playerNameLabel.text = GameInformation.FinalUsername;

        goldValueLabel.text = GameInformation.PlayerGold.ToString();
        gemValueLabel.text = GameInformation.PlayerGem.ToString();
        // Stamina reads as current/max, e.g. 35/50.
        staminaValueLabel.text = GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
    }

    public void InitializePlayerInfoHUD()
    {
        InitializeHUDLabels();
        InitializeHPSlider();
        InitializeMPSlider();
        InitializeEXPSlider();

        //Mark all tutorials as done once the player reaches level 3
        if (GameInformation.PlayerLevel > 2)
        {
            GameInformation.IsLobbyFirstTutorialDone = true;
            GameInformation.IsForestTutorialDones = true;
            GameInformation.IsForestTutorialRewardsDone = true;
            GameInformation.IsLobbySecondTutorialDone = true;
            GameInformation.IsInventoryTutorialDone = true;
            GameInformation.IsCompanionStrengthenTutorialDone = true;
            GameInformation.IsCompanionEquipTutorialDone = true;
            GameInformation.IsUpgradeEquipmentTutorialDone = true;
            GameInformation.isCompanionEvolveTutorialDone = true;
            GameInformation.IsAccountTutorialDone = true;
        }
    }

    public void StartMine()
    {
        // Mining itself is handed to the PhotonMine singleton.
        PhotonMine.Get.Mining();
    }

    public void OnChannelSelectClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // Chat is hidden before the channel panel opens.
        ChatUI.chatUi.hideChatUI = true;
        UIScreenManager.Instance.Show("ChannelSelectPanel");
    }

    //shop mall button click
    public void OnItemMallButtonClick()
    {
        // The shop opens only while ChatUI.isShow or hideChatUI is true; the tutorial gate below
        // then applies.
        if (ChatUI.isShow || ChatUI.chatUi.hideChatUI)
        {
            if (GameInformation.IsLobbyFirstTutorialDone)
            {
                // && binds before ||, so this blocks when any of four pairs holds: companion equip
                // not done with ChangeStageAvail at most 2; companion equip not done but inventory
                // done; companion equip done but strengthen not done; strengthen done but upgrade
                // not done. E.g. companion equip and inventory both not done with ChangeStageAvail
                // 3 matches none of them, so the shop opens.
                if (!(!GameInformation.IsCompanionEquipTutorialDone && GameInformation.ChangeStageAvail <= 2 ||
                    !GameInformation.IsCompanionEquipTutorialDone && GameInformation.IsInventoryTutorialDone ||
                    GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone ||
                    GameInformation.IsCompanionStrengthenTutorialDone && !GameInformation.IsUpgradeEquipmentTutorialDone))
                {
                    SoundManager.Instance.PlaySFX("ButtonTap");
                    ChatUI.chatUi.hideChatUI = true;
                    // The shop welcome panel and the back panel are shown together.
                    UIScreenManager.Instance.Show("ShopWelcomePanel", "", -1);
                    UIScreenManager.Instance.Show("BackPanel", "", -1);
                }
            }
        }
    }

    //Mailbox button click
    public void OnMailButtonClick()
    {
        if (GameInformation.IsLobbyFirstTutorialDone)
        {
            // Same four-pair gate as the shop button, without the chat condition.
            if (!(!GameInformation.IsCompanionEquipTutorialDone && GameInformation.ChangeStageAvail <= 2 ||
                !GameInformation.IsCompanionEquipTutorialDone && GameInformation.IsInventoryTutorialDone ||
                GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone ||
                GameInformation.IsCompanionStrengthenTutorialDone && !GameInformation.IsUpgradeEquipmentTutorialDone))
            {
                SoundManager.Instance.PlaySFX("ButtonTap");
                ChatUI.chatUi.hideChatUI = true;
                UIScreenManager.Instance.Show("MailPanel", "", -1);
            }
        }
    }

    //Settings button click
    public void OnSettingsButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        ChatUI.chatUi.hideChatUI = true;
        // Until the upgrade-equipment tutorial is done, settings are replaced by a yes/no prompt
        // built from two localized lines joined by a newline.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", "", -1);
            DynamicYesNoConfirmationScreen yesNoPanel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            // The GraphicRaycaster lets the prompt take clicks, and override sorting at order 5
            // draws it above canvases with lower orders.
            yesNoPanel.gameObject.AddComponent<GraphicRaycaster>();
            yesNoPanel.GetComponent<Canvas>().overrideSorting = true;
            yesNoPanel.GetComponent<Canvas>().sortingOrder = 5;
            yesNoPanel.IsTutorial = true;
            string message = Localization.Localize(TutorialQuitLine_1);
            message += "\n";
            message += Localization.Localize(TutorialQuitLine_2);
            yesNoPanel.InitializeMessage(message, string.Empty);
        }
        else
        {
            UIScreenManager.Instance.Show("SettingsPanel", "", -1);
        }
    }

    //Inventory button click
    public void OnInventoryClick()
    {
        if (ChatUI.isShow || ChatUI.chatUi.hideChatUI)
        {
            if (GameInformation.IsLobbyFirstTutorialDone)
            {
                // Unlike the other gates, the first pair tests ChangeStageAvail == 2, so values
                // below 2 do not block here.
                if (!(!GameInformation.IsCompanionEquipTutorialDone && GameInformation.ChangeStageAvail == 2 ||
                    !GameInformation.IsCompanionEquipTutorialDone && GameInformation.IsInventoryTutorialDone ||
                    GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone ||
                    GameInformation.IsCompanionStrengthenTutorialDone && !GameInformation.IsUpgradeEquipmentTutorialDone))
                {
                    SoundManager.Instance.PlaySFX("ButtonTap");
                    ChatUI.chatUi.hideChatUI = true;
                    // A sold weapon or accessory clears the matching first-load flag, and the sold
                    // flag is reset so this runs once per sale.
                    if (AchievementNotification.achievementNotification.isSoldWeapon)
                    {
                        InventoryDataHandler.Instance.FirstLoadWeapon = false;
                        AchievementNotification.achievementNotification.isSoldWeapon = false;
                    }
                    if (AchievementNotification.achievementNotification.isSoldAccessory)
                    {
                        InventoryDataHandler.Instance.FirstLoadAccessory = false;
                        AchievementNotification.achievementNotification.isSoldAccessory = false;
                    }

                    // The panels open over several frames, so this runs as a coroutine.
                    StartCoroutine(ShowInventoryPanel());
                }
            }
        }
    }

    //Chat button click
    public void OnChatButtonClick()
    {
        if (GameInformation.IsLobbyFirstTutorialDone)
        {
            if (!(!GameInformation.IsCompanionEquipTutorialDone && GameInformation.ChangeStageAvail <= 2 ||
                                !GameInformation.IsCompanionEquipTutorialDone && GameInformation.IsInventoryTutorialDone ||
                                GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone ||
                                GameInformation.IsCompanionStrengthenTutorialDone && !GameInformation.IsUpgradeEquipmentTutorialDone))
            {
                SoundManager.Instance.PlaySFX("ButtonTap");
                // hideChatUI follows the toggle: on hides chat, off shows it.
                if (chatToggleButton.isOn)
                {
                    ChatUI.chatUi.hideChatUI = true;
                }
                else
                {
                    ChatUI.chatUi.hideChatUI = false;
                }
            }
        }
    }

    public IEnumerator LoadWeaponInventoryData()
    {
        // The panel coroutine starts on its own and runs alongside the checks below, so the panels
        // open even when loading stops early.
        StartCoroutine(ShowInventoryPanel());
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer + passcode);

        // Either connection flag ends the coroutine without loading data.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet)
        {
            yield break;
        }

        if (DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

        //New Inventory
        yield return StartCoroutine(ServerFunction.Inventory.LoadWeaponInventoryData());
    }

    public IEnumerator ShowInventoryPanel()
    {
        // While the inventory tutorial is pending, the hand tutorial screen is closed first and
        // the tutorial panel is shown last.
        if (!GameInformation.IsInventoryTutorialDone)
        {
            HandTutorialScreen handTutorialPanel = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialPanel.OnBack();
        }

       
        UIScreenManager.Instance.Show("InventorySystemPanel", "", -1);
        UIScreenManager.Instance.Show("EquipmentPanel", "", -1);
        // Each yield waits one frame. Inventory and equipment appear first, the back panel a frame
        // later, and the tutorial panel a frame after that.
        yield return null;
        UIScreenManager.Instance.Show("BackPanel", "", -1);
        yield return null;

        if (!GameInformation.IsInventoryTutorialDone)
        {
            UIScreenManager.Instance.Show("TutorialPanel", "", -1);
        }
    }

    /// <summary>
    /// Potion Slot 1
    /// </summary>
    public Image PotionImage1
    {
        get { return potionImage1; }
        set { potionImage1 = value; }
    }
    public Image PotionCooldown1
    {
        get { return potionCooldown1; }
        set { potionCooldown1 = value; }
    }
    public Text Potion1Value
    {
        get { return potion1Value; }
        set { potion1Value = value; }
    }
    /// <summary>
    /// Potion slot 2
    /// </summary>
    public Image PotionImage2
    {
        get { return potionImage2; }
        set { potionImage2 = value; }
    }
    public Image PotionCooldown2
    {
        get { return potionCooldown2; }
        set { potionCooldown2 = value; }
    }
    public Text Potion2Value
    {
        get { return potion2Value; }
        set { potion2Value = value; }
    }

    /// <summary>
    /// HpNumerator and MpNumerator wrap the base class's current HP and MP labels;
    /// InitializeHPSlider reads and writes HP through HpNumerator.
    /// </summary>
    public Text HpNumerator
    {
        get { return playerCurrentHPLabel; }
        set { playerCurrentHPLabel = value; }
    }

    public Text MpNumerator
    {
        get { return playerCurrentMPLabel; }
        set { playerCurrentMPLabel = value; }
    }

    public Image HpSlider
    {
        get { return hpSlider; }
        set { hpSlider = value; }
    }

    public Image MpSlider
    {
        get { return mpSlider; }
        set { mpSlider = value; }
    }

}
