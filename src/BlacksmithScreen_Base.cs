/*
 * Provides the default behaviour shared by the blacksmith screen variants. Init caches the menu
 * objects and header from the active "BlacksmithPanel". The button handlers play a tap sound,
 * toggle mainMenu, weaponMenu and accessoryMenu, set the header and show panels through
 * UIScreenManager. They also switch the inventory tab and close the inventory message. Subclasses
 * may override the virtual handlers. The non-virtual ones behave the same in every variant. Init
 * must run before any handler, because the menu fields are null until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlacksmithScreen_Base : MonoBehaviour
{
    public BlacksmithScreen m_pBlacksmithScreen;

    public GameObject mainMenu;
    public GameObject weaponMenu;
    public GameObject accessoryMenu;
    public GameObject upgradeButton;
    public GameObject advanceButton;
    public GameObject ChildUpgradeButton;
    public UnityEngine.UI.Text header;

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
    }

    // 인벤토리 메시지를 닫는다
    protected void CloseInventoryMessage()
    {
        UIScreenManager.Instance.Run<InventorySystemScreen>("InventorySystemPanel", "SetActiveFalse");
    }

    /// <summary>
    /// Delegates to whatever back screen BlacksmithPanel reports. A null result there throws.
    /// </summary>
    public virtual void OnBackButtonRun()
    {
        m_pBlacksmithScreen.GetBackScreen().RunBackButtonMine();
    }

    // 무기 메뉴(서브) 클릭
    public virtual void OnClickWeaponMenu()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // The header joins two localized strings with " / ".
        header.text = Localization.Localize("Weapon") + " / " + Localization.Localize("Equipment");
        mainMenu.SetActive(false);                      // 메인 메뉴 off
        weaponMenu.SetActive(true);                     // 무기 메뉴  

        // The coroutine runs on this component, so Unity stops it if this GameObject is
        // deactivated or destroyed.
        StartCoroutine(AssetLoad.Get.LoadAll());
    }

    // 악세사리 메뉴(서브) 클릭
    public virtual void OnClickAccessoryMenu()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        header.text = Localization.Localize("Blacksmith");
        mainMenu.SetActive(false);                      // 메인 메뉴 off
        // Only the main menu is hidden here. The weapon menu's state is left as it was.
        accessoryMenu.SetActive(true);                  // 악세사리 메뉴 
    }

    // 진화석 조합 클릭
    public virtual void OnCraftEvolutionStoneButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("CraftingPanel");

        StartCoroutine(AssetLoad.Get.LoadAll());
    }

    // 포션 제조 클릭
    public virtual void OnPotionManufactureButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("PotionManufacturePanel");

        CloseInventoryMessage();
    }

    public virtual void OnBackMenuWeapon()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // Unlike OnClickWeaponMenu, the header is set to "Blacksmith" when returning to the weapon
        // menu.
        header.text = Localization.Localize("Blacksmith");

        mainMenu.SetActive(false);                      // 메인 메뉴 off
        weaponMenu.SetActive(true);                     // 무기 메뉴  
        accessoryMenu.SetActive(false);                 // 악세서리 메뉴 off
    }

    public void OnBackMenuAccessory()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        header.text = Localization.Localize("Blacksmith");
        mainMenu.SetActive(false);                      // 메인 메뉴 off
        weaponMenu.SetActive(false);                    // 무기 메뉴 off
        accessoryMenu.SetActive(true);                  // 악세서리 메뉴 on
    }

    public virtual void OnBackMenu()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // While the weapon menu is active, the first open weapon sub-screen, checked in the order
        // upgrade, advance, fusion, handles the back itself and the menus stay as they are. The
        // main menu returns only when none of them is open.
        if (weaponMenu.activeSelf)
        {
            BlacksmithUpgradeEquipmentScreen upgrade = (BlacksmithUpgradeEquipmentScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel");
            BlacksmithAdvanceScreen advance = (BlacksmithAdvanceScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel");
            BlacksmithFusionScreen fusion = (BlacksmithFusionScreen)UIScreenManager.Instance.GetActiveScreen("BlacksmithFusionSystemPanel");

            if (upgrade != null)
            {
                upgrade.OnBackButtonClick();
            }
            else if (advance != null)
            {
                advance.OnBackButtonClick();
            }
            else if (fusion != null)
            {
                fusion.OnBackButtonClick();
            }
            else
            {
                header.text = Localization.Localize("Blacksmith");
                mainMenu.SetActive(true);                       // 메인 메뉴 on
                weaponMenu.SetActive(false);                    // 무기 메뉴 off
                accessoryMenu.SetActive(false);                 // 악세서리 메뉴 off
            }
        }
        else
        {
            header.text = Localization.Localize("Blacksmith");
            mainMenu.SetActive(true);                       // 메인 메뉴 on
            weaponMenu.SetActive(false);                    // 무기 메뉴 off
            accessoryMenu.SetActive(false);                 // 악세서리 메뉴 off
        }
        
    }

    /// <summary>
    /// Plays no sound and shows no panel. The Normal variant does both before calling this. The tab
    /// switch happens only when the inventory screen is active.
    /// </summary>
    public virtual void OnUpgradeEquipmentButtonClick()
    {
        InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        if (invensystemscreen != null)
        {
            invensystemscreen.OnChangeTab(false);
            invensystemscreen.OnWeaponTabButtonClick();
        }

        mainMenu.SetActive(true);                       // 메인 메뉴 on
        weaponMenu.SetActive(false);                    // 무기 메뉴 off
        CloseInventoryMessage();
    }

    public virtual void OnAdvanceButtonClick()
    {
        InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        if (invensystemscreen != null)
        {
            invensystemscreen.OnChangeTab(false);
            invensystemscreen.OnWeaponTabButtonClick();
        }

        SoundManager.Instance.PlaySFX("ButtonTap");
        // The inventory tab is switched before the advance panel is shown.
        UIScreenManager.Instance.Show("BlacksmithAdvancePanel");

        CloseInventoryMessage();
    }

    public virtual void OnBlacksmithFusionClick()
    {
        InventorySystemScreen invensystemscreen = (InventorySystemScreen)UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");

        if (invensystemscreen != null)
        {
            invensystemscreen.OnChangeTab(false);
            invensystemscreen.OnWeaponTabButtonClick();
        }

        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("BlacksmithFusionSystemPanel");

        CloseInventoryMessage();
    }

    /// <summary>
    /// Non-virtual, so socketing behaves the same in every variant.
    /// </summary>
    public void OnEquipmentSocketingButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("BlacksmithSocketingPanel");

        CloseInventoryMessage();
    }

    /// <summary>
    /// Also non-virtual. Evolution returns to the main menu view before showing its panel.
    /// </summary>
    public void OnEvolutionButtonClick()
    {
        mainMenu.SetActive(true);				// 메인 메뉴 on
        accessoryMenu.SetActive(false);			// 악세사리 메뉴 off
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("BlacksmithAccessoryEvolution");

        CloseInventoryMessage();
    }
}
