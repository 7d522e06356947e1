/*
 * Keeps one process-wide set of equipment slots, created lazily by Instance on first use. The
 * private constructor builds every slot as an empty slot holding a fresh blank item, so readers
 * such as GetItemHitRate find both a slot and an item object in place from the start. Each
 * Initialize method and ResetOtherPlayerEquipmentHandlers replace slots with new empty ones rather
 * than clearing the old ones. The other player's set lives in separate fields, so resetting it
 * leaves what the player wears untouched.
 */
using UnityEngine;

/// <summary>
/// Holds what the player wears (equipment, costume and the two potion slots) and, when another
/// player's details are open, what that player wears. The loaders fill the slots' item data; the
/// screens and stat formulas read it.
/// </summary>
public class EquipmentDataHandlerVer2
{
	/// <summary>
	/// Created on the first read of Instance and kept for the rest of the run.
	/// </summary>
	private static EquipmentDataHandlerVer2 instance;

	private EquipmentSlot weaponSlot, shirtSlot, pantsSlot, gauntletSlot, shoesSlot, helmSlot;
	private EquipmentSlot necklaceSlot, ring1Slot, ring2Slot;

	private EquipmentSlot weaponCostumeSlot, shirtCostumeSlot, pantsCostumeSlot, gauntletCostumeSlot, shoesCostumeSlot, helmCostumeSlot;

	private EquipmentSlot otherWeaponSlot, otherShirtSlot, otherPantsSlot, otherGauntletSlot, otherShoesSlot, otherHelmSlot;
	private EquipmentSlot otherNecklaceSlot, otherRing1Slot, otherRing2Slot;

	private PotionSlot potionSlotOne, potionSlotTwo;

	/// <summary>
	/// Every slot starts empty, so the slots and their item data are never null.
	/// </summary>
	private EquipmentDataHandlerVer2()
	{
		InitializeWeaponSlot();
		InitializeShirtSlot();
		InitializePantsSlot();
		InitializeGauntletSlot();
		InitializeShoesSlot();
		InitializeHelmSlot();
		InitializeNeckaceSlot();
		InitializeRing1Slot();
		InitializeRing2Slot();

		InitializeWeaponCostumeSlot();
		InitializeShirtCostumeSlot();
		InitializePantsCostumeSlot();
		InitializeGauntletCostumeSlot();
		InitializeShoesCostumeSlot();
		InitializeHelmCostumeSlot();

		// The other player's slots are built by the same reset used before another player's data
		// loads.
		ResetOtherPlayerEquipmentHandlers();

		// Both potion slots start empty, with a blank item.
		potionSlotOne = NewPotionSlot();
		potionSlotTwo = NewPotionSlot();
	}

	public static EquipmentDataHandlerVer2 Instance
	{
		get
		{
			// Lazy creation: the constructor runs only on the first access.
			if (instance == null)
			{
				instance = new EquipmentDataHandlerVer2();
			}
			return instance;
		}
	}

	public EquipmentSlot WeaponSlot { get { return weaponSlot; } }
	public EquipmentSlot ShirtSlot { get { return shirtSlot; } }
	public EquipmentSlot PantsSlot { get { return pantsSlot; } }
	public EquipmentSlot GauntletSlot { get { return gauntletSlot; } }
	public EquipmentSlot ShoesSlot { get { return shoesSlot; } }
	public EquipmentSlot HelmSlot { get { return helmSlot; } }
	public EquipmentSlot NecklaceSlot { get { return necklaceSlot; } }
	public EquipmentSlot Ring1Slot { get { return ring1Slot; } }
	public EquipmentSlot Ring2Slot { get { return ring2Slot; } }

	public EquipmentSlot WeaponCostumeSlot { get { return weaponCostumeSlot; } }
	public EquipmentSlot ShirtCostumeSlot { get { return shirtCostumeSlot; } }
	public EquipmentSlot PantsCostumeSlot { get { return pantsCostumeSlot; } }
	public EquipmentSlot GauntletCostumeSlot { get { return gauntletCostumeSlot; } }
	public EquipmentSlot ShoesCostumeSlot { get { return shoesCostumeSlot; } }

