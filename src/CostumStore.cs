/*
 * Runs a costume shop screen for a Spine-animated character. A large preview figure shows the
 * chosen top and bottom, while a row of smaller figures, buttons, slots and info panels presents
 * four costumes per category. Awake loads sprites and layout, picks the male or female figure set
 * from GameInformation.CharacterPlayer, and opens the Set tab, which reskins the row and starts
 * CostumPHP. CostumPHP waits for the IAP data, labels each button as wear, unavailable or a price,
 * and wires its click through ButtonClickEvent to either slot, preview and button selection or
 * BuyCostum. PreviewPart1 and PreviewPart2 hold the preview's costume indices and are shared by
 * ChangePreview, CostumView and Update, while IsInfoClick lets a tap that closes an info panel
 * cancel the selection work that would otherwise follow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;


public class CostumStore : MonoBehaviour
{
    /// <summary>
    /// Cast from GameInformation.CharacterPlayer in InitValues, so 0 selects Male and 1 FeMale; it
    /// also indexes CostumList and supplies the character part of every product ID.
    /// </summary>
    private Type CharacterType;
    /// <summary>
    /// The current tab. MenuButton ignores a request for the tab already shown, and GetProductID
    /// and isCostumChechk read it, so every label and product ID depends on it.
    /// </summary>
    public CType CostumPart;
    public GameObject[] Male;
    public GameObject[] FeMale;
    public Button[] Button;
    public Image[] Menu;
    public Image[] Slot;
    public Text[] CostumeName;
    public Button[] Infos;
    public Text Preview;
    /// <summary>
    /// Indices into CostumType for the large preview's top (Part1) and bottom (Part2). The value 5,
    /// "Armor1", is the default look that InitValues sets and Update restores.
    /// </summary>
    private int PreviewPart1;
    private int PreviewPart2;
    /// <summary>
    /// Raised only while ChangeSolt calls ChangeButton, so ChangeButton returns before it indexes
    /// BInfo with the -1 that MenuButton passes.
    /// </summary>
    private bool IsSlotClick = false;
    public CostumPreview[] costumPreviews;
    /// <summary>
    /// Index 0 holds Male and index 1 FeMale, in the order of the Type enum, because CharacterType
    /// is cast to an int to pick one.
    /// </summary>
    private List<GameObject[]> CostumList = new List<GameObject[]>();
    private Sprite EmptyButton = new Sprite();
    private Sprite SelectButton = new Sprite();
    private Sprite EmptySlot = new Sprite();
    private Sprite SelectSlot = new Sprite();
    private string[] BInfo = new string[4];
    private Text[] CostumButtonText;
    /// <summary>
    /// Index 0 is the base look that any part not being changed falls back to. Indices 1 to 4 are
    /// the four shop costumes behind buttons 0 to 3, and 5 is the default preview look.
    /// </summary>
    private string[] CostumType = new string[6] { "Custom", "Campus", "Hanbok1", "Hanbok2", "Party", "Armor1" };
    private MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
    private AttachmentNames attachmentNames = new AttachmentNames();
    private RegionNames regionNames = new RegionNames();
    private SlotNames slotNames = new SlotNames();

    /// <summary>
    /// The numeric value of a CType is also the Menu index passed to MenuButton, and that value
    /// plus one is the item type sent in BuyCostumPHP.
    /// </summary>
    public enum CType { Set, Hair, Shirt, Pants, Weapon, None };
    enum Type { Male, FeMale, None }
    /// <summary>
    /// Results of isCostum. existence means the key is absent from IAPInformation.m_CostumList and
    /// the wear path is offered. NoPart means the key is present and the button buys it.
    /// Another_already_exists blocks a set when one of its parts is already absent from that list.
    /// </summary>
    enum FunctionError { None = 0x00000000, Another_already_exists, existence, NoPart }
    /// <summary>
    /// Set by Update when a tap lands on an open info panel. ChangePreview and InfoButton clear it
    /// on their next call and skip their work, while ChangeSolt only skips.
    /// </summary>
    bool IsInfoClick = false;
    private void Awake()
    {
        // Must come first: it sets CharacterType and the slot and button sprites that CostumView
        // and the click handlers rely on.
        InitValues();
        // The labels first: CostumView's CostumPHP (and the one below, while the first one's request is out) fills them at once.
        CostumButtonText = new Text[Button.Length];
        // 아이템몰 데이터 로드 전까지 출력.
        for (int i = 0; i < Button.Length; i++)
        {
            // Keeps each button's label at the button's own index, so CostumPHP and
            // ButtonClickEvent can address a button and its text with the same i.
            CostumButtonText[i] = Button[i].transform.GetComponentInChildren<Text>();
            // Buttons stay inert until CostumPHP calls ButtonClickEvent with the IAP result.
            Button[i].onClick.RemoveAllListeners();
            CostumButtonText[i].text = "구매불가";    
        }
        CostumList.Add(Male);
        CostumList.Add(FeMale);
        CostumView(CharacterType);
        StartCoroutine(CostumPHP());


        // Runs for i = 1 to 4, so costumPreviews[0..3] get Campus, Hanbok1, Hanbok2 and Party. The
        // flag is true only for Hanbok2 and Party when CharacterPlayer is 1; for example, i = 3
        // passes "Hanbok2" with true for the female character.
        for(int i = 1; i < CostumType.Length-1; i++)
        {
            costumPreviews[i - 1].Init(CostumType[i], (CostumType[i].Equals("Party") || CostumType[i].Equals("Hanbok2")) && GameInformation.CharacterPlayer == 1);

        }
        // Keeps the large preview cycling through random idle animations for the life of the
        // component.
        StartCoroutine(AnimationLoop());


    }
    /// <summary>
    /// Rewires one button after each label refresh. The button stands for CostumType[index + 1], so
    /// button 0 is Campus.
    /// </summary>
    void ButtonClickEvent(int index,FunctionError functionError)
    {
        // Starts as an empty delegate. For Another_already_exists neither branch adds a listener,
        // so after RemoveAllListeners the button does nothing.
        Action<object> c = delegate { };
        Button[index].onClick.RemoveAllListeners();
        if (functionError == FunctionError.None || functionError == FunctionError.existence)
        {
            // For None or existence a click highlights slot index, moves the preview to costume
            // index + 1 and marks the button. ChangeSolt already calls ChangeButton, so the button
            // step runs twice.
            c = (b) => { ChangeSolt((int)b); };
            c += (b) => { ChangePreview((int)b + 1); };
            c += (b) => { ChangeButton((int)b); };
            Button[index].onClick.AddListener(()=> 
            {
                c.Invoke(index);
            });
        }
        else if (functionError == FunctionError.NoPart)
        {
            // For NoPart the click buys the product whose ID is built from the current tab and the
            // costume at index + 1. For example, index 0 on the Shirt tab for the male character
            // buys the Campus male shirt ID.
            c = (b) => { BuyCostum((string)b); };
            Button[index].onClick.AddListener(() =>
            {
                c.Invoke(GetProductID(CostumType[index + 1]));
            });

        }
        // Runs for every outcome, so the small preview always follows the current tab.
        costumPreviews[index].ChangeView(CostumPart);
    }
    void InitValues()
    {
        // Sprites for the unselected and selected button and slot states, swapped in by
        // ChangeButton and ChangeSolt.
        EmptyButton = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, "button off");
        SelectButton = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, "button on");
        EmptySlot = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, "wardrobe off");
        SelectSlot = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, "wardrobe on");

        CharacterType = (Type)GameInformation.CharacterPlayer;
        ServerFunction.IAP_Instance.g_firstLoad = false;
        // Both parts start at 5, "Armor1", so CostumView opens with that look on the large
        // preview.
        PreviewPart1 = 5;
        PreviewPart2 = 5;

        // Every male figure draws at sorting order 7 and is spaced 50 units apart in depth by
        // index. Index 0, the large preview, then gets its own bigger scale and lower position.
        for (int i = 0; i < Male.Length; i++)
        {
            Male[i].GetComponent<MeshRenderer>().sortingOrder = 7;
            Male[i].transform.localScale = new Vector3(42f, 42f, 1);
            Male[i].transform.localPosition = new Vector3(10, -40, i * 50);

            if (i == 0)
            {
                Male[i].transform.localScale = new Vector3(98f, 100f, 1);
                Male[i].transform.localPosition = new Vector3(20, -250f, i * 50);
            }
        }

        // The female figures keep their scene scale except index 0, the large preview, which is
        // enlarged and moved like the male one.
        for (int i = 0; i < FeMale.Length; i++)
        {
            FeMale[i].GetComponent<MeshRenderer>().sortingOrder = 7;
            FeMale[i].transform.localPosition = new Vector3(14, -40, i * 50);

            if (i == 0)
            {
                FeMale[i].transform.localScale = new Vector3(110f, 120f, 1);
                FeMale[i].transform.localPosition = new Vector3(30, -252, i * 50);
            }
        }
    }

    /// <summary>
    /// Dresses the large preview (element 0) in the default look with full equipment and sword. It
    /// then activates every figure of the character, gives each one hair and face, and opens the
    /// Set tab.
    /// </summary>
    private void CostumView(Type CharacterType)
    {
        var shirtString = CostumType[PreviewPart1];
        var pantsString = CostumType[PreviewPart1];
        SkinMerge.SetSkin(CostumList[(int)CharacterType][0].GetComponent<SkeletonAnimation>(), shirtString, pantsString, true);
        BaseEquipment(CostumList[(int)CharacterType][0].GetComponent<SkeletonAnimation>(), true, false);
        foreach (GameObject costumObject in CostumList[(int)CharacterType])
        {
            costumObject.SetActive(true);
            BaseEquipment(costumObject.GetComponent<SkeletonAnimation>(), false, true);
        }
        // Set to Weapon so that MenuButton(0) does not return early as if Set were already
        // current, and really builds the Set view.
        CostumPart = CType.Weapon;
        MenuButton(0);
    }

    /// <summary>
    /// Switches tab: clears the slot selection, lights only Menu[TypeNum], reskins the row for Set,
    /// Shirt or Pants and rewrites the four names. Hair and Weapon change only the highlight and
    /// info buttons.
    /// </summary>
    public void MenuButton(int TypeNum)
    {
        if(CostumPart == (CType)TypeNum)
        {
            return;
        }

        CostumPart = (CType)TypeNum;
        // -1 matches no slot, so every slot and button goes back to its empty sprite.
        ChangeSolt(-1);
        for (int i = 0; i < Menu.Length; i++)
        {
            Menu[i].enabled = false;
            if (i == TypeNum)
            {
                Menu[i].enabled = true;
            }
        }

        switch (CostumPart)
        {
            case CType.Set:
                // Set dresses both parts of each row figure, Shirt only the top and Pants only the
                // bottom. CostumReLoad also refreshes the button labels.
                CostumReLoad(true, true);
                if (CharacterType.Equals(Type.Male))
                {
                    // The four names go in button order, matching CostumType 1 to 4.
                    CostumeName[0].text = "캐주얼 세트";
                    CostumeName[1].text = "일기당천 세트";
                    CostumeName[2].text = "개량 한복 세트";
                    CostumeName[3].text = "파티복 세트";
                }
                else
                {
                    CostumeName[0].text = "캐주얼 세트";
                    CostumeName[1].text = "일기당천 세트";
                    CostumeName[2].text = "개량 한복";
                    CostumeName[3].text = "파티 드레스";
                }
                break;
            case CType.Hair:
                break;
            case CType.Shirt:
                CostumReLoad(true, false);
                if (CharacterType.Equals(Type.Male))
                {
                    CostumeName[0].text = "후드 점퍼";
                    CostumeName[1].text = "일기당천 상의";
                    CostumeName[2].text = "개량 한복 상의";
                    CostumeName[3].text = "연미복 상의";
                }
                else
                {
                    CostumeName[0].text = "뷔스티에";
                    CostumeName[1].text = "일기당천 상의";
                    CostumeName[2].text = "개량 한복";
                    CostumeName[3].text = "파티 드레스";
                }
                break;
            case CType.Pants:
                CostumReLoad(false, true);
                if (CharacterType.Equals(Type.Male))
                {
                    CostumeName[0].text = "청바지";
                    CostumeName[1].text = "일기당천 하의";
                    CostumeName[2].text = "개량 한복 하의";
                    CostumeName[3].text = "연미복 하의";
                }
                else
                {
                    CostumeName[0].text = "청치마";
                    CostumeName[1].text = "일기당천 하의";
                    CostumeName[2].text = "개량 한복";
                    CostumeName[3].text = "파티 드레스";
                }
                break;
            case CType.Weapon:
                break;
        }

        // The female character has separate info only for tops and bottoms 1 and 2 (see
        // InfoButton), so its info buttons 2 and 3 work only on the Set tab.
        if (CharacterType.Equals(Type.FeMale))
        {
            if (!CostumPart.Equals(CType.Set))
            {
                Infos[2].interactable = false;
                Infos[3].interactable = false;
            }
            else
            {
                Infos[2].interactable = true;
                Infos[3].interactable = true;
            }
        }

        // Hides every info panel whenever the tab changes.
        for (int i = 0; i < Infos.Length; i++)
        {
            Infos[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Reskins row figures 1 onward with costumes 1, 2, and so on in order, leaving any part not
    /// asked for as CostumType[0]. For example, with Part1 false and Part2 true, figure 2 gets a
    /// "Custom" top and a "Hanbok1" bottom. It then reloads the labels through CostumPHP.
    /// </summary>
    public void CostumReLoad(bool Part1, bool Part2)
    {
        int index = 0;
        string shirtString = CostumType[index];
        string pantsString = CostumType[index];

        GameObject[] list_costum = CostumList[(int)CharacterType];
        // Length - 1 because figure 0 is the large preview and is left alone here.
        for (int i = 0; i < list_costum.Length - 1; i++)
        {
            index++;

            if(Part1)
            shirtString = CostumType[index];

            if(Part2)
            pantsString = CostumType[index];

            SkinMerge.SetSkin(CostumList[(int)CharacterType][i + 1].GetComponent<SkeletonAnimation>(), shirtString, pantsString, false);
            // Row figures get hair and face only, because olnyhair true returns before the body
            // parts.
            BaseEquipment(CostumList[(int)CharacterType][i + 1].GetComponent<SkeletonAnimation>(), false, true);
        }

        StartCoroutine(CostumPHP());
    }


    /// <summary>
    /// Highlights only slot slotIndex (none for -1) and refreshes the buttons. It does nothing
    /// while IsInfoClick is set and, unlike ChangePreview, leaves the flag raised.
    /// </summary>
    public void ChangeSolt(int slotIndex)
    {
        if(IsInfoClick)
        {
            return;
        }

        for (int i = 0; i < Slot.Length; i++)
        {
            Slot[i].sprite = EmptySlot;

            if (i == slotIndex)
            {
                Slot[i].sprite = SelectSlot;
            }
        }

        IsSlotClick = true;
        ChangeButton(slotIndex);
        IsSlotClick = false;
    }

    /// <summary>
    /// Resets every button sprite and skips buttons that show a price. It labels a button for
    /// wearing when isCostumChechk reports existence, and gives the chosen button the selected
    /// sprite and the unequip label.
    /// </summary>
    public void ChangeButton(int slotIndex)
    {

        for (int i = 0; i < Button.Length; i++)
        {
            Button[i].GetComponent<Image>().sprite = EmptyButton;
            // A label containing the won sign was written by CostumPHP as a price and keeps that
            // text.
            if (Button[i].GetComponentInChildren<Text>().text.Contains("￦"))
            {
                continue;
            }
            if(isCostumChechk(CostumType[i], CostumPart == CType.Set) == FunctionError.existence)
            {
                Button[i].GetComponentInChildren<Text>().text = "착용하기";
            }
            // The selected button's label overrides the wear label set just above.
            if (i == slotIndex)
            {
                Button[i].GetComponent<Image>().sprite = SelectButton;
                Button[i].GetComponentInChildren<Text>().text = "장착해제";
            }
        }
        if (IsSlotClick)
        {
            return;
        }
        if (BInfo[slotIndex] != "0")
        {
            return;
        }
    }

    /// <summary>
    /// Runs only when the GoogleChechk callback reports true. With no network it shows the dynamic
    /// error panel, in Korean or English by system language, and stops.
    /// </summary>
    public void BuyCostum(string productID)
    {
        CoroutineHandler.Instance.StartCoroutine(ServerFunction.IAP.GoogleChechk((bool value) =>
        {
            if (value)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    if (Application.systemLanguage == SystemLanguage.Korean)
                        dynamicErrorScreen.InitializeMessage("인터넷 연결이 불안정합니다.");
                    else
                        dynamicErrorScreen.InitializeMessage("The connection to the Internet is unstable.");
                    return;
                }
                SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

                // Line breaks are removed from the ID before it reaches IAPManager.
                productID = productID.Replace("\n", string.Empty);
                productID = productID.Replace("\r", string.Empty);

                // If IAPManager is not initialised, the tap only plays the sound and nothing is
                // bought.
                if (Singleton<IAPManager>.Instance.isInit == true)
                {
                    Singleton<IAPManager>.Instance.BuyProductID(productID);
                }
            }
        }));
    }

    /// <summary>
    /// Called from a button with costume index + 1, so 1 to 4. It updates the large preview's top
    /// and/or bottom according to the tab, and returns early when nothing would change.
    /// </summary>
    public void ChangePreview(int costumTypeIndex)
    {
        // A tap that only closed an info panel consumes the flag here and leaves the preview as it
        // was.
        if (IsInfoClick)
        {
            IsInfoClick = false;
            return;
        }

        switch (CostumPart)
        {
            case CType.Set:
                if (PreviewPart1.Equals(costumTypeIndex) && PreviewPart2.Equals(costumTypeIndex))
                {
                    return;
                }
                else
                {
                    PreviewPart1 = costumTypeIndex;
                    PreviewPart2 = costumTypeIndex;
                }
                break;

            case CType.Hair:
                break;
            case CType.Shirt:

                if (PreviewPart1.Equals(costumTypeIndex))
                {
                    return;
                }
                else
                {
                    PreviewPart1 = costumTypeIndex;
                    // On the female character, costumes 3 and 4 (Hanbok2 and Party) are named as
                    // one garment on both the top and bottom tabs. Picking another top therefore
                    // moves such a bottom back to the default 5.
                    if (CharacterType.Equals(Type.FeMale))
                    {
                        if (PreviewPart2.Equals(3) || PreviewPart2.Equals(4))
                        {
                            PreviewPart2 = 5;
                        }
                    }
                }
                break;
            case CType.Pants:
                if (PreviewPart2.Equals(costumTypeIndex))
                {
                    return;
                }
                else
                {
                    PreviewPart2 = costumTypeIndex;
                    // Mirror case: a new bottom resets a Hanbok2 or Party top to 5.
                    if (CharacterType.Equals(Type.FeMale))
                    {
                        if (PreviewPart1.Equals(3) || PreviewPart1.Equals(4))
                        {
                            PreviewPart1 = 5;
                        }
                    }
                }
                break;
            case CType.Weapon:
                break;
        }

        // Reapplies the skin from both indices, then adds full equipment with the sword, as
        // CostumView does.
        SkinMerge.SetSkin(CostumList[(int)CharacterType][0].GetComponent<SkeletonAnimation>(), CostumType[PreviewPart1], CostumType[PreviewPart2], true);
        BaseEquipment(CostumList[(int)CharacterType][0].GetComponent<SkeletonAnimation>(), true, false);
    }

    /// <summary>
    /// Each frame (WaitForSeconds(0) yields until the next one), checks whether track 0 of the
    /// visible large preview has completed. If it has, the coroutine picks "[Normal] Idle1" to
    /// "Idle5", since integer Random.Range excludes 6.
    /// </summary>
    IEnumerator AnimationLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(0f);
            // An inactive male figure 0 is taken to mean the female set is showing.
            if (Male[0].GetActive())
            {
                if (Male[0].GetComponent<SkeletonAnimation>().state.GetCurrent(0).IsComplete)
                {
                    Male[0].GetComponent<SkeletonAnimation>().AnimationName = "[Normal] Idle" + UnityEngine.Random.Range(1, 6);
                }
            }
            else
            {
                if (FeMale[0].GetComponent<SkeletonAnimation>().state.GetCurrent(0).IsComplete)
                {
                    FeMale[0].GetComponent<SkeletonAnimation>().AnimationName = "[Normal] Idle" + UnityEngine.Random.Range(1, 6);
                }
            }
        }
    }

    /// <summary>
    /// Fills the five child texts of an info panel for the costume named by a digit 1 to 4 in the
    /// panel parent's name. The digits are tested in that order, so the first match wins. Unused
    /// rows get empty strings so that text left from another tab is cleared.
    /// </summary>
    public void InfoButton(GameObject InfoText)
    {
        // After Update closes a panel, the next call only clears the flag and opens nothing.
        if(IsInfoClick)
        {
            IsInfoClick = false;
            return;
        }

        InfoText.SetActive(true);
        switch (CostumPart)
        {
            case CType.Set:
                if (CharacterType == Type.Male)
                {
                    if (InfoText.transform.parent.name.Contains("1"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "후드 점퍼";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "청바지";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "MP + 10%";
                    }
                    else if (InfoText.transform.parent.name.Contains("2"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "일기당천 상의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "일기당천 하의";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "MP + 10%";
                    }
                    else if (InfoText.transform.parent.name.Contains("3"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "개량 한복 상의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "개량 한복 하의";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "MP + 10%";
                    }
                    else if (InfoText.transform.parent.name.Contains("4"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "연미복 상의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "연미복 하의";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "MP + 10%";
                    }
                }
                else
                {
                    if (InfoText.transform.parent.name.Contains("1"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "뷔스티에";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "청치마";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "MP + 10%";
                    }
                    else if (InfoText.transform.parent.name.Contains("2"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "일기당천 상의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "일기당천 하의";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "MP + 10%";
                    }
                    else if (InfoText.transform.parent.name.Contains("3"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "개량 한복";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "MP + 10%";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("4"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "파티 드레스";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "MP + 10%";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                }
                break;

            case CType.Hair:
                break;
            case CType.Shirt:
                if (CharacterType == Type.Male)
                {
                    if (InfoText.transform.parent.name.Contains("1"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "후드 점퍼";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("2"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "일기당천 상의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("3"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "개량 한복 상의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("4"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "연미복 상의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                }
                else
                {
                    // Only panels 1 and 2 exist for female tops, matching the info buttons
                    // MenuButton leaves enabled on this tab.
                    if (InfoText.transform.parent.name.Contains("1"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "뷔스티에";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("2"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "일기당천 상의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "공격력 + 20%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                }
                break;
            case CType.Pants:
                if (CharacterType == Type.Male)
                {
                    if (InfoText.transform.parent.name.Contains("1"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "청바지";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "MP + 10%";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("2"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "일기당천 하의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "MP + 10%";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("3"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "개량 한복 하의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "MP + 10%";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("4"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "연미복 하의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "MP + 10%";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                }
                else
                {
                    if (InfoText.transform.parent.name.Contains("1"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "청치마";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "MP + 10%";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                    else if (InfoText.transform.parent.name.Contains("2"))
                    {
                        InfoText.transform.GetChild(0).GetComponent<Text>().text = "일기당천 하의";
                        InfoText.transform.GetChild(1).GetComponent<Text>().text = "HP + 10%";
                        InfoText.transform.GetChild(2).GetComponent<Text>().text = "MP + 10%";
                        InfoText.transform.GetChild(3).GetComponent<Text>().text = "";
                        InfoText.transform.GetChild(4).GetComponent<Text>().text = "";
                    }
                }
                break;

            case CType.Weapon:
                break;
        }
    }
    /// <summary>
    /// On each left click or tap, casts a 2D ray of length 15 from the pointer's world position
    /// along this object's forward axis.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward, 15f);
            Debug.DrawRay(Camera.main.ScreenToWorldPoint(Input.mousePosition), transform.forward * 10f, Color.red,0.3f);
            if (hit)
            {
                // Hitting an open info panel closes it and sets IsInfoClick, so the next
                // ChangePreview, InfoButton or ChangeSolt call is skipped.
                if (hit.transform.name.Equals("InfoText"))
                {
                    IsInfoClick = true;
                    hit.transform.gameObject.SetActive(false);
                    return;
                }

                // Any other hit resets the large preview to the default 5/5 look unless it already
                // shows it; a miss leaves the preview unchanged.
                if (PreviewPart1 == 5 && PreviewPart2 == 5)
                {
                    return;
                }
                else
                {
                    PreviewPart1 = 5;
                    PreviewPart2 = 5;
                    var shirtString = CostumType[PreviewPart1];
                    var pantsString = CostumType[PreviewPart1];
                    SkinMerge.SetSkin(CostumList[(int)CharacterType][0].GetComponent<SkeletonAnimation>(), shirtString, pantsString, true);
                    BaseEquipment(CostumList[(int)CharacterType][0].GetComponent<SkeletonAnimation>(), true, false);
                }
            }
        }
    }
    /// <summary>
    /// Always applies the character's hair and face from GameInformation's atlases. With olnyhair
    /// true it stops there; otherwise it adds the sword when asked, then the top, bottom, gloves
    /// and boots. The large preview gets (true, false) and the row figures get (false, true).
    /// </summary>
    public void BaseEquipment(SkeletonAnimation preview, bool sword = false, bool olnyhair = true)
    {
        if (CharacterType == Type.Male)
        {
            meshPartsChanger.ChangeEquipment(preview, slotNames.male_hair_slot, attachmentNames.male_hair_attacgment, GameInformation.HairAtlas, regionNames.male_hair_region, this);
            meshPartsChanger.ChangeEquipment(preview, slotNames.male_Face_slot, attachmentNames.male_Face_attachment, GameInformation.FaceAtlas, regionNames.male_Face_region, this);

            if (olnyhair)
            {
                return;
            }

            if (sword)
            {
                // The sword atlas is looked up by the equipped weapon's item name. When that
                // returns null, an instantiated copy of the "Training Sword" atlas is used
                // instead.
                AtlasAsset swordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.bundleVersion.Swordatlasassetbundle, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemName);
                if (swordAtlas == null)
                    swordAtlas = MonoBehaviour.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.bundleVersion.Swordatlasassetbundle, "Training Sword"));

                meshPartsChanger.ChangeEquipment(preview, slotNames.SWORD, attachmentNames.SWORD, swordAtlas, regionNames.SWORD, this);
            }
            meshPartsChanger.ChangeEquipment(preview, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
            meshPartsChanger.ChangeEquipment(preview, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
            meshPartsChanger.ChangeEquipment(preview, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(preview, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
        }
        else if (CharacterType == Type.FeMale)
        {
            meshPartsChanger.ChangeEquipment(preview, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment, GameInformation.HairAtlas, regionNames.female_hair_region, this);
            meshPartsChanger.ChangeEquipment(preview, slotNames.female_Face_slot, attachmentNames.female_Face_attachment, GameInformation.FaceAtlas, regionNames.female_Face_region, this);
            if (olnyhair)
            {
                return;
            }
            if (sword)
            {
                var swordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.bundleVersion.Swordatlasassetbundle, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.itemName);
                if(swordAtlas == null)
                    swordAtlas = MonoBehaviour.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.bundleVersion.Swordatlasassetbundle, "Training Sword"));

                meshPartsChanger.ChangeEquipment(preview, slotNames.SWORD, attachmentNames.SWORD, swordAtlas, regionNames.SWORD, this);
            }
            // The same steps as the male branch, using the female top, bottom and boots slot
            // names.
            meshPartsChanger.ChangeEquipment(preview, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
            meshPartsChanger.ChangeEquipment(preview, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
            meshPartsChanger.ChangeEquipment(preview, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
            meshPartsChanger.ChangeEquipment(preview, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
        }
    }

    /// <summary>
    /// After waiting on ServerFunction.IAP[false], it checks costumes 1 to 5 for buttons 0 to 4,
    /// writes each label and wires each click. The loop stops once i reaches the label count, so
    /// with four buttons "Armor1" is checked but never written.
    /// </summary>
    public IEnumerator CostumPHP()
    {
        yield return ServerFunction.IAP[false];
        for (int i = 0; i < CostumType.Length - 1; i++)
        {
            var text = string.Empty;
            var functionError = isCostumChechk(CostumType[i+1], CostumPart == CType.Set);
            switch (functionError)
            {
                case FunctionError.existence:
                    text = "착용하기";
                    break;
                case FunctionError.Another_already_exists:
                    text = "구매불가";
                    break;
                case FunctionError.NoPart:
                    text = "22,000 ￦";
                    break;
                default:
                    break;
            }

            if (i >= CostumButtonText.Length)
                break;

            // Prices: a set shows 22,000 and a single part 11,000. For CharacterPlayer 1, buttons
            // 2 and 3 show 20,000 on any tab; for example, the female Party shirt (i = 3) shows
            // 20,000 rather than 11,000.
            if (text.Contains("￦"))
            {
                if(CostumPart != CType.Set)
                    text = "11,000 ￦";

                if (GameInformation.CharacterPlayer == 1)
                    if( i >= 2)
                    text = "20,000 ￦";

            }
            CostumButtonText[i].text = text;
            // Called for every result, so each button's listener matches the label just written.
            ButtonClickEvent(i, functionError);
        }
    }

    /// <summary>
    /// Static so the lambda can call itself. A set key in IAPInformation.m_CostumList returns
    /// Another_already_exists if its shirt or pants key is absent from the list, and NoPart
    /// otherwise; a set key absent from the list is existence. A part key is NoPart when present
    /// and existence when absent.
    /// </summary>
    static Func<string,bool, FunctionError> isCostum = 
    (name, isSetItem) =>
    {
        if (isSetItem)
        {
            if (IAPInformation.m_CostumList.ContainsKey(name))
            {
                // Replace swaps every "set" in the key. For example, a key ending
                // ".campus.male_set" yields keys ending ".campus.male_shirt" and
                // ".campus.male_pants".
                string[] partName = new string[2] { name.Replace("set", CType.Shirt.ToString().ToLower()), name.Replace("set", CType.Pants.ToString().ToLower()) };
                for (int i = 0; i < 2; i++)
                {
                    if(isCostum(partName[i], false) == FunctionError.existence)
                    {
                        return FunctionError.Another_already_exists;
                    }
                }
                return FunctionError.NoPart;
            }
            else
            {
                return FunctionError.existence;
            }
        }
        else
        {
            return IAPInformation.m_CostumList.ContainsKey(name) ? FunctionError.NoPart : FunctionError.existence;
        }
    };
    /// <summary>
    /// Builds the product ID for a costume on the current tab and character, then classifies it
    /// with isCostum.
    /// </summary>
    FunctionError isCostumChechk(string CostumTypeKey, bool isSetitem)
    {
        string key = GetProductID(CostumTypeKey);
        return isCostum(key, isSetitem);
    }

    /// <summary>
    /// Lowercases all three parts. For example, "Hanbok1" for FeMale on the Set tab ends in
    /// ".hanbok1.female_set" after the fixed prefix.
    /// </summary>
    string GetProductID(string CostumTypeKey)
    {
        var characterType = CharacterType.ToString().ToLower();
        var costumType = CostumPart.ToString().ToLower();
        return $"legendsofastra.{CostumTypeKey.ToLower()}.{characterType}_{costumType}";
    }

    void Chechk(string key, ref bool[] isCostum)
    {
        if(CostumPart == CType.Shirt)
        {

        }
    }

    /// <summary>
    /// Posts one purchase to the item mall buy endpoint while the loading panel is shown. The
    /// request carries a code hashed by GameInformation.Md5Sum from the user number, the character
    /// number and timerLoadingScreen.key_val.
    /// </summary>
    IEnumerator BuyCostumPHP(int itemID)
    {
        int nItemCount = 1;
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

        string ItemMall_Buy_Url = "https://cdn.example/DatabasePhp/ItemMall_SP/Shop/ItemMall_Buy.php";
        WWWForm ItemMall_Buy_Form = new WWWForm();
        ItemMall_Buy_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        ItemMall_Buy_Form.AddField("chargen", GameInformation.CharacterPlayer);
        ItemMall_Buy_Form.AddField("codec", code);
        // itemID is sent offset by 35, and the item type is the tab plus one, e.g. 1 for Set and 3
        // for Shirt.
        ItemMall_Buy_Form.AddField("prodid", itemID + 35);
        ItemMall_Buy_Form.AddField("count", nItemCount);
        ItemMall_Buy_Form.AddField("itemmall_itemtype", (int)CostumPart + 1);
        ItemMall_Buy_Form.AddField("emailID", GameInformation.emailID);
        ItemMall_Buy_Form.AddField("itemPurchased", string.Empty);
        ItemMall_Buy_Form.AddField("orderNumber", string.Empty);
        ItemMall_Buy_Form.AddField("charName", GameInformation.FinalUsername);

        WWW ItemMall_Buy_post = new WWW(ItemMall_Buy_Url, ItemMall_Buy_Form);

        yield return ItemMall_Buy_post.Get;

        // On any request error it logs, then starts itself again with the same itemID and waits
        // for that run, so it repeats until a request succeeds.
        if (ItemMall_Buy_post.error != null)
        {
            Debug.Log("error buy : " + ItemMall_Buy_post.error);
            yield return StartCoroutine(BuyCostumPHP(itemID));
            yield break;
        }

        // After success, the labels and the costume inventory reload before the confirm panel is
        // hidden and the loading panel is closed.
        yield return StartCoroutine(CostumPHP());
        yield return InventoryDataHandler.Instance.InventoryReload(InventoryDataHandler.InventoryType.COSTUME);

        UIScreenManager.Instance.ForceHide("ItemMallConfirmPurchasePanel");
        // The loading panel is closed only if it is still the active screen under that name.
        var loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if (loading != null)
            loading.OnBack();
    }
}
