/*
 * Lets the player write and post a trade listing while showing the listings other players have
 * posted. Show prefills the input with any stored listing and copies the shared listing lists,
 * then LoadExistingLists binds them to slots. Entering a listing stores it in GameInformation,
 * marks trading active and hides equipped lobby pets. When connected to Photon in the Lobby scene,
 * it also broadcasts the listing from the player's own network view before closing the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using System;

public class OtherPlayerTradeScreen : ActiveScreen {
		
	[SerializeField] private InputField listingInputField;
	/// <summary>
	/// Entry checks and stores the text of this label, not the input field's text property.
	/// </summary>
	[SerializeField] private Text listingLabel;
	[SerializeField] private List<string> tempListingPlayerName;	
	[SerializeField] private List<string> tempListing;
	public ScrollRect scrollRectObj;
	public GameObject scrollContent;
	public GameObject noActiveListingText;
	
	[SerializeField] private List<TradeListingSlot> tradeListingSlots;
	
	public override void Show() {
		base.Show();
		
		if(!string.IsNullOrEmpty(GameInformation.tradeListing)) {
			this.listingInputField.text = GameInformation.tradeListing;
		}
		this.tempListingPlayerName = new List<string>(GameInformation.otherPlayerListingName);
		this.tempListing = new List<string>(GameInformation.otherPlayerListing);
		this.LoadExistingLists();
	}

	public override void OnBack() {
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
		UIScreenManager.Instance.ForceHide("OtherPlayerTradePanel");
		UIScreenManager.Instance.ForceHide("BackPanel");
	}
	
	/// <summary>
	/// Exposed so other code can replace the lists before calling LoadExistingLists again.
	/// </summary>
	public List<string> TempListingPlayerName {
		get {
			return this.tempListingPlayerName;
		}
		set {
			tempListingPlayerName = value;
		}
	}
	public List<string> TempListing {
		get {
			return this.tempListing;
		}
		set {
			tempListing = value;
		}
	}
	
	public void LoadExistingLists() {
		
		if(tempListingPlayerName.Count <= 3) {
			scrollRectObj.enabled = false;
		}
		else {
			scrollRectObj.enabled = true;
		}

		// Extra slots are turned off before the fill loop; with 2 names and 4 slots, slots 2 and 3
		// are hidden and slots 0 and 1 are filled.
		for(int s=tempListingPlayerName.Count;s<tradeListingSlots.Count;s++) {
			tradeListingSlots[s].gameObject.SetActive(false);
		}

		for(int q=0;q<tempListingPlayerName.Count;q++) {
			if(q > tradeListingSlots.Count-1) {
				break;
			}
			else {
				tradeListingSlots[q].InitializeListingData(tempListingPlayerName[q], tempListing[q], q);
				tradeListingSlots[q].gameObject.SetActive(true);
			}
			 
		}
		
		if(tempListingPlayerName.Count <= 0) {
			noActiveListingText.gameObject.SetActive(true);
		}
		else {
			noActiveListingText.gameObject.SetActive(false);
		}
	}
	
	public void OnEnterListingClick() {
	
		// An empty listing is refused with an error, and the panel stays open.
		if (string.IsNullOrEmpty (this.listingLabel.text)) {
			UIScreenManager.Instance.Show ("DynamicErrorPanel");
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage (Localization.Localize ("Please enter an item name and description."));
		} 
		else {
			GameInformation.isTradingActive = true;
			GameInformation.tradeListing = listingLabel.text;	
			foreach(GameObject g in LobbyGenerator.Instance.petLobbyEquipped) {
				g.gameObject.SetActive(false);
			}
			if (PhotonNetwork.connected && GameInformation.SceneName == "Lobby") {
				PhotonView photonView = PhotonView.Find (GameInformation.playerViewID);
				// AllBuffered also stores the call, so players who join the room later still
				// receive the listing.
				photonView.RPC ("SendTradeActivity", PhotonTargets.AllBuffered,this.listingLabel.text);
				// The player's avatar switches to a crouch animation while a listing is posted.
				photonView.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().AnimationName="[Normal] crouch";
			}
			
			OnBack ();
		}
	}
	
	public void OnCancelListingClick() {
		// Clearing the label before closing discards the unsent text.
		listingLabel.text = string.Empty;
		OnBack();
	}
}
