using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirms buying a market listing ("TradeConfirmPurchasePanel"). ServerFunction.Market.Item_View
/// opens it over the listing's details; the purchase goes through ServerFunction.Market.Buy_Item,
/// which closes this panel when it is answered.
/// </summary>
public class TradeConfirmPurchaseScreen : ActiveScreen
{
	[SerializeField]
	private Text itemNameLabel;

	[SerializeField]
	private Text priceGoldLabel;

	[SerializeField]
	private Text priceDiamondLabel;

	private TradeSlot tradeSlot;

	/// <summary>
	/// The listing to buy; only the currencies it has a price in are offered.
	/// </summary>
	public void InitializeValues(TradeSlot tradeSlot)
	{
		this.tradeSlot = tradeSlot;

		itemNameLabel.text = tradeSlot.ItemNameLabel.text;
		priceGoldLabel.text = tradeSlot.ItemPriceGold.ToString();
		priceDiamondLabel.text = tradeSlot.ItemPriceDiamond.ToString();
		priceGoldLabel.transform.parent.gameObject.SetActive(tradeSlot.ItemPriceGold != 0);
		priceDiamondLabel.transform.parent.gameObject.SetActive(tradeSlot.ItemPriceDiamond != 0);
	}

	/// <summary>
	/// Pays the gold price (currency 1).
	/// </summary>
	public void OnGoldButtonClick()
	{
		Buy(1);
	}

	/// <summary>
	/// Pays the diamond price (currency 2).
	/// </summary>
	public void OnDiamondButtonClick()
	{
		Buy(2);
	}

	public void OnNoButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}

	private void Buy(int currency)
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		// The purchase closes this panel, so it runs on the coroutine handler.
		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Market.Buy_Item(tradeSlot.TradeID, currency));
	}
}
