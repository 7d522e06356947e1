using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Advancing (one to three stars) and limit breaking (four and five stars) raise a weapon's or
/// armor's star grade ("BlacksmithAdvancePanel"). The item to raise sits in the upgrade slot, the
/// preview of the raised item in the inventory slot, and a shield can be added as a requirement.
/// Start sends the request through ServerFunction.BlackSmith.AdvanceEquipemnt or
/// LimitBreakEquipmeint; the result is confirmed on the advance confirm panel.
/// </summary>
public class BlacksmithAdvanceScreen : ActiveScreen, IPointerClickHandler
{
	private const string SELECT_MAIN_MATERIAL_STRING = "Select main material first";

	[Space(10)]
	[Header("SLOTS")]
	[SerializeField]
	private UpgradeSlot upgradeSlotItem;

	[SerializeField]
	private MaterialSlot materialSlotItem;

	/// <summary>
	/// Shows the item as it will be after the advance.
	/// </summary>
	[SerializeField]
	private InventorySlot inventorySlotItem;

	[SerializeField]
	private GameObject shieldRequirement;

	[Space(10)]
	[Header("MESSAGE")]
	[SerializeField]
	private GameObject hintContainer;

	[SerializeField]
	private Text messageLabel;

	[SerializeField]
	private Text goldValue;

	public GameObject startButton;
	public GameObject backButton;

	[Space(10)]
	[Header("ANIMATION")]
	public UpgradeSlot slotAnimation;
	public SkeletonAnimation advancingAnimation;
	public SkeletonAnimation advancingAnimationLightEffects;
	public GameObject dimObject;
	public GameObject advanceStatInfo;

	/// <summary>
	/// Which of the two processes runs; set from the item's grade when it is placed.
	/// </summary>
	public bool isAdvance;
	public bool isLimitBreak;

	private bool isShieldAMaterial;

	/// <summary>
	/// The raised item, put in place of the old one when the request succeeds.
	/// </summary>
	private WeaponItem weapon;
	private ArmorItem armor;

	/// <summary>
	/// Inventory id of the item being raised.
	/// </summary>
	private int advancingID;

	public UpgradeSlot UpgradeSlotItem
	{
		get
		{
			return upgradeSlotItem;
		}
		set
		{
			upgradeSlotItem = value;
		}
	}

	public MaterialSlot MaterialSlotItem { get { return materialSlotItem; } }
	public InventorySlot InventorySlotItem { get { return inventorySlotItem; } }
	public GameObject ShieldRequirement { get { return shieldRequirement; } }

	public Text GoldValue
	{
		get
		{
			return goldValue;
		}
		set
		{
			goldValue = value;
		}
	}

	/// <summary>
	/// Whether a shield is used; it is sent with a limit break.
	/// </summary>
	public bool IsShieldAMaterial
	{
		get
		{
			return isShieldAMaterial;
		}
		set
		{
			isShieldAMaterial = value;
		}
	}

	public WeaponItem Weapon { get { return weapon; } }
	public ArmorItem Armor { get { return armor; } }
	public int Advancing_ID { get { return advancingID; } }

	public override void Show()
	{
		base.Show();

		upgradeSlotItem.ResetData();
		upgradeSlotItem.InitializeDefaultSlot();
		materialSlotItem.ResetData();
		materialSlotItem.InitializeDefaultSlot(false);
		ResetAdvancedItem();
		ResetBlacksmithProcess();
		goldValue.text = null;

		ShowMessage();
	}

	public override void OnBack()
	{
		UIScreenManager.Instance.ForceHide("BlacksmithAdvancePanel");
	}

	public void ShowMessage()
	{
		StartCoroutine(ExecuteMessage());
	}

	/// <summary>
	/// With no item placed the hint asks for one and hides itself after three seconds.
	/// </summary>
	private IEnumerator ExecuteMessage()
	{
		if (upgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL)
		{
			hintContainer.SetActive(false);
			yield break;
		}

		hintContainer.SetActive(true);
		messageLabel.text = Localization.Localize(SELECT_MAIN_MATERIAL_STRING);
		yield return new WaitForSeconds(3);
		hintContainer.SetActive(false);
	}

	/// <summary>
	/// Builds the raised item from the one in the upgrade slot, one star higher, and shows it in
	/// the preview slot.
	/// </summary>
	public void InitializeBlacksmithProcess()
	{
		ResetAdvancedItem();

		if (upgradeSlotItem.UpgradeSlotState != UpgradeSlot.SlotState.FULL)
		{
			return;
		}

		if (upgradeSlotItem.WeaponItemData != null && !string.IsNullOrEmpty(upgradeSlotItem.WeaponItemData.itemName))
		{
			advancingID = upgradeSlotItem.WeaponItemData.itemID;
			weapon = ObjectCloner.Clone(upgradeSlotItem.WeaponItemData);
			if (weapon.itemGrade < WeaponItem.ItemGrade.SIXSTAR)
			{
				weapon.itemGrade++;
			}
			inventorySlotItem.WeaponItemData = ObjectCloner.Clone(weapon);
		}
		else if (upgradeSlotItem.ArmorItemData != null && !string.IsNullOrEmpty(upgradeSlotItem.ArmorItemData.itemName))
		{
			advancingID = upgradeSlotItem.ArmorItemData.itemID;
			armor = ObjectCloner.Clone(upgradeSlotItem.ArmorItemData);
			if (armor.itemGrade < ArmorItem.ItemGrade.SIXSTAR)
			{
				armor.itemGrade++;
			}
			inventorySlotItem.ArmorItemData = ObjectCloner.Clone(armor);
		}
		else
		{
			return;
		}

		inventorySlotItem.InitializeForceInventorySlot();
		advanceStatInfo.SetActive(true);
	}

