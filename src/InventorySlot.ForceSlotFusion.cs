/*
 * Fills one inventory slot's visuals for the blacksmith fusion screen from whichever item data it
 * holds: armor first, then weapon, then a plain item, with only the first non-null one handled. It
 * looks up the active fusion screen and reads that screen's upgrade-slot item for two things: the
 * gemstone slot count that decides which bonus rows to show, and stat values that are added to
 * this slot's own values before display. For each kind, the item grade picks a star count and a
 * background sprite name, and sprites come from asset bundles keyed by name and version.
 * InitializeDefaultSlot runs first, and after that the method only switches UI objects on, except
 * for cancelLabel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public partial class InventorySlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Builds the slot's display in one pass and returns nothing. The armor and weapon branches
    /// read blacksmithFusionScreen.UpgradeSlotItem, so that screen must be active, with an item of
    /// the matching kind in its upgrade slot. Otherwise the lookup or the property chain has
    /// nothing to read.
    /// </summary>
    public void InitializeForceInventorySlotFusion()
    {
        // Runs before anything else so that the SetActive(true) calls below start from the default
        // slot state. This method never hides rows itself, so it relies on that default state for
        // anything that should stay hidden.
        InitializeDefaultSlot();
        int gradeAmount;
        string bg;

        // These defaults stand whenever a grade matches none of the six cases below, so such an
        // item shows one star and uses the "NORMAL" background. The item branch also starts from
        // them.
        gradeAmount = 1;
        bg = "NORMAL";

        // Looked up by panel name and cast with as, so the result is null if the active screen
        // under that name is not a BlacksmithFusionScreen. Only the armor and weapon branches
        // dereference it.
        BlacksmithFusionScreen blacksmithFusionScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel") as BlacksmithFusionScreen;

        // Armor takes precedence. If armorItemData is set, the weapon and item data are ignored
        // even when they are also non-null.
        if (armorItemData != null)
        {
            // The gemstone slot count comes from the upgrade-slot item on the fusion screen, not
            // from this slot's own armor. The fusion target therefore decides how many of this
            // slot's bonus rows can appear.
            int maxGemstoneAmount = blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.maxGemstoneSlot;
            // Arrow zero is shown unconditionally for armor and weapons, while arrows one to six
            // appear only alongside a visible bonus row.
            advanceArrowSpriteZero.gameObject.SetActive(true);
            // Maps the six grades to a star count and a background sprite name. For example,
            // FOURSTAR gives gradeAmount 4 and the sprite "RARE", and the loop further down then
            // activates the first four grade sprites.
            if (armorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
            {
                gradeAmount = 1;
                bg = "NORMAL";
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
            {
                gradeAmount = 2;
                bg = "ENHANCED";
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
            {
                gradeAmount = 3;
                bg = "MAGICAL";
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
            {
                gradeAmount = 4;
                bg = "RARE";
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
            {
                gradeAmount = 5;
                bg = "EPIC";
            }
            else if (armorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                gradeAmount = 6;
                bg = "LEGENDARY";
            }

            // Each branch handles the first N rows for N from 1 to 6, so a count of 3 considers
            // rows One, Two and Three. Any count outside 1 to 6 shows no bonus rows at all. Within
            // the allowed range, a row appears only when this item's matching gemstone ID is
            // non-zero, so empty gemstone slots stay hidden.
            if (maxGemstoneAmount == 1)
            {
                if (armorContainer != null)
                {
                    // With only one slot allowed, just row One is considered. A non-zero gemstone
                    // ID turns on its name label, its stat label and its arrow together.
                    if (armorItemData.gemstoneAttrbID_One != 0)
                    {
                        armorBonusOneNameLabel.gameObject.SetActive(true);
                        armorBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 2)
            {
                if (armorContainer != null)
                {
                    if (armorItemData.gemstoneAttrbID_One != 0)
                    {
                        armorBonusOneNameLabel.gameObject.SetActive(true);
                        armorBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Two != 0)
                    {
                        armorBonusTwoNameLabel.gameObject.SetActive(true);
                        armorBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 3)
            {
                // Same pattern as above, extended to the third row. Each row is checked
                // independently, so a zero ID in row Two does not stop row Three from showing.
                if (armorContainer != null)
                {
                    if (armorItemData.gemstoneAttrbID_One != 0)
                    {
                        armorBonusOneNameLabel.gameObject.SetActive(true);
                        armorBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Two != 0)
                    {
                        armorBonusTwoNameLabel.gameObject.SetActive(true);
                        armorBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Three != 0)
                    {
                        armorBonusThreeNameLabel.gameObject.SetActive(true);
                        armorBonusThreeStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteThree.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 4)
            {
                if (armorContainer != null)
                {
                    if (armorItemData.gemstoneAttrbID_One != 0)
                    {
                        armorBonusOneNameLabel.gameObject.SetActive(true);
                        armorBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Two != 0)
                    {
                        armorBonusTwoNameLabel.gameObject.SetActive(true);
                        armorBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Three != 0)
                    {
                        armorBonusThreeNameLabel.gameObject.SetActive(true);
                        armorBonusThreeStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteThree.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Four != 0)
                    {
                        armorBonusFourNameLabel.gameObject.SetActive(true);
                        armorBonusFourStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFour.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 5)
            {
                if (armorContainer != null)
                {
                    if (armorItemData.gemstoneAttrbID_One != 0)
                    {
                        armorBonusOneNameLabel.gameObject.SetActive(true);
                        armorBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Two != 0)
                    {
                        armorBonusTwoNameLabel.gameObject.SetActive(true);
                        armorBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Three != 0)
                    {
                        armorBonusThreeNameLabel.gameObject.SetActive(true);
                        armorBonusThreeStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteThree.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Four != 0)
                    {
                        armorBonusFourNameLabel.gameObject.SetActive(true);
                        armorBonusFourStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFour.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Five != 0)
                    {
                        armorBonusFiveNameLabel.gameObject.SetActive(true);
                        armorBonusFiveStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFive.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 6)
            {
                // With the full six slots, every row is checked independently against its own
                // gemstone ID.
                if (armorContainer != null)
                {
                    if (armorItemData.gemstoneAttrbID_One != 0)
                    {
                        armorBonusOneNameLabel.gameObject.SetActive(true);
                        armorBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Two != 0)
                    {
                        armorBonusTwoNameLabel.gameObject.SetActive(true);
                        armorBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Three != 0)
                    {
                        armorBonusThreeNameLabel.gameObject.SetActive(true);
                        armorBonusThreeStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteThree.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Four != 0)
                    {
                        armorBonusFourNameLabel.gameObject.SetActive(true);
                        armorBonusFourStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFour.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Five != 0)
                    {
                        armorBonusFiveNameLabel.gameObject.SetActive(true);
                        armorBonusFiveStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFive.gameObject.SetActive(true);
                    }

                    if (armorItemData.gemstoneAttrbID_Six != 0)
                    {
                        armorBonusSixNameLabel.gameObject.SetActive(true);
                        armorBonusSixStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteSix.gameObject.SetActive(true);
                    }
                }
            }

            // The armor name is localized as one whole key, unlike the weapon branch, which
            // localizes word by word.
            itemNameLabel.text = Localization.Localize(armorItemData.itemName);
            itemNameLabel.gameObject.SetActive(true);
            // The background sprite is looked up by the grade-derived name chosen above, using the
            // bundle version stored in GameInformation.
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, bg);
            itemCategorySprite.color = Color.white;

            // The sprite renderer is enabled explicitly before a sprite is assigned, so the icon
            // shows even if the default slot state had it disabled.
            itemSprite.enabled = true;

            // Armor icons come from two separate bundles by character. A CharacterPlayer value of
            // 0 reads malearmoritembundle and any other value reads femalearmoritembundle, and the
            // lookup key in both is the raw item name.
            if (GameInformation.CharacterPlayer == 0)
            {
                itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, armorItemData.itemName);
            }
            else
            {
                itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, armorItemData.itemName);
            }
            itemSprite.color = Color.white;

            // Turns on the first gradeAmount entries of itemGradeSpriteList. The list therefore
            // needs at least as many entries as the highest star count, which is six.
            for (int i = 0; i < gradeAmount; i++)
            {
                itemGradeSpriteList[i].gameObject.SetActive(true);
            }

            // The "Lvl." prefix is localized separately and then joined to the required level with
            // a space, so level 12 displays as the localized prefix, a space, and "12".
            requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + armorItemData.requiredLevel.ToString();

            // The "+N" text is written only for positive upgrade levels. At zero the label keeps
            // whatever text it already had.
            if (armorItemData.itemUpgradeLevel > 0)
            {
                upgradeLevelLabel.text = "+" + armorItemData.itemUpgradeLevel;
            }
            // An equipped item shows the equipped label and hides the cancel label. This is the
            // only place in the method that deactivates anything.
            if (armorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
            {
                equippedLabel.gameObject.SetActive(true);
                cancelLabel.gameObject.SetActive(false);
            }

            // All six stat labels get text here whether or not their rows were activated above.
            // Hidden rows therefore still hold a computed value.
            if (armorContainer != null)
            {
                armorContainer.gameObject.SetActive(true);
                armorDefValueLabel.text = armorItemData.defValue.ToString();
                // Each shown value is the sum of this slot's stat and the same-numbered stat on
                // the upgrade-slot item, formatted with three decimals plus a percent sign. For
                // example, 1.5 and 2.25 display as "3.750%". This slot's value is read through the
                // ArmorItemData property rather than the armorItemData field used elsewhere.
                armorBonusOneStatLabel.text = (ArmorItemData.gemstoneAttrbStat_One + blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_One).ToString("F3") + "%";
                armorBonusTwoStatLabel.text = (ArmorItemData.gemstoneAttrbStat_Two + blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Two).ToString("F3") + "%";
                armorBonusThreeStatLabel.text = (ArmorItemData.gemstoneAttrbStat_Three + blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Three).ToString("F3") + "%";
                armorBonusFourStatLabel.text = (ArmorItemData.gemstoneAttrbStat_Four + blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Four).ToString("F3") + "%";
                armorBonusFiveStatLabel.text = (ArmorItemData.gemstoneAttrbStat_Five + blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Five).ToString("F3") + "%";
                armorBonusSixStatLabel.text = (ArmorItemData.gemstoneAttrbStat_Six + blacksmithFusionScreen.UpgradeSlotItem.ArmorItemData.gemstoneAttrbStat_Six).ToString("F3") + "%";
            }

        }
        else if (weaponItemData != null)
        {

            // As with armor, the upgrade-slot weapon supplies the gemstone slot count that limits
            // which of this weapon's bonus rows can show.
            int maxGemstoneAmount = blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.maxGemstoneSlot;
            advanceArrowSpriteZero.gameObject.SetActive(true);
            // The name is split on single spaces and each piece is localized separately. The
            // pieces are then appended with no separator, so a two-word name becomes two localized
            // strings run together.
            string[] text = weaponItemData.itemName.Split(' ');

            itemNameLabel.text = string.Empty;

            for (int i = 0; i < text.Length; i++)
            {
                itemNameLabel.text += Localization.Localize(text[i]);
            }
            itemNameLabel.gameObject.SetActive(true);
            // Same grade mapping as armor: star counts 1 to 6 paired with background names from
            // "NORMAL" to "LEGENDARY".
            if (weaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
            {
                gradeAmount = 1;
                bg = "NORMAL";
            }
            else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
            {
                gradeAmount = 2;
                bg = "ENHANCED";
            }
            else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
            {
                gradeAmount = 3;
                bg = "MAGICAL";
            }
            else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
            {
                gradeAmount = 4;
                bg = "RARE";
            }
            else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
            {
                gradeAmount = 5;
                bg = "EPIC";
            }
            else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
            {

                gradeAmount = 6;
                bg = "LEGENDARY";
            }

            // The weapon rows follow the same rules as the armor rows: the upgrade item's slot
            // count caps which rows are considered, and a non-zero gemstone ID on this weapon is
            // needed for each one. The arrow sprites are shared with armor, since they are the
            // same advanceArrowSprite fields.
            if (maxGemstoneAmount == 1)
            {
                if (weaponContainer != null)
                {
                    if (weaponItemData.gemstoneAttrbID_One != 0)
                    {
                        weaponBonusOneNameLabel.gameObject.SetActive(true);
                        weaponBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 2)
            {
                if (weaponContainer != null)
                {
                    if (weaponItemData.gemstoneAttrbID_One != 0)
                    {
                        weaponBonusOneNameLabel.gameObject.SetActive(true);
                        weaponBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Two != 0)
                    {
                        weaponBonusTwoNameLabel.gameObject.SetActive(true);
                        weaponBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 3)
            {
                if (weaponContainer != null)
                {
                    if (weaponItemData.gemstoneAttrbID_One != 0)
                    {
                        weaponBonusOneNameLabel.gameObject.SetActive(true);
                        weaponBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Two != 0)
                    {
                        weaponBonusTwoNameLabel.gameObject.SetActive(true);
                        weaponBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Three != 0)
                    {
                        weaponBonusThreeNameLabel.gameObject.SetActive(true);
                        weaponBonusThreeStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteThree.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 4)
            {
                if (weaponContainer != null)
                {
                    if (weaponItemData.gemstoneAttrbID_One != 0)
                    {
                        weaponBonusOneNameLabel.gameObject.SetActive(true);
                        weaponBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Two != 0)
                    {
                        weaponBonusTwoNameLabel.gameObject.SetActive(true);
                        weaponBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Three != 0)
                    {
                        weaponBonusThreeNameLabel.gameObject.SetActive(true);
                        weaponBonusThreeStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteThree.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Four != 0)
                    {
                        weaponBonusFourNameLabel.gameObject.SetActive(true);
                        weaponBonusFourStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFour.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 5)
            {
                if (weaponContainer != null)
                {
                    if (weaponItemData.gemstoneAttrbID_One != 0)
                    {
                        weaponBonusOneNameLabel.gameObject.SetActive(true);
                        weaponBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Two != 0)
                    {
                        weaponBonusTwoNameLabel.gameObject.SetActive(true);
                        weaponBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Three != 0)
                    {
                        weaponBonusThreeNameLabel.gameObject.SetActive(true);
                        weaponBonusThreeStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteThree.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Four != 0)
                    {
                        weaponBonusFourNameLabel.gameObject.SetActive(true);
                        weaponBonusFourStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFour.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Five != 0)
                    {
                        weaponBonusFiveNameLabel.gameObject.SetActive(true);
                        weaponBonusFiveStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFive.gameObject.SetActive(true);
                    }
                }
            }
            else if (maxGemstoneAmount == 6)
            {
                // At six slots every weapon bonus row is checked, each gated only by its own
                // gemstone ID.
                if (weaponContainer != null)
                {
                    if (weaponItemData.gemstoneAttrbID_One != 0)
                    {
                        weaponBonusOneNameLabel.gameObject.SetActive(true);
                        weaponBonusOneStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteOne.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Two != 0)
                    {
                        weaponBonusTwoNameLabel.gameObject.SetActive(true);
                        weaponBonusTwoStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteTwo.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Three != 0)
                    {
                        weaponBonusThreeNameLabel.gameObject.SetActive(true);
                        weaponBonusThreeStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteThree.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Four != 0)
                    {
                        weaponBonusFourNameLabel.gameObject.SetActive(true);
                        weaponBonusFourStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFour.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Five != 0)
                    {
                        weaponBonusFiveNameLabel.gameObject.SetActive(true);
                        weaponBonusFiveStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteFive.gameObject.SetActive(true);
                    }

                    if (weaponItemData.gemstoneAttrbID_Six != 0)
                    {
                        weaponBonusSixNameLabel.gameObject.SetActive(true);
                        weaponBonusSixStatLabel.gameObject.SetActive(true);
                        advanceArrowSpriteSix.gameObject.SetActive(true);
                    }
                }
            }

            // The background lookup matches the armor branch and uses the grade-derived name.
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, bg);
            itemCategorySprite.color = Color.white;

            itemSprite.enabled = true;

            // Weapon icons come from a single bundle regardless of the character value, keyed by
            // the unsplit, unlocalized item name.
            itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, weaponItemData.itemName);
            itemSprite.color = Color.white;

            // Same star activation as armor, bounded by gradeAmount from the weapon grade.
            for (int i = 0; i < gradeAmount; i++)
            {
                itemGradeSpriteList[i].gameObject.SetActive(true);
            }

            requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + weaponItemData.requiredLevel.ToString();

            // As with armor, the upgrade label is written only for positive levels.
            if (weaponItemData.itemUpgradeLevel > 0)
            {
                upgradeLevelLabel.text = "+" + weaponItemData.itemUpgradeLevel;
            }
            // An equipped weapon swaps the cancel label for the equipped label, as in the armor
            // branch.
            if (weaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
            {
                equippedLabel.gameObject.SetActive(true);
                cancelLabel.gameObject.SetActive(false);
            }

            // The attack range shows as min, a dash, then max. For example, 10 and 15 display as
            // "10-15".
            if (weaponContainer != null)
            {
                weaponContainer.gameObject.SetActive(true);
                weaponAttackMinValueLabel.text = weaponItemData.attackMinValue.ToString() + "-" + weaponItemData.attackMaxValue.ToString();
                // Each bonus shows this weapon's stat plus the upgrade-slot weapon's stat for the
                // same row, with three decimals and a percent sign. For example, 0.5 and 0.125
                // display as "0.625%". All six labels are written even when their rows stay
                // hidden.
                weaponBonusOneStatLabel.text = (WeaponItemData.gemstoneAttrbStat_One + blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_One).ToString("F3") + "%";
                weaponBonusTwoStatLabel.text = (WeaponItemData.gemstoneAttrbStat_Two + blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Two).ToString("F3") + "%";
                weaponBonusThreeStatLabel.text = (WeaponItemData.gemstoneAttrbStat_Three + blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Three).ToString("F3") + "%";
                weaponBonusFourStatLabel.text = (WeaponItemData.gemstoneAttrbStat_Four + blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Four).ToString("F3") + "%";
                weaponBonusFiveStatLabel.text = (WeaponItemData.gemstoneAttrbStat_Five + blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Five).ToString("F3") + "%";
                weaponBonusSixStatLabel.text = (WeaponItemData.gemstoneAttrbStat_Six + blacksmithFusionScreen.UpgradeSlotItem.WeaponItemData.gemstoneAttrbStat_Six).ToString("F3") + "%";
            }



        }
        else if (itemData != null)
        {
            // Plain items use the same grade-to-background mapping. This branch sets no name,
            // level, upgrade or equipped labels and activates no star sprites, so gradeAmount here
            // only affects which background is chosen.
            if (itemData.itemGrade == Item.ItemGrade.ONESTAR)
            {
                gradeAmount = 1;
                bg = "NORMAL";
            }
            else if (itemData.itemGrade == Item.ItemGrade.TWOSTAR)
            {
                gradeAmount = 2;
                bg = "ENHANCED";
            }
            else if (itemData.itemGrade == Item.ItemGrade.THREESTAR)
            {
                gradeAmount = 3;
                bg = "MAGICAL";
            }
            else if (itemData.itemGrade == Item.ItemGrade.FOURSTAR)
            {
                gradeAmount = 4;
                bg = "RARE";
            }
            else if (itemData.itemGrade == Item.ItemGrade.FIVESTAR)
            {
                gradeAmount = 5;
                bg = "EPIC";
            }
            else if (itemData.itemGrade == Item.ItemGrade.SIXSTAR)
            {
                gradeAmount = 6;
                bg = "LEGENDARY";
            }

            // Unlike the other branches, this one never touches the fusion screen. A plain item
            // can therefore display even when no upgrade-slot item is present.
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, bg);
            itemCategorySprite.color = Color.white;

            itemSprite.enabled = true;

            // Plain item icons come from their own bundle, looked up by the raw item name.
            itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, itemData.itemName);
            itemSprite.color = Color.white;

            // The count is written only when positive. A zero or negative count leaves the count
            // label's existing text in place.
            if (itemData.itemCount > 0)
            {
                itemCountLabel.text = itemData.itemCount.ToString();
            }
        }
    }
}
