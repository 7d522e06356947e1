using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's companion inventory: one PetInventorySlot per unlocked slot. The companion
/// inventory loader (ServerFunction.Inventory.LoadCompanionInventoryData) fills it; the companion
/// screens read it.
/// </summary>
public class PetInventoryDataHandler
{
	private static PetInventoryDataHandler instance;

	private List<PetInventorySlot> petInventorySlotList = new List<PetInventorySlot>();

	private bool isFirstLoadPetInventory;
	private bool isFirstEquipLoadPetInventory;

	private PetInventoryDataHandler() { }

	public static PetInventoryDataHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PetInventoryDataHandler();
			}
			return instance;
		}
	}

	public List<PetInventorySlot> PetInventorySlotList
	{
		get { return petInventorySlotList; }
		set { petInventorySlotList = value; }
	}

	/// <summary>
	/// Set once the companion inventory was loaded from the server.
	/// </summary>
	public bool IsFirstLoadPetInventory
	{
		get { return isFirstLoadPetInventory; }
		set { isFirstLoadPetInventory = value; }
	}

	/// <summary>
	/// Set once the companion teams (PVE and PVP equipment) were loaded from the server.
	/// </summary>
	public bool IsFirstEquipLoadPetInventory
	{
		get { return isFirstEquipLoadPetInventory; }
		set { isFirstEquipLoadPetInventory = value; }
	}

	/// <summary>
	/// True when every unlocked companion slot holds a companion.
	/// </summary>
	public bool isInventoryFull
	{
		get
		{
			int fullCount = petInventorySlotList.FindAll(x => x != null && x.PetSlotState == PetInventorySlot.SlotState.FULL).Count;
			return fullCount >= GameInformation.Companion_UnlockInventory_Count;
		}
	}

	/// <summary>
	/// Rebuilds the slot list: one empty slot, with empty companion data, per unlocked slot.
	/// </summary>
	public void InitializePetInventorySlot()
	{
		petInventorySlotList = new List<PetInventorySlot>();

		for (int i = 0; i < GameInformation.Companion_UnlockInventory_Count; i++)
		{
			PetInventorySlot slot = new PetInventorySlot();
			slot.SlotIndex = i;
			slot.PetSlotState = PetInventorySlot.SlotState.EMPTY;
			slot.PetItemData = new PetItem();
			petInventorySlotList.Add(slot);
		}
	}

	/// <summary>
	/// Loads the companion inventory of the player from the server into this handler.
	/// </summary>
	public IEnumerator LoadCompanionInventoryData(bool isEquippedFromEvolving = false, MonoBehaviour monoBeh = null, string pCode = null)
	{
		return ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(), GameInformation.CharacterPlayer.ToString(), isEquippedFromEvolving, pCode);
	}

	/// <summary>
	/// Redraws the companion inventory screen when it is open.
	/// </summary>
	public void InitializePetInventory(bool needsToOpen = false, bool isFromEvolvingAndEquipped = false)
	{
		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if (companionInventoryScreen != null)
		{
			companionInventoryScreen.InitializePetInventory(needsToOpen, isFromEvolvingAndEquipped);
		}
	}

	/// <summary>
	/// Puts the companions first, highest grade first (slots of one grade keep their order), then
	/// the empty slots, and renumbers SlotIndex to the new positions.
	/// </summary>
	public void SortPetDataHandler()
	{
		List<PetInventorySlot> sortedSlotList = new List<PetInventorySlot>();

		for (int grade = (int)PetItem.PetGrade.SIXSTAR; grade >= (int)PetItem.PetGrade.EMPTY; grade--)
		{
			for (int i = 0; i < petInventorySlotList.Count; i++)
			{
				PetInventorySlot slot = petInventorySlotList[i];
				if (slot.PetSlotState == PetInventorySlot.SlotState.FULL && slot.PetItemData != null && (int)slot.PetItemData.petGrade == grade)
				{
					sortedSlotList.Add(slot);
				}
			}
		}

		for (int i = 0; i < petInventorySlotList.Count; i++)
		{
			if (!sortedSlotList.Contains(petInventorySlotList[i]))
			{
				sortedSlotList.Add(petInventorySlotList[i]);
			}
		}

		petInventorySlotList = sortedSlotList;

		for (int i = 0; i < petInventorySlotList.Count; i++)
		{
			petInventorySlotList[i].SlotIndex = i;
		}
	}
}
