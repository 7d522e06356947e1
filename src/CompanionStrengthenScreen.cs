using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Strengthening of a companion ("CompanionStrengthenPanel"): the companion shown in the detail
/// panel is the main material, and up to five companions given up as materials fill the material
/// slots. The companion inventory marks both on its pages.
/// </summary>
public class CompanionStrengthenScreen : ActiveScreen
{
	[SerializeField]
	private PetInventorySlot petStrengthenSlot;

	[SerializeField]
	private List<PetMaterialSlot> petMaterialSlotList;

	[SerializeField]
	private GameObject strengthenButton;

	[SerializeField]
	private GameObject petSpawner;

	[SerializeField]
	private Text probabilityLabel;

	[SerializeField]
	private Text expGainLabel;

	/// <summary>
	/// Set when the main companion is already at its strengthen cap; the error panel then calls
	/// EndFunction when it closes.
	/// </summary>
	public bool maxUpgrade;

	public bool hasError;

	/// <summary>
	/// Strengthen EXP the selected materials give together.
	/// </summary>
	private float expGain;

	public PetInventorySlot PetStrengthenSlot { get { return petStrengthenSlot; } }
	public List<PetMaterialSlot> PetMaterialSlotList { get { return petMaterialSlotList; } }
	public GameObject StrengthenButton { get { return strengthenButton; } }
	public GameObject PetSpawner { get { return petSpawner; } }

	public override void Show()
	{
		base.Show();

		hasError = false;
		ResetMaterials();

		// The main material is the companion shown in the detail panel.
		CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		if (companionDetailScreen != null && companionDetailScreen.PetDetailSlot != null && companionDetailScreen.PetDetailSlot.PetItemData != null)
		{
			petStrengthenSlot.SlotIndex = companionDetailScreen.PetDetailSlot.SlotIndex;
			petStrengthenSlot.PetItemData = companionDetailScreen.PetDetailSlot.PetItemData;
			petStrengthenSlot.PetSlotState = PetInventorySlot.SlotState.FULL;
			petStrengthenSlot.InitializeDefault();
			petStrengthenSlot.InitializePetIcon();
			petStrengthenSlot.InitializeGradeBackground();
			petStrengthenSlot.InitializePetGrade();
			petStrengthenSlot.InitializePetName();
			petStrengthenSlot.InitializePetLevelLabel();
			petStrengthenSlot.InitializeStrengthenLabel();
		}

		petSpawner.SetActive(true);
		InitializeStrengtheningData(-1);
		SetStrengthenProbailityText();
		RefreshInventoryPage();
	}

	/// <summary>
	/// Recounts the EXP the materials give and whether the main companion can still be
	/// strengthened. changedSlotIndex is the material slot that just changed, or -1 when every
	/// slot is counted again; all slots are counted either way.
	/// </summary>
	public void InitializeStrengtheningData(int changedSlotIndex)
	{
		expGain = 0f;
		int materialCount = 0;
		for (int i = 0; i < petMaterialSlotList.Count; i++)
		{
			if (petMaterialSlotList[i].PetMaterialSlotState == PetMaterialSlot.MaterialSlotState.FULL && petMaterialSlotList[i].PetItemData != null)
			{
				expGain += petMaterialSlotList[i].PetItemData.strengthenEXPGiven;
				materialCount++;
			}
		}

		PetItem main = petStrengthenSlot.PetSlotState == PetInventorySlot.SlotState.FULL ? petStrengthenSlot.PetItemData : null;
		maxUpgrade = main != null && main.petMaxStrengthenLevel > 0 && main.petStrengthenLevel >= main.petMaxStrengthenLevel;

		expGainLabel.text = main != null ? string.Format("{0:0} / {1:0}", main.strengthenCurrentEXP + expGain, main.strengthenRequiredEXP) : string.Empty;
		strengthenButton.GetComponent<Button>().interactable = main != null && materialCount > 0 && !maxUpgrade;
	}

	/// <summary>
	/// The chance to reach the next strengthen level: the share of the EXP still needed that the
	/// materials cover, at most 100%.
	/// </summary>
	public void SetStrengthenProbailityText()
	{
		PetItem main = petStrengthenSlot.PetSlotState == PetInventorySlot.SlotState.FULL ? petStrengthenSlot.PetItemData : null;
		if (main == null || maxUpgrade)
		{
			probabilityLabel.text = string.Empty;
			return;
		}

		float needed = main.strengthenRequiredEXP - main.strengthenCurrentEXP;
		float probability = needed > 0f ? Mathf.Clamp01(expGain / needed) * 100f : 100f;
		probabilityLabel.text = Localization.Localize("Probability of success") + " " + Mathf.RoundToInt(probability) + "%";
	}

