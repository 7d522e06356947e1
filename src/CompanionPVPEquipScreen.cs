using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The PVP companion team ("CompanionPVPEquipPanel"), shown beside the companion inventory before
/// a companion battle.
/// </summary>
public class CompanionPVPEquipScreen : ActiveScreen
{
	[SerializeField]
	private List<WorldMapPetEquipmentSlot> petEquipmentSlots;

	public override void Show()
	{
		base.Show();
		StartCoroutine(Initialize());
	}

	/// <summary>
	/// Draws the team from the PVP equipment data.
	/// </summary>
	public IEnumerator Initialize()
	{
		List<PetEquipmentSlot> team = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList;

		for (int i = 0; i < petEquipmentSlots.Count && i < team.Count; i++)
		{
			petEquipmentSlots[i].InitializeDefaultSlot();

			if (team[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED && team[i].PetItemData != null)
			{
				petEquipmentSlots[i].SlotIndex = team[i].SlotIndex;
				petEquipmentSlots[i].InitializePetItemData(team[i].PetItemData);
				petEquipmentSlots[i].InitializePetIconSprite();
				petEquipmentSlots[i].InitializeGradeSprite();
				petEquipmentSlots[i].InitializePetGrade();
			}
		}

		yield return null;
	}
}
