/*
 * Drives one pet in guild-war channels over Photon. Awake caches its Spine animations and its
 * parent event component. For a remote copy in the "Guild Wars2" scene, Awake also disables that
 * copy's control and collider, tags it as an enemy and registers it in EnemuData.g_enemuData.
 * Start places the pet at a left or right start point chosen from the channel being joined and the
 * previous one. Each FixedUpdate counts down freeze, stun and poison through one multicast
 * delegate. On remote copies it also steps local x toward realPosition, the position the owning
 * client streams through OnPhotonSerializeView.
 */
using System;
using Spine.Unity;
using UnityEngine;

public class PhotonNetworkPetController_Guild : Photon.MonoBehaviour
{
    /// <summary>
    /// Owner's local position, last read from the Photon stream; only remote copies read it while
    /// moving.
    /// </summary>
    private Vector3 realPosition;

    private string tempLayerName;
    /// <summary>
    /// Set when the event component's layer name gets cleared; makes the next far-from-camera frame
    /// snap local x to 0 once.
    /// </summary>
    private bool isChangePosition;

    /// <summary>
    /// Seconds left on each effect, counted down by Time.deltaTime while the matching fragment flag
    /// is set, then reset from GameInformation.
    /// </summary>
    [HideInInspector] public float poisonDuration;
    [HideInInspector] public float stunDuration;
    [HideInInspector] public float freezeDuration;

    /// <summary>
    /// Setting one of these flags starts its effect; the matching check clears it when the time
    /// runs out or the pet is dying.
    /// </summary>
    [HideInInspector] public bool isPoisonFragment;
    [HideInInspector] public bool isStunFragment;
    [HideInInspector] public bool isFreezeFragment;

    [HideInInspector] public SkeletonAnimation freezeEffect;
    [HideInInspector] public SkeletonAnimation poisonEffect;
    [HideInInspector] public SkeletonAnimation stunEffect;

    [HideInInspector] public SkeletonAnimation myAnim;

    [HideInInspector] public Pet_Info myPetinfo;

    [HideInInspector] public Pet_ControlEvent_Guild myPetEvent;

    /// <summary>
    /// Stays null if Awake returns early, so FixedUpdate then runs no effect checks.
    /// </summary>
    private Action AbnormalCondition;

    private void Awake()
    {
        ComponentsCaching();

        gameObject.transform.localScale = new Vector3(15.0f, 15.0f, 15.0f);
        gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;

        tempLayerName = string.Empty;

        // Both early returns skip remote-copy setup and leave AbnormalCondition unassigned.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            return;
        }

        if (!PhotonNetwork.connected)
        {
            return;
        }

        if (!photonView.isMine && GameInformation.SceneName == "Guild Wars2")
        {
            myPetEvent.enabled = false;
            transform.GetComponent<CapsuleCollider>().enabled = false;

            if (!transform.CompareTag("EnemyPlayer"))
            {
                tag = "EnemyPlayer";
            }

            EnemuData.g_enemuData.Add(gameObject);
        }

