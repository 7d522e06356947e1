/*
 * Shows a confirmation after a trade registration and, when its okay button is pressed, resets the
 * trade panel and refreshes open inventory views before going back. ExecuteOkay runs as a
 * coroutine, so an open inventory tab finishes reloading before OnBack closes the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TradeRegisterSuccessScreen : ActiveScreen {
    [SerializeField]
    private Text itemName;

    #region Properties
    public Text ItemName { get { return itemName; } set { itemName = value; } }
    #endregion

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// Sets the label to the registered item's name.
    /// </summary>
    public void InitializeItemName(string passedItemName)
    {
        itemName.text = passedItemName;
    }

    public override void OnBack()
    {
        base.OnBack();
    }


    public void OnOkayButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // Started as a coroutine so the yielded tab reloads can span frames.
        StartCoroutine(ExecuteOkay());
    }

    IEnumerator ExecuteOkay()
    {
        // The trade panel is used without a null check, so it must be active here; the inventory
        // and companion lookups may be null.
        TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen("TradeToPanel") as TradeToScreen;
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        CompanionInventoryScreen petInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;

        tradeToScreen.TradeSlot.ResetData();
        tradeToScreen.TradeSlot.InitializeDefaultTradeSlot();
        tradeToScreen.ResetFields();

        if (inventorySystemScreen != null)
        {
            // Only the first open tab, checked in this order, is reloaded; if no tab is open, none
            // is.
            if (inventorySystemScreen.IsMaterialsTabOpen)
            {
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
                yield return StartCoroutine(inventorySystemScreen.InitializeMaterialsTab(false, false));
            }
            else if (inventorySystemScreen.IsWeaponTabOpen)
            {
                InventoryDataHandler.Instance.FirstLoadWeapon = false;
                yield return StartCoroutine(inventorySystemScreen.InitializeWeaponTab(false, false));
            }
            else if (inventorySystemScreen.IsArmorTabOpen)
            {
                // The armor tab clears both the armor and the armor costume load flags.
                InventoryDataHandler.Instance.FirstLoadArmor = false;
                InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                yield return StartCoroutine(inventorySystemScreen.InitializeArmorTab(false, false));
            }
            else if (inventorySystemScreen.IsItemsTabOpen)
            {
                InventoryDataHandler.Instance.FirstLoadItem = false;
                yield return StartCoroutine(inventorySystemScreen.InitializeItemTab());
            }
        }

        if(petInventoryScreen != null)
        {   
            PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
            // Called directly rather than yielded, so this step is not waited on.
            petInventoryScreen.InitializePetInventory(false, false);
        }

        // Reached only after any yielded tab reload has completed.
        OnBack();
    }
}
