using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One companion in the companion inventory. PetInventoryDataHandler keeps one per unlocked slot
/// as plain data; the companion screens show them and select one on a tap.
/// </summary>
public class PetInventorySlot : MonoBehaviour, IPointerUpHandler
{
	public enum SlotState
	{
		EMPTY,
		FULL
	}

	[Space(10)]
	[Header("PET SLOT STATE")]

	[SerializeField]
	private int slotIndex;

	[SerializeField]
	private SlotState petSlotState;

	[SerializeField]
	private bool isMaterial;

	[Space(10)]
	[Header("PET DATA")]

	[SerializeField]
	private PetItem petItemData;

	[SerializeField]
	private AccessoryItem amuletData;

	[SerializeField]
	private AccessoryItem ring1Data;

	[SerializeField]
	private AccessoryItem ring2Data;

	[Space(10)]
	[Header("PET VIEW")]

	[SerializeField]
	private Image gradeBackgroundSprite;

	[SerializeField]
	private Image petIconSprite;

	[SerializeField]
	private List<Image> petGradeSpriteList;

	[SerializeField]
	private Text petNameLabel;

	[SerializeField]
	private Text petLevelLabel;

	[SerializeField]
	private Text strengthenLabel;

	[SerializeField]
	private Text equippedLabel;

	[SerializeField]
	private Text cancelLabel;

	[SerializeField]
	private Image blackOverlay;

	public int SlotIndex
	{
		get { return slotIndex; }
		set { slotIndex = value; }
	}

	public SlotState PetSlotState
	{
		get { return petSlotState; }
		set { petSlotState = value; }
	}

	public bool IsMaterial
	{
		get { return isMaterial; }
		set { isMaterial = value; }
	}

	public PetItem PetItemData
	{
		get { return petItemData; }
		set { petItemData = value; }
	}

	/// <summary>
	/// The companion's item id, or 0 when the slot holds none.
	/// </summary>
	public int PetID
	{
		get { return (petItemData != null) ? petItemData.itemID : 0; }
	}

	public AccessoryItem AmuletData
	{
		get { return amuletData; }
		set { amuletData = value; }
	}

	public AccessoryItem Ring1Data
	{
		get { return ring1Data; }
		set { ring1Data = value; }
	}

	public AccessoryItem Ring2Data
	{
		get { return ring2Data; }
		set { ring2Data = value; }
	}

	public Text EquippedLabel
	{
		get { return equippedLabel; }
	}

	public Text CancelLabel
	{
		get { return cancelLabel; }
	}

	public Image BlackOverlay
	{
		get { return blackOverlay; }
	}

	/*
	 * --------------------------------------------------
	 * DEFAULT SLOT CONTROL
	 * --------------------------------------------------
	 */

	/// <summary>
	/// Empty look: no icon, grade, name, level or strengthen text. The data stays.
	/// </summary>
	public void InitializeDefault()
	{
		gradeBackgroundSprite.sprite = null;
		gradeBackgroundSprite.color = Color.clear;

		petIconSprite.sprite = null;
		petIconSprite.color = Color.clear;

		for (int index = 0; index < petGradeSpriteList.Count; index++)
		{
			petGradeSpriteList[index].gameObject.SetActive(false);
		}

		petNameLabel.text = string.Empty;
		petLevelLabel.text = string.Empty;
		strengthenLabel.text = string.Empty;
	}

	/// <summary>
	/// Hides the equipped and cancel marks and the dark overlay.
	/// </summary>
	public void ResetLabels()
	{
		equippedLabel.gameObject.SetActive(false);
		cancelLabel.gameObject.SetActive(false);
		blackOverlay.gameObject.SetActive(false);
	}

	/*
	 * --------------------------------------------------
	 * PET VIEW
	 * --------------------------------------------------
	 */

	public void InitializePetIcon()
	{
		petIconSprite.sprite = AssetBundleLoader.Instance.
			GetAssetBundleSprite("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",
			GameInformation.petIconBundleVersion,
			petItemData.petName);

		petIconSprite.color = Color.white;
	}

