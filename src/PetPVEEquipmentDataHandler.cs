using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's PVE companion team: one PetEquipmentSlot per team position, filled by the
/// companion equipment loaders and read by the team, spawn and stage screens.
/// </summary>
public class PetPVEEquipmentDataHandler
{
	private const int PET_EQUIP_SLOT_COUNT = 4;

	private static PetPVEEquipmentDataHandler instance;

	private List<PetEquipmentSlot> petEquipSlotList;

	/// <summary>
	/// Every position starts empty, with empty companion data.
	/// </summary>
	private PetPVEEquipmentDataHandler()
	{
		petEquipSlotList = new List<PetEquipmentSlot>();

		for (int i = 0; i < PET_EQUIP_SLOT_COUNT; i++)
		{
			PetEquipmentSlot slot = new PetEquipmentSlot();
			slot.SlotIndex = -1;
			slot.PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EMPTY;
			slot.PetItemData = new PetItem();
			petEquipSlotList.Add(slot);
		}
	}

	public static PetPVEEquipmentDataHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PetPVEEquipmentDataHandler();
			}
			return instance;
		}
	}

	public List<PetEquipmentSlot> PetEquipSlotList
	{
		get { return petEquipSlotList; }
	}

	/// <summary>
	/// Drops the team, as a scene's handler goes with its scene: the next Instance starts with every position empty.
	/// </summary>
	public static void Reset()
	{
		instance = null;
	}
}
