/*
 * Represents one member slot in the boss-raid party view. It holds the member's PhotonViewID and
 * RandID along with its text and image parts, and a slot with both IDs zero counts as empty.
 * Clicking an empty slot opens the invite panel. Clicking a filled slot other than the local
 * player's closes every slot's group through the matching screen and then opens its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BossRaidPlayerSlot : MonoBehaviour
{
	public int PhotonViewID;

	public int RandID;

	public Text NameText;

	public Text LevelText;

	public GameObject ReadyImage;

	public GameObject ButtonGroup;

	public GameObject PlusImage;

	/// <summary>
	/// Returns the slot to the empty state that OnOpenButtonGroup checks for (both IDs zero) and
	/// shows the plus image.
	/// </summary>
	public void OnInitialized()
	{
		this.PhotonViewID = 0;
		this.RandID = 0;
		this.NameText.text = string.Empty;
		this.LevelText.text = string.Empty;
		this.ReadyImage.SetActive(false);
		this.ButtonGroup.SetActive(false);
		this.PlusImage.SetActive(true);
	}

	public void OnOpenButtonGroup()
	{
		// The local player's own slot never opens a button group.
		if (this.NameText.text.Equals(GameInformation.FinalUsername))
		{
			return;
		}
		if (this.PhotonViewID == 0 && this.RandID == 0)
		{
			UIScreenManager.Instance.Show("BossInvitePanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion);
			BossInviteScreen bossInviteScreen = UIScreenManager.Instance.GetActiveScreen("BossInvitePanel") as BossInviteScreen;
		}
		else
		{
			BossRaidMatchingScreen bossRaidMatchingScreen = UIScreenManager.Instance.GetActiveScreen("BossRaidMatchingPanel") as BossRaidMatchingScreen;
			bossRaidMatchingScreen.ResetPlayerView();
			this.ButtonGroup.SetActive(true);
		}
	}

	public void OnCloseButtonGroup()
	{
		this.ButtonGroup.SetActive(false);
	}

	/// <summary>
	/// Closes the button group whenever the app loses focus.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			this.OnCloseButtonGroup();
		}
	}
}
