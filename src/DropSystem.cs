/*
 * Singleton ScriptableObject that holds the indices of empty inventory slots for each category and
 * the list of items dropped for a stage. SearchForEmptyInventorySlot rebuilds the slot lists from
 * InventoryDataHandler and PetInventoryDataHandler, keeping at most six entries per list. Both
 * coroutines run a server call through CoroutineHandler and wait for it to finish; DropItemServer
 * also swaps in the drop list returned by its callback. Clear sets every list to null, so after
 * that the getters return null and SearchForEmptyInventorySlot throws NullReferenceException on
 * its first Clear call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropSystem : ScriptableObject
{
    int LoadingTimer2 = 0;
    private static DropSystem instance;

    private List<int> weaponEmptySlotIndexList;
    private List<int> armorEmptySlotIndexList;
    private List<int> companionEmptySlotIndexList;
    private List<int> itemEmptySlotIndexList;
    private List<DropItem> droppableItems;

    /// <summary>
    /// Sets the static instance during construction, so the object made by CreateInstance in
    /// Instance is stored even before the getter assigns it.
    /// </summary>
    private DropSystem()
    {
        instance = this;
        weaponEmptySlotIndexList = new List<int>();
        armorEmptySlotIndexList = new List<int>();
        companionEmptySlotIndexList = new List<int>();
        itemEmptySlotIndexList = new List<int>();
        droppableItems = new List<DropItem>();
    }

    /// <summary>
    /// Created lazily on first access; later calls return the same object, including after Clear.
    /// </summary>
    public static DropSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ScriptableObject.CreateInstance( typeof(DropSystem) ) as DropSystem;
            }

            return instance;
        }
    }


    /// <summary>
    /// Each property returns the live field rather than a copy, so a caller sees later refills made
    /// through the same list object.
    /// </summary>
    public List<int> WeaponEmptySlotIndexList { get { return weaponEmptySlotIndexList; } }
    public List<int> ArmorEmptySlotIndexList { get { return armorEmptySlotIndexList; } }
    public List<int> CompanionEmptySlotIndexList { get { return companionEmptySlotIndexList; } }
    public List<int> ItemEmptySlotIndexList { get { return itemEmptySlotIndexList; } }
    /// <summary>
    /// Fetch this only after DropItemServer completes: the callback replaces the field, so a
    /// reference taken earlier still points to the old, cleared list.
    /// </summary>
    public List<DropItem> DroppableItems { get { return droppableItems; } }


    /// <summary>
    /// Empties the four lists, then scans armor, weapon, item and pet slots in order, storing each
    /// EMPTY slot's SlotIndex. If the armor slots holding SlotIndex 1, 3, 4, 6, 7, 8 and 9 are
    /// empty, the loop stops once 1, 3, 4, 6, 7 and 8 are stored.
    /// </summary>
    public void SearchForEmptyInventorySlot()
    {
        armorEmptySlotIndexList.Clear();
        companionEmptySlotIndexList.Clear();
        weaponEmptySlotIndexList.Clear();
        itemEmptySlotIndexList.Clear();

        for (int _i = 0; _i < InventoryDataHandler.Instance.ArmorInventorySlot.Count; _i++)
        {
            // The cap is checked before each slot is tested, so a list never grows past six
            // entries.
            if ( armorEmptySlotIndexList.Count >= 6 )
            {
                break;
            }

            if (InventoryDataHandler.Instance.ArmorInventorySlot[_i].InventorySlotState == InventorySlot.SlotState.EMPTY)
            {
                armorEmptySlotIndexList.Add(InventoryDataHandler.Instance.ArmorInventorySlot[_i].SlotIndex);
            }
        }

        for (int _i = 0; _i < InventoryDataHandler.Instance.WeaponInventorySlot.Count; _i++)
        {
            if ( weaponEmptySlotIndexList.Count >= 6 )
            {
                break;
            }

            if (InventoryDataHandler.Instance.WeaponInventorySlot[_i].InventorySlotState == InventorySlot.SlotState.EMPTY)
            {
                weaponEmptySlotIndexList.Add(InventoryDataHandler.Instance.WeaponInventorySlot[_i].SlotIndex);
            }
        }

        for (int _i = 0; _i < InventoryDataHandler.Instance.ItemInventorySlot.Count; _i++)
        {
            if ( itemEmptySlotIndexList.Count >= 6 )
            {
                break;
            }

            if (InventoryDataHandler.Instance.ItemInventorySlot[_i].InventorySlotState == InventorySlot.SlotState.EMPTY)
            {
                itemEmptySlotIndexList.Add(InventoryDataHandler.Instance.ItemInventorySlot[_i].SlotIndex);
            }
        }

        for (int _i = 0; _i < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; _i++)
        {
            if ( companionEmptySlotIndexList.Count >= 6 )
            {
                break;
            }

            if (PetInventoryDataHandler.Instance.PetInventorySlotList[_i].PetSlotState == PetInventorySlot.SlotState.EMPTY)
            {
                companionEmptySlotIndexList.Add(PetInventoryDataHandler.Instance.PetInventorySlotList[_i].SlotIndex);
            }
        }

        for (int _i = 0; _i < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; _i++)
        {
            if ( companionEmptySlotIndexList.Count >= 6 )
            {
                break;
            }

            if (PetInventoryDataHandler.Instance.PetInventorySlotList[_i].PetSlotState == PetInventorySlot.SlotState.EMPTY)
            {
                companionEmptySlotIndexList.Add(PetInventoryDataHandler.Instance.PetInventorySlotList[_i].SlotIndex);
            }
        }
    }

    /// <summary>
    /// Waits until ServerFunction.Forest.StageClear finishes; every int argument is passed through
    /// unchanged.
    /// </summary>
    public IEnumerator Update_Character_Stage_And_AchievementsCount_Data( int curStage, int soloPlay, int isHpLess10, int Pet3StarCount, int doesAttack, int doesUsedSkill, int stageClearHPremaining, int stageRank, int runTime )
    {
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Forest.StageClear( curStage, soloPlay, isHpLess10, Pet3StarCount, doesAttack, doesUsedSkill, stageClearHPremaining, stageRank, runTime ));
    }

    // update drop list
    public IEnumerator DropItemServer(int curStage, int soloPlay, int Pet3StarCount, int doesAttack, int doesUsedSkill, int stageRank, int runTime)
    {
        // Shows the loading panel, but nothing in this coroutine hides it again.
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
        // Clearing first leaves the list empty if the callback never runs; when the callback does
        // run, Result replaces the list object instead of filling it.
        droppableItems.Clear();
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Forest.DropZone( curStage, soloPlay, Pet3StarCount, doesAttack, doesUsedSkill, stageRank, runTime, Result=>
            {
                droppableItems = Result;
            }
        ));
    }

    /// <summary>
    /// Adds Count to both the player's gold and the forest generator's tempGold, but only when
    /// Currency equals "Gold" exactly, including letter case.
    /// </summary>
    private void isGold(string Currency, int Count)
    {
        if (Currency == "Gold")
        {
            GameInformation.PlayerGold += Count;
            GeneratorParent.forestGenerator.tempGold += Count;
        }
    }

    /// <summary>
    /// Sets every list to null without emptying it, so callers still holding one of the old lists
    /// keep its contents.
    /// </summary>
    public void Clear()
    {
        weaponEmptySlotIndexList = null;
        armorEmptySlotIndexList = null;
        companionEmptySlotIndexList = null;
        itemEmptySlotIndexList = null;
        droppableItems = null;
    }
}
