using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is responsible for the equipment screen in the game.
/// </summary>
public class EquipmentScreen : ActiveScreen
{
    public int initShirtID;
    public int initGlovesID;
    public int initPantsID;
    public int initShoesID;
    public int initWeaponID;

    public int initPotionOneID;
    public int initPotionTwoID;

    public int initAmulet;
    public int initRing1;
    public int initRing2;

    public bool initEquippedShirt;
    public bool initEquippedGloves;
    public bool initEquippedPants;
    public bool initEquippedShoes;
    public bool initEquippedWeapon;

    public bool initEquippedPotOne;
    public bool initEquippedPotTwo;
    public bool UnequipOnEquipmentSlot;

    public bool initEquippedAmulet;
    public bool initEquippedRing1;
    public bool initEquippedRing2;

    public int initShirtCostumeID;
    public int initGlovesCostumeID;
    public int initPantsCostumeID;
    public int initShoesCostumeID;

    public bool initEquippedShirtCostume;
    public bool initEquippedGlovesCostume;
    public bool initEquippedPantsCostume;
    public bool initEquippedShoesCostume;

    public bool isCostume;
    public bool isCostumeView;

    [Space(10)]
    [Header("PLAYER")]

    /// <summary>
    /// The swordsman male / this is used to hold the value of the Skeletal Animation under Swordman male prefab that
    /// is used in the equipment scene.
    /// </summary>
    public SkeletonAnimation swordsmanMale;

    /// <summary>
    /// The swordsman female / this is used to hold the value of the Skeletal Animation under Swordman female prefab that
    /// is used in the equipment scene.
    /// </summary>
    public SkeletonAnimation swordsmanFemale;

    [SerializeField]
    private GameObject spawn;

    [SerializeField]
    private SkeletonAnimation player;
    private SkeletonAnimation privateplayer;

    [Space(10)]
    [Header("PLAYER INFO")]

    /// <summary>
    /// The player name level label / this is used to hold the value of Text component under Screen_PlayerNameLevel gameobject
    /// that is used in the equipment scene.
    /// </summary>
    [SerializeField]
    private Text playerNameLevelLabel;

    [Space(10)]
    [SerializeField]
    private Button EquipmentButton;

    [SerializeField]
    private Button CostumeButton;

    [SerializeField]
    public Button DetailsButton;

    [Space(10)]
    [Header("EQUIPMENT SLOT LIST")]

    /// <summary>
    /// The equipment slot list / this is used to hold all equipment slots present in the players equipped items.
    /// </summary>
    [SerializeField]
    private List <EquipmentSlot> equipmentSlotList;

    /// <summary>
    /// The current slot / this is used to serve as a temporary holder of the current equipment slot in case of actions
    /// being made to it.
    /// </summary>
    [SerializeField]
    private EquipmentSlot currentSlot;

    [Space(10)]
    [Header("SHIRT SLOT")]

    /// <summary>
    /// The shirt slot / this is used to hold the value of the gameobject: Equipment_Slot_Shirt that is used to represent
    /// the player's equipped shirt.
    /// </summary>
    [SerializeField]
    private EquipmentSlot shirtSlot;

    [Space(10)]
    [Header("PANTS SLOT")]

    /// <summary>
    /// The pants slot / this is used to hold the value of the gameobject: Equipment_Slot_Shirt that is used to represent
    /// the player's equipped pants.
    /// </summary>
    [SerializeField]
    private EquipmentSlot pantsSlot;

    [Space(10)]
    [Header("GAUNTLET SLOT")]

    /// <summary>
    /// The gauntlet slot / this is used to hold the value of the gameobject: Equipment_Slot_Shirt that is used to represent
    /// the player's equipped gauntlet.
    /// </summary>
    [SerializeField]
    private EquipmentSlot gauntletSlot;

    [Space(10)]
    [Header("WEAPON SLOT")]

    /// <summary>
    /// The weapon slot / this is used to hold the value of the gameobject: Equipment_Slot_Shirt that is used to represent
    /// the player's equipped weapon.
    /// </summary>
    [SerializeField]
    private EquipmentSlot weaponSlot;

    [Space(10)]
    [Header("SHOES SLOT")]

    /// <summary>
    /// The shoes slot / this is used to hold the value of the gameobject: Equipment_Slot_Shirt that is used to represent
    /// the player's equipped shoes.
    /// </summary>
    [SerializeField]
    private EquipmentSlot shoesSlot;

    [Space(10)]
    [Header("NECKLACE SLOT")]
    [SerializeField]
    private EquipmentSlot NecklaceSlot;

    [Space(10)]
    [Header("RING1 SLOT")]
    [SerializeField]
    private EquipmentSlot Ring1Slot;

    [Space(10)]
    [Header("RING2 SLOT")]
    [SerializeField]
    private EquipmentSlot Ring2Slot;

    private EquipmentSlot weaponslot;
    private EquipmentSlot shirtslot;
    private EquipmentSlot pantsslot;
    private EquipmentSlot gauntletslot;
    private EquipmentSlot shoesslot;
    private EquipmentSlot amuletslot;
    private EquipmentSlot ring1slot;
    private EquipmentSlot ring2slot;

    /// <summary>
    /// Mesh parts changer / this is used to hold the value of MeshPartsChanger to use his Equipment Change method.
    /// </summary>
    private MeshPartsChanger meshPartsChanger;

    /// <summary>
    /// Slot names / this is used to hold the slot name of the player to use for the ChangeEquipment method in meshPartsChanger.
    /// </summary>
    private SlotNames slotNames;

    /// <summary>
    /// Attachment names / this is used to hold the attachment name of the player to use for the ChangeEquipment method in meshPartsChanger.
    /// </summary>
    private AttachmentNames attachmentNames;

    /// <summary>
    /// Region names / this is used to hold the region name of the player to use for the ChangeEquipment method in meshPartsChanger.
    /// </summary>
    private RegionNames regionNames;

    private string passcode;
    private string code;

    private int nSpawnerGender = -1;
    private int nSelectedPlayerID = -1;
    private string strSelectedPlayerName = string.Empty;


    public SkeletonAnimation Player
    {
        get{return player;}
    }

    public GameObject SpawnPlayer
    {
        get{return spawn;}
    }

    public void ResetEquipmentSlots()
    {
        for (int x = 0; x < equipmentSlotList.Count; x++)
        {
            equipmentSlotList[x].ShirtItemData = null;
            equipmentSlotList[x].PantsItemData = null;
            equipmentSlotList[x].GauntletItemData = null;
            equipmentSlotList[x].WeaponItemData = null;
            equipmentSlotList[x].ShoesItemData = null;
        }
        weaponSlot.InitializeDefaultSlot();
        shirtSlot.InitializeDefaultSlot();
        pantsSlot.InitializeDefaultSlot();
        gauntletSlot.InitializeDefaultSlot();
        shoesSlot.InitializeDefaultSlot();
        NecklaceSlot.InitializeDefaultSlot();
        Ring1Slot.InitializeDefaultSlot();
        Ring2Slot.InitializeDefaultSlot();
    }

    public void ResetButton()
    {
        EquipmentButton.interactable = true;
        CostumeButton.interactable = true;
        DetailsButton.interactable = true;
    }

    public EquipmentSlot Weaponslot
    {
        get { return weaponslot; }
        set { weaponslot = value; }
    }

    private void InitializeEquipmentSlots()
    {
        ResetEquipmentSlots();

        weaponslot = EquipmentDataHandlerVer2.Instance.WeaponSlot;
        shirtslot = EquipmentDataHandlerVer2.Instance.ShirtSlot;
        pantsslot = EquipmentDataHandlerVer2.Instance.PantsSlot;
        gauntletslot = EquipmentDataHandlerVer2.Instance.GauntletSlot;
        shoesslot = EquipmentDataHandlerVer2.Instance.ShoesSlot;
        amuletslot = EquipmentDataHandlerVer2.Instance.NecklaceSlot;
        ring1slot = EquipmentDataHandlerVer2.Instance.Ring1Slot;
        ring2slot = EquipmentDataHandlerVer2.Instance.Ring2Slot;

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        MineHUDPanel mineHUDScreen = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;

        if (GameInformation.SceneName != "Forest")
        {
            if (((GameInformation.SceneName == "Mine") ? mineHUDScreen.otherPlayerInfoClicked : lobbyHUDScreen.otherPlayerInfoClicked) == true)
            {
                weaponslot = EquipmentDataHandlerVer2.Instance.OtherWeaponSlot;
                shirtslot = EquipmentDataHandlerVer2.Instance.OtherShirtSlot;
                pantsslot = EquipmentDataHandlerVer2.Instance.OtherPantsSlot;
                gauntletslot = EquipmentDataHandlerVer2.Instance.OtherGauntletSlot;
                shoesslot = EquipmentDataHandlerVer2.Instance.OtherShoesSlot;
                amuletslot = EquipmentDataHandlerVer2.Instance.OtherNecklaceSlot;
                ring1slot = EquipmentDataHandlerVer2.Instance.OtherRing1Slot;
                ring2slot = EquipmentDataHandlerVer2.Instance.OtherRing2Slot;
            }
        }

        weaponSlot.SlotIndex = weaponslot.SlotIndex;
        shirtSlot.SlotIndex = shirtslot.SlotIndex;
        pantsSlot.SlotIndex = pantsslot.SlotIndex;
        gauntletSlot.SlotIndex = gauntletslot.SlotIndex;
        shoesSlot.SlotIndex = shoesslot.SlotIndex;
        NecklaceSlot.SlotIndex = amuletslot.SlotIndex;
        Ring1Slot.SlotIndex = ring1slot.SlotIndex;
        Ring2Slot.SlotIndex = ring2slot.SlotIndex;

        weaponSlot.EquipSlotStatus = weaponslot.EquipSlotStatus;
        shirtSlot.EquipSlotStatus = shirtslot.EquipSlotStatus;
        pantsSlot.EquipSlotStatus = pantsslot.EquipSlotStatus;
        gauntletSlot.EquipSlotStatus = gauntletslot.EquipSlotStatus;
        shoesSlot.EquipSlotStatus = shoesslot.EquipSlotStatus;
        NecklaceSlot.EquipSlotStatus = amuletslot.EquipSlotStatus;
        Ring1Slot.EquipSlotStatus = ring1slot.EquipSlotStatus;
        Ring2Slot.EquipSlotStatus = ring2slot.EquipSlotStatus;

        weaponSlot.WeaponItemData = weaponslot.WeaponItemData;
        shirtSlot.ShirtItemData = shirtslot.ShirtItemData;
        pantsSlot.PantsItemData = pantsslot.PantsItemData;
        gauntletSlot.GauntletItemData = gauntletslot.GauntletItemData;
        shoesSlot.ShoesItemData = shoesslot.ShoesItemData;
        NecklaceSlot.NecklaceData = amuletslot.NecklaceData;
        Ring1Slot.Ring1Data = ring1slot.Ring1Data;
        Ring2Slot.Ring2Data = ring2slot.Ring2Data;

        string strSprite = "NORMAL";
        int nSpriteIndex = 1;

        if (weaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            weaponSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            weaponSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.WeaponBundleURLLink, GameInformation.weaponBundleVersion, weaponslot.WeaponItemData.itemName);
            weaponSlot.InitializeGrade(nSpriteIndex);

            weaponSlot.ItemCategorySprite.color = Color.white;
            weaponSlot.ItemIconSprite.color = Color.white;

            weaponSlot.ItemCategorySprite.enabled = true;
            weaponSlot.ItemIconSprite.enabled = true;

            weaponSlot.InitializeRequiredLevellabel(weaponSlot.WeaponItemData.requiredLevel);
            weaponSlot.InitializeUpgradeLevelLabel(weaponSlot.WeaponItemData.itemUpgradeLevel);
        }

