using UnityEngine;

public class InventoryExpansionScreen : ActiveScreen
{
}
