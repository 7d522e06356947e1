using UnityEngine;

/// <summary>
/// Inventory expansion shop ("InventoryExpansionPanel"): each button buys one more tab for a bag.
/// The purchase goes through ServerFunction.Shop.Expand, which closes this panel on success.
/// </summary>
public class InventoryExpansionScreen : ActiveScreen
{
	/// <summary>
	/// Bag types as Expand takes them: 1 weapon, 2 armor, 3 accessory, 4 items and materials,
	/// 5 companion.
	/// </summary>
	public void OnExpandButtonClick(int inventoryType)
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		StartCoroutine(ServerFunction.Shop.Expand(inventoryType));
	}

	public void OnCloseButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}
}
