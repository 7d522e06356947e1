/*
 * Shows what a dismantle produced, then, on close, reloads the open weapon or armor tab and
 * reopens the item detail window on the first unequipped item of the same kind.
 * InitializeDismantleResult sets icon, name and amount and records the dismantled kind in
 * isFromWeapon or IsFromArmor. ShowNextItem reads those flags and clears them only when it finds a
 * matching slot. The result must be initialized while the inventory screen's CurrentSlot still
 * holds the dismantled item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DismantleObtainScreen : ActiveScreen
{
    [SerializeField] private Image outputSprite;
    [SerializeField] private Text outputSpriteLabel;
    [SerializeField] private Text outputAmountLabel;
    public bool isFromWeapon = false;
    public bool IsFromArmor = false;
    public override void Show()
    {
        base.Show();
        var lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (lobbyHUDScreen != null)
        {
            // Only when the lobby HUD is active is the text on the stamina canvas's first child
            // disabled; nothing in this class enables it again.
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).GetComponent<Text>().enabled = false;
        }
    }

    IEnumerator CloseButtonAction()
    {
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen(ScreenID.InventorySystemPanel) as InventorySystemScreen;
        if (inventoryScreen != null)
        {
            // The material flag is cleared in every case, and the flag for the open tab is cleared
            // before that tab is re-initialized and awaited.
            InventoryDataHandler.Instance.FirstLoadMaterial = false;

            if (inventoryScreen.IsWeaponTabOpen)
            {
                InventoryDataHandler.Instance.FirstLoadWeapon = false;
                yield return StartCoroutine(inventoryScreen.InitializeWeaponTab(false));
            }
            else if (inventoryScreen.IsArmorTabOpen)
            {
                InventoryDataHandler.Instance.FirstLoadArmor = false;
                yield return StartCoroutine(inventoryScreen.InitializeArmorTab(false));
            }
        }
        DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen(ScreenID.DynamicYesNoConfirmationPanel) as DynamicYesNoConfirmationScreen;
        // The dismantle is confirmed on DismantleConfirmationPanel, which has closed already: no yes/no panel may be up.
        if (dynamicYesNoConfirmationScreen != null)
            dynamicYesNoConfirmationScreen.OnBack();
        // Runs only after the tab reload completes, so ShowNextItem scans the refreshed slots.
        ShowNextItem();
    }
    public void OnCloseButtonClick()
    {
        StartCoroutine(CloseButtonAction());
    }

    public void ShowNextItem()
    {
        // This panel is hidden first, and the detail window is force-hidden before being reopened
        // for the chosen slot.
        UIScreenManager.Instance.ForceHide(ScreenID.DismantleObtainPanel);
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen(ScreenID.InventorySystemPanel) as InventorySystemScreen;
        // Slots are scanned in hierarchy order, and the first full, unequipped slot of the
        // dismantled kind is picked.
        InventorySlot[] slotList = inventoryScreen.gameObject.GetComponentsInChildren<InventorySlot>();
        if (slotList != null)
        {
            foreach (var slot in slotList)
            {
                if (isFromWeapon)
                {
                    if (slot.InventorySlotState == InventorySlot.SlotState.FULL &&
                                    slot.WeaponItemData.itemStatus == WeaponItem.ItemStatus.UNEQUIPPED)
                    {
                        ResetBools();
                        inventoryScreen.CurrentSlot = slot;
                        UIScreenManager.Instance.ForceHide(ScreenID.ItemDetailWindowPanel);
                        inventoryScreen.ShowItemDetailWindow();
                        break;
                    }
                }
                else if (IsFromArmor)
                {
                    if (slot.InventorySlotState == InventorySlot.SlotState.FULL
                    && slot.ArmorItemData.itemStatus == ArmorItem.ItemStatus.UNEQUIPPED)
                    {
                        ResetBools();
                        inventoryScreen.CurrentSlot = slot;
                        UIScreenManager.Instance.ForceHide(ScreenID.ItemDetailWindowPanel);
                        inventoryScreen.ShowItemDetailWindow();
                        break;
                    }
                }
            }
        }
    }

    void ResetBools()
    {
        isFromWeapon = false;
        IsFromArmor = false;
    }

    /// <summary>
    /// The output name serves as both the localization key and the sprite key in the material
    /// bundle.
    /// </summary>
    public void InitializeDismantleResult(string dismantleOutput, int amount)
    {
        outputSpriteLabel.text = Localization.Localize(dismantleOutput);
        // A missing sprite still shows the image at full white, since its color is reset here
        // regardless.
        outputSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleURLAddress.materialBundleURL, GameInformation.materialBundleVersion, dismantleOutput);
        outputSprite.color = Color.white;
        outputAmountLabel.text = "x" + amount.ToString();
        InventorySystemScreen inventoryScreen = UIScreenManager.Instance.GetActiveScreen(ScreenID.InventorySystemPanel) as InventorySystemScreen;
        if (inventoryScreen.CurrentSlot.WeaponItemData != null)
        {
            isFromWeapon = true;

        }
        else
        {
            IsFromArmor = true;
        }
    }
}