	/// <summary>
	/// Rainbow frame of the companion's grade.
	/// </summary>
	public void InitializeGradeBackground()
	{
		string petGradeRainbowCategory = "NORMAL";

		switch (petItemData.petGrade)
		{
			case PetItem.PetGrade.TWOSTAR:
				petGradeRainbowCategory = "ENHANCED";
				break;
			case PetItem.PetGrade.THREESTAR:
				petGradeRainbowCategory = "MAGICAL";
				break;
			case PetItem.PetGrade.FOURSTAR:
				petGradeRainbowCategory = "RARE";
				break;
			case PetItem.PetGrade.FIVESTAR:
				petGradeRainbowCategory = "EPIC";
				break;
			case PetItem.PetGrade.SIXSTAR:
				petGradeRainbowCategory = "LEGENDARY";
				break;
		}

		gradeBackgroundSprite.sprite = AssetBundleLoader.Instance.
			GetAssetBundleSprite("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
			GameInformation.innerBackgroundBundleVersion,
			petGradeRainbowCategory);

		gradeBackgroundSprite.color = Color.white;
	}

	/// <summary>
	/// One star per grade step (ONESTAR 1 ... SIXSTAR 6).
	/// </summary>
	public void InitializePetGrade()
	{
		int petStarCount = Mathf.Clamp((int)petItemData.petGrade, 1, petGradeSpriteList.Count);

		for (int index = 0; index < petStarCount; index++)
		{
			petGradeSpriteList[index].gameObject.SetActive(true);
		}
	}

	public void InitializePetName()
	{
		petNameLabel.text = Localization.Localize(petItemData.petName);
	}

	public void InitializePetLevelLabel()
	{
		petLevelLabel.text = Localization.Localize("Lvl.") + " " + petItemData.petLevel.ToString();
	}

