/*
 * Runs the arena matchmaking screen over Photon. When shown, it resets its state, fills the
 * player's own slot and starts three coroutines: one creates a networked view once a room exists,
 * one finds or creates a room and waits, and one animates the status text. In a room, only the
 * master acts: it either closes a full room and announces the match, or after a timeout trims the
 * members and fills the missing seats with AI data. Once matched, the master sends the team lists,
 * the enemy slots are shown, and every client leaves Photon and loads the loading scene. Update
 * copies the shared done flag and the master status into this screen each frame, and the
 * coroutines read those copies.
 */
using ExitGames.Client.Photon;
using Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Fields here hold per-show state that ResetVar clears. Team lists, enemy data and the shared done
/// flag live in ArenaHandler and ArenaStaticData, which this screen reads and writes.
/// </summary>
public class ArenaMatchingScreen : ActiveScreen
{
    // 매칭 상태
    public bool isMatchingDone = false;

    // 매칭 타이머
    private float matchingWaitTimer = 0.0f;

    // 방장 확인용 변수
    private bool isMaster = false;

    // 팀원 각자가 매칭이 완료됬는지 확인하기 위한 변수
    public Dictionary<string, bool> allUserReady = new Dictionary<string, bool>();
    // 적팀 팀원 각자가 매칭이 완료됬는지 확인하기 위한 변수
    public Dictionary<string, bool> enemyTeamReady = new Dictionary<string, bool>();
    // 우리팀 팀원 각자가 매칭이 완료됬는지 확인하기 위한 변수
    public Dictionary<string, bool> myTeamReady = new Dictionary<string, bool>();

    // 상대방 매칭 확인용 일시 변수 변수
    public bool enemyUserReady = false;
    // 내 매칭 확인용 일시 변수 변수
    public bool meUserReady = false;

    // 싱글 게임 타임아웃 시간
    private float limitWaitTime = 4f;

    // 방이름
    private string roomName = string.Empty;

    // 상대방
    private PhotonPlayer enemyP = null;

    // AI 플레이어 데이터
    private AIPlayerData aiPlayerData = null;

    // 3vs3 일경우
    private AIPlayerData[] enemyAiDatas = null;
    // 3vs3 일경우
    private AIPlayerData[] aliasAiDatas = null;

    // 매칭시도 여부, 방의 존재여부
    private bool isJoin = false;
    // 최대 플레이어 초대값
    private int setMaxPlayer = 0;

    public enum MatchingState
    {
        None,
        Matching,
        CreateRoom,
        JoinRoom,
        Done
    }

    #region TestFieldCode
    public Text testField = null;
    public GameObject testPlane = null;
    #endregion

    #region UIField

    // 화면 나가기
    public GameObject BackPanel = null;

    // 찾아가는 상태
    public MatchingState matchingState = MatchingState.None;

    [Space(8f)]
    // 머릿글 텍스트
    public Text headTxt = null;

    // ',' 떨어지는 프로세스 텍스트
    public Text processText = null;

    // 팀전일 경우 화면에 보여줄때 쓸 이미지 배경
    [Space(8f)]
    [Header("About My Team")]
    public Image myBanner = null;
    public Image myFace = null;
    public Text myName = null;
    public Text myLevel = null;
    public Image myCrown = null;
    /// <summary>
    /// Each child of this list is an image with a name text at child 0 and a level text at child 1,
    /// filled by SetMyTeamSlot.
    /// </summary>
    public GameObject myTeamList = null;
    [Space(8f)]
    [Header("About Enemy Team")]
    public Image enemyBanner = null;
    public Image enemyFace = null;
    public Text enemyName = null;
    public Text enemyLevel = null;
    public Image enemyCrown = null;
    /// <summary>
    /// Same child layout as myTeamList, filled by SetEnemyTeamSlot.
    /// </summary>
    public GameObject enemyTeamList = null;
    [Space(8f)]
    [Header("About Center Mark")]
    //VS 표지판
    public Transform vsMark = null;
    #endregion

