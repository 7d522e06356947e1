/*
 * Drives the accessory inventory grid of an inventory screen. For each inventory slot it shows or
 * hides a dark overlay, an equipped/selected label, a cancel label and an optional checker object,
 * based on the slot's accessory status and on the necklace and two ring slots of the equipment
 * handler. The two InventoryUpdate overloads repaint the whole grid, while SelectItemUpdate and
 * SelectItemUnUpdate mark or unmark one item by inventory ID and write the status back onto the
 * item data. InitChecker fills the checker list, and it does so only while the blacksmith
 * accessory upgrade screen is active. OnEnable resolves the inventory screen when none is
 * assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class AccessoryParent : ActiveScreen
{
	/// <summary>
	/// Supplies InventorySlotList and ItemCheckerGroup to every method here; when left unassigned,
	/// OnEnable looks it up.
	/// </summary>
	public InventorySystemScreen inventorySystem;

	/// <summary>
	/// Indexed in step with InventorySlotList, so entry i belongs to slot i; it stays null until
	/// InitChecker runs.
	/// </summary>
	public GameObject[] itemCheckerList;
    [HideInInspector] public AccessoryItem Accessory_Target;
    public static int SlotMin;
    public static int SlotMax;
    /// <summary>
    /// Static, so it is shared by every instance; SelectItemUpdate records here the status a slot
    /// had before it was turned into SELECT.
    /// </summary>
    private static AccessoryItem.ItemStatus Temp;
	/// <summary>
	/// A slot of -1 means no slot and is rejected without changing the target; overrides can add
	/// their own checks.
	/// </summary>
	public virtual bool ItemSet(AccessoryItem item, int slot)
	{
		if (slot == -1)
		{
			return false;
		}

		Accessory_Target = item;

		return true;
	}

	public void InitChecker()
	{
		// Checkers are built only when the upgrade screen is active; otherwise itemCheckerList
		// keeps its previous value.
		AccessoryUpgrade tempScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade") as AccessoryUpgrade;
		if(tempScreen != null)
		{
			// The size is fixed, so ItemCheckerGroup must have at least 16 children or GetChild
			// throws.
			itemCheckerList = new GameObject[16];
			for(int i = 0; i < 16; i++)
			{
				itemCheckerList[i] = inventorySystem.ItemCheckerGroup.transform.GetChild(i).gameObject;
			}
		}
		
	}

	/// <summary>
	/// CheckerAccesory holds SlotIndex values. Its first entry is the primary pick and gets the
	/// "SELECT." label; other matches get a checker instead. For {5, 9}, SlotIndex 5 shows overlay
	/// and label, and SlotIndex 9 shows overlay and checker with the label hidden.
	/// </summary>
	protected void InventoryUpdate(List<int> CheckerAccesory)
	{
        for (int i = 0; i < inventorySystem.InventorySlotList.Count; i++)
        {
            // Empty slots only lose their checker; their overlay and labels are left as they are.
            if (inventorySystem.InventorySlotList[i].AccessoryItemData == null)
            {
                if(itemCheckerList != null && itemCheckerList.Length > i && itemCheckerList[i] != null)
                {
                    itemCheckerList[i].SetActive(false);
                }
                continue;
            }
            else if (CheckerAccesory.Contains(inventorySystem.InventorySlotList[i].AccessoryItemData.SlotIndex))
            {
                
                inventorySystem.InventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                // Index 0 is read only after a match, so an empty list never reaches it.
                if(CheckerAccesory[0] == inventorySystem.InventorySlotList[i].AccessoryItemData.SlotIndex)
                {
                    inventorySystem.InventorySlotList[i].EquippedLabel.text = Localization.Localize("SELECT.");
                }else if (itemCheckerList != null && itemCheckerList.Length > i)
                {
                    if (inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.activeSelf)
                    {
                        inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.SetActive(false);
                    }
                    itemCheckerList[i].SetActive(true);
                }
                // The status is written to the item data, so the no-argument overload later draws
                // this slot as selected.
                inventorySystem.InventorySlotList[i].AccessoryItemData.Status = AccessoryItem.ItemStatus.SELECT;
            }
            else if (inventorySystem.InventorySlotList[i].AccessoryItemData.Status == AccessoryItem.ItemStatus.EQUIPPED
                )
            {

                inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                inventorySystem.InventorySlotList[i].EquippedLabel.text = Localization.Localize("Equip");
                inventorySystem.InventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                inventorySystem.InventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
            }
            else
            {
                inventorySystem.InventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(false);
                inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.SetActive(false);
                if (itemCheckerList != null && itemCheckerList.Length > i && itemCheckerList[i] != null)
                {
                    itemCheckerList[i].SetActive(false);
                }
            }
        }
	}
    /// <summary>
    /// Derives the state from the equipment handler and checks in priority order: worn in an
    /// equipment slot, then status EQUIPPED, then SELECT, and otherwise it clears the slot.
    /// Checkers are touched only in the clearing branch.
    /// </summary>
    protected void InventoryUpdate()
    {
    
        for (int i = 0; i < inventorySystem.InventorySlotList.Count; i++)
            {
            if (inventorySystem.InventorySlotList[i].AccessoryItemData != null)
            {
                bool equippedNeckCheck = EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.InventoryID == inventorySystem.InventorySlotList[i].AccessoryItemData.InventoryID;
                bool equippedRing1Check = EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.InventoryID == inventorySystem.InventorySlotList[i].AccessoryItemData.InventoryID;
                bool equippedRing2Check = EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.InventoryID == inventorySystem.InventorySlotList[i].AccessoryItemData.InventoryID;

                // An ID of 0 never counts as equipped, so an empty equipment slot with ID 0 cannot
                // match an item whose ID is also 0.
                equippedNeckCheck = equippedNeckCheck && EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.InventoryID != 0;
                equippedRing1Check = equippedRing1Check && EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.InventoryID != 0;
                equippedRing2Check = equippedRing2Check && EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.InventoryID != 0;

                if (equippedNeckCheck || equippedRing1Check || equippedRing2Check)
                {
                    inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySystem.InventorySlotList[i].EquippedLabel.text = Localization.Localize("Equip");
                    inventorySystem.InventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySystem.InventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }
                else if (inventorySystem.InventorySlotList[i].AccessoryItemData.Status == AccessoryItem.ItemStatus.EQUIPPED)
                {

                    inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySystem.InventorySlotList[i].EquippedLabel.text = Localization.Localize("Equip");
                    inventorySystem.InventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySystem.InventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }
                else if (inventorySystem.InventorySlotList[i].AccessoryItemData.Status == AccessoryItem.ItemStatus.SELECT)
                {
                    inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.SetActive(true);
                    inventorySystem.InventorySlotList[i].EquippedLabel.text = Localization.Localize("SELECT.");
                    inventorySystem.InventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySystem.InventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(true);
                }
                else
                {
                    inventorySystem.InventorySlotList[i].EquippedLabel.gameObject.SetActive(false);
                    inventorySystem.InventorySlotList[i].CancelLabel.gameObject.SetActive(false);
                    inventorySystem.InventorySlotList[i].BlackOverlaySprite.gameObject.SetActive(false);
                    if (itemCheckerList != null && itemCheckerList.Length > i && itemCheckerList[i] != null)
                    {
                        itemCheckerList[i].SetActive(false);
                    }
                }
            }
            
        }
            
    }
    /// <summary>
    /// Hides every checker; itemCheckerList must be non-null because foreach over null throws.
    /// </summary>
    public void ResetCheckList()
    {
        foreach (GameObject cancelGame in itemCheckerList)
        {
            if(cancelGame != null)
            {
                cancelGame.SetActive(false);
            }
        }
    }
	public void SelectItemUpdate(int iteminventoryid)
	{
		// Returns early when no slot holds an accessory at all.
		List<InventorySlot> list = inventorySystem.InventorySlotList.FindAll(x => x.AccessoryItemData != null);
		if (list == null || list.Count <= 0)
		{
			return;
		}
        InventorySlot slot = inventorySystem.InventorySlotList.Find(x => x.AccessoryItemData!= null && x.AccessoryItemData.InventoryID == iteminventoryid);
        if(slot != null && slot.AccessoryItemData != null)
        {
            // Any status other than EQUIPPED, SELECT included, is recorded as EMPTY. For example,
            // a slot already showing SELECT records EMPTY.
            Temp = slot.AccessoryItemData.Status;
            if(slot.AccessoryItemData.Status == AccessoryItem.ItemStatus.EQUIPPED)
            {
                Temp = AccessoryItem.ItemStatus.EQUIPPED;
            }
            else
            {
                Temp = AccessoryItem.ItemStatus.EMPTY;
            }
            // The overlay stays on and the label switches to "SELECT.", the same look that
            // InventoryUpdate gives SELECT items.
            slot.AccessoryItemData.Status = AccessoryItem.ItemStatus.SELECT;
            slot.EquippedLabel.gameObject.SetActive(true);
            slot.EquippedLabel.text = Localization.Localize("SELECT.");
            slot.CancelLabel.gameObject.SetActive(false);
            slot.BlackOverlaySprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The item must exist in the data handler's accessory list. The status is restored from the
    /// equipment handler's three slots and not from Temp, so an item worn in any of them returns to
    /// EQUIPPED and any other item returns to EMPTY.
    /// </summary>
    public void SelectItemUnUpdate(int iteminventoryid)
    {
        AccessoryItem item = InventoryDataHandler.Instance.AccessoryItemsSlot.Find(x => x != null && x.InventoryID == iteminventoryid);

        if (item == null)
        {
            return;
        }
        InventorySlot slot = inventorySystem.InventorySlotList.Find(x => x.AccessoryItemData != null && x.AccessoryItemData.InventoryID == iteminventoryid);
        
        if(slot != null && slot.AccessoryItemData != null)
        {
            // Unlike InventoryUpdate, this check has no exclusion for an ID of 0.
            if(EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.InventoryID == iteminventoryid
            || EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.InventoryID == iteminventoryid
            || EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.InventoryID == iteminventoryid)
            {
                slot.EquippedLabel.gameObject.SetActive(true);
                slot.EquippedLabel.text = Localization.Localize("Equip");
                slot.AccessoryItemData.Status = AccessoryItem.ItemStatus.EQUIPPED;
                slot.EquippedLabel.gameObject.SetActive(true);
                slot.CancelLabel.gameObject.SetActive(false);
                slot.BlackOverlaySprite.gameObject.SetActive(true);
            }
            else
            {
                slot.AccessoryItemData.Status = AccessoryItem.ItemStatus.EMPTY;
                slot.EquippedLabel.gameObject.SetActive(false);
                slot.CancelLabel.text = string.Empty;
                slot.CancelLabel.gameObject.SetActive(false);
                slot.BlackOverlaySprite.gameObject.SetActive(false);
            }
           
        }
        // Every other SELECT item is reset to EMPTY, so no item stays selected. Only their status
        // changes, and their slot visuals keep their look until the next InventoryUpdate.
        List<AccessoryItem> accessoryList = InventoryDataHandler.Instance.AccessoryItemsSlot.FindAll(x => x.Status == AccessoryItem.ItemStatus.SELECT);
        accessoryList.ForEach((selected) => selected.Status = AccessoryItem.ItemStatus.EMPTY);
    }

	private void OnEnable()
	{
		if (inventorySystem == null)
		{
			// The inventory screen must already be active; if the lookup fails, the method stops
			// here.
			inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			if (inventorySystem == null)
			{
				return;
			}

			// Runs only after a lookup, so a reference assigned in the inspector does not switch
			// tabs.
			inventorySystem.OnAccessoryTabButtonClick();
        }
    }
}
