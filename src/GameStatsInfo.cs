/*
 * Keeps the player's stat totals in GameInformation up to date. Named bonus codes, accessory
 * options and numeric gemstone IDs are each added or removed by a mirrored pair of methods that
 * change the same accumulator fields. UpdateStatsInfo then rebuilds the derived stats from base
 * values, those accumulators, the equipped items and two skills. It should run after bonuses
 * change, because it only reads the accumulators; it ends by refreshing the HP and MP sliders when
 * the lobby HUD is the active screen.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own: every override writes into GameInformation fields, so the effects of
/// these calls add up across all callers.
/// </summary>
public class GameStatsInfo : Stat
{
    /// <summary>
    /// Matches the code by exact, case-sensitive string comparison and changes at most one field
    /// per call; an unknown code is ignored without error.
    /// </summary>
    public override void AdditionalBonuses(string nameBonus, float valueBonus)
    {
        // Empty codes and zero or negative values are dropped here, so a removal has to go through
        // ReductionBonuses rather than a negative amount.
        if (string.IsNullOrEmpty(nameBonus) || valueBonus <= 0) return;

        if (nameBonus == "ADD_DMG") GameInformation.AdditionalDamage = GameInformation.AdditionalDamage + valueBonus;
        else if (nameBonus == "CRIT_DMG") GameInformation.CriticalDamageBonus = GameInformation.CriticalDamageBonus + valueBonus;
        else if (nameBonus == "CRIT_RATE") GameInformation.CriticalRateBonus = GameInformation.CriticalRateBonus + valueBonus;
        else if (nameBonus == "HP") GameInformation.HpBonus = GameInformation.HpBonus + valueBonus;
        else if (nameBonus == "MP") GameInformation.MpBonus = GameInformation.MpBonus + valueBonus;
        else if (nameBonus == "VIT") GameInformation.VitalityBonus = GameInformation.VitalityBonus + (int)(valueBonus);
        else if (nameBonus == "INT") GameInformation.IntelligenceBonus = GameInformation.IntelligenceBonus + (int)(valueBonus);
        else if (nameBonus == "STR") GameInformation.StrengthBonus = GameInformation.StrengthBonus + (int)(valueBonus);
        else if (nameBonus == "DEX") GameInformation.DexterityBonus = GameInformation.DexterityBonus + (int)(valueBonus);
        else if (nameBonus == "AGI") GameInformation.AgilityBonus = GameInformation.AgilityBonus + (int)(valueBonus);
        else if (nameBonus == "RED_DMG") GameInformation.PlayerDefensePercentageBonus = GameInformation.PlayerDefensePercentageBonus + valueBonus;
        else if (nameBonus == "DEF") GameInformation.DefenseBonus = GameInformation.DefenseBonus + valueBonus;
    }

    /// <summary>
    /// Mirrors AdditionalBonuses code for code and applies the same guard. Unlike AccessoryBonuses,
    /// nothing is clamped at zero, so a field returns exactly to its earlier value only when the
    /// same code and value that were added are passed back.
    /// </summary>
    public override void ReductionBonuses(string nameBonus, float valueBonus)
    {
        if (string.IsNullOrEmpty(nameBonus) || valueBonus <= 0) return;

        if (nameBonus == "ADD_DMG") GameInformation.AdditionalDamage = GameInformation.AdditionalDamage - valueBonus;
        else if (nameBonus == "CRIT_DMG") GameInformation.CriticalDamageBonus = GameInformation.CriticalDamageBonus - valueBonus;
        else if (nameBonus == "CRIT_RATE") GameInformation.CriticalRateBonus = GameInformation.CriticalRateBonus - valueBonus;
        else if (nameBonus == "HP") GameInformation.HpBonus = GameInformation.HpBonus - valueBonus;
        else if (nameBonus == "MP") GameInformation.MpBonus = GameInformation.MpBonus - valueBonus;
        else if (nameBonus == "VIT") GameInformation.VitalityBonus = GameInformation.VitalityBonus - (int)(valueBonus);
        else if (nameBonus == "INT") GameInformation.IntelligenceBonus = GameInformation.IntelligenceBonus - (int)(valueBonus);
        else if (nameBonus == "STR") GameInformation.StrengthBonus = GameInformation.StrengthBonus - (int)(valueBonus);
        else if (nameBonus == "DEX") GameInformation.DexterityBonus = GameInformation.DexterityBonus - (int)(valueBonus);
        else if (nameBonus == "AGI") GameInformation.AgilityBonus = GameInformation.AgilityBonus - (int)(valueBonus);
        else if (nameBonus == "RED_DMG") GameInformation.PlayerDefensePercentageBonus = GameInformation.PlayerDefensePercentageBonus - valueBonus;
        else if (nameBonus == "DEF") GameInformation.DefenseBonus = GameInformation.DefenseBonus - valueBonus;
    }

    /// <summary>
    /// Applies one accessory option as a fraction: plus adds it, and false subtracts it with the
    /// result clamped at zero. Options without a case, and any value at all for them, change
    /// nothing.
    /// </summary>
    public override void AccessoryBonuses(AccessoryItem.ItemOptions options, float valueBonus, bool plus = true)
    {
        // The incoming value is treated as a percentage, so 15 becomes 0.15. UpdateStatsInfo
        // multiplies AccessoryATK by AttackMax and AccessoryDefenseBonus by ArmorPoints.
        valueBonus = valueBonus * 0.01f;
        switch (options)
        {
            case AccessoryItem.ItemOptions.ATK:
                if (plus) GameInformation.AccessoryATK = GameInformation.AccessoryATK + valueBonus;
                else GameInformation.AccessoryATK = Mathf.Max(0, GameInformation.AccessoryATK - valueBonus);
                break;
            case AccessoryItem.ItemOptions.DEF:
                if (plus) GameInformation.AccessoryDefenseBonus = GameInformation.AccessoryDefenseBonus + valueBonus;
                else GameInformation.AccessoryDefenseBonus = Mathf.Max(0, GameInformation.AccessoryDefenseBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.HP:
                // HpBonus is also changed by the HP code and gemstone ID 15, which pass their
                // values through unscaled; only this path divides by 100 first.
                if (plus) GameInformation.HpBonus = GameInformation.HpBonus + valueBonus;
                else GameInformation.HpBonus = Mathf.Max(0, GameInformation.HpBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.MP:
                if (plus) GameInformation.MpBonus = GameInformation.MpBonus + valueBonus;
                else GameInformation.MpBonus = Mathf.Max(0, GameInformation.MpBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.Critical:
                if (plus) GameInformation.CriticalRateBonus = GameInformation.CriticalRateBonus + valueBonus;
                else GameInformation.CriticalRateBonus = Mathf.Max(0, GameInformation.CriticalRateBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.CriticalATK:
                if (plus) GameInformation.CriticalDamageBonus = GameInformation.CriticalDamageBonus + valueBonus;
                else GameInformation.CriticalDamageBonus = Mathf.Max(0, GameInformation.CriticalDamageBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.SkillATK:
                if (plus) GameInformation.SkillDamageBonus = GameInformation.SkillDamageBonus + valueBonus;
                else GameInformation.SkillDamageBonus = Mathf.Max(0, GameInformation.SkillDamageBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.HitRate:
                if (plus) GameInformation.HitRate = GameInformation.HitRate + valueBonus;
                else GameInformation.HitRate = Mathf.Max(0, GameInformation.HitRate - valueBonus);
                break;
            case AccessoryItem.ItemOptions.GoldBonus:
                if (plus) GameInformation.GoldDropBonus = GameInformation.GoldDropBonus + valueBonus;
                else GameInformation.GoldDropBonus = Mathf.Max(0, GameInformation.GoldDropBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.ExperienceBonus:
                if (plus) GameInformation.ExpBonus = GameInformation.ExpBonus + valueBonus;
                else GameInformation.ExpBonus = Mathf.Max(0, GameInformation.ExpBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.Dodge:
                if (plus) GameInformation.Dodge = GameInformation.Dodge + valueBonus;
                else GameInformation.Dodge = Mathf.Max(0, GameInformation.Dodge - valueBonus);
                break;
            case AccessoryItem.ItemOptions.DamageReflex:
                if (plus) GameInformation.ReturnDamage = GameInformation.ReturnDamage + valueBonus;
                else GameInformation.ReturnDamage = Mathf.Max(0, GameInformation.ReturnDamage - valueBonus);
                break;
            case AccessoryItem.ItemOptions.Stun:
                if (plus) GameInformation.StunBonus = GameInformation.StunBonus + valueBonus;
                else GameInformation.StunBonus = Mathf.Max(0, GameInformation.StunBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.Freezing:
                if (plus) GameInformation.FreezeBonus = GameInformation.FreezeBonus + valueBonus;
                else GameInformation.FreezeBonus = Mathf.Max(0, GameInformation.FreezeBonus - valueBonus);
                break;
            case AccessoryItem.ItemOptions.Poison:
                if (plus) GameInformation.PoisonBonus = GameInformation.PoisonBonus + valueBonus;
                else GameInformation.PoisonBonus = Mathf.Max(0, GameInformation.PoisonBonus - valueBonus);
                break;
            // Any other option leaves every field untouched.
            default:
                break;
        }
    }

    /// <summary>
    /// Maps numeric gemstone IDs to fields and adds the value unscaled. ID 0 and non-positive
    /// values return early. IDs 2, 3 and 9 are matched but do nothing, and IDs above 17 fall
    /// through all branches with no effect.
    /// </summary>
    public override void AddGemstoneBonus(int bonusTypeID, float bonusValue)
    {
        if (bonusTypeID == 0 || bonusValue <= 0) return;

        // CostumeAtkBonus is multiplied by AttackMax in UpdateStatsInfo, so a value of 0.05 there
        // adds 5 percent of maximum attack.
        if (bonusTypeID == 1) GameInformation.CostumeAtkBonus = GameInformation.CostumeAtkBonus + bonusValue;
        else if (bonusTypeID == 2) { }
        else if (bonusTypeID == 3) { }
        else if (bonusTypeID == 4) GameInformation.CriticalDamageBonus = GameInformation.CriticalDamageBonus + bonusValue;
        else if (bonusTypeID == 5) GameInformation.SkillDamageBonus = GameInformation.SkillDamageBonus + bonusValue;
        else if (bonusTypeID == 6) GameInformation.StunBonus = GameInformation.StunBonus + bonusValue;
        else if (bonusTypeID == 7) GameInformation.FreezeBonus = GameInformation.FreezeBonus + bonusValue;
        else if (bonusTypeID == 8) GameInformation.PoisonBonus = GameInformation.PoisonBonus + bonusValue;
        else if (bonusTypeID == 9) { }
        else if (bonusTypeID == 10) GameInformation.Dodge = GameInformation.Dodge + bonusValue;
        else if (bonusTypeID == 11) GameInformation.MpBonus = GameInformation.MpBonus + bonusValue;
        else if (bonusTypeID == 12) GameInformation.MpRegenBonus = GameInformation.MpRegenBonus + bonusValue;
        else if (bonusTypeID == 13) GameInformation.GoldDropBonus = GameInformation.GoldDropBonus + bonusValue;
        else if (bonusTypeID == 14) GameInformation.ExpBonus = GameInformation.ExpBonus + bonusValue;
        else if (bonusTypeID == 15) GameInformation.HpBonus = GameInformation.HpBonus + bonusValue;
        else if (bonusTypeID == 16) GameInformation.HpRegenBonus = GameInformation.HpRegenBonus + bonusValue;
        else if (bonusTypeID == 17) GameInformation.ReturnDamage = GameInformation.ReturnDamage + bonusValue;
    }

    /// <summary>
    /// Exact inverse of AddGemstoneBonus, using the same ID table and guard. Results are not
    /// clamped, so subtracting a value that was never added leaves a negative field.
    /// </summary>
    public override void SubtractGemstoneBonus(int bonusTypeID, float bonusValue)
    {
        if (bonusTypeID == 0 || bonusValue <= 0) return;

        if (bonusTypeID == 1) GameInformation.CostumeAtkBonus = GameInformation.CostumeAtkBonus - bonusValue;
        else if (bonusTypeID == 2) { }
        else if (bonusTypeID == 3) { }
        else if (bonusTypeID == 4) GameInformation.CriticalDamageBonus = GameInformation.CriticalDamageBonus - bonusValue;
        else if (bonusTypeID == 5) GameInformation.SkillDamageBonus = GameInformation.SkillDamageBonus - bonusValue;
        else if (bonusTypeID == 6) GameInformation.StunBonus = GameInformation.StunBonus - bonusValue;
        else if (bonusTypeID == 7) GameInformation.FreezeBonus = GameInformation.FreezeBonus - bonusValue;
        else if (bonusTypeID == 8) GameInformation.PoisonBonus = GameInformation.PoisonBonus - bonusValue;
        else if (bonusTypeID == 9) { }
        else if (bonusTypeID == 10) GameInformation.Dodge = GameInformation.Dodge - bonusValue;
        else if (bonusTypeID == 11) GameInformation.MpBonus = GameInformation.MpBonus - bonusValue;
        else if (bonusTypeID == 12) GameInformation.MpRegenBonus = GameInformation.MpRegenBonus - bonusValue;
        else if (bonusTypeID == 13) GameInformation.GoldDropBonus = GameInformation.GoldDropBonus - bonusValue;
        else if (bonusTypeID == 14) GameInformation.ExpBonus = GameInformation.ExpBonus - bonusValue;
        else if (bonusTypeID == 15) GameInformation.HpBonus = GameInformation.HpBonus - bonusValue;
        else if (bonusTypeID == 16) GameInformation.HpRegenBonus = GameInformation.HpRegenBonus - bonusValue;
        else if (bonusTypeID == 17) GameInformation.ReturnDamage = GameInformation.ReturnDamage - bonusValue;
    }

    /// <summary>
    /// Recomputes the derived stats in a fixed order. Attributes come first because MaxHp reads
    /// Vitality, MaxMp reads Intelligence, and attack and defense read Strength. Attack is built
    /// from the weapon, then skill, percentage and gemstone parts; defense is built from Strength
    /// plus the armor slots.
    /// </summary>
    public override void UpdateStatsInfo(bool isLevelUp = false)
    {
        int _skillValue = 0;
        SkillsItem _skillItems;

        // List.Find returns null when no slot's skill name contains the text, and reading
        // SkillItemData on that null throws; the catch then sets the bonus to 0.
        try
        {
            _skillItems = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData;

            // Mathf.RoundToInt sends halfway values to the even integer, so an effect rate of 2.5
            // adds 2 Strength and 3.5 adds 4.
            _skillValue = Mathf.RoundToInt(SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.firstSkillEffectRate);
        }
        catch
        {
            _skillValue = 0;
        }

        try
        {
            // Takes the passive rate of the first slot whose skill name contains "HP Recovery"; a
            // missing skill lands in the catch and sets the regen to 0.
            GameInformation.SkillAdditionalHPRegen = SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("HP Recovery")).SkillItemData.passiveEffectRate;
        }
        catch
        {
            GameInformation.SkillAdditionalHPRegen = 0;
        }

        // The Physical Training bonus is added after GameFormulas has combined the base value and
        // bonus, so it is not run through PlayerStr.
        GameInformation.Strength = GameFormulas.Instance.PlayerStr(GameInformation.BaseStrength, GameInformation.StrengthBonus) + _skillValue;
        GameInformation.Intelligence = GameFormulas.Instance.PlayerInt(GameInformation.BaseIntelligence, GameInformation.IntelligenceBonus);
        GameInformation.Vitality = GameFormulas.Instance.PlayerVit(GameInformation.BaseVitality, GameInformation.VitalityBonus);
        GameInformation.Dexterity = GameFormulas.Instance.PlayerDex(GameInformation.BaseDexterity, GameInformation.DexterityBonus);
        GameInformation.Agility = GameFormulas.Instance.PlayerAgi(GameInformation.BaseAgility, GameInformation.AgilityBonus);
        GameInformation.CriticalDamage = GameFormulas.Instance.PlayerCritDamage(GameInformation.BaseCriticalDamage, GameInformation.CriticalDamageBonus);

        // MaxHp is rebuilt from level, the fresh Vitality and HpBonus, and the flat
        // SkillAdditionalHP is then added on top.
        GameInformation.MaxHp = GameFormulas.Instance.PlayerHP(GameInformation.PlayerLevel, GameInformation.Vitality, GameInformation.HpBonus);
        GameInformation.MaxHp += GameInformation.SkillAdditionalHP;
        // When not levelling up, current HP is refilled to the new MaxHp. CurMp is set to the
        // MaxMp from before this update, but that value is overwritten a few lines later anyway.
        if (!isLevelUp)
        {
            GameInformation.CurHp = GameInformation.MaxHp;
            GameInformation.CurMp = GameInformation.MaxMp;
        }

        GameInformation.MaxMp = GameFormulas.Instance.PlayerMP(GameInformation.PlayerLevel, GameInformation.Intelligence, GameInformation.MpBonus);
        // This runs whatever isLevelUp is, so MP is always refilled. On a level-up, current HP
        // keeps its old value while MP does not.
        GameInformation.CurMp = GameInformation.MaxMp;
        GameInformation.AttackMin = GameFormulas.Instance.PlayerMinATK(GameInformation.PlayerLevel, GameInformation.Strength, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue);
        GameInformation.AttackMax = GameFormulas.Instance.PlayerMaxATK(GameInformation.PlayerLevel, GameInformation.Strength, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMaxValue);
        // SkillAdditionalAttack is truncated to an int and added to both ends of the range before
        // the percentage step, so the percentage also scales it.
        GameInformation.AttackMax = GameInformation.AttackMax + (int)GameInformation.SkillAdditionalAttack;
        GameInformation.AttackMin = GameInformation.AttackMin + (int)GameInformation.SkillAdditionalAttack;

        // The percentage bonus is taken from AttackMax alone and the same amount is added to both
        // ends. Example: AttackMax 200, AccessoryATK 0.15, GuildATK 0.05 and CostumeAtkBonus 0
        // give 40, so a 150 to 200 range becomes 190 to 240.
        float _tempPercentageATK = GameInformation.AttackMax * GameInformation.AccessoryATK + GameInformation.AttackMax * GameInformation.GuildATK + GameInformation.AttackMax * GameInformation.CostumeAtkBonus;
        GameInformation.AttackMax = GameInformation.AttackMax + Mathf.RoundToInt(_tempPercentageATK);
        GameInformation.AttackMin = GameInformation.AttackMin + Mathf.RoundToInt(_tempPercentageATK);

        // The weapon gemstone attack is added after the percentage step, so accessory, guild and
        // costume bonuses do not scale it.
        GameInformation.AttackMax = GameInformation.AttackMax + GameFormulas.Instance.WeaponGemstoneBonusAttack(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData, 0);
        GameInformation.AttackMin = GameInformation.AttackMin + GameFormulas.Instance.WeaponGemstoneBonusAttack(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData, 0);

        // Base defense from Strength and DefenseBonus stays a float here and is rounded only when
        // it is passed to PlayerTotalDefense.
        float _temp = GameFormulas.Instance.PlayerBaseDefense(GameInformation.Strength, GameInformation.DefenseBonus);
        // Shirt, pants, gauntlet and helm each add their gemstone armor bonus to their defValue;
        // shoes contribute only their defValue.
        GameInformation.ArmorPoints = GameFormulas.Instance.PlayerTotalArmorDef(EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.defValue + GameFormulas.Instance.armorPointsGemstoneBonus(EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData, 0), EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.defValue + GameFormulas.Instance.armorPointsGemstoneBonus(EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData, 0), EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.defValue + GameFormulas.Instance.armorPointsGemstoneBonus(EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData, 0), EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.defValue, EquipmentDataHandlerVer2.Instance.HelmSlot.HelmItemData.defValue + GameFormulas.Instance.armorPointsGemstoneBonus(EquipmentDataHandlerVer2.Instance.HelmSlot.HelmItemData, 0));
        // Accessory and guild defense fractions both scale the same pre-bonus ArmorPoints: 100
        // armor with 0.1 and 0.05 gives 115.
        GameInformation.ArmorPoints = GameInformation.ArmorPoints + GameInformation.ArmorPoints * GameInformation.AccessoryDefenseBonus + GameInformation.ArmorPoints * GameInformation.GuildDefenseBonus;
        // Base defense is rounded but ArmorPoints is truncated, so 114.9 armor counts as 114.
        GameInformation.Defense = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(_temp), (int)GameInformation.ArmorPoints);
        // The skill defense bonus is truncated and added after PlayerTotalDefense, so that formula
        // never sees it.
        GameInformation.Defense = GameInformation.Defense + (int)GameInformation.SkillAdditionalDefense;

        // The sliders are refreshed only when a screen manager exists. The as cast returns null if
        // the active "LobbyHUDPanel" screen is missing or is not a LobbyHUDScreen, and the refresh
        // is then skipped.
        if (UIScreenManager.Instance != null)
        {
            LobbyHUDScreen _tempHudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

            if (_tempHudScreen != null)
            {
                _tempHudScreen.InitializeHPSlider();
                _tempHudScreen.InitializeMPSlider();
            }
        }
    }
}
