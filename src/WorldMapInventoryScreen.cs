/*
 * Shows a paged list of companions, potions or friends in one pool of ten reusable slot objects
 * under content. WindowType picks the data set: "Add" uses the companion lists, "Equip" the potion
 * lists and any other value the friend arrays, all filled by other code. Update watches the world
 * y of the first and tenth slot; past a threshold it locks the ScrollRect, steps counterDown and
 * starts the matching Initialize coroutine for the previous or next ten entries, which rebinds the
 * slots and unlocks scrolling 0.2 seconds later. The back button saves equipped potions to the
 * server, refreshes companion status on a start screen, or just closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class WorldMapInventoryScreen : ActiveScreen
{
    [SerializeField]
    GameObject background;
    [SerializeField]
    GameObject content;

    public Text headerText;
    public Text noMessage;

    [SerializeField]
    GameObject slotbutton;
    [SerializeField]
    GameObject backbutton;

    /// <summary>
    /// Parallel lists read at the same index by InitializeCompanion; companion_Name decides how
    /// many entries exist, so the other three must be at least as long.
    /// </summary>
    public List<string> companion_Id = new List<string>();
    public List<string> companion_Name = new List<string>();
    public List<string> companion_Type = new List<string>();
    public List<bool> companion_isSummon = new List<bool>();

    /// <summary>
    /// Parallel lists for the potion page; potion_Name sets the count and the other three are read
    /// at the same index.
    /// </summary>
    public List<string> potion_Id = new List<string>();
    public List<string> potion_Name = new List<string>();
    public List<int> potion_Count = new List<int>();
    public List<bool> potion_isEquip = new List<bool>();

    /// <summary>
    /// Parallel arrays for the friend page; Friends_Name.Length sets the count.
    /// </summary>
    public string[] Friends_Name;
    public string[] Friends_Level;
    public string[] Friends_Gender;
    public string[] Friends_Id;

    /// <summary>
    /// Compared with "Add" and "Equip" by Update, OnBackButtonClick and the Initialize coroutines,
    /// and copied into each bound slot.
    /// </summary>
    string windowType;

    public string WindowType
    {
        get { return this.windowType; }
        set { this.windowType = value; }
    }

    /// <summary>
    /// Lock for page changes: set true when Update starts one and back to false only at the end of
    /// an Initialize coroutine, so no second change starts while one is loading.
    /// </summary>
    bool isPassed = false;

    /// <summary>
    /// Index of the page on screen; page n shows entries n*10 to n*10+9, so page 2 binds entries 20
    /// to 29 to slots 0 to 9.
    /// </summary>
    int counterDown = 0;
    int pageCOunter = 0;
    /// <summary>
    /// Tells ResetData where to place content: true for a forward step or a fresh Show, false after
    /// stepping back.
    /// </summary>
    bool showTop = false;
    /// <summary>
    /// Highest page index Update will step to; a forward step needs counterDown below it, so pages
    /// 0 to maximumPageCount can be reached.
    /// </summary>
    public int maximumPageCount;

    public override void Show()
    {
        // Starts loading the companion inventory in the background the first time; the Show below
        // does not wait for it.
        if (!PetInventoryDataHandler.Instance.IsFirstLoadPetInventory)
        {
            StartCoroutine(PetInventoryDataHandler.Instance.LoadCompanionInventoryData(false, null, null));
        }

        base.Show();
        // Makes the next ResetData put content at local y 0.
        this.showTop = true;
    }

    public override void OnBack()
    {
        // Closes by force-hiding the screen under this GameObject's name instead of calling the
        // base OnBack.
        UIScreenManager.Instance.ForceHide(base.name);
    }

    public GameObject SlotButton
    {
        get { return this.slotbutton; }
    }

    public GameObject BackButton
    {
        get { return this.backbutton; }
    }

    void Update()
    {
        // Backward step: when the first slot's world y falls below -9.02 and the list is past page
        // 0, the page index drops by one and the previous ten entries are bound. Scrolling is
        // frozen so content cannot move while slots are rebound.
        if (content.transform.GetChild(0).position.y < -9.02f && counterDown > 0 && !isPassed)
        {
            counterDown--;
            pageCOunter--;

            isPassed = true;
            content.transform.parent.parent.GetComponent<ScrollRect>().elasticity = 0.0f;
            content.transform.parent.parent.GetComponent<ScrollRect>().vertical = false;
            content.transform.parent.parent.GetComponent<ScrollRect>().enabled = false;

            // Stepping back makes ResetData lay content out at local y 597 instead of 0.
            showTop = false;

            if (WindowType == "Add")
            {
                StartCoroutine(InitializeCompanion((counterDown * 10), counterDown * 10 + 10));
            }
            else if (WindowType == "Equip")
            {
                StartCoroutine(InitializePotion((counterDown * 10), counterDown * 10 + 10));
            }
            else
            {
                StartCoroutine(InitializeFriends((counterDown * 10), counterDown * 10 + 10));
            }
        }

        // Forward step: when the tenth slot's world y rises above -12.75 and another page exists,
        // the next ten entries are bound. Content needs at least ten children, since GetChild(9)
        // is read every frame; checking isPassed again stops both steps firing in one frame.
        if (content.transform.GetChild(9).position.y > -12.75f && counterDown < this.maximumPageCount && isPassed == false)
        {
            isPassed = true;
            content.transform.parent.parent.GetComponent<ScrollRect>().elasticity = 0.0f;
            content.transform.parent.parent.GetComponent<ScrollRect>().vertical = false;
            content.transform.parent.parent.GetComponent<ScrollRect>().enabled = false;

            showTop = true;

            counterDown++;
            pageCOunter++;

            if (WindowType == "Add")
            {
                StartCoroutine(InitializeCompanion((counterDown * 10), counterDown * 10 + 10));
            }
            else if (WindowType == "Equip")
            {
                StartCoroutine(InitializePotion((counterDown * 10), counterDown * 10 + 10));
            }
            else
            {
                StartCoroutine(InitializeFriends((counterDown * 10), counterDown * 10 + 10));
            }
        }
    }

    #region OnClickEvents

    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // If the hand tutorial panel is open, it moves on to its stage-start step first.
        HandTutorialScreen activeScreen = (HandTutorialScreen)UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel");
        if (activeScreen)
        {
            activeScreen.WorldMapStageStartTutorial();
        }

        // For the companion window this method does not call OnBack; it refreshes companion status
        // on the world map start panel, or on the Chaos Gate start panel when the world map one is
        // not active.
        if (WindowType == "Add")
        {
            WorldMapStartScreen startScreenVer2 = (WorldMapStartScreen)UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel");
            if (startScreenVer2 != null)
            {
                startScreenVer2.UpdateCompanionStatus(false);
            }
            else
            {
                ChaosGateStartScreen chaosGateStartScreen = (ChaosGateStartScreen)UIScreenManager.Instance.GetActiveScreen("ChaosGateStartPanel");
                chaosGateStartScreen.UpdateCompanionStatus(false);
            }
        }
        else if (WindowType == "Equip")
        {
            // Potions are saved to the server first; the window closes only when the save
            // succeeds.
            StartCoroutine(UpdatePotionStatus());
        }
        else
        {
            OnBack();
        }
    }

    /// <summary>
    /// Picks the request format by ReadOnlyValue.LocalServer; both send the item IDs of the two
    /// potion slots.
    /// </summary>
    IEnumerator UpdatePotionStatus()
    {
        if(ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_UpdatePotionStatus());
        }
        else
        {
            yield return StartCoroutine(OLD_UpdatePotionStatus());
        }
    }

    IEnumerator renew_UpdatePotionStatus()
    {
        string Update_PotionStatus_Url = "https://www.gamedata.example/DatabasePhp/WorldMap_/renew_Update_PotionStatus.php";
        WWWForm Update_PotionStatus_Form = new WWWForm();
        Update_PotionStatus_Form.AddField("uuid", GameInformation.UserUniqueID);
        Update_PotionStatus_Form.AddField("pot1id", EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemID);
        Update_PotionStatus_Form.AddField("pot2id", EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemID);

        WWWUtility wWWUtility = new WWWUtility();
        yield return StartCoroutine(wWWUtility.CreateWWW( Update_PotionStatus_Url, Update_PotionStatus_Form,
            (EchoData) =>
            {
                try
                {
                    // The reply is JSON; a retCode under 1 becomes an exception carrying the text
                    // from ErrorString, and a parse error is returned the same way instead of
                    // thrown. Only a retCode of 1 or more closes the window.
                    JSONNode node = JSON.Parse(EchoData);

                    int retCode = node["BlessedPotionInfo"]["retCode"].AsInt;
                    if (retCode < 1)
                    {
                        return new System.Exception(wWWUtility.ErrorString(retCode));
                    }

                    OnBack();
                    return null;
                }
                catch (System.Exception ex) { return ex; }
            }, false, true));
        
    }

    IEnumerator OLD_UpdatePotionStatus()
    {
        // The loading panel stays up through retries and is hidden only once a reply arrives
        // without error.
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);

        // Check value sent as codec: MD5 of the user number, the character value and key_val
        // joined in that order.
        string code = GameInformation.Md5Sum(string.Concat(GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer.ToString(), timerLoadingScreen.key_val));
        string Update_PotionStatus_Url = "https://www.gamedata.example/DatabasePhp/WorldMap_/Update_PotionStatus.php";
        WWWForm Update_PotionStatus_Form = new WWWForm();
        Update_PotionStatus_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Update_PotionStatus_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Update_PotionStatus_Form.AddField("codec", code);
        Update_PotionStatus_Form.AddField("pot1id", EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemID);
        Update_PotionStatus_Form.AddField("pot2id", EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemID);
        WWW Update_PotionStatus_post = new WWW(Update_PotionStatus_Url, Update_PotionStatus_Form);

        yield return Update_PotionStatus_post.Get;

        if (Update_PotionStatus_post.error != null)
        {
            // On a network error the whole save restarts through UpdatePotionStatus, which again
            // chooses between the two request paths, and this repeats as long as errors come back.
            yield return StartCoroutine(UpdatePotionStatus());
        }
        else
        {
            UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");

            // Reply "0" means saved and closes the window; "1" and "2" are only logged as
            // rollbacks, "-1" as no data, and any other text does nothing.
            if (Update_PotionStatus_post.text == "0")
            {
                OnBack();
            }
            else if (Update_PotionStatus_post.text == "1")
            {
                Debug.Log("rollback");
            }
            else if (Update_PotionStatus_post.text == "2")
            {
                Debug.Log("rollback");
            }
            else if (Update_PotionStatus_post.text == "-1")
            {
                Debug.Log("no data");
            }
        }
    }

    #endregion

    /// <summary>
    /// Moves the panel background to local x 309 for the right side or -359 for the left, keeping y
    /// and z.
    /// </summary>
    public void Position(bool rightSide)
    {
        if (rightSide == true)
        {
            this.background.transform.localPosition = new Vector3(309f, background.transform.localPosition.y, background.transform.localPosition.z);
        }
        else
        {
            this.background.transform.localPosition = new Vector3(-359f, background.transform.localPosition.y, background.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Runs at the start of each Initialize coroutine: places content by showTop and hides all
    /// slots, so slots with no entry on a short last page stay hidden.
    /// </summary>
    private void ResetData()
    {
        if (showTop == true)
        {
            content.transform.localPosition = new Vector3(content.transform.localPosition.x, 0.0f, content.transform.localPosition.z);
        }
        else
        {
            content.transform.localPosition = new Vector3(content.transform.localPosition.x, 597f, content.transform.localPosition.z);
        }
            

        for (int i = 0; i < content.transform.childCount; i++)
        {
            content.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    #region CharacterList

    /// <summary>
    /// Binds friends min to max-1 into slots i % 10, skipping indexes past the end of Friends_Name.
    /// The gender string is stored on the slot and also names the portrait sprite in the extras
    /// bundle; every slot gets the blue "Invite to Party" button.
    /// </summary>
    public IEnumerator InitializeFriends(int min, int max)
    {
        ResetData();

        for (int i = min; i < max; i++)
        {
            if (Friends_Name.Length > i)
            {
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().WindowType = this.windowType;
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Id = Friends_Id[i];

                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Name.text = Friends_Name[i];
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Name.gameObject.SetActive(true);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Type.text = Localization.Localize("Lvl.") + " " + Friends_Level[i];
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Type.gameObject.SetActive(true);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Gender = Friends_Gender[i];
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, Friends_Gender[i]);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ItemImage.color = Color.white;
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button blue 2");
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.color = Color.white;
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>(). ButtonImage.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Invite to Party");
                content.transform.GetChild(i % 10).gameObject.SetActive(true);
            }
        }

        // After 0.2 seconds scrolling is turned back on and isPassed cleared, which lets Update
        // react to the scroll position again.
        yield return new WaitForSeconds(0.2f);

        content.transform.parent.parent.GetComponent<ScrollRect>().enabled = true;
        content.transform.parent.parent.GetComponent<ScrollRect>().elasticity = 0.1f;
        content.transform.parent.parent.GetComponent<ScrollRect>().vertical = true;
        isPassed = false;
    }

    #endregion

    #region CompanionList

    /// <summary>
    /// Same binding for companions: any type containing "Support" is labeled plain "Support", the
    /// icon is looked up by companion name, and a summoned companion gets a red "Unsummon" button
    /// while others get a blue "Summon".
    /// </summary>
    public IEnumerator InitializeCompanion(int min, int max)
    {
        ResetData();

        for (int i = min; i < max; i++)
        {
            if (companion_Name.Count > i)
            {
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().WindowType = this.windowType;
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Id = companion_Id[i];
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Name.text = Localization.Localize(companion_Name[i]);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Name.gameObject.SetActive(true);
                
                if(companion_Type[i].Contains("Support"))
                {
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Type.text = Localization.Localize("Support");
                }
                else
                {
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Type.text = Localization.Localize(companion_Type[i]);
                }

                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Type.gameObject.SetActive(true);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, companion_Name[i]);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ItemImage.color = Color.white;

                if (companion_isSummon[i] == true)
                {
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button red 2");
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Unsummon");
                }
                else
                {
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button blue 2");
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Summon");
                }

                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.color = Color.white;
                
                content.transform.GetChild(i % 10).gameObject.SetActive(true);
            }
        }

        yield return new WaitForSeconds(0.2f);

        content.transform.parent.parent.GetComponent<ScrollRect>().enabled = true;
        content.transform.parent.parent.GetComponent<ScrollRect>().elasticity = 0.1f;
        content.transform.parent.parent.GetComponent<ScrollRect>().vertical = true;
        isPassed = false;
    }

    #endregion

    #region PotionList

    /// <summary>
    /// Same binding for potions: the icon is looked up by potion name, the quantity shows as "x"
    /// plus the count (3 becomes "x3"), and an equipped potion gets a red "Unequip" button while
    /// others get a blue "Equip".
    /// </summary>
    public IEnumerator InitializePotion(int min, int max)
    {
        ResetData();

        for (int i = min; i < max; i++)
        {
            if (potion_Name.Count > i)
            {
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().WindowType = this.windowType;
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Id = potion_Id[i];
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Name.text = Localization.Localize(potion_Name[i]);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Name.gameObject.SetActive(true);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ItemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, potion_Name[i]);
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ItemImage.color = Color.white;
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().Quantity = "x" + potion_Count[i];

                if(potion_isEquip[i] == true)
                {
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button red 2");
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Unequip");
                }
                else
                {
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button blue 2");
                    content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Equip");
                }
                content.transform.GetChild(i % 10).GetComponent<WorldMapInventorySlot>().ButtonImage.color = Color.white;

                content.transform.GetChild(i % 10).gameObject.SetActive(true);
            }
        }

        // Unlocks scrolling and clears isPassed as in InitializeFriends.
        yield return new WaitForSeconds(0.2f);

        content.transform.parent.parent.GetComponent<ScrollRect>().enabled = true;
        content.transform.parent.parent.GetComponent<ScrollRect>().elasticity = 0.1f;
        content.transform.parent.parent.GetComponent<ScrollRect>().vertical = true;
        isPassed = false;
    }

    #endregion
}
