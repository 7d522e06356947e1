/*
 * Confirms dismantling of the items selected in the inventory's bundle sell view. Yes runs a
 * coroutine that waits for the dismantled count, opens DismantleObtainPanel with an armor or
 * weapon fragment result and closes this panel. No returns the equipment screen to its player
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DismantleConfirmationScreen : ActiveScreen
{
    private string dismantleResult;
    private int dismantleAmount;
    void Start()
    {

    }
    void Update()
    {

    }
    public void OnYesButtonClick()
    {

        StartCoroutine(DismantleEquipment());
    }

    public void OnNoButtonClick()
    {
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        equipmentScreen.ShowPlayer();

        // Uses the base back behaviour rather than this class's OnBack, which force-hides the
        // panel.
        base.OnBack();
    }

    public override void OnBack()
    {
        UIScreenManager.Instance.ForceHide(ScreenID.DismantleConfirmationPanel);
    }

    public IEnumerator DismantleEquipment()
    {
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen(ScreenID.InventorySystemPanel) as InventorySystemScreen;
        // The selection of the bundle view goes to the server first; one fragment comes back an item.
        yield return StartCoroutine(inventorySystemScreen.InventoryBundleSellScreen.Dismantle(count => dismantleAmount = count));
        // A count of 0 means nothing was dismantled, so the panel closes without showing a result.
        if (dismantleAmount == 0)
        {
            OnBack();
            yield break;
        }
        UIScreenManager.Instance.Show("DismantleObtainPanel");
        DismantleObtainScreen dismantleObtainScreen = UIScreenManager.Instance.GetActiveScreen(ScreenID.DismantleObtainPanel) as DismantleObtainScreen;

        // The fragment type follows the inventory's current slot, checking armor before weapon; if
        // neither is set, dismantleResult keeps its earlier value.
        if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
        {
            dismantleResult = "Armor fragment";
        }
        else if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
        {
            dismantleResult = "Weapon fragment";
        }

        dismantleObtainScreen.InitializeDismantleResult(dismantleResult, dismantleAmount);
        OnBack();

        yield return null;
    }
}
