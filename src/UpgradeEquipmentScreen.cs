/*
 * Holds the item chosen for upgrade and a list of material slots, capped at five, and exposes the
 * current slot and both icon images as read-only properties. Materials are added one at a time,
 * and DeactivateUpgradeSlot clears both the current slot and the materials. In the shown code,
 * currentSlot is assigned only through the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeEquipmentScreen : ActiveScreen
{
    [Space(10)]
    [Header("SLOTS FOR UPGRADE")]
    [SerializeField]
    private InventorySlot currentSlot;
    [SerializeField]
    private List<InventorySlot> materialList;

    [Space(10)]
    [Header("GRADE AND ITEM")]
    [SerializeField]
    private Image gradeIconSprite;
    [SerializeField]
    private Image itemIconSprite;

    [SerializeField]
    private Image notifContainer;
    [SerializeField]
    private Text notifLabel;

    [SerializeField]
    private Image materialsContainer;

    public InventorySlot CurrentSlot {
        get {
            return currentSlot;
        }
    }

    public Image GradeIconSprite {
        get {
            return gradeIconSprite;
        }
    }

    public Image ItemIconSprite {
        get {
            return itemIconSprite;
        }
    }

    public void OnBackButtonClick()
    {
        OnBack();
    }

    public void OnStartButtonClick()
    {
        // Returns early when no item is selected or no materials are queued; nothing else follows
        // yet.
        if(currentSlot == null || materialList.Count <= 0)
            return;
    }

    public void DeactivateUpgradeSlot()
    {
        // Clears both values together, so a later Start click hits the guard until new values are
        // provided.
        currentSlot = null;
        materialList.Clear();
    }

    public void AddInventorySlotToUpradeList( InventorySlot inventorySlotForUpgrade )
    {
        // With five materials already queued, a sixth is silently ignored; duplicates and null
        // slots are not checked.
        if (materialList.Count >= 5)
            return;

        materialList.Add(inventorySlotForUpgrade);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void OnBack()
    {
        base.OnBack();
    }

}
