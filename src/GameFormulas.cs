/*
 * Stat and combat arithmetic for the player, pets, monsters and equipment, reached through one
 * lazily created shared instance. Each method takes raw numbers or an item and returns a derived
 * value. Player stats are summed first and then fed to the HP, MP, defense, attack and damage
 * formulas. Equipment methods scale attack or defense on upgrade, advance and strengthen, and star
 * names are turned into numbers before the upgrade chance lookup. The pet miss check is the only
 * method that draws from Unity's Random, and the PvP formula is the only one that writes to the
 * debug log.
 */
using UnityEngine;

public class GameFormulas
{
    /// <summary>
    /// Holds the one shared object; the private constructor sets it, and Instance sets it on first
    /// read.
    /// </summary>
    private static GameFormulas instance;

    #region Player Formulas

    /// <summary>
    /// Ascending monster level thresholds for the pet miss check; each entry's index selects the
    /// matching slot in the two range arrays below.
    /// </summary>
    private int[] monsterLevelMissChance = new int[] { 1, 22, 32, 53, 63, 73 };

    /// <summary>
    /// Lower and upper bounds of the miss chance drawn for each bracket, as fractions; index 0 is
    /// zero, so that bracket never misses.
    /// </summary>
    private float[] missChanceMinRange = new float[] { 0.0f, 0.10f, 0.30f, 0.50f, 0.70f, 0.90f };
    private float[] missChanceMaxRange = new float[] { 0.0f, 0.20f, 0.40f, 0.60f, 0.80f, 1.0f };

