/*
 * A confirmation popup for item-mall purchases that either forwards an ordinary item purchase,
 * with a chosen quantity, to the item mall screen, or runs a companion draw through the server and
 * plays its reveal. For a companion slot, BuyCompanion waits for the server call and reads the
 * three parallel companion lists. It then plays a single-card or multi-card reveal and refreshes
 * the HUD and currency labels. A keypad and plus, minus and max buttons keep the purchase quantity
 * between 1 and 99 and redraw the total price. Showing the screen also starts a wait-then-fetch of
 * costume stats keyed by the costume name label.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemMallConfirmPurchaseScreen : ActiveScreen
{
    public Text headerText;
    public Text itemPrice;
    public Image currencyIcon;
    public Image ItemIcon;

    /// <summary>
    /// Selects the purchase path in OnYesButtonClick: slots 13, 14 and 15 take the companion draw
    /// and every other value goes to ItemMallScreen.BuyProducts.
    /// </summary>
    private int slotID;
    public int SlotID
    {
        get { return slotID; }
        set { slotID = value; }
    }

    public GameObject Background;
    public GameObject Costume;

    private string passcode;

    [SerializeField] private SkeletonAnimation angelBackground;
    [SerializeField] public GameObject singleDrawObj;
    [SerializeField] public Text singleDrawName;
    [SerializeField] public GameObject singleDrawGradeContainer;
    [SerializeField] public GameObject singleDrawPetSpawner;
    [SerializeField] private GameObject itemMallConfirmAnimation;

    [SerializeField] public GameObject multipleDrawObj;
    [SerializeField] public SkeletonAnimation circleAnimation;
    [SerializeField] public SkeletonAnimation midAngel;
    [SerializeField] public GameObject cardContainer;
    /// <summary>
    /// Parallel lists read by index in BuyCompanion: entry i of each describes the same drawn
    /// companion.
    /// </summary>
    [SerializeField] public List<string> Companion_Name = new List<string>();
    /// <summary>
    /// Grade values 1 to 6 choose a category sprite and the number of grade pips lit on a card; any
    /// other value leaves the category sprite as it was.
    /// </summary>
    [SerializeField] public List<int> Companion_Grade = new List<int>();
    [SerializeField] public List<string> Companion_Color = new List<string>();
    [SerializeField] public GameObject confirmButton;
    [SerializeField] public GameObject openAllButton;

    public Text costumeName;
    public GameObject costumeSpawner;
    public GameObject costumeInnerBackground;
    public Text costumeItemPrice;
    public Image costumeCurrencyIcon;

    /// <summary>
    /// Static, so it is shared by every instance; BuyCompanion resets it to 0 at the start of each
    /// multi-card draw.
    /// </summary>
    public static int openCardCount = 0;

    /// <summary>
    /// Unit price; ItemCountAndPricePrint multiplies it by nPurchaseCount to get the displayed
    /// total.
    /// </summary>
    public int nItemPrice;

    public GameObject ItemMallConfirmAnimation
    {
        get
        {
            return itemMallConfirmAnimation;
        }

        set
        {
            itemMallConfirmAnimation = value;
        }
    }

    void Start()
    {
        // Puts the angel background mesh at sorting order 1 within its sorting layer, so it is
        // drawn after renderers at order 0 in that layer.
        angelBackground.GetComponent<MeshRenderer>().sortingOrder = 1;
    }

    public override void Show()
    {
        base.Show();

        // Starts a fetch of the costume stats each time the screen is shown; CostumeStats waits
        // until the costume name label has text.
        StartCoroutine(CostumeStats());
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    private IEnumerator CostumeStats()
    {
        // Polls once per frame. If the label never receives text, this coroutine keeps waiting and
        // the server call never starts.
        while(string.IsNullOrEmpty(costumeName.text))
        {
            yield return null;
        }

        yield return StartCoroutine(ServerFunction.Shop.CostumeStats(costumeName.text));
    }

    /// <summary>
    /// Writes a bonus line such as "+5% Attack" into the first empty text among children 3 to 6 of
    /// row `counter`. A row therefore holds up to four bonuses, and a fifth call for a full row
    /// changes nothing.
    /// </summary>
    public void CheckBonusSlot(int counter, string bonusName, float bonusValue)
    {
        if (string.IsNullOrEmpty(costumeInnerBackground.transform.GetChild(counter).GetChild(3).GetComponent<Text>().text))
        {
            costumeInnerBackground.transform.GetChild(counter).GetChild(3).GetComponent<Text>().text = "+" + bonusValue + "% " + bonusName;
            return;
        }

        if (string.IsNullOrEmpty(costumeInnerBackground.transform.GetChild(counter).GetChild(4).GetComponent<Text>().text))
        {
            costumeInnerBackground.transform.GetChild(counter).GetChild(4).GetComponent<Text>().text = "+" + bonusValue + "% " + bonusName;
            return;
        }

        if (string.IsNullOrEmpty(costumeInnerBackground.transform.GetChild(counter).GetChild(5).GetComponent<Text>().text))
        {
            costumeInnerBackground.transform.GetChild(counter).GetChild(5).GetComponent<Text>().text = "+" + bonusValue + "% " + bonusName;
            return;
        }

        if (string.IsNullOrEmpty(costumeInnerBackground.transform.GetChild(counter).GetChild(6).GetComponent<Text>().text))
        {
            costumeInnerBackground.transform.GetChild(counter).GetChild(6).GetComponent<Text>().text = "+" + bonusValue + "% " + bonusName;
            return;
        }
    }

    public void OnCancelButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        OnBack();
    }

    public void OnYesButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        if (slotID == 13 || slotID == 14 || slotID == 15)
        {
            // Runs on the CoroutineHandler singleton's MonoBehaviour.
            CoroutineHandler.Instance.StartCoroutine(BuyCompanion());
        }
        else
        {
            ItemMallScreen itemMallScreen = (ItemMallScreen)UIScreenManager.Instance.GetActiveScreen("ItemMallPanel");

            // An empty quantity label leaves the item mall's nItemCount at whatever value it
            // already held.
            if (ItemCount.text != string.Empty)
            {
                itemMallScreen.nItemCount = int.Parse(ItemCount.text);
            }

            itemMallScreen.BuyProducts(slotID, string.Empty, string.Empty);
        }
    }

    private IEnumerator BuyCompanion()
    {
        // The companion lists are read only after this server coroutine finishes. If
        // Companion_Name is still empty then, no reveal plays and no HUD or currency refresh
        // happens.
        yield return StartCoroutine(ServerFunction.Shop.BuyCompanion(slotID));

        if (Companion_Name.Count > 0)
        {
            if (Companion_Name.Count > 1)
            {
                // The multi-card reveal indexes Companion_Name and Companion_Grade by card
                // position, so both lists must hold at least one entry per child of cardContainer.
                openCardCount = 0;
                SoundManager.Instance.PlayBGM("BGMFullGacha");
                SoundManager.Instance.PlaySFX("Advancing");
                circleAnimation.gameObject.SetActive(false);
                itemMallConfirmAnimation.SetActive(true);
                midAngel.gameObject.SetActive(true);
                midAngel.AnimationName = "Angel Cards";
                // Shows the cards 1.5 seconds before the "Angel Cards" animation ends; for
                // example, a 4-second animation reveals them after 2.5 seconds.
                yield return new WaitForSeconds(midAngel.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Angel Cards").duration - 1.5f);
                multipleDrawObj.SetActive(true);

                for (int i = 0; i < cardContainer.transform.childCount; i++)
                {
                    // Each grade from 1 to 6 picks its own named sprite from the inner background
                    // bundle.
                    if (Companion_Grade[i] == 1)
                    {
                        cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionCategory.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                                                                                                                                        GameInformation.innerBackgroundBundleVersion, "NORMAL");
                    }
                    else if (Companion_Grade[i] == 2)
                    {
                        cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionCategory.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                                                                                                                                        GameInformation.innerBackgroundBundleVersion, "ENHANCED");
                    }
                    else if (Companion_Grade[i] == 3)
                    {
                        cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionCategory.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                                                                                                                                        GameInformation.innerBackgroundBundleVersion, "MAGICAL");
                    }
                    else if (Companion_Grade[i] == 4)
                    {
                        cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionCategory.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                                                                                                                                        GameInformation.innerBackgroundBundleVersion, "RARE");
                    }
                    else if (Companion_Grade[i] == 5)
                    {
                        cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionCategory.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                                                                                                                                        GameInformation.innerBackgroundBundleVersion, "EPIC");
                    }
                    else if (Companion_Grade[i] == 6)
                    {
                        cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionCategory.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle",
                                                                                                                                        GameInformation.innerBackgroundBundleVersion, "LEGENDARY");
                    }


                    cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionName.text = Localization.Localize(Companion_Name[i]);
                    cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle",
                                                                                                                                    GameInformation.petIconBundleVersion, Companion_Name[i]);

                    // Lights the first Companion_Grade[i] pips, so a grade-4 card shows pips 0 to
                    // 3. The grade container needs at least that many children.
                    for (int j = 0; j < Companion_Grade[i]; j++)
                    {
                        cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionGradeContainer.transform.GetChild(j).gameObject.SetActive(true);
                    }

                    // Every card starts face down on a looping "Idle back" animation until it is
                    // opened.
                    cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().cardAnimation.loop = true;
                    cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().cardAnimation.AnimationName = "Idle back";
                }

                // The Open All button appears 1.4 seconds after the cards are set up, then the
                // angel returns to its idle animation.
                yield return new WaitForSeconds(1.4f);
                openAllButton.SetActive(true);

                midAngel.AnimationName = "Angel Idle";
            }
            else
            {
                SoundManager.Instance.PlaySFX("Advancing");
                itemMallConfirmAnimation.SetActive(true);
                circleAnimation.AnimationName = "Single Draw";
                // Shows the result 6.1 seconds before the "Single Draw" animation ends; for
                // example, an 8-second animation shows it after 1.9 seconds.
                yield return new WaitForSeconds(circleAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(circleAnimation.AnimationName).duration - 6.1f);
                singleDrawName.text = Localization.Localize(Companion_Name[0]);

                // The pet prefab name is the companion name plus "Inventory". The new object is
                // parented to the spawner with worldPositionStays set to false, so it takes the
                // spawner's local space.
                GameObject getPetObject = Instantiate(AssetBundleLoader.Instance
                    .GetAssetBundleAnimationPrefab("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                    GameInformation.animationPrefabBundleVersion, (Companion_Name[0] + "Inventory")));
                getPetObject.GetComponent<Transform>().SetParent(singleDrawPetSpawner.transform, false);

                for (int i = 0; i < Companion_Grade[0]; i++)
                {
                    singleDrawGradeContainer.transform.GetChild(i).gameObject.SetActive(true);
                }

                singleDrawObj.SetActive(true);
                singleDrawObj.GetComponent<Canvas>().enabled = true;
                // The single result stays visible for 3.5 seconds, then its canvas is hidden and
                // the popup closes through OnConfirmButtonClick.
                yield return new WaitForSeconds(3.5f);
                singleDrawObj.GetComponent<Canvas>().enabled = false;
                OnConfirmButtonClick();
            }

            // Both draw paths end here. In the single path, OnBack has already run through
            // OnConfirmButtonClick before these labels are refreshed.
            ItemMallScreen itemMall = (ItemMallScreen)UIScreenManager.Instance.GetActiveScreen("ItemMallPanel");

            // Only the HUD for the current scene is refreshed: the mine panel in the "Mine" scene
            // and the lobby HUD in every other scene.
            if (GameInformation.SceneName == "Mine")
            {
                MineHUDPanel mine = (MineHUDPanel)UIScreenManager.Instance.GetActiveScreen("MinePanel");
                if (mine != null)
                {
                    mine.InitializeHUDLabels();
                }
            }
            else
            {
                LobbyHUDScreen lobby = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");
                if (lobby != null)
                {
                    lobby.InitializeHUDLabels();
                }
            }

            if (itemMall != null)
            {
                itemMall.InitializePlayerCurrency();
            }
        }
    }

    /// <summary>
    /// Closes the draw result: it hides every card and the confirm button, leaves the screen and
    /// switches back to the lobby music.
    /// </summary>
    public void OnConfirmButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        confirmButton.SetActive(false);

        for (int i = 0; i < cardContainer.transform.childCount; i++)
        {
            cardContainer.transform.GetChild(i).gameObject.SetActive(false);
        }

        OnBack();
        SoundManager.Instance.PlayBGM("BGMLobby");

        if (GameInformation.SceneName == "Mine")
        {
            // In the "Mine" scene, the UI manager's canvas sorting order is set to 2 after the
            // popup closes.
            UIScreenManager.Instance.gameObject.GetComponent<Canvas>().sortingOrder = 2;
        }
    }

    public void OnOpenAllButtonClick()
    {
        openAllButton.SetActive(false);
        StartCoroutine(OpenAll());
    }

    /// <summary>
    /// Opens every card whose pet slot is not yet active in the hierarchy, with a 0.4-second gap
    /// after each opening. Ten closed cards take about 4 seconds, and cards already open are
    /// skipped without a wait.
    /// </summary>
    private IEnumerator OpenAll()
    {
        for (int counter = 0; counter < cardContainer.transform.childCount; counter++)
        {
            if (!cardContainer.transform.GetChild(counter).GetComponent<ItemMallCardSlot>().petSlot.activeInHierarchy)
            {
                cardContainer.transform.GetChild(counter).GetComponent<ItemMallCardSlot>().OnCardSlotClick();
                yield return new WaitForSeconds(.4f);
            }
        }

        // Confirm appears only after the loop, so the popup cannot be closed partway through Open
        // All.
        confirmButton.SetActive(true);
    }

    /// <summary>
    /// Hides Open All and shows Confirm without opening any cards.
    /// </summary>
    public void ChangeAllButtonToConfireButton()
    {
        openAllButton.SetActive(false);
        confirmButton.SetActive(true);
    }

    void SetDefault()
    {
        itemMallConfirmAnimation.SetActive(false);
        angelBackground.AnimationName = null;
        angelBackground.AnimationName = "Angel bg";
        
        midAngel.gameObject.SetActive(false);

        circleAnimation.AnimationName = null;
        circleAnimation.gameObject.SetActive(true);

        singleDrawObj.SetActive(false);
        multipleDrawObj.SetActive(false);

        for (int i = 0; i < cardContainer.transform.childCount; i++)
        {
            cardContainer.transform.GetChild(i).gameObject.SetActive(true);
            cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().cardAnimation.AnimationName = null;
            cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionName.text = null;
            cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionIcon.sprite = null;
            cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionCategory.sprite = null;
            cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionColor = null;

            for (int j = 0; j < 6; j++)
            {
                cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().companionGradeContainer.transform.GetChild(j).gameObject.SetActive(false);
            }

            cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().petSlot.SetActive(false);
            cardContainer.transform.GetChild(i).GetComponent<ItemMallCardSlot>().isClicked = false;
        }

        confirmButton.SetActive(false);
        openAllButton.SetActive(false);

        singleDrawName.text = null;

        for (int i = 0; i < 6; i++)
        {
            singleDrawGradeContainer.transform.GetChild(i).gameObject.SetActive(false);
        }

        Companion_Name = new List<string>();
        Companion_Grade = new List<int>();
        Companion_Color = new List<string>();
        if (singleDrawPetSpawner.transform.childCount > 0)
        {
            DestroyImmediate(singleDrawPetSpawner.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Purchase quantity shown in ItemCount; the add, minus and max buttons keep it between 1 and
    /// nMaxItemCanBuy.
    /// </summary>
    public int nPurchaseCount = 1;

    public void onAddClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // 99개까지 추가
        if (nPurchaseCount + 1 > nMaxItemCanBuy)
            return;

        // Reached only while the quantity is below 99, so the count stops at 99.
        ++nPurchaseCount;

        ItemCountAndPricePrint();
    }

    /// <summary>
    /// Writes the quantity and the total, unit price times quantity plus a fixed currency suffix;
    /// for example, a unit price of 150 and 3 items shows 450.
    /// </summary>
    void ItemCountAndPricePrint()
    {
        ItemCount.text = nPurchaseCount.ToString();
        itemPrice.text = (nItemPrice * nPurchaseCount).ToString() + " 다이아";
    }

    public void onMinusClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // 1개 밑으로 안내려감
        if (nPurchaseCount - 1 < 1)
            return;

        // Reached only while the quantity is at least 2, so it never drops below 1.
        --nPurchaseCount;

        ItemCountAndPricePrint();
    }

    public void onMaxButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // 99개로
        nPurchaseCount = nMaxItemCanBuy;
        // 가격 등 출력
        ItemCountAndPricePrint();
    }

    // ItemImage 누를시 아이템 구매갯수 입력창 팝업

    [SerializeField]
    GameObject PurchaseCountInputPanel;

    /// <summary>
    /// OnYesButtonClick parses this label into the item mall's nItemCount, so it must hold an
    /// integer or be empty.
    /// </summary>
    [SerializeField]
    public Text ItemCount;

    [SerializeField]
    Text InputCountText;

    /// <summary>
    /// Upper limit for the quantity, used by the add and max buttons and by the keypad clamp in
    /// SetPriceToText.
    /// </summary>
    const int nMaxItemCanBuy = 99;

    public void ItemImageClick()
    {
        // The keypad always opens at "0"; the first digit typed replaces it.
        InputCountText.text = "0";
        PurchaseCountInputPanel.SetActive(true);
    }

    public void ClosePriceInputCalc()
    {
        PurchaseCountInputPanel.SetActive(false);
    }

    public void EnterPriceInputCalc()
    {
        // Mathf.Max turns an entry of "0" into a quantity of 1. There is no upper clamp here, so
        // the 99 limit depends on SetPriceToText.
        nPurchaseCount = Mathf.Max(1, int.Parse(InputCountText.text));
        ItemCountAndPricePrint();

        PurchaseCountInputPanel.SetActive(false);
    }

    /// <summary>
    /// Appends one keypad digit to the entry text. A leading "0" is dropped first, so typing 7 on
    /// "0" gives "7" rather than "07".
    /// </summary>
    public void SetPriceToText(int digit)
    {
        // Digits are accepted only while the text has 8 characters or fewer. The clamp below keeps
        // it at 2 characters in practice.
        if (InputCountText.text.Length > 8)
            return;

        if (InputCountText.text.Equals("0"))
            InputCountText.text = string.Empty;

        InputCountText.text += digit.ToString();

        // Any entry above 99 becomes "99"; for example, "99" followed by 5 gives "995", which is
        // clamped back to "99".
        if (int.Parse(InputCountText.text) > nMaxItemCanBuy)
        {
            InputCountText.text = nMaxItemCanBuy.ToString();
        }
    }

    /// <summary>
    /// Removes the last digit, and a single remaining digit becomes "0". For example, "99" becomes
    /// "9" and then "0".
    /// </summary>
    public void DeletePriceToText()
    {
        if (InputCountText.text.Length > 1)
            InputCountText.text = InputCountText.text.Substring(0, InputCountText.text.Length - 1);
        else
            InputCountText.text = "0";
    }

}