    #region 테스트 코드
    private float testingTimer = 0f;

    /// <summary>
    /// Writes readiness, position index, team, team sizes, master and player names into the test
    /// text. Any exception, such as an unassigned test object, is swallowed so the screen keeps
    /// running.
    /// </summary>
    private void ForTestText()
    {
        try
        {
            testPlane.transform.parent.parent.gameObject.SetActive(true);
            testField.gameObject.SetActive(true);
            testPlane.SetActive(true);
            testField.verticalOverflow = VerticalWrapMode.Overflow;
            testField.text = "준비 상태 : " + isMatchingDone + "\n";
            testField.text += "나의 인덱스 : " + ArenaStaticData.posIndex + "\n";
            testField.text += "내 팀 : " + ArenaStaticData.m_eTeam + " 팀\n";
            testField.text += "블루팀 인원 : " + ArenaHandler.roomBluePlayer.Count + " 명\n";
            testField.text += "레드팀 인원 : " + ArenaHandler.roomRedPlayer.Count + " 명\n";
            testField.text += "현재 방장 : " + PhotonNetwork.masterClient + "\n";
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
            {
                testField.text += i + ". " + PhotonNetwork.playerList[i].NickName + "\n";
            }
            
        }
        catch
        {

        }
    }
    #endregion

    /// <summary>
    /// Called from Show before the base Show. ResetVar runs first so the 3vs3 wait bonus and the
    /// room state start fresh. setMaxPlayer is read before the coroutines start because Matching
    /// and SearchRoom use it for the room size and the join limit.
    /// </summary>
    private void InsteadStart()
    {
        if (BackPanel == null)
        {
            BackPanel = transform.Find("BackButton").gameObject;
        }
        
        ResetVar();
        ShowTeamSlot(false);
        ArenaFieldTest.Instance.Create();
        ArenaHandler.ResetHandleData();
        headTxt.text = ArenaHandler.GetMatchString();
        
        if (ArenaStaticData.is3VS3 == true)
        {
            enemyAiDatas = new AIPlayerData[3];
            aliasAiDatas = new AIPlayerData[3];
            // Starting from the reset value of 4, a 3vs3 match waits against a limit of 6.
            limitWaitTime += 2f;
        }
        else
        {
            aiPlayerData = new AIPlayerData();
        }

        setMaxPlayer = ArenaHandler.GetMaxPlayer();
        EnemySlotInit();
        MySlotInit();
        StartCoroutine(SetPhotonView());
        StartCoroutine(MatchingStart());
        StartCoroutine(SetProcessText());
        BackPanel.SetActive(true);
    }

    private void Update()
    {
        // Outside a room the copies keep their last values, so a client that has not joined yet
        // keeps isMaster false.
        if (PhotonNetwork.room == null)
            return;

        isMatchingDone = ArenaHandler.MatchingDone;
        isMaster = PhotonNetwork.isMasterClient;
    }

    private void FixedUpdate()
    {
    }