	/// <summary>
	/// "+N" for a strengthened companion, "Max" at the strengthen cap, nothing at 0.
	/// </summary>
	public void InitializeStrengthenLabel()
	{
		if (petItemData.petStrengthenLevel > 0 && petItemData.petStrengthenLevel == petItemData.petMaxStrengthenLevel)
		{
			strengthenLabel.text = Localization.Localize("Max");
		}
		else if (petItemData.petStrengthenLevel > 0)
		{
			strengthenLabel.text = "+" + petItemData.petStrengthenLevel.ToString();
		}
		else
		{
			strengthenLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Shows the equipped mark on a companion that is equipped for PVE or PVP.
	/// </summary>
	public void InitializeLabels()
	{
		bool isEquipped = petItemData != null &&
			(petItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED || petItemData.petEquipStatusPVP == PetItem.PetEquipStatusPVP.EQUIPPED);

		equippedLabel.gameObject.SetActive(isEquipped);
		if (isEquipped)
		{
			equippedLabel.text = Localization.Localize("Equipped");
		}
	}

	/*
	 * --------------------------------------------------
	 * SELECTION
	 * --------------------------------------------------
	 */

	public void OnPointerUp(PointerEventData eventData)
	{
		SelectSlot();
	}

	/// <summary>
	/// The tutorial's tap on this slot.
	/// </summary>
	public void Tutorial_Force_summonPet()
	{
		SelectSlot();
	}

	/// <summary>
	/// Makes this companion the selected one of the companion inventory and shows it in the detail
	/// panel.
	/// </summary>
	private void SelectSlot()
	{
		if (petSlotState != SlotState.FULL || petItemData == null)
		{
			return;
		}

		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if (companionInventoryScreen == null)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("ButtonTap");

		// While a companion is strengthened or evolved, the companion tapped is given up as its material.
		CompanionStrengthenScreen companionStrengthenScreen = UIScreenManager.Instance.GetActiveScreen("CompanionStrengthenPanel") as CompanionStrengthenScreen;
		CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;
		if (companionStrengthenScreen != null || companionEvolveScreen != null)
		{
			SelectAsMaterial(companionInventoryScreen, companionStrengthenScreen, companionEvolveScreen);
			return;
		}

		companionInventoryScreen.CurrentSlot = this;
		companionInventoryScreen.SaveCurrentSlotID = slotIndex;
		companionInventoryScreen.SavePageCounter = companionInventoryScreen.PageCounter;

		GameObject choiceAnimation = companionInventoryScreen.ChoiceAnimationPrefab;
		if (choiceAnimation != null)
		{
			choiceAnimation.transform.SetParent(transform);
			choiceAnimation.transform.localPosition = Vector3.zero;
			choiceAnimation.SetActive(true);
		}

		CompanionDetailScreen detailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		if (detailScreen != null)
		{
			detailScreen.PetDetailSlot = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.SlotIndex == slotIndex);
			detailScreen.InitializeWindow();
		}

		// The tutorial's hand on the first companion (HandTutorialScreen.CompanionOrganizeAndStrengthAndEvolvePosition) goes on: in
		// the companion lesson to the team's summon, in the strengthen lesson to the detail panel's Strengthen button, in the evolve
		// lesson to its Evolve button.
		HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
		if (handTutorialScreen != null && handTutorialScreen.isHandPositionCompanionB)
		{
			if (!GameInformation.IsCompanionEquipTutorialDone)
			{
				handTutorialScreen.CompanionThirdPosition();
			}
			else if (!GameInformation.IsCompanionStrengthenTutorialDone)
			{
				handTutorialScreen.CompanionStrengthenThirdPosition();
			}
			else if (!GameInformation.isCompanionEvolveTutorialDone)
			{
				handTutorialScreen.CompanionEvolveSecondPosition();
			}
		}
	}

	/// <summary>
	/// Puts this companion into the strengthen panel's first empty material slot (one already given is not taken again) or
	/// into the evolve panel's material slot; the companion strengthened or evolved itself is not taken. The inventory marks
	/// it "Material".
	/// </summary>
	private void SelectAsMaterial(CompanionInventoryScreen companionInventoryScreen, CompanionStrengthenScreen companionStrengthenScreen, CompanionEvolveScreen companionEvolveScreen)
	{
		PetInventorySlot mainSlot = companionStrengthenScreen != null ? companionStrengthenScreen.PetStrengthenSlot : companionEvolveScreen.PetEvolveSlot;
		if (isMaterial || (mainSlot.PetItemData != null && mainSlot.PetItemData.itemID == petItemData.itemID))
		{
			return;
		}

		if (companionStrengthenScreen != null)
		{
			int index = companionStrengthenScreen.PetMaterialSlotList.FindIndex(x => x.PetMaterialSlotState != PetMaterialSlot.MaterialSlotState.FULL);
			if (index < 0)
			{
				return;
			}
			isMaterial = true;
			companionStrengthenScreen.PetMaterialSlotList[index].SlotIndex = slotIndex;
			companionStrengthenScreen.PetMaterialSlotList[index].PetItemData = petItemData;
			companionStrengthenScreen.InitializeStrengtheningData(index);
			companionStrengthenScreen.SetStrengthenProbailityText();
			companionInventoryScreen.InitializePetInventory(false, false);
		}
		else
		{
			companionEvolveScreen.PetMatSlot.SlotIndex = slotIndex;
			companionEvolveScreen.InitializePetMaterialSlotData(petItemData);
		}

		// The tutorial's hand on the material (HandTutorialScreen.CompanionStrengthenAndEvolveSecondPosition) goes on to the
		// Strengthen button, or in the evolve lesson to the Evolve button.
		HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
		if (handTutorialScreen != null && handTutorialScreen.isHandPositionCompanionStrengthenD)
		{
			if (companionStrengthenScreen != null && !GameInformation.IsCompanionStrengthenTutorialDone)
			{
				handTutorialScreen.CompanionStrengthenFifthPosition();
			}
			else if (companionEvolveScreen != null && GameInformation.IsCompanionStrengthenTutorialDone && !GameInformation.isCompanionEvolveTutorialDone)
			{
				handTutorialScreen.CompanionEvolveFourthPosition();
			}
		}
	}
}
