/*
 * Compares a viewed item's bonus against the same-named bonus on the equipped pants, gauntlet or
 * shoes and picks the arrow sprite for that row. It also plays the gemstone-engraving effect at a
 * slot position and computes gemstone costs and multipliers. Arrows are written into
 * armorArrowList at the caller's row index, and sprites come from the extras asset bundle through
 * AssetBundleLoader.Instance. Every cost lookup reads parallel arrays on
 * InventoryDataHandler.Instance, where index i in one array pairs with index i in the others. The
 * fragment methods also read the grade of the item in the active InventorySystemPanel screen's
 * CurrentSlot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using UnityEngine.Rendering;
using TMPro;

public partial class ItemDetailWindowScreen : ActiveScreen
{
    /// <summary>
    /// Row i's arrow is set by matching bonusName against the equipped pants' bonus names in order
    /// one, two, three, four. Only the first matching slot's stat is compared. A higher stat gives
    /// GreenArrow and a lower one gives RedArrow; for example, 12 against an equipped 10 is green.
    /// An exactly equal float makes the arrow transparent. When no equipped bonus has this name,
    /// the arrow is green, so a bonus the equipped pants lack counts as a gain.
    /// </summary>
    void PantsBonusStatComparer(int i, string bonusName, float bonusStat, EquipmentScreen equipmentScreen)
    {
        // Names are compared with exact, case-sensitive string equality, so "Attack" and "attack"
        // do not match and fall through to the no-match branch.
        if (bonusName == equipmentScreen.PantsSlot.PantsItemData.bonusOneName)
        {
            // The strict comparisons mean equality drops to the else branch below. Floats must be
            // exactly equal for that, so 10.0 against 10.0001 still shows a red or green arrow.
            if (bonusStat > equipmentScreen.PantsSlot.PantsItemData.bonusOneStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.PantsSlot.PantsItemData.bonusOneStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                // On a tie, the arrow is hidden by making the Image colour transparent rather than
                // by changing its sprite.
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.PantsSlot.PantsItemData.bonusTwoName)
        {
            if (bonusStat > equipmentScreen.PantsSlot.PantsItemData.bonusTwoStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.PantsSlot.PantsItemData.bonusTwoStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.PantsSlot.PantsItemData.bonusThreeName)
        {
            if (bonusStat > equipmentScreen.PantsSlot.PantsItemData.bonusThreeStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.PantsSlot.PantsItemData.bonusThreeStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.PantsSlot.PantsItemData.bonusFourName)
        {
            if (bonusStat > equipmentScreen.PantsSlot.PantsItemData.bonusFourStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.PantsSlot.PantsItemData.bonusFourStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else
        {
            // This is reached only when bonusName matches none of the four equipped bonus names,
            // so the new bonus is shown as an improvement.
            armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                GameInformation.extrasBundleVersion,
                "GreenArrow");

        }
    }

    /// <summary>
    /// Does the same comparison as the pants version, but against the bonuses on the equipped
    /// gauntlet. Higher gives green, lower gives red, equal is hidden, and an unmatched name gives
    /// green.
    /// </summary>
    void GauntletBonusStatComparer(int i, string bonusName, float bonusStat, EquipmentScreen equipmentScreen)
    {
        // The first of the four gauntlet bonus names to match decides which stat is compared;
        // later slots with the same name are never checked.
        if (bonusName == equipmentScreen.GauntletSlot.GauntletItemData.bonusOneName)
        {
            if (bonusStat > equipmentScreen.GauntletSlot.GauntletItemData.bonusOneStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.GauntletSlot.GauntletItemData.bonusOneStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                // Tie with the equipped gauntlet's stat: the arrow is made transparent instead of
                // being given a sprite.
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.GauntletSlot.GauntletItemData.bonusTwoName)
        {
            if (bonusStat > equipmentScreen.GauntletSlot.GauntletItemData.bonusTwoStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.GauntletSlot.GauntletItemData.bonusTwoStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.GauntletSlot.GauntletItemData.bonusThreeName)
        {
            if (bonusStat > equipmentScreen.GauntletSlot.GauntletItemData.bonusThreeStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.GauntletSlot.GauntletItemData.bonusThreeStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.GauntletSlot.GauntletItemData.bonusFourName)
        {
            if (bonusStat > equipmentScreen.GauntletSlot.GauntletItemData.bonusFourStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.GauntletSlot.GauntletItemData.bonusFourStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else
        {
            // The equipped gauntlet has no bonus with this name, so the row is marked as a gain.
            armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                GameInformation.extrasBundleVersion,
                "GreenArrow");

        }
    }

    /// <summary>
    /// Does the same comparison as the pants and gauntlet versions, against the bonuses on the
    /// equipped shoes. Only the row index i into armorArrowList and the shoes slot differ.
    /// </summary>
    void ShoesBonusStatComparer(int i, string bonusName, float bonusStat, EquipmentScreen equipmentScreen)
    {
        // Names are checked in order one to four, and the first exact match decides the
        // comparison.
        if (bonusName == equipmentScreen.ShoesSlot.ShoesItemData.bonusOneName)
        {
            if (bonusStat > equipmentScreen.ShoesSlot.ShoesItemData.bonusOneStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.ShoesSlot.ShoesItemData.bonusOneStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                // Tie with the equipped shoes' stat hides the arrow through a transparent colour.
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.ShoesSlot.ShoesItemData.bonusTwoName)
        {
            if (bonusStat > equipmentScreen.ShoesSlot.ShoesItemData.bonusTwoStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.ShoesSlot.ShoesItemData.bonusTwoStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.ShoesSlot.ShoesItemData.bonusThreeName)
        {
            if (bonusStat > equipmentScreen.ShoesSlot.ShoesItemData.bonusThreeStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.ShoesSlot.ShoesItemData.bonusThreeStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else if (bonusName == equipmentScreen.ShoesSlot.ShoesItemData.bonusFourName)
        {
            if (bonusStat > equipmentScreen.ShoesSlot.ShoesItemData.bonusFourStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "GreenArrow");

            }
            else if (bonusStat < equipmentScreen.ShoesSlot.ShoesItemData.bonusFourStat)
            {
                armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                    GameInformation.extrasBundleVersion,
                    "RedArrow");
            }
            else
            {
                armorArrowList[i].color = Color.clear;
            }
        }
        else
        {
            // The equipped shoes lack this bonus, so the green arrow is shown.
            armorArrowList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
                GameInformation.extrasBundleVersion,
                "GreenArrow");

        }
    }

    /// <summary>
    /// Places the engraving effect at one of six preset local positions, chosen by slotIndex 0 to
    /// 5, and then plays it. Any other index skips the move, so the effect plays wherever it was
    /// last placed.
    /// </summary>
    public void PlayGemStoneAddingAnimation(int slotIndex)
    {
        if (slotIndex == 0)
        {
            gemStoneAddingEffect.GetComponent<Transform>().localPosition = gemstoneAddingPositionSlotOne;
        }
        else if (slotIndex == 1)
        {
            gemStoneAddingEffect.GetComponent<Transform>().localPosition = gemstoneAddingPositionSlotTwo;
        }
        else if (slotIndex == 2)
        {
            gemStoneAddingEffect.GetComponent<Transform>().localPosition = gemstoneAddingPositionSlotThree;
        }
        else if (slotIndex == 3)
        {
            gemStoneAddingEffect.GetComponent<Transform>().localPosition = gemstoneAddingPositionSlotFour;
        }
        else if (slotIndex == 4)
        {
            gemStoneAddingEffect.GetComponent<Transform>().localPosition = gemstoneAddingPositionSlotFive;
        }
        else if (slotIndex == 5)
        {
            gemStoneAddingEffect.GetComponent<Transform>().localPosition = gemstoneAddingPositionSlotSix;
        }

        // The coroutine runs on this screen. If the screen's GameObject is deactivated within the
        // 1.5 seconds, the coroutine stops before its hide step runs.
        StartCoroutine(ExecuteAddingAnim());
    }

    /// <summary>
    /// Shows the effect, switches it to the "engrave" animation, and hides it again after 1.5
    /// seconds. The wait uses scaled time, so a zero time scale holds the effect on screen. If this
    /// is called again within 1.5 seconds, the earlier run's hide step still fires on its own
    /// schedule and can cut the newer animation short.
    /// </summary>
    public IEnumerator ExecuteAddingAnim()
    {
        gemStoneAddingEffect.gameObject.SetActive(true);
        // The animation name is set after the object is activated so the effect starts on the
        // engraving animation when it appears.
        gemStoneAddingEffect.AnimationName = "engrave";
        yield return new WaitForSeconds(1.5f);
        gemStoneAddingEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Looks up the base fragment cost for the level, then scales it by grade. The scan has no
    /// break, so if several rows hold the same level text, the last one wins. If no row matches,
    /// the base stays 0 and the result is 0 for every grade. The base is then multiplied by 1.054
    /// once per star above one. For example, base 100 at 3 stars gives 100 × 1.054 × 1.054 =
    /// 111.09, which rounds to 111.
    /// </summary>
    public int GetFragmentValue(int equipmentLevel)
    {
        float fragRequired = 0;
        for (int i = 0; i < InventoryDataHandler.Instance.CreateAndInsertGemstoneRequiredLevel.Length; i++)
        {
            // The level is compared as text, so the table entry must be the plain decimal form of
            // equipmentLevel, such as "5" and not "05".
            if (InventoryDataHandler.Instance.CreateAndInsertGemstoneRequiredLevel[i] == equipmentLevel.ToString())
            {
                fragRequired = int.Parse(InventoryDataHandler.Instance.CreateAndInsertGemstoneFragRequired[i]);
            }
        }

        var inventoryScreen = (UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen);
        int equipmentStar = 0;
        // The weapon data is checked first; the armor grade is used only when the current slot
        // holds no weapon data.
        if (inventoryScreen.CurrentSlot.WeaponItemData != null)
        {
            equipmentStar = GameFormulas.Instance.StarConversion(inventoryScreen.CurrentSlot.WeaponItemData.itemGrade.ToString());
        }
        else
        {
            equipmentStar = GameFormulas.Instance.StarConversion(inventoryScreen.CurrentSlot.ArmorItemData.itemGrade.ToString());
        }

        // The loop starts at 1, so a 1-star item, or any star count below 2, keeps the base cost
        // unchanged.
        for (int i = 1; i < equipmentStar; i++)
        {
            fragRequired *= 1.054f;
        }

        // Mathf.RoundToInt sends exact halves to the nearest even integer, so 110.5 becomes 110.
        return Mathf.RoundToInt(fragRequired);
    }

    /// <summary>
    /// Ignores the level table and starts from the first fragment-cost entry. It applies a 5.4%
    /// step once per star above one and once per level above one, rounding to an integer before
    /// each step, so growth compounds on whole numbers. For example, base 100 at 2 stars and level
    /// 2 goes 100 → 105.4 → 105 → 110.67, which returns 111.
    /// </summary>
    public int GetFragmentValueV2(int equipmentLevel)
    {
        float fragRequired = float.Parse(InventoryDataHandler.Instance.CreateAndInsertGemstoneFragRequired[0]);

        var inventoryScreen = (UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen);
        // This start value of 1 is always replaced by one of the two branches below.
        int equipmentStar = 1;
        if (inventoryScreen.CurrentSlot.WeaponItemData != null)
        {
            equipmentStar = GameFormulas.Instance.StarConversion(inventoryScreen.CurrentSlot.WeaponItemData.itemGrade.ToString());
        }
        else
        {
            equipmentStar = GameFormulas.Instance.StarConversion(inventoryScreen.CurrentSlot.ArmorItemData.itemGrade.ToString());
        }

        for (int i = 1; i < equipmentStar; i++)
        {
            // Rounding before each multiply keeps every intermediate cost a whole number, which
            // can give a different result from the unrounded power used in GetFragmentValue.
            fragRequired = Mathf.RoundToInt(fragRequired);
            fragRequired *= 1.054f;
        }

        // Levels 1 and below add no steps; the level steps run after the star steps on the
        // already-rounded value.
        for (int i = 1; i < equipmentLevel; i++)
        {
            fragRequired = Mathf.RoundToInt(fragRequired);
            fragRequired *= 1.054f;
        }


        return Mathf.RoundToInt(fragRequired);
    }

    /// <summary>
    /// Grows the cost linearly from the first fragment-cost entry, adding 3.9 per upgrade after
    /// rounding the running value each time. For example, base 100 with 2 upgrades goes 100 → 103.9
    /// → 104 → 107.9, which returns 108. A zero or negative count returns the base rounded.
    /// </summary>
    public int GetFragmentValueV3(int upgradeCount)
    {
        float fragRequired = float.Parse(InventoryDataHandler.Instance.CreateAndInsertGemstoneFragRequired[0]);


        for (int i = 0; i < upgradeCount; i++)
        {
            fragRequired = Mathf.RoundToInt(fragRequired);
            fragRequired += 3.9f;
        }


        return Mathf.RoundToInt(fragRequired);
    }

    /// <summary>
    /// Returns the moonstone cost from the first row whose star-grade text equals equipmentGrade
    /// and whose equipment slot equals slot. The sun and gold lookups use the same row rule.
    /// </summary>
    public int GetMoonRequirement(int equipmentGrade, int slot)
    {
        for (int i = 0; i < InventoryDataHandler.Instance.UnlockGemstoneStarGrade.Length; i++)
        {
            // Both conditions must hold on the same index, so the grade and slot arrays must stay
            // aligned with the cost arrays.
            if (InventoryDataHandler.Instance.UnlockGemstoneStarGrade[i] == equipmentGrade.ToString()
                &&
                InventoryDataHandler.Instance.UnlockGemstoneEquipmentSlot[i] == slot)
            {
                return int.Parse(InventoryDataHandler.Instance.UnlockGemstoneMoonstoneRequired[i]);
            }
        }
        // A missing grade and slot pair gives 0, which callers see the same as a cost of nothing.
        return 0;
    }

    /// <summary>
    /// Uses the same first-match row lookup as the moonstone cost, but reads the sunstone column.
    /// </summary>
    public int GetSunRequirement(int equipmentGrade, int slot)
    {
        for (int i = 0; i < InventoryDataHandler.Instance.UnlockGemstoneStarGrade.Length; i++)
        {
            if (InventoryDataHandler.Instance.UnlockGemstoneStarGrade[i] == equipmentGrade.ToString()
                &&
                InventoryDataHandler.Instance.UnlockGemstoneEquipmentSlot[i] == slot)
            {
                return int.Parse(InventoryDataHandler.Instance.UnlockGemstoneSunstoneRequired[i]);
            }
        }
        // Returns 0 when no row matches, the same as a zero sunstone cost.
        return 0;
    }

    /// <summary>
    /// Uses the same first-match row lookup, but reads the gold column.
    /// </summary>
    public int GetGoldRequirement(int equipmentGrade, int slot)
    {
        for (int i = 0; i < InventoryDataHandler.Instance.UnlockGemstoneStarGrade.Length; i++)
        {
            if (InventoryDataHandler.Instance.UnlockGemstoneStarGrade[i] == equipmentGrade.ToString()
                &&
                InventoryDataHandler.Instance.UnlockGemstoneEquipmentSlot[i] == slot)
            {
                return int.Parse(InventoryDataHandler.Instance.UnlockGemstoneGoldRequired[i]);
            }
        }
        // Returns 0 when no row matches the grade and slot.
        return 0;
    }

    /// <summary>
    /// Finds the first entry in AvailableGemStones whose name exactly equals the gemstone name and
    /// returns its upgrade increment parsed as a float. An unknown name returns 0.
    /// </summary>
    public float GetMultiplier(string gemstone)
    {
        var inventoryScreen = (UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen);
        for (int i = 0; i < InventoryDataHandler.Instance.AvailableGemStones.Length; i++)
        {
            if (InventoryDataHandler.Instance.AvailableGemStones[i] == gemstone)
            {
                // The increment array is read at the same index as the name array, so both must
                // list gemstones in the same order.
                float gemstoneMultiplier = float.Parse(InventoryDataHandler.Instance.AvailableGemStoneUpgradeIncrement[i]);
                return gemstoneMultiplier;
            }
        }

        // Unknown or misspelled gemstone names fall through to 0 rather than raising an error.
        return 0f;
    }

    /// <summary>
    /// Back-button handling runs the base screen behaviour first and then this screen's OnBack.
    /// </summary>
    public override void OnBackButtonRun()
    {
        base.OnBackButtonRun();
        OnBack();
    }

}
