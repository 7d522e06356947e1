/*
 * Persistent singleton holding one loader per friend list kind, indexed by EDataKinds; END serves
 * as the array size. Callers start downloads through Download, poll IsDownload or IsAllDownload,
 * then read each loader's m_listData.
 */
using UnityEngine;

public class FriendData: Singleton<FriendData>
{
	public FriendDataFunc[]	m_arrFunc = new FriendDataFunc[(int)EDataKinds.END];	

	public enum EDataKinds
	{
		FRIEND = 0,
		RECOMMEND,
		REQUEST,
		SEND,
		BLOCK,
		END,
	}

	void Awake()
	{
		m_arrFunc[(int)EDataKinds.FRIEND] = new FriendDataFunc_Friend();
		m_arrFunc[(int)EDataKinds.RECOMMEND] = new FriendDataFunc_Recommend();
		m_arrFunc[(int)EDataKinds.REQUEST] = new FriendDataFunc_Request();
		m_arrFunc[(int)EDataKinds.SEND] = new FriendDataFunc_Send();
		m_arrFunc[(int)EDataKinds.BLOCK] = new FriendDataFunc_Block();
		DontDestroyOnLoad(this);
	}
	
	public void Download(EDataKinds _eDataKinds)
	{
		// The coroutine runs on this object, which survives scene loads because Awake calls
		// DontDestroyOnLoad; END is ignored.
		if(_eDataKinds != EDataKinds.END)
			StartCoroutine(m_arrFunc[(int)_eDataKinds].CorDownLoad(this as MonoBehaviour));
	}

	public bool IsDownload(EDataKinds _eDataKinds)
	{
		if(_eDataKinds == EDataKinds.END)
			return true;
		return m_arrFunc[(int)_eDataKinds].IsDownLoad();
	}

	public void AllDownload()
	{
		foreach(FriendDataFunc func in m_arrFunc)
		{
		}
	}

	public bool IsAllDownload()
	{
		// The result is true only if every one of the five loaders reports its last download
		// finished.
		bool check = m_arrFunc.Length > 0;

		foreach(FriendDataFunc func in m_arrFunc)
		{
			if(!func.IsDownLoad())
			{
				check = false;
				break;
			}
		}

		return check;
	}

	public int GetFriendDataCount(EDataKinds kinds)
	{
		return m_arrFunc[(int)kinds].m_listData.Count;
	}
}
