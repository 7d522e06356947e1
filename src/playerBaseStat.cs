/*
 * Holds a player's base stats as private fields: level, HP, MP, attributes, dodge, crit, defense,
 * attack range, experience, bonuses and armor, with no accessor to them in this class.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerBaseStat : MonoBehaviour
{
    private int playerLevel;
    private float hp;
    private float mp;
    private float vit;
    private float intel;
    private float agi;
    private float dex;
    private float dodge;
    private float crit;
    private int def;
    private int atkMin;
    private int atkMax;
    private int exp;
    private float bonusAtk;
    private float bonusDef;
    private float bonusWeapon;
    private float reducDefPercent;
    private float str;
    private float totalArmor;

    void Awake()
    {

    }
}
