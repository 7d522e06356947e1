/*
 * Keeps one shared set of armor tables: type names, item names, buy prices and defense values for
 * shirts, pants, gauntlets, shoes and helms, plus required levels. The single instance is built on
 * the first read of Instance. Every list is null until a caller assigns it. Getters hand out the
 * stored list itself, so a change one caller makes to it is seen by every other user of Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArmorData
{
    /// <summary>
    /// One list of names per armor slot, each null until assigned through its setter.
    /// </summary>
    private List<String> armorTypeList;
    private List<String> shirtNameList;
    private List<String> pantsNameList;
    private List<String> gauntletNameList;
    private List<String> shoesNameList;
    private List<String> helmNameList;

    /// <summary>
    /// Prices and defense values are kept per slot in separate lists. Nothing here checks that a
    /// slot's name, price and defense lists have matching lengths.
    /// </summary>
    private List<int> shirtBuyPriceList;
    private List<int> pantsBuyPriceList;
    private List<int> gauntletBuyPriceList;
    private List<int> shoesBuyPriceList;
    private List<int> helmBuyPriceList;

    private List<int> shirtDefValueList;
    private List<int> pantsDefValueList;
    private List<int> gauntletDefValueList;
    private List<int> shoesDefValueList;
    private List<int> helmDefValueList;

    /// <summary>
    /// Read and written through ArmorRequireLevelList.
    /// </summary>
    private List<int> armorRequiredLevelList;

    private static ArmorData instance;
    /// <summary>
    /// Private, so outside code goes through Instance; it also records itself as the shared
    /// instance.
    /// </summary>
    private ArmorData()
    {
        instance = this;
    }
    public static ArmorData Instance
    {
        get
        {
            // Lazy creation: the first read builds the object, and later reads return that same
            // object.
            if (instance == null)
            {
                instance = new ArmorData();
            }
            return instance;
        }
    }
    public List<string> ArmorTypeList
    {
        get { return armorTypeList; }
        // Setters replace the whole list reference rather than copying its items.
        set { armorTypeList = value; }
    }

    public List<string> ShirtNameList
    {
        get { return shirtNameList; }
        set { shirtNameList = value; }
    }

    public List<string> PantsNameList
    {
        get { return pantsNameList; }
        set { pantsNameList = value; }
    }

    public List<string> GauntletNameList
    {
        get { return gauntletNameList; }
        set { gauntletNameList = value; }
    }

    public List<string> ShoesNameList
    {
        get { return shoesNameList; }
        set { shoesNameList = value; }
    }

    public List<string> HelmNameList
    {
        get { return helmNameList; }
        set { helmNameList = value; }
    }

    public List<int> ShirtBuyPriceList
    {
        get { return shirtBuyPriceList; }
        set { shirtBuyPriceList = value; }
    }

    public List<int> PantsBuyPriceList
    {
        get { return pantsBuyPriceList; }
        set { pantsBuyPriceList = value; }
    }

    public List<int> GauntletBuyPriceList
    {
        get { return gauntletBuyPriceList; }
        set { gauntletBuyPriceList = value; }
    }

    public List<int> ShoesBuyPriceList
    {
        get { return shoesBuyPriceList; }
        set { shoesBuyPriceList = value; }
    }

    public List<int> HelmBuyPriceList
    {
        get { return helmBuyPriceList; }
        set { helmBuyPriceList = value; }
    }

    public List<int> ShirtDefValueList
    {
        get { return shirtDefValueList; }
        set { shirtDefValueList = value; }
    }

    public List<int> PantsDefValueList
    {
        get { return pantsDefValueList; }
        set { pantsDefValueList = value; }
    }

    public List<int> GauntletDefValueList
    {
        get { return gauntletDefValueList; }
        set { gauntletDefValueList = value; }
    }

    public List<int> ShoesDefValueList
    {
        get { return shoesDefValueList; }
        set { shoesDefValueList = value; }
    }

    public List<int> HelmDefValueList
    {
        get { return helmDefValueList; }
        set { helmDefValueList = value; }
    }

    

    public List<int> ArmorRequireLevelList
    {
        get { return armorRequiredLevelList; }
        set { armorRequiredLevelList = value; }
    }
}
