/*
 * Row behaviour for the BLOCK list: Awake registers two actions, Start gives each action the
 * manager reference and a copy of the row's seven label texts, and OnClick plays the tap sound and
 * runs the action whose index a button passes.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;
using UnityEngine.SceneManagement;

public class FriendObject_Block : FriendObject {

    /// <summary>
    /// OnClick indexes this list, so the order the actions are added in is the index each button
    /// must pass.
    /// </summary>
    private void Awake()
    {
        m_listMethod.Add(new FriendMethod_ViewInfo());
        m_listMethod.Add(new FriendMethod_UnBan());
    }

    private void Start()
    {
        foreach (FriendMethod pMethod in m_listMethod)
        {
            pMethod.m_pFriendListScreenManager = m_pFriendListScreenManager;
        }
        // Start runs after the list node's MakeText has filled the labels, so the actions receive
        // the displayed text, e.g. "LV 12" rather than "12".
        for (int i=0;i<m_listMethod.Count;i++)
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
    public void OnClick(int _nCnt)       //0 = 정보보기 1 = 차단해제
    {
        SoundManager.Instance.PlaySFX("ButtonTap");

        // An index outside 0..1 throws ArgumentOutOfRangeException.
        m_listMethod[_nCnt].Execute();
    }
}