    /// <summary>
    /// Loops until matching is done. While not in a room it runs Matching; inside a room only the
    /// master acts. The loop ends through the master's full-room break, or when Update copies a
    /// true ArenaHandler.MatchingDone into isMatchingDone.
    /// </summary>
    private IEnumerator MatchingStart()
    {
        float waitTime = 0f;
        // block matching
        while (isMatchingDone == false)
        {
            // 매칭시작
            if (PhotonNetwork.room == null)
            {
                // When Matching fails a join or create, the room is still null on the next pass,
                // so this call is simply repeated.
                yield return StartCoroutine(Matching());
                // A join or create is answered on a later frame; Matching ends at once when it finds a room.
                yield return null;
            }

            else
            { // 매칭 중

                // A full room is handled only by the master. Other clients keep looping until the
                // done flag reaches them.
                if (PhotonNetwork.room.PlayerCount >= PhotonNetwork.room.MaxPlayers)
                { // 멤버 수 가득찼을때
                    if(isMaster)
                    {
                        CloseRoom();
                        // AllBuffered also stores the call on the server for players whose view
                        // appears later.
                        GameInformation.MyPhotonView.RPC("ArenaMatchingDone", PhotonTargets.AllBuffered);
                        break;
                    }
                    
                }

                WaitForSeconds ws = new WaitForSeconds(0.3f);
                yield return ws;
                if (isMaster == true)
                {
                    // waitTime grows by 0.1 per pass, and each pass waits at least 0.3 s. The
                    // limit of 4 is passed after about 40 passes (roughly 12 seconds), and the
                    // 3vs3 limit of 6 after about 60 (roughly 18 seconds). The counter is never
                    // reset, so once it is over the limit every later pass tries the AI fill.
                    waitTime += 0.1f;
                    if (waitTime > limitWaitTime)
                    {
                        if (ArenaStaticData.is3VS3 == true)
                        {
                            // In 3vs3 the AI fill goes ahead only with 3 or 1 players. Other
                            // counts continue the loop and are checked again on the next pass.
                            if (PhotonNetwork.room.PlayerCount != 3 && PhotonNetwork.room.PlayerCount != 1)
                            {
                                continue;
                            }
                        }

                        // The room is closed before the AI data is fetched, so no new player can
                        // join while the seats are being given to AI.
                        ChangeRoomMember();
                        CloseRoom();
                        yield return StartCoroutine(ArenaHandler.GetAiData());
                        
                        if(GameInformation.MyPhotonView.isMine == true && ArenaStaticData.is3VS3 == true)
                        {
                            // Only in 3vs3 are the enemy team IDs, genders and names sent to the
                            // other clients, buffered for late arrivals.
                            GameInformation.MyPhotonView.RPC("SendingAIData", PhotonTargets.OthersBuffered,
                                ArenaStaticData.arenaEnemyTeamRandID, ArenaStaticData.arenaEnemyTeamChGen, ArenaStaticData.arenaEnemyTeamName);
                        }

                        if(ArenaStaticData.is3VS3)
                        {
                            // 3vs3 fills both arrays of three, enemies and allies; 1vs1 fills the
                            // single AI player.
                            yield return StartCoroutine(ArenaHandler.AiDataSet(enemyAiDatas));
                            yield return StartCoroutine(ArenaHandler.AiDataSetAlly(aliasAiDatas));
                        }
                        else
                        {
                            yield return StartCoroutine(ArenaHandler.AiDataSet(aiPlayerData));
                        }

                        Debug.Log(5);
                        yield return new WaitForSeconds(0.3f);
                        if (GameInformation.MyPhotonView.isMine == true)
                        {
                            // isMatchingDone is still false at this point. Setting the shared flag
                            // lets Update end the loop before its next check.
                            GameInformation.MyPhotonView.RPC("MatchingAI", PhotonTargets.AllBuffered);
                            ArenaHandler.MatchingDone = true;
                        }
                    }
                }
            }
        }

        // Runs on every client after the loop, while it is still in the room, because it reads the
        // room's player count.
        ArenaHandler.PlayerCountForWait = PhotonNetwork.room.PlayerCount;

        // Only the master sends the lists; on other clients this call does nothing.
        TeamSending();

       
        // SetEnemyData reads data that other clients' RPCs supply, so it runs after a one-second
        // pause rather than straight after TeamSending.
        yield return new WaitForSeconds(1f);
        SetEnemyData();
        ShowEnemySlot();
        yield return new WaitForSeconds(2f);
        yield return StartCoroutine(WaitngForField());
    }


