/*
 * Search row behaviour: Awake registers a search action then an info action, and Start hands both
 * the manager reference, links the search action back to this component with the input field's
 * current text and runs it once. OnClick copies the row's seven labels into the info action just
 * before running the chosen action, so info reflects the result shown at click time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Util;
using UnityEngine.SceneManagement;


public class FriendObject_Search : FriendObject {

    public GameObject m_pParent;
    public InputField m_pInputFiend;
    public List<GameObject> m_listFriendObject = new List<GameObject>();
    /// <summary>
    /// Result rows read by FriendListScreen_Search.SettingFriendObject, which shows only the first.
    /// </summary>
    public List <FriendDataFunc.tagData> m_listData = new List<FriendDataFunc.tagData>();

 
    #region Enums
    /// <summary>
    /// Mirrors the order Awake adds methods in, so Start finds the search action at index 0.
    /// </summary>
    enum EMethodType
    {
        SEARCH = 0,
        VIEWINFO,

        END,
    }
    #endregion

    void Awake()
    {
        m_listMethod.Add(new FriendMethod_Search());
        m_listMethod.Add(new FriendMethod_ViewInfo());
    }

    public void Start()
    {  
        foreach(FriendMethod pMethod in m_listMethod)
        {
            pMethod.m_pFriendListScreenManager = m_pFriendListScreenManager;
        }

        (m_listMethod[(int)EMethodType.SEARCH] as FriendMethod_Search).Link(this);
        (m_listMethod[(int)EMethodType.SEARCH] as FriendMethod_Search).m_strName = m_pInputFiend.text;
        (m_listMethod[(int)EMethodType.SEARCH] as FriendMethod_Search).m_pObjectSearch = this;

        // Runs the search once when the row first starts, using the input text read just above.
        m_listMethod[(int)EMethodType.SEARCH].Execute();
    }

    ///기능안에서는 무슨기능인지 상관없이 실행만시키면됩니다.
    public void OnClick(int n_nCnt)      //0 = 검색하기 1 = 정보보기
    {
        // Labels are read at click time rather than in Start, so the info action gets the result
        // currently on screen.
        for (int i = (int)EMethodType.VIEWINFO; i < m_listMethod.Count; i++)
        {
            m_listMethod[(int)EMethodType.VIEWINFO].m_arrData[(int)FriendDataFunc.EData.NAME] = gameObject.transform.Find("Name").GetComponent<Text>().text;
            m_listMethod[(int)EMethodType.VIEWINFO].m_arrData[(int)FriendDataFunc.EData.ID] = gameObject.transform.Find("ID").GetComponent<Text>().text;
            m_listMethod[(int)EMethodType.VIEWINFO].m_arrData[(int)FriendDataFunc.EData.SEX] = gameObject.transform.Find("Sex").GetComponent<Text>().text;
            m_listMethod[(int)EMethodType.VIEWINFO].m_arrData[(int)FriendDataFunc.EData.LEVEL] = gameObject.transform.Find("Level").GetComponent<Text>().text;
            m_listMethod[(int)EMethodType.VIEWINFO].m_arrData[(int)FriendDataFunc.EData.ONLINE] = gameObject.transform.Find("Online").GetComponent<Text>().text;
            m_listMethod[(int)EMethodType.VIEWINFO].m_arrData[(int)FriendDataFunc.EData.CHANNEL] = gameObject.transform.Find("Channel").GetComponent<Text>().text;
            m_listMethod[(int)EMethodType.VIEWINFO].m_arrData[(int)FriendDataFunc.EData.DATE] = gameObject.transform.Find("Date").GetComponent<Text>().text;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        // Any index other than 0 or 1 throws ArgumentOutOfRangeException.
        m_listMethod[n_nCnt].Execute();
    }
}
