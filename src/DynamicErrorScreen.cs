/*
 * Shows a modal message panel and, when its Okay button is pressed, runs follow-up work chosen by
 * its public flags and by which other screens are currently active. A caller fills the label
 * through one of the Initialize methods, sets the flags and the optional onOkayButtonClick
 * callback, then shows the panel. Show lifts its canvas and hides the lobby stamina text, and
 * OnBack restores that text and force-hides the panel. OnOkayButtonClick looks up many screens by
 * panel name, restores or closes the ones it finds, invokes the callback, and ends with OnBack.
 */
using System;
using UnityEngine;
using UnityEngine.UI; //For Image() UI

public class DynamicErrorScreen : ActiveScreen
{
    [SerializeField]
    private Text messageLabel;
    /// <summary>
    /// When true, the Okay handler calls Application.Quit before anything else.
    /// </summary>
    public bool Game_Out;
    /// <summary>
    /// When true, the Okay handler opens the item mall on its resources tab and hides the joystick.
    /// </summary>
    public bool Revive;

    /// <summary>
    /// Optional callback, invoked near the end of OnOkayButtonClick after all screen checks and
    /// just before the final OnBack.
    /// </summary>
    public UnityEngine.Events.UnityAction onOkayButtonClick;
    /// <summary>
    /// Only acted on in the Lobby scene, where Okay asks the PhotonNetworkingManager object to
    /// create an available room.
    /// </summary>
    public bool IsTransferToAvailableChannel;

    /// <summary>
    /// Show resets this to false, so it must be set after Show for the Okay handler to join or
    /// create a room.
    /// </summary>
    public bool CHANNEL_ALL_FULL;

    public Text MessageLabel
    {
        get { return messageLabel; }
    }