        if (shirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }
				
            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            shirtSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            if (nSpawnerGender == 0)
            {
                shirtSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, shirtslot.ShirtItemData.itemName);
            }

            else
            {
                shirtSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, shirtslot.ShirtItemData.itemName);
            }
            shirtSlot.InitializeGrade(nSpriteIndex);

            shirtSlot.ItemCategorySprite.color = Color.white;
            shirtSlot.ItemIconSprite.color = Color.white;

            shirtSlot.ItemCategorySprite.enabled = true;
            shirtSlot.ItemIconSprite.enabled = true;

            shirtSlot.InitializeRequiredLevellabel(shirtSlot.ShirtItemData.requiredLevel);
            shirtSlot.InitializeUpgradeLevelLabel(shirtSlot.ShirtItemData.itemUpgradeLevel);
        }

        if (pantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            pantsSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            if (nSpawnerGender == 0)
            {
                pantsSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, pantsslot.PantsItemData.itemName);
            }

            else
            {
                pantsSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, pantsslot.PantsItemData.itemName);
            }
            pantsSlot.InitializeGrade(nSpriteIndex);

            pantsSlot.ItemCategorySprite.color = Color.white;
            pantsSlot.ItemIconSprite.color = Color.white;

            pantsSlot.ItemCategorySprite.enabled = true;
            pantsSlot.ItemIconSprite.enabled = true;

            pantsSlot.InitializeRequiredLevellabel(pantsSlot.PantsItemData.requiredLevel);
            pantsSlot.InitializeUpgradeLevelLabel(pantsSlot.PantsItemData.itemUpgradeLevel);
        }

        if (gauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            gauntletSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            if (nSpawnerGender == 0)
            {
                gauntletSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, gauntletslot.GauntletItemData.itemName);
            }

            else
            {
                gauntletSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, gauntletslot.GauntletItemData.itemName);
            }
            gauntletSlot.InitializeGrade(nSpriteIndex);

            gauntletSlot.ItemCategorySprite.color = Color.white;
            gauntletSlot.ItemIconSprite.color = Color.white;

            gauntletSlot.ItemCategorySprite.enabled = true;
            gauntletSlot.ItemIconSprite.enabled = true;

            gauntletSlot.InitializeRequiredLevellabel(gauntletSlot.GauntletItemData.requiredLevel);
            gauntletSlot.InitializeUpgradeLevelLabel(gauntletSlot.GauntletItemData.itemUpgradeLevel);
        }

        if (shoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            shoesSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            if (nSpawnerGender == 0)
            {
                shoesSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, shoesslot.ShoesItemData.itemName);
            }

            else
            {
                shoesSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, shoesslot.ShoesItemData.itemName);
            }
            shoesSlot.InitializeGrade(nSpriteIndex);

            shoesSlot.ItemCategorySprite.color = Color.white;
            shoesSlot.ItemIconSprite.color = Color.white;

            shoesSlot.ItemCategorySprite.enabled = true;
            shoesSlot.ItemIconSprite.enabled = true;

            shoesSlot.InitializeRequiredLevellabel(shoesSlot.ShoesItemData.requiredLevel);
            shoesSlot.InitializeUpgradeLevelLabel(shoesSlot.ShoesItemData.itemUpgradeLevel);
        }

        if (NecklaceSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            if ((NecklaceSlot.NecklaceData.Grade == default(AccessoryItem.AccessoryGrade))
                && (NecklaceSlot.NecklaceData.InventoryID == EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.InventoryID))
            {
                NecklaceSlot.NecklaceData.Grade = EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.Grade;
            }

            switch (NecklaceSlot.NecklaceData.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    NecklaceSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Normal");
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    NecklaceSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Rare");
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    NecklaceSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Unique");
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    NecklaceSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Legendary");
                    break;
                default:
                    NecklaceSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
                    break;
            }

            NecklaceSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.ItemItemBundleURLLink, GameInformation.itemItemBundleVersion, amuletslot.NecklaceData.ItemName);

            NecklaceSlot.ItemCategorySprite.color = Color.white;
            NecklaceSlot.ItemIconSprite.color = Color.white;

            NecklaceSlot.ItemCategorySprite.enabled = true;
            NecklaceSlot.ItemIconSprite.enabled = true;

            NecklaceSlot.InitializeUpgradeLevelLabel(NecklaceSlot.NecklaceData.ItemUpgradeLevel);
        }

        if (Ring1Slot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            switch (Ring1Slot.Ring1Data.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    Ring1Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Normal");
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    Ring1Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Rare");
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    Ring1Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Unique");
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    Ring1Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Legendary");
                    break;
                default:
                    Ring1Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
                    break;
            }

            Ring1Slot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.ItemItemBundleURLLink, GameInformation.itemItemBundleVersion, ring1slot.Ring1Data.ItemName);

            Ring1Slot.ItemCategorySprite.color = Color.white;
            Ring1Slot.ItemIconSprite.color = Color.white;

            Ring1Slot.ItemCategorySprite.enabled = true;
            Ring1Slot.ItemIconSprite.enabled = true;

            Ring1Slot.InitializeUpgradeLevelLabel(Ring1Slot.Ring1Data.ItemUpgradeLevel);
        }

        if (Ring2Slot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            switch (Ring2Slot.Ring2Data.Grade)
            {
                case AccessoryItem.AccessoryGrade.Normal:
                    Ring2Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Normal");
                    break;
                case AccessoryItem.AccessoryGrade.Rare:
                    Ring2Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Rare");
                    break;
                case AccessoryItem.AccessoryGrade.Unique:
                    Ring2Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Unique");
                    break;
                case AccessoryItem.AccessoryGrade.Legendary:
                    Ring2Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.IconBundleURLLink, GameInformation.iconBundleVersion, "Legendary");
                    break;
                default:
                    Ring2Slot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
                    break;
            }

            Ring2Slot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.ItemItemBundleURLLink, GameInformation.itemItemBundleVersion, Ring2Slot.Ring2Data.ItemName);

            Ring2Slot.ItemCategorySprite.color = Color.white;
            Ring2Slot.ItemIconSprite.color = Color.white;

            Ring2Slot.ItemCategorySprite.enabled = true;
            Ring2Slot.ItemIconSprite.enabled = true;

            Ring2Slot.InitializeUpgradeLevelLabel(Ring2Slot.Ring2Data.ItemUpgradeLevel);
        }
    }

    private void InitializeEquipmentSlotsCostume()
    {
        ResetEquipmentSlots ();

        weaponSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.WeaponCostumeSlot.SlotIndex;
        shirtSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.SlotIndex;
        pantsSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.SlotIndex;
        gauntletSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.SlotIndex;
        shoesSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.SlotIndex;

        weaponSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.WeaponCostumeSlot.EquipSlotStatus;
        shirtSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.EquipSlotStatus;
        pantsSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.EquipSlotStatus;
        gauntletSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.EquipSlotStatus;
        shoesSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.EquipSlotStatus;

        weaponSlot.WeaponItemData = EquipmentDataHandlerVer2.Instance.WeaponCostumeSlot.WeaponItemData;
        shirtSlot.ShirtItemData = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData;
        pantsSlot.PantsItemData = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData;
        gauntletSlot.GauntletItemData = EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.GauntletItemData;
        shoesSlot.ShoesItemData = EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.ShoesItemData;

        string strSprite = "NORMAL";
        int nSpriteIndex = 1;

        if (weaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            weaponSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            weaponSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.WeaponBundleURLLink, GameInformation.weaponBundleVersion, EquipmentDataHandlerVer2.Instance.WeaponCostumeSlot.WeaponItemData.itemName);

            weaponSlot.ItemCategorySprite.color = Color.white;
            weaponSlot.ItemIconSprite.color = Color.white;

            weaponSlot.ItemCategorySprite.enabled = true;
            weaponSlot.ItemIconSprite.enabled = true;
        }

        if (shirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            shirtSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            if(nSpawnerGender == 0)
            {
                shirtSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData.itemName);
            }

            else
            {
                shirtSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData.itemName);
            }

            shirtSlot.ItemCategorySprite.color = Color.white;
            shirtSlot.ItemIconSprite.color = Color.white;

            shirtSlot.ItemCategorySprite.enabled = true;
            shirtSlot.ItemIconSprite.enabled = true;
        }

        if (pantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            pantsSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            if (nSpawnerGender == 0)
            {
                pantsSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData.itemName);
            }

            else
            {
                pantsSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData.itemName);
            }
            pantsSlot.ItemCategorySprite.color = Color.white;
            pantsSlot.ItemIconSprite.color = Color.white;

            pantsSlot.ItemCategorySprite.enabled = true;
            pantsSlot.ItemIconSprite.enabled = true;
        }

        if (gauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            gauntletSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            if (nSpawnerGender == 0)
            {
                gauntletSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.GauntletItemData.itemName);
            }

            else
            {
                gauntletSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.GauntletItemData.itemName);
            }

            gauntletSlot.ItemCategorySprite.color = Color.white;
            gauntletSlot.ItemIconSprite.color = Color.white;

            gauntletSlot.ItemCategorySprite.enabled = true;
            gauntletSlot.ItemIconSprite.enabled = true;
        }

        if (shoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            shoesSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
            if(nSpawnerGender == 0)
            {
                shoesSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.ShoesItemData.itemName);
            }

            else
            {
                shoesSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.ShoesItemData.itemName);
            }

            shoesSlot.ItemCategorySprite.color = Color.white;
            shoesSlot.ItemIconSprite.color = Color.white;

            shoesSlot.ItemCategorySprite.enabled = true;
            shoesSlot.ItemIconSprite.enabled = true;
        }
    }

    public void SetEquipmentScreen(bool bIsBlacksmith = false)
    {
        ShowOtherPlayer(bIsBlacksmith);

        InitializeEquipmentSlots();

        weaponSlot.EquipSlotStatus = weaponslot.EquipSlotStatus;
        shirtSlot.EquipSlotStatus = shirtslot.EquipSlotStatus;
        pantsSlot.EquipSlotStatus = pantsslot.EquipSlotStatus;
        gauntletSlot.EquipSlotStatus = gauntletslot.EquipSlotStatus;
        shoesSlot.EquipSlotStatus = shoesslot.EquipSlotStatus;

        int nSpriteIndex = 1;
        string strSprite = "NORMAL";

        if (weaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            weaponSlot.SlotIndex = weaponslot.SlotIndex;
            weaponSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.WeaponBundleURLLink, GameInformation.weaponBundleVersion, weaponslot.WeaponItemData.itemName);
            weaponSlot.WeaponItemData = weaponslot.WeaponItemData;

            if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (weaponSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            weaponSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            weaponSlot.ItemCategorySprite.color = Color.white;

            weaponSlot.ItemCategorySprite.enabled = true;

            weaponSlot.InitializeGrade(nSpriteIndex);
            weaponSlot.InitializeRequiredLevellabel(weaponSlot.WeaponItemData.requiredLevel);
            weaponSlot.InitializeUpgradeLevelLabel(weaponSlot.WeaponItemData.itemUpgradeLevel);
        }

        if (shirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            shirtSlot.SlotIndex = shirtslot.SlotIndex;
            if(nSpawnerGender == 0)
            {
                shirtSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, shirtslot.ShirtItemData.itemName);
            }

            else
            {
                shirtSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, shirtslot.ShirtItemData.itemName);
            }
            shirtSlot.ShirtItemData = shirtslot.ShirtItemData;

            if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (shirtSlot.ShirtItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            shirtSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);
			
            shirtSlot.ItemCategorySprite.color = Color.white;

            shirtSlot.ItemCategorySprite.enabled = true;

            shirtSlot.InitializeGrade(nSpriteIndex);
            shirtSlot.InitializeRequiredLevellabel(shirtSlot.ShirtItemData.requiredLevel);
            shirtSlot.InitializeUpgradeLevelLabel(shirtSlot.ShirtItemData.itemUpgradeLevel);
        }

        if (pantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            pantsSlot.SlotIndex = pantsslot.SlotIndex;
            if(nSpawnerGender == 0)
            {
                pantsSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, pantsslot.PantsItemData.itemName);
            }

            else
            {
                pantsSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, pantsslot.PantsItemData.itemName);
            }
            pantsSlot.PantsItemData = pantsslot.PantsItemData;
			
            if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (pantsSlot.PantsItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            pantsSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            pantsSlot.ItemCategorySprite.color = Color.white;

            pantsSlot.ItemCategorySprite.enabled = true;

            pantsSlot.InitializeGrade(nSpriteIndex);
            pantsSlot.InitializeRequiredLevellabel(pantsSlot.PantsItemData.requiredLevel);
            pantsSlot.InitializeUpgradeLevelLabel(pantsSlot.PantsItemData.itemUpgradeLevel);
        }

        if (gauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            gauntletSlot.SlotIndex = gauntletslot.SlotIndex;
            if(nSpawnerGender == 0)
            {
                gauntletSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, gauntletslot.GauntletItemData.itemName);
            }

            else
            {
                gauntletSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, gauntletslot.GauntletItemData.itemName);
            }
            gauntletSlot.GauntletItemData = gauntletslot.GauntletItemData;
			
            if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (gauntletSlot.GauntletItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            gauntletSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            gauntletSlot.ItemCategorySprite.color = Color.white;

            gauntletSlot.ItemCategorySprite.enabled = true;

            gauntletSlot.InitializeGrade(nSpriteIndex);
            gauntletSlot.InitializeRequiredLevellabel(gauntletSlot.GauntletItemData.requiredLevel);
            gauntletSlot.InitializeUpgradeLevelLabel(gauntletSlot.GauntletItemData.itemUpgradeLevel);
        }

        if (shoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            shoesSlot.SlotIndex = shoesslot.SlotIndex;
            if(nSpawnerGender == 0)
            {
                shoesSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, shoesslot.ShoesItemData.itemName);
            }

            else
            {
                shoesSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, shoesslot.ShoesItemData.itemName);
            }
            shoesSlot.ShoesItemData = shoesslot.ShoesItemData;
			
            if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                strSprite = "NORMAL";
                nSpriteIndex = 1;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                strSprite = "ENHANCED";
                nSpriteIndex = 2;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                strSprite = "MAGICAL";
                nSpriteIndex = 3;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                strSprite = "RARE";
                nSpriteIndex = 4;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                strSprite = "EPIC";
                nSpriteIndex = 5;
            }

            else if (shoesSlot.ShoesItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                strSprite = "LEGENDARY";
                nSpriteIndex = 6;
            }

            shoesSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            shoesSlot.ItemCategorySprite.color = Color.white;

            shoesSlot.ItemCategorySprite.enabled = true;

            shoesSlot.InitializeGrade(nSpriteIndex);
            shoesSlot.InitializeRequiredLevellabel(shoesSlot.ShoesItemData.requiredLevel);
            shoesSlot.InitializeUpgradeLevelLabel(shoesSlot.ShoesItemData.itemUpgradeLevel);
        }

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        MineHUDPanel mineHUDScreen = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;

        if (GameInformation.SceneName != "Forest"
            && ((GameInformation.SceneName == "Mine") ? mineHUDScreen.otherPlayerInfoClicked : lobbyHUDScreen.otherPlayerInfoClicked) == true)
        {
            SetOtherPlayerEquipmentMesh();
        }

        else
        {
            try
            {
                if (this.gameObject.activeSelf == false)
                {
                    throw null;
                }

                StartCoroutine(SetPlayerMesh());
            }

            catch
            {
                SetPlayerEquipmentMesh();
                SetPlayerCostumeEquipmentMesh();
            }
        }
    }

    private IEnumerator SetPlayerMesh()
    {
        SetPlayerEquipmentMesh();
        SetPlayerCostumeEquipmentMesh();
        yield return null;
        UIScreenManager.Instance.Show("BackPanel", string.Empty);
    }

    public void SetEquipmentCostumeScreen()
    {
        InitializeEquipmentSlotsCostume();

        weaponSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.WeaponCostumeSlot.EquipSlotStatus;
        shirtSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.EquipSlotStatus;
        pantsSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.EquipSlotStatus;
        gauntletSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.EquipSlotStatus;
        shoesSlot.EquipSlotStatus = EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.EquipSlotStatus;

        int nSpriteIndex = 1;
        string strSprite = "NORMAL";

        string shirtCostumPart = SkinMerge.CostumPart1;
        string pantsCostumPart = SkinMerge.CostumPart2;

        if (weaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            weaponSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.WeaponCostumeSlot.SlotIndex;
            weaponSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.WeaponBundleURLLink, GameInformation.weaponBundleVersion, EquipmentDataHandlerVer2.Instance.WeaponCostumeSlot.WeaponItemData.itemName);
            weaponSlot.WeaponItemData = EquipmentDataHandlerVer2.Instance.WeaponCostumeSlot.WeaponItemData;

            weaponSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            weaponSlot.ItemCategorySprite.color = Color.white;

            weaponSlot.ItemCategorySprite.enabled = true;
        }

        if (shirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            shirtCostumPart = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData.itemName.Split(' ')[0];

            shirtSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.SlotIndex;
            if(GameInformation.CharacterPlayer == 0)
            {
                shirtSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData.itemName);
            }

            else
            {
                shirtSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData.itemName);
            }
            shirtSlot.ShirtItemData = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData;

            shirtSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            shirtSlot.ItemCategorySprite.color = Color.white;

            shirtSlot.ItemCategorySprite.enabled = true;
        }

        else
        {
            shirtCostumPart = "Armor1";
        }

        if (pantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            pantsCostumPart = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData.itemName.Split(' ')[0];

            pantsSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.SlotIndex;
            if(GameInformation.CharacterPlayer == 0)
            {
                pantsSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData.itemName);
            }

            else
            {
                pantsSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData.itemName);
            }
            pantsSlot.PantsItemData = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData;

            pantsSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            pantsSlot.ItemCategorySprite.color = Color.white;

            pantsSlot.ItemCategorySprite.enabled = true;
        }

        else
        {
            pantsCostumPart = "Armor1";
        }

        if (gauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            gauntletSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.SlotIndex;
            if(GameInformation.CharacterPlayer == 0)
            {
                gauntletSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.GauntletItemData.itemName);
            }

            else
            {
                gauntletSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.GauntletItemData.itemName);
            }
            gauntletSlot.GauntletItemData = EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.GauntletItemData;

            gauntletSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            gauntletSlot.ItemCategorySprite.color = Color.white;

            gauntletSlot.ItemCategorySprite.enabled = true;
        }

        if (shoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
        {
            shoesSlot.SlotIndex = EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.SlotIndex;
            if(GameInformation.CharacterPlayer == 0)
            {
                shoesSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.MaleArmorItemBundleURLLink, GameInformation.malearmoritemBundleVersion, EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.ShoesItemData.itemName);
            }

            else
            {
                shoesSlot.ItemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.FemaleArmorItemBundleURLLink, GameInformation.femaleArmorItemBundleVersion, EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.ShoesItemData.itemName);
            }
            shoesSlot.ShoesItemData = EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.ShoesItemData;

            shoesSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(ReadOnlyValue.InnerBackgroundBundleURLLink, GameInformation.innerBackgroundBundleVersion, strSprite);

            shoesSlot.ItemCategorySprite.color = Color.white;

            shoesSlot.ItemCategorySprite.enabled = true;
        }

        if(shirtCostumPart != SkinMerge.CostumPart1 || pantsCostumPart != SkinMerge.CostumPart2)
        {
            SkinMerge.CostumPart1 = shirtCostumPart;
            SkinMerge.CostumPart2 = pantsCostumPart;

            if (GameInformation.CharacterPlayer.Equals(1))
            {
                if (shirtCostumPart.Equals("Party") || shirtCostumPart.Equals("Hanbok2"))
                {
                    SkinMerge.CostumPart2 = shirtCostumPart;
                }
            }
        }
            
        SetPlayerEquipmentMesh();
        SetPlayerCostumeEquipmentMesh();
    }

    public void ShowPlayer()
    {
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        AccessoryUpgrade accessoryUpgradeScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;
        AccessoryEvolution accessoryEvolutionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryEvolution") as AccessoryEvolution;
        AccessoryGivingOptions accessoryGivingOptionsScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryGivingOptions") as AccessoryGivingOptions;

        if (blacksmithUpgradeEquipmentScreen != null || blacksmithAdvanceScreen != null || blacksmithFusionScreen != null ||
                accessoryUpgradeScreen != null || accessoryEvolutionScreen != null || accessoryGivingOptionsScreen != null)
        {
            spawn.SetActive(false);
            return;
        }

        if (nSpawnerGender == 0)
        {
            spawn.SetActive(true);

            spawn.transform.GetChild(0).gameObject.SetActive(true);
            if (GameInformation.SceneName == "Forest")
            {
                spawn.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 6;
            }

            if(PhotonNetwork.connected == true)
            {
                GameObject[] gameObjectArr = GameObject.FindGameObjectsWithTag("Player");
                foreach (GameObject obj in gameObjectArr)
                {
                    if (obj.GetComponentInParent<PhotonView>().isMine)
                    {
                        if (obj.GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Count > 1)
                        {
                            obj.GetComponent<SkeletonAnimation>().initialSkinName = obj.GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Items[1].Name;
                        }

                        obj.GetComponent<SkeletonAnimation>().Initialize(false);

                        Material[] matTemp = obj.GetComponent<MeshRenderer>().sharedMaterials;
                        foreach (Material mat in matTemp)
                        {
                            mat.shader = Shader.Find("Spine/Skeleton");
                        }

                        spawn.transform.GetChild(0).GetComponent<SkeletonAnimation>().loop = true;
                        spawn.transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = 1;
	    		        spawn.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 2;
                        if (GameInformation.SceneName == "Forest")
                        {
                            spawn.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 6;
                            obj.GetComponent<SkeletonAnimation>().AnimationName = "[Battle] Idle1";
                        }

                        if(GameInformation.SceneName == "Mine")
                        {
                            if (ProductionManager.Jungle == false)
                            {
                                obj.GetComponent<SkeletonAnimation>().AnimationName = "[Cave] Idle";
                            }

                            else
                            {
                                obj.GetComponent<SkeletonAnimation>().AnimationName = "[Jungle] Idle";
                            }
                        }

                        else if(GameInformation.SceneName == "Lobby")
                        {
                            obj.GetComponent<SkeletonAnimation>().AnimationName = "[Normal] Idle1";
                        }
                    }
                }
            }

            else
            {
                GameObject[] gameObjectArr = GameObject.FindGameObjectsWithTag("Player");
                foreach (GameObject obj in gameObjectArr)
                {
                    if (obj.GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Count > 1)
                    {
                        obj.GetComponent<SkeletonAnimation>().initialSkinName = obj.GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Items[1].Name;
                    }

                    obj.GetComponent<SkeletonAnimation>().Initialize(false);

                    Material[] matTemp = obj.GetComponent<MeshRenderer>().sharedMaterials;
                    foreach (Material mat in matTemp)
                    {
                        mat.shader = Shader.Find("Spine/Skeleton");
                    }

                    spawn.transform.GetChild(0).GetComponent<SkeletonAnimation>().loop = true;
                    spawn.transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = 1;
                    spawn.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 2;
                    if (GameInformation.SceneName == "Forest")
                    {
                        spawn.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 6;
                        obj.GetComponent<SkeletonAnimation>().AnimationName = "[Battle] Idle1";
                    }

                    if (GameInformation.SceneName == "Mine")
                    {
                        if (ProductionManager.Jungle == false)
                        {
                            obj.GetComponent<SkeletonAnimation>().AnimationName = "[Cave] Idle";
                        }

                        else
                        {
                            obj.GetComponent<SkeletonAnimation>().AnimationName = "[Jungle] Idle";
                        }
                    }

                    else if (GameInformation.SceneName == "Lobby")
                    {
                        obj.GetComponent<SkeletonAnimation>().AnimationName = "[Normal] Idle1";
                    }
                }
            }
        }

        else
        {
            spawn.SetActive(true);
            spawn.transform.GetChild(1).gameObject.SetActive(true);
            if (GameInformation.SceneName == "Forest")
            {
                spawn.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = 6;
            }

            if (PhotonNetwork.connected == true)
            {
                GameObject[] gameObjectArr = GameObject.FindGameObjectsWithTag("Player");
                foreach (GameObject obj in gameObjectArr)
                {
                    if (obj.GetComponentInParent<PhotonView>().isMine)
                    {
                        if (obj.GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Count > 1)
                        {
                            obj.GetComponent<SkeletonAnimation>().initialSkinName = obj.GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Items[1].Name;
                        }

                        obj.GetComponent<SkeletonAnimation>().Initialize(false);

                        Material[] matTemp = obj.GetComponent<MeshRenderer>().sharedMaterials;
                        foreach (Material mat in matTemp)
                        {
                            mat.shader = Shader.Find("Spine/Skeleton");
                        }

                        spawn.transform.GetChild(1).GetComponent<SkeletonAnimation>().loop = true;
                        spawn.transform.GetChild(1).GetComponent<SkeletonAnimation>().timeScale = 1;
                        spawn.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = 2;
                        if (GameInformation.SceneName == "Forest")
                        {
                            spawn.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = 6;
                            obj.GetComponent<SkeletonAnimation>().AnimationName = "[Battle] Idle1";
                        }

                        if (GameInformation.SceneName == "Mine")
                        {
                            if (ProductionManager.Jungle == false)
                            {
                                obj.GetComponent<SkeletonAnimation>().AnimationName = "[Cave] Idle";
                            }

                            else
                            {
                                obj.GetComponent<SkeletonAnimation>().AnimationName = "[Jungle] Idle";
                            }
                        }

                        else if (GameInformation.SceneName == "Lobby")
                        {
                            obj.GetComponent<SkeletonAnimation>().AnimationName = "[Normal] Idle1";
                        }
                    }
                }
            }

            else
            {
                GameObject[] gameObjectArr = GameObject.FindGameObjectsWithTag("Player");
                foreach (GameObject obj in gameObjectArr)
                {
                    if (obj.GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Count > 1)
                    {
                        obj.GetComponent<SkeletonAnimation>().initialSkinName = obj.GetComponent<SkeletonAnimation>().Skeleton.data.Skins.Items[1].Name;
                    }

                    obj.GetComponent<SkeletonAnimation>().Initialize(false);

                    Material[] matTemp = obj.GetComponent<MeshRenderer>().sharedMaterials;
                    foreach (Material mat in matTemp)
                    {
                        mat.shader = Shader.Find("Spine/Skeleton");
                    }

                    spawn.transform.GetChild(1).GetComponent<SkeletonAnimation>().loop = true;
                    spawn.transform.GetChild(1).GetComponent<SkeletonAnimation>().timeScale = 1;
                    spawn.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = 2;
                    if (GameInformation.SceneName == "Forest")
                    {
                        spawn.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = 6;
                        obj.GetComponent<SkeletonAnimation>().AnimationName = "[Battle] Idle1";
                    }

                    if (GameInformation.SceneName == "Mine")
                    {
                        if (ProductionManager.Jungle == false)
                        {
                            obj.GetComponent<SkeletonAnimation>().AnimationName = "[Cave] Idle1";
                        }

                        else
                        {
                            obj.GetComponent<SkeletonAnimation>().AnimationName = "[Jungle] Idle1";
                        }
                    }

                    else if (GameInformation.SceneName == "Lobby")
                    {
                        obj.GetComponent<SkeletonAnimation>().AnimationName = "[Normal] Idle1";
                    }
                }
            }
        }
    }

    public void HidePlayer()
    {
        spawn.SetActive(false);

        for (int a = 0; a < spawn.transform.childCount; a++)
        {
            spawn.transform.GetChild(a).gameObject.SetActive(false);
        }
    }

    public void ShowSpawn()
    {
        spawn.SetActive(true);
    }

    public void HideSpawn()
    {
        spawn.SetActive(false);
    }

    private IEnumerator ShowPlayerDelay()
    {
        yield return null;

        if(PhotonNetwork.connected == true)
        {
            GetLobbySkeletonAnimation();
        }

        ShowPlayer();
        SetEquipmentScreen();
    }

    public void GetLobbySkeletonAnimation()
    {
        GameObject[] gameObjectArr = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject obj in gameObjectArr)
        {
            // Check who owns this gameobject
            if (obj.GetComponentInParent<PhotonView>().isMine)
            {
                player = obj.GetComponent<SkeletonAnimation>();
                privateplayer = obj.GetComponent<SkeletonAnimation>();
            }
        }
    }

    public override void Show()
    {
        // Clear all initial IDs of items.
        SetDefault();

        // Initialize spine details.
        InitializeSpineData();

        // Get genders to determine spawn.
        nSpawnerGender = GameInformation.CharacterPlayer;

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        MineHUDPanel mineHUDScreen = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
        LobbyPlayerScreen lobbyPlayerScreen = UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel") as LobbyPlayerScreen;

        if (GameInformation.SceneName != "Forest"
            && ((GameInformation.SceneName == "Mine") ? mineHUDScreen.otherPlayerInfoClicked : lobbyHUDScreen.otherPlayerInfoClicked) == true)
        {
            EquipmentDataHandlerVer2.Instance.ResetOtherPlayerEquipmentHandlers();
            StartCoroutine(ShowOtherPlayerDelay());
            playerNameLevelLabel.text = ((GameInformation.SceneName == "Mine") ? mineHUDScreen : lobbyHUDScreen).otherPlayerName;
        }

        else
        {
            // Show the player.
            StartCoroutine(ShowPlayerDelay());

            // Get the initial potion ID of the player to the screen.
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED)
            {
                initPotionOneID = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemID;
                initEquippedPotOne = true;
            }

            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED)
            {
                initPotionTwoID = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemID;
                initEquippedPotTwo = true;
            }

            // Get the initial IDs of the player to the screen.
            // Get the initial ID of the player's weapon.
            if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initWeaponID = EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemID;
                initEquippedWeapon = true;
            }

            // Get the initial ID of the player's shirt.
            if (EquipmentDataHandlerVer2.Instance.ShirtSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initShirtID = EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.itemID;
                initEquippedShirt = true;
            }

            // Get the initial ID of the player's gloves.
            if (EquipmentDataHandlerVer2.Instance.GauntletSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initGlovesID = EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.itemID;
                initEquippedGloves = true;
            }

            // Get the initial ID of the player's pants.
            if (EquipmentDataHandlerVer2.Instance.PantsSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initPantsID = EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.itemID;
                initEquippedPants = true;
            }

            // Get the initial ID of the player's shoes.
            if (EquipmentDataHandlerVer2.Instance.ShoesSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initShoesID = EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.itemID;
                initEquippedShoes = true;
            }

            // Get the initial ID of the player's amulet.
            if (EquipmentDataHandlerVer2.Instance.NecklaceSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initAmulet = EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.InventoryID;
                initEquippedAmulet = true;
            }

            // Get the initial ID of the player's ring1.
            if (EquipmentDataHandlerVer2.Instance.Ring1Slot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initRing1 = EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.InventoryID;
                initEquippedRing1 = true;
            }

            // Get the initial ID of the player's ring2.
            if (EquipmentDataHandlerVer2.Instance.Ring2Slot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initRing2 = EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.InventoryID;
                initEquippedRing2 = true;
            }

            if (EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initShirtCostumeID = EquipmentDataHandlerVer2.Instance.ShirtCostumeSlot.ShirtItemData.itemID;
                initEquippedShirtCostume = true;
            }

            if (EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initGlovesCostumeID = EquipmentDataHandlerVer2.Instance.GauntletCostumeSlot.GauntletItemData.itemID;
                initEquippedGlovesCostume = true;
            }

            if (EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initPantsCostumeID = EquipmentDataHandlerVer2.Instance.PantsCostumeSlot.PantsItemData.itemID;
                initEquippedPantsCostume = true;
            }

            if (EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                initShoesCostumeID = EquipmentDataHandlerVer2.Instance.ShoesCostumeSlot.ShoesItemData.itemID;
                initEquippedShoesCostume = true;
            }

            // Get the player details to the screen.
            playerNameLevelLabel.text = GameInformation.FinalUsername + " (Lv." + GameInformation.PlayerLevel + ")";

            SetEquipmentButtonInteratable();
        }
        base.Show();
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    public void OnDetailsButtonClick()
    {
        if (GameInformation.IsInventoryTutorialDone == false)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (lobbyHUDScreen != null && lobbyHUDScreen.otherPlayerInfoClicked == true)
        {
            UIScreenManager.Instance.Show("OtherPlayerDetailsPanel", string.Empty);
        }

        else
        {
            UIScreenManager.Instance.Show("PlayerDetailsPanel", string.Empty);
        }
    }

    public void OnEquipButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
    }

    public void OnCostumeButtonClick()
    {
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        isCostumeView = true;
        if (inventorySystemScreen == null)
        {
            return;
        }

        if (isCostume == true)
        {
            return;
        }

        SetCostumeButtonInteratable();

        inventorySystemScreen.OnEquipmentPanelCostumeButtonClick();
        inventorySystemScreen.OnCostumeTabButtonClick();

        InitializeEquipmentSlotsCostume();
    }

    public void OnEquipmentButtonClick()
    {
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        if (inventorySystemScreen == null)
        {
            return;
        }

        if (isCostume == false && isCostumeView == false)
        {
            return;
        }

        isCostumeView = false;
        SetEquipmentButtonInteratable();

        inventorySystemScreen.OnEquipmentPanelEquipmentButtonClick();
        inventorySystemScreen.OnWeaponTabButtonClick();

        if(GameInformation.SceneName == "Lobby")
        {
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

            if (lobbyHUDScreen != null && lobbyHUDScreen.otherPlayerInfoClicked == false)
            {
                InitializeEquipmentSlots();
            }
        }

        else if(GameInformation.SceneName == "Mine")
        {
            MineHUDPanel mineHUDScreen = UIScreenManager.Instance.GetActiveScreen("MinePanel") as MineHUDPanel;
            if (mineHUDScreen != null && mineHUDScreen.otherPlayerInfoClicked == false)
            {
                InitializeEquipmentSlots();
            }
        }
    }

    public void SetEquipmentButtonInteratable()
    {
        ResetButton();

        EquipmentButton.interactable = false;
    }

    public void SetCostumeButtonInteratable()
    {
        ResetButton();

        CostumeButton.interactable = false;
    }

    public MeshPartsChanger MeshPartsChanger
    {
        get { return meshPartsChanger; }
    }

    public SlotNames SlotNames
    {
        get { return slotNames; }
    }

    public AttachmentNames AttachmentNames
    {
        get { return attachmentNames; }
    }

    public RegionNames RegionNames
    {
        get { return regionNames; }
    }

    private void InitializeSpineData()
    {
        meshPartsChanger = new MeshPartsChanger();
        slotNames = new SlotNames();
        attachmentNames = new AttachmentNames();
        regionNames = new RegionNames();
    }

    public Text PlayerNameLevelLabel
    {
        get { return playerNameLevelLabel; }
    }

    public List<EquipmentSlot> EquipmentSlotList
    {
        get { return equipmentSlotList; }
    }

    public EquipmentSlot CurrentSlot
    {
        get { return currentSlot; }
        set { currentSlot = value; }
    }

    public EquipmentSlot ShirtSlot
    {
        get { return shirtSlot; }
    }

    public EquipmentSlot PantsSlot
    {
        get { return pantsSlot; }
    }

    public EquipmentSlot GauntletSlot
    {
        get { return gauntletSlot; }
    }

    public EquipmentSlot WeaponSlot
    {
        get { return weaponSlot; }
    }

    public EquipmentSlot ShoesSlot
    {
        get { return shoesSlot; }
    }

    public EquipmentSlot m_NecklaceSlot
    {
        get { return NecklaceSlot; }
        set { NecklaceSlot = value; }
    }

    public EquipmentSlot m_Ring1Slot
    {
        get { return Ring1Slot; }
        set { Ring1Slot = value; }
    }

    public EquipmentSlot m_Ring2Slot
    {
        get { return Ring2Slot; }
        set { Ring2Slot = value; }
    }


    private void SetDefault()
    {
        // Set the initial IDs of player's equipped items to 0.
        initShirtID = 0;
        initGlovesID = 0;
        initPantsID = 0;
        initShoesID = 0;
        initWeaponID = 0;

        initPotionOneID = 0;
        initPotionTwoID = 0;

        initShirtCostumeID = 0;
        initGlovesCostumeID = 0;
        initPantsCostumeID = 0;
        initShoesCostumeID = 0;

        initAmulet = 0;
        initRing1 = 0;
        initRing2 = 0;

        // Set the current slot to null.
        currentSlot = null;
    }

    private void SetPlayerEquipmentMesh()
    {
        if (nSpawnerGender == 0)
        {
            if (weaponslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.SwordAtlasAssetBundleURLLink, GameInformation.swordAtlasAssetBundleVersion, weaponslot.WeaponItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            }

            else
            {
                GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.SwordAtlasAssetBundleURLLink, GameInformation.swordAtlasAssetBundleVersion, "Training Sword");
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            }

            if (shirtslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, shirtslot.ShirtItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
            }

            else
            {
                GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "maleBasicShirt");
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
            }

            if (pantsslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, pantsslot.PantsItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
            }

            else
            {
                GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "maleBasicShort");
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
            }

            if (gauntletslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, gauntletslot.GauntletItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            }

            else
            {
                GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "maleBasicGloves");
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            }

            if (shoesslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, shoesslot.ShoesItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
            }

            else
            {
                GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "maleBasicBoots");
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
            }

            meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.male_hair_slot, attachmentNames.male_hair_attacgment, GameInformation.HairAtlas, regionNames.male_hair_region, this);
            meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.male_Face_slot, attachmentNames.male_Face_attachment, GameInformation.FaceAtlas, regionNames.male_Face_region, this);
        }

        else
        {
            if (weaponslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.SwordAtlasAssetBundleURLLink, GameInformation.swordAtlasAssetBundleVersion, weaponslot.WeaponItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            }

            else
            {
                GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.SwordAtlasAssetBundleURLLink, GameInformation.swordAtlasAssetBundleVersion, "Training Sword");
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            }

            if (shirtslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, shirtslot.ShirtItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
            }

            else
            {
                GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "femaleBasicShirt");
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
            }

            if (pantsslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, pantsslot.PantsItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
            }

            else
            {
                GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "femaleBasicShort");
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
            }

            if (gauntletslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, gauntletslot.GauntletItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            }

            else
            {
                GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "femaleBasicGloves");
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            }

            if (shoesslot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED)
            {
                GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, shoesslot.ShoesItemData.itemName);
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
            }

            else
            {
                GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "femaleBasicBoots");
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
            }

            meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment, GameInformation.HairAtlas, regionNames.female_hair_region, this);
            meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.female_Face_slot, attachmentNames.female_Face_attachment, GameInformation.FaceAtlas, regionNames.female_Face_region, this);
        }
    }

    private void SetPlayerCostumeEquipmentMesh()
    {
        SkinMerge.SetSkin(privateplayer, true, false);
 
        // Set player's spawn_male skin merges.
        if (nSpawnerGender == 0)
        {
            SkinMerge.SetSkin(swordsmanMale, true, false);
        }

        else
        {
            SkinMerge.SetSkin(swordsmanFemale, true, false);
        }
    }

    private IEnumerator ShowOtherPlayerDelay()
    {
        yield return null;
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen((GameInformation.SceneName == "Mine") ? "MinePanel" : "LobbyHUDPanel") as LobbyHUDScreen;

        // Get the values to be used as URL query.
        nSpawnerGender = int.Parse(lobbyHUDScreen.otherPlayerPetGender);
        nSelectedPlayerID = int.Parse(lobbyHUDScreen.otherPlayerPetName);
        strSelectedPlayerName = lobbyHUDScreen.otherPlayerName;

        passcode = timerLoadingScreen.key_val;
        code = GameInformation.Md5Sum(nSelectedPlayerID + nSpawnerGender.ToString() + passcode);

        yield return StartCoroutine(SelectedPlayerEquipped_Items());
        yield return StartCoroutine(Load_Info_and_Stats());
    }

    public IEnumerator SelectedPlayerEquipped_Items()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
        if (DatabaseChecker.Instance.IsStopConnectingToInternet == true || DatabaseChecker.Instance.IsStopConnectingToServer == true)
        {
            yield break;
        }

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen((GameInformation.SceneName == "Mine") ? "MinePanel" : "LobbyHUDPanel") as LobbyHUDScreen;
        if (ReadOnlyValue.LocalServer == true)
        {
            yield return StartCoroutine(ServerFunction.EquipmentItemRest(null, int.Parse(lobbyHUDScreen.otherPlayerPetName), int.Parse(lobbyHUDScreen.otherPlayerPetGender), false));
            yield return StartCoroutine(LoadInfomation());

            InitializeEquipmentSlots();
            SetEquipmentScreen();

            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
            }

            yield break;
        }

        string load__equippedItems_Url = ReadOnlyValue.LoadPlayerData_EquipSP_EquippedItemsURL;
        WWWForm Equipped_Items_Form = new WWWForm();
        Equipped_Items_Form.AddField("idnum", int.Parse(lobbyHUDScreen.otherPlayerPetName));
        Equipped_Items_Form.AddField("chargen", int.Parse(lobbyHUDScreen.otherPlayerPetGender));
        Equipped_Items_Form.AddField("codec", code);

        WWW load_equippedItems_post = new WWW(load__equippedItems_Url, Equipped_Items_Form); yield return load_equippedItems_post;
        if (load_equippedItems_post.error != null)
        {
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(SelectedPlayerEquipped_Items());
        }

        else if (load_equippedItems_post.text == "2")
        {
            yield break;
        }

        else
        {
            GameInformation.OtherSwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.SwordAtlasAssetBundleURLLink, GameInformation.swordAtlasAssetBundleVersion, "Training Sword");
            if (nSpawnerGender == 0)
            {
                GameInformation.OtherShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "maleBasicShirt");
                GameInformation.OtherShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "maleBasicShort");
                GameInformation.OtherGlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "maleBasicGloves");
                GameInformation.OtherBootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "maleBasicBoots");
                GameInformation.OtherHairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "MaleNormalHair 0");
                GameInformation.OtherFaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "MaleNormalFace 0");
            }

            else if (nSpawnerGender == 1)
            {
                GameInformation.OtherShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "femaleBasicShirt");
                GameInformation.OtherShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "femaleBasicShort");
                GameInformation.OtherGlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "femaleBasicGloves");
                GameInformation.OtherBootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "femaleBasicBoots");
                GameInformation.OtherHairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalHair 0");
                GameInformation.OtherFaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalFace 0");
            }

            int hasEquippedItem = 0;
            int hasBonusStatItem = 0;
            int hasPotion = 0;
            int hasCompanionEquipped_PvM = 0;

            string[] GET_EQUIPPED_ITEMS_DATA = load_equippedItems_post.text.Split('+');
            hasEquippedItem = int.Parse(GET_EQUIPPED_ITEMS_DATA[0].Split(':')[0]);
            hasBonusStatItem = int.Parse(GET_EQUIPPED_ITEMS_DATA[0].Split(':')[1]);
            hasPotion = int.Parse(GET_EQUIPPED_ITEMS_DATA[0].Split(':')[2]);
            hasCompanionEquipped_PvM = int.Parse(GET_EQUIPPED_ITEMS_DATA[0].Split(':')[3]);

            int hair = int.Parse(GET_EQUIPPED_ITEMS_DATA[7].Split('@')[0]);
            int face = int.Parse(GET_EQUIPPED_ITEMS_DATA[7].Split('@')[1]);

            if (hasEquippedItem == 1)
            {
                string[] ParsedData = GET_EQUIPPED_ITEMS_DATA[1].Split('@');

                string[] itemType = ParsedData[0].Split(',');             // Item type. WEAPON, SHIRT, PANTS, GAUNTLET, SHOE.
                string[] itemID = ParsedData[1].Split(',');               // Item ID value.
                string[] itemName = ParsedData[2].Split(',');             // Item Name value.
                string[] itemGrade = ParsedData[3].Split(',');            // Item Grade value.
                string[] attackMin = ParsedData[4].Split(',');              // Attack Minimum value. Ignore item type shirt, pants, gauntlet and shoe.
                string[] attackMax = ParsedData[5].Split(',');              // Attack Maximum value. Ignore item type shirt, pants, gauntlet and shoe.
                string[] def = ParsedData[6].Split(',');              // Defense value. Ignore item type weapon.
                string[] itemMaxUpgradeLevel = ParsedData[7].Split(',');     // Item Maximum upgrade value.
                string[] itemUpgradeLevel = ParsedData[8].Split(',');        // Item Level value.
                string[] itemReqLevel = ParsedData[9].Split(',');            // Required Level value.
                string[] itemCurrentExp = ParsedData[10].Split(',');          // Item current experience value.
                string[] itemRequiredExp = ParsedData[11].Split(',');        // Item required experience value.
                string[] itemExpGiven = ParsedData[12].Split(',');           // Item given experience value.
                string[] itemPrice = ParsedData[13].Split(',');              // Item price value.

                for (int a = 0; a < itemType.Length; a++)
                {
                    if (itemType[a] == "WEAPON")
                    {
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemID = int.Parse(itemID[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemName = itemName[a];
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.attackMinValue = int.Parse(attackMin[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.attackMaxValue = int.Parse(attackMax[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.requiredLevel = int.Parse(itemReqLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemUpgradeLevel = int.Parse(itemUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemMaxUpgradeLevel = int.Parse(itemMaxUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.currentExp = int.Parse(itemCurrentExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.requiredExp = int.Parse(itemRequiredExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.expGiven = int.Parse(itemExpGiven[a]);
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemPrice = int.Parse(itemPrice[a]);

                        if (itemGrade[a] == "ONESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemGrade = WeaponItem.ItemGrade.ONESTAR;
                        }

                        else if (itemGrade[a] == "TWOSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemGrade = WeaponItem.ItemGrade.TWOSTAR;
                        }

                        else if (itemGrade[a] == "THREESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemGrade = WeaponItem.ItemGrade.THREESTAR;
                        }

                        else if (itemGrade[a] == "FOURSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemGrade = WeaponItem.ItemGrade.FOURSTAR;
                        }

                        else if (itemGrade[a] == "FIVESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemGrade = WeaponItem.ItemGrade.FIVESTAR;
                        }

                        else if (itemGrade[a] == "SIXSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemGrade = WeaponItem.ItemGrade.SIXSTAR;
                        }
                        EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                        GameInformation.OtherSwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.SwordAtlasAssetBundleURLLink, GameInformation.swordAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.itemName);
                    }

                    else if (itemType[a] == "SHIRT")
                    {
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemID = int.Parse(itemID[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemName = itemName[a];
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.defValue = int.Parse(def[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.requiredLevel = int.Parse(itemReqLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemUpgradeLevel = int.Parse(itemUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemMaxUpgradeLevel = int.Parse(itemMaxUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.currentExp = int.Parse(itemCurrentExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.requiredExp = int.Parse(itemRequiredExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.expGiven = int.Parse(itemExpGiven[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemPrice = int.Parse(itemPrice[a]);

                        if (itemGrade[a] == "ONESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemGrade = ArmorItem.ItemGrade.ONESTAR;
                        }

                        else if (itemGrade[a] == "TWOSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
                        }

                        else if (itemGrade[a] == "THREESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemGrade = ArmorItem.ItemGrade.THREESTAR;
                        }

                        else if (itemGrade[a] == "FOURSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
                        }

                        else if (itemGrade[a] == "FIVESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
                        }

                        else if (itemGrade[a] == "SIXSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
                        }
                        EquipmentDataHandlerVer2.Instance.OtherShirtSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;

                        if (nSpawnerGender == 0)
                        {
                            GameInformation.OtherShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemName);
                        }

                        else if (nSpawnerGender == 1)
                        {
                            GameInformation.OtherShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.itemName);
                        }
                    }

                    else if (itemType[a] == "PANTS")
                    {
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemID = int.Parse(itemID[a]);
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemName = itemName[a];
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.defValue = int.Parse(def[a]);
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.requiredLevel = int.Parse(itemReqLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemUpgradeLevel = int.Parse(itemUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemMaxUpgradeLevel = int.Parse(itemMaxUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.currentExp = int.Parse(itemCurrentExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.requiredExp = int.Parse(itemRequiredExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.expGiven = int.Parse(itemExpGiven[a]);
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemPrice = int.Parse(itemPrice[a]);

                        if (itemGrade[a] == "ONESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemGrade = ArmorItem.ItemGrade.ONESTAR;
                        }

                        else if (itemGrade[a] == "TWOSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
                        }

                        else if (itemGrade[a] == "THREESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemGrade = ArmorItem.ItemGrade.THREESTAR;
                        }

                        else if (itemGrade[a] == "FOURSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
                        }

                        else if (itemGrade[a] == "FIVESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
                        }

                        else if (itemGrade[a] == "SIXSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
                        }
                        EquipmentDataHandlerVer2.Instance.OtherPantsSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                        if (nSpawnerGender == 0)
                        {
                            GameInformation.OtherShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemName);
                        }

                        else if (nSpawnerGender == 1)
                        {
                            GameInformation.OtherShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.itemName);
                        }
                    }

                    else if (itemType[a] == "GAUNTLET")
                    {
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemID = int.Parse(itemID[a]);
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemName = itemName[a];
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.defValue = int.Parse(def[a]);
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.requiredLevel = int.Parse(itemReqLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemUpgradeLevel = int.Parse(itemUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemMaxUpgradeLevel = int.Parse(itemMaxUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.currentExp = int.Parse(itemCurrentExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.requiredExp = int.Parse(itemRequiredExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.expGiven = int.Parse(itemExpGiven[a]);
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemPrice = int.Parse(itemPrice[a]);

                        if (itemGrade[a] == "ONESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemGrade = ArmorItem.ItemGrade.ONESTAR;
                        }

                        else if (itemGrade[a] == "TWOSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
                        }

                        else if (itemGrade[a] == "THREESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemGrade = ArmorItem.ItemGrade.THREESTAR;
                        }

                        else if (itemGrade[a] == "FOURSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
                        }

                        else if (itemGrade[a] == "FIVESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
                        }

                        else if (itemGrade[a] == "SIXSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
                        }
                        EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                        if (nSpawnerGender == 0)
                        {
                            GameInformation.OtherGlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemName);
                        }

                        else if (nSpawnerGender == 1)
                        {
                            GameInformation.OtherGlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.itemName);
                        }
                    }

                    else if (itemType[a] == "SHOES")
                    {
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemID = int.Parse(itemID[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemName = itemName[a];
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.defValue = int.Parse(def[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.requiredLevel = int.Parse(itemReqLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemUpgradeLevel = int.Parse(itemUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemMaxUpgradeLevel = int.Parse(itemMaxUpgradeLevel[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.currentExp = int.Parse(itemCurrentExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.requiredExp = int.Parse(itemRequiredExp[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.expGiven = int.Parse(itemExpGiven[a]);
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemPrice = int.Parse(itemPrice[a]);

                        if (itemGrade[a] == "ONESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemGrade = ArmorItem.ItemGrade.ONESTAR;
                        }

                        else if (itemGrade[a] == "TWOSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
                        }

                        else if (itemGrade[a] == "THREESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemGrade = ArmorItem.ItemGrade.THREESTAR;
                        }

                        else if (itemGrade[a] == "FOURSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
                        }

                        else if (itemGrade[a] == "FIVESTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
                        }

                        else if (itemGrade[a] == "SIXSTAR")
                        {
                            EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
                        }
                        EquipmentDataHandlerVer2.Instance.OtherShoesSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                        if (nSpawnerGender == 0)
                        {
                            GameInformation.OtherBootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemName);
                        }

                        else if (nSpawnerGender == 1)
                        {
                            GameInformation.OtherBootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.itemName);
                        }
                    }
                }

                if (nSpawnerGender == 0)
                {
                    GameInformation.OtherHairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "MaleNormalHair " + hair);
                    GameInformation.OtherFaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.MaleAtlasAssetBundleURLLink, GameInformation.maleAtlasAssetBundleVersion, "MaleNormalFace " + face);
                }

                else if (nSpawnerGender == 1)
                {
                    GameInformation.OtherHairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalHair " + hair);
                    GameInformation.OtherFaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.FemaleAtlasAssetBundleURLLink, GameInformation.femaleAtlasAssetBundleVersion, "FemaleNormalFace " + face);
                }

                if (hasBonusStatItem == 1)
                {
                    string strGemstoneStatus = "FULL";

                    string[] GEMSTONE_PARSED_DATA = GET_EQUIPPED_ITEMS_DATA[2].Split('@');
                    int[] itemTypeArr = Array.ConvertAll(GEMSTONE_PARSED_DATA[0].Split(','), int.Parse);
                    int[] attributeIDArr = Array.ConvertAll(GEMSTONE_PARSED_DATA[1].Split(','), int.Parse);
                    float[] attributeAmountArr = Array.ConvertAll(GEMSTONE_PARSED_DATA[2].Split(','), float.Parse);
                    int[] gemstoneIDArr = Array.ConvertAll(GEMSTONE_PARSED_DATA[3].Split(','), int.Parse);
                    int[] gemstoneSlotArr = Array.ConvertAll(GEMSTONE_PARSED_DATA[4].Split(','), int.Parse);

                    OtherPlayerGameStatsInfo otherPlayerGameStatsInfo = new OtherPlayerGameStatsInfo();

                    for (int a = 0; a < itemTypeArr.Length; a++)
                    {
                        otherPlayerGameStatsInfo.AddGemstoneBonus(attributeIDArr[a], attributeAmountArr[a]);

                        if (attributeIDArr[a] == 1)
                        {
                        }

                        else if (attributeIDArr[a] == 2)
                        {
                            EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.hitRate = attributeAmountArr[a];
                        }

                        else if (attributeIDArr[a] == 3)
                        {
                            EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.critRate = attributeAmountArr[a];
                        }

                        // Set the gemstone details to the cache AND set the properties to the player.
                        // For weapon item type only.
                        if (itemTypeArr[a] == 1)
                        {
                            if (gemstoneSlotArr[a] == 1)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_One  = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_One  = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneID_One = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneStatus_One = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Two = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Two = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneID_Two = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneStatus_Two = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 3)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Three = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Three = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneID_Three = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneStatus_Three = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 4)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Four = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Four = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneID_Four = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneStatus_Four = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 5)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Five = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Five = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneID_Five = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneStatus_Five = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 6)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbID_Six = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneAttrbStat_Six = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneID_Six = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData.gemstoneStatus_Six = strGemstoneStatus;
                            }
                        }

                        // For shirt item type only.
                        else if (itemTypeArr[a] == 2)
                        {
                            if (attributeIDArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.hitRate = attributeAmountArr[a];
                            }

                            else if (attributeIDArr[a] == 9)
                            {
                            }

                            if (gemstoneSlotArr[a] == 1)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_One = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_One = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneID_One = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneStatus_One = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Two = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Two = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneID_Two = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneStatus_Two = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 3)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Three = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Three = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneID_Three = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneStatus_Three = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 4)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Four = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Four = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneID_Four = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneStatus_Four = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 5)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Five = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Five = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneID_Five = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneStatus_Five = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 6)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbID_Six = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneAttrbStat_Six = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneID_Six = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData.gemstoneStatus_Six = strGemstoneStatus;
                            }
                        }

                        // For pants item type only.
                        else if (itemTypeArr[a] == 3)
                        {
                            if (attributeIDArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.hitRate = attributeAmountArr[a];
                            }

                            else if (attributeIDArr[a] == 9)
                            {
                            }

                            if (gemstoneSlotArr[a] == 1)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_One = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_One = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneID_One = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneStatus_One = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Two = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Two = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneID_Two = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneStatus_Two = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 3)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Three = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Three = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneID_Three = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneStatus_Three = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 4)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Four = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Four = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneID_Four = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneStatus_Four = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 5)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Five = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Five = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneID_Five = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneStatus_Five = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 6)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbID_Six = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneAttrbStat_Six = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneID_Six = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData.gemstoneStatus_Six = strGemstoneStatus;
                            }
                        }

                        // For gauntlet item type only.
                        else if (itemTypeArr[a] == 4)
                        {
                            if (attributeIDArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.hitRate = attributeAmountArr[a];
                            }

                            else if (attributeIDArr[a] == 9)
                            {
                            }

                            if (gemstoneSlotArr[a] == 1)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_One = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_One = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneID_One = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneStatus_One = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Two = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Two = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneID_Two = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneStatus_Two = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 3)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Three = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Three = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneID_Three = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneStatus_Three = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 4)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Four = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Four = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneID_Four = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneStatus_Four = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 5)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Five = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Five = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneID_Five = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneStatus_Five = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 6)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbID_Six = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneAttrbStat_Six = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneID_Six = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData.gemstoneStatus_Six = strGemstoneStatus;
                            }
                        }

                        // For shoes item type only.
                        else if (itemTypeArr[a] == 5)
                        {
                            if (attributeIDArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.hitRate = attributeAmountArr[a];
                            }

                            else if (attributeIDArr[a] == 9)
                            {
                            }

                            if (gemstoneSlotArr[a] == 1)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_One = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_One = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneID_One = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneStatus_One = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 2)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Two = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Two = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneID_Two = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneStatus_Two = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 3)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Three = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Three = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneID_Three = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneStatus_Three = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 4)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Four = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Four = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneID_Four = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneStatus_Four = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 5)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Five = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Five = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneID_Five = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneStatus_Five = strGemstoneStatus;
                            }

                            else if (gemstoneSlotArr[a] == 6)
                            {
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbID_Six = attributeIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneAttrbStat_Six = attributeAmountArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneID_Six = gemstoneIDArr[a];
                                EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData.gemstoneStatus_Six = strGemstoneStatus;
                            }
                        }
                    }
                }
            }

            yield return StartCoroutine(LoadInfomation());

            InitializeEquipmentSlots();
            SetEquipmentScreen();

            LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loading != null)
            {
                loading.OnBack();
            }
        }
    }

    public IEnumerator LoadInfomation()
    {
        // Old legacy code. Do not edit.
        Action<string> OLD_Action = delegate (string value)
        {
            if (string.IsNullOrEmpty(value) == false)
            {
                EquipmentDataHandlerVer2.Instance.OtherNecklaceSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                EquipmentDataHandlerVer2.Instance.OtherRing1Slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                EquipmentDataHandlerVer2.Instance.OtherRing2Slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;

                string[] strResult = value.Split(new char[] { '+' });
                if (strResult[0] == "0")
                {
                    LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loading != null)
                    {
                        loading.OnBack();
                    }
                    return;
                }

                try
                {
                    string[] AccessoryInfo = strResult[1].Split('@');
                    if (string.IsNullOrEmpty(AccessoryInfo[0]) == false)
                    {
                        string[] inventoryAccessoryNum = AccessoryInfo[0].Split(',');
                        string[] accessoryName = AccessoryInfo[1].Split(',');
                        string[] def0 = AccessoryInfo[2].Split(',');
                        string[] values0 = AccessoryInfo[3].Split(',');
                        string[] subOptionCount = AccessoryInfo[4].Split(',');
                        string[] def1 = AccessoryInfo[5].Split(',');
                        string[] values1 = AccessoryInfo[6].Split(',');
                        string[] def2 = AccessoryInfo[7].Split(',');
                        string[] values2 = AccessoryInfo[8].Split(',');
                        string[] def3 = AccessoryInfo[9].Split(',');
                        string[] values3 = AccessoryInfo[10].Split(',');
                        string[] rank = AccessoryInfo[11].Split(',');
                        string[] upgradeLevel = AccessoryInfo[12].Split(',');

                        for (int index = 0; index < inventoryAccessoryNum.Length; index++)
                        {
                            AccessoryItem accessoryData = new AccessoryItem();
                            accessoryData.Status = AccessoryItem.ItemStatus.EQUIPPED;
                            accessoryData.ItemName = accessoryName[index];
                            accessoryData.MainOption = new AccessoryItem.AccessoryOption(int.Parse(def0[index]), float.Parse(values0[index]), 1, true);
                            accessoryData.SubOptions = new AccessoryItem.AccessoryOption[int.Parse(subOptionCount[index])];

                            if (string.IsNullOrEmpty(def1[index]) == false && accessoryData.SubOptions.Length > 0)
                            {
                                accessoryData.SubOptions[0] = new AccessoryItem.AccessoryOption(int.Parse(def1[index]), float.Parse(values1[index]), 2, false);
                            }

                            if (string.IsNullOrEmpty(def2[index]) == false && accessoryData.SubOptions.Length > 1)
                            {
                                accessoryData.SubOptions[1] = new AccessoryItem.AccessoryOption(int.Parse(def2[index]), float.Parse(values2[index]), 2, false);
                            }

                            if (string.IsNullOrEmpty(def3[index]) == false && accessoryData.SubOptions.Length > 2)
                            {
                                accessoryData.SubOptions[2] = new AccessoryItem.AccessoryOption(int.Parse(def3[index]), float.Parse(values3[index]), 2, false);
                            }

                            accessoryData.Grade = (AccessoryItem.AccessoryGrade)(int.Parse(rank[index]) + 1);
                            accessoryData.ItemUpgradeLevel = int.Parse(upgradeLevel[index]);

                            switch (inventoryAccessoryNum[index])
                            {
                                case "1":
                                    EquipmentDataHandlerVer2.Instance.OtherNecklaceSlot.NecklaceData = accessoryData;
                                    EquipmentDataHandlerVer2.Instance.OtherNecklaceSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                                    EquipmentSlotList[5].NecklaceData = accessoryData;
                                    break;
                                case "2":
                                    EquipmentDataHandlerVer2.Instance.OtherRing1Slot.Ring1Data = accessoryData;
                                    EquipmentDataHandlerVer2.Instance.OtherRing1Slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                                    EquipmentSlotList[6].Ring1Data = accessoryData;
                                    break;
                                case "3":
                                    EquipmentDataHandlerVer2.Instance.OtherRing2Slot.Ring2Data = accessoryData;
                                    EquipmentDataHandlerVer2.Instance.OtherRing2Slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                                    EquipmentSlotList[7].Ring2Data = accessoryData;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                catch
                {
                    Debug.Log("[Error] ClassName : EquipmentScreen / FunctionName : LoadInfomation");
                    LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loading != null)
                    {
                        loading.OnBack();
                    }
                }
            }
        };

        // Get game stat info from JSON.
        Action<string> renew_Action = delegate (string value)
        {
            if (string.IsNullOrEmpty(value) == false)
            {
                // Parse the string into JSON.
                JSONNode jsonNode = JSON.Parse(value);
                if (jsonNode["searchGuildPlayer"]["retCode"].AsInt < 1)
                {
                    return;
                }

                EquipmentDataHandlerVer2.Instance.OtherNecklaceSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                EquipmentDataHandlerVer2.Instance.OtherRing1Slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
                EquipmentDataHandlerVer2.Instance.OtherRing2Slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;

                string[] strResult = value.Split(new char[] { '+' });
                if (strResult[0] == "0")
                {
                    LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loading != null)
                    {
                        loading.OnBack();
                    }
                    return;
                }

                try
                {
                    for (int x = 0; x < jsonNode["searchGuildPlayer"]["inventoryAccessoryInfo"].Count; x++)
                    {
                        JSONNode accessory = jsonNode["searchGuildPlayer"]["inventoryAccessoryInfo"][x];

                        AccessoryItem accessoryData = new AccessoryItem();
                        accessoryData.Status = AccessoryItem.ItemStatus.EQUIPPED;
                        accessoryData.ItemName = accessory["AccessoryName"].ToString();
                        accessoryData.MainOption = new AccessoryItem.AccessoryOption(accessory["Default_Type"].AsInt, accessory["Default_Amount"].AsFloat, 1, true);
                        accessoryData.SubOptions = new AccessoryItem.AccessoryOption[accessory["SubOption_Count"].AsInt];

                        for (int y = 0; y < accessoryData.SubOptions.Length; y++)
                        {
                            string type = string.Format("Option{0}_Type", y + 1);
                            string amount = string.Format("Option{0}_Amount", y + 1);

                            accessoryData.SubOptions[y] = new AccessoryItem.AccessoryOption(accessory[type].AsInt, accessory[amount].AsFloat, 2, false);
                        }

                        accessoryData.Grade = (AccessoryItem.AccessoryGrade)(accessory["Rank"].AsInt + 1);
                        accessoryData.ItemUpgradeLevel = accessory["UpgradeLevel"].AsInt;

                        switch (accessory["InventoryAccessoryNum"].AsInt)
                        {
                            case 1:
                                EquipmentDataHandlerVer2.Instance.OtherNecklaceSlot.NecklaceData = accessoryData;
                                EquipmentDataHandlerVer2.Instance.OtherNecklaceSlot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                                EquipmentSlotList[5].NecklaceData = accessoryData;
                                break;
                            case 2:
                                EquipmentDataHandlerVer2.Instance.OtherRing1Slot.Ring1Data = accessoryData;
                                EquipmentDataHandlerVer2.Instance.OtherRing1Slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                                EquipmentSlotList[6].Ring1Data = accessoryData;
                                break;
                            case 3:
                                EquipmentDataHandlerVer2.Instance.OtherRing2Slot.Ring2Data = accessoryData;
                                EquipmentDataHandlerVer2.Instance.OtherRing2Slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
                                EquipmentSlotList[7].Ring2Data = accessoryData;
                                break;
                        }
                    }
                }

                catch
                {
                    Debug.Log("[Error] ClassName : EquipmentScreen / FunctionName : LoadInfomation");
                    LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
                    if (loading != null)
                    {
                        loading.OnBack();
                    }
                }
            }
        };

        yield return StartCoroutine(ServerFunction.Guild.LoadInfomation(
            !ReadOnlyValue.LocalServer ? OLD_Action : renew_Action));
    }
	
    public IEnumerator Load_Info_and_Stats()
    {
        if (DatabaseChecker.Instance.IsStopConnectingToInternet == true || DatabaseChecker.Instance.IsStopConnectingToServer == true)
        {
            yield break;
        }

        string load__infostats_Url = ReadOnlyValue.LoadPlayerData_EquipSP_InfoAndStatsURL;
        WWWForm InfoStats_Form = new WWWForm();
        InfoStats_Form.AddField("idnum", nSelectedPlayerID);
        InfoStats_Form.AddField("chargen", nSpawnerGender);
        InfoStats_Form.AddField("codec", code);
        WWW load_infostats_post = new WWW(load__infostats_Url, InfoStats_Form);
        yield return load_infostats_post;

        if (load_infostats_post.error != null)
        {
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(Load_Info_and_Stats());
        }

        else if (load_infostats_post.text == "2")
        {
            NetworkChecker.Instance.ErrorOnServer();
        }

        else if (load_infostats_post.text == "0xData")
        {
            NetworkChecker.Instance.ErrorOnServer();
        }

        else
        {
            string[] GET_OTHER_INFO_AND_STATS_DATA = load_infostats_post.text.Split(new char[] { '+' });

            OtherPlayerGameStatsInfo.otherPlayerBaseStrength = int.Parse(GET_OTHER_INFO_AND_STATS_DATA[0]);
            OtherPlayerGameStatsInfo.otherPlayerBaseIntelligence = int.Parse(GET_OTHER_INFO_AND_STATS_DATA[1]);
            OtherPlayerGameStatsInfo.otherPlayerBaseVitality = int.Parse(GET_OTHER_INFO_AND_STATS_DATA[2]);
            OtherPlayerGameStatsInfo.otherPlayerBaseDexterity = int.Parse(GET_OTHER_INFO_AND_STATS_DATA[3]);
            OtherPlayerGameStatsInfo.otherPlayerBaseAgility = float.Parse(GET_OTHER_INFO_AND_STATS_DATA[4]);
            OtherPlayerGameStatsInfo.otherPlayerBaseCriticalDamage = float.Parse(GET_OTHER_INFO_AND_STATS_DATA[5]);
            OtherPlayerGameStatsInfo.otherPlayerLevel = int.Parse(GET_OTHER_INFO_AND_STATS_DATA[6]);

            OtherPlayerGameStatsInfo otherPlayerGameStatsInfo = new OtherPlayerGameStatsInfo();
            otherPlayerGameStatsInfo.UpdateStatsInfo(false);

            UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
        }
    }

    public void ShowOtherPlayer(bool bIsBlacksmith)
    {
        if (bIsBlacksmith == true)
        {
            Invoke("BackScreenSiblingDelay", 0.5f);
            return;
        }

        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        AccessoryUpgrade accessoryUpgradeScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;
        AccessoryEvolution accessoryEvolutionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryEvolution") as AccessoryEvolution;
        AccessoryGivingOptions accessoryGivingOptionsScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryGivingOptions") as AccessoryGivingOptions;

        if(blacksmithUpgradeEquipmentScreen != null || blacksmithAdvanceScreen != null || blacksmithFusionScreen != null ||
            accessoryUpgradeScreen != null || accessoryEvolutionScreen != null || accessoryGivingOptionsScreen != null)
        {
            spawn.SetActive(false);
            return;
        }

        if (nSpawnerGender == 0)
        {
            spawn.SetActive(true);
            spawn.transform.GetChild(0).gameObject.SetActive(true);
        }

        else if(nSpawnerGender == 1)
        {
            spawn.SetActive(true);
            spawn.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    void BackScreenSiblingDelay()
    {
        BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
        backScreen.transform.SetSiblingIndex(backScreen.transform.GetSiblingIndex());
    }

    private void SetOtherPlayerEquipmentMesh()
    {
        if (nSpawnerGender == 0)
        {
            meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SWORD, attachmentNames.SWORD, GameInformation.OtherSwordAtlas, regionNames.SWORD, this);
            meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.OtherShirtAtlas, regionNames.SHIRTMALE, this);
            meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.OtherShortAtlas, regionNames.SHORTMALE, this);
            meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.OtherGlovestAtlas, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.OtherBootsAtlas, regionNames.BOOTSMALE, this);

            if (GameInformation.OtherHairAtlas != null)
            {
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.male_hair_slot, attachmentNames.male_hair_attacgment, GameInformation.OtherHairAtlas, regionNames.male_hair_region, this);
            }

            if (GameInformation.OtherFaceAtlas != null)
            {
                meshPartsChanger.ChangeEquipment(swordsmanMale, slotNames.male_Face_slot, attachmentNames.male_Face_attachment, GameInformation.OtherFaceAtlas, regionNames.male_Face_region, this);
            }
        }

        else
        {
            meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SWORD, attachmentNames.SWORD, GameInformation.OtherSwordAtlas, regionNames.SWORD, this);
            meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.OtherShirtAtlas, regionNames.SHIRTFEMALE, this);
            meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.OtherShortAtlas, regionNames.SHORTFEMALE, this);
            meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.OtherGlovestAtlas, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.OtherBootsAtlas, regionNames.BOOTSFEMALE, this);

            if (GameInformation.OtherHairAtlas != null)
            {
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment, GameInformation.OtherHairAtlas, regionNames.female_hair_region, this);
            }

            if (GameInformation.OtherFaceAtlas != null)
            {
                meshPartsChanger.ChangeEquipment(swordsmanFemale, slotNames.female_Face_slot, attachmentNames.female_Face_attachment, GameInformation.OtherFaceAtlas, regionNames.female_Face_region, this);
            }
        }
    }

    public override void OnBackButtonRun()
    {
        base.OnBackButtonRun();

        if(GameInformation.SceneName.Equals("Mine") == false)
        {
            return;
        }

        try
        {
            if (PhotonNetwork.connected == true)
            {
                PhotonNetwork.playerName = GameInformation.FinalUsername;
                string strTemp;
                strTemp = (ProductionManager.Jungle == false) ? "swordsman_Atlas_pickaxe" : "swordsman_Atlas_scythe";

                if (SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel == 0)
                {
                    strTemp += "1";
                }

                else
                {
                    strTemp += SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 107).SkillItemData.skillLevel;
                }

                if(ProductionManager.Jungle == true)
                {
                    GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.SwordAtlasAssetBundleURLLink, GameInformation.swordAtlasAssetBundleVersion, strTemp);
                }

                else
                {
                    GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(ReadOnlyValue.SwordAtlasAssetBundleURLLink, GameInformation.swordAtlasAssetBundleVersion, strTemp);
                }

                GameInfoProperties.SetProperties(delegate
                {
                    GameInfoProperties.playerProps["PlayerSword"] = GameInformation.SwordAtlas.name;
                });
            }

            if (Weaponslot != null && (Weaponslot.WeaponItemData != null))
            {
                if (GameInformation.CharacterPlayer == 0)
                {
                    MeshPartsChanger.ChangeEquipment(swordsmanMale, SlotNames.SWORD, AttachmentNames.SWORD, GameInformation.SwordAtlas, RegionNames.SWORD, this);
                    MeshPartsChanger.ChangeEquipment(Player, SlotNames.SWORD, AttachmentNames.SWORD, GameInformation.SwordAtlas, RegionNames.SWORD, this);
                }

                else
                {
                    MeshPartsChanger.ChangeEquipment(swordsmanFemale, SlotNames.SWORD, AttachmentNames.SWORD, GameInformation.SwordAtlas, RegionNames.SWORD, this);
                    MeshPartsChanger.ChangeEquipment(Player, SlotNames.SWORD, AttachmentNames.SWORD, GameInformation.SwordAtlas, RegionNames.SWORD, this);
                }
            }
        }

        catch
        {
            backScreen.Close();
        }
    }
}
