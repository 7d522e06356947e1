/*
 * Keeps the arena lobby's Photon room state in step across clients. On the master client, every
 * player join or leave rebuilds the blue and red team lists in ArenaHandler from the room's player
 * order. The RPCs let clients receive team assignments, switch the match kind to an AI variant,
 * take in enemy AI data, or be kicked back into matching. They communicate only through the static
 * ArenaHandler and ArenaStaticData state.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotonNetworkMovement_ArenaLobby : Photon.MonoBehaviour
{
    public string otherName;
    public string otherLevel;
    public string otherViewID;
    Spine.Unity.SkeletonAnimation character;
    public bool meUserReady = false;
    public bool otherUserReady = false;
    public bool UserReady = false;
    public ArenaMatchingScreen arenaMatchingScreen;

    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        otherName = string.Empty;
        otherLevel = string.Empty;
        otherViewID = string.Empty;
        if (arenaMatchingScreen == null)
        {
            // Used when no matching screen was assigned in the Inspector; it looks the screen up
            // by the object name "MatchingPanel".
            arenaMatchingScreen = GameObject.Find("MatchingPanel").GetComponent<ArenaMatchingScreen>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer leftPlayer)
    {
        Debug.Log(leftPlayer.NickName + " 님이 나가심");

        if (PhotonNetwork.isMasterClient)
        {
            RoomPlayerTeam();
        }
    }

    // 방 내에서 플레이어팀을 할당하는 함수
    void RoomPlayerTeam()
    {
        // 3v3 kinds, including the AI and solo variants, fill the blue team with three players,
        // and every other kind uses one.
        int blueTeamCount;
        switch (ArenaStaticData.m_eMatchKind)
        {
            case eMatchKind.is3vs3:
            case eMatchKind.is3vs3_Ai:
            case eMatchKind.is3vs3_Solo:
                blueTeamCount = 3;
                break;
            default:
                blueTeamCount = 1;
                break;
        }
        ArenaHandler.TeamListReset();
        // Assigns players in playerList order, with the first blueTeamCount going blue and the
        // rest red. For example, five players in 3v3 put indices 0 to 2 on blue and 3 to 4 on red,
        // and two players in 1v1 put index 0 on blue and index 1 on red.
        for (int i = 0; i < PhotonNetwork.room.PlayerCount; i++)
        {
            if (i < blueTeamCount)
            {
                ArenaHandler.roomBluePlayer.Add(PhotonNetwork.playerList[i]);
            }
            else
            {
                ArenaHandler.roomRedPlayer.Add(PhotonNetwork.playerList[i]);
            }
        }
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        Debug.Log(newPlayer.NickName + " 님이 입장하심");

        if (PhotonNetwork.isMasterClient)
        {
            RoomPlayerTeam();
        }
    }


    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
        }
    }

    [PunRPC]
    public void MatchingAI()
    {
        // Falling back to AI always places this client on the blue team.
        ArenaHandler.isUser = 1;

        ArenaStaticData.m_eTeam = eTeam.Blue;

        int playerNum = PhotonNetwork.room.PlayerCount;
        
        // 인원 수에 따라 매칭 값 변환
        switch (ArenaStaticData.m_eMatchKind)
        {
            case eMatchKind.is1vs1:
                ArenaStaticData.m_eMatchKind = eMatchKind.is1vs1_Ai;
                break;
            case eMatchKind.is1vs1c:
                ArenaStaticData.m_eMatchKind = eMatchKind.is1vs1c_Ai;
                break;
            case eMatchKind.is3vs3:
                if (playerNum == 1)
                {
                    ArenaStaticData.m_eMatchKind = eMatchKind.is3vs3_Solo;
                }
                else
                {
                    ArenaStaticData.m_eMatchKind = eMatchKind.is3vs3_Ai;
                }
                break;
        }

        ArenaHandler.MatchingDone = true;
    }
    
    [PunRPC]
    public void KickMatch()
    {
        Debug.Log("킥당함");
        ArenaMatchingScreen arenaMatchingScreen = UIScreenManager.Instance.GetActiveScreen(ArenaStaticData.Arena_Matching_Screen) as ArenaMatchingScreen;
        ArenaLobbyScreen arenaLobbyScreen = UIScreenManager.Instance.GetActiveScreen(ArenaStaticData.Arena_Lobby_Screen) as ArenaLobbyScreen;

        // Leaves the matching screen and then immediately starts matching again from the lobby.
        // Both screens are expected to be active.
        arenaMatchingScreen.OnClickBackButton();
        arenaLobbyScreen.OnClickMatchingStart();
    }

    [PunRPC]
    public void SendingAIData(int[] randId, int[] chgen, string[] names)
    {
        ArenaStaticData.arenaEnemyTeamRandID = randId;
        ArenaStaticData.arenaEnemyTeamChGen = chgen;
        ArenaStaticData.arenaEnemyTeamName = names;

        // Stores the received enemy IDs, genders and names first, because the AI data setup
        // started here runs after them.
        StartCoroutine(ArenaHandler.AiDataSet(ArenaHandler.enemyAiData));

    }

    // 팀을 지정해 주는 함수
    [PunRPC]
    public void SetTeam(int actorId, eTeam team)
    {
        // Every client receives this call, but only the one whose actor ID matches applies the
        // team.
        if (actorId == PhotonNetwork.player.ID)
        {
            ArenaStaticData.m_eTeam = team;
        }
    }

    [PunRPC]
    public void ArenaMatchingDone()
    {
        ArenaHandler.MatchingDone = true;
    }

    [PunRPC]
    public void SendTeam(PhotonPlayer[] blueTeam, PhotonPlayer[] redTeam)
    {
        Debug.Log("팀 정보 받음여");
        // Replaces the local team lists with the received arrays, then derives this client's team
        // and its position index within that team. If the local player is in neither list, the
        // team and index keep their old values.
        ArenaHandler.TeamListReset();
        ArenaHandler.roomBluePlayer.AddRange(blueTeam);
        ArenaHandler.roomRedPlayer.AddRange(redTeam);

        //클라이언트 플레이어에게 어느팀인지 설정
        if (ArenaHandler.roomBluePlayer.Contains(PhotonNetwork.player))
        {
            ArenaStaticData.m_eTeam = eTeam.Blue;
            ArenaStaticData.posIndex = ArenaHandler.roomBluePlayer.IndexOf(PhotonNetwork.player);
        }
        else if (ArenaHandler.roomRedPlayer.Contains(PhotonNetwork.player))
        {
            ArenaStaticData.m_eTeam = eTeam.Red;
            ArenaStaticData.posIndex = ArenaHandler.roomRedPlayer.IndexOf(PhotonNetwork.player);
        }
    }

    [PunRPC]
    public void SendTeamInfo(string[] blueTeamNickname, string[] redTeamNickname)
    {
        ArenaHandler.roomBluePlayer = new List<PhotonPlayer>();
        ArenaHandler.roomRedPlayer = new List<PhotonPlayer>();

        foreach (string names in blueTeamNickname)
        {
            // Players are matched by nickname, and the first match wins. Array.Find returns null
            // when no nickname matches, and that null is still added. Unlike SendTeam, this does
            // not change the local team or position.
            ArenaHandler.roomBluePlayer.Add(System.Array.Find(PhotonNetwork.playerList, x => x.NickName.Equals(names)));
        }
        foreach (string names in redTeamNickname)
        {
            ArenaHandler.roomRedPlayer.Add(System.Array.Find(PhotonNetwork.playerList, x => x.NickName.Equals(names)));
        }
    }

}
