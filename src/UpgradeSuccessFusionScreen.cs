/*
 * Shows the result of a blacksmith upgrade, advance or fusion. It fills endProductSlot with the
 * resulting item's sprite, required level, grade background and stars, and then plays a success or
 * failure Spine animation. Each Initialize method looks up its blacksmith screen through
 * UIScreenManager and uses that screen's UpgradeSlotItem to pick the weapon or armor branch. The
 * item grade is mapped to a background name and star count, which are stored in the shared
 * colorName and starCount fields before they are used. CompleteAnim is a separate coroutine that
 * shows the animations for one second. For plain upgrades it then hides them and closes the screen
 * through OnBack; advance and fusion runs stop before that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Derives from ActiveScreen, so Show and OnBack end in the base screen handling.
/// </summary>
public class UpgradeSuccessFusionScreen : ActiveScreen
{      
    public UpgradeSucessSlot upgradeSlot;
    /// <summary>
    /// The result slot that every Initialize method writes into. In the methods whose parameter is
    /// also named endProductSlot, this field is reached as this.endProductSlot, and the bare name
    /// means the parameter.
    /// </summary>
    public UpgradeSucessSlot endProductSlot;
    /// <summary>
    /// The four Spine animations are assigned in the Inspector. Update sets the sorting order of
    /// all four renderers, and CompleteAnim turns the success, glow and fail objects on and off.
    /// </summary>
    [SerializeField]
    private SkeletonAnimation finishUpgradeAnim;
    [SerializeField]
    private SkeletonAnimation failUpgradeAnim;
    [SerializeField]
    private SkeletonAnimation successGlow;
    [SerializeField]
    private SkeletonAnimation successAnim;
    /// <summary>
    /// Scratch results of the grade mapping, shared by all Initialize methods. colorName names the
    /// background sprite, and starCount is how many star images to turn on. Neither is reset per
    /// call, so a grade outside the six mapped values reuses the last call's values, which is zero
    /// stars on the first call.
    /// </summary>
    string colorName = string.Empty;
    int starCount = 0;
    /// <summary>
    /// Guards the sorting-order loop in Update. Nothing in this class sets it to true, so the
    /// assignments repeat every frame.
    /// </summary>
    bool m_bSortingOrder = false;

    /// <summary>
    /// Runs each frame while the flag is false and calls GetComponent four times to reach each
    /// MeshRenderer.
    /// </summary>
    void Update()
    {
        if (!m_bSortingOrder)
        {
           // Sorting order 6 draws these Spine meshes above renderers with a lower order in the
           // same sorting layer.
           finishUpgradeAnim.GetComponent<MeshRenderer>().sortingOrder = 6;
           failUpgradeAnim.GetComponent<MeshRenderer>().sortingOrder = 6;
           successGlow.GetComponent<MeshRenderer>().sortingOrder = 6;
           successAnim.GetComponent<MeshRenderer>().sortingOrder = 6;
        }
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// Fills endProductSlot from the upgrade screen's UpgradeSlotItem, and isSuccess decides
    /// whether the shown upgrade level is one above the stored level. Weapon data is checked first,
    /// so an item that has both shows as a weapon. Nothing is written when the screen has no item
    /// or the item has neither kind of data.
    /// </summary>
    public void InitializeUpgradeSlot(bool isSuccess)
    {
        // The `as` cast yields null if the screen found under this name is not a
        // BlacksmithUpgradeEquipmentScreen, and the next line then throws. The upgrade panel must
        // be active when this runs.
        BlacksmithUpgradeEquipmentScreen upgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;

        if (upgradeEquipmentScreen.UpgradeSlotItem != null)
        {
            if (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                // The slot is cleared before any field is written; the star loop below only turns
                // stars on, never off.
                endProductSlot.ResetValues();
                // The sprite is looked up by item name in the weapon asset bundle, at the version
                // stored in GameInformation.
                endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemName);
                // Opaque white shows the sprite with no tint.
                endProductSlot.ItemSprite.color = Color.white;
                // The label is the localized "Lvl." prefix followed by the number, e.g.
                // requiredLevel 20 gives the localized prefix and then 20.
                endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.requiredLevel.ToString();

                // On success the label shows the level after the upgrade: itemUpgradeLevel 3
                // becomes "+4", while a failure keeps "+3". Only the label changes; the item data
                // is left as it is.
                if(isSuccess)
                {
                    endProductSlot.UpgradeLevelLabel.text = "+" + (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemUpgradeLevel + 1).ToString();
                }
                else
                {
                    endProductSlot.UpgradeLevelLabel.text = "+" + (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemUpgradeLevel).ToString();
                }

                // Maps the grade to a background name and star count, from ONESTAR to NORMAL with
                // 1 star up to SIXSTAR to LEGENDARY with 6. For example, FOURSTAR gives RARE and
                // 4.
                if (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                // The background sprite is looked up by colorName in the inner background bundle,
                // so that bundle's sprite names must match the six strings above.
                endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                endProductSlot.ItemCategorySprite.color = Color.white;

                // Turns on the stars at indices 0 to starCount - 1, e.g. 4 stars activates indices
                // 0, 1, 2 and 3. ItemGradeSpriteList needs at least six entries for a SIXSTAR
                // item, or the loop throws.
                for (int i = 0; i < starCount; ++i)
                {
                    endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData != null)
            {
                // Same steps as the weapon branch, except that the sprite comes from one of two
                // armor bundles.
                endProductSlot.ResetValues();

                // CharacterPlayer 0 picks one armor bundle and any other value picks the other,
                // and each is read at its own version field in GameInformation.
                if (GameInformation.CharacterPlayer == 0)
                {
                    endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }
                else
                {
                    endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }

                endProductSlot.ItemSprite.color = Color.white;
                endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.requiredLevel.ToString();

                // The same +1 rule as for weapons: on success the label shows itemUpgradeLevel +
                // 1.
                if (isSuccess)
                {
                    endProductSlot.UpgradeLevelLabel.text = "+" + (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemUpgradeLevel + 1).ToString();
                }
                else
                {
                    endProductSlot.UpgradeLevelLabel.text = "+" + (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemUpgradeLevel).ToString();
                }

                // Armor uses ArmorItem.ItemGrade but maps to the same names and star counts as
                // weapons.
                if (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (upgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                endProductSlot.ItemCategorySprite.color = Color.white;

                // The same star rule applies: indices 0 to starCount - 1 are turned on.
                for (int i = 0; i < starCount; ++i)
                {
                    endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Fills the result slot after an advance succeeds. The InventorySlot parameter hides the field
    /// of the same name and supplies the required level and grade, while the advance screen's item
    /// chooses the branch. No upgrade level label is set here.
    /// </summary>
    public void InitializeAdvanceSlotSuccess(InventorySlot endProductSlot)
    {
        // The advance panel must be the active screen, or the cast yields null and the next line
        // throws.
        BlacksmithAdvanceScreen advanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

        if (advanceScreen.UpgradeSlotItem != null)
        {
            // The weapon branch is chosen from the advance screen's item, but its data is read
            // from the parameter. The parameter must therefore also hold WeaponItemData.
            if (advanceScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                // `this.` is required here, because the bare name refers to the InventorySlot
                // parameter.
                this.endProductSlot.ResetValues();
                // Sprite, level and grade here all come from the parameter's WeaponItemData.
                this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, endProductSlot.WeaponItemData.itemName);
                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.WeaponItemData.requiredLevel.ToString();

                // The same grade mapping as in InitializeUpgradeSlot, e.g. TWOSTAR gives ENHANCED
                // and 2 stars.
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

                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                // Turns on stars 0 to starCount - 1 on the field's list, not on the parameter's.
                for (int i = 0; i < starCount; ++i)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (endProductSlot.ArmorItemData != null)
            {
                this.endProductSlot.ResetValues();

                // The sprite name comes from the advance screen's current item, while the required
                // level and grade below come from the parameter.
                if (GameInformation.CharacterPlayer == 0)
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, advanceScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }
                else
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, advanceScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }

                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.ArmorItemData.requiredLevel.ToString();

                // Grades are read from the parameter's ArmorItemData and mapped as in the weapon
                // branch.
                if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                // Star indices 0 to starCount - 1 are turned on, as in the weapon branch.
                for (int i = 0; i < starCount; ++i)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors InitializeAdvanceSlotSuccess but takes an UpgradeSlot. The weapon branch is chosen
    /// from the advance screen's item and the armor branch from the parameter. The armor sprite
    /// name again comes from the screen's item.
    /// </summary>
    public void InitializeAdvanceSlotFailed(UpgradeSlot endProductSlot)
    {
        // The advance panel must be active, or the cast yields null.
        BlacksmithAdvanceScreen advanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

        if (advanceScreen.UpgradeSlotItem != null)
        {
            if (advanceScreen.UpgradeSlotItem.WeaponItemData != null)
            {
                // `this.` addresses the result-slot field, because the parameter shares its name.
                this.endProductSlot.ResetValues();
                this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, endProductSlot.WeaponItemData.itemName);
                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.WeaponItemData.requiredLevel.ToString();

                // The same grade mapping, read from the UpgradeSlot parameter.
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

                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                for (int i = 0; i < starCount; ++i)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (endProductSlot.ArmorItemData != null)
            {
                this.endProductSlot.ResetValues();

                // The armor sprite name comes from the advance screen's item, not from the
                // parameter.
                if (GameInformation.CharacterPlayer == 0)
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, advanceScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }
                else
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, advanceScreen.UpgradeSlotItem.ArmorItemData.itemName);
                }

                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.ArmorItemData.requiredLevel.ToString();

                // Maps the parameter's armor grade, e.g. FIVESTAR gives EPIC and 5 stars.
                if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                // Turns on star indices 0 to starCount - 1.
                for (int i = 0; i < starCount; ++i)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Fills the result slot after a fusion succeeds, using the screen found under
    /// BlacksmithFusionSystemPanel. Both branches are chosen from the fusion screen's item, but
    /// every value, including the armor sprite name, comes from the InventorySlot parameter. The
    /// parameter must therefore carry the same kind of data as the screen's item.
    /// </summary>
    public void InitializeFusionSlotSuccess(InventorySlot endProductSlot)
    {
        // The fusion panel must be active, or the cast yields null and the next line throws.
        BlacksmithFusionScreen fusionSlot = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        if (fusionSlot.UpgradeSlotItem != null)
        {
            if (fusionSlot.UpgradeSlotItem.WeaponItemData != null)
            {
                this.endProductSlot.ResetValues();
                // Sprite name, required level and grade come from the parameter's weapon data.
                this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, endProductSlot.WeaponItemData.itemName);
                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.WeaponItemData.requiredLevel.ToString();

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

                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                for (int i = 0; i < starCount; ++i)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (fusionSlot.UpgradeSlotItem.ArmorItemData != null)
            {
                this.endProductSlot.ResetValues();

                // Unlike the advance methods, the armor sprite name here comes from the parameter.
                if (GameInformation.CharacterPlayer == 0)
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, endProductSlot.ArmorItemData.itemName);
                }
                else
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, endProductSlot.ArmorItemData.itemName);
                }

                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.ArmorItemData.requiredLevel.ToString();

                // The same six-way grade mapping, read from the parameter's armor data.
                if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                for (int i = 0; i < starCount; ++i)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Like InitializeFusionSlotSuccess, but takes an UpgradeSlot. Its armor sprite name comes from
    /// the fusion screen's item, while the required level and grade come from the parameter.
    /// </summary>
    public void InitializeFusionSlotFailed(UpgradeSlot endProductSlot)
    {
        BlacksmithFusionScreen fusionSlot = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        if (fusionSlot.UpgradeSlotItem != null)
        {
            // The branch is picked from the fusion screen's item, and the values are read from the
            // parameter's WeaponItemData.
            if (fusionSlot.UpgradeSlotItem.WeaponItemData != null)
            {
                this.endProductSlot.ResetValues();
                this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, endProductSlot.WeaponItemData.itemName);
                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.WeaponItemData.requiredLevel.ToString();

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

                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                for (int i = 0; i < starCount; ++i)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
            else if (fusionSlot.UpgradeSlotItem.ArmorItemData != null)
            {
                this.endProductSlot.ResetValues();

                if (GameInformation.CharacterPlayer == 0)
                {
                    // The sprite name is read from fusionSlot.UpgradeSlotItem, not from the
                    // parameter.
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, fusionSlot.UpgradeSlotItem.ArmorItemData.itemName);
                }
                else
                {
                    this.endProductSlot.ItemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, fusionSlot.UpgradeSlotItem.ArmorItemData.itemName);
                }

                this.endProductSlot.ItemSprite.color = Color.white;
                this.endProductSlot.RequiredLevelLabel.text = Localization.Localize("Lvl.") + endProductSlot.ArmorItemData.requiredLevel.ToString();

                // Maps the parameter's armor grade to the background name and star count.
                if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
                {
                    colorName = "NORMAL";
                    starCount = 1;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
                {
                    colorName = "ENHANCED";
                    starCount = 2;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
                {
                    colorName = "MAGICAL";
                    starCount = 3;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
                {
                    colorName = "RARE";
                    starCount = 4;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
                {
                    colorName = "EPIC";
                    starCount = 5;
                }
                else if (endProductSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
                {
                    colorName = "LEGENDARY";
                    starCount = 6;
                }

                this.endProductSlot.ItemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, colorName);
                this.endProductSlot.ItemCategorySprite.color = Color.white;

                // Turns on star indices 0 to starCount - 1.
                for (int i = 0; i < starCount; ++i)
                {
                    this.endProductSlot.ItemGradeSpriteList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Enables the stamina text, but only while the lobby HUD screen is active, and then lets the
    /// base class close this screen.
    /// </summary>
    public override void OnBack()
    {
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

            if (lobbyHUDScreen != null)
            {
                // GetChild(0) requires the stamina canvas to have at least one child, and that
                // child must carry a Text component.
                LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = true;
            }

        // base.OnBack runs last, after the HUD text is enabled.
        base.OnBack();
    }


    /// <summary>
    /// A coroutine that plays the success or fail animation. For plain upgrades it hides the
    /// effects after one second and closes the screen. isPassed true makes it do nothing at all.
    /// </summary>
    public IEnumerator CompleteAnim(string anim, bool isSuccess, bool isPassed = false, float divider = 1f, bool isFromAdvance = false, bool isFromFusion = false)
    {
        if(!isPassed)
        {
            if (isSuccess)
            {
                // timeScale 1 and loop false make the success animation play once at normal speed
                // each time it is shown.
                successAnim.timeScale = 1;
                successAnim.loop = false;
                successAnim.gameObject.SetActive(true);
                successGlow.gameObject.SetActive(true);
                // The success is counted on the upgrade screen only while that screen is active.
                // In any other case the cast gives null and no count is made.
                BlacksmithUpgradeEquipmentScreen upgradeScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
                
                if(upgradeScreen != null)
                {
                    upgradeScreen.successUpgradeCount++;
                }
                // WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the coroutine
                // here.
                yield return new WaitForSeconds(1);

                // Advance and fusion runs end here, leaving the animations visible and the screen
                // open; this coroutine does not close the screen for them.
                if (isFromAdvance || isFromFusion)
                {
                    yield break;
                }

                // Hides all three effect objects, including the fail one, before OnBack, so none
                // stays active after the screen closes.
                successAnim.gameObject.SetActive(false);
                successGlow.gameObject.SetActive(false);
                failUpgradeAnim.gameObject.SetActive(false);

                OnBack();
            }
            else
            {
                // The failure path plays the fail animation once at normal speed and does not
                // touch successUpgradeCount.
                failUpgradeAnim.timeScale = 1;
                failUpgradeAnim.loop = false;
                failUpgradeAnim.gameObject.SetActive(true);
                yield return new WaitForSeconds(1);

                // As on success, advance and fusion runs end here with the fail animation still
                // shown.
                if (isFromAdvance || isFromFusion)
                {
                    yield break;
                }

                // Turns off the success objects as well, although only the fail animation was
                // switched on in this path.
                successAnim.gameObject.SetActive(false);
                successGlow.gameObject.SetActive(false);
                failUpgradeAnim.gameObject.SetActive(false);

                OnBack();
            }
        }
    }

}
