/*
 * Abstract base for the friend list loaders. A subclass's CorDownLoad fills m_listData with one
 * tagData per person, and m_bDownLoad reports whether that download has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class FriendDataFunc
{
	public struct tagData
	{
		/// <summary>
		/// Sized to EData.END, which is seven entries, and read by EData index; fields a loader
		/// does not receive stay null.
		/// </summary>
		public string[] arrStr;
	}

	public enum EData
	{
		NAME = 0,
		LEVEL,
		SEX,
		ID,
		ONLINE,
		CHANNEL,
		DATE,
		END,
	}

	//다운시에 쓸 임시 변수
	protected WWWForm	m_pWWWForm;
	protected WWW		m_pWWW;

	//서버에서 다운받기 할지 안할지 체크
	protected bool		m_bDownLoad;
	
	protected string 	m_strDownloadURL = string.Empty;
	protected string 	m_strPasscode = string.Empty;
	protected string	m_strCode = string.Empty;
	protected string 	m_strDataURL = string.Empty;
	//받은 데이터를 저장하는 곳

	public List<tagData>	m_listData = new List<tagData>();
	
	public abstract IEnumerator CorDownLoad(MonoBehaviour _pMonoBehaviour);



	public virtual bool IsDownLoad()
	{
		return m_bDownLoad;
	}
}
