/*
 * Runs the in-game settings screen. Show loads the controls from SoundManager, GameInformation and
 * PlayerSaveData, and the slider and toggle handlers write each change straight back, to
 * PlayerPrefs or the saved player data. The gameplay, account and wallet buttons switch the
 * visible panel and swap button sprites through ResetObject. The wallet button starts a signed web
 * request whose reply fills the balance text. Returning to character select, exiting and logging
 * out each reset shared game state, then end in UpdatePlayerStatusOffline, which reports the
 * character offline and loads a scene or quits based on flags set by the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Messaging;
using PRODUCTION;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class SettingsScreen : ActiveScreen {
    /// <summary>
    /// Found by name in Show outside the world map and lobby, and hidden so on-screen controls
    /// don't show over this screen.
    /// </summary>
    GameObject controller;

    [Space(10)]

    [Header("AUDIO1")]
    [SerializeField]
    private Slider bgmSlider;
    [SerializeField]
    private Slider sfxSlider;
    [SerializeField]
    private Text bgmPercentage;
    [SerializeField]
    private Text sfxPercentage;

    [Header("AUDIO2")]
    [SerializeField]
    private Slider hpSlider;
    [SerializeField]
    private Slider mpSlider;
    [SerializeField]
    private Text hpPercentage;
    [SerializeField]
    private Text mpPercentage;
    [SerializeField]
    private Toggle hpToggle;
    [SerializeField]
    private Toggle mpToggle;

    [Header("Gameplay")]
    [SerializeField]
    private GameObject gameplay;
    [SerializeField]
    private GameObject account;
    [SerializeField]
    private Image gameplayButton;
    [SerializeField]
    private Image accountButton;
    [SerializeField]
    private Toggle Partyinvite;
    [SerializeField]
    private Toggle Tradeinvite;
    [SerializeField]
    private Toggle Bossinvite;
    
    [Header("Account")]
    [SerializeField]
    private Text email;
    [SerializeField]
    private Text agreemenText;

    [SerializeField]
    private Text playerId;
    [SerializeField]
    private Image google;
    [SerializeField]
    private Image facebook;

    [Header("Wallet")]
    [SerializeField]
    private Text pesoValue;

    [Header("Sprite")]
    [SerializeField]
    private Sprite ButtonOffSprite;
    [SerializeField]
    private Sprite ButtonOnSprite;

    [SerializeField]
    private List<AccountToggle> AccountToggles;

    /// <summary>
    /// The numeric values matter: OnAgreementButtonClick casts the last digit of a toggle's name to
    /// this enum, so a name ending in 1 means eCharacter_Shadow and one ending in 2 means
    /// ePushMessage.
    /// </summary>
    private enum eToggleEvent
    {
        eNone,
        eCharacter_Shadow,
        ePushMessage,
        e_3,
        e_4,
        e_5,
        e_6,
        e_7,
        e_8
    }

    public CouponLobbyOptionScreen m_pCouponLobbyOptionScreen;
    /// <summary>
    /// Initializes the coupon sub-screen once, when this component first starts, not on every Show.
    /// </summary>
    void Start()
    {
        m_pCouponLobbyOptionScreen.Init();
    }

    /// <summary>
    /// Last clamped slider values from the HP and MP handlers; GameInformation holds the values the
    /// rest of the game reads.
    /// </summary>
    private float hpValue;
    private float mpValue;
    public override void Show()
    {
        base.Show();

        // The stamina label is hidden only when a lobby HUD screen is active; this lookup is
        // reused further down to skip hiding the controller panel.
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (lobbyHUDScreen != null)
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;

        // If either sprite is unset, both are taken from the buttons as they look right now. This
        // assumes the gameplay button is showing its "on" look and the account button its "off" look.
        // ResetObject and the tab handlers rely on these two fields, so this must run before
        // OnGameplayButtonClick.
        if (ButtonOffSprite == null || ButtonOnSprite == null)
        {
            ButtonOffSprite = accountButton.sprite;
            ButtonOnSprite = gameplayButton.sprite;
        }

        // Each Show opens on the gameplay tab, whatever tab was open when the screen last closed.
        this.OnGameplayButtonClick();

        this.bgmSlider.value = SoundManager.Instance.BGMVolume;
        // The label floors the volume as a percentage: a volume of 0.456 gives FloorToInt(45.6) =
        // 45 and shows "45%".
        this.bgmPercentage.text = Mathf.FloorToInt(this.bgmSlider.value * 100).ToString() + "%";
        this.sfxSlider.value = SoundManager.Instance.SFXVolume;
        this.sfxPercentage.text = Mathf.FloorToInt(this.sfxSlider.value * 100).ToString() + "%";

        this.hpSlider.value = GameInformation.AutoHPPotionValue;
        this.mpSlider.value = GameInformation.AutoMPPotionValue;
        // Potion thresholds are shown scaled by 90, not 100: a value of 0.5 gives "45% HP", and a
        // full slider at 1 gives "90% HP".
        this.hpPercentage.text = Mathf.FloorToInt(GameInformation.AutoHPPotionValue * 90).ToString() + "% HP";
        this.mpPercentage.text = Mathf.FloorToInt(GameInformation.AutoMPPotionValue * 90).ToString() + "% MP";
        this.hpToggle.isOn = GameInformation.AutoHPPotionIsOn;
        this.mpToggle.isOn = GameInformation.AutoMPPotionIsOn;
        // Any exception while reading the saved data, such as a missing PlayerSaveData instance,
        // drops to the catch block, which shows every invite and account toggle as off.
        try
        {
            Partyinvite.isOn = PlayerSaveData.playerSaveData.PartyNoApply;
            Tradeinvite.isOn = PlayerSaveData.playerSaveData.TradeNoApply;
            Bossinvite.isOn = PlayerSaveData.playerSaveData.BossRaidNoApply;

            foreach (AccountToggle toggle in AccountToggles)
            {
                // Each AccountToggle is matched by key through its indexer; the shadow key is
                // tested first, and an entry matching neither key is left as it is.
                if (toggle["Shadow"])
                {
                    toggle.toggle.isOn = PlayerSaveData.playerSaveData.Character_Shadow;
                }
                else if (toggle["PushMessage"])
                {
                    toggle.toggle.isOn = PlayerSaveData.playerSaveData.PushMessage;
                }
            }
        }
        catch
        {
            Partyinvite.isOn = false;
            Tradeinvite.isOn = false;
            Bossinvite.isOn = false;

            foreach (AccountToggle toggle in AccountToggles)
            {
                if (toggle["Shadow"])
                {
                    toggle.toggle.isOn = false;
                }
                else if (toggle["PushMessage"])
                {
                    toggle.toggle.isOn = false;
                }
            }
        }

        // In the world map, or while a lobby HUD is active, the controller panel is left as it is.
        if (Application.loadedLevelName == "WorldMap")
        {
            return;
        }

        if (lobbyHUDScreen != null)
        {
            return;
        }

        controller = GameObject.Find("ControllerPanel");
        if(controller != null)
        {
            this.controller.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Before the base class closes the screen, this restores the in-game guild panel if that
    /// screen flagged it and lets chat show again. Outside the world map it then resets the chat
    /// button when at most one screen is left on the stack. It also re-enables the guild slot
    /// animation when the second guild event object is active.
    /// </summary>
    public override void OnBack()
    {
        NoGuildScreen noGuildScreen = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel") as NoGuildScreen;
        if ((noGuildScreen != null && noGuildScreen.m_bNoInGameGuildPanel))
        {
            noGuildScreen.NoInGameGuildPanel.SetActive(true);
        }

        ChatUI.chatUi.hideChatUI = false;
        base.OnBack();
        if (Application.loadedLevelName == "WorldMap")
        {
            return;
        }

        // Only when this screen was the last stacked one, or none is left, is the chat button
        // state reset.
        if (UIScreenManager.Instance.ScreenStacks.Count <= 1)
        {
            ChatHUDPanel.Get.OnChatButtonClick(false);
        }

        var guildScreenController = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // Indexes g_GuildEventObejct[1] directly, so that list needs at least two entries whenever
        // a guild screen controller is active.
        if (guildScreenController != null && guildScreenController.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf)
        {
            guildScreenController.m_DataScreen.detailContent.SlotAnim.SetActive(true);
        }
    }

    /// <summary>
    /// Hides both panels and shows the gameplay button as on and the account button as off. Tab
    /// handlers call this first and then set the panel and sprites they need. The wallet button
    /// calls it without re-showing either panel.
    /// </summary>
    private void ResetObject()
    {
        this.gameplay.SetActive(false);
        this.account.SetActive(false);

        this.gameplayButton.sprite = ButtonOnSprite;
        this.accountButton.sprite = ButtonOffSprite;
    }

    /// <summary>
    /// Shows only the gameplay panel. ResetObject has already applied the same sprite pair that is
    /// assigned here.
    /// </summary>
    public void OnGameplayButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);

        this.ResetObject();
        this.gameplay.SetActive(true);
        this.accountButton.sprite = ButtonOffSprite;
        this.gameplayButton.sprite = ButtonOnSprite;
    }

    /// <summary>
    /// Shows the account panel and reloads both sign-in images from the extras asset bundle each
    /// time the tab opens. It writes the player id, then swaps the tab sprites so the account
    /// button looks selected.
    /// </summary>
    public void OnAccountButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);

        this.ResetObject();
        this.account.SetActive(true);
        this.google.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "Google sign-in");
        // Colors are reset to white so the loaded sprites are drawn without tint.
        this.google.color = Color.white;
        this.facebook.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "Facebook sign-in");
        this.facebook.color = Color.white;

        this.playerId.text = GameInformation.UserIDRandNumber.ToString();
        this.accountButton.sprite = ButtonOnSprite;
        this.gameplayButton.sprite = ButtonOffSprite;
    }

    /// <summary>
    /// The loading window stays up until GetReward's request ends, whether it succeeds or fails.
    /// </summary>
    public void OnWalletButtonClick()
    {
        this.ResetObject();
        UIScreenManager.Instance.Show("LoadingWindowPanel2");
        this.StartCoroutine(this.GetReward());
    }

    /// <summary>
    /// This fetches the wallet balance. The loading window is closed when the request ends,
    /// and an error is shown.
    /// </summary>
    private IEnumerator GetReward()
    {
        string passcode = timerLoadingScreen.key_val;
        // The codec field is the GameInformation.Md5Sum result over the user id, the character
        // index and the passcode concatenated in that order. UpdatePlayerStatusOffline builds the
        // same value for its non-local request.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string URL = "https://game.example/DatabasePhp/Leaderboard/Version2/Character_PointsAndReward.php";

        WWWForm Reward_Form = new WWWForm();

        Reward_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Reward_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Reward_Form.AddField("codec", code);

        WWW Reward_post = new WWW(URL, Reward_Form);
        // The coroutine waits here until the request finishes before it reads error or text.
        yield return Reward_post.Get;

        if (Reward_post.error != null)
        {
            // The wallet text keeps its previous value, and the error is shown.
            UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            errorScreen.InitializeMessage(Reward_post.error);
        }
        else
        {
            UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
            // A reply of exactly "0" leaves the wallet text unchanged, after the loading window
            // has already been hidden.
            if (Reward_post.text == "0")
                yield break;
            else
            {
                // The reply is split on '#': the first part is shown as RP and the second next to
                // the localized "PHP" label. For example, "120#6" becomes "120 RP (6 " plus the
                // label plus ")".
                pesoValue.text = $"{Reward_post.text.Split('#')[0]} RP ({Reward_post.text.Split('#')[1]} {Localization.Localize("PHP")})";
            }
        }
    }

    /// <summary>
    /// The action comes from the toggle's GameObject name, not its state. Only the last character
    /// is parsed, so the naming scheme keeps at most ten distinct actions, and a name that doesn't
    /// end in a digit makes int.Parse throw.
    /// </summary>
    public void OnAgreementButtonClick(Toggle agree)
    {
        // For example, a toggle named "Agree2" yields '2', which casts to ePushMessage; digits 3
        // to 8 give the e_3 to e_8 values, which ToggleEvent ignores.
        eToggleEvent eventType = (eToggleEvent)int.Parse(agree.name[agree.name.Length - 1].ToString());
        ToggleEvent(eventType, agree.isOn);
    }

    /// <summary>
    /// Only the shadow and push-message cases change anything; each updates PlayerSaveData and then
    /// writes it with CustomUtility.Save, so any other event value leaves the saved data untouched.
    /// </summary>
    private void ToggleEvent(eToggleEvent eventType, bool isOn)
    {
        switch (eventType)
        {
            case eToggleEvent.eCharacter_Shadow:
                PlayerSaveData.playerSaveData.Character_Shadow = isOn;
                // The pool flag is the inverse of the setting: showing shadows means SetHide is
                // false.
                PhotonPoolMng.SetHide = !isOn;
                CustomUtility.Save("PlayerSaveData", PlayerSaveData.playerSaveData);
                break;
            case eToggleEvent.ePushMessage:
                PlayerSaveData.playerSaveData.PushMessage = isOn;
                // The Firebase topic subscription follows the toggle, so switching it off stops
                // topic messages without touching other Firebase state.
                if (isOn)
                {
                    FirebaseMessaging.Subscribe("AstraPush");
                }
                else
                {
                    FirebaseMessaging.Unsubscribe("AstraPush");
                }
                CustomUtility.Save("PlayerSaveData", PlayerSaveData.playerSaveData);
                break;
        }
    }

    /// <summary>
    /// Volume changes apply immediately to SoundManager, with the same floored percentage label
    /// that Show builds.
    /// </summary>
    public void OnBGMSliderChange(Slider slider)
    {
        SoundManager.Instance.BGMVolume = slider.value;
        this.bgmPercentage.text = Mathf.FloorToInt(slider.value * 100).ToString() + "%";
    }

    public void OnSFXSliderChange(Slider slider)
    {
        SoundManager.Instance.SFXVolume = slider.value;
        this.sfxPercentage.text = Mathf.FloorToInt(slider.value * 100).ToString() + "%";
    }

    /// <summary>
    /// The value is clamped to 0..1, stored in GameInformation for the running game and saved to
    /// PlayerPrefs under a key that repeats the field name.
    /// </summary>
    public void OnHPSliderChange(Slider slider)
    {
        this.hpValue = Mathf.Clamp(slider.value, 0, 1);
        GameInformation.AutoHPPotionValue = this.hpValue;
        PlayerPrefs.SetFloat("GameInformation.AutoHPPotionValue", GameInformation.AutoHPPotionValue);
        // The label again uses the 90 scale: a slider at 0.25 stores 0.25 and shows
        // FloorToInt(22.5) = 22, so "22% HP".
        this.hpPercentage.text = Mathf.FloorToInt(GameInformation.AutoHPPotionValue * 90).ToString() + "% HP";
    }

    public void OnMPSliderChange(Slider slider)
    {
        this.mpValue = Mathf.Clamp(slider.value, 0, 1);
        GameInformation.AutoMPPotionValue = this.mpValue;
        PlayerPrefs.SetFloat("GameInformation.AutoMPPotionValue", GameInformation.AutoMPPotionValue);
        this.mpPercentage.text = Mathf.FloorToInt(GameInformation.AutoMPPotionValue * 90).ToString() + "% MP";
    }

    /// <summary>
    /// The on state is saved as float 1 or 0. Disabling the slider component stops the player from
    /// dragging the threshold while auto-use is off, and the stored value is kept.
    /// </summary>
    public void OnHPToggleClick(Toggle toggle)
    {
        GameInformation.AutoHPPotionIsOn = toggle.isOn;
        if (toggle.isOn)
        {
            PlayerPrefs.SetFloat("GameInformation.AutoHPPotionIsOn", 1);
            this.hpSlider.enabled = true;
        }
        else
        {
            PlayerPrefs.SetFloat("GameInformation.AutoHPPotionIsOn", 0);
            this.hpSlider.enabled = false;
        }
    }

    public void OnMPToggleClick(Toggle toggle)
    {
        GameInformation.AutoMPPotionIsOn = toggle.isOn;
        if (toggle.isOn)
        {
            PlayerPrefs.SetFloat("GameInformation.AutoMPPotionIsOn", 1);
            this.mpSlider.enabled = true;
        }
        else
        {
            PlayerPrefs.SetFloat("GameInformation.AutoMPPotionIsOn", 0);
            this.mpSlider.enabled = false;
        }
    }

    /// <summary>
    /// Stores the serialized Partyinvite state as PartyNoApply and calls
    /// GameInfoProperties.SetProperties before the save file is written; the trade and boss
    /// handlers below follow the same three steps for their own fields.
    /// </summary>
    public void OnPartyRefuseToggleClick(Toggle toggle)
    {
        PlayerSaveData.playerSaveData.PartyNoApply = Partyinvite.isOn;
        GameInfoProperties.SetProperties();
        CustomUtility.Save("PlayerSaveData", PlayerSaveData.playerSaveData);
    }



    public void OnTradeRefuseToggleClick(Toggle toggle)
    {
        PlayerSaveData.playerSaveData.TradeNoApply = Tradeinvite.isOn;

        GameInfoProperties.SetProperties();
        CustomUtility.Save("PlayerSaveData", PlayerSaveData.playerSaveData);
    }

    public void OnBossRaidRefuseToggleClick(Toggle toggle)
    {
        PlayerSaveData.playerSaveData.BossRaidNoApply = Bossinvite.isOn;

        GameInfoProperties.SetProperties();
        CustomUtility.Save("PlayerSaveData", PlayerSaveData.playerSaveData);
    }

    /// <summary>
    /// Prepares to reload character select: it leaves any party, clears scene routing flags and
    /// restores mine state. It stops production, resets lobby bounds and first-load flags, saves
    /// potions and goes offline in Photon. Then it copies the current character's stats and gear
    /// names into the character-select slots and sets isCharSelect, so UpdatePlayerStatusOffline
    /// loads the CharacterSelect scene.
    /// </summary>
    public void OnReturnToCharSelectButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);
        // An empty PartyID means no party, so LeaveParty is only called while one is set.
        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            PartyListener.Get.LeaveParty();
        }

        GameInformation.ToWorldMap = false;
        GameInformation.ToForest = false;

        // Mine cleanup runs only when GameInformation says the mine is the current scene and the
        // active Unity scene is also named "Mine".
        if (GameInformation.SceneName == "Mine")
        {
            if (SceneManager.GetActiveScene().name.Equals("Mine"))
            {
                GameInformation.SwordAtlas = ProductionManager.tempatlas;
                if (!string.IsNullOrEmpty(timerLoadingScreen.swordName))
                {
                    GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://game.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, timerLoadingScreen.swordName);
                    timerLoadingScreen.swordName = string.Empty;
                }
                ProductionManager.Mining = false;
            }
        }

        // The lobby movement bounds are reset to the same fixed values that OnExitButtonClick
        // uses.
        ProductionBase.g_bStopProceeding = true;
        GameInformation.ChannelNumber = 0;
        PlayerControllerLobby.Min_X = 0.1f;
        PlayerControllerLobby.Max_X = 25.8f;
        PlayerControllerLobby.Char_Max_X = 34.175f;
        PlayerControllerLobby.Char_Min_X = -10f;

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);

        ResetFirstLoads();
        GameInformation.setUp_CharacterSelect = true;

        // Potion saving starts as its own coroutine and isn't awaited; UpdatePlayerStatusOffline
        // is started at the end of this method without waiting for it.
        StartCoroutine (ServerFunction.Save.SavePotion());

        GameInformation.isCharSelect = true;
        ChattingManager.Get.ViewGraphicRaycaster.gameObject.SetActive(false);

        // After disconnecting, offline mode is switched on and the chat channel is left, so later
        // Photon use doesn't try to reach the server.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
            PhotonNetwork.offlineMode = true;
            ChatUI.chatUi.DisconnectFromChannel();
            GameInformation.hasConnectedToAChannel = false;
        }

        #region character select stats
        // Character 0 fills index 0 of the character-select arrays and the male fields, and
        // character 1 fills index 1 and the female fields; any other index leaves them unchanged.
        if (GameInformation.CharacterPlayer == 0)
        {
            GameInformation.CharSelAtk[0] = UnityEngine.Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
            GameInformation.CharSelCrit[0] = GameFormulas.Instance.PlayerCritRate(GameInformation.Dexterity, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.critRate);
            GameInformation.CharSelDef[0] = GameInformation.Defense;
            GameInformation.CharSelHp[0] = (int)GameInformation.MaxHp;
            GameInformation.CharSelMp[0] = (int)GameInformation.MaxMp;
            GameInformation.MalePlayerLevel = GameInformation.PlayerLevel;

            // An empty item name on a slot means nothing is equipped, so the basic default name is
            // stored for that part instead.
            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.itemName))
            {
                AccountLogin.Instance.swordsmanMaleShirt = EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanMaleShirt = "maleBasicShirt";
            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.itemName))
            {
                AccountLogin.Instance.swordsmanMaleGloves = EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanMaleGloves = "maleBasicGloves";
            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.itemName))
            {
                AccountLogin.Instance.swordsmanMaleShort = EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanMaleShort = "maleBasicShort";
            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.itemName))
            {
                AccountLogin.Instance.swordsmanMaleBoots = EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanMaleBoots = "maleBasicBoots";

            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemName))
            {
                AccountLogin.Instance.swordsmanMaleSword = EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanMaleSword = "Training Sword";

        }
        else if (GameInformation.CharacterPlayer == 1)
        {
            GameInformation.CharSelAtk[1] = UnityEngine.Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
            GameInformation.CharSelCrit[1] = GameFormulas.Instance.PlayerCritRate(GameInformation.Dexterity, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.critRate);
            GameInformation.CharSelDef[1] = GameInformation.Defense;
            GameInformation.CharSelHp[1] = (int)GameInformation.MaxHp;
            GameInformation.CharSelMp[1] = (int)GameInformation.MaxMp;
            GameInformation.FemalePlayerLevel = GameInformation.PlayerLevel;

            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.itemName))
            {
                AccountLogin.Instance.swordsmanFemaleShirt = EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanFemaleShirt = "femaleBasicShirt";
            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.itemName))
            {
                AccountLogin.Instance.swordsmanFemaleGloves = EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanFemaleGloves = "femaleBasicGloves";
            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.itemName))
            {
                AccountLogin.Instance.swordsmanFemaleShort = EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanFemaleShort = "femaleBasicShort";
            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.itemName))
            {
                AccountLogin.Instance.swordsmanFemaleBoots = EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanFemaleBoots = "femaleBasicBoots";

            if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemName))
            {
                AccountLogin.Instance.swordsmanFemaleSword = EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemName;
            }
            else AccountLogin.Instance.swordsmanFemaleSword = "Training Sword";

        }
        #endregion

        GameInformation.isDoneIntro = false;
        // Costume parts go to slots 0 and 1 for character 0, and to slots 4 and 5 for every other
        // index.
        if(GameInformation.CharacterPlayer == 0)
        {
            SkinMerge.CostumCharacterSelect[0] = SkinMerge.CostumPart1;
            SkinMerge.CostumCharacterSelect[1] = SkinMerge.CostumPart2;
        }
        else
        {
            SkinMerge.CostumCharacterSelect[4] = SkinMerge.CostumPart1;
            SkinMerge.CostumCharacterSelect[5] = SkinMerge.CostumPart2;
        }

        StartCoroutine(this.UpdatePlayerStatusOffline());
    }

    /// <summary>
    /// Performs mine cleanup, stops production, resets lobby bounds and disconnects, then sets
    /// isExitSelect. This makes UpdatePlayerStatusOffline quit the application after reporting the
    /// character offline.
    /// </summary>
    public void OnExitButtonClick()
    {
        if (GameInformation.SceneName == "Mine")
        {
            if (SceneManager.GetActiveScene().name.Equals("Mine"))
            {
                GameInformation.SwordAtlas = ProductionManager.tempatlas;
                if (!string.IsNullOrEmpty(timerLoadingScreen.swordName))
                {
                    GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://game.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, timerLoadingScreen.swordName);
                    timerLoadingScreen.swordName = string.Empty;
                }
                ProductionManager.Mining = false;

                // Only on this path are the mine potions saved, through ProductionManager, inside
                // the mine check.
                StartCoroutine(ProductionManager.Get.SavePotion());
            }
        }

        ProductionBase.g_bStopProceeding = true;

        PlayerControllerLobby.Min_X = 0.1f;
        PlayerControllerLobby.Max_X = 25.8f;
        PlayerControllerLobby.Char_Max_X = 34.175f;
        PlayerControllerLobby.Char_Min_X = -10f;
        // Unlike the return to character select, offline mode isn't switched on and chat isn't
        // disconnected here.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);

        GameInformation.isExitSelect = true;

        Skip.SaveAccountStat();

        StartCoroutine(this.UpdatePlayerStatusOffline());
    }

    /// <summary>
    /// Logs out and signs out of Google Play Games, stopping the music and clearing the login flag.
    /// It sets neither isCharSelect nor isExitSelect, so unless one is still set,
    /// UpdatePlayerStatusOffline loads the title scene.
    /// </summary>
    public void OnLogOutButtonClick()
    {
        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            // The party is left here as a coroutine that isn't awaited; UpdatePlayerStatusOffline
            // checks PartyID again and waits for its own leave call if one is still set.
            StartCoroutine(LobbyGenerator.Instance.LeaveParty(GameInformation.PartyID, GameInformation.FinalUsername));
        }

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);
        SoundManager.Instance.StopBGM();
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        GameInformation.alreadyLogin = false;
        Skip.SaveAccountStat();
        GameInformation.isLogout = true;
        // The title's character select is opened again from the title screen (Character_FadeOut.OpenCharSelect).
        GameInformation.isFromTitleScreen = true;
        // As the return to the character select does: the next character loads its own bag, skills and companions.
        ResetFirstLoads();
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }

        // Ends like the other two exits: the character is reported offline before any scene
        // change.
        StartCoroutine(this.UpdatePlayerStatusOffline());
    }


    // The next character (after the return to the character select or a logout) loads its own bag, skills and companions.
    private void ResetFirstLoads()
    {
        InventoryDataHandler.Instance.FirstLoadArmor = false;
        InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
        InventoryDataHandler.Instance.FirstLoadWeapon = false;
        InventoryDataHandler.Instance.FirstLoadItem = false;
        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        InventoryDataHandler.Instance.FirstLoadAccessory = false;
        SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = false;
        PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
        // So do the companion teams; the PvE team, which the companion inventory's load reads, starts empty as a new scene's would.
        PetInventoryDataHandler.Instance.IsFirstEquipLoadPetInventory = false;
        PetPVEEquipmentDataHandler.Reset();
    }

    public void OnGoogleButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);
    }

    public void OnFacebookButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);
    }

    /// <summary>
    /// Only the Lobby and Mine scenes close the screen here; in any other scene this button just
    /// plays the tap sound.
    /// </summary>
    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);

        if (GameInformation.SceneName == "Lobby")
        {
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            if (lobbyHUDScreen != null)
                lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
            OnBack();
            ChatHUDPanel.Get.OnChatButtonClick(false);
        }

        else if (GameInformation.SceneName == "Mine")
        {
            // In the mine the screen closes only while the mine HUD panel is active.
            MineHUDPanel mineHUD = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
            if (mineHUD != null)
            {
                OnBack();
            }
        }
    }

    /// <summary>
    /// Shared end of the return, exit and logout paths. It leaves any party first, shows the
    /// loading window if it isn't already up, and reports the character offline to the server. On
    /// success it records play time, then loads CharacterSelect, loads the title scene or quits
    /// according to isCharSelect and isExitSelect. On error it only calls
    /// NetworkChecker.Instance.ErrorOnServer and stays in the current scene.
    /// </summary>
    private IEnumerator UpdatePlayerStatusOffline()
    {
        // The party is left and awaited before the status request, with the loading window already
        // shown.
        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            yield return StartCoroutine(LobbyGenerator.Instance.LeaveParty(GameInformation.PartyID, GameInformation.FinalUsername));
        }

        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
        }

        WWW OfflinePlayer_post = null;
        bool error = false;

        // The LocalServer branch sends the unique id and no codec; the other branch sends the
        // numeric id with the signed codec.
        if (ReadOnlyValue.LocalServer)
        {
            string url = "https://game.example/DatabasePhp/UpdatePlayerStatus/renew_UpdatePlayerStatusOffline.php";
            WWWForm offlineForm = new WWWForm();

            offlineForm.AddField("uuid", GameInformation.UserUniqueID);
            offlineForm.AddField("chargen", GameInformation.CharacterPlayer.ToString());
            WWWUtility WWW_Utility = new WWWUtility();
            // The callback sets error to false, which is also its initial value, so this branch
            // always continues to the success path.
            yield return StartCoroutine(WWW_Utility.CreateWWW(url, offlineForm, new Func<string, Exception>(data => { error = false; return null; }), false, true));
        }
        else
        {
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
            string url = "https://game.example/DatabasePhp/UpdatePlayerStatus/UpdatePlayerStatusOffline.php";
            WWWForm offlineForm = new WWWForm();

            offlineForm.AddField("idnum", GameInformation.UserIDRandNumber.ToString());
            offlineForm.AddField("chargen", GameInformation.CharacterPlayer.ToString());
            offlineForm.AddField("codec", code);

            OfflinePlayer_post = new WWW(url, offlineForm);
            yield return OfflinePlayer_post.Get;

            // Only the non-local branch can set error, from a non-empty error string on the
            // request.
            error = !string.IsNullOrEmpty(OfflinePlayer_post.error);
        }
        if (error)
        {
            NetworkChecker.Instance.ErrorOnServer();
        }
        else
        {
            GameInformation.DestroyChat = true;
            // Play time is whole seconds since the lobby start, with both values truncated before
            // subtracting: 500.7 and 120.2 give 500 - 120 = 380.
            GameInformation.Player_PlayTime = (int)Time.realtimeSinceStartup - (int)LobbyGenerator.StartTimeLobby;
            yield return StartCoroutine(Character_Generator.Update_Plyer_Playtime(GameInformation.CharacterPlayer, GameInformation.Player_PlayTime,this));
            // isCharSelect is cleared before CharacterSelect loads, so a later logout doesn't
            // route back to character select.
            if (GameInformation.isCharSelect)
            {
                GameInformation.isCharSelect = false;
                ImageBundleManager.Instance.Reset();
                Application.LoadLevel("CharacterSelect");
            }
            else if (!GameInformation.isCharSelect && !GameInformation.isExitSelect)
            {
                Application.LoadLevel("TitleScreenVersion2");
            }
            else
            {
                Application.Quit();
            }
        }
    }
    public void OnPartyToggleButtonClick()
    {
    }

    public void OnTardeToggleButtonClick()
    {
    }
    public void OnBossToggleButtonClick()
    {

    }

    private void ToggleSet(ref bool Infomation_toggle, bool ChangeValue, string SaveString)
    {
        Infomation_toggle = ChangeValue;
        if (ChangeValue)
        {
            PlayerPrefs.SetFloat(SaveString, 1);
            mpSlider.enabled = true;
        }
        else
        {
            PlayerPrefs.SetFloat("GameInformation.AutoMPPotionIsOn", 0);
            mpSlider.enabled = false;
        }
    }
}
