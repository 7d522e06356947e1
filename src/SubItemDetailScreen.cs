/*
 * Runs a three-button sub-menu over an item detail view, binding the buttons to either accessory
 * actions (upgrade, option grant, evolution) or equipment actions (upgrade, limit break, fusion)
 * depending on what is selected. Accessory handlers take the item from the companion accessory
 * detail panel when it is open and otherwise from the inventory panel's CurrentSlot, while
 * equipment handlers use CurrentSlot only. A handler validates the item, hides the player model,
 * opens the matching blacksmith panel through UIScreenManager, feeds it the item and finally
 * closes the item detail window. A failed check shows DynamicErrorPanel with a message and stops.
 * LoadData refills whichever blacksmith panel is already open, including a gold cost reduced by 4%
 * per level of the production skill whose skillID is 104.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sub item detail screen.
/// </summary>
public class SubItemDetailScreen : MonoBehaviour {

    /// <summary>
    /// The sub button texts.
    /// </summary>
    [SerializeField] private Text[] m_SubonText;

    /// <summary>
    /// The sub button.
    /// </summary>
    [SerializeField] private Button[] m_SubButton;
    
	/// <summary>
    /// Start this instance.
    /// </summary>
    private void Start() {
        // Both panels are looked up once on start. A null from GetActiveScreen is how this method
        // tells that the companion accessory panel is not open.
        InventorySystemScreen invenKeyCodeScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
        CompanionAccessoryItemDetailScreen peningscs = (CompanionAccessoryItemDetailScreen)UIScreenManager.Instance.GetActiveScreen("CompanionAccessoryItemDetailPanel");
        // The companion panel takes priority. When it is open, its SelectAccessoryItem alone
        // decides the mode and the inventory slot is not consulted.
        if (peningscs != null) {
            if (peningscs.SelectAccessoryItem != null) {
                InitEvent(EventType.Accessory);
            } else {
                InitEvent(EventType.Equipment);
            }
        } else {
            // Without the companion panel, an accessory counts as selected only if the slot has
            // AccessoryItemData with a non-empty ItemName. A slot holding an accessory object
            // whose name is empty falls back to the equipment buttons.
            if (invenKeyCodeScreen.CurrentSlot.AccessoryItemData != null && !string.IsNullOrEmpty(invenKeyCodeScreen.CurrentSlot.AccessoryItemData.ItemName)) {
                InitEvent(EventType.Accessory);
            } else {
                InitEvent(EventType.Equipment);
            }
        }
    }

    /// <summary>
    /// Inits the event.
    /// </summary>
    /// <param name="eType">E type.</param>
    public void InitEvent(EventType eType) {
        // Expects at least three entries in both m_SubonText and m_SubButton, with labels and
        // buttons matched by index. Index 0 is the upgrade action in both modes, while indices 1
        // and 2 change meaning with eType. AddListener appends rather than replaces, so every call
        // stacks another handler on each button. Start calls this once per instance.
        m_SubonText[0].text = Localization.Localize("Strengthens");
        if (eType == EventType.Accessory) {
            m_SubonText[1].text = Localization.Localize("Add Options");
            m_SubonText[2].text = Localization.Localize("Evolution");
            // Accessory wiring: button 0 opens the upgrade, button 1 the option grant and button 2
            // the evolution. Each lambda calls the handler on this instance when the click
            // happens.
            m_SubButton[0].onClick.AddListener(() => OnAccessoryUpgrade());
            m_SubButton[1].onClick.AddListener(() => OnAccessoryGivingOption());
            m_SubButton[2].onClick.AddListener(() => OnAccessoryAdvancement());
        } else if (eType == EventType.Equipment) {
            m_SubonText[1].text = Localization.Localize("LimitBreak");
            m_SubonText[2].text = Localization.Localize("Fusion");
            // Equipment wiring: button 0 opens the upgrade, button 1 the limit break (advance
            // panel) and button 2 fusion, matching the labels set just above.
            m_SubButton[0].onClick.AddListener(() => OnEquipmentUpgrade());
            m_SubButton[1].onClick.AddListener(() => OnEquipmentSmelting());
            m_SubButton[2].onClick.AddListener(() => OnEquipmentyFusion());
        }
    }
    
    /// <summary>
    /// Selects which set of handlers InitEvent binds. Start picks Accessory when an accessory is
    /// selected and Equipment otherwise.
    /// </summary>
    public enum EventType {
        Accessory,
        Equipment
    }

    /// <summary>
    /// Disable Player Character
    /// </summary>
    private void DisableCharacter() {
        // Hides the spawned player model while a blacksmith panel covers the screen. When
        // EquipmentPanel is not open the call does nothing, so every handler can call it
        // regardless of which screen it was opened from.
        EquipmentScreen equipmentScreen = (EquipmentScreen)UIScreenManager.Instance.GetActiveScreen("EquipmentPanel");
        if (equipmentScreen != null) {
            equipmentScreen.SpawnPlayer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Disable ItemDetail
    /// </summary>
    private void ItemDetailWindowDisable() {
        // Closes the item detail window through its own OnBack, so that window runs its normal
        // back behaviour, and skips this when the window is not open. Handlers call this at the
        // end of their successful path, after the target panel is set up. Error paths return or
        // branch away first, leaving the detail window open behind the error panel.
        ItemDetailWindowScreen itemDetailWindow = (ItemDetailWindowScreen)UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel");
        if (itemDetailWindow != null)
        {
            itemDetailWindow.OnBack();
        }
    }

    /// <summary>
    /// Accessorys the upgrade.
    /// </summary>
    public void OnAccessoryUpgrade() {
        // Records EQUIP as the previous screen in the static LobbyHUDScreen_Normal.g_ePrevScreen
        // before any check, so it is set even when the level check below rejects the item.
        LobbyHUDScreen_Normal.g_ePrevScreen = LobbyHUDScreen_Normal.EPrevScreen.EQUIP;
        SoundManager.Instance.PlaySFX("ButtonTap");
        // Panels are looked up on each click rather than cached, so the handler acts on whichever
        // panels are open at the moment the button is pressed.
        InventorySystemScreen invenKeyCodeScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
        CompanionAccessoryItemDetailScreen peningscs = (CompanionAccessoryItemDetailScreen)UIScreenManager.Instance.GetActiveScreen("CompanionAccessoryItemDetailPanel");
        CompanionDetailScreen petscreen = (CompanionDetailScreen)UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel");
        // The companion model is hidden before validation, so it stays hidden even when the level
        // check below refuses the item and the handler returns.
        if(petscreen != null) {
            petscreen.PetSpawner.gameObject.SetActive(false);
        }
        // accItem and accSlotIndex are handed together to the upgrade panel's DeleySetting. The
        // value -2 marks an accessory taken from the companion panel, while inventory accessories
        // pass their own SlotIndex.
        AccessoryItem accItem = null;
        int accSlotIndex = 0;
        if (peningscs != null) {
            // AccessoryLevelCheck may write itemMaxUpgradeLevel into the item before refusing it,
            // and it shows its own error panel. Returning here therefore needs no further message.
            if (!AccessoryLevelCheck(peningscs.SelectAccessoryItem))
                return;
            accItem = peningscs.SelectAccessoryItem;
            petscreen.PetSpawner.gameObject.SetActive(false);
            // The companion accessory panel is closed before the upgrade panel is opened, so only
            // the blacksmith panel remains in front.
            peningscs.OnBack();
            accSlotIndex = -2;
        } else {
            if (!AccessoryLevelCheck(invenKeyCodeScreen.CurrentSlot.AccessoryItemData))
                return;
            
            if (invenKeyCodeScreen.CurrentSlot == null) {
                invenKeyCodeScreen.CurrentSlot.SlotIndex = -1;
                accSlotIndex = -2;
            } else {
                // For an inventory accessory, the slot index given to the upgrade panel comes from
                // the accessory data's own SlotIndex, not from the inventory slot object.
                accSlotIndex = invenKeyCodeScreen.CurrentSlot.AccessoryItemData.SlotIndex;
            }
            accItem = invenKeyCodeScreen.CurrentSlot.AccessoryItemData;
        }
        // Show comes before GetActiveScreen so the lookup sees the freshly opened panel. If the
        // lookup still returns null, the panel setup is skipped but the item detail window is
        // closed all the same.
        this.DisableCharacter();
        UIScreenManager.Instance.Show("BlacksmithAccessoryUpgrade");
        AccessoryUpgrade accessoryUpgrade = (AccessoryUpgrade)UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade");
        if (accessoryUpgrade != null) {
            // Places the upgrade panel at a fixed local position each time it is opened from here.
            accessoryUpgrade.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-316f, -36f, -120f);
            // The coroutine is started on accessoryUpgrade itself, so it belongs to that panel's
            // MonoBehaviour. Unity stops it if that panel is deactivated or destroyed, not when
            // this sub-menu goes away.
            accessoryUpgrade.StartCoroutine(accessoryUpgrade.DeleySetting(accItem, accSlotIndex));
        }
        this.ItemDetailWindowDisable();
    }

    /// <summary>
    /// Accessorys the giving option.
    /// </summary>
    public void OnAccessoryGivingOption() {
        // Unlike the upgrade path, no level check runs here. The only gate is the grade test
        // further down, and it runs after the companion panel has already been closed.
        LobbyHUDScreen_Normal.g_ePrevScreen = LobbyHUDScreen_Normal.EPrevScreen.EQUIP;
        SoundManager.Instance.PlaySFX("ButtonTap");
        InventorySystemScreen invenKeyCodeScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
        CompanionAccessoryItemDetailScreen peningscs = (CompanionAccessoryItemDetailScreen)UIScreenManager.Instance.GetActiveScreen("CompanionAccessoryItemDetailPanel");
        CompanionDetailScreen petscreen = (CompanionDetailScreen)UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel");
        AccessoryItem accItem = null;
        if (petscreen != null) {
            petscreen.PetSpawner.gameObject.SetActive(false);
        }
        if (peningscs != null) {
            // The accessory is taken as it stands from the companion panel, with no slot index,
            // because the options panel only receives the item.
            accItem = peningscs.SelectAccessoryItem;
            petscreen.PetSpawner.gameObject.SetActive(false);
            peningscs.OnBack();
        } else {
            if (invenKeyCodeScreen.CurrentSlot == null) {
                invenKeyCodeScreen.CurrentSlot.SlotIndex = -1;
            }
            accItem = invenKeyCodeScreen.CurrentSlot.AccessoryItemData;
        }
        // Only Unique and Legendary pass. For example, a Rare accessory is refused at any upgrade
        // level, while a Legendary one opens BlacksmithAccessoryGivingOptions and has DeleySetting
        // started on that panel.
        if (accItem.Grade == AccessoryItem.AccessoryGrade.Unique || accItem.Grade == AccessoryItem.AccessoryGrade.Legendary)
        {
            DisableCharacter();
            UIScreenManager.Instance.Show("BlacksmithAccessoryGivingOptions");
            AccessoryGivingOptions optionsScreen = (AccessoryGivingOptions)UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryGivingOptions");
            // DeleySetting runs as a coroutine owned by the options panel, so its lifetime follows
            // that panel rather than this sub-menu.
            optionsScreen.StartCoroutine(optionsScreen.DeleySetting(accItem));
            ItemDetailWindowDisable();
        }
        else
        {
            // On refusal the item detail window stays open, since ItemDetailWindowDisable is only
            // called on the success branch. A companion accessory panel that was open has already
            // been closed above.
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            dErrorScreen.InitializeRichMessage("Option grant is only possible with unique rank or higher.");
        }
        
    }

    /// <summary>
    /// Accessorys the advancement.
    /// </summary>
    public void OnAccessoryAdvancement() {
        // The gate is AcccessoryRankChechk. The accessory must not be Legendary and must be at its
        // maximum upgrade level. Each failure shows its own message and returns before any panel
        // opens.
        LobbyHUDScreen_Normal.g_ePrevScreen = LobbyHUDScreen_Normal.EPrevScreen.EQUIP;
        SoundManager.Instance.PlaySFX("ButtonTap");
        InventorySystemScreen invenKeyCodeScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
        CompanionAccessoryItemDetailScreen peningscs = (CompanionAccessoryItemDetailScreen)UIScreenManager.Instance.GetActiveScreen("CompanionAccessoryItemDetailPanel");
        CompanionDetailScreen petscreen = (CompanionDetailScreen)UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel");
        AccessoryItem accItem = null;
        if (petscreen != null)
        {
            petscreen.PetSpawner.gameObject.SetActive(false);
        }
        if (peningscs != null) {
            if (!AcccessoryRankChechk(peningscs.SelectAccessoryItem))
                return;
                
            accItem = peningscs.SelectAccessoryItem;
            petscreen.PetSpawner.gameObject.SetActive(false);
            peningscs.OnBack();
        } else {
            if (!AcccessoryRankChechk(invenKeyCodeScreen.CurrentSlot.AccessoryItemData))
                return;
            accItem = invenKeyCodeScreen.CurrentSlot.AccessoryItemData;
        }
        // Applies the same grade table as the two check methods (Normal 5, Rare 10, Unique 15,
        // Legendary 20), and only when the maximum is still 0. The value is written into the item
        // object itself, so it stays on whatever holds that object.
        if (accItem.itemMaxUpgradeLevel == 0) {
            switch (accItem.Grade) {
                case AccessoryItem.AccessoryGrade.Normal: accItem.itemMaxUpgradeLevel = 5; break;
                case AccessoryItem.AccessoryGrade.Rare: accItem.itemMaxUpgradeLevel = 10; break;
                case AccessoryItem.AccessoryGrade.Unique: accItem.itemMaxUpgradeLevel = 15; break;
                case AccessoryItem.AccessoryGrade.Legendary: accItem.itemMaxUpgradeLevel = 20; break;
            }
        }
        // As in the upgrade handler, the player is hidden and the panel shown before it is looked
        // up. The evolution panel is then used directly, so Show must make
        // BlacksmithAccessoryEvolution retrievable.
        DisableCharacter();
        UIScreenManager.Instance.Show("BlacksmithAccessoryEvolution");
        AccessoryEvolution accessoryEvolution = (AccessoryEvolution)UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryEvolution");
        accessoryEvolution.StartCoroutine(accessoryEvolution.DeleySetting(accItem));
        this.ItemDetailWindowDisable();
    }

    /// <summary>
    /// Accessories the level check.
    /// </summary>
    /// <returns><c>true</c>, if level check was accessoryed, <c>false</c> otherwise.</returns>
    /// <param name="item">Item.</param>
    private bool AccessoryLevelCheck(AccessoryItem item) {
        // A stored maximum of 0 is treated as unset and filled from the grade, which changes the
        // item passed in. A grade outside the four listed leaves the maximum at 0.
        if (item.itemMaxUpgradeLevel == 0) {
            switch (item.Grade) {
                case AccessoryItem.AccessoryGrade.Normal: item.itemMaxUpgradeLevel = 5; break;
                case AccessoryItem.AccessoryGrade.Rare: item.itemMaxUpgradeLevel = 10; break;
                case AccessoryItem.AccessoryGrade.Unique: item.itemMaxUpgradeLevel = 15; break;
                case AccessoryItem.AccessoryGrade.Legendary: item.itemMaxUpgradeLevel = 20; break;
            }
        }
        
        // Refuses once the current level has reached the maximum. For example, a Unique accessory
        // with maximum 0 gets 15. At ItemUpgradeLevel 14 the check passes, and at 15 it fails with
        // the MAX message.
        if (item.ItemUpgradeLevel >= item.itemMaxUpgradeLevel) {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            dErrorScreen.InitializeRichMessage("The enhancement is MAX and cannot be made any further.");
            // false tells the caller to abort, and the error panel is already showing by this
            // point.
            return false;
        }
        return true;
    }

    /// <summary>
    /// Acccessories the rank chechk.
    /// </summary>
    /// <returns><c>true</c>, if rank chechk was acccessoryed, <c>false</c> otherwise.</returns>
    /// <param name="item">Item.</param>
    private bool AcccessoryRankChechk(AccessoryItem item) {
        // Legendary is refused before the maximum is filled in, so a Legendary item never reaches
        // the level test and its itemMaxUpgradeLevel is left unchanged here.
        if (item.Grade == AccessoryItem.AccessoryGrade.Legendary) {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            dErrorScreen.InitializeRichMessage("The highest level of jewelry can be promoted.");
            return false;
        }

        if (item.itemMaxUpgradeLevel == 0) {
            switch (item.Grade) {
                case AccessoryItem.AccessoryGrade.Normal: item.itemMaxUpgradeLevel = 5; break;
                case AccessoryItem.AccessoryGrade.Rare: item.itemMaxUpgradeLevel = 10; break;
                case AccessoryItem.AccessoryGrade.Unique: item.itemMaxUpgradeLevel = 15; break;
                case AccessoryItem.AccessoryGrade.Legendary: item.itemMaxUpgradeLevel = 20; break;
            }
        }
        
        // This is the reverse of AccessoryLevelCheck: the item must already be at or above its
        // maximum. For example, a Rare accessory with maximum 10 at level 9 is refused with the
        // not-MAX message, and at level 10 it passes.
        if (item.ItemUpgradeLevel < item.itemMaxUpgradeLevel) {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            dErrorScreen.InitializeRichMessage("The accessory Upgrade Level is not MAX.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Equipments the upgrade.
    /// </summary>
    public void OnEquipmentUpgrade() {
        // None of the equipment handlers set g_ePrevScreen or look at the companion panel. They
        // work from the inventory panel's CurrentSlot only.
        SoundManager.Instance.PlaySFX("ButtonTap");

        InventorySystemScreen itemScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        // The upgrade panel is opened and the player hidden before the slot is examined, so the
        // panel is shown whichever branch runs below.
        UIScreenManager.Instance.Show("BlacksmithUpgradeEquipmentPanel");
        DisableCharacter();

        if (itemScreen.CurrentSlot == null) {
            BlacksmithUpgradeEquipmentScreen upgradEquipmentScreen = (BlacksmithUpgradeEquipmentScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel");
            int upgradeScore = 0;

            if (itemScreen.CurrentSlot.WeaponItemData != null) {
                itemScreen.CurrentSlot.ArmorItemData = null;
                upgradEquipmentScreen.UpgradeSlotItem.ArmorItemData = null;

                WeaponItem w_Item = ObjectCloner.Clone<WeaponItem>(itemScreen.CurrentSlot.WeaponItemData);
                upgradEquipmentScreen.UpgradeSlotItem.WeaponItemData = w_Item;
                upgradeScore = (itemScreen.CurrentSlot.WeaponItemData.itemUpgradeLevel + 1) * 1000;
            } else if (itemScreen.CurrentSlot.ArmorItemData != null) {
                itemScreen.CurrentSlot.WeaponItemData = null;
                upgradEquipmentScreen.UpgradeSlotItem.WeaponItemData = null;

                ArmorItem a_Item = ObjectCloner.Clone<ArmorItem>(itemScreen.CurrentSlot.ArmorItemData);
                upgradEquipmentScreen.UpgradeSlotItem.ArmorItemData = a_Item;
                upgradeScore = (itemScreen.CurrentSlot.ArmorItemData.itemUpgradeLevel + 1) * 1000;
            }

            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
            int blackSmithLvVal = Mathf.RoundToInt(upgradeScore - (blackSmithLv * 4 * 0.01f) * upgradeScore);

            upgradEquipmentScreen.GoldValue.text = blackSmithLvVal.ToString();
            upgradEquipmentScreen.UpgradeSlotItem.SlotIndex = -1;
            upgradEquipmentScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
            upgradEquipmentScreen.InitializeUpgradeSlot();
        } else {
            itemScreen.CurrentSlot.OnPointerUp(null);
        }
        // Closes the item detail window as the last step, after the upgrade panel has been
        // prepared.
        this.ItemDetailWindowDisable();
    }

    /// <summary>
    /// Equipments the smelting.
    /// </summary>
    public void OnEquipmentSmelting() {
        // Validation runs first and uses only the item data. Only a weapon or armor with a
        // non-empty itemName is checked. A slot with neither skips validation and goes straight on
        // to open the advance panel.
        SoundManager.Instance.PlaySFX("ButtonTap");
        InventorySystemScreen invenKeyCodeScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        if (invenKeyCodeScreen.CurrentSlot.WeaponItemData != null && !string.IsNullOrEmpty(invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemName)) {
            // Limit break needs a fully upgraded item, so itemUpgradeLevel below
            // itemMaxUpgradeLevel is refused. For example, a weapon at 9 of 10 is refused, while
            // one at 10 of 10 goes on to the grade test.
            if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemUpgradeLevel < invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel) {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                // Sets the error panel's Canvas sortingOrder to 7 for this message, so it draws
                // above canvases with a lower order.
                dErrorScreen.GetComponent<Canvas>().sortingOrder = 7;
                dErrorScreen.InitializeMessage("Weapon should be fully upgraded to Limit Break");
                return;
            }

            // SIXSTAR is refused, so the grade cost tables later in this file only need ONESTAR to
            // FIVESTAR.
            if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR) {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                dErrorScreen.InitializeMessage("Weapon is fully upgraded.");
                return;
            }
            // For a valid weapon, the inventory panel's tab state is changed and its weapon tab
            // reselected before the advance panel opens. The armor branch goes straight to opening
            // the panel.
            invenKeyCodeScreen.OnChangeTab(false);
            invenKeyCodeScreen.OnWeaponTabButtonClick();
        } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData != null && !string.IsNullOrEmpty(invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemName)) {
            // Armor needs the same full upgrade as weapons before it can go further.
            if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemUpgradeLevel < invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel) {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                dErrorScreen.InitializeMessage("Weapon should be fully upgraded to Limit Break");
                return;
            }

            if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR) {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                dErrorScreen.InitializeMessage("Armor is fully upgraded.");
                return;
            }
        }

        // Opened before DisableCharacter and before the slot is examined, so the advance panel
        // appears for every item that got past the validation above.
        UIScreenManager.Instance.Show("BlacksmithAdvancePanel");
        BlacksmithAdvanceScreen blackSmithAdvanceScreen = (BlacksmithAdvanceScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel");
        this.DisableCharacter();

        if (invenKeyCodeScreen.CurrentSlot == null) {
            if (invenKeyCodeScreen.CurrentSlot.WeaponItemData != null && !string.IsNullOrEmpty(invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemName)) {
                invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemStatus = WeaponItem.ItemStatus.EQUIPPED;
                invenKeyCodeScreen.CurrentSlot.ArmorItemData = null;
                blackSmithAdvanceScreen.UpgradeSlotItem.SlotIndex = -1;
                blackSmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
                WeaponItem w_Item = ObjectCloner.Clone<WeaponItem>(invenKeyCodeScreen.CurrentSlot.WeaponItemData);
                blackSmithAdvanceScreen.UpgradeSlotItem.WeaponItemData = w_Item;
                blackSmithAdvanceScreen.UpgradeSlotItem.ArmorItemData = null;
                blackSmithAdvanceScreen.UpgradeSlotItem.InitializeUpgradeSlot();
                blackSmithAdvanceScreen.ShowMessage();
                StartCoroutine(invenKeyCodeScreen.InitializeWeaponTab(false, false));

                if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR) //1성이면 5000
                {
                    int total = 5000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isAdvance = true;
                } else if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR) //2성이면 10000
                  {
                    int total = 10000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isAdvance = true;
                } else if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR) //3성이면 15000
                  {
                    int total = 15000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isAdvance = true;
                } else if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR) //4성이면 20000
                  {
                    int total = 20000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isLimitBreak = true;
                } else if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR) //5성이면 30000
                  {
                    int total = 30000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isLimitBreak = true;
                }

                blackSmithAdvanceScreen.InitializeBlacksmithProcess();
            } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData != null && !string.IsNullOrEmpty(invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemName))
            {
                invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                invenKeyCodeScreen.CurrentSlot.WeaponItemData = null;
                blackSmithAdvanceScreen.UpgradeSlotItem.SlotIndex = -1;
                blackSmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;

                if (EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.itemID == invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemID) {
                    invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemType = ArmorItem.ItemType.GAUNTLET;
                } else if (EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.itemID == invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemID) {
                    invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemType = ArmorItem.ItemType.SHIRT;
                } else if (EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.itemID == invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemID) {
                    invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemType = ArmorItem.ItemType.PANTS;
                } else if (EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.itemID == invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemID) {
                    invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemType = ArmorItem.ItemType.SHOES;
                }

                blackSmithAdvanceScreen.UpgradeSlotItem.ArmorItemData.itemType = invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemType;
                
                ArmorItem a_Item = ObjectCloner.Clone<ArmorItem>(invenKeyCodeScreen.CurrentSlot.ArmorItemData);
                blackSmithAdvanceScreen.UpgradeSlotItem.ArmorItemData = a_Item;
                blackSmithAdvanceScreen.UpgradeSlotItem.WeaponItemData = null;
                blackSmithAdvanceScreen.UpgradeSlotItem.InitializeUpgradeSlot();
                blackSmithAdvanceScreen.ShowMessage();
                StartCoroutine(invenKeyCodeScreen.InitializeArmorTab(false, false));
                if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR) //1성이면 5000
                {
                    int total = 5000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isAdvance = true;
                }
                else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR) //2성이면 10000
                {
                    int total = 10000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isAdvance = true;
                }
                else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR) //3성이면 15000
                {
                    int total = 15000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isAdvance = true;
                }
                else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR) //4성이면 20000
                {
                    int total = 20000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isLimitBreak = true;
                }
                else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR) //5성이면 30000
                {
                    int total = 30000;
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                    blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                    blackSmithAdvanceScreen.isLimitBreak = true;
                }

                blackSmithAdvanceScreen.InitializeBlacksmithProcess();
            }
        } else {
            invenKeyCodeScreen.CurrentSlot.OnPointerUp(null);
        }
        // Reached on each path that passed validation, closing the item detail window after the
        // advance panel has been set up.
        this.ItemDetailWindowDisable();
    }
    /// <summary>
    /// Equipmenties the fusion.
    /// </summary>
    public void OnEquipmentyFusion() {
        // Fusion runs no validation here. The fusion panel is opened and the player hidden before
        // the slot is examined. The requiredLevel 60 and SIXSTAR limits are checked in LoadData
        // when the fusion panel is refilled.
        SoundManager.Instance.PlaySFX("ButtonTap");
        InventorySystemScreen invenKeyCodeScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        UIScreenManager.Instance.Show("BlacksmithFusionSystemPanel");
        this.DisableCharacter();
        BlacksmithFusionScreen fusionScreen = (BlacksmithFusionScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel");

        if (invenKeyCodeScreen.CurrentSlot == null) {         

            if (invenKeyCodeScreen.CurrentSlot.WeaponItemData != null) {
                invenKeyCodeScreen.CurrentSlot.ArmorItemData = null;
                fusionScreen.UpgradeSlotItem.ArmorItemData = null;

                fusionScreen.UpgradeSlotItem.InitializeDefaultSlot();
                fusionScreen.UpgradeSlotItem.SlotIndex = -1;
                fusionScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
                WeaponItem w_Item = ObjectCloner.Clone<WeaponItem>(invenKeyCodeScreen.CurrentSlot.WeaponItemData);
                fusionScreen.UpgradeSlotItem.WeaponItemData = w_Item;

                fusionScreen.isWeapon = true;
            } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData != null) {
                invenKeyCodeScreen.CurrentSlot.WeaponItemData = null;
                fusionScreen.UpgradeSlotItem.WeaponItemData = null;

                fusionScreen.UpgradeSlotItem.InitializeDefaultSlot();
                fusionScreen.UpgradeSlotItem.SlotIndex = -1;
                fusionScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
                ArmorItem a_Item = ObjectCloner.Clone<ArmorItem>(invenKeyCodeScreen.CurrentSlot.ArmorItemData);
                fusionScreen.UpgradeSlotItem.ArmorItemData = a_Item;

                fusionScreen.isArmor = true;
            }

            fusionScreen.UpgradeSlotItem.InitializeUpgradeSlot();
            fusionScreen.ShowMessage();
            fusionScreen.InitializeBlacksmithProcess();
            fusionScreen.ResetEndProduct();

            fusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetLevelUpTokenLoader();
            fusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetRankUpTokenLoader();
            fusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().ResetShieldLoader();
            fusionScreen.hasLevelUpToken = false;
            fusionScreen.hasRankUpToken = false;
            fusionScreen.hasShield = false;
        } else {
            invenKeyCodeScreen.CurrentSlot.OnPointerUp(null);
        }
        // Closes the item detail window once the fusion panel has been prepared.
        this.ItemDetailWindowDisable();
    }

    /// <summary>
    /// Loads the data.
    /// </summary>
    /// <returns>The data.</returns>
    public IEnumerator LoadData() {
        // Panels are tried in the order fusion, upgrade, advance, and only the first one found is
        // refilled, so any other open blacksmith panel is left as it was. All of this work runs in
        // the coroutine's first step, before the single yield at the end.
        InventorySystemScreen invenKeyCodeScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
        BlacksmithFusionScreen fusionScreen = (BlacksmithFusionScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel");
        BlacksmithUpgradeEquipmentScreen upgradEquipmentScreen = (BlacksmithUpgradeEquipmentScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel");
        BlacksmithAdvanceScreen blackSmithAdvanceScreen = (BlacksmithAdvanceScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel");

        if (fusionScreen != null) {
            // 1. requirements are provided before loading the item save data.
            LevelUpTokenSlot lvlUpToken = fusionScreen.LevelUpTokenRequirement.GetComponent<LevelUpTokenSlot>();
            // The slot components of the three requirement objects are fetched up front, so both
            // the weapon and armor branches can reset them after loading the item.
            RankUpTokenSlot rankUpToken = fusionScreen.RankUpTokenRequirement.GetComponent<RankUpTokenSlot>();
            ShieldSlot shield = fusionScreen.ShieldRequirement.GetComponent<ShieldSlot>();

            // A weapon in the slot takes precedence, and armor is only considered when
            // WeaponItemData is null. A slot with neither leaves the fusion panel untouched.
            if (invenKeyCodeScreen.CurrentSlot.WeaponItemData != null) {
                // Fusion is refused at requiredLevel 60 or above, and separately for SIXSTAR, with
                // the same message. Either refusal leaves the fusion panel's current item and
                // requirements in place.
                if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.requiredLevel >= 60) {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                    dErrorScreen.InitializeMessage("You cannot fuse this weapon any further.");
                } else {
                    if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR) {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                        dErrorScreen.InitializeMessage("You cannot fuse this weapon any further.");
                    } else {
                        // Weapon branch: the slot is reset to default, marked FULL and given the
                        // weapon passed through ObjectCloner.Clone. SlotIndex is not assigned
                        // here, whereas the armor branch copies it from the inventory slot.
                        fusionScreen.UpgradeSlotItem.InitializeDefaultSlot();
                        fusionScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;

                        WeaponItem w_Item = ObjectCloner.Clone<WeaponItem>(invenKeyCodeScreen.CurrentSlot.WeaponItemData);
                        fusionScreen.UpgradeSlotItem.WeaponItemData = w_Item;

                        fusionScreen.UpgradeSlotItem.InitializeUpgradeSlot();
                        fusionScreen.ShowMessage();
                        // isWeapon is set after ShowMessage and before
                        // InitializeBlacksmithProcess, with ResetEndProduct following the process
                        // setup.
                        fusionScreen.isWeapon = true;
                        fusionScreen.InitializeBlacksmithProcess();
                        fusionScreen.ResetEndProduct();

                        // 2. Reset the Requirements
                        lvlUpToken.ResetLevelUpToken();
                        // Each requirement slot is reset first, and the loaders after it, so the
                        // loaders repopulate from slots that are already cleared.
                        rankUpToken.ResetRankUpToken();
                        shield.ResetShield();
                        // 2-1. Do a full loader reset to display all of the requirements without user input.
                        fusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetLevelUpTokenLoader();
                        fusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetRankUpTokenLoader();
                        fusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().ResetShieldLoader();
                        // The three has-flags end false, so the panel starts the new item with no
                        // level-up token, rank-up token or shield marked as present.
                        fusionScreen.hasLevelUpToken = false;
                        fusionScreen.hasRankUpToken = false;
                        fusionScreen.hasShield = false;
                    }
                }
            } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData != null) {
                // You cannot fuse this armor any further.
                if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.requiredLevel >= 60) {
                    // Armor gets the same two refusals as weapons: requiredLevel 60 or more here
                    // and SIXSTAR just below, each with the armor message.
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                    dErrorScreen.InitializeMessage("You cannot fuse this armor any further.");
                } else {
                    if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR) {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                        dErrorScreen.InitializeMessage("You cannot fuse this armor any further.");
                    } else {
                        // The armor branch also clears the slot with ResetData and resets the end
                        // product before filling the slot, and it takes SlotIndex from the
                        // inventory slot.
                        fusionScreen.UpgradeSlotItem.ResetData();
                        fusionScreen.UpgradeSlotItem.InitializeDefaultSlot();
                        fusionScreen.ResetEndProduct();
                        fusionScreen.UpgradeSlotItem.SlotIndex = invenKeyCodeScreen.CurrentSlot.SlotIndex;
                        fusionScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;

                        ArmorItem a_Item = ObjectCloner.Clone<ArmorItem>(invenKeyCodeScreen.CurrentSlot.ArmorItemData);
                        fusionScreen.UpgradeSlotItem.ArmorItemData = a_Item;

                        fusionScreen.UpgradeSlotItem.InitializeUpgradeSlot();
                        fusionScreen.ShowMessage();
                        // isArmor is set before InitializeBlacksmithProcess. The requirement reset
                        // that follows matches the weapon branch step for step.
                        fusionScreen.isArmor = true;
                        fusionScreen.InitializeBlacksmithProcess();

                        // 2. Reset the Requirements
                        lvlUpToken.ResetLevelUpToken();
                        rankUpToken.ResetRankUpToken();
                        shield.ResetShield();
                        // 2-1. Do a full loader reset to display all of the requirements without user input.
                        fusionScreen.LevelUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetLevelUpTokenLoader();
                        fusionScreen.RankUpTokenRequirement.GetComponent<RequirementItemLoader>().ResetRankUpTokenLoader();
                        fusionScreen.ShieldRequirement.GetComponent<RequirementItemLoader>().ResetShieldLoader();
                        fusionScreen.hasLevelUpToken = false;
                        fusionScreen.hasRankUpToken = false;
                        fusionScreen.hasShield = false;
                    }
                }
            }
        } else if (upgradEquipmentScreen != null) {
            // The upgrade slot is cleared before the item is checked, so a refused item still
            // leaves the slot emptied.
            upgradEquipmentScreen.UpgradeSlotItem.ResetData();
            // Makes the Upgrade Screen load the proper amount of gold to perform the upgrade.
            if (invenKeyCodeScreen.CurrentSlot.WeaponItemData != null) {
                // At or above the maximum upgrade level, the Restrict sound plays and the error
                // shows instead of the item being loaded into the slot.
                if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemUpgradeLevel >= invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel) {
                    SoundManager.Instance.PlaySFX("Restrict");
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                    dErrorScreen.InitializeMessage("Max Upgrade Level reached.");
                } else {
                    SoundManager.Instance.PlaySFX("ButtonTap");
                    WeaponItem w_Item = ObjectCloner.Clone<WeaponItem>(invenKeyCodeScreen.CurrentSlot.WeaponItemData);
                    upgradEquipmentScreen.UpgradeSlotItem.WeaponItemData = w_Item;
                    // The base cost is (itemUpgradeLevel + 1) * 1000. For example, an item at
                    // level 2 has a base of 3000 before the skill discount.
                    int upgradeScore = (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemUpgradeLevel + 1) * 1000;

                    // Finds the production skill slot whose SkillItemData.skillID is 104.
                    // List.Find gives null when none matches, so that slot must exist for this
                    // line to succeed.
                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    // The discount is 4% of the base per skill level, rounded to the nearest int.
                    // For example, base 3000 with skill level 5 gives 3000 - 0.20 * 3000 = 2400,
                    // and level 25 brings the cost to 0.
                    int blackSmithLvVal = Mathf.RoundToInt(upgradeScore - (blackSmithLv * 4 * 0.01f) * upgradeScore);

                    upgradEquipmentScreen.GoldValue.text = blackSmithLvVal.ToString();
                }
            } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData != null) {
                if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemUpgradeLevel >= invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel) {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    SoundManager.Instance.PlaySFX("Restrict");
                    DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                    dErrorScreen.InitializeMessage("Max Upgrade Level reached.");
                } else {
                    SoundManager.Instance.PlaySFX("ButtonTap");
                    ArmorItem a_Item = ObjectCloner.Clone<ArmorItem>(invenKeyCodeScreen.CurrentSlot.ArmorItemData);
                    upgradEquipmentScreen.UpgradeSlotItem.ArmorItemData = a_Item;
                    // Armor uses the same base formula as weapons. For example, armor at level 0
                    // has a base of 1000, and skill level 5 turns that into 800.
                    int upgradeScore = (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemUpgradeLevel + 1) * 1000;

                    int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int blackSmithLvVal = Mathf.RoundToInt(upgradeScore - (blackSmithLv * 4 * 0.01f) * upgradeScore);

                    upgradEquipmentScreen.GoldValue.text = blackSmithLvVal.ToString();
                }
            }
            // Runs whichever branch ran above, including a refusal or a slot with neither weapon
            // nor armor, so the slot is marked FULL and re-initialised in every upgrade-panel
            // case.
            upgradEquipmentScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
            upgradEquipmentScreen.InitializeUpgradeSlot();
        } else if (blackSmithAdvanceScreen != null) {
            // Clears the advance slot before the checks, so a refusal below leaves it empty.
            blackSmithAdvanceScreen.UpgradeSlotItem.ResetData();
            //advanceWeapon
            if (invenKeyCodeScreen.CurrentSlot.WeaponItemData != null) {
                // Advance needs itemUpgradeLevel to equal itemMaxUpgradeLevel exactly. Any other
                // level gets the Restrict sound and the limit-break message.
                if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemUpgradeLevel == invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel) {
                    // A SIXSTAR weapon at its maximum shows the fully-upgraded message and, if
                    // LoadingWindowPanel2 is open, closes it through OnBack, because no advance
                    // setup follows.
                    if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR) {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                        dErrorScreen.InitializeMessage("Weapon is fully upgraded.");

                        LoadingWindowScreen loadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
                        if (loadingWindowScreen != null) {
                            loadingWindowScreen.OnBack();
                        }
                    } else {
                        blackSmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
                        WeaponItem w_Item = ObjectCloner.Clone<WeaponItem>(invenKeyCodeScreen.CurrentSlot.WeaponItemData);
                        blackSmithAdvanceScreen.UpgradeSlotItem.WeaponItemData = w_Item;
                        blackSmithAdvanceScreen.UpgradeSlotItem.InitializeUpgradeSlot();
                        blackSmithAdvanceScreen.ShowMessage();
                        // The base cost rises with grade, from ONESTAR 5000 to FIVESTAR 30000, and
                        // gets the same 4%-per-skill-level discount as upgrades. For example,
                        // THREESTAR 15000 with skill level 10 gives 15000 - 0.40 * 15000 = 9000.
                        // ONESTAR to THREESTAR set isAdvance, FOURSTAR and FIVESTAR set
                        // isLimitBreak, and neither flag is set back to false here.
                        if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR) //1성이면 5000
                        {
                            int total = 5000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isAdvance = true;
                        } else if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR) //2성이면 10000
                          {
                            int total = 10000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isAdvance = true;
                        } else if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR) //3성이면 15000
                          {
                            int total = 15000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isAdvance = true;
                        } else if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR) //4성이면 20000
                          {
                            int total = 20000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isLimitBreak = true;
                        } else if (invenKeyCodeScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR) //5성이면 30000
                          {
                            int total = 30000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isLimitBreak = true;
                        }

                        // The process is initialised only after the cost text and the advance or
                        // limit-break flag have been set.
                        blackSmithAdvanceScreen.InitializeBlacksmithProcess();

                        // The tap sound plays at the end of the weapon branch, whereas the armor
                        // branch plays it before setting up the slot.
                        SoundManager.Instance.PlaySFX("ButtonTap");
                    }
                } else {
                    SoundManager.Instance.PlaySFX("Restrict");
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                    dErrorScreen.InitializeMessage("Weapon should be fully upgraded to Limit Break");
                }
            } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData != null) {
                if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemUpgradeLevel == invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel) {
                    // A SIXSTAR armor at its maximum is handled like the weapon case: message,
                    // then LoadingWindowPanel2 closed if it is open.
                    if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR) {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                        dErrorScreen.InitializeMessage("Armor is fully upgraded.");

                        LoadingWindowScreen loadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
                        if (loadingWindowScreen != null) {
                            loadingWindowScreen.OnBack();
                        }
                    } else {
                        SoundManager.Instance.PlaySFX("ButtonTap");
                        blackSmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
                        ArmorItem a_Item = ObjectCloner.Clone<ArmorItem>(invenKeyCodeScreen.CurrentSlot.ArmorItemData);
                        blackSmithAdvanceScreen.UpgradeSlotItem.ArmorItemData = a_Item;
                        blackSmithAdvanceScreen.UpgradeSlotItem.InitializeUpgradeSlot();
                        blackSmithAdvanceScreen.ShowMessage();
                        // Started on this sub-menu rather than on the inventory panel, so Unity
                        // stops it if this object is deactivated. The weapon branch does not
                        // refresh a tab at this point.
                        StartCoroutine(invenKeyCodeScreen.InitializeArmorTab(false, false));
                        // The armor costs and flags follow the same grade table and discount as
                        // the weapon branch. For example, FOURSTAR 20000 with skill level 5 gives
                        // 16000 and sets isLimitBreak.
                        if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR) //1성이면 5000
                        {
                            int total = 5000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isAdvance = true;
                        } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR) //2성이면 10000
                          {
                            int total = 10000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isAdvance = true;
                        } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR) //3성이면 15000
                          {
                            int total = 15000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isAdvance = true;
                        } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR) //4성이면 20000
                          {
                            int total = 20000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isLimitBreak = true;
                        } else if (invenKeyCodeScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR) //5성이면 30000
                          {
                            int total = 30000;
                            int blackSmithLv = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                            int blackSmithLvVal = Mathf.RoundToInt(total - (blackSmithLv * 4 * 0.01f) * total);
                            blackSmithAdvanceScreen.GoldValue.text = blackSmithLvVal.ToString();
                            blackSmithAdvanceScreen.isLimitBreak = true;
                        }

                        blackSmithAdvanceScreen.InitializeBlacksmithProcess();
                    }
                } else {
                    // Armor that is not exactly at its maximum is refused with the Restrict sound
                    // and the message below.
                    SoundManager.Instance.PlaySFX("Restrict");
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                    dErrorScreen.InitializeMessage("Weapon should be fully upgraded to Limit Break");
                }
            }
        }
        // StartCoroutine runs everything above in the first step, and the coroutine ends when
        // resumed on the next frame.
        yield return null;
    }

    /// <summary>
    /// Equipments the upgrade.
    /// </summary>
    /// <returns>The upgrade.</returns>
    public IEnumerator EquipmentUpgrade()
    {
        yield return null;
    }
}