    #region 팀전 전용 방
    /// <summary>
    /// 매칭 코드
    /// </summary>
    /// <returns></returns>
    public IEnumerator Matching()
    {
        // 서버 접속
        if (PhotonNetwork.connected == false)
        {
            // The connection is started only when not yet connected, and it completes later. This
            // pass may find no room, and MatchingStart calls Matching again while there is still
            // none.
            PhotonNetwork.ConnectUsingSettings("0.1");
        }

        // 체크를 위한 참조 변수
        RoomInfo[] roomInfo = null;

        // 매칭시도 여부, 방의 존재여부
        this.isJoin = false;

        // 순번용 숫자 변수
        int iNumber = 0;

        // 매칭된 룸정보
        RoomInfo target = null;

        // Repeats only while the list is null, up to 10 tries with no wait between them. A
        // non-null list, even an empty one, is searched once. The loop then ends, at once on a
        // match or otherwise after a 0.5 s pause.
        int whileCounter = 0;
        #region Modified
        while (roomInfo == null && whileCounter < 10)
        {
            roomInfo = PhotonNetwork.GetRoomList();
            whileCounter++;

            if (roomInfo != null)
            {
                // iNumber stays 0 here. SearchRoom gets a copy of it and advances only its own
                // index.
                target = SearchRoom(roomInfo, iNumber);

                if (isJoin == true)
                    break;

                yield return new WaitForSeconds(0.5f);
            }
        }
        #endregion
        // 매칭된 방이 없을 경우
        if (isJoin == false)
        {
            // 방옵션
            RoomOptions roomOption = SetRoomOptions();
            SetRoomCustomProperties(roomOption);
            // A null name lets the Photon server assign the room name. A false return ends this
            // attempt, and MatchingStart retries because the room is still null.
            if (PhotonNetwork.CreateRoom(null, roomOption, TypedLobby.Default) == false)
            {
                yield break;
            }
            // The team lists are cleared only after the create request is accepted, and before the
            // creator adds itself.
            ArenaHandler.TeamListReset();
            // The creator is the first Blue member and is put on the Blue team. A joiner adds the
            // master to Blue in OnJoinedRoom, once the join is answered, because the master is the
            // creator.
            ArenaHandler.roomBluePlayer.Add(PhotonNetwork.player);
            ArenaStaticData.m_eTeam = eTeam.Blue;
        }
        else
        {
            // 매칭된 방이 있을 경우
            if (PhotonNetwork.JoinRoom(target.Name) == false)
            {
                // A refused join clears isJoin and ends this attempt; MatchingStart calls Matching
                // again on its next pass.
                this.isJoin = false;
                yield break;
            }
            ArenaHandler.TeamListReset();
        }
    }

    // The master is known only once the join is answered.
    private void OnJoinedRoom()
    {
        // Photon also calls OnJoinedRoom on the creator after CreateRoom. That client is the
        // master and has already added itself, so this check keeps it from being added twice.
        if (PhotonNetwork.isMasterClient == false)
            ArenaHandler.roomBluePlayer.Add(PhotonNetwork.masterClient);
    }

    /// <summary>
    /// Sends ArenaHandler's blue and red lists as arrays to all clients, buffered, so every client
    /// gets the master's team split.
    /// </summary>
    private void TeamSending()
    {
        if (isMaster == true)
        {
            PhotonPlayer[] blueTeam = ArenaHandler.roomBluePlayer.ToArray();
            PhotonPlayer[] redTeam = ArenaHandler.roomRedPlayer.ToArray();

            GameInformation.MyPhotonView.RPC("SendTeam", PhotonTargets.AllBuffered, blueTeam, redTeam);
        }
    }

