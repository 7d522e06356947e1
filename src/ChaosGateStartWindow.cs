using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;

//--------------------------------------
// 던전부터 할 것 시작전 모달 윈도우 사용
// 목표 도달률에 따른 등급
//--------------------------------------
public class ChaosGateStartWindow : MonoBehaviour
{
    /// <summary>
    /// Indexed by ERank, so the array length is ERank.END and element order must follow the enum
    /// values.
    /// </summary>
    public GameObject[] m_arrRank = new GameObject[(int)ERank.END];   // 0: Gold, 1: Silver, 2: Bronze, 3: Normal
    private const int RANK_LIST_GAP = 70;

    #region ENUM
    /// <summary>
    /// END is a count marker for sizing arrays, not a real rank; new ranks go before it.
    /// </summary>
    public enum ERank
    {
        GOLD = 0,
        SILVER,
        BRONZE,
        NORMAL,
        END,
    };
    #endregion
}
