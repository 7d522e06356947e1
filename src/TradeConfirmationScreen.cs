using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirms a new market listing ("TradeConfirmationPanel"). TradeToScreen fills it; Yes lists the
/// item through ServerFunction.Market.Add_Item, which closes this panel when it is answered.
/// </summary>
public class TradeConfirmationScreen : ActiveScreen
{
	/// <summary>
	/// The market the listing goes to; listings are loaded from market 1 as well.
	/// </summary>
	private const int MARKET_TYPE = 1;

	[SerializeField]
	private Text itemNameLabel;

	[SerializeField]
	private Text priceGoldLabel;

	[SerializeField]
	private Text priceDiamondLabel;

	[SerializeField]
	private Text durationLabel;

	private string itemName;
	private string priceGold;
	private string priceDiamond;
	private string duration;
	private TradeSlot tradeSlot;

	/// <summary>
	/// Kind of the listed item: 1 weapon, 2 armor, 3 companion, 4 item, 5 material.
	/// </summary>
	private int inventoryType;

	/// <summary>
	/// The display name of the listed item, used by the success notice.
	/// </summary>
	public string ItemName { get { return itemName; } }

	public void InitializeValues(string itemName, string priceGold, string priceDiamond, string duration, TradeSlot tradeSlot, int inventoryType)
	{
		this.itemName = itemName;
		this.priceGold = priceGold;
		this.priceDiamond = priceDiamond;
		this.duration = duration;
		this.tradeSlot = tradeSlot;
		this.inventoryType = inventoryType;

		itemNameLabel.text = itemName;
		priceGoldLabel.text = string.IsNullOrEmpty(priceGold) ? "0" : priceGold;
		priceDiamondLabel.text = string.IsNullOrEmpty(priceDiamond) ? "0" : priceDiamond;
		durationLabel.text = duration;
	}

	public void OnYesButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		StartCoroutine(ServerFunction.Market.Add_Item(GetInventoryID(), priceGold, priceDiamond, GetDurationType(), MARKET_TYPE, inventoryType));
	}

	public void OnNoButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}

	private int GetInventoryID()
	{
		switch (inventoryType)
		{
			case 1: return tradeSlot.WeaponItemData.itemID;
			case 2: return tradeSlot.ArmorItemData.itemID;
			case 3: return tradeSlot.PetItemData.itemID;
			case 4: return tradeSlot.ItemData.itemID;
			case 5: return tradeSlot.MaterialItemData.itemID;
		}
		return 0;
	}

	/// <summary>
	/// The durations in the order the duration filter numbers them: 30 mins 0, 1 hour 1, 1 day 2,
	/// 2 days 3, 3 days 4.
	/// </summary>
	private int GetDurationType()
	{
		if (duration.Contains(Localization.Localize("30 mins")))
		{
			return 0;
		}
		if (duration.Contains(Localization.Localize("1 hour")))
		{
			return 1;
		}
		if (duration.Contains(Localization.Localize("1 day")))
		{
			return 2;
		}
		if (duration.Contains(Localization.Localize("2 days")))
		{
			return 3;
		}
		return 4;
	}
}
