/*
 * Wires the four accessory sub-menu buttons of the blacksmith panel to actions. Each action opens
 * an accessory panel and switches the view back to the main menu. It sets the shared
 * BlacksmithScreenManager.m_ePrevScreen to ACCESSORY, so the manager's back button runs
 * BackToMainAccessory. It also points the inventory screen at the matching tab, when one is open,
 * and closes the inventory message.
 */
using UnityEngine;

public class BlacksmithScreen_Accesory : MonoBehaviour
{
    public BlacksmithScreen m_pBlacksmithScreen;

    public GameObject mainMenu;
    public GameObject weaponMenu;
    public GameObject accessoryMenu;
    public GameObject upgradeButton;
    public GameObject advanceButton;
    public GameObject ChildUpgradeButton;
    public UnityEngine.UI.Text header;

    /// <summary>
    /// Caches the same menu objects from "BlacksmithPanel" as the manager, then binds the button
    /// listeners.
    /// </summary>
    public void Init()
    {
        m_pBlacksmithScreen = (BlacksmithScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel");

        mainMenu = m_pBlacksmithScreen.mainMenu;
        weaponMenu = m_pBlacksmithScreen.weaponMenu;
        accessoryMenu = m_pBlacksmithScreen.accessoryMenu;
        upgradeButton = m_pBlacksmithScreen.upgradeButton;
        advanceButton = m_pBlacksmithScreen.advanceButton;
        ChildUpgradeButton = m_pBlacksmithScreen.ChildUpgradeButton;
        header = m_pBlacksmithScreen.header;

        // Found by hierarchy position: the first child of the panel's first child, then a child
        // named "MenuAccessory". If that is missing, Find returns null and the next line throws.
        Transform accesory = m_pBlacksmithScreen.gameObject.transform.GetChild(0).GetChild(0).Find("MenuAccessory");

        // Children 0 to 3 must be buttons in the order production, upgrade, options, material.
        // Reordering them in the hierarchy rewires which action each click runs.
        UnityEngine.UI.Button accessory_production = accesory.GetChild(0).GetComponent<UnityEngine.UI.Button>();
        // Listeners are added rather than replaced, so running Init twice makes each click run its
        // action twice.
        accessory_production.onClick.AddListener(() => { AccessoryAction(); });
        UnityEngine.UI.Button accessory_upgrade = accesory.GetChild(1).GetComponent<UnityEngine.UI.Button>();
        accessory_upgrade.onClick.AddListener(() => { OnAccesoryUpgared(); });
        UnityEngine.UI.Button options = accesory.GetChild(2).GetComponent<UnityEngine.UI.Button>();
        options.onClick.AddListener(() => { OnGivingOptions(); });
        UnityEngine.UI.Button factory = accesory.GetChild(3).GetComponent<UnityEngine.UI.Button>();
        factory.onClick.AddListener(() => { OnMaterialProduction(); });
    }

    // 악세사리 (서브) 클릭 
    public void AccessoryAction()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        mainMenu.SetActive(true);                           // 메인 메뉴 
        weaponMenu.SetActive(false);                        // 무기 메뉴 off
        accessoryMenu.SetActive(false);                     // 악세사리 메뉴 off

        // On Active
        BlacksmithScreenManager.m_ePrevScreen = BlacksmithScreenManager.EPrevScreen.ACCESSORY;

        AccessoryFabrication accessorymanu = (AccessoryFabrication)UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel");

        // Show is called only when the fabrication panel is not already active, and the panel is
        // then looked up again.
        if (accessorymanu == null)
        {
            UIScreenManager.Instance.Show("BlacksmithAccessoryFabricationPanel");
            accessorymanu = (AccessoryFabrication)UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel");
        }

        InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        if (invensystemscreen != null)
        {
            // OnChangeTab(false) followed by the accessory tab is the pattern for production and
            // upgrade. Material production passes true and opens the material tab instead.
            invensystemscreen.OnChangeTab(false);
            invensystemscreen.OnAccessoryTabButtonClick();
        }
        CloseInventoryMessage();
    }

    public void OnAccesoryProduction()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("BlacksmithAccessoryFabricationPanel");
        AccessoryUpgrade manuscreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel") as AccessoryUpgrade;
        mainMenu.SetActive(true);// 메인 메뉴 
        accessoryMenu.SetActive(false);// 악세사리 메뉴 off
        CloseInventoryMessage();

        BlacksmithScreenManager.m_ePrevScreen = BlacksmithScreenManager.EPrevScreen.ACCESSORY;

        InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        if (invensystemscreen != null)
        {
            invensystemscreen.OnChangeTab(false);
            invensystemscreen.OnAccessoryTabButtonClick();
        }
        CloseInventoryMessage();
    }

    public void OnAccesoryUpgared()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("BlacksmithAccessoryUpgrade");

        AccessoryUpgrade manuscreen = (AccessoryUpgrade)UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryUpgrade");
        if (manuscreen != null)
        {
            // Must follow Show so the panel can be found. It then moves the panel to the fixed
            // local position (-316, -36, -120).
            manuscreen.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-316, -36, -120);
        }

        mainMenu.SetActive(true);// 메인 메뉴 
        accessoryMenu.SetActive(false);// 악세사리 메뉴 off
        CloseInventoryMessage();
        BlacksmithScreenManager.m_ePrevScreen = BlacksmithScreenManager.EPrevScreen.ACCESSORY;

        InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        if (invensystemscreen != null)
        {
            invensystemscreen.OnChangeTab(false);
            invensystemscreen.OnAccessoryTabButtonClick();
        }
        CloseInventoryMessage();
    }

    public void OnGivingOptions()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("BlacksmithAccessoryGivingOptions");
        mainMenu.SetActive(true);// 메인 메뉴 
        accessoryMenu.SetActive(false);// 악세사리 메뉴 off
        CloseInventoryMessage();
        BlacksmithScreenManager.m_ePrevScreen = BlacksmithScreenManager.EPrevScreen.ACCESSORY;

        InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
        if (invensystemscreen != null)
        {
            // The options action switches to the accessory tab without calling OnChangeTab first.
            invensystemscreen.OnAccessoryTabButtonClick();
        }
        CloseInventoryMessage();
    }

    public void OnMaterialProduction()
    {
        // This action plays no tap sound.
        UIScreenManager.Instance.Show("BlacksmithMateriaProcessing");
        mainMenu.SetActive(true);// 메인 메뉴 
        accessoryMenu.SetActive(false);// 악세사리 메뉴 off
        CloseInventoryMessage();
        BlacksmithScreenManager.m_ePrevScreen = BlacksmithScreenManager.EPrevScreen.ACCESSORY;

        InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        if (invensystemscreen != null)
        {
            invensystemscreen.OnChangeTab(true);
            invensystemscreen.OnMaterialTabButtonClick();
        }

        CloseInventoryMessage();
    }

    // 인벤토리 메시지를 닫는다
    private void CloseInventoryMessage()
    {
        UIScreenManager.Instance.Run<InventorySystemScreen>("InventorySystemPanel", "SetActiveFalse");
    }
}
