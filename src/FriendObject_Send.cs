/*
 * Row behaviour for the SEND list: Awake registers an info action and a cancel action, Start gives
 * each of them the manager reference and the row's seven label texts, and OnClick plays the tap
 * sound and executes the action at the index a button passes.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;
using UnityEngine.SceneManagement;

public class FriendObject_Send : FriendObject {

    private void Awake()
    {
        // Buttons select actions by this order, so the order added here must match their OnClick
        // arguments.
        m_listMethod.Add(new FriendMethod_ViewInfo());
        m_listMethod.Add(new FriendMethod_Cancel());
    }

    // Use this for initialization
    private void Start () {
        foreach (FriendMethod pMethod in m_listMethod)
        {
            pMethod.m_pFriendListScreenManager = m_pFriendListScreenManager;
        }

        // Runs after the list node filled the labels, so the actions hold formatted text such as
        // "LV 3" or the offline label.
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

    ///기능안에서는 무슨기능인지 상관없이 실행만시키면됩니다.
    public void OnClick(int n_nCnt )     //0 = 정보보기 1 =요청취소
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // An index outside 0..1 throws ArgumentOutOfRangeException.
        m_listMethod[n_nCnt].Execute();
    }
}
