/*
 * Runs the skills panel: the player's currencies, the battle and production skill lists, a detail
 * pane comparing the selected skill's current and next level, and an equipped skill bar split
 * across two pages. Show copies SkillsDataHandler's shared lists into the slot views, then
 * InitializeSkillsScreen loads skill data from the server if needed, fills the equipped bar, and
 * finally draws the detail pane. Equip, unequip and reset edit SkillsDataHandler's lists on the
 * client and set isStatusChanged, and leaving the screen then sends the bar to the server. The
 * selected slot, currentSlot, is shared by the detail pane and every button handler. The server
 * coroutines send a hashed code and start again when the request fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static ServerFunction;
using UnityEngine;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// ActiveScreen that UIScreenManager hides under the name SkillsPanel. Most members copy
/// SkillsDataHandler.Instance lists into the view lists held here, index by index, so each view
/// list must be at least as long as its data list or the copy loops go out of range.
/// </summary>
public class SkillsScreen : ActiveScreen
{
	/// <summary>
	/// Filled by InitializePlayerCurrencies from GameInformation: gold and gems as plain numbers,
	/// stamina as "current/max", for example 45 and 60 give "45/60".
	/// </summary>
	[Space(10f)]
	[Header("PLAYER CURRENCY")]
	[SerializeField]
	private Text goldValueLabel;

	[SerializeField]
	private Text gemValueLabel;

	[SerializeField]
	private Text staminaValueLabel;

	/// <summary>
	/// Header of the detail pane. skillActivePassiveLabel reads "Passive" in blue for production
	/// skills and the five named passive skills, and "Active" in red for every other skill.
	/// </summary>
	[Space(10f)]
	[Header("SKILL INFO")]
	[SerializeField]
	private Text skillNameLabel;

	[SerializeField]
	private Text skillDescriptionLabel;

	[SerializeField]
	private Image skillIconSprite;

	[SerializeField]
	private Text skillLevelLabel;

	[SerializeField]
	private Text skillActivePassiveLabel;

	/// <summary>
	/// Shows the action with its price: "Learn Skill(SP n)" while the skill is LOCKED or AVAILABLE,
	/// "Level Up(SP n)" once it has another status. The branch with no selected slot leaves the SP
	/// suffix off.
	/// </summary>
	[SerializeField]
	private Text LearnLevelLabel;

	/// <summary>
	/// Grid that holds the current and next comparison columns; other code reads it through
	/// SkillsDetailContainer.
	/// </summary>
	[Space(10f)]
	[Header("SKILLS CONTAINER")]
	[SerializeField]
	private GridLayoutGroup skillsDetailContainer;

	/// <summary>
	/// Current-level column. It is hidden at the start of each battle-skill refresh and for a
	/// production skill whose currentProductionSkillValue is 0.
	/// </summary>
	[SerializeField]
	private Image currentDetailsContainer;

	/// <summary>
	/// Next-level column, shown only when the level is neither 0 nor SkillMaxLevel. With the cap of
	/// 5, a level 5 skill therefore shows its current column alone.
	/// </summary>
	[SerializeField]
	private Image nextDetailsContainer;

	/// <summary>
	/// Current column rows. The last-damage rows appear only when
	/// currentSkillLastHitDamageMultiplier is above 0, and the effect rows only when
	/// firstSkillEffectType is not 0. InitializedRightWindowData hides both pairs first.
	/// </summary>
	[Space(10f)]
	[Header("CURRENT SKILL DETAILS")]
	[SerializeField]
	private Text currentSkillLevelLabel;

	[SerializeField]
	private Text currentSkillDamageValueLabel;

	[SerializeField]
	private Text currentSkillCooldownValueLabel;

	[SerializeField]
	private Text currentSkillMPCostValueLabel;

	[SerializeField]
	private Text currentSkillLastDamageLabel;

	[SerializeField]
	private Text currentSkillLastDamageValueLabel;

	[SerializeField]
	private Text currentSkillEffectLabel;

	[SerializeField]
	private Text currentSkillEffectValueLabel;

	/// <summary>
	/// Row titles. The damage title reads "ATK" for battle skills and takes GetNameText's text for
	/// production skills.
	/// </summary>
	[Space(10f)]
	[Header("CURRENT SKILL TITLE DETAILS")]
	[SerializeField]
	private Text currentSkillDamageLabel;

	[SerializeField]
	private Text currentSkillCooldownLabel;

	[SerializeField]
	private Text currentSkillMPCostLabel;

	/// <summary>
	/// Shown by GetNameText when skill 107 is viewed below player level 10, and hidden again at the
	/// start of every InitializedRightWindowData.
	/// </summary>
	[SerializeField]
	private Text MiningNoLevelLabel;

	/// <summary>
	/// Mirrors the current column for level + 1. Its effect value comes from secondSkillEffectRate,
	/// while the current column uses firstSkillEffectRate.
	/// </summary>
	[Space(10f)]
	[Header("NEXT SKILL DETAILS")]
	[SerializeField]
	private Text nextSkillLevelLabel;

	[SerializeField]
	private Text nextSkillDamageValueLabel;

	[SerializeField]
	private Text nextSkillCooldownValueLabel;

	[SerializeField]
	private Text nextSkillMPCostValueLabel;

	[SerializeField]
	private Text nextSkillLastDamageLabel;

	[SerializeField]
	private Text nextSkillLastDamageValueLabel;

	[SerializeField]
	private Text nextSkillEffectLabel;

	[SerializeField]
	private Text nextSkillEffectValueLabel;

	[Space(10f)]
	[SerializeField]
	[Header("CURRENT SKILL TITLE DETAILS")]
	private Text nextSkillDamageLabel;

	[SerializeField]
	private Text nextSkillCooldownLabel;

	[SerializeField]
	private Text nextSkillMPCostLabel;

	/// <summary>
	/// Notice box used only for production skill 107. It shows either the proficiency progress or
	/// the mastery message, and every right-window refresh hides it first.
	/// </summary>
	[Space(10f)]
	[SerializeField]
	[Header("NOTICE")]
	private GameObject NoticeObject;

	[SerializeField]
	private Text NoticeText;

	/// <summary>
	/// Every refresh hides equip and unequip, then shows one of them again only when the selected
	/// skill meets its status and name conditions.
	/// </summary>
	[Space(10f)]
	[Header("BUTTONS")]
	public Button equipButton;

	public Button unequipButton;

	public Button resetButton;

	public Button confirmButton;

	public Button backButton;

	/// <summary>
	/// availableSPValueLabel shows SkillsDataHandler.Instance.PlayerAvailableSP.
	/// upgradeCostSPValueLabel shows the selected skill's skillRequiredSP, and
	/// InitializeProductionSkill hides that label's parent for one skill name.
	/// </summary>
	[Space(10f)]
	[SerializeField]
	[Header("SKILL POINTS")]
	private Text availableSPValueLabel;

	[SerializeField]
	private Text upgradeCostSPValueLabel;

	/// <summary>
	/// Battle-skill views, paired by index with SkillsDataHandler.Instance.AllSkillsSlotList: view
	/// i always shows data entry i.
	/// </summary>
	[Space(10f)]
	[Header("ALL SKILLS SCROLL VIEW WINDOW")]
	[SerializeField]
	private List<SkillsSlot> allSkillsSlotList;

	/// <summary>
	/// Production-skill views, paired by index with
	/// SkillsDataHandler.Instance.ProductionSkillsSlotList. The icon index table used to fill them
	/// has eight entries, so more than eight data entries would go past it.
	/// </summary>
	[Space(10f)]
	[Header("ALL PRODUCTION SKILLS SCROLL VIEW WINDOW")]
	[SerializeField]
	private List<SkillsSlot> productionSkillsSlotList;

	/// <summary>
	/// Equipped-bar views, paired by index with SkillsDataHandler.Instance.EquippedSkillsSlotList.
	/// InitializeEquippedSkillsPage shows the first half as page 1 and the second half as page 2.
	/// Child 1 of each view is a marker that ResetEquippedSlotText hides.
	/// </summary>
	[Space(10f)]
	[SerializeField]
	[Header("EQUIPPED SKILLS WINDOW")]
	private List<SkillsSlot> equippedSkillsSlot;

	/// <summary>
	/// Selected skill, read by the detail pane and by the equip, unequip and confirm handlers. Show
	/// clears it, the no-selection branch of InitializedRightWindowData then sets it to
	/// allSkillsSlotList[0], and other code can set it through CurrentSlot.
	/// </summary>
	[Space(10f)]
	[SerializeField]
	[Header("CURRENT SLOT")]
	private SkillsSlot currentSlot;

	/// <summary>
	/// Set true by EquipSkill, UnequipSkill and ResetEquipSkill. When OnBackButtonClick sees it, it
	/// shows the loading panel and runs Skill.UnEquip_Skill before the screen closes.
	/// </summary>
	[SerializeField]
	private bool isStatusChanged;

	/// <summary>
	/// SkillEquipped and SkillInfo are alternate panes: OnInfo turns SkillInfo on and SkillEquipped
	/// off, and OnBackButton does the reverse.
	/// </summary>
	[SerializeField]
	private GameObject SkillEquipped;

	[SerializeField]
	private GameObject SkillInfo;

	[SerializeField]
	private GameObject views;

	[SerializeField]
	public GameObject TutorialSkillSlot;

	[SerializeField]
	public GameObject TutorialEquipSlot;

	/// <summary>
	/// Tab contents switched by OnSkillChange. On each open, Show puts each content child back at a
	/// fixed local position and, until the skill tutorial is done, turns off the battle view's
	/// vertical scrolling.
	/// </summary>
	[Header("SKILL SCROLL VIEW")]
	public GameObject BattleSkillScrollView;

	public GameObject ProductionSkillScrollView;

	/// <summary>
	/// OnSkillChange paints the active tab white and the other tab ReadOnlyValue.Outcolor.
	/// </summary>
	[SerializeField]
	[Header("SKILL SCROLL TAB")]
	private Image BattleSkillTabImage;

	[SerializeField]
	private Image EtcSkillTabImage;

	private const string SKILL_ICON_PATH = "NewUI/Skills/";

	/// <summary>
	/// ControllerPanel, found by name in Show and hidden when no lobby HUD screen is active.
	/// </summary>
	private GameObject controller;

	/// <summary>
	/// Level cap for battle skills. The confirm button, the next-level column and
	/// Load_First_Skill_Display compare against it, while production skills use their own
	/// skillMaxLevel.
	/// </summary>
	public readonly int SkillMaxLevel = 5;

	/// <summary>
	/// Index into the equipped bar picked for the next equip, or -1 for none. EquipSkill puts the
	/// skill there and resets it to -1; when it is -1, EquipSkill takes the first EMPTY slot.
	/// </summary>
	public int nSelectSlotIndex = -1;

	/// <summary>
	/// True while the battle tab is open and false on the production tab; only OnSkillChange writes
	/// it.
	/// </summary>
	public bool m_BattleSkill;

	/// <summary>
	/// Current page of the equipped bar. The arrow handlers keep it between 1 and 2, the same
	/// bounds as MIN_PAGE and MAX_PAGE.
	/// </summary>
	[Space(10f)]
	[SerializeField]
	[Header("PAGE COUNTER")]
	private int pageCounter = 1;

	public const int MIN_PAGE = 1;

	public const int MAX_PAGE = 2;

	/// <summary>
	/// Cleared by Confirm_Skill_Level_and_Status_Changes after a reply that is not 1, 2 or 3;
	/// otherwise read and written through IsMadeChanges.
	/// </summary>
	private bool isMadeChanges;

	/// <summary>
	/// Per-passive levels that other code reads through the matching read-only ...LevelTemp
	/// properties below.
	/// </summary>
	private int physical_training_level_temp;

	private int hp_recov_level_temp;

	private int vitality_boost_level_temp;

	private int berserk_level_temp;

	private int impenetrable_defense_level_temp;

	/// <summary>
	/// Held here only; callers read and write it through TotalHPBoost.
	/// </summary>
	private float Total_HP_Boost;

	public bool IsMadeChanges
	{
		get
		{
			return isMadeChanges;
		}
		set
		{
			isMadeChanges = value;
		}
	}

	public int PhysicalTrainingLevelTemp
	{
		get
		{
			return physical_training_level_temp;
		}
	}

	public int HpRecovLevelTemp
	{
		get
		{
			return hp_recov_level_temp;
		}
	}

	public int VitalityBoostLevelTemp
	{
		get
		{
			return vitality_boost_level_temp;
		}
	}

	public int BerserkLevelTemp
	{
		get
		{
			return berserk_level_temp;
		}
	}

	public int ImpenetrableDefenseLevelTemp
	{
		get
		{
			return impenetrable_defense_level_temp;
		}
	}

	public float TotalHPBoost
	{
		get
		{
			return Total_HP_Boost;
		}
		set
		{
			Total_HP_Boost = value;
		}
	}

	public GridLayoutGroup SkillsDetailContainer
	{
		get
		{
			return skillsDetailContainer;
		}
	}

	public Image CurrentDetailsContainer
	{
		get
		{
			return currentDetailsContainer;
		}
	}

	public Image NextDetailsContainer
	{
		get
		{
			return nextDetailsContainer;
		}
	}

	public Text AvailableSPValueLabel
	{
		get
		{
			return availableSPValueLabel;
		}
	}

	public Text UpgradeCostSPValueLabel
	{
		get
		{
			return upgradeCostSPValueLabel;
		}
	}

	/// <summary>
	/// Returns this screen's view list, not SkillsDataHandler.Instance.AllSkillsSlotList, even
	/// though the two have the same name.
	/// </summary>
	public List<SkillsSlot> AllSkillsSlotList
	{
		get
		{
			return allSkillsSlotList;
		}
	}

	public List<SkillsSlot> ProductionSkillsSlotList
	{
		get
		{
			return productionSkillsSlotList;
		}
	}

	public List<SkillsSlot> EquippedSkillsSlot
	{
		get
		{
			return equippedSkillsSlot;
		}
	}

	/// <summary>
	/// Changing the selection does not redraw the pane; InitializedRightWindowData has to run
	/// afterwards to show the new slot.
	/// </summary>
	public SkillsSlot CurrentSlot
	{
		get
		{
			return currentSlot;
		}
		set
		{
			currentSlot = value;
		}
	}

	/// <summary>
	/// Opening order: the tab and scroll state are reset, the views are filled from cached data,
	/// the selection is cleared, the panel is shown, the controller is hidden if needed, and then
	/// the asynchronous load and redraw begin.
	/// </summary>
	public override void Show()
	{
		// The battle list cannot scroll vertically until GameInformation.IsSkillTutorialDone is
		// true.
		if (!GameInformation.IsSkillTutorialDone)
		{
			BattleSkillScrollView.GetComponent<ScrollRect>().vertical = false;
		}
		else
		{
			BattleSkillScrollView.GetComponent<ScrollRect>().vertical = true;
		}
		// Reopens the battle tab every time and plays the tap sound through OnSkillChange.
		OnSkillChange(true);
		// Fills the views from whatever SkillsDataHandler holds before any server load, so a first
		// open may show data that the load callback later overwrites.
		RefreshLeftWindow();
		// With no selection, the pane's fallback branch shows the first battle skill and selects
		// allSkillsSlotList[0].
		currentSlot = null;
		base.Show();
		// ControllerPanel is hidden only when no lobby HUD is active; GameObject.Find returns only
		// active objects, so an inactive panel is not found and is left as it is.
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen == null)
		{
			controller = GameObject.Find("ControllerPanel");
			if (controller != null)
			{
				controller.gameObject.SetActive(false);
			}
		}
		// The coroutine runs up to its first yield right away; loading, the equipped bar and the
		// pane continue on later frames, after Show has returned.
		StartCoroutine(InitializeSkillsScreen());
		// As the last sibling, the panel draws above the others under the same parent.
		base.transform.SetAsLastSibling();
		// The content children go back to these fixed local positions on every open, so the lists
		// do not keep the previous scroll offset.
		BattleSkillScrollView.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(5f, -219.5f);
		ProductionSkillScrollView.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(5f, -68.9f);
		if (!GameInformation.IsSkillTutorialDone)
		{
			BattleSkillScrollView.transform.GetComponent<ScrollRect>().vertical = false;
		}
		else
		{
			BattleSkillScrollView.transform.GetComponent<ScrollRect>().vertical = true;
		}
	}

	/// <summary>
	/// Closes the screen: it restores the lobby HUD to match showHUDToggle, force-hides
	/// SkillsPanel, then hands control back to the tutorial, drop system and chat screens when they
	/// are active.
	/// </summary>
	public override void OnBack()
	{
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		DropSystemScreen dropSystemScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
		if (lobbyHUDScreen != null)
		{
			if (lobbyHUDScreen.showHUDToggle.isOn)
			{
				lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
			}
			else
			{
				lobbyHUDScreen.HudContainer.gameObject.SetActive(false);
			}
		}
		// The skills panel is hidden before TutorialPanel or the drop system animations are
		// started below.
		UIScreenManager.Instance.ForceHide("SkillsPanel");
		// This path runs only while the account tutorial is unfinished and the hand panel is
		// active: the hand is closed and TutorialPanel is shown.
		if (!GameInformation.IsAccountTutorialDone)
		{
			HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			if (handTutorialScreen != null)
			{
				handTutorialScreen.OnBack();
				UIScreenManager.Instance.Show("TutorialPanel");
			}
		}
		if (dropSystemScreen != null)
		{
			dropSystemScreen.OnSparkle();
			dropSystemScreen.OpenNewAnimation();
		}
		// When UIScreenManager holds at most one screen, the chat button state is set by calling
		// OnChatButtonClick(false).
		if (UIScreenManager.Instance.ScreenStacks.Count <= 1)
		{
			ChatHUDPanel.Get.OnChatButtonClick(false);
		}
	}

	/// <summary>
	/// Passing false hides the confirm button whatever the SP. Passing true shows it, clickable
	/// only when the available SP is not 0; with 0 SP it stays visible but greyed. The level cap
	/// and the SP price are checked elsewhere.
	/// </summary>
	private void SetStateConfirmBtn(bool active)
	{
		if (!active)
		{
			confirmButton.gameObject.SetActive(false);
			return;
		}
		confirmButton.gameObject.SetActive(true);
		if (SkillsDataHandler.Instance.PlayerAvailableSP != 0)
		{
			confirmButton.interactable = true;
		}
		else
		{
			confirmButton.interactable = false;
		}
	}

	/// <summary>
	/// Gives the value-row title for production skill IDs 101 to 108, and an empty string for any
	/// other ID. For 107 the text depends on the level passed in, so the current and next columns
	/// can read differently.
	/// </summary>
	private string GetNameText(int id, int SkillLevel)
	{
		switch (id)
		{
		case 101:
			return Localization.Localize("Rate");
		case 102:
			return Localization.Localize("Success Rate");
		case 103:
			return Localization.Localize("Success Rate");
		case 104:
			return Localization.Localize("Rate");
		case 105:
			return Localization.Localize("Success Rate");
		case 106:
			return Localization.Localize("Success Rate");
		// Below player level 10, skill 107 shows MiningNoLevelLabel, clears the next value text
		// and returns an empty title. This side effect happens on every call, including the one
		// for the current column.
		case 107:
			if (GameInformation.PlayerLevel < 10)
			{
				MiningNoLevelLabel.gameObject.SetActive(true);
				nextSkillDamageValueLabel.text = string.Empty;
				return string.Empty;
			}
			// Levels 1 to 5 each name a tool pair. Any other level, such as 0 or 6, returns the
			// automatic-acquisition notice.
			switch (SkillLevel)
			{
			case 1:
				return Localization.Localize("Rusty pickaxe, rusty sickle");
			case 2:
				return Localization.Localize("Ordinary pickaxe, Ordinary sickle");
			case 3:
				return Localization.Localize("Steel pickaxe, steel sickle");
			case 4:
				return Localization.Localize("Golden pickaxe, Golden sickle");
			case 5:
				return Localization.Localize("Legendary pickaxe, legendary sickle");
			default:
				return Localization.Localize("Automatic acquisition when level 10 is achieved");
			}
		case 108:
			return Localization.Localize("Additional Gold Earnings");
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Draws the pane for a production skill; only InitializedRightWindowData calls it, when the
	/// selected slot's data has isProductionSkill set. It sets levels, values, titles, colors, the
	/// confirm button and the SP row, and later writes override earlier ones.
	/// </summary>
	private void InitializeProductionSkill()
	{
		skillIconSprite.sprite = currentSlot.skillIconSprite.sprite;
		skillIconSprite.color = Color.white;
		// LOCKED and AVAILABLE skills show level + 1 and a "Learn Skill" price. Skill 107 gets no
		// confirm button at all.
		if (currentSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.LOCKED || currentSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.AVAILABLE)
		{
			currentDetailsContainer.gameObject.SetActive(true);
			if (currentSlot.SkillItemData.skillID == 107)
			{
				SetStateConfirmBtn(false);
			}
			else
			{
				SetStateConfirmBtn(true);
				currentSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (currentSlot.SkillItemData.skillLevel + 1);
				LearnLevelLabel.text = Localization.Localize("Learn Skill") + "(SP " + currentSlot.SkillItemData.skillRequiredSP + ")";
			}
		}
		else if (currentSlot.SkillItemData.skillStatus != 0)
		{
			currentDetailsContainer.gameObject.SetActive(true);
			// For a learned skill at level 2 with SkillMaxLevel 5, the next column opens and the
			// labels read "Lvl. 2(Current)" and "Lvl. 3(Next)".
			if (currentSlot.SkillItemData.skillLevel != 0 && currentSlot.SkillItemData.skillLevel != SkillMaxLevel)
			{
				nextDetailsContainer.gameObject.SetActive(true);
			}
			skillLevelLabel.text = Localization.Localize("Lvl.") + " " + currentSlot.SkillItemData.skillLevel;
			currentSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + currentSlot.SkillItemData.skillLevel + Localization.Localize("(Current)");
			nextSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (currentSlot.SkillItemData.skillLevel + 1) + Localization.Localize("(Next)");
			LearnLevelLabel.text = Localization.Localize("Level Up") + "(SP " + currentSlot.SkillItemData.skillRequiredSP + ")";
		}
		// A second pass repeats the status labels and then fills the values. The production value
		// checks below decide the final visibility of both columns.
		if (currentSlot != null)
		{
			skillNameLabel.text = Localization.Localize(currentSlot.SkillItemData.skillName);
			skillDescriptionLabel.text = Localization.Localize(currentSlot.SkillItemData.skillDescription);
			skillIconSprite.color = Color.white;
			// Production skills use only the damage rows, which carry their value; the cooldown
			// and MP rows stay hidden.
			DataViewDamageActive(true);
			DataViewColldownActive(false);
			DataViewMpCostActive(false);
			if (currentSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.LOCKED || currentSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.AVAILABLE)
			{
				currentDetailsContainer.gameObject.SetActive(true);
				currentSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (currentSlot.SkillItemData.skillLevel + 1);
				LearnLevelLabel.text = Localization.Localize("Learn Skill") + "(SP " + currentSlot.SkillItemData.skillRequiredSP + ")";
				nextSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (currentSlot.SkillItemData.skillLevel + 1) + Localization.Localize("(Next)");
			}
			else if (currentSlot.SkillItemData.skillStatus != 0)
			{
				currentDetailsContainer.gameObject.SetActive(true);
				if (currentSlot.SkillItemData.skillLevel != 0 && currentSlot.SkillItemData.skillLevel != SkillMaxLevel)
				{
					nextDetailsContainer.gameObject.SetActive(true);
				}
				skillLevelLabel.text = Localization.Localize("Lvl.") + " " + currentSlot.SkillItemData.skillLevel;
				currentSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + currentSlot.SkillItemData.skillLevel + Localization.Localize("(Current)");
				nextSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (currentSlot.SkillItemData.skillLevel + 1) + Localization.Localize("(Next)");
				LearnLevelLabel.text = Localization.Localize("Level Up") + "(SP " + currentSlot.SkillItemData.skillRequiredSP + ")";
			}
			// A value of 0 hides its column even if the status block opened it. For example, level
			// 0 with current 0 and next 5 shows only the next column, reading "5%".
			if (currentSlot.SkillItemData.currentProductionSkillValue == 0f)
			{
				currentDetailsContainer.gameObject.SetActive(false);
			}
			else
			{
				currentDetailsContainer.gameObject.SetActive(true);
				currentSkillDamageValueLabel.text = string.Format("{0}%", currentSlot.SkillItemData.currentProductionSkillValue);
			}
			if (currentSlot.SkillItemData.nextProductionSkillValue == 0f)
			{
				nextDetailsContainer.gameObject.SetActive(false);
			}
			else
			{
				nextDetailsContainer.gameObject.SetActive(true);
				nextSkillDamageValueLabel.text = string.Format("{0}%", currentSlot.SkillItemData.nextProductionSkillValue);
			}
			// Titles come from GetNameText for level and level + 1. For skill 107 below player
			// level 10, this also shows MiningNoLevelLabel and blanks the next value written just
			// above.
			currentSkillDamageLabel.text = GetNameText(currentSlot.SkillItemData.skillID, currentSlot.SkillItemData.skillLevel);
			currentSkillCooldownValueLabel.text = string.Empty;
			currentSkillMPCostValueLabel.text = string.Empty;
			nextSkillDamageLabel.text = GetNameText(currentSlot.SkillItemData.skillID, currentSlot.SkillItemData.skillLevel + 1);
			nextSkillEffectLabel.text = string.Empty;
			nextSkillEffectValueLabel.text = string.Empty;
			nextSkillCooldownValueLabel.text = string.Empty;
			nextSkillMPCostValueLabel.text = string.Empty;
			currentSkillDamageValueLabel.color = Color.green;
			currentSkillCooldownValueLabel.color = Color.green;
			currentSkillMPCostValueLabel.color = Color.green;
			currentSkillLastDamageValueLabel.color = Color.green;
			currentSkillEffectValueLabel.color = Color.green;
			nextSkillDamageValueLabel.color = Color.green;
			nextSkillCooldownValueLabel.color = Color.green;
			nextSkillMPCostValueLabel.color = Color.green;
			nextSkillLastDamageValueLabel.color = Color.green;
			nextSkillEffectValueLabel.color = Color.green;
			// Skill 107 never spends SP. Its values are blanked and the notice shows
			// nowProductionSkillCount over nextProductionSkillValue, for example "…\n30 / 50", or
			// the mastery message once skillLevel equals skillMaxLevel.
			if (currentSlot.SkillItemData.skillID == 107)
			{
				currentSkillDamageValueLabel.text = string.Empty;
				nextSkillDamageValueLabel.text = string.Empty;
				NoticeObject.gameObject.SetActive(true);
				SetStateConfirmBtn(false);
				if (currentSlot.SkillItemData.skillLevel < currentSlot.SkillItemData.skillMaxLevel)
				{
					NoticeText.text = string.Format("{0}\n{1} / {2}", Localization.Localize("When you dig and collect, the proficiency increases."), currentSlot.SkillItemData.nowProductionSkillCount, currentSlot.SkillItemData.nextProductionSkillValue);
				}
				else if (currentSlot.SkillItemData.skillLevel == currentSlot.SkillItemData.skillMaxLevel)
				{
					NoticeText.text = Localization.Localize("You have reached the mining and picking mastery level.");
				}
			}
			else if (currentSlot.SkillItemData.skillLevel == currentSlot.SkillItemData.skillMaxLevel)
			{
				// Other production skills lose the confirm button at their own skillMaxLevel.
				// Below it, the button shows, but it is greyed when the SP is 0.
				SetStateConfirmBtn(false);
			}
			else
			{
				SetStateConfirmBtn(true);
			}
			// The data rows are hidden entirely when the skill carries one of the five passive
			// names.
			if (currentSlot.SkillItemData.isProductionSkill)
			{
				skillActivePassiveLabel.text = Localization.Localize("Passive");
				skillActivePassiveLabel.color = Color.blue;
				if (currentSlot.SkillItemData.skillName == "HP Recovery" || currentSlot.SkillItemData.skillName == "Physical Training" || currentSlot.SkillItemData.skillName == "Vitality Boost" || currentSlot.SkillItemData.skillName == "Impenetrable Defense" || currentSlot.SkillItemData.skillName == "Berserk")
				{
					skillActivePassiveLabel.text = Localization.Localize("Passive");
					skillActivePassiveLabel.color = Color.blue;
					DataViewDamageActive(false);
					DataViewColldownActive(false);
					DataViewMpCostActive(false);
				}
			}
			// The cost row's parent is switched back on each time, because the check below may
			// have hidden it while another skill was displayed.
			if (!GameObjectExtensions.GetActive(upgradeCostSPValueLabel.transform.parent.gameObject))
			{
				upgradeCostSPValueLabel.transform.parent.gameObject.SetActive(true);
			}
			equipButton.gameObject.SetActive(false);
			unequipButton.gameObject.SetActive(false);
			upgradeCostSPValueLabel.text = currentSlot.SkillItemData.skillRequiredSP.ToString();
			AvailableSPValueLabel.text = SkillsDataHandler.Instance.PlayerAvailableSP.ToString();
			// The cost row is hidden when the localized skill name equals this exact text literal.
			if (skillNameLabel.text.Equals("채굴/채집"))
			{
				upgradeCostSPValueLabel.transform.parent.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Each DataView helper switches the title and value of both the current and next columns
	/// together, so the two columns always show the same rows.
	/// </summary>
	private void DataViewDamageActive(bool onoff)
	{
		currentSkillDamageValueLabel.gameObject.SetActive(onoff);
		currentSkillDamageLabel.gameObject.SetActive(onoff);
		nextSkillDamageValueLabel.gameObject.SetActive(onoff);
		nextSkillDamageLabel.gameObject.SetActive(onoff);
	}

	private void DataViewColldownActive(bool onoff)
	{
		currentSkillCooldownValueLabel.gameObject.SetActive(onoff);
		currentSkillCooldownLabel.gameObject.SetActive(onoff);
		nextSkillCooldownValueLabel.gameObject.SetActive(onoff);
		nextSkillCooldownLabel.gameObject.SetActive(onoff);
	}

	private void DataViewMpCostActive(bool onoff)
	{
		currentSkillMPCostValueLabel.gameObject.SetActive(onoff);
		currentSkillMPCostLabel.gameObject.SetActive(onoff);
		nextSkillMPCostValueLabel.gameObject.SetActive(onoff);
		nextSkillMPCostLabel.gameObject.SetActive(onoff);
	}

	/// <summary>
	/// Blanks the whole detail pane after one yield, sets the available SP text to "0" and resets
	/// LearnLevelLabel to the bare "Learn Skill".
	/// </summary>
	public IEnumerator InitializeRightWindowDefault()
	{
		yield return new WaitForSeconds(0f);
		availableSPValueLabel.text = "0";
		skillNameLabel.text = string.Empty;
		skillDescriptionLabel.text = string.Empty;
		skillLevelLabel.text = string.Empty;
		skillIconSprite.sprite = null;
		skillIconSprite.color = Color.clear;
		currentSkillLevelLabel.text = string.Empty;
		currentSkillDamageValueLabel.text = string.Empty;
		currentSkillCooldownValueLabel.text = string.Empty;
		currentSkillMPCostValueLabel.text = string.Empty;
		nextSkillLevelLabel.text = string.Empty;
		nextSkillDamageValueLabel.text = string.Empty;
		nextSkillCooldownValueLabel.text = string.Empty;
		nextSkillMPCostValueLabel.text = string.Empty;
		skillActivePassiveLabel.text = string.Empty;
		LearnLevelLabel.text = Localization.Localize("Learn Skill");
	}

	/// <summary>
	/// Redraws the detail pane for currentSlot. Production skills are handed to
	/// InitializeProductionSkill. For battle skills it resets the rows to hidden, waits one yield,
	/// and then fills them. With no selection it shows SkillsDataHandler's first battle skill and
	/// selects view slot 0.
	/// </summary>
	public IEnumerator InitializedRightWindowData()
	{
		// Only the production path turns these back on, so a battle skill never keeps a notice
		// left over from skill 107.
		NoticeObject.gameObject.SetActive(false);
		MiningNoLevelLabel.gameObject.SetActive(false);
		// Ends the coroutine after the production drawing, so InitializeAvailableSP at the end is
		// not reached; InitializeProductionSkill writes the SP label itself.
		if (currentSlot != null && currentSlot.SkillItemData != null && currentSlot.SkillItemData.isProductionSkill)
		{
			InitializeProductionSkill();
			yield break;
		}
		// The button is hidden at or above SkillMaxLevel and shown otherwise, including when
		// nothing is selected.
		if (currentSlot != null && currentSlot.SkillItemData.skillLevel >= SkillMaxLevel)
		{
			SetStateConfirmBtn(false);
		}
		else
		{
			SetStateConfirmBtn(true);
		}
		// Every optional row and both columns start hidden, and each is turned on below only when
		// its data calls for it.
		currentSkillDamageLabel.text = Localization.Localize("ATK");
		nextSkillDamageLabel.text = Localization.Localize("ATK");
		currentDetailsContainer.gameObject.SetActive(false);
		currentSkillEffectLabel.gameObject.SetActive(false);
		currentSkillEffectValueLabel.gameObject.SetActive(false);
		currentSkillLastDamageLabel.gameObject.SetActive(false);
		currentSkillLastDamageValueLabel.gameObject.SetActive(false);
		nextDetailsContainer.gameObject.SetActive(false);
		nextSkillEffectLabel.gameObject.SetActive(false);
		nextSkillEffectValueLabel.gameObject.SetActive(false);
		nextSkillLastDamageLabel.gameObject.SetActive(false);
		nextSkillLastDamageValueLabel.gameObject.SetActive(false);
		unequipButton.gameObject.SetActive(false);
		equipButton.gameObject.SetActive(false);
		if (currentSlot != null)
		{
			yield return new WaitForSeconds(0f);
			skillNameLabel.text = Localization.Localize(currentSlot.SkillItemData.skillName);
			skillDescriptionLabel.text = Localization.Localize(currentSlot.SkillItemData.skillDescription);
			// The icon is fetched from the skills asset bundle by skill name, so an empty name
			// keeps whatever sprite was already shown.
			if (currentSlot.SkillItemData.skillName != string.Empty)
			{
				skillIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, currentSlot.SkillItemData.skillName);
			}
			skillIconSprite.color = Color.white;
			DataViewDamageActive(true);
			DataViewColldownActive(true);
			DataViewMpCostActive(true);
			// Status decides the labels. LOCKED and AVAILABLE show level + 1 with a learn price,
			// and learned skills show current and next levels with a level-up price.
			if (currentSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.LOCKED || currentSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.AVAILABLE)
			{
				currentDetailsContainer.gameObject.SetActive(true);
				currentSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (currentSlot.SkillItemData.skillLevel + 1);
				LearnLevelLabel.text = Localization.Localize("Learn Skill") + "(SP " + currentSlot.SkillItemData.skillRequiredSP + ")";
			}
			else if (currentSlot.SkillItemData.skillStatus != 0)
			{
				currentDetailsContainer.gameObject.SetActive(true);
				if (currentSlot.SkillItemData.skillLevel != 0 && currentSlot.SkillItemData.skillLevel != SkillMaxLevel)
				{
					nextDetailsContainer.gameObject.SetActive(true);
				}
				skillLevelLabel.text = Localization.Localize("Lvl.") + " " + currentSlot.SkillItemData.skillLevel;
				currentSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + currentSlot.SkillItemData.skillLevel + Localization.Localize("(Current)");
				nextSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (currentSlot.SkillItemData.skillLevel + 1) + Localization.Localize("(Next)");
				LearnLevelLabel.text = Localization.Localize("Level Up") + "(SP " + currentSlot.SkillItemData.skillRequiredSP + ")";
			}
			if (currentSlot.SkillItemData.currentSkillLastHitDamageMultiplier > 0f)
			{
				currentSkillLastDamageLabel.gameObject.SetActive(true);
				currentSkillLastDamageValueLabel.gameObject.SetActive(true);
				nextSkillLastDamageLabel.gameObject.SetActive(true);
				nextSkillLastDamageValueLabel.gameObject.SetActive(true);
			}
			if (currentSlot.SkillItemData.firstSkillEffectType != 0)
			{
				currentSkillEffectLabel.gameObject.SetActive(true);
				currentSkillEffectValueLabel.gameObject.SetActive(true);
				nextSkillEffectLabel.gameObject.SetActive(true);
				nextSkillEffectValueLabel.gameObject.SetActive(true);
			}
			// Damage is rounded to whole percent, so a multiplier of 1.255 shows "126%". The
			// last-hit values below are multiplied by 100 without rounding.
			currentSkillDamageValueLabel.text = Mathf.Round(currentSlot.SkillItemData.currentSkillDamageMultiplier * 100f) + "%";
			currentSkillCooldownValueLabel.text = currentSlot.SkillItemData.currentSkillCooldown + "s";
			currentSkillMPCostValueLabel.text = currentSlot.SkillItemData.currentSkillMPCost.ToString();
			nextSkillDamageValueLabel.text = Mathf.Round(currentSlot.SkillItemData.nextSkillDamageMultiplier * 100f) + "%";
			nextSkillCooldownValueLabel.text = currentSlot.SkillItemData.nextSkillCooldown + "s";
			nextSkillMPCostValueLabel.text = currentSlot.SkillItemData.nextSkillMPCost.ToString();
			currentSkillLastDamageValueLabel.text = currentSlot.SkillItemData.currentSkillLastHitDamageMultiplier * 100f + "%";
			nextSkillLastDamageValueLabel.text = currentSlot.SkillItemData.nextSkillLastHitDamageMultiplier * 100f + "%";
			// The effect title is the enum member's name with underscores turned into spaces, then
			// localized; the next column repeats the same title.
			currentSkillEffectLabel.text = currentSlot.SkillItemData.firstSkillEffectType.ToString();
			currentSkillEffectLabel.text = Localization.Localize(currentSkillEffectLabel.text.Replace("_", " "));
			nextSkillEffectLabel.text = currentSkillEffectLabel.text;
			currentSkillEffectValueLabel.text = currentSlot.SkillItemData.firstSkillEffectRate.ToString();
			nextSkillEffectValueLabel.text = currentSlot.SkillItemData.secondSkillEffectRate.ToString();
			currentSkillDamageValueLabel.color = Color.green;
			currentSkillCooldownValueLabel.color = Color.green;
			currentSkillMPCostValueLabel.color = Color.green;
			currentSkillLastDamageValueLabel.color = Color.green;
			currentSkillEffectValueLabel.color = Color.green;
			nextSkillDamageValueLabel.color = Color.green;
			nextSkillCooldownValueLabel.color = Color.green;
			nextSkillMPCostValueLabel.color = Color.green;
			nextSkillLastDamageValueLabel.color = Color.green;
			nextSkillEffectValueLabel.color = Color.green;
			// Production skills are always Passive. The five named passives are Passive with rows
			// shown only where a value is non-zero. Every other skill is Active.
			if (currentSlot.SkillItemData.isProductionSkill)
			{
				skillActivePassiveLabel.text = Localization.Localize("Passive");
				skillActivePassiveLabel.color = Color.blue;
			}
			else if (currentSlot.SkillItemData.skillName == "HP Recovery" || currentSlot.SkillItemData.skillName == "Physical Training" || currentSlot.SkillItemData.skillName == "Vitality Boost" || currentSlot.SkillItemData.skillName == "Impenetrable Defense" || currentSlot.SkillItemData.skillName == "Berserk")
			{
				skillActivePassiveLabel.text = Localization.Localize("Passive");
				skillActivePassiveLabel.color = Color.blue;
				if (currentSlot.SkillItemData.currentSkillDamageMultiplier == 0f && currentSlot.SkillItemData.currentSkillDamageMultiplier == 0f)
				{
					DataViewDamageActive(false);
				}
				else
				{
					DataViewDamageActive(true);
				}
				// Cooldown and MP rows stay visible if either the current or the next value is
				// non-zero; with both at 0 the pair is hidden.
				if (currentSlot.SkillItemData.currentSkillCooldown == 0f && currentSlot.SkillItemData.nextSkillCooldown == 0f)
				{
					DataViewColldownActive(false);
				}
				else
				{
					DataViewColldownActive(true);
				}
				if (currentSlot.SkillItemData.currentSkillMPCost == 0f && currentSlot.SkillItemData.nextSkillMPCost == 0f)
				{
					DataViewMpCostActive(false);
				}
				else
				{
					DataViewMpCostActive(true);
				}
			}
			else
			{
				skillActivePassiveLabel.text = Localization.Localize("Active");
				skillActivePassiveLabel.color = Color.red;
			}
			// Equip is offered only for an UNEQUIPPED skill that is not isAcquired and is not
			// Sprint or one of the four named passives. Unequip is offered only for an EQUIPPED,
			// non-acquired skill other than Sprint.
			if (currentSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.UNEQUIPPED && !currentSlot.SkillItemData.isAcquired && currentSlot.SkillItemData.skillName != "Sprint" && currentSlot.SkillItemData.skillName != "HP Recovery" && currentSlot.SkillItemData.skillName != "Physical Training" && currentSlot.SkillItemData.skillName != "Vitality Boost" && currentSlot.SkillItemData.skillName != "Impenetrable Defense")
			{
				equipButton.gameObject.SetActive(true);
			}
			else if (currentSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED && !currentSlot.SkillItemData.isAcquired && currentSlot.SkillItemData.skillName != "Sprint")
			{
				unequipButton.gameObject.SetActive(true);
			}
			// The cost shown is the SP needed for the next learn or level-up step.
			upgradeCostSPValueLabel.text = currentSlot.SkillItemData.skillRequiredSP.ToString();
		}
		else
		{
			// No selection: the pane shows SkillsDataHandler's entry 0, and the damage values here
			// are not rounded.
			currentDetailsContainer.gameObject.SetActive(false);
			nextDetailsContainer.gameObject.SetActive(false);
			skillNameLabel.text = Localization.Localize(SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillName);
			skillDescriptionLabel.text = Localization.Localize(SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillDescription);
			skillIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillName);
			skillIconSprite.color = Color.white;
			if (SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillStatus == SkillsItem.SkillStatus.LOCKED || SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillStatus == SkillsItem.SkillStatus.AVAILABLE)
			{
				currentDetailsContainer.gameObject.SetActive(true);
				currentSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillLevel + 1);
				LearnLevelLabel.text = Localization.Localize("Learn Skill");
			}
			else if (SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillStatus != 0)
			{
				currentDetailsContainer.gameObject.SetActive(true);
				if (SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillLevel != 0 && SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillLevel != SkillMaxLevel)
				{
					nextDetailsContainer.gameObject.SetActive(true);
				}
				skillLevelLabel.text = Localization.Localize("Lvl.") + " " + SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillLevel;
				currentSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillLevel + Localization.Localize("(Current)");
				nextSkillLevelLabel.text = Localization.Localize("Lvl.") + " " + (SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillLevel + 1) + Localization.Localize("(Next)");
				LearnLevelLabel.text = Localization.Localize("Level Up");
			}
			currentSkillDamageValueLabel.text = SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.currentSkillDamageMultiplier * 100f + "%";
			currentSkillCooldownValueLabel.text = SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.currentSkillCooldown + "s";
			currentSkillMPCostValueLabel.text = SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.currentSkillMPCost.ToString();
			nextSkillDamageValueLabel.text = SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.nextSkillDamageMultiplier * 100f + "%";
			nextSkillCooldownValueLabel.text = SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.nextSkillCooldown + "s";
			nextSkillMPCostValueLabel.text = SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.nextSkillMPCost.ToString();
			currentSkillDamageValueLabel.color = Color.green;
			currentSkillCooldownValueLabel.color = Color.green;
			currentSkillMPCostValueLabel.color = Color.green;
			nextSkillDamageValueLabel.color = Color.green;
			nextSkillCooldownValueLabel.color = Color.green;
			nextSkillMPCostValueLabel.color = Color.green;
			if (SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillStatus == SkillsItem.SkillStatus.UNEQUIPPED && !SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.isAcquired)
			{
				equipButton.gameObject.SetActive(true);
			}
			else if (SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED && !SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.isAcquired)
			{
				unequipButton.gameObject.SetActive(true);
			}
			// The view slot at index 0 becomes the selection, so equip, unequip and confirm act on
			// the first battle skill until another is picked.
			currentSlot = allSkillsSlotList[0];
			upgradeCostSPValueLabel.text = SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillRequiredSP.ToString();
			if (SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillName == "HP Recovery" || SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillName == "Physical Training" || SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillName == "Vitality Boost" || SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillName == "Impenetrable Defense" || SkillsDataHandler.Instance.AllSkillsSlotList[0].SkillItemData.skillName == "Berserk")
			{
				skillActivePassiveLabel.text = Localization.Localize("Passive");
				skillActivePassiveLabel.color = Color.blue;
				if (currentSlot.SkillItemData.currentSkillDamageMultiplier == 0f && currentSlot.SkillItemData.currentSkillDamageMultiplier == 0f)
				{
					DataViewDamageActive(false);
				}
				else
				{
					DataViewDamageActive(true);
				}
				if (currentSlot.SkillItemData.currentSkillCooldown == 0f && currentSlot.SkillItemData.nextSkillCooldown == 0f)
				{
					DataViewColldownActive(false);
				}
				else
				{
					DataViewColldownActive(true);
				}
				if (currentSlot.SkillItemData.currentSkillMPCost == 0f && currentSlot.SkillItemData.nextSkillMPCost == 0f)
				{
					DataViewMpCostActive(false);
				}
				else
				{
					DataViewMpCostActive(true);
				}
			}
			else
			{
				skillActivePassiveLabel.text = Localization.Localize("Active");
				skillActivePassiveLabel.color = Color.red;
			}
		}
		// Refreshes the available SP label for the battle-skill and no-selection paths.
		InitializeAvailableSP();
	}

	/// <summary>
	/// After a short wait, it writes the same fixed values into every shared data entry (name
	/// "Bash", level 1, LOCKED, required SP 1367, and so on) and pushes them into the views.
	/// Whatever those entries held before is overwritten.
	/// </summary>
	public IEnumerator SetupSkillsInventory()
	{
		yield return new WaitForSeconds(0.01f);
		for (int i = 0; i < SkillsDataHandler.Instance.AllSkillsSlotList.Count; i++)
		{
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SlotIndex = i;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.currentSkillCooldown = 1f;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.currentSkillDamageMultiplier = 0.1f;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.currentSkillMPCost = 20;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.nextSkillCooldown = 2f;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.nextSkillDamageMultiplier = 0.2f;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.nextSkillLevel = 2;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.nextSkillMPCost = 25;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.skillLevel = 1;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.skillName = "Bash";
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.skillPlayerRequiredLevel = 2;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.skillRequiredName = "hoho";
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.skillRequiredSP = 1367;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.skillStatus = SkillsItem.SkillStatus.LOCKED;
			SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.skillTotalSP = 248976;
			allSkillsSlotList[i].SlotIndex = SkillsDataHandler.Instance.AllSkillsSlotList[i].SlotIndex;
			allSkillsSlotList[i].SkillSlotState = SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillSlotState;
			allSkillsSlotList[i].InitializeSkillItemData(SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData);
			allSkillsSlotList[i].InitializeSlotDetails();
		}
	}

	/// <summary>
	/// Clears every equipped view first and then copies the data entries in, so a slot emptied in
	/// the data also appears empty.
	/// </summary>
	public IEnumerator SetupEquipSkills()
	{
		yield return new WaitForSeconds(0f);
		SetupEquipSkillsDefault();
		for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
		{
			equippedSkillsSlot[i].SlotIndex = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SlotIndex;
			equippedSkillsSlot[i].SkillSlotState = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillSlotState;
			equippedSkillsSlot[i].InitializeSkillItemData(SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData);
			equippedSkillsSlot[i].InitializeSlotDetails();
		}
	}

	/// <summary>
	/// Makes sure the server data is loaded before the equipped bar is filled. The loading panel is
	/// shown only if it is not already open.
	/// </summary>
	public IEnumerator InitializeLeftWindow()
	{
		if (!SkillsDataHandler.Instance.IsFirstLoadSkillsInventory)
		{
			if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
			{
				UIScreenManager.Instance.Show("LoadingWindowPanel2");
			}
			yield return StartCoroutine(Load_Init_Player_Skills_Info());
		}
		// If the load still has not finished, a new copy of this coroutine starts and this one
		// ends. Because the new copy is not awaited, InitializeSkillsScreen goes on to the right
		// window immediately.
		if (!SkillsDataHandler.Instance.IsFirstLoadSkillsInventory)
		{
			StartCoroutine(InitializeLeftWindow());
			yield break;
		}
		// Both loading panels are dismissed here, which also ends the loading state started by the
		// equip and unequip buttons.
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
		if (loadingWindowScreen != null)
		{
			loadingWindowScreen.OnBack();
		}
		LoadingWindowScreen loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loadingWindowScreen2 != null)
		{
			loadingWindowScreen2.OnBack();
		}
		yield return StartCoroutine(SetupEquipSkills());
	}

	/// <summary>
	/// The left window runs first because the pane's no-selection branch reads SkillsDataHandler's
	/// first entry. The discard and notice dialogs are hidden after the pane is drawn.
	/// </summary>
	public IEnumerator InitializeSkillsScreen()
	{
		yield return StartCoroutine(InitializeLeftWindow());
		yield return StartCoroutine(InitializedRightWindowData());
		UIScreenManager.Instance.ForceHide("SkillsDiscardPanel");
		UIScreenManager.Instance.ForceHide("SkillNoticePanel");
	}

	public void InitializePlayerCurrencies()
	{
		goldValueLabel.text = GameInformation.PlayerGold.ToString();
		gemValueLabel.text = GameInformation.PlayerGem.ToString();
		staminaValueLabel.text = GameInformation.PlayerStamina + "/" + GameInformation.PlayerMaxStamina;
	}

	public void InitializeAvailableSP()
	{
		availableSPValueLabel.text = SkillsDataHandler.Instance.PlayerAvailableSP.ToString();
	}

	/// <summary>
	/// Calls ResetDisplayVariables on every battle-skill view and every equipped view, looping over
	/// the view lists rather than the data lists.
	/// </summary>
	public void InitializeLeftWindowDefault()
	{
		for (int i = 0; i < allSkillsSlotList.Count; i++)
		{
			allSkillsSlotList[i].ResetDisplayVariables();
		}
		for (int j = 0; j < equippedSkillsSlot.Count; j++)
		{
			equippedSkillsSlot[j].ResetDisplayVariables();
		}
	}

	/// <summary>
	/// With eight equipped views, page 1 shows 0 to 3 and page 2 shows 4 to 7. With seven, 7 / 2 is
	/// 3, so page 1 shows 0 to 2 and page 2 shows 3 to 6. Any other pageCounter value changes
	/// nothing.
	/// </summary>
	public void InitializeEquippedSkillsPage()
	{
		if (pageCounter == 1)
		{
			for (int i = 0; i < equippedSkillsSlot.Count / 2; i++)
			{
				equippedSkillsSlot[i].gameObject.SetActive(true);
			}
			for (int j = equippedSkillsSlot.Count / 2; j < equippedSkillsSlot.Count; j++)
			{
				equippedSkillsSlot[j].gameObject.SetActive(false);
			}
		}
		else if (pageCounter == 2)
		{
			for (int k = 0; k < equippedSkillsSlot.Count / 2; k++)
			{
				equippedSkillsSlot[k].gameObject.SetActive(false);
			}
			for (int l = equippedSkillsSlot.Count / 2; l < equippedSkillsSlot.Count; l++)
			{
				equippedSkillsSlot[l].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The loop runs for as many slots as the data list has, but it changes only the views: each is
	/// set to EMPTY with SlotIndex -1 and its item data and display are reset.
	/// </summary>
	public void SetupEquipSkillsDefault()
	{
		for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
		{
			equippedSkillsSlot[i].SlotIndex = -1;
			equippedSkillsSlot[i].SkillSlotState = SkillsSlot.SlotState.EMPTY;
			equippedSkillsSlot[i].ResetSkillItemData();
			equippedSkillsSlot[i].ResetDisplayVariables();
			equippedSkillsSlot[i].InitializeSlotDetails();
		}
	}

	/// <summary>
	/// Copies all battle and production data into the views without a server call. Production views
	/// use narrower setup calls (level, required SP, color) instead of InitializeSlotDetails, then
	/// the SP label is updated.
	/// </summary>
	public void RefreshLeftWindow()
	{
		for (int i = 0; i < SkillsDataHandler.Instance.AllSkillsSlotList.Count; i++)
		{
			allSkillsSlotList[i].SlotIndex = SkillsDataHandler.Instance.AllSkillsSlotList[i].SlotIndex;
			allSkillsSlotList[i].SkillSlotState = SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillSlotState;
			allSkillsSlotList[i].InitializeSkillItemData(SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData);
			allSkillsSlotList[i].InitializeSlotDetails();
		}
		Sprite[] assetBundleSpriteArray = AssetBundleLoader.Instance.GetAssetBundleSpriteArray("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, "ProductionSKillsIcon");
		// Production slot j takes sprite productionIconIndex[j] from the bundle's icon array: slot
		// 0 gets sprite 7, slot 1 gets sprite 3, and so on. The array must hold at least eight
		// sprites.
		int[] productionIconIndex = new int[8] { 7, 3, 4, 6, 0, 1, 5, 2 };
		for (int j = 0; j < SkillsDataHandler.Instance.ProductionSkillsSlotList.Count; j++)
		{
			productionSkillsSlotList[j].SlotIndex = SkillsDataHandler.Instance.ProductionSkillsSlotList[j].SlotIndex;
			productionSkillsSlotList[j].SkillSlotState = SkillsDataHandler.Instance.ProductionSkillsSlotList[j].SkillSlotState;
			productionSkillsSlotList[j].InitializeSkillItemData(SkillsDataHandler.Instance.ProductionSkillsSlotList[j].SkillItemData);
			productionSkillsSlotList[j].skillIconSprite.sprite = assetBundleSpriteArray[productionIconIndex[j]];
			productionSkillsSlotList[j].InitializeSkillLevel();
			productionSkillsSlotList[j].InitializeRequriedSP();
			productionSkillsSlotList[j].InitializeSkillColor();
		}
		availableSPValueLabel.text = SkillsDataHandler.Instance.PlayerAvailableSP.ToString();
	}

	/// <summary>
	/// Back button: it plays the drop system animations, sends pending bar changes, and removes the
	/// tutorial hand's lift. It then closes through OnBack and finally closes the back bar.
	/// </summary>
	public void OnBackButtonClick()
	{
		DropSystemScreen dropSystemScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
		if (dropSystemScreen != null)
		{
			dropSystemScreen.OnSparkle();
			dropSystemScreen.OpenNewAnimation();
		}
		SoundManager.Instance.PlaySFX("ButtonTap");
		// Pending equip changes are sent through CoroutineHandler rather than this screen, so the
		// request does not depend on this object staying active after OnBack hides it.
		if (isStatusChanged)
		{
			UIScreenManager.Instance.Show("LoadingWindowPanel2");
			CoroutineHandler.Instance.StartCoroutine(Skill.UnEquip_Skill());
		}
		ChatUI.chatUi.hideChatUI = false;
		// The skill lesson's hand points at this button last (HandTutorialScreen.SkillTutorialBackButtonPosition): its lift comes off.
		HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
		if (handTutorialScreen != null)
		{
			handTutorialScreen.RemoveCanvasSkillsBackButton();
		}
		OnBack();
		// The back bar shown with this screen (LobbyHUDScreen_Base.ShowSkills) closes with it, and the HUD comes back.
		BackScreen backPanel = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
		if (backPanel != null)
		{
			backPanel.RunBackButtonMine();
		}
	}

	/// <summary>
	/// The back bar's back is this screen's own back: the skill bar's changes are saved.
	/// </summary>
	public override void OnBackButtonRun()
	{
		base.OnBackButtonRun();
		OnBackButtonClick();
	}

	public void OnMailButtonClick()
	{
	}

	/// <summary>
	/// Plays the tap sound and opens SettingsPanel on top of this screen.
	/// </summary>
	public void OnSettingsButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		UIScreenManager.Instance.Show("SettingsPanel");
	}

	/// <summary>
	/// The loading panel is shown before EquipSkill runs. On success, InitializeLeftWindow
	/// dismisses it; on the duplicate and full-bar paths, EquipSkill dismisses it.
	/// </summary>
	public void OnEquipButtonClick()
	{
		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		SoundManager.Instance.PlaySFX("SkillEquip");
		StartCoroutine(EquipSkill());
	}

	/// <summary>
	/// Puts currentSlot's skill into the equipped bar in SkillsDataHandler. The skill goes to
	/// nSelectSlotIndex if one is set, or else to the first EMPTY slot. On success it redraws the
	/// screen and returns to the equipped pane.
	/// </summary>
	public IEnumerator EquipSkill()
	{
		int skillEquipCounter = 0;
		if (currentSlot != null)
		{
			// Duplicates are detected by skillID against every equipped entry, whether FULL or
			// EMPTY.
			SkillsSlot switfindEquippedSkill = SkillsDataHandler.Instance.EquippedSkillsSlotList.Find((SkillsSlot x) => x.SkillItemData.skillID == currentSlot.SkillItemData.skillID);
			if (switfindEquippedSkill != null)
			{
				SoundManager.Instance.PlaySFX("Restrict");
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("The same skill can not equipped duplicated..");
				Singleton<GameManager>.Instance.OffLoadingWindowScreen2();
				yield break;
			}
			// With a chosen slot, skillEquipCounter stays 0, so the full-bar error below cannot
			// trigger and any skill already there is overwritten.
			if (nSelectSlotIndex != -1)
			{
				// The equipped entry's SlotIndex stores the skill's index in the battle-skill
				// list, and the skill's data records the bar index in skillEquipSlotIndex.
				SkillsDataHandler.Instance.EquippedSkillsSlotList[nSelectSlotIndex].SlotIndex = currentSlot.SlotIndex;
				SkillsDataHandler.Instance.EquippedSkillsSlotList[nSelectSlotIndex].SkillSlotState = SkillsSlot.SlotState.FULL;
				currentSlot.SkillItemData.skillEquipSlotIndex = nSelectSlotIndex;
				currentSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
				SkillsDataHandler.Instance.EquippedSkillsSlotList[nSelectSlotIndex].InitializeSkillItemData(currentSlot.SkillItemData);
				nSelectSlotIndex = -1;
				ResetEquippedSlotText();
			}
			else
			{
				// For slots [FULL, FULL, EMPTY, …] the counter ends at 2 and the skill goes into
				// slot 2. When every slot is FULL, the counter reaches Count.
				for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
				{
					if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillSlotState == SkillsSlot.SlotState.EMPTY)
					{
						SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SlotIndex = currentSlot.SlotIndex;
						SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillSlotState = SkillsSlot.SlotState.FULL;
						currentSlot.SkillItemData.skillEquipSlotIndex = i;
						currentSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
						SkillsDataHandler.Instance.EquippedSkillsSlotList[i].InitializeSkillItemData(currentSlot.SkillItemData);
						break;
					}
					skillEquipCounter++;
				}
			}
			// The counter equals the slot count only when no EMPTY slot was found, for example 8
			// of 8 full.
			if (skillEquipCounter >= SkillsDataHandler.Instance.EquippedSkillsSlotList.Count)
			{
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindowScreen != null)
				{
					loadingWindowScreen.OnBack();
				}
				SoundManager.Instance.PlaySFX("Restrict");
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				DynamicErrorScreen slotsFullErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				slotsFullErrorScreen.InitializeMessage("Skill slots are full.");
			}
			else
			{
				isStatusChanged = true;
				// An equip during the skill tutorial finishes it: the hand closes, TutorialPanel
				// opens and IsSkillTutorialDone becomes true.
				if (!GameInformation.IsSkillTutorialDone)
				{
					HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
					handTutorialScreen.OnBack();
					UIScreenManager.Instance.Show("TutorialPanel");
					GameInformation.IsSkillTutorialDone = true;
				}
				yield return StartCoroutine(InitializeSkillsScreen());
				OnBackButton();
			}
		}
	}

	/// <summary>
	/// Shows the loading panel and plays the equip sound before UnequipSkill runs;
	/// InitializeLeftWindow dismisses the panel once the redraw reaches it.
	/// </summary>
	public void OnUnequipButtonClick()
	{
		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		SoundManager.Instance.PlaySFX("SkillEquip");
		StartCoroutine(UnequipSkill());
	}

	/// <summary>
	/// Removes currentSlot's skill from the first FULL equipped entry whose skill name matches. The
	/// entry becomes EMPTY with a fresh empty item, the skill is marked UNEQUIPPED, and the screen
	/// is redrawn.
	/// </summary>
	public IEnumerator UnequipSkill()
	{
		if (currentSlot != null)
		{
			for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
			{
				if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillSlotState == SkillsSlot.SlotState.FULL && SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == currentSlot.SkillItemData.skillName)
				{
					SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SlotIndex = -1;
					SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillSlotState = SkillsSlot.SlotState.EMPTY;
					currentSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
					// The matching battle-list entry is found by name and marked UNEQUIPPED as
					// well as currentSlot's data; Find must return an entry here.
					SkillsDataHandler.Instance.AllSkillsSlotList.Find((SkillsSlot x) => x.SkillItemData.skillName.Equals(currentSlot.SkillItemData.skillName)).SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
					// The new item is built with its status set to EMPTY, and it keeps the bar
					// index in skillEquipSlotIndex so the empty slot still knows its position.
					SkillsItem skillItem = new SkillsItem(string.Empty, string.Empty, 0, 0, 0, 0, 0, 0f, 0, 0f, 0f, 0f, SkillsItem.SkillStatus.LOCKED, 0f, 0, 0f, 0f, -1, string.Empty, SkillsItem.SkillEffectType.EMPTY, SkillsItem.SkillEffectType.EMPTY, 0f, 0f, 0, false, 0f, 0f, false, -1, 0f, null, false, 0, 1, 0, 0f, 0f);
					skillItem.skillStatus = SkillsItem.SkillStatus.EMPTY;
					SkillsDataHandler.Instance.EquippedSkillsSlotList[i].InitializeSkillItemData(skillItem);
					SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillEquipSlotIndex = i;
					nSelectSlotIndex = -1;
					break;
				}
			}
			// If no entry matched, nSelectSlotIndex is still set and its marker is turned back on
			// after every marker is hidden.
			ResetEquippedSlotText();
			if (nSelectSlotIndex != -1)
			{
				equippedSkillsSlot[nSelectSlotIndex].transform.GetChild(1).gameObject.SetActive(true);
			}
			isStatusChanged = true;
			yield return StartCoroutine(InitializeSkillsScreen());
			OnBackButton();
		}
	}

	/// <summary>
	/// Child 1 of each equipped view is hidden, clearing the marker on every slot.
	/// </summary>
	private void ResetEquippedSlotText()
	{
		for (int i = 0; i < equippedSkillsSlot.Count; i++)
		{
			equippedSkillsSlot[i].transform.GetChild(1).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the discard dialog and adds skillsDiscardScreen.OnYesButtonClick to the button at
	/// child 0, then child 2. Nothing happens while LoadingWindowPanel2 is active.
	/// </summary>
	public void OnResetButtonClick()
	{
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loadingWindowScreen != null)
		{
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap");
		UIScreenManager.Instance.Show("SkillsDiscardPanel");
		SkillsDiscardScreen skillsDiscardScreen = UIScreenManager.Instance.GetActiveScreen("SkillsDiscardPanel") as SkillsDiscardScreen;
		if (skillsDiscardScreen != null)
		{
			skillsDiscardScreen.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(skillsDiscardScreen.OnYesButtonClick);
		}
	}

	/// <summary>
	/// Checks run in order: the level cap first, then the SP price, then the question dialog. With
	/// required SP 3 and available SP 2 the result is "Not enough SP.". At level 0 the dialog asks
	/// to learn the skill; otherwise it offers an upgrade.
	/// </summary>
	public void OnConfirmButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		if (!GameInformation.IsSkillTutorialDone)
		{
			// During the skill tutorial, the hand moves to its fourth position before any check
			// runs; the hand panel must be active here.
			HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			handTutorialScreen.SkillTutorialForthPosition();
		}
		if (CurrentSlot.SkillItemData.skillLevel >= SkillMaxLevel)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("You have already reached the highest level.");
		}
		else if (CurrentSlot.SkillItemData.skillRequiredSP > SkillsDataHandler.Instance.PlayerAvailableSP)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("Not enough SP.");
		}
		else
		{
			UIScreenManager.Instance.Show("SkillNoticePanel");
			SkillNoticeScreen skillNoticeScreen = UIScreenManager.Instance.GetActiveScreen("SkillNoticePanel") as SkillNoticeScreen;
			if (currentSlot.SkillItemData.skillLevel == 0)
			{
				skillNoticeScreen.InitializeSkillNameAndLevelLabel(currentSlot.SkillItemData.skillName, currentSlot.SkillItemData.skillLevel, "Do you wish to learn the skill");
			}
			else
			{
				skillNoticeScreen.InitializeSkillNameAndLevelLabel(currentSlot.SkillItemData.skillName, currentSlot.SkillItemData.skillLevel, "Upgrade");
			}
		}
	}

	/// <summary>
	/// When the lobby HUD is active it handles the press. Otherwise, once the first lobby tutorial
	/// is done, the item mall opens on its resources tab with resourcesOrderBy 1; the gem button
	/// uses 2 and the stamina button sets none.
	/// </summary>
	public void OnGoldPlusButtonClick()
	{
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.OnGoldPlusButtonClick();
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap");
		if (GameInformation.IsLobbyFirstTutorialDone)
		{
			UIScreenManager.Instance.Show("ItemMallPanel", "https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
			ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
			itemMallScreen.resourcesTabContainer.SetActive(true);
			itemMallScreen.isResourcesClick = true;
			itemMallScreen.resourcesOrderBy = 1;
		}
	}

	public void OnGemPlusButtonClick()
	{
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.OnGemPlusButtonClick();
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap");
		if (GameInformation.IsLobbyFirstTutorialDone)
		{
			UIScreenManager.Instance.Show("ItemMallPanel", "https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
			ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
			itemMallScreen.resourcesTabContainer.SetActive(true);
			itemMallScreen.isResourcesClick = true;
			itemMallScreen.resourcesOrderBy = 2;
		}
	}

	public void OnStaminaPlusButtonClick()
	{
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.OnStaminaPlusButtonClick();
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap");
		if (GameInformation.IsLobbyFirstTutorialDone)
		{
			UIScreenManager.Instance.Show("ItemMallPanel", "https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle", GameInformation.IAPAssetBundleVersion);
			ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
			itemMallScreen.resourcesTabContainer.SetActive(true);
			itemMallScreen.isResourcesClick = true;
		}
	}

	/// <summary>
	/// Moves one page back, never below page 1, and redraws the bar.
	/// </summary>
	public void OnLeftArrowButtonClick()
	{
		pageCounter--;
		if (pageCounter <= 1)
		{
			pageCounter = 1;
		}
		InitializeEquippedSkillsPage();
	}

	/// <summary>
	/// Moves one page forward, never past page 2, and redraws the bar.
	/// </summary>
	public void OnRightArrowButtonClick()
	{
		pageCounter++;
		if (pageCounter >= 2)
		{
			pageCounter = 2;
		}
		InitializeEquippedSkillsPage();
	}

	/// <summary>
	/// Runs Skill.Load_Init_Player_Skills_Info, which calls back once per loaded battle-skill
	/// index. Each callback copies that entry into its view. After the load, every view's details
	/// and the production views are set up as in RefreshLeftWindow.
	/// </summary>
	public IEnumerator Load_Init_Player_Skills_Info()
	{
		yield return StartCoroutine(Skill.Load_Init_Player_Skills_Info(delegate(int slot)
		{
			// When the loaded index is the selected slot's SlotIndex, fresh values for the
			// selected skill are requested through Skill.Skill_Data.
			if (currentSlot != null)
			{
				if (slot == currentSlot.SlotIndex)
				{
					StartCoroutine(Skill.Skill_Data(currentSlot.SkillItemData.skillType, currentSlot.SkillItemData.skillID, currentSlot.SkillItemData.skillLevel));
				}
			}
			allSkillsSlotList[slot].SlotIndex = SkillsDataHandler.Instance.AllSkillsSlotList[slot].SlotIndex;
			allSkillsSlotList[slot].SkillSlotState = SkillsDataHandler.Instance.AllSkillsSlotList[slot].SkillSlotState;
			allSkillsSlotList[slot].InitializeSkillItemData(SkillsDataHandler.Instance.AllSkillsSlotList[slot].SkillItemData);
		}));
		for (int i = 0; i < allSkillsSlotList.Count; i++)
		{
			allSkillsSlotList[i].InitializeSlotDetails();
		}
		Sprite[] sp = AssetBundleLoader.Instance.GetAssetBundleSpriteArray("https://www.game-server.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, "ProductionSKillsIcon");
		int[] list_index = new int[8] { 7, 3, 4, 6, 0, 1, 5, 2 };
		for (int j = 0; j < SkillsDataHandler.Instance.ProductionSkillsSlotList.Count; j++)
		{
			productionSkillsSlotList[j].SlotIndex = SkillsDataHandler.Instance.ProductionSkillsSlotList[j].SlotIndex;
			productionSkillsSlotList[j].SkillSlotState = SkillsDataHandler.Instance.ProductionSkillsSlotList[j].SkillSlotState;
			productionSkillsSlotList[j].InitializeSkillItemData(SkillsDataHandler.Instance.ProductionSkillsSlotList[j].SkillItemData);
			productionSkillsSlotList[j].skillIconSprite.sprite = sp[list_index[j]];
			productionSkillsSlotList[j].InitializeSkillLevel();
			productionSkillsSlotList[j].InitializeRequriedSP();
			productionSkillsSlotList[j].InitializeSkillColor();
		}
	}

	/// <summary>
	/// Fetches one battle skill's values for a given level and writes them into the shared entry at
	/// skillslot, then redraws the pane. On a request error it starts a new copy with the same
	/// arguments and ends without waiting for it.
	/// </summary>
	public IEnumerator Load_First_Skill_Display(string skillname, int skillLevel, int skillslot)
	{
		string passcode = timerLoadingScreen.key_val;
		// The codec value is GameInformation.Md5Sum of the user ID, the character and
		// timerLoadingScreen.key_val; the other server coroutines build it the same way.
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string load_skill_info_Url = "https://www.game-server.example/DatabasePhp/LoadPlayer_V2/PlayerSkills/LoadPlayer_Skills_Information_PerTouch.php?";
		string load_skill_additional_info = load_skill_info_Url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&name=" + WWW.EscapeURL(skillname) + "&level=" + skillLevel + "&codec=" + WWW.EscapeURL(code);
		WWW load_skill_info_post = new WWW(load_skill_additional_info);
		yield return load_skill_info_post.Get;
		if (load_skill_info_post.error != null)
		{
			print("error getting skill info");
			StartCoroutine(Load_First_Skill_Display(skillname, skillLevel, skillslot));
			yield break;
		}
		string[] GetSkillInfo = load_skill_info_post.text.Split(',');
		// The reply is comma-separated. At level 0 or the cap only fields 0 to 2 are read (current
		// damage, cooldown, MP). Other levels also read the required SP and the next damage,
		// cooldown and MP from fields 3 to 6, for example "1.5,3,20,2,1.8,3,25".
		if (skillLevel == 0 || skillLevel == SkillMaxLevel)
		{
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetSkillInfo[0]);
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(GetSkillInfo[1]);
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(GetSkillInfo[2]);
		}
		else
		{
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetSkillInfo[0]);
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillCooldown = float.Parse(GetSkillInfo[1]);
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.currentSkillMPCost = int.Parse(GetSkillInfo[2]);
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.skillRequiredSP = int.Parse(GetSkillInfo[3]);
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillDamageMultiplier = float.Parse(GetSkillInfo[4]);
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillCooldown = float.Parse(GetSkillInfo[5]);
			SkillsDataHandler.Instance.AllSkillsSlotList[skillslot].SkillItemData.nextSkillMPCost = int.Parse(GetSkillInfo[6]);
		}
		yield return StartCoroutine(InitializedRightWindowData());
	}

	/// <summary>
	/// Sends all sixteen skill levels and statuses, the player's SP and the change flag as one
	/// query string. A request error is retried with the same arguments and waited for. Replies
	/// "1", "2" and "3" end the coroutine with nothing else changed.
	/// </summary>
	public IEnumerator Confirm_Skill_Level_and_Status_Changes(int bashLevel, string bashStatus, int sword_impactLevel, string sword_impact_Status, int sprintLevel, string sprintStatus, int chargeLevel, string chargeStatus, int raging_forceLevel, string raging_forceStatus, int physical_trainingLevel, string physical_trainingStatus, int sword_cannonLevel, string sword_cannonStatus, int shockwaveLevel, string shockwaveStatus, int hp_recoverLevel, string hp_recoveryStatus, int energy_bustLevel, string energy_burstStatus, int vitality_boostLevel, string vitality_boostStatus, int berserkLevel, string berserkStatus, int unlimited_bladesLevel, string unlimited_bladesStatus, int fatal_slashLevel, string fatal_slashStatus, int impenetrable_defenseLevel, string impenetrable_defenseStatus, int madnessLevel, string madnessStatus, int player_skill_ponts, bool made_skill_status_change)
	{
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string confirm_changes_Url = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/SavePlayer_Skills_Status_and_Level_Confirm.php?";
		string confirm_changes = confirm_changes_Url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&codec=" + WWW.EscapeURL(code) + "&bashLevel=" + bashLevel + "&sword_impactLevel=" + sword_impactLevel + "&sprintLevel=" + sprintLevel + "&chargeLevel=" + chargeLevel + "&raging_forceLevel=" + raging_forceLevel + "&physical_trainingLevel=" + physical_trainingLevel + "&sword_cannonLevel=" + sword_cannonLevel + "&shockwaveLevel=" + shockwaveLevel + "&hp_recoverLevel=" + hp_recoverLevel + "&energy_bustLevel=" + energy_bustLevel + "&vitality_boostLevel=" + vitality_boostLevel + "&berserkLevel=" + berserkLevel + "&unlimited_bladesLevel=" + unlimited_bladesLevel + "&fatal_slashLevel=" + fatal_slashLevel + "&impenetrable_defenseLevel=" + impenetrable_defenseLevel + "&madnessLevel=" + madnessLevel + "&bashStatus=" + WWW.EscapeURL(bashStatus) + "&sword_impact_Status=" + WWW.EscapeURL(sword_impact_Status) + "&sprintStatus=" + WWW.EscapeURL(sprintStatus) + "&chargeStatus=" + WWW.EscapeURL(chargeStatus) + "&raging_forceStatus=" + WWW.EscapeURL(raging_forceStatus) + "&physical_trainingStatus=" + WWW.EscapeURL(physical_trainingStatus) + "&hp_recoveryStatus=" + WWW.EscapeURL(hp_recoveryStatus) + "&energy_burstStatus=" + WWW.EscapeURL(energy_burstStatus) + "&vitality_boostStatus=" + WWW.EscapeURL(vitality_boostStatus) + "&berserkStatus=" + WWW.EscapeURL(berserkStatus) + "&unlimited_bladesStatus=" + WWW.EscapeURL(unlimited_bladesStatus) + "&fatal_slashStatus=" + WWW.EscapeURL(fatal_slashStatus) + "&impenetrable_defenseStatus=" + WWW.EscapeURL(impenetrable_defenseStatus) + "&madnessStatus=" + WWW.EscapeURL(madnessStatus) + "&sword_cannonStatus=" + WWW.EscapeURL(sword_cannonStatus) + "&shockwaveStatus=" + WWW.EscapeURL(shockwaveStatus) + "&player_skill_ponts=" + player_skill_ponts + "&made_skill_status_change=" + made_skill_status_change;
		WWW confim_post = new WWW(confirm_changes);
		yield return confim_post.Get;
		if (confim_post.error != null)
		{
			yield return StartCoroutine(Confirm_Skill_Level_and_Status_Changes(bashLevel, bashStatus, sword_impactLevel, sword_impact_Status, sprintLevel, sprintStatus, chargeLevel, chargeStatus, raging_forceLevel, raging_forceStatus, physical_trainingLevel, physical_trainingStatus, sword_cannonLevel, sword_cannonStatus, shockwaveLevel, shockwaveStatus, hp_recoverLevel, hp_recoveryStatus, energy_bustLevel, energy_burstStatus, vitality_boostLevel, vitality_boostStatus, berserkLevel, berserkStatus, unlimited_bladesLevel, unlimited_bladesStatus, fatal_slashLevel, fatal_slashStatus, impenetrable_defenseLevel, impenetrable_defenseStatus, madnessLevel, madnessStatus, player_skill_ponts, made_skill_status_change));
			yield break;
		}
		if (confim_post.text == "1")
		{
			yield break;
		}
		if (confim_post.text == "2")
		{
			yield break;
		}
		if (confim_post.text == "3")
		{
			yield break;
		}
		// After any other reply, the equipped bar is reloaded and awaited, the screen redraw
		// starts without being awaited, the loading panel is dismissed, and every isAcquired flag
		// is cleared.
		isMadeChanges = false;
		yield return StartCoroutine(Load_Player_Skills_Equipped());
		StartCoroutine(InitializeSkillsScreen());
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loadingWindowScreen != null)
		{
			loadingWindowScreen.OnBack();
		}
		for (int i = 0; i < SkillsDataHandler.Instance.AllSkillsSlotList.Count; i++)
		{
			if (SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.isAcquired)
			{
				SkillsDataHandler.Instance.AllSkillsSlotList[i].SkillItemData.isAcquired = false;
			}
		}
	}

	/// <summary>
	/// Posts one equip as a form, with equipslot sent one-based, so bar index 0 goes out as 1. A
	/// request error is retried with the same arguments; the reply text is not read.
	/// </summary>
	public IEnumerator Equip_Skill(int equipslot, int skillLevel, string skillName, string skillStatus)
	{
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string equip_skill_Url = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/SavePlayer_Skills_Equip.php";
		WWWForm EquipSkill_Form = new WWWForm();
		EquipSkill_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		EquipSkill_Form.AddField("chargen", GameInformation.CharacterPlayer);
		EquipSkill_Form.AddField("codec", code);
		EquipSkill_Form.AddField("equipslot", equipslot + 1);
		EquipSkill_Form.AddField("skillLevel", skillLevel);
		EquipSkill_Form.AddField("skillStatus", skillStatus);
		EquipSkill_Form.AddField("skillname", skillName);
		WWW equip_skill_post = new WWW(equip_skill_Url, EquipSkill_Form);
		yield return equip_skill_post.Get;
		if (equip_skill_post.error != null)
		{
			yield return StartCoroutine(Equip_Skill(equipslot, skillLevel, skillName, skillStatus));
		}
	}

	/// <summary>
	/// Posts all sixteen statuses and, for bar slots 1 to 8, the equipped skill names and levels. A
	/// request error is retried and awaited. Replies "1", "2" and "3" stop here; any other reply
	/// dismisses the loading panel and closes the screen through OnBack.
	/// </summary>
	public IEnumerator UnEquip_Skill(string bashStatus, string sword_impact_Status, string sprintStatus, string chargeStatus, string raging_forceStatus, string physical_trainingStatus, string sword_cannonStatus, string shockwaveStatus, string hp_recoveryStatus, string energy_burstStatus, string vitality_boostStatus, string berserkStatus, string unlimited_bladesStatus, string fatal_slashStatus, string impenetrable_defenseStatus, string madnessStatus, string equipnameslot1, int equiplevelslot1, string equipnameslot2, int equiplevelslot2, string equipnameslot3, int equiplevelslot3, string equipnameslot4, int equiplevelslot4, string equipnameslot5, int equiplevelslot5, string equipnameslot6, int equiplevelslot6, string equipnameslot7, int equiplevelslot7, string equipnameslot8, int equiplevelslot8)
	{
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string unequip_skill_Url = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/SavePlayer_Skills_UnEquip.php";
		WWWForm UnequipSkill_Form = new WWWForm();
		UnequipSkill_Form.AddField("idnum", GameInformation.UserIDRandNumber);
		UnequipSkill_Form.AddField("chargen", GameInformation.CharacterPlayer);
		UnequipSkill_Form.AddField("codec", code);
		UnequipSkill_Form.AddField("bashStatus", bashStatus);
		UnequipSkill_Form.AddField("sword_impact_Status", sword_impact_Status);
		UnequipSkill_Form.AddField("sprintStatus", sprintStatus);
		UnequipSkill_Form.AddField("chargeStatus", chargeStatus);
		UnequipSkill_Form.AddField("raging_forceStatus", raging_forceStatus);
		UnequipSkill_Form.AddField("physical_trainingStatus", physical_trainingStatus);
		UnequipSkill_Form.AddField("hp_recoveryStatus", hp_recoveryStatus);
		UnequipSkill_Form.AddField("energy_burstStatus", energy_burstStatus);
		UnequipSkill_Form.AddField("vitality_boostStatus", vitality_boostStatus);
		UnequipSkill_Form.AddField("berserkStatus", berserkStatus);
		UnequipSkill_Form.AddField("unlimited_bladesStatus", unlimited_bladesStatus);
		UnequipSkill_Form.AddField("fatal_slashStatus", fatal_slashStatus);
		UnequipSkill_Form.AddField("impenetrable_defenseStatus", impenetrable_defenseStatus);
		UnequipSkill_Form.AddField("madnessStatus", madnessStatus);
		UnequipSkill_Form.AddField("sword_cannonStatus", sword_cannonStatus);
		UnequipSkill_Form.AddField("shockwaveStatus", shockwaveStatus);
		UnequipSkill_Form.AddField("skillnameEquippedslot1", equipnameslot1);
		UnequipSkill_Form.AddField("skillnameEquippedslot2", equipnameslot2);
		UnequipSkill_Form.AddField("skillnameEquippedslot3", equipnameslot3);
		UnequipSkill_Form.AddField("skillnameEquippedslot4", equipnameslot4);
		UnequipSkill_Form.AddField("skillnameEquippedslot5", equipnameslot5);
		UnequipSkill_Form.AddField("skillnameEquippedslot6", equipnameslot6);
		UnequipSkill_Form.AddField("skillnameEquippedslot7", equipnameslot7);
		UnequipSkill_Form.AddField("skillnameEquippedslot8", equipnameslot8);
		UnequipSkill_Form.AddField("skillequippedlevelslot1", equiplevelslot1);
		UnequipSkill_Form.AddField("skillequippedlevelslot2", equiplevelslot2);
		UnequipSkill_Form.AddField("skillequippedlevelslot3", equiplevelslot3);
		UnequipSkill_Form.AddField("skillequippedlevelslot4", equiplevelslot4);
		UnequipSkill_Form.AddField("skillequippedlevelslot5", equiplevelslot5);
		UnequipSkill_Form.AddField("skillequippedlevelslot6", equiplevelslot6);
		UnequipSkill_Form.AddField("skillequippedlevelslot7", equiplevelslot7);
		UnequipSkill_Form.AddField("skillequippedlevelslot8", equiplevelslot8);
		WWW unequip_skill_post = new WWW(unequip_skill_Url, UnequipSkill_Form);
		yield return unequip_skill_post.Get;
		if (unequip_skill_post.error != null)
		{
			yield return StartCoroutine(UnEquip_Skill(bashStatus, sword_impact_Status, sprintStatus, chargeStatus, raging_forceStatus, physical_trainingStatus, sword_cannonStatus, shockwaveStatus, hp_recoveryStatus, energy_burstStatus, vitality_boostStatus, berserkStatus, unlimited_bladesStatus, fatal_slashStatus, impenetrable_defenseStatus, madnessStatus, equipnameslot1, equiplevelslot1, equipnameslot2, equiplevelslot2, equipnameslot3, equiplevelslot3, equipnameslot4, equiplevelslot4, equipnameslot5, equiplevelslot5, equipnameslot6, equiplevelslot6, equipnameslot7, equiplevelslot7, equipnameslot8, equiplevelslot8));
			yield break;
		}
		if (unequip_skill_post.text == "1")
		{
			yield break;
		}
		if (unequip_skill_post.text == "2")
		{
			yield break;
		}
		if (unequip_skill_post.text == "3")
		{
			yield break;
		}
		LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loadingWindowScreen != null)
		{
			loadingWindowScreen.OnBack();
		}
		OnBack();
	}

	/// <summary>
	/// The level-up wrappers for physical training, HP recovery, vitality boost and impenetrable
	/// defense only run the matching Skill coroutine and wait for it.
	/// </summary>
	public IEnumerator Levelup_physical_training(float tot_addition_str_percentage, int level, int wepMinAtk, int wepMaxAtk)
	{
		yield return StartCoroutine(Skill.Levelup_physical_training(tot_addition_str_percentage, level, wepMinAtk, wepMaxAtk));
	}

	public IEnumerator Levelup_hp_recovery(int level)
	{
		yield return StartCoroutine(Skill.Levelup_hp_recovery(level));
	}

	public IEnumerator Levelup_vitality_boost(float tot_addition_hp_percentage, float vitality_boost_percentage, int level)
	{
		yield return StartCoroutine(Skill.Levelup_vitality_boost(tot_addition_hp_percentage, vitality_boost_percentage, level));
	}

	/// <summary>
	/// Sends a Berserk level-up unless DatabaseChecker has stopped internet or server traffic. A
	/// request error starts a new copy without waiting for it. Reply "0" or "1" changes nothing.
	/// </summary>
	public IEnumerator Levelup_berserk(int level)
	{
		if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
		{
			yield break;
		}
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string levelup_berserk_url = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Skills/PassiveSkills/Increase_Physical_Attack_Berserk.php?";
		string levelup_berserk = levelup_berserk_url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&codec=" + WWW.EscapeURL(code) + "&level=" + level;
		WWW levelup_berserk_post = new WWW(levelup_berserk);
		yield return levelup_berserk_post.Get;
		if (levelup_berserk_post.error != null)
		{
			StartCoroutine(Levelup_berserk(level));
		}
		else if (levelup_berserk_post.text != "0")
		{
			if (levelup_berserk_post.text == "1")
			{
				yield break;
			}
			// Field 0 of the reply, for example 12.5 from "12.5,…", becomes both passiveEffectRate
			// and firstSkillEffectRate of the first battle entry whose name contains "Berserk".
			string[] split_info = levelup_berserk_post.text.Split(',');
			SkillsDataHandler.Instance.AllSkillsSlotList.Find((SkillsSlot x) => x.SkillItemData.skillName.Contains("Berserk")).SkillItemData.passiveEffectRate = float.Parse(split_info[0]);
			SkillsDataHandler.Instance.AllSkillsSlotList.Find((SkillsSlot x) => x.SkillItemData.skillName.Contains("Berserk")).SkillItemData.firstSkillEffectRate = float.Parse(split_info[0]);
		}
	}

	public IEnumerator Levelup_impenetrable_defense(int level)
	{
		yield return StartCoroutine(Skill.Levelup_impenetrable_defense(level));
	}

	/// <summary>
	/// Reloads the equipped bar into SkillsDataHandler unless DatabaseChecker has stopped traffic.
	/// A request error is retried and awaited; replies "1" and "2" end without changes.
	/// </summary>
	public IEnumerator Load_Player_Skills_Equipped()
	{
		if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
		{
			yield break;
		}
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string load_skills_equipped_Url = "https://www.game-server.example/DatabasePhp/LoadPlayer_V2/PlayerSkills/LoadPlayer_Skills_Equipped.php?";
		string load_skills_equipped_ = load_skills_equipped_Url + "idnum=" + WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()) + "&chargen=" + WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()) + "&codec=" + WWW.EscapeURL(code);
		WWW load_skills_equipped_post = new WWW(load_skills_equipped_);
		yield return load_skills_equipped_post.Get;
		if (load_skills_equipped_post.error != null)
		{
			yield return StartCoroutine(Load_Player_Skills_Equipped());
			yield break;
		}
		if (load_skills_equipped_post.text == "1")
		{
			yield break;
		}
		if (load_skills_equipped_post.text == "2")
		{
			yield break;
		}
		// Each equipped skill takes eight fields: name, level, damage multiplier, last-hit
		// multiplier, cooldown, MP cost, effect rate and slot index. Only counts of 8n + 1 for n
		// from 1 to 8 are used; 17 fields, for example, fill slots 0 and 1. Slots past n are left
		// as they were.
		string[] GetEquippedSkillsInfo = load_skills_equipped_post.text.Split(',');
		if (GetEquippedSkillsInfo.Length == 9 || GetEquippedSkillsInfo.Length == 17 || GetEquippedSkillsInfo.Length == 25 || GetEquippedSkillsInfo.Length == 33 || GetEquippedSkillsInfo.Length == 41 || GetEquippedSkillsInfo.Length == 49 || GetEquippedSkillsInfo.Length == 57 || GetEquippedSkillsInfo.Length == 65)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillItemData.skillName = GetEquippedSkillsInfo[0];
			SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillItemData.skillLevel = int.Parse(GetEquippedSkillsInfo[1]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetEquippedSkillsInfo[2]);
			// An empty last-hit or effect field leaves that value unchanged. The cooldown is
			// parsed as an integer, so a field such as "1.5" would fail to parse.
			if (GetEquippedSkillsInfo[3] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(GetEquippedSkillsInfo[3]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillItemData.currentSkillCooldown = int.Parse(GetEquippedSkillsInfo[4]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillItemData.currentSkillMPCost = int.Parse(GetEquippedSkillsInfo[5]);
			if (GetEquippedSkillsInfo[6] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillItemData.firstSkillEffectRate = float.Parse(GetEquippedSkillsInfo[6]);
			}
			// The slot index field is the skill's position in the battle list. The slot is then
			// marked FULL and its skill EQUIPPED.
			SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SlotIndex = int.Parse(GetEquippedSkillsInfo[7]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.EquippedSkillsSlotList[0].SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
		}
		if (GetEquippedSkillsInfo.Length == 17 || GetEquippedSkillsInfo.Length == 25 || GetEquippedSkillsInfo.Length == 33 || GetEquippedSkillsInfo.Length == 41 || GetEquippedSkillsInfo.Length == 49 || GetEquippedSkillsInfo.Length == 57 || GetEquippedSkillsInfo.Length == 65)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillItemData.skillName = GetEquippedSkillsInfo[8];
			SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillItemData.skillLevel = int.Parse(GetEquippedSkillsInfo[9]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetEquippedSkillsInfo[10]);
			if (GetEquippedSkillsInfo[11] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(GetEquippedSkillsInfo[11]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillItemData.currentSkillCooldown = int.Parse(GetEquippedSkillsInfo[12]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillItemData.currentSkillMPCost = int.Parse(GetEquippedSkillsInfo[13]);
			if (GetEquippedSkillsInfo[14] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillItemData.firstSkillEffectRate = float.Parse(GetEquippedSkillsInfo[14]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SlotIndex = int.Parse(GetEquippedSkillsInfo[15]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.EquippedSkillsSlotList[1].SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
		}
		if (GetEquippedSkillsInfo.Length == 25 || GetEquippedSkillsInfo.Length == 33 || GetEquippedSkillsInfo.Length == 41 || GetEquippedSkillsInfo.Length == 49 || GetEquippedSkillsInfo.Length == 57 || GetEquippedSkillsInfo.Length == 65)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillItemData.skillName = GetEquippedSkillsInfo[16];
			SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillItemData.skillLevel = int.Parse(GetEquippedSkillsInfo[17]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetEquippedSkillsInfo[18]);
			if (GetEquippedSkillsInfo[19] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(GetEquippedSkillsInfo[19]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillItemData.currentSkillCooldown = int.Parse(GetEquippedSkillsInfo[20]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillItemData.currentSkillMPCost = int.Parse(GetEquippedSkillsInfo[21]);
			if (GetEquippedSkillsInfo[22] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillItemData.firstSkillEffectRate = float.Parse(GetEquippedSkillsInfo[22]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SlotIndex = int.Parse(GetEquippedSkillsInfo[23]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.EquippedSkillsSlotList[2].SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
		}
		if (GetEquippedSkillsInfo.Length == 33 || GetEquippedSkillsInfo.Length == 41 || GetEquippedSkillsInfo.Length == 49 || GetEquippedSkillsInfo.Length == 57 || GetEquippedSkillsInfo.Length == 65)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillItemData.skillName = GetEquippedSkillsInfo[24];
			SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillItemData.skillLevel = int.Parse(GetEquippedSkillsInfo[25]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetEquippedSkillsInfo[26]);
			if (GetEquippedSkillsInfo[27] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(GetEquippedSkillsInfo[27]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillItemData.currentSkillCooldown = int.Parse(GetEquippedSkillsInfo[28]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillItemData.currentSkillMPCost = int.Parse(GetEquippedSkillsInfo[29]);
			if (GetEquippedSkillsInfo[30] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillItemData.firstSkillEffectRate = float.Parse(GetEquippedSkillsInfo[30]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SlotIndex = int.Parse(GetEquippedSkillsInfo[31]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.EquippedSkillsSlotList[3].SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
		}
		if (GetEquippedSkillsInfo.Length == 41 || GetEquippedSkillsInfo.Length == 49 || GetEquippedSkillsInfo.Length == 57 || GetEquippedSkillsInfo.Length == 65)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillItemData.skillName = GetEquippedSkillsInfo[32];
			SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillItemData.skillLevel = int.Parse(GetEquippedSkillsInfo[33]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetEquippedSkillsInfo[34]);
			if (GetEquippedSkillsInfo[35] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(GetEquippedSkillsInfo[35]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillItemData.currentSkillCooldown = int.Parse(GetEquippedSkillsInfo[36]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillItemData.currentSkillMPCost = int.Parse(GetEquippedSkillsInfo[37]);
			if (GetEquippedSkillsInfo[38] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillItemData.firstSkillEffectRate = float.Parse(GetEquippedSkillsInfo[38]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SlotIndex = int.Parse(GetEquippedSkillsInfo[39]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.EquippedSkillsSlotList[4].SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
		}
		if (GetEquippedSkillsInfo.Length == 49 || GetEquippedSkillsInfo.Length == 57 || GetEquippedSkillsInfo.Length == 65)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillItemData.skillName = GetEquippedSkillsInfo[40];
			SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillItemData.skillLevel = int.Parse(GetEquippedSkillsInfo[41]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetEquippedSkillsInfo[42]);
			if (GetEquippedSkillsInfo[43] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(GetEquippedSkillsInfo[43]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillItemData.currentSkillCooldown = int.Parse(GetEquippedSkillsInfo[44]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillItemData.currentSkillMPCost = int.Parse(GetEquippedSkillsInfo[45]);
			if (GetEquippedSkillsInfo[46] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillItemData.firstSkillEffectRate = float.Parse(GetEquippedSkillsInfo[46]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SlotIndex = int.Parse(GetEquippedSkillsInfo[47]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.EquippedSkillsSlotList[5].SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
		}
		if (GetEquippedSkillsInfo.Length == 57 || GetEquippedSkillsInfo.Length == 65)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillItemData.skillName = GetEquippedSkillsInfo[48];
			SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillItemData.skillLevel = int.Parse(GetEquippedSkillsInfo[49]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetEquippedSkillsInfo[50]);
			if (GetEquippedSkillsInfo[51] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(GetEquippedSkillsInfo[51]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillItemData.currentSkillCooldown = int.Parse(GetEquippedSkillsInfo[52]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillItemData.currentSkillMPCost = int.Parse(GetEquippedSkillsInfo[53]);
			if (GetEquippedSkillsInfo[54] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillItemData.firstSkillEffectRate = float.Parse(GetEquippedSkillsInfo[54]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SlotIndex = int.Parse(GetEquippedSkillsInfo[55]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.EquippedSkillsSlotList[6].SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
		}
		if (GetEquippedSkillsInfo.Length == 65)
		{
			SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillItemData.skillName = GetEquippedSkillsInfo[56];
			SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillItemData.skillLevel = int.Parse(GetEquippedSkillsInfo[57]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillItemData.currentSkillDamageMultiplier = float.Parse(GetEquippedSkillsInfo[58]);
			if (GetEquippedSkillsInfo[59] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillItemData.currentSkillLastHitDamageMultiplier = float.Parse(GetEquippedSkillsInfo[59]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillItemData.currentSkillCooldown = int.Parse(GetEquippedSkillsInfo[60]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillItemData.currentSkillMPCost = int.Parse(GetEquippedSkillsInfo[61]);
			if (GetEquippedSkillsInfo[62] != string.Empty)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillItemData.firstSkillEffectRate = float.Parse(GetEquippedSkillsInfo[62]);
			}
			SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SlotIndex = int.Parse(GetEquippedSkillsInfo[63]);
			SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillSlotState = SkillsSlot.SlotState.FULL;
			SkillsDataHandler.Instance.EquippedSkillsSlotList[7].SkillItemData.skillStatus = SkillsItem.SkillStatus.EQUIPPED;
		}
	}

	public void CallSkillsSlotFromNoticeScreen(string skillName, int skillLevel, int slotIndex)
	{
	}

	/// <summary>
	/// Starts Skill.Skill_Data for the given type, ID and level on this screen without waiting for
	/// it.
	/// </summary>
	public void SkillNewData(int skillType, int skillID, int skillLevel)
	{
		StartCoroutine(Skill.Skill_Data(skillType, skillID, skillLevel));
	}

	/// <summary>
	/// Plays the tap sound and switches from the info pane back to the equipped pane; EquipSkill
	/// and UnequipSkill also call it after they redraw.
	/// </summary>
	public void OnBackButton()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		SkillInfo.SetActive(false);
		SkillEquipped.SetActive(true);
	}

	public void OnResetSettingButton()
	{
		StartCoroutine(ResetEquipSkill());
	}

	/// <summary>
	/// Reuses the discard dialog for clearing the bar: OnResetSettingButton is added to its button
	/// at child 0, then child 2, and the text at child 0, then child 3, is replaced with a fixed
	/// question.
	/// </summary>
	public void OnSettingReset()
	{
		SoundManager.Instance.PlaySFX("SkillEquip");
		UIScreenManager.Instance.Show("SkillsDiscardPanel");
		SkillsDiscardScreen skillsDiscardScreen = UIScreenManager.Instance.GetActiveScreen("SkillsDiscardPanel") as SkillsDiscardScreen;
		if (skillsDiscardScreen != null)
		{
			skillsDiscardScreen.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(OnResetSettingButton);
			skillsDiscardScreen.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = "장착된 스킬을 초기화 하시겠습니까?";
		}
	}

	/// <summary>
	/// Shows the info pane and hides the equipped pane.
	/// </summary>
	public void OnInfo()
	{
		SkillInfo.SetActive(true);
		SkillEquipped.SetActive(false);
	}

	/// <summary>
	/// Empties every FULL equipped entry the same way UnequipSkill does, marks every EQUIPPED
	/// battle skill UNEQUIPPED, and redraws the screen. Nothing is sent to the server here; because
	/// isStatusChanged is set, OnBackButtonClick sends the bar later.
	/// </summary>
	private IEnumerator ResetEquipSkill()
	{
		for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
		{
			if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillSlotState == SkillsSlot.SlotState.FULL)
			{
				SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SlotIndex = -1;
				SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillSlotState = SkillsSlot.SlotState.EMPTY;
				SkillsItem skillItem = new SkillsItem(string.Empty, string.Empty, 0, 0, 0, 0, 0, 0f, 0, 0f, 0f, 0f, SkillsItem.SkillStatus.LOCKED, 0f, 0, 0f, 0f, -1, string.Empty, SkillsItem.SkillEffectType.EMPTY, SkillsItem.SkillEffectType.EMPTY, 0f, 0f, 0, false, 0f, 0f, false, -1, 0f, null, false, 0, 1, 0, 0f, 0f);
				skillItem.skillStatus = SkillsItem.SkillStatus.EMPTY;
				SkillsDataHandler.Instance.EquippedSkillsSlotList[i].InitializeSkillItemData(skillItem);
				SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillEquipSlotIndex = i;
			}
		}
		for (int j = 0; j < SkillsDataHandler.Instance.AllSkillsSlotList.Count; j++)
		{
			if (SkillsDataHandler.Instance.AllSkillsSlotList[j].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
			{
				SkillsDataHandler.Instance.AllSkillsSlotList[j].SkillItemData.skillStatus = SkillsItem.SkillStatus.UNEQUIPPED;
			}
		}
		isStatusChanged = true;
		ResetEquippedSlotText();
		yield return StartCoroutine(InitializeSkillsScreen());
	}

	/// <summary>
	/// Switches between the battle and production tabs: it sets m_BattleSkill, colors the two tabs
	/// and activates only the chosen scroll view. It always plays the tap sound, including when
	/// Show calls it.
	/// </summary>
	public void OnSkillChange(bool BattleSkill)
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		if (BattleSkill)
		{
			m_BattleSkill = true;
			BattleSkillTabImage.color = Color.white;
			EtcSkillTabImage.color = ReadOnlyValue.Outcolor;
			BattleSkillScrollView.SetActive(true);
			ProductionSkillScrollView.SetActive(false);
		}
		else
		{
			m_BattleSkill = false;
			BattleSkillTabImage.color = ReadOnlyValue.Outcolor;
			EtcSkillTabImage.color = Color.white;
			BattleSkillScrollView.SetActive(false);
			ProductionSkillScrollView.SetActive(true);
		}
	}
}
