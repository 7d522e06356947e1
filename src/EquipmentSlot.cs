/*
 * Holds one worn part's item data and draws it in a slot of the equipment screen. The data side is
 * a status, a type, an index and one item field per part; the creator sets only the field for the
 * slot's type, and the private ArmorData and AccessoryData pick whichever field is set. The
 * drawing side resets or fills the grade stars, the level labels, the category frame and the item
 * icon. InitializeDefaultSlot runs all the resets, and EnableItem makes the frame and icon visible
 * again before a new item is shown.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One equipment slot: the weapon, an armour piece or an accessory the character wears. The
/// equipment screen shows it; EquipmentDataHandlerVer2 keeps one per part as plain data.
/// </summary>
public class EquipmentSlot : MonoBehaviour
{
	public enum SlotStatus
	{
		EMPTY,
		EQUIPPED,
		UNEQUIPPED
	}

	public enum EquipType
	{
		WEAPON,
		SHIRT,
		PANTS,
		GAUNTLET,
		SHOES,
		HELM,
		NECKLACE,
		RING1,
		RING2
	}

	[Space(10)]
	[Header("SLOT VARIABLES")]

	[SerializeField]
	private Image itemCategorySprite;

	[SerializeField]
	private Image itemIconSprite;

	/// <summary>
	/// Star images in display order; InitializeGrade turns on the first N of them.
	/// </summary>
	[SerializeField]
	private List<Image> itemGradeSpriteList;

	[SerializeField]
	private Text requiredLevelLabel;

	[SerializeField]
	private Text upgradeLevelLabel;

	[Space(10)]
	[Header("SLOT DATA")]

	[SerializeField]
	private int slotIndex = -1;

	[SerializeField]
	private SlotStatus equipSlotStatus;

	[SerializeField]
	private EquipType equipType;

	[SerializeField]
	private WeaponItem weaponItemData;

	[SerializeField]
	private ArmorItem shirtItemData;

	[SerializeField]
	private ArmorItem pantsItemData;

	[SerializeField]
	private ArmorItem gauntletItemData;

	[SerializeField]
	private ArmorItem shoesItemData;

	[SerializeField]
	private ArmorItem helmItemData;

	[SerializeField]
	private AccessoryItem necklaceData;

	[SerializeField]
	private AccessoryItem ring1Data;

	[SerializeField]
	private AccessoryItem ring2Data;

	public int SlotIndex
	{
		get { return slotIndex; }
		set { slotIndex = value; }
	}

	public SlotStatus EquipSlotStatus
	{
		get { return equipSlotStatus; }
		set { equipSlotStatus = value; }
	}

	public EquipType EquipTypeGetSet
	{
		get { return equipType; }
		set { equipType = value; }
	}

	public WeaponItem WeaponItemData
	{
		get { return weaponItemData; }
		set { weaponItemData = value; }
	}

	public ArmorItem ShirtItemData
	{
		get { return shirtItemData; }
		set { shirtItemData = value; }
	}

	public ArmorItem PantsItemData
	{
		get { return pantsItemData; }
		set { pantsItemData = value; }
	}

	public ArmorItem GauntletItemData
	{
		get { return gauntletItemData; }
		set { gauntletItemData = value; }
	}

	public ArmorItem ShoesItemData
	{
		get { return shoesItemData; }
		set { shoesItemData = value; }
	}

	public ArmorItem HelmItemData
	{
		get { return helmItemData; }
		set { helmItemData = value; }
	}

	public AccessoryItem NecklaceData
	{
		get { return necklaceData; }
		set { necklaceData = value; }
	}

	public AccessoryItem Ring1Data
	{
		get { return ring1Data; }
		set { ring1Data = value; }
	}

	public AccessoryItem Ring2Data
	{
		get { return ring2Data; }
		set { ring2Data = value; }
	}

	public Image ItemCategorySprite
	{
		get { return itemCategorySprite; }
	}

	public Image ItemIconSprite
	{
		get { return itemIconSprite; }
	}

	/// <summary>
	/// The item data of this slot's part, whichever kind it holds.
	/// </summary>
	private AccessoryItem AccessoryData
	{
		get
		{
			// Checked in the order necklace, ring 1, ring 2; the first non-null field wins, and
			// the result is null when none is set.
			if (necklaceData != null)
			{
				return necklaceData;
			}
			return (ring1Data != null) ? ring1Data : ring2Data;
		}
	}

	private ArmorItem ArmorData
	{
		get
		{
			// Checked in the order shirt, pants, gauntlet, shoes, helm; the result is null when
			// none is set.
			if (shirtItemData != null)
			{
				return shirtItemData;
			}
			if (pantsItemData != null)
			{
				return pantsItemData;
			}
			if (gauntletItemData != null)
			{
				return gauntletItemData;
			}
			return (shoesItemData != null) ? shoesItemData : helmItemData;
		}
	}

	/*
	 * --------------------------------------------------
	 * GRADE CONTROL
	 * --------------------------------------------------
	 */

	public void ResetGrade()
	{
		for (int i = 0; i < itemGradeSpriteList.Count; i++)
		{
			itemGradeSpriteList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows starCount grade stars (1 to 6).
	/// </summary>
	public void InitializeGrade(int starCount)
	{
		// Example: 0 shows one star, and 9 with six star images shows six. Stars already on are
		// never turned off here, so ResetGrade has to run first when the grade can drop.
		starCount = Mathf.Clamp(starCount, 1, Mathf.Min(6, itemGradeSpriteList.Count));

		for (int i = 0; i < starCount; i++)
		{
			itemGradeSpriteList[i].gameObject.SetActive(true);
		}
	}

	/*
	 * --------------------------------------------------
	 * TEXT CONTROL
	 * --------------------------------------------------
	 */

	public void ResetUpgradeLevelLabel()
	{
		upgradeLevelLabel.text = string.Empty;
	}

	/// <summary>
	/// Shows "+N", or "Max" in red once the item is at its upgrade cap.
	/// </summary>
	public void InitializeUpgradeLevelLabel(int upgradeLevel)
	{
		// Zero or negative levels clear the text and leave the colour as it was.
		if (upgradeLevel <= 0)
		{
			upgradeLevelLabel.text = string.Empty;
			return;
		}

		upgradeLevelLabel.text = "+" + upgradeLevel.ToString();
		// White is set on every call so that a slot that showed Max before does not stay red.
		upgradeLevelLabel.color = Color.white;

		bool isMax = false;

		// The cap test uses the item's own upgrade fields, not the argument, and checks the weapon
		// first, then armour, then the accessory. Example: argument 5 with a weapon at level 10 of
		// 10 shows Max in red.
		if (weaponItemData != null)
		{
			isMax = weaponItemData.itemUpgradeLevel >= weaponItemData.itemMaxUpgradeLevel;
		}
		else if (ArmorData != null)
		{
			isMax = ArmorData.itemUpgradeLevel >= ArmorData.itemMaxUpgradeLevel;
		}
		else if (AccessoryData != null)
		{
			isMax = AccessoryData.ItemUpgradeLevel >= AccessoryData.itemMaxUpgradeLevel;
		}

		if (isMax)
		{
			upgradeLevelLabel.text = Localization.Localize("Max");
			upgradeLevelLabel.color = Color.red;
		}
	}

	public void ResetRequiredLevelLabel()
	{
		requiredLevelLabel.text = string.Empty;
	}

	public void InitializeRequiredLevellabel(int requiredLevel)
	{
		// Level 12 shows the localized "Lvl." text followed by " 12".
		requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + requiredLevel.ToString();
	}

	/*
	 * --------------------------------------------------
	 * SPRITE CONTROL
	 * --------------------------------------------------
	 */

	public void ResetCategorySprite()
	{
		itemCategorySprite.sprite = null;
		// A clear colour hides the image while it stays enabled; EnableItem sets the colour back
		// to white.
		itemCategorySprite.color = Color.clear;
	}

	public void ResetItemSprite()
	{
		itemIconSprite.sprite = null;
		itemIconSprite.color = Color.clear;
	}

	/// <summary>
	/// Makes the category frame and the item icon visible again after a reset.
	/// </summary>
	public void EnableItem()
	{
		itemCategorySprite.enabled = true;
		itemCategorySprite.color = Color.white;

		itemIconSprite.enabled = true;
		itemIconSprite.color = Color.white;
	}

	/*
	 * --------------------------------------------------
	 * DEFAULT SLOT CONTROL
	 * --------------------------------------------------
	 */

	/// <summary>
	/// Clears the slot's look: no stars, labels, frame or icon. The item data stays.
	/// </summary>
	public void InitializeDefaultSlot()
	{
		// Only the look is reset; the item data fields keep their values.
		ResetGrade();
		ResetRequiredLevelLabel();
		ResetUpgradeLevelLabel();
		ResetCategorySprite();
		ResetItemSprite();
	}
}
