using UnityEngine;

public class InventoryMultipleSellScreen : ActiveScreen
{
}
