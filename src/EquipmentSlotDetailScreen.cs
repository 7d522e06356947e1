using UnityEngine;

/// <summary>
/// Panel listing the equipped items ("EquipmentSlotDetailPanel"). While it is open the blacksmith
/// screens leave the player model hidden when they close.
/// </summary>
public class EquipmentSlotDetailScreen : ActiveScreen
{
	public void OnCloseButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}
}
