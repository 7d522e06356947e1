/*
 * Turns the server's inventory answers into the shared inventory state held by
 * InventoryDataHandler.Instance, with one Setting method per tab: materials, costumes, weapons,
 * armor, consumables and accessories. Each Setting method can check a retCode and return it early
 * when it is below 1. Otherwise it clears the tab, fills the slots in record order, sets that
 * tab's FirstLoad flag and returns the code. Static Read helpers turn one JSON record into one
 * item object. The gemstone setters then fill sockets on items that are already in slots, so gems
 * are always applied after the weapons or armor. OLDInventory passes JSON parsing on to a shared
 * renewInventory instance, and it loads the weapon tab from a form post whose reply is plain
 * delimited text.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction
{
	public partial class renewInventory : Inventory_Instance
	{
		#region Material

		/// <summary>
		/// Reads data["Material_Inventory"] and returns its retCode, or 1 when the check is
		/// skipped. Every material slot is emptied first, and then one of three fill modes runs,
		/// chosen by the handler's IsFusionActive and IsAdvanceActive flags. The fusion and advance
		/// modes keep only listed Material_TypeID values and pack them into slots 0, 1, 2 and so
		/// on. The normal mode puts record i into slot i and also adds Stardust counts to
		/// GameInformation.PlayerStardust.
		/// </summary>
		public override int MaterialSetting(JSONNode data, bool checkRetCode = true)
		{
			// Starts at 1 so that a call with checkRetCode false reports success and the slots are
			// always rebuilt.
			int code = 1;

			if (checkRetCode)
			{
				// Any value below 1 is returned before a slot is touched, so the tab keeps its
				// previous content and FirstLoadMaterial is not set.
				code = data["Material_Inventory"]["retCode"].AsInt;
				if (code < 1)
				{
                    return code;
				}
			}

			// The tab is initialized and then every slot gets a fresh empty item and the EMPTY
			// state. Slots beyond the last record, and slots skipped by the fusion or advance
			// filter, stay empty.
			InventoryDataHandler.Instance.InitializeMaterialTab();
            for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
            {
                // A new MaterialItem per slot, not an edit of the old one, matters because
                // EquipmentSlot and Bonus_ID are written below only when the record carries them.
                // Without the reset, a slot could keep those values from an earlier load.
                InventoryDataHandler.Instance.MaterialInventorySlot[i].
                    MaterialItemData = new MaterialItem(string.Empty, 0, string.Empty, 0, 0f, 0, 0, 0, 0, 0);
                InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState = InventorySlot.SlotState.EMPTY;
            }
            bool isFusionActive = InventoryDataHandler.Instance.IsFusionActive;
            bool isAdvanceActive = InventoryDataHandler.Instance.IsAdvanceActive;
            // Next free slot for the fusion and advance modes. It grows only when a record passes
            // the type filter, so kept records have no gaps between them. Example: records with
            // types 5, 18, 7 and 22 in fusion mode put the 18 into slot 0 and the 22 into slot 1.
            int __materialFusion_i_0 = 0;
            // Records are read in server order. In normal mode record i is written to slot i, so
            // the record list must not be longer than MaterialInventorySlot.
            for (int i = 0; i < data["Material_Inventory"]["MaterialInventoryData"].Count; i++)
            {
                JSONNode materialData = data["Material_Inventory"]["MaterialInventoryData"][i];
                // The flag is read once before the loop, so every record in the same response
                // goes through the same branch.
                if (isFusionActive == true)
                {
                    // Clearing the handler flag makes fusion mode last for one load only: the next
                    // call fills in normal mode unless the flag is set again. With an empty record
                    // list the loop body never runs and the flag stays set.
                    InventoryDataHandler.Instance.IsFusionActive = false;
                    // Runs only for the first record, so the tab is initialized a second time once
                    // per response in this mode.
                    if (i == 0)
                    {
                        InventoryDataHandler.Instance.InitializeMaterialTab();
                    }

                    int MaterialTypeID = materialData["Material_TypeID"].AsInt;
                    // Records whose type is not listed fall out of the switch without taking a
                    // slot or moving the packing counter.
                    switch (MaterialTypeID)
                    {
                        case 18:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                            //INSERT INTO UI
                            InventorySlot tempMaterialInventorySlotForFusion = InventoryDataHandler.Instance.MaterialInventorySlot[__materialFusion_i_0];
                            tempMaterialInventorySlotForFusion.InventorySlotState = InventorySlot.SlotState.FULL;
                            // ToString on a SimpleJSON string node gives its plain text, without
                            // the JSON quotes.
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialName = materialData["Material"].ToString();
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialDescription = materialData["Desc"].ToString();
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialSellPrice = materialData["Sell_Price"].AsInt;
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialCount = materialData["Count"].AsInt;

                            // These two fields keep the zero from the reset above when the record
                            // has no such key. The other fields are read without a check.
                            if (materialData["EquipmentSlot"] != null) /*equipmentSlot*/
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.equipmentSlot = materialData["EquipmentSlot"].AsInt;
                            }
                            if (materialData["Bonus_ID"] != null)
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.bonus_ID = materialData["Bonus_ID"].AsInt;
                            }
                            tempMaterialInventorySlotForFusion.MaterialItemData.bonus_rate = materialData["Bonus_Rate"].AsFloat;

                            tempMaterialInventorySlotForFusion.MaterialItemData.itemID = materialData["Inventory_ID"].AsInt;
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialType_ID = materialData["Material_TypeID"].AsInt;

                            if (tempMaterialInventorySlotForFusion.MaterialItemData.materialType_ID == 21)
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.materialCount = 1;
                            }
                            tempMaterialInventorySlotForFusion.MaterialItemData.material_EquipmentID = materialData["Material_EquipmentID"].AsInt;

                            // The counter moves only after a slot is filled, so it always equals
                            // the number of records kept so far.
                            __materialFusion_i_0++;

                            break;
                    }
                }
                else if (isAdvanceActive == true)
                {
                    // As in fusion mode, clearing the flag here limits advance mode to this one
                    // load.
                    InventoryDataHandler.Instance.IsAdvanceActive = false;
                    if (i == 0)
                    {
                        InventoryDataHandler.Instance.InitializeMaterialTab();
                    }

                    int MaterialTypeID = materialData["Material_TypeID"].AsInt;
                    // Advance mode keeps a different set of type IDs. Type 18 is kept by both
                    // modes.
                    switch (MaterialTypeID)
                    {
                        case 10:
                        case 18:
                        case 20:
                            //INSERT INTO UI
                            InventorySlot tempMaterialInventorySlotForFusion = InventoryDataHandler.Instance.MaterialInventorySlot[__materialFusion_i_0];
                            tempMaterialInventorySlotForFusion.InventorySlotState = InventorySlot.SlotState.FULL;
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialName = materialData["Material"].ToString();
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialDescription = materialData["Desc"].ToString();
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialSellPrice = materialData["Sell_Price"].AsInt;
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialCount = materialData["Count"].AsInt;

                            if (materialData["EquipmentSlot"] != null) /*equipmentSlot*/
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.equipmentSlot = materialData["EquipmentSlot"].AsInt;
                            }
                            if (materialData["Bonus_ID"] != null)
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.bonus_ID = materialData["Bonus_ID"].AsInt;
                            }
                            tempMaterialInventorySlotForFusion.MaterialItemData.bonus_rate = materialData["Bonus_Rate"].AsFloat;

                            tempMaterialInventorySlotForFusion.MaterialItemData.itemID = materialData["Inventory_ID"].AsInt;
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialType_ID = materialData["Material_TypeID"].AsInt;

                            if (tempMaterialInventorySlotForFusion.MaterialItemData.materialType_ID == 21)
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.materialCount = 1;
                            }
                            tempMaterialInventorySlotForFusion.MaterialItemData.material_EquipmentID = materialData["Material_EquipmentID"].AsInt;

                            __materialFusion_i_0++;

                            break;
                    }
                }
                else
                {
                    //INSERT INTO UI //Original Type
                    InventorySlot tempMaterialInventorySlot = InventoryDataHandler.Instance.MaterialInventorySlot[i];
                    tempMaterialInventorySlot.InventorySlotState = InventorySlot.SlotState.FULL;
                    tempMaterialInventorySlot.MaterialItemData.materialName = materialData["Material"].ToString();
                    tempMaterialInventorySlot.MaterialItemData.materialDescription = materialData["Desc"].ToString();
                    tempMaterialInventorySlot.MaterialItemData.materialSellPrice = materialData["Sell_Price"].AsInt;
                    tempMaterialInventorySlot.MaterialItemData.materialCount = materialData["Count"].AsInt;

                    if (materialData["EquipmentSlot"] != null) /*equipmentSlot*/
                    {
                        tempMaterialInventorySlot.MaterialItemData.equipmentSlot = materialData["EquipmentSlot"].AsInt;
                    }
                    if (materialData["Bonus_ID"] != null)
                    {
                        tempMaterialInventorySlot.MaterialItemData.bonus_ID = materialData["Bonus_ID"].AsInt;
                    }
                    tempMaterialInventorySlot.MaterialItemData.bonus_rate = materialData["Bonus_Rate"].AsFloat;

                    tempMaterialInventorySlot.MaterialItemData.itemID = materialData["Inventory_ID"].AsInt;
                    tempMaterialInventorySlot.MaterialItemData.materialType_ID = materialData["Material_TypeID"].AsInt;

                    // A type 21 record always shows a count of 1. The check comes after Count and
                    // after materialType_ID are stored, so it overrides the server's Count.
                    if (tempMaterialInventorySlot.MaterialItemData.materialType_ID == 21)
                    {
                        tempMaterialInventorySlot.MaterialItemData.materialCount = 1;
                    }
                    tempMaterialInventorySlot.MaterialItemData.material_EquipmentID = materialData["Material_EquipmentID"].AsInt;

                    //Stardust Total Calculate--
                    if (InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals("Stardust"))
                    {
                        GameInformation.PlayerStardust += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
                    }
                }
            }

			// Set only when parsing has run. An early return on a retCode below 1 leaves the flag
			// as it was.
			InventoryDataHandler.Instance.FirstLoadMaterial = true;
            
            return code;
        }
        #endregion

        #region Costume

        /// <summary>
        /// Reads data["ArmorCostumeInventory"]. Record i of CostumeInventoryData becomes a new
        /// ArmorItem in costume slot i. Bonus values from CostumeInventoryBonusData are joined to
        /// each costume by matching ArmorID. The retCode rule is the same as in MaterialSetting.
        /// </summary>
        public override int CostumeSetting(JSONNode data, bool checkRetCode = true)
		{
			int code = 1;

			if (checkRetCode)
			{
				code = data["ArmorCostumeInventory"]["retCode"].AsInt;
				if (code < 1) 
				{
                    return code;
				}
			}

            InventoryDataHandler.Instance.InitializeArmorCostume();
            // Only the first Costum_UnlockInventory_Count slots are set to EMPTY here. Slots past
            // that count keep whatever state InitializeArmorCostume leaves them in.
            for (int i = 0; i < GameInformation.Costum_UnlockInventory_Count; i++)
            {
                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InventorySlotState = InventorySlot.SlotState.EMPTY;
            }
            // Record i goes to slot i with no bound on the slot list, so the record count must fit
            // the costume slots.
            for (int i = 0; i < data["ArmorCostumeInventory"]["CostumeInventoryData"].Count; i++)
            {
                JSONNode costumeData = data["ArmorCostumeInventory"]["CostumeInventoryData"][i];
                // Starts from a blank ArmorItem built with the long constructor. Only the fields
                // assigned below come from the record, and every other field keeps these defaults.
                ArmorItem tempItemData = new ArmorItem(ArmorItem.ItemType.EMPTY, ArmorItem.ItemStatus.EMPTY,
                                                            ArmorItem.ItemGrade.EMPTY, ArmorItem.ItemIdentification.EMPTY,
                                                            string.Empty, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, string.Empty,
                                                        string.Empty, string.Empty, string.Empty, string.Empty,
                                                        0f, 0f, 0f, 0f, 0f, string.Empty, string.Empty, 0f,
                                                        string.Empty, string.Empty,
                                                        0f, string.Empty, string.Empty, 0f, string.Empty, string.Empty, 0f, 0, 0, string.Empty, 0,
                                                        string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty,
                                                        0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty,
                                                        0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty,
                                                        0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty,
                                                        0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, string.Empty,
                                                        0, string.Empty, string.Empty, 0, 0f, "LOCKED", 0, 0, 0f, 0f, 0f);

                // The slot is marked FULL before its data exists. The item is handed over at the
                // end of this iteration, through InitializeArmorItemData.
                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InventorySlotState = InventorySlot.SlotState.FULL;
                tempItemData.itemName = costumeData["Armor"].ToString();
                tempItemData.itemPrice = costumeData["Price"].AsInt;

                // A Status other than the two listed leaves the EMPTY status set by the
                // constructor.
                switch (costumeData["Status"].ToString())
                {
                    case "EQUIPPED":
                        tempItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                        break;
                    case "UNEQUIPPED":
                        tempItemData.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
                        break;
                }

                // An ArmorEquipmentType other than the four listed leaves itemType EMPTY.
                switch (costumeData["ArmorEquipmentType"].ToString())
                {
                    case "GAUNTLET":
                        tempItemData.itemType = ArmorItem.ItemType.GAUNTLET;
                        break;
                    case "PANTS":
                        tempItemData.itemType = ArmorItem.ItemType.PANTS;
                        break;
                    case "SHIRT":
                        tempItemData.itemType = ArmorItem.ItemType.SHIRT;
                        break;
                    case "SHOES":
                        tempItemData.itemType = ArmorItem.ItemType.SHOES;
                        break;
                }

                tempItemData.expGiven = costumeData["ExpRate"].AsInt;
                tempItemData.defValue = costumeData["Defense"].AsInt;
                // Must stay after defValue is read, because the formula takes the defense just set
                // as an input.
                tempItemData.nextDefValue = GameFormulas.Instance.ArmorUpgradeDef(tempItemData.requiredLevel, tempItemData.defValue);
                tempItemData.itemID = costumeData["ArmorID"].AsInt;

                // The whole bonus list is scanned for every costume, so the cost is costumes times
                // bonuses. A costume can gain several bonuses, and a later entry of the same type
                // overwrites an earlier one. Example: entries (ArmorID 7, type 1, 0.05) and (7, 3,
                // 120) give costume 7 a DamageBonus of 0.05 and an hPBonus of 120.
                for (int i_C = 0; i_C < data["ArmorCostumeInventory"]["CostumeInventoryBonusData"].Count; i_C++)
                {
                    int tempArmorID_C = data["ArmorCostumeInventory"]["CostumeInventoryBonusData"][i_C]["ArmorID"].AsInt;

                    if(tempArmorID_C.Equals(costumeData["ArmorID"].AsInt))
                    {
                        int bonusValueTypeID = data["ArmorCostumeInventory"]["CostumeInventoryBonusData"][i_C]["BonusValueType"].AsInt;
                        // BonusValueType 1 to 4 map to the damage, defense, HP and MP bonuses. Any
                        // other type is ignored.
                        switch(bonusValueTypeID)
                        {
                            case 1:
                                tempItemData.DamageBonus = data["ArmorCostumeInventory"]["CostumeInventoryBonusData"][i_C]["BonusValue"].AsFloat;
                                break;
                            case 2:
                                tempItemData.DefenseBonus = data["ArmorCostumeInventory"]["CostumeInventoryBonusData"][i_C]["BonusValue"].AsFloat;
                                break;
                            case 3:
                                tempItemData.hPBonus = data["ArmorCostumeInventory"]["CostumeInventoryBonusData"][i_C]["BonusValue"].AsFloat;
                                break;
                            case 4:
                                tempItemData.mPBonus = data["ArmorCostumeInventory"]["CostumeInventoryBonusData"][i_C]["BonusValue"].AsFloat;
                                break;
                        }
                    }
                }

                // Character_ID 1 gives MAN and 2 gives WOMAN. Any other value, including a missing
                // one read as 0, gives NONE.
                switch(costumeData["Character_ID"].AsInt)
                {
                    case 1:
                        tempItemData.genderType = ArmorItem.GenderType.MAN;
                        break;
                    case 2:
                        tempItemData.genderType = ArmorItem.GenderType.WOMAN;
                        break;
                    default:
                        tempItemData.genderType = ArmorItem.GenderType.NONE;
                        break;
                }

                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InitializeArmorItemData(tempItemData);
            }
            // Set only on the success path, as in the other Setting methods.
            InventoryDataHandler.Instance.FirstLoadArmorCostume = true;
            
            return code;
        }
		#endregion

		#region Weapon, Armor, Item, Accessory

		/// <summary>
		/// Rebuilds the weapon slots from the "Weapon_Inventory" node (WeaponInventoryData, one record
		/// per weapon, and WeaponGemstoneData, one record per socketed gem). Same retCode rule as
		/// MaterialSetting.
		/// </summary>
		public override int WeaponSetting(JSONNode data, bool checkRetCode = true)
		{
			int code = 1;

			if (checkRetCode)
			{
				code = data["Weapon_Inventory"]["retCode"].AsInt;
				if (code < 1)
				{
					return code;
				}
			}

			InventoryDataHandler.Instance.InitializeWeaponTab();
			// Stops at whichever list is shorter, the records or the slots. Extra records are
			// dropped instead of indexing past the slot list.
			for (int i = 0; i < data["Weapon_Inventory"]["WeaponInventoryData"].Count && i < InventoryDataHandler.Instance.WeaponInventorySlot.Count; i++)
			{
				InventoryDataHandler.Instance.WeaponInventorySlot[i].InventorySlotState = InventorySlot.SlotState.FULL;
				InventoryDataHandler.Instance.WeaponInventorySlot[i].InitializeWeaponItemData(ReadWeaponItem(data["Weapon_Inventory"]["WeaponInventoryData"][i]));
			}

			// Gems are applied only after every weapon is in place, because each gem finds its
			// weapon by inventory id among the filled slots.
			for (int i = 0; i < data["Weapon_Inventory"]["WeaponGemstoneData"].Count; i++)
			{
				JSONNode gem = data["Weapon_Inventory"]["WeaponGemstoneData"][i];
				// A gem's InventoryID is matched against the weapon's itemID. Slots without weapon
				// data are skipped, and a gem whose weapon is not found is dropped.
				InventorySlot slot = InventoryDataHandler.Instance.WeaponInventorySlot.Find(x => x.WeaponItemData != null && x.WeaponItemData.itemID == gem["InventoryID"].AsInt);
				if (slot != null)
				{
					// Bonus_Name is read as an integer attribute id. SetWeaponGemstone uses it to
					// decide which weapon stat the gem also sets.
					SetWeaponGemstone(slot.WeaponItemData, gem["OnEquipment_Slot"].AsInt, gem["Gemstone_InventoryID"].AsInt, gem["Gemstone_Name"].ToString(), gem["Bonus_Name"].AsInt, gem["Bonus_Stat_Value"].AsFloat, gem["Upgrade_Value"].AsInt);
				}
			}

			InventoryDataHandler.Instance.FirstLoadWeapon = true;

			return code;
		}

		/// <summary>
		/// Rebuilds the armor slots from the "Armor_Inventory" node (ArmorInventoryData and
		/// ArmorGemstoneData), as WeaponSetting does for weapons.
		/// </summary>
		public override int ArmorSetting(JSONNode data, bool checkRetCode = true)
		{
			int code = 1;

			if (checkRetCode)
			{
				code = data["Armor_Inventory"]["retCode"].AsInt;
				if (code < 1)
				{
					return code;
				}
			}

			InventoryDataHandler.Instance.InitializeArmorTab();
			// Capped by both the record count and the armor slot count, so extra records are
			// dropped.
			for (int i = 0; i < data["Armor_Inventory"]["ArmorInventoryData"].Count && i < InventoryDataHandler.Instance.ArmorInventorySlot.Count; i++)
			{
				InventoryDataHandler.Instance.ArmorInventorySlot[i].InventorySlotState = InventorySlot.SlotState.FULL;
				InventoryDataHandler.Instance.ArmorInventorySlot[i].InitializeArmorItemData(ReadArmorItem(data["Armor_Inventory"]["ArmorInventoryData"][i]));
			}

			// Runs after all armor is placed so that each gem can find its owner by itemID.
			for (int i = 0; i < data["Armor_Inventory"]["ArmorGemstoneData"].Count; i++)
			{
				JSONNode gem = data["Armor_Inventory"]["ArmorGemstoneData"][i];
				// A gem whose InventoryID matches no filled armor slot is skipped.
				InventorySlot slot = InventoryDataHandler.Instance.ArmorInventorySlot.Find(x => x.ArmorItemData != null && x.ArmorItemData.itemID == gem["InventoryID"].AsInt);
				if (slot != null)
				{
					SetArmorGemstone(slot.ArmorItemData, gem["OnEquipment_Slot"].AsInt, gem["Gemstone_InventoryID"].AsInt, gem["Gemstone_Name"].ToString(), gem["Bonus_Name"].AsInt, gem["Bonus_Stat_Value"].AsFloat, gem["Upgrade_Value"].AsInt);
				}
			}

			InventoryDataHandler.Instance.FirstLoadArmor = true;

			return code;
		}

		/// <summary>
		/// Rebuilds the item (consumable) slots from the "Item_Inventory" node, and the gold, gems
		/// and stamina when the node carries them. Equipped potions stay marked EQUIPPED.
		/// </summary>
		public override int ItemSetting(JSONNode data, bool checkRetCode = true)
		{
			int code = 1;

			if (checkRetCode)
			{
				code = data["Item_Inventory"]["retCode"].AsInt;
				if (code < 1)
				{
					return code;
				}
			}

			JSONNode inventory = data["Item_Inventory"];
			// Gold, gems and stamina are overwritten only when the node carries them. An answer
			// without them keeps the current totals.
			if (inventory["Gold"] != null)
			{
				GameInformation.PlayerGold = inventory["Gold"].AsInt;
			}
			if (inventory["Gem"] != null)
			{
				GameInformation.PlayerGem = inventory["Gem"].AsInt;
			}
			if (inventory["Stamina"] != null)
			{
				GameInformation.PlayerStamina = inventory["Stamina"].AsInt;
			}

			// The tab is cleared and then all records are passed to AddItem in one array sized
			// from the record count. An empty list passes an empty array.
			InventoryDataHandler.Instance.InitializeItemsTab();
			Item[] items = new Item[inventory["ItemInventoryData"].Count];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = ReadItem(inventory["ItemInventoryData"][i]);
			}
			InventoryDataHandler.Instance.AddItem(items);

			// After the rebuild, each of the two potion slots that holds an EQUIPPED potion marks
			// the inventory item with the same itemID as EQUIPPED as well. This only ever sets
			// EQUIPPED and never clears it, so the potion slots win over the record's own Status.
			PotionSlot[] potionSlots = { EquipmentDataHandlerVer2.Instance.PotionSlotOne, EquipmentDataHandlerVer2.Instance.PotionSlotTwo };
			foreach (PotionSlot potionSlot in potionSlots)
			{
				if (potionSlot != null && potionSlot.ItemData != null && potionSlot.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
				{
					// Matches by itemID, and item slots without data are skipped. If the equipped
					// potion is no longer in the answer, nothing is marked.
					InventorySlot itemSlot = InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData != null && x.ItemData.itemID == potionSlot.ItemData.itemID);
					if (itemSlot != null)
					{
						itemSlot.ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
					}
				}
			}

			InventoryDataHandler.Instance.FirstLoadItem = true;

			return code;
		}

		/// <summary>
		/// Rebuilds the accessory slots from the "Accessory_Inventory" node. Accessories a companion
		/// wears (Status "CEQUIPPED") are left out; the rest are sorted as the accessory screen
		/// shows them (equipped first, then by type and grade) and given their new slot index.
		/// </summary>
		public override int AccessorySetting(JSONNode data, bool checkRetCode = true)
		{
			int code = 1;

			if (checkRetCode)
			{
				code = data["Accessory_Inventory"]["retCode"].AsInt;
				if (code < 1)
				{
					return code;
				}
			}

			// The slot array is set to null before InitializeAccessoryTab. The loop below reads
			// accessoryItemSlot.Length, so that call has to create the array again.
			InventoryDataHandler.Instance.accessoryItemSlot = null;
			InventoryDataHandler.Instance.InitializeAccessoryTab();

			List<AccessoryItem> accessories = new List<AccessoryItem>();
			for (int i = 0; i < data["Accessory_Inventory"]["AccessoryInventoryData"].Count; i++)
			{
				JSONNode accessoryData = data["Accessory_Inventory"]["AccessoryInventoryData"][i];
				// Skipped records take no slot, so the slot indices given below count only the
				// kept accessories.
				if (accessoryData["Status"].ToString() == "CEQUIPPED")
				{
					continue;
				}
				AccessoryItem accessory = ReadAccessoryItem(accessoryData);
				// The sprite is looked up by ItemName in the item bundle, using the current item
				// bundle version, while each record is read.
				accessory.Itemsprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.itemItemBundleURL, GameInformation.itemItemBundleVersion, accessory.ItemName);
				accessories.Add(accessory);
			}

			// The screen's static list is replaced, not appended to, so afterwards it holds only
			// this answer's accessories.
			InventorySystemScreen.accessoryItems.Clear();
			InventorySystemScreen.accessoryItems.AddRange(accessories);
			// If exactly one of the two is EQUIPPED, that one comes first. Otherwise the lower
			// AccessoryType comes first. Within one type, type 0 compares as equal and other types
			// put the higher Grade first. Example: (EQUIPPED, type 2, grade 1), (EMPTY, type 1,
			// grade 3) and (EMPTY, type 1, grade 5) end up in the order equipped, grade 5, grade
			// 3. List.Sort is not stable, so items that compare equal can change order between
			// loads.
			InventorySystemScreen.accessoryItems.Sort((AccessoryItem A, AccessoryItem B) => ((A.Status == AccessoryItem.ItemStatus.EQUIPPED) != (B.Status == AccessoryItem.ItemStatus.EQUIPPED)) ? ((B.Status == AccessoryItem.ItemStatus.EQUIPPED) ? 1 : -1) : ((A.AccessoryType != B.AccessoryType) ? A.AccessoryType.CompareTo(B.AccessoryType) : ((A.AccessoryType == 0) ? 0 : ((int)B.Grade).CompareTo((int)A.Grade))));

			// Copies the sorted items into the slot array up to its length, and items beyond it
			// stay only in the screen list. SlotIndex records each item's position after sorting.
			for (int i = 0; i < InventorySystemScreen.accessoryItems.Count && i < InventoryDataHandler.Instance.accessoryItemSlot.Length; i++)
			{
				InventoryDataHandler.Instance.accessoryItemSlot[i] = InventorySystemScreen.accessoryItems[i];
				InventoryDataHandler.Instance.accessoryItemSlot[i].SlotIndex = i;
			}

			InventoryDataHandler.Instance.FirstLoadAccessory = true;

			return code;
		}

		/*
		 * One record of each kind, as the inventory, item box, market and companion answers send
		 * it (the field names of the equipped-items and companion answers).
		 */

		internal static WeaponItem ReadWeaponItem(JSONNode n)
		{
			// Builds a WeaponItem from one record, without gems. Enum.TryParse matches the Status
			// and Star_Grade text by enum name. On a failed parse the out field gets the enum's
			// zero value, not the value it had before.
			WeaponItem item = new WeaponItem();
			item.itemID = n["InventoryID"].AsInt;
			item.itemName = n["Equipment_Name"].ToString();
			item.itemPrice = n["Sell_Price"].AsInt;
			Enum.TryParse(n["Status"].ToString(), out item.itemStatus);
			Enum.TryParse(n["Star_Grade"].ToString(), out item.itemGrade);
			item.requiredLevel = n["Required_Level"].AsInt;
			item.itemUpgradeLevel = n["Upgrade_Level"].AsInt;
			item.itemMaxUpgradeLevel = n["Max_Upgrade_Level"].AsInt;
			item.currentExp = n["Current_Exp"].AsInt;
			item.requiredExp = n["Required_Exp"].AsInt;
			item.expGiven = n["Exp_Rate"].AsInt;
			item.attackMinValue = n["Attack_Min"].AsInt;
			item.attackMaxValue = n["Attack_Max"].AsInt;
			item.maxGemstoneSlot = n["Max_Gemstone_Slot"].AsInt;
			item.currentGemstoneSlot = n["Current_Gemstone_Slot"].AsInt;
			// The unlocked sockets (1 to currentGemstoneSlot) are open; gems then fill them.
			if (item.currentGemstoneSlot >= 1) item.gemstoneStatus_One = openSlot;
			if (item.currentGemstoneSlot >= 2) item.gemstoneStatus_Two = openSlot;
			if (item.currentGemstoneSlot >= 3) item.gemstoneStatus_Three = openSlot;
			if (item.currentGemstoneSlot >= 4) item.gemstoneStatus_Four = openSlot;
			if (item.currentGemstoneSlot >= 5) item.gemstoneStatus_Five = openSlot;
			if (item.currentGemstoneSlot >= 6) item.gemstoneStatus_Six = openSlot;
			return item;
		}

		/// <summary>
		/// Builds an ArmorItem from one record, without gems. EquipmentType is matched by enum
		/// name, like Status and Star_Grade. Character_ID maps to a gender as it does in
		/// CostumeSetting.
		/// </summary>
		internal static ArmorItem ReadArmorItem(JSONNode n)
		{
			ArmorItem item = new ArmorItem();
			item.itemID = n["InventoryID"].AsInt;
			item.itemName = n["Equipment_Name"].ToString();
			item.itemPrice = n["Sell_Price"].AsInt;
			Enum.TryParse(n["Status"].ToString(), out item.itemStatus);
			Enum.TryParse(n["Star_Grade"].ToString(), out item.itemGrade);
			Enum.TryParse(n["EquipmentType"].ToString(), out item.itemType);
			switch (n["Character_ID"].AsInt)
			{
				case 1:
					item.genderType = ArmorItem.GenderType.MAN;
					break;
				case 2:
					item.genderType = ArmorItem.GenderType.WOMAN;
					break;
				default:
					item.genderType = ArmorItem.GenderType.NONE;
					break;
			}
			item.requiredLevel = n["Required_Level"].AsInt;
			item.itemUpgradeLevel = n["Upgrade_Level"].AsInt;
			item.itemMaxUpgradeLevel = n["Max_Upgrade_Level"].AsInt;
			item.currentExp = n["Current_Exp"].AsInt;
			item.requiredExp = n["Required_Exp"].AsInt;
			item.expGiven = n["Exp_Rate"].AsInt;
			item.defValue = n["Defense"].AsInt;
			// Must stay after requiredLevel and defValue are read, because the formula takes both
			// as inputs.
			item.nextDefValue = GameFormulas.Instance.ArmorUpgradeDef(item.requiredLevel, item.defValue);
			item.maxGemstoneSlot = n["Max_Gemstone_Slot"].AsInt;
			item.currentGemstoneSlot = n["Current_Gemstone_Slot"].AsInt;
			// Opens sockets 1 to currentGemstoneSlot, as ReadWeaponItem does. A value of 0 or less
			// leaves every socket at its default.
			if (item.currentGemstoneSlot >= 1) item.gemstoneStatus_One = openSlot;
			if (item.currentGemstoneSlot >= 2) item.gemstoneStatus_Two = openSlot;
			if (item.currentGemstoneSlot >= 3) item.gemstoneStatus_Three = openSlot;
			if (item.currentGemstoneSlot >= 4) item.gemstoneStatus_Four = openSlot;
			if (item.currentGemstoneSlot >= 5) item.gemstoneStatus_Five = openSlot;
			if (item.currentGemstoneSlot >= 6) item.gemstoneStatus_Six = openSlot;
			return item;
		}

		/// <summary>
		/// Puts one gem (socket 1 to 6, gem id, name, bonus id and value, upgrade value) into its
		/// socket, as the equipped-items answer does.
		/// </summary>
		internal static void SetWeaponGemstone(WeaponItem item, int socket, int gemID, string name, int attrbID, float stat, int upgradeValue)
		{
			// Attribute 2 copies the gem's stat into the weapon's hitRate and attribute 3 into
			// critRate. This is an assignment, not a sum, so with several such gems the last one
			// applied wins.
			switch (attrbID)
			{
				case 2:
					item.hitRate = stat;
					break;
				case 3:
					item.critRate = stat;
					break;
			}
			// A socket number outside 1 to 6 changes no socket field, but the hitRate or critRate
			// update above has already been made.
			switch (socket)
			{
				case 1:
					item.gemstoneStatus_One = fullSlot; item.gemstoneID_One = gemID; item.gemstoneName_One = name;
					item.gemstoneAttrbID_One = attrbID; item.gemstoneAttrbStat_One = stat; item.gemstoneUpgradeValue_One = upgradeValue;
					break;
				case 2:
					item.gemstoneStatus_Two = fullSlot; item.gemstoneID_Two = gemID; item.gemstoneName_Two = name;
					item.gemstoneAttrbID_Two = attrbID; item.gemstoneAttrbStat_Two = stat; item.gemstoneUpgradeValue_Two = upgradeValue;
					break;
				case 3:
					item.gemstoneStatus_Three = fullSlot; item.gemstoneID_Three = gemID; item.gemstoneName_Three = name;
					item.gemstoneAttrbID_Three = attrbID; item.gemstoneAttrbStat_Three = stat; item.gemstoneUpgradeValue_Three = upgradeValue;
					break;
				case 4:
					item.gemstoneStatus_Four = fullSlot; item.gemstoneID_Four = gemID; item.gemstoneName_Four = name;
					item.gemstoneAttrbID_Four = attrbID; item.gemstoneAttrbStat_Four = stat; item.gemstoneUpgradeValue_Four = upgradeValue;
					break;
				case 5:
					item.gemstoneStatus_Five = fullSlot; item.gemstoneID_Five = gemID; item.gemstoneName_Five = name;
					item.gemstoneAttrbID_Five = attrbID; item.gemstoneAttrbStat_Five = stat; item.gemstoneUpgradeValue_Five = upgradeValue;
					break;
				case 6:
					item.gemstoneStatus_Six = fullSlot; item.gemstoneID_Six = gemID; item.gemstoneName_Six = name;
					item.gemstoneAttrbID_Six = attrbID; item.gemstoneAttrbStat_Six = stat; item.gemstoneUpgradeValue_Six = upgradeValue;
					break;
			}
		}

		internal static void SetArmorGemstone(ArmorItem item, int socket, int gemID, string name, int attrbID, float stat, int upgradeValue)
		{
			// For armor only attribute 2 sets an item stat (hitRate), again by assignment, so the
			// last matching gem wins.
			if (attrbID == 2)
			{
				item.hitRate = stat;
			}
			// Socket 1 to 6 selects the group of six fields to fill and marks it full. Any other
			// number leaves the sockets unchanged.
			switch (socket)
			{
				case 1:
					item.gemstoneStatus_One = fullSlot; item.gemstoneID_One = gemID; item.gemstoneName_One = name;
					item.gemstoneAttrbID_One = attrbID; item.gemstoneAttrbStat_One = stat; item.gemstoneUpgradeValue_One = upgradeValue;
					break;
				case 2:
					item.gemstoneStatus_Two = fullSlot; item.gemstoneID_Two = gemID; item.gemstoneName_Two = name;
					item.gemstoneAttrbID_Two = attrbID; item.gemstoneAttrbStat_Two = stat; item.gemstoneUpgradeValue_Two = upgradeValue;
					break;
				case 3:
					item.gemstoneStatus_Three = fullSlot; item.gemstoneID_Three = gemID; item.gemstoneName_Three = name;
					item.gemstoneAttrbID_Three = attrbID; item.gemstoneAttrbStat_Three = stat; item.gemstoneUpgradeValue_Three = upgradeValue;
					break;
				case 4:
					item.gemstoneStatus_Four = fullSlot; item.gemstoneID_Four = gemID; item.gemstoneName_Four = name;
					item.gemstoneAttrbID_Four = attrbID; item.gemstoneAttrbStat_Four = stat; item.gemstoneUpgradeValue_Four = upgradeValue;
					break;
				case 5:
					item.gemstoneStatus_Five = fullSlot; item.gemstoneID_Five = gemID; item.gemstoneName_Five = name;
					item.gemstoneAttrbID_Five = attrbID; item.gemstoneAttrbStat_Five = stat; item.gemstoneUpgradeValue_Five = upgradeValue;
					break;
				case 6:
					item.gemstoneStatus_Six = fullSlot; item.gemstoneID_Six = gemID; item.gemstoneName_Six = name;
					item.gemstoneAttrbID_Six = attrbID; item.gemstoneAttrbStat_Six = stat; item.gemstoneUpgradeValue_Six = upgradeValue;
					break;
			}
		}

		/// <summary>
		/// Builds one consumable Item. Any of the three enum names that does not match takes the
		/// enum's zero value.
		/// </summary>
		internal static Item ReadItem(JSONNode n)
		{
			Item item = new Item();
			item.itemName = n["Item"].ToString();
			item.ItemDescription = n["Desc"].ToString();
			item.itemPrice = n["Price"].AsInt;
			item.itemCount = n["Count"].AsInt;
			item.effectRate = n["Effect_Rate"].AsFloat;
			item.itemMaxCooldown = n["Max_Cooldown"].AsFloat;
			item.itemID = n["Item_ID"].AsInt;
			// The type, effect and status names are the enum names (CONSUMEABLE, HPREGEN, EQUIPPED...).
			Enum.TryParse(n["Item_Type"].ToString(), out item.itemType);
			Enum.TryParse(n["Effect_Type"].ToString(), out item.effectType);
			Enum.TryParse(n["Status"].ToString(), out item.itemStatus);
			return item;
		}

		internal static AccessoryItem ReadAccessoryItem(JSONNode n)
		{
			AccessoryItem accItem = new AccessoryItem();
			accItem.slotState = AccessoryItem.SlotState.FULL;
			// Only the exact text "EQUIPPED" gives EQUIPPED. Everything else, including
			// "CEQUIPPED", becomes EMPTY.
			accItem.Status = n["Status"].ToString() == "EQUIPPED" ? AccessoryItem.ItemStatus.EQUIPPED : AccessoryItem.ItemStatus.EMPTY;
			accItem.AccessoryType = n["Accessory_Type"].AsInt;
			accItem.InventoryID = n["InventoryAccessoryID"].AsInt;
			accItem.ItemId = n["Equipment_ID"].AsInt;
			accItem.ItemName = n["AccessoryName"].ToString();
			accItem.Sell_Price = n["Accessory_SellPrice"].AsInt;
			// The server grade starts at 0 and the enum value is one higher.
			accItem.SetGrade((AccessoryItem.AccessoryGrade)(n["Rank"].AsInt + 1));
			accItem.ItemUpgradeLevel = n["UpgradeLevel"].AsInt;
			accItem.ItemUpgradeExp = n["Current_EXP"].AsInt;
			// Any nonzero Deal value counts as true.
			accItem.Deal = n["Deal"].AsInt != 0;
			accItem.RequiredLevel = n["Required_Accessory_Level"].AsInt;
			accItem.UpgradeTryCount = n["Option_Count"].AsInt;
			// The main option is built with a final argument of true and the sub options with
			// false. Both also receive the accessory's type.
			accItem.MainOption = new AccessoryItem.AccessoryOption(n["Default_Type"].AsInt, n["Default_Amount"].AsFloat, accItem.AccessoryType, true);
			// The sub option count comes from SubOption_Count, and option w reads the keys
			// Option{w+1}_Type and Option{w+1}_Amount. Example: a count of 2 reads Option1_ and
			// Option2_. A count of 0 gives an empty array.
			accItem.SubOptions = new AccessoryItem.AccessoryOption[n["SubOption_Count"].AsInt];
			for (int w = 0; w < accItem.SubOptions.Length; w++)
			{
				accItem.SubOptions[w] = new AccessoryItem.AccessoryOption(n[string.Format("Option{0}_Type", w + 1)].AsInt, n[string.Format("Option{0}_Amount", w + 1)].AsFloat, accItem.AccessoryType, false);
			}
			return accItem;
		}

		/// <summary>
		/// The positional order must match MaterialItem's constructor: name, EquipmentSlot, Desc,
		/// Bonus_ID, Bonus_Rate, Sell_Price, Count, Inventory_ID, Material_TypeID,
		/// Material_EquipmentID. Unlike MaterialSetting, there are no null checks here and the type
		/// 21 count is not forced to 1.
		/// </summary>
		internal static MaterialItem ReadMaterialItem(JSONNode n)
		{
			MaterialItem item = new MaterialItem(n["Material"].ToString(), n["EquipmentSlot"].AsInt, n["Desc"].ToString(), n["Bonus_ID"].AsInt, n["Bonus_Rate"].AsFloat,
				n["Sell_Price"].AsInt, n["Count"].AsInt, n["Inventory_ID"].AsInt, n["Material_TypeID"].AsInt, n["Material_EquipmentID"].AsInt);
			return item;
		}

		/// <summary>
		/// One companion record, with the fields of the companion inventory answer.
		/// </summary>
		internal static void ReadPetItem(JSONNode value, PetItem item)
		{
			// A Grade text other than the six listed leaves petGrade as it was on the passed item,
			// because this switch has no default case.
			switch (value["Grade"].ToString())
			{
				case "ONESTAR": item.petGrade = PetItem.PetGrade.ONESTAR; break;
				case "TWOSTAR": item.petGrade = PetItem.PetGrade.TWOSTAR; break;
				case "THREESTAR": item.petGrade = PetItem.PetGrade.THREESTAR; break;
				case "FOURSTAR": item.petGrade = PetItem.PetGrade.FOURSTAR; break;
				case "FIVESTAR": item.petGrade = PetItem.PetGrade.FIVESTAR; break;
				case "SIXSTAR": item.petGrade = PetItem.PetGrade.SIXSTAR; break;
			}
			// Unlike the grade, an unknown PvM or PvP status is reset to EMPTY.
			switch (value["StatusPvM"].ToString())
			{
				case "UNEQUIPPED": item.petEquipStatusPVE = PetItem.PetEquipStatusPVE.UNEQUIPPED; break;
				case "EQUIPPED": item.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EQUIPPED; break;
				default: item.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EMPTY; break;
			}
			switch (value["StatusPvP"].ToString())
			{
				case "UNEQUIPPED": item.petEquipStatusPVP = PetItem.PetEquipStatusPVP.UNEQUIPPED; break;
				case "EQUIPPED": item.petEquipStatusPVP = PetItem.PetEquipStatusPVP.EQUIPPED; break;
				default: item.petEquipStatusPVP = PetItem.PetEquipStatusPVP.EMPTY; break;
			}
			item.petName = value["Companion"].ToString();
			item.petPrice = value["Price"].AsInt;
			item.petSkillName = value["CompanionSkill"].ToString();
			item.petSkillTime = value["CompanionSkillCooldown"].AsFloat;
			item.petSkillDamageMultiplier = value["Companion_Skill_DamageMultiplier"].AsFloat;
			item.petStrengthenLevel = value["StrengthenLevel"].AsInt;
			item.petMaxStrengthenLevel = value["MaxStrengthenLevel"].AsInt;
			item.petLevel = value["Level"].AsInt;
			item.pveRequiredEXP = value["ReqExp"].AsInt;
			item.pveCurrentEXP = value["CurExp"].AsInt;
			item.itemID = value["CompanionID"].AsInt;
			item.petAttackMin = value["AttackMin"].AsInt;
			item.petAttackMax = value["AttackMax"].AsInt;
			// Max HP and current HP both come from HP, so the companion always starts at full
			// health.
			item.petMaxHP = value["HP"].AsInt;
			item.petCurHP = value["HP"].AsInt;
			item.petDefense = value["Defense"].AsInt;
			item.petCritRate = value["CritRate"].AsFloat;
			item.petLoyalty = value["Loyalty"].AsInt;
			item.strengthenCurrentEXP = value["CurStrengthenExp"].AsFloat;
			item.strengthenRequiredEXP = value["ReqStrengthenExp"].AsFloat;
			item.strengthenEXPGiven = value["StrengthenExpRate"].AsFloat;
			item.petType = value["CompanionType"].ToString();
			item.petMovementSpeed = value["CompanionMovementSpeed"].AsFloat;
			// Any nonzero Companion_Kind means true.
			item.premiumCompanion = value["Companion_Kind"].AsInt == 0 ? false : true;
			item.petAttack1Distance = value["Companion_Attack1_Distance"].AsFloat;
			item.petAttack2Distance = value["Companion_Attack2_Distance"].AsFloat;
			item.petSkillDistance = value["Companion_Skill_Distance"].AsFloat;
			item.petMovementSpeedTimeScale = value["MS_Timescale"].AsFloat;
			item.petAttackSpeedTimeScale = value["ASPD_Timescale"].AsFloat;
			item.PetAdditionalHpToPlayer = value["Heal_HP"].AsFloat;
			item.PetAdditionalHpRegenToPlayer = value["Regen_HP"].AsFloat;
			item.PetHpRequiredToPlayer = value["Heal_HP_Req"].AsFloat;
			item.PetHpRegenRequiredToPlayer = value["Regen_HP_Req"].AsFloat;
			item.PetAdditionalMpToPlayer = value["Heal_MP"].AsFloat;
			item.PetAdditionalMpRegenToPlayer = value["Regen_MP"].AsFloat;
			item.PetMpRequiredToPlayer = value["Heal_MP_Req"].AsFloat;
			item.PetMpRegenRequiredToPlayer = value["Regen_MP_Req"].AsFloat;
			item.PetAdditionalAttackDamageToPlayer = value["Plus_Dmg"].AsFloat;
			item.PetAdditionalAttackSpeedToPlayer = value["Plus_Aspd"].AsFloat;
			item.PetAdditionalCritDamageToPlayer = value["Plus_CritD"].AsFloat;
			item.PetAdditionalCritRateToPlayer = value["Plus_CritR"].AsFloat;
			item.PetAdditionalSkillBonusDamageToPlayer = value["Plus_SkillDmge"].AsFloat;
			item.PetAdditionalHitRateToPlayer = value["Plus_HitRate"].AsFloat;
			item.PetAdditionalDefToPlayer = value["Plus_Def"].AsFloat;
			item.PetAdditionalDodgeRateToPlayer = value["Plus_Dodge"].AsFloat;
			item.PetAdditionalArmorPointsToPlayer = value["Plus_ArmorPoints"].AsFloat;
			item.PetAdditionalReturnDamageToPlayer = value["Plus_Reflect"].AsFloat;
			item.PetAdditionalPoisonToPlayer = value["Plus_PoisonDamage"].AsFloat;
			item.PetAdditionalStunToPlayer = value["Plust_Stun"].AsFloat;
			item.PetAdditionalFreezeToPlayer = value["Plus_Freeze"].AsFloat;
			item.PetSubtractDefToEnemy = value["Monster_MinusDef"].AsFloat;
			item.PetSubtractCritRateToEnemy = value["Monster_MinusCritRate"].AsFloat;
			item.PetSubtractCritDamageToEnemy = value["Monster_MinusCritDamage"].AsFloat;
			item.PetSubtractMovementSpeedToEnemy = value["Monster_MinusMS"].AsFloat;
			item.PetSubtractAttackSpeedToEnemy = value["Monster_MinusASPD"].AsFloat;
			item.PetAdditionalHpToCompanion = value["Pet_Heal"].AsFloat;
			item.PetAdditionalDefToCompanion = value["Pet_Def"].AsFloat;
			item.PetAdditionalCritRateToCompanion = value["Pet_CritRate"].AsFloat;
			item.PetAdditionalCritDamageToCompanion = value["Pet_CritDamage"].AsFloat;
			item.PetAdditionalMovementSpeedToCompanion = value["Pet_MS"].AsFloat;
			item.PetAdditionalAttackSpeedToCompanion = value["Pet_ASPD"].AsFloat;
			item.PetAdditionalHpRegenToPlayerDuration = value["HP_Regen_Skill_duration"].AsFloat;
			item.PetAdditionalMpRegenToPlayerDuration = value["MP_Regen_Skill_duration"].AsFloat;
			item.PetAdditionalAttackDamageToPlayerDuration = value["Plus_AttackDamage_duration"].AsFloat;
			item.PetAdditionalAttackSpeedToPlayerDuration = value["Plus_ASPD_duration"].AsFloat;
			item.PetAdditionalCritDamageToPlayerDuration = value["Plus_CritDamage_duration"].AsFloat;
			item.PetAdditionalCritRateToPlayerDuration = value["Plus_CritRate_duration"].AsFloat;
			item.PetAdditionalSkillBonusDamageToPlayerDuration = value["Plus_SkillDamage_duration"].AsFloat;
			item.PetAdditionalHitRateToPlayerDuration = value["Plus_HitRate_duration"].AsFloat;
			item.PetAdditionalDefToPlayerDuration = value["Plus_Def_duration"].AsFloat;
			item.PetAdditionalDodgeRateToPlayerDuration = value["Plus_Dodge_duration"].AsFloat;
			item.PetAdditionalArmorPointsToPlayerDuration = value["Plus_ArmorPoints_duration"].AsFloat;
			item.PetAdditionalReturnDamageToPlayerDuration = value["Plus_Reflect_duration"].AsFloat;
			item.PetAdditionalPoisonToPlayerDuration = value["Plus_PoisonDamage_duration"].AsFloat;
			item.PetAdditionalStunToPlayerDuration = value["Plust_Stun_duration"].AsFloat;
			item.PetAdditionalFreezeToPlayerDuration = value["Plus_Freeze_duration"].AsFloat;
			item.PetSubtractDefToEnemyDuration = value["Monster_MinusDef_duration"].AsFloat;
			item.PetSubtractCritRateToEnemyDuration = value["Monster_MinusCritRate_duration"].AsFloat;
			item.PetSubtractCritDamageToEnemyDuration = value["Monster_MinusCritDamage_duration"].AsFloat;
			item.PetSubtractMovementSpeedToEnemyDuration = value["Monster_MinusMS_duration"].AsFloat;
			item.PetSubtractAttackSpeedToEnemyDuration = value["Monster_MinusASPD_duration"].AsFloat;
			item.PetAdditionalDefToCompanionDuration = value["Pet_Plus_Def_duration"].AsFloat;
			item.PetAdditionalCritRateToCompanionDuration = value["Pet_Plus_CritRate_duration"].AsFloat;
			item.PetAdditionalCritDamageToCompanionDuration = value["Pet_Plus_CritDamage_duration"].AsFloat;
			item.PetAdditionalMovementSpeedToCompanionDuration = value["Pet_Plus_MS_duration"].AsFloat;
			item.PetAdditionalAttackSpeedToCompanionDuration = value["Pet_Plus_ASPD_duration"].AsFloat;
			// These flags are only ever set to true here, never to false. If a PetItem is reused,
			// it keeps earlier true values when the new record has 0.
			if (value["is_SelfBuff"].AsInt == 1) { item.skillBuffIncludeItself = true; }
			if (value["is_CompanionBuff"].AsInt == 1) { item.skillBuffIncludeCompanion = true; }
			if (value["is_CharacterBuff"].AsInt == 1) { item.skillBuffIncludePlayer = true; }
			if (value["is_MonsterBuff"].AsInt == 1) { item.skillDebuff = true; }
			if (value["is_SkillBuff_Follow"].AsInt == 1) { item.isBulletSkillFollowPosition = true; }
			if (value["is_AOE_Rebuff"].AsInt == 1) { item.isSkillAOEOnAndOff = true; }
			item.PetAdditionalAttackToCompanion = value["Pet_Plus_AttackDamage"].AsFloat;
			item.PetAdditionalReturnDamageToCompanion = value["Pet_Plus_Reflect"].AsFloat;
			item.PetSubtractAttackToEnemy = value["Monster_MinusAttackDamage"].AsFloat;
			item.PetAdditionalAttackToCompanionDuration = value["Pet_Plus_AttackDamage_duration"].AsFloat;
			item.PetAdditionalReturnDamageToCompanionDuration = value["Pet_Plus_Reflect_duration"].AsFloat;
			item.PetSubtractAttackToEnemyDuration = value["Monster_MinusAttackDamage_duration"].AsFloat;
			item.PetAdditionalAbsorbDamageToPlayer = value["Pet_Absorb_Player_TakenDamage"].AsFloat;
			item.PetAdditionalAbsorbDamageToPlayerDuration = value["Pet_Absorb_Player_TakenDamage_duration"].AsFloat;
			item.PetMovementSpeedLobby = value["Lobby_MovementSpeed"].AsFloat;
			item.PetMovementSpeedTimescaleLobby = value["Lobby_TimeScale_MovementSpeed"].AsFloat;
			item.petPositionIndex = value["Starting_Point"].AsInt;
		}
		#endregion
    }

	public partial class OLDInventory : Inventory_Instance
	{
		/// <summary>
		/// The JSON answers that hand inventory records to these parsers (item box, gem and equip
		/// saves) have one layout whichever back end is chosen, so they are read as renewInventory
		/// reads them.
		/// </summary>
		private static readonly renewInventory jsonReader = new renewInventory();

		/// <summary>
		/// Each JSON setter forwards to the shared reader, so both back ends fill the same handler
		/// slots and set the same FirstLoad flags.
		/// </summary>
		public override int WeaponSetting(JSONNode data, bool checkRetCode = true)
		{
			return jsonReader.WeaponSetting(data, checkRetCode);
		}

		public override int ArmorSetting(JSONNode data, bool checkRetCode = true)
		{
			return jsonReader.ArmorSetting(data, checkRetCode);
		}

		public override int AccessorySetting(JSONNode data, bool checkRetCode = true)
		{
			return jsonReader.AccessorySetting(data, checkRetCode);
		}

		public override int ItemSetting(JSONNode data, bool checkRetCode = true)
		{
			return jsonReader.ItemSetting(data, checkRetCode);
		}

		public override int MaterialSetting(JSONNode data, bool checkRetCode = true)
		{
			return jsonReader.MaterialSetting(data, checkRetCode);
		}

		public override int CostumeSetting(JSONNode data, bool checkRetCode = true)
		{
			return jsonReader.CostumeSetting(data, checkRetCode);
		}

		/// <summary>
		/// Reloads the weapon tab the way LoadArmorInventoryData reloads the armour tab: the reply
		/// is split on '-', part 0 is "weaponFlag:gemFlag", parts 2 to 15 are comma lists with one
		/// entry per weapon (each ending in a comma) and part 16 holds the gems ('#' separated
		/// lists: name, stat, socket, upgrade value, attribute id, owning weapon id, gem id).
		/// "2" and "errno" are the error replies.
		/// </summary>
		public override IEnumerator LoadWeaponInventoryData()
		{
			// The MD5 of user id, then character, then the loading screen's key is sent as
			// "codec", so that key must already be set when this runs.
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

			// Stops before showing any UI or clearing the tab while the checker has connections
			// halted.
			if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
				yield break;

			// The loading panel is shown only if it is not already active, so a retry does not
			// open a second one.
			if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
				UIScreenManager.Instance.Show("LoadingWindowPanel2");

			// The tab is cleared before the request, so it stays empty while the request is
			// waiting and after an error reply.
			InventoryDataHandler.Instance.InitializeWeaponTab();

			string loadWeaponInvent_InitData_Url = "https://www.gamestudio.example/DatabasePhp/LoadPlayerData_SP/Player_Weapon/Weapon_Inventory.php";
			WWWForm Weapon_Inventory_Form = new WWWForm();
			Weapon_Inventory_Form.AddField("idnum", GameInformation.UserIDRandNumber);
			Weapon_Inventory_Form.AddField("chargen", GameInformation.CharacterPlayer);
			Weapon_Inventory_Form.AddField("codec", code);
			WWW www_load_weaponInvent_InitData_post = new WWW(loadWeaponInvent_InitData_Url, Weapon_Inventory_Form);
			// Waits for the request to finish before reading error or text.
			yield return www_load_weaponInvent_InitData_post.Get;

			if (www_load_weaponInvent_InitData_post.error != null)
			{
				// On a transport error the coroutine starts itself again and waits for that run to
				// finish. Each new run checks the connection flags again, and those flags are what
				// ends the repeats.
				yield return CoroutineHandler.Instance.StartCoroutine(LoadWeaponInventoryData());
				yield break;
			}

			string text = www_load_weaponInvent_InitData_post.text;
			// Only these two exact replies close the loading panel and show the error panel. A
			// reply of "2" shows "Invalid Code" and "errno" shows "No Data".
			if (text.Equals("2") || text.Equals("errno"))
			{
				LoadingWindowScreen lwScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (lwScreen != null)
					lwScreen.OnBack();

				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen dScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dScreen.InitializeMessage(text.Equals("2") ? "Invalid Code" : "No Data");
				yield break;
			}

			// Splitting on '-' means no field may contain a '-'. Part 1 is never read.
			string[] Weapon_Inventory_info = text.Split('-');
			int weaponCounter = int.Parse(Weapon_Inventory_info[0].Split(':')[0]);
			int gemCounter = int.Parse(Weapon_Inventory_info[0].Split(':')[1]);

			// Only a weapon flag of 1 fills the slots. Any other value skips to the end, which
			// sets the flag with the tab left empty.
			if (weaponCounter == 1)
			{
				string[] inventory_itemname = Weapon_Inventory_info[2].Split(',');
				string[] inventory_itemGrade = Weapon_Inventory_info[3].Split(',');
				string[] inventory_itemStatus = Weapon_Inventory_info[4].Split(',');
				string[] inventory_itemReqLvl = Weapon_Inventory_info[5].Split(',');
				string[] inventory_currentUpgradeLvl = Weapon_Inventory_info[6].Split(',');
				string[] inventory_maxUpgradeLvl = Weapon_Inventory_info[7].Split(',');
				string[] item_attackMin = Weapon_Inventory_info[8].Split(',');
				string[] item_attackMax = Weapon_Inventory_info[9].Split(',');
				string[] item_currentExp = Weapon_Inventory_info[10].Split(',');
				string[] item_requiredExp = Weapon_Inventory_info[11].Split(',');
				string[] item_ExpGiven = Weapon_Inventory_info[12].Split(',');
				string[] item_id = Weapon_Inventory_info[13].Split(',');
				string[] current_gemstoneSlot = Weapon_Inventory_info[14].Split(',');
				string[] maxGemstone_slot = Weapon_Inventory_info[15].Split(',');

				// Length - 1 drops the empty entry left by the trailing comma. Example:
				// "Sword:100,Axe:50," splits into three parts and gives two weapons. The loop is
				// also capped at the slot count.
				for (int i = 0; i < inventory_itemname.Length - 1 && i < InventoryDataHandler.Instance.WeaponInventorySlot.Count; i++)
				{
					WeaponItem item = new WeaponItem();
					InventoryDataHandler.Instance.WeaponInventorySlot[i].InventorySlotState = InventorySlot.SlotState.FULL;

					// The name entry is "name:price".
					item.itemName = inventory_itemname[i].Split(':')[0];
					// int.Parse throws if the price part is missing or not a number, which ends
					// the coroutine. The fields below use TryParse and fall back to 0.
					item.itemPrice = int.Parse(inventory_itemname[i].Split(':')[1]);
					// The grade and status texts are matched by enum name. An unknown name gives
					// the enum's zero value.
					Enum.TryParse(inventory_itemGrade[i], out item.itemGrade);
					Enum.TryParse(inventory_itemStatus[i], out item.itemStatus);
					int.TryParse(inventory_itemReqLvl[i], out item.requiredLevel);
					int.TryParse(inventory_currentUpgradeLvl[i], out item.itemUpgradeLevel);
					int.TryParse(inventory_maxUpgradeLvl[i], out item.itemMaxUpgradeLevel);
					int.TryParse(item_attackMin[i], out item.attackMinValue);
					int.TryParse(item_attackMax[i], out item.attackMaxValue);
					int.TryParse(item_currentExp[i], out item.currentExp);
					int.TryParse(item_requiredExp[i], out item.requiredExp);
					int.TryParse(item_ExpGiven[i], out item.expGiven);
					int.TryParse(item_id[i], out item.itemID);
					int.TryParse(maxGemstone_slot[i], out item.maxGemstoneSlot);
					int.TryParse(current_gemstoneSlot[i], out item.currentGemstoneSlot);
					// Opens sockets 1 to currentGemstoneSlot, the same rule as ReadWeaponItem.
					if (item.currentGemstoneSlot >= 1) item.gemstoneStatus_One = openSlot;
					if (item.currentGemstoneSlot >= 2) item.gemstoneStatus_Two = openSlot;
					if (item.currentGemstoneSlot >= 3) item.gemstoneStatus_Three = openSlot;
					if (item.currentGemstoneSlot >= 4) item.gemstoneStatus_Four = openSlot;
					if (item.currentGemstoneSlot >= 5) item.gemstoneStatus_Five = openSlot;
					if (item.currentGemstoneSlot >= 6) item.gemstoneStatus_Six = openSlot;

					InventoryDataHandler.Instance.WeaponInventorySlot[i].InitializeWeaponItemData(item);
				}

				if (gemCounter == 1)
				{
					// The seven '#' parts are parallel comma lists, so gem i is column i in all of
					// them.
					string[] gemAttributes = Weapon_Inventory_info[16].Split('#');
					string[] gem_itemName = gemAttributes[0].Split(',');
					// float.Parse uses the current culture, so the decimal separator in the stat
					// text has to match it. Any entry that fails to parse throws.
					float[] gem_attrbStat = Array.ConvertAll(gemAttributes[1].Split(','), float.Parse);
					int[] gem_slot = Array.ConvertAll(gemAttributes[2].Split(','), int.Parse);
					int[] gem_upgradeVal = Array.ConvertAll(gemAttributes[3].Split(','), int.Parse);
					int[] gem_attrbID = Array.ConvertAll(gemAttributes[4].Split(','), int.Parse);
					int[] gem_InventoryID = Array.ConvertAll(gemAttributes[5].Split(','), int.Parse);
					int[] gem_id = Array.ConvertAll(gemAttributes[6].Split(','), int.Parse);

					// Unlike the weapon lists, these lists are read in full without dropping a
					// last entry. Every list must have at least as many entries as gem_itemName.
					for (int i = 0; i < gem_itemName.Length; i++)
					{
						// Matches the owning weapon id. A gem whose weapon did not load is
						// skipped.
						InventorySlot slot = InventoryDataHandler.Instance.WeaponInventorySlot.Find(o => o.WeaponItemData.itemID == gem_InventoryID[i]);
						if (slot == null)
						{
							continue;
						}
						renewInventory.SetWeaponGemstone(slot.WeaponItemData, gem_slot[i], gem_id[i], gem_itemName[i], gem_attrbID[i], gem_attrbStat[i], gem_upgradeVal[i]);
					}
				}
			}

			// Set for every reply that gets past the error checks, including a weapon flag other
			// than 1.
			InventoryDataHandler.Instance.FirstLoadWeapon = true;

			// Closes the loading panel only after the slots and gems are filled.
			LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindow != null)
				loadingWindow.OnBack();
		}
	}
}
