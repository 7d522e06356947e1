/*
 * Loads the player's friend list through ServerFunction.Friend.PlayerFriendsList. It turns the
 * parallel arrays of the result into tagData rows that fill all seven EData fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendDataFunc_Friend : FriendDataFunc
{	
	public FriendDataFunc_Friend()
	{
		m_strDownloadURL = "Friends/PlayerFriendsList.php";
	}

    public override IEnumerator CorDownLoad(MonoBehaviour _pMonoBehaviour)
    {
        m_bDownLoad = false;

        // The request runs on CoroutineHandler.Instance rather than on _pMonoBehaviour, which goes
        // unused; yielding on it makes this coroutine end only after the request does.
        yield return CoroutineHandler.Instance.StartCoroutine(
            ServerFunction.Friend.PlayerFriendsList(
            (result) =>
            {
                m_listData.Clear();

                // A null result still counts as finished, with m_listData left empty.
                if (result == null)
                {
                    m_bDownLoad = true;
                    return;
                }

                // Row i takes element i from every keyed array; gender goes to slot 2 (SEX) and id
                // to slot 3 (ID).
                for (int i = 0; i < result["name"].Length; ++i)
                {
                    tagData data = new tagData();
                    data.arrStr = new string[(int)EData.END];
                    data.arrStr[0] = result["name"][i];
                    data.arrStr[1] = result["level"][i];
                    data.arrStr[3] = result["id"][i];
                    data.arrStr[2] = result["gender"][i];
                    data.arrStr[4] = result["online"][i];
                    data.arrStr[5] = result["channel"][i];
                    data.arrStr[6] = result["date"][i];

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
