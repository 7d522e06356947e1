using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The PVP companion team ("CompanionPVPEquipPanel"), shown beside the companion inventory before
/// a companion battle. The companion selected in the inventory is equipped or taken off here.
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

	/// <summary>
	/// Equips the companion selected in the inventory into the first free team slot, or takes it
	/// off when it is already in the team, as the PVE team screen does.
	/// </summary>
	public void OnEquipButtonClick()
	{
		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if (companionInventoryScreen == null || companionInventoryScreen.CurrentSlot == null || companionInventoryScreen.CurrentSlot.PetItemData == null)
		{
			return;
		}

		if (CompanionPVEEquipScreen.ToggleInTeam(PetPVPEquipmentDataHandler.Instance.PetEquipSlotList, companionInventoryScreen.CurrentSlot,
			(pet, on) => pet.petEquipStatusPVP = on ? PetItem.PetEquipStatusPVP.EQUIPPED : PetItem.PetEquipStatusPVP.UNEQUIPPED) == null)
		{
			// Every team slot is taken.
			SoundManager.Instance.PlaySFX("Restrict");
			return;
		}

		SoundManager.Instance.PlaySFX("ButtonTap");
		StartCoroutine(SaveTeam());
		StartCoroutine(Initialize());
		companionInventoryScreen.InitializePetInventory(false, false);
	}

	/// <summary>
	/// Saves the team's companion ids, as the PVE team screen saves its own: the companions not named leave the PVP team.
	/// </summary>
	private IEnumerator SaveTeam()
	{
		List<string> ids = new List<string>();
		List<PetEquipmentSlot> team = PetPVPEquipmentDataHandler.Instance.PetEquipSlotList;

		for (int i = 0; i < team.Count; i++)
		{
			if (team[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED && team[i].PetItemData.petEquipStatusPVP == PetItem.PetEquipStatusPVP.EQUIPPED)
			{
				ids.Add(team[i].PetItemData.itemID.ToString());
			}
		}

		WWWForm form = new WWWForm();
		form.AddField("uuid", GameInformation.UserUniqueID);
		form.AddField("data", string.Join(",", ids.ToArray()));
		WWWUtility web = new WWWUtility();
		yield return StartCoroutine(web.CreateWWW("https://api.game-server.example/DatabasePhp/UpdatePlayerData_SP/Player_Equipment/renew_Saving_Player_Companion_PVP_Status.php",
			form, EchoData =>
		{
			int retCode = SimpleJSON.JSON.Parse(EchoData)["SavePlayerCompanionPVPStatus"]["retCode"].AsInt;
			return retCode < (int)WWWUtility.eError.Success ? new System.Exception(web.ErrorString(retCode)) : null;
		}, false, false));
	}
}
