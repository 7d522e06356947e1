/*
 * Item-creation screen holding a list of CreateItemSlot rows and two button handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossRaidCreateItemScreen : ActiveScreen
{
    public List<CreateItemSlot> createItemSlots;

    public void OnIteminfomationButtonClick()
    {
    }

    public void ItemCreateButtonClick()
    {
    }
}
