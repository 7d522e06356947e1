/*
 * Drives the SEARCH tab, which shows one fixed result row instead of a cloned list. Init finds
 * that row under the tab's window, takes the first method of its FriendObject_Search component
 * and, if it is a FriendMethod_Search, runs it with the text currently in the input field.
 * SettingFriendObject copies the first result held in the component's m_listData onto the same
 * row's labels through MakeText.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Util;

using static FriendDataFunc;

public class FriendListScreen_Search : FriendListScreen_Node
{
    #region MemberData
    #region PublicData
    #endregion
    #region PrivateData

    /// <summary>
    /// Component and search method found on the row by Init; m_pSearchObj is the row itself, whose
    /// labels SettingFriendObject fills.
    /// </summary>
    FriendObject_Search m_pObject;
    FriendMethod_Search m_pMethod;
    GameObject m_pSearchObj;
    public List<GameObject> m_listFriendObject = new List<GameObject>();
    string m_strSearchType = string.Empty;
    string m_strPreName = string.Empty;

    #endregion

    #endregion
    #region Methods

    public override void Init(FriendListScreen _pFriendListScreen = null)
    {
        base.Init(_pFriendListScreen);

        CUtil.ReleaseList_GameObject(m_listItem);

        m_pFriendsWindow = m_pFriendListScreen.m_arrMainWindow[(int)FriendListScreen_Manager.EFriendListKinds.SEARCH];

        m_pSearchObj = m_pFriendsWindow.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        // The row is switched on here, whereas the list tabs hide their template.
        m_pSearchObj.SetActive(true);

        m_pObject = m_pSearchObj.GetComponent<FriendObject_Search>();

        // The method list is empty until the component's Awake has added its methods; `as` yields
        // null if the first entry is not a search method, and then no search runs.
        m_pMethod = m_pObject.m_listMethod.Count != 0 ? m_pObject.m_listMethod[0] as FriendMethod_Search : null;

        if (m_pMethod != null)
        {
            // The search uses the input field's text as it stands at this call.
            m_pMethod.m_strName = m_pObject.m_pInputFiend.text;

            m_pMethod.Execute();
        }
    }

    public void SettingFriendObject()
    {
        // With no results the row keeps the text it already had.
        if (m_pObject.m_listData.Count <= 0)
            return;

        // Only the first result, index 0, is displayed.
        int i = 0;
            MakeText(m_pSearchObj.transform.Find("Name").GetComponent<Text>(), i, m_pObject.m_listData[i].arrStr[(int)FriendDataFunc.EData.NAME], EData.NAME);
            MakeText(m_pSearchObj.transform.Find("ID").GetComponent<Text>(), i, m_pObject.m_listData[i].arrStr[(int)FriendDataFunc.EData.ID], EData.ID);
            MakeText(m_pSearchObj.transform.Find("Sex").GetComponent<Text>(), i, m_pObject.m_listData[i].arrStr[(int)FriendDataFunc.EData.SEX], EData.SEX);
            MakeText(m_pSearchObj.transform.Find("Level").GetComponent<Text>(), i, m_pObject.m_listData[i].arrStr[(int)FriendDataFunc.EData.LEVEL], EData.LEVEL);
            MakeText(m_pSearchObj.transform.Find("Online").GetComponent<Text>(), i, m_pObject.m_listData[i].arrStr[(int)FriendDataFunc.EData.ONLINE], EData.ONLINE);
            MakeText(m_pSearchObj.transform.Find("Channel").GetComponent<Text>(), i, m_pObject.m_listData[i].arrStr[(int)FriendDataFunc.EData.CHANNEL], EData.CHANNEL);
            MakeText(m_pSearchObj.transform.Find("Date").GetComponent<Text>(), i, m_pObject.m_listData[i].arrStr[(int)FriendDataFunc.EData.DATE], EData.DATE);
    }

    #endregion
}
