// Stand-in for Photon PUN classic: PhotonStream, the values an observed script writes (SendNext) or reads (ReceiveNext) in order, and PhotonMessageInfo.
using System.Collections.Generic;

public class PhotonStream
{
	readonly bool m_Write;
	readonly List<object> m_Data = new List<object>();
	int m_ReadIndex;

	public PhotonStream(bool write, object[] incomingData)
	{
		m_Write = write;
		if (incomingData != null)
			m_Data.AddRange(incomingData);
	}

	public bool isWriting { get { return m_Write; } }

	public void SendNext(object obj)
	{
		if (!m_Write)
		{
			UnityEngine.Debug.LogError("Error: you cannot write/send to a stream that's being read.");
			return;
		}
		m_Data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (m_Write)
		{
			UnityEngine.Debug.LogError("Error: you cannot read this stream that you are writing!");
			return null;
		}
		return m_Data[m_ReadIndex++];
	}

	internal object[] ToArray()
	{
		return m_Data.ToArray();
	}

	public void ResetWriteStream()
	{
		m_Data.Clear();
		m_ReadIndex = 0;
	}
}

/// <summary>
/// Carries only the view here; PUN's PhotonMessageInfo also gives the sender and a timestamp.
/// </summary>
public struct PhotonMessageInfo
{
	public readonly PhotonView photonView;

	internal PhotonMessageInfo(PhotonView view)
	{
		photonView = view;
	}
}