    /// <summary>
    /// 필드씬 이동전 준비중
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitngForField()
    {
        yield return new WaitForSeconds(1f);
        ArenaStaticData.ToArenaField = true;

        roomName = PhotonNetwork.room.Name;
        // The room key joins the room name and the master's PlayerID custom property: room "R"
        // with PlayerID "P" gives "R_P". It is read before anyone leaves, while masterClient is
        // still the match master.
        string tempStr = PhotonNetwork.masterClient.CustomProperties["PlayerID"].ToString();
        GameInformation.currentRoom = roomName + "_" + tempStr;
        ArenaHandler.isMaster = isMaster;
        // Update keeps refreshing isMaster while in a room. If the master left first, another
        // client would become master and enter this wait, so the master polls every 0.5 s until it
        // is the last player.
        while (isMaster == true && PhotonNetwork.room.PlayerCount > 1)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if(isMaster)PhotonNetwork.LeaveRoom();

        // Every client disconnects; the others disconnect without an explicit LeaveRoom.
        PhotonNetwork.Disconnect();


        // The AI and solo 3vs3 kinds continue in Photon offline mode, so the field scene runs
        // without a server.
        switch (ArenaStaticData.m_eMatchKind)
        {
            case eMatchKind.is1vs1c_Ai:
            case eMatchKind.is1vs1_Ai:
            case eMatchKind.is3vs3_Solo:
                PhotonNetwork.offlineMode = true;
                break;
        }

        SceneManager.LoadScene("LoadingScreen");
    }
    #endregion

    # region 방 공통 세팅 코드
    /// <summary>
    /// Creates an open, visible room sized by setMaxPlayer. Photon takes the size as a byte, hence
    /// the cast.
    /// </summary>
    private RoomOptions SetRoomOptions()
    {
        RoomOptions roomOption = new RoomOptions();
        roomOption.IsOpen = true;
        roomOption.IsVisible = true;
        roomOption.MaxPlayers = (byte)setMaxPlayer;
        return roomOption;
    }

    /// <summary>
    /// The four keys are listed for the lobby so rooms in the room list carry them. SearchRoom
    /// compares ArenaType and RoomEnable, and parses CreateTime back with DateTime.Parse to pick
    /// the oldest room. RoomEnable is stored as the text of true.
    /// </summary>
    private void SetRoomCustomProperties(RoomOptions roomOption)
    {
        string[] strings = { "ArenaType", "MasterRating", "CreateTime", "RoomEnable" };
        Hashtable customRoomProp = new Hashtable();
        customRoomProp.Add(strings[0], ArenaHandler.GetRoomString());
        customRoomProp.Add(strings[1], ArenaHandler.GetRating());
        customRoomProp.Add(strings[2], DateTime.Now.ToString());
        customRoomProp.Add(strings[3], true.ToString());
        roomOption.CustomRoomProperties = customRoomProp;
        roomOption.CustomRoomPropertiesForLobby = strings;
    }
    #endregion

    /// <summary>
    /// Acts only in 3vs3, and blueTeamCount holds the whole room's player count. Above 3, every
    /// red-list player gets a KickMatch RPC, walking the list from the end. Below 3, the first
    /// blue-list player whose nickname differs from the local one gets it. At exactly 3 nothing is
    /// sent.
    /// </summary>
    private void ChangeRoomMember()
    {
        if (ArenaStaticData.is3VS3 == false) return;
        int blueTeamCount = PhotonNetwork.room.PlayerCount;
        if(blueTeamCount > 3)
        {
            int redTeamCount = ArenaHandler.roomRedPlayer.Count;
            PhotonPlayer target = null;
            for(int i = redTeamCount - 1; i >= 0; i--)
            {
                target = ArenaHandler.roomRedPlayer[i];
                GameInformation.MyPhotonView.RPC("KickMatch", target); 
            }
        }
        else if( blueTeamCount < 3)
        {
            PhotonPlayer target = null;
            target = ArenaHandler.roomBluePlayer.Find(x => { return !x.NickName.Equals(PhotonNetwork.player.NickName); });
            GameInformation.MyPhotonView.RPC("KickMatch", target);
        }
    }

    /// <summary>
    /// SetEnemySlot fills the slot from ArenaStaticData, not from enemyP.
    /// </summary>
    private void SetEnemyData()
    {
        enemyP = ArenaHandler.GetEnemyPlayer();

        SetEnemySlot();
    }

