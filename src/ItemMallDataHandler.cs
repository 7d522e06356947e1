/*
 * Keeps three lists of item mall slots (companion, equipment and jewels) in one lazily created
 * shared instance reached through Instance. Code elsewhere fills or replaces the lists through the
 * properties; the handler itself neither adds nor removes slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemMallDataHandler
{
    private static ItemMallDataHandler instance;

    [SerializeField]
    private List<ItemMallSlot> itemMallCompanionList;
    [SerializeField]
    private List<ItemMallSlot> itemMallEquipmentList;
    [SerializeField]
    private List<ItemMallSlot> itemMallJewelsList;

    /// <summary>
    /// Private so that Instance is the one way in; every list starts empty rather than null.
    /// </summary>
    private ItemMallDataHandler()
    {
        if (itemMallCompanionList == null)
        {
            itemMallCompanionList = new List<ItemMallSlot>();
        }

        if(itemMallEquipmentList == null)
        {
            itemMallEquipmentList = new List<ItemMallSlot>();
        }

        if(itemMallJewelsList == null)
        {
            itemMallJewelsList = new List<ItemMallSlot>();
        }
    }

    public static ItemMallDataHandler Instance
    {
        get
        {
            // Created on first access and then reused for the rest of the run.
            if (instance == null)
            {
                instance = new ItemMallDataHandler();
            }
            return instance;
        }
    }

    public List<ItemMallSlot> ItemMallCompanionList
    {
        get
        {
            return itemMallCompanionList;
        }
        // The setter accepts null, which replaces the empty list built in the constructor.
        set
        {
            itemMallCompanionList = value;
        }
    }

    public List<ItemMallSlot> ItemMallEquipmentList
    {
        get
        {
            return itemMallEquipmentList;
        }
        set
        {
            itemMallEquipmentList = value;
        }
    }

    public List<ItemMallSlot> ItemMallJewelsList
    {
        get
        {
            return itemMallJewelsList;
        }
        set
        {
            itemMallJewelsList = value;
        }
    }
}
