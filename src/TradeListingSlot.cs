/*
 * Shows one row of another player's trade listing in a recycled scrolling list and lets the user
 * send a trade request or open a chat with that trader. The owning OtherPlayerTradeScreen holds
 * the parallel lists TempListingPlayerName and TempListing, plus a scrollContent whose children 0
 * to 3 are the rows. Start caches that screen, and OnTriggerEnter depends on it. When a row
 * touches an upper or lower collider, a row is moved from one end of the list to the other and
 * refilled with the next or previous listing, wrapping around, so four rows can cycle through any
 * number of listings.
 */
using UnityEngine;
using UnityEngine.UI;

public class TradeListingSlot : MonoBehaviour
{
	[SerializeField]
	private Text traderName;

	[SerializeField]
	private Text tradeListing;

	/// <summary>
	/// Position of the shown listing in the screen's parallel lists. OnTriggerEnter reads this
	/// value from the end rows to work out which listing comes next.
	/// </summary>
	[SerializeField]
	private int index;

	private OtherPlayerTradeScreen otherPlayerTradeScreen;

	public void Start()
	{
		otherPlayerTradeScreen = (UIScreenManager.Instance.GetActiveScreen("OtherPlayerTradePanel") as OtherPlayerTradeScreen);
	}

	/// <summary>
	/// Sets both labels and the index in one call. The index must match the labels, because
	/// scrolling works out each neighbour's listing from it.
	/// </summary>
	public void InitializeListingData(string traderName, string tradeListing, int _index)
	{
		this.traderName.text = traderName;
		this.tradeListing.text = tradeListing;
		index = _index;
	}

	public void OnRequestTradeButtonClick()
	{
		// An empty trader name means the row holds no listing, so nothing is sent.
		if (string.IsNullOrEmpty(traderName.text))
		{
			return;
		}
		// Finds the local player's own view, which carries the request. The loop targets only the
		// first connected player whose nickname equals the shown trader name.
		PhotonView photonView = PhotonView.Find(GameInformation.playerViewID).photonView;
		PhotonPlayer[] playerList = PhotonNetwork.playerList;
		foreach (PhotonPlayer photonPlayer in playerList)
		{
			if (photonPlayer.NickName == traderName.text)
			{
				photonView.RPC("InitiateTradeWithPlayer", photonPlayer, GameInformation.CharacterPlayer, GameInformation.UserIDRandNumber, GameInformation.playerViewID, GameInformation.FinalUsername);
				// The message panel is shown first and then fetched as the active screen to set
				// its text.
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("Successfully sent a trade request.");
				return;
			}
		}
		// Reached only when no connected player's nickname matches the shown name.
		UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
		DynamicErrorScreen dynamicErrorScreen2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
		dynamicErrorScreen2.InitializeMessage("Player not available for trade.");
	}

	public void OnChatButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		// Each click flips the chat toggle to its opposite state.
		if (!lobbyHUDScreen.ChatToggleButton.isOn)
		{
			lobbyHUDScreen.ChatToggleButton.isOn = true;
		}
		else
		{
			lobbyHUDScreen.ChatToggleButton.isOn = false;
		}
		// Sets the chat to channel 4 and the receiver to this trader before the HUD's handler
		// runs, so the chat is addressed to them.
		ChatUI.chatUi.tabChannel = 4;
		ChatUI.chatUi.RecieverName = traderName.text;
		lobbyHUDScreen.OnChatButtonClick();
		UIScreenManager.Instance.Show("TradeChatPanel", string.Empty);
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.name.Equals("UpperCollider1") || col.name.Equals("UpperCollider2"))
		{
			// Upper case: child 0 is placed 123 units below child 3 and becomes the last sibling.
			// Child 3's index is read before that reorder, because afterwards a different row
			// would sit at child 3. Example with 10 listings: child 3 shows index 9, nextIndex
			// becomes 10 and wraps to 0. The new data goes to this slot, the one whose collider
			// fired.
			otherPlayerTradeScreen.scrollContent.transform.GetChild(0).localPosition = otherPlayerTradeScreen.scrollContent.transform.GetChild(3).transform.localPosition - new Vector3(0f, 123f, 0f);
			int nextIndex = otherPlayerTradeScreen.scrollContent.transform.GetChild(3).GetComponent<TradeListingSlot>().index;
			nextIndex += 1;
			if (nextIndex >= otherPlayerTradeScreen.TempListingPlayerName.Count)
			{
				nextIndex = 0;
			}
			otherPlayerTradeScreen.scrollContent.transform.GetChild(0).SetAsLastSibling();
			InitializeListingData(otherPlayerTradeScreen.TempListingPlayerName[nextIndex], otherPlayerTradeScreen.TempListing[nextIndex], nextIndex);
		}
		else if (col.name.Equals("LowerCollider1") || col.name.Equals("LowerCollider2"))
		{
			// Lower case mirrors the upper one. It takes child 0's index minus one and wraps to
			// the last listing, so with 10 listings index 0 gives 9. Child 3 is then placed 123
			// units above child 0 and becomes the first sibling.
			int previousIndex = otherPlayerTradeScreen.scrollContent.transform.GetChild(0).GetComponent<TradeListingSlot>().index;
			previousIndex -= 1;
			if (previousIndex < 0)
			{
				previousIndex = otherPlayerTradeScreen.TempListingPlayerName.Count - 1;
			}
			otherPlayerTradeScreen.scrollContent.transform.GetChild(3).localPosition = otherPlayerTradeScreen.scrollContent.transform.GetChild(0).transform.localPosition + new Vector3(0f, 123f, 0f);
			otherPlayerTradeScreen.scrollContent.transform.GetChild(3).SetAsFirstSibling();
			InitializeListingData(otherPlayerTradeScreen.TempListingPlayerName[previousIndex], otherPlayerTradeScreen.TempListing[previousIndex], previousIndex);
		}
	}
}