        // Fixed call order each frame is freeze, stun, then poison.
        AbnormalCondition = FreezeCheck;
        AbnormalCondition += StunCheck;
        AbnormalCondition += PoisonCheck;
    }

    private void ComponentsCaching()
    {
        myAnim = GetComponent<SkeletonAnimation>();

        myPetEvent = GetComponentInParent<Pet_ControlEvent_Guild>();

        myPetinfo = GetComponent<Pet_Info>();

        freezeEffect = transform.Find("FreezeEffect").GetComponent<SkeletonAnimation>();
        poisonEffect = transform.Find("PoisonEffect").GetComponent<SkeletonAnimation>();
        stunEffect = transform.Find("StunEffect").GetComponent<SkeletonAnimation>();
    }

    private void Start()
    {
        InitializePosition();
    }

    public void InitializePosition()
    {
        // Team1 entered from Lobby starts left and from Center starts right. Team2 is mirrored.
        // Center starts left from Team1 and right from Team2. Any other pairing leaves the
        // position as it is.
        if (GameInformation.channelToConnect.Equals(TestStaticData.Team1Channel))
        {
            if (GameInformation.prevToChannel.Equals("Lobby"))
            {
                gameObject.transform.position = TestStaticData.g_LeftStart;
            }

            else if (GameInformation.prevToChannel.Equals(TestStaticData.CenterChannel))
            {
                gameObject.transform.position = TestStaticData.g_RightStart;
            }
        }

        else if (GameInformation.channelToConnect.Equals(TestStaticData.Team2Channel))
        {
            if (GameInformation.prevToChannel.Equals("Lobby"))
            {
                gameObject.transform.position = TestStaticData.g_RightStart;
            }

            else if (GameInformation.prevToChannel.Equals(TestStaticData.CenterChannel))
            {
                gameObject.transform.position = TestStaticData.g_LeftStart;
            }
        }

        else if (GameInformation.channelToConnect.Equals(TestStaticData.CenterChannel))
        {
            if (GameInformation.prevToChannel.Equals(TestStaticData.Team1Channel))
            {
                gameObject.transform.position = TestStaticData.g_LeftStart;
            }

            else if (GameInformation.prevToChannel.Equals(TestStaticData.Team2Channel))
            {
                gameObject.transform.position = TestStaticData.g_RightStart;
            }
        }
    }

    private void FixedUpdate()
    {
        if (AbnormalCondition != null) AbnormalCondition();

        if (PhotonNetwork.connected)
        {
            // Only remote copies are moved here; the owner's position is whatever its own control
            // sets and streams.
            if (!photonView.isMine)
            {
                // tempLayerName still holds the empty string from Awake, so any non-empty
                // LayerName is cleared here and flags a one-time x snap.
                if (!tempLayerName.Equals(myPetEvent.LayerName))
                {
                    myPetEvent.LayerName = tempLayerName;
                    isChangePosition = true;
                }

                // More than 25 units sideways from the main camera: this branch moves x only, at
                // half speed, and leaves y and z alone.
                if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) > 25f)
                {
                    if (isChangePosition)
                    {
                        isChangePosition = false;
                        transform.localPosition = new Vector3(0f, transform.localPosition.y, transform.localPosition.z);
                    }

                    // A ±0.05 dead zone around the target x. Outside it, the target is 0.1 past
                    // realPosition.x. For example, x 3 and real x 1 give target 0.9, reached at
                    // petMovementSpeed/2 per step.
                    if (transform.localPosition.x < realPosition.x + 0.05f && transform.localPosition.x > realPosition.x - 0.05f)
                    {
                    }
                    else
                    {
                        if (transform.localPosition.x > realPosition.x)
                        {
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(realPosition.x - 0.1f, transform.localPosition.y, transform.localPosition.z), myPetEvent.petMovementSpeed / 2f);
                        }
                        else if (transform.localPosition.x < realPosition.x)
                        {
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(realPosition.x + 0.1f, transform.localPosition.y, transform.localPosition.z), myPetEvent.petMovementSpeed / 2f);
                        }
                    }

                    return;
                }

                // Within 0.4 of the target, the pet moves in small corrections. Inside ±0.1 it
                // stops on x. Otherwise it aims 0.1 toward the target at half speed, so one step
                // moves at most about 0.1. Each step also pulls y and z toward realPosition.
                if (transform.localPosition.x < realPosition.x + .4f && transform.localPosition.x > realPosition.x - .4f)
                {
                    if (transform.localPosition.x < realPosition.x + .1f && transform.localPosition.x > realPosition.x - .1f)
                    {

                    }
                    else
                    {
                        if (transform.localPosition.x > realPosition.x)
                        {
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x - .1f, realPosition.y, realPosition.z), myPetEvent.petMovementSpeed / 2f);
                        }
                        else
                        {
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x + .1f, realPosition.y, realPosition.z), myPetEvent.petMovementSpeed / 2f);
                        }
                    }
                }

                else
                {
                    // Farther than 0.4, the pet aims one unit toward realPosition.x and moves up
                    // to petMovementSpeed per step. For example, x 5, real x 2 and speed 0.3 give
                    // target x 4, with y and z taken from realPosition.
                    if (transform.localPosition.x > realPosition.x)
                    {
                        transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x - 1, realPosition.y, realPosition.z), myPetEvent.petMovementSpeed);
                    }
                    else
                    {
                        transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x + 1, realPosition.y, realPosition.z), myPetEvent.petMovementSpeed);
                    }
                }
            }
        }
    }

    public void FreezeCheck()
    {
        if (isFreezeFragment)
        {
            // Dying ends the freeze at once, even with time left.
            if (freezeDuration > 0.0f && myPetEvent.m_PetBehaviourEvent != Pet_ControlEvent_Guild.PetBehaviourEvent.Dying)
            {
                freezeEffect.gameObject.SetActive(true);
                freezeEffect.AnimationName = "freeze";

                // timeScale 0 pauses the pet's own animation while the effect overlay plays.
                myAnim.timeScale = 0.0f;
                freezeDuration -= Time.deltaTime;
            }
            else
            {
                isFreezeFragment = false;
                // Refilling the timer here lets the next hit just set the flag without also
                // setting a duration.
                freezeDuration = GameInformation.FreezeDuration;
                freezeEffect.AnimationName = null;
                freezeEffect.gameObject.SetActive(false);

                myAnim.timeScale = 1.0f;
            }
        }
    }

    public void StunCheck()
    {
        if (isStunFragment)
        {
            if (stunDuration > 0.0f && myPetEvent.m_PetBehaviourEvent != Pet_ControlEvent_Guild.PetBehaviourEvent.Dying)
            {
                stunEffect.gameObject.SetActive(true);
                stunEffect.AnimationName = "stun";

                // Same pause as freeze. Whichever check ends its effect sets timeScale back to 1.
                myAnim.timeScale = 0.0f;
                stunDuration -= Time.deltaTime;
            }
            else
            {
                isStunFragment = false;
                stunDuration = GameInformation.StunDuration;
                stunEffect.AnimationName = null;
                stunEffect.gameObject.SetActive(false);

                myAnim.timeScale = 1.0f;
            }
        }
    }

    /// <summary>
    /// Poison only shows its overlay and counts down; it never pauses the pet's animation.
    /// </summary>
    public void PoisonCheck()
    {
        if (isPoisonFragment)
        {
            if (poisonDuration > 0.0f && myPetEvent.m_PetBehaviourEvent != Pet_ControlEvent_Guild.PetBehaviourEvent.Dying)
            {
                poisonEffect.gameObject.SetActive(true);
                poisonEffect.AnimationName = "poison";

                poisonDuration -= Time.deltaTime;
            }
            else
            {
                isPoisonFragment = false;
                poisonDuration = GameInformation.PoisonDuration;
                poisonEffect.AnimationName = null;
                poisonEffect.gameObject.SetActive(false);
            }
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Same guards as Awake, so nothing is sent or read before the tutorial is done or while
        // offline.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
        {
            return;
        }

        if (!PhotonNetwork.connected)
        {
            return;
        }

        if (stream.isWriting)
        {
            // Owner sends one Vector3 per update. The reading side takes exactly one value back,
            // so both sides must keep this single-field order.
            stream.SendNext(transform.localPosition);
        }
        else
        {
            realPosition = (Vector3)stream.ReceiveNext();
        }
    }
}
