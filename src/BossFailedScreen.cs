/*
 * Shows the boss-failure screen: Show hides chat and the forest HUD, then starts a coroutine that
 * fills in the player panel and later returns the player to the lobby, and stops the music. The
 * two waits total 7.5 real seconds before the scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossFailedScreen : ActiveScreen
{
    [SerializeField]
    GameObject PlayerInfoContainer;

    List<int> tempDamgage = new List<int>();
    public BossFailedScreen() { }
    public override void Show()
    {
        ChatUI.chatUi.OpenChatBox = false;
        UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel").gameObject.SetActive(false);
        base.Show();
        StartCoroutine(SetPlayerInfoPanel());
        SoundManager.Instance.StopBGM();
    }

    void SetPlayerInfo()
    {
        // The container's child order matters: child 1 must hold an Image, and children 2 and 3
        // must hold Text.
        PlayerInfoContainer.transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.gamehost.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, GameInformation.CharacterPlayer.ToString());
        PlayerInfoContainer.transform.GetChild(1).GetComponent<Image>().color = Color.white;
        PlayerInfoContainer.transform.GetChild(2).GetComponent<Text>().text = GameInformation.FinalUsername;
        PlayerInfoContainer.transform.GetChild(3).GetComponent<Text>().text = GameInformation.PlayerLevel.ToString();
        PlayerInfoContainer.SetActive(true);
    }

    IEnumerator SetPlayerInfoPanel()
    {
        // Real-time waits still run if timeScale was set to zero.
        yield return new WaitForSecondsRealtime(2.5f);
        SetPlayerInfo();
        yield return new WaitForSecondsRealtime(5f);

        GameInformation.ToLobby = true;
        // A room is left only while connected.
        if (PhotonNetwork.connected)
        {
            GameInformation.connectToJoinedLobby = false;
            PhotonNetwork.LeaveRoom();
        }
        // Restores normal time before loading the next scene.
        Time.timeScale = 1;
        Application.LoadLevel("LoadingScreen");
    }
}
