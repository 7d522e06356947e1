/*
 * Shows one accessory equipped on a companion and lets the player unequip it. SetData stores the
 * item and its slot kind, then runs the Setting_Action chain built in Awake to fill in the name,
 * the grade and item sprites, the sub-option rows and the upgrade label. The unequip button starts
 * SetupAccessory. That coroutine first saves an equipment string to the server through
 * SaveCompanionAccessory and stops if g_bAccessoryFull is then set. Otherwise it clears the
 * accessory from the companion detail panel's slots and from the PVE equipment list, rebuilds the
 * inventory's accessory tab, refreshes the panel and closes this screen. Several steps look up
 * other screens through UIScreenManager and expect those screens to be active.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using static ServerFunction;

public class CompanionAccessoryItemDetailScreen : ActiveScreen
{
	/// <summary>
	/// Multicast delegate built in Awake. Invoking it runs the four Set_Item_ methods in the order
	/// they were added, and all of them read accessoryItem, so that field must be assigned before
	/// the call.
	/// </summary>
	private Action Setting_Action;

    public Text ItemName;
	public Text ItemUpgradeLabel;
	public GameObject[] ItemOptions;
	public Text[] ItemOptionsText;
	public Image ItemCategoryImage;
	public Image ItemIconimage;
	public Text ItemMainOptionText;

	/// <summary>
	/// Set only by SetData. The setters and the unequip path read these, and AccessoryKinds decides
	/// which slot (Amulet, Ring1 or Ring2) is saved and cleared.
	/// </summary>
	private AccessoryItem accessoryItem;
	private AccessoryTypeKinds AccessoryKinds;

	// 펫에 Amulet을 뺏을때 깔끔하게 빼기 위한 변수 설정
	public static bool g_bAccessoryFull = false;

	private bool Coroutine_ing;

    public AccessoryItem SelectAccessoryItem
	{
		get{ return accessoryItem; }
	}

    /// <summary>
    /// COMPANION_RING and COMPANION_NECKLACE evaluate to 3 and 4, the same literals that
    /// SetupAccessory's switch on AccessoryType uses.
    /// </summary>
    private enum EAccessoryType
    {
        RING = 1,
        NECKLACE,
        COMPANION_RING,
        COMPANION_NECKLACE,
        END
    }

	void Awake()
	{
		// Until Awake runs, Setting_Action is null, and SetData would throw a
		// NullReferenceException when it invokes it.
		Setting_Action = Set_Item_Name;
		Setting_Action += Set_Item_Sprite;
		Setting_Action += Set_Item_Option;
		Setting_Action += Set_Item_Level;

		// Goes up from the first option row to its parent and takes the first child of that
		// parent's fourth child. The parent must therefore have at least four children, and that
		// grandchild must carry a Text component.
		ItemOptions[0].transform.parent.GetChild(3).GetChild(0).GetComponent<Text>().text = Localization.Localize("Companion Private");

	}

	public void SetData(AccessoryItem items, AccessoryTypeKinds kinds)
	{
		accessoryItem = items;
		AccessoryKinds = kinds;

		Setting_Action();
	}

	private void Set_Item_Name()
	{
		string gradename = string.Empty;
		
		// Grades other than the four listed leave gradename empty, but the name still gets its
		// bracketed suffix.
		switch(accessoryItem.Grade)
		{
        case AccessoryItem.AccessoryGrade.Normal:
			gradename = Localization.Localize("Normal");
			break;
        case AccessoryItem.AccessoryGrade.Rare:
			gradename = Localization.Localize("Rare");
			break;
        case AccessoryItem.AccessoryGrade.Unique:
			gradename = Localization.Localize("Unique");
			break;
        case AccessoryItem.AccessoryGrade.Legendary:
			gradename = Localization.Localize("Legendary");
			break;
		}

        // Example: a Rare item named X gives "<localized X>  [<localized Rare>]", with two spaces
        // before the bracket.
        this.ItemName.text = Localization.Localize(accessoryItem.ItemName) + "  [" + Localization.Localize(gradename) + "]";
	}

	private void Set_Item_Sprite()
	{
		// Item Shining Image
		string CategoryName = string.Empty;

		switch(accessoryItem.Grade)
		{
			case AccessoryItem.AccessoryGrade.Normal: CategoryName = "Normal"; break;
			case AccessoryItem.AccessoryGrade.Rare: CategoryName = "Rare"; break;
			case AccessoryItem.AccessoryGrade.Unique: CategoryName = "Unique"; break;
			case AccessoryItem.AccessoryGrade.Legendary: CategoryName = "Legendary"; break;
			default: CategoryName = string.Empty; break;
		}

		// Image 넣어주기
		if(!string.IsNullOrEmpty(CategoryName))
		{
			// A matched grade makes the category image opaque white and loads the sprite named
			// after the grade. An unmatched grade hides the image by making its colour fully
			// transparent rather than disabling it.
			ItemCategoryImage.color = Color.white;
			ItemCategoryImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, CategoryName);
		}
		else{
			ItemCategoryImage.color = Color.clear;
		}

		// The item icon is always made opaque and loaded by the item's name, whatever the grade.
		ItemIconimage.color = new Color(1, 1, 1, 1);
        ItemIconimage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, accessoryItem.ItemName);
	}

	private void Set_Item_Option()
	{
		ItemMainOptionText.text = accessoryItem.MainOptionContents(accessoryItem.MainOption.OptionKinds, accessoryItem.MainOption.Value);

		// Exactly three rows are handled. Example: two sub-options show rows 0 and 1 and hide row
		// 2. If reading SubOptions throws, for example because it is null, the catch hides that
		// row, so a null array hides all three rows.
		for(int i = 0 ; i < 3 ; i++)
		{
			try
			{
				if(i < accessoryItem.SubOptions.Length)
				{
					ItemOptions[i].SetActive(true);
					ItemOptionsText[i].text = accessoryItem.SubOptionContents(accessoryItem.SubOptions[i].OptionKinds, accessoryItem.SubOptions[i].Value, false);
				}
				else{
					ItemOptions[i].SetActive(false);
				}
			}
			catch{
				ItemOptions[i].SetActive(false);
			}
		}
	}

	private void Set_Item_Level()
	{
		// Example with itemMaxUpgradeLevel 10: level 10 or 12 shows Max, level 7 shows +7, and
		// level 0 or below clears the label. The max test runs first, so it wins over the
		// positive-level case.
		if(accessoryItem.ItemUpgradeLevel >= accessoryItem.itemMaxUpgradeLevel)
		{
			ItemUpgradeLabel.text = "Max";
		}
		else if(accessoryItem.ItemUpgradeLevel > 0)
		{
			ItemUpgradeLabel.text = string.Format("+{0}", accessoryItem.ItemUpgradeLevel);
		}
		else{
			ItemUpgradeLabel.text = string.Empty;
		}
	}

	public override void OnBack()
	{
		// If the inventory screen is active, its ChoiceAnimationPrefab is turned back on before
		// the base class closes this screen; otherwise only the base close runs.
		CompanionInventoryScreen invenScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if(invenScreen != null)
			invenScreen.ChoiceAnimationPrefab.SetActive(true);

		base.OnBack();
	}

	private void UnEquipRing()
	{
		// panel must be the active CompanionDetailScreen; if the lookup or cast gives null, the
		// member accesses below throw. Only Ring1 and Ring2 are handled, and any other
		// AccessoryKinds leaves everything unchanged.
		CompanionDetailScreen panel = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

		if(AccessoryKinds == AccessoryTypeKinds.Ring1)
		{
			// Finds the PVE equipment entry whose pet itemID matches the pet shown in the detail
			// panel. If there is no match, that list is left alone, but the panel slot is still
			// cleared.
			PetEquipmentSlot slot = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetItemData.itemID == panel.PetDetailSlot.PetItemData.itemID);

			if(slot != null) slot.PetItemData.Ring1Data = null;

			this.accessoryItem.Status = AccessoryItem.ItemStatus.UNEQUIPPED;
			panel.PetRing1MaterialSlots.Ring1Data = null;
			panel.PetRing1MaterialSlots.ResetSlot(AccessoryTypeKinds.Ring1, true);

			if(panel.PetRing1MaterialSlots.PetItemData != null)
			{
				panel.PetRing1MaterialSlots.PetItemData.Ring1Data = null;
				// Ring1Data is cleared on the slot's pet data and on
				// CompanionDetailScreen.selectedPetItem, but only when the slot has pet data.
				CompanionDetailScreen.selectedPetItem.Ring1Data = null;
			}

	   		InventoryDataHandler.Instance.FirstLoadAccessory = false;
		}
		else if(AccessoryKinds == AccessoryTypeKinds.Ring2)
		{
			// Same steps as the Ring1 branch, using Ring2Data and PetRing2MaterialSlots.
			PetEquipmentSlot slot = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetItemData.itemID == panel.PetDetailSlot.PetItemData.itemID);

			if(slot != null) slot.PetItemData.Ring2Data = null;

			this.accessoryItem.Status = AccessoryItem.ItemStatus.UNEQUIPPED;
			panel.PetRing2MaterialSlots.Ring2Data = null;
			panel.PetRing2MaterialSlots.ResetSlot(AccessoryTypeKinds.Ring2, true);

			if(panel.PetRing2MaterialSlots.PetItemData != null)
			{
				panel.PetRing2MaterialSlots.PetItemData.Ring2Data = null;
				CompanionDetailScreen.selectedPetItem.Ring2Data = null;
			}

			InventoryDataHandler.Instance.FirstLoadAccessory = false;
		}
	}


	private void UnEquipNecklace()
	{
		CompanionDetailScreen panel = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

		// Unlike UnEquipRing, this runs whatever AccessoryKinds holds, because SetupAccessory
		// chooses it by AccessoryType 4.
		PetEquipmentSlot slot = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetItemData.itemID == panel.PetDetailSlot.PetItemData.itemID);

		if(slot != null) slot.PetItemData.AmuletData = null;

		panel.PetAmuletMaterialSlots.ResetSlot(AccessoryTypeKinds.Amulet, true);

		// ChangeAmulet is set after ResetSlot and before AmuletData is cleared; the ring paths set
		// no such flag.
		panel.PetAmuletMaterialSlots.ChangeAmulet = true;
		this.accessoryItem.Status = AccessoryItem.ItemStatus.UNEQUIPPED;
		panel.PetAmuletMaterialSlots.AmuletData = null;
		
		if(panel.PetAmuletMaterialSlots.PetItemData != null)
        {
            panel.PetAmuletMaterialSlots.PetItemData.AmuletData = null;
			CompanionDetailScreen.selectedPetItem.AmuletData = null;
        }

		InventoryDataHandler.Instance.FirstLoadAccessory = false;
	}

	
	public void OnUnEquipButtonClick()
	{
        // Passes the current AccessoryKinds, so SetData must have run first.
        StartCoroutine(SetupAccessory(AccessoryKinds));
	}

    private IEnumerator SetupAccessory(AccessoryTypeKinds kinds)
    {
		// The loading window stays up until one of the two OffLoadingWindowScreen2 calls below: on
		// the abort path, or after the tab rebuild.
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

		CompanionDetailScreen panel = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

		// Cleared before the save so a value left over from an earlier run cannot abort this one.
		// Only a true value after the save call stops the unequip.
		g_bAccessoryFull = false;

		// The server save finishes before any local state changes, so an abort after it leaves the
		// panel, the slots and the item status untouched.
		yield return StartCoroutine(SaveCompanionAccessory());

		// 만약 유저가 펫에서 빼려는 악세서리를 저장할 공간이 없다면 UnEquip을 해줄수 없다.
		if(g_bAccessoryFull)
		{
			Singleton<GameManager>.Instance.OffLoadingWindowScreen2();

			yield break;
		}
		
		// Chooses by the item's AccessoryType, not by AccessoryKinds: 3 goes to UnEquipRing and 4
		// to UnEquipNecklace. Any other value skips the local unequip but still rebuilds the tab
		// and closes the screen.
		switch(accessoryItem.AccessoryType)
		{
			case 3: UnEquipRing(); break;
			case 4: UnEquipNecklace(); break;
		}

		// 악세서리 정보를 다시 불러온다.
		InventoryDataHandler.Instance.FirstLoadAccessory = false;
		// The rebuild runs on inventoryScreen's own coroutine runner and is awaited, so the
		// loading window closes only after it finishes. A null inventoryScreen would throw here.
		yield return inventoryScreen.StartCoroutine(inventoryScreen.InitializeAccessoryTab());
		
		Singleton<GameManager>.Instance.OffLoadingWindowScreen2();
		
		// The panel is refreshed for the same kinds before OnBack closes this screen and
		// re-enables the inventory's choice animation.
		panel.SetupAccessory(kinds);
        OnBack();
    }

    public IEnumerator SaveCompanionAccessory()
    {
		CompanionDetailScreen panel = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;

		// Builds seven name:value fields joined by '+', filling a value only for the slot that
		// matches AccessoryKinds. Example: pet itemID 57, AccessoryKinds Ring1 and InventoryID 12
		// give Companion:57+Amulet:+AmuletStatus:+Ring1:12+Ring1Status:<status
		// literal>+Ring2:+Ring2Status:.
		string CompanionData = string.Empty;
		string CompanionName = "Companion:";
		string AmuletName = "Amulet:";
		string AmuletStatus = "AmuletStatus:";
		string Ring1Name = "Ring1:";
		string Ring1Status = "Ring1Status:";
		string Ring2Name = "Ring2:";
		string Ring2Status = "Ring2Status:";
        CompanionData += CompanionName;
        // An itemID of 0 leaves the companion value empty, which gives Companion:+.
        if (panel.PetDetailSlot.PetItemData.itemID != 0)
            CompanionData += panel.PetDetailSlot.PetItemData.itemID;
        CompanionData += "+";

		bool amulet = false;
		bool ring1 = false;
		bool ring2 = false;

		// Any other AccessoryKinds leaves all three flags false, so every accessory field is sent
		// empty.
		switch(AccessoryKinds)
		{
			case AccessoryTypeKinds.Amulet: amulet = true; break;
			case AccessoryTypeKinds.Ring1: ring1 = true; break;
			case AccessoryTypeKinds.Ring2: ring2 = true; break;
		}

		// amulet.. ring1.. ring2..
		SetCompanionData(ref panel.PetAmuletMaterialSlots, ref CompanionData, amulet, AmuletName, AmuletStatus);
		SetCompanionData(ref panel.PetRing1MaterialSlots, ref CompanionData, ring1, Ring1Name, Ring1Status);
		SetCompanionData(ref panel.PetRing2MaterialSlots, ref CompanionData, ring2, Ring2Name, Ring2Status);

		// Each SetCompanionData call ends with '+', so this removes exactly the one after the last
		// Ring2Status field.
		CompanionData = CompanionData.Remove(CompanionData.Length-1);

        yield return StartCoroutine(ServerFunction.Save.SaveCompanionAccessory(CompanionData));
    }

	private void SetCompanionData(ref PetMaterialSlot slots, ref string data, bool Change, string _name, string _status)
	{
		// Appends the name, then the InventoryID only when Change is true, then '+'; after that
		// the status, the status literal only when Change is true, then '+'.
		data += _name;
		if(Change)
			data += accessoryItem.InventoryID;
		data += "+";

		data += _status;
		if(Change)
			data += "UNCEQUIPPED";
		data += "+";
	}

	public override void Show()
	{
		base.Show();

		// Hides the category image each time the screen is shown; Set_Item_Sprite makes it visible
		// again when the grade matches.
		this.ItemCategoryImage.color = Color.clear;
	}

	public override void OnBackButtonRun()
	{
		base.OnBackButtonRun();
		// Calls OnBack after the base handler, so this back route also restores the inventory's
		// choice animation.
		OnBack();
	}
}
