/*
 * Drives a lobby pet that trails the player and mirrors its Spine animation to other Photon
 * clients. Only the owning client (or an offline game) runs the logic in FixedUpdate, while the
 * pet is visible and no skill is active. It walks to a random spot beside the player's parent,
 * then becomes Idle. Idle turns straight into Channeling, and the pet waits 2–8 seconds before
 * walking again. If the player moves 3 units or more from the recorded x, the pet enters
 * Channeling and WalkToPlayerDelay resumes walking after tempDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pet_LobbyControlEvent : MonoBehaviour
{
    public enum PetLobbyBehaviourEvent { WalkToPlayer, Flee, Idle, Channeling }
    public PetLobbyBehaviourEvent petLobbyBehaviourEvent = PetLobbyBehaviourEvent.WalkToPlayer;
    public Spine.Unity.SkeletonAnimation pet;
    public string InitialName;
    public float movementSpeed;
    /// <summary>
    /// Used as the Spine TimeScale only while the Walking animation plays.
    /// </summary>
    public float movementSpeedTimescale;


    [SerializeField] private int petItemID;
    public int PetItemID { get { return petItemID; } set { petItemID = value; } }
    private GameObject player;
    public GameObject petFollowGround, petFollowMidAir, petFollowAir;

    private float tempPosPlayer;
    /// <summary>
    /// Horizontal offset from the player's parent where the pet stops. A value of 0 means no offset
    /// is chosen yet, so a new random one is drawn.
    /// </summary>
    public float addPos;
    /// <summary>
    /// These two flags record which screen-edge case chose the current offset. The offset is
    /// redrawn once when the player first reaches that edge.
    /// </summary>
    public bool addPosLeft;
    public bool addPosRight;
    /// <summary>
    /// True while WalkToPlayerDelay is pending. It keeps the delay from being restarted and pauses
    /// the idle countdown.
    /// </summary>
    bool isReadyToChasePlayer;
    [SerializeField] private float tempSpeed;
    [SerializeField] private float tempDelay;

    float randomPosForFlee = 0f;
    /// <summary>
    /// timeForFlee holds the idle wait picked in the Idle state and tempTimeForFlee counts up
    /// toward it. A timeForFlee of 0 means no countdown is running.
    /// </summary>
    float timeForFlee = 0f;
    float tempTimeForFlee = 0f;
    float distanceForFlee = 0;
    public bool isSkill = false;

    void Start()
    {
        player = GameObject.FindWithTag("Player");

        if (player == null)
            return;

        // Reference x for the 3-unit check in FixedUpdate.
        tempPosPlayer = player.transform.position.x;

        // The owner sends its speed buffered, so clients that join later also receive it.
        if (PhotonNetwork.connected && this.GetComponent<PhotonView>() != null && this.GetComponent<PhotonView>().isMine)
            this.GetComponent<PhotonView>().RPC("PetMovementspeed", PhotonTargets.OthersBuffered, movementSpeed);
    }

    void FixedUpdate()
    {
        if (player == null)
            player = GameObject.FindWithTag("Player");

        if (player == null)
            return;

        // A hidden pet neither moves nor changes animation.
        if (!this.gameObject.GetComponent<MeshRenderer>().enabled)
            return;

        // Copies owned by other clients are left to network updates.
        if (PhotonNetwork.connected && this.GetComponent<PhotonView>() != null && !this.GetComponent<PhotonView>().isMine)
            return;

        if (this.isSkill == false)
        {

            // For example, with tempPosPlayer at 5 and the parent at 8.2, 5 + 3 <= 8.2 holds, so
            // the chase delay starts.
            if (tempPosPlayer + 3f <= player.transform.parent.position.x || tempPosPlayer - 3f >= player.transform.parent.position.x)
            {
                if (petLobbyBehaviourEvent != PetLobbyBehaviourEvent.WalkToPlayer)
                {

                    if (isReadyToChasePlayer == false)
                    {
                        isReadyToChasePlayer = true;
                        tempPosPlayer = player.transform.position.x;
                        petLobbyBehaviourEvent = PetLobbyBehaviourEvent.Channeling;
                        // This clears any running coroutine so that only one delay is pending.
                        // Zeroing timeForFlee drops any idle countdown in progress.
                        StopAllCoroutines();
                        timeForFlee = 0f;
                        StartCoroutine(WalkToPlayerDelay());
                    }
                }
            }
            else
            {
                if (isReadyToChasePlayer == false && petLobbyBehaviourEvent != PetLobbyBehaviourEvent.WalkToPlayer)
                {
                    if (petLobbyBehaviourEvent != PetLobbyBehaviourEvent.Flee)
                    {
                        // The countdown runs only after the Idle branch has set timeForFlee. For
                        // example, with a wait of 4, each step adds Time.deltaTime until the total
                        // reaches 4, and then walking resumes.
                        if (timeForFlee != 0f)
                        {
                            // if pet is not doing any idle animation
                            if (timeForFlee > tempTimeForFlee)
                            {
                                // in idle animation
                                tempTimeForFlee += Time.deltaTime;
                            }
                            else if (timeForFlee <= tempTimeForFlee)
                            {
                                // end idle animation time
                                timeForFlee = 0f;

                                petLobbyBehaviourEvent = PetLobbyBehaviourEvent.WalkToPlayer;
                            }
                        }
                    }
                }
            }

            if (petLobbyBehaviourEvent == PetLobbyBehaviourEvent.WalkToPlayer)
            {
                // Inside the bounds the offset may fall on either side of the player. At the left
                // edge it is always positive and at the right edge always negative, so the target
                // stays on the inner side.
                if (player.transform.parent.localPosition.x > PlayerControllerLobby.Min_X && player.transform.parent.localPosition.x < PlayerControllerLobby.Max_X)
                {
                    if (addPos == 0f)
                    {
                        // The range 2.1–8.5 keeps the pet at least 2.1 units from the player.
                        addPos = Random.Range(2.1f, 8.5f);
                        int rand = Random.Range(0, 2);

                        if (rand == 0)
                            addPos = addPos * -1;
                    }
                }
                else if (player.transform.parent.localPosition.x <= PlayerControllerLobby.Min_X)
                {
                    if (addPosLeft == false)
                    {
                        addPosLeft = true;
                        addPosRight = false;

                        addPos = 0f;
                    }

                    if (addPos == 0f)
                        addPos = Random.Range(2.1f, 8.5f);
                }
                else if (player.transform.parent.localPosition.x >= PlayerControllerLobby.Max_X)
                {
                    if (addPosRight == false)
                    {
                        addPosRight = true;
                        addPosLeft = false;

                        addPos = 0f;
                    }

                    if (addPos == 0f)
                    {
                        addPos = Random.Range(2.1f, 8.5f);
                        addPos = addPos * -1;
                    }
                }

                FaceToPlayer(player.transform.parent.position.x + addPos);

                // Arrival allows ±0.15. For example, with the parent at 10 and addPos at -3, the
                // pet stops anywhere from 6.85 to 7.15.
                if (transform.position.x >= player.transform.parent.position.x + addPos - 0.15f &&
                    transform.position.x <= player.transform.parent.position.x + addPos + 0.15f)
                {
                    // Clearing the offset and the edge flags forces a fresh draw on the next walk.
                    addPos = 0f;
                    addPosLeft = false;
                    addPosRight = false;

                    petLobbyBehaviourEvent = PetLobbyBehaviourEvent.Idle;
                    // The pet's stopping spot becomes the new reference for the 3-unit check.
                    tempPosPlayer = player.transform.position.x;

                    FaceToPlayer(player.transform.position.x);
                }
                else
                {
                    // The animation is set and the RPC sent only when the pet is not already
                    // walking, which avoids a network message every step.
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Walking")
                    {
                        pet.state.SetAnimation(0, "Walking", true);

                        if (PhotonNetwork.connected && this.GetComponent<PhotonView>() != null)
                            this.GetComponent<PhotonView>().RPC("PetLobbyAnim", PhotonTargets.Others, true, "Walking", this.GetComponent<PhotonView>().viewID);
                    }

                    if (pet.AnimationName.Equals("Walking"))
                        pet.state.TimeScale = movementSpeedTimescale;

                    // movementSpeed is the distance covered per physics step and is not scaled by
                    // time. Only x changes; y and z are kept.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(player.transform.parent.transform.position.x + addPos,
                        transform.position.y, transform.position.z), movementSpeed);
                }
            }
            else if (petLobbyBehaviourEvent == PetLobbyBehaviourEvent.Idle)
            {
                // Idle lasts a single step. It switches at once to Channeling, and the wait drawn
                // below is counted down by the block near the top of this method.
                petLobbyBehaviourEvent = PetLobbyBehaviourEvent.Channeling;

                if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Idle")
                {
                    pet.state.SetAnimation(0, "Idle", true);

                    if (PhotonNetwork.connected && this.GetComponent<PhotonView>() != null)
                        this.GetComponent<PhotonView>().RPC("PetLobbyAnim", PhotonTargets.Others, true, "Idle", this.GetComponent<PhotonView>().viewID);

                    pet.state.TimeScale = 1f;
                }

                tempTimeForFlee = 0f;
                timeForFlee = Random.Range(2f, 8f);
            }
        }
    }

    /// <summary>
    /// Waits tempDelay seconds, then resumes walking and clears the flag so a later move by the
    /// player can trigger a new delay.
    /// </summary>
    IEnumerator WalkToPlayerDelay()
    {
        yield return new WaitForSeconds(tempDelay);


        petLobbyBehaviourEvent = PetLobbyBehaviourEvent.WalkToPlayer;
        isReadyToChasePlayer = false;
    }

    /// <summary>
    /// Waits for the named animation's duration, taken from the skeleton data, then returns the pet
    /// to Idle.
    /// </summary>
    IEnumerator CompleteAnim(string DoneAnim)
    {
        yield return new WaitForSeconds(GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration);

        petLobbyBehaviourEvent = PetLobbyBehaviourEvent.Idle;
    }

    /// <summary>
    /// FlipX becomes true when the target lies to the right and false when it lies to the left. An
    /// equal x leaves the facing unchanged.
    /// </summary>
    void FaceToPlayer(float pos)
    {
        // FACE TO PLAYER
        if (transform.position.x > pos)
            GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = false;
        else if (transform.position.x < pos)
            GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = true;
    }
}
