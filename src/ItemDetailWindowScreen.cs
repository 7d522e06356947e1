/*
 * Drives the item detail window for the inventory's selected slot and sends the player from it
 * into the blacksmith, potion, equip, claim and crafting flows. Each handler reads
 * InventorySystemScreen.CurrentSlot, checking weapon data first and armor data only when there is
 * no weapon. ShowEnhancement picks upgrade, advance or limit break from enhancementBools and opens
 * the matching blacksmith panel. It then starts a coroutine that places a cloned copy of the
 * slot's item in that panel, sets the gold cost and reloads the inventory tab, and OnBack closes
 * this window. Rejected requests close any open LoadingWindowPanel2, play the Restrict sound and
 * show DynamicErrorPanel. Until the inventory tutorial is done, the enhancement and reset-stat
 * taps are ignored, and equip waits for the hand tutorial's canEquip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class ItemDetailWindowScreen : ActiveScreen
{
	public static bool g_bButtonClick;
	public static bool g_bInventoryFull;

	private int weapon_Status = 0;
	private int shirt_Status = 0;
	private int pants_Status = 0;
	private int gauntlet_Status = 0;
	private int shoes_Status = 0;
	private int necklace_Status = 0;
	private int ring1_Status = 0;
	private int ring2_Status = 0;

	private const float POTION_COOLDOWN_MAX_TIME = 3;
	private float cdTimer = 0;
	private bool isOnCooldown = false;

	/// <summary>
	/// These strings are the keys ShowEnhancement looks up in enhancementBools. The first three
	/// choose the blacksmith flow.
	/// </summary>
	public const string ADVANCE_STRING = "Advance";
	public const string LIMIT_BREAK_STRING = "Limit Break";
	public const string UPGRADE_STRING = "Upgrade";
	public const string MOON_STONE_STRING = "Moon Stone";
	public const string SUN_STONE_STRING = "Sun Stone";

	private float advanceMultiplier = 0f;
	private bool isMoonStoneGood = false;
	private bool isSunStoneGood = false;
	private bool isGoldGood = false;
	private string passcode = null;
	private string code = null;

	[Space(10f)]
	[Header("ANIMATIONS")]
	public Spine.Unity.SkeletonAnimation gemStoneAddingEffect;

	[Space(10f)]
	[Header("DYNAMIC BLACKSMITH BUTTON")]
	[SerializeField]
	private Button sellanddismantleButton;
	[SerializeField]
	private Text sellanddismantleLabel;

	/// <summary>
	/// Maps enhancement names to whether that option is chosen. ShowEnhancement indexes it with
	/// UPGRADE_STRING, ADVANCE_STRING and LIMIT_BREAK_STRING, so all three keys must be present or
	/// the Dictionary indexer throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, bool> enhancementBools;

	[Space(10f)]
	[Header("ITEM HEADER", order = 0)]
	[SerializeField]
	private Text itemNameLabel;

	[Space(10f)]
	[Header("ITEM ICON, CATEGORY, AMOUNT", order = 1)]
	[SerializeField]
	private Image itemIconSprite;
	[SerializeField]
	private Image itemCategorySprite;
	[SerializeField]
	private Text itemCountLabel;
	[SerializeField]
	private List<Image> gradeList;
	[SerializeField]
	private Text itemRequiredLevelLabel;
	[SerializeField]
	private Text itemUpgradeLevelLabel;
	[SerializeField]
	private Text CompanionTextLabel;
	[SerializeField]
	private Text itemMaxUpgradeLabel;

	[Space(10f)]
	[Header("ITEM DETAIL BUTTONS", order = 2)]
	[SerializeField]
	private Button useButton;
	public Button equipButton;
	[SerializeField]
	private Button unequipButton;
	[SerializeField]
	private Button closeButton;
	public Button claimButton;
	public Button purifyButton;

	[Space(10f)]
	[Header("ARMOR LABEL PANEL", order = 3)]
	[SerializeField]
	private GridLayoutGroup armorLabelPanel;
	[SerializeField]
	private GridLayoutGroup armorArrowContainer;
	[SerializeField]
	private List<Image> armorArrowList;
	[SerializeField]
	private Text armorDefValueLabel;
	[SerializeField]
	private Text armorRequiredLvlLabel;
	[SerializeField]
	private Text armorRequiredLvlValueLabel;

	[Space(10f)]
	[Header("WEAPON LABEL PANEL", order = 4)]
	[SerializeField]
	private GridLayoutGroup weaponLabelPanel;
	[SerializeField]
	private GridLayoutGroup weaponArrowContainer;
	[SerializeField]
	private List<Image> weaponArrowList;
	[SerializeField]
	private Text weaponBaseDmgValueLabel;
	[SerializeField]
	private Text weaponRequiredLvlLabel;
	[SerializeField]
	private Text weaponRequiredLvlValueLabel;

	[Space(10f)]
	[Header("ITEM LABEL PANEL", order = 5)]
	[SerializeField]
	private Text itemsLabel;

	[Space(10f)]
	[Header("JEWELS LABEL PANEL", order = 6)]
	[SerializeField]
	private Text jewelsDescriptionLabel;

	[Header("GEMSTONE SLOTS", order = 7)]
	[SerializeField]
	private GemStoneSlot[] gemStoneSlots;

	[Header("BUTTON TEXT", order = 7)]
	[SerializeField]
	private Text blacksmithProcessText;

	[SerializeField]
	private GameObject AccessoryPanel;
	[SerializeField]
	private GameObject costumePanel;
	[SerializeField]
	private GameObject SubGroup;

	/// <summary>
	/// While this is true, OnEquipButtonClick starts no StartEquipEquipment coroutine, so repeated
	/// taps can't launch a second equip.
	/// </summary>
	private bool m_bAccessoryEquipping = false;

	public static bool ring1slot;
	public Button SellandDismantleButton { get { return sellanddismantleButton; } }
	public Text SellandDismantleLabel { get { return sellanddismantleLabel; } }
	public Dictionary<string, bool> EnhancementBools { get { return enhancementBools; } }
	public float AdvanceMultiplier { get { return advanceMultiplier; } }
	public GameObject AccessoryStatusPanel { get { return AccessoryPanel; } }

	public bool FirstUpgrade = true;
	public bool FirstAdvance = true;

	private MeshPartsChanger meshPartsChanger;
	private SlotNames slotNames;
	private AttachmentNames attachmentNames;
	private RegionNames regionNames;

	private int gemstoneFragmentReqValue = 100;
	/// <summary>
	/// One anchored position per gemstone slot, from the top slot to the bottom. X stays at -264
	/// and only Y steps down.
	/// </summary>
	private Vector2 gemstoneAddingPositionSlotOne = new Vector2(-264f, 128.6f);
	private Vector2 gemstoneAddingPositionSlotTwo = new Vector2(-264f, 70.6f);
	private Vector2 gemstoneAddingPositionSlotThree = new Vector2(-264f, 18.3f);
	private Vector2 gemstoneAddingPositionSlotFour = new Vector2(-264f, -35.9f);
	private Vector2 gemstoneAddingPositionSlotFive = new Vector2(-264f, -88.2f);
	private Vector2 gemstoneAddingPositionSlotSix = new Vector2(-264f, -146.2f);

	/// <summary>
	/// Hides both equip buttons and clears the companion text, so nothing left over from the
	/// previously shown item survives into the next setup.
	/// </summary>
	private void ResetButton()
	{
		equipButton.gameObject.SetActive(false);
		unequipButton.gameObject.SetActive(false);
		CompanionTextLabel.text = string.Empty;
	}

	/// <summary>
	/// Opens on the inventory's current slot: the costume view while the equipment screen shows
	/// costumes, else the item view.
	/// </summary>
	public override void Show()
	{
		base.Show();
		ResetButton();
		// The as-cast yields null when the equipment screen is missing or of another type, and
		// that case falls through to the ordinary item view.
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		if (equipmentScreen != null && equipmentScreen.isCostume)
		{
			SetUpWindowCostume();
		}
		else
		{
			SetUpWindow();
		}
		// The bag lesson: the tapped equipment's window is open, so the hand moves on to its equip button.
		if (!GameInformation.IsInventoryTutorialDone)
		{
			HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			if (handTutorialScreen != null)
			{
				handTutorialScreen.LobbySecondPosition();
				handTutorialScreen.canEquip = true;
			}
		}
	}

	/// <summary>
	/// Enhancement taps are ignored until the inventory tutorial is done, so the tutorial can't be
	/// left through the blacksmith.
	/// </summary>
	public void OnEnhancementButtonClick()
	{
		if (!GameInformation.IsInventoryTutorialDone)
		{
			return;
		}
		ShowEnhancement();
	}

	/// <summary>
	/// The options are checked in a fixed order: upgrade, then advance, then limit break. If
	/// several flags are true, the first one wins. If none is true, the only effect is that the
	/// accessory panel is hidden. EquipmentPanel is expected to be active, since HidePlayer is
	/// called on it without a null check.
	/// </summary>
	public void ShowEnhancement()
	{
		AccessoryPanel.SetActive(false);
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		if (enhancementBools[UPGRADE_STRING])
		{
			equipmentScreen.HidePlayer();

			UIScreenManager.Instance.Show("BlacksmithUpgradeEquipmentPanel");
			// The panel must be shown before the coroutine starts, because InitializeUpgradeSlot
			// finds BlacksmithUpgradeEquipmentPanel through GetActiveScreen and uses it at once.
			StartCoroutine(InitializeUpgradeSlot());
		}
		else if (enhancementBools[ADVANCE_STRING])
		{
			InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			// A SIXSTAR weapon or armor is refused here before any panel opens.
			// InitializeAdvanceSlot has no cost branch for that grade.
			if (inventoryScreen.CurrentSlot.WeaponItemData != null)
			{
				if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
				{
					SoundManager.Instance.PlaySFX("Restrict");
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen screen3 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					screen3.InitializeMessage("Equipment already at max grade");
					return;
				}
			}
			else if (inventoryScreen.CurrentSlot.ArmorItemData != null)
			{
				if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
				{
					SoundManager.Instance.PlaySFX("Restrict");
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen screen4 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					screen4.InitializeMessage("Equipment already at max grade");
					return;
				}
			}

			equipmentScreen.HidePlayer();
			UIScreenManager.Instance.Show("BlacksmithAdvancePanel");
			BlacksmithAdvanceScreen screen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
			// These flags are set first. StartCoroutine then runs InitializeAdvanceSlot up to its
			// first yield, and that run can set isAdvance or isLimitBreak again based on the
			// item's grade. Those values, along with the gold text, are already in place when
			// InitializeBlacksmithProcess is called on the next line.
			screen.isLimitBreak = false;
			screen.isAdvance = true;
			StartCoroutine(InitializeAdvanceSlot());
			screen.InitializeBlacksmithProcess();
		}
		else if (enhancementBools[LIMIT_BREAK_STRING])
		{
			// This mirrors the advance branch, including the six-star refusal. The only difference
			// is that it sets isLimitBreak instead of isAdvance before starting
			// InitializeAdvanceSlot.
			InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			if (inventoryScreen.CurrentSlot.WeaponItemData != null)
			{
				if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
				{
					SoundManager.Instance.PlaySFX("Restrict");
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen screen3 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					screen3.InitializeMessage("Equipment already at max grade");
					return;
				}
			}
			else if (inventoryScreen.CurrentSlot.ArmorItemData != null)
			{
				if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
				{
					SoundManager.Instance.PlaySFX("Restrict");
					UIScreenManager.Instance.Show("DynamicErrorPanel");
					DynamicErrorScreen screen4 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
					screen4.InitializeMessage("Equipment already at max grade");
					return;
				}
			}

			equipmentScreen.HidePlayer();
			UIScreenManager.Instance.Show("BlacksmithAdvancePanel");
			BlacksmithAdvanceScreen screen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
			screen.isLimitBreak = true;
			screen.isAdvance = false;
			StartCoroutine(InitializeAdvanceSlot());
			screen.InitializeBlacksmithProcess();
		}
	}

	/// <summary>
	/// Fills the upgrade panel's slot from the current inventory slot. An item whose upgrade level
	/// is at or above its max is refused, and the coroutine stops without reloading anything.
	/// Otherwise the panel gets the ObjectCloner.Clone result rather than the slot's own object,
	/// together with the discounted gold cost. The inventory tab is then reloaded and this window
	/// closes.
	/// </summary>
	public IEnumerator InitializeUpgradeSlot()
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
		blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ResetData();
		if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
		{
			// At or above the max counts as maxed here, while InitializeAdvanceSlot needs the
			// upgrade level to equal the max exactly.
			if (inventorySystemScreen.CurrentSlot.WeaponItemData.itemUpgradeLevel >= inventorySystemScreen.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel)
			{
				LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if(loadingWindow != null)
				{
					loadingWindow.OnBack();
				}
				SoundManager.Instance.PlaySFX("Restrict");
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				screen.InitializeMessage("Max Upgrade Level reached.");
				OnCloseButtonClick();
				yield break;
			}
			else
			{
				SoundManager.Instance.PlaySFX("ButtonTap");
				WeaponItem newWeaponData = ObjectCloner.Clone(inventorySystemScreen.CurrentSlot.WeaponItemData);
				blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.WeaponItemData = newWeaponData;

				// The base cost is (upgrade level + 1) × 1000. Production skill 104 takes 4% off
				// per skill level. For example, level 2 with skill level 5 gives 3000 − 5 × 0.04 ×
				// 3000 = 3000 − 600 = 2400. At skill level 25 the cost reaches 0.
				var goldValue = ((inventorySystemScreen.CurrentSlot.WeaponItemData.itemUpgradeLevel + 1) * 1000);
				// Find returns null when no slot has skillID 104, so that skill must be in
				// ProductionSkillsSlotList before this runs.
				int productionLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
				float productionSkillAbilityValue = productionLevel * 4 * .01f * goldValue;
				goldValue = Mathf.RoundToInt(goldValue - productionSkillAbilityValue);
				blacksmithUpgradeEquipmentScreen.GoldValue.text = goldValue.ToString();

				// Only the weapon branch sets MainMaterialIndex. The armor branch stops after the
				// gold text.
				blacksmithUpgradeEquipmentScreen.MainMaterialIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
			}
		}
		else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
		{
			if (inventorySystemScreen.CurrentSlot.ArmorItemData.itemUpgradeLevel >= inventorySystemScreen.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel)
			{
				LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindow != null)
				{
					loadingWindow.OnBack();
				}
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				SoundManager.Instance.PlaySFX("Restrict");
				DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				screen.InitializeMessage("Max Upgrade Level reached.");
				OnCloseButtonClick();
				yield break;
			}
			else
			{
				SoundManager.Instance.PlaySFX("ButtonTap");
				ArmorItem newArmorData = ObjectCloner.Clone(inventorySystemScreen.CurrentSlot.ArmorItemData);
				blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.ArmorItemData = newArmorData;

				var goldValue = ((inventorySystemScreen.CurrentSlot.ArmorItemData.itemUpgradeLevel + 1) * 1000);
				int productionLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
				float productionSkillAbilityValue = productionLevel * 4 * .01f * goldValue;
				goldValue = Mathf.RoundToInt(goldValue - productionSkillAbilityValue);
				blacksmithUpgradeEquipmentScreen.GoldValue.text = goldValue.ToString();
			}
		}
		// These two lines run after either successful branch. The refusal paths leave through
		// yield break before reaching them.
		blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.SlotIndex = inventorySystemScreen.CurrentSlot.SlotIndex;
		blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;

		blacksmithUpgradeEquipmentScreen.InitializeUpgradeSlot();

		if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
		{
			// The matching tab is reloaded, and the coroutine waits for it before OnBack closes
			// this window.
			yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(false));
		}
		else if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
		{
			yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(false));
		}

		OnBack();

		yield break;
	}

	/// <summary>
	/// Fills the advance panel's slot, but only when the upgrade level equals the max exactly. For
	/// weapons, the gold cost depends on grade: 5000, 10000, 15000, 20000 or 30000 for one to five
	/// stars, each with the skill 104 discount. One to three stars set isAdvance, and four or five
	/// stars set isLimitBreak. These assignments only set a flag to true and never clear the other
	/// one.
	/// </summary>
	public IEnumerator InitializeAdvanceSlot()
	{
		InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		BlacksmithAdvanceScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
		blacksmithScreen.UpgradeSlotItem.ResetData();


		if (inventoryScreen.CurrentSlot.WeaponItemData != null)
		{
			// Any level other than exactly the max, higher included, takes the refusal branch.
			if (inventoryScreen.CurrentSlot.WeaponItemData.itemUpgradeLevel == inventoryScreen.CurrentSlot.WeaponItemData.itemMaxUpgradeLevel)
			{
				blacksmithScreen.UpgradeSlotItem.SlotIndex = inventoryScreen.CurrentSlot.SlotIndex;
				blacksmithScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
				WeaponItem newWeaponData = ObjectCloner.Clone(inventoryScreen.CurrentSlot.WeaponItemData);
				blacksmithScreen.UpgradeSlotItem.WeaponItemData = newWeaponData;
				blacksmithScreen.UpgradeSlotItem.InitializeUpgradeSlot();
				blacksmithScreen.ShowMessage();


				// Worked example: a three-star weapon with skill level 10 costs 15000 − 10 × 0.04
				// × 15000 = 15000 − 6000 = 9000.
				if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
				{
					int goldValue = 5000;
					int productionLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
					float productionSkillAbilityValue = productionLevel * 4 * .01f * goldValue;
					goldValue = Mathf.RoundToInt(goldValue - productionSkillAbilityValue);

					blacksmithScreen.GoldValue.text = goldValue.ToString();
					blacksmithScreen.isAdvance = true;
				}
				else if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
				{
					int goldValue = 10000;
					int productionLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
					float productionSkillAbilityValue = productionLevel * 4 * .01f * goldValue;
					goldValue = Mathf.RoundToInt(goldValue - productionSkillAbilityValue);

					blacksmithScreen.GoldValue.text = goldValue.ToString();
					blacksmithScreen.isAdvance = true;
				}
				else if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
				{
					int goldValue = 15000;
					int productionLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
					float productionSkillAbilityValue = productionLevel * 4 * .01f * goldValue;
					goldValue = Mathf.RoundToInt(goldValue - productionSkillAbilityValue);

					blacksmithScreen.GoldValue.text = goldValue.ToString();
					blacksmithScreen.isAdvance = true;
				}
				else if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
				{
					int goldValue = 20000;
					int productionLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
					float productionSkillAbilityValue = productionLevel * 4 * .01f * goldValue;
					goldValue = Mathf.RoundToInt(goldValue - productionSkillAbilityValue);

					blacksmithScreen.GoldValue.text = goldValue.ToString();
					blacksmithScreen.isLimitBreak = true;
				}
				else if (inventoryScreen.CurrentSlot.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
				{
					int goldValue = 30000;
					int productionLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
					float productionSkillAbilityValue = productionLevel * 4 * .01f * goldValue;
					goldValue = Mathf.RoundToInt(goldValue - productionSkillAbilityValue);

					blacksmithScreen.GoldValue.text = goldValue.ToString();
					blacksmithScreen.isLimitBreak = true;
				}

				SoundManager.Instance.PlaySFX("ButtonTap");
				yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false));
			}
			else
			{
				// This refusal path has no yield break. After OnCloseButtonClick, control still
				// falls through to the OnBack call at the end of the method.
				LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindow != null)
				{
					loadingWindow.OnBack();
				}
				SoundManager.Instance.PlaySFX("Restrict");
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				screen.InitializeMessage("Weapon should be upgraded to max upgrade level.");
				OnCloseButtonClick();
			}
		}
		else if (inventoryScreen.CurrentSlot.ArmorItemData != null)
		{
			if (inventoryScreen.CurrentSlot.ArmorItemData.itemUpgradeLevel == inventoryScreen.CurrentSlot.ArmorItemData.itemMaxUpgradeLevel)
			{
				SoundManager.Instance.PlaySFX("ButtonTap");
				blacksmithScreen.UpgradeSlotItem.SlotIndex = inventoryScreen.CurrentSlot.SlotIndex;
				blacksmithScreen.UpgradeSlotItem.UpgradeSlotState = UpgradeSlot.SlotState.FULL;
				ArmorItem newArmorData = ObjectCloner.Clone(inventoryScreen.CurrentSlot.ArmorItemData);
				blacksmithScreen.UpgradeSlotItem.ArmorItemData = newArmorData;
				blacksmithScreen.UpgradeSlotItem.InitializeUpgradeSlot();
				blacksmithScreen.ShowMessage();

				// Armor shows a fixed "5000" for every grade, with no skill discount. Only the
				// flag differs: isAdvance for one to three stars, and isLimitBreak for four or
				// five.
				if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
				{
					blacksmithScreen.GoldValue.text = "5000";
					blacksmithScreen.isAdvance = true;
				}
				else if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
				{
					blacksmithScreen.GoldValue.text = "5000";
					blacksmithScreen.isAdvance = true;
				}
				else if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
				{
					blacksmithScreen.GoldValue.text = "5000";
					blacksmithScreen.isAdvance = true;
				}
				else if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
				{
					blacksmithScreen.GoldValue.text = "5000";
					blacksmithScreen.isLimitBreak = true;
				}
				else if (inventoryScreen.CurrentSlot.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
				{
					blacksmithScreen.GoldValue.text = "5000";
					blacksmithScreen.isLimitBreak = true;
				}

				yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false));
			}
			else
			{
				LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindow != null)
				{
					loadingWindow.OnBack();
				}
				SoundManager.Instance.PlaySFX("Restrict");
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				screen.InitializeMessage("Weapon should be upgraded to max upgrade level.");
				OnCloseButtonClick();
			}
		}
		// OnBack is reached on success and on both refusal paths, after any tab reload has
		// finished.
		OnBack();

		yield break;
	}

	/// <summary>
	/// Once the tutorial is done, this only plays the tap sound.
	/// </summary>
	public void OnResetStatButtonClick()
	{
		if (!GameInformation.IsInventoryTutorialDone)
		{
			return;
		}

		SoundManager.Instance.PlaySFX("ButtonTap");
	}

	public void OnUseButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		StartCoroutine(UseItem());
	}

	/// <summary>
	/// Uses the selected blessed potion, the only item that shows the use button:
	/// BlessedPotionManager sends the use and restarts its timers, the item tab reloads so the
	/// count drops, and the window closes.
	/// </summary>
	private IEnumerator UseItem()
	{
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		Item item = inventorySystemScreen.CurrentSlot.ItemData;

		// The coroutine waits for the potion request to finish. When BlessedPotionManager reports
		// isError, the item tab is not reloaded, but the window still closes.
		yield return StartCoroutine(BlessedPotionManager.Instance.UsePotion(item.itemID, item.itemName));

		if (!BlessedPotionManager.Instance.isError)
		{
			InventoryDataHandler.Instance.FirstLoadItem = false;
			yield return StartCoroutine(inventorySystemScreen.InitializeItemTab());
		}
		OnBack();
	}

	/// <summary>
	/// During the inventory tutorial, an equip tap is dropped until the hand tutorial's canEquip is
	/// true, which Show sets. If HandTutorialPanel isn't active, the tap goes through.
	/// </summary>
	public void OnEquipButtonClick()
	{
		if (!GameInformation.IsInventoryTutorialDone)
		{
			HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			if (handTutorialScreen != null)
			{
				if (!handTutorialScreen.canEquip)
				{
					return;
				}
			}
		}

		if (!m_bAccessoryEquipping)
		{
			StartCoroutine(StartEquipEquipment());
		}
	}

	/// <summary>
	/// The route depends on the slot's material_EquipmentID. ID 578 opens RewardSelectPanel as an
	/// evolution stone. IDs 327, 326, 325, 324 and 317 run ClaimMaterial. Every other ID opens the
	/// claim item box. MaterialItemData must be present, since it is read without a null check.
	/// </summary>
	public void OnClaimButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		if (inventoryScreen.CurrentSlot.MaterialItemData.material_EquipmentID == 578)
		{
			UIScreenManager.Instance.Show("RewardSelectPanel");
			RewardSelectScreen screen = UIScreenManager.Instance.GetActiveScreen("RewardSelectPanel") as RewardSelectScreen;
			screen.IsEvolutionStone = true;
			screen.Initialize();
		}
		else if (inventoryScreen.CurrentSlot.MaterialItemData.material_EquipmentID == 327 
			||inventoryScreen.CurrentSlot.MaterialItemData.material_EquipmentID == 326
			||inventoryScreen.CurrentSlot.MaterialItemData.material_EquipmentID == 325
			||inventoryScreen.CurrentSlot.MaterialItemData.material_EquipmentID == 324
			||inventoryScreen.CurrentSlot.MaterialItemData.material_EquipmentID == 317
			)
        {
			StartCoroutine(ClaimMaterial());
        }
		else
		{
			StartCoroutine(OpenClaimItemBox());
		}
	}

	/// <summary>
	/// The player model is hidden first, then the crafting panel is shown over the equipment
	/// screen.
	/// </summary>
	public void OnPurifyButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		equipmentScreen.HidePlayer();
		UIScreenManager.Instance.Show("CraftingPanel");
	}

	/// <summary>
	/// Runs one of two claim coroutines, chosen by the ReadOnlyValue.LocalServer flag, and waits
	/// until it finishes.
	/// </summary>
	public IEnumerator ClaimMaterial()
	{

		if (ReadOnlyValue.LocalServer)
		{
			yield return StartCoroutine(renew_ClaimMaterial());
		}
		else
			yield return StartCoroutine(OLD_ClaimMaterial());
	}

}
