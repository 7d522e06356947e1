/*
 * Drives the clear screen's Spine animations through five node objects that Start builds, one per
 * EClearPanelItem slot, and each node is handed this panel so it can find its own scene object. A
 * coroutine plays the grade animation a frame after setup. After nine more seconds it plays the
 * box and light animations, both named by the reward count. Grades and counts are read from the
 * shared ChaosGateData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class ChaosGateClearPanel : MonoBehaviour {

    public const int WAVE_NUM = 5;

    public GameObject m_pClearBG    = null;
    public GameObject m_pBG = null;
    public GameObject m_pRewardsText = null;
    public GameObject m_pPlayerInfo = null;
    public GameObject m_pKey = null;
    public GameObject m_pScore = null;
    public GameObject m_pScoreLight = null;
    public GameObject m_pBox        = null;
    public GameObject m_pLight = null;

    public GameObject[] m_arrRewards;

    public enum EClearPanelItem
    {
        PLAYER_INFO,

        SCORE,
        SCORE_LIGHT,

        BOX,
        LIGHT,
        END
    };

    /// <summary>
    /// Indexed by EClearPanelItem, with END as the length.
    /// </summary>
    public ChaosGateClearPanelNode[] m_arrPanel = new ChaosGateClearPanelNode[(int)EClearPanelItem.END];

    private void Start()
    {
        m_arrPanel[(int)EClearPanelItem.PLAYER_INFO] = new ChaosGateClearPanelNode_PlayerInfo();
        m_arrPanel[(int)EClearPanelItem.SCORE] = new ChaosGateClearPanelNode_Score();
        m_arrPanel[(int)EClearPanelItem.SCORE_LIGHT] = new ChaosGateClearPanelNode_ScoreLight();
        m_arrPanel[(int)EClearPanelItem.BOX] = new ChaosGateClearPanelNode_Box();
        m_arrPanel[(int)EClearPanelItem.LIGHT] = new ChaosGateClearPanelNode_Light();

        foreach (var value in m_arrPanel)
            value.Init(this);

        StartCoroutine("CorInit");
    }

    private IEnumerator CorInit()
    {
        yield return null;

        m_arrPanel[(int)EClearPanelItem.SCORE].RunSpine(GetScore());

        yield return null;

        StartCoroutine(CorRunSpine());
    }

    public IEnumerator CorRunSpine()
    {
        // Box and light start about nine seconds after the grade, and both are given the same
        // animation name.
        yield return new WaitForSeconds(9f);

        m_arrPanel[(int)EClearPanelItem.BOX].RunSpine(GetRewardsNum());
        m_arrPanel[(int)EClearPanelItem.LIGHT].RunSpine(GetRewardsNum());
    }

    /// <summary>
    /// Same formula ChaosGateClearDia stores in m_nReachWave, recomputed here from the current kill
    /// counts.
    /// </summary>
    public int GetReachWave()
    {
        int nCheck = 0;
        if (Singleton<ChaosGateData>.Instance.m_nCurChaosKill < 5)
            nCheck = 0;
        else
            nCheck = (Singleton<ChaosGateData>.Instance.m_nCurChaosKill - (Singleton<ChaosGateData>.Instance.m_nRewardLulu + Singleton<ChaosGateData>.Instance.m_nRewardGoldLulu)) / 5;

        return nCheck;
    }

    /// <summary>
    /// The returned string is used as an animation name: 3 rewards play "3" and none plays "empty".
    /// </summary>
    public string GetRewardsNum()
    {
        if (Singleton<ChaosGateData>.Instance.m_listRewards.Count != 0)
            return Singleton<ChaosGateData>.Instance.m_listRewards.Count.ToString();
        else
            return "empty";
    }

    /// <summary>
    /// Grade steps every ten reached waves: 37 waves give 37 / 10 = 3, so "C"; 80 and above all
    /// give "SSS".
    /// </summary>
    public string GetScore()
    {
        switch (GetReachWave() / 10)
        {
            case 0:
                return "F";
            case 1:
                return "E";
            case 2:
                return "D";
            case 3:
                return "C";
            case 4:
                return "B";
            case 5:
                return "A";
            case 6:
                return "S";
            case 7:
                return "SS";
            case 8:
                return "SSS";
            default:
                return "SSS";
        }
    }
}
