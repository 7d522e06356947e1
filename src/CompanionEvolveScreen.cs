using System.Collections;
using UnityEngine;

/// <summary>
/// Evolving a companion ("CompanionEvolvePanel"): the companion shown in the detail panel is the
/// main material, one more companion fills the material slot, and a shield can be added as a
/// requirement. The companion inventory marks both companions on its pages.
/// </summary>
public class CompanionEvolveScreen : ActiveScreen
{
	[SerializeField]
	private PetInventorySlot petEvolveSlot;

	[SerializeField]
	private PetMaterialSlot petMatSlot;

	[SerializeField]
	private GameObject evolveButton;

	/// <summary>
	/// The models of the two companions, hidden while another panel covers this one.
	/// </summary>
	[SerializeField]
	private GameObject companionAnimation;

	public PetInventorySlot PetEvolveSlot { get { return petEvolveSlot; } }
	public PetMaterialSlot PetMatSlot { get { return petMatSlot; } }
	public GameObject EvolveButton { get { return evolveButton; } }

	public override void Show()
	{
		base.Show();

		petMatSlot.ResetSlot(true);

		CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		if (companionDetailScreen != null && companionDetailScreen.PetDetailSlot != null && companionDetailScreen.PetDetailSlot.PetItemData != null)
		{
			petEvolveSlot.SlotIndex = companionDetailScreen.PetDetailSlot.SlotIndex;
			petEvolveSlot.PetItemData = companionDetailScreen.PetDetailSlot.PetItemData;
			petEvolveSlot.PetSlotState = PetInventorySlot.SlotState.FULL;
			petEvolveSlot.InitializeDefault();
			petEvolveSlot.InitializePetIcon();
			petEvolveSlot.InitializeGradeBackground();
			petEvolveSlot.InitializePetGrade();
			petEvolveSlot.InitializePetName();
			petEvolveSlot.InitializePetLevelLabel();
			petEvolveSlot.InitializeStrengthenLabel();
		}

		ResetMaterialStone();
		OpenCompanionAnimation();
		RefreshInventoryPage();
	}

	/// <summary>
	/// Puts a companion into the material slot (or shows it there again).
	/// </summary>
	public void InitializePetMaterialSlotData(PetItem petItemData)
	{
		petMatSlot.PetItemData = petItemData;
		RefreshInventoryPage();
	}

	/// <summary>
	/// Puts the shield requirement back to its empty look, after a shield was taken off or new
	/// stones were made.
	/// </summary>
	public void ResetMaterialStone()
	{
		foreach (RequirementItemLoader loader in GetComponentsInChildren<RequirementItemLoader>(true))
		{
			if (loader.gameObject.name.Contains("Shield"))
			{
				loader.isFull = false;
				loader.ResetShieldLoader();
			}
		}
	}

	public void OpenCompanionAnimation()
	{
		companionAnimation.SetActive(true);
	}

	public void CloseCompanionAnimation()
	{
		companionAnimation.SetActive(false);
	}

	/// <summary>
	/// The Evolve button; none in the material place: the tap does nothing. In the tutorial's evolve lesson it only ends the lesson,
	/// whose hand (HandTutorialScreen.CompanionEvolveFourthPosition) points at it: the lesson is done and its step kept on the
	/// server, the panel closes and the hand goes on to the back button (HandTutorialScreen.CompanionBackButtonPosition). Otherwise
	/// the companion, the material companion and the evolution stone its evolution row takes (Companion_EvolveHighGrade: the stone
	/// of the evolved companion's type, as the collection's info panel names it) go to the server, whose evolution row says what the
	/// companion becomes; the bag's materials are marked to load again (the stone used up), the panel closes, the teams load
	/// again (the two used up leave them) and the companions load again with the evolved one put in a free PvE place.
	/// </summary>
	public void OnEvolveButtonClick()
	{
		HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
		if (petMatSlot.PetMaterialSlotState != PetMaterialSlot.MaterialSlotState.FULL || petEvolveSlot.PetItemData == null)
		{
			return;
		}
		if (handTutorialScreen != null && !GameInformation.isCompanionEvolveTutorialDone)
		{
			if (!GameInformation.IsCompanionStrengthenTutorialDone)
			{
				return;
			}
			GameInformation.isCompanionEvolveTutorialDone = true;
			StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(9));
			handTutorialScreen.RemoveGraphicRaycasterComponent(evolveButton);
			handTutorialScreen.RemoveCanvasComponent(evolveButton);
			handTutorialScreen.RemoveGraphicRaycasterComponent(petMatSlot.gameObject);
			handTutorialScreen.RemoveCanvasComponent(petMatSlot.gameObject);
			OnBackButtonClick();
			handTutorialScreen.CompanionBackButtonPosition();
			return;
		}

		DictionaryCompanionInfo main = GameDictionary.Instance.companionInfoList.Find(x => x.Companion_Name == petEvolveSlot.PetItemData.petName);
		DictionaryCompanionEvolveInfo row = GameDictionary.Instance.companionEvolveInfoList.Find(x => main != null && x.Pet_Evolve_ReqPetID == main.Companion_ID);
		DictionaryCompanionInfo evolved = GameDictionary.Instance.companionInfoList.Find(x => row != null && x.Companion_ID == row.Pet_Evolve_ID);
		StartCoroutine(ServerFunction.Save.EvolveCompanion(petEvolveSlot.PetItemData.itemID, petMatSlot.PetItemData.itemID,
			evolved != null ? GameDictionary.Instance.GetEvolutionStoneNameFromType(evolved.Companion_Type_ID) : string.Empty, () =>
		{
			InventoryDataHandler.Instance.FirstLoadMaterial = false;
			CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
			OnBackButtonClick();
			if (companionInventoryScreen != null)
			{
				companionInventoryScreen.StartCoroutine(LoadEvolved(companionInventoryScreen));
			}
		}));
	}

	private IEnumerator LoadEvolved(CompanionInventoryScreen companionInventoryScreen)
	{
		yield return companionInventoryScreen.StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData(null, string.Empty, string.Empty, false, false));
		yield return companionInventoryScreen.StartCoroutine(companionInventoryScreen.LoadCompanionInventoryData(true));
	}

	public void OnBackButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		petMatSlot.ResetSlot(true);
		petEvolveSlot.PetSlotState = PetInventorySlot.SlotState.EMPTY;
		petEvolveSlot.PetItemData = null;
		CloseCompanionAnimation();

		OnBack();

		CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		if (companionDetailScreen != null)
		{
			companionDetailScreen.PetSpawner.SetActive(true);
		}
		RefreshInventoryPage();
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
