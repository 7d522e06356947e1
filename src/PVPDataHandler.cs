/*
 * In-memory store for the PvP opponent's profile (name, id, level, stats, mana cooldowns,
 * equipment names and skill tables) and a quick-match flag, exposed as plain get/set properties
 * with no checks. It is a ScriptableObject singleton: Instance creates one with CreateInstance on
 * first use, and the constructor also writes the static field, so the most recently constructed
 * object becomes the instance. Nothing here saves or clears the values; they stay until
 * overwritten.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPDataHandler : ScriptableObject
{
    /// <summary>
    /// Written by the constructor as well as by Instance, so any construction of this type,
    /// including one done by Unity, replaces the cached object.
    /// </summary>
    private static PVPDataHandler instance;
    bool isQuickMatch;

    string opponentPlayerName;
    string opponentPlayerId;
    int opponentPlayerLevel;
    /// <summary>
    /// Reputation points are stored as a string, unlike the numeric stats.
    /// </summary>
    string opponentPlayerReputationPoints;
    float opponentPlayerStrength, opponentPlayerIntelligence,
                                      opponentPlayerVitality, opponentPlayerDexterity,
                                      opponentPlayerAgility, opponentPlayerCriticalDamage;
    int opponentPlayerMaxHp, opponentPlayerMaxMp, opponentPlayerAttackMin, opponentPlayerAttackMax, opponentPlayerDefense;
    /// <summary>
    /// Null until assigned; the property hands out the list itself, so callers that change it
    /// change the stored values.
    /// </summary>
    List<float> opponentPlayerManaCooldown;
    float opponentPlayerDefPercentage, opponentPlayerAdditionalDamage,
                                       opponentPlayerCriticalRateBonus;
    int opponentPlayerGender;

    /// <summary>
    /// The skill arrays are separate fields, and nothing here keeps their lengths consistent with
    /// each other.
    /// </summary>
    // No skills until an opponent's are loaded (the team battle's opponent has none loaded).
    string[] playerSkillName = new string[0];
    /// <summary>
    /// Empty arrays rather than null, so a loop over Length runs zero times before any assignment;
    /// the setters accept null, which would remove that guarantee.
    /// </summary>
    float[] playerSkillOriginalManaCooldown = new float[0];
    int[] playerSkillManaCost = new int[0];
    float[] playerSkillDamageMultiplier = new float[0];
    float[] playerSkillLastDamageMultiplier = new float[0];

    string opponentShirtName, opponentShortName, opponentGlovesName, opponentBootsName, opponentWeaponName;
    /// <summary>
    /// Defaults to false and is set on its own, not worked out from the skill arrays.
    /// </summary>
    bool opponentHasSkills;

    /// <summary>
    /// Private, so outside code reaches the object only through Instance.
    /// </summary>
    PVPDataHandler()
    {
        instance = this;
    }

    public static PVPDataHandler Instance
    {
        get
        {
            // Because == here is Unity's object comparison, a destroyed instance also counts as
            // null and is replaced by a fresh one with default values, losing the stored opponent.
            if (instance == null)
            {
                instance = CreateInstance(typeof(PVPDataHandler)) as PVPDataHandler;
            }
            return instance;
        }
    }

    public bool IsQuickMatch 
    {
        get { return isQuickMatch; }
        set { isQuickMatch = value; }
    }

    public string OpponentPlayerName
    {
        get { return opponentPlayerName; }
        set { opponentPlayerName = value; }
    }

    public string OpponentPlayerId
    {
        get { return opponentPlayerId; }
        set { opponentPlayerId = value; }
    }

    public int OpponentPlayerLevel
    {
        get { return opponentPlayerLevel; }
        set { opponentPlayerLevel = value; }
    }

    public string OpponentPlayerReputationPoints
    {
        get { return opponentPlayerReputationPoints; }
        set { opponentPlayerReputationPoints = value; }
    }

    public float OpponentPlayerStrength
    {
        get { return opponentPlayerStrength; }
        set { opponentPlayerStrength = value; }
    }

    public float OpponentPlayerIntelligence
    {
        get { return opponentPlayerIntelligence; }
        set { opponentPlayerIntelligence = value; }
    }

    public float OpponentPlayerVitality
    {
        get { return opponentPlayerVitality; }
        set { opponentPlayerVitality = value; }
    }

    public float OpponentPlayerDexterity
    {
        get { return opponentPlayerDexterity; }
        set { opponentPlayerDexterity = value; }
    }

    public float OpponentPlayerAgility
    {
        get { return opponentPlayerAgility; }
        set { opponentPlayerAgility = value; }
    }

    public float OpponentPlayerCriticalDamage
    {
        get { return opponentPlayerCriticalDamage; }
        set { opponentPlayerCriticalDamage = value; }
    }

    public int OpponentPlayerMaxHp
    {
        get { return opponentPlayerMaxHp; }
        set { opponentPlayerMaxHp = value; }
    }

    public int OpponentPlayerMaxMp
    {
        get { return opponentPlayerMaxMp; }
        set { opponentPlayerMaxMp = value; }
    }

    public int OpponentPlayerAttackMin
    {
        get { return opponentPlayerAttackMin; }
        set { opponentPlayerAttackMin = value; }
    }

    public int OpponentPlayerAttackMax
    {
        get { return opponentPlayerAttackMax; }
        set { opponentPlayerAttackMax = value; }
    }

    public int OpponentPlayerDefense
    {
        get { return opponentPlayerDefense; }
        set { opponentPlayerDefense = value; }
    }

    public List<float> OpponentPlayerManaCooldown
    {
        get { return opponentPlayerManaCooldown; }
        set { opponentPlayerManaCooldown = value; }
    }

    public float OpponentPlayerDefPercentage
    {
        get { return opponentPlayerDefPercentage; }
        set { opponentPlayerDefPercentage = value; }
    }

    public float OpponentPlayerAdditionalDamage
    {
        get { return opponentPlayerAdditionalDamage; }
        set { opponentPlayerAdditionalDamage = value; }
    }

    public float OpponentPlayerCriticalRateBonus
    {
        get { return opponentPlayerCriticalRateBonus; }
        set { opponentPlayerCriticalRateBonus = value; }
    }

    public int OpponentPlayerGender
    {
        get { return opponentPlayerGender; }
        set { opponentPlayerGender = value; }
    }

    /// <summary>
    /// Arrays are passed by reference both ways, so changing an element through the getter changes
    /// the stored table.
    /// </summary>
    public string[] PlayerSkillName
    {
        get { return playerSkillName; }
        set { playerSkillName = value; }
    }

    public float[] PlayerSkillOriginalManaCooldown
    {
        get { return playerSkillOriginalManaCooldown; }
        set { playerSkillOriginalManaCooldown = value; }
    }

    public int[] PlayerSkillManaCost
    {
        get { return playerSkillManaCost; }
        set { playerSkillManaCost = value; }
    }

    public float[] PlayerSkillDamageMultiplier
    {
        get { return playerSkillDamageMultiplier; }
        set { playerSkillDamageMultiplier = value; }
    }

    public float[] PlayerSkillLastDamageMultiplier
    {
        get { return playerSkillLastDamageMultiplier; }
        set { playerSkillLastDamageMultiplier = value; }
    }

    public string OpponentShirtName
    {
        get { return opponentShirtName; }
        set { opponentShirtName = value; }
    }

    public string OpponentShortName
    {
        get { return opponentShortName; }
        set { opponentShortName = value; }
    }

    public string OpponentGlovesName
    {
        get { return opponentGlovesName; }
        set { opponentGlovesName = value; }
    }

    public string OpponentBootsName
    {
        get { return opponentBootsName; }
        set { opponentBootsName = value; }
    }

    public string OpponentWeaponName
    {
        get { return opponentWeaponName; }
        set { opponentWeaponName = value; }
    }

    public bool OpponentHasSkills
    {
        get { return opponentHasSkills; }
        set { opponentHasSkills = value; }
    }
}
