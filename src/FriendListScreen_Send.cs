/*
 * Fills the SEND list window from the shared FriendData singleton. Init copies the SEND rows,
 * hides the template row found under the window, then makes one clone per row in the same
 * container, writes the seven fields into the clone's labels with MakeText, activates it and adds
 * it to m_listItem. That list is passed to CUtil.ReleaseList_GameObject before the loop, so each
 * rebuild from the manager starts a fresh set of clones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Util;
using static FriendDataFunc;

public class FriendListScreen_Send : FriendListScreen_Node
{

    public override void Init(FriendListScreen _pFriendListScreen)
    {
        base.Init(_pFriendListScreen);
        // m_listData is rebuilt from FriendData's SEND rows on every call, so the loop count
        // follows the latest download; zero rows leave only the hidden template.
        m_listData = new List<tagData>(Singleton<FriendData>.Instance.m_arrFunc[(int)FriendData.EDataKinds.SEND].m_listData);
        m_pFriendsWindow = m_pFriendListScreen.m_arrMainWindow[(int)FriendListScreen_Manager.EFriendListKinds.SEND];

        m_pPlayer = m_pFriendsWindow.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        // The template is hidden so it never shows beside the filled clones.
        m_pPlayer.SetActive(false);

        CUtil.ReleaseList_GameObject(m_listItem);

        ///--------------------------------------------------------------------
        for (int i = 0; i < m_listData.Count; ++i)    ///나중에 갯수만큼 프리팹복사해서 오브젝트 만들어줌.
        {
            var pFriendObject = Object.Instantiate(m_pPlayer, m_pFriendsWindow.transform.GetChild(0).GetChild(0).GetChild(0));

            MakeText(pFriendObject.transform.Find("Name").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.NAME], EData.NAME);
            MakeText(pFriendObject.transform.Find("ID").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.ID], EData.ID);
            MakeText(pFriendObject.transform.Find("Sex").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.SEX], EData.SEX);
            MakeText(pFriendObject.transform.Find("Level").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.LEVEL], EData.LEVEL);
            MakeText(pFriendObject.transform.Find("Online").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.ONLINE], EData.ONLINE);
            // "0" or null shows the offline label; a number such as "1" shows as "채널.1" in green,
            // and a non-numeric value makes int.Parse throw.
            MakeText(pFriendObject.transform.Find("Channel").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.CHANNEL], EData.CHANNEL);
            MakeText(pFriendObject.transform.Find("Date").GetComponent<Text>(), i, m_listData[i].arrStr[(int)FriendDataFunc.EData.DATE], EData.DATE);

            pFriendObject.SetActive(true);

            m_listItem.Add(pFriendObject);
        }
        ///--------------------------------------------------------------------
    }
}
