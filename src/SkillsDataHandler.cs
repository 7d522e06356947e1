/*
 * Holds the shared skills state in one lazily created ScriptableObject singleton: the player's
 * unspent skill points, a first-inventory-load flag, and three fixed-size arrays of SkillsSlot
 * components for all skills (16), production skills (8) and equipped skills (8). Each Initialize
 * method allocates its array once and fills only empty entries, each with a new GameObject
 * carrying a SkillsSlot and a fresh SkillsItem, so repeated calls keep existing slots. The list
 * properties hand out new List copies of these arrays, but the slot objects inside are the same
 * ones the handler holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class SkillsDataHandler : ScriptableObject {
    private static SkillsDataHandler instance;
    /// <summary>
    /// Every instance that is created, including the one made by Instance, stores itself as the
    /// singleton, so a later instance replaces an earlier one.
    /// </summary>
    private SkillsDataHandler(){//constructor
        instance = this;
    }

    public static SkillsDataHandler Instance {
        get {
            if (instance == null) {
                instance = (SkillsDataHandler) ScriptableObject.CreateInstance(typeof(SkillsDataHandler));
            }
            return instance;
        }
    }
    
    private SkillsSlot[] allSkillsSlotArray;
    private SkillsSlot[] productionSkillsSlotArray;
    private SkillsSlot[] equippedSkillsSlotArray;
    private int playerAvailableSP;
    private bool isFirstLoadSkillsInventory;

    /// <summary>
    /// InitializeAllSkillsSlotList must run first, because ToList on a null array throws. Adding to
    /// or removing from the returned list does not change the array.
    /// </summary>
    public List<SkillsSlot> AllSkillsSlotList {
        get {
            return this.allSkillsSlotArray.ToList();
        }
    }

    /// <summary>
    /// Same rule as AllSkillsSlotList, with InitializeProductionSkillsSlotList as the method that
    /// must run first.
    /// </summary>
    public List<SkillsSlot> ProductionSkillsSlotList {
        get {
            return this.productionSkillsSlotArray.ToList();
        }
    }

    public List<SkillsSlot> EquippedSkillsSlotList {
        get {
            // The eight slots start empty until the player's skills are loaded.
            if (this.equippedSkillsSlotArray == null) InitializeEquippedSkillsSlotList();
            return this.equippedSkillsSlotArray.ToList();
        }
    }

    /// <summary>
    /// Not clamped here. SkillsAddSPButton resets it to zero if spending leaves it at or below
    /// zero.
    /// </summary>
    public int PlayerAvailableSP {
        get { return playerAvailableSP; }
        set { playerAvailableSP = value; }
    }
    
    public bool IsFirstLoadSkillsInventory {
        get { return isFirstLoadSkillsInventory; }
        set { isFirstLoadSkillsInventory = value; }
    }

    public void InitializeAllSkillsSlotList() {
        if (allSkillsSlotArray == null) {
            allSkillsSlotArray = new SkillsSlot[16];
        }
        for (int i = 0; i < allSkillsSlotArray.Length; i++) {
            if (allSkillsSlotArray[i] == null) {
                allSkillsSlotArray[i] = new GameObject().AddComponent<SkillsSlot>();
                allSkillsSlotArray[i].SkillSlotState = SkillsSlot.SlotState.FULL;
                allSkillsSlotArray[i].SlotIndex = i;
                SkillsItem skillItemData = new SkillsItem(skillSprite: null);
                allSkillsSlotArray[i].InitializeSkillItemData(skillItemData);
            }
        }
    }

    public void InitializeProductionSkillsSlotList() {
        if (productionSkillsSlotArray == null) {
            productionSkillsSlotArray = new SkillsSlot[8];
        }
        for (int i = 0; i < productionSkillsSlotArray.Length; i++) {
            if (productionSkillsSlotArray[i] == null) {
                productionSkillsSlotArray[i] = new GameObject().AddComponent<SkillsSlot>();
                productionSkillsSlotArray[i].SkillSlotState = SkillsSlot.SlotState.FULL;
                productionSkillsSlotArray[i].SlotIndex = i;
                SkillsItem skillItemData = new SkillsItem(skillSprite: null);
                productionSkillsSlotArray[i].InitializeSkillItemData(skillItemData);
            }
        }
    }

    public void InitializeEquippedSkillsSlotList() {
        if (equippedSkillsSlotArray == null) {
            equippedSkillsSlotArray = new SkillsSlot[8];
        }
        for (int i = 0; i < equippedSkillsSlotArray.Length; i++) {
            if (equippedSkillsSlotArray[i] == null) {
                equippedSkillsSlotArray[i] = new GameObject().AddComponent<SkillsSlot>();
                // Equipped slots start EMPTY with SlotIndex -1, unlike the FULL slots of the other
                // two lists. The item's skillEquipSlotIndex records the position i, for example 3
                // for the fourth slot.
                equippedSkillsSlotArray[i].SkillSlotState = SkillsSlot.SlotState.EMPTY;
                equippedSkillsSlotArray[i].SlotIndex = -1;
                SkillsItem skillItemData = new SkillsItem(skillSprite: null);
                skillItemData.skillStatus = SkillsItem.SkillStatus.EMPTY;
                equippedSkillsSlotArray[i].InitializeSkillItemData(skillItemData);
                equippedSkillsSlotArray[i].SkillItemData.skillEquipSlotIndex = i;
            }
        }
    }
}