    # region 방 검색 코드
    /// <summary>
    /// Picks the earliest-created room that matches this arena type, has RoomEnable equal to the
    /// text of true, and holds between 1 and setMaxPlayer minus 1 players. Example: matching rooms
    /// created at times T2 and then T1, with T1 earlier, give the T1 room, because a room is
    /// accepted only when its time is before minTime.
    /// </summary>
    private RoomInfo SearchRoom(RoomInfo[] roomInfo, int slotIndex)
    {
        // 검색한 방중에 타겟팅된 방
        RoomInfo target = null;
        // 검색한 방에 Join을 해야할떄 기준
        DateTime minTime = DateTime.MaxValue;
        // 검색한 방들
        DateTime[] roomCreateTime = new DateTime[roomInfo.Length];
        Array.ForEach(roomInfo, info =>
        {
            // A room missing a property, or with a time that will not parse, throws inside this
            // try and is skipped.
            try
            {
                bool VersusCheck = info.CustomProperties["ArenaType"].ToString().Equals(ArenaHandler.GetRoomString());
                bool enable = info.CustomProperties["RoomEnable"].ToString().Equals(true.ToString());
                // 검색된 방의 시간들 집어넣음
                roomCreateTime[slotIndex] = DateTime.Parse((string)info.CustomProperties["CreateTime"]);
                if (DateTime.Compare(minTime, roomCreateTime[slotIndex]) > 0)
                {
                    // Empty rooms and full rooms are both skipped.
                    if (info.PlayerCount < setMaxPlayer && info.PlayerCount > 0)
                    {
                        if(VersusCheck == true)
                        {
                            if(enable == true)
                            {
                                isJoin = true;
                                // slotIndex advances only when a room is accepted, so the next accepted
                                // room writes the next slot of roomCreateTime.
                                minTime = roomCreateTime[slotIndex++];
                                target = info;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        });
        if (target != null) return target;
        return null;
    }
    #endregion

    #region PhotonView PRC 용 오브젝트 생성
    /// <summary>
    /// Polls every 0.5 s until a room exists, then instantiates the networked ForMatching object.
    /// Its PhotonView becomes GameInformation.MyPhotonView, through which every RPC on this screen
    /// is sent. The object is named after its owner and left without a parent.
    /// </summary>
    private IEnumerator SetPhotonView()
    {
        while (PhotonNetwork.room == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        GameObject obj = PhotonNetwork.Instantiate("ForMatching", transform.position, Quaternion.identity, 0);

        obj.name = "ForMatching_" + obj.GetComponent<PhotonView>().owner.NickName;
        obj.transform.parent = null;
        GameInformation.MyPhotonView = obj.GetComponent<PhotonView>();

    }
    #endregion

    /// <summary>
    /// Appends a dot every 0.3 s. After the fourth dot is added, the text resets in the same step,
    /// so the visible cycle is one, two and three dots, then none. It stops with the done text once
    /// isMatchingDone turns true.
    /// </summary>
    private IEnumerator SetProcessText()
    {
        int count = 0;
        // processText is taken from the first child of vsMark, replacing whatever the inspector
        // holds.
        processText = vsMark.GetChild(0).GetComponent<Text>();
        processText.text = "매칭하는 중";
        while (isMatchingDone == false)
        {
            yield return new WaitForSeconds(0.3f);
            processText.text += ".";
            count++;
            if (count > 3)
            {
                processText.text = "매칭하는 중";
                count = 0;
            }
        }
        processText.text = "매칭완료!";
        yield break;
    }

    private void MySlotInit()
    {
        // CharacterPlayer is passed as the gender: 0 picks the male portrait, and any other value
        // picks the female one.
        SetMySlot(GameInformation.CharacterPlayer, GameInformation.FinalUsername, GameInformation.PlayerLevel);  
        ShowMySlot();
    }

    private void SetMySlot(int gender, string name, int level)
    {
        myFace.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://bundles.example/DatabasePhp/AssetBundles/test/arenabundle",
            GameInformation.arenaBundleVersion, gender==0 ? "bigMale" : "bigFemale");
        myName.text = name;
        myLevel.text = "LV " + level;
    }

    private void ShowMySlot()
    {
        myFace.gameObject.SetActive(true);
        myLevel.gameObject.SetActive(true);
        myName.gameObject.SetActive(true);
    }

    /// <summary>
    /// Also hides the crown, which ShowMySlot does not turn back on.
    /// </summary>
    private void HideMySlot()
    {
        myFace.gameObject.SetActive(false);
        myLevel.gameObject.SetActive(false);
        myName.gameObject.SetActive(false);
        myCrown.gameObject.SetActive(false);
    }

    /// <summary>
    /// Empties and hides the enemy slot until matching fills it.
    /// </summary>
    private void EnemySlotInit()
    {
        enemyName.text = string.Empty;
        enemyLevel.text = string.Empty;
        HideEnemySlot();
    }

    /// <summary>
    /// In 3vs3 the big enemy slot shows enemy-team member 0; in 1vs1 it shows the single-enemy
    /// fields. Banners follow m_eTeam: Blue puts the player on a blue left frame and the enemy on a
    /// red right frame, and Red does the reverse.
    /// </summary>
    private void SetEnemySlot()
    {
        int enemyChGen;
        string enemyName;
        string enemyLevel;

        if (ArenaStaticData.is3VS3 == true)
        {
            enemyChGen = ArenaStaticData.arenaEnemyTeamChGen[0];
            enemyName = ArenaStaticData.arenaEnemyTeamName[0];
            enemyLevel = ArenaStaticData.arenaEnemyTeamLevel[0].ToString();
        }
        else
        {
            enemyChGen = ArenaStaticData.arenaEnemyChGen;
            enemyName = ArenaStaticData.arenaEnemyName;
            enemyLevel = ArenaStaticData.arenaEnemyLevel.ToString();
        }

        string myBannerStr = string.Empty; ;
        string enemyBannerStr = string.Empty; ;

        switch (ArenaStaticData.m_eTeam)
        {
            case eTeam.Blue:
                myBannerStr = "Left blue frame";
                enemyBannerStr = "Right red frame";
                break;
            case eTeam.Red:
                myBannerStr = "Left red frame";
                enemyBannerStr = "Right blue frame";
                break;
        }

        myBanner.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://bundles.example/DatabasePhp/AssetBundles/test/arenabundle",
                GameInformation.bundleVersion.Arenabundle, myBannerStr);
        enemyBanner.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://bundles.example/DatabasePhp/AssetBundles/test/arenabundle",
                GameInformation.bundleVersion.Arenabundle, enemyBannerStr);
        enemyFace.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://bundles.example/DatabasePhp/AssetBundles/test/arenabundle",
                GameInformation.bundleVersion.Arenabundle, enemyChGen == 0 ? "bigMale" : "bigFemale");

        // The locals shadow the Text fields of the same names, so the fields are reached through
        // this.
        this.enemyName.text = enemyName;
        this.enemyLevel.text = "LV " + enemyLevel;
        if (ArenaStaticData.is3VS3 == true)
        {
            SetMyTeamSlot();
            SetEnemyTeamSlot();
        }
    }

    private void ShowEnemySlot()
    {
        SoundManager.Instance.PlaySFX("ArenaMatching");
        enemyFace.gameObject.SetActive(true);
        enemyLevel.gameObject.SetActive(true);
        enemyName.gameObject.SetActive(true);
        if (ArenaStaticData.is3VS3 == true)
        {
            ShowTeamSlot(true);
        }
    }

    private void HideEnemySlot()
    {
        enemyFace.gameObject.SetActive(false);
        enemyLevel.gameObject.SetActive(false);
        enemyName.gameObject.SetActive(false);
        enemyCrown.gameObject.SetActive(false);
    }

    /// <summary>
    /// Child i uses sprite color + " frame 0" + (i + 2) + "_left", so a Blue player's first child
    /// gets "Blue frame 02_left". It reads index i of the ally name and level arrays, so the list
    /// must not have more children than those arrays.
    /// </summary>
    public void SetMyTeamSlot()
    {
        int childCount = myTeamList.transform.childCount;
        Transform child;
        string color = string.Empty;
        switch (ArenaStaticData.m_eTeam)
        {
            case eTeam.Blue:
                color = "Blue";
                break;
            case eTeam.Red:
                color = "Red";
                break;
        }
        for(int i = 0; i < childCount; i++)
        {
            child = myTeamList.transform.GetChild(i);
            child.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://bundles.example/DatabasePhp/AssetBundles/test/arenabundle",
                GameInformation.arenaBundleVersion, color + " frame 0" + (i + 2) + "_left");
            child.GetChild(0).GetComponent<Text>().text = ArenaStaticData.arenaAliasTeamName[i];
            child.GetChild(1).GetComponent<Text>().text = "Lv " + ArenaStaticData.arenaAliasTeamLevel[i];
        }
    }

    /// <summary>
    /// Mirrors SetMyTeamSlot with the opposite color and a _right suffix, so a Blue player's first
    /// enemy child gets "Red frame 02_right".
    /// </summary>
    public void SetEnemyTeamSlot()
    {
        int childCount = enemyTeamList.transform.childCount;
        Transform child;
        string color = string.Empty;
        switch (ArenaStaticData.m_eTeam)
        {
            case eTeam.Blue:
                color = "Red";
                break;
            case eTeam.Red:
                color = "Blue";
                break;
        }
        for (int i = 0; i < childCount; i++)
        {
            child = enemyTeamList.transform.GetChild(i);
            child.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://bundles.example/DatabasePhp/AssetBundles/test/arenabundle",
                GameInformation.arenaBundleVersion, color + " frame 0" + (i + 2) + "_right");
            child.GetChild(0).GetComponent<Text>().text = ArenaStaticData.arenaEnemyTeamName[i];
            child.GetChild(1).GetComponent<Text>().text = "Lv " + ArenaStaticData.arenaEnemyTeamLevel[i];
        }
    }