    /// <summary>
    /// Holds the strengthen levels 0 to 9 in order, so a matching index here is also the index into
    /// each ten-entry rate table in StrengthenStats.
    /// </summary>
    private int[] strengthenLevel = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };

    private GameFormulas()
    {
        instance = this;
    }

    /// <summary>
    /// Lazily creates the shared instance on first access; the constructor also writes the static
    /// field, so both paths leave the same object in place.
    /// </summary>
    public static GameFormulas Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameFormulas();
            }
            return instance;
        }
    }

    public int PlayerVit(int baseVit, int bonusVit)
    {
        return baseVit + bonusVit;
    }

    public int PlayerInt(int baseInt, int bonusInt)
    {
        return baseInt + bonusInt;
    }

    public int PlayerStr(int baseStr, int bonusStr)
    {
        return baseStr + bonusStr;
    }

    public int PlayerDex(int baseDex, int bonusDex)
    {
        return baseDex + bonusDex;
    }

    public float PlayerAgi(float baseAgi, float bonusAgi)
    {
        return baseAgi + bonusAgi;
    }

    public float PlayerCritDamage(float baseCritDmg, float bonusCritDmg)
    {
        return baseCritDmg + bonusCritDmg;
    }

    /// <summary>
    /// Converts agility to a fraction: 45 agility gives 45 / 4.5 = 10, then / 100 = 0.10.
    /// </summary>
    public float PlayerDodgeDamage(float agi)
    {
        return (agi / 4.5f) / 100;
    }

    /// <summary>
    /// Level times vitality plus 95, then raised by the bonus fraction; level 10, vitality 20 and
    /// bonus 0.2 give 295 + 59 = 354.
    /// </summary>
    public int PlayerHP(int playerLvl, int playerVit, float bonusHp)
    {
        float tempHP;
        tempHP = (playerLvl * playerVit) + 95;

        return (Mathf.RoundToInt(tempHP + (tempHP * (bonusHp))));
    }

    /// <summary>
    /// The float divisor promotes the integer vitality, so no truncation occurs; 91 vitality
    /// regenerates about 0.3 + 3.0 = 3.3.
    /// </summary>
    public float PlayerHpRegen(int playerVit)
    {
        return 0.3f + (playerVit / 30.33f);
    }

    /// <summary>
    /// Level times intelligence is multiplied as integers and then divided as a float; level 10 and
    /// intelligence 27 give 270 / 1.35 = 200, plus 19 = 219 before the bonus fraction.
    /// </summary>
    public int PlayerMP(int playerLvl, int playerInt, float bonusMp)
    {
        float tempMP;
        tempMP = 19.0f + ((playerLvl * playerInt) / 1.35f);

        return Mathf.RoundToInt(tempMP + (tempMP * bonusMp));
    }

    public float PlayerMpRegen(int playerInt)
    {
        return 0.3f + (playerInt / 30.33f);
    }

    /// <summary>
    /// Half of strength plus a flat bonus, rounded; 31 strength and bonus 2 give 17.5, which
    /// Mathf.RoundToInt rounds to the even value 18.
    /// </summary>
    public int PlayerBaseDefense(float playerStr, float bonusDef)
    {
        return Mathf.RoundToInt((playerStr * 0.5f) + bonusDef);
    }

    /// <summary>
    /// Every slot defaults to 0, so callers may pass only the pieces that are worn.
    /// </summary>
    public int PlayerTotalArmorDef(int shirtDef = 0, int pantsDef = 0, int gauntletDef = 0, int shoesDef = 0, int helmDef = 0)
    {
        return shirtDef + pantsDef + gauntletDef + shoesDef + helmDef;
    }

    /// <summary>
    /// Result is 1 plus the armor total divided by 5 and rounded; 23 armor gives 1 + 5 = 6.
    /// </summary>
    public int PlayerTotalDefense(int basePlayerDef, int totalArmorDef)
    {
        return 1 + Mathf.RoundToInt(totalArmorDef / 5.0f);
    }

    /// <summary>
    /// Scans the six gemstone slots in order and takes the stat of the first slot whose attribute
    /// ID is 9; later matching slots are skipped. With no match the multiplier stays 0, so the
    /// bonus is 0. A nonzero armorPointsValue replaces the item's own defValue as the base. The
    /// product is rounded up: defValue 50 with stat 0.25 gives 12.5, returned as 13.
    /// </summary>
    public int armorPointsGemstoneBonus(ArmorItem armorItem, int armorPointsValue = 0)
    {
        float _Temp = 0f;

        if (armorItem.gemstoneAttrbID_One == 9)
        {
            _Temp = armorItem.gemstoneAttrbStat_One;
        }
        else if (armorItem.gemstoneAttrbID_Two == 9)
        {
            _Temp = armorItem.gemstoneAttrbStat_Two;
        }
        else if (armorItem.gemstoneAttrbID_Three == 9)
        {
            _Temp = armorItem.gemstoneAttrbStat_Three;
        }
        else if (armorItem.gemstoneAttrbID_Four == 9)
        {
            _Temp = armorItem.gemstoneAttrbStat_Four;
        }
        else if (armorItem.gemstoneAttrbID_Five == 9)
        {
            _Temp = armorItem.gemstoneAttrbStat_Five;
        }
        else if (armorItem.gemstoneAttrbID_Six == 9)
        {
            _Temp = armorItem.gemstoneAttrbStat_Six;
        }



        float tempValue;
        if (armorPointsValue == 0)
        {
            tempValue = Mathf.CeilToInt(armorItem.defValue * _Temp);
        }
        else
        {
            tempValue = Mathf.CeilToInt(armorPointsValue * _Temp);
        }


        return (int)tempValue;
    }

    /// <summary>
    /// Strength is added directly to the weapon's attack value; 30 strength and a weapon minimum of
    /// 12 give 42.
    /// </summary>
    public int PlayerMinATK(int playerLevel, int currentSTR, int weaponATK_MIN)
    {
        return Mathf.RoundToInt(currentSTR + weaponATK_MIN);
    }

    public int PlayerMaxATK(int playerLevel, int currentSTR, int weaponATK_MAX)
    {
        return Mathf.RoundToInt(currentSTR + weaponATK_MAX);
    }

    /// <summary>
    /// Uses the same slot scan as the armor bonus, but for attribute ID 1: the first matching
    /// slot's stat is the multiplier, otherwise 0. When weaponValue is 0, the base is the average
    /// of the item's minimum and maximum attack; otherwise half of weaponValue is used. A minimum
    /// of 10 and a maximum of 20 with stat 0.2 give 15 × 0.2 = 3.
    /// </summary>
    public int WeaponGemstoneBonusAttack(WeaponItem weaponItem, int weaponValue = 0)
    {
        float _Temp = 0f;

        if (weaponItem.gemstoneAttrbID_One == 1)
        {
            _Temp = weaponItem.gemstoneAttrbStat_One;
        }
        else if (weaponItem.gemstoneAttrbID_Two == 1)
        {
            _Temp = weaponItem.gemstoneAttrbStat_Two;
        }
        else if (weaponItem.gemstoneAttrbID_Three == 1)
        {
            _Temp = weaponItem.gemstoneAttrbStat_Three;
        }
        else if (weaponItem.gemstoneAttrbID_Four == 1)
        {
            _Temp = weaponItem.gemstoneAttrbStat_Four;
        }
        else if (weaponItem.gemstoneAttrbID_Five == 1)
        {
            _Temp = weaponItem.gemstoneAttrbStat_Five;
        }
        else if (weaponItem.gemstoneAttrbID_Six == 1)
        {
            _Temp = weaponItem.gemstoneAttrbStat_Six;
        }

        if (weaponValue == 0)
        {
            return (int)Mathf.Round((((weaponItem.attackMinValue + weaponItem.attackMaxValue) / 2f) * _Temp));
        }
        else
        {
            return (int)Mathf.Round(((weaponValue / 2f) * _Temp));
        }
    }

    /// <summary>
    /// Attack minus defense is floored at 1 before the critical multiplier, so even a fully blocked
    /// hit can still crit. Attack 100 against defense 40 gives 60, and a CriticalDamage of 1.5
    /// raises that to 90.
    /// </summary>
    public int PlayerTotalDamage(int playerAttack, int monsterDef, int playerLevel = 0, int monsterLevel = 0, bool isCritical = false)
    {
        float totalDamage;
        totalDamage = playerAttack - monsterDef;

        if (totalDamage <= 0) { totalDamage = 1; }

        // modified to support Critical damage
        if (isCritical == true)
        {
            totalDamage *= GameInformation.CriticalDamage;
        }

        return Mathf.RoundToInt(totalDamage);
    }

    /// <summary>
    /// Dexterity scaled to a fraction, plus the bonus; 38.8 dexterity adds 0.10.
    /// </summary>
    public float PlayerCritRate(float playerDex, float bonusCrit)
    {
        return ((playerDex / 3.88f) / 100) + bonusCrit;
    }

    // 동일 레벨 또는 낮은 레벨에서 방어력 계산법 - 유저 방어력 / (유저 방어력 + (11 × 유저 레벨))
    public float PlayerDefPercentageSameOrLowerLevel(int playerTotalDef, int monsterLevel, float bonusPlayerDefPerc)
    {
        // The float cast stops the ratio from truncating to 0 under integer division; defense 110
        // against a level 10 monster gives 110 / 220 = 0.5, plus the fixed 0.03, plus the bonus.
        return ((playerTotalDef / (float)(playerTotalDef + (11 * monsterLevel))) + 0.03f) + bonusPlayerDefPerc;
    }

    public float PlayerDefPercentageHigherLevel(int playerTotalDef, int monsterLevel, float bonusPlayerDefPerc)
    {
        return ((playerTotalDef / (float)(playerTotalDef + (11 * monsterLevel))) + 0.03f) - (monsterLevel - GameInformation.ArmorHighestLevel) / 40 + bonusPlayerDefPerc;
    }

    /// <summary>
    /// Adds the skill percentage as a fraction of the base; 100 damage at 0.5 gives 150.
    /// </summary>
    public int SkillDamage(int totalDamage, float skillDamagePercentage)
    {
        float tempDamage = 0;
        tempDamage = totalDamage + (totalDamage * skillDamagePercentage);

        return Mathf.RoundToInt(tempDamage);
    }

    /// <summary>
    /// Shifts raw damage by one percent for each level of difference, in either direction; a level
    /// 30 dealer against level 20, with 200 attack against 100 defense, gives 100 + 10 = 110. No
    /// floor is applied, so defense above attack gives a negative result. Every input is logged on
    /// each call.
    /// </summary>
    public float ArenaPvPDamage(int dealer_ATK, int receiver_DEF, int dealer_Level, int receiver_Level)
    {
        float TotalDamage;

        float tempLvl = (dealer_Level - receiver_Level) / 100f;

        TotalDamage = (dealer_ATK - receiver_DEF);

        TotalDamage += (TotalDamage * tempLvl);

        DebugLogHandler.Log("dealer_Level : " + dealer_Level);
        DebugLogHandler.Log("receiver_Level : " + receiver_Level);
        DebugLogHandler.Log("dealer_ATK : " + dealer_ATK);
        DebugLogHandler.Log("receiver_DEF : " + receiver_DEF);
        DebugLogHandler.Log("totalDMG : " + TotalDamage);

        return TotalDamage;
    }

    #endregion

    #region Pet Formulas

    /// <summary>
    /// Plain attack minus defense; unlike the player formula there is no floor, so the result can
    /// be zero or negative.
    /// </summary>
    public int PetTotalDamage(int petAttack, int monsterDef, int petLevel = 0, int monsterLevel = 0)
    {
        float totalDamage;

        totalDamage = petAttack - monsterDef;

        return Mathf.RoundToInt(totalDamage);
    }

    /// <summary>
    /// Finds the highest threshold at or below the monster level, then steps down one bracket for
    /// each pet star above 1 and draws a miss chance within that bracket's range. If the star count
    /// would step below index 0, or the star is outside 1 to 6, the chance stays 0 and the attack
    /// never misses. Example: a level 40 monster lands on threshold 32 (index 2). A 1-star pet
    /// draws from 0.30 to 0.40, a 2-star pet from 0.10 to 0.20, and a 3-star pet reaches index 0,
    /// whose range is 0 to 0.
    /// </summary>
    public bool MissChanceDamagePetToMonster(int petStar, int monsterLevel)
    {
        bool isMiss = false;

        // remember, level '73' monster = monsterLevelMissChance[5]
        int lvl_5 = monsterLevelMissChance.Length - 1;

        // loop through from the back, 5 to 0 (take note sir).
        for (int i = lvl_5; i >= 0; i--)
        {
            if (monsterLevel >= monsterLevelMissChance[i])
            {
                lvl_5 = i;
                break;
            }
        }

        // Unity's float Random.Range includes both ends, so the roll spans 0.01 to 1.01; a roll
        // above the drawn chance counts as a hit.
        float randChance = Random.Range(0.01f, 1.01f);
        float missChance = 0;
        // remember 0 index is for default zero and starts at 1 after that
        // so when we reach a level range the star of the pet allows us to 
        // choose a lower miss chance range because the difference in time
        // so we start by star 1 == 0 index that allows missChanceMaxRange[lvl_5]
        // and star 6 == 5 index allows missChanceMaxRange[lvl_5 - 5] and so on...
        // but we don't let lvl_5 go below 0 any case

        if (petStar == 1)
        {
            missChance = Random.Range(missChanceMinRange[lvl_5], missChanceMaxRange[lvl_5]);
        }
        else if (petStar == 2)
        {
            if (lvl_5 > 0)
            {
                int lvl_4 = lvl_5 - 1;
                missChance = Random.Range(missChanceMinRange[lvl_4], missChanceMaxRange[lvl_4]);
            }
        }
        else if (petStar == 3)
        {
            if (lvl_5 > 1)
            {
                int lvl_3 = lvl_5 - 2;
                missChance = Random.Range(missChanceMinRange[lvl_3], missChanceMaxRange[lvl_3]);
            }
        }
        else if (petStar == 4)
        {
            if (lvl_5 > 2)
            {
                int lvl_2 = lvl_5 - 3;
                missChance = Random.Range(missChanceMinRange[lvl_2], missChanceMaxRange[lvl_2]);
            }
        }
        else if (petStar == 5)
        {
            if (lvl_5 > 3)
            {
                int lvl_1 = lvl_5 - 4;
                missChance = Random.Range(missChanceMinRange[lvl_1], missChanceMaxRange[lvl_1]);
            }
        }
        else if (petStar == 6)
        {
            if (lvl_5 > 4)
            {
                int lvl_0 = lvl_5 - 5;
                missChance = Random.Range(missChanceMinRange[lvl_0], missChanceMaxRange[lvl_0]);
            }
        }

        // The missChance > 0 guard keeps a zero-chance bracket from ever missing, whatever the
        // roll.
        if ((missChance > 0) && (randChance <= missChance))
        {
            isMiss = true;
        }

        return isMiss;
    }

    #endregion

    #region Monster Formula

    /// <summary>
    /// Attack minus defense, floored at 1; the ceiling changes nothing because the difference is
    /// already whole. 50 attack against 70 defense deals 1.
    /// </summary>
    public int TotalMonsterDamage(int monsterAttack, int playerDef, int monsterLevel, int playerLevel)
    {
        float totalDamage = 0;
        totalDamage = monsterAttack - playerDef;
        if (totalDamage <= 0) { totalDamage = 1; }

        return Mathf.CeilToInt(totalDamage);
    }

    /// <summary>
    /// Gives the same result as the four-argument overload.
    /// </summary>
    public int TotalMonsterDamage(int monsterAttack, int playerDef)
    {
        float totalDamage = 0;
        totalDamage = monsterAttack - playerDef;
        if (totalDamage <= 0) { totalDamage = 1; }

        return Mathf.CeilToInt(totalDamage);
    }

    #endregion

    #region Equipment Formulas

    /// <summary>
    /// The new minimum comes from the maximum, not from the old minimum: a maximum of 100 gives a
    /// minimum of 80.
    /// </summary>
    public int WeaponUpgradeAttackMin(int currentAtkMax)
    {
        return Mathf.RoundToInt(currentAtkMax * 0.80f);
    }

    /// <summary>
    /// Raises the maximum by 10% per call, rounded; 100 becomes 110, and a second call on 110 gives
    /// 121.
    /// </summary>
    public int WeaponUpgradeAttackMax(int currentAtkMax, int upgradeLevel)
    {
        return Mathf.RoundToInt(currentAtkMax * 1.10f);
    }

    /// <summary>
    /// Uses the same 10% step for armor defense; 45 becomes about 49.5, which rounds to 50.
    /// </summary>
    public int ArmorUpgradeDef(int upgradeLvl, int armorDef)
    {
        return Mathf.RoundToInt(armorDef * 1.10f);
    }

    public int WeaponAdvanceAttackMin(int advanceAtkMax)
    {
        return Mathf.RoundToInt(advanceAtkMax * 0.80f);
    }

    public int WeaponAdvanceAttackMax(int currentAtkMax, string numberStarGrade)
    {
        // Advancing multiplies the maximum by 1.5; 100 becomes 150.
        return Mathf.RoundToInt(currentAtkMax * 1.50f);
    }

    /// <summary>
    /// Armor rounds up instead of to the nearest value: 15 defense becomes 22.5, returned as 23.
    /// </summary>
    public int ArmorAdvanceDef(int currentDef, string numberStarGrade)
    {
        return Mathf.CeilToInt(currentDef * 1.50f);
    }

    // The ratio of strengthen value of current grade to next grade is same as (Attack 1.08 Defense 1.08 HP 1.02) 

    public float StrengthenStats(int upgradeLvl, float strengthenStatBase, string typeName)
    {
        // Each item has to have a static ratio
        float[] TypeRate = new float[10];

        // Attack used as 1.08 as same as Defense
        if (typeName == "AttackMin")
        {
            // Attack and defense use 1.08 at level 0 and 1.10 from level 1 on, while Hp and Other
            // use 1.02 at every level. A typeName that matches none of the five keeps the all-zero
            // array, so the result is 0.
            TypeRate = new float[10] { 1.08f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f };
        }
        else if (typeName == "AttackMax")
        {
            TypeRate = new float[10] { 1.08f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f };
        }
        else if (typeName == "Hp")
        {
            TypeRate = new float[10] { 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f };
        }
        else if (typeName == "Def")
        {
            TypeRate = new float[10] { 1.08f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f, 1.10f };
        }
        else if (typeName == "Other")
        {
            TypeRate = new float[10] { 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f, 1.02f };
        }

        // Upgrade Value is set by the Class of each item.
        for (int ValueQSP = 0; ValueQSP < strengthenLevel.Length; ValueQSP++)
        {
            // Because strengthenLevel holds 0 to 9 in order, the matching index equals upgradeLvl.
            // The base is multiplied by that level's single rate, not compounded: AttackMax at
            // level 3 with base 200 gives 220.
            if (upgradeLvl == strengthenLevel[ValueQSP])
            {
                return strengthenStatBase * TypeRate[ValueQSP];
            }
        }
        // Reached only when upgradeLvl is outside 0 to 9.
        return 0f;
    }

    //============================
    // Single Upgrade Formulars
    //============================

    // 0 = 100%, 1 = 50%,..... 5 = 5% ( Returns Float)
    public float EquipmentChanceUpgradePercentage(string upgradeStar, string materialStar)
    {
        // Indexed by how many stars the target is above the material: a four-star item with a
        // two-star material has a difference of 2 and a 0.25 chance.
        float[] ChancePercentage = new float[6] { 1f, 0.5f, 0.25f, 0.15f, 0.1f, 0.05f };

        int StarUpgrade = StarConversion(upgradeStar);
        int StarMaterial = StarConversion(materialStar);

        int StarDiff = StarUpgrade - StarMaterial;

        // A material of equal or higher star always succeeds, and this check also keeps a negative
        // difference from indexing the array.
        if (StarUpgrade <= StarMaterial)
            return 1f;

        return ChancePercentage[StarDiff];
    }


    // Star Conversion ( Star Name to number ) OneStar = 1 , TwoStar = 2........
    public int StarConversion(string starName)
    {
        // Matches exact, case-sensitive text only; any other string, including null, returns 0.
        if (starName == "ONESTAR")
        {
            return 1;
        }
        else if (starName == "TWOSTAR")
        {
            return 2;
        }
        else if (starName == "THREESTAR")
        {
            return 3;
        }
        else if (starName == "FOURSTAR")
        {
            return 4;
        }
        else if (starName == "FIVESTAR")
        {
            return 5;
        }
        else if (starName == "SIXSTAR")
        {
            return 6;
        }

        return 0;
    }

    #endregion
}
