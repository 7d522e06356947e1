using UnityEngine;

public class InventoryBundleSellScreen : ActiveScreen
{
}