    public void ShowTeamSlot(bool @switch)
    {
        myTeamList.SetActive(@switch);
        enemyTeamList.SetActive(@switch);
    }

    /// <summary>
    /// Ignored once matching is done. CloseRoom hides the back panel at the moment the room is
    /// locked.
    /// </summary>
    public void OnClickBackButton()
    {
        if (isMatchingDone == true)
            return;
        UIScreenManager.Instance.ForceHide(ArenaStaticData.Arena_Matching_Screen);
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
        Single<ArenaUIManager>.Get.Show(ArenaStaticData.Arena_Lobby_Screen);
    }

    #region override 함수
    /// <summary>
    /// Each Show restarts the whole flow, because InsteadStart resets state and starts the
    /// coroutines again.
    /// </summary>
    public override void Show()
    {
        InsteadStart();
        base.Show();
    }
    public override void OnBack()
    {
        base.OnBack();
    }
    #endregion
    /// <summary>
    /// Makes the room invisible and closed, and writes the text of false into RoomEnable, which
    /// SearchRoom does not accept. It also hides the back button.
    /// </summary>
    private void CloseRoom()
    {
        BackPanel.SetActive(false);
        PhotonNetwork.room.IsVisible = false;
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.room.CustomProperties["RoomEnable"] = false.ToString();
    }
    /// <summary>
    /// Setting limitWaitTime back to 4 keeps the 3vs3 bonus from stacking across shows. The AI
    /// arrays are not cleared here; InsteadStart assigns them per mode.
    /// ArenaHandler.ResetHandleData is called here and again in InsteadStart.
    /// </summary>
    private void ResetVar() 
    {
        this.allUserReady = new Dictionary<string, bool>();
        this.enemyTeamReady = new Dictionary<string, bool>();
        this.myTeamReady = new Dictionary<string, bool>();
        this.isMaster = false;
        this.isMatchingDone = false;
        this.limitWaitTime = 4f;
        this.roomName = String.Empty;
        this.enemyP = null;
        this.isJoin = false;
        this.setMaxPlayer = 0;
        ArenaHandler.ResetHandleData();
    }
}
