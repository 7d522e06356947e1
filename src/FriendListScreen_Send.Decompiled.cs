/// <summary>
/// Fills the send tab of the friend list screen with one row per entry. It copies the entries of
/// element 3 of the FriendData singleton's m_arrFunc into a new list, so later changes to that
/// source do not alter this screen's list. It takes a template row four children deep under the
/// fourth main window, hides that template, and releases any rows left from an earlier Init so
/// calling Init again does not duplicate them. For each entry it clones the template under the
/// template's own parent and passes seven text children to MakeText, looked up by name, with arrStr
/// columns 0, 3, 2, 1, 4, 5 and 6 for name, ID, sex, level, online, channel and date. Each clone is
/// then shown and tracked in m_listItem.
/// </summary>
public class FriendListScreen_Send : FriendListScreen_Node
{
    public FriendListScreen_Send()
    {
    }

    public override void Init(FriendListScreen _pFriendListScreen)
    {
        base.Init(_pFriendListScreen);

        this.m_listData = new System.Collections.Generic.List<FriendDataFunc.tagData>(Singleton<FriendData>.Instance.m_arrFunc[3].m_listData);
        this.m_pFriendsWindow = this.m_pFriendListScreen.m_arrMainWindow[3];
        this.m_pPlayer = this.m_pFriendsWindow.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        this.m_pPlayer.SetActive(false);
        Util.CUtil.ReleaseList_GameObject(this.m_listItem);

        for (int index = 0; index < this.m_listData.Count; ++index)
        {
            UnityEngine.GameObject obj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.m_pPlayer, this.m_pFriendsWindow.transform.GetChild(0).GetChild(0).GetChild(0));
            this.MakeText(obj.transform.Find("Name").GetComponent<UnityEngine.UI.Text>(), index, this.m_listData[index].arrStr[0], FriendDataFunc.EData.NAME);
            this.MakeText(obj.transform.Find("ID").GetComponent<UnityEngine.UI.Text>(), index, this.m_listData[index].arrStr[3], FriendDataFunc.EData.ID);
            this.MakeText(obj.transform.Find("Sex").GetComponent<UnityEngine.UI.Text>(), index, this.m_listData[index].arrStr[2], FriendDataFunc.EData.SEX);
            this.MakeText(obj.transform.Find("Level").GetComponent<UnityEngine.UI.Text>(), index, this.m_listData[index].arrStr[1], FriendDataFunc.EData.LEVEL);
            this.MakeText(obj.transform.Find("Online").GetComponent<UnityEngine.UI.Text>(), index, this.m_listData[index].arrStr[4], FriendDataFunc.EData.ONLINE);
            this.MakeText(obj.transform.Find("Channel").GetComponent<UnityEngine.UI.Text>(), index, this.m_listData[index].arrStr[5], FriendDataFunc.EData.CHANNEL);
            this.MakeText(obj.transform.Find("Date").GetComponent<UnityEngine.UI.Text>(), index, this.m_listData[index].arrStr[6], FriendDataFunc.EData.DATE);
            obj.SetActive(true);
            this.m_listItem.Add(obj);
        }
    }
}
