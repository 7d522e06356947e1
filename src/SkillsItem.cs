/*
 * Plain serializable record of one skill: its level and SP progress, current and next-level combat
 * numbers, effect types and rates, cooldown timer state, equip position and sprite. A constructor
 * with named optional parameters lets callers set only what differs from the defaults, and
 * ShallowCopy duplicates a record field by field. Other code changes the fields directly; for
 * example, SkillsAddSPButton raises skillLevel and skillTotalSP and moves skillStatus from
 * AVAILABLE to UNLOCKED.
 */
using UnityEngine;

[System.Serializable]
public class SkillsItem {
    /// <summary>
    /// SIZE sits after the real members, so its numeric value equals how many come before it (9
    /// here). EMPTY is 0, so a default-valued field reads as EMPTY.
    /// </summary>
    public enum SkillEffectType { EMPTY = 0, KNOCKBACK, KNOCKDOWN, STUN, STR_BOOST, HP_REGEN, MAX_HP, DMG_BOOST, DMG_REDUCE, SIZE };
    /// <summary>
    /// Same layout, with SIZE equal to 7. New items default to LOCKED, which blocks SP spending,
    /// while the placeholders made for equipped slots use EMPTY.
    /// </summary>
    public enum SkillStatus { EMPTY = 0, LOCKED, AVAILABLE, UNLOCKED, PASSIVE, UNEQUIPPED, EQUIPPED, SIZE };
    public bool isProductionSkill;
    public float currentProductionSkillValue;
    public float nextProductionSkillValue;
    public float nowProductionSkillCount;
    public string skillName;
    public string skillRequiredName = "";
    public int skillLevel;//current level
    public bool isAcquired;
    public int nextSkillLevel;
    public int skillPlayerRequiredLevel;
    /// <summary>
    /// SP spent per level-up. Each add subtracts it from the player's pool and adds it to
    /// skillTotalSP.
    /// </summary>
    public int skillRequiredSP;
    public int skillTotalSP;
    public float currentSkillCooldown;
    public int currentSkillMPCost;
    public float currentSkillDamageMultiplier;
    public float currentSkillLastHitDamageMultiplier;
    public float currentSkillBuff;
    public SkillStatus skillStatus;

    public float nextSkillCooldown;
    public int nextSkillMPCost;
    public float nextSkillDamageMultiplier;
    public float nextSkillLastHitDamageMultiplier;
    /// <summary>
    /// -1 by default. The placeholders made for equipped slots set it to their slot position.
    /// </summary>
    public int skillEquipSlotIndex;
    public string skillDescription;
    public SkillEffectType firstSkillEffectType;
    public SkillEffectType secondSkillEffectType;
    public float firstSkillEffectRate;
    public float secondSkillEffectRate;
    public float passiveEffectRate;
    public int skillMaxLevel;
    public float skillCountdownTimer;
    public float markSkillCountdownTimer;
    public bool isSkillCountdownTimerIn;
    public int countdownTimerIndex;
    public bool isTouched;
    public int skillID;
    /// <summary>
    /// The constructor defaults this to 1, so items made without this argument count as active.
    /// </summary>
    public int skillType;//0- enhancer, 1- active, 2- passive
    public int passiveSkillEffect_TimeInterval;
    public int nextpassiveSkillEffect_TimeInterval;
    public float activeSkillEffect_Chance;
    public float nextactiveSkillEffect_Chance;
    public Sprite skillSprite;

