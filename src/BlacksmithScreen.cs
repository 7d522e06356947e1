/*
 * Blacksmith menu screen that holds no logic of its own. Start adds a BlacksmithScreenManager to
 * the same GameObject and initializes it. Every button handler, and the back-button hook, then
 * forwards straight to that manager. The public GameObject and Text fields hold panel, button and
 * header references set in the Unity inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blacksmith screen, It's a child of ActiveScreen
/// </summary>
public class BlacksmithScreen : ActiveScreen
{
    public GameObject mainMenu;
    public GameObject weaponMenu;
    public GameObject accessoryMenu;
    public GameObject upgradeButton;
    public GameObject advanceButton;
    public GameObject ChildUpgradeButton;
    public Text header;
    /// <summary>
    /// Reference for BlacksmithScreenManager class
    /// </summary>
    public BlacksmithScreenManager m_pBlacksmithScreenManager;
    /// <summary>
    /// Medthod to set the instance for the class BlacksmithScreenManager 
    /// </summary>
    void Start()
    {
        // AddComponent creates a new manager at Start and replaces whatever the inspector assigned
        // to this field. Before Start runs, the handlers below can only call that inspector value.
        m_pBlacksmithScreenManager = this.gameObject.AddComponent<BlacksmithScreenManager>();
        // Init runs right after creation, so the manager is set up before any button handler can
        // reach it.
        m_pBlacksmithScreenManager.Init();
    }
    /// <summary>
    /// Medthod to initialize the OnBackButtonRun()
    /// </summary>
    public override void OnBackButtonRun()
    {
        // The base screen handles its own back behaviour first, and the manager gets its turn
        // afterwards.
        base.OnBackButtonRun();

        m_pBlacksmithScreenManager.OnBackButtonRun();
    }
    /// <summary>
    /// Medthod to select the OnClickWeaponMenu button
    /// </summary>
    public void OnClickWeaponMenu()
    {
        // Like every handler below, this is a one-line pass-through. Button wiring in the scene
        // targets this screen, while the behaviour lives in the manager.
        m_pBlacksmithScreenManager.OnClickWeaponMenu();
    }
    /// <summary>
    /// Medthod to select the OnClickAccessoryMenu button
    /// </summary>
    public void OnClickAccessoryMenu()
    {
        m_pBlacksmithScreenManager.OnClickAccessoryMenu();
    }
    /// <summary>
    /// Medthod to select the OnCraftEvolutionStoneButtonClick button
    /// </summary>
    public void OnCraftEvolutionStoneButtonClick()
    {
        m_pBlacksmithScreenManager.OnCraftEvolutionStoneButtonClick();
    }
    /// <summary>
    /// Medthod to select the OnPotionManufactureButtonClick button
    /// </summary>
    public void OnPotionManufactureButtonClick()
    {
        m_pBlacksmithScreenManager.OnPotionManufactureButtonClick();
    }
    /// <summary>
    /// Medthod to select the OnBackMenu button
    /// </summary>
    public void OnBackMenu()
    {
        m_pBlacksmithScreenManager.OnBackMenu();
    }
    /// <summary>
    /// Medthod to select the OnUpgradeEquipmentButtonClick button
    /// </summary>
    public void OnUpgradeEquipmentButtonClick()
    {
        m_pBlacksmithScreenManager.OnUpgradeEquipmentButtonClick();
    }
    /// <summary>
    /// Medthod to select the OnAdvanceButtonClick button
    /// </summary>
    public void OnAdvanceButtonClick()
    {
        m_pBlacksmithScreenManager.OnAdvanceButtonClick();
    }
    /// <summary>
    /// Medthod to select the OnEquipmentSocketingButtonClick button
    /// </summary>
    public void OnEquipmentSocketingButtonClick()
    {
        m_pBlacksmithScreenManager.OnEquipmentSocketingButtonClick();
    }
    /// <summary>
    /// Medthod to select the OnBlacksmithFusionClick button
    /// </summary>
    public void OnBlacksmithFusionClick()
    {
        m_pBlacksmithScreenManager.OnBlacksmithFusionClick();
    }
    /// <summary>
    /// Medthod to select the OnEvolutionButtonClick button
    /// </summary>
    public void OnEvolutionButtonClick()
    {
        m_pBlacksmithScreenManager.OnEvolutionButtonClick();
    }
}
