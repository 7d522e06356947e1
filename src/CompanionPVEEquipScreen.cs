using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PVE companion team ("CompanionPVEEquipPanel"), shown beside the companion inventory. The
/// companion selected in the inventory is equipped or taken off here, each team member's position
/// can be changed, and every change is saved through ServerFunction.Save.SavingCompanionStatus.
/// </summary>
public class CompanionPVEEquipScreen : ActiveScreen
{
	/// <summary>
	/// At most two companions stand at one of the four positions.
	/// </summary>
	private const int POSITION_COUNT = 4;
	private const int COMPANIONS_PER_POSITION = 2;

	[SerializeField]
	private List<WorldMapPetEquipmentSlot> petEquipmentSlots;

	[SerializeField]
	private List<Text> positionLabels;

	[SerializeField]
	private Button slot1PositonButton;

	[SerializeField]
	private GameObject slotContainer;

	/// <summary>
	/// The model of the companion selected in the inventory.
	/// </summary>
	[SerializeField]
	private GameObject selectedPet;

	public Button Slot1PositonButton { get { return slot1PositonButton; } }

	public override void Show()
	{
		base.Show();
		StartCoroutine(Initialize());
	}

	/// <summary>
	/// Draws the team from the PVE equipment data.
	/// </summary>
	public IEnumerator Initialize()
	{
		List<PetEquipmentSlot> team = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList;

		for (int i = 0; i < petEquipmentSlots.Count && i < positionLabels.Count && i < team.Count; i++)
		{
			petEquipmentSlots[i].InitializeDefaultSlot();
			positionLabels[i].text = string.Empty;

			if (team[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED && team[i].PetItemData != null)
			{
				petEquipmentSlots[i].SlotIndex = team[i].SlotIndex;
				petEquipmentSlots[i].InitializePetItemData(team[i].PetItemData);
				petEquipmentSlots[i].InitializePetIconSprite();
				petEquipmentSlots[i].InitializeGradeSprite();
				petEquipmentSlots[i].InitializePetGrade();
				positionLabels[i].text = team[i].PetItemData.petPositionIndex.ToString();
			}
		}

		yield return null;
	}

	public void ForceHideSelectedPet(bool hideTeam)
	{
		selectedPet.SetActive(false);
		if (hideTeam)
		{
			slotContainer.SetActive(false);
		}
	}

	public void ForceShowSelectedPet()
	{
		selectedPet.SetActive(true);
		slotContainer.SetActive(true);
	}

	/// <summary>
	/// Equips the companion selected in the inventory into the first free team slot, or takes it
	/// off when it is already in the team.
	/// </summary>
	public void OnEquipButtonClick()
	{
		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if (companionInventoryScreen == null || companionInventoryScreen.CurrentSlot == null || companionInventoryScreen.CurrentSlot.PetItemData == null)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("ButtonTap");

		PetEquipmentSlot slot = ToggleInTeam(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList, companionInventoryScreen.CurrentSlot,
			(pet, on) => pet.petEquipStatusPVE = on ? PetItem.PetEquipStatusPVE.EQUIPPED : PetItem.PetEquipStatusPVE.UNEQUIPPED);
		if (slot == null)
		{
			SoundManager.Instance.PlaySFX("Restrict");
			return;
		}
		if (slot.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
		{
			slot.PetItemData.petPositionIndex = 0;
			SetPosition(slot.PetItemData, NextFreePosition(0));

			// The companion lesson's hand moves on from the summon to the back button.
			if (!GameInformation.IsCompanionEquipTutorialDone)
			{
				HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
				if (handTutorialScreen != null && handTutorialScreen.isHandPositionCompanionC)
				{
					handTutorialScreen.CompanionBackButtonPosition();
				}
			}
		}

		StartCoroutine(SaveTeam());
	}

	/// <summary>
	/// Takes the selected companion out of the team when it is in it, else puts it in the first free slot; mark sets its
	/// equipped status for this team. The slot it left or filled, or null when every slot is taken (the PVP team screen too).
	/// </summary>
	internal static PetEquipmentSlot ToggleInTeam(List<PetEquipmentSlot> team, PetInventorySlot selected, System.Action<PetItem, bool> mark)
	{
		PetEquipmentSlot slot = team.Find(x => x.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED && x.PetItemData != null && x.PetItemData.itemID == selected.PetItemData.itemID);
		if (slot != null)
		{
			mark(slot.PetItemData, false);
			slot.PetItemData = new PetItem();
			slot.SlotIndex = -1;
			slot.PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EMPTY;
			return slot;
		}

		slot = team.Find(x => x.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EMPTY);
		if (slot == null)
		{
			return null;
		}
		slot.PetItemData = selected.PetItemData;
		slot.SlotIndex = selected.SlotIndex;
		slot.PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EQUIPPED;
		mark(slot.PetItemData, true);
		return slot;
	}

	/// <summary>
	/// Moves the team member in slot index to the next position that has room, wrapping around.
	/// </summary>
	public void OnPositionButtonClick(int index)
	{
		List<PetEquipmentSlot> team = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList;
		if (team[index].PetEquipmentSlotStatus != PetEquipmentSlot.SlotStatus.EQUIPPED)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("ButtonTap");
		SetPosition(team[index].PetItemData, NextFreePosition(team[index].PetItemData.petPositionIndex));
		StartCoroutine(SaveTeam());
	}

	/// <summary>
	/// The first position after current (1 to 4, wrapping) that holds fewer than two companions;
	/// current itself when no other position has room.
	/// </summary>
	private static int NextFreePosition(int current)
	{
		List<PetEquipmentSlot> team = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList;
		for (int step = 1; step <= POSITION_COUNT; step++)
		{
			int position = (current + step - 1) % POSITION_COUNT + 1;
			if (position == current)
			{
				break;
			}
			if (team.FindAll(x => x.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED && x.PetItemData.petPositionIndex == position).Count < COMPANIONS_PER_POSITION)
			{
				return position;
			}
		}
		return current;
	}

	private static void SetPosition(PetItem pet, int position)
	{
		pet.petPositionIndex = position;
		pet.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[position - 1];
		pet.petMovementDistance = GameInformation.PetMovementDistance[position - 1];
		pet.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[position - 1];
	}

	/// <summary>
	/// Saves the team as "ids+slots+positions", the format the world map start screen sends.
	/// </summary>
	private IEnumerator SaveTeam()
	{
		List<string> ids = new List<string>();
		List<string> slots = new List<string>();
		List<string> positions = new List<string>();
		List<PetEquipmentSlot> team = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList;

		for (int i = 0; i < team.Count; i++)
		{
			if (team[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED && team[i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
			{
				ids.Add(team[i].PetItemData.itemID.ToString());
				slots.Add(i.ToString());
				positions.Add(team[i].PetItemData.petPositionIndex.ToString());
			}
		}

		string companionData = string.Join(",", ids.ToArray()) + "+" + string.Join(",", slots.ToArray()) + "+" + string.Join(",", positions.ToArray());
		yield return StartCoroutine(ServerFunction.Save.SavingCompanionStatus(null, companionData));

		yield return StartCoroutine(Initialize());

		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if (companionInventoryScreen != null)
		{
			companionInventoryScreen.InitializePetInventory(false, false);
		}
	}
}
