/*
 * Holds a chaos gate run's shared state as a singleton: kill and Lulu counts, reached wave,
 * points, game state flags, a stopwatch and the reward list. Init resets the run values.
 * InitInfoData parses the server's reward string into m_listRewards. The coroutines wait on
 * ServerFunction requests for points and rankings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChaosGateData : Singleton<ChaosGateData>
{
    [System.Flags]
    public enum EGameState
    {
        NONE = 0,
        PLAY = 1 << 0,
        GAMEOVER = 1 << 1,
        ALL = int.MaxValue,
    }

    private const string POINT_URL = "ChaosGate/ChaosGateClear.php";
    private const string TOTAL_RANKING_URL = "ChaosGate/ChaosGateRanking.php";
    private const string MY_RANKING_URL = "ChaosGate/ChaosGateMyRanking.php";

    private const string WAVE_REWARD_DIA = "";

    public enum EPlayerData
    {
        ID,
        RANKING,
        POINT,
        LEVEL,
        END
    }

    public enum EDataLoading
    {
        MY_RANK,
        TOTAL_RANK,

        WAVE_REWARD_DIA,
        POINT,

        END
    }

    public enum ERewardType
    {
        Life_Fragment = 1,
        Gold,
        Stardust,
        Fragment_Box,
        Shield,
        Evolution_Stone,
        Companion_Summons,
        Dia,
        DiaPocket, 
        DiaBox,
        LevelUp_Token,
        RankUp_Token,
        Accessory_Summons,

        END
    }

    public struct tagPlayerData
    {
        public string strID;
        public string strRanking;
        public string strPoint;
        public string strLevel;
    }

    public struct tagRewardsInfo
    {
        public int nID;
        public string strName;
        public int nNum;
    }

    #region //메타몽
    public int m_nChaosGatePoint         = 0;
    public int m_nCurWave                = 0;
    /// <summary>
    /// Kills and the two Lulu reward counts feed the reached-wave formula (kills - Lulu - gold
    /// Lulu) / 5.
    /// </summary>
    public int m_nCurChaosKill           = 0;  
    public int m_nRewardLulu             = 0;
    public int m_nRewardGoldLulu         = 0;
    /// <summary>
    /// Written by ChaosGateClearDia and read by the clear-panel nodes.
    /// </summary>
    public int m_nReachWave              = 0;  
    public int m_nCycleLevel             = 1;
    public int m_nLuluSpawnCount         = 0;
    public bool m_bLuluSpawn             = false;
    public float m_fTime                 = 0f;
    #endregion

    #region //데이터변수
    public tagPlayerData m_tPlayerData;
    public tagPlayerData[] m_arrTotalPlayerData;
    #endregion

    #region //데이터관련
    public bool[] m_arrDataLoading = new bool[(int)EDataLoading.END];

    #endregion

    #region //게임 상태 관리
    public int m_nBitCurGameState = 0;
    public EGameState m_eGateState = EGameState.NONE;
    #endregion

    #region //타이머
    /// <summary>
    /// Read by the player-info node's CalTime for the run's elapsed time.
    /// </summary>
    public System.Diagnostics.Stopwatch m_pStopWatch = new System.Diagnostics.Stopwatch();
    #endregion

    #region //보상관련
    /// <summary>
    /// The rewards of the current run: Init, at each run's start, empties the list.
    /// </summary>
    public List<tagRewardsInfo> m_listRewards = new List<tagRewardsInfo>();
    #endregion

    public void Init()
    {
        m_nChaosGatePoint = 0;

        m_nCurWave = 0;
        m_nCurChaosKill = 0;
        m_nRewardLulu = 0;
        m_nRewardGoldLulu = 0;

        m_nReachWave = 0;
        m_nCycleLevel = 1;
        m_listRewards.Clear();

        m_nLuluSpawnCount = 0;
        m_bLuluSpawn = false;

        m_fTime = 0f;
        
        // ChangeBitGameState then overwrites the state, so Init always leaves it equal to PLAY
        // alone.
        m_eGateState |= EGameState.PLAY;
        ChangeBitGameState(EGameState.PLAY);
    }

    /// <summary>
    /// Replaces the whole state with the given value rather than adding a flag.
    /// </summary>
    public void ChangeBitGameState(EGameState _eGameState)
    {
        m_eGateState = EGameState.NONE;
        m_eGateState |= _eGameState;
    }

    /// <summary>
    /// True only when the my-rank, total-rank and point loads are all flagged; the wave reward
    /// entry is not checked.
    /// </summary>
    public bool IsDownloadRank()
    {
        if (!m_arrDataLoading[(int)EDataLoading.MY_RANK])
            return false;

        if (!m_arrDataLoading[(int)EDataLoading.TOTAL_RANK])
            return false;

        if (!m_arrDataLoading[(int)EDataLoading.POINT])
            return false;

        return true;
    }

    /// <summary>
    /// Parses fields split on '@': a spawn flag, then comma-separated ids, names and counts as
    /// parallel lists; "true@3,8@Shield,Dia@1,50" sets m_bLuluSpawn and adds (3, Shield, 1) and (8,
    /// Dia, 50).
    /// </summary>
    public void InitInfoData(string _strData)
    {
        string[] strCheck = new string[2];

        strCheck = _strData.Split('@');

        if (strCheck[0].Equals("true"))
            m_bLuluSpawn = true;
        else
            m_bLuluSpawn = false;

        // An empty id field means no rewards; the spawn flag is already set by then.
        if (strCheck[1].Equals(string.Empty))
            return;

        List<List<string>> strDetailInfo = new List<List<string>>();
        for (int i = 1; i < strCheck.Length; ++i)
        {
            // Empty fields are skipped, so later lists move up: ids, names and counts are taken
            // from positions 0, 1 and 2 of what remains.
            if (!(strCheck[i].Equals(string.Empty)))
            {
                string[] strDetail = strCheck[i].Split(',');

                List<string> strDetailCheck = new List<string>();

                for (int j = 0; j < strDetail.Length; ++j)
                {
                    strDetailCheck.Add(strDetail[j]);
                }

                strDetailInfo.Add(strDetailCheck);
            }
        }

        // Row 0 sets the count, so the name and count rows need at least as many entries;
        // Convert.ToInt32 throws FormatException on non-numeric text.
        for (int i = 0; i < strDetailInfo[0].Count; ++i)
        {
            tagRewardsInfo tInfo = new tagRewardsInfo();
            tInfo.nID = System.Convert.ToInt32(strDetailInfo[0][i]);
            tInfo.strName = strDetailInfo[1][i];
            tInfo.nNum = System.Convert.ToInt32(strDetailInfo[2][i]);
            m_listRewards.Add(tInfo);
        }
    }

    /// <summary>
    /// Each loader yields on a ServerFunction coroutine started on this object and resumes when
    /// that request coroutine ends.
    /// </summary>
    public IEnumerator Cor_LoadChaosGatePoint()
    {
        yield return StartCoroutine(ServerFunction.ChaosGate.ChaosGateClear());
    }

    public IEnumerator Cor_LoadChaosGateMyRanking()
    {
        yield return StartCoroutine(ServerFunction.ChaosGate.ChaosMyRanking());
    }

    public IEnumerator Cor_LoadChaosGateTotalRanking ()
    {
        yield return StartCoroutine(ServerFunction.ChaosGate.ChaosRanking());
    }
}
