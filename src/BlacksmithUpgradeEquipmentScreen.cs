/*
 * Runs the blacksmith screen that upgrades one weapon or armor piece by using up other equipment
 * as materials, then shows each attempt's outcome and syncs the result with the server. The live
 * path runs OnStartUpgradeEquipment, then ProcessUpgrade, then AnimateProcess. It sends the main
 * item and material IDs through ServerFunction.BlackSmith.ProcessStrengthen, parses per-attempt
 * arrays from the reply, and replays them one material at a time. SuccessionAnimation is a second
 * path: it rolls each attempt locally with GameFormulas, charges gold from the goldValue label,
 * builds inventoryIDs and statsData, and hands them to Confirm_Upgrade_Equipment. Both paths share
 * upgradeSlotItem, materialSlotList, the before/after labels, the slider and overlay2; overlay2
 * also blocks a second start while one run is going.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using Spine.Unity;
using SimpleJSON;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class BlacksmithUpgradeEquipmentScreen : ActiveScreen, IPointerClickHandler
{	
	/// <summary>
	/// Preview stats for the next upgrade level. InitializeUpgradeSlot and DisplayStatsUpgrade
	/// compute them, and SuccessionAnimation writes them into the item on a successful roll, so
	/// they must be recomputed before every roll. tempDef serves armor and the attack pair serves
	/// weapons.
	/// </summary>
	private int tempAtkMin;
	private int tempAtkMax;
	private int tempDef;
	
	public const string NO_EQUIPMENT_UPGRADE_SLOT_STRING = "You can select any weapon or armor that is not upgraded to the MAX level";
	/// <summary>
	/// Passed to Localization.Localize in ExecuteMessage as the hint shown when an item is in the
	/// upgrade slot but no material slot is full.
	/// </summary>
	public const string HAS_EQUIPMENT_UPGRADE_SLOT_STRING = "Select materials to use in upgrading";

    /// <summary>
    /// Built by SuccessionAnimation as the main item ID plus '-' followed by each consumed material
    /// ID plus ','. The trailing character is trimmed before it is sent, so main 7 with materials
    /// 12 and 15 becomes "7-12,15". Confirm_Upgrade_Equipment sets it back to null after a reply.
    /// </summary>
    public string inventoryIDs;
    /// <summary>
    /// Final stats sent to the server as "level-min:max" for weapons (for example "3-120:150") or
    /// "level-def" for armor. It is set once after the SuccessionAnimation loop ends.
    /// </summary>
    public string statsData;
    /// <summary>
    /// 1 means weapon and 2 means armor. OnStartUpgradeEquipment sets it before ProcessUpgrade.
    /// AnimateProcess reads this field, not a parameter, to choose between the weapon and armor
    /// success branches.
    /// </summary>
    public int inventoryType;
    /// <summary>
    /// Set when the item reaches its max level during a run. SuccessionAnimation then skips the
    /// server confirm, and Confirm_Upgrade_Equipment clears it after any reply.
    /// </summary>
    public bool maxUpgrade;

    /// <summary>
    /// ID of the item in the upgrade slot, captured in OnStartUpgradeEquipment and passed to
    /// ProcessUpgrade.
    /// </summary>
    private int main_upgrade_id;

    /// <summary>
    /// During the upgrade tutorial, OnStartUpgradeEquipment makes this button non-interactable so
    /// the tutorial start cannot be pressed twice.
    /// </summary>
    public GameObject startUpgradeButton;
    public GameObject backButton;

    /// <summary>
    /// EXP the item already holds when InitializeUpgradingData runs. It seeds maxCurrentEXP.
    /// </summary>
    [SerializeField]
    private float initialCurrentEXP = 0f;
    /// <summary>
    /// Pool of EXP still to apply. InitializeUpgradingData fills it, ForceInitializeUpgradingData
    /// compares it with requiredExp, and Upgrade_Equipment_Level subtracts requiredExp each time a
    /// level is gained.
    /// </summary>
    [SerializeField]
    private float maxCurrentEXP = 0f;

    [Space(10)]
    [Header("MESSAGE")]
    [SerializeField]
    private GameObject messageContainer;
    [SerializeField]
    private Text messageLabel;
    [SerializeField]
    private Text messageLabel2;

    [Space(10)]
    [Header("ANIMATION")]
    [SerializeField]
    private SkeletonAnimation finishUpgradeAnim;
    [SerializeField]
    private Animation materialAnimation;
	/// <summary>
	/// Blocking overlay that stays active for the whole animated run. OnStartUpgradeEquipment
	/// returns early while it is active in the hierarchy, so a run cannot start twice.
	/// </summary>
	[SerializeField]
	private Image overlay2;
	
	/// <summary>
	/// Holds the item being upgraded. Every method branches on whether its WeaponItemData or
	/// ArmorItemData is non-null, checking the weapon first.
	/// </summary>
	[Space(10)]
    [Header("UPGRADE SLOT")]
    [SerializeField]
    private UpgradeSlot upgradeSlotItem;

    /// <summary>
    /// The material slots, consumed in order. ProcessUpgrade and the shift loop in AnimateProcess
    /// index slots 0 to 4 directly, so the list must hold at least five entries.
    /// </summary>
    [Space(10)]
    [Header("MATERIAL SLOT")]
    [SerializeField]
    private List<MaterialSlot> materialSlotList;

    /// <summary>
    /// hintContainer2 carries the timed hint text. ExecuteMessage and ExecuteDynamicWindows show it
    /// for three seconds, and OnPointerClick hides it early.
    /// </summary>
    [Space(10)]
    [Header("DYNAMIC OBJECTS TO SHOW")]
    [SerializeField]
    private GameObject hintContainer;
    [SerializeField]
    private GameObject hintContainer2;
    [SerializeField]
    private GameObject itemInfoContainer;

    [Space(10)]
    [Header("ITEM INFO DETAILS")]
    [SerializeField]
    private Text itemNameLabel;
    [SerializeField]
    private Text statsValueLabel;
    [SerializeField]
    private Text beforeValueLabel;
    [SerializeField]
    private Text afterValueLabel;

    [Space(10)]
    [Header("ITEM VISUALS")]
    [SerializeField]
    private Image itemGradeSprite;
    [SerializeField]
    private Image itemIconSprite;
    [SerializeField]
    private Text requiredLevelLabel;
    [SerializeField]
    private Text upgradeLevelLabel;
    [SerializeField]
    private List<Image> itemGradeList;

    [Space(10)]
    [Header("UPGRADE INFO")]
    public Slider upgradeSlider;
    [SerializeField]
    private Text upgradeSliderLevelLabel;
    [SerializeField]
    private Text upgradeSliderPercentage;

    [Space(10)]
    [Header("BLACKSMITH CHAT")]
    [SerializeField]
    private Image blacksmithChatBubble;
    [SerializeField]
    private Text blacksmithChatLabel;

    /// <summary>
    /// Its text is the cost of one attempt. OnStartUpgradeEquipment and SuccessionAnimation read it
    /// with int.Parse, so it must always hold plain integer text or the parse throws.
    /// </summary>
    [SerializeField]
    private Text goldValue;

    /// <summary>
    /// Sum of gold charged across the attempts in SuccessionAnimation. It is sent as totUpPrice and
    /// reset to 0 once the confirm request gets a reply.
    /// </summary>
    public int TotalUpgradePrice;

    [SerializeField]
    private int mainMaterialIndex;

    /// <summary>
    /// Flag, 0 or 1, that StartUpgrade sets to 1 for grades from THREESTAR to SIXSTAR. It is sent
    /// as is3starEquip and only cleared after a "0err" reply.
    /// </summary>
    private int is3starItem = 0;

    /// <summary>
    /// Incremented by this class's CompleteAnim on each success and sent as successCount. It only
    /// goes back to 0 after a "0err" confirm reply.
    /// </summary>
    public int successUpgradeCount = 0;
		
	public Text MessageLabel
    {
        get
        {
            return messageLabel;
        }
	}

	public Text MessageLabel2
    {
        get
        {
            return messageLabel2;
        }
	}

	public GameObject MessageContainer
	{
		get
		{
			return messageContainer;
		}
	}

	/// <summary>
	/// The setter swaps the slot object that every method on this screen reads, so it must not be
	/// replaced while a run is animating.
	/// </summary>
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

    public List<MaterialSlot> MaterialSlotList
    {
        get
        {
            return materialSlotList;
        }
    }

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

    public int MainMaterialIndex
    {
        get
        {
            return mainMaterialIndex;
        }
        set
        {
            mainMaterialIndex = value;
        }
    }

    /// <summary>
    /// Every time the screen opens it goes back to its empty state: no item, no materials, slider
    /// at 0%.
    /// </summary>
    public override void Show()
    {
        base.Show();
        InitializeDefaultWindow();
    }

    /// <summary>
    /// During the inventory tutorial, leaving this screen brings the hand tutorial back and moves
    /// it to its second enhance position.
    /// </summary>
    public override void OnBack()
    {
        base.OnBack();

        if (GameInformation.IsInventoryTutorialDone == false)
        {
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialScreen.EnhanceSecondPosition();
        }
    }

    /// <summary>
    /// Both paths play the tap sound and start Back. The tutorial path also closes the active hand
    /// tutorial first, but only when one exists.
    /// </summary>
    public void OnBackButtonClick()
    {
        if (GameInformation.IsInventoryTutorialDone == false && GameInformation.IsUpgradeEquipmentTutorialDone == true)
        {
            HandTutorialScreen HandTuTorialscreenActive = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            BlacksmithScreen screenActive = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;

            if (HandTuTorialscreenActive != null)
            {
                HandTuTorialscreenActive.OnBack();
                SoundManager.Instance.PlaySFX("ButtonTap");
                StartCoroutine(Back());
                return;
            }
        }
        SoundManager.Instance.PlaySFX("ButtonTap");
        StartCoroutine(Back());
    }

    /// <summary>
    /// Tears down the screen. It clears the inventory's current slot, empties the upgrade and
    /// material slots, reloads whichever inventory tab is open in normal (non-upgrade) mode, and
    /// only then closes this screen through OnBack.
    /// </summary>
    public IEnumerator Back()
    {
        // A zero-second wait still defers the rest of the teardown to a later frame.
        yield return new WaitForSeconds(0.0f);

        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        PlayerDetailsScreen playerDetailScreen = UIScreenManager.Instance.GetActiveScreen("PlayerDetailsPanel") as PlayerDetailsScreen;
        EquipmentSlotDetailScreen equipmentSlotDetailScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentSlotDetailPanel") as EquipmentSlotDetailScreen;

        // Assumes the inventory screen is active, because the result of the cast is dereferenced
        // without a null check.
        inventoryScreen.CurrentSlot = null;

        upgradeSlotItem.ResetData();
        upgradeSlotItem.InitializeDefaultSlot();

        for (int i = 0; i < materialSlotList.Count; i++)
        {
            materialSlotList[i].ResetData();
            materialSlotList[i].InitializeDefaultSlot();
        }

        // The tab reload is awaited before OnBack, so the inventory grid is rebuilt before this
        // screen closes. If neither tab is open, no reload happens.
        if (inventoryScreen.IsWeaponTabOpen == true)
        {
            yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(isForUpgrade: false, isArrowButton: false));
        }
        else if (inventoryScreen.IsArmorTabOpen == true)
        {
            yield return StartCoroutine(inventoryScreen.InitializeArmorTab(isForUpgrade: false, isArrowButton: false));
        }

        OnBack();

        BlacksmithScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;

        // Returning goes to the blacksmith's weapon menu instead of its main menu.
        if (blacksmithScreen != null)
        {
            blacksmithScreen.mainMenu.SetActive(false);
            blacksmithScreen.weaponMenu.SetActive(true);
        }

        // In the inventory-tutorial phase after the upgrade tutorial, turning off the menu's
        // canvas sorting override puts its first child back in normal draw order.
        if (GameInformation.IsUpgradeEquipmentTutorialDone == true &&
            GameInformation.IsInventoryTutorialDone == false)
        {
            blacksmithScreen.weaponMenu.transform.GetChild(0).gameObject.GetComponent<Canvas>().overrideSorting = false;
        }

        // The player view is restored only when no detail screen is layered on top of the
        // equipment screen.
        if (equipmentScreen != null && playerDetailScreen == null && equipmentSlotDetailScreen == null)
        {
            equipmentScreen.ShowPlayer();
        }
    }

    public void OnStartButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        OnStartUpgradeEquipment();
    }

	/// <summary>
	/// Records the main item's ID followed by '-' as the start of inventoryIDs, sets inventoryType,
	/// marks high-grade items in is3starItem, raises the blocking overlay and starts
	/// SuccessionAnimation for materialSlotCounter materials.
	/// </summary>
	private void StartUpgrade(int materialSlotCounter)
    {
        if (upgradeSlotItem.WeaponItemData != null)
        {
            inventoryIDs = upgradeSlotItem.WeaponItemData.itemID.ToString() + '-';
            inventoryType = 1;

            // THREESTAR, FOURSTAR, FIVESTAR and SIXSTAR all count, so any grade of three stars or
            // more sets the flag.
            if (upgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR ||
                upgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR ||
                upgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR ||
                upgradeSlotItem.WeaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
            {
                is3starItem = 1;
            }
        }
        else
        {
            inventoryIDs = upgradeSlotItem.ArmorItemData.itemID.ToString() + '-';
            inventoryType = 2;

            if (upgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR ||
                upgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR ||
                upgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR ||
                upgradeSlotItem.ArmorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
            {
                is3starItem = 1;
            }
        }

        overlay2.gameObject.SetActive(true);

        StartCoroutine(SuccessionAnimation(materialSlotCounter));
    }
    
    /// <summary>
    /// Rolls each attempt locally. For every material index up to materialSlotCounter it charges
    /// the goldValue price, shows the preview, rolls a random number against GameFormulas' chance,
    /// plays the success or failure panel, and then consumes the material. After the loop it stores
    /// the final stats, syncs any equipped slot, trims inventoryIDs and confirms with the server
    /// unless max level was reached.
    /// </summary>
    private IEnumerator SuccessionAnimation(int materialSlotCounter)
    {

        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;

        // Material i is assumed to be filled for each i below materialSlotCounter, so the full
        // slots must sit at the front of the list.
        for (int i = 0; i < materialSlotCounter; i++)
        {
            if (upgradeSlotItem.WeaponItemData != null)
            {
                // Each attempt parses the current goldValue text. A success rewrites that text
                // with the next level's price, so later attempts are charged the new price.
                if (GameInformation.PlayerGold >= int.Parse(goldValue.text))
                {
                    GameInformation.PlayerGold -= int.Parse(goldValue.text);
                    TotalUpgradePrice += int.Parse(goldValue.text);

                    if (backScreen != null)
                    {
                        backScreen.InitializePlayerCurrency();
                    }
                    if (lobbyHUDScreen != null)

                    {

                        lobbyHUDScreen.InitializeHUDLabels();
                    }

                }
                else
                {
                    // When gold runs out, the purchase prompt opens and the loop stops. Attempts
                    // already made stay applied and still go to the confirm request below.
                    SoundManager.Instance.PlaySFX("Restrict");
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                    DynamicYesNoConfirmationScreen yesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    yesNoConfirmationScreen.IsOpenGold = true;

                    // Add Condition for Localization
                    if (Localization.instance.currentLanguage == "Korean")
                        yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "You can exchange diamond to the gold");
                    else
                        yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "Do you wish to purchase more?");



                    break;
                }

            }
            else if (upgradeSlotItem.ArmorItemData != null)
            {
                if (GameInformation.PlayerGold >= int.Parse(goldValue.text))
                {
                    GameInformation.PlayerGold -= int.Parse(goldValue.text);
                    TotalUpgradePrice += int.Parse(goldValue.text);
                    if (backScreen != null)
                    {
                        backScreen.InitializePlayerCurrency();
                    }
                    if (lobbyHUDScreen != null)

                    {

                        lobbyHUDScreen.InitializeHUDLabels();
                    }

                }
                else
                {
                    SoundManager.Instance.PlaySFX("Restrict");
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                    DynamicYesNoConfirmationScreen yesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    yesNoConfirmationScreen.IsOpenGold = true;

                    // Add Condition for Localization
                    if (Localization.instance.currentLanguage == "Korean")
                        yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "You can exchange diamond to the gold");
                    else
                        yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "Do you wish to purchase more?");
                    break;
                }
            }


            MaterialSlotList[0].InitializeDefaultSlot(needClearData: true);//for materials to go up
            MaterialSlotList[i].InitializeDefaultSlot(needClearData: true);

            finishUpgradeAnim.gameObject.SetActive(true);
            finishUpgradeAnim.timeScale = 1f;

            // Called before the roll so that tempAtkMin, tempAtkMax or tempDef and the
            // before/after labels describe this attempt. The success branch commits exactly those
            // temp values.
            DisplayStatsUpgrade(i);

            finishUpgradeAnim.AnimationName = null;
            finishUpgradeAnim.AnimationName = "Enhancement light effects";

            // Random.Range with floats includes both ends, so the roll is in [0, 1]. An attempt
            // succeeds when the chance is at least the roll: with chance 0.6, a roll of 0.45
            // succeeds and a roll of 0.72 fails.
            float rand = UnityEngine.Random.Range(0f, 1f);

            //CHECKING IF THE ITEM WAS UPGRADED
            if (upgradeSlotItem.WeaponItemData != null &&
                GameFormulas.Instance.EquipmentChanceUpgradePercentage(upgradeSlotItem.WeaponItemData.itemGrade.ToString(), materialSlotList[i].WeaponItemData.itemGrade.ToString()) >= rand)
            {
                SoundManager.Instance.PlaySFX("UpgradeSuccess");

                // While the upgrade panel is showing, the first child text of the lobby stamina
                // canvas is hidden.
                if (lobbyHUDScreen != null)
                {
                    LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text> ().enabled = false;
					}

                UIScreenManager.Instance.Show("UpgradeSucessPanel");
                UpgradeSucessScreen upgradeSucessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;

                upgradeSucessScreen.InitializeUpgradeSlot(true);

                upgradeSucessScreen.upgradeSlot.weaponContainer.gameObject.SetActive(true);
                upgradeSucessScreen.upgradeSlot.weaponAttackMinValueLabel.text = beforeValueLabel.text;

                upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);

                upgradeSucessScreen.endProductSlot.weaponContainer.gameObject.SetActive(true);
                upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = afterValueLabel.text;

                // Waits for the full length of the light-effect animation before handing over to
                // the success screen's own completion animation.
                yield return new WaitForSeconds(finishUpgradeAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);

                finishUpgradeAnim.AnimationName = null;
                finishUpgradeAnim.gameObject.SetActive(false);

                // Awaited, so the item's level and stats change only after the panel's completion
                // animation has finished.
                yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", true, false, 2f));

                // Commits the preview values computed before the roll. The item's level goes up by
                // one and its attack becomes tempAtkMin to tempAtkMax.
                upgradeSlotItem.WeaponItemData.itemUpgradeLevel++;
                upgradeSlotItem.WeaponItemData.attackMinValue = tempAtkMin;
                upgradeSlotItem.WeaponItemData.attackMaxValue = tempAtkMax;

                upgradeLevelLabel.text = "+" + upgradeSlotItem.WeaponItemData.itemUpgradeLevel.ToString();

                // The price is (new level + 1) × 1000, reduced by 4% per level of the production
                // skill whose skillID is 104. For example, new level 3 gives 4000, and skill level
                // 5 gives 4000 − 800 = 3200 gold. The Find call expects that skill to be present.
                int totalprice = (upgradeSlotItem.WeaponItemData.itemUpgradeLevel + 1) * 1000;
                int skillLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                int pirce = Mathf.RoundToInt(totalprice - (skillLevel * 4 * 0.01f * totalprice));

                goldValue.text = pirce.ToString();
            }
            else if (upgradeSlotItem.ArmorItemData != null &&
                GameFormulas.Instance.EquipmentChanceUpgradePercentage(upgradeSlotItem.ArmorItemData.itemGrade.ToString(), materialSlotList[i].ArmorItemData.itemGrade.ToString()) >= rand)
            {
                SoundManager.Instance.PlaySFX("UpgradeSuccess");

                if (lobbyHUDScreen != null)
                {
                    LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text> ().enabled = false;
					}

                UIScreenManager.Instance.Show("UpgradeSucessPanel");
                UpgradeSucessScreen upgradeSucessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;

                upgradeSucessScreen.InitializeUpgradeSlot(true);

                upgradeSucessScreen.upgradeSlot.armorContainer.gameObject.SetActive(true);
                upgradeSucessScreen.upgradeSlot.armorDefValueLabel.text = beforeValueLabel.text;

                upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);

                upgradeSucessScreen.endProductSlot.armorContainer.gameObject.SetActive(true);
                upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = afterValueLabel.text;

                yield return new WaitForSeconds(finishUpgradeAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);

                finishUpgradeAnim.AnimationName = null;
                finishUpgradeAnim.gameObject.SetActive(false);
                yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", true, false, 2f));

                upgradeSlotItem.ArmorItemData.itemUpgradeLevel++;
                upgradeSlotItem.ArmorItemData.defValue = tempDef;

                upgradeLevelLabel.text = "+" + upgradeSlotItem.ArmorItemData.itemUpgradeLevel.ToString();

                int totalprice = (upgradeSlotItem.ArmorItemData.itemUpgradeLevel + 1) * 1000;
                int skillLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                int pirce = Mathf.RoundToInt(totalprice - (skillLevel * 4 * 0.01f * totalprice));

                goldValue.text = pirce.ToString();
            }
            else
            {
                // On failure both sides of the result panel show the unchanged before value, and
                // the item keeps its level and stats.
                SoundManager.Instance.PlaySFX("UpgradeFail");

                if (lobbyHUDScreen != null)
                {
                    LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text> ().enabled = false;
					}

                UIScreenManager.Instance.Show("UpgradeSucessPanel");
                UpgradeSucessScreen upgradeSucessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;

                // false asks the success screen for its failure layout, and false is also passed
                // to its CompleteAnim below.
                upgradeSucessScreen.InitializeUpgradeSlot(false);

                if (upgradeSlotItem.WeaponItemData != null)
                {
                    upgradeSucessScreen.upgradeSlot.weaponContainer.gameObject.SetActive(true);
                    upgradeSucessScreen.upgradeSlot.weaponAttackMinValueLabel.text = beforeValueLabel.text;

                    upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);

                    upgradeSucessScreen.endProductSlot.weaponContainer.gameObject.SetActive(true);
                    upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = beforeValueLabel.text;
                }
                else if (upgradeSlotItem.ArmorItemData != null)
                {
                    upgradeSucessScreen.upgradeSlot.armorContainer.gameObject.SetActive(true);
                    upgradeSucessScreen.upgradeSlot.armorDefValueLabel.text = beforeValueLabel.text;

                    upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);

                    upgradeSucessScreen.endProductSlot.armorContainer.gameObject.SetActive(true);
                    upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = beforeValueLabel.text;
                }

                yield return new WaitForSeconds(finishUpgradeAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);

                finishUpgradeAnim.AnimationName = null;
                finishUpgradeAnim.gameObject.SetActive(false);
                yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", false, false, 2f));
            }


            // Recomputed after the roll, so that after a success the labels and slider preview the
            // next level instead of the one just gained.
            DisplayStatsUpgrade(i);

            if(upgradeSlotItem.WeaponItemData != null)
            {
                // The inventory grid slot holding this material's item ID is reset to its default,
                // so the consumed piece no longer appears there.
                if (inventorySystemScreen.InventorySlotList.Find((x) => x.WeaponItemData.itemID.Equals(MaterialSlotList[i].WeaponItemData.itemID)) != null)
                {
                    inventorySystemScreen.InventorySlotList.Find((x) => x.WeaponItemData.itemID.Equals(MaterialSlotList[i].WeaponItemData.itemID)).InitializeDefaultSlot();
                }


                // The material's ID is appended with a trailing ',' before the slot is cleared,
                // because the ID can't be read after WeaponItemData is set to null.
                this.inventoryIDs += MaterialSlotList[i].WeaponItemData.itemID.ToString() + ',';
                MaterialSlotList[i].WeaponItemData = null;
            }
            else
            {
                if (inventorySystemScreen.InventorySlotList.Find((x) => x.ArmorItemData.itemID.Equals(MaterialSlotList[i].ArmorItemData.itemID)) != null)
                {
                    inventorySystemScreen.InventorySlotList.Find((x) => x.ArmorItemData.itemID.Equals(MaterialSlotList[i].ArmorItemData.itemID)).InitializeDefaultSlot();
                }


                this.inventoryIDs += MaterialSlotList[i].ArmorItemData.itemID.ToString() + ',';
                MaterialSlotList[i].ArmorItemData = null;
            }
            // Marking the slot EMPTY and its index -1 returns it to the same state
            // ResetMaterialSlot produces.
            materialSlotList[i].MaterialSlotState = MaterialSlot.SlotState.EMPTY;
            MaterialSlotList[i].SlotIndex = -1;
            MaterialSlotList[i].ResetData();

            finishUpgradeAnim.gameObject.SetActive(false);

            // Once the item's level equals its max, the run stops and maxUpgrade is set, so the
            // confirm request is skipped. Any remaining materials are not charged or consumed.
            if (upgradeSlotItem.WeaponItemData != null)
            {
                if (upgradeSlotItem.WeaponItemData.itemUpgradeLevel == upgradeSlotItem.WeaponItemData.itemMaxUpgradeLevel)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("Equipment has already reached max upgrade level");
                    maxUpgrade = true;
                    break;
                }
            }
            else
            {
                if (upgradeSlotItem.ArmorItemData.itemUpgradeLevel == upgradeSlotItem.ArmorItemData.itemMaxUpgradeLevel)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel");
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    dynamicErrorScreen.InitializeMessage("Equipment has already reached max upgrade level");
                    maxUpgrade = true;
                    break;
                }
            }

        }
        
        // Lowering the overlay lets OnStartUpgradeEquipment accept a new start.
        overlay2.gameObject.SetActive(false);

        upgradeSliderPercentage.text = "0%";
        upgradeSlider.value = 0f;

        if (upgradeSlotItem.WeaponItemData != null)
        {
            // Weapon stats are serialized as "level-min:max", for example level 4 with attack 130
            // to 160 gives "4-130:160".
            statsData = upgradeSlotItem.WeaponItemData.itemUpgradeLevel.ToString() + '-' + upgradeSlotItem.WeaponItemData.attackMinValue.ToString() + ':' + upgradeSlotItem.WeaponItemData.attackMaxValue.ToString();

            // An equipped weapon is written back to the equipment handler, then stats are
            // recalculated so character totals include the upgrade.
            if (upgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
            {
                GameStatsInfo stats = new GameStatsInfo();
                EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = upgradeSlotItem.WeaponItemData;
                stats.UpdateStatsInfo(false);
            }
        }
        else
        {
            // Equipped armor goes into the handler slot that matches its type (SHIRT, GAUNTLET,
            // PANTS or SHOES) before the stats are recalculated.
            if (upgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
            {
                if (upgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
                {
                    EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = upgradeSlotItem.ArmorItemData;
                }
                else if (upgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
                {
                    EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = upgradeSlotItem.ArmorItemData;
                }
                else if (upgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
                {
                    EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = upgradeSlotItem.ArmorItemData;
                }
                else if(upgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
                {
                    EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = upgradeSlotItem.ArmorItemData;
                }

                GameStatsInfo stats = new GameStatsInfo();
                stats.UpdateStatsInfo(false);
            }

            // Armor stats are serialized as "level-def", for example "2-85".
            statsData = upgradeSlotItem.ArmorItemData.itemUpgradeLevel.ToString() + '-' + upgradeSlotItem.ArmorItemData.defValue.ToString();
        }


        // Drops the last character. Normally that is the ',' after the last material, so
        // "7-12,15," becomes "7-12,15". If the loop stopped before any material was consumed, it
        // drops the '-' instead, leaving just "7".
        inventoryIDs = inventoryIDs.Remove(inventoryIDs.Length - 1);



        // Awaited, so the tutorial step below runs only after the server reply has been handled.
        if (!maxUpgrade)
        {
            yield return StartCoroutine(Confirm_Upgrade_Equipment(inventoryIDs, statsData, inventoryType, TotalUpgradePrice, true));
        }

        // Until the upgrade tutorial is done, the hand tutorial returns at its second enhance
        // position with back enabled.
        if (GameInformation.IsUpgradeEquipmentTutorialDone == false)
        {
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialScreen != null)
            {
                handTutorialScreen.canBack = true;
                handTutorialScreen.EnhanceSecondPosition();
            }
        }
      
    }

    /// <summary>
    /// Fills the preview for the attempt that uses material index. It computes the next-level temp
    /// stats, sets the slider to the success chance for the item's grade against that material's
    /// grade, and writes the name, the stat caption and the before/after labels with gemstone
    /// bonuses added.
    /// </summary>
    private void DisplayStatsUpgrade(int index)
    {
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        if (upgradeSlotItem.WeaponItemData != null)
        {
            // Next-level max attack comes from the current max and the level after the current
            // one. Min attack is then derived only from that new max.
            tempAtkMax = GameFormulas.Instance.WeaponUpgradeAttackMax(upgradeSlotItem.WeaponItemData.attackMaxValue, upgradeSlotItem.WeaponItemData.itemUpgradeLevel + 1);
            tempAtkMin = GameFormulas.Instance.WeaponUpgradeAttackMin(tempAtkMax);


            // The slider holds the chance as a fraction from 0 to 1. The percentage text below
            // scales it by 100.
            upgradeSlider.value = GameFormulas.Instance.EquipmentChanceUpgradePercentage(upgradeSlotItem.WeaponItemData.itemGrade.ToString(), materialSlotList[index].WeaponItemData.itemGrade.ToString());

            itemNameLabel.text = inventorySystemScreen.TranslateItemName(upgradeSlotItem.WeaponItemData.itemName);
            statsValueLabel.text = Localization.Localize("ATK");

            // The current attack is shown as "min-max" with the gemstone bonus added to each end.
            // The bonus is computed with 0 as its stat argument.
            beforeValueLabel.text =
                (upgradeSlotItem.WeaponItemData.attackMinValue + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, 0)) +
                "-" + (upgradeSlotItem.WeaponItemData.attackMaxValue + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, 0));

            // The preview passes the sum tempAtkMin + tempAtkMax to the gemstone bonus, so the
            // bonus can differ from the one in the before label.
            afterValueLabel.text =
                (tempAtkMin + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, tempAtkMin + tempAtkMax)) +
                "-" + (tempAtkMax + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, tempAtkMin + tempAtkMax));
        }
        else
        {
            // The armor formula takes the current level and defence as they are, unlike the weapon
            // path, which passes level + 1.
            tempDef = GameFormulas.Instance.ArmorUpgradeDef(upgradeSlotItem.ArmorItemData.itemUpgradeLevel, upgradeSlotItem.ArmorItemData.defValue);

            upgradeSlider.value = GameFormulas.Instance.EquipmentChanceUpgradePercentage(upgradeSlotItem.ArmorItemData.itemGrade.ToString(), materialSlotList[index].ArmorItemData.itemGrade.ToString());

            itemNameLabel.text = inventorySystemScreen.TranslateItemName(upgradeSlotItem.ArmorItemData.itemName);
            statsValueLabel.text = Localization.Localize("ARMOR");

            // The before and after defence each add the gemstone bonus. The after value passes
            // tempDef as the bonus's stat argument.
            beforeValueLabel.text = (upgradeSlotItem.ArmorItemData.defValue + GameFormulas.Instance.armorPointsGemstoneBonus(upgradeSlotItem.ArmorItemData, 0)).ToString();
            afterValueLabel.text = (tempDef + GameFormulas.Instance.armorPointsGemstoneBonus(upgradeSlotItem.ArmorItemData, tempDef)).ToString();
        }

        // Rounds to whole percent: a chance of 0.456 shows "46%".
        upgradeSliderPercentage.text = Mathf.RoundToInt(upgradeSlider.value * 100) + "%";
    }

    /// <summary>
    /// Runs as a coroutine because one branch keeps a hint on screen for three seconds.
    /// </summary>
    public void ShowMessage()
    {
        StartCoroutine(ExecuteMessage());
    }

    /// <summary>
    /// Counts the FULL material slots. The timed hint appears only when the upgrade slot is full
    /// and no material is set; every other case just hides messageContainer.
    /// </summary>
    private IEnumerator ExecuteMessage()
    {
        int materialSlotCounter = 0;

        for (int i = 0; i < materialSlotList.Count; i++)
        {
            if (materialSlotList[i].MaterialSlotState == MaterialSlot.SlotState.FULL)
            {
                materialSlotCounter++;
            }
        }

        if (upgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL && materialSlotCounter > 0)
        {
            messageContainer.SetActive(false);
        }
        else if (upgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL && materialSlotCounter <= 0)
        {

            hintContainer2.gameObject.SetActive(true);
            messageLabel2.text = Localization.Localize(HAS_EQUIPMENT_UPGRADE_SLOT_STRING);
            yield return new WaitForSeconds(3f);

            hintContainer2.gameObject.SetActive(false);
        }
        else
        {
            messageContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Order matters: the slider and labels are cleared before the upgrade and material slots are
    /// reset, and the hint runs last so it sees empty slots.
    /// </summary>
    public void InitializeDefaultWindow()
    {
        ResetSlider();
        ResetDynamicWindows();
        ResetUpgradeItemIcon();
        ResetMaterialSlot();
        ShowMessage();
    }

    /// <summary>
    /// Hides the chat bubble and clears its text.
    /// </summary>
    public void ResetBlacksmithChat()
    {
        blacksmithChatBubble.gameObject.SetActive(false);
        blacksmithChatLabel.text = string.Empty;
    }

    public void ResetSlider()
    {
        upgradeSlider.value = 0;
        upgradeSliderPercentage.text = "0%";
    }

    /// <summary>
    /// The reset is a coroutine because the "Select Item to Upgrade" hint stays for three seconds
    /// before it hides.
    /// </summary>
    public void ResetDynamicWindows()
    {
        StartCoroutine(ExecuteDynamicWindows());
    }

    /// <summary>
    /// Shows the selection hint, hides the item info panel and blanks its four labels, then hides
    /// the hint after three seconds unless something has already turned it off.
    /// </summary>
    private IEnumerator ExecuteDynamicWindows()
    {

        hintContainer2.gameObject.SetActive(true);

        messageLabel2.text = Localization.Localize("Select Item to Upgrade");

        itemInfoContainer.SetActive(false);
        itemNameLabel.text = string.Empty;
        statsValueLabel.text = string.Empty;
        beforeValueLabel.text = string.Empty;
        afterValueLabel.text = string.Empty;
        if (hintContainer2.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(3f);

            hintContainer2.gameObject.SetActive(false);
        }
    }

    public void ResetUpgradeItemIcon()
    {
        itemGradeSprite.sprite = null;
        // A clear colour keeps an Image with no sprite from drawing as a solid rectangle.
        itemGradeSprite.color = Color.clear;

        itemIconSprite.sprite = null;
        itemIconSprite.color = Color.clear;

        requiredLevelLabel.text = string.Empty;

        for (int i = 0; i < itemGradeList.Count; i++)
        {
            itemGradeList[i].gameObject.SetActive(false);
        }

        upgradeSlotItem.ResetData();
        upgradeSlotItem.InitializeDefaultSlot();
    }

    /// <summary>
    /// InitializeDefaultSlot runs both before and after ResetData, so the slot's default look is
    /// applied again once its data is gone. Index -1 marks the slot as unbound to any inventory
    /// entry.
    /// </summary>
    public void ResetMaterialSlot()
    {
        for (int i = 0; i < materialSlotList.Count; i++)
        {
            materialSlotList[i].InitializeDefaultSlot();
            materialSlotList[i].SlotIndex = -1;
            materialSlotList[i].MaterialSlotState = MaterialSlot.SlotState.EMPTY;
            materialSlotList[i].ResetData();
            materialSlotList[i].InitializeDefaultSlot();
        }
    }

    /// <summary>
    /// Refreshes the preview after the upgrade slot changes. The slider starts at 0%, the
    /// next-level stats are computed and the after value is coloured green, and the hint is swapped
    /// for the item info panel. When the slot holds neither a weapon nor armor, only the slot
    /// refresh and ShowMessage run.
    /// </summary>
    public void InitializeUpgradeSlot()
    {
        upgradeSlotItem.InitializeUpgradeSlot();

        ShowMessage();

        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        if (upgradeSlotItem.WeaponItemData != null)
        {
            upgradeSlider.value = 0f;
            upgradeSliderPercentage.text = Mathf.RoundToInt(upgradeSlider.value * 100) + "%";

            itemNameLabel.text = inventorySystemScreen.TranslateItemName(upgradeSlotItem.WeaponItemData.itemName);

            statsValueLabel.text = Localization.Localize("ATK");

            // The same formula as in DisplayStatsUpgrade, so the preview here matches the values
            // committed on a later success.
            tempAtkMax = GameFormulas.Instance.WeaponUpgradeAttackMax(upgradeSlotItem.WeaponItemData.attackMaxValue, upgradeSlotItem.WeaponItemData.itemUpgradeLevel + 1);
            tempAtkMin = GameFormulas.Instance.WeaponUpgradeAttackMin(tempAtkMax);

            beforeValueLabel.text =
                (upgradeSlotItem.WeaponItemData.attackMinValue + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, 0)) +
                "-" + (upgradeSlotItem.WeaponItemData.attackMaxValue + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, 0));

            //These will Just Be a preview

            afterValueLabel.text =
                (tempAtkMin + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, tempAtkMin + tempAtkMax)) +
                "-" + (tempAtkMax + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, tempAtkMin + tempAtkMax));

            // Green marks the after value as a gain.
            afterValueLabel.color = Color.green;

            hintContainer.SetActive(false);
            itemInfoContainer.SetActive(true);
        }
        else if (upgradeSlotItem.ArmorItemData != null)
        {
            upgradeSlider.value = 0f;
            upgradeSliderPercentage.text = Mathf.RoundToInt(upgradeSlider.value * 100) + "%";

            itemNameLabel.text = inventorySystemScreen.TranslateItemName(upgradeSlotItem.ArmorItemData.itemName);

            statsValueLabel.text = Localization.Localize("ARMOR");

            tempDef = GameFormulas.Instance.ArmorUpgradeDef(upgradeSlotItem.ArmorItemData.itemUpgradeLevel, upgradeSlotItem.ArmorItemData.defValue);

            beforeValueLabel.text = (upgradeSlotItem.ArmorItemData.defValue + GameFormulas.Instance.armorPointsGemstoneBonus(upgradeSlotItem.ArmorItemData, 0)).ToString();
            //These will Just Be a preview

            afterValueLabel.text = (tempDef + GameFormulas.Instance.armorPointsGemstoneBonus(upgradeSlotItem.ArmorItemData, tempDef)).ToString();

            afterValueLabel.color = Color.green;

            hintContainer.SetActive(false);
            itemInfoContainer.SetActive(true);
        }
    }

    /// <summary>
    /// Loads the slot's item data from its source and refreshes the preview, then seeds the EXP
    /// pool. index, when not -1, picks the material whose grade sets the chance shown on the
    /// slider.
    /// </summary>
    public void InitializeUpgradingData(int index = -1)
    {
        if (upgradeSlotItem.WeaponItemData != null)
        {
            
                // SlotIndex -1 means the item comes from the equipped weapon slot. Any other value
                // indexes the weapon inventory list.
                if(upgradeSlotItem.SlotIndex == -1)
            {
                upgradeSlotItem.WeaponItemData = ObjectCloner.Clone(EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData);
            }
            else
            {
                upgradeSlotItem.WeaponItemData = ObjectCloner.Clone(InventoryDataHandler.Instance.WeaponInventorySlot[upgradeSlotItem.SlotIndex].WeaponItemData);
            }

            InitializeUpgradeSlot();
            
            // The EXP pool and slider are updated only while the item is below its max level. At
            // max level they keep their previous values.
            if (upgradeSlotItem.WeaponItemData.itemUpgradeLevel < upgradeSlotItem.WeaponItemData.itemMaxUpgradeLevel)
            {
                initialCurrentEXP = upgradeSlotItem.WeaponItemData.currentExp;
                maxCurrentEXP = initialCurrentEXP;

                if (index != -1)
                {
                    upgradeSlider.value = GameFormulas.Instance.EquipmentChanceUpgradePercentage(upgradeSlotItem.WeaponItemData.itemGrade.ToString(),
                        materialSlotList[index].WeaponItemData.itemGrade.ToString());
                }

                upgradeSliderPercentage.text = Mathf.RoundToInt(upgradeSlider.value * 100) + "%";

                // currentExp is overwritten only when the pool is below requiredExp. A pool at or
                // above it is left for ForceInitializeUpgradingData to turn into levels.
                if (maxCurrentEXP < upgradeSlotItem.WeaponItemData.requiredExp)
                {
                    upgradeSlotItem.WeaponItemData.currentExp = Mathf.RoundToInt(maxCurrentEXP);
                }
            }

            
            // During the upgrade tutorial, the hand tutorial moves to the first enhance position
            // and is allowed to start. OnStartUpgradeEquipment checks isReadyforEnhance for that.
            if (GameInformation.IsUpgradeEquipmentTutorialDone == false)
            {
                HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                handTutorialScreen.RemoveCanvasLobbyUpgradeBlacksmithFifthPosition();   
                handTutorialScreen.canStart = true;
                handTutorialScreen.EnhanceFirstPosition();
                handTutorialScreen.isReadyforEnhance = true;
            }
        }
        else if (upgradeSlotItem.ArmorItemData != null)
        {
            // For armor with SlotIndex -1, the data is cloned from the slot's own armor data.
            // Otherwise it comes from the armor inventory list at SlotIndex.
            if(upgradeSlotItem.SlotIndex == -1)
            {
                upgradeSlotItem.ArmorItemData = ObjectCloner.Clone(upgradeSlotItem.ArmorItemData);
            }
            else
            {
                upgradeSlotItem.ArmorItemData = ObjectCloner.Clone(InventoryDataHandler.Instance.ArmorInventorySlot[upgradeSlotItem.SlotIndex].ArmorItemData);
            }
            

            InitializeUpgradeSlot();
            if (upgradeSlotItem.ArmorItemData.itemUpgradeLevel < upgradeSlotItem.ArmorItemData.itemMaxUpgradeLevel)
            {
                initialCurrentEXP = upgradeSlotItem.ArmorItemData.currentExp;
                maxCurrentEXP = initialCurrentEXP;

                // Only armor adds material EXP: each FULL slot holding armor adds its expGiven.
                // With 40 held, and materials giving 30 and 50, the pool becomes 120.
                for (int i = 0; i < materialSlotList.Count; i++)
                {
                    if (materialSlotList[i].MaterialSlotState == MaterialSlot.SlotState.FULL &&
                        materialSlotList[i].ArmorItemData != null)
                    {
                        maxCurrentEXP += materialSlotList[i].ArmorItemData.expGiven;
                    }
                }

                if (index != -1)
                {
                    upgradeSlider.value = GameFormulas.Instance.EquipmentChanceUpgradePercentage(upgradeSlotItem.ArmorItemData.itemGrade.ToString(),
                        materialSlotList[index].ArmorItemData.itemGrade.ToString());
                }

                upgradeSliderPercentage.text = Mathf.RoundToInt(upgradeSlider.value * 100) + "%";

                // The same rule as the weapon branch: currentExp is written only when the pool
                // cannot fill the next level.
                if (maxCurrentEXP < upgradeSlotItem.ArmorItemData.requiredExp)
                {
                    upgradeSlotItem.ArmorItemData.currentExp = Mathf.RoundToInt(maxCurrentEXP);
                }
            }

            // The armor branch shows the generic tutorial panel instead of moving the hand
            // tutorial.
            if (GameInformation.IsUpgradeEquipmentTutorialDone == false)
            {
                UIScreenManager.Instance.Show("TutorialPanel");
            }
        }
    }

    /// <summary>
    /// Turns the EXP pool into levels. If the pool covers requiredExp, Upgrade_Equipment_Level asks
    /// the server for the next level, and that method calls back here, so it repeats while EXP
    /// remains. For example, a pool of 250 with requiredExp 100 gains a level and leaves 150; if
    /// the next requirement is 120, it gains another and leaves 30, which then becomes currentExp.
    /// </summary>
    public void ForceInitializeUpgradingData()
    {
        InitializeUpgradeSlot();

        if (upgradeSlotItem.WeaponItemData != null)
        {
            // At or past max level the pool is emptied, so no further level request is made unless
            // requiredExp is 0 or below.
            if (upgradeSlotItem.WeaponItemData.itemUpgradeLevel >= upgradeSlotItem.WeaponItemData.itemMaxUpgradeLevel)
            {
                maxCurrentEXP = 0;
            }
            // When SlotIndex is -1, the item's grade is compared with itself. Otherwise it is
            // compared with the grade stored in the weapon inventory at that index.
            upgradeSlider.value = GameFormulas.Instance.EquipmentChanceUpgradePercentage(upgradeSlotItem.WeaponItemData.itemGrade.ToString(),
                (upgradeSlotItem.SlotIndex == -1 ? upgradeSlotItem.WeaponItemData : InventoryDataHandler.Instance.WeaponInventorySlot[upgradeSlotItem.SlotIndex].WeaponItemData).itemGrade.ToString());
            upgradeSliderPercentage.text = Mathf.RoundToInt(upgradeSlider.value * 100) + "%";

            if (maxCurrentEXP >= upgradeSlotItem.WeaponItemData.requiredExp)
            {
                StartCoroutine(Upgrade_Equipment_Level(0, upgradeSlotItem.WeaponItemData.attackMinValue, upgradeSlotItem.WeaponItemData.attackMaxValue, upgradeSlotItem.WeaponItemData.requiredExp, upgradeSlotItem.WeaponItemData.itemUpgradeLevel, upgradeSlotItem.WeaponItemData.itemGrade.ToString(), "Weapon"));
            }
            else
            {
                // When the pool can't fill a level, it becomes the item's currentExp and the slot
                // only animates its final stat display.
                upgradeSlotItem.WeaponItemData.currentExp = Mathf.RoundToInt(maxCurrentEXP);
                StartCoroutine(upgradeSlotItem
                    .FinalDisplayNextStat(0, upgradeSlotItem.WeaponItemData.attackMinValue, upgradeSlotItem.WeaponItemData.attackMaxValue, upgradeSlotItem.WeaponItemData.itemUpgradeLevel, "Weapon"));
            }
        }
        else if (upgradeSlotItem.ArmorItemData != null)
        {
            if (upgradeSlotItem.ArmorItemData.itemUpgradeLevel >= upgradeSlotItem.ArmorItemData.itemMaxUpgradeLevel)
            {
                maxCurrentEXP = 0;
            }
            upgradeSlider.value = GameFormulas.Instance.EquipmentChanceUpgradePercentage(upgradeSlotItem.ArmorItemData.itemGrade.ToString(),
                (upgradeSlotItem.SlotIndex == -1 ? upgradeSlotItem.ArmorItemData : InventoryDataHandler.Instance.ArmorInventorySlot[upgradeSlotItem.SlotIndex].ArmorItemData).itemGrade.ToString());
            upgradeSliderPercentage.text = Mathf.RoundToInt(upgradeSlider.value * 100) + "%";

            if (maxCurrentEXP >= upgradeSlotItem.ArmorItemData.requiredExp)
            {
                StartCoroutine(Upgrade_Equipment_Level(upgradeSlotItem.ArmorItemData.defValue, 0, 0, upgradeSlotItem.ArmorItemData.requiredExp, upgradeSlotItem.ArmorItemData.itemUpgradeLevel, upgradeSlotItem.ArmorItemData.itemGrade.ToString(), "Armor"));
            }
            else
            {
                upgradeSlotItem.ArmorItemData.currentExp = Mathf.RoundToInt(maxCurrentEXP);
                StartCoroutine(upgradeSlotItem
                    .FinalDisplayNextStat(upgradeSlotItem.ArmorItemData.defValue, 0, 0, upgradeSlotItem.ArmorItemData.itemUpgradeLevel, "Armor"));
            }
        }
    }

    /// <summary>
    /// Sends the current stats, required EXP, level, grade and type to the level calculation
    /// endpoint and reads a comma-separated reply. Weapons expect "level,atkmin,atkmax,reqXP" and
    /// armor expects "level,def,reqXP". Unused stats are sent as 0 (defence for weapons, attack for
    /// armor).
    /// </summary>
    public IEnumerator Upgrade_Equipment_Level(int curdef, int atkmin, int atkmax, int reqXP, int itemlevel, string grade, string EquipType)
    {
        string upgrade_equipment_level_calculation_Url = "https://game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_Upgrades/Calculate_Upgraded_Equipment.php";

        WWWForm Upgrade_Equipment_Level_Form = new WWWForm();

        Upgrade_Equipment_Level_Form.AddField("curdef", curdef);
        Upgrade_Equipment_Level_Form.AddField("curatkmin", atkmin);
        Upgrade_Equipment_Level_Form.AddField("curatkmax", atkmax);
        Upgrade_Equipment_Level_Form.AddField("reqXP", reqXP);
        Upgrade_Equipment_Level_Form.AddField("EquipType", EquipType);
        Upgrade_Equipment_Level_Form.AddField("itemlevel", itemlevel);
        Upgrade_Equipment_Level_Form.AddField("grade", grade);

        WWW upgrade_equipment_level_calculation_post = new WWW(upgrade_equipment_level_calculation_Url, Upgrade_Equipment_Level_Form);
        // Yields the request's element at index 0 before error and text are read.
        yield return upgrade_equipment_level_calculation_post[0];

        // On any error it waits two seconds and starts a fresh copy with the same arguments, then
        // ends this one. It keeps doing this for as long as errors come back.
        if (upgrade_equipment_level_calculation_post.error != null)
        {
            yield return new WaitForSeconds(2f);
            StartCoroutine(Upgrade_Equipment_Level(curdef, atkmin, atkmax, reqXP, itemlevel, grade, EquipType));
            yield break;
        }
        // The reply is split on ',' and each field is parsed with int.Parse, so a reply with a
        // non-integer field or too few fields throws.
        string[] GetUpgradedStats = upgrade_equipment_level_calculation_post.text.Split(',');

        if (upgradeSlotItem.WeaponItemData != null)
        {
            // The EXP spent on this level leaves the pool and currentExp restarts at 0. A pool of
            // 250 with requiredExp 100 carries 150 forward.
            float newExpToGive = maxCurrentEXP - upgradeSlotItem.WeaponItemData.requiredExp;
            maxCurrentEXP = newExpToGive;
            upgradeSlotItem.WeaponItemData.currentExp = 0;
            upgradeSlotItem.WeaponItemData.itemUpgradeLevel = int.Parse(GetUpgradedStats[0]);
            upgradeSlotItem.WeaponItemData.attackMinValue = int.Parse(GetUpgradedStats[1]);
            upgradeSlotItem.WeaponItemData.attackMaxValue = int.Parse(GetUpgradedStats[2]);
            upgradeSlotItem.WeaponItemData.requiredExp = int.Parse(GetUpgradedStats[3]);
            upgradeSlotItem.WeaponItemData.itemUpgradeLevel = upgradeSlotItem.WeaponItemData.itemUpgradeLevel;
            // The slot's next-stat display is awaited before ForceInitializeUpgradingData checks
            // whether another level can be paid for.
            yield return StartCoroutine(upgradeSlotItem.DisplayNextStat(0, upgradeSlotItem.WeaponItemData.attackMinValue, upgradeSlotItem.WeaponItemData.attackMaxValue, upgradeSlotItem.WeaponItemData.itemUpgradeLevel, "Weapon"));
            upgradeSlotItem.InitializeUpgradeSlot();
            ForceInitializeUpgradingData();
        }
        else if (upgradeSlotItem.ArmorItemData != null)
        {
            float newExpToGive = maxCurrentEXP - upgradeSlotItem.ArmorItemData.requiredExp;
            maxCurrentEXP = newExpToGive;
            upgradeSlotItem.ArmorItemData.currentExp = 0;
            upgradeSlotItem.ArmorItemData.itemUpgradeLevel = int.Parse(GetUpgradedStats[0]);
            upgradeSlotItem.ArmorItemData.defValue = int.Parse(GetUpgradedStats[1]);
            upgradeSlotItem.ArmorItemData.requiredExp = int.Parse(GetUpgradedStats[2]);
            upgradeSlotItem.ArmorItemData.itemUpgradeLevel = upgradeSlotItem.ArmorItemData.itemUpgradeLevel;

            yield return StartCoroutine(upgradeSlotItem.DisplayNextStat(upgradeSlotItem.ArmorItemData.defValue, 0, 0, upgradeSlotItem.ArmorItemData.itemUpgradeLevel, "Armor"));

            upgradeSlotItem.InitializeUpgradeSlot();
            ForceInitializeUpgradingData();
        }

    }

    /// <summary>
    /// Reports the finished upgrade to the server with the player ID, character, a check code, the
    /// item and material IDs, the final stats, the total price, the success count and the
    /// high-grade flag. Replies "0err", "error db" and "2" each have their own handling. For any
    /// other reply, only the field resets below run.
    /// </summary>
    public IEnumerator Confirm_Upgrade_Equipment(string inventoryIDs, string upgradeStats, int inventoryType, int UpgradePrice, bool isPassed = false)

    {

        // When called with isPassed false, it starts a separate copy with isPassed true and
        // returns at once, so a caller that yields on this call does not wait for the request.
        if (!isPassed)
        {
            StartCoroutine(Confirm_Upgrade_Equipment(inventoryIDs, upgradeStats, inventoryType, UpgradePrice, true));
            yield break;
        }

        // The loading window stays up through the success path. Only the "error db" and "2"
        // branches close it here.
        UIScreenManager.Instance.Show("LoadingWindowPanel2");

        string passcode = timerLoadingScreen.key_val;

        // The check code is the result of GameInformation.Md5Sum over the user ID, then the
        // character number, then timerLoadingScreen.key_val, joined as text in that order.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
        GameInformation.CharacterPlayer.ToString() + passcode);

        string confirm_upgrade_Equips_Url = "https://game-server.example/DatabasePhp/Generate_Items/Blacksmith/Generate_Equipment/Confirm_Upgrading_Equipment.php";

        WWWForm Confirm_Upgrade_Equipment_Form = new WWWForm();

        Confirm_Upgrade_Equipment_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Confirm_Upgrade_Equipment_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Confirm_Upgrade_Equipment_Form.AddField("codec", code);
        Confirm_Upgrade_Equipment_Form.AddField("inventoryType", inventoryType);
        Confirm_Upgrade_Equipment_Form.AddField("inventoryIDs", inventoryIDs);
        Confirm_Upgrade_Equipment_Form.AddField("statsData", upgradeStats);
        Confirm_Upgrade_Equipment_Form.AddField("totUpPrice", UpgradePrice);
        Confirm_Upgrade_Equipment_Form.AddField("successCount", successUpgradeCount);
        Confirm_Upgrade_Equipment_Form.AddField("is3starEquip", is3starItem);

        WWW confirm_equips_post = new WWW(confirm_upgrade_Equips_Url, Confirm_Upgrade_Equipment_Form);

        yield return confirm_equips_post[0];

        // On error the request is retried immediately, with no delay, using the same arguments.
        // The retry is awaited before this copy ends.
        if (confirm_equips_post.error != null)
        {
            yield return StartCoroutine(Confirm_Upgrade_Equipment(inventoryIDs, upgradeStats, inventoryType, UpgradePrice, true));
            yield break;
        }

        // Any reply other than a network error triggers the achievement check.
        base.StartCoroutine(AchievementNotification.achievementNotification.Notify());

        // These fields are reset before the reply is inspected, so every reply, including the
        // error ones, starts the next run from a clean state.
        this.inventoryIDs = null;
        this.statsData = null;
        this.maxUpgrade = false;
        this.TotalUpgradePrice = 0;

        // "0err" is the success reply.
        if (confirm_equips_post.text == "0err")
        {
            SoundManager.Instance.PlaySFX("ButtonTap");

            InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

            // The success counter and high-grade flag are cleared only here, so after an error
            // reply they carry into the next request.
            successUpgradeCount = 0;
            is3starItem = 0;

            // Clearing the first-load flag and reloading the matching tab in upgrade mode rebuilds
            // the grid from the handler data.
            if (upgradeSlotItem.WeaponItemData != null)
            {

                InventoryDataHandler.Instance.FirstLoadWeapon = false;
                yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(isForUpgrade: true, isArrowButton: false));
            }
            else
            {
                InventoryDataHandler.Instance.FirstLoadArmor = false;
                yield return StartCoroutine(inventoryScreen.InitializeArmorTab(isForUpgrade: true, isArrowButton: false));
            }
        }
        else if (confirm_equips_post.text == "error db")
        {
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Error Updating Data");
        }
        else if (confirm_equips_post.text == ("2"))
        {
            // Reply "2" closes the loading window and shows the "Code Error" message, the same way
            // the "error db" branch shows its own message.
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
            {
                loadingWindowScreen.OnBack();
            }

            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("Code Error");
        }
    }

    /// <summary>
    /// Waits for the named animation's duration divided by divider: a 3-second animation with
    /// divider 2 waits 1.5 seconds. When isPassed is false, it then plays "success" or "failed" on
    /// skelAnim and calls itself with isPassed true to wait out that animation at full length.
    /// </summary>
    public IEnumerator CompleteAnim(string anim, SkeletonAnimation skelAnim, bool isSuccess, bool isPassed = false, float divider = 1.0f)
    {
        yield return new WaitForSeconds(skelAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(anim).duration / divider);
        if (!isPassed)
        {
            if (isSuccess)
            {
                SoundManager.Instance.PlaySFX("UpgradeSuccess");
                skelAnim.AnimationName = "success";
                skelAnim.timeScale = 1.0f;
                // Only this success path increments successUpgradeCount, which is sent with the
                // confirm request.
                successUpgradeCount++;
                yield return StartCoroutine(CompleteAnim("success", skelAnim, isSuccess, true));
            }
            else
            {
                SoundManager.Instance.PlaySFX("UpgradeFail");
                skelAnim.AnimationName = "failed";
                skelAnim.timeScale = 1.0f;
                yield return StartCoroutine(CompleteAnim("failed", skelAnim, isSuccess, true));
            }

        }
    }

    /// <summary>
    /// Entry point for the start button. It applies the tutorial gates, ignores presses while a run
    /// is animating, then checks that the upgrade slot is full, at least one material is set and
    /// enough gold covers one attempt before starting ProcessUpgrade.
    /// </summary>
    public void OnStartUpgradeEquipment()
    {

        HandTutorialScreen handTutorial;

        // In the upgrade tutorial a press is ignored while the hand tutorial allows back or is not
        // ready for enhancing. Otherwise the start button is locked.
        if (GameInformation.IsUpgradeEquipmentTutorialDone == false)
        {
            handTutorial = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (handTutorial != null)
            {
                handTutorial.canStart = false;
                if (handTutorial.canBack)
                {
                    return;
                }
            }

            // handTutorial is dereferenced here even when the earlier null check failed, so this
            // branch expects the hand tutorial panel to be active.
            if (handTutorial.isReadyforEnhance == false)
            {
                return;
            }

            startUpgradeButton.GetComponent<Button>().interactable = false;
        }

        int materialSlotCounter = 0;

        // An active overlay means AnimateProcess or SuccessionAnimation is still running.
        if (overlay2.gameObject.activeInHierarchy == true)
        {
            return;
        }

        for (int i = 0; i < materialSlotList.Count; i++)
        {
            if (materialSlotList[i].MaterialSlotState == MaterialSlot.SlotState.FULL)
            {
                materialSlotCounter++;
            }
        }

        if (upgradeSlotItem.UpgradeSlotState == UpgradeSlot.SlotState.FULL && materialSlotCounter > 0)
        {
            // The check covers only one attempt's price. The server's per-attempt disp_isOk values
            // decide whether later attempts can be paid.
            if (GameInformation.PlayerGold >= int.Parse(goldValue.text))
            {
                if (upgradeSlotItem.WeaponItemData != null)
                {
                    inventoryType = 1;
                    main_upgrade_id = upgradeSlotItem.WeaponItemData.itemID;

                }
                else
                {
                    inventoryType = 2;
                    main_upgrade_id = upgradeSlotItem.ArmorItemData.itemID;
                }

                // Not awaited. The tutorial handling below runs in the same frame, before the
                // server replies.
                StartCoroutine(ProcessUpgrade(inventoryType, main_upgrade_id));

                if (GameInformation.IsUpgradeEquipmentTutorialDone == false)
                {
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    handTutorialScreen.RemoveCanvasEnhanceSecondPosition();
                    handTutorialScreen.OnBack();
                }
            }
            else
            {
                // Short of gold: the purchase prompt opens with the line chosen by the current
                // language, and the hand tutorial is closed.
                SoundManager.Instance.PlaySFX("Restrict");
                UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                DynamicYesNoConfirmationScreen yesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                yesNoConfirmationScreen.IsOpenGold = true;

                // Add Condition for Localization
                if (Localization.instance.currentLanguage == "Korean")
                    yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "You can exchange diamond to the gold");
                else
                    yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "Do you wish to purchase more?");

                if (GameInformation.IsUpgradeEquipmentTutorialDone == false)
                {
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    handTutorialScreen.OnBack();
                }
            }
        }
        else
        {
            // Without an item in the upgrade slot or any material, only an error panel appears.
            SoundManager.Instance.PlaySFX("Restrict");
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage(Localization.Localize("Select Material equipment"));
        }
    }

    /// <summary>
    /// Sends the main item ID and the five material IDs to
    /// ServerFunction.BlackSmith.ProcessStrengthen and turns the reply into per-attempt arrays.
    /// With ReadOnlyValue.LocalServer it parses JSON; otherwise it parses text in groups separated
    /// by '~'. It then starts AnimateProcess without waiting for it.
    /// </summary>
    private IEnumerator ProcessUpgrade(int inventoryType, int main_upgrade_id)
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel2");

        // Always five entries. An empty material slot leaves its entry at 0.
        int[] Material_IDs = new int[5];


        // Only weapon or only armor IDs are read, depending on inventoryType, which matches the
        // kind of item in the upgrade slot.
        for (int i = 0; i < Material_IDs.Length; i++)
        {
            if (inventoryType == 1)
            {
                if (materialSlotList[i].WeaponItemData != null)
                {
                    Material_IDs[i] = materialSlotList[i].WeaponItemData.itemID;
                }
            }

            else
            {
                if (materialSlotList[i].ArmorItemData != null)
                {
                    Material_IDs[i] = materialSlotList[i].ArmorItemData.itemID;
                }
            }
        }

        string ReturnString = string.Empty;

        // The callback stores the raw reply. Parsing starts after the server call coroutine
        // finishes.
        yield return StartCoroutine(ServerFunction.BlackSmith.ProcessStrengthen(inventoryType, main_upgrade_id, Material_IDs, (value) =>
        {
            ReturnString = value;
        }));

        // Each array in the "upgradEquipment" object becomes a typed array of the same length. A
        // missing key gives a count of 0 and an empty array.
        if (ReadOnlyValue.LocalServer)
        {
            var N = JSON.Parse(ReturnString);

            var disp_chance = new float[N["upgradEquipment"]["disp_chance"].Count];
            var disp_curGold = new int[N["upgradEquipment"]["disp_curGold"].Count];
            var disp_price = new int[N["upgradEquipment"]["disp_price"].Count];
            var disp_isOk = new int[N["upgradEquipment"]["disp_isOk"].Count];
            var SuccOrFail = new int[N["upgradEquipment"]["SuccOrFail"].Count];

            for (var i = 0; i < disp_chance.Length; i++)
            {
                disp_chance[i] = N["upgradEquipment"]["disp_chance"][i].AsFloat;
            }

            for (var i = 0; i < disp_curGold.Length; i++)
            {
                disp_curGold[i] = N["upgradEquipment"]["disp_curGold"][i].AsInt;
            }

            for (var i = 0; i < disp_price.Length; i++)
            {
                disp_price[i] = N["upgradEquipment"]["disp_price"][i].AsInt;
            }

            for (var i = 0; i < disp_isOk.Length; i++)
            {
                disp_isOk[i] = N["upgradEquipment"]["disp_isOk"][i].AsInt;
            }

            for (var i = 0; i < SuccOrFail.Length; i++)
            {
                SuccOrFail[i] = N["upgradEquipment"]["SuccOrFail"][i].AsInt;
            }

            if (inventoryType == 1)
            {
                // The weapon branch sizes all four attack arrays from disp_base_atkmax and fills
                // them in one loop, so the other three JSON arrays must be at least that long.
                var disp_base_ATKMAX = new int[N["upgradEquipment"]["disp_base_atkmax"].Count];
                var disp_up_ATKMAX = new int[N["upgradEquipment"]["disp_up_atkmax"].Count];
                var disp_base_ATKMIN = new int[N["upgradEquipment"]["disp_base_atkmin"].Count];
                var disp_up_ATKMIN = new int[N["upgradEquipment"]["disp_up_atkmin"].Count];

                for (var i = 0; i < disp_base_ATKMAX.Length; i++)
                {
                    disp_base_ATKMAX[i] = (int)N["upgradEquipment"]["disp_base_atkmax"][i];
                    disp_up_ATKMAX[i] = (int)N["upgradEquipment"]["disp_up_atkmax"][i];
                    disp_base_ATKMIN[i] = (int)N["upgradEquipment"]["disp_base_atkmin"][i];
                    disp_up_ATKMIN[i] = (int)N["upgradEquipment"]["disp_up_atkmin"][i];
                }

                StartCoroutine(AnimateProcess(disp_chance, disp_curGold, disp_price, disp_isOk, SuccOrFail, disp_base_ATKMAX, disp_up_ATKMAX, disp_base_ATKMIN, disp_up_ATKMIN));
            }
            else
            {
                var disp_base_Def = new int[N["upgradEquipment"]["disp_base_def"].Count];
                var disp_up_Def = new int[N["upgradEquipment"]["disp_up_def"].Count];

                for (var i = 0; i < disp_base_Def.Length; i++)
                {
                    disp_base_Def[i] = N["upgradEquipment"]["disp_base_def"][i].AsInt;
                    disp_up_Def[i] = N["upgradEquipment"]["disp_up_def"][i].AsInt;
                }

                StartCoroutine(AnimateProcess(disp_chance, disp_curGold, disp_price, disp_isOk, SuccOrFail, disp_base_Def, disp_up_Def));
            }
        }
        else
        {
            // Text format: group 0 holds the chances, 1 the gold after each step, 2 the prices, 3
            // the status codes and 4 success (0) or failure. For weapons, groups 5 to 8 hold base
            // max, upgraded max, base min and upgraded min attack; for armor, groups 5 and 6 hold
            // base and upgraded defence. Each group is a comma list, for example "0.6,0.5~…".
            string[] s = ReturnString.Split('~');

            string[] s0 = s[0].Split(',');

            // float.Parse and int.Parse use the current culture and throw on an empty or
            // non-numeric entry.
            float[] disp_chance = Array.ConvertAll(s0, float.Parse);

            string[] s1 = s[1].Split(',');
            
            int[] disp_curGold = Array.ConvertAll(s1, int.Parse);

            string[] s2 = s[2].Split(',');
            
            int[] disp_price = Array.ConvertAll(s2, int.Parse);

            string[] s3 = s[3].Split(',');
            
            int[] disp_isOk = Array.ConvertAll(s3, int.Parse);

            string[] s4 = s[4].Split(',');
            
            int[] SuccOrFail = Array.ConvertAll(s4, int.Parse);

            if (inventoryType == 1)
            {
                string[] s5 = s[5].Split(',');
                int[] disp_base_ATKMAX = Array.ConvertAll(s5, int.Parse);

                string[] s6 = s[6].Split(',');
                int[] disp_up_ATKMAX = Array.ConvertAll(s6, int.Parse);

                string[] s7 = s[7].Split(',');
                int[] disp_base_ATKMIN = Array.ConvertAll(s7, int.Parse);

                string[] s8 = s[8].Split(',');
                int[] disp_up_ATKMIN = Array.ConvertAll(s8, int.Parse);

                StartCoroutine(AnimateProcess(disp_chance, disp_curGold, disp_price, disp_isOk, SuccOrFail, disp_base_ATKMAX, disp_up_ATKMAX, disp_base_ATKMIN, disp_up_ATKMIN));
            }
            else
            {
                string[] s5 = s[5].Split(',');
                int[] disp_base_Def = Array.ConvertAll(s5, int.Parse);

                string[] s6 = s[6].Split(',');
                int[] disp_up_Def = Array.ConvertAll(s6, int.Parse);

                StartCoroutine(AnimateProcess(disp_chance, disp_curGold, disp_price, disp_isOk, SuccOrFail, disp_base_Def, disp_up_Def));
            }
        }


        // The tutorial is marked done as soon as the reply is parsed, while AnimateProcess is
        // still playing.
        GameInformation.IsUpgradeEquipmentTutorialDone = true;
        StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(5, false));

    }

    /// <summary>
    /// Replays the server's results one attempt at a time. Status 1 applies an attempt, charges
    /// gold, shows the success or failure panel, consumes material slot 0 and shifts the rest
    /// forward. Status 0 opens the gold prompt and stops, and status 2 stops when the item is at
    /// max level. The weapon arrays use both attack pairs; for armor, the AtkMaxOrDef arrays hold
    /// defence and the AtkMin arrays are null.
    /// </summary>
    private IEnumerator AnimateProcess(float[] display_Chance, int[] display_Gold, int[] display_Price, int[] display_isOkProc, int[] display_SuccOrFial, int[] display_baseAtkMaxOrDef, int[] display_upAtkMaxOrDef, int[] display_baseAtkMin = null, int[] display_upAtkMin = null)
    {

        // The overlay blocks new starts until the loop and the inventory reload finish.
        overlay2.gameObject.SetActive(true);

        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;

        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;

        // These two strings carry the previous attempt's end-level text into the next attempt, so
        // the level label can step from the old value to the new one.
        string tempPrevUpgradeLevel = string.Empty;
        string tempNextUpgradeLevel = string.Empty;

        // The loop runs once per chance entry. Gold and Price are read at i + 1, so those arrays
        // must hold one more entry than display_Chance; their entry 0 is never read here.
        for (int i = 0; i < display_Chance.Length; i++)
        {
            // 1 means the server processed this attempt.
            if (display_isOkProc[i] == 1)
            {
                // Gold is set to the server's balance after this attempt, not decremented locally.
                GameInformation.PlayerGold = display_Gold[i + 1];

                if (backScreen != null)
                {
                    backScreen.InitializePlayerCurrency();
                }
                if (lobbyHUDScreen != null)
                {
                    lobbyHUDScreen.InitializeHUDLabels();
                }

                MaterialSlotList[0].InitializeDefaultSlot(needClearData: true);//for materials to go up

                finishUpgradeAnim.gameObject.SetActive(true);
                finishUpgradeAnim.timeScale = 1f;

                // The labels show the server's base and upgraded values plus the gemstone bonus.
                // The weapon bonus for the after value uses the sum of the upgraded min and max.
                if (upgradeSlotItem.WeaponItemData != null)
                {
                    upgradeSlider.value = display_Chance[i];

                    statsValueLabel.text = Localization.Localize("ATK");

                    // For weapons, display_baseAtkMin and display_upAtkMin must be non-null, which
                    // holds only when ProcessUpgrade passed all four attack arrays.
                    beforeValueLabel.text = (display_baseAtkMin[i] + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, 0)) +
                        "-" + (display_baseAtkMaxOrDef[i] + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, 0));

                    afterValueLabel.text = (display_upAtkMin[i] + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, display_upAtkMin[i] + display_upAtkMaxOrDef[i])) +
                        "-" + (display_upAtkMaxOrDef[i] + GameFormulas.Instance.WeaponGemstoneBonusAttack(upgradeSlotItem.WeaponItemData, display_upAtkMin[i] + display_upAtkMaxOrDef[i]));
                }
                else
                {
                    upgradeSlider.value = display_Chance[i];

                    statsValueLabel.text = Localization.Localize("ARMOR");

                    beforeValueLabel.text = (display_baseAtkMaxOrDef[i] + GameFormulas.Instance.armorPointsGemstoneBonus(upgradeSlotItem.ArmorItemData, 0)).ToString();

                    afterValueLabel.text = (display_upAtkMaxOrDef[i] + GameFormulas.Instance.armorPointsGemstoneBonus(upgradeSlotItem.ArmorItemData, display_upAtkMaxOrDef[i])).ToString();
                }

                upgradeSliderPercentage.text = Mathf.RoundToInt(upgradeSlider.value * 100) + "%";

                finishUpgradeAnim.AnimationName = null;
                finishUpgradeAnim.AnimationName = "Enhancement light effects";

                if (lobbyHUDScreen != null)
                {
                    LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;
                }

                UIScreenManager.Instance.Show("UpgradeSucessPanel");
                UpgradeSucessScreen upgradeSucessScreen = UIScreenManager.Instance.GetActiveScreen("UpgradeSucessPanel") as UpgradeSucessScreen;

                // The last end-level text becomes the previous one. On the first attempt no
                // earlier text exists, so the label starts with nothing shown.
                tempPrevUpgradeLevel = tempNextUpgradeLevel;

                //NORMAL SUCCESS WEAPON
                if (display_SuccOrFial[i] == 0 && inventoryType == 1)
                {
                    // Weapon success is chosen when the server marks the attempt 0 and the
                    // inventoryType field is 1.
                    SoundManager.Instance.PlaySFX("UpgradeSuccess");
                    upgradeSucessScreen.InitializeUpgradeSlot(true);

                    // The level text is read right after InitializeUpgradeSlot(true) has prepared
                    // the end slot for this attempt.
                    tempNextUpgradeLevel = upgradeSucessScreen.endProductSlot.UpgradeLevelLabel.text;

                    // Not awaited: the label shows the previous level and switches to the new one
                    // 1.2 seconds later while the animation continues.
                    StartCoroutine(SetUpgradeLevelDelay(upgradeSucessScreen.endProductSlot.UpgradeLevelLabel, tempPrevUpgradeLevel, tempNextUpgradeLevel, 1.2f));

                    upgradeSucessScreen.upgradeSlot.weaponContainer.gameObject.SetActive(true);
                    upgradeSucessScreen.upgradeSlot.weaponAttackMinValueLabel.text = beforeValueLabel.text;

                    upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);

                    upgradeSucessScreen.endProductSlot.weaponContainer.gameObject.SetActive(true);
                    // "?" hides the result until the light effect has finished. The real value is
                    // filled in right after the wait.
                    upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = "?";

                    yield return new WaitForSeconds(finishUpgradeAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);

                    //Separator
                    upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = afterValueLabel.text;
                    finishUpgradeAnim.AnimationName = null;
                    finishUpgradeAnim.gameObject.SetActive(false);

                    yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", true, false, 2f));

                    // The level goes up by one locally, and attack is replaced with the server's
                    // upgraded pair for this attempt.
                    upgradeSlotItem.WeaponItemData.itemUpgradeLevel++;
                    upgradeSlotItem.WeaponItemData.attackMinValue = display_upAtkMin[i];
                    upgradeSlotItem.WeaponItemData.attackMaxValue = display_upAtkMaxOrDef[i];

                    upgradeLevelLabel.text = "+" + upgradeSlotItem.WeaponItemData.itemUpgradeLevel.ToString();

                    // The next price is the server's price for the following step, reduced by 4%
                    // per level of the skill with skillID 104. For example, 5000 with skill level
                    // 2 gives 4600.
                    int totalprice = display_Price[i + 1];
                    int skillLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int pirce = Mathf.RoundToInt(totalprice - (skillLevel * 4 * 0.01f * totalprice));

                    goldValue.text = pirce.ToString();
                }
                //NORMAL SUCCESS ARMOR
                else if (display_SuccOrFial[i] == 0 && inventoryType == 2)
                {
                    SoundManager.Instance.PlaySFX("UpgradeSuccess");
                    upgradeSucessScreen.InitializeUpgradeSlot(true);

                    tempNextUpgradeLevel = upgradeSucessScreen.endProductSlot.UpgradeLevelLabel.text;

                    StartCoroutine(SetUpgradeLevelDelay(upgradeSucessScreen.endProductSlot.UpgradeLevelLabel, tempPrevUpgradeLevel, tempNextUpgradeLevel, 1.2f));

                    upgradeSucessScreen.upgradeSlot.armorContainer.gameObject.SetActive(true);
                    upgradeSucessScreen.upgradeSlot.armorDefValueLabel.text = beforeValueLabel.text;

                    upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);

                    upgradeSucessScreen.endProductSlot.armorContainer.gameObject.SetActive(true);
                    upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = "?";

                    yield return new WaitForSeconds(finishUpgradeAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);

                    //Separator
                    upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = afterValueLabel.text;

                    finishUpgradeAnim.AnimationName = null;
                    finishUpgradeAnim.gameObject.SetActive(false);

                    yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", true, false, 2f));

                    upgradeSlotItem.ArmorItemData.itemUpgradeLevel++;
                    upgradeSlotItem.ArmorItemData.defValue = display_upAtkMaxOrDef[i];

                    upgradeLevelLabel.text = "+" + upgradeSlotItem.ArmorItemData.itemUpgradeLevel.ToString();

                    int totalprice = display_Price[i + 1];
                    int skillLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
                    int pirce = Mathf.RoundToInt(totalprice - (skillLevel * 4 * 0.01f * totalprice));

                    goldValue.text = pirce.ToString();
                }
                //FAILED
                else
                {
                    // Failure is any attempt that is not marked 0, and also a 0 whose
                    // inventoryType is neither 1 nor 2. The item keeps its stats, and the result
                    // label falls back to the before value after the "?" pause.
                    SoundManager.Instance.PlaySFX("UpgradeFail");

                    upgradeSucessScreen.InitializeUpgradeSlot(false);

                    tempNextUpgradeLevel = upgradeSucessScreen.endProductSlot.UpgradeLevelLabel.text;

                    StartCoroutine(SetUpgradeLevelDelay(upgradeSucessScreen.endProductSlot.UpgradeLevelLabel, tempPrevUpgradeLevel, tempNextUpgradeLevel, 1.2f));

                    if (upgradeSlotItem.WeaponItemData != null)
                    {
                        upgradeSucessScreen.upgradeSlot.weaponContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.upgradeSlot.weaponAttackMinValueLabel.text = beforeValueLabel.text;

                        upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);

                        upgradeSucessScreen.endProductSlot.weaponContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = "?";
                    }
                    else if (upgradeSlotItem.ArmorItemData != null)
                    {
                        upgradeSucessScreen.upgradeSlot.armorContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.upgradeSlot.armorDefValueLabel.text = beforeValueLabel.text;

                        upgradeSucessScreen.endProductSlot.advanceArrowSpriteZero.gameObject.SetActive(true);

                        upgradeSucessScreen.endProductSlot.armorContainer.gameObject.SetActive(true);
                        upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = "?";
                    }

                    // The result stays "?" for the length of the light-effect animation before the
                    // unchanged value appears.
                    yield return new WaitForSeconds(finishUpgradeAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Enhancement light effects").duration);
                    if (upgradeSlotItem.WeaponItemData != null)
                    {
                        upgradeSucessScreen.endProductSlot.weaponAttackMinValueLabel.text = beforeValueLabel.text;
                    }
                    else if (upgradeSlotItem.ArmorItemData != null)
                    {
                        upgradeSucessScreen.endProductSlot.armorDefValueLabel.text = beforeValueLabel.text;
                    }

                    finishUpgradeAnim.AnimationName = null;
                    finishUpgradeAnim.gameObject.SetActive(false);

                    yield return StartCoroutine(upgradeSucessScreen.CompleteAnim("Enhancement light effects", false, false, 2f));
                }

                // The server consumes materials in slot order, so every attempt removes slot 0.
                // Its inventory grid entry is reset and its data cleared.
                if (upgradeSlotItem.WeaponItemData != null)
                {
                    if (inventorySystemScreen.InventorySlotList.Find((x) => x.WeaponItemData.itemID.Equals(MaterialSlotList[0].WeaponItemData.itemID)) != null)
                    {
                        inventorySystemScreen.InventorySlotList.Find((x) => x.WeaponItemData.itemID.Equals(MaterialSlotList[0].WeaponItemData.itemID)).InitializeDefaultSlot();
                    }

                    MaterialSlotList[0].WeaponItemData = null;
                }
                else
                {
                    if (inventorySystemScreen.InventorySlotList.Find((x) => x.ArmorItemData.itemID.Equals(MaterialSlotList[0].ArmorItemData.itemID)) != null)
                    {
                        inventorySystemScreen.InventorySlotList.Find((x) => x.ArmorItemData.itemID.Equals(MaterialSlotList[0].ArmorItemData.itemID)).InitializeDefaultSlot();
                    }

                    MaterialSlotList[0].ArmorItemData = null;
                }

                // Slot 0 is marked empty here. The shift loop below then fills it from slot 1 if
                // slot 1 holds an item.
                materialSlotList[0].MaterialSlotState = MaterialSlot.SlotState.EMPTY;
                MaterialSlotList[0].SlotIndex = -1;
                MaterialSlotList[0].ResetData();

                // Shifts the materials forward by one: each slot takes a clone of the next slot's
                // data and index, and a slot whose neighbour is empty is cleared. For example, A B
                // C _ _ becomes B C _ _ _ once A is used. Slot 4 has no neighbour and is always
                // cleared.
                for (int materialSlots = 0; materialSlots < 5; materialSlots++)
                {
                    if (upgradeSlotItem.WeaponItemData != null)
                    {
                        if (materialSlots + 1 < 5)
                        {
                            if (MaterialSlotList[materialSlots + 1].WeaponItemData == null)
                            {
                                MaterialSlotList[materialSlots].InitializeDefaultSlot(needClearData: true);
                                MaterialSlotList[materialSlots].WeaponItemData = null;
                                MaterialSlotList[materialSlots].ResetData();
                                MaterialSlotList[materialSlots].SlotIndex = -1;
                            }
                            else
                            {
                                // After the data is copied, the slot's sprite is rebuilt and it
                                // takes over its neighbour's inventory index, so it still points
                                // at the same inventory entry.
                                MaterialSlotList[materialSlots].WeaponItemData = ObjectCloner.Clone(MaterialSlotList[materialSlots + 1].WeaponItemData);

                                MaterialSlotList[materialSlots].InitializeMaterialSlotSprite();
                                MaterialSlotList[materialSlots].SlotIndex = MaterialSlotList[materialSlots + 1].SlotIndex;
                            }
                        }
                        else
                        {
                            MaterialSlotList[materialSlots].InitializeDefaultSlot(needClearData: true);
                            MaterialSlotList[materialSlots].WeaponItemData = null;
                            MaterialSlotList[materialSlots].ResetData();
                        }
                    }
                    else
                    {
                        if (materialSlots + 1 < 5)
                        {
                            if (MaterialSlotList[materialSlots + 1].ArmorItemData == null)
                            {
                                MaterialSlotList[materialSlots].InitializeDefaultSlot(needClearData: true);
                                MaterialSlotList[materialSlots].ArmorItemData = null;
                                MaterialSlotList[materialSlots].ResetData();
                                MaterialSlotList[materialSlots].SlotIndex = -1;
                            }
                            else
                            {
                                MaterialSlotList[materialSlots].ArmorItemData = ObjectCloner.Clone(MaterialSlotList[materialSlots + 1].ArmorItemData);

                                MaterialSlotList[materialSlots].InitializeMaterialSlotSprite();
                                MaterialSlotList[materialSlots].SlotIndex = MaterialSlotList[materialSlots + 1].SlotIndex;
                            }
                        }
                        else
                        {
                            MaterialSlotList[materialSlots].InitializeDefaultSlot(needClearData: true);
                            MaterialSlotList[materialSlots].ArmorItemData = null;
                            MaterialSlotList[materialSlots].ResetData();
                        }
                    }
                }

                // A short pause lets the shifted slots be seen before the next attempt.
                yield return new WaitForSeconds(0.3f);
                finishUpgradeAnim.gameObject.SetActive(false);
            }

            else if (display_isOkProc[i] == 0)//Need more Gold
            {
                // 0 means the server could not charge this attempt. The purchase prompt opens and
                // the remaining attempts are skipped.
                SoundManager.Instance.PlaySFX("Restrict");

                UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                DynamicYesNoConfirmationScreen yesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                yesNoConfirmationScreen.IsOpenGold = true;

                // Add Condition for Localization
                if (Localization.instance.currentLanguage == "Korean")
                    yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "You can exchange diamond to the gold");
                else
                    yesNoConfirmationScreen.InitializeMessage("Insufficient Gold.", "Do you wish to purchase more?");

                break;
            }

            else if (display_isOkProc[i] == 2)//REACH MAX UPGRADE
            {
                // 2 stops the loop only when the local level has reached the max. Otherwise this
                // attempt is skipped and the loop moves on.
                if (upgradeSlotItem.WeaponItemData != null)
                {
                    if (upgradeSlotItem.WeaponItemData.itemUpgradeLevel == upgradeSlotItem.WeaponItemData.itemMaxUpgradeLevel)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Equipment has already reached max upgrade level");

                        maxUpgrade = true;
                        break;
                    }
                }
                else
                {
                    if (upgradeSlotItem.ArmorItemData.itemUpgradeLevel == upgradeSlotItem.ArmorItemData.itemMaxUpgradeLevel)
                    {
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("Equipment has already reached max upgrade level");

                        maxUpgrade = true;
                        break;
                    }
                }
            }
        }

        // Runs after every exit from the loop, including the gold and max-level breaks.
        overlay2.gameObject.SetActive(false);

        upgradeSliderPercentage.text = "0%";
        upgradeSlider.value = 0;

        // As in SuccessionAnimation, equipped items are written back to the equipment handler and
        // stats are recalculated.
        if (upgradeSlotItem.WeaponItemData != null)
        {
            if (upgradeSlotItem.WeaponItemData.itemStatus == WeaponItem.ItemStatus.EQUIPPED)
            {
				GameStatsInfo stats = new GameStatsInfo();
                EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData = upgradeSlotItem.WeaponItemData;
                stats.UpdateStatsInfo(false);
            }
        }
        else
        {
            if (upgradeSlotItem.ArmorItemData.itemStatus == ArmorItem.ItemStatus.EQUIPPED)
            {
                if (upgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHIRT)
                {
                    EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData = upgradeSlotItem.ArmorItemData;
                }
                else if (upgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.GAUNTLET)
                {
                    EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData = upgradeSlotItem.ArmorItemData;
                }
                else if (upgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.PANTS)
                {
                    EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData = upgradeSlotItem.ArmorItemData;
                }
                else if(upgradeSlotItem.ArmorItemData.itemType == ArmorItem.ItemType.SHOES)
                {
                    EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData = upgradeSlotItem.ArmorItemData;
                }

                GameStatsInfo stats = new GameStatsInfo();
                stats.UpdateStatsInfo(false);
            }
        }

        // The tab is reloaded in upgrade mode with its first-load flag cleared, and this is
        // awaited before the preview is refreshed.
        SoundManager.Instance.PlaySFX("ButtonTap");
        if (upgradeSlotItem.WeaponItemData != null)
        {
            InventoryDataHandler.Instance.FirstLoadWeapon = false;
            yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(isForUpgrade: true, isArrowButton: false));
        }
        else
        {
            InventoryDataHandler.Instance.FirstLoadArmor = false;
            yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(isForUpgrade: true, isArrowButton: false));
        }

        // Rebuilds the preview from the upgraded item so the next level's values are shown.
        InitializeUpgradeSlot();

        // In the inventory-tutorial phase the tutorial panel is shown again at the end of the run.
        if (GameInformation.IsInventoryTutorialDone == false && GameInformation.IsUpgradeEquipmentTutorialDone == true)
        {
            //Reshow Upgrade Tutorial
            UIScreenManager.Instance.Show("TutorialPanel");
        }
        yield break;
    }

    /// <summary>
    /// Shows prevLevel on target, then replaces it with nextLevel after sec seconds.
    /// </summary>
    IEnumerator SetUpgradeLevelDelay(Text target, string prevLevel, string nextLevel, float sec)
    {
        target.text = prevLevel;

        yield return new WaitForSeconds(sec);

        target.text = nextLevel;
    }

    void InitializeUpgradeSlotAnim()
    {
    }

    /// <summary>
    /// Any click on the screen hides the timed hint before its three seconds are up.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        hintContainer2.gameObject.SetActive(false);
    }

    /// <summary>
    /// The base back handling always runs. Then, during the upgrade tutorial, this screen's own
    /// back logic runs only if the hand tutorial exists and allows going back.
    /// </summary>
    public override void OnBackButtonRun()
	{
		base.OnBackButtonRun();

		if(GameInformation.IsUpgradeEquipmentTutorialDone == false)
		{
			HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

			if (handTutorialScreen == null)
				return;
			
			if (handTutorialScreen.canBack == false)
				return;
		}
			
		OnBackButtonClick();
	}
}
