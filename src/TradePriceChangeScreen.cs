using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the gold or diamond price of one of the player's own market listings
/// ("TradePriceChangePanel"). The new price is sent through ServerFunction.Market.Edit_Price.
/// </summary>
public class TradePriceChangeScreen : ActiveScreen
{
	[SerializeField]
	private Text itemNameLabel;

	[SerializeField]
	private Text currentPriceLabel;

	[SerializeField]
	private InputField newPriceInputField;

	[SerializeField]
	private GameObject goldIcon;

	[SerializeField]
	private GameObject diamondIcon;

	private TradeSlot tradeSlot;

	/// <summary>
	/// 1 for the gold price, 2 for the diamond price.
	/// </summary>
	private int currencyType;

	public void InitializeValues(TradeSlot tradeSlot, int currencyType)
	{
		this.tradeSlot = tradeSlot;
		this.currencyType = currencyType;

		itemNameLabel.text = tradeSlot.ItemNameLabel.text;
		currentPriceLabel.text = (currencyType == 1 ? tradeSlot.ItemPriceGold : tradeSlot.ItemPriceDiamond).ToString();
		goldIcon.SetActive(currencyType == 1);
		diamondIcon.SetActive(currencyType == 2);
		newPriceInputField.text = string.Empty;
	}

	public void OnConfirmButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		int newAmount;
		if (!int.TryParse(newPriceInputField.text, out newAmount) || newAmount <= 0)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			errorScreen.InitializeMessage("Enter a price.");
			return;
		}

		StartCoroutine(EditPrice(newAmount));
	}

	private IEnumerator EditPrice(int newAmount)
	{
		yield return StartCoroutine(ServerFunction.Market.Edit_Price(tradeSlot.TradeID, currencyType, newAmount, tradeSlot.SlotIndex));

		// The panel closes once the request has been answered, unless the edit call closed it.
		if (UIScreenManager.Instance.GetActiveScreen("TradePriceChangePanel") == this)
		{
			UIScreenManager.Instance.ForceHide("TradePriceChangePanel");
		}
	}

	public void OnCancelButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}
}
