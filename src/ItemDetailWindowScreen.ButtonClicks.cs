/*
 * Handles the item detail panel's button clicks: unequip, sell, dismantle, close and the gemstone
 * slot actions (unlock, info, add, remove, upgrade). Most handlers find another open panel through
 * UIScreenManager by its panel name, then show and set up a confirmation, error or selection
 * panel. Several gemstone handlers act only while the inventory panel is open and its current slot
 * holds a weapon or armor. The file also builds a "+"-separated companion slot string and resets
 * the gemstone slot visuals and text labels. The g_bButtonClick flag stops the unequip flow from
 * starting twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ItemDetailWindowScreen : ActiveScreen
{
	/// <summary>
	/// Appends one companion slot entry to data, passed by ref so calls build up a single string.
	/// With Change false the result is _name + "+" + _status + "+". For example, "Ring1:" with
	/// status "S" gives "Ring1:+S+". With Change true and an item present, the InventoryID of the
	/// matching slot goes in, so Ring1Data.InventoryID 42 gives "Ring1:42+SCEQUIPPED+".
	/// </summary>
	private void SetCompanionData(ref PetMaterialSlot slots, ref string data, bool Change, string _name, string _status)
	{
		data += _name;
		if (Change)
		{
			if (slots.PetItemData != null)
			{
				try
				{
					string name = _name;
					if (name != null)
					{
						// Only these three labels add an ID; any other name adds nothing here but
						// still gets the "+", status and marker from the tail below.
						switch (name)
						{
							case "Amulet:":
								{
									data += slots.PetItemData.AmuletData.InventoryID.ToString();
									break;
								}
							case "Ring1:":
								{
									data += slots.PetItemData.Ring1Data.InventoryID.ToString();
									break;
								}
							case "Ring2:":
								{
									data += slots.PetItemData.Ring2Data.InventoryID.ToString();
									break;
								}
						}
					}
				}
				catch
				{
					// Reached when reading the slot's InventoryID throws. A non-zero OldSlotIndex
					// writes the old index with the "UNCEQUIPPED" marker and returns early. An
					// OldSlotIndex of 0 falls through to the tail, which still appends "CEQUIPPED"
					// because PetItemData is non-null.
					if (slots.OldSlotIndex != 0)
					{
						data += slots.OldSlotIndex;
						data += "+";
						data += _status;
						data += "UNCEQUIPPED";
						data += "+";
						return;
					}
				}
			}
			else if (slots.OldSlotIndex != 0)
			{
				data += slots.OldSlotIndex;
				data += "+";
				data += _status;
				data += "UNCEQUIPPED";
				data += "+";
				return;
			}
		}
		// The tail is shared by the Change-false case, the normal ID case, and the case with no
		// item and no old index, which ends in "UNCEQUIPPED".
		data += "+";
		data += _status;
		if (Change)
		{
			if (slots.PetItemData != null)
			{
				data += "CEQUIPPED";
			}
			else
			{
				data += "UNCEQUIPPED";
			}
		}
		data += "+";
	}

	public void OnUnequipButtonClick()
	{
		if (!g_bButtonClick)
		{
			// The flag is set before the coroutine starts, so further clicks do nothing while it
			// stays true.
			g_bButtonClick = true;
			StartCoroutine(StartUnEquipEquipment());
		}
	}

	/// <summary>
	/// Plays the tap sound, then picks the costume or regular unequip flow from the
	/// EquipmentPanel's isCostume. It waits for the chosen coroutine to finish before ending.
	/// </summary>
	public IEnumerator StartUnEquipEquipment()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		if (equipmentScreen.isCostume)
		{
			yield return StartCoroutine(UnequipItemCostume());
		}
		else
		{
			yield return StartCoroutine(UnequipItem());
		}
	}

	public void OnSellButtonClick()
	{
		// All actions on this panel that are gated by the inventory tutorial return silently until
		// it is done.
		if (!GameInformation.IsInventoryTutorialDone)
		{
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap");
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		// When the inventory panel is open, selling goes through its bundle sell screen and this
		// panel closes. The code after this block runs only when the inventory panel is not open.
		if (inventorySystemScreen != null)
		{
			inventorySystemScreen.ShowBundleSellScreen(isSell: true);
			OnBack();
			return;
		}
		UIScreenManager.Instance.Show("InventoryMultipleSellPanel");
		InventoryMultipleSellScreen inventoryMultipleSellScreen = UIScreenManager.Instance.GetActiveScreen("InventoryMultipleSellPanel") as InventoryMultipleSellScreen;
		// The sprites and labels shown here are copied onto the multiple-sell panel. Setting the
		// color to white makes each image fully visible.
		inventoryMultipleSellScreen.ItemCategory.sprite = itemCategorySprite.sprite;
		inventoryMultipleSellScreen.ItemCategory.color = Color.white;
		inventoryMultipleSellScreen.ItemImage.sprite = itemIconSprite.sprite;
		inventoryMultipleSellScreen.ItemImage.color = Color.white;
		inventoryMultipleSellScreen.ItemRequiredLevel.text = itemRequiredLevelLabel.text;
		inventoryMultipleSellScreen.ItemName.text = itemNameLabel.text;
		// This loop only switches children on. It relies on GradeContainer listing its grade
		// children in the same order as gradeList, so index i shows the same grade in both.
		for (int i = 0; i < gradeList.Count; i++)
		{
			if (gradeList[i].gameObject.activeInHierarchy)
			{
				inventoryMultipleSellScreen.GradeContainer.transform.GetChild(i).gameObject.SetActive(value: true);
			}
		}
		if (inventorySystemScreen == null)
		{
			return;
		}
		if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
		{
			inventoryMultipleSellScreen.ItemPriceValue = inventorySystemScreen.CurrentSlot.WeaponItemData.itemPrice;
		}
		else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
		{
			inventoryMultipleSellScreen.ItemPriceValue = inventorySystemScreen.CurrentSlot.ArmorItemData.itemPrice;
		}
		else if (inventorySystemScreen.CurrentSlot.ItemData != null)
		{
			inventoryMultipleSellScreen.ItemPriceValue = inventorySystemScreen.CurrentSlot.ItemData.itemPrice;
		}
	}

	public void OnCloseButtonClick()
	{
		if (!GameInformation.IsInventoryTutorialDone)
		{
			return;
		}
		// The previous-screen marker is reset to MAIN before OnBack, so the lobby HUD treats the
		// return as coming from the main screen.
		LobbyHUDScreen_Normal.g_ePrevScreen = LobbyHUDScreen_Normal.EPrevScreen.MAIN;
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}

	public void OnUnlockButtonClick(GemStoneSlot gemStoneSlot)
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		// This requires the inventory panel to be open and its current slot to hold armor or a
		// weapon. Otherwise the click does nothing.
		if (!(inventorySystemScreen != null) || (inventorySystemScreen.CurrentSlot.ArmorItemData == null && inventorySystemScreen.CurrentSlot.WeaponItemData == null))
		{
			return;
		}
		// The player model is hidden before the confirmation opens. The IsUnlockGemstone flag and
		// the slot tell the confirmation panel which action to carry out.
		equipmentScreen.HidePlayer();
		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
		DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
		dynamicYesNoConfirmationScreen.IsUnlockGemstone = true;
		dynamicYesNoConfirmationScreen.InitializeMessage(Localization.Localize("Do you want to unlock this slot?"));
		dynamicYesNoConfirmationScreen.InitializeGemStoneValues(gemStoneSlot);
	}

	public void OnGemstoneInfoButtonClick()
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		if (!(inventorySystemScreen != null) || (inventorySystemScreen.CurrentSlot.ArmorItemData == null && inventorySystemScreen.CurrentSlot.WeaponItemData == null))
		{
			return;
		}
		equipmentScreen.HidePlayer();
		UIScreenManager.Instance.Show("GemStoneCreateSelectPanel");
		GemStoneCreateSelectScreen gemStoneCreateSelectScreen = UIScreenManager.Instance.GetActiveScreen("GemStoneCreateSelectPanel") as GemStoneCreateSelectScreen;
		// The selection panel receives the gemstone, fragment and fragment ID collections as
		// InventoryDataHandler holds them.
		gemStoneCreateSelectScreen.InitializeGemStoneValues(InventoryDataHandler.Instance.AvailableGemStones, InventoryDataHandler.Instance.AvailableGemStoneFragments, InventoryDataHandler.Instance.AvailableGemStoneFragmentsID);
	}

	public void OnAddGemstoneButtonClick(GemStoneSlot gemStoneSlot)
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		// This uses the same open-panel and weapon-or-armor guard, but it neither hides the player
		// nor plays a sound.
		if (inventorySystemScreen != null && (inventorySystemScreen.CurrentSlot.ArmorItemData != null || inventorySystemScreen.CurrentSlot.WeaponItemData != null))
		{
			UIScreenManager.Instance.Show("AddGemStonePanel");
			AddGemstoneSelectScreen addGemstoneSelectScreen = UIScreenManager.Instance.GetActiveScreen("AddGemStonePanel") as AddGemstoneSelectScreen;
			addGemstoneSelectScreen.InitializeGemStoneValues(gemStoneSlot.GemSlotIndex, gemStoneSlot.GemStoneUpgradeCount);
		}
	}

	public void OnRemoveGemstoneButtonClick(GemStoneSlot gemStoneSlot)
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		if (!(inventorySystemScreen != null) || (inventorySystemScreen.CurrentSlot.ArmorItemData == null && inventorySystemScreen.CurrentSlot.WeaponItemData == null))
		{
			return;
		}
		equipmentScreen.HidePlayer();
		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
		DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
		dynamicYesNoConfirmationScreen.IsRemoveGemstone = true;
		// The cost is 20 + 10 × GemSlotIndex for indices 0 to 5. For example, index 3 costs 50.
		// Any other index leaves the cost at 0 in the message.
		int removalCost = 0;
		if (gemStoneSlot.GemSlotIndex == 0)
		{
			removalCost = 20;
		}
		else if (gemStoneSlot.GemSlotIndex == 1)
		{
			removalCost = 30;
		}
		else if (gemStoneSlot.GemSlotIndex == 2)
		{
			removalCost = 40;
		}
		else if (gemStoneSlot.GemSlotIndex == 3)
		{
			removalCost = 50;
		}
		else if (gemStoneSlot.GemSlotIndex == 4)
		{
			removalCost = 60;
		}
		else if (gemStoneSlot.GemSlotIndex == 5)
		{
			removalCost = 70;
		}
		dynamicYesNoConfirmationScreen.InitializeMessage("Removing Gemstones cost " + removalCost + "gems Would you like to proceed?");
		dynamicYesNoConfirmationScreen.InitializeGemStoneValues(gemStoneSlot);
	}

	public void OnDismantleButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		// Dismantling reuses the bundle sell screen with isSell false. Nothing happens when the
		// inventory panel is closed.
		if (inventorySystemScreen != null)
		{
			inventorySystemScreen.ShowBundleSellScreen(isSell: false);
			OnBack();
		}
	}

	public void OnUpgradeGemstoneButtonClick(GemStoneSlot gemStoneSlot)
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		if (inventorySystemScreen != null)
		{
			if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
			{
				equipmentScreen.HidePlayer();
				// The required fragment count comes from the slot's current upgrade count and is
				// stored in the gemstoneFragmentReqValue field. The slot's fragment value is then
				// compared against it.
				gemstoneFragmentReqValue = GetFragmentValueV3(gemStoneSlot.GemStoneUpgradeCount);
				if (gemStoneSlot.GemStoneFragmentValue < gemstoneFragmentReqValue)
				{
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					dynamicErrorScreen.InitializeMessage("Not enough material");
				}
				else if (gemStoneSlot.GemStoneUpgradeCount >= 50)
				{
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen dynamicErrorScreen2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					dynamicErrorScreen2.InitializeMessage("Fragment max upgrade level reached.");
				}
				else
				{
					equipmentScreen.HidePlayer();
					UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
					DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
					// The slot values are passed before IsUpgradeGemstone and the message are set
					// on the confirmation panel.
					dynamicYesNoConfirmationScreen.InitializeGemStoneValues(gemStoneSlot);
					dynamicYesNoConfirmationScreen.IsUpgradeGemstone = true;
					dynamicYesNoConfirmationScreen.InitializeMessage("Do you wish to upgrade this fragment?");
				}
			}
			else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
			{
				equipmentScreen.HidePlayer();
				gemstoneFragmentReqValue = GetFragmentValueV3(gemStoneSlot.GemStoneUpgradeCount);
				if (gemStoneSlot.GemStoneFragmentValue < gemstoneFragmentReqValue)
				{
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen dynamicErrorScreen3 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					dynamicErrorScreen3.InitializeMessage("Not enough material");
				}
				else
				{
					equipmentScreen.HidePlayer();
					UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
					DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen2 = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
					dynamicYesNoConfirmationScreen2.InitializeGemStoneValues(gemStoneSlot);
					dynamicYesNoConfirmationScreen2.IsUpgradeGemstone = true;
					dynamicYesNoConfirmationScreen2.InitializeMessage("Do you wish to upgrade this fragment?");
				}
			}
		}
	}

	public void OnMoonStoneButtonClick()
	{
	}

	public void OnSunStoneButtonClick()
	{
	}

	/// <summary>
	/// The gemstone slot argument is not used. The click only opens the requirement panel.
	/// </summary>
	public void OnGemStoneButtonClick(GemStoneSlot gemstoneSlot)
	{
		UIScreenManager.Instance.Show("RequirementNavPanel");
	}

	public void ResetGemStoneSlots()
	{
		// Exactly six slots are hidden, so gemStoneSlots must hold at least six entries. Each
		// child element is also hidden, so reactivating a slot shows nothing until its elements
		// are switched on one by one.
		for (int i = 0; i < 6; i++)
		{
			gemStoneSlots[i].gameObject.SetActive(value: false);
			gemStoneSlots[i].addGemstoneButton.gameObject.SetActive(value: false);
			gemStoneSlots[i].gemStoneInfoButton.gameObject.SetActive(value: false);
			gemStoneSlots[i].removeButton.gameObject.SetActive(value: false);
			gemStoneSlots[i].unlockButton.gameObject.SetActive(value: false);
			gemStoneSlots[i].moonSprite.gameObject.SetActive(value: false);
			gemStoneSlots[i].sunSprite.gameObject.SetActive(value: false);
			gemStoneSlots[i].goldSprite.gameObject.SetActive(value: false);
			gemStoneSlots[i].moonRequirementLabel.gameObject.SetActive(value: false);
			gemStoneSlots[i].sunRequirementLabel.gameObject.SetActive(value: false);
			gemStoneSlots[i].goldRequirementLabel.gameObject.SetActive(value: false);
			gemStoneSlots[i].gemStoneSprite.gameObject.SetActive(value: false);
			gemStoneSlots[i].gemStoneStatLabel.gameObject.SetActive(value: false);
			gemStoneSlots[i].gemStoneFragmentSprite.gameObject.SetActive(value: false);
			gemStoneSlots[i].gemStoneCurrentStatLabel.gameObject.SetActive(value: false);
			gemStoneSlots[i].gemStoneArrowSprite.gameObject.SetActive(value: false);
			gemStoneSlots[i].gemStoneStatBonusLabel.gameObject.SetActive(value: false);
			gemStoneSlots[i].upgradeGemstoneButton.gameObject.SetActive(value: false);
			gemStoneSlots[i].upgradeGemstoneRequirementLabel.gameObject.SetActive(value: false);
			gemStoneSlots[i].blackOverlaySprite.gameObject.SetActive(value: false);
		}
	}

	public void ResetText()
	{
		// The labels are cleared and the upgrade label's color goes back to white, so color set
		// for an earlier item does not carry over.
		CompanionTextLabel.text = string.Empty;
		itemUpgradeLevelLabel.text = string.Empty;
		itemUpgradeLevelLabel.color = Color.white;
	}
}
