/*
 * Runs the post-stage reward screen: after a short delay it reveals each dropped item in the slot
 * with the same index in droppableItemList, loading its icon and grade background from asset
 * bundles. It then checks the free inventory slots, shows at most one warning dialog, and either
 * replays the stage automatically or shows the follow-up buttons and countdown. Update drives the
 * countdown and, once isReturningToLobby is set, loads the loading scene. The inventory and shop
 * buttons pause the countdown and hide the "new" badges, and CloseRun closes those panels and
 * shows the badges again. In a party, the master sends each choice as a Photon RPC, while a solo
 * player calls the local method directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class DropSystemScreen : ActiveScreen
{
    /// <summary>
    /// The aspect field below equals BASE_WIDTH / BASE_HEIGHT (1280 / 720 = 1.7777778).
    /// </summary>
    private const float BASE_WIDTH = 1280;
    private const float BASE_HEIGHT = 720;

    /// <summary>
    /// Length in seconds of both the countdown in Update and the party master's delayed return to
    /// the lobby.
    /// </summary>
    public const float MAX_TIMER = 10f;

    /// <summary>
    /// Counts down in Update, and goes back to MAX_TIMER when an inventory, skill, companion or
    /// shop panel opens, or when the lobby load starts.
    /// </summary>
    private float countdownTimer = MAX_TIMER;
    /// <summary>
    /// Baseline width-to-height ratio (16:9). ResizeSkeletonAnimation uses it to derive the
    /// treasure's Y scale.
    /// </summary>
    private float aspect = 1.7777778f;

    public GameObject                   treasure;

    [SerializeField]
    private GameObject                  back2;

    [SerializeField]
    private GameObject                  sparkle1;

    [SerializeField]
    private GameObject                  sparkle2;

    [SerializeField]
    private Text                        staminaValue;

    [SerializeField]
    private GridLayoutGroup             buttonContainer;

    [SerializeField]
    private Button                      itemInventoryButton;

    [SerializeField]
    private Button                      skillInventoryButton;

    [SerializeField]
    private Button                      companionInventoryButton;

    [SerializeField]
    private Button                      itemMallButton;
    
    [SerializeField]
    private GameObject                  newItem;

    [SerializeField]
    private GameObject                  newSkill;

    [SerializeField]
    private GameObject                  newCompanion;

    [SerializeField]
    private Text                        countdownLabel;

    [SerializeField]
    private Text                        PartyText;


    /// <summary>
    /// Serialized UI for one reward slot. Entry i shows DropSystem.Instance.DroppableItems[i], so
    /// the list needs at least as many entries as there are drops. starGradeList needs six images
    /// for a SIXSTAR drop.
    /// </summary>
    [System.Serializable]
    private struct DroppableItems
    {
        public GameObject               iconSlot;
        public Image                    iconSprite;
        public Image                    categorySprite;
        public List<Image>              starGradeList;
        public Text                     requiredLevelLabel;
        public GameObject               sparkle;
    };

    /// <summary>
    /// Set by Update when the countdown reaches zero. The same Update call reads it, clears it and
    /// loads the loading scene.
    /// </summary>
    private bool                        isReturningToLobby;
    /// <summary>
    /// Set at the end of Drop. Cleared when a panel opens or the lobby load starts, which stops the
    /// countdown.
    /// </summary>
    private bool                        isTimerActive;
    /// <summary>
    /// Set by Drop for weapon, armor, item and material drops, cleared by the item inventory
    /// button, and read by OpenNewAnimation to show the badge again.
    /// </summary>
    private bool                        isItemNew;
    /// <summary>
    /// Set by Drop for companion drops and cleared by the companion inventory button.
    /// </summary>
    private bool                        isCompanionNew;

    private UISlider                    slider;
    private GameObject                  labelParent;
    
    /// <summary>
    /// ReturnToLobby initializes it with this screen before running it.
    /// </summary>
    public ReturnToLobbyHandler         m_pReturnToLobbyHandler = new ReturnToLobbyHandler();


    public DropSystemScreen() { }
    
    /// <summary>
    /// The four free-slot counts must be set before Drop finishes revealing items. Drop reads the
    /// weapon, armor and companion counts to choose a warning and to decide on auto-replay.
    /// </summary>
    public int  weaponInventorySlotLeft;
    public int  armorInventorySlotLeft;
    public int  companionInventorySlotLeft;
    public int  itemInventorySlotLeft;

    [SerializeField]
    private List<DroppableItems> droppableItemList;
   
   


    public void ResizeSkeletonAnimation()
    {
		// Multiplies the 16:9 baseline by height/width. At 1280x720 the result is 1.7777778 *
		// 0.5625 = 1.0. At 2340x1080 it is 1.7777778 * 0.4615 ≈ 0.82, so the treasure is squashed
		// vertically on wider screens.
		float highScaleHeight = (float)(aspect * ((double)Screen.height / Screen.width));
		
		// aspect into X prespective skewed aspect
		//	result = difference between computed aspect and baseline aspect (height fit / vertical)
		// apply result to Y axis regardless of anything.
        treasure.transform.localScale = new Vector3(treasure.transform.localScale.x, highScaleHeight, treasure.transform.localScale.z);
    }

	/// <summary>
	/// Starts revealing the dropped item icons.
	/// </summary>
	public void InitializeDrop()
	{
        // The coroutine runs on this MonoBehaviour, so it stops if this object is deactivated or
        // destroyed.
        StartCoroutine(Drop());
	}

    public void OffSparkle()
    {
        // The loop bound is the number of drops, not the size of droppableItemList, so only the
        // sparkles of filled slots are toggled. The list must be at least that long.
        for (int j = 0; j < DropSystem.Instance.DroppableItems.Count; j++)
        {
            
            droppableItemList[j].sparkle.SetActive(false);
           
        }
    }

    public void OnSparkle()
    {
        for (int j = 0; j < DropSystem.Instance.DroppableItems.Count; j++)
        {
            droppableItemList[j].sparkle.SetActive(true);
        }
    }

	/// <summary>
	/// Reveals every dropped item icon one after another, each with its sparkle aura.
	/// </summary>
	private IEnumerator Drop()
    {

        // The 0.9 s wait comes before the first icon appears. StopCheerMusic adds the same 0.9 s
        // to one second per item.
        yield return new WaitForSeconds(0.9f);
        for (int i = 0; i < DropSystem.Instance.DroppableItems.Count; i++)
        {
             
            // assetType picks the bundle. 1 is weapon, 2 is armor (male or female bundle), 3 is
            // companion icon, 4 is item, 5 is material and 6 is currency. Types 1 to 3 prefix the
            // level with the localized "Lv." and types 4 to 6 show the bare number. Any other type
            // leaves the icon and label untouched.
            if (DropSystem.Instance.DroppableItems[i].assetType == 1)
            {
                droppableItemList[i].iconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, DropSystem.Instance.DroppableItems[i].dropName); //This is where we sprite the item we dropped and add to the pack.
                droppableItemList[i].iconSprite.color = Color.white;
                droppableItemList[i].requiredLevelLabel.text = Localization.Localize("Lv.") + " " + DropSystem.Instance.DroppableItems[i].requiredLevel.ToString();
                isItemNew = true;
                // Clearing the first-load flag for the category that got a new entry makes its
                // inventory treat its data as not yet loaded.
                InventoryDataHandler.Instance.FirstLoadWeapon = false;
            }
            else if (DropSystem.Instance.DroppableItems[i].assetType == 2)
            {
                // A CharacterPlayer of 0 selects the male armor bundle. Any other value selects
                // the female one.
                if(GameInformation.CharacterPlayer == 0)
                {
                    droppableItemList[i].iconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, DropSystem.Instance.DroppableItems[i].dropName);
                }
                else
                {
                    droppableItemList[i].iconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, DropSystem.Instance.DroppableItems[i].dropName);
                }
                
                droppableItemList[i].iconSprite.color = Color.white;
                droppableItemList[i].requiredLevelLabel.text = Localization.Localize("Lv.") + " " + DropSystem.Instance.DroppableItems[i].requiredLevel.ToString();
                isItemNew = true;
                InventoryDataHandler.Instance.FirstLoadArmor = false;
                InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
            }
            else if (DropSystem.Instance.DroppableItems[i].assetType == 3)
            {
                droppableItemList[i].iconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, DropSystem.Instance.DroppableItems[i].dropName);
                droppableItemList[i].iconSprite.color = Color.white;
                droppableItemList[i].requiredLevelLabel.text = Localization.Localize("Lv.") + " " + DropSystem.Instance.DroppableItems[i].requiredLevel.ToString();
                isCompanionNew = true;
                PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
            }
            else if (DropSystem.Instance.DroppableItems[i].assetType == 4)
            {
                droppableItemList[i].iconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, DropSystem.Instance.DroppableItems[i].dropName);
                droppableItemList[i].iconSprite.color = Color.white;
                droppableItemList[i].requiredLevelLabel.text = DropSystem.Instance.DroppableItems[i].requiredLevel.ToString();
                isItemNew = true;
                InventoryDataHandler.Instance.FirstLoadItem = false;
            }
            else if (DropSystem.Instance.DroppableItems[i].assetType == 5)
            {
                droppableItemList[i].iconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, DropSystem.Instance.DroppableItems[i].dropName);
                droppableItemList[i].iconSprite.color = Color.white;
                droppableItemList[i].requiredLevelLabel.text = DropSystem.Instance.DroppableItems[i].requiredLevel.ToString();
                isItemNew = true;
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
            }
            else if (DropSystem.Instance.DroppableItems[i].assetType == 6)
            {
                
                // Currency sets no "new" flag, so it never turns on a badge.
                droppableItemList[i].iconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion, DropSystem.Instance.DroppableItems[i].dropName);
                droppableItemList[i].iconSprite.color = Color.white;
                droppableItemList[i].requiredLevelLabel.text = DropSystem.Instance.DroppableItems[i].requiredLevel.ToString();
            }

            // Only weapons, armor and companions show stars and a grade background. Every other
            // type falls through to the "NORMAL" background.
            if (DropSystem.Instance.DroppableItems[i].assetType == 1 ||
                DropSystem.Instance.DroppableItems[i].assetType == 2 ||
                DropSystem.Instance.DroppableItems[i].assetType == 3)
            {
                // The defaults cover any grade not matched below, giving one star and the NORMAL
                // background.
                int grade = 1;
                string gradeName = "NORMAL";
                
                if (DropSystem.Instance.DroppableItems[i].dropGrade == DropItem.Grade.ONESTAR)
                {
                    grade = 1;
                    gradeName = "NORMAL";
                }
                else if (DropSystem.Instance.DroppableItems[i].dropGrade == DropItem.Grade.TWOSTAR)
                {
                    grade = 2;
                    gradeName = "ENHANCED";
                }
                else if (DropSystem.Instance.DroppableItems[i].dropGrade == DropItem.Grade.THREESTAR)
                {
                    grade = 3;
                    gradeName = "MAGICAL";
                }
                else if (DropSystem.Instance.DroppableItems[i].dropGrade == DropItem.Grade.FOURSTAR)
                {
                    grade = 4;
                    gradeName = "RARE";
                }
                else if (DropSystem.Instance.DroppableItems[i].dropGrade == DropItem.Grade.FIVESTAR)
                {
                    grade = 5;
                    gradeName = "EPIC";
                } 
                else if (DropSystem.Instance.DroppableItems[i].dropGrade == DropItem.Grade.SIXSTAR)
                    {
                    grade = 6;
                    gradeName = "LEGENDARY";
                }
         
                // Turns on the first "grade" star images. For example, FOURSTAR gives grade 4 and
                // enables indices 0 to 3. Stars are only switched on here, never off.
                for (int j = 0; j < grade; j++)
                {
                    droppableItemList[i].starGradeList[j].gameObject.SetActive(true);
                }
                
                droppableItemList[i].categorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, gradeName);
                droppableItemList[i].categorySprite.color = Color.white;
            }
            else
            {
                droppableItemList[i].categorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
                droppableItemList[i].categorySprite.color = Color.white;
            }


            // The sparkle is centred on the slot, scaled to 120 and drawn at sorting order 5. The
            // one-second wait then spaces out the reveals, so three drops take 0.9 + 3 = 3.9 s.
            droppableItemList[i].iconSlot.SetActive(true);
            droppableItemList[i].sparkle.transform.localPosition = new Vector3(0, 0, 0);
            droppableItemList[i].sparkle.transform.localScale = new Vector3(120, 120, 0);
            droppableItemList[i].sparkle.GetComponent<MeshRenderer>().sortingOrder = 5;
            yield return new WaitForSeconds(1.0f);
        }

        // Each warning block first checks whether a DynamicErrorPanel is already active. Once one
        // has been shown, the later blocks are skipped, so the earliest matching message wins.
        // Every warning also turns off auto-repeat, which blocks the auto-replay further down.
        if (weaponInventorySlotLeft == 0 || armorInventorySlotLeft == 0 )
        {
            // The panel is looked up again right after Show because its message can only be set on
            // the active instance.
            if(UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen == null)
            {
                OffSparkle();
                GameInformation.isAutoRepeat = false;
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
                dynamicErrorScreen.InitializeMessage("Inventory is full. Rewards cannot be received.");

                // In the Forest scene the dialog canvas is raised to order 6, one above the order
                // 5 given to the item sparkles.
                if (GameInformation.SceneName == "Forest")
                {
                    dynamicErrorScreen.GetComponent<Canvas>().sortingOrder = 6;
                }
            }
        }
	    else if (companionInventorySlotLeft == 0)
        {
            if(UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen == null)
            {
                OffSparkle();
                GameInformation.isAutoRepeat = false;
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen =  (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen); 
                dynamicErrorScreen.InitializeMessage("Companion Inventory is full. Reward Companion cannot be received.");

                if (GameInformation.SceneName == "Forest")
                {
                    dynamicErrorScreen.GetComponent<Canvas>().sortingOrder = 6;
                }
            }
        }

        // This message is used only when equipment and companion space are both low. For example,
        // with weapon 3 and companion 2 free slots it is shown, and the equipment-only and
        // companion-only blocks below find the panel already active.
        if(weaponInventorySlotLeft < 4 || armorInventorySlotLeft < 4)
        {
            if(companionInventorySlotLeft < 4)
            {
                if(UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen == null)
                {
                    OffSparkle();
                    GameInformation.isAutoRepeat = false;
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen =  (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen); 
                    dynamicErrorScreen.InitializeMessage("Your companion and equipment inventory has less than 4 spaces left. Please free up space to make room for new companions.");

                    if (GameInformation.SceneName == "Forest")
                    {
                        dynamicErrorScreen.GetComponent<Canvas>().sortingOrder = 6;
                    }
                }
            }
        }

        if (armorInventorySlotLeft < 4 || weaponInventorySlotLeft < 4)
        {
            if(UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen == null)
                {
                OffSparkle();
                GameInformation.isAutoRepeat = false;
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen dynamicErrorScreen =  (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen); 
                if (weaponInventorySlotLeft < 4)
                {
                    dynamicErrorScreen.InitializeMessage("무기구 가방에 공간이 부족합니다.");
                }

                if (armorInventorySlotLeft < 4)
                {
                    dynamicErrorScreen.InitializeMessage("방어구 가방에 공간이 부족합니다.");
                }

                if (GameInformation.SceneName == "Forest")
                {
                    dynamicErrorScreen.GetComponent<Canvas>().sortingOrder = 6;
                }
            }
        }
        
        // Reached when only companion space is low, for example companion 3 with weapon and armor
        // 10 each, since the two blocks above need low equipment space.
        if (companionInventorySlotLeft < 4 && UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen == null)
        {
            OffSparkle();
            GameInformation.isAutoRepeat = false;
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen dynamicErrorScreen = (UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen);
            dynamicErrorScreen.InitializeMessage("Your companion inventory has less than 4 spaces left. Please free up space to make room for new companions.");

            if (GameInformation.SceneName == "Forest")
            {
                dynamicErrorScreen.GetComponent<Canvas>().sortingOrder = 6;
            }
        }

        // Auto-replay needs at least 4 free slots in all three inventories. It also needs
        // auto-repeat to still be on, and each warning above turns it off. On replay the result
        // buttons are never shown.
        if (weaponInventorySlotLeft > 3 && 
            armorInventorySlotLeft > 3 && companionInventorySlotLeft > 3 && 
            GameInformation.isAutoRepeat == true)
        {
            OnReplayButtonClick();
            yield break;
        }

        // The replay button is disabled only when stamina is short even after adding stardust. For
        // example, with stamina 3, required 5 and stardust 1: 3 < 5 and 4 < 5, so it is disabled.
        // With stardust 2, 5 < 5 is false and it stays enabled.
        if (GameInformation.PlayerStamina < GameInformation.PlayerRequiredStamina && GameInformation.PlayerStardust + GameInformation.PlayerStamina < GameInformation.PlayerRequiredStamina)
        {
            staminaValue.transform.parent.GetComponent<Button>().interactable = false;
        }

        // The parent of this label carries the Button disabled above.
        staminaValue.text = "(" + GameInformation.PlayerRequiredStamina + ")";

        buttonContainer.gameObject.SetActive(true);
        // Every fifteenth stage takes this branch. For example, StageAvailable 14 gives (14 + 1) %
        // 15 == 0. The first three buttons are dimmed to 40% alpha and disabled, and the end of
        // this method returns to the lobby after 2 seconds.
        if ((GameInformation.StageAvailable + 1) % 15 == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                buttonContainer.gameObject.transform.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
                buttonContainer.gameObject.transform.GetChild(i).GetComponent<Button>().enabled = false;
            }
        }

        // A non-empty member list means a party. Ordinary members see the first three buttons
        // dimmed, and their click handlers return early for E_NORMAL anyway. The master schedules
        // the return to the lobby after MAX_TIMER seconds and broadcasts the countdown.
        if (GameInformation.partyMembersName.Count > 0)
        {

            if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL)
            {
                buttonContainer.gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
                buttonContainer.gameObject.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
                buttonContainer.gameObject.transform.GetChild(2).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f);
            }
            else if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            {
                Invoke("OnClickReturnToLobby", DropSystemScreen.MAX_TIMER);
                StartCoroutine(PartyCountDown());
            }
        }

        // Showing the buttons and setting isTimerActive lets Update start counting down, but only
        // while the forest tutorial flag is still false.
        countdownLabel.gameObject.SetActive(true);
        isTimerActive = true;

        // The inventory and shop buttons are shown only when playing solo. Their handlers also
        // refuse to act while in a Photon room.
        if (GameInformation.partyMembersName.Count == 0)
        {
            itemInventoryButton.gameObject.SetActive(true);
            skillInventoryButton.gameObject.SetActive(true);
            companionInventoryButton.gameObject.SetActive(true);
            itemMallButton.gameObject.SetActive(true);
        }

        if (!GameInformation.IsCompanionEquipTutorialDone && GameInformation.ChangeStageAvail == 1)
        {
            UIScreenManager.Instance.Show("HandTutorialPanel", string.Empty, -1);
            (UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen).ForestSixthPosition();
        }

        // In the Forest scene the badges use order 6 so they draw above the order-5 sparkles.
        if (isItemNew)
        {
            newItem.SetActive(true);
            if (GameInformation.SceneName == "Forest")
            {
                newItem.GetComponent<MeshRenderer>().sortingOrder = 6;
            }
        }

        if (isCompanionNew)
        {
            newCompanion.SetActive(true);
            if (GameInformation.SceneName == "Forest")
            {
                newCompanion.GetComponent<MeshRenderer>().sortingOrder = 6;
            }
        }

        if (GeneratorParent.forestGenerator.isNewSkill)
        {
            newSkill.SetActive(true);
            if (GameInformation.SceneName == "Forest")
            {
                newSkill.GetComponent<MeshRenderer>().sortingOrder = 6;
            }
        }

        if ((GameInformation.StageAvailable + 1) % 15 == 0)
        {
            // Gives the player two seconds to see the rewards before the forced return on every
            // fifteenth stage.
            yield return new WaitForSeconds(2);
            OnClickReturnToLobby();
            yield break;
        }
    }


    private IEnumerator ShowSparkle()
    {
        // Shows the background and both sparkles about 0.87 s after Show, just before Drop reveals
        // its first icon at 0.9 s.
        yield return new WaitForSeconds(0.8667f);

        back2.SetActive(true);
        sparkle1.SetActive(true);
        sparkle2.SetActive(true);
    }

    /// <summary>
    /// The flags must be set before base.Show so it opens the screen as a modal that leaves sibling
    /// screens interactable.
    /// </summary>
    public override void Show()
    {
        isModal = true;
        isSiblingsInteractable = true;
        isRootScreen = false;
        base.Show();
        ResizeSkeletonAnimation();

        // Plays the treasure, cheer and result music sounds from the pooled audio sources.
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("TreasureBox");
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("CrowdCheer");
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("BGMDropResult");
        StartCoroutine(ShowSparkle());

        // Tints the first child's image black at 20% alpha, when that child has an Image.
        if(transform.GetChild(0).GetComponent<Image>() != null)
            transform.GetChild(0).GetComponent<Image>().color = new Color(0,0,0,0.2f);

        PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
    }



    private IEnumerator StopCheerMusic()
    {
        // Waits one second per drop plus 0.9 s, the same time Drop takes to reveal all items, then
        // stops the cheer sound.
        yield return new WaitForSeconds(DropSystem.Instance.DroppableItems.Count + 0.9f);
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.StopItem("CrowdCheer");
    }
    
    private IEnumerator PartyCountDown()
    {

        // Sends 10 down to 1, one second apart, to every client. Each RPC carries the number of
        // seconds left.
        for(int i = 10; i > 0; i--)
        {
            GameInformation.MyPhotonView.RPC("PartyCountDownTextRPC", PhotonTargets.All, i);
            yield return new WaitForSeconds(1);
        }
        
        
    }

    /// <summary>
    /// Shows the party countdown text, built from nCount and a fixed suffix.
    /// </summary>
    public void PartyCountDownNumber(int nCount)
    {

        PartyText.gameObject.SetActive(true);
        PartyText.text = nCount.ToString() + "초 뒤, 로비로 이동합니다";

    }

    /// <summary>
    /// Left empty so the back action has no effect on this screen.
    /// </summary>
    public override void OnBack()
    {
        //	do nothing! just return empty.
    }

    private void Update()
	{

		// default
		if(isTimerActive == true && GameInformation.IsForestTutorialDones == false && buttonContainer.gameObject.activeSelf == true)
		{
            if (countdownTimer > 0 && isReturningToLobby == false)
            {
                countdownTimer -= Time.deltaTime;
                // Rounds up so the label never reads 0 while time remains. A remaining 9.2 s shows
                // 10, and 0.3 s shows 1.
                int seconds = Mathf.CeilToInt(countdownTimer);
                countdownLabel.text = Localization.Localize("Returning to Village in") + " " + seconds + " " + Localization.Localize("seconds");

                if (countdownTimer <= 0)
                {
                    // Reaching zero marks the forest tutorial done and starts its achievement
                    // notification. The block below acts on the flag in this same frame.
                    isReturningToLobby = true;
                    
                    if(GameInformation.IsForestTutorialDones == false)
                    {
                       GameInformation.IsForestTutorialDones = true;
                       StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(2, false)); 
                    }

                    
                }
            }
		}

		// returning to Lobby
		if (isReturningToLobby)
		{
			// The state is reset before LoadLevel so the countdown cannot start again while the
			// scene changes.
			isReturningToLobby = false;
			countdownTimer = MAX_TIMER;
			isTimerActive = false;
			GameInformation.ToLobby = true;
            ChatUI.isToLarge = true;
            ChatUI.chatUi.tabChannel = 1;
			// Uses Unity's legacy scene-loading API to go to the loading scene.
			Application.LoadLevel("LoadingScreen");
		}
    }

    public void OnReplayButtonClick()
    {
        // Ignored until the forest tutorial is done. The button sound plays only after that check,
        // so a tap is silent while the replay is blocked.
        if(GameInformation.IsForestTutorialDones == false)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);

        // Party members who are not the master cannot replay. Only the master or a solo player
        // continues.
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL)
            return;

        GameInformation.ChangeToScene(GameInformation.EToScene.FOREST);

        // The master sends a buffered RPC to all clients, so late joiners get it too. A solo
        // player restarts directly.
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            GameInformation.MyPhotonView.RPC("StageReStartRPC", PhotonTargets.AllBuffered);
        else
            StageRestart();
    }

    public void StageRestart()
    {
        if (GameInformation.OnReplayButtonClick == false)
        {
            // Sets the global replay flag before the world-map start runs.
            GameInformation.OnReplayButtonClick = true;
        }

        // Adds a new WorldMapStartScreen component to this object on each call and runs its start
        // routine.
        var wms = gameObject.AddComponent<WorldMapStartScreen>();
        wms.WorldMapStartFunction();
    }

    public void OnClickReturnVillageButton()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);
        GeneratorParent.forestGenerator.OnClickReturnVillageAction();
    }

    public void OnClickReturnWorldMapButton()
    {
        if(GameInformation.IsForestTutorialDones == false)
        {
            return;
        }
        
        // Party members who are not the master cannot leave for the world map, and nobody can
        // while the weapon slot is empty.
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL)
            return;
        
        if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus ==  EquipmentSlot.SlotStatus.EMPTY)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);

        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            // Builds the room name by appending the channel and party ID. For example, channel 2
            // and party 37 give "PartyRoom:237". It renames the current room and sends the name to
            // all clients.
            string roomName = "PartyRoom:" + GameInformation.currentChannel + GameInformation.PartyID;
            PhotonNetwork.room.Name = roomName;
            GameInformation.MyPhotonView.RPC("ReturnToWorldMapRPC", PhotonTargets.AllBuffered, roomName);
        }
        else
        {
            // Solo path: closes the chat box and resets the forest before returning to the world
            // map.
            ChatUI.chatUi.OpenChatBox = false;
            GeneratorParent.forestGenerator.ResetObject();
            GeneratorParent.forestGenerator.OnClickReturnWorldMapAction();
        }
    }

    public void OnClickNextStageButton()
    {
        if(GameInformation.IsForestTutorialDones == false)
        {
            return;
        }
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_NORMAL)
            return;

        // Same guards as the world-map button: the tutorial must be done, the player must not be
        // an ordinary party member, and a weapon must be equipped.
        if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus ==  EquipmentSlot.SlotStatus.EMPTY)
        {
            return;
        }
        
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);
        
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            GameInformation.MyPhotonView.RPC("NextToStageRPC", PhotonTargets.AllBuffered);
        else
            NextToStage();
    }

    public void NextToStage()
    {
        ChatUI.chatUi.OpenChatBox = false;
        GameInformation.ToForest = false;
        GameInformation.ToWorldMap = true;

        // Advances to the next stage and raises TempStageNumber to at least the new stage. For
        // example, StageAvailable 4 with TempStageNumber 4 gives 5 and 5, while TempStageNumber 7
        // stays 7.
        GameInformation.StageAvailable++;
        if(GameInformation.TempStageNumber <= GameInformation.StageAvailable)
        {
            GameInformation.TempStageNumber = GameInformation.StageAvailable;
        }

        GameInformation.fromCollection = true;


        // The scene change is left to the forest stage-clear loader's delay coroutine.
        StartCoroutine(GeneratorParent.forestGenerator.m_pForestStageClear.LoadingScreenDelay());
    }

    public void OnClickReturnToLobby()
    {

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        // Also the target of the master's Invoke in Drop and of the fifteenth-stage return. The
        // master broadcasts it as a buffered RPC, and every other player returns locally.
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            GameInformation.MyPhotonView.RPC("ReturnToLobbyRPC", PhotonTargets.AllBuffered);
        else
            ReturnToLobby();
    }

    public bool GetIsReturningToLobby()
    {
        return isReturningToLobby;
    }

    public float GetCountdownTimer()
    {
        return countdownTimer;
    }

    public bool GetIsTimerActive()
    {
        return isTimerActive;
    }

    public void ReturnToLobby()
    {
        // Runs the return handler with this screen and resets the forest objects before the
        // delayed scene load starts.
        GameInformation.partyTransData = true;
        m_pReturnToLobbyHandler.Init(this);
        m_pReturnToLobbyHandler.Run();

        GeneratorParent.forestGenerator.ResetObject();

        StartCoroutine(LoadingScreenDelay());
        
    }

    private IEnumerator LoadingScreenDelay()
    {
        // Hides the treasure and leaves the Photon room, then waits 0.1 s before loading the
        // loading scene.
        treasure.SetActive(false);
        PhotonNetwork.networkingPeer.OpLeave();
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel("LoadingScreen");
    }

    //open the item inventory.
    public void OnClickItemInventoryButton()
    {
        // Inventory panels open only after the tutorial and only outside a Photon room, which
        // keeps them out of party play.
        if (GameInformation.IsForestTutorialDones == false)
        {
            return;
        }

        if(PhotonNetwork.inRoom)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
        // Opening a panel resets and stops the countdown, so the screen cannot leave for the lobby
        // while the panel is open.
        countdownTimer = MAX_TIMER;
        isTimerActive = false;
        countdownLabel.gameObject.SetActive(false);
        isItemNew = false;
        OffSparkle();

        // After a sale, clearing the weapon or accessory first-load flag makes the inventory treat
        // its data as not yet loaded. The sale flags are then reset so this happens once per sale.
        if(AchievementNotification.achievementNotification.isSoldWeapon == true)
        {
            InventoryDataHandler.Instance.FirstLoadWeapon = false;
            AchievementNotification.achievementNotification.isSoldWeapon = false;
        }

        if(AchievementNotification.achievementNotification.isSoldAccessory == true)
        {
            InventoryDataHandler.Instance.FirstLoadAccessory = false;
            AchievementNotification.achievementNotification.isSoldAccessory = false;
        }

        CloseNewAnimation();
        // Adds a LobbyHUDScreen component to this object and runs its inventory coroutine on this
        // screen.
        var lhs = gameObject.AddComponent(typeof(LobbyHUDScreen)) as LobbyHUDScreen;
        StartCoroutine(lhs.ShowInventoryPanel());
    }

    //open the Skills inventory.
    public void OnClickSkillInventoryButton()
    {
        if (GameInformation.IsForestTutorialDones == false)
        {
            return;
        }

        if(PhotonNetwork.inRoom)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
        countdownTimer = MAX_TIMER;
        isTimerActive = false;
        countdownLabel.gameObject.SetActive(false);
        GeneratorParent.forestGenerator.isNewSkill = false;
        OffSparkle();

        // The first visit loads the player's skills through a LobbyHUDScreen coroutine and sets
        // the flag. Later visits only show the already-built panel.
        if (SkillsDataHandler.Instance.IsFirstLoadSkillsInventory == false)
        {
            var lhs = gameObject.AddComponent(typeof(LobbyHUDScreen)) as LobbyHUDScreen;
            StartCoroutine(lhs.Load_Init_Player_Skills_Info());
            SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = true;
        }
        else
        {
            UIScreenManager.Instance.Show("SkillsPanel", string.Empty, -1);
        }

        CloseNewAnimation();
    }

    //open the companion inventory.
    public void OnClickCompanionInventory()
    {
        if (GameInformation.IsForestTutorialDones == false)
        {
            return;
        }

        if(PhotonNetwork.inRoom)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
        countdownTimer = MAX_TIMER;
        isTimerActive = false;
        countdownLabel.gameObject.SetActive(false);
        isCompanionNew = false;
        OffSparkle();
        // Show sets IsFirstLoadPetInventory to false, so the load path through LobbyHUDScreen is
        // taken unless other code has set the flag to true since then.
        if (PetInventoryDataHandler.Instance.IsFirstLoadPetInventory == false)
        {
            var lhs = gameObject.AddComponent(typeof(LobbyHUDScreen)) as LobbyHUDScreen;
            StartCoroutine(lhs.ShowCompanionInventory());
        }
        else
        {
            UIScreenManager.Instance.Show("CompanionPVEEquipPanel", string.Empty, -1);
            UIScreenManager.Instance.Show("CompanionInventoryPanel", string.Empty, -1);
            UIScreenManager.Instance.Show("BackPanel", string.Empty, -1);
        }

        CloseNewAnimation();
    }

    public void OnClickItemMall()
    {
        if (GameInformation.IsForestTutorialDones == false)
        {
            return;
        }
        if(PhotonNetwork.inRoom)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        OffSparkle();

        UIScreenManager.Instance.Show("ShopWelcomePanel", string.Empty, -1);
        UIScreenManager.Instance.Show("BackPanel", string.Empty, -1);

        // Unlike the inventory buttons, the shop shows no loading window and keeps isItemNew and
        // isCompanionNew. OpenNewAnimation can therefore bring the badges back after the shop
        // closes.
        countdownTimer = MAX_TIMER;
        isTimerActive = false;
        countdownLabel.gameObject.SetActive(false);
        CloseNewAnimation();
    }

    //When the Inventories are return. 
    //New icon will reappear.
    public void OpenNewAnimation()
    {
        // A badge comes back only while its flag is still set. Opening the matching panel clears
        // the flag, so that badge stays hidden afterwards.
        if(isItemNew)
        {
            newItem.gameObject.SetActive(true);
        }

        if(isCompanionNew)
        {
            newCompanion.gameObject.SetActive(true);
        }

        if (GeneratorParent.forestGenerator.isNewSkill)
        {
             newSkill.gameObject.SetActive(true);
        }
    }

    //Close the animation firstly before open another panel.
    private void CloseNewAnimation()
    {
        // All three badges are hidden together, whichever panel is opening.
        newItem.gameObject.SetActive(false);
        newCompanion.gameObject.SetActive(false);
        newSkill.gameObject.SetActive(false);
    }

    public override void CloseRun()
    {

        //if in the inventory.
        if (UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen != null)
        {
            // The item detail window belongs to the inventory, so it is closed first when it is
            // open.
            if (UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") != null)
            {
                UIScreenManager.Instance.ForceHide("ItemDetailWindowPanel");
            }

            UIScreenManager.Instance.ForceHide("InventorySystemPanel");
            UIScreenManager.Instance.ForceHide("EquipmentPanel");
            UIScreenManager.Instance.ForceHide("BackPanel");
            OpenNewAnimation();
        }
        else if (UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel") as CompanionPVEEquipScreen != null)
        {
            UIScreenManager.Instance.ForceHide("CompanionPVEEquipPanel");
            UIScreenManager.Instance.ForceHide("CompanionInventoryPanel");
            UIScreenManager.Instance.ForceHide("BackPanel");
            OpenNewAnimation();
        }
        else if (UIScreenManager.Instance.GetActiveScreen("ShopWelcomePanel") as ShopWelcomeScreen != null)
        {
            UIScreenManager.Instance.ForceHide("ShopWelcomePanel");
            UIScreenManager.Instance.ForceHide("BackPanel");
            OpenNewAnimation();
        }
        else
        {
            // Only this branch turns the sparkles back on, since the panel branches keep the drop
            // screen open.
            OnSparkle();
            OpenNewAnimation();
            base.CloseRun();
        }
    }

}
