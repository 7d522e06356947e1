/*
 * Handles the local player's answer to a trade invite from the player described by the public
 * inviter fields. Accepting hides the prompt, sets the trade listener state and runs a coroutine
 * that registers the acceptance with the web server. When ReadOnlyValue.LocalServer is set it
 * sends a uuid-based form and reads a JSON reply; otherwise it sends an MD5-coded form and reads
 * plain text. On success both paths record the other trader in GameInformation, store the trade
 * ID, open the three trade panels and send an AcceptTradeInvite RPC to the inviter. On failure
 * they cancel the trade on the server, send CancelTradeID to the inviter and show an error panel,
 * while declining only sends a refusal message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class TradeInviter : MonoBehaviour
{
	//Trade Params
	public int inviterID;
	public int inviterGender;
	public int inviterViewID;
	public string inviterName;

	//Trade Security
	private string passcode;
	private string code;

	public Button yesButton;
	public Button noButton;

	public void OnAcceptTradeInviteClick()
	{
		// Both buttons are turned off before any work so a second click cannot start another
		// accept or decline, and only EnableButtons turns them back on.
		yesButton.enabled = false;
		noButton.enabled = false;

		CanvasGroup cgCanvas = gameObject.GetComponent<CanvasGroup>();
		// Setting alpha to zero hides the prompt without deactivating the GameObject, so the
		// coroutine started below keeps running on this component.
		cgCanvas.alpha = 0f;
		TradeListener.tradeState = TradeListener.TradeState.TradeSub;
		StartCoroutine(AcceptTradeInvite());
	}

	public void OnDeclineTradeInviteClick()
	{
		yesButton.enabled = false;
		noButton.enabled = false;

		CanvasGroup cgCanvas = gameObject.GetComponent<CanvasGroup>();
		cgCanvas.alpha = 0f;

		// The inviter is found by exact nickname match among the other players, and Find returns
		// null when no nickname matches.
		PhotonPlayer selectedPlayer = System.Array.Find<PhotonPlayer> (PhotonNetwork.otherPlayers, delegate (PhotonPlayer x) {
            return x.NickName.Equals(inviterName);
		});

		GameInformation.MyPhotonView.RPC ("PartyMessage", selectedPlayer, string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.FinalUsername));
	}

	public void EnableButtons()
	{
		yesButton.enabled = true;
		noButton.enabled = true;
	}

	private IEnumerator AcceptTradeInvite()
	{
		if (ReadOnlyValue.LocalServer)
		{
			yield return StartCoroutine(renew_AcceptTradeInvite());
        }
		else
		{
			yield return StartCoroutine(OLD_AcceptTradeInvite());
		}
	}

	private IEnumerator renew_AcceptTradeInvite()
	{
		if (PhotonNetwork.connected)
		{
			string TradeURL = "https://www.game-server.example/DatabasePhp/Trade/renew_Accept_TradeItems.php";

			WWWForm TradeForm = new WWWForm ();
			TradeForm.AddField ("uuid", GameInformation.UserUniqueID);
			TradeForm.AddField ("sub_idnum", inviterID);
			TradeForm.AddField ("sub_chargen", inviterGender);

			WWWUtility www_utility = new WWWUtility ();

			string ErrorString = string.Empty;

			// The callback parses the JSON reply, and a retCode below 1, for example 0 or -2, sets
			// ErrorString from the utility's message table or to a fallback text containing the
			// code, leaving the trade UI untouched. An exception thrown while handling the reply
			// is returned to CreateWWW rather than thrown.
			yield return StartCoroutine(www_utility.CreateWWW (TradeURL, TradeForm, (string EchoData) => {
				try
				{
					var reqJson = SimpleJSON.JSON.Parse(EchoData);

					int retCode = reqJson["acceptTradeItems"]["retCode"].AsInt;
					if(retCode < 1)
					{
						ErrorString = www_utility.ErrorString(retCode);
						if(string.IsNullOrEmpty(ErrorString))
						{
							ErrorString = string.Format("에러가 발생했습니다. {0}", retCode);
						}
						return null;
					}

					GameObject currentPlayer = PhotonView.Find (GameInformation.playerViewID).gameObject;
					if (currentPlayer != null)
					{
						// Sent AllBuffered, so players who join the room later also receive this
						// OpenCloseListing call with 0.
						currentPlayer.GetComponent<PhotonView>().RPC ("OpenCloseListing", PhotonTargets.AllBuffered, 0, GameInformation.playerViewID);

						PhotonPlayer selectedPlayer = System.Array.Find<PhotonPlayer> (PhotonNetwork.otherPlayers, delegate (PhotonPlayer x) {
							return x.NickName.Equals(inviterName);
						});

						GameInformation.otherTraderID = inviterID;
						GameInformation.otherTraderName = inviterName;
						GameInformation.otherTraderViewID = inviterViewID;
						GameInformation.otherTraderGender = inviterGender;
						GameInformation.traderType = 1;

						GameInformation.TradeID = reqJson["acceptTradeItems"]["TradeID"].ToString();

						UIScreenManager.Instance.Show ("OtherPlayerTradeReceieverPanel");
						UIScreenManager.Instance.Show ("InventorySystemPanel");
						UIScreenManager.Instance.Show ("MyPlayerTradePanel");

						// The inviter is sent this player's view ID, ID, character, display name
						// and the trade ID, so GameInformation.TradeID must be stored before this
						// call.
						currentPlayer.GetComponent<PhotonView> ().RPC ("AcceptTradeInvite", selectedPlayer, GameInformation.playerViewID, GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer, GameInformation.FinalUsername, GameInformation.TradeID);
					}
					return null;
				}
				catch(System.Exception err)
				{
					return err;
				}
			}, false, true));

			// ErrorString is set only when retCode was below 1, so a non-empty value means the
			// server refused the acceptance and the trade must be cancelled on both sides.
			if(string.IsNullOrEmpty(ErrorString) == false)
			{
				StartCoroutine (ServerFunction.Cancel_Trade(inviterID, inviterGender));

				PhotonPlayer player = System.Array.Find<PhotonPlayer> (PhotonNetwork.otherPlayers, delegate (PhotonPlayer x) {
					return x.NickName.Equals (inviterName);
				});

				if (player != null)
				{
					GameInformation.MyPhotonView.RPC ("CancelTradeID", player, GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer);
				}

				UIScreenManager.Instance.Show ("DynamicErrorPanel");
				DynamicErrorScreen currentScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
				currentScreen.InitializeMessage (ErrorString);
				yield break;
			}
		}
		yield return null;
	}

	private IEnumerator OLD_AcceptTradeInvite()
	{
		if (PhotonNetwork.connected)
		{
			// The codec value is the MD5 of this player's ID, character, the inviter's ID and
			// gender, and the passcode joined as strings in that order, so reordering them changes
			// the code sent.
			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum (GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + inviterID + inviterGender + passcode);

			string TradeURL = "https://www.game-server.example/DatabasePhp/Trade/Accept_TradeItems.php";

			WWWForm TradeForm = new WWWForm ();
			TradeForm.AddField ("idnum", GameInformation.UserIDRandNumber);
			TradeForm.AddField ("chargen", GameInformation.CharacterPlayer);
			TradeForm.AddField ("sub_idnum", inviterID);
			TradeForm.AddField ("sub_chargen", inviterGender);
			TradeForm.AddField ("codec", code);

			WWW TradePost = new WWW (TradeURL, TradeForm);
			yield return TradePost.Get;

			// On a transport error the whole accept coroutine is started again with no delay or
			// retry limit, and this run ends.
			if (TradePost.error != null)
			{
				Debug.Log (TradePost.error);
				StartCoroutine(AcceptTradeInvite());
				yield break;
			}
			// An empty body or the text -1 counts as a refusal, and any other body is taken as the
			// trade ID.
			if (string.IsNullOrEmpty (TradePost.text) || TradePost.text.Equals ("-1"))
			{
				StartCoroutine (ServerFunction.Cancel_Trade(inviterID, inviterGender));

				PhotonPlayer player = System.Array.Find<PhotonPlayer> (PhotonNetwork.otherPlayers, delegate (PhotonPlayer x) {
					return x.NickName.Equals (inviterName);
				});

				if (player != null)
				{
					GameInformation.MyPhotonView.RPC ("CancelTradeID", player, GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer);
				}

				UIScreenManager.Instance.Show ("DynamicErrorPanel");
				DynamicErrorScreen currentScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
				currentScreen.InitializeMessage ("The connection to the server is unstable. please try again.");
				yield break;
			}

			GameObject currentPlayer = PhotonView.Find (GameInformation.playerViewID).gameObject;
			if (currentPlayer != null)
			{
				currentPlayer.GetComponent<PhotonView>().RPC ("OpenCloseListing", PhotonTargets.AllBuffered, 0, GameInformation.playerViewID);

				PhotonPlayer selectedPlayer = System.Array.Find<PhotonPlayer> (PhotonNetwork.otherPlayers, delegate (PhotonPlayer x) {
					return x.NickName.Equals(inviterName);
				});

				GameInformation.otherTraderID = inviterID;
				GameInformation.otherTraderName = inviterName;
				GameInformation.otherTraderViewID = inviterViewID;
				GameInformation.otherTraderGender = inviterGender;
				GameInformation.traderType = 1;

				GameInformation.TradeID = TradePost.text;

				UIScreenManager.Instance.Show ("OtherPlayerTradeReceieverPanel");
				UIScreenManager.Instance.Show ("InventorySystemPanel");
				UIScreenManager.Instance.Show ("MyPlayerTradePanel");

				currentPlayer.GetComponent<PhotonView> ().RPC ("AcceptTradeInvite", selectedPlayer, GameInformation.playerViewID, GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer, GameInformation.FinalUsername, GameInformation.TradeID);
			}
		}
		yield return null;
	}
}