	/// <summary>
	/// Ends a strengthening run: the materials are given back to the inventory and the page and
	/// figures are drawn again.
	/// </summary>
	public void EndFunction()
	{
		ResetMaterials();
		InitializeStrengtheningData(-1);
		SetStrengthenProbailityText();
		RefreshInventoryPage();
	}

	/// <summary>
	/// The Strengthen button. In the tutorial's strengthen lesson it only ends the lesson, whose last hand
	/// (HandTutorialScreen.CompanionStrengthenFifthPosition) points at it: the lesson is done and its step kept on the server, the
	/// panel closes and the hand goes on to the evolve lesson's first companion. Otherwise the main companion and the companions in
	/// the material places go to the server, which strengthens the main one and uses the materials up; the panel then shows the
	/// main one again, with its materials' places empty.
	/// </summary>
	public void OnStrengthenButtonClick()
	{
		HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
		if (handTutorialScreen != null && !GameInformation.IsCompanionStrengthenTutorialDone)
		{
			if (!handTutorialScreen.isHandPositionCompanionStrengthenE)
			{
				return;
			}
			GameInformation.IsCompanionStrengthenTutorialDone = true;
			StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(8));
			handTutorialScreen.RemoveGraphicRaycasterComponent(strengthenButton);
			handTutorialScreen.RemoveCanvasComponent(strengthenButton);
			OnBackButtonClick();
			handTutorialScreen.CompanionOrganizeAndStrengthAndEvolvePosition();
			return;
		}

		List<string> materialIDs = new List<string>();
		for (int i = 0; i < petMaterialSlotList.Count; i++)
		{
			if (petMaterialSlotList[i].PetMaterialSlotState == PetMaterialSlot.MaterialSlotState.FULL && petMaterialSlotList[i].PetItemData != null)
			{
				materialIDs.Add(petMaterialSlotList[i].PetItemData.itemID.ToString());
			}
		}
		if (petStrengthenSlot.PetItemData == null || materialIDs.Count == 0)
		{
			return;
		}
		int mainID = petStrengthenSlot.PetItemData.itemID;
		StartCoroutine(ServerFunction.Save.StrengthenCompanion(mainID, string.Join(",", materialIDs.ToArray()), () => StartCoroutine(ShowStrengthened(mainID))));
	}

	/// <summary>
	/// After a strengthening: the companions are loaded again, then the teams (emptied first, as the character select's return
	/// does, so none keeps a material that is gone), and the main one, as the server keeps it now, fills the panel and the
	/// detail panel under it.
	/// </summary>
	private IEnumerator ShowStrengthened(int mainID)
	{
		PetPVEEquipmentDataHandler.Reset();
		yield return StartCoroutine(PetInventoryDataHandler.Instance.LoadCompanionInventoryData());
		yield return StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData(null, string.Empty, string.Empty, false, false));
		PetInventorySlot main = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetSlotState == PetInventorySlot.SlotState.FULL && x.PetItemData.itemID == mainID);
		if (main != null)
		{
			petStrengthenSlot.SlotIndex = main.SlotIndex;
			petStrengthenSlot.PetItemData = main.PetItemData;
			petStrengthenSlot.InitializeStrengthenLabel();
			CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
			if (companionDetailScreen != null)
			{
				companionDetailScreen.PetDetailSlot = main;
				companionDetailScreen.InitializeWindow();
			}
		}
		EndFunction();
	}

	public void OnBackButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		ResetMaterials();
		petStrengthenSlot.PetSlotState = PetInventorySlot.SlotState.EMPTY;
		petStrengthenSlot.PetItemData = null;
		petSpawner.SetActive(false);

		OnBack();

		CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		if (companionDetailScreen != null)
		{
			companionDetailScreen.PetSpawner.SetActive(true);
		}
		RefreshInventoryPage();
	}

	/// <summary>
	/// Empties the material slots and clears the material marks of the companions that were in
	/// them.
	/// </summary>
	private void ResetMaterials()
	{
		for (int i = 0; i < petMaterialSlotList.Count; i++)
		{
			petMaterialSlotList[i].ResetSlot(true);
		}

		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if (companionInventoryScreen != null)
		{
			for (int i = 0; i < companionInventoryScreen.PetInventorySlotList.Count; i++)
			{
				companionInventoryScreen.PetInventorySlotList[i].IsMaterial = false;
			}
		}
	}

	private void RefreshInventoryPage()
	{
		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if (companionInventoryScreen != null)
		{
			companionInventoryScreen.InitializePetInventory(false, false);
			companionInventoryScreen.PageChecker();
		}
	}
}
