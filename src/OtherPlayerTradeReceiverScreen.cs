/*
 * Displays, read-only, what the other trader is offering: item and companion slots, an amount of
 * gold, and a ready indicator. Show clears every slot, titles the header with the other trader's
 * name and resets the status to not ready. Other code then fills the slots through the TradeSlots,
 * PetTradeSlots and GoldInputField properties. The tabs switch between the item and companion
 * panels, the markers flag which side holds anything, and IsEmptyTrade reports whether the offer
 * holds nothing at all. Clicking a filled slot opens the matching info screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherPlayerTradeReceiverScreen : ActiveScreen {
	
	[SerializeField] private Text goldInputField;
	[SerializeField] private Button companionsTab;
	[SerializeField] private Button itemsTab;	
	
	/// <summary>
	/// Item slots; a slot counts toward the markers and IsEmptyTrade only in state FULL.
	/// </summary>
	[SerializeField] private TradeSlot[] tradeSlots;
	[SerializeField] private TradeSlot[] petTradeSlots;
	
	[SerializeField] private Text headerLabel;
	[SerializeField] private GameObject tradeStatusBack;
	[SerializeField] private Text tradeStatus;
	
	#region MArkers
	[SerializeField] private GameObject itemsPanel;
	[SerializeField] private GameObject companionPanel;	
	[SerializeField] private GameObject itemMarker;
	[SerializeField] private GameObject companionMarker;	
	#endregion
	
	public Button chatButton;
	
	#region Getters and Setters
	public TradeSlot[] TradeSlots {
		get {
			return this.tradeSlots;
		}
		set {
			tradeSlots = value;
		}
	}
	
	public TradeSlot[] PetTradeSlots {
		get {
			return this.petTradeSlots;
		}
		set {
			petTradeSlots = value;
		}
	}
	
	public Text TradeStatus {
		get {
			return this.tradeStatus;
		}
		set {
			tradeStatus = value;
		}
	}
	#endregion Getters and Setters
	
	void Awake() {
		// The tabs and chat button start hidden, and nothing in this class turns them back on.
		companionsTab.gameObject.SetActive(false);
		itemsTab.gameObject.SetActive(false);	
		chatButton.gameObject.SetActive(false);
	}
	
	public override void Show() {
		base.Show();
		// Slots are cleared first so a previous trade's contents do not carry into this one.
		this.ResetData();
		this.SetPlayerName();
		tradeStatus.text = Localization.Localize("Ready");
		this.ShowTradeReady(false);
	}
	
	void SetPlayerName() {
		// Only Korean gets its own header text; any other language uses the English prefix.
		if(Localization.instance.currentLanguage == "Korean") {
			this.headerLabel.text = "거래 품목 - " + GameInformation.otherTraderName;
		}
		else {
			this.headerLabel.text = "Trade List - " + GameInformation.otherTraderName;
		}		
	}
	
	public void ShowTradeReady(bool isReady) {
		this.tradeStatusBack.SetActive(isReady);
	}
	
	void ResetData() {
		for(int i=0;i<this.tradeSlots.Length;i++) {
			this.tradeSlots[i].ResetData();
		}		
		for(int i=0;i<this.petTradeSlots.Length;i++) {
			this.petTradeSlots[i].ResetData();
		}		
	}
	
	#region  Button Functions
	public void OnCompanionsTabButtonClick() {
		// The selected tab becomes non-clickable and the other is re-enabled, so exactly one tab
		// is interactable after either click.
		companionsTab.interactable = false;
		itemsTab.interactable = true;
		
		companionPanel.gameObject.SetActive(true);
		itemsPanel.gameObject.SetActive(false);
	}
	
	public void OnGoldChangedValue(string goldText) {
		// Mirrors the gold amount as text; IsEmptyTrade later parses this same field.
		goldInputField.text = goldText;
	}
	
	public void OnItemsTabButtonClick() {
		companionsTab.interactable = true;
		itemsTab.interactable = false;	
	
		companionPanel.gameObject.SetActive(false);
		itemsPanel.gameObject.SetActive(true);
	}
	
	public void ViewCompanionInfo(TradeSlot tradeSlot) {
		if (tradeSlot.PetItemData != null) {
			UIScreenManager.Instance.Show("TradeCompanionInfoPanel");
			TradeCompanionInfoScreen tradeCompanionInfoScreen = UIScreenManager.Instance.GetActiveScreen("TradeCompanionInfoPanel") as TradeCompanionInfoScreen;
			tradeCompanionInfoScreen.InitializeValues(tradeSlot);
			// The companion info screen opens without its trade button, so this side can only view
			// the offer.
			tradeCompanionInfoScreen.HideTradeButton();
		}
	}
	
	public void ViewItemInfo(TradeSlot tradeSlot) {
		// Any one of the four item kinds is enough to open the item info screen; an empty slot
		// does nothing.
		if(tradeSlot.WeaponItemData != null || tradeSlot.ArmorItemData != null || tradeSlot.ItemData != null || tradeSlot.MaterialItemData != null) {
			UIScreenManager.Instance.Show("TradeItemInfoPanel");
			TradeItemInfoScreen tradeItemInfoScreen = UIScreenManager.Instance.GetActiveScreen("TradeItemInfoPanel") as TradeItemInfoScreen;
			tradeItemInfoScreen.InitializeValues(tradeSlot);
		}
	}
	
	public void OnChatButtonClick() { }
	#endregion
	
	public void CheckForItemMarker() {
		int counter=0;
		for (int i=0;i < this.TradeSlots.Length; i++) {
			if (this.TradeSlots [i].TradeSlotState == TradeSlot.SlotState.FULL)
				counter++;
		}
		
		// The item marker shows when at least one item slot is FULL.
		if (counter > 0)
			this.itemMarker.gameObject.SetActive (true);
		else
			this.itemMarker.gameObject.SetActive (false);
		
	}
	
	#region To use
	public bool IsEmptyTrade() {
		int total=0;
		for (int i=0;i < this.TradeSlots.Length; i++) {
			if (this.TradeSlots [i].TradeSlotState == TradeSlot.SlotState.FULL)
			total++;
		}
		
		for (int i=0;i < this.PetTradeSlots.Length; i++) {
			if (this.PetTradeSlots [i].TradeSlotState == TradeSlot.SlotState.FULL)
			total++;
		}
		
		int goldValue = 0;
		// Blank or non-numeric gold text fails to parse, which leaves goldValue at 0.
		int.TryParse (this.goldInputField.text, out goldValue);
		total += goldValue;
		
		// Example: two FULL item slots, no companions and gold "150" give 152, so the result is
		// false. No FULL slots and blank gold give 0, so the result is true.
		return total == 0;
	}
	
	
	public void CheckForCompanionMarker() {
		int counter=0;
		for (int i=0;i < this.PetTradeSlots.Length; i++) {
			if (this.PetTradeSlots [i].TradeSlotState == TradeSlot.SlotState.FULL)
				counter++;
		}
		
		if (counter > 0)
			this.companionMarker.gameObject.SetActive (true);
		else
			this.companionMarker.gameObject.SetActive (false);
	}
	
	public Text GoldInputField {
		get {
			return this.goldInputField;
		}
		set {
			goldInputField = value;
		}
	}
	
	#endregion
}
