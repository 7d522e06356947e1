/*
 * Runs the client side of boss-raid matchmaking. A Ready click polls a web queue once a second
 * until the server returns a party string, the party slots are filled from it, and a Start click
 * then polls a second endpoint until it confirms and the scene is switched. Update drives a
 * one-second clock that counts up while searching; once matched, it hands off to TimeCheck, which
 * fetches the seconds left from the server and resets or requeues at zero. The coroutines share
 * the isReadyComplete, isStartComplete, isCancelProcessing and hasStart flags, and the
 * StopAllCoroutines calls are what end any polling loop in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class BossBattleReadyScreen : ActiveScreen
{
    public GameObject bossPlayerSlot;
    public GameObject startButton;
    public GameObject readyButton;
    public GameObject cancelButton;
    public GameObject searchLabel;
    public Text timer;

    /// <summary>
    /// Whole-second mark of the last timer tick. Update advances timerReady only when the floored
    /// real time passes this value, so the clock gains at most one second per frame.
    /// </summary>
    private float tempRealtimeSinceStartup = 0.0f;
    /// <summary>
    /// Seconds shown on the timer. It counts up while searching, and after a match it holds the
    /// countdown value taken from TimeCheck's server reply.
    /// </summary>
    private int timerReady;
    /// <summary>
    /// True while searching, so Update counts up. ReadyProcess sets it false after a match, which
    /// makes Update start TimeCheck instead.
    /// </summary>
    private bool timerIncreasing = false;

    /// <summary>
    /// Party string from the ready or start endpoint: entries separated by '+', each with
    /// ':'-separated fields. Field 1 is the username, 2 the level, 3 the character value and 4 the
    /// Photon player ID used as an RPC target.
    /// </summary>
    private string bossRoomName;
    /// <summary>
    /// Set when Start is clicked. TimeCheck reads it to choose between requeueing and a plain reset
    /// when the countdown runs out.
    /// </summary>
    private bool hasStart = false;
    private float bossGlobalTimerBeforeStart;
    private double tempPhotonTimer;

    /// <summary>
    /// This player's entry in the party string. It ends with '+' so CancelBossRaid can strip it by
    /// plain text replacement.
    /// </summary>
    private string uniqueName;
    private bool isReady = false;
    /// <summary>
    /// Blocks overlapping cancel requests and also makes ReadyProcess stop polling.
    /// </summary>
    private bool isCancelProcessing = false;
    private bool isReadyComplete = false;
    private bool isStartComplete = false;

    /// <summary>
    /// Keeps Update from starting more than one TimeCheck at a time. TimeCheck clears it after each
    /// parsed reply, so checks repeat about once a second plus the request time.
    /// </summary>
    private bool isTimeCheckDone = false;
    /// <summary>
    /// Set by TimeCheck when a started countdown expires. It makes Cancel call OnReadyButtonClick
    /// again once the queue entry is deleted.
    /// </summary>
    private bool isRequeueAfterCancel = false;
    private int maxPlayer;

    /// <summary>
    /// Other players' entries from the party string, in the order they were placed. The indexes
    /// given to UserBanish and OnViewOtherInfo refer to this list.
    /// </summary>
    private List<string> UserOrder = new List<string>();

    public string BossRoomName
    {
        get { return bossRoomName; }
        set { bossRoomName = value; }
    }

	// Use this for initialization
    public override void Show()
    {
        base.Show();

        Initialize();

        // Starts the tick reference at the current time, so the first count-up tick comes about a
        // second after the screen is shown.
        tempRealtimeSinceStartup = Time.realtimeSinceStartup;
        timerIncreasing = true;
        maxPlayer = 2;
    }

    IEnumerator CreateBossRaidRoom()
    {
        yield return new WaitForSeconds(0.2f);

        RoomOptions roomOptions = new RoomOptions() { IsOpen = true, IsVisible = true, MaxPlayers = 5 };
        roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "RoomType", "BossRaid" } };
        // Looks for any room whose properties include RoomType BossRaid, with 0 meaning no
        // player-count filter. If the call returns false, it creates a room named after this
        // player instead.
        if (!PhotonNetwork.JoinRandomRoom(roomOptions.CustomRoomProperties, 0))
        {
            PhotonNetwork.CreateRoom(GameInformation.FinalUsername, roomOptions, TypedLobby.Default);
        }

    }

    override public void OnBack()
    {
        UIScreenManager.Instance.ForceHide("BossBattleReadyPanel");
    }
	// Update is called once per frame
    void Update()
    {
        // The timer runs only while its label is visible. While hidden, the reference second keeps
        // following real time, so no backlog of ticks builds up.
        if (timer.gameObject.activeInHierarchy)
        {
            if (timerIncreasing)
            {
                // Example: the reference is 12 and real time is 13.4, which floors to 13. That
                // gives one tick, so timerReady goes from 64 to 65, shown as "01:05".
                if (tempRealtimeSinceStartup < Mathf.FloorToInt(Time.realtimeSinceStartup))
                {
                    tempRealtimeSinceStartup = Mathf.FloorToInt(Time.realtimeSinceStartup);
                    timerReady++;
                    int m = timerReady / 60;
                    int s = timerReady % 60;
                    timer.text = string.Format("{0:00}:{1:00}", m, s);        //오름차순 이부분을 타이머로 보여준다
                    // The search label cycles through zero to three trailing dots, one step per
                    // second.
                    if (timerReady % 4 == 0)
                    {
                        searchLabel.GetComponent<Text>().text = Localization.Localize("Searching For Team");
                    }
                    else if (timerReady % 4 == 1)
                    {
                        searchLabel.GetComponent<Text>().text = Localization.Localize("Searching For Team") + ".";
                    }
                    else if (timerReady % 4 == 2)
                    {
                        searchLabel.GetComponent<Text>().text = Localization.Localize("Searching For Team") + "..";
                    }
                    else if (timerReady % 4 == 3)
                    {
                        searchLabel.GetComponent<Text>().text = Localization.Localize("Searching For Team") + "...";
                    }
                }
            }
            else
            {
                // After a match the server owns the countdown. TimeCheck starts once here and is
                // re-armed when it clears isTimeCheckDone.
                if (!isTimeCheckDone)
                {
                    isTimeCheckDone = true;
                    StartCoroutine(TimeCheck());
                }
            }
        }
        else
        {
            tempRealtimeSinceStartup = Mathf.FloorToInt(Time.realtimeSinceStartup);
        }
    }

    public void Initialize()
    {
        // Fills slot 0 with this player's name, level and portrait. The child order is 0 name, 1
        // level, 2 portrait image, with 3 and 4 as toggled objects, and SlotReset and PanelSetting
        // use the same order.
        bossPlayerSlot.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = GameInformation.FinalUsername;
        bossPlayerSlot.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = Localization.Localize("Lvl.") + " " + GameInformation.PlayerLevel.ToString();
        if (GameInformation.CharacterPlayer == 0)//'0'kaiser, '1'Kia
        {
            // A character value of 0 requests sprite key "0"; any other value requests key "1".
            bossPlayerSlot.transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "0");
        }
        else
        {
            bossPlayerSlot.transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "1");
        }
        bossPlayerSlot.transform.GetChild(0).GetChild(2).GetComponent<Image>().color = Color.white;
        // For this player's own slot, child 3 is hidden and child 4 shown. SlotReset hides both in
        // every slot.
        bossPlayerSlot.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        bossPlayerSlot.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
    }

    void Reset()
    {
        // Clears every slot, the party string and the search display. Callers run Initialize right
        // after to put this player back into slot 0.
        SlotReset();
        timerIncreasing = true;
        bossRoomName = string.Empty;
        hasStart = false;
        searchLabel.SetActive(false);
        timer.gameObject.SetActive(false);
    }
    
    public void SlotReset()
    {
        for (int i = 0; i < bossPlayerSlot.transform.childCount; i++)
        {
            // A null name text marks the slot as free, and PanelSetting fills the first slot whose
            // text is empty.
            bossPlayerSlot.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = null;
            bossPlayerSlot.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = null;
            bossPlayerSlot.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = null;
            bossPlayerSlot.transform.GetChild(i).GetChild(2).GetComponent<Image>().color = Color.clear;
            bossPlayerSlot.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
            bossPlayerSlot.transform.GetChild(i).GetChild(4).gameObject.SetActive(false);
        }
    }

    public void OnBackButtonClick()//몬스터 레이드에서 뒤로 돌아기기
    {
        // Stops polling first, so no ready or start loop writes state after leaving. It then tells
        // party members to reset, and Back removes this player from the server queue.
        StopAllCoroutines();
        isCancelProcessing = false;
        isRequeueAfterCancel = false;
        CancelBossRaid();
        StartCoroutine(Back());
        if (UIScreenManager.Instance.ScreenStacks.Count <= 1)
        {
            ChatHUDPanel.Get.OnChatButtonClick(false);
        }
    }

    IEnumerator Back()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel3");
        // QueueReady(1) sends the delete request. It retries on network errors, so the loading
        // panel stays up until the server answers.
        yield return StartCoroutine(QueueReady(1));
        UIScreenManager.Instance.ForceHide("LoadingWindowPanel3");
        LobbyHUDScreen hudScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        if (hudScreen != null)
        {
            hudScreen.InitializeHUDLabels();
            hudScreen.HudContainer.gameObject.SetActive(true);
        }
        OnBack();
    
    }

    public void OnCancelButtonClick()
    {
        if (isCancelProcessing == false)
        {
            isCancelProcessing = true;
            StartCoroutine(Cancel());
        }
    }

    IEnumerator Cancel()
    {
        UIScreenManager.Instance.Show("LoadingWindowPanel3");
        // Deletes this player's queue entry, the same way Back does.
        yield return StartCoroutine(QueueReady(1));
        UIScreenManager.Instance.ForceHide("LoadingWindowPanel3");
        // Ends the ready polling loop and any pending TimeCheck before the buttons and timer are
        // reset.
        StopAllCoroutines();
        readyButton.gameObject.SetActive(true);
        cancelButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
        searchLabel.SetActive(false);
        isCancelProcessing = false;
        timer.gameObject.SetActive(false);
        timerReady = 0;
        // Requeue path set by TimeCheck: after leaving the queue, the player joins it again at
        // once.
        if (isRequeueAfterCancel)
        {
            isRequeueAfterCancel = false;
            OnReadyButtonClick();
        }
    }

    public void OnReadyButtonClick()
    {
        isReadyComplete = false;
        isTimeCheckDone = false;
        timerIncreasing = true;
        timerReady = 0;
        timer.text = "00:00";
        cancelButton.gameObject.SetActive(true);
        readyButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
        searchLabel.SetActive(true);
        timer.gameObject.SetActive(true);
        hasStart = false;
        // Fields are viewID:username:level:character:Photon player ID:user ID, followed by '+'.
        // CancelBossRaid rebuilds exactly this string to remove the player.
        uniqueName = GameInformation.playerViewID + ":" + GameInformation.FinalUsername + ":" + GameInformation.PlayerLevel + ":" + GameInformation.CharacterPlayer + ":" + PhotonNetwork.player.ID + ":" + GameInformation.UserIDRandNumber + "+";
        StartCoroutine(ReadyProcess());
    }

    IEnumerator ReadyProcess()
    {
        // Polls QueueReady(0) once a second. QueueReady sets isReadyComplete and bossRoomName when
        // the server answers with status "1". A cancel in progress ends the loop before the next
        // request.
        while (isReadyComplete == false)
        {
            if (isCancelProcessing == true)
            {
                yield break;
            }
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(QueueReady(0));
        }
        yield return new WaitForSeconds(0.1f);
        // Once matched, it fills the slots and shows a 15-second start window. Setting
        // timerIncreasing to false switches Update over to the server countdown.
        PanelSetting();
        timer.text = "00:15";
        timerReady = 15;
        timerIncreasing = false;
        timer.gameObject.SetActive(true);
        startButton.gameObject.SetActive(true);
        cancelButton.gameObject.SetActive(false);
        readyButton.gameObject.SetActive(false);
        searchLabel.SetActive(false);
    }

    public void PanelSetting()
    {
        UserOrder.Clear();
        // Every entry ends with '+', so the split leaves an empty last item, which is skipped.
        // Example: "a:Ann:5:0:3:9+b:Bo:7:1:4:8+" splits into two entries and "".
        List<string> tempUsers = bossRoomName.Split('+').ToList();
        foreach (string bufName in tempUsers)
        {
            if (string.IsNullOrEmpty(bufName) == true)
            {
                continue;
            }

            //자신의 닉네임인 경우 넘어가기
            if (bufName.Split(':')[1] == GameInformation.FinalUsername)
            {
                continue;
            }

            // This player's own entry, matched by username, was skipped above. Slot 0 already
            // holds this player's name from Initialize, so others fill the first empty slots after
            // it.
            for (int i = 0; i < bossPlayerSlot.transform.childCount; i++)
            {
                if (string.IsNullOrEmpty(bossPlayerSlot.transform.GetChild(i).GetChild(0).GetComponent<Text>().text))
                {
                    bossPlayerSlot.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = bufName.Split(':')[1];
                    bossPlayerSlot.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = Localization.Localize("Lvl.") + " " + bufName.Split(':')[2];

                    // Both branches request the sprite keyed by the entry's character field.
                    if (bufName.Split(':')[3] == "0")//'0'kaiser, '1'Kia
                    {
                        bossPlayerSlot.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, bufName.Split(':')[3]);
                    }
                    else
                    {
                        bossPlayerSlot.transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, bufName.Split(':')[3]);
                    }

                    bossPlayerSlot.transform.GetChild(i).GetChild(2).GetComponent<Image>().color = Color.white;
                    break;
                }               
            }
            // Entries are added even when no free slot was found, so list index and slot position
            // line up only while free slots remain.
            UserOrder.Add(bufName);
        }
    }

    //파티원을 나가게 하는 부분
    void CancelBossRaid()
    {
        // Does nothing before any party string exists. After Reset the string is empty rather than
        // null, so the method continues but finds no entries.
        if (bossRoomName == null)
            return;

        string thisPlayer = GameInformation.playerViewID + ":" + GameInformation.FinalUsername + ":" + GameInformation.PlayerLevel + ":" + GameInformation.CharacterPlayer + ":" + PhotonNetwork.player.ID + ":" + GameInformation.UserIDRandNumber + "+";
        // Removes this player's entry by exact text, so the rebuilt string must match the one sent
        // in OnReadyButtonClick field for field.
        bossRoomName = bossRoomName.Replace(thisPlayer, string.Empty);
        string[] users = bossRoomName.Split('+');
        foreach (string nameBuf in users)
        {
            if (string.IsNullOrEmpty(nameBuf))
            {
                continue;
            }
            // Field 4 is the Photon player ID. Each remaining member receives the trimmed party
            // string through BossRaidPanelResetRPC, sent from this player's view.
            int viewID = int.Parse(nameBuf.Split(':')[4]);
            PhotonView.Find(GameInformation.playerViewID).RPC("BossRaidPanelResetRPC", PhotonPlayer.Find(viewID), bossRoomName);
        }
    }

    public void OnStartButtonClick()
    {
        startButton.gameObject.SetActive(false);
        UIScreenManager.Instance.Show("LoadingWindowPanel3");
        // hasStart tells TimeCheck to requeue if the countdown expires before the start is
        // confirmed.
        hasStart = true;
        GameInformation.nBossRaidCount = 0;
        StartCoroutine(StartProcess());
    }


    IEnumerator StartProcess()
    {
        // Polls QueueStart(0) once a second. On confirmation, QueueStart itself leaves the room
        // and loads the next scene.
        while (isStartComplete == false)
        {
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(QueueStart(0));
        }
        StopAllCoroutines();
    }

    public IEnumerator QueueReady(int addOrDelete)
    {
        string passcode = timerLoadingScreen.key_val;
        // The request signature is the MD5 of the user ID, the character value and a shared key.
        // QueueStart, TimeCheck and ChannelLoad use the same scheme.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string QueueReady_Url = "https://www.gamestudio.example/DatabasePhp/BossRaid/BossRaidReadyToMatch.php";
        WWWForm QueueStart_Form = new WWWForm();
        QueueStart_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        QueueStart_Form.AddField("chargen", GameInformation.CharacterPlayer);
        QueueStart_Form.AddField("codec", code);
        QueueStart_Form.AddField("uniqueValue", uniqueName);
        // A value of 0 adds this player's entry and 1 removes it. Only the add request acts on the
        // reply.
        QueueStart_Form.AddField("addOrDelete", addOrDelete);         //추가(0) 상태값         //addOrDelete가 0이라는것은 ready버튼을 누르면 다른 케릭터를 창에 보여준다 

        WWW QueueReady_post = new WWW(QueueReady_Url, QueueStart_Form);

        yield return QueueReady_post;
        // On a network error the same request is retried at once with no limit, and the caller
        // waits for the retry to finish.
        if (QueueReady_post.error != null)
        {
            yield return StartCoroutine(QueueReady(addOrDelete));
        }
        else
        {
            // The reply is a status before '@' and the party string after it. "0" means still
            // waiting, "1" means matched, and any other status changes nothing.
            if (QueueReady_post.text.Split('@')[0] == "0")
            {
                if (addOrDelete == 0)
                {
                    isReadyComplete = false;
                }
            }
            else if (QueueReady_post.text.Split('@')[0] == "1")
            {
                if (addOrDelete == 0)
                {
                    bossRoomName = QueueReady_post.text.Split('@')[1];
                    isReadyComplete = true;
                }
            }
        }
    }

    public IEnumerator QueueStart(int addOrDelete)
    {
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string QueueStart_Url = "https://www.gamestudio.example/DatabasePhp/BossRaid/BossRaidStartToMatch.php";
        WWWForm QueueStart_Form = new WWWForm();
        QueueStart_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        QueueStart_Form.AddField("chargen", GameInformation.CharacterPlayer);
        QueueStart_Form.AddField("codec", code);
        QueueStart_Form.AddField("uniqueValue", uniqueName);
        QueueStart_Form.AddField("addOrDelete", addOrDelete);         //추가(0) 상태값

        WWW QueueStart_post = new WWW(QueueStart_Url, QueueStart_Form);

        yield return QueueStart_post;
        if (QueueStart_post.error != null)
        {
            yield return StartCoroutine(QueueStart(addOrDelete));
        }
        else
        {
            if (QueueStart_post.text.Split('@')[0] == "0")
            {
                if (addOrDelete == 0)
                {
                    isStartComplete = false;
                }
            }
            else if (QueueStart_post.text.Split('@')[0] == "1")
            {
                if (addOrDelete == 0)
                {
                    // On confirmation it stores the party string as the current room and leaves
                    // the Photon room before loading LoadingScreen.
                    bossRoomName = QueueStart_post.text.Split('@')[1];
                    isStartComplete = true;
                    timer.gameObject.SetActive(false);
                    GameInformation.ToBoss = true;
                    GameInformation.currentBossRoom = bossRoomName;
                    GameInformation.currentRoom = bossRoomName;
                    PhotonNetwork.networkingPeer.OpLeave();
                    Application.LoadLevel("LoadingScreen");
                }
            }
        }
    }

    public IEnumerator TimeCheck()
    {


        // Waits one second before each request, which paces the checks that Update keeps
        // restarting.
        yield return new WaitForSeconds(1f);
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string TimeCheck_Url = "https://www.gamestudio.example/DatabasePhp/BossRaid/BossRaidGetTimeToStart.php";
        WWWForm TimeCheck_Form = new WWWForm();
        TimeCheck_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        TimeCheck_Form.AddField("chargen", GameInformation.CharacterPlayer);
        TimeCheck_Form.AddField("codec", code);
        TimeCheck_Form.AddField("uniqueValue", uniqueName);

        WWW TimeCheck_post = new WWW(TimeCheck_Url, TimeCheck_Form);

        yield return TimeCheck_post;
        if (TimeCheck_post.error != null)
        {
            yield return StartCoroutine(TimeCheck());
        }
        else
        {
            int timeLeft;
            // The reply is the number of seconds left. If it does not parse as an integer,
            // isTimeCheckDone stays set and Update starts no further check.
            if (int.TryParse(TimeCheck_post.text, out timeLeft))
            {
                timerReady = timeLeft;
                if (timerReady > 0)
                {
                    // Example: 75 seconds left gives m 1 and s 15, shown as "01:15".
                    int m = timerReady / 60;
                    int s = timerReady % 60;
                    timer.text = string.Format("{0:00}:{1:00}", m, s);        //오름차순
                }
                else
                {
                    // At zero or below, the start window has expired: polling stops and the queue
                    // entry is deleted through the cancel flow.
                    StopAllCoroutines();
                    GameInformation.currentBossRoom = string.Empty;
                    OnCancelButtonClick();
                    // A player who already pressed Start is put back in the queue through
                    // isRequeueAfterCancel and OnReadyButtonClick. Otherwise only the Ready button
                    // is shown again.
                    if (hasStart == true)
                    {
                        Reset();
                        Initialize();
                        isRequeueAfterCancel = true;
                        OnReadyButtonClick();
                    }
                    else
                    {
                        Reset();
                        Initialize();
                        readyButton.gameObject.SetActive(true);
                        cancelButton.gameObject.SetActive(false);
                        startButton.gameObject.SetActive(false);
                    }
                    UIScreenManager.Instance.ForceHide("LoadingWindowPanel3");
                }
                isTimeCheckDone = false;
            }

        }
    }
 

    void UserBanish(int nIndex)
    {
        // nIndex indexes UserOrder, and field 4 of that entry is the Photon player ID the RPC is
        // sent to.
        GameInformation.MyPhotonView.RPC("BossRaidBanishedRPC", PhotonPlayer.Find(int.Parse(UserOrder[nIndex].Split(':')[4])));
    }

    public void BanishedPlayer()
    {
        // Being banished takes the same path as pressing back: the party is notified and the queue
        // entry is deleted.
        OnBackButtonClick();
    }

    public void OnViewOtherInfo(int nIndex)
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        LobbyHUDScreen lobbyHUD = ((LobbyHUDScreen)UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel"));
        lobbyHUD.otherPlayerInfoClicked = true;
        lobbyHUD.otherPlayerPetClicked = true;
        // Copies fields 5, 3 and 1 of the chosen entry into the lobby HUD's other-player fields
        // before loading the companion data.
        lobbyHUD.otherPlayerPetName = UserOrder[nIndex].Split(':')[5];
        lobbyHUD.otherPlayerPetGender = UserOrder[nIndex].Split(':')[3]; //User gender
        lobbyHUD.otherPlayerName = UserOrder[nIndex].Split(':')[1]; //player username
        StartCoroutine(lobbyHUD.LoadCompanionEquipmentData());
    }
}