	public EquipmentSlot OtherWeaponSlot { get { return otherWeaponSlot; } }
	public EquipmentSlot OtherShirtSlot { get { return otherShirtSlot; } }
	public EquipmentSlot OtherPantsSlot { get { return otherPantsSlot; } }
	public EquipmentSlot OtherGauntletSlot { get { return otherGauntletSlot; } }
	public EquipmentSlot OtherShoesSlot { get { return otherShoesSlot; } }
	public EquipmentSlot OtherHelmSlot { get { return otherHelmSlot; } }
	public EquipmentSlot OtherNecklaceSlot { get { return otherNecklaceSlot; } }
	public EquipmentSlot OtherRing1Slot { get { return otherRing1Slot; } }
	public EquipmentSlot OtherRing2Slot { get { return otherRing2Slot; } }

	public PotionSlot PotionSlotOne { get { return potionSlotOne; } }
	public PotionSlot PotionSlotTwo { get { return potionSlotTwo; } }

	/*
	 * --------------------------------------------------
	 * SLOT CREATION
	 * --------------------------------------------------
	 */

	private static EquipmentSlot NewSlot(EquipmentSlot.EquipType equipType)
	{
		EquipmentSlot slot = new EquipmentSlot();
		// SlotIndex -1 with status EMPTY marks a slot that holds nothing; -1 is also
		// EquipmentSlot's own default.
		slot.SlotIndex = -1;
		slot.EquipSlotStatus = EquipmentSlot.SlotStatus.EMPTY;
		slot.EquipTypeGetSet = equipType;
		return slot;
	}

	private static EquipmentSlot NewWeaponSlot()
	{
		EquipmentSlot slot = NewSlot(EquipmentSlot.EquipType.WEAPON);
		// A blank WeaponItem keeps WeaponItemData non-null for an empty weapon slot.
		slot.WeaponItemData = new WeaponItem();
		return slot;
	}

	private static EquipmentSlot NewArmorSlot(EquipmentSlot.EquipType equipType)
	{
		EquipmentSlot slot = NewSlot(equipType);
		ArmorItem armorItem = new ArmorItem();

		// Only the field matching equipType receives the blank item, and the other armour fields
		// stay null. EquipmentSlot's ArmorData relies on this, since it returns the first non-null
		// field. A type outside the five armour parts sets no field at all.
		switch (equipType)
		{
			case EquipmentSlot.EquipType.SHIRT:
				slot.ShirtItemData = armorItem;
				break;
			case EquipmentSlot.EquipType.PANTS:
				slot.PantsItemData = armorItem;
				break;
			case EquipmentSlot.EquipType.GAUNTLET:
				slot.GauntletItemData = armorItem;
				break;
			case EquipmentSlot.EquipType.SHOES:
				slot.ShoesItemData = armorItem;
				break;
			case EquipmentSlot.EquipType.HELM:
				slot.HelmItemData = armorItem;
				break;
		}
		return slot;
	}

	private static EquipmentSlot NewAccessorySlot(EquipmentSlot.EquipType equipType)
	{
		EquipmentSlot slot = NewSlot(equipType);
		AccessoryItem accessoryItem = new AccessoryItem();

		// The same rule applies to accessories: only the necklace, ring 1 or ring 2 field of the
		// matching type is set.
		switch (equipType)
		{
			case EquipmentSlot.EquipType.NECKLACE:
				slot.NecklaceData = accessoryItem;
				break;
			case EquipmentSlot.EquipType.RING1:
				slot.Ring1Data = accessoryItem;
				break;
			case EquipmentSlot.EquipType.RING2:
				slot.Ring2Data = accessoryItem;
				break;
		}
		return slot;
	}

