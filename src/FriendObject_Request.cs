/*
 * Row behaviour for the REQUEST list: Awake registers three actions, Start hands each the manager
 * reference and the row's seven label texts, and OnClick plays the tap sound and runs the action
 * at the given index.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;
using UnityEngine.SceneManagement;


public class FriendObject_Request : FriendObject {

    void Awake()
    {
        // Three actions, so valid OnClick indices are 0, 1 and 2, in the order added here.
        m_listMethod.Add(new FriendMethod_ViewInfo());
        m_listMethod.Add(new FriendMethod_Accept());
        m_listMethod.Add(new FriendMethod_Reject());
    }

    private void Start()
    {
        foreach (FriendMethod pMethod in m_listMethod)
        {
            pMethod.m_pFriendListScreenManager = m_pFriendListScreenManager;
        }
        // Each action gets its own copy of the texts, as shown, e.g. "LV 5" rather than "5".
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


    public void OnClick(int n_nCnt)//0 = 정보보기 1 = 수락 2 = 거절
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        // An index of 3 or more, or a negative one, throws ArgumentOutOfRangeException.
        m_listMethod[n_nCnt].Execute();
    }
}
