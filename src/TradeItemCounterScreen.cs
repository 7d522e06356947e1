/*
 * Lets the player choose how many units from the slot selected in InventorySystemPanel go into the
 * trade slot of TradeToPanel. Show resets the amount to 1 and reads the slot's item or material
 * name, image and count. The add and minus handlers keep the amount between 1 and that count. Okay
 * fills the trade slot with the chosen count, refreshes the trade panel and the inventory tab,
 * then hides this panel, while Cancel only hides it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TradeItemCounterScreen : ActiveScreen {

	[SerializeField] Text titleText;
	[SerializeField] Text itemQuantity;
	[SerializeField] Image itemCurrentImage;

	private string itemName;
	private int maxItemCanSell;
	/// <summary>
	/// Starts at 1 and Show sets it back to 1 each time the panel opens.
	/// </summary>
	private int quantityValue = 1;

	[SerializeField] GameObject ItemCounterInputPanel;

	public override void Show ()
	{
		base.Show ();
		quantityValue = 1;
		// Runs before the maximum is read, so the label shows 1 whatever the stock.
		DisplaySellInfo ();

		InventorySystemScreen currentScreen = UIScreenManager.Instance.GetActiveScreen ("InventorySystemPanel") as InventorySystemScreen;

		// A slot with equipment data uses itemCount as the maximum; otherwise the slot is treated
		// as a material and materialCount is used.
		if (currentScreen.CurrentSlot.ItemData != null)
		{
			titleText.text = currentScreen.CurrentSlot.ItemData.itemName;
			itemName = currentScreen.CurrentSlot.ItemData.itemName;
			maxItemCanSell = currentScreen.CurrentSlot.ItemData.itemCount;
		}
		else
		{
			titleText.text = currentScreen.CurrentSlot.MaterialItemData.materialName;
			itemName = currentScreen.CurrentSlot.MaterialItemData.materialName;
			maxItemCanSell = currentScreen.CurrentSlot.MaterialItemData.materialCount;
		}

		itemCurrentImage.sprite = currentScreen.CurrentSlot.ItemSprite.sprite;
		itemCurrentImage.color = Color.white;
	}

	void onAddClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");

		// With a maximum of 3, clicks take the value from 1 to 2 to 3 and further clicks only play
		// the sound; with a maximum of 0 or less the value stays at 1.
		if (quantityValue >= maxItemCanSell)
			return;

		quantityValue++;
		DisplaySellInfo ();
	}

	void onMinusClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");

		// At quantity 1 the check sees 1 - 1 = 0, so the amount never drops below 1.
		if ((quantityValue - 1) <= 0)
			return;

		quantityValue--;
		DisplaySellInfo ();
	}

	void DisplaySellInfo()
	{
		itemQuantity.text = quantityValue.ToString ();
	}

	public void onOkayClick ()
	{
		SoundManager.Instance.PlaySFX ("BuySell");

		StartCoroutine (OnOkayAction ());
	}

	private IEnumerator OnOkayAction()
	{
		TradeToScreen tradeToScreen = UIScreenManager.Instance.GetActiveScreen ("TradeToPanel") as TradeToScreen;
		InventorySystemScreen currentScreen = UIScreenManager.Instance.GetActiveScreen ("InventorySystemPanel") as InventorySystemScreen;

		// The trade slot and its text are cleared first, so an earlier pick never remains even
		// when this one is rejected.
		tradeToScreen.TradeSlot.ResetData ();
		tradeToScreen.ResetItemText ();

		if (currentScreen.CurrentSlot.ItemData != null)
		{
			// Equipped items are refused before the slot is filled, and yield break skips the
			// ForceHide at the end, so this counter panel stays open.
			if (currentScreen.CurrentSlot.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
			{
				UIScreenManager.Instance.Show ("DynamicErrorPanel");
				DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
				errorScreen.InitializeMessage ("Cannot trade equipped item");
				yield break;
			}

			tradeToScreen.TradeSlot.TradeSlotState = TradeSlot.SlotState.FULL;

			// The chosen count is written to the object returned by ObjectCloner.Clone, not to the
			// inventory slot's own ItemData, for example 10 owned and 4 chosen.
			Item newItemData = ObjectCloner.Clone<Item>(currentScreen.CurrentSlot.ItemData);

			tradeToScreen.TradeSlot.SlotIndex = currentScreen.CurrentSlot.SlotIndex;
			tradeToScreen.TradeSlot.ItemData = newItemData;
			tradeToScreen.TradeSlot.ItemData.itemCount = quantityValue;

			tradeToScreen.SetItemNameLabel (currentScreen.TranslateItemName (tradeToScreen.TradeSlot.ItemData.itemName));
			tradeToScreen.SetItemStatsLabel (tradeToScreen.TradeSlot);
			tradeToScreen.SetItemStats (string.Empty);
			tradeToScreen.SetSlotCountLabel (tradeToScreen.TradeSlot);
			tradeToScreen.SetSlotCount (string.Empty);
			tradeToScreen.TradeSlot.InitializeDefaultTradeSlot ();
			tradeToScreen.TradeSlot.InitializeTradeSlot ();
			tradeToScreen.SetItemTextTransform (tradeToScreen.TradeSlot);
			tradeToScreen.SelectedPanel ();

			// The item tab is rebuilt and awaited before the panel hides.
			yield return StartCoroutine (currentScreen.InitializeItemTab ());
		}
		else if (currentScreen.CurrentSlot.MaterialItemData != null)
		{
			tradeToScreen.TradeSlot.TradeSlotState = TradeSlot.SlotState.FULL;

			MaterialItem newMaterialData = ObjectCloner.Clone<MaterialItem>(currentScreen.CurrentSlot.MaterialItemData);

			tradeToScreen.TradeSlot.SlotIndex = currentScreen.CurrentSlot.SlotIndex;
			tradeToScreen.TradeSlot.MaterialItemData = newMaterialData;
			tradeToScreen.TradeSlot.MaterialItemData.materialCount = quantityValue;

			// Materials use their localized name and rebuild the materials tab instead of the item
			// tab.
			tradeToScreen.SetItemNameLabel (Localization.Localize(tradeToScreen.TradeSlot.MaterialItemData.materialName));
			tradeToScreen.SetItemStatsLabel (tradeToScreen.TradeSlot);
			tradeToScreen.SetItemStats (string.Empty);
			tradeToScreen.SetSlotCountLabel (tradeToScreen.TradeSlot);
			tradeToScreen.SetSlotCount (string.Empty);
			tradeToScreen.TradeSlot.InitializeDefaultTradeSlot ();
			tradeToScreen.TradeSlot.InitializeTradeSlot ();
			tradeToScreen.SetItemTextTransform (tradeToScreen.TradeSlot);
			tradeToScreen.SelectedPanel ();

			yield return StartCoroutine (currentScreen.InitializeMaterialsTab (false, false));
		}

		// If the slot holds neither item nor material data, neither branch runs and the panel
		// hides with the trade slot left cleared.
		UIScreenManager.Instance.ForceHide ("TradeItemCounterPanel");
	}

	public void onCancelClick ()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");
		UIScreenManager.Instance.ForceHide ("TradeItemCounterPanel");
	}
}
