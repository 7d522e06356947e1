/*
 * Mirrors an AI character's animation and arena state from the master client to every other client
 * through Photon serialization. On the master, Update packs five type-tagged entries into
 * streamDatas each frame, and Send writes them out as a count followed by type/value pairs. On
 * other clients, Recv reads that same layout back into streamDatas, and Tick applies each entry to
 * the Spine animation or to the arena view. Awake gives the master an AIControlEvent_Arena on
 * child 0, and the PunRPC methods route effect, damage-text and HP-bar calls to that component on
 * the AI addressed by view id.
 */
using System;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class AI_PhotonController : Photon.MonoBehaviour
{
    /// <summary>
    /// Write index used by Update while filling streamDatas; reset to zero at the start of every
    /// master frame.
    /// </summary>
    int iCnt = 0;

    /// <summary>
    /// PhotonView의 viewId.
    /// </summary>
    public int viewID;
    /// <summary>
    /// 데이터 수신 여부.
    /// </summary>
    public bool isRecv;
    /// <summary>
    /// 마스터 클라이언트 로컬상태.
    /// </summary>
    public bool isSend;
    //본체인 PhotonView_Arena 컴포넌트.
    private PhotonView_Arena arenaView;
    /// <summary>
    /// Shared buffer: Update fills it on the master, Send reads it, and Recv overwrites it on
    /// receivers before Tick applies it.
    /// </summary>
    private StreamData[] streamDatas;

    private SkeletonAnimation anim;
    #region PHOTON    
    [Header("PHOTON")]
    private readonly int StreamSize = 5;

    #endregion

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Only a writing stream on the master sends; every other call goes to Recv.
        if(stream.isWriting&& PhotonNetwork.isMasterClient)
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
            // Layout is the count, then a type and a value per entry; Recv must read in exactly
            // this order.
            stream.SendNext(streamDatas.Length);
            for (int i = 0; i < streamDatas.Length; i++)
            {
                stream.SendNext(streamDatas[i].m_type);
                stream.SendNext(streamDatas[i].m_data);
            }
            // Nothing is written while the buffer is null or empty, as on the master's first frame
            // before Update allocates it.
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
        if (stream != null)
        {
            isRecv = true;

            int iLength = (int)stream.ReceiveNext();
            // Counts outside 0..StreamSize (5) are rejected and nothing is applied; a count of 0
            // gives an empty array, so Tick changes nothing.
            if (iLength < 0 || iLength > StreamSize)
            {
                return;
            }
            // The array is reused when the incoming count matches its length, so no allocation
            // happens while the master keeps sending five entries.
            if (streamDatas == null || streamDatas.Length != iLength)
            {
                streamDatas = new StreamData[iLength];
            }
            for (int i = 0; i < streamDatas.Length; i++)
            {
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

    void Tick()
    {
        // Each entry's type tag decides the cast of its value, e.g. FlipX expects a bool and Team
        // an eTeam; unlisted types are ignored.
        Array.ForEach(streamDatas, data =>
        {
            switch (data.m_type)
            {
                case StreamType.AnimationName:
                    anim.AnimationName = (string)data.m_data;
                    break;
                case StreamType.FlipX:
                    anim.Skeleton.FlipX = (bool)data.m_data;
                    break;
                case StreamType.Team:
                    arenaView.Team = (eTeam)data.m_data;
                    break;
                case StreamType.PlayerMod:
                    arenaView.PlayMode = (ePlayerMod)data.m_data;
                    break;
                case StreamType.State:
                    arenaView.State = (eState)data.m_data;
                    break;
            }
        });
    }

    private void Awake()
    {
        // The Spine animation and the AI control component are both expected on the first child.
        anim = this.transform.GetChild(0).GetComponent<SkeletonAnimation>();

        AIControlEvent_Arena aiControlevent = this.gameObject.transform.GetChild(0).GetComponent<AIControlEvent_Arena>();
        if (PhotonNetwork.isMasterClient)
        {
            //마스터 클라이언트는 컨트롤 스크립트를 가진다.
            if (!aiControlevent)
            {
                // The master adds the control component when child 0 lacks one, so AI decisions
                // run on the master and only their results are streamed.
                this.gameObject.transform.GetChild(0).gameObject.AddComponent<AIControlEvent_Arena>();
            }
        }
    }

    private void Start()
    {
        var stanceChange = new SlotNames();
        viewID = this.GetComponent<PhotonView>().viewID;
        // arenaView is set here, before the first Update reads State, PlayMode and Team from it.
        arenaView = PhotonView_Arena.Get(this);
    }

    private void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
            try
            {
                iCnt = 0;
                // On the master's first frame streamDatas is still null, so this write throws; the
                // catch then allocates StreamSize slots, and filling succeeds from the next frame.
                // Five writes exactly fill those five slots.
                streamDatas[iCnt++] = new StreamData(StreamType.AnimationName, anim.AnimationName);
                streamDatas[iCnt++] = new StreamData(StreamType.FlipX, anim.Skeleton.FlipX);
                streamDatas[iCnt++] = new StreamData(StreamType.State, arenaView.State);
                streamDatas[iCnt++] = new StreamData(StreamType.PlayerMod, arenaView.PlayMode);
                streamDatas[iCnt++] = new StreamData(StreamType.Team, arenaView.Team);
            }
            catch (Exception)
            {
                Debug.LogError("Resize");
                streamDatas = new StreamData[StreamSize];
            }
        }
    }

    [PunRPC]
    public void Playanim()
    {
    }

    [PunRPC]
    public void AiInstantiateSkillEffect(string skillName, int Id)
    {
        // Id is the view id of the target AI, which may differ from the view receiving this RPC.
        GameObject aiObject = PhotonView.Find(Id).gameObject;
        AIControlEvent_Arena 컨트롤_이벤트 = aiObject.GetComponentInChildren<AIControlEvent_Arena>();
        컨트롤_이벤트.InstantiateSkillEffect(skillName, aiObject);
    }

    [PunRPC]
    public void AiInstantiateHitEffect(string skillName, int Id)
    {
        Transform aiTransform = PhotonView.Find(Id).transform.GetChild(0);
        AIControlEvent_Arena 컨트롤_이벤트 = aiTransform.GetComponent<AIControlEvent_Arena>();
        컨트롤_이벤트.InstantiateHitEffect(skillName);
    }

    [PunRPC]
    public void AiInstantiateDamageText(int Id, string DamageTypeName, int takeDamage)
    {
        Transform aiTransform = PhotonView.Find(Id).transform;
        AIControlEvent_Arena 컨트롤_이벤트 = aiTransform.GetChild(0).GetComponent<AIControlEvent_Arena>();

        // Any name other than these three strings is ignored.
        if (DamageTypeName.Equals("TakeDamage"))
        {
            컨트롤_이벤트.InstantiateDamageText(takeDamage);
        }
        else if (DamageTypeName.Equals("AbsorbDamage"))
        {
            컨트롤_이벤트.PlayerAbsorbDamage();
        }
        else if (DamageTypeName.Equals("DodgeDamage"))
        {
            컨트롤_이벤트.AIDodgeDamage();
        }
    }

    [PunRPC]
    public void UpdateHpBar(int Id, float fillamount)
    {
        // Passes the fill amount unchanged to the control component on the target's first child.
        Transform aiTransform = PhotonView.Find(Id).transform.GetChild(0);
        AIControlEvent_Arena 컨트롤_이벤트 = aiTransform.GetComponent<AIControlEvent_Arena>();

        컨트롤_이벤트.HpSliderChange(fillamount);
    }
}
