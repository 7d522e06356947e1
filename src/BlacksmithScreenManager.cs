/*
 * Coordinates the blacksmith screen and its back navigation. Init caches menu objects from the
 * active "BlacksmithPanel" and adds the accessory and handler components to this GameObject. It
 * also resets the navigation state, creates a back button outside the tutorial and plays the
 * blacksmith sound. Most button methods record in the static m_ePrevScreen where a back press
 * should return. They then delegate to the handler and hide the opened panel's own "BackButton".
 * OnClickBackButton reads m_ePrevScreen to pick one step back and hides screens by their position
 * in UIScreenManager.loadedScreenNames, so it relies on the order in which screens were loaded.
 */
using UnityEngine;

public class BlacksmithScreenManager : MonoBehaviour
{
    /// <summary>
    /// Level the manager's back button returns to. END has no back action.
    /// </summary>
    public enum EPrevScreen
    {
        EMPTY,
        MAIN,
        WEAPON,
        ACCESSORY,
        EVOLUTION,
        POTION,
        END
    }

    public BlacksmithScreen m_pBlacksmithScreen;
    /// <summary>
    /// Static, so it is shared by every instance and is also written by BlacksmithScreen_Accesory.
    /// Init resets it to EMPTY.
    /// </summary>
    public static EPrevScreen m_ePrevScreen;

    private PotionManufactureScreen m_pPotionManufactureScreen;
    private BlacksmithUpgradeEquipmentScreen m_pBlacksmithUpgradeEquipmentScreen;
    private BlacksmithAdvanceScreen m_pBlacksmithAdvanceScreen;
    private BlacksmithFusionScreen m_pBlacksmithFusionScreen;

    public GameObject mainMenu;
    public GameObject weaponMenu;
    public GameObject accessoryMenu;
    public GameObject upgradeButton;
    public GameObject advanceButton;
    public GameObject ChildUpgradeButton;
    public UnityEngine.UI.Text header;
    public BlacksmithScreen_Accesory m_pBlacksmithScreen_Accesory;
    public BlacksmithScreenHandler m_pBlacksmithScreenHandler;
    public GameObject m_pBackButton;
    public GameObject m_pBackButtonCanvas;

    /// <summary>
    /// Local position and size of the created back button, applied only in CreateBackButton.
    /// </summary>
    private int BACKBUTTON_POSX = -565;
    private int BACKBUTTON_POSY = 318;
    private int BACKBUTTON_SIZEX = 101;
    private int BACKBUTTON_SIZEY = 66;


