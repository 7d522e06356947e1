using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's own side of a direct trade ("MyPlayerTradePanel"): the offered item and companion
/// slots and the offered gold. The trade listener reads them when the trade is saved.
/// </summary>
public class MyPlayerTradeScreen : ActiveScreen
{
	[SerializeField]
	private InputField goldInputField;

	[SerializeField]
	private Button companionsTab;

	[SerializeField]
	private Button itemsTab;

	[SerializeField]
	private GameObject itemsPanel;

	[SerializeField]
	private GameObject companionPanel;

	[SerializeField]
	private Button readyButton;

	[SerializeField]
	private TradeSlot[] tradeSlots;

	[SerializeField]
	private TradeSlot[] petTradeSlots;

	public TradeSlot[] TradeSlots
	{
		get
		{
			return tradeSlots;
		}
		set
		{
			tradeSlots = value;
		}
	}

	public TradeSlot[] PetTradeSlots
	{
		get
		{
			return petTradeSlots;
		}
		set
		{
			petTradeSlots = value;
		}
	}

	public InputField GoldInputField
	{
		get
		{
			return goldInputField;
		}
		set
		{
			goldInputField = value;
		}
	}

	private void Start()
	{
		// The typed gold offer goes through its check to the other trader.
		goldInputField.onValueChanged.AddListener(OnGoldChangedValue);
	}

	public override void Show()
	{
		base.Show();

		// A new trade starts with nothing offered.
		for (int i = 0; i < tradeSlots.Length; i++)
		{
			tradeSlots[i].ResetData();
		}
		for (int i = 0; i < petTradeSlots.Length; i++)
		{
			petTradeSlots[i].ResetData();
		}
		goldInputField.text = string.Empty;
		readyButton.interactable = true;

		OnItemsTabButtonClick();
	}

	public void OnItemsTabButtonClick()
	{
		companionsTab.interactable = true;
		itemsTab.interactable = false;

		companionPanel.SetActive(false);
		itemsPanel.SetActive(true);
	}

	public void OnCompanionsTabButtonClick()
	{
		companionsTab.interactable = false;
		itemsTab.interactable = true;

		companionPanel.SetActive(true);
		itemsPanel.SetActive(false);
	}

	/// <summary>
	/// Offers no more than the gold the player holds, and shows the offer on the other trader's screen.
	/// </summary>
	public void OnGoldChangedValue(string goldText)
	{
		int gold;
		if (int.TryParse(goldText, out gold) && gold > GameInformation.PlayerGold)
		{
			goldInputField.text = GameInformation.PlayerGold.ToString();
		}
		PhotonNetworkMovement.SendToTrader("PlayerTradeGold", goldInputField.text);
	}

	/// <summary>
	/// Marks this side ready and tells the other trader; the trade listener asks both players to
	/// finalize once the other trader is ready too.
	/// </summary>
	public void OnReadyButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		readyButton.interactable = false;
		TradeListener.Get.IsMyTradeReady = true;
		PhotonNetworkMovement.SendToTrader("PlayerTradeReady");
	}
}