    /// <summary>
    /// Fields left out of the parameter list (isProductionSkill, the three production values and
    /// nextpassiveSkillEffect_TimeInterval) keep their type defaults, false or 0, until assigned
    /// afterwards. skillType defaults to 1 and skillStatus to LOCKED, and both skillEquipSlotIndex
    /// and countdownTimerIndex default to -1.
    /// </summary>
    public SkillsItem(string skillName = "", string skillRequiredName = "", int skillLevel = 0, int nextSkillLevel = 0, int skillPlayerRequiredLevel = 0, int skillRequiredSP = 0, int skillTotalSP = 0, float currentSkillCooldown = 0f, int currentSkillMPCost = 0, float currentSkillDamageMultiplier = 0f, float currentSkillLastHitDamageMultiplier = 0f, float currentSkillBuff = 0f, SkillStatus skillStatus = SkillStatus.LOCKED, float nextSkillCooldown = 0f, int nextSkillMPCost = 0, float nextSkillDamageMultiplier = 0f, float nextSkillLastHitDamageMultiplier = 0f, int skillEquipSlotIndex = -1, string skillDescription = "", SkillEffectType firstSkillEffectType = SkillEffectType.EMPTY, SkillEffectType secondSkillEffectType = SkillEffectType.EMPTY, float firstSkillEffectRate = 0f, float secondSkillEffectRate = 0f, int skillMaxLevel = 0, bool isAcquired = false, float skillCountdownTimer = 0f, float markSkillCountdownTimer = 0f, bool isSkillCountdownTimerIn = false, int countdownTimerIndex = -1, float passiveEffectRate = 0f, Sprite skillSprite = null, bool isTouched = false, int skillID = 0, int skillType = 1, int passiveSkillEffect_TimeInterval = 0, float activeSkillEffect_Chance = 0f, float nextactiveSkillEffect_Chance = 0f) {
        this.skillName = skillName;
        this.skillRequiredName = skillRequiredName;
        this.skillLevel = skillLevel;
        this.nextSkillLevel = nextSkillLevel;
        this.skillPlayerRequiredLevel = skillPlayerRequiredLevel;
        this.skillRequiredSP = skillRequiredSP;
        this.skillTotalSP = skillTotalSP;
        this.currentSkillCooldown = currentSkillCooldown;
        this.currentSkillMPCost = currentSkillMPCost;
        this.currentSkillDamageMultiplier = currentSkillDamageMultiplier;
        this.currentSkillLastHitDamageMultiplier = currentSkillLastHitDamageMultiplier;
        this.currentSkillBuff = currentSkillBuff;
        this.skillStatus = skillStatus;
        this.nextSkillCooldown = nextSkillCooldown;
        this.nextSkillMPCost = nextSkillMPCost;
        this.nextSkillDamageMultiplier = nextSkillDamageMultiplier;
        this.nextSkillLastHitDamageMultiplier = nextSkillLastHitDamageMultiplier;
        this.skillEquipSlotIndex = skillEquipSlotIndex;
        this.skillDescription = skillDescription;
        this.firstSkillEffectType = firstSkillEffectType;
        this.secondSkillEffectType = secondSkillEffectType;
        this.firstSkillEffectRate = firstSkillEffectRate;
        this.secondSkillEffectRate = secondSkillEffectRate;
        this.isAcquired = isAcquired;
        this.skillMaxLevel = skillMaxLevel;
        this.skillCountdownTimer = skillCountdownTimer;
        this.markSkillCountdownTimer = markSkillCountdownTimer;
        this.isSkillCountdownTimerIn = isSkillCountdownTimerIn;
        this.countdownTimerIndex = countdownTimerIndex;
        this.passiveEffectRate = passiveEffectRate;
        this.skillSprite = skillSprite;
        this.isTouched = isTouched;
        this.skillID = skillID;
        this.skillType = skillType;
        this.passiveSkillEffect_TimeInterval = passiveSkillEffect_TimeInterval;
        this.activeSkillEffect_Chance = activeSkillEffect_Chance;
        this.nextactiveSkillEffect_Chance = nextactiveSkillEffect_Chance;
    }
    
    /// <summary>
    /// MemberwiseClone copies each field value. Value-type fields of the copy can change without
    /// touching the original, while skillSprite still refers to the same Sprite object.
    /// </summary>
    public SkillsItem ShallowCopy() {
        return (SkillsItem)this.MemberwiseClone();
    }
}
