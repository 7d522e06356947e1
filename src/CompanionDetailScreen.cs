using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail view of one companion ("CompanionDetailPanel"): its stats, its amulet and two rings, and
/// the buttons that open strengthening, evolving and accessory organizing. The companion
/// inventory and other players' views set PetDetailSlot and then call InitializeWindow.
/// </summary>
public class CompanionDetailScreen : ActiveScreen
{
	/// <summary>
	/// The companion shown last, kept so accessory changes reach its data.
	/// </summary>
	public static PetItem selectedPetItem;

	[SerializeField]
	private PetInventorySlot petDetailSlot;

	/// <summary>
	/// Accessory slots of the shown companion. They are fields because the accessory save passes
	/// them by reference.
	/// </summary>
	public PetMaterialSlot PetAmuletMaterialSlots;
	public PetMaterialSlot PetRing1MaterialSlots;
	public PetMaterialSlot PetRing2MaterialSlots;

	/// <summary>
	/// Holds the accessory slots; while it is shown, accessories tapped in the inventory go to
	/// this companion.
	/// </summary>
	public GameObject AcessorySlotObject;

	/// <summary>
	/// Holds the strengthen, evolve and organize buttons; hidden when another player's companion
	/// is shown.
	/// </summary>
	public GameObject ButtonGroupObject;

	public Button strengthenButton;
	public Button evolveButton;

	/// <summary>
	/// The companion model shown beside the panel.
	/// </summary>
	public GameObject PetSpawner;

	[Space(10)]
	[Header("DETAILS")]
	[SerializeField]
	private Text petNameLabel;

	[SerializeField]
	private Text petLevelLabel;

	[SerializeField]
	private Text petStrengthenLabel;

	[SerializeField]
	private List<Image> gradeList;

	[SerializeField]
	private Text hpValueLabel;

	[SerializeField]
	private Text attackValueLabel;

	[SerializeField]
	private Text defenseValueLabel;

	[SerializeField]
	private Text attackSpeedValueLabel;

	[SerializeField]
	private Text critRateValueLabel;

	[SerializeField]
	private Text skillNameLabel;

	public PetInventorySlot PetDetailSlot
	{
		get
		{
			return petDetailSlot;
		}
		set
		{
			petDetailSlot = value;
		}
	}

	public Text GetHpValueLabel()
	{
		return hpValueLabel;
	}

	public override void Show()
	{
		base.Show();

		AcessorySlotObject.SetActive(false);
		ButtonGroupObject.SetActive(true);
		PetSpawner.SetActive(true);
	}

	/// <summary>
	/// Shows the companion in PetDetailSlot.
	/// </summary>
	public void InitializeWindow()
	{
		PetItem pet = petDetailSlot != null ? petDetailSlot.PetItemData : null;
		selectedPetItem = pet;

		if (pet == null)
		{
			return;
		}

		hpValueLabel.transform.parent.gameObject.SetActive(true);

		petNameLabel.text = Localization.Localize(pet.petName);
		petLevelLabel.text = Localization.Localize("Lvl.") + pet.petLevel;
		if (pet.petMaxStrengthenLevel > 0 && pet.petStrengthenLevel >= pet.petMaxStrengthenLevel)
		{
			petStrengthenLabel.text = Localization.Localize("Max");
		}
		else
		{
			petStrengthenLabel.text = pet.petStrengthenLevel > 0 ? "+" + pet.petStrengthenLevel : string.Empty;
		}

		int starCount = GameFormulas.Instance.StarConversion(pet.petGrade.ToString());
		for (int i = 0; i < gradeList.Count; i++)
		{
			gradeList[i].gameObject.SetActive(i < starCount);
		}

		hpValueLabel.text = pet.petMaxHP.ToString();
		attackValueLabel.text = pet.petAttackMin + " - " + pet.petAttackMax;
		defenseValueLabel.text = pet.petDefense.ToString();
		attackSpeedValueLabel.text = string.Format("{0:0.##}", pet.petAttackSpeed);
		critRateValueLabel.text = string.Format("{0:0.##}", pet.petCritRate * 100f) + "%";
		skillNameLabel.text = Localization.Localize(pet.petSkillName);

		ChangeAccessory();
	}

	/// <summary>
	/// Shows the companion's amulet and rings again, after they were changed elsewhere.
	/// </summary>
	public void ChangeAccessory()
	{
		SetupAccessory(AccessoryTypeKinds.Amulet);
		SetupAccessory(AccessoryTypeKinds.Ring1);
		SetupAccessory(AccessoryTypeKinds.Ring2);
	}

	/// <summary>
	/// Shows one accessory slot from the companion's data.
	/// </summary>
	public void SetupAccessory(AccessoryTypeKinds kinds)
	{
		PetItem pet = petDetailSlot != null ? petDetailSlot.PetItemData : null;
		if (pet == null)
		{
			return;
		}

		switch (kinds)
		{
			case AccessoryTypeKinds.Amulet:
				PetAmuletMaterialSlots.PetItemData = pet;
				PetAmuletMaterialSlots.AmuletData = pet.AmuletData;
				break;
			case AccessoryTypeKinds.Ring1:
				PetRing1MaterialSlots.PetItemData = pet;
				PetRing1MaterialSlots.Ring1Data = pet.Ring1Data;
				break;
			case AccessoryTypeKinds.Ring2:
				PetRing2MaterialSlots.PetItemData = pet;
				PetRing2MaterialSlots.Ring2Data = pet.Ring2Data;
				break;
		}
	}

	public void OnStrengthenButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		PetSpawner.SetActive(false);
		UIScreenManager.Instance.Show("CompanionStrengthenPanel");

		// The tutorial's hand on this button (HandTutorialScreen.CompanionStrengthenThirdPosition) goes on to the material.
		HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
		if (handTutorialScreen != null && handTutorialScreen.isHandPositionCompanionStrengthenC && !GameInformation.IsCompanionStrengthenTutorialDone)
		{
			handTutorialScreen.CompanionStrengthenAndEvolveSecondPosition();
		}
	}

	public void OnEvolveButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		PetSpawner.SetActive(false);
		UIScreenManager.Instance.Show("CompanionEvolvePanel");

		// The tutorial's hand on this button (HandTutorialScreen.CompanionEvolveSecondPosition) goes on to the material.
		HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
		if (handTutorialScreen != null && GameInformation.IsCompanionStrengthenTutorialDone && !GameInformation.isCompanionEvolveTutorialDone)
		{
			handTutorialScreen.CompanionStrengthenAndEvolveSecondPosition();
		}
	}

	/// <summary>
	/// Organizing the companion's accessories: the companion inventory gives way to the
	/// inventory's accessory tab, and accessories tapped there go to this companion. The lobby's
	/// back button leaves this mode again.
	/// </summary>
	public void OnEquipOrganizeButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		LobbyHUDScreen_Normal.g_ePrevScreen = LobbyHUDScreen_Normal.EPrevScreen.MAIN;

		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		if (companionInventoryScreen != null)
		{
			companionInventoryScreen.gameObject.SetActive(false);
		}

		ButtonGroupObject.SetActive(false);
		AcessorySlotObject.SetActive(true);

		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		if (inventorySystemScreen == null)
		{
			inventorySystemScreen = UIScreenManager.Instance.Show("InventorySystemPanel") as InventorySystemScreen;
		}
		if (inventorySystemScreen != null)
		{
			inventorySystemScreen.OnAccessoryTabButtonClick();
		}
	}
}
