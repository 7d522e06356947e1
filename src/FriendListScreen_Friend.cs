/*
 * Fills the FRIEND list window from the shared FriendData singleton. Init copies the FRIEND rows,
 * hides the template row under the window's content, then for each row clones the template into
 * the same parent, writes name, ID, sex, level, online, channel and date into its labels with
 * MakeText, activates it and records it in m_listItem. Because m_listItem is passed to
 * CUtil.ReleaseList_GameObject before cloning, each rebuild works from the rows as they are at
 * that call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Util;
using static FriendDataFunc;

public class FriendListScreen_Friend : FriendListScreen_Node
{
    #region MemberData

    #endregion

    #region Methods
    public override void Init(FriendListScreen _pFriendListScreen = null)//아마 친구리스트에 대한 선형 리스트를 만들것이다. 하나하나 FriendData의 정보를 토대로 만들어준곳을 넣어주는 객체를 만들어서 넣어줌
    {
        base.Init(_pFriendListScreen);

        // Copying into a new list means changes made to m_listData do not reach FriendData's own
        // list object.
        m_listData = new List<tagData>(Singleton<FriendData>.Instance.m_arrFunc[(int)FriendData.EDataKinds.FRIEND].m_listData);
        m_pFriendsWindow = m_pFriendListScreen.m_arrMainWindow[(int)FriendListScreen_Manager.EFriendListKinds.FRIEND];

        // Path from the window: three first-children down is the row container, and that
        // container's first child is the template.
        m_pPlayer = m_pFriendsWindow.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        m_pPlayer.SetActive(false);

        CUtil.ReleaseList_GameObject(m_listItem);

        ///--------------------------------------------------------------------
        for (int i = 0; i < m_listData.Count; ++i)    ///나중에 갯수만큼 프리팹복사해서 오브젝트 만들어줌.
        {
            // Instantiate with a parent appends the clone under the same container as the
            // template, after its existing children.
            var pFriendObject = Object.Instantiate(m_pPlayer, m_pFriendsWindow.transform.GetChild(0).GetChild(0).GetChild(0));

            // e.g. a level of "7" is written as "LV 7"; name, ID, sex, online and date go to their
            // labels unchanged.
            MakeText(pFriendObject.transform.Find("Name").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.NAME], EData.NAME);
            MakeText(pFriendObject.transform.Find("ID").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.ID], EData.ID);
            MakeText(pFriendObject.transform.Find("Sex").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.SEX], EData.SEX);
            MakeText(pFriendObject.transform.Find("Level").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.LEVEL], EData.LEVEL);
            MakeText(pFriendObject.transform.Find("Online").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.ONLINE], EData.ONLINE);
            MakeText(pFriendObject.transform.Find("Channel").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.CHANNEL], EData.CHANNEL);
            MakeText(pFriendObject.transform.Find("Date").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.DATE], EData.DATE);

            pFriendObject.SetActive(true);

            m_listItem.Add(pFriendObject);
        }
        ///--------------------------------------------------------------------
    }
    #endregion
}
