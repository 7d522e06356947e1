/*
 * Holds the state of one rank-up token slot: its tier, slot index, item ID and equipment ID,
 * serialized and exposed through properties. ResetRankUpToken sets the tier to EMPTY and every
 * number field to -1.
 */
using UnityEngine;

public class RankUpTokenSlot : MonoBehaviour
{
	[SerializeField]
	private RankUPTokenType rankUPTokenType;
	public RankUPTokenType RnkUPTokenType {
		get{ return rankUPTokenType;}
		set{ rankUPTokenType = value;}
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
	
	
	public enum RankUPTokenType
	{
		EMPTY,
		BRONZE,
		SILVER,
		GOLD,
		SIZE
	}
	
	/// <summary>
	/// After this call every ID reads -1, which marks it as unset.
	/// </summary>
	public void ResetRankUpToken ()
	{
		rankUPTokenType = RankUPTokenType.EMPTY;
		slotIndex = -1;
		itemID = -1;
		equipmentID = -1;
	}
}
