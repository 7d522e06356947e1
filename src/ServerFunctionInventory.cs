using SimpleJSON;
using System;
using UnityEngine;

public static partial class ServerFunction
{
	public partial class renewInventory : Inventory_Instance
	{
		#region Material

		/// <summary>
		/// Rebuilds the material slots from the "Material_Inventory" node. It returns the server
		/// retCode, or 1 when checkRetCode is false. Any code below 1 returns early and leaves the
		/// slots untouched.
		/// </summary>
		public override int MaterialSetting(JSONNode data, bool checkRetCode = true)
		{
			int code = 1;

			if (checkRetCode)
			{
				code = data["Material_Inventory"]["retCode"].AsInt;
				if (code < 1)
				{
                    return code;
				}
			}

			// Every slot is reset to an empty item and the EMPTY state before records are applied.
			// Slots past the record count therefore read as empty, not as stale data.
			InventoryDataHandler.Instance.InitializeMaterialTab();
            for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
            {
                InventoryDataHandler.Instance.MaterialInventorySlot[i].
                    MaterialItemData = new MaterialItem(string.Empty, 0, string.Empty, 0, 0f, 0, 0, 0, 0, 0);
                InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState = InventorySlot.SlotState.EMPTY;
            }
            // An empty or missing MaterialInventoryData has a Count of 0, so all slots stay empty
            // and only FirstLoadMaterial is set.
            for (int i = 0; i < data["Material_Inventory"]["MaterialInventoryData"].Count; i++)
            {
                JSONNode materialData = data["Material_Inventory"]["MaterialInventoryData"][i];
                // Only the first record sees this flag set, because it is cleared on the next
                // line, so later records in the same response go to the plain branch below.
                if (InventoryDataHandler.Instance.IsFusionActive == true)
                {
                    // The flag is cleared before the slots are filled, so the filtered view
                    // applies once per call and the next load without a fresh request shows the
                    // full inventory.
                    InventoryDataHandler.Instance.IsFusionActive = false;
                    InventoryDataHandler.Instance.InitializeMaterialTab();
                    int __materialFusion_i_0 = 0;

                    int MaterialTypeID = materialData["Material_TypeID"].AsInt;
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
                            // ToString on a SimpleJSON string node keeps the surrounding quotes,
                            // so names stored this way differ from bare strings.
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialName = materialData["Material"].ToString();
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialDescription = materialData["Desc"].ToString();
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialSellPrice = materialData["Sell_Price"].AsInt;
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialCount = materialData["Count"].AsInt;

                            // EquipmentSlot and Bonus_ID are written only when the node is
                            // present. Otherwise the slot keeps the zero set by the reset loop
                            // above.
                            if (materialData["EquipmentSlot"] != null) /*equipmentSlot*/
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.equipmentSlot = materialData["EquipmentSlot"].AsInt;
                            }
                            if (materialData["Bonus_ID"] != null)
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.bonus_ID = materialData["Bonus_ID"].AsInt;
                            }
                            tempMaterialInventorySlotForFusion.MaterialItemData.bonus_rate = materialData["Bonus_Rate"].AsFloat;

                            tempMaterialInventorySlotForFusion.MaterialItemData.itemID = materialData["Material_TypeID"].AsInt;
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialType_ID = materialData["Inventory_ID"].AsInt;

                            if (tempMaterialInventorySlotForFusion.MaterialItemData.materialType_ID == 21)
                            {
                                tempMaterialInventorySlotForFusion.MaterialItemData.materialCount = 1;
                            }
                            tempMaterialInventorySlotForFusion.MaterialItemData.material_EquipmentID = materialData["Material_EquipmentID"].AsInt;

                            __materialFusion_i_0++;

                            break;
                    }
                }
                else if (InventoryDataHandler.Instance.IsAdvanceActive == true)
                {
                    InventoryDataHandler.Instance.IsAdvanceActive = false;
                    InventoryDataHandler.Instance.InitializeMaterialTab();
                    int __materialFusion_i_0 = 0;

                    int MaterialTypeID = materialData["Material_TypeID"].AsInt;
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

                            tempMaterialInventorySlotForFusion.MaterialItemData.itemID = materialData["Material_TypeID"].AsInt;
                            tempMaterialInventorySlotForFusion.MaterialItemData.materialType_ID = materialData["Inventory_ID"].AsInt;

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

                    if (tempMaterialInventorySlot.MaterialItemData.materialType_ID == 21)
                    {
                        // A record with type 21 always counts as one, whatever Count the server
                        // sent. For example, a Count of 5 is stored as 1.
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

			// This is set even when the response held no records.
			InventoryDataHandler.Instance.FirstLoadMaterial = true;
            
            return code;
        }
        #endregion

        #region Costume

        /// <summary>
        /// Rebuilds costume armour slots from the "ArmorCostumeInventory" node. It uses the same
        /// retCode rule as MaterialSetting, where a code below 1 returns before any slot is
        /// changed.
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
            // Only the unlocked slots are marked EMPTY. The costume records below index slots by
            // position, so more records than there are slots would go past the list.
            for (int i = 0; i < GameInformation.Costum_UnlockInventory_Count; i++)
            {
                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InventorySlotState = InventorySlot.SlotState.EMPTY;
            }
            for (int i = 0; i < data["ArmorCostumeInventory"]["CostumeInventoryData"].Count; i++)
            {
                JSONNode costumeData = data["ArmorCostumeInventory"]["CostumeInventoryData"][i];
                // A fresh item is built for each record, so no field carries over from the
                // previous costume. Fields the response does not set keep these defaults,
                // including the "LOCKED" strings.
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

                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InventorySlotState = InventorySlot.SlotState.FULL;
                tempItemData.itemName = costumeData["Armor"].ToString();
                tempItemData.itemPrice = costumeData["Price"].AsInt;

                // A status other than these two, or a type other than the four below, leaves the
                // EMPTY value set by the constructor.
                switch (costumeData["Status"].ToString())
                {
                    case "EQUIPPED":
                        tempItemData.itemStatus = ArmorItem.ItemStatus.EQUIPPED;
                        break;
                    case "UNEQUIPPED":
                        tempItemData.itemStatus = ArmorItem.ItemStatus.UNEQUIPPED;
                        break;
                }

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
                // This has to run after defValue is set. requiredLevel is never read from the
                // response, so it still holds the value given in the constructor above.
                tempItemData.nextDefValue = GameFormulas.Instance.ArmorUpgradeDef(tempItemData.requiredLevel, tempItemData.defValue);
                tempItemData.itemID = costumeData["ArmorID"].AsInt;

                // Every bonus row is scanned for each costume, so the cost is costumes times bonus
                // rows. A later matching row of the same BonusValueType overwrites an earlier one,
                // and unknown types are ignored.
                for (int i_C = 0; i_C < data["ArmorCostumeInventory"]["CostumeInventoryBonusData"].Count; i_C++)
                {
                    int tempArmorID_C = data["ArmorCostumeInventory"]["CostumeInventoryBonusData"][i_C]["ArmorID"].AsInt;

                    if(tempArmorID_C.Equals(costumeData["ArmorID"].AsInt))
                    {
                        int bonusValueTypeID = data["ArmorCostumeInventory"]["CostumeInventoryBonusData"][i_C]["BonusValueType"].AsInt;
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

                // Character_ID 1 maps to MAN and 2 to WOMAN. Any other value, including a missing
                // one that AsInt reads as 0, maps to NONE.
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

                // The slot gets its data only after every field is filled, so it never sees a
                // partly built item.
                InventoryDataHandler.Instance.ArmorCostumeInventorySlot[i].InitializeArmorItemData(tempItemData);
            }
            // This marks the costume tab as loaded whatever the record count was.
            InventoryDataHandler.Instance.FirstLoadArmorCostume = true;
            
            return code;
        }
		#endregion
    }

	public partial class OLDInventory : Inventory_Instance
	{
	}
}
