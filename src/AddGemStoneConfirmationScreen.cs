/*
 * Confirmation dialog whose yes button shows a success message in the dynamic error panel and then
 * rebuilds the item detail window. Its no button shows the player on the equipment screen again
 * and closes itself. Both handlers fetch other screens through UIScreenManager, so those panels
 * must already be active.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class AddGemStoneConfirmationScreen : ActiveScreen
{
    void Start()
    {
    }

    void Update()
    {
        
    }

    public void OnYesButtonClick()
    {
        StartCoroutine(AddGemstone());
    }

    public void OnNoButtonClick()
    {
        var equipScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        equipScreen.ShowPlayer();
        OnBack();
    }

    public IEnumerator AddGemstone()
    {
        // Show runs before GetActiveScreen so that the panel is active when it is looked up.
        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty,-1);
        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

        dynamicErrorScreen.InitializeMessage("Gemstone added successfully");

        ItemDetailWindowScreen itemDetailWindow = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;     
        
        itemDetailWindow.SetUpWindow();

        yield return null;
    }

}
