/*
 * Keeps weapon tables in one app-wide singleton, as seven separate lists plus four attack values
 * for a weapon's current and next level. The constructor creates every list empty, so the getters
 * return non-null lists unless a caller assigns null. Nothing here fills the lists or checks that
 * their lengths match. Other code assigns the values.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponData
{
    private List<string> weaponNameList;
    private List<int> weaponNumberList;
    private List<int> weaponLevelList;
    private List<int> weaponBaseMinDamageList;
    private List<int> weaponBaseMaxDamageList;
    private List<int> weaponBuyPriceList;
    private List<int> weaponRequiredLevelList;

    /// <summary>
    /// These four ints start at zero and change only through their setters.
    /// </summary>
    private int weaponCurrentLevelMinAttack;
    private int weaponCurrentLevelMaxAttack;
    private int weaponNextLevelMinAttack;
    private int weaponNextLevelMaxAttack;

    private static WeaponData instance;

    /// <summary>
    /// The constructor is private, so only Instance creates the object. The lists are built before
    /// Instance returns it.
    /// </summary>
    private WeaponData()
    {
        instance = this;
        InitializeDataVariables();
    }

    public static WeaponData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WeaponData();
            }

            return instance;
        }
    }

    /// <summary>
    /// Each setter replaces the list object, so code that still holds the earlier list will not see
    /// later assignments.
    /// </summary>
    public List<string> WeaponNameList
    {
        get { return weaponNameList; }
        set { weaponNameList = value; }
    }

    public List<int> WeaponNumberList
    {
        get { return weaponNumberList; }
        set { weaponNumberList = value; }
    }

    public List<int> WeaponLevelList
    {
        get { return weaponLevelList; }
        set { weaponLevelList = value; }
    }

    public List<int> WeaponBuyPriceList
    {
        get { return weaponBuyPriceList; }
        set { weaponBuyPriceList = value; }
    }

    public List<int> WeaponRequiredLevelList
    {
        get { return weaponRequiredLevelList; }
        set { weaponRequiredLevelList = value; }
    }

    public List<int> WeaponBaseMinDamageList
    {
        get { return weaponBaseMinDamageList; }
        set { weaponBaseMinDamageList = value; }
    }

    public List<int> WeaponBaseMaxDamageList
    {
        get { return weaponBaseMaxDamageList; }
        set { weaponBaseMaxDamageList = value; }
    }

    public int WeaponNextLevelMinAttack
    {
        get { return weaponNextLevelMinAttack; }
        set { weaponNextLevelMinAttack = value; }
    }

    public int WeaponNextLevelMaxAttack
    {
        get { return weaponNextLevelMaxAttack; }
        set { weaponNextLevelMaxAttack = value; }
    }

    public int WeaponCurrentLevelMinAttack
    {
        get { return weaponCurrentLevelMinAttack; }
        set { weaponCurrentLevelMinAttack = value; }
    }

    public int WeaponCurrentLevelMaxAttack
    {
        get { return weaponCurrentLevelMaxAttack; }
        set { weaponCurrentLevelMaxAttack = value; }
    }

    /// <summary>
    /// Only the seven lists are reset here, and the attack ints are left as they are.
    /// </summary>
    private void InitializeDataVariables()
    {
        weaponNameList = new List<string>();
        weaponNumberList = new List<int>();
        weaponLevelList = new List<int>();
        weaponBuyPriceList = new List<int>();
        weaponRequiredLevelList = new List<int>();
        weaponBaseMinDamageList = new List<int>();
        weaponBaseMaxDamageList = new List<int>();
    }
}
