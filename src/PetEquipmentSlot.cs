using UnityEngine;

/// <summary>
/// One companion equip slot (PVE or PVP team). SlotIndex is the inventory slot of the equipped
/// companion; PetItemData is that companion's data.
/// </summary>
public class PetEquipmentSlot : MonoBehaviour
{
	public enum SlotStatus
	{
		EMPTY,
		EQUIPPED
	}

	[SerializeField]
	private int slotIndex = -1;

	[SerializeField]
	private SlotStatus petEquipmentSlotStatus;

	[SerializeField]
	private PetItem petItemData;

	public int SlotIndex
	{
		get { return slotIndex; }
		set { slotIndex = value; }
	}

	public SlotStatus PetEquipmentSlotStatus
	{
		get { return petEquipmentSlotStatus; }
		set { petEquipmentSlotStatus = value; }
	}

	public PetItem PetItemData
	{
		get { return petItemData; }
		set { petItemData = value; }
	}
}