    public void Init()
    {
        // If the named screen is not a BlacksmithScreen the cast throws. If the lookup returns
        // null, the field reads that follow throw instead.
        m_pBlacksmithScreen = (BlacksmithScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel");

        mainMenu = m_pBlacksmithScreen.mainMenu;
        weaponMenu = m_pBlacksmithScreen.weaponMenu;
        accessoryMenu = m_pBlacksmithScreen.accessoryMenu;
        upgradeButton = m_pBlacksmithScreen.upgradeButton;
        advanceButton = m_pBlacksmithScreen.advanceButton;
        ChildUpgradeButton = m_pBlacksmithScreen.ChildUpgradeButton;
        header = m_pBlacksmithScreen.header;

        // The accessory component wires its own button listeners in its Init. The handler must be
        // initialised before any click is forwarded to it.
        m_pBlacksmithScreen_Accesory = gameObject.AddComponent<BlacksmithScreen_Accesory>();
        m_pBlacksmithScreen_Accesory.Init();

        m_pBlacksmithScreenHandler = gameObject.AddComponent<BlacksmithScreenHandler>();
        m_pBlacksmithScreenHandler.Init();

        // With EMPTY, the first back press goes straight to the lobby.
        m_ePrevScreen = EPrevScreen.EMPTY;

        CreateBackButton();
        SoundManager.Instance.StopNPCSFX();
        SoundManager.Instance.PlaySFX("Blacksmith");
    }

    // 무기 메뉴(서브) 클릭
    public void OnClickWeaponMenu()
    {
        m_ePrevScreen = EPrevScreen.MAIN;

        m_pBlacksmithScreenHandler.OnClickWeaponMenu();
        // In the tutorial, OffBackPanelBackButton does nothing, so the panel keeps its back
        // button.
        OffBackPanelBackButton(m_pBlacksmithScreen.gameObject);
    }

    // 악세사리 메뉴(서브) 클릭
    public void OnClickAccessoryMenu()
    {
        m_ePrevScreen = EPrevScreen.MAIN;

        m_pBlacksmithScreenHandler.OnClickAccessoryMenu();
        OffBackPanelBackButton(m_pBlacksmithScreen.gameObject);
    }

    // 진화석 조합 클릭
    public void OnCraftEvolutionStoneButtonClick()
    {
        // Leaves m_ePrevScreen unchanged, so a later back press acts on the previous level.
        m_pBlacksmithScreenHandler.OnCraftEvolutionStoneButtonClick();
    }

    // 포션 제조 클릭
    public void OnPotionManufactureButtonClick()
    {
        m_ePrevScreen = EPrevScreen.POTION;

        m_pBlacksmithScreenHandler.OnPotionManufactureButtonClick();

        // The handler call must come first so the panel it shows is active when it is looked up
        // here. If the lookup returns null, the .gameObject access throws.
        m_pPotionManufactureScreen = (PotionManufactureScreen)UIScreenManager.Instance.GetActiveScreen("PotionManufacturePanel");
        OffBackPanelBackButton(m_pPotionManufactureScreen.gameObject);
    }

    public void OnBackMenu()
    {
        m_pBlacksmithScreenHandler.OnBackMenu();
    }

    public void OnUpgradeEquipmentButtonClick()
    {
        // Weapon sub-screens record WEAPON, so back runs BackToMainWeapon and returns to the
        // weapon menu.
        m_ePrevScreen = EPrevScreen.WEAPON;

        m_pBlacksmithScreenHandler.OnUpgradeEquipmentButtonClick();

        m_pBlacksmithUpgradeEquipmentScreen = (BlacksmithUpgradeEquipmentScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel");
        OffBackPanelBackButton(m_pBlacksmithUpgradeEquipmentScreen.gameObject);
    }

    public void OnAdvanceButtonClick()
    {
        m_ePrevScreen = EPrevScreen.WEAPON;

        m_pBlacksmithScreenHandler.OnAdvanceButtonClick();

        m_pBlacksmithAdvanceScreen = (BlacksmithAdvanceScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel");
        OffBackPanelBackButton(m_pBlacksmithAdvanceScreen.gameObject);
    }

    public void OnBlacksmithFusionClick()
    {
        m_ePrevScreen = EPrevScreen.WEAPON;

        m_pBlacksmithScreenHandler.OnBlacksmithFusionClick();

        m_pBlacksmithFusionScreen = (BlacksmithFusionScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel");
        OffBackPanelBackButton(m_pBlacksmithFusionScreen.gameObject);
    }

    public void OnEquipmentSocketingButtonClick()
    {
        m_pBlacksmithScreenHandler.OnEquipmentSocketingButtonClick();
    }

    public void OnEvolutionButtonClick()
    {
        // Evolution records ACCESSORY, so back goes through BackToMainAccessory.
        m_ePrevScreen = EPrevScreen.ACCESSORY;
        m_pBlacksmithScreenHandler.OnEvolutionButtonClick();
    }

    // 뒤로가기 클릭 
    public void OnClickBackButton()
    {
        // Each case steps back one level. Example: from the main menu, open weapons (MAIN), then
        // upgrade (WEAPON). The first back hides loadedScreenNames[4], shows the weapon menu and
        // sets MAIN. The second runs the handler's OnBackMenu and sets EMPTY. The third returns to
        // the lobby.
        switch (m_ePrevScreen)
        {
            case EPrevScreen.EMPTY: BackToLobby(); break;
            case EPrevScreen.MAIN:
                m_ePrevScreen = EPrevScreen.EMPTY;
                m_pBlacksmithScreenHandler.OnBackMenu();
                break;
            case EPrevScreen.WEAPON:
                m_ePrevScreen = EPrevScreen.MAIN;
                BackToMainWeapon();
                break;
            case EPrevScreen.ACCESSORY:
                m_ePrevScreen = EPrevScreen.MAIN;
                BackToMainAccessory();
                break;
            // EVOLUTION only resets the state and hides nothing.
            case EPrevScreen.EVOLUTION:
                m_ePrevScreen = EPrevScreen.EMPTY;
                break;
            case EPrevScreen.POTION:
                m_ePrevScreen = EPrevScreen.EMPTY;
                BackToMain();
                break;
            case EPrevScreen.END: break;
        }

       // Plays for every case, END included.
       SoundManager.Instance.PlaySFX("ButtonTap");
    }

    public void OnBackButtonRun()
    {
        m_pBlacksmithScreenHandler.OnBackButtonRun();
    }

    private void BackToMainAccessory()
    {
        // The number of loaded screens decides what is hidden. With 5, index 4 is the top screen.
        // With 6, indexes 5 and then 4 are hidden, top first. Any other count hides nothing, but
        // the accessory menu is still shown below.
        int activescreencount = UIScreenManager.Instance.loadedScreenNames.Count;

        switch (activescreencount)
        {
            case 5:
                {
                    InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
                    AccessoryUpgrade accessory = (AccessoryUpgrade)UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade");
                    // When the accessory upgrade screen is open, its check list and load flags are
                    // reset before it is hidden. The selected item is re-selected by InventoryID
                    // only when it has a non-empty name.
                    if (accessory != null)
                    {
                        accessory.ResetCheckList();
                        accessory.InitSetting = false;
                        InventoryDataHandler.Instance.FirstLoadAccessory = false;
                        InventorySystemScreen.m_bMessagePopupWindow = false;

                        if (accessory.itemdata != null && string.IsNullOrEmpty(accessory.itemdata.ItemName) == false)
                        {
                            accessory.SelectItemUnUpdate(accessory.itemdata.InventoryID);
                        }
                        accessory.AccessorySetting(invensystemscreen);
                    }
                    // Index 4 is hidden whether or not the accessory upgrade screen was found.
                    UIScreenManager.Instance.ForceHide(UIScreenManager.Instance.loadedScreenNames[4]);
                    break;
                }
            case 6:
                UIScreenManager.Instance.ForceHide(UIScreenManager.Instance.loadedScreenNames[5]);
                UIScreenManager.Instance.ForceHide(UIScreenManager.Instance.loadedScreenNames[4]);
                break;
        }

        m_pBlacksmithScreenHandler.OnBackMenuAccessory();
    }

    private void BackToMainWeapon()
    {
        // Assumes the weapon sub-panel sits at index 4. With fewer than five loaded names, the
        // indexer throws.
        UIScreenManager.Instance.ForceHide(UIScreenManager.Instance.loadedScreenNames[4]);
        m_pBlacksmithScreenHandler.OnBackMenuWeapon();
    }

    private void BackToMain()
    {
        UIScreenManager.Instance.ForceHide(UIScreenManager.Instance.loadedScreenNames[4]);
    }

    /// <summary>
    /// Turns the lobby HUD container back on, then hides indexes 3, 2 and 1 from the top down and
    /// leaves index 0. The lobby HUD lookup must succeed, or the next line throws.
    /// </summary>
    private void BackToLobby()
    {
        LobbyHUDScreen lobbyhudscreen = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");
        lobbyhudscreen.hudContainer.gameObject.SetActive(true);
        UIScreenManager.Instance.ForceHide(UIScreenManager.Instance.loadedScreenNames[3]);
        UIScreenManager.Instance.ForceHide(UIScreenManager.Instance.loadedScreenNames[2]);
        UIScreenManager.Instance.ForceHide(UIScreenManager.Instance.loadedScreenNames[1]);
    }

    /// <summary>
    /// Hides the child named "BackButton" on an opened panel, leaving the button from
    /// CreateBackButton as the back control. In the tutorial it does nothing.
    /// </summary>
    private void OffBackPanelBackButton(GameObject _pGameObject)
    {
        if (GameManager.Instance.IsTutorial()==false)
        {
            // The first lookup is used only as a truth test through Unity's object-to-bool
            // conversion. The second lookup fetches the object again to deactivate it.
            if (Util.CUtil.FindGetChildObject(_pGameObject, "BackButton"))
            {
                Util.CUtil.FindGetChildObject(_pGameObject, "BackButton").SetActive(false);
            }
        }
    }

    private void CreateBackButton()
    {
        if (GameManager.Instance.IsTutorial() == false)
        {
            // Runs only outside the tutorial. The button is parented to this transform, its scale
            // is reset to 1, and its clicks are routed to OnClickBackButton.
            m_pBackButton = UIScreenManager.Instance.CreateObject("Back Button", "back button", this.transform);
            m_pBackButton.GetComponent<RectTransform>().localPosition = new Vector2(BACKBUTTON_POSX, BACKBUTTON_POSY);
            m_pBackButton.GetComponent<RectTransform>().sizeDelta = new Vector2(BACKBUTTON_SIZEX, BACKBUTTON_SIZEY);
            m_pBackButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            m_pBackButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { OnClickBackButton(); });
        }
    }
}
