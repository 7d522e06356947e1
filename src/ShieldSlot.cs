/*
 * Holds the state of one shield slot: whether it is EMPTY or FULL, plus its slot index, item ID
 * and equipment ID. All are serialized and exposed through properties. ResetShield empties the
 * slot and sets every number to -1.
 */
using UnityEngine;

public class ShieldSlot : MonoBehaviour
{
	[SerializeField]
	private ShieldStatus shieldStatus;
	public ShieldStatus ShldStatus {
		get{ return shieldStatus;}
		set{shieldStatus = value;}
	}
	
	[SerializeField]
	private int slotIndex;
	public int SlotIndex {
		get{ return slotIndex;}
		set{ slotIndex = value;}
	}
	
	[SerializeField]
	private int itemID;
	public int ItemID {
		get{ return itemID;}
		set{ itemID = value;}
	}
	
	[SerializeField]
	private int equipmentID;
	public int EquipmentID {
		get{ return equipmentID;}
		set{ equipmentID = value;}
	}
	
	public enum ShieldStatus
	{
		EMPTY,
		FULL,
		SIZE
	}
	
	public void ResetShield ()
	{
		shieldStatus = ShieldSlot.ShieldStatus.EMPTY;
		slotIndex = -1;
		itemID = -1;
		equipmentID = -1;
	}
}