    /// <summary>
    /// Null or empty text is assigned unchanged; any other text is treated as a key and passed
    /// through Localization.Localize.
    /// </summary>
    public void InitializeMessage(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            messageLabel.text = message;
            return;
        }
        messageLabel.text = Localization.Localize(message);
    }

    /// <summary>
    /// Same handling as InitializeMessage, but rich text is switched on first; nothing in this
    /// class switches it off again, so it stays on for later messages.
    /// </summary>
    public void InitializeRichMessage(string message)
    {
        messageLabel.supportRichText = true;

        if (string.IsNullOrEmpty(message))
        {
            messageLabel.text = message;
            return;
        }
        messageLabel.text = Localization.Localize(message);
    }

    /// <summary>
    /// The player name is prefixed only for a non-empty message; for example, with name "Player1"
    /// and a key that localizes to "declined the trade", the label reads "Player1 declined the
    /// trade".
    /// </summary>
    public void InitializeTradeMessage(string playerName, string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            messageLabel.text = message;
            return;
        }
        messageLabel.text = playerName + " " + Localization.Localize(message);
    }

    /// <summary>
    /// Rich-text variant of InitializeTradeMessage, with the same null and empty handling.
    /// </summary>
    public void InitializeTradeRichMessage(string playerName, string message)
    {
        messageLabel.supportRichText = true;

        if (string.IsNullOrEmpty(message))
        {
            messageLabel.text = message;
            return;
        }
        messageLabel.text = playerName + " " + Localization.Localize(message);
    }

    public override void Show()
    {
        CHANNEL_ALL_FULL = false;

        // Overriding sorting with order 10 draws this canvas above canvases that have a lower
        // sorting order, and the canvas group is made interactable so the Okay button responds.
        GetComponent<Canvas>().overrideSorting = true;
        GetComponent<Canvas>().sortingOrder = 10;
        GetComponent<CanvasGroup>().interactable = true;
        base.Show();

        // The cast yields null when the lobby HUD panel is not active, so the stamina text is
        // touched only while the lobby HUD is up.
        LobbyHUDScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (activeScreen != null)
        {
            // The first child's Text of the stamina canvas stays hidden while the message shows;
            // OnBack re-enables it under the same lobby HUD condition.
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;
        }
    }

    public override void OnBack()
    {
        LobbyHUDScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (activeScreen != null)
        {
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = true;
        }

        // Hides by the name "DynamicErrorPanel", so this screen must be registered under that
        // name.
        UIScreenManager.Instance.ForceHide("DynamicErrorPanel");
        if ((GameInformation.SceneName == "Mine" || GameInformation.SceneName == "Lobby" || GameInformation.SceneName == "Forest"))
        {
            // In the Mine, Lobby and Forest scenes, the chat button handler is called with false
            // once at most one screen remains on the stack.
            if (UIScreenManager.Instance.ScreenStacks.Count <= 1 && ChatHUDPanel.Get != null)
            {
                ChatHUDPanel.Get.OnChatButtonClick(false);
            }
        }
    }

    public void OnOkayButtonClick()
    {
        if (Game_Out == true)
        {
            Application.Quit();
        }

        // The tap sound plays after the Game_Out check and before every other branch.
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1.0f, -1.0f);

        if (Revive == true)
        {
            // Opens the item mall from an asset bundle address and version, then fetches the
            // opened screen to preset its tab state.
            UIScreenManager.Instance.Show("ItemMallPanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
            var ItemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;

            // Swaps from the miscellaneous tab to the resources tab and sets the resources
            // ordering to 2.
            ItemMallScreen.miscellaneousTabContainer.SetActive(false);
            ItemMallScreen.resourcesTabContainer.SetActive(true);
            ItemMallScreen.isResourcesClick = true;
            ItemMallScreen.resourcesOrderBy = 2;

            UGUIjoystick.Get.gameObject.SetActive(false);
        }

        // A duplicate account quits and returns here, skipping the screen checks, the callback and
        // OnBack.
        if (GameInformation.isDuplicateAccount == true)
        {
            Application.Quit();
            return;
        }

        if (CHANNEL_ALL_FULL == true)
        {
            // The room name is the user's random number as text, for example 4821 becomes "4821";
            // the room is open but not visible, so Photon leaves it out of room listings.
            RoomOptions options = new RoomOptions();
            options.IsOpen = true;
            options.IsVisible = false;
            options.CleanupCacheOnLeave = true;
            int RoomNumber = GameInformation.UserIDRandNumber;
            PhotonNetwork.JoinOrCreateRoom(RoomNumber.ToString(), options, TypedLobby.Default);
        }
        // The crafting screen is read only by the collection check below.
        CraftingScreen CraftScreen = (UIScreenManager.Instance.GetActiveScreen("CraftingPanel") as CraftingScreen);

        #region SCENE CHECKER

        // Each lookup is null unless that panel is currently active, and every check below keys
        // off these nulls.
        CompanionEvolveScreen CompanionEvolveScreen = (UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen);
        CompanionDetailScreen CompanionDetailScreen = (UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen);
        BlacksmithUpgradeEquipmentScreen BlackUpgradeScreen = (UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen);
        CompanionStrengthenScreen CompanionStrengthenScreen = (UIScreenManager.Instance.GetActiveScreen("CompanionStrengthenPanel") as CompanionStrengthenScreen);
        CompanionPVEEquipScreen CompanionPVEEquipScreen = (UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel") as CompanionPVEEquipScreen);
        EquipmentScreen CompanionEquipmentScreen = (UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen);
        SkillsScreen SkillsScreen = (UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen);
        ItemMallConfirmPurchaseScreen ItemMallConfirmPurchaseScreen = (UIScreenManager.Instance.GetActiveScreen("ItemMallConfirmPurchasePanel") as ItemMallConfirmPurchaseScreen);
        DropSystemScreen DropSystemScreen = (UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen);
        CollectionScreen CollectionScreen = (UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen);
        UnlockConfirmationScreen UnlockConfirmationScreen = (UIScreenManager.Instance.GetActiveScreen("UnlockConfirmationPanel") as UnlockConfirmationScreen);
        GemStoneCreationScreen GemStoneCreationScreen = (UIScreenManager.Instance.GetActiveScreen("GemStoneCreationPanel") as GemStoneCreationScreen);
        GemStoneRemovalConfirmationScreen GemStoneRemovalConfirmationScreen = (UIScreenManager.Instance.GetActiveScreen("GemStoneRemovalConfirmationPanel") as GemStoneRemovalConfirmationScreen);
        UpgradeGemstoneConfirmationScreen UpgradeGemstoneConfirmationScreen = (UIScreenManager.Instance.GetActiveScreen("UpgradeGemstoneConfirmationPanel") as UpgradeGemstoneConfirmationScreen);
        RewardSelectScreen RewardSelectScreen = (UIScreenManager.Instance.GetActiveScreen("RewardSelectPanel") as RewardSelectScreen);
        AddGemstoneSelectScreen AddGemstoneScreen = (UIScreenManager.Instance.GetActiveScreen("AddGemStonePanel") as AddGemstoneSelectScreen);
        DynamicYesNoConfirmationScreen ConfirmationScreen = (UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen);
        RequirementNavScreen RequirementNavScreen = (UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen);
        AccessoryEvolution AccessoryEvolution = (UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryEvolution") as AccessoryEvolution);
        AccessoryUpgrade AccessoryUpgradePanel = (UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade);
        AccessoryGivingOptions AccessoryGivingOptionsPanel = (UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryGivingOptions") as AccessoryGivingOptions);

        // Precedence: an open accessory panel hides the pet spawner, else a companion detail
        // screen without strengthen or evolve shows it, else the equipment screen shows the
        // player.
        if (AccessoryEvolution != null || AccessoryUpgradePanel != null || AccessoryGivingOptionsPanel != null)
        {
            if (CompanionDetailScreen != null)
                CompanionDetailScreen.PetSpawner.SetActive(false);
        }
        else if (CompanionDetailScreen != null && CompanionStrengthenScreen == null && CompanionEvolveScreen == null)
        {
            CompanionDetailScreen.PetSpawner.SetActive(true);
        }
        else if (CompanionEquipmentScreen != null)
            CompanionEquipmentScreen.ShowPlayer();
        #endregion
        if (RewardSelectScreen != null)
        {
            RewardSelectScreen.OnBack();
        }

        #region EVOLVE_CHECKER
        // The evolve, upgrade and strengthen checks form one if/else chain, so only the first
        // matching one runs.
        if (CompanionEvolveScreen != null && CompanionEvolveScreen.PetMatSlot.PetItemData != null)
        {
            CompanionEvolveScreen.InitializePetMaterialSlotData(CompanionEvolveScreen.PetMatSlot.PetItemData);
        }
        #endregion

        #region UPGRADE_CHECKER
        else if (BlackUpgradeScreen != null && BlackUpgradeScreen.maxUpgrade == true)
        {
            // Closes this panel when the blacksmith upgrade screen reports its maximum; the
            // handler then carries on with the checks below.
            this.OnBack();
        }
        #endregion

        #region STRENGTHEN_CHECKER
        else if (CompanionStrengthenScreen != null && CompanionStrengthenScreen.maxUpgrade == true)
        {
            // The error flag is cleared before EndFunction runs on the strengthen screen.
            CompanionStrengthenScreen.hasError = false;
            CompanionStrengthenScreen.EndFunction();
        }
        #endregion

        #region PURCHASE_CHECKER
        if (ItemMallConfirmPurchaseScreen != null)
        {
            ItemMallConfirmPurchaseScreen.OnBack();
        }
        #endregion
        #region ITEMDROP_CHECKER
        // The drop sparkle runs only when none of the PVE equip, equipment or skills screens is
        // open alongside the drop screen.
        if (DropSystemScreen != null && CompanionPVEEquipScreen == null && CompanionEquipmentScreen == null && SkillsScreen == null)
        {
            DropSystemScreen.OnSparkle();
        }
        #endregion
        /*ITEM MALL (SHOP) CHECK*/
        if ((DropSystemScreen != null && UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") != null))
        {
            this.OnBack();
            return;
        }

        /*COLLECTION CHECK*/
        if (CollectionScreen != null && RequirementNavScreen == null && CraftScreen == null)
        {
            CollectionScreen.EnableCompanion();
            CollectionScreen.EnableBgAnimation();
            CollectionScreen.EnableSelectionAnim();
        }

        /*UnlockConfirmation*/
        if (UnlockConfirmationScreen != null)
        {
            // The player is shown again on the equipment screen before the unlock confirmation
            // closes.
            if (CompanionEquipmentScreen != null)
                CompanionEquipmentScreen.ShowPlayer();
            UnlockConfirmationScreen.OnBack();
        }

        /*Gemstone Creation*/
        if (GemStoneCreationScreen != null)
        {
            // Each open gemstone or confirmation panel below is closed through its own OnBack.
            GemStoneCreationScreen.OnBack();
        }

        /*Remove Gemstone*/
        if (GemStoneRemovalConfirmationScreen != null)
        {
            GemStoneRemovalConfirmationScreen.OnBack();
        }

        /*Upgrade Gemstone*/
        if (UpgradeGemstoneConfirmationScreen != null)
        {
            UpgradeGemstoneConfirmationScreen.OnBack();
        }

        /* Add Gemstone Back Checker*/
        if (AddGemstoneScreen != null)
        {
            AddGemstoneScreen.OnBack();
        }

        /*Confirmation Back Checker*/
        if (ConfirmationScreen != null)
        {
            ConfirmationScreen.OnBack();
        }

        // In Forest, offline and with no equipment screen open, the base ActiveScreen OnBack is
        // called directly, without this class's stamina and ForceHide steps.
        if (GameInformation.SceneName == "Forest" && CompanionPVEEquipScreen == null && CompanionEquipmentScreen == null && PhotonNetwork.connected == false)
        {
            base.OnBack();
        }

        /*PVP BACK CHECKER*/
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            // In the arena field scene, Okay sends the player back to the lobby.
            ArenaHandler.ToLobby();
        }

        if (IsTransferToAvailableChannel == true && GameInformation.SceneName == "Lobby")
        {
            GameObject.Find("PhotonNetworkingManager").GetComponent<PhotonNetworkingManager>().CreateAvailableRoom();
        }

        // The callback runs after all screen handling and just before the panel closes itself.
        if (onOkayButtonClick != null)
            onOkayButtonClick();

        OnBack();
    }

}
