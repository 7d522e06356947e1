/*
 * Fills a popup for one inventory slot with the item's details and routes its three buttons to
 * blacksmith screens. Initiallize checks the slot's weapon, armor and accessory data in that order
 * and draws name, background, icon, grade stars, required level and upgrade level from the first
 * one that is set. It then labels and wires the buttons for either equipment or accessories. Each
 * click handler checks the item's state, then either opens the matching screen through
 * UIScreenManager and closes the popup, or shows an error panel. The selected slot is kept in a
 * field so the handlers, which run later on click, can read it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlotConvenience : ActiveScreen
{
    [SerializeField] Text ItemNameText = null;
    /// <summary>
    /// The code reaches the children of SlotData by index: 0 is the background image, 1 the item
    /// icon, 2 then 0 the star container, 3 the required-level text, 4 the upgrade text and 5 an
    /// extra element used only for accessories.
    /// </summary>
    [SerializeField] GameObject SlotData = null;
    [SerializeField] Button Button1 = null;
    [SerializeField] Button Button2 = null;
    [SerializeField] Button Button3 = null;

    /// <summary>
    /// Set by Initiallize. Every click handler reads it, so the buttons must not be clicked before
    /// Initiallize has run.
    /// </summary>
    InventorySlot inventorySlot = null;

    /// <summary>
    /// Sprite names in the inner background bundle, indexed by the weapon or armor grade cast to
    /// int. For example, a grade value of 3 picks "MAGICAL". A grade outside 0..6 throws
    /// IndexOutOfRangeException.
    /// </summary>
    string[] strGradeCategory = new string[] { "NONE", "NORMAL", "ENHANCED", "MAGICAL", "RARE", "EPIC", "LEGENDARY" };
    /// <summary>
    /// Sprite names in the icon bundle, indexed by the accessory grade cast to int (0..4). For
    /// example, a value of 3 picks "Unique".
    /// </summary>
    string[] strAccessoryGradeCategory = new string[] { "None", "Normal", "Rare", "Unique", "Legendary" };

    /// <summary>
    /// Sizes the panel to 1280 by 720 and hooks the close button, which it finds by position as
    /// child 5 of child 0. It then gives the panel its own Canvas with overrideSorting, so the
    /// panel sorts at order 3 instead of inheriting its parent's order. The GraphicRaycaster lets
    /// that new canvas receive clicks.
    /// </summary>
    public override void Show()
    {
        base.Show();

        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(1280.0f, 720.0f);

        transform.GetChild(0).GetChild(5).GetComponent<Button>().onClick.AddListener(() =>
        {
            CloseButtonClick();
        });

        gameObject.AddComponent<Canvas>();
        gameObject.AddComponent<CanvasGroup>();
        gameObject.AddComponent<GraphicRaycaster>();
        gameObject.GetComponent<Canvas>().overrideSorting = true;
        gameObject.GetComponent<Canvas>().sortingOrder = 3;
    }

    /// <summary>
    /// Only the first non-null item data is used. If all three are null, no fields are filled and
    /// the buttons keep whatever listeners they already had.
    /// </summary>
    public void Initiallize(InventorySlot selectSlot)
    {
        inventorySlot = selectSlot;

        // Only the weapon and armor branches use this, for TranslateItemName. The accessory branch
        // localizes its name directly.
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        if (selectSlot.WeaponItemData != null)
        {
            ItemNameText.text = inventoryScreen.TranslateItemName(selectSlot.WeaponItemData.itemName);
            SlotData.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, strGradeCategory[(int)selectSlot.WeaponItemData.itemGrade]);
            SlotData.transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, selectSlot.WeaponItemData.itemName);

            // Turns on the first N stars, where N is the grade value. A grade of 4 ("RARE") lights
            // stars 0 to 3. The star container needs at least as many children as the highest
            // grade value.
            for (int i = 0; i < (int)selectSlot.WeaponItemData.itemGrade; ++i)
            {
                SlotData.transform.GetChild(2).GetChild(0).GetChild(i).gameObject.SetActive(true);
            }

            SlotData.transform.GetChild(3).GetComponent<Text>().text = "Lv." + selectSlot.WeaponItemData.requiredLevel.ToString();

            UpgradeLevelText(selectSlot.WeaponItemData.itemUpgradeLevel);

            SetButtonWeaponAndArmor();
        }
        else if (selectSlot.ArmorItemData != null)
        {
            ItemNameText.text = inventoryScreen.TranslateItemName(selectSlot.ArmorItemData.itemName);
            SlotData.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, strGradeCategory[(int)selectSlot.ArmorItemData.itemGrade]);

            // Any CharacterPlayer value other than the Male model uses the female armor bundle.
            if (GameInformation.CharacterPlayer == (int)ArmorModel.Male)
                SlotData.transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, selectSlot.ArmorItemData.itemName);
            else
                SlotData.transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, selectSlot.ArmorItemData.itemName);

            for (int i = 0; i < (int)selectSlot.ArmorItemData.itemGrade; ++i)
            {
                SlotData.transform.GetChild(2).GetChild(0).GetChild(i).gameObject.SetActive(true);
            }

            SlotData.transform.GetChild(3).GetComponent<Text>().text = "Lv." + selectSlot.ArmorItemData.requiredLevel.ToString();

            UpgradeLevelText(selectSlot.ArmorItemData.itemUpgradeLevel);

            SetButtonWeaponAndArmor();
        }
        else if (selectSlot.AccessoryItemData != null)
        {
            ItemNameText.text = Localization.Localize(selectSlot.AccessoryItemData.ItemName);
            // Accessories take their background from the icon bundle, using the accessory grade
            // names instead of the equipment ones.
            SlotData.transform.GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, strAccessoryGradeCategory[(int)selectSlot.AccessoryItemData.Grade]);
            SlotData.transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, selectSlot.AccessoryItemData.ItemName);

            for (int i = 0; i < (int)selectSlot.AccessoryItemData.Grade; ++i)
            {
                SlotData.transform.GetChild(2).GetChild(0).GetChild(i).gameObject.SetActive(true);
            }

            SlotData.transform.GetChild(3).GetComponent<Text>().text = "Lv." + selectSlot.AccessoryItemData.RequiredLevel.ToString();

            UpgradeLevelText(selectSlot.AccessoryItemData.ItemUpgradeLevel);

            // Companion accessory types (3 and up) show child 5, and the character's leave it as
            // it is.
            if (selectSlot.AccessoryItemData.AccessoryType >= AccessoryUIMaterialSlot.RING)
            {
                SlotData.transform.GetChild(5).gameObject.SetActive(true);
            }

            SetButtonAccessory();
        }
    }

    /// <summary>
    /// Writes "+N" only when the level is above zero. For example, 5 gives "+5". At 0 the text is
    /// left unchanged.
    /// </summary>
    void UpgradeLevelText(int nUpgradeLevel)
    {
        if (nUpgradeLevel > 0)
        {
            SlotData.transform.GetChild(4).GetComponent<Text>().text = "+" + nUpgradeLevel.ToString();
        }
    }

    /// <summary>
    /// Equipment buttons map to upgrade, limit break and fusion, in that order.
    /// </summary>
    void SetButtonWeaponAndArmor()
    {
        Button1.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Upgrade");
        Button2.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("LimitBreak");
        Button3.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("fusion");

        // AddListener adds to the handlers already there, so the handlers from an earlier
        // Initiallize on the same panel are removed first.
        Button1.onClick.RemoveAllListeners();
        Button2.onClick.RemoveAllListeners();
        Button3.onClick.RemoveAllListeners();
        Button1.onClick.AddListener(() =>
        {
            OnUpgradeButtonClickWeaponAndArmor();
        });

        Button2.onClick.AddListener(() =>
        {
            OnLimitBreakButtonClick();
        });

        Button3.onClick.AddListener(() =>
        {
            OnFusionButtonClick();
        });
    }

    /// <summary>
    /// Accessory buttons map to upgrade, option grant and evolution, in that order.
    /// </summary>
    void SetButtonAccessory()
    {
        Button1.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Upgrade");
        Button2.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Option");
        Button3.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Evolution");

        Button1.onClick.RemoveAllListeners();
        Button2.onClick.RemoveAllListeners();
        Button3.onClick.RemoveAllListeners();
        Button1.onClick.AddListener(() =>
        {
            OnUpgradeButtonClickAccessory();
        });

        Button2.onClick.AddListener(() =>
        {
            OnOptionButtonClick();
        });

        Button3.onClick.AddListener(() =>
        {
            OnEvolutionButtonClick();
        });
    }

    /// <summary>
    /// Opens the upgrade screen first, then calls the slot's OnPointerUp with null event data, then
    /// closes this popup.
    /// </summary>
    void OnUpgradeButtonClickWeaponAndArmor()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        UIScreenManager.Instance.Show("BlacksmithUpgradeEquipmentPanel");
        inventorySlot.OnPointerUp(null);
        ClosePanel();
    }

    void OnLimitBreakButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Weapon data is checked before armor. Limit break is refused while the upgrade level is
        // below the maximum; for example, level 7 of 10 shows the error and returns without
        // closing the popup.
        if (inventorySlot.WeaponItemData != null && string.IsNullOrEmpty(inventorySlot.WeaponItemData.itemName) == false)
        {
            if (inventorySlot.WeaponItemData.itemUpgradeLevel < inventorySlot.WeaponItemData.itemMaxUpgradeLevel)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicSceen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicSceen.InitializeMessage("Weapon should be fully upgraded to Limit Break");
                return;
            }
        }
        else if (inventorySlot.ArmorItemData != null && string.IsNullOrEmpty(inventorySlot.ArmorItemData.itemName) == false)
        {
            if (inventorySlot.ArmorItemData.itemUpgradeLevel < inventorySlot.ArmorItemData.itemMaxUpgradeLevel)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen dynamicSceen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicSceen.InitializeMessage("Weapon should be fully upgraded to Limit Break");
                return;
            }
        }

        // Reached when the item is fully upgraded, or when the slot has neither a named weapon nor
        // a named armor.
        UIScreenManager.Instance.Show("BlacksmithAdvancePanel");
        inventorySlot.OnPointerUp(null);
        ClosePanel();
    }

    void OnFusionButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        UIScreenManager.Instance.Show("BlacksmithFusionSystemPanel");
        inventorySlot.OnPointerUp(null);
        ClosePanel();

    }

    void OnUpgradeButtonClickAccessory()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        UIScreenManager.Instance.Show("BlacksmithAccessoryUpgrade");
        // The screen is looked up after Show so that it is the active instance. If the cast fails,
        // the setup is skipped but the popup still closes.
        AccessoryUpgrade accessoryUpgrade = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;

        if (accessoryUpgrade != null)
        {
            InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            // Places the upgrade screen at a fixed local position before its setup runs.
            accessoryUpgrade.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-316.0f, -36.0f, -120.0f);
            // The coroutine runs on the upgrade screen's own object, so it keeps running after
            // this popup is hidden. It receives the accessory data and its slot index.
            accessoryUpgrade.StartCoroutine(accessoryUpgrade.DeleySetting(inventorySlot.AccessoryItemData, inventorySlot.AccessoryItemData.SlotIndex));
        }

        ClosePanel();
    }

    void OnOptionButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Only Unique and Legendary grades may receive options. Normal or Rare shows an error, and
        // the popup stays open.
        if (inventorySlot.AccessoryItemData.Grade == AccessoryItem.AccessoryGrade.Unique || inventorySlot.AccessoryItemData.Grade == AccessoryItem.AccessoryGrade.Legendary)
        {
            UIScreenManager.Instance.Show("BlacksmithAccessoryGivingOptions");
            AccessoryGivingOptions accessoryOption = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryGivingOptions") as AccessoryGivingOptions;
            accessoryOption.StartCoroutine(accessoryOption.DeleySetting(inventorySlot.AccessoryItemData));
            ClosePanel();
        }
        else
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicSceen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicSceen.InitializeRichMessage("Option grant is only possible with unique rank or higher.");
        }
    }

    void OnEvolutionButtonClick()
    {
        // Evolution requires the accessory to be at its maximum upgrade level. Below that, an
        // error is shown and the popup stays open.
        if (inventorySlot.AccessoryItemData.ItemUpgradeLevel < inventorySlot.AccessoryItemData.itemMaxUpgradeLevel)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicSceen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicSceen.InitializeRichMessage("Upgrade is not Max.");
        }
        else
        {
            // The tap sound plays only on this branch, so the refused case stays silent.
            SoundManager.Instance.PlaySFX("ButtonTap");

            UIScreenManager.Instance.Show("BlacksmithAccessoryEvolution");
            AccessoryEvolution accessoryEvolution = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryEvolution") as AccessoryEvolution;
            accessoryEvolution.StartCoroutine(accessoryEvolution.DeleySetting(inventorySlot.AccessoryItemData));
            ClosePanel();
        }
    }

    /// <summary>
    /// Used after each action that proceeds. Unlike CloseButtonClick, it also calls HideSpawn on
    /// the equipment screen, which must be active, and then force-hides ReinforcePanel.
    /// </summary>
    void ClosePanel()
    {
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        equipmentScreen.HideSpawn();
        UIScreenManager.Instance.ForceHide("ReinforcePanel");
    }

    /// <summary>
    /// The plain close button only force-hides ReinforcePanel and leaves the equipment screen as it
    /// is.
    /// </summary>
    void CloseButtonClick()
    {
        UIScreenManager.Instance.ForceHide("ReinforcePanel");
    }
}
