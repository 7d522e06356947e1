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

        base.OnBack();
    }

    public override void OnBack()
    {
        UIScreenManager.Instance.ForceHide(ScreenID.DismantleConfirmationPanel);
    }

    public IEnumerator DismantleEquipment()
    {
        UIScreenManager.Instance.Show("DismantleObtainPanel");
        DismantleObtainScreen dismantleObtainScreen = UIScreenManager.Instance.GetActiveScreen(ScreenID.DismantleObtainPanel) as DismantleObtainScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen(ScreenID.InventorySystemPanel) as InventorySystemScreen;

        if (inventorySystemScreen.CurrentSlot.ArmorItemData != null)
        {
            dismantleResult = "Armor fragment";
        }
        else if (inventorySystemScreen.CurrentSlot.WeaponItemData != null)
        {
            dismantleResult = "Weapon fragment";
        }

        dismantleAmount = 1;
        dismantleObtainScreen.InitializeDismantleResult(dismantleResult, dismantleAmount);

        yield return null;
    }
}
