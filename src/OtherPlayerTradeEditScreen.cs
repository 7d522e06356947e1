/*
 * Shows the trade listings posted by other players, together with the current player's own listing
 * text, and lets the player edit or delete that listing. Show copies the shared listing names and
 * texts into local lists, and LoadExistingLists then binds them to the fixed slot objects. Later
 * changes to the shared lists therefore do not affect what is shown until the next Show. Edit
 * swaps to the listing entry panel, and delete opens a confirmation flagged as a listing deletion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using System;
	
public class OtherPlayerTradeEditScreen : ActiveScreen {
	[SerializeField] private Text listingLabel;
	/// <summary>
	/// Runs parallel to tempListing: entry q of each list belongs to the same listing, so
	/// tempListing must be at least as long.
	/// </summary>
	[SerializeField] private List<string> tempListingPlayerName;	
	[SerializeField] private List<string> tempListing;	
	public ScrollRect scrollRectObj;
	public GameObject scrollContent;
	public GameObject noActiveListingText;
	
	[SerializeField] private List<TradeListingSlot> tradeListingSlots;
	
	public override void Show() {
		base.Show();
		
		if(this.listingLabel != null) {
			this.listingLabel.text = GameInformation.tradeListing;
		}
		this.tempListingPlayerName = new List<string>(GameInformation.otherPlayerListingName);
		this.tempListing = new List<string>(GameInformation.otherPlayerListing);
		this.LoadExistingLists();
	}

	public override void OnBack() {
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		// Restores the lobby HUD, then force-hides this panel together with the shared back panel.
		lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
		UIScreenManager.Instance.ForceHide("OtherPlayerTradeEditPanel");
		UIScreenManager.Instance.ForceHide("BackPanel");
	}

	/// <summary>
	/// Lists of three or fewer entries turn scrolling off; entries beyond the number of slots are
	/// dropped. Slots beyond the number of entries are turned off.
	/// </summary>
	public void LoadExistingLists() {

		if(tempListingPlayerName.Count <= 3) {
			scrollRectObj.enabled = false;
		}
		else {
			scrollRectObj.enabled = true;
		}

		// For example, 5 names and 4 slots fill slots 0 to 3 and break on the fifth entry; the
		// hiding loop below then does not run.
		for(int q=0;q<tempListingPlayerName.Count;q++) {
			if(q > tradeListingSlots.Count-1) {
				break;
			}
			else {
				tradeListingSlots[q].InitializeListingData(tempListingPlayerName[q], tempListing[q], q);
				tradeListingSlots[q].gameObject.SetActive(true);
			}
			 
		}
		
		for(int q=tempListingPlayerName.Count;q<tradeListingSlots.Count;q++) {
			tradeListingSlots[q].gameObject.SetActive(false);
		}
		
		if(tempListingPlayerName.Count <= 0) {
			noActiveListingText.gameObject.SetActive(true);
		}
		else {
			noActiveListingText.gameObject.SetActive(false);
		}
	}

	public void OnEditButtonClick() {
		UIScreenManager.Instance.Show("OtherPlayerTradePanel");
		UIScreenManager.Instance.ForceHide("OtherPlayerTradeEditPanel");
		
		// Moving the back panel to the last sibling draws it above the newly shown trade panel.
		UIScreenManager.Instance.GetActiveScreen("BackPanel").transform.SetAsLastSibling();
	}

	public void OnDeleteButtonClick() {
		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
		DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
		// The confirmation screen is looked up only after Show, so the active instance receives
		// the delete flag and the message.
		dynamicYesNoConfirmationScreen.IsDeleteListing = true;
		dynamicYesNoConfirmationScreen.InitializeMessage("Are you sure you want to delete your listing?", string.Empty);
	}

	public void OnCancelListingClick() {
		OnBack();
	}
}
