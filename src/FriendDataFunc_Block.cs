/*
 * Loads the blocked list through ServerFunction.Friend.FriendBlockList, running it on the
 * MonoBehaviour passed in. Each entry keeps only name, level, gender and id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendDataFunc_Block : FriendDataFunc
{
	public FriendDataFunc_Block()
	{
		m_strDownloadURL = "LoadPlayerData_SP/Blocked_List/BlockList_canUnblock.php";
	}

    public override IEnumerator CorDownLoad(MonoBehaviour _pMonoBehaviour)
    {
        // Cleared at start so IsDownLoad reads false while the request is pending. The callback
        // sets it true even when Result is null, which leaves an empty list.
        m_bDownLoad = false;

        yield return _pMonoBehaviour.StartCoroutine(
            ServerFunction.Friend.FriendBlockList(
            (Result) =>
            {
                m_listData.Clear();

                if (Result == null)
                {
                    m_bDownLoad = true;
                    return;
                }

                // "name" sets the row count, and the other arrays must be at least as long.
                // ONLINE, CHANNEL and DATE stay null here.
                for(int i = 0 ; i < Result["name"].Length ; ++i)
                {
                    tagData data = new tagData();
                    data.arrStr = new string[(int)EData.END];
                    data.arrStr[0] = Result["name"][i];
                    data.arrStr[1] = Result["level"][i];
                    data.arrStr[3] = Result["id"][i];
                    data.arrStr[2] = Result["gender"][i];

                    m_listData.Add(data);
                }
                m_bDownLoad = true;
                return;
            }
            )
            );
	}

	public override bool IsDownLoad()
	{
		return m_bDownLoad;
	}
}
