/*
 * Lists the other room players who can be invited to the boss raid, using a fixed array of
 * BossInvitePlayerSlot rows. Showing the screen always opens the lobby tab first. That tab hides
 * every row, highlights its own button and fills rows from PhotonNetwork.otherPlayers, skipping
 * current team members. The friend tab hides the rows and swaps the button sprites, and LobbyTab
 * remembers the tab so that OnResetView rebuilds the same one.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossInviteScreen : ActiveScreen
{
    [SerializeField] private Image FriendTabButton;
    [SerializeField] private Image LobbyTabButton;

    [SerializeField] private BossInvitePlayerSlot[] bossInvitePlayers;
    [SerializeField] private bool LobbyTab;

    public override void Show()
	{
        OnLobbyTabButtonClick();
        base.Show();
	}

    public void OnFriendTabButtonClick()
	{
        LobbyTab = false;
        ResetPlayer();
        FriendTabButton.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "mail button green");
        LobbyTabButton.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "mail button grey");
    }

    public void OnLobbyTabButtonClick()
    {
        LobbyTab = true;
        ResetPlayer();
        FriendTabButton.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "mail button grey");
        LobbyTabButton.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "mail button green");
		
        PhotonPlayer[] players = PhotonNetwork.otherPlayers;

        // Row i is tied to player i, so a skipped team member leaves its row hidden while later
        // players keep their own index.
        for (int i = 0; i < players.Length; i++)
        {
            if (TeamChechk(players[i].NickName)== true)
                continue;

            bossInvitePlayers[i].gameObject.SetActive(true);
            // The level comes from the player's PlayerLevel custom property, in the "Lv.N" form
            // that OnInviteButtonClick parses.
            bossInvitePlayers[i].PlayerLevel.text = string.Format("Lv.{0}", players[i].CustomProperties["PlayerLevel"]);
            bossInvitePlayers[i].PlayerName.text = players[i].NickName;
            bossInvitePlayers[i].InvitePlayer = players[i];
        }
    }

    /// <summary>
    /// True when any team member's Name equals the given nickname.
    /// </summary>
    bool TeamChechk(string _name)
    {
        bool x = false;
        for (int i = 0; i < GameInformation.teamMembers.Count; i++)
        {
            if (GameInformation.teamMembers[i].Name == _name)
            {
                x = true;
                break;
            }
        }
        return x;
    }

    void ResetPlayer()
    {
        for (int i = 0; i < bossInvitePlayers.Length; i++)
        {
                bossInvitePlayers[i].gameObject.SetActive(false);
        }
    }

	public void OnResetView()
	{
        if (LobbyTab)
            OnLobbyTabButtonClick();
        else
            OnFriendTabButtonClick();
	}
}
