/*
 * Row behaviour for the FRIEND list: Awake registers an info action and a delete action, Start
 * gives both the manager reference and the row's seven label texts, and OnClick plays the tap
 * sound and executes the action at the index a button passes.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;
using UnityEngine.SceneManagement;


public class FriendObject_Friend : FriendObject {

    void Awake()
    {
        // The order here fixes the OnClick index each button must use.
        m_listMethod.Add(new FriendMethod_ViewInfo());
        m_listMethod.Add(new FriendMethod_Delete());
    }

    private void Start()
    {
        foreach (FriendMethod pMethod in m_listMethod)
        {
            pMethod.m_pFriendListScreenManager = m_pFriendListScreenManager;
        }
        // The copied values are the formatted label text, e.g. "LV 7" or the offline label, not
        // the raw rows from FriendData.
        for (int i = 0; i < m_listMethod.Count; i++)
        {
            m_listMethod[i].m_arrData[(int)FriendDataFunc.EData.NAME] = gameObject.transform.Find("Name").GetComponent<Text>().text;
            m_listMethod[i].m_arrData[(int)FriendDataFunc.EData.ID] = gameObject.transform.Find("ID").GetComponent<Text>().text;
            m_listMethod[i].m_arrData[(int)FriendDataFunc.EData.SEX] = gameObject.transform.Find("Sex").GetComponent<Text>().text;
            m_listMethod[i].m_arrData[(int)FriendDataFunc.EData.LEVEL] = gameObject.transform.Find("Level").GetComponent<Text>().text;
            m_listMethod[i].m_arrData[(int)FriendDataFunc.EData.ONLINE] = gameObject.transform.Find("Online").GetComponent<Text>().text;
            m_listMethod[i].m_arrData[(int)FriendDataFunc.EData.CHANNEL] = gameObject.transform.Find("Channel").GetComponent<Text>().text;
            m_listMethod[i].m_arrData[(int)FriendDataFunc.EData.DATE] = gameObject.transform.Find("Date").GetComponent<Text>().text;
        } 
    }

    public void OnClick(int n_nCnt)     // 0 = 정보보기 1 = 삭제
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // Any index other than 0 or 1 throws ArgumentOutOfRangeException.
        m_listMethod[n_nCnt].Execute();
    }
}
