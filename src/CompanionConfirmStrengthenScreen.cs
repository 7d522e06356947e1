/*
 * Confirmation dialog shown over the companion strengthening or blacksmith screens, which closes
 * itself once the player answers. Both button handlers look up other panels by name through
 * UIScreenManager and act only on those currently active. Yes keeps the selection and only
 * rechecks the companion inventory page. No undoes the material just placed, using slotIndex to
 * find the inventory entry to unmark, then redraws the affected lists. No relies on SlotIndex
 * having been set to the chosen inventory entry before the player answers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Companion confirm strengthen screen.
/// </summary>
public class CompanionConfirmStrengthenScreen : ActiveScreen
{
    /// <summary>
    /// The slot index.
    /// </summary>
    [SerializeField]
    private int slotIndex;

    /// <summary>
    /// The message.
    /// </summary>
    [SerializeField]
    private Text message;

    /// <summary>
    /// Index of the inventory entry just chosen as material. No reduces it modulo 9 for companion
    /// slots or 16 for equipment slots to reach the entry to unmark.
    /// </summary>
    public int SlotIndex
    {
        get
        {
            return this.slotIndex;
        }

        set
        {
            this.slotIndex = value;
        }
    }

    /// <summary>
    /// Ons the yes button click.
    /// </summary>
    public void OnYesButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // The cast yields null when the companion inventory panel is not active, so on the
        // blacksmith screens Yes only plays the sound and closes.
        CompanionInventoryScreen _companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;

        if (_companionInventoryScreen != null)
        {
            _companionInventoryScreen.PageChecker();
        }

        // Closes at once, whereas No waits through OnBackFunction.
        this.OnBack();
    }

    /// <summary>
    /// Initializes the message.
    /// </summary>
    /// <param name="Message">Message.</param>
    public void InitializeMessage(string Message)
    {
        // The argument is a localization key, not display text; its localized result replaces the
        // label.
        this.message.text = Localization.Localize(Message);
    }

    /// <summary>
    /// Ons the no button click.
    /// </summary>
    public void OnNoButtonClick()
    {
        // Lookups for inactive panels return null. The branches below test which pairs are present
        // in order, so the companion pair takes precedence over both blacksmith pairs.
        CompanionInventoryScreen _companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
        CompanionStrengthenScreen _companionStrengthenScreen = UIScreenManager.Instance.GetActiveScreen("CompanionStrengthenPanel") as CompanionStrengthenScreen;
        InventorySystemScreen _inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        BlacksmithUpgradeEquipmentScreen _blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithAdvanceScreen _blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

        SoundManager.Instance.PlaySFX("ButtonTap");

        if (_companionInventoryScreen != null && _companionStrengthenScreen != null)
        {
            // Walks the pet material slots from the front. Example: with slots 0 and 1 FULL and
            // slot 2 empty, i=0 and i=1 take the FULL path, which does nothing unless slot 4 is
            // FULL. Then i=2 resets slot 1, the last filled slot before the gap.
            for (int i = 0; i < _companionStrengthenScreen.PetMaterialSlotList.Count; i++)
            {
                if (_companionStrengthenScreen.PetMaterialSlotList[i].PetMaterialSlotState != PetMaterialSlot.MaterialSlotState.FULL)
                {
                    // If slot 0 is already not FULL, no slot lies before it, so slot 0 itself is
                    // reset.
                    if (i == 0)
                    {
                        _companionStrengthenScreen.PetMaterialSlotList[i].ResetSlot(false);
                        // Unmarks the chosen inventory entry; for example, slotIndex 20 gives 20 %
                        // 9 = 2. The result must be a valid index into PetInventorySlotList.
                        _companionInventoryScreen.PetInventorySlotList[this.slotIndex % 9].IsMaterial = false;
                    }
                    else
                    {
                        _companionStrengthenScreen.PetMaterialSlotList[i - 1].ResetSlot(false);
                        _companionInventoryScreen.PetInventorySlotList[this.slotIndex % 9].IsMaterial = false;
                    }

                    // Rebuilds the inventory and strengthening data after the reset so the UI
                    // matches the slots. This path has no break, so each later non-full slot
                    // repeats the reset on its predecessor, followed by this rebuild.
                    _companionInventoryScreen.InitializePetInventory(false, false);
                    _companionStrengthenScreen.InitializeStrengtheningData(-1);
                }
                else
                {
                    // Uses a fixed index, so the list needs at least five entries once any FULL
                    // slot is reached. When slot 4 is also full, every slot was filled, so the
                    // last one is cleared and the walk ends.
                    if (_companionStrengthenScreen.PetMaterialSlotList[4].PetMaterialSlotState == PetMaterialSlot.MaterialSlotState.FULL)
                    {
                        _companionStrengthenScreen.PetMaterialSlotList[4].ResetSlot(false);
                        _companionInventoryScreen.PetInventorySlotList[this.slotIndex % 9].IsMaterial = false;

                        _companionInventoryScreen.InitializePetInventory(false, false);
                        _companionStrengthenScreen.InitializeStrengtheningData(-1);
                        
                        break;
                    }
                }

            }

            // Runs after the loop whichever path was taken, refreshing the shown probability and
            // the page state.
            _companionStrengthenScreen.SetStrengthenProbailityText();
            _companionInventoryScreen.PageChecker();
        }
        else if (_inventorySystemScreen != null && _blacksmithAdvanceScreen != null)
        {
            // Advancing uses a single material slot, so it is cleared directly without searching.
            _blacksmithAdvanceScreen.MaterialSlotItem.ResetData();
            _blacksmithAdvanceScreen.MaterialSlotItem.InitializeDefaultSlot(false);
            _blacksmithAdvanceScreen.ResetAdvancedItem();
            _blacksmithAdvanceScreen.ShowMessage();

            // Armor is checked before weapon here. The tab refresh runs as a coroutine started on
            // this screen.
            if (_inventorySystemScreen.IsArmorTabOpen == true)
            {
                StartCoroutine(_inventorySystemScreen.InitializeArmorTab(false, false));
            }
            else if (_inventorySystemScreen.IsWeaponTabOpen == true)
            {
                StartCoroutine(_inventorySystemScreen.InitializeWeaponTab(false, false));
            }
        }
        else if (_inventorySystemScreen != null && _blacksmithUpgradeEquipmentScreen != null)
        {
            // Same walk as for the pet slots, but every reset path breaks, so at most one material
            // slot is cleared.
            for (int i = 0; i < _blacksmithUpgradeEquipmentScreen.MaterialSlotList.Count; i++)
            {
                if (_blacksmithUpgradeEquipmentScreen.MaterialSlotList[i].MaterialSlotState != MaterialSlot.SlotState.FULL)
                {
                    if (i == 0)
                    {
                        // The slot ends EMPTY with SlotIndex -1 and no WeaponItemData, so it no
                        // longer points at any inventory entry.
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i].InitializeDefaultSlot(false);
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i].MaterialSlotState = MaterialSlot.SlotState.EMPTY;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i].SlotIndex = -1;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i].WeaponItemData = null;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i].InitializeDefaultSlot(false);
                        _blacksmithUpgradeEquipmentScreen.ShowMessage();

                        // Unlike the advance branch, weapon is checked before armor, and the tab
                        // is rebuilt with true as its first argument.
                        if (_inventorySystemScreen.IsWeaponTabOpen == true)
                        {
                            StartCoroutine(_inventorySystemScreen.InitializeWeaponTab(true, false));
                        }
                        else if (_inventorySystemScreen.IsArmorTabOpen == true)
                        {
                            StartCoroutine(_inventorySystemScreen.InitializeArmorTab(true, false));
                        }

                        _blacksmithUpgradeEquipmentScreen.InitializeUpgradingData(-1);

                        // Clears both material flags on the entry found by slotIndex % 16; for
                        // example, 35 % 16 = 3.
                        _inventorySystemScreen.InventorySlotList[this.slotIndex % 16].IsMaterial = false;
                        _inventorySystemScreen.InventorySlotList[this.slotIndex % 16].IsMainMaterial = false;

                        break;
                    }
                    else
                    {
                        // The first gap is at i, so slot i-1 is the last filled slot and the one
                        // removed.
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i - 1].InitializeDefaultSlot(false);
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i - 1].MaterialSlotState = MaterialSlot.SlotState.EMPTY;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i - 1].SlotIndex = -1;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i - 1].WeaponItemData = null;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[i - 1].InitializeDefaultSlot(false);
                        _blacksmithUpgradeEquipmentScreen.ShowMessage();

                        if (_inventorySystemScreen.IsWeaponTabOpen == true)
                        {
                            StartCoroutine(_inventorySystemScreen.InitializeWeaponTab(true, false));
                        }
                        else if (_inventorySystemScreen.IsArmorTabOpen == true)
                        {
                            StartCoroutine(_inventorySystemScreen.InitializeArmorTab(true, false));
                        }

                        _blacksmithUpgradeEquipmentScreen.InitializeUpgradingData(-1);

                        _inventorySystemScreen.InventorySlotList[this.slotIndex % 16].IsMaterial = false;
                        _inventorySystemScreen.InventorySlotList[this.slotIndex % 16].IsMainMaterial = false;

                        break;
                    }
                }
                else
                {
                    // Mirrors the pet case: only when all five slots are full is the last one
                    // cleared.
                    if (_blacksmithUpgradeEquipmentScreen.MaterialSlotList[4].MaterialSlotState == MaterialSlot.SlotState.FULL)
                    {
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[4].InitializeDefaultSlot(false);
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[4].MaterialSlotState = MaterialSlot.SlotState.EMPTY;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[4].SlotIndex = -1;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[4].WeaponItemData = null;
                        _blacksmithUpgradeEquipmentScreen.MaterialSlotList[4].InitializeDefaultSlot(false);
                        _blacksmithUpgradeEquipmentScreen.ShowMessage();

                        if (_inventorySystemScreen.IsWeaponTabOpen == true)
                        {
                            StartCoroutine(_inventorySystemScreen.InitializeWeaponTab(true, false));
                        }
                        else if (_inventorySystemScreen.IsArmorTabOpen == true)
                        {
                            StartCoroutine(_inventorySystemScreen.InitializeArmorTab(true, false));
                        }

                        _blacksmithUpgradeEquipmentScreen.InitializeUpgradingData(-1);

                        _inventorySystemScreen.InventorySlotList[this.slotIndex % 16].IsMaterial = false;
                        _inventorySystemScreen.InventorySlotList[this.slotIndex % 16].IsMainMaterial = false;

                        break;
                    }
                }
            }
        }
        // Closing is deferred through a coroutine instead of calling OnBack directly.
        StartCoroutine(OnBackFunction());
    }

    /// <summary>
    /// Ons the back function.
    /// </summary>
    /// <returns>The back function.</returns>
    public IEnumerator OnBackFunction()
    {
        // WaitForSeconds resumes on a later frame, so OnBack runs at least one frame after the
        // refreshes started above.
        yield return new WaitForSeconds(0.003f);
        this.OnBack();
    }

}
