using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to finalize a direct trade once both traders are ready
/// ("TradePlayerResponsePanel"). Yes tells the trade listener this side agrees; No, or letting the
/// countdown run out, refuses the trade for both players.
/// </summary>
public class TradePlayerResponseScreen : ActiveScreen
{
	[SerializeField]
	private Text messageLabel;

	[SerializeField]
	private Text countdownLabel;

	[SerializeField]
	private GameObject buttonGroup;

	private bool isAnswered;

	public void InitializeMessage(string message)
	{
		messageLabel.text = Localization.Localize(message);
	}

	/// <summary>
	/// Started by the trade listener, which keeps the coroutine so that it can stop it.
	/// </summary>
	public IEnumerator StartCountdown(float seconds)
	{
		isAnswered = false;
		buttonGroup.SetActive(true);

		float remaining = seconds;
		while (remaining > 0f)
		{
			countdownLabel.text = Mathf.CeilToInt(remaining).ToString();
			yield return null;
			remaining -= Time.deltaTime;
		}
		countdownLabel.text = "0";

		if (!isAnswered)
		{
			Refuse();
		}
	}

	public void OnYesButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		StopCountdown();

		// The listener saves the trade once the other trader (told here) has agreed as well.
		TradeListener.Get.IsGoodForTradingToDB = true;
		PhotonNetworkMovement.SendToTrader("PlayerTradeConfirm");
	}

	public void OnNoButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		StopCountdown();
		Refuse();
	}

	private void StopCountdown()
	{
		isAnswered = true;
		buttonGroup.SetActive(false);
		countdownLabel.text = string.Empty;

		if (TradeListener.Get.currentCoroutine != null)
		{
			TradeListener.Get.StopCountdownCoroutine();
		}
	}

	/// <summary>
	/// Ends the trade on both sides the way the trade listener does when a trader refuses.
	/// </summary>
	private void Refuse()
	{
		string message = string.Format(Localization.Localize("{0} has refused to trade."), GameInformation.FinalUsername);

		PhotonView otherView = PhotonView.Find(GameInformation.otherTraderViewID);
		if (otherView != null)
		{
			foreach (PhotonPlayer p in PhotonNetwork.playerList)
			{
				if (p.NickName == GameInformation.otherTraderName)
				{
					otherView.RPC("PlayerTradeFail", p, message);
				}
			}
		}

		GameInformation.MyPhotonView.GetComponent<PhotonNetworkMovement>().PlayerTradeFail(message);
	}
}
