/*
 * A MonoBehaviour that keeps weapon name, number and level lists on its own object. Awake creates
 * them empty, and InitializeItemLevelList rebuilds the level list from an int array.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponDataHandler : MonoBehaviour
{
    #region Resource URLs

    private const string WEAPON_NAME_URL =
        "https://www.gamedata.example/DatabasePhp/GrandSword_Values_V2/LoadGrandSwordData/GrandSword_WeaponName.php";
    private const string WEAPON_NUMBER_URL =
        "https://www.gamedata.example/DatabasePhp/ItemData/ItemSwordData.php";
    private const string WEAPON_BUY_PRICE_URL =
        "https://www.gamedata.example/DatabasePhp/GameItemGoldPrice/SwordGoldPrice.php";
    private const string WEAPON_REQUIRED_LEVEL_URL =
        "https://www.gamedata.example/DatabasePhp/ItemData/ItemSwordRequiredLevel.php";

    #endregion

    #region Resource Containers

    /// <summary>
    /// These lists stay null until Awake runs, so the property getters return null before then.
    /// </summary>
    private List<string> weaponNameList;
    private List<int> weaponNumberList;
    private List<int> weaponLevelList;

    #endregion

    #region Properties

    public List<string> WeaponNameList
    {
        get { return weaponNameList; }
    }

    public List<int> WeaponNumberList
    {
        get { return weaponNumberList; }
    }
    public List<int> WeaponLevelList
    {
        get { return weaponLevelList; }
    }
    #endregion


    // Use this for initialization
    private void Awake()
    {
        weaponNameList = new List<string>();
        weaponNumberList = new List<int>();
        weaponLevelList = new List<int>();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void InitializeItemLevelList(int[] itemLevel)
    {
        // A new list is built instead of clearing the old one, so a caller holding the earlier
        // WeaponLevelList keeps its old values. A null array throws at Length.
        weaponLevelList = new List<int>();

        // Values are copied in array order, so [1, 2, 5] becomes the list [1, 2, 5].
        for (int x = 0; x < itemLevel.Length; x++)
        {
            weaponLevelList.Add(itemLevel[x]);
        }
    }
}
