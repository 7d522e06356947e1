/*
 * Shows how much of three sand materials the player holds against a requirement of 10 each, and
 * lets them pick one for gem stone creation. Show resets the counts, totals the materialCount of
 * every FULL inventory slot whose material name matches each sand, and writes "have/need" labels,
 * red when short. Clicking a sand that falls short opens the requirement navigation panel and
 * force-hides this panel. Otherwise the click hands the sand's sprite name, a required amount and
 * the sand's ID to the active gem stone creation screen, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandSelectionScreen : ActiveScreen {

    [SerializeField]
    private Text unrefinedSandCapLabel;

    [SerializeField]
    private Text greaterSandCapLabel;

    [SerializeField]
    private Text illustrousSandCapLabel;

    /// <summary>
    /// These totals are recomputed on every Show. Several inventory slots holding the same sand are
    /// added together.
    /// </summary>
    private int unrefinedSandCurrentValue = 0;

    private int greateSandCurrentValue = 0;

    private int illustrousSandCurrentValue = 0;

    /// <summary>
    /// These names must exactly equal materialName in the inventory data and the entries in
    /// AvailableEnhancementMaterials, because both lookups compare whole strings.
    /// </summary>
    private const string UNREFINED_SAND_STRING = "Unrefined Sand";

    private const string GREATER_SAND_STRING = "Greater Sand";

    private const string ILLUSTROUS_SAND_STRING = "Illustrious Sand";

    /// <summary>
    /// ResetValues sets these requirements back to 10 on every Show.
    /// </summary>
    private int unrefinedSandReqValue = 10;

    private int greaterSandReqValue = 10;

    private int illustrousSandReqValue = 10;

    public override void OnBack()
    {
        base.OnBack();
    }

    public void ResetValues()
    {
        unrefinedSandCurrentValue = 0;
        unrefinedSandReqValue = 10;

        greateSandCurrentValue = 0;
        greaterSandReqValue = 10;

        illustrousSandCurrentValue = 0;
        illustrousSandReqValue = 10;
    }

    public override void Show()
    {
        base.Show();

        // This must run before the loops, because they add onto the current totals. Without it,
        // reopening the panel would count everything twice.
        ResetValues();

        for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
        {
            // Example: FULL slots holding 4 and 7 Unrefined Sand give 11, so the label reads 11/10
            // in white. A single slot with 9 gives 9/10 in red. Slots that are not FULL are
            // skipped.
            if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(UNREFINED_SAND_STRING))
            {
                unrefinedSandCurrentValue += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
            }
        }

        for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
        {
            if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(GREATER_SAND_STRING))
            {
                greateSandCurrentValue += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
            }
        }

        for (int i = 0; i < InventoryDataHandler.Instance.MaterialInventorySlot.Count; i++)
        {
            if (InventoryDataHandler.Instance.MaterialInventorySlot[i].InventorySlotState == InventorySlot.SlotState.FULL && InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialName.Equals(ILLUSTROUS_SAND_STRING))
            {
                illustrousSandCurrentValue += InventoryDataHandler.Instance.MaterialInventorySlot[i].MaterialItemData.materialCount;
            }
        }

        unrefinedSandCapLabel.text = unrefinedSandCurrentValue.ToString() + "/" + unrefinedSandReqValue.ToString();
        greaterSandCapLabel.text = greateSandCurrentValue.ToString() + "/" + greaterSandReqValue.ToString();
        illustrousSandCapLabel.text = illustrousSandCurrentValue.ToString() + "/" + illustrousSandReqValue.ToString();

        // Red marks a sand the player cannot pick yet. Reaching exactly the requirement counts as
        // enough.
        if (unrefinedSandCurrentValue < unrefinedSandReqValue)
        {
            unrefinedSandCapLabel.color = Color.red;
        }
        else
        {
            unrefinedSandCapLabel.color = Color.white;
        }

        if (greateSandCurrentValue < greaterSandReqValue)
        {
            greaterSandCapLabel.color = Color.red;
        }
        else
        {
            greaterSandCapLabel.color = Color.white;
        }

        if (illustrousSandCurrentValue < illustrousSandReqValue)
        {
            illustrousSandCapLabel.color = Color.red;
        }
        else
        {
            illustrousSandCapLabel.color = Color.white;
        }
    }

    public void OnUnrefinedSandClick(Image sandSprite)
    {
        // This is the same test as the label colour, so a red label leads to the requirement
        // panel.
        if (unrefinedSandCurrentValue < unrefinedSandReqValue)
        {
            UIScreenManager.Instance.Show("RequirementNavPanel");
            RequirementNavScreen requirementNavScreen = (RequirementNavScreen)UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel");
            requirementNavScreen.InitializeRequirementNavValues(UNREFINED_SAND_STRING, false, false);
            UIScreenManager.Instance.ForceHide("SandSelectionPanel");
        }
        else
        {
            GemStoneCreationScreen gemStoneScreen = (GemStoneCreationScreen)UIScreenManager.Instance.GetActiveScreen("GemStoneCreationPanel");

            // If the gem stone creation panel is not active, nothing happens and this panel stays
            // open.
            if (gemStoneScreen != null)
            {
                gemStoneScreen.InitializeSelectedSand(sandSprite.sprite.name, unrefinedSandReqValue);

                // The ID comes from the parallel AvailableEnhancementMaterialsID array at the
                // name's index. A missing name gives index -1 and the array lookup throws; a
                // non-numeric entry makes int.Parse throw.
                int index = System.Array.IndexOf(InventoryDataHandler.Instance.AvailableEnhancementMaterials, UNREFINED_SAND_STRING);
                gemStoneScreen.SandID = int.Parse(InventoryDataHandler.Instance.AvailableEnhancementMaterialsID[index]);

                OnBack();
            }
        }
    }

    public void OnGreaterSandClick(Image sandSprite)
    {
        if (greateSandCurrentValue < greaterSandReqValue)
        {
            UIScreenManager.Instance.Show("RequirementNavPanel");
            RequirementNavScreen requirementNavScreen = (RequirementNavScreen)UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel");
            requirementNavScreen.InitializeRequirementNavValues(GREATER_SAND_STRING, false, false);
            UIScreenManager.Instance.ForceHide("SandSelectionPanel");
        }
        else
        {
            GemStoneCreationScreen gemStoneScreen = (GemStoneCreationScreen)UIScreenManager.Instance.GetActiveScreen("GemStoneCreationPanel");

            if (gemStoneScreen != null)
            {
                gemStoneScreen.InitializeSelectedSand(sandSprite.sprite.name, unrefinedSandReqValue);

                // This is the same ID lookup as for unrefined sand, keyed by this sand's name.
                int index = System.Array.IndexOf(InventoryDataHandler.Instance.AvailableEnhancementMaterials, GREATER_SAND_STRING);
                gemStoneScreen.SandID = int.Parse(InventoryDataHandler.Instance.AvailableEnhancementMaterialsID[index]);

                OnBack();
            }
        }
    }

    public void OnIllustrousSandClick(Image sandSprite)
    {
        if (illustrousSandCurrentValue < illustrousSandReqValue)
        {
            UIScreenManager.Instance.Show("RequirementNavPanel");
            RequirementNavScreen requirementNavScreen = (RequirementNavScreen)UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel");
            requirementNavScreen.InitializeRequirementNavValues(ILLUSTROUS_SAND_STRING, false, false);
            UIScreenManager.Instance.ForceHide("SandSelectionPanel");
        }
        else
        {
            GemStoneCreationScreen gemStoneScreen = (GemStoneCreationScreen)UIScreenManager.Instance.GetActiveScreen("GemStoneCreationPanel");

            if (gemStoneScreen != null)
            {
                gemStoneScreen.InitializeSelectedSand(sandSprite.sprite.name, unrefinedSandReqValue);

                // This is the same ID lookup as for unrefined sand, keyed by this sand's name.
                int index = System.Array.IndexOf(InventoryDataHandler.Instance.AvailableEnhancementMaterials, ILLUSTROUS_SAND_STRING);
                gemStoneScreen.SandID = int.Parse(InventoryDataHandler.Instance.AvailableEnhancementMaterialsID[index]);

                OnBack();
            }
        }
    }

    public void OnCancelButtonClick()
    {
        OnBack();
    }

}
