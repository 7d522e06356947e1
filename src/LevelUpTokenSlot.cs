/*
 * Holds the state of one level-up token slot: its token tier, slot index, item ID and equipment
 * ID. Each is serialized for the inspector and exposed through a read-write property.
 * ResetLevelUpToken puts the slot back to EMPTY with -1 in every number field.
 */
using UnityEngine;

public class LevelUpTokenSlot : MonoBehaviour
{
		[SerializeField]
		private LevelUPTokenType levelUPTokenType;

		public LevelUPTokenType LvlUPTokenType {
				get{ return levelUPTokenType;}
				set{ levelUPTokenType = value;}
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


		public enum LevelUPTokenType
		{
				EMPTY,
				BRONZE,
				SILVER,
				GOLD,
				SIZE
		}

		/// <summary>
		/// -1 marks the slot, item and equipment as unset after a reset.
		/// </summary>
		public void ResetLevelUpToken ()
		{
				levelUPTokenType = LevelUPTokenType.EMPTY;
				slotIndex = -1;
				itemID = -1;
				equipmentID = -1;
		}
}
