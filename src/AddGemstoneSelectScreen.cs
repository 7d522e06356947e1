/*
 * Lists the gemstone fragments that can be added to, or upgraded on, the weapon or armor in the
 * inventory screen's current slot, and sends the player's choice to a confirmation, error or
 * requirement panel. InitializeGemStoneValues filters the available gemstone types by equipment
 * kind and fills one AddGemStoneSlot per match. For each match it calls CheckForExistingGemstone,
 * which stores the matched gemstone's stat ID, stat value, ID and fragment requirement in private
 * fields that the same loop pass then reads. The button handlers compare a slot's fragment count
 * with its recorded requirement before opening a panel. Fragment counts and IDs come from scanning
 * the material inventory for full slots whose material name matches.
 */
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using UnityEngine.UI;

public class AddGemstoneSelectScreen : ActiveScreen
{
	/// <summary>
	/// Pre-placed UI slots, filled in order. The list needs at least as many entries as there are
	/// matching gemstone types, or the fill loop indexes past its end.
	/// </summary>
	[SerializeField]
	private List<AddGemStoneSlot> addGemStoneSlot;
    
    /// <summary>
    /// Result of the most recent CheckForExistingGemstone call, read right after it in the fill
    /// loop.
    /// </summary>
    private bool alreadyAdded;

    /// <summary>
    /// Stat value of the matched gemstone as a fraction. The display multiplies it by 100, so 0.05
    /// shows as +5.00%.
    /// </summary>
    private float currentStatValue;

    /// <summary>
    /// Attribute ID of the matched gemstone, turned into a label by the item detail window's
    /// GetStatAttribute.
    /// </summary>
    private int currentStatBonusID;

    /// <summary>
    /// ID of the matched gemstone, copied into the slot's GemStoneID for the upgrade path.
    /// </summary>
    private int gemStoneIDForUpgrade;

    /// <summary>
    /// Star value of the current item from GameFormulas.StarConversion, set each time a
    /// new-gemstone slot is filled.
    /// </summary>
    private int itemCurrentStar;

    /// <summary>
    /// Starts at 100, but each CheckForExistingGemstone call overwrites it from GetFragmentValueV3,
    /// passing 0 when no gemstone matches. Each slot copies it into GemStoneRequiredValue right
    /// after that call.
    /// </summary>
    private int gemstoneFragmentReqValue = 100;
   
    /// <summary>
    /// Inactives all gem stone buttons and texts in list view
    /// </summary>
    private void ResetGemStones()
	{
		// Hides every slot and its child widgets and clears its output string. Slots left unused
		// by the next fill therefore stay hidden.
		for(int i = 0;i < addGemStoneSlot.Count;i++)
		{
			addGemStoneSlot[i].gameObject.SetActive(false);
            addGemStoneSlot[i].GemStoneNameLabel.gameObject.SetActive(false);
            addGemStoneSlot[i].GemStoneSprite.gameObject.SetActive(false);
            addGemStoneSlot[i].GemStoneCapLabel.gameObject.SetActive(false);
            addGemStoneSlot[i].GemstoneSelectButton.gameObject.SetActive(false);
            addGemStoneSlot[i].GemstoneUpgradeButton.gameObject.SetActive(false);
            addGemStoneSlot[i].GemstoneStat.gameObject.SetActive(false);
            addGemStoneSlot[i].GemstoneStatVal.gameObject.SetActive(false);
            addGemStoneSlot[i].GemstoneUpgradeVal.gameObject.SetActive(false);
            addGemStoneSlot[i].GemstoneArrowSprite.gameObject.SetActive(false);
            addGemStoneSlot[i].GemstoneDesc.gameObject.SetActive(false);
            addGemStoneSlot[i].GemstoneAddButton.gameObject.SetActive(false);

            addGemStoneSlot[i].GemStoneOutput = string.Empty;
		}
	}

	public override void OnBack()
	{
        // A null result means the player details panel is not active. Only then is the player
        // shown on the equipment screen again, which requires the equipment panel to be active.
        var playerDetailsScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;

        if (playerDetailsScreen == null)
        {           
            var equipScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
            equipScreen.ShowPlayer();
        }
        
        base.OnBack();

        // After base.OnBack, the yes/no panel and the AddGemStonePanel are force-hidden so that a
        // pending confirmation does not stay open.
        UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
		UIScreenManager.Instance.ForceHide("AddGemStonePanel");
	}
    
