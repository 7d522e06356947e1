/*
 * Asks the player to confirm a gemstone upgrade. Yes runs a coroutine that shows the success
 * message and then rebuilds the item detail window. Both No and OnBack restore the player view on
 * the equipment panel. OnBack also force-hides this panel by name, while No uses the base back
 * handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeGemstoneConfirmationScreen : ActiveScreen
{
    [SerializeField]
    private GemStoneSlot gemStoneSlot;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnYesButtonClick()
    {
        StartCoroutine(UpgradeGemstone());
    }

    public void OnNoButtonClick()
    {
        // The as cast yields null unless the returned screen is an EquipmentScreen, so that panel
        // must be active.
        EquipmentScreen screen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        screen.ShowPlayer();
        base.OnBack();
    }

    override public void OnBack()
    {
        EquipmentScreen screen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        screen.ShowPlayer();
        UIScreenManager.Instance.ForceHide("UpgradeGemstoneConfirmationPanel");
    }

    public IEnumerator UpgradeGemstone()
    {
        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
        DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
        screen.InitializeMessage("Gemstone upgraded successfully");
        ItemDetailWindowScreen itemDetailWindowScreen = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;
        // Refreshes the detail window after the message appears; that panel must already be
        // active.
        itemDetailWindowScreen.SetUpWindow();
        yield return null;
    }
}
