/*
 * Moves the local player between the three guild-war channels through two portals, and shows only
 * the portals that lead somewhere. The left trigger steps Team2 to Center to Team1, and the right
 * one steps Team1 to Center to Team2. Either trigger records the previous channel, flags a
 * guild-war scene load, disconnects from Photon if connected, and opens the LoadingScreen scene.
 * PortalManager hides the left portal on Team1 and the right portal on Team2, matching the cases
 * where the triggers return without effect.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuildWarsPoratl : MonoBehaviour
{
    /// <summary>
    /// True for the portal on the left edge; selects which direction this trigger moves along the
    /// channel chain.
    /// </summary>
    public bool m_bLeft;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // Remote players' copies also touch this trigger; only the owner's own character
            // causes a switch.
            if (!other.transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) return;

            if(m_bLeft)
            {
                // From Team1 the left portal leads nowhere, so the trigger returns without
                // changing any state.
                if (GameInformation.channelToConnect.Equals(TestStaticData.Team2Channel))
                {
                    GameInformation.prevToChannel = GameInformation.channelToConnect;
                    GameInformation.channelToConnect = TestStaticData.CenterChannel;
                }
                else if (GameInformation.channelToConnect.Equals(TestStaticData.CenterChannel))
                {
                    GameInformation.prevToChannel = GameInformation.channelToConnect;
                    GameInformation.channelToConnect = TestStaticData.Team1Channel;
                }
                else
                    return;

                // The channel is chosen before this point; the scene flags are set before the
                // disconnect and the scene load.
                StopAllCoroutines();
                GameInformation.ToGuildWar = true;
                GameInformation.SceneName = TestStaticData.GuildWar_SceneName;
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.Disconnect();
                }
                SceneManager.LoadScene("LoadingScreen");
                return;
            }
            else
            {
                // Mirror of the left branch: from Team2 the right portal returns without effect.
                if (GameInformation.channelToConnect.Equals(TestStaticData.Team1Channel))
                {
                    GameInformation.prevToChannel = GameInformation.channelToConnect;
                    GameInformation.channelToConnect = TestStaticData.CenterChannel;

                }
                else if (GameInformation.channelToConnect.Equals(TestStaticData.CenterChannel))
                {
                    GameInformation.prevToChannel = GameInformation.channelToConnect;
                    GameInformation.channelToConnect = TestStaticData.Team2Channel;

                }
                else
                    return;

                StopAllCoroutines();
                GameInformation.ToGuildWar = true;
                GameInformation.SceneName = TestStaticData.GuildWar_SceneName;
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.Disconnect();
                }
                SceneManager.LoadScene("LoadingScreen");
            }
        }
    }
}

public class PortalManager : MonoBehaviour
{
    [SerializeField]
    public GameObject m_LeftPortal;
    [SerializeField]
    public GameObject m_RightPortal;

    /// <summary>
    /// Clears both portal animations so neither plays before Start decides which ones to show.
    /// </summary>
    private void Awake()
    {
        m_LeftPortal.GetComponent<SkeletonAnimation>().AnimationName = null;
        m_RightPortal.GetComponent<SkeletonAnimation>().AnimationName = null;
    }

    private void Start()
    {
        // Team1 shows only the right portal, Team2 only the left, and any other channel, including
        // Center, shows both.
        if (GameInformation.channelToConnect.Equals(TestStaticData.Team1Channel))
        {
            m_LeftPortal.SetActive(false);
            m_RightPortal.SetActive(true);
            StartCoroutine(SkeletonAnimPlay(m_RightPortal, "template"));
        }
        else if (GameInformation.channelToConnect.Equals(TestStaticData.Team2Channel))
        {
            m_LeftPortal.SetActive(true);
            m_RightPortal.SetActive(false);
            StartCoroutine(SkeletonAnimPlay(m_LeftPortal, "template"));
        }
        else
        {
            m_LeftPortal.SetActive(true);
            m_RightPortal.SetActive(true);
            StartCoroutine(SkeletonAnimPlay(m_LeftPortal, "template"));
            StartCoroutine(SkeletonAnimPlay(m_RightPortal, "template"));
        }
    }


    /// <summary>
    /// Clears the animation, waits one frame, then sets the name, so the animation is applied
    /// afresh on the next frame even if it was set before.
    /// </summary>
    private IEnumerator SkeletonAnimPlay(GameObject obj, string Anim_Name)
    {
        obj.GetComponent<SkeletonAnimation>().AnimationName = null;
        yield return null;
        obj.GetComponent<SkeletonAnimation>().AnimationName = Anim_Name;
    }
}