	/// <summary>
	/// Initializes the gem stone values.
	/// </summary>
	public void InitializeGemStoneValues(int slotIndex,int upgradeCount)
	{
        // Both screens must be active. The inventory screen's CurrentSlot decides weapon or armor,
        // and the detail window supplies stat labels and AdvanceMultiplier.
        var inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        var itemDetailWindow = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;       

        // Clearing first matters because fewer types may match than in the previous fill.
        ResetGemStones();

        List<int> availabletypes = new List<int>();

        // j counts filled slots and rises in step with i, so availabletypes[i] is shown in
        // addGemStoneSlot[i].
        int j = 0;

        //check for available gemstone types
        //this will prevent a weapon to have
        //gemstone for armor and vice versa
        if (inventoryScreen.CurrentSlot.WeaponItemData != null)
        {
            // Weapons accept type codes 1, 3 and 5. availabletypes stores indexes into the
            // parallel Available* arrays, not the codes: for example, codes [1, 2, 3] give indexes
            // [0, 2].
            for (int i = 0; i < InventoryDataHandler.Instance.AvailableGemStoneTypes.Length; i++)
            {
                if (InventoryDataHandler.Instance.AvailableGemStoneTypes[i] == "1" || InventoryDataHandler.Instance.AvailableGemStoneTypes[i] == "3" || InventoryDataHandler.Instance.AvailableGemStoneTypes[i] == "5")
                {
                    availabletypes.Add(i);
                }              
            }
        }
        else if (inventoryScreen.CurrentSlot.ArmorItemData != null)
        {
            // Armor accepts codes 2, 3 and 4, so code 3 qualifies for both kinds. With neither
            // weapon nor armor data the list stays empty and no slot is shown.
            for (int i = 0; i < InventoryDataHandler.Instance.AvailableGemStoneTypes.Length; i++)
            {
                if (InventoryDataHandler.Instance.AvailableGemStoneTypes[i] == "2" || InventoryDataHandler.Instance.AvailableGemStoneTypes[i] == "3" || InventoryDataHandler.Instance.AvailableGemStoneTypes[i] == "4")
                {
                    availabletypes.Add(i);
                }
                
            }
        }

        for(int i = 0;i < availabletypes.Count;i++)
		{
            // index addresses one gemstone across the parallel InventoryDataHandler arrays for ID,
            // name, type, stat value and description.
            int index = availabletypes[i];

            addGemStoneSlot[j].gameObject.SetActive(true);
            addGemStoneSlot[j].GemStoneSprite.gameObject.SetActive(true);
            addGemStoneSlot[j].GemStoneCapLabel.gameObject.SetActive(false);

            //assign the gemstone slot index(we need to have this to put stat to the correct attribute)
            addGemStoneSlot[j].GemStoneIndex = slotIndex;
            
            //assign the gemstone/equipment id
            addGemStoneSlot[j].ItemID = int.Parse(InventoryDataHandler.Instance.AvailableGemStonesID[index]);
            
            string fragmentName = string.Empty;

            //keep only the first word of the gemstone name
            fragmentName = InventoryDataHandler.Instance.AvailableGemStones[index].Split(' ')[0];

            fragmentName += " Fragment";
            
            // Only the label is localized. The plain fragmentName is kept in GemstoneFragmentName
            // for inventory lookups and the requirement panel.
            addGemStoneSlot[j].GemStoneNameLabel.text = Localization.Localize(fragmentName);
            
            addGemStoneSlot[j].GemstoneType = int.Parse(InventoryDataHandler.Instance.AvailableGemStoneTypes[index]);
            
            addGemStoneSlot[j].GemstoneFragmentName = fragmentName;

            // This call also updates the private current fields and gemstoneFragmentReqValue, so
            // it must run before the requirement is copied into the slot.
            alreadyAdded = CheckForExistingGemstone(InventoryDataHandler.Instance.AvailableGemStones[index]);

            addGemStoneSlot[j].GemStoneRequiredValue = gemstoneFragmentReqValue;

            //check for the list of gem stones
            if (alreadyAdded == true)
            {
                // The upgrade path keeps the matched gemstone's stored ID. It leaves the name
                // label hidden, as ResetGemStones set it.
                addGemStoneSlot[j].GemStoneID = gemStoneIDForUpgrade;

                //for existing gemstone details
                addGemStoneSlot[j].GemstoneUpgradeButton.gameObject.SetActive(true);
                addGemStoneSlot[j].GemstoneStat.gameObject.SetActive(true);
                addGemStoneSlot[j].GemstoneStatVal.gameObject.SetActive(true);
                addGemStoneSlot[j].GemstoneUpgradeVal.gameObject.SetActive(true);
                addGemStoneSlot[j].GemstoneArrowSprite.gameObject.SetActive(true);

                // The sprite is looked up by fragmentName in the material asset bundle, at the
                // version held in GameInformation.
                addGemStoneSlot[j].GemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
                addGemStoneSlot[j].GemStoneSprite.color = Color.white;

                addGemStoneSlot[j].GemStoneCurrentValue = GetFragmentAmount(fragmentName);

                // For example, 40 fragments owned against a requirement of 100 shows "40 / 100" in
                // red. A count of 100 or more shows in white.
                addGemStoneSlot[j].GemstoneUpgradeFragAmount.text = addGemStoneSlot[j].GemStoneCurrentValue.ToString() + " / " + gemstoneFragmentReqValue.ToString();

                if (addGemStoneSlot[j].GemStoneCurrentValue < gemstoneFragmentReqValue)
                {
                    addGemStoneSlot[j].GemstoneUpgradeFragAmount.color = Color.red;
                }
                else
                {
                    addGemStoneSlot[j].GemstoneUpgradeFragAmount.color = Color.white;
                }

                addGemStoneSlot[j].GemstoneStat.text = itemDetailWindow.GetStatAttribute(currentStatBonusID);
                addGemStoneSlot[j].GemstoneStatVal.text = "+" + (currentStatValue * 100).ToString("F2") + "%";

                // The preview after one upgrade adds the detail window's AdvanceMultiplier: a
                // value of 0.05 with a multiplier of 0.01 shows +5.00% now and 6.00% next.
                addGemStoneSlot[j].GemstoneUpgradeVal.text = ((currentStatValue + itemDetailWindow.AdvanceMultiplier) * 100).ToString("F2") + "%";

            }
            else
            {
                addGemStoneSlot[j].GemStoneNameLabel.gameObject.SetActive(true);

                //for new gemstone details
                addGemStoneSlot[j].GemstoneDesc.gameObject.SetActive(true);
                // Only new gemstones get a fragment ID. It comes from the first full material slot
                // with that name, or is 0 if there is none.
                addGemStoneSlot[j].GemstoneFragmentID = GetFragmentID(fragmentName);

                addGemStoneSlot[j].GemStoneSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentName);
                addGemStoneSlot[j].GemStoneSprite.color = Color.white;

                addGemStoneSlot[j].GemstoneAddButton.gameObject.SetActive(true);
                addGemStoneSlot[j].GemStoneCurrentValue = GetFragmentAmount(fragmentName);

                // Recomputed for each new slot. When weapon data is null, the else branch reads
                // armor data, which the filter above ensures is present if any slot is being
                // filled.
                if (inventoryScreen.CurrentSlot.WeaponItemData != null)
                {
                    itemCurrentStar = GameFormulas.Instance.StarConversion(inventoryScreen.CurrentSlot.WeaponItemData.itemGrade.ToString());
                }
                else
                {
                    itemCurrentStar = GameFormulas.Instance.StarConversion(inventoryScreen.CurrentSlot.ArmorItemData.itemGrade.ToString());
                }



                // Parsed with the invariant culture so a dot is the decimal separator whatever the
                // device locale: "0.03" gives 0.03, displayed as +3.00%.
                float newStatAddValue = float.Parse(InventoryDataHandler.Instance.AvailableGemStoneStatValue[index], CultureInfo.InvariantCulture);

                // The " +" is appended before localizing, so it is part of the localization key.
                addGemStoneSlot[j].GemstoneDesc.text = Localization.Localize(InventoryDataHandler.Instance.AvailableGemstoneDesc[index] + " +") + " " + (newStatAddValue * 100).ToString("F2") + "%";

                addGemStoneSlot[j].GemstoneAddFragAmount.text = addGemStoneSlot[j].GemStoneCurrentValue.ToString() + " / " + gemstoneFragmentReqValue.ToString();

                if (addGemStoneSlot[j].GemStoneCurrentValue < gemstoneFragmentReqValue)
                {
                    addGemStoneSlot[j].GemstoneAddFragAmount.color = Color.red;
                }
                else
                {
                    addGemStoneSlot[j].GemstoneAddFragAmount.color = Color.white;
                }
            }

            j++;
		}
	}

    /// <summary>
    /// Compares the name with the current weapon's six gemstone name fields, or the armor's when
    /// there is no weapon, and stops at the first match from One to Six. A match copies that
    /// entry's attribute ID, stat, ID and requirement into the private fields and returns true.
    /// With no match, only the requirement is reset through GetFragmentValueV3(0) and false is
    /// returned; the other fields keep the values of the last match.
    /// </summary>
    public bool CheckForExistingGemstone(string gemstone)
    {
        var inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        var itemDetailWindow = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;

        //check first if current slot is for weapon or armor
        if (inventoryScreen.CurrentSlot.WeaponItemData != null)
        {
            // String == is an ordinal, case-sensitive comparison, so the names must match exactly.
            if (gemstone == inventoryScreen.CurrentSlot.WeaponItemData.gemstoneName_One)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbID_One;

                currentStatValue = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbStat_One;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneID_One;

                // The requirement depends on this entry's stored upgrade value, converted through
                // GetFragmentValueV3.
                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_One);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.WeaponItemData.gemstoneName_Two)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbID_Two;

                currentStatValue = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Two;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneID_Two;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Two);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.WeaponItemData.gemstoneName_Three)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbID_Three;

                currentStatValue = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Three;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneID_Three;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Three);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.WeaponItemData.gemstoneName_Four)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbID_Four;

                currentStatValue = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Four;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneID_Four;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Four);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.WeaponItemData.gemstoneName_Five)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbID_Five;

                currentStatValue = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Five;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneID_Five;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Five);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.WeaponItemData.gemstoneName_Six)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbID_Six;

                currentStatValue = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneAttrbStat_Six;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.WeaponItemData.gemstoneID_Six;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.WeaponItemData.gemstoneUpgradeValue_Six);

                return true;
            }
        }
        else if (inventoryScreen.CurrentSlot.ArmorItemData != null)
        {
            // Same six-way check against the armor's gemstone entries.
            if (gemstone == inventoryScreen.CurrentSlot.ArmorItemData.gemstoneName_One)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbID_One;

                currentStatValue = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbStat_One;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneID_One;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_One);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.ArmorItemData.gemstoneName_Two)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbID_Two;

                currentStatValue = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Two;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneID_Two;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Two);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.ArmorItemData.gemstoneName_Three)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbID_Three;

                currentStatValue = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Three;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneID_Three;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Three);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.ArmorItemData.gemstoneName_Four)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbID_Four;

                currentStatValue = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Four;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneID_Four;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Four);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.ArmorItemData.gemstoneName_Five)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbID_Five;

                currentStatValue = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Five;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneID_Five;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Five);

                return true;
            }
            else if (gemstone == inventoryScreen.CurrentSlot.ArmorItemData.gemstoneName_Six)
            {
                currentStatBonusID = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbID_Six;

                currentStatValue = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneAttrbStat_Six;

                gemStoneIDForUpgrade = inventoryScreen.CurrentSlot.ArmorItemData.gemstoneID_Six;

                gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(inventoryScreen.CurrentSlot.ArmorItemData.gemstoneUpgradeValue_Six);

                return true;
            }
        }
        
        // Reached when nothing matched or the slot holds neither kind. The requirement still gets
        // a value, so the next slot never keeps a stale one.
        gemstoneFragmentReqValue = itemDetailWindow.GetFragmentValueV3(0);

        return false;
    }

    public void OnCloseButtonClick()
    {
        // Closing follows the same path as OnBack, including the force-hides.
        OnBack();
    }

    public void OnSelectGemstoneButtonClick(AddGemStoneSlot addGemStoneSlot)
    {
        // Opens the yes/no panel in add mode without any fragment check. Show runs first so that
        // GetActiveScreen finds the panel.
        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel",string.Empty,-1);
        DynamicYesNoConfirmationScreen yesNoConfirmPanel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
        yesNoConfirmPanel.IsAddGemstone = true;
        yesNoConfirmPanel.InitializeMessage("Are you sure to add this gemstone?", string.Empty);
        yesNoConfirmPanel.InitializeAddGemStoneValues(addGemStoneSlot);
    }

    /// <summary>
    /// This compares the slot's fragment count with the requirement recorded for that slot
    /// when the screen was initialized.
    /// </summary>
    public void OnAddGemstoneButtonClick(AddGemStoneSlot addGemStoneSlot)
    {
        // If the inventory screen is not active, nothing happens. The equipment panel must be
        // active, because HidePlayer is called on it without a null check.
        var inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        var equipScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        if (inventoryScreen != null)
        {
            if (inventoryScreen.CurrentSlot.ArmorItemData != null || inventoryScreen.CurrentSlot.WeaponItemData != null)
            {
                // The player is hidden in both outcomes, before either the error panel or the
                // confirmation opens.
                equipScreen.HidePlayer();

                // For example, 40 owned against 100 required opens the error panel, while 100 or
                // more opens the confirmation.
                if (addGemStoneSlot.GemStoneCurrentValue < addGemStoneSlot.GemStoneRequiredValue)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErr = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErr.InitializeMessage("Not enough material");
                }
                else
                {
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
                    DynamicYesNoConfirmationScreen yesNoConfirmPanel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;

                    yesNoConfirmPanel.IsAddGemstone = true;
                    yesNoConfirmPanel.InitializeMessage("Are you sure to add this fragment?", string.Empty);
                    yesNoConfirmPanel.InitializeAddGemStoneValues(addGemStoneSlot);
                }
            }
        }
    }

    public void OnUpgradeGemstoneButtonClick(AddGemStoneSlot addGemStoneSlot)
    {
        var inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        var equipScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;

        if (inventoryScreen != null)
        {
            if (inventoryScreen.CurrentSlot.ArmorItemData != null || inventoryScreen.CurrentSlot.WeaponItemData != null)
            {
                equipScreen.HidePlayer();

                // Unlike adding, a shortfall here opens the requirement panel for the plain
                // fragment name instead of an error.
                if (addGemStoneSlot.GemStoneCurrentValue < addGemStoneSlot.GemStoneRequiredValue)
                {
                    UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty,-1);
                    RequirementNavScreen requirementPanel = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;

                    requirementPanel.InitializeGemStoneRequirementNavValues(addGemStoneSlot.GemstoneFragmentName);
                }
                else
                {
                    equipScreen.HidePlayer();

                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
                    DynamicYesNoConfirmationScreen yesNoConfirmPanel = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;

                    // The slot values are passed first. The two flags then mark the request as an
                    // upgrade coming from this select screen, and the message is set last.
                    yesNoConfirmPanel.InitializeAddGemStoneValues(addGemStoneSlot);
                    yesNoConfirmPanel.IsUpgradeGemstone = true;
                    yesNoConfirmPanel.IsFromAddSelect = true;
                    yesNoConfirmPanel.InitializeMessage("Do you wish to upgrade this gemstone?", string.Empty);
                }
            }
        }
    }

    //gets the total amount of gemstone fragments in inventory
    public int GetFragmentAmount(string fragmentName)
    {        
        // Sums materialCount over every full slot with that exact name, so stacks split across
        // slots add up: slots holding 30 and 25 give 55. The result is 0 when nothing matches.
        int count = 0;

        for (int y = 0; y < InventoryDataHandler.Instance.MaterialInventorySlot.Count; y++)
        {
            // The && short-circuits, so materialName is read only for slots in the FULL state.
            if (InventoryDataHandler.Instance.MaterialInventorySlot[y].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[y].MaterialItemData.materialName.Equals(fragmentName))
            {
                count += InventoryDataHandler.Instance.MaterialInventorySlot[y].MaterialItemData.materialCount;
            }
        }

        return count;           
    }

    //gets the fragment id fromm inventory
    public int GetFragmentID(string fragmentName)
    {
        // Returns the first match's material_EquipmentID, or 0 when no full slot carries that
        // name.
        int fragmentID = 0;

        for(int i = 0;i < InventoryDataHandler.Instance.MaterialInventorySlot.Count;i++)
        {
            if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(fragmentName))
            {
                fragmentID = InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.material_EquipmentID;
                break;
            }
        }

        return fragmentID; 
    }
    
}
