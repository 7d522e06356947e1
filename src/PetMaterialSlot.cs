/*
 * Drives one companion-screen slot that shows either a companion item or a single accessory. The
 * view is a grade background, an icon, a row of grade images and a localized name. Setting
 * PetItemData or one of the accessory properties stores the value and redraws the view. ResetSlot
 * empties the data and blanks the view. A tap on an accessory slot of the open companion detail
 * screen opens that accessory's detail screen. Accessory resets record the removed item's
 * inventory id in OldSlotIndex and raise the matching Change flag for a later save.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A companion screen slot that holds a companion given up as material (strengthen, evolve) or
/// one accessory part (amulet, ring) of the companion shown in the detail panel. It shows what it
/// is given.
/// </summary>
public class PetMaterialSlot : MonoBehaviour, IPointerClickHandler
{
	public enum MaterialSlotState
	{
		EMPTY,
		FULL
	}

	[Space(10)]
	[Header("SLOT VIEW")]

	[SerializeField]
	private Image gradeBackgroundSprite;

	[SerializeField]
	private Image iconSprite;

	[SerializeField]
	private List<Image> gradeSpriteList;

	[SerializeField]
	private Text petCompanionText;

	[Space(10)]
	[Header("SLOT DATA")]

	[SerializeField]
	private int slotIndex = -1;

	[SerializeField]
	private int oldSlotIndex;

	[SerializeField]
	private MaterialSlotState petMaterialSlotState;

	[SerializeField]
	private PetItem petItemData;

	[SerializeField]
	private AccessoryItem amuletData;

	[SerializeField]
	private AccessoryItem ring1Data;

	[SerializeField]
	private AccessoryItem ring2Data;

	/// <summary>
	/// Set when the accessory part was changed and still has to be saved.
	/// </summary>
	public bool ChangeAmulet;
	public bool ChangeRing1;
	public bool ChangeRing2;

	/// <summary>
	/// Indexed by the clamped grade, which ShowGrade keeps within 1 to 6, so the first entry is
	/// never read there.
	/// </summary>
	private static readonly string[] GRADE_CATEGORY_NAMES = { "NORMAL", "NORMAL", "ENHANCED", "MAGICAL", "RARE", "EPIC", "LEGENDARY" };

	/// <summary>
	/// An accessory place of the companion detail panel, tapped: the accessory's detail
	/// (CompanionAccessoryItemDetailPanel, with its unequip button) opens for it.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		CompanionDetailScreen companion = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		if (companion == null)
		{
			return;
		}
		// The slot finds its kind by comparing itself with the screen's three accessory slots. Any
		// other slot falls through to Ring2 and is rejected just below.
		AccessoryTypeKinds kind = this == companion.PetAmuletMaterialSlots ? AccessoryTypeKinds.Amulet
			: this == companion.PetRing1MaterialSlots ? AccessoryTypeKinds.Ring1 : AccessoryTypeKinds.Ring2;
		AccessoryItem accessory = kind == AccessoryTypeKinds.Amulet ? amuletData : kind == AccessoryTypeKinds.Ring1 ? ring1Data : ring2Data;
		// Only the screen's own Ring2 slot passes as Ring2, and an accessory with no name counts
		// as empty. Taps on material slots or on empty places therefore do nothing.
		if ((kind == AccessoryTypeKinds.Ring2 && this != companion.PetRing2MaterialSlots) || accessory == null || string.IsNullOrEmpty(accessory.ItemName))
		{
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap");
		CompanionAccessoryItemDetailScreen detail = UIScreenManager.Instance.Show("CompanionAccessoryItemDetailPanel") as CompanionAccessoryItemDetailScreen;
		detail.SetData(accessory, kind);
	}

	public int SlotIndex
	{
		get { return slotIndex; }
		set { slotIndex = value; }
	}

	/// <summary>
	/// Inventory id of the accessory taken off this slot, saved for the unequip request.
	/// </summary>
	public int OldSlotIndex
	{
		get { return oldSlotIndex; }
		set { oldSlotIndex = value; }
	}

	public MaterialSlotState PetMaterialSlotState
	{
		get { return petMaterialSlotState; }
		set { petMaterialSlotState = value; }
	}

	public Text PetCompanionText
	{
		get { return petCompanionText; }
	}

	public PetItem PetItemData
	{
		get { return petItemData; }
		set
		{
			petItemData = value;
			// The state follows the data: any non-null item makes the slot FULL, and null makes it
			// EMPTY.
			petMaterialSlotState = (value != null) ? MaterialSlotState.FULL : MaterialSlotState.EMPTY;
			ShowPet();
		}
	}

	/// <summary>
	/// The accessory setters leave petMaterialSlotState as it was. Only the companion data drives
	/// that state.
	/// </summary>
	public AccessoryItem AmuletData
	{
		get { return amuletData; }
		set
		{
			amuletData = value;
			ShowAccessory(value);
		}
	}

	public AccessoryItem Ring1Data
	{
		get { return ring1Data; }
		set
		{
			ring1Data = value;
			ShowAccessory(value);
		}
	}

	public AccessoryItem Ring2Data
	{
		get { return ring2Data; }
		set
		{
			ring2Data = value;
			ShowAccessory(value);
		}
	}

	/*
	 * --------------------------------------------------
	 * RESET
	 * --------------------------------------------------
	 */

	/// <summary>
	/// Empties a material slot. With resetIndex its inventory index goes too.
	/// </summary>
	public void ResetSlot(bool resetIndex)
	{
		// Only the companion data is cleared here. The accessory fields and Change flags keep
		// their values.
		petItemData = null;
		petMaterialSlotState = MaterialSlotState.EMPTY;

		if (resetIndex)
		{
			slotIndex = -1;
		}

		ClearView();
	}

	/// <summary>
	/// Takes one accessory part off the slot, keeping its inventory id in OldSlotIndex, and marks
	/// the part as changed when isChanged is set.
	/// </summary>
	public void ResetSlot(AccessoryTypeKinds accessoryKind, bool isChanged)
	{
		AccessoryItem removedItem = null;

		switch (accessoryKind)
		{
			case AccessoryTypeKinds.Amulet:
				// When the slot holds no amulet of its own, the amulet on the displayed
				// companion's data counts as the removed item, so OldSlotIndex still gets an id.
				removedItem = amuletData ?? ((petItemData != null) ? petItemData.AmuletData : null);
				amuletData = null;
				// The OR keeps a pending change flagged: a later reset with isChanged false does
				// not clear it.
				ChangeAmulet = ChangeAmulet || isChanged;
				break;
			case AccessoryTypeKinds.Ring1:
				removedItem = ring1Data ?? ((petItemData != null) ? petItemData.Ring1Data : null);
				ring1Data = null;
				ChangeRing1 = ChangeRing1 || isChanged;
				break;
			case AccessoryTypeKinds.Ring2:
				removedItem = ring2Data ?? ((petItemData != null) ? petItemData.Ring2Data : null);
				ring2Data = null;
				ChangeRing2 = ChangeRing2 || isChanged;
				break;
		}

		// With nothing removed, OldSlotIndex keeps its previous value.
		if (removedItem != null)
		{
			oldSlotIndex = removedItem.InventoryID;
		}

		// The whole view is blanked, because the slot shows only one item at a time.
		ClearView();
	}

	/*
	 * --------------------------------------------------
	 * VIEW
	 * --------------------------------------------------
	 */

	private void ClearView()
	{
		// Each view part is null-checked, so a slot with some parts unassigned still clears what
		// it has.
		if (gradeBackgroundSprite != null)
		{
			gradeBackgroundSprite.sprite = null;
			gradeBackgroundSprite.color = Color.clear;
		}

		if (iconSprite != null)
		{
			iconSprite.sprite = null;
			iconSprite.color = Color.clear;
		}

		if (gradeSpriteList != null)
		{
			for (int i = 0; i < gradeSpriteList.Count; i++)
			{
				gradeSpriteList[i].gameObject.SetActive(false);
			}
		}

		if (petCompanionText != null)
		{
			petCompanionText.text = string.Empty;
		}
	}

	private void ShowGrade(int grade, Sprite iconSpriteImage)
	{
		// Clamp example: grade 0 becomes 1 and grade 9 becomes 6. The name lookup stays in range,
		// and at most six grade images light up.
		grade = Mathf.Clamp(grade, 1, GRADE_CATEGORY_NAMES.Length - 1);

		if (gradeBackgroundSprite != null)
		{
			gradeBackgroundSprite.sprite = AssetBundleLoader.Instance.
				GetAssetBundleSprite("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
				GameInformation.innerBackgroundBundleVersion,
				GRADE_CATEGORY_NAMES[grade]);
			gradeBackgroundSprite.color = Color.white;
		}

		if (iconSprite != null)
		{
			iconSprite.sprite = iconSpriteImage;
			iconSprite.color = Color.white;
		}

		if (gradeSpriteList != null)
		{
			// Grade 3 turns on entries 0 to 2. The rest stay off, because both callers run
			// ClearView first.
			for (int i = 0; i < grade && i < gradeSpriteList.Count; i++)
			{
				gradeSpriteList[i].gameObject.SetActive(true);
			}
		}
	}

	private void ShowPet()
	{
		// Clearing first means a null companion leaves the slot blank instead of showing the
		// previous item.
		ClearView();

		if (petItemData == null)
		{
			return;
		}

		Sprite petIcon = AssetBundleLoader.Instance.
			GetAssetBundleSprite("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",
			GameInformation.petIconBundleVersion,
			petItemData.petName);

		ShowGrade((int)petItemData.petGrade, petIcon);

		if (petCompanionText != null)
		{
			petCompanionText.text = Localization.Localize(petItemData.petName);
		}
	}

	private void ShowAccessory(AccessoryItem accessoryItem)
	{
		ClearView();

		// An accessory with an empty name is treated like no accessory and leaves the view blank.
		if (accessoryItem == null || string.IsNullOrEmpty(accessoryItem.ItemName))
		{
			return;
		}

		// A sprite already held by the item is used. Otherwise the icon is loaded from the item
		// bundle by the item's name.
		Sprite accessoryIcon = accessoryItem.Itemsprite;
		if (accessoryIcon == null)
		{
			accessoryIcon = AssetBundleLoader.Instance.
				GetAssetBundleSprite("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle",
				GameInformation.itemItemBundleVersion,
				accessoryItem.ItemName);
		}

		ShowGrade((int)accessoryItem.Grade, accessoryIcon);

		if (petCompanionText != null)
		{
			petCompanionText.text = Localization.Localize(accessoryItem.ItemName);
		}
	}
}
