/*
 * Runs a modal screen where the player picks one reward. Initialize clears the three slots and,
 * for evolution stones, fills them with a 10-unit offer spread over two pages of three stones.
 * Clicking a slot records the pick through OnSlotClick and reveals the claim button. The arrow
 * buttons turn the page by rewriting the same three slot objects. Claiming returns to the page
 * where the pick was made, then posts the choice to the server through one of two request paths.
 * After a claim, the obtain screen shows the reward, the materials tab reloads, and the windows
 * close.
 */
using System.Collections;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class RewardSelectScreen : ActiveScreen
{
    /// <summary>
    /// SelectRewardSlot.Initialize uses each icon string both as the sprite name in the material
    /// bundle and as the localization key, so it must match both.
    /// </summary>
    public const string FIGHTER_EVOLUTION_STONE_ICON_STRING = "Fighter Evolution Stone";
    public const string MAGE_EVOLUTION_STONE_ICON_STRING = "Mage Evolution Stone";
    public const string ARCHER_EVOLUTION_STONE_ICON_STRING = "Archer Evolution Stone";
    public const string ASSASSIN_EVOLUTION_STONE_ICON_STRING = "Assassin Evolution Stone";
    public const string SUPPORT_EVOLUTION_STONE_ICON_STRING = "Support Evolution Stone";
    public const string TANK_EVOLUTION_STONE_ICON_STRING = "Tank Evolution Stone";

    //테이블 변경의 경우 materialtemplate_.csv 파일 수정해볼것.

    public const string FIGHTER_EVOLUTION_STONE_ID = "269";
    /// <summary>
    /// These IDs, like the fighter one above, stay strings here. SelectRewardSlot.Initialize parses
    /// them to int, and the chosen one is posted as selstoneid.
    /// </summary>
    public const string MAGE_EVOLUTION_STONE_ID = "314";
    public const string ARCHER_EVOLUTION_STONE_ID = "342";
    public const string ASSASSIN_EVOLUTION_STONE_ID = "341";
    public const string SUPPORT_EVOLUTION_STONE_ID = "316";
    public const string TANK_EVOLUTION_STONE_ID = "315";

    //Inspector Elements
    [Space(10)]
    [Header("RewardSlot")]
    [SerializeField]
    private SelectRewardSlot rewardSlot1;

    /// <summary>
    /// The three slot components are reused for every page. PageSetting overwrites their contents
    /// instead of swapping objects.
    /// </summary>
    [SerializeField]
    private SelectRewardSlot rewardSlot2;

    [SerializeField]
    private SelectRewardSlot rewardSlot3;

    /// <summary>
    /// This is the only reward type handled here. When it is false, Initialize sets no amount, and
    /// neither PageSetting nor the arrow buttons fill any slot.
    /// </summary>
    [Space(10)]
    [Header("Reward Type")]
    [SerializeField]
    private bool isEvolutionStone;

    /// <summary>
    /// -1 means nothing has been picked yet. OnSlotClick sets it to the clicked slot's index, 0 to
    /// 2.
    /// </summary>
    [Space(10)]
    [SerializeField]
    private int currentSlotIndex;

    /// <summary>
    /// Page 1 holds the fighter, mage and archer stones, and page 2 the assassin, support and tank
    /// stones. The arrow handlers wrap the page within 1..2.
    /// </summary>
    [SerializeField]
    private int currentSlotPage;

    /// <summary>
    /// This is the selection highlight. SelectRewardSlot.OnSlotClick reparents it under the clicked
    /// slot, and PageSetting shows it only on the page where the pick was made.
    /// </summary>
    [SerializeField]
    private GameObject choiceAnimationPrefab;

    /// <summary>
    /// The older request path sets this when the server answers with a non-zero status. While it is
    /// set, the obtain screen stays closed.
    /// </summary>
    [SerializeField]
    private bool isError = false;

    /// <summary>
    /// This is the expected count per slot, 10 for evolution stones. Both request paths refuse a
    /// claim whose slot amount differs.
    /// </summary>
    private int rewardAmt;

    /// <summary>
    /// This is the page that was current when the last slot was clicked. It is 0 until the first
    /// click, so PageSetting keeps the highlight hidden before any pick.
    /// </summary>
    private int tmpPage;

    /// <summary>
    /// This holds a reference to the clicked slot component, not a copy of its data. Paging away
    /// changes what it holds until OnClaimButtonClick pages back.
    /// </summary>
    private SelectRewardSlot currentSlot;

    /// <summary>
    /// Initialize looks up the child named ClaimButton, so Initialize must run before OnSlotClick
    /// uses this.
    /// </summary>
    private GameObject claimButton;

    //Property

    public bool IsEvolutionStone
    {
        get
        {
            return isEvolutionStone;
        }
        set
        {
            isEvolutionStone = value;
        }
    }

    public SelectRewardSlot RewardSlot1
    {
        get
        {
            return rewardSlot1;
        }
        set
        {
            rewardSlot1 = value;
        }
    }

    public SelectRewardSlot RewardSlot2
    {
        get
        {
            return rewardSlot2;
        }
        set
        {
            rewardSlot2 = value;
        }
    }

    public SelectRewardSlot RewardSlot3
    {
        get
        {
            return rewardSlot3;
        }
        set
        {
            rewardSlot3 = value;
        }
    }

    public GameObject ChoiceAnimationPrefab
    {
        get
        {
            return choiceAnimationPrefab;
        }
    }

    public int CurrentSlotIndex
    {
        get
        {
            return currentSlotIndex;
        }
        set
        {
            currentSlotIndex = value;
        }
    }

    public int CurrentSlotPage
    {
        get
        {
            return currentSlotPage;
        }
        set
        {
            currentSlotPage = value;
        }
    }

    /// <summary>
    /// Selection state is reset before ResetAllSlot and PageSetting, so a reopened screen starts on
    /// page 1 with no highlight and a hidden claim button.
    /// </summary>
    public void Initialize()
    {
        EquipmentScreen equipmentScreen = (EquipmentScreen)UIScreenManager.Instance.GetActiveScreen("EquipmentPanel");
        if (equipmentScreen != null)
        {
            equipmentScreen.HidePlayer();
        }

        CurrentSlotIndex = -1;
        CurrentSlotPage = 1;
        ChoiceAnimationPrefab.SetActive(false);

        claimButton = this.transform.Find("ClaimButton").gameObject;
        claimButton.SetActive(false);

        ResetAllSlot();

        if (isEvolutionStone)
        {
            // Example: with 10 here, every slot label reads "X 10", and both request paths accept
            // only a slot whose amount is 10.
            int rewardAmt = 10;
            this.rewardAmt = rewardAmt;
            PageSetting();
            return;
        }
    }

    public void ResetAllSlot()
    {
        rewardSlot1.ResetSlot();
        rewardSlot2.ResetSlot();
        rewardSlot3.ResetSlot();
    }

    public override void Show()
    {
        isModal = true;
        base.Show();
    }

    public override void OnBack()
    {
        UIScreenManager.Instance.ForceHide("RewardSelectPanel");
    }

    public void OnClaimButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0, 1f, -1f);

        // currentSlot is one of the reused slot objects. If the player paged away after picking,
        // its item was overwritten, so returning to tmpPage and rebuilding restores the picked
        // stone before the request reads ItemID.
        if (tmpPage != CurrentSlotPage)
        {
            CurrentSlotPage = tmpPage;
            PageSetting();
        }

        // The coroutine runs up to its first yield before the loading panel is shown.
        StartCoroutine(GetSelectedReward());
        UIScreenManager.Instance.Show("LoadingWindowPanel2");
    }

    public void PageSetting()
    {
        // The highlight is visible only on the page where the pick was made, because it sits on a
        // slot object that other pages refill.
        if (tmpPage != CurrentSlotPage)
            ChoiceAnimationPrefab.SetActive(false);
        else
            ChoiceAnimationPrefab.SetActive(true);

        int slotItemIndex = (currentSlotPage - 1) * 3;

        // Other page numbers fill nothing.
        if (currentSlotPage == 1)
        {
            if (isEvolutionStone)
            {
                // Slot indices 0 to 2 are fixed per position, so the same index means a different
                // stone on each page. It takes both the page and the index to identify the pick.
                RewardSlot1.Initialize(0, FIGHTER_EVOLUTION_STONE_ID, FIGHTER_EVOLUTION_STONE_ICON_STRING, rewardAmt);
                RewardSlot2.Initialize(1, MAGE_EVOLUTION_STONE_ID, MAGE_EVOLUTION_STONE_ICON_STRING, rewardAmt);
                RewardSlot3.Initialize(2, ARCHER_EVOLUTION_STONE_ID, ARCHER_EVOLUTION_STONE_ICON_STRING, rewardAmt);
            }
        }
        else if (currentSlotPage == 2)
        {
            if (isEvolutionStone)
            {
                RewardSlot1.Initialize(0, ASSASSIN_EVOLUTION_STONE_ID, ASSASSIN_EVOLUTION_STONE_ICON_STRING, rewardAmt);
                RewardSlot2.Initialize(1, SUPPORT_EVOLUTION_STONE_ID, SUPPORT_EVOLUTION_STONE_ICON_STRING, rewardAmt);
                RewardSlot3.Initialize(2, TANK_EVOLUTION_STONE_ID, TANK_EVOLUTION_STONE_ICON_STRING, rewardAmt);
            }
        }
    }

    public void OnRightButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0, 1f, -1f);

        // Paging applies only to evolution stones. For any other reward type, the click just plays
        // the sound.
        if (isEvolutionStone == true)
        {
            // Example: page 2 plus one gives 3, which wraps to 1.
            currentSlotPage++;

            if (currentSlotPage > 2)
            {
                currentSlotPage = 1;
            }

            PageSetting();
        }
    }

    public void OnLeftButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0, 1f, -1f);

        if (isEvolutionStone == true)
        {
            // Example: page 1 minus one gives 0, which wraps to 2.
            currentSlotPage--;

            if (currentSlotPage < 1)
            {
                currentSlotPage = 2;
            }

            PageSetting();
        }
    }

    /// <summary>
    /// ~_Called From SelectRewardSlot_~
    /// </summary>
    public void OnSlotClick(SelectRewardSlot selectedSlot)
    {
        // The page is remembered so that OnClaimButtonClick and PageSetting can tell whether the
        // player has paged away since picking.
        tmpPage = CurrentSlotPage;
        currentSlotIndex = selectedSlot.SlotIndex;

        currentSlot = selectedSlot;

        // Claiming becomes possible only after a pick. Initialize hides the button again.
        claimButton.SetActive(true);
    }

    public IEnumerator GetSelectedReward()
    {
        // This chooses the request protocol: the uuid-based JSON endpoint when LocalServer is set,
        // otherwise the hash-signed text endpoint.
        if (ReadOnlyValue.LocalServer)
            yield return StartCoroutine(renew_GetSelectedReward());
        else
            yield return StartCoroutine(OLD_GetSelectedReward());
    }

    IEnumerator renew_GetSelectedReward()
    {
        // A mismatched amount stops the claim before any request is made. This screen closes and a
        // generic error panel replaces it.
        if (currentSlot.SlotAmt != rewardAmt)
        {
            OnBack();
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen rewardSelectErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            rewardSelectErrorScreen.InitializeMessage("Items can't be claimed.");

            yield break; 
        }

        InventorySystemScreen inventoryScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
        EquipmentScreen equipmentScreen = (EquipmentScreen)UIScreenManager.Instance.GetActiveScreen("EquipmentPanel");

        // 어디선가 게임 씬을 불러올 경우 임시 조치
        ItemDetailWindowScreen itemDetailWindowScreen = (ItemDetailWindowScreen)UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel");

        if (equipmentScreen != null)
        {
            equipmentScreen.HidePlayer();
        }

        string Claim_Material_URL = Net.DBURL + "Achievement/Version3/renew_Character_Claim_SelectFragReward.php";

        // This is sent as matinventid: the item ID of the material in the inventory screen's
        // current slot. That screen must be active for the claim to work.
        int materialID = inventoryScreen.CurrentSlot.MaterialItemData.itemID;
        WWWForm Claim_Material_Form = new WWWForm();

        Claim_Material_Form.AddField("uuid", GameInformation.UserUniqueID);

        Claim_Material_Form.AddField("matinventid", materialID);
        Claim_Material_Form.AddField("selstoneid", currentSlot.ItemID);
        Claim_Material_Form.AddField("selstoncount", currentSlot.SlotAmt);

        WWWUtility WWWUtil = new WWWUtility();
        // The callback reports failure by returning an exception and success by returning null. A
        // retCode below 1 counts as failure, and WWWUtil.ErrorString supplies its message.
        yield return StartCoroutine(WWWUtil.CreateWWW(Claim_Material_URL, Claim_Material_Form, (EchoData) =>
        {
            SimpleJSON.JSONNode node;
            int retCode;
            try
            {
                node = SimpleJSON.JSON.Parse(EchoData);
                retCode = node["OpenSelectFragReward"]["retCode"].AsInt;

                if (retCode < 1)
                {
                    return new System.Exception(WWWUtil.ErrorString(retCode));
                }

                AchievementReward achievementReward = new AchievementReward();
                // The reward name and count come from the Frag and FragCount fields of
                // OpenSelectFragReward. The star and category are fixed values.
                achievementReward.RewardName = node["OpenSelectFragReward"]["Frag"].ToString();
                achievementReward.Amount = node["OpenSelectFragReward"]["FragCount"].ToString();
                achievementReward.RewardStar = "1";
                achievementReward.RewardCategory = "NORMAL";

                if (isEvolutionStone)
                {
                    achievementReward.RewardTypeEnum = AchievementReward.RewardType.MATERIAL;
                    // The obtain screen opens inside the callback, before the materials tab
                    // reloads below.
                    itemDetailWindowScreen.OpenObtainScreen(achievementReward);
                }

                return null;
            }
            catch (System.Exception e)
            {
                return e;
            }

        }, false, true));

        // FirstLoadMaterial is cleared and the materials tab reloaded. The detail window and this
        // screen close only after that reload finishes.
        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        yield return StartCoroutine(inventoryScreen.InitializeMaterialsTab(false, false));

        itemDetailWindowScreen.OnBack();
        OnBack();
    }


    IEnumerator OLD_GetSelectedReward()
    {
        // The codec field is the GameInformation.Md5Sum of the user number, the character number
        // and the passcode from timerLoadingScreen, joined in that order.
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        InventorySystemScreen inventoryScreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
        EquipmentScreen equipmentScreen = (EquipmentScreen)UIScreenManager.Instance.GetActiveScreen("EquipmentPanel");

        // 어디선가 게임 씬을 불러올 경우 임시 조치
        ItemDetailWindowScreen itemDetailWindowScreen = (ItemDetailWindowScreen)UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel");

        if (equipmentScreen != null)
        {
            equipmentScreen.HidePlayer();
        }

        string Claim_Material_URL = Net.DBURL + "Achievement/Version3/Character_Claim_SelectFragReward.php";

        int materialID = inventoryScreen.CurrentSlot.MaterialItemData.itemID;
        WWWForm Claim_Material_Form = new WWWForm();

        Claim_Material_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Claim_Material_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Claim_Material_Form.AddField("codec", code);
        Claim_Material_Form.AddField("matinventid", materialID);
        Claim_Material_Form.AddField("selstoneid", currentSlot.ItemID);

        // The amount check comes after most fields are added but before selstoncount. A mismatch
        // closes the screen and shows the error without sending anything.
        if (currentSlot.SlotAmt != rewardAmt)
        {
            OnBack();
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen rewardSelectErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            rewardSelectErrorScreen.InitializeMessage("Items can't be claimed.");
            yield break;
        }

        Claim_Material_Form.AddField("selstoncount", currentSlot.SlotAmt);
        WWW Claim_Material_post = new WWW(Claim_Material_URL, Claim_Material_Form);

        yield return Claim_Material_post.Get;

        AchievementReward achievementReward = new AchievementReward();

        if (Claim_Material_post.error == null)
        {
            string RewardFrag = null;
            string RewardAmt = null;

            // The loading panel closes once a response arrives without a transport error, whether
            // or not the claim succeeded.
            LoadingWindowScreen loadingScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
            if (loadingScreen != null)
            {
                loadingScreen.OnBack();
            }

            // The reply is '+'-separated. A first field of 0 means success, and fields 1 and 2
            // carry the reward name and amount; for example, "0+X+10" gives name X and amount 10.
            if (Claim_Material_post.text.Split('+')[0] == "0")
            {
                RewardFrag = Claim_Material_post.text.Split('+')[1];
                RewardAmt = Claim_Material_post.text.Split('+')[2];
            }
            else
            {
                // A non-zero status leaves RewardFrag and RewardAmt null and sets isError, which
                // later keeps the obtain screen closed.
                isError = true;

                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen rewardSelectErrorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
                rewardSelectErrorScreen.InitializeMessage("Items can't be claimed.");
            }

            if (RewardAmt != "0" || isError != true)
            {
                achievementReward.RewardName = RewardFrag;
                achievementReward.Amount = RewardAmt;
                achievementReward.RewardStar = "1";
                achievementReward.RewardCategory = "NORMAL";

                if (isEvolutionStone)
                {
                    achievementReward.RewardTypeEnum = AchievementReward.RewardType.MATERIAL;
                }
            }
        }
        else
        {
            // On a transport error, the whole claim restarts through GetSelectedReward, which
            // chooses the protocol again. This run then ends without reaching the reload below.
            yield return StartCoroutine(GetSelectedReward());
            yield break;
        }

        // Only a successful reply opens the obtain screen. The reload and the closing below run
        // either way.
        if (!isError)
        {
            itemDetailWindowScreen.OpenObtainScreen(achievementReward);
        }

        InventoryDataHandler.Instance.FirstLoadMaterial = false;
        yield return StartCoroutine(inventoryScreen.InitializeMaterialsTab(false, false));

        itemDetailWindowScreen.OnBack();
        OnBack();
        Debug.Log("리워드 선택 완료");

    }

}
