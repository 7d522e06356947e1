/*
 * Exposes the inspector-assigned array of item mall slots through a read-write property.
 */
using UnityEngine;

public class ItemMallContainer : MonoBehaviour
{
    [SerializeField]
    private ItemMallSlot[] itemMallSlotArray;

    public ItemMallSlot[] ItemMallSlotArray
    {
        get { return itemMallSlotArray; }
        set { itemMallSlotArray = value; }
    }
}
