/*
 * Fills the player-info rows of the clear panel. Init converts the run's stopwatch time to hours,
 * minutes and seconds. It then starts five coroutines on the GameManager singleton, because this
 * node is not a MonoBehaviour. Four of them hide their row, wait five seconds of frame time, and
 * then show the play time, kill count, reached wave or point total; the gold one only hides its
 * row. Rows are found by EKinds child index, while the wait counters use EShowText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChaosGateClearPanelNode_PlayerInfo : ChaosGateClearPanelNode
{
    public GameObject m_pPlayerInfo = null;

    /// <summary>
    /// Milliseconds per second, used to turn the stopwatch reading into whole seconds.
    /// </summary>
    public const int DELTATIME_DIVIDE = 1000;
    public const int TIME_DIVIDE = 60;
    /// <summary>
    /// Seconds each row stays hidden before its value appears.
    /// </summary>
    public const int TIME_COUNT = 5;

    /// <summary>
    /// Per-row elapsed wait in seconds, indexed by EShowText; starting at 0 is what makes each
    /// coroutine hide its row first.
    /// </summary>
    private float[] m_arrTimeCount = new float[(int)EShowText.END];
    public tagTime m_tTime = new tagTime();

    public struct tagTime
    {
        public float sec, min, hour;
    }

    /// <summary>
    /// Indexes m_arrTimeCount only; its values do not match child positions.
    /// </summary>
    public enum EShowText
    {
        TIME,
        KILL,
        WAVE,
        POINT,
        GOLD,
        END
    }

    
    /// <summary>
    /// Child positions under m_pPlayerInfo: TIME is child 5, KILL 6, WAVE 7, POINT 8 and GOLD 9.
    /// </summary>
    public enum EKinds
    {
        MALE,
        FEMALE,
        NAME,
        LEVEL,
        BATTLE,
        TIME,
        KILL,
        WAVE,
        POINT,
        GOLD,

        END
    }

    public override void Init(ChaosGateClearPanel _pClearPanel)
    {
        base.Init(_pClearPanel);

        m_pPlayerInfo = _pClearPanel.m_pPlayerInfo;

        CalTime();

        // All five start in the same frame, so the four timed rows reveal together after about
        // five seconds.
        Singleton<GameManager>.Instance.StartCoroutine(CorTimer());
        Singleton<GameManager>.Instance.StartCoroutine(CorKill());
        Singleton<GameManager>.Instance.StartCoroutine(CorWave());
        Singleton<GameManager>.Instance.StartCoroutine(CorPoint());
        Singleton<GameManager>.Instance.StartCoroutine(CorGold());

    }

    public void CalTime()
    {
        // Integer division of the long millisecond count gives whole seconds before the float
        // store, so 3725400 ms becomes 3725.
        m_tTime.sec = Singleton<ChaosGateData>.Instance.m_pStopWatch.ElapsedMilliseconds / DELTATIME_DIVIDE;
        // Minutes and hours use float division, so 3725 s gives min 62.08 and hour 1.03; the
        // remainders below leave sec 5 and min 2.08, shown as "1 : 2 : 5" after the int casts.
        m_tTime.min = m_tTime.sec / TIME_DIVIDE;
        m_tTime.hour = m_tTime.min / TIME_DIVIDE;
        
        m_tTime.sec = m_tTime.sec % TIME_DIVIDE;
        m_tTime.min = m_tTime.min % TIME_DIVIDE;
    }

    IEnumerator CorTimer()
    {
        if (m_arrTimeCount[(int)EShowText.TIME] == 0f)
        {
            m_pPlayerInfo.transform.GetChild((int)EKinds.TIME).transform.GetChild(0).gameObject.SetActive(false);
            m_pPlayerInfo.transform.GetChild((int)EKinds.TIME).transform.GetChild(1).gameObject.SetActive(false);
        }

        // Adds frame time until it passes TIME_COUNT, so the reveal comes on the first frame after
        // five seconds.
        while (m_arrTimeCount[(int)EShowText.TIME] <= TIME_COUNT)
        {
            m_arrTimeCount[(int)EShowText.TIME] += 1f * Time.deltaTime;
            yield return null;
        }
        m_arrTimeCount[(int)EShowText.TIME] = 0;

        m_pPlayerInfo.transform.GetChild((int)EKinds.TIME).transform.GetChild(0).gameObject.SetActive(true);
        m_pPlayerInfo.transform.GetChild((int)EKinds.TIME).transform.GetChild(1).gameObject.SetActive(true);

        m_pPlayerInfo.transform.GetChild((int)EKinds.TIME).transform.GetChild(0).GetComponent<Text>().text =
           (int)m_tTime.hour + " " + ":" + " " + (int)m_tTime.min + " " + ":" + " " + (int)m_tTime.sec;

    }

    IEnumerator CorKill()
    {
        if (m_arrTimeCount[(int)EShowText.KILL] == 0f)
        {
            m_pPlayerInfo.transform.GetChild((int)EKinds.KILL).transform.GetChild(0).gameObject.SetActive(false);
            m_pPlayerInfo.transform.GetChild((int)EKinds.KILL).transform.GetChild(1).gameObject.SetActive(false);
        }

        while (m_arrTimeCount[(int)EShowText.KILL] <= TIME_COUNT)
        {
            m_arrTimeCount[(int)EShowText.KILL] += 1f * Time.deltaTime;
            yield return null;
        }
        m_arrTimeCount[(int)EShowText.KILL] = 0;

        m_pPlayerInfo.transform.GetChild((int)EKinds.KILL).transform.GetChild(0).gameObject.SetActive(true);
        m_pPlayerInfo.transform.GetChild((int)EKinds.KILL).transform.GetChild(1).gameObject.SetActive(true);

        // The kill count is read at reveal time, not at Init.
        m_pPlayerInfo.transform.GetChild((int)EKinds.KILL).transform.GetChild(0).GetComponent<Text>().text =
            Singleton<ChaosGateData>.Instance.m_nCurChaosKill.ToString();
    }

    IEnumerator CorWave()
    {
        if (m_arrTimeCount[(int)EShowText.WAVE] == 0f)
        {
            m_pPlayerInfo.transform.GetChild((int)EKinds.WAVE).transform.GetChild(0).gameObject.SetActive(false);
            m_pPlayerInfo.transform.GetChild((int)EKinds.WAVE).transform.GetChild(1).gameObject.SetActive(false);
        }

        while (m_arrTimeCount[(int)EShowText.WAVE] <= TIME_COUNT)
        {
            m_arrTimeCount[(int)EShowText.WAVE] += 1f * Time.deltaTime;
            yield return null;
        }
        m_arrTimeCount[(int)EShowText.WAVE] = 0;

        m_pPlayerInfo.transform.GetChild((int)EKinds.WAVE).transform.GetChild(0).gameObject.SetActive(true);
        m_pPlayerInfo.transform.GetChild((int)EKinds.WAVE).transform.GetChild(1).gameObject.SetActive(true);

        // Reads m_nReachWave at reveal time, so it shows whatever the shared data holds then.
        m_pPlayerInfo.transform.GetChild((int)EKinds.WAVE).transform.GetChild(0).GetComponent<Text>().text =
            Singleton<ChaosGateData>.Instance.m_nReachWave.ToString();

    }

    IEnumerator CorPoint()
    {
        if (m_arrTimeCount[(int)EShowText.POINT] == 0f)
        {
            m_pPlayerInfo.transform.GetChild((int)EKinds.POINT).transform.GetChild(0).gameObject.SetActive(false);
            m_pPlayerInfo.transform.GetChild((int)EKinds.POINT).transform.GetChild(1).gameObject.SetActive(false);
        }

        while (m_arrTimeCount[(int)EShowText.POINT] <= TIME_COUNT)
        {
            m_arrTimeCount[(int)EShowText.POINT] += 1f * Time.deltaTime;
            yield return null;
        }
        m_arrTimeCount[(int)EShowText.POINT] = 0;

        m_pPlayerInfo.transform.GetChild((int)EKinds.POINT).transform.GetChild(0).gameObject.SetActive(true);
        m_pPlayerInfo.transform.GetChild((int)EKinds.POINT).transform.GetChild(1).gameObject.SetActive(true);

        m_pPlayerInfo.transform.GetChild((int)EKinds.POINT).transform.GetChild(0).GetComponent<Text>().text =
            Singleton<ChaosGateData>.Instance.m_nChaosGatePoint.ToString();

    }

    IEnumerator CorGold()
    {
        // Gold hides children 0 to 2 of its row and ends without a wait or reveal.
        if (m_arrTimeCount[(int)EShowText.GOLD] == 0f)
        {
            m_pPlayerInfo.transform.GetChild((int)EKinds.GOLD).transform.GetChild(0).gameObject.SetActive(false);
            m_pPlayerInfo.transform.GetChild((int)EKinds.GOLD).transform.GetChild(1).gameObject.SetActive(false);
            m_pPlayerInfo.transform.GetChild((int)EKinds.GOLD).transform.GetChild(2).gameObject.SetActive(false);
        }

        yield break;

    }
}
