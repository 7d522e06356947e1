/*
 * Shared base for objects whose state the master client streams to other clients. It uses the same
 * wire layout as the AI controller: a count, then a type/value pair per entry, with the count
 * limited to StreamSize. On receivers, Recv rebuilds streamDatas and Tick passes each entry to the
 * virtual CustomTick, which subclasses override to apply values. Send writes only when streamDatas
 * holds entries.
 */
using System;
using UnityEngine;

public class Base_PhotonMovement : Photon.MonoBehaviour
{
    int iCnt = 0;
    /// <summary>
    /// 데이터 수신 여부.
    /// </summary>
    public bool isRecv;
    /// <summary>
    /// 마스터 클라이언트 로컬상태.
    /// </summary>
    public bool isSend;

    private StreamData[] streamDatas;
    #region PHOTON
    [Header("PHOTON")]
    private readonly int StreamSize = 5;
    #endregion

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Only a writing stream on the master sends; all other calls are handled by Recv.
        if (stream.isWriting && PhotonNetwork.isMasterClient)
        {
            Send(stream);
        }
        else
        {
            Recv(stream);
        }
    }
    /// <summary>
    /// 마스터 클라이언트는 데이터를 보냅니다.
    /// </summary>
    /// <param name="stream"></param>
    private void Send(PhotonStream stream)
    {
        if (streamDatas != null && streamDatas.Length > 0)
        {
            stream.SendNext(streamDatas.Length);
            for (int i = 0; i < streamDatas.Length; i++)
            {
                stream.SendNext(streamDatas[i].m_type);
                stream.SendNext(streamDatas[i].m_data);
            }
            isSend = true;
        }
        else
        {
            isSend = false;
        }
    }
    /// <summary>
    /// 클라이언트는 데이터를 받습니다.
    /// </summary>
    /// <param name="stream"></param>
    private void Recv(PhotonStream stream)
    {
        if(stream != null)
        {
            isRecv = true;

            int iLength = (int)stream.ReceiveNext();
            // Rejects counts outside 0..StreamSize (5) without applying anything; a count of 0
            // leaves an empty array and no CustomTick calls.
            if (iLength < 0 || iLength > StreamSize)
            {
                return;
            }
            if(streamDatas==null || streamDatas.Length != iLength)
            {
                streamDatas = new StreamData[iLength];
            }
            for(int i=0;i< streamDatas.Length; i++)
            {
                // Reads type then value, matching the order Send writes them.
                streamDatas[i].m_type = (StreamType)stream.ReceiveNext();
                streamDatas[i].m_data = stream.ReceiveNext();
            }
            Tick();
        }
        else
        {
            isRecv = false;
        }
    }
    /// <summary>
    /// 클라이언트는 받은 데이터를 세팅해줍니다.
    /// </summary>
    void Tick()
    {
        Array.ForEach(streamDatas, data =>
        {
            CustomTick(data);
        });
    }

    /// <summary>
    /// Called once per received entry, in array order; the default does nothing, so a subclass must
    /// override it to act on the data.
    /// </summary>
    public virtual void CustomTick(StreamData data) { }

    private void Update()
    {
        if(PhotonNetwork.isMasterClient)
        {
            try
            {
                // Resets the write index each master frame.
                iCnt = 0;
            }
            catch (Exception)
            {
                Debug.LogError("Resize");
                streamDatas = new StreamData[StreamSize];
            }
        }
    }
}
