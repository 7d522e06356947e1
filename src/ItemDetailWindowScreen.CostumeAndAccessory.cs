/*
 * Fills the item detail window for weapon and armor entries, and equips accessories from the
 * inventory into the necklace slot or one of two ring slots. SetUpWindowCostume reads the
 * inventory's current slot and writes the name, the equip or unequip button and the damage or
 * defense text. For armor it also writes up to four bonus rows through CheckBonusCostumeArmor, and
 * it then picks the background and icon sprites. SetUpEquipmentAccessory is a coroutine that picks
 * a target slot and hands rings off to Ring1Set or Ring2Set. Each equip path takes off the old
 * item's bonuses, saves the swap, copies the new item into both EquipmentDataHandlerVer2 and the
 * equipment screen slot, then adds the new bonuses. The fields necklace_Status and ring1slot are
 * shared across these coroutines, and ring1slot decides which ring is replaced when both are full.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class ItemDetailWindowScreen : ActiveScreen {

	/// <summary>
	/// Writes one bonus into the first free row of costumePanel, whose children 0 to 7 form four
	/// name/value label pairs (0-1, 2-3, 4-5, 6-7). A row counts as free when its name label is
	/// empty, so the labels have to be empty before a new item is shown; this method never clears
	/// them. A fifth bonus finds no free row and is dropped without notice. Example: bonusName "HP"
	/// with bonusValue 25, when the first row is already filled, goes to children 2 and 3 as "HP"
	/// and "+25%".
	/// </summary>
	void CheckBonusCostumeArmor(string bonusName,float bonusValue)
	{
			if (string.IsNullOrEmpty (costumePanel.transform.GetChild (0).GetComponent<Text> ().text)) {
				costumePanel.transform.GetChild (0).GetComponent<Text> ().text = bonusName;
				// The value is shown exactly as passed, with a plus sign and a percent sign;
				// callers pass the fraction already multiplied by 100, and no rounding happens
				// here.
				costumePanel.transform.GetChild (1).GetComponent<Text> ().text = "+"+bonusValue + "%";
			} else if (string.IsNullOrEmpty (costumePanel.transform.GetChild (2).GetComponent<Text> ().text)) {
				costumePanel.transform.GetChild (2).GetComponent<Text> ().text = bonusName;
				costumePanel.transform.GetChild (3).GetComponent<Text> ().text = "+"+bonusValue + "%";
			} else if (string.IsNullOrEmpty (costumePanel.transform.GetChild (4).GetComponent<Text> ().text)) {
				costumePanel.transform.GetChild (4).GetComponent<Text> ().text = bonusName;
				costumePanel.transform.GetChild (5).GetComponent<Text> ().text = "+"+bonusValue + "%";
			} else if (string.IsNullOrEmpty (costumePanel.transform.GetChild (6).GetComponent<Text> ().text)) {
				costumePanel.transform.GetChild (6).GetComponent<Text> ().text = bonusName;
				costumePanel.transform.GetChild (7).GetComponent<Text> ().text = "+"+bonusValue + "%";
			}
	}

	/// <summary>
	/// Shows the detail view for the inventory's current slot, which is expected to hold weapon or
	/// armor data; weapon data wins when both are set. Both screen lookups use "as" casts, so if
	/// the inventory panel is not active the cast yields null and the first member access throws.
	/// The equip and unequip buttons are only switched on here, never off.
	/// </summary>
	public void SetUpWindowCostume()
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

		if(inventorySystemScreen.CurrentSlot.WeaponItemData != null)
        {
            weaponLabelPanel.gameObject.SetActive(true);
			// Weapon names go through Localization.Localize, while armor names below go through
			// the inventory screen's TranslateItemName.
			itemNameLabel.text = Localization.Localize(inventorySystemScreen.CurrentSlot.WeaponItemData.itemName);
		
            // Only the button matching the item's status is enabled; any status other than
            // EQUIPPED or UNEQUIPPED enables neither.
            if(inventorySystemScreen.CurrentSlot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED) {
                unequipButton.gameObject.SetActive(true);
            }
            else if(inventorySystemScreen.CurrentSlot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.UNEQUIPPED) {
                equipButton.gameObject.SetActive(true);
            }

			// Displays the damage range with the same gemstone bonus added to both ends, with 0
			// passed as the second argument each time. Example: attackMinValue 10, attackMaxValue
			// 20 and a bonus of 5 give "15~25".
			weaponBaseDmgValueLabel.text = ((inventorySystemScreen.CurrentSlot.WeaponItemData.attackMinValue +  GameFormulas.Instance.WeaponGemstoneBonusAttack(inventorySystemScreen.CurrentSlot.WeaponItemData, 0) ) + "~" + ( inventorySystemScreen.CurrentSlot.WeaponItemData.attackMaxValue + GameFormulas.Instance.WeaponGemstoneBonusAttack(inventorySystemScreen.CurrentSlot.WeaponItemData, 0)));
        }

        else if(inventorySystemScreen.CurrentSlot.ArmorItemData != null)
        {
            // Armor hides the armor label panel and shows the costume bonus rows in its place.
            armorLabelPanel.gameObject.SetActive(false);
			costumePanel.SetActive (true);
			itemNameLabel.text = inventorySystemScreen.TranslateItemName(inventorySystemScreen.CurrentSlot.ArmorItemData.itemName);

            if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED) {
                unequipButton.gameObject.SetActive(true);
            }
            else if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemStatus == ArmorItem.ItemStatus.UNEQUIPPED) {
                equipButton.gameObject.SetActive(true);
            }
			 
			// Bonuses are stored as fractions and shown as percents, and only positive ones take a
			// row. The call order (HP, MP, then the other two stats) decides which row each bonus
			// gets. Example: an item with only mPBonus 0.5 and DefenseBonus 0.25 shows MP +50% in
			// the first row and the defense bonus +25% in the second.
			if (inventorySystemScreen.CurrentSlot.ArmorItemData.hPBonus > 0) {
				CheckBonusCostumeArmor ("HP", inventorySystemScreen.CurrentSlot.ArmorItemData.hPBonus*100f);
			} 
			if (inventorySystemScreen.CurrentSlot.ArmorItemData.mPBonus > 0) {
				CheckBonusCostumeArmor ("MP", inventorySystemScreen.CurrentSlot.ArmorItemData.mPBonus*100f);
			} 
			if (inventorySystemScreen.CurrentSlot.ArmorItemData.DamageBonus > 0) {
				CheckBonusCostumeArmor ("공격력", inventorySystemScreen.CurrentSlot.ArmorItemData.DamageBonus*100f);
			} 
			if (inventorySystemScreen.CurrentSlot.ArmorItemData.DefenseBonus > 0) {
				CheckBonusCostumeArmor ("방어력", inventorySystemScreen.CurrentSlot.ArmorItemData.DefenseBonus*100f);
			} 

			// The shown defense is the base defValue plus the gemstone bonus, again called with 0
			// as the second argument.
			armorDefValueLabel.text = (inventorySystemScreen.CurrentSlot.ArmorItemData.defValue + GameFormulas.Instance.armorPointsGemstoneBonus(inventorySystemScreen.CurrentSlot.ArmorItemData, 0) ).ToString();
		}
		#region Sets the ItemCategorySprite and ItemIconSprite 
        // Generic ItemData takes priority for the sprites. It always gets the NORMAL background
        // and an icon from the item bundle, whether or not weapon or armor data is also set.
        if(inventorySystemScreen.CurrentSlot.ItemData != null)
        {
            itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
            itemCategorySprite.color = Color.white;
        
            itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, inventorySystemScreen.CurrentSlot.ItemData.itemName);
            itemIconSprite.color = Color.white;
        }
        else
        {
            // Default background key. It is kept when the grade matches none of the six checks
            // below, and it is the only key used for materials.
            string categorySprite = "NORMAL";

            if(inventorySystemScreen.CurrentSlot.WeaponItemData != null)
            {
                // Grades one to six stars map in order to NORMAL, ENHANCED, MAGICAL, RARE, EPIC
                // and LEGENDARY. For example, a THREESTAR weapon gets the MAGICAL background.
                if(inventorySystemScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR) {
                    categorySprite = "NORMAL";
                } else if(inventorySystemScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR) {
                    categorySprite = "ENHANCED";
                } else if(inventorySystemScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR) {
                    categorySprite = "MAGICAL";
                } else if(inventorySystemScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR) {
                    categorySprite = "RARE";
                } else if(inventorySystemScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR) {
                    categorySprite = "EPIC";
                } else if(inventorySystemScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR) {
                    categorySprite = "LEGENDARY";
                }

                itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, categorySprite);
                itemCategorySprite.color = Color.white;
                
                itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, inventorySystemScreen.CurrentSlot.WeaponItemData.itemName);
                itemIconSprite.color = Color.white;
            }
            else if(inventorySystemScreen.CurrentSlot.ArmorItemData != null)
            {
                // Same grade-to-background mapping as for weapons, read from the armor's grade
                // enum.
                if(inventorySystemScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR) {
                    categorySprite = "NORMAL";
                } else if(inventorySystemScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR) {
                    categorySprite = "ENHANCED";
                } else if(inventorySystemScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR) {
                    categorySprite = "MAGICAL";
                } else if(inventorySystemScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR) {
                    categorySprite = "RARE";
                } else if(inventorySystemScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR) {
                    categorySprite = "EPIC";
                } else if(inventorySystemScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR) {
                    categorySprite = "LEGENDARY";
                }

                itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, categorySprite);
                itemCategorySprite.color = Color.white;
				// Armor icons come from a separate bundle per character: CharacterPlayer 0 uses
				// the male armor bundle and 1 uses the female one. Any other value leaves the icon
				// sprite as it was, although the background has already been set.
				if (GameInformation.CharacterPlayer == 0) {
					itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, inventorySystemScreen.CurrentSlot.ArmorItemData.itemName);
					itemIconSprite.color = Color.white;
				} else if (GameInformation.CharacterPlayer == 1) {
					itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, inventorySystemScreen.CurrentSlot.ArmorItemData.itemName);
					itemIconSprite.color = Color.white;
				}
            }
            else if(inventorySystemScreen.CurrentSlot.MaterialItemData != null)
            {
                // Materials get the NORMAL background, and their icon is looked up by materialName
                // instead of itemName.
                itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
                itemCategorySprite.color = Color.white;
                
                itemIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, inventorySystemScreen.CurrentSlot.MaterialItemData.materialName);
                itemIconSprite.color = Color.white;
            }
        }
		#endregion

	}

	/// <summary>
	/// Equips the current inventory accessory and then closes this window. The target is chosen in
	/// a fixed order. AccessoryType 2 goes to the necklace slot. Otherwise the first ring slot not
	/// equipped is used, Ring1 before Ring2. Otherwise, for AccessoryType 1 with both rings full,
	/// the ring named by ring1slot is used. Anything left over shows the error panel. Each success
	/// path clears FirstLoadAccessory and waits for the accessory tab to be rebuilt before the
	/// sound and OnBack.
	/// </summary>
	private IEnumerator SetUpEquipmentAccessory() {

		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;

		GameStatsInfo gameStatsInfo = new GameStatsInfo ();

		// No accessory, or a required level above the player's, ends the coroutine silently: no
		// error panel, no sound, and the window stays open. Example: RequiredLevel 30 with
		// PlayerLevel 25 returns here.
		if(inventorySystemScreen.CurrentSlot.AccessoryItemData == null || inventorySystemScreen.CurrentSlot.AccessoryItemData.RequiredLevel > GameInformation.PlayerLevel ) {
			yield break;
		}

		// Necklace path. If a necklace is already worn, its slot sprites are reset and its main
		// and sub option bonuses are removed (third argument false), using the data
		// EquipmentDataHandlerVer2 still holds. This has to run before that data is overwritten
		// below; otherwise the removal would read the new item's options.
		if(equipmentScreen.m_NecklaceSlot != null && inventorySystemScreen.CurrentSlot.AccessoryItemData.AccessoryType == 2) {
			if(equipmentScreen.m_NecklaceSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED) {
				
				equipmentScreen.m_NecklaceSlot.ResetCategorySprite();
				equipmentScreen.m_NecklaceSlot.ResetItemSprite();
				// necklace_Status stays 1 from here through the save and the stat update,
				// including the frames spent waiting on the save, and is set back to 0 near the
				// end of the branch.
				necklace_Status=1;
				gameStatsInfo.AccessoryBonuses (EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.MainOption.OptionKinds, EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.MainOption.Value, false);
				for (int i = 0; i < EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions.Length; i++) {
					gameStatsInfo.AccessoryBonuses (EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions [i].OptionKinds, EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.SubOptions [i].Value, false);
				}
			}	

			// The new item is marked equipped before the save starts, so inventory data already
			// shows it as equipped while the request runs.
			inventorySystemScreen.CurrentSlot.AccessoryItemData.Status = AccessoryItem.ItemStatus.EQUIPPED;
			
			// Waits for InventorySave, which is given the inventory ID held by the equipment
			// screen's necklace slot as UNEQUIPPED and the new item's ID as EQUIPPED, both with
			// type Amulet. That old ID is read here, before the slot data is replaced below.
			yield return StartCoroutine(InventoryDataSave.InventorySave(this, 5, equipmentScreen.m_NecklaceSlot.NecklaceData.InventoryID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Amulet, inventorySystemScreen.CurrentSlot.AccessoryItemData.InventoryID, InventoryDataSave.Status.EQUIPPED, InventoryDataSave.ItemType.Amulet));
			// After the save, the persistent slot in EquipmentDataHandlerVer2 and the visible slot
			// on the equipment screen are both pointed at the same accessory object and given the
			// inventory slot's index. The two copies are written separately and need to stay in
			// step.
			EquipmentDataHandlerVer2.Instance.NecklaceSlot.EquipSlotStatus=EquipmentSlot.SlotStatus.EQUIPPED;
			EquipmentDataHandlerVer2.Instance.NecklaceSlot.EquipTypeGetSet = EquipmentSlot.EquipType.NECKLACE;
			EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData  = inventorySystemScreen.CurrentSlot.AccessoryItemData;
			EquipmentDataHandlerVer2.Instance.NecklaceSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
			EquipmentDataHandlerVer2.Instance.NecklaceSlot.NecklaceData.Status = AccessoryItem.ItemStatus.EQUIPPED;

			equipmentScreen.m_NecklaceSlot.NecklaceData  = inventorySystemScreen.CurrentSlot.AccessoryItemData;
			equipmentScreen.m_NecklaceSlot.EquipSlotStatus=EquipmentSlot.SlotStatus.EQUIPPED;
			equipmentScreen.m_NecklaceSlot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
			equipmentScreen.m_NecklaceSlot.EnableItem ();
			// The category background is copied from the inventory slot's current sprite instead
			// of being loaded, while the icon is loaded from the item bundle by ItemName.
			equipmentScreen.m_NecklaceSlot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
			equipmentScreen.m_NecklaceSlot.ItemIconSprite.sprite=AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",  GameInformation.itemItemBundleVersion, inventorySystemScreen.CurrentSlot.AccessoryItemData.ItemName);

			equipmentScreen.m_NecklaceSlot.InitializeUpgradeLevelLabel (inventorySystemScreen.CurrentSlot.AccessoryItemData.ItemUpgradeLevel);

			// Adds the new item's main option and each sub option with the third argument true,
			// then UpdateStatsInfo(false) recalculates with both the removal and the addition
			// applied. Example: an old necklace with two sub options and a new one with three make
			// three removal calls and four addition calls.
			gameStatsInfo.AccessoryBonuses (inventorySystemScreen.CurrentSlot.AccessoryItemData.MainOption.OptionKinds, inventorySystemScreen.CurrentSlot.AccessoryItemData.MainOption.Value, true);
			for (int i = 0; i < inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions.Length; i++) {
				gameStatsInfo.AccessoryBonuses (inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions [i].OptionKinds, inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions [i].Value, true);
			}

			gameStatsInfo.UpdateStatsInfo (false);

			if (necklace_Status == 1) {
				necklace_Status = 0;
			}

			#region Reload
			// FirstLoadAccessory is cleared immediately before the accessory tab is rebuilt, and
			// every success path repeats this pair of steps.
			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			yield return StartCoroutine (inventorySystemScreen.InitializeAccessoryTab());
			#endregion

		}
		else if (equipmentScreen.m_Ring1Slot != null && equipmentScreen.m_Ring1Slot.EquipSlotStatus != EquipmentSlot.SlotStatus.EQUIPPED ) {
			
			// Reached when the necklace branch was not taken and Ring1 is not equipped. This test
			// looks only at slot status, not at AccessoryType.
			yield return StartCoroutine (Ring1Set ());

			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			yield return StartCoroutine (inventorySystemScreen.InitializeAccessoryTab());

		}
		else if (equipmentScreen.m_Ring2Slot != null && equipmentScreen.m_Ring2Slot.EquipSlotStatus != EquipmentSlot.SlotStatus.EQUIPPED ) {
			
			// Same as the Ring1 branch above, reached only when Ring1 is equipped and Ring2 is
			// not.
			yield return StartCoroutine (Ring2Set ());

			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			yield return StartCoroutine (inventorySystemScreen.InitializeAccessoryTab());
		}

		else if (equipmentScreen.m_Ring1Slot != null && ( inventorySystemScreen.CurrentSlot.AccessoryItemData.AccessoryType == 1  && ring1slot == false))
		{
			
			// From here on both rings are full, and ring1slot alternates which one is replaced:
			// Ring1Set sets it true and Ring2Set sets it false. Example: after filling an empty
			// Ring1 and then an empty Ring2, ring1slot is false, so the next ring replaces Ring1
			// and the one after replaces Ring2.
			yield return StartCoroutine (Ring1Set ());

			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			yield return StartCoroutine (inventorySystemScreen.InitializeAccessoryTab());
		} 

		else if (equipmentScreen.m_Ring2Slot != null && ( inventorySystemScreen.CurrentSlot.AccessoryItemData.AccessoryType == 1 && ring1slot == true)) {
			
			yield return StartCoroutine (Ring2Set ());

			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			yield return StartCoroutine (inventorySystemScreen.InitializeAccessoryTab());
		}
		else {
			// Fallback when no branch applies. It shows the error panel with a fixed message,
			// closes this window and plays the equip sound, then ends before the shared sound and
			// OnBack at the bottom.
			UIScreenManager.Instance.Show ("DynamicErrorPanel", string.Empty, -1);

			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage ("The equipment is for companion use and character cannot be mounted.");
			OnBack ();
			SoundManager.Instance.PlaySFX("EquipWeapon");
			yield break;

		}
		// Shared ending for every successful branch: the sound plays, then OnBack closes the
		// window.
		SoundManager.Instance.PlaySFX("EquipWeapon");
		OnBack ();
	}

	/// <summary>
	/// Puts the current accessory into Ring1 with the same steps as the necklace branch of
	/// SetUpEquipmentAccessory. If a ring is already equipped, its bonuses are removed first; then
	/// the item is marked and saved, both slot copies are updated, and the new bonuses are added
	/// and recalculated. Unlike the necklace path, it does not reset the old slot's sprites. It
	/// ends by setting ring1slot to true, so the next swap with both rings full goes to Ring2.
	/// </summary>
	private IEnumerator Ring1Set() {
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

		GameStatsInfo gameStatsInfo = new GameStatsInfo ();
		// Old bonuses are read from EquipmentDataHandlerVer2's Ring1 data before it is replaced
		// below, and necklace_Status is raised to 1 on this path too.
		if (equipmentScreen.m_Ring1Slot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED) {
			
			necklace_Status=1;
			gameStatsInfo.AccessoryBonuses (EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.MainOption.OptionKinds,  EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.MainOption.Value, false);
			for (int i = 0; i < EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions.Length; i++) {
				gameStatsInfo.AccessoryBonuses (EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions [i].OptionKinds, EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.SubOptions [i].Value, false);
			}
		}

		inventorySystemScreen.CurrentSlot.AccessoryItemData.Status = AccessoryItem.ItemStatus.EQUIPPED;

		// The old InventoryID comes from the equipment screen's Ring1Data, which still holds the
		// previous ring at this point. Both IDs are sent with type Ring1.
		yield return StartCoroutine(InventoryDataSave.InventorySave(this, 5, equipmentScreen.m_Ring1Slot.Ring1Data.InventoryID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Ring1, inventorySystemScreen.CurrentSlot.AccessoryItemData.InventoryID, InventoryDataSave.Status.EQUIPPED, InventoryDataSave.ItemType.Ring1));

		EquipmentDataHandlerVer2.Instance.Ring1Slot.EquipSlotStatus=EquipmentSlot.SlotStatus.EQUIPPED;
		EquipmentDataHandlerVer2.Instance.Ring1Slot.EquipTypeGetSet = EquipmentSlot.EquipType.RING1;
		EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data  = inventorySystemScreen.CurrentSlot.AccessoryItemData;
		EquipmentDataHandlerVer2.Instance.Ring1Slot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
		EquipmentDataHandlerVer2.Instance.Ring1Slot.Ring1Data.Status = AccessoryItem.ItemStatus.EQUIPPED;

		equipmentScreen.m_Ring1Slot.Ring1Data  = inventorySystemScreen.CurrentSlot.AccessoryItemData;
		equipmentScreen.m_Ring1Slot.EquipSlotStatus=EquipmentSlot.SlotStatus.EQUIPPED;
		equipmentScreen.m_Ring1Slot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
		equipmentScreen.m_Ring1Slot.EnableItem ();
		equipmentScreen.m_Ring1Slot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
		equipmentScreen.m_Ring1Slot.ItemIconSprite.sprite=AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",  GameInformation.itemItemBundleVersion, inventorySystemScreen.CurrentSlot.AccessoryItemData.ItemName);

		equipmentScreen.m_Ring1Slot.InitializeUpgradeLevelLabel (inventorySystemScreen.CurrentSlot.AccessoryItemData.ItemUpgradeLevel);

		// New bonuses are added only after both slot copies point at the new ring, and the
		// recalculation follows immediately.
		gameStatsInfo.AccessoryBonuses (inventorySystemScreen.CurrentSlot.AccessoryItemData.MainOption.OptionKinds, inventorySystemScreen.CurrentSlot.AccessoryItemData.MainOption.Value, true);
		for (int i = 0; i < inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions.Length; i++) {
			gameStatsInfo.AccessoryBonuses (inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions [i].OptionKinds, inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions [i].Value, true);
		}

		gameStatsInfo.UpdateStatsInfo (false);
		if (necklace_Status == 1) {
			necklace_Status = 0;
		}
		ring1slot = true;
	}

	/// <summary>
	/// Ring2 counterpart of Ring1Set, using Ring2 data and save type Ring2. Before saving, it also
	/// marks the InventoryDataHandler.AccessoryItemsSlot entry at the accessory's own SlotIndex as
	/// equipped. It ends by setting ring1slot to false, so the next swap with both rings full goes
	/// back to Ring1.
	/// </summary>
	private IEnumerator Ring2Set() {
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

		GameStatsInfo gameStatsInfo = new GameStatsInfo ();
		if (equipmentScreen.m_Ring2Slot.EquipSlotStatus == EquipmentSlot.SlotStatus.EQUIPPED) {
			
			necklace_Status=1;
			gameStatsInfo.AccessoryBonuses (EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.MainOption.OptionKinds,  EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.MainOption.Value, false);
			for (int i = 0; i < EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions.Length; i++) {
				gameStatsInfo.AccessoryBonuses (EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions [i].OptionKinds, EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.SubOptions [i].Value, false);
			}
		}

		inventorySystemScreen.CurrentSlot.AccessoryItemData.Status = AccessoryItem.ItemStatus.EQUIPPED;

		// This entry is indexed by AccessoryItemData.SlotIndex, while the slot copies below take
		// CurrentSlot.SlotIndex.
		InventoryDataHandler.Instance.AccessoryItemsSlot[inventorySystemScreen.CurrentSlot.AccessoryItemData.SlotIndex].Status = AccessoryItem.ItemStatus.EQUIPPED;

		// The old InventoryID is read from the equipment screen's Ring2Data, which still holds the
		// previous ring before the copies below overwrite it.
		yield return StartCoroutine(InventoryDataSave.InventorySave(this, 5, equipmentScreen.m_Ring2Slot.Ring2Data.InventoryID, InventoryDataSave.Status.UNEQUIPPED, InventoryDataSave.ItemType.Ring2, inventorySystemScreen.CurrentSlot.AccessoryItemData.InventoryID, InventoryDataSave.Status.EQUIPPED, InventoryDataSave.ItemType.Ring2));

		EquipmentDataHandlerVer2.Instance.Ring2Slot.EquipSlotStatus=EquipmentSlot.SlotStatus.EQUIPPED;
		EquipmentDataHandlerVer2.Instance.Ring2Slot.EquipTypeGetSet = EquipmentSlot.EquipType.RING2;
		EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data  = inventorySystemScreen.CurrentSlot.AccessoryItemData;
		EquipmentDataHandlerVer2.Instance.Ring2Slot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
		EquipmentDataHandlerVer2.Instance.Ring2Slot.Ring2Data.Status = AccessoryItem.ItemStatus.EQUIPPED;

		equipmentScreen.m_Ring2Slot.Ring2Data  = inventorySystemScreen.CurrentSlot.AccessoryItemData;
		equipmentScreen.m_Ring2Slot.EquipSlotStatus=EquipmentSlot.SlotStatus.EQUIPPED;
		equipmentScreen.m_Ring2Slot.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
		equipmentScreen.m_Ring2Slot.EnableItem ();
		equipmentScreen.m_Ring2Slot.ItemCategorySprite.sprite = inventorySystemScreen.CurrentSlot.ItemCategorySprite.sprite;
		equipmentScreen.m_Ring2Slot.ItemIconSprite.sprite=AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",  GameInformation.itemItemBundleVersion, inventorySystemScreen.CurrentSlot.AccessoryItemData.ItemName);

		equipmentScreen.m_Ring2Slot.InitializeUpgradeLevelLabel (inventorySystemScreen.CurrentSlot.AccessoryItemData.ItemUpgradeLevel);

		gameStatsInfo.AccessoryBonuses (inventorySystemScreen.CurrentSlot.AccessoryItemData.MainOption.OptionKinds, inventorySystemScreen.CurrentSlot.AccessoryItemData.MainOption.Value, true);
		for (int i = 0; i < inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions.Length; i++) {
			gameStatsInfo.AccessoryBonuses (inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions [i].OptionKinds, inventorySystemScreen.CurrentSlot.AccessoryItemData.SubOptions [i].Value, true);
		}

		// Recalculates stats once, after the old ring's options were removed and the new ring's
		// main and sub options were added.
		gameStatsInfo.UpdateStatsInfo (false);
		if (necklace_Status == 1) {
			necklace_Status = 0;
		}
		ring1slot = false;
	}

}
