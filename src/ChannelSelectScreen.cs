/*
 * Shows a channel list with per-channel player counts. Show resets the list through Init and
 * starts ChannelLoad, which fetches counts from a web endpoint and updates or adds entries in the
 * inherited ChannelObjects dictionary. Update keeps Photon connected, runs InitChannel once when
 * rooms first appear, and refreshes through ChannelAction or NoChannel every frame. SelectChannel
 * rejects full channels and otherwise opens a confirmation panel carrying the channel number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Net.Sockets;

public class ChannelSelectScreen : ChannelParent
{
    public ChannelSelectScreen():base()
    {
    }

    public override void Show()
    {
        Init(false);
        base.Show();
        StartCoroutine(ChannelLoad());
    }

	//DatabasePHP/Channel/PlayerChannel_Status.php
    IEnumerator ChannelLoad()
    {
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string channelDigit = GameInformation.channelToConnect[GameInformation.channelToConnect.Length - 1].ToString();
        int number = int.Parse(channelDigit);

        string Save_Channel_URL = "https://www.gamestudio.example/DatabasePhp/Channel/PlayerChannel_Status.php";

        WWWForm Save_Channel = new WWWForm();
        Save_Channel.AddField("idnum", GameInformation.UserIDRandNumber);
        Save_Channel.AddField("chargen", GameInformation.CharacterPlayer);
        Save_Channel.AddField("codec", code);
        Save_Channel.AddField("min", 1);
        // Requests channels 1 through 50.
        Save_Channel.AddField("max", 50);                   //일단 50개 채널까지만 표현하자~

        WWW Load_Reward_post = new WWW(Save_Channel_URL, Save_Channel);

        yield return Load_Reward_post;

        if (Load_Reward_post.error != null)
        {
            // On a network error the whole load is retried. The yield break stops the failed
            // response from being parsed afterwards.
            yield return StartCoroutine(ChannelLoad());
            yield break;
        }

        // The reply is '@'-separated "channel,count" pairs, and maxChannel becomes the busiest
        // channel's number. The strict comparison keeps the first one on ties. Example:
        // "1,10@2,40@3,5" gives maxChannel 2.
        string[] data = Load_Reward_post.text.Split('@');

        int maxNumber = 0;
        int maxChannel = 0;
        for (int i = 0; i < data.Length; i++)
        {
            int chanCnt = 0;
            int.TryParse(data[i].Split(',')[1], out chanCnt);
            if (maxNumber < chanCnt)
            {
                maxNumber = chanCnt;
                maxChannel = int.Parse(data[i].Split(',')[0]);
            }
        }

        int myChnnel = 0;
        // Takes the trailing digits of channelToConnect. For example, "Channel12" minus its
        // trimmed end leaves "12", which parses to 12. This keeps the current channel listed even
        // when a higher channel is busier.
        if (int.TryParse(GameInformation.channelToConnect.Substring(GameInformation.channelToConnect.TrimEnd("0123456789".ToCharArray()).Length), out myChnnel))
        {
            maxChannel = Mathf.Max(maxChannel, myChnnel);
        }

        // Channels 1 to maxChannel are shown, updating existing entries and inserting missing
        // ones. data[i] is read by position, so the reply must list channels in order starting
        // from 1.
        for (int i = 0; i < maxChannel; i++)
        {
            int chanCnt = 0;
            int.TryParse(data[i].Split(',')[1], out chanCnt);
            if (ChannelObjects.ContainsKey("Channel" + (i + 1).ToString()))
            {
                ChannelObjects["Channel" + (i + 1).ToString()].SetPlayerCount(chanCnt);
            }
            else
            {
                ChannelObjectInsert(i, chanCnt);
            }
        }

        // Closes the loading window once the list has been built.
        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        {
            if (loadingWindow != null)
                loadingWindow.OnBack();
        }
    }

    IEnumerator renew_ChannelLoad()
    {
        string Save_Channel_URL = "https://www.gamestudio.example/DatabasePhp/Channel/renew_PlayerChannel_Status.php";

        WWWForm Save_Channel = new WWWForm();
        Save_Channel.AddField( "uuid", GameInformation.UserUniqueID );
        Save_Channel.AddField("min", 1);
        Save_Channel.AddField("max", 50);                   //일단 50개 채널까지만 표현하자~

        WWWUtility wwwUtility = new WWWUtility();
        // JSON variant keyed by the user's unique ID. The callback returns null on success, and
        // returns an exception for a retCode below 1 or for any parse error.
        yield return StartCoroutine(wwwUtility.CreateWWW(Save_Channel_URL, Save_Channel, (string EchoData) => {

            SimpleJSON.JSONNode N = null;
            int nRetCode;
            System.Exception e = null;
            try
            {
                N = SimpleJSON.JSON.Parse(EchoData);
                nRetCode = N["ChannelStatus"]["retCode"].AsInt;
                if (nRetCode < 1)
                {
                    e = new System.Exception(wwwUtility.ErrorString(nRetCode));
                    return e;
                }
                int maxNumber = 0;
                int maxChannel = 0;
                // Same busiest-channel rule as ChannelLoad, read from each chInfo item's
                // Player_Count and Channel_No.
                for (int i = 0; i < N["ChannelStatus"]["chInfo"].Count; i++)
                {
                    int nPlayer_Count = N["ChannelStatus"]["chInfo"][i]["Player_Count"].AsInt;
                    if (maxNumber < nPlayer_Count)
                    {
                        maxNumber = nPlayer_Count;
                        maxChannel = N["ChannelStatus"]["chInfo"][i]["Channel_No"].AsInt;
                    }
                }

                // Items are read by position, so chInfo must be ordered from channel 1 and hold at
                // least maxChannel items.
                for (int i = 0; i < maxChannel; i++)
                {
                    int nPlayer_Count = N["ChannelStatus"]["chInfo"][i]["Player_Count"].AsInt;
                    if (ChannelObjects.ContainsKey("Channel" + (i + 1).ToString()))
                    {
                        ChannelObjects["Channel" + (i + 1).ToString()].SetPlayerCount(nPlayer_Count);
                    }
                    else
                    {
                        ChannelObjectInsert(i, nPlayer_Count);
                    }
                }
            }
            catch( System.Exception ee)
            {
                e = ee;
            }
            return e;
            }, false, true));

        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        {
            if (loadingWindow != null)
                loadingWindow.OnBack();
        }
    }

    /// <summary>
    /// Same parsing as ChannelLoad but without the current-channel adjustment. On a network error
    /// it retries through ChannelLoad.
    /// </summary>
    IEnumerator OLD_ChannelLoad()
    {
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string channelDigit = GameInformation.channelToConnect[GameInformation.channelToConnect.Length - 1].ToString();
        int number = int.Parse(channelDigit);

        string Save_Channel_URL = "https://www.gamestudio.example/DatabasePhp/Channel/PlayerChannel_Status.php";

        WWWForm Save_Channel = new WWWForm();
        Save_Channel.AddField("idnum", GameInformation.UserIDRandNumber);
        Save_Channel.AddField("chargen", GameInformation.CharacterPlayer);
        Save_Channel.AddField("codec", code);
        Save_Channel.AddField("min", 1);
        Save_Channel.AddField("max", 50);                   //일단 50개 채널까지만 표현하자~

        WWW Load_Reward_post = new WWW(Save_Channel_URL, Save_Channel);

        yield return Load_Reward_post;

        if (Load_Reward_post.error != null)
        {
            yield return StartCoroutine(ChannelLoad());
            yield break;
        }
        else
        {
            string[] data = Load_Reward_post.text.Split('@');

            int maxNumber = 0;
            int maxChannel = 0;
            for (int i = 0; i < data.Length; i++)
            {
                int chanCnt = 0;
                int.TryParse(data[i].Split(',')[1],out chanCnt);
                if (maxNumber < chanCnt)
                {
                    maxNumber = chanCnt;
                    maxChannel = int.Parse(data[i].Split(',')[0]);
                }
            }

            for (int i = 0; i < maxChannel; i++)
            {
                int chanCnt = 0;
                int.TryParse(data[i].Split(',')[1], out chanCnt);
                if (ChannelObjects.ContainsKey("Channel" + (i + 1).ToString()))
                {
                    ChannelObjects["Channel" + (i + 1).ToString()].SetPlayerCount(chanCnt);
                }
                else
                {
                    ChannelObjectInsert(i, chanCnt);
                }
            }
       
        }

        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        {
            if (loadingWindow != null)
                loadingWindow.OnBack();
        }


    }

    void Update()
    {
        if (!PhotonNetwork.connected)
        {
            // Attempts a reconnect with the given game version string on every frame while
            // disconnected.
            PhotonNetwork.ConnectUsingSettings("0.1");
        }
        else
        {
            infos = PhotonNetwork.GetRoomList();
            // firetLoad limits InitChannel to the first frame that sees a non-empty room list.
            if (infos != null && infos.Length > 0 && !firetLoad)
            {
                StartCoroutine(InitChannel(null));
                firetLoad = true;
            }

            // A null room list shows the no-channel state; any other list, even an empty one, goes
            // through ChannelAction.
            if (infos != null)
            {
                ChannelAction();
            }
            else
            {
                NoChannel();
            }
        }
    }

    public void SelectChannel(string channelName)
    {
        // Unknown channel names are ignored, as are touches while the chat UI blocks object
        // touches.
        if (!ChannelObjects.ContainsKey(channelName))
            return;

        if (!ChatUI.chatUi.isAbleToTouchObject)
            return;

        // A ChannelCap of 100 or more counts as full.
        if (ChannelObjects[channelName].ChannelCap >= 100)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            if (screen != null)
                screen.InitializeMessage("Selected channel is full.");
        }
        else
        {
            UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
            DynamicYesNoConfirmationScreen YesNoUI = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
            // Marks the confirmation as a channel change and passes along the chosen number, so
            // confirming it acts on this channel.
            YesNoUI.IsChannelChange = true;
            YesNoUI.ChannelNumber = ChannelObjects[channelName].ChannelNumber;
            YesNoUI.InitializeMessage("Do you wish to move to", "'" + Localization.Localize("Channel") + " "
                + ChannelObjects[channelName].ChannelNumber + "'");
        }
    }

    public override void OnBack() 
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // In the Lobby scene the HUD container is shown again before closing. In Mine the screen
        // just closes, and in any other scene nothing happens.
        if (GameInformation.SceneName == "Lobby")
        {
            LobbyHUDScreen lobbyScreen = (LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel");
            lobbyScreen.HudContainer.gameObject.SetActive(true);
            base.OnBack();
        }
        else if (GameInformation.SceneName == "Mine")
        {
            base.OnBack();
        }
    }

    public void OnCloseButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        OnBack();
    }
}
