/*
 * Fills the result panel shown after a blacksmith upgrade, advance or fusion, and plays its
 * success or failure animation. Each Initialize method looks up the matching blacksmith panel
 * through UIScreenManager and branches on whether that panel's slot item holds weapon or armor
 * data. It then writes a sprite, required-level label, grade background and grade stars into the
 * endProductSlot field. The grade mapping is shared through the colorName and starCount fields,
 * which each branch overwrites and then reads straight away. CompleteAnim is a separate coroutine
 * that shows the outcome animation. For plain upgrades it waits one second and closes the screen
 * through OnBack, which first restores the stamina label on the lobby HUD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UpgradeSucessScreen : ActiveScreen
{
    public UpgradeSucessSlot upgradeSlot;
    /// <summary>
    /// Every Initialize method writes into this field. Four of them take a parameter with the same
    /// name, so inside those methods the bare name is the parameter and this.endProductSlot is the
    /// field.
    /// </summary>
    public UpgradeSucessSlot endProductSlot;

    /// <summary>
    /// Star count for the current item's grade, from 1 for ONESTAR to 6 for SIXSTAR. The grade
    /// chains set it and the star loops read it. It starts at 0 and no method resets it, so a grade
    /// outside the six cases keeps the count from the previous call.
    /// </summary>
    int starCount = 0;
    /// <summary>
    /// Name of the grade background sprite looked up in the inner background bundle. For example,
    /// ONESTAR maps to NORMAL and SIXSTAR to LEGENDARY. Like starCount, it persists between calls.
    /// </summary>
    string colorName = string.Empty;

    /// <summary>
    /// Spine animations assigned in the Inspector. CompleteAnim switches successAnim, successGlow
    /// and failUpgradeAnim on and off.
    /// </summary>
    [SerializeField]
    SkeletonAnimation finishUpgradeAnim;
    [SerializeField]
    SkeletonAnimation failUpgradeAnim;
    [SerializeField]
    SkeletonAnimation successGlow;
    [SerializeField]
    SkeletonAnimation successAnim;

    /// <summary>
    /// Builds the result view for a plain upgrade from the item in the upgrade panel's slot.
    /// isSuccess changes only the shown upgrade level. With itemUpgradeLevel 3, the label reads +4
    /// on success and +3 on failure.
    /// </summary>
    public void InitializeUpgradeSlot(bool isSuccess)
    {
        // The upgrade panel must be the active screen and of this type. The cast result is not
        // null-checked, so otherwise the next line throws NullReferenceException.
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;

        // With no slot item the method returns without touching endProductSlot.
        if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem != null)
        {
            // If both weapon and armor data are set, the weapon branch runs and the armor data is
            // ignored.
            if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                // ResetValues runs before any field of the slot is written, so every value set
                // below is the last word for this result.
                endProductSlot.ResetValues();
                // The weapon sprite is looked up by item name in the weapon bundle, at the version
                // held in GameInformation.
                endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemName);
                endProductSlot.ItemSprite.color = Color.white;
                // The label joins the localized Lvl. prefix with the required level. A
                // requiredLevel of 20 gives that prefix followed by 20.
                endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.requiredLevel.ToString();

                if (isSuccess)
                {
                    // Adds 1 to preview the level that a successful upgrade reaches.
                    endProductSlot.UpgradeLevelLabel.text = "+" + (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemUpgradeLevel + 1).ToString();                    
                }
                else
                {
                    // On failure the current level is shown unchanged.
                    endProductSlot.UpgradeLevelLabel.text = "+" + blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemUpgradeLevel.ToString();
                }

                // Each grade maps to a background name and a star count. A grade outside these six
                // leaves both fields as the previous call set them.
                if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                // The background sprite is chosen by colorName from the inner background bundle,
                // with its own version field.
                endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                endProductSlot.ItemCategorySprite.color = Color.white;

                // Activates the first starCount grade stars; FOURSTAR, for example, turns on
                // indexes 0 to 3. ItemGradeSpriteList needs at least 6 entries for a SIXSTAR item.
                // This loop only switches stars on, never off.
                for (int i = 0; i < starCount; i++)
                {
                    endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData != null)
            {
                // The armor branch follows the same steps as the weapon branch, except that the
                // sprite bundle depends on the player character.
                endProductSlot.ResetValues();

                // When CharacterPlayer is 0 the sprite comes from the male armor bundle. Any other
                // value uses the female armor bundle. Each bundle has its own version field in
                // GameInformation.
                if (GameInformation.CharacterPlayer == 0)
                {
                    endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }
                else
                {
                    endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }

                endProductSlot.ItemSprite.color = Color.white;
                endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.requiredLevel.ToString();
                
                // Same level preview as the weapon branch: the current level plus 1 on success,
                // unchanged on failure.
                if (isSuccess)
                {
                    endProductSlot.UpgradeLevelLabel.text = "+" + (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemUpgradeLevel + 1).ToString();
                }
                else
                {
                    endProductSlot.UpgradeLevelLabel.text = "+" + blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemUpgradeLevel.ToString();
                }

                // Same grade-to-background and grade-to-star mapping as the weapon branch, applied
                // to the ArmorItem grade enum.
                if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else
                    if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else
                    if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else
                    if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else
                    if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else
                    if (blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                // Background and stars are applied only after the grade chain has set colorName
                // and starCount.
                endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                endProductSlot.ItemCategorySprite.color = Color.white;

                // Needs at least starCount entries in ItemGradeSpriteList, up to 6.
                for (int i = 0; i < starCount; i++)
                {
                    endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Fills the endProductSlot field from the InventorySlot passed in, which shadows that field.
    /// The advance panel's slot item decides whether the weapon branch runs, while the item name,
    /// level and grade come from the parameter. Unlike InitializeUpgradeSlot, this method sets no
    /// upgrade level label.
    /// </summary>
    public void InitializeAdvanceSlotSuccess(InventorySlot endProductSlot)
    {
        // The advance panel must be active and of this type. The cast result is used without a
        // null check.
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        // If the advance panel's slot is empty, nothing is written, whatever the parameter holds.
        if (blacksmithAdvanceScreen.UpgradeSlotItem != null)
        {
            if (blacksmithAdvanceScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                // The this. prefix selects the field being filled. The bare endProductSlot in the
                // lines below is the parameter.
                this.endProductSlot.ResetValues();
                // The weapon sprite is named from the parameter's item, not from the advance
                // panel's item.
                this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, endProductSlot.WeaponItemData.itemName);
                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.WeaponItemData.requiredLevel.ToString();

                // Reads the grade from the parameter, with the same six-way mapping as
                // InitializeUpgradeSlot.
                if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }
                // Uses the colorName that the chain above has just set.
                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;
                // Lights the stars in the field's list, up to index starCount - 1.
                for (int i = 0; i < starCount; i++)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (endProductSlot.ArmorItemData != null)
            {
                this.endProductSlot.ResetValues();

                // The armor sprite follows the same character rule as in InitializeUpgradeSlot: 0
                // means the male bundle, anything else the female bundle.
                if (GameInformation.CharacterPlayer == 0)
                {
                    // The armor sprite is named from the advance panel's slot item, while the
                    // level and grade below come from the parameter.
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, blacksmithAdvanceScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }
                else
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, blacksmithAdvanceScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }

                this.endProductSlot.ItemSprite.color = Color.white;
                // The required level is read from the parameter's armor data.
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.ArmorItemData.requiredLevel.ToString();                

                // Grade mapping applied to the parameter's armor grade.
                if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                // The background follows the grade chosen above.
                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                // Star loop with the same six-entry requirement as the other branches.
                for (int i = 0; i < starCount; i++)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same steps as InitializeAdvanceSlotSuccess, but the parameter is an UpgradeSlot. The results
    /// still go into the endProductSlot field, not into the argument.
    /// </summary>
    public void InitializeAdvanceSlotFailed(UpgradeSlot endProductSlot)
    {
        // The advance panel must be the active screen. Its slot item chooses the branch.
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        if (blacksmithAdvanceScreen.UpgradeSlotItem != null)
        {
            if (blacksmithAdvanceScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                this.endProductSlot.ResetValues();
                // The weapon name, level and grade are read from the UpgradeSlot parameter.
                this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, endProductSlot.WeaponItemData.itemName);
                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.WeaponItemData.requiredLevel.ToString();

                // Same six-way grade mapping as the other methods, applied to the parameter's
                // weapon grade.
                if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }
                // The background sprite is chosen by the colorName just set.
                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;
                for (int i = 0; i < starCount; i++)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (endProductSlot.ArmorItemData != null)
            {
                this.endProductSlot.ResetValues();

                if (GameInformation.CharacterPlayer == 0)
                {
                    // As in the advance success case, the armor sprite name comes from the panel's
                    // slot item, not from the parameter.
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, blacksmithAdvanceScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }
                else
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, blacksmithAdvanceScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }
                this.endProductSlot.ItemSprite.color = Color.white;                
                // The level label and grade below use the parameter's armor data.
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.ArmorItemData.requiredLevel.ToString();

                if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }
                // The background and stars follow the armor grade mapped above.
                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;
                // Turns on stars 0 to starCount - 1 in the field's slot.
                for (int i = 0; i < starCount; i++)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Fusion counterpart of the advance methods. The fusion panel's slot item chooses the weapon
    /// or armor branch, and the InventorySlot parameter supplies the name, level and grade. In this
    /// method the armor sprite is also named from the parameter.
    /// </summary>
    public void InitializeFusionSlotSuccess(InventorySlot endProductSlot)
    {
        // The fusion panel must be active and of this type. The cast result is not null-checked.
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        if (blacksmithFusionScreen.UpgradeSlotItem != null)
        {
            if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                this.endProductSlot.ResetValues();
                // The weapon sprite, level and grade come from the parameter.
                this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, endProductSlot.WeaponItemData.itemName);
                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.WeaponItemData.requiredLevel.ToString();

                // Same grade mapping as the other methods.
                if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }
                // Background and stars are driven by the colorName and starCount set just above.
                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;
                for (int i = 0; i < starCount; i++)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData != null)
            {
                this.endProductSlot.ResetValues();


                if (GameInformation.CharacterPlayer == 0)
                {
                    // Unlike the advance methods, this armor sprite is named from the parameter's
                    // item.
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, endProductSlot.ArmorItemData.itemName);
                }
                else
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, endProductSlot.ArmorItemData.itemName);
                }

                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.ArmorItemData.requiredLevel.ToString();


                // Grade mapping on the parameter's armor grade.
                if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                // Background sprite for the mapped grade.
                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                // Lights the first starCount stars.
                for (int i = 0; i < starCount; i++)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Fusion failure variant taking an UpgradeSlot. Its branch tests read the fusion panel's item,
    /// as in InitializeFusionSlotSuccess.
    /// </summary>
    public void InitializeFusionSlotFailed(UpgradeSlot endProductSlot)
    {
        // Requires the fusion panel to be the active screen.
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;
        if (blacksmithFusionScreen.UpgradeSlotItem != null)
        {
            if (blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                this.endProductSlot.ResetValues();
                // Weapon name, level and grade are read from the UpgradeSlot parameter.
                this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, endProductSlot.WeaponItemData.itemName);
                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.WeaponItemData.requiredLevel.ToString();


                // Same grade mapping as the other methods.
                if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (endProductSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }
                // The background sprite follows colorName.
                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;
                for (int i = 0; i < starCount; i++)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData != null)
            {
                this.endProductSlot.ResetValues();

                if (GameInformation.CharacterPlayer == 0)
                {
                    // Here the armor sprite name comes from the fusion panel's slot item, while
                    // the level and grade come from the parameter.
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }
                else
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }

                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.ArmorItemData.requiredLevel.ToString();

                // Armor grade mapping, read from the parameter.
                if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else
                    if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                // The background follows the mapped armor grade.
                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;
                // Star loop with the same six-entry requirement.
                for (int i = 0; i < starCount; i++)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Restores the stamina label before the base class handles closing the screen.
    /// </summary>
    public override void OnBack()
    {
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        // The label is re-enabled only while the lobby HUD is the active screen of its type.
        if (lobbyHUDScreen != null)
        {
            // Enables the Text component on the stamina canvas's first child. This assumes the
            // child exists and carries a Text component.
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = true;
        }
        // base.OnBack runs last, after the label has been restored.
        base.OnBack();
    }

    /// <summary>
    /// Coroutine that shows the outcome animation and, for plain upgrades, closes this screen after
    /// one second. With isPassed true it ends at once with no effect. With isFromAdvance or
    /// isFromFusion it stops after the wait, leaving the animations active and the screen open. It
    /// must be started with StartCoroutine to run past its first yield.
    /// </summary>
    public IEnumerator CompleteAnim(string anim, bool isSuccess, bool isPassed = false, float divider = 1, bool isFromAdvance = false, bool isFromFusion = false)
    {
        if (!isPassed)
        {
            if (isSuccess)
            {
                // timeScale 1 and loop false make the Spine animation play once at normal speed.
                successAnim.timeScale = 1;
                successAnim.loop = false;
                successAnim.gameObject.SetActive(true);
                // The glow is shown only for success, next to successAnim.
                successGlow.gameObject.SetActive(true);
                BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;

                // The counter goes up only while the upgrade panel is the active screen of that
                // type.
                if (blacksmithUpgradeEquipmentScreen != null)
                {
                    blacksmithUpgradeEquipmentScreen.successUpgradeCount++;
                }

                // WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the coroutine
                // here.
                yield return new WaitForSeconds(1.0f);
                // Advance and fusion stop here, so the animations stay active and OnBack is not
                // called.
                if (isFromAdvance || isFromFusion)
                {
                    yield break;
                }
                // All three animation objects are hidden before OnBack, so none of them is still
                // active when the screen is next opened.
                successAnim.gameObject.SetActive(false);
                successGlow.gameObject.SetActive(false);
                failUpgradeAnim.gameObject.SetActive(false);
                OnBack();
            }
            else
            {
                // The failure animation is played once at normal speed, with no glow.
                failUpgradeAnim.timeScale = 1;
                failUpgradeAnim.loop = false;
                failUpgradeAnim.gameObject.SetActive(true);
                yield return new WaitForSeconds(1.0f);
                // Same early exit for advance and fusion as in the success path.
                if (isFromAdvance || isFromFusion)
                {
                    yield break;
                }
                // The success objects are hidden too, although only the failure animation was
                // started in this path.
                successAnim.gameObject.SetActive(false);
                successGlow.gameObject.SetActive(false);
                failUpgradeAnim.gameObject.SetActive(false);
                OnBack();
            }
        }
    }
}