	private static PotionSlot NewPotionSlot()
	{
		PotionSlot slot = new PotionSlot();
		slot.SlotIndex = -1;
		slot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
		// A blank Item with EMPTY status, type and grade keeps ItemData non-null for an empty
		// potion slot.
		slot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0f, 0, 0f, 0, 0);
		return slot;
	}

	/*
	 * --------------------------------------------------
	 * EQUIPMENT SLOTS
	 * --------------------------------------------------
	 */

	public void InitializeWeaponSlot() { weaponSlot = NewWeaponSlot(); }
	/// <summary>
	/// Each of these swaps in a new empty slot; a reference taken earlier from the matching
	/// property still points at the old slot and its item.
	/// </summary>
	public void InitializeShirtSlot() { shirtSlot = NewArmorSlot(EquipmentSlot.EquipType.SHIRT); }
	public void InitializePantsSlot() { pantsSlot = NewArmorSlot(EquipmentSlot.EquipType.PANTS); }
	public void InitializeGauntletSlot() { gauntletSlot = NewArmorSlot(EquipmentSlot.EquipType.GAUNTLET); }
	public void InitializeShoesSlot() { shoesSlot = NewArmorSlot(EquipmentSlot.EquipType.SHOES); }
	public void InitializeHelmSlot() { helmSlot = NewArmorSlot(EquipmentSlot.EquipType.HELM); }
	public void InitializeNeckaceSlot() { necklaceSlot = NewAccessorySlot(EquipmentSlot.EquipType.NECKLACE); }
	public void InitializeRing1Slot() { ring1Slot = NewAccessorySlot(EquipmentSlot.EquipType.RING1); }
	public void InitializeRing2Slot() { ring2Slot = NewAccessorySlot(EquipmentSlot.EquipType.RING2); }

	/*
	 * --------------------------------------------------
	 * COSTUME SLOTS
	 * --------------------------------------------------
	 */

	public void InitializeWeaponCostumeSlot() { weaponCostumeSlot = NewWeaponSlot(); }
	/// <summary>
	/// Costume slots are built exactly like equipment slots but live in their own fields.
	/// </summary>
	public void InitializeShirtCostumeSlot() { shirtCostumeSlot = NewArmorSlot(EquipmentSlot.EquipType.SHIRT); }
	public void InitializePantsCostumeSlot() { pantsCostumeSlot = NewArmorSlot(EquipmentSlot.EquipType.PANTS); }
	public void InitializeGauntletCostumeSlot() { gauntletCostumeSlot = NewArmorSlot(EquipmentSlot.EquipType.GAUNTLET); }
	public void InitializeShoesCostumeSlot() { shoesCostumeSlot = NewArmorSlot(EquipmentSlot.EquipType.SHOES); }
	public void InitializeHelmCostumeSlot() { helmCostumeSlot = NewArmorSlot(EquipmentSlot.EquipType.HELM); }

	/*
	 * --------------------------------------------------
	 * OTHER PLAYER
	 * --------------------------------------------------
	 */

	/// <summary>
	/// Empties the slots that show another player's equipment, before that player's data loads.
	/// </summary>
	public void ResetOtherPlayerEquipmentHandlers()
	{
		// Accessory slots are reset here as well, so the whole other-player set is blank before
		// the next player's data arrives.
		otherWeaponSlot = NewWeaponSlot();
		otherShirtSlot = NewArmorSlot(EquipmentSlot.EquipType.SHIRT);
		otherPantsSlot = NewArmorSlot(EquipmentSlot.EquipType.PANTS);
		otherGauntletSlot = NewArmorSlot(EquipmentSlot.EquipType.GAUNTLET);
		otherShoesSlot = NewArmorSlot(EquipmentSlot.EquipType.SHOES);
		otherHelmSlot = NewArmorSlot(EquipmentSlot.EquipType.HELM);
		otherNecklaceSlot = NewAccessorySlot(EquipmentSlot.EquipType.NECKLACE);
		otherRing1Slot = NewAccessorySlot(EquipmentSlot.EquipType.RING1);
		otherRing2Slot = NewAccessorySlot(EquipmentSlot.EquipType.RING2);
	}

	/*
	 * --------------------------------------------------
	 * STATS
	 * --------------------------------------------------
	 */

	/// <summary>
	/// Hit rate added by the worn weapon and armour pieces (an empty slot's item adds 0).
	/// </summary>
	public float GetItemHitRate()
	{
		float hitRate = 0f;

		// These null checks only come into play if a setter has put null in; the constructor never
		// leaves these fields null.
		if (weaponSlot.WeaponItemData != null)
		{
			hitRate += weaponSlot.WeaponItemData.hitRate;
		}

		// Only the weapon and the five armour pieces count; necklace and rings add nothing.
		// Example: a weapon with hitRate 2.5 and a shirt with 1, the rest blank, give 3.5.
		ArmorItem[] armorItems = { shirtSlot.ShirtItemData, pantsSlot.PantsItemData, gauntletSlot.GauntletItemData, shoesSlot.ShoesItemData, helmSlot.HelmItemData };
		for (int i = 0; i < armorItems.Length; i++)
		{
			if (armorItems[i] != null)
			{
				hitRate += armorItems[i].hitRate;
			}
		}

		return hitRate;
	}
}