	/// <summary>
	/// Ends a process: the shield is taken off and the start button works again. The slots stay as
	/// they are for the confirm panel.
	/// </summary>
	public void ResetBlacksmithProcess()
	{
		isAdvance = false;
		isLimitBreak = false;
		isShieldAMaterial = false;

		shieldRequirement.GetComponent<ShieldSlot>().ResetShield();
		shieldRequirement.GetComponent<RequirementItemLoader>().isFull = false;
		shieldRequirement.GetComponent<RequirementItemLoader>().ResetShieldLoader();

		startButton.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// Clears the preview of the raised item.
	/// </summary>
	public void ResetAdvancedItem()
	{
		inventorySlotItem.ResetData();
		inventorySlotItem.InitializeDefaultSlot();
		inventorySlotItem.ResetArrowImages();

		weapon = null;
		armor = null;
		advanceStatInfo.SetActive(false);
	}

	public void OnStartButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		if (upgradeSlotItem.UpgradeSlotState != UpgradeSlot.SlotState.FULL || (weapon == null && armor == null))
		{
			ShowMessage();
			return;
		}

		int gold;
		int.TryParse(goldValue.text, out gold);
		if (GameInformation.PlayerGold < gold)
		{
			SoundManager.Instance.PlaySFX("Restrict");
			UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
			DynamicYesNoConfirmationScreen yesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
			yesNoConfirmationScreen.IsOpenGold = true;
			yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "Do you wish to purchase more?");
			return;
		}

		startButton.GetComponent<Button>().interactable = false;
		StartCoroutine(StartBlacksmithProcess(gold));
	}

	private IEnumerator StartBlacksmithProcess(int gold)
	{
		int inventoryType = weapon != null ? 1 : 2;
		int recipeID = 0;
		if (materialSlotItem.MaterialSlotState == MaterialSlot.SlotState.FULL)
		{
			recipeID = materialSlotItem.WeaponItemData != null ? materialSlotItem.WeaponItemData.itemID : materialSlotItem.ArmorItemData.itemID;
		}

		dimObject.SetActive(true);
		advancingAnimation.gameObject.SetActive(true);

		if (isLimitBreak)
		{
			// The limit break shows its own result and opens the confirm panel.
			yield return StartCoroutine(ServerFunction.BlackSmith.LimitBreakEquipmeint(advancingID, recipeID, isShieldAMaterial, inventoryType));
		}
		else
		{
			yield return StartCoroutine(ServerFunction.BlackSmith.AdvanceEquipemnt(advancingID, recipeID));

			UIScreenManager.Instance.Show("BlacksmithAdvanceConfirmPanel");
			ResetBlacksmithProcess();
			goldValue.text = null;
		}

		// Neither answer's gold is read: the price is taken here unless the request was refused (its error panel).
		if (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") == null)
		{
			GameInformation.PlayerGold -= gold;
		}

		BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
		if (backScreen != null)
		{
			backScreen.InitializePlayerCurrency();
		}
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.InitializeHUDLabels();
		}

		advancingAnimation.gameObject.SetActive(false);
	}

	public void OnBackButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		StartCoroutine(Back());
	}

	private IEnumerator Back()
	{
		yield return null;

		InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;
		EquipmentSlotDetailScreen equipmentSlotDetailScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentSlotDetailPanel") as EquipmentSlotDetailScreen;

		upgradeSlotItem.ResetData();
		upgradeSlotItem.InitializeDefaultSlot();
		materialSlotItem.ResetData();
		materialSlotItem.InitializeDefaultSlot(false);
		ResetAdvancedItem();
		ResetBlacksmithProcess();
		goldValue.text = null;

		if (inventoryScreen != null)
		{
			inventoryScreen.CurrentSlot = null;

			if (inventoryScreen.IsWeaponTabOpen)
			{
				yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false, false));
			}
			else if (inventoryScreen.IsArmorTabOpen)
			{
				yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false, false));
			}
			else if (inventoryScreen.IsMaterialsTabOpen)
			{
				yield return StartCoroutine(inventoryScreen.InitializeMaterialsTab(false, false));
			}
		}

		if (equipmentScreen != null && playerDetailScreen == null && equipmentSlotDetailScreen == null)
		{
			equipmentScreen.ShowPlayer();
		}

		OnBack();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		hintContainer.SetActive(false);
	}

	public override void OnBackButtonRun()
	{
		base.OnBackButtonRun();

		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
		{
			HandTutorialScreen handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			if (handScreen == null || !handScreen.canBack)
			{
				return;
			}
		}

		OnBackButtonClick();
	}
}
