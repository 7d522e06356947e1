/*
 * Drives one item slot of the blacksmith advance view: it holds either a weapon or an armor item,
 * a slot index and an empty or full state, and draws that item into its images and labels. Callers
 * store an item through the properties or the Initialize methods, blank the visuals with
 * InitializeDefaultSlot, then call InitializeUpgradeSlot to show grade stars, gemstone bonus rows,
 * sprites, the required level and the upgrade level. Removing the item runs a coroutine that
 * empties the screen's upgrade and material slots and rebuilds the matching inventory tab. Two
 * coroutines post the item's current stats to the game server and write the returned next-level
 * values back onto the item data. Clicking the slot sends the active inventory screen to its
 * weapon tab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Upgrade slot.
/// </summary>
public class UpgradeSlot : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Slot variables.
	/// </summary>
	#region SLOT VARIABLES
	[Space(10)]
	[Header("SLOT VARIABLES")]

	[SerializeField]
	private Image itemCategorySprite = null;

	/// <summary>
	/// Item picture: the reset methods give it no sprite and a clear color, and
	/// InitializeUpgradeSlot assigns a sprite and sets it white.
	/// </summary>
	[SerializeField]
	private Image itemSprite = null;

	/// <summary>
	/// One star image per grade step. InitializeGrade and InitializeUpgradeSlot index it from 0 up
	/// to the grade value, so a six-star item needs at least six entries.
	/// </summary>
	[SerializeField]
	private List<Image> itemGradeSpriteList = null;

	/// <summary>
	/// Parent object of the jewel images: ResetJewel hides it and InitializeJewel shows it.
	/// </summary>
	[SerializeField]
	private Image jewelContainer = null;

	/// <summary>
	/// InitializeJewel clamps its count to 1 through 4 and indexes from 0, so the top count needs
	/// four entries here.
	/// </summary>
	[SerializeField]
	private List<Image> itemJewelSpriteList = null;

	/// <summary>
	/// Shows the localized "Lvl." text, a space and the level number; for example, level 12 gives
	/// the localized prefix followed by " 12".
	/// </summary>
	[SerializeField]
	private Text requiredLevelLabel = null;

	/// <summary>
	/// Shows "+n" in white below the maximum upgrade level, the localized "Max" in red at the
	/// maximum, and is hidden at level 0.
	/// </summary>
	[SerializeField]
	private Text upgradeLevelLabel = null;

	[Space(10)]
	[Header("DATA")]

	[SerializeField]
	private int slotIndex = 0;

	/// <summary>
	/// Starts EMPTY and returns to EMPTY through ResetData or a removal; no code in this class sets
	/// FULL, so callers set it through UpgradeSlotState.
	/// </summary>
	[SerializeField]
	private SlotState slotState = SlotState.EMPTY;

	/// <summary>
	/// Each branching method here tests this field before armorItemData, so when both are set the
	/// weapon wins and the armor is ignored.
	/// </summary>
	[SerializeField]
	private WeaponItem weaponItemData = null;

	/// <summary>
	/// Used only when weaponItemData is null, or in InitializeUpgradeSlot when the weapon has an
	/// empty name.
	/// </summary>
	[SerializeField]
	private ArmorItem armorItemData = null;

	[Space(10)]
	[Header("PATH LOCATIONS")]
	public const string CATEGORY_PATH_STRING = "NewUI/InventoryScreen/CategoryIcons/";

	/// <summary>
	/// The upgrade slot state.
	/// </summary>
	public enum SlotState
	{
		EMPTY,
		FULL,
		/// <summary>
		/// SIZE is numbered 2, the count of the states listed before it.
		/// </summary>
		SIZE
	}

	#endregion

	/// <summary>
	/// Upgrade weapon slots.
	/// </summary>
	#region UPGRADE WEAPON SLOT STATS
	[Space(10)]
	[Header("UPGRADE WEAPON SLOT STATS")]

	[SerializeField]
	private GridLayoutGroup weaponContainer = null;

	/// <summary>
	/// InitializeUpgradeSlot writes the whole attack range into this label as "min~max"; for
	/// example, 10 and 15 give "10~15".
	/// </summary>
	public Text weaponAttackMinValueLabel;
	public Text weaponAttackMaxValueLabel;

	/// <summary>
	/// Six name and stat pairs, one per gemstone slot. ResetStatLabels hides each pair, and
	/// InitializeUpgradeSlot shows a pair only when the item's slot count reaches it and its
	/// attribute ID is nonzero.
	/// </summary>
	public Text weaponBonusOneNameLabel;
	public Text weaponBonusOneStatLabel;

	public Text weaponBonusTwoNameLabel;
	public Text weaponBonusTwoStatLabel;

	public Text weaponBonusThreeNameLabel;
	public Text weaponBonusThreeStatLabel;

	public Text weaponBonusFourNameLabel;
	public Text weaponBonusFourStatLabel;

	public Text weaponBonusFiveNameLabel;
	public Text weaponBonusFiveStatLabel;

	public Text weaponBonusSixNameLabel;
	public Text weaponBonusSixStatLabel;

	#endregion

	/// <summary>
	/// Upgrade armor slots.
	/// </summary>
	#region UPGRADE ARMOR SLOT STATS
	[Space(10)]
	[Header("UPGRADE ARMOR SLOT STATS")]

	[SerializeField]
	private GridLayoutGroup armorContainer = null;

	/// <summary>
	/// Receives the armor's defValue as a plain integer when an armor item is drawn.
	/// </summary>
	public Text armorDefValueLabel;

	/// <summary>
	/// Each name label gets the localized stat name from GetStatAttribute. Each stat label gets the
	/// stored value times 100 with two decimals; for example, 0.055 becomes "5.50".
	/// </summary>
	public Text armorBonusOneNameLabel;
	public Text armorBonusOneStatLabel;

	public Text armorBonusTwoNameLabel;
	public Text armorBonusTwoStatLabel;

	public Text armorBonusThreeNameLabel;
	public Text armorBonusThreeStatLabel;

	public Text armorBonusFourNameLabel;
	public Text armorBonusFourStatLabel;

	public Text armorBonusFiveNameLabel;
	public Text armorBonusFiveStatLabel;

	public Text armorBonusSixNameLabel;
	public Text armorBonusSixStatLabel;

	#endregion

	/// <summary>
	/// Stat containers
	/// </summary>
	#region STAT CONTAINERS

	public GridLayoutGroup ArmorContainer
	{
		// A null armorContainer makes ResetStatLabels and InitializeUpgradeSlot skip every armor
		// stat label, so the armor bonus labels are only needed when the container is assigned.
		get																						{ return armorContainer; }
		set																						{ armorContainer = value; }
	}

	public GridLayoutGroup WeaponContainer
	{
		// A null weaponContainer skips the weapon stat block in the same way.
		get																						{ return weaponContainer; }
		set																						{ weaponContainer = value; }
	}

	#endregion

    /// <summary>
    /// Weapon and armor item data.
    /// </summary>
	#region WEAPON & ARMOR ITEM DATA

	public WeaponItem WeaponItemData
	{
		// Plain field access that does not redraw anything; InitializeUpgradeSlot has to run
		// afterwards for the slot to show the new item.
		get 																						  { return weaponItemData; }
		set 																						  { weaponItemData = value; }
	}

	public ArmorItem ArmorItemData
	{
		get 																						  { return armorItemData; }
		set 																						  { armorItemData = value; }
	}

	#endregion

	/// <summary>
	/// Slot data.
	/// </summary>
	#region SLOT DATA

	public int SlotIndex
	{
		// -1 marks "no slot", as ResetData and RemoveMainMaterial set it; nothing here checks the
		// range.
		get 																						{ return slotIndex; }
		set 																						{ slotIndex = value; }
	}

	public SlotState UpgradeSlotState
	{
		// Stored only. No method in this class reads it to decide what to draw.
		get 																						{ return slotState; }
		set 																						{ slotState = value; }
	}

	public Image ItemCategorySprite
	{
		get 																						{ return itemCategorySprite; }
		set 																						{ itemCategorySprite = value; }
	}

	public Image ItemSprite
	{
		get 																						{ return itemSprite; }
		set 																						{ itemSprite = value; }
	}

	/// <summary>
	/// Clears only the data. The images and labels keep showing the old item until
	/// InitializeDefaultSlot runs, which is why the removal coroutine calls both on the material
	/// slot.
	/// </summary>
	public void ResetData()
	{
		armorItemData = null;
		weaponItemData = null;
		slotIndex = -1;
		slotState = UpgradeSlot.SlotState.EMPTY;
	}

	/// <summary>
	/// Initializes the weapon item data.
	/// </summary>
	/// <param name="weaponItemData">Weapon item data.</param>
	public void InitializeWeaponItemData(WeaponItem weaponItemData)
	{
		// Only stores the reference; it neither clears armorItemData nor redraws the slot.
		this.weaponItemData = weaponItemData;
	}

	/// <summary>
	/// Initializes the armor item data.
	/// </summary>
	/// <param name="armorItemData">Armor item data.</param>
	public void InitializeArmorItemData(ArmorItem armorItemData)
	{
		// Only stores the reference; it leaves weaponItemData as it is, and a non-null weapon
		// still takes precedence.
		this.armorItemData = armorItemData;
	}

	#endregion

	/// <summary>
	/// Upgrade item.
	/// </summary>
	#region UPGRADE ITEM

	/// <summary>
	/// Reset grade.
	/// </summary>
	public void ResetGrade()
	{
		// Hides every star, whatever grade was shown before.
		for (int i = 0; i < itemGradeSpriteList.Count; i++)
		{
			itemGradeSpriteList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Initializes the grade.
	/// </summary>
	/// <param name="starCount">Star count.</param>
	public void InitializeGrade(int starCount)
	{
		// Zero or a negative count still lights one star, and counts above 6 light six; for
		// example, 9 becomes 6. Stars already on stay on, so ResetGrade has to run first when the
		// grade drops.
		starCount = Mathf.Clamp(starCount, 1, 6);

		for (int i = 0; i < starCount; i++)
		{
			itemGradeSpriteList[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Reset jewel.
	/// </summary>
	public void ResetJewel()
	{
		// Hides the container as well as each jewel, so the whole jewel row disappears even if the
		// list is empty.
		jewelContainer.gameObject.SetActive(false);

		for (int i = 0; i < itemJewelSpriteList.Count; i++)
		{
			itemJewelSpriteList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Initializes the jewel.
	/// </summary>
	/// <param name="jewelCount">Jewel count.</param>
	public void InitializeJewel(int jewelCount)
	{
		jewelContainer.gameObject.SetActive(true);

		// The container is shown before clamping, so a count of 0 still shows the container with
		// one jewel, and 7 shows four.
		jewelCount = Mathf.Clamp(jewelCount, 1, 4);

		for (int i = 0; i < jewelCount; i++)
		{
			itemJewelSpriteList[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Reset required level label.
	/// </summary>
	public void ResetRequiredLevelLabel()
	{
		requiredLevelLabel.text = string.Empty;
	}

	/// <summary>
	/// Reset the upgrade level label.
	/// </summary>
	public void ResetUpgradeLevelLabel()
	{
		upgradeLevelLabel.text = string.Empty;
	}

	/// <summary>
	/// Initializes the requiredlevel label.
	/// </summary>
	/// <param name="requiredLevel">Required level.</param>
	public void InitializeRequiredLevellabel(int requiredLevel)
	{
		// Same format that InitializeUpgradeSlot uses; for example, 20 gives the localized "Lvl."
		// plus " 20".
		requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + requiredLevel.ToString();
	}

	/// <summary>
	/// Reset category sprite
	/// </summary>
	public void ResetCategorySprite()
	{
		// The clear color keeps the image invisible even after a sprite is assigned later, until
		// something sets the color back, as InitializeUpgradeSlot does right after assigning the
		// sprites.
		itemCategorySprite.sprite = null;
		itemCategorySprite.color = Color.clear;
	}

	/// <summary>
	/// Reset item sprite.
	/// </summary>
	public void ResetItemSprite()
	{
		itemSprite.sprite = null;
		itemSprite.color = Color.clear;
	}

	/// <summary>
	/// Initialize the existing default slot for upgrading.
	/// </summary>
	public void InitializeDefaultSlot()
	{
		// A visual-only reset: every star, jewel, label, sprite and stat block is blanked, while
		// the item data, index and state stay untouched, so the same data can be redrawn straight
		// after.
		ResetGrade();
		ResetJewel();
		ResetRequiredLevelLabel();
		ResetUpgradeLevelLabel();
		ResetCategorySprite();
		ResetItemSprite();

		ResetStatLabels();
	}

	/// <summary>
	/// Resets the stat labels.
	/// </summary>
	public void ResetStatLabels()
	{
		// Only the bonus pairs are hidden one by one; the attack range and defense labels are
		// hidden together with their containers. A null container skips its whole block.
		if(weaponContainer != null)
		{
			weaponContainer.gameObject.SetActive(false);
			weaponBonusOneNameLabel.gameObject.SetActive(false);
			weaponBonusOneStatLabel.gameObject.SetActive(false);
			weaponBonusTwoNameLabel.gameObject.SetActive(false);
			weaponBonusTwoStatLabel.gameObject.SetActive(false);
			weaponBonusThreeNameLabel.gameObject.SetActive(false);
			weaponBonusThreeStatLabel.gameObject.SetActive(false);
			weaponBonusFourNameLabel.gameObject.SetActive(false);
			weaponBonusFourStatLabel.gameObject.SetActive(false);
			weaponBonusFiveNameLabel.gameObject.SetActive(false);
			weaponBonusFiveStatLabel.gameObject.SetActive(false);
			weaponBonusSixNameLabel.gameObject.SetActive(false);
			weaponBonusSixStatLabel.gameObject.SetActive(false);
		}

		if (armorContainer != null)
		{
			armorContainer.gameObject.SetActive(false);
			armorBonusOneNameLabel.gameObject.SetActive(false);
			armorBonusOneStatLabel.gameObject.SetActive(false);
			armorBonusTwoNameLabel.gameObject.SetActive(false);
			armorBonusTwoStatLabel.gameObject.SetActive(false);
			armorBonusThreeNameLabel.gameObject.SetActive(false);
			armorBonusThreeStatLabel.gameObject.SetActive(false);
			armorBonusFourNameLabel.gameObject.SetActive(false);
			armorBonusFourStatLabel.gameObject.SetActive(false);
			armorBonusFiveNameLabel.gameObject.SetActive(false);
			armorBonusFiveStatLabel.gameObject.SetActive(false);
			armorBonusSixNameLabel.gameObject.SetActive(false);
			armorBonusSixStatLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Raises the remove this main item event.
	/// </summary>
	public void OnRemoveThisMainItem()
	{
		// The coroutine runs on this component, so Unity stops it if this GameObject is
		// deactivated or destroyed partway through.
		StartCoroutine(RemoveMainMaterial());
	}

	private IEnumerator RemoveMainMaterial()
	{
		// An empty slot ends at once without touching any screen.
		if (weaponItemData == null && armorItemData == null)
		{
			yield break;
		}
		else
		{
			// Both panels are looked up by name as the active screens and cast with as; the code
			// below uses them without null checks, so both have to be open when this runs.
			BlacksmithAdvanceScreen _BlacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
			InventorySystemScreen _InventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

			if (weaponItemData != null)
			{
				// Resets the screen's own UpgradeSlotItem first, then the material slot, then the
				// screen's advanced item and process state, and only then shows the screen's
				// message.
				_BlacksmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.EMPTY;
				_BlacksmithAdvanceScreen.UpgradeSlotItem.SlotIndex = -1;

				// Both item fields are cleared, so the emptied slot holds no removed item.
				_BlacksmithAdvanceScreen.UpgradeSlotItem.WeaponItemData = null;
				_BlacksmithAdvanceScreen.UpgradeSlotItem.ArmorItemData = null;
				_BlacksmithAdvanceScreen.UpgradeSlotItem.InitializeDefaultSlot();

				_BlacksmithAdvanceScreen.MaterialSlotItem.ResetData();
				_BlacksmithAdvanceScreen.MaterialSlotItem.InitializeDefaultSlot(false);

				_BlacksmithAdvanceScreen.ResetAdvancedItem();
				_BlacksmithAdvanceScreen.ResetBlacksmithProcess();
				_BlacksmithAdvanceScreen.ShowMessage();

				// Waits for the inventory weapon tab to rebuild before clearing the gold text, so
				// the gold label is cleared after the list is refreshed.
				yield return StartCoroutine(_InventorySystemScreen.InitializeWeaponTab(false, false));

				_BlacksmithAdvanceScreen.GoldValue.text = null;

				yield break;
			}
			else if (armorItemData != null)
			{
				// Same steps as the weapon branch, except that the armor tab is the one rebuilt.
				_BlacksmithAdvanceScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.EMPTY;
				_BlacksmithAdvanceScreen.UpgradeSlotItem.SlotIndex = -1;

				// Both item fields are cleared, so the emptied slot holds no removed item.
				_BlacksmithAdvanceScreen.UpgradeSlotItem.WeaponItemData = null;
				_BlacksmithAdvanceScreen.UpgradeSlotItem.ArmorItemData = null;
				_BlacksmithAdvanceScreen.UpgradeSlotItem.InitializeDefaultSlot();

				_BlacksmithAdvanceScreen.MaterialSlotItem.ResetData();
				_BlacksmithAdvanceScreen.MaterialSlotItem.InitializeDefaultSlot(false);

				_BlacksmithAdvanceScreen.ResetAdvancedItem();
				_BlacksmithAdvanceScreen.ResetBlacksmithProcess();
				_BlacksmithAdvanceScreen.ShowMessage();

				yield return StartCoroutine(_InventorySystemScreen.InitializeArmorTab(false, false));

				_BlacksmithAdvanceScreen.GoldValue.text = null;

				yield break;
			}
		}
	}

	/// <summary>
	/// Initialize the upgrade slot with data.
	/// </summary>
	public void InitializeUpgradeSlot()
	{
		// Defaults used when the grade matches none of the six checks: one star and the NORMAL
		// background key.
		int _gradeValue = 1;
		string _gradeString = "NORMAL";

		// An item with an empty name counts as absent, so a weapon with no name falls through to
		// the armor branch, and if neither branch applies nothing is drawn.
		if (weaponItemData != null && !string.IsNullOrEmpty(WeaponItemData.itemName))
		{
			// Compared against the ItemSlots values cast to int, so the stored count has to use
			// the same numbering as that enum.
			int _maxGemstoneSlot = weaponItemData.maxGemstoneSlot;

			// Grades one to six map to 1 to 6 stars and to the keys NORMAL, ENHANCED, MAGICAL,
			// RARE, EPIC and LEGENDARY, which name the background sprite; for example, FOURSTAR
			// gives four stars and "RARE".
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
			{
				_gradeValue = 1;
				_gradeString = "NORMAL";
			}
			else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
			{
				_gradeValue = 2;
				_gradeString = "ENHANCED";
			}
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
			{
				_gradeValue = 3;
				_gradeString = "MAGICAL";
			}
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
			{
				_gradeValue = 4;
				_gradeString = "RARE";
			}
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
			{
				_gradeValue = 5;
				_gradeString = "EPIC";
			}
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
			{
				_gradeValue = 6;
				_gradeString = "LEGENDARY";
			}

			// Each slot-count case turns on bonus rows one up to that count whose attribute ID is
			// nonzero; for example, FOURSLOT with IDs 3, 0, 7, 0 shows rows one and three only. A
			// count that matches no case shows no rows. Rows are only ever turned on here, so
			// ResetStatLabels has to run first to hide the rows left by the previous item.
			if (_maxGemstoneSlot == (int)WeaponItem.ItemSlots.ONESLOT)
			{
				if (weaponContainer != null)
				{
					if (weaponItemData.gemstoneAttrbID_One != 0)
					{
						weaponBonusOneNameLabel.gameObject.SetActive(true);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)WeaponItem.ItemSlots.TWOSLOT)
			{
				if (weaponContainer != null)
				{
					if (weaponItemData.gemstoneAttrbID_One != 0)
					{
						weaponBonusOneNameLabel.gameObject.SetActive(true);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Two != 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(true);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)WeaponItem.ItemSlots.THREESLOT)
			{
				if (weaponContainer != null)
				{
					if (weaponItemData.gemstoneAttrbID_One != 0)
					{
						weaponBonusOneNameLabel.gameObject.SetActive(true);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Two != 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(true);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Three != 0)
					{
						weaponBonusThreeNameLabel.gameObject.SetActive(true);
						weaponBonusThreeStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)WeaponItem.ItemSlots.FOURSLOT)
			{
				if (weaponContainer != null)
				{
					if (weaponItemData.gemstoneAttrbID_One != 0)
					{
						weaponBonusOneNameLabel.gameObject.SetActive(true);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Two != 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(true);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Three != 0)
					{
						weaponBonusThreeNameLabel.gameObject.SetActive(true);
						weaponBonusThreeStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Four != 0)
					{
						weaponBonusFourNameLabel.gameObject.SetActive(true);
						weaponBonusFourStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)WeaponItem.ItemSlots.FIVESLOT)
			{
				if (weaponContainer != null)
				{
					if (weaponItemData.gemstoneAttrbID_One != 0)
					{
						weaponBonusOneNameLabel.gameObject.SetActive(true);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Two != 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(true);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Three != 0)
					{
						weaponBonusThreeNameLabel.gameObject.SetActive(true);
						weaponBonusThreeStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Four != 0)
					{
						weaponBonusFourNameLabel.gameObject.SetActive(true);
						weaponBonusFourStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Five != 0)
					{
						weaponBonusFiveNameLabel.gameObject.SetActive(true);
						weaponBonusFiveStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)WeaponItem.ItemSlots.SIXSLOT)
			{
				if (weaponContainer != null)
				{
					if (weaponItemData.gemstoneAttrbID_One != 0)
					{
						weaponBonusOneNameLabel.gameObject.SetActive(true);
						weaponBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Two != 0)
					{
						weaponBonusTwoNameLabel.gameObject.SetActive(true);
						weaponBonusTwoStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Three != 0)
					{
						weaponBonusThreeNameLabel.gameObject.SetActive(true);
						weaponBonusThreeStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Four != 0)
					{
						weaponBonusFourNameLabel.gameObject.SetActive(true);
						weaponBonusFourStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Five != 0)
					{
						weaponBonusFiveNameLabel.gameObject.SetActive(true);
						weaponBonusFiveStatLabel.gameObject.SetActive(true);
					}

					if (weaponItemData.gemstoneAttrbID_Six != 0)
					{
						weaponBonusSixNameLabel.gameObject.SetActive(true);
						weaponBonusSixStatLabel.gameObject.SetActive(true);
					}
				}
			}

			// The grade key picks the background sprite and the item name picks the item sprite,
			// and each bundle is requested with its version from GameInformation.
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, _gradeString);

			itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, weaponItemData.itemName);

			// The reset methods made both images clear, so they are set white here to become
			// visible again.
			itemCategorySprite.color = Color.white;
			itemSprite.color = Color.white;

			// Stars are only switched on, up to the grade value; stars left over from a higher
			// grade need ResetGrade first.
			for (int i = 0; i < _gradeValue; i++)
			{
				itemGradeSpriteList[i].gameObject.SetActive(true);
			}

			requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + weaponItemData.requiredLevel.ToString();
			requiredLevelLabel.gameObject.SetActive(true);

			// Level 0 hides the label. A level equal to itemMaxUpgradeLevel shows "Max" in red,
			// and any other level shows "+n"; for example, level 3 with a maximum of 10 shows
			// "+3".
			if (weaponItemData.itemUpgradeLevel > 0)
			{
				if (weaponItemData.itemUpgradeLevel != weaponItemData.itemMaxUpgradeLevel)
				{
					upgradeLevelLabel.text = "+" + weaponItemData.itemUpgradeLevel.ToString();
					upgradeLevelLabel.color = Color.white;
				}
				else
				{
					upgradeLevelLabel.text = Localization.Localize("Max");
					upgradeLevelLabel.color = Color.red;
				}

				upgradeLevelLabel.gameObject.SetActive(true);
			}
			else
			{
				upgradeLevelLabel.text = string.Empty;
				upgradeLevelLabel.gameObject.SetActive(false);
			}

			// Shows the weapon stat block; of its labels, this branch writes only the attack range
			// text.
			if(weaponContainer != null)
			{
				weaponContainer.gameObject.SetActive(true);
				weaponAttackMinValueLabel.text = weaponItemData.attackMinValue.ToString() + "~" + weaponItemData.attackMaxValue.ToString();
			}
		}
		else if (armorItemData != null && !string.IsNullOrEmpty(armorItemData.itemName))
		{
			// Mirrors the weapon branch for grade, bonus rows, level labels and images, and it
			// also fills in the bonus texts.
			int _maxGemstoneSlot = armorItemData.maxGemstoneSlot;

			if (armorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
			{
				_gradeValue = 1;
				_gradeString = "NORMAL";
			}
			else if (armorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
			{
				_gradeValue = 2;
				_gradeString = "ENHANCED";
			}
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
			{
				_gradeValue = 3;
				_gradeString = "MAGICAL";
			}
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
			{
				_gradeValue = 4;
				_gradeString = "RARE";
			}
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
			{
				_gradeValue = 5;
				_gradeString = "EPIC";
			}
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
			{
				_gradeValue = 6;
				_gradeString = "LEGENDARY";
			}

			if (_maxGemstoneSlot == (int)ArmorItem.ItemSlots.ONESLOT)
			{
				if (armorContainer != null)
				{
					if (armorItemData.gemstoneAttrbID_One != 0)
					{
						armorBonusOneNameLabel.gameObject.SetActive(true);
						armorBonusOneStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)ArmorItem.ItemSlots.TWOSLOT)
			{
				if (armorContainer != null)
				{
					if (armorItemData.gemstoneAttrbID_One != 0)
					{
						armorBonusOneNameLabel.gameObject.SetActive(true);
						armorBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(true);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)ArmorItem.ItemSlots.THREESLOT)
			{
				if (armorContainer != null)
				{
					if (armorItemData.gemstoneAttrbID_One != 0)
					{
						armorBonusOneNameLabel.gameObject.SetActive(true);
						armorBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(true);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Three != 0)
					{
						armorBonusThreeNameLabel.gameObject.SetActive(true);
						armorBonusThreeStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)ArmorItem.ItemSlots.FOURSLOT)
			{
				if (armorContainer != null)
				{
					if (armorItemData.gemstoneAttrbID_One != 0)
					{
						armorBonusOneNameLabel.gameObject.SetActive(true);
						armorBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(true);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Three != 0)
					{
						armorBonusThreeNameLabel.gameObject.SetActive(true);
						armorBonusThreeStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Four != 0)
					{
						armorBonusFourNameLabel.gameObject.SetActive(true);
						armorBonusFourStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)ArmorItem.ItemSlots.FIVESLOT)
			{
				if (armorContainer != null)
				{
					if (armorItemData.gemstoneAttrbID_One != 0)
					{
						armorBonusOneNameLabel.gameObject.SetActive(true);
						armorBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(true);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Three != 0)
					{
						armorBonusThreeNameLabel.gameObject.SetActive(true);
						armorBonusThreeStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Four != 0)
					{
						armorBonusFourNameLabel.gameObject.SetActive(true);
						armorBonusFourStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Five != 0)
					{
						armorBonusFiveNameLabel.gameObject.SetActive(true);
						armorBonusFiveStatLabel.gameObject.SetActive(true);
					}
				}
			}
			else if (_maxGemstoneSlot == (int)ArmorItem.ItemSlots.SIXSLOT)
			{
				if (armorContainer != null)
				{
					if (armorItemData.gemstoneAttrbID_One != 0)
					{
						armorBonusOneNameLabel.gameObject.SetActive(true);
						armorBonusOneStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Two != 0)
					{
						armorBonusTwoNameLabel.gameObject.SetActive(true);
						armorBonusTwoStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Three != 0)
					{
						armorBonusThreeNameLabel.gameObject.SetActive(true);
						armorBonusThreeStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Four != 0)
					{
						armorBonusFourNameLabel.gameObject.SetActive(true);
						armorBonusFourStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Five != 0)
					{
						armorBonusFiveNameLabel.gameObject.SetActive(true);
						armorBonusFiveStatLabel.gameObject.SetActive(true);
					}

					if (armorItemData.gemstoneAttrbID_Six != 0)
					{
						armorBonusSixNameLabel.gameObject.SetActive(true);
						armorBonusSixStatLabel.gameObject.SetActive(true);
					}
				}
			}

			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, _gradeString);

			// CharacterPlayer 0 selects the male armor bundle; any other value selects the female
			// bundle, each with its own version.
			if (GameInformation.CharacterPlayer == 0)
			{
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, armorItemData.itemName);
			}
			else
			{
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, armorItemData.itemName);
			}

			itemCategorySprite.color = Color.white;
			itemSprite.color = Color.white;

			for (int i = 0; i < _gradeValue; i++)
			{
				itemGradeSpriteList[i].gameObject.SetActive(true);
			}

			requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + armorItemData.requiredLevel.ToString();
			requiredLevelLabel.gameObject.SetActive(true);

			if (armorItemData.itemUpgradeLevel > 0)
			{
				if (armorItemData.itemUpgradeLevel != armorItemData.itemMaxUpgradeLevel)
				{
					upgradeLevelLabel.text = "+" + armorItemData.itemUpgradeLevel.ToString();
					upgradeLevelLabel.color = Color.white;
				}
				else
				{
					upgradeLevelLabel.text = Localization.Localize("Max");
					upgradeLevelLabel.color = Color.red;
				}

				upgradeLevelLabel.gameObject.SetActive(true);
			}
			else
			{
				upgradeLevelLabel.text = string.Empty;
				upgradeLevelLabel.gameObject.SetActive(false);
			}
			
			if (armorContainer != null)
			{
				armorContainer.gameObject.SetActive(true);

				// Written only when the armor container exists, like all the armor stat texts
				// below.
				armorDefValueLabel.text = armorItemData.defValue.ToString();

				// All six rows get text whatever the slot count, but only rows turned on earlier
				// are visible. An ID of 0 maps to an empty name through GetStatAttribute.
				armorBonusOneNameLabel.text = Localization.Localize(GetStatAttribute(armorItemData.gemstoneAttrbID_One.ToString()));
				armorBonusOneStatLabel.text = (armorItemData.gemstoneAttrbStat_One * 100).ToString("F2");

				armorBonusTwoNameLabel.text = Localization.Localize(GetStatAttribute(armorItemData.gemstoneAttrbID_Two.ToString()));
				armorBonusTwoStatLabel.text = (armorItemData.gemstoneAttrbStat_Two * 100).ToString("F2");

				armorBonusThreeNameLabel.text = Localization.Localize(GetStatAttribute(armorItemData.gemstoneAttrbID_Three.ToString()));
				armorBonusThreeStatLabel.text = (armorItemData.gemstoneAttrbStat_Three * 100).ToString("F2");

				armorBonusFourNameLabel.text = Localization.Localize(GetStatAttribute(armorItemData.gemstoneAttrbID_Four.ToString()));
				armorBonusFourStatLabel.text = (armorItemData.gemstoneAttrbStat_Four * 100).ToString("F2");

				armorBonusFiveNameLabel.text = Localization.Localize(GetStatAttribute(armorItemData.gemstoneAttrbID_Five.ToString()));
				armorBonusFiveStatLabel.text = (armorItemData.gemstoneAttrbStat_Five * 100).ToString("F2");

				armorBonusSixNameLabel.text = Localization.Localize(GetStatAttribute(armorItemData.gemstoneAttrbID_Six.ToString()));
				armorBonusSixStatLabel.text = (armorItemData.gemstoneAttrbStat_Six * 100).ToString("F2");
			}
		}
	}

	/// <summary>
	/// Takes the ID as text, so callers convert it with ToString. It maps "1" through "17" to the
	/// English keys that callers pass to Localization.Localize, and any other text, including "0",
	/// to an empty string; for example, 15 gives "HP".
	/// </summary>
	public string GetStatAttribute(string statNum)
	{
		if (statNum == "1")
		{
			return "ATK";
		}
		else if (statNum == "2")
		{
			return "HIT RATE";
		}
		else if (statNum == "3")
		{
			return "CRIT RATE";
		}
		else if (statNum == "4")
		{
			return "CRIT DMG";
		}
		else if (statNum == "5")
		{
			return "SKILL BONUS DMG";
		}
		else if (statNum == "6")
		{
			return "STUN CHANCE";
		}
		else if (statNum == "7")
		{
			return "FREEZE AND DEF - 25";
		}
		else if (statNum == "8")
		{
			return "POISON CHANCE";
		}
		else if (statNum == "9")
		{
			return "ARMOR POINTS";
		}
		else if (statNum == "10")
		{
			return "DODGE RATE";
		}
		else if (statNum == "11")
		{
			return "MP";
		}
		else if (statNum == "12")
		{
			return "MP REGEN";
		}
		else if (statNum == "13")
		{
			return "BONUS GOLD DROP";
		}
		else if (statNum == "14")
		{
			return "BONUS EXP";
		}
		else if (statNum == "15")
		{
			return "HP";
		}
		else if (statNum == "16")
		{
			return "HP REGEN";
		}
		else if (statNum == "17")
		{
			return "RETURN DMG";
		}

		return string.Empty;
	}

	/// <summary>
	/// Posts the current defense, the attack range, the equip type and the item level, then parses
	/// the comma-separated reply into the next-level values of whichever item is set.
	/// </summary>
	public IEnumerator DisplayNextStat(int curdef, int atkmin, int atkmax, int itemlevel, string EquipType)
	{
		string display_next_stat_Url = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment_Next_Stats.php";

		WWWForm Next_Stat_Form = new WWWForm();
		Next_Stat_Form.AddField("curdef", curdef);
		Next_Stat_Form.AddField("curatkmin", atkmin);
		Next_Stat_Form.AddField("curatkmax", atkmax);
		Next_Stat_Form.AddField("EquipType", EquipType);
		Next_Stat_Form.AddField("itemlevel", (itemlevel));

		WWW display_next_stat_post = new WWW(display_next_stat_Url, Next_Stat_Form);
		// Yields on the request's Get member before reading error and text.
		yield return display_next_stat_post.Get;

		if(display_next_stat_post.error != null)
		{
			// Any request error retries with the same arguments after a pause and waits for the
			// retry, so this coroutine only finishes once a request succeeds; with the server down
			// it never ends and starts a new request after each failure.
			yield return new WaitForSeconds(3f);
			yield return StartCoroutine(DisplayNextStat(curdef, atkmin, atkmax, itemlevel, EquipType));
			yield break;
		}

		string _nextStatsPost = display_next_stat_post.text;

		// A reply such as "120,150" gives a weapon a next attack of 120 to 150, while armor reads
		// only the first field, 120. A field that is not an integer makes int.Parse throw, which
		// ends the coroutine without storing anything.
		string[] _dataString = _nextStatsPost.Split(',');

		// The weapon is checked first, as elsewhere; if neither item is set, the reply is
		// discarded.
		if(weaponItemData != null)
		{
			weaponItemData.nextAttackMinValue = int.Parse(_dataString[0]);
			weaponItemData.nextAttackMaxValue = int.Parse(_dataString[1]);
		}
		else if(armorItemData != null)
		{
			armorItemData.nextDefValue = int.Parse(_dataString[0]);
		}
	}

	/// <summary>
	/// Same request and parsing as DisplayNextStat, with the extra step of closing the loading
	/// window once the values are stored.
	/// </summary>
	public IEnumerator FinalDisplayNextStat(int curdef, int atkmin, int atkmax, int itemlevel, string EquipType)
	{
		string display_next_stat_Url = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment_Next_Stats.php";

		WWWForm Next_Stat_Form = new WWWForm();
		Next_Stat_Form.AddField("curdef", curdef);
		Next_Stat_Form.AddField("curatkmin", atkmin);
		Next_Stat_Form.AddField("curatkmax", atkmax);
		Next_Stat_Form.AddField("EquipType", EquipType);
		Next_Stat_Form.AddField("itemlevel", (itemlevel));

		WWW display_next_stat_post = new WWW(display_next_stat_Url, Next_Stat_Form);
		yield return display_next_stat_post.Get;

		// Looked up after the first request returns, so it finds the loading window only if that
		// window is active at that moment; a missing window is skipped by the null checks.
		LoadingWindowScreen _loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

		if (display_next_stat_post.error != null)
		{
			// On failure this waits for DisplayNextStat, which retries until a request succeeds,
			// then closes the loading window found above as the success path does.
			yield return StartCoroutine(DisplayNextStat(curdef, atkmin, atkmax, itemlevel, EquipType));
			if (_loadingWindowScreen != null)
			{
				_loadingWindowScreen.OnBack();
			}
			yield break;
		}

		string _nextStatsPost = display_next_stat_post.text;

		string[] _dataString = _nextStatsPost.Split(',');

		if (weaponItemData != null)
		{
			weaponItemData.nextAttackMinValue = int.Parse(_dataString[0]);
			weaponItemData.nextAttackMaxValue = int.Parse(_dataString[1]);
		}
		else if (armorItemData != null)
		{
			armorItemData.nextDefValue = int.Parse(_dataString[0]);
		}

		// Runs after the next-level values are written, so the window closes only once the item
		// data is updated.
		if (_loadingWindowScreen != null)
		{
			_loadingWindowScreen.OnBack();
		}
	}
	#endregion

    /// <summary>
    /// Raises the PointerClick event.
    /// </summary>	
	public void OnPointerClick(PointerEventData eventData)
	{
		// Acts only when the inventory screen is active: it calls OnChangeTab(false) and then the
		// weapon tab click handler, and the slot's own item data plays no part.
		InventorySystemScreen _InventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

		if (_InventorySystemScreen != null)
		{
			_InventorySystemScreen.OnChangeTab(false);

			_InventorySystemScreen.OnWeaponTabButtonClick();
		}
	}
}
