/*
 * Lobby panel that pages through event images from an asset bundle, with a link button that opens
 * the current page's URL and a rank button that leads to the leaderboard. The left and right
 * handlers move a shared counter around the eventUrl indices, wrapping at either end. They then
 * switch the link and rank buttons on or off and redraw the image for that index. Closing goes
 * through OnBackButtonClick, which restores chat and the stamina canvas before hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventScreen : ActiveScreen
{
	#region Members
	public Image eventImage;
	public GameObject rankButton;

	[SerializeField]
	private Toggle toggle;
	private int counter = 0;
	private string loadName;
	/// <summary>
	/// Index 0 holds an empty URL, so page 0 has no link; the array length also sets the page count
	/// (four) used for wrap-around.
	/// </summary>
	private string[] eventUrl = new string[] { string.Empty, "https://social.example/gamepage/photos/1", "https://social.example/gamepage/photos/2", "https://social.example/gamepage/photos/3" };
	#endregion Members

	#region Methods
	public override void Show()
	{
		base.Show();
		DisplayEventImage(0);
		// Child 2 of the image's parent is the link button; it starts disabled because page 0 is
		// shown.
		eventImage.transform.parent.GetChild(2).GetComponent<Button>().enabled = false;
	}

	public override void OnBack()
	{
		UIScreenManager.Instance.ForceHide("EventPanel");
	}

	public void OnLeftButtonClick()
	{
		counter--;

		// Stepping left from page 0 gives -1, which wraps to the last page, 3.
		if (counter == -1)
		{
			counter = eventUrl.Length - 1;
		}

		if (counter == 0)
		{
			eventImage.transform.parent.GetChild(2).GetComponent<Button>().enabled = false;
		}
		else
		{
			eventImage.transform.parent.GetChild(2).GetComponent<Button>().enabled = true;
		}

		// The rank button is shown only on page 1.
		if (counter == 1)
		{
			rankButton.SetActive(true);
		}
		else
		{
			rankButton.SetActive(false);
		}

		DisplayEventImage(counter);
	}

	public void OnRightButtonClick()
	{
		counter++;

		// Stepping right from page 3 reaches 4, the array length, and wraps back to page 0, whose
		// link is disabled.
		if (counter == eventUrl.Length)
		{
			counter = 0;
			eventImage.transform.parent.GetChild(2).GetComponent<Button>().enabled = false;
		}
		else
		{
			eventImage.transform.parent.GetChild(2).GetComponent<Button>().enabled = true;
		}

		if (counter == 1)
		{
			rankButton.SetActive(true);
		}
		else
		{
			rankButton.SetActive(false);
		}

		DisplayEventImage(counter);
	}

	public void DisplayEventImage(int index)
	{
		// The loader first resolves the name of the index-th asset in the event bundle for the
		// current bundle version, then fetches the sprite by that name.
		loadName = AssetBundleLoader.Instance.GetAssetBundleString("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/event", GameInformation.eventImageBundleVersion, index);
		eventImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/event", GameInformation.eventImageBundleVersion, loadName);
		eventImage.color = Color.white;
	}

	public void OnURLButtonClick()
	{
		if (counter == 0)
		{
			return;
		}

		Application.OpenURL(eventUrl[counter]);
	}

	public void OnButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		var loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
		var loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		var loadingWindowScreen3 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
		if (loadingWindowScreen != null || loadingWindowScreen2 != null || loadingWindowScreen3 != null)
		{
			return;
		}

		var lobbyHudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI) return;
		// Traced branch by branch, this returns unless all five tutorial flags are done: once
		// upgrade is done the inventory term reduces to not inventory, and so on down the chain.
		if (!GameInformation.IsLobbyFirstTutorialDone || !GameInformation.IsUpgradeEquipmentTutorialDone ||
			(!GameInformation.IsInventoryTutorialDone && GameInformation.IsUpgradeEquipmentTutorialDone) ||
			(GameInformation.IsInventoryTutorialDone && !GameInformation.IsCompanionEquipTutorialDone) ||
			(GameInformation.IsCompanionEquipTutorialDone && !GameInformation.IsCompanionStrengthenTutorialDone)) return;

		// OnBackButtonClick can set hideChatUI to false, so the true set next must come after it.
		OnBackButtonClick();
		ChatUI.chatUi.hideChatUI = true;
		UIScreenManager.Instance.Show("LeaderboardPanel");
	}

	public void OnBackButtonClick()
	{
		if (toggle.isOn)
		{
			LobbyGenerator.Instance.CallCloseMessage();
		}

		if (GameInformation.IsCompanionStrengthenTutorialDone)
		{
			ChatUI.chatUi.hideChatUI = false;
			ChatUI.chatUi.OpenChatBox = true;
		}

		OnBack();
		LobbyGenerator.Instance.staminaCanvas.SetActive(true);
	}
	#endregion Methods
}
