/*
 * Runs a companion pet's lifecycle and per-frame movement. Awake caches components, and only on
 * the owning client or when offline it allocates four-slot buff arrays and a start cooldown. Start
 * adapts distances for the "Guild Wars2" scene, sends the unscaled values to other clients and
 * creates the question and exhaust marks. Update keeps timers, follow speed, cut-scene freezing
 * and the back-to-slot delay, and writes flags that FixedUpdate reads. FixedUpdate moves the pet
 * according to petBehaviourEvent: following the running player, chasing a target, returning to its
 * slot, wandering, pacing to find attack range, or the treant skill move. The trigger callbacks
 * switch per-source buff flags as damage colliders enter and leave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class Pet_ControlEvent : MonoBehaviour {
    /// <summary>
    /// FixedUpdate branches on Clear (all movement) and Attack (support facing and treant move);
    /// Hit and Dying reach no branch in FixedUpdate.
    /// </summary>
    public enum PetBehaviourEvent {
        Attack,
        Hit,
        Dying,
        Clear
    }

    /// <summary>
    /// Builds both status marks as hidden children anchored at the stun effect. It must run before
    /// any Show/Hide method, because those dereference questionMark and exhaustMark; Start calls it
    /// before ShowExhaustMark.
    /// </summary>
    public void SetQuestionAndExhaustMark() {
        GameObject pos = transform.GetComponent<PhotonNetworkPetController>().stunEffect;

        ExceptionQuestionMarkPos(pos);

        questionMark = Instantiate(
                AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                    "https://www.assets-host.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                    GameInformation.animationPrefabBundleVersion,
                    "QuestionMarkAnimation"),
                transform);

        exhaustMark = Instantiate(
                AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                    "https://www.assets-host.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                    GameInformation.animationPrefabBundleVersion,
                    "ExhaustMarkAnimation"),
                transform);

        questionMark.transform.SetParent(transform);
        exhaustMark.transform.SetParent(transform);

        questionMark.SetActive(false);
        exhaustMark.SetActive(false);

        // Marks start at the anchor's world position and are offset further down: the question
        // mark 0.2 up and the exhaust mark 0.5 up, both with z reduced by 0.5.
        questionMark.transform.position = pos.transform.position;
        exhaustMark.transform.position = pos.transform.position;

        // Small anchors get larger multipliers. With an anchor scale of 0.4 the question mark
        // becomes 0.8 by 0.84 and the exhaust mark 0.48 by 0.48. With an anchor scale of 1 they
        // become 1 by 1.1 and 1.5 by 1.5.
        if (pos.transform.localScale.x <= 0.5f || pos.transform.localScale.y <= 0.5f) {
            questionMark.transform.localScale = new Vector3(
                pos.transform.localScale.x * 2f,
                pos.transform.localScale.y * 2.1f,
                pos.transform.localScale.z * 1f);
            exhaustMark.transform.localScale = new Vector3(
                pos.transform.localScale.x * 1.2f,
                pos.transform.localScale.y * 1.2f,
                pos.transform.localScale.z * 1f);
        } else {
            questionMark.transform.localScale = new Vector3(
                pos.transform.localScale.x * 1f,
                pos.transform.localScale.y * 1.1f,
                pos.transform.localScale.z * 1f);
            exhaustMark.transform.localScale = new Vector3(
                pos.transform.localScale.x * 1.5f,
                pos.transform.localScale.y * 1.5f,
                pos.transform.localScale.z * 1f);
        }

        questionMark.transform.position = new Vector3(questionMark.transform.position.x,
            questionMark.transform.position.y + .2f, questionMark.transform.position.z - .5f);

        exhaustMark.transform.position = new Vector3(exhaustMark.transform.position.x,
            exhaustMark.transform.position.y + .5f, exhaustMark.transform.position.z - .5f);

        questionSkel = questionMark.transform.GetComponent<SkeletonAnimation>();
        exhaustSkel = exhaustMark.transform.GetComponent<SkeletonAnimation>();

        questionMark.transform.GetComponent<MeshRenderer>().sortingOrder = 0;
        exhaustMark.transform.GetComponent<MeshRenderer>().sortingOrder = 0;

        // Both marks loop a single named animation for as long as they stay active.
        questionSkel.loop = true;
        exhaustSkel.loop = true;

        questionSkel.AnimationName = "QuestionMark";
        exhaustSkel.AnimationName = "Exhausted";
    }

    /// <summary>
    /// The two marks never show together, because showing the question mark hides the exhaust mark
    /// first. The pose is reset only when the mark turns on, so repeated calls do not restart an
    /// animation that is already playing.
    /// </summary>
    public void ShowQuestionMark() {
        if (exhaustMark.activeSelf)
            HideExhaustMark();

        if (!questionMark.activeSelf) {
            questionSkel.Skeleton.SetToSetupPose();
            questionMark.SetActive(true);
        }
    }

    /// <summary>
    /// Each call schedules a hide 16 seconds later, even when the mark is already visible. Repeated
    /// calls therefore queue several hides, and the earliest one ends the display.
    /// </summary>
    public void ShowExhaustMark() {
        if (!exhaustMark.GetActive()) {
            exhaustSkel.Skeleton.SetToSetupPose();
            exhaustMark.SetActive(true);
        }

        Invoke("HideExhaustMark", 16f);
    }

    public void HideQuestionMark() {
        questionMark.SetActive(false);
    }

    public void HideExhaustMark() {
        exhaustMark.SetActive(false);
    }

    /// <summary>
    /// Returns the pool list itself, not a copy, so callers that change it change the pet's pool.
    /// </summary>
    public List<GameObject> GetEnemyPool() {
        return EnemyPool;
    }

    public void SetEnemyPool(List<GameObject> _EnemyPool) {
        EnemyPool = _EnemyPool;
    }

    public bool GetIsFindingRangeToAttack() {
        return isFindingRangeToAttack;
    }

    public void SetIsFindingRangeToAttack(bool _isFindingRangeToAttack) {
        isFindingRangeToAttack = _isFindingRangeToAttack;
    }

    public float GetTotalNumberAttack1() {
        return totalNumberAttack1;
    }

    public void SetTotalNumberAttack1(float _totalNumberAttack1) {
        totalNumberAttack1 = _totalNumberAttack1;
    }

    public float GetTotalNumberAttack2() {
        return totalNumberAttack2;
    }

    public void SetTotalNumberAttack2(float _totalNumberAttack2) {
        totalNumberAttack2 = _totalNumberAttack2;
    }

    public float GetTotalNumberSkill() {
        return totalNumberSkill;
    }

    public void SetTotalNumberSkill(float _totalNumberSkill) {
        totalNumberSkill = _totalNumberSkill;
    }

    /// <summary>
    /// Set in Awake to a whole number of seconds and counted down in Update until it is zero or
    /// below.
    /// </summary>
    public float GetRandomCooldownFromStart() {
        return randomCooldownFromStart;
    }

    public void SetRandomCooldownFromStart(float _randomCooldownFromStart) {
        randomCooldownFromStart = _randomCooldownFromStart;
    }

    public Action GetChaseTarget() {
        return ChaseTarget;
    }

    public GameObject GetFindClosetEnemy() {
        return FindClosestEnemy();
    }

    /// <summary>
    /// Components are cached here, before Start, so Start and the update loops can use them without
    /// looking them up again.
    /// </summary>
    void Awake() {
        thisPhotonView = GetComponent<PhotonView>();
        isMyCompanion = thisPhotonView.isMine;
        thisPetInfo = GetComponent<Pet_Info>();
        thisPet_Renderer = transform.GetComponent<Renderer>();
        thisForegroundHP = thisPetInfo.foregroundHp.GetComponent<Image>();

        petBehaviourEvent = PetBehaviourEvent.Clear;

        // The arrays exist only for a pet owned by this client or when no connection exists. On
        // remote copies isPetWillBuffCompanion stays null, and the trigger handlers test for that
        // before indexing. Each array has four slots, indexed by the equipped slot (0 to 3) of the
        // pet that grants the buff.
        if (!PhotonNetwork.connected || (PhotonNetwork.connected && isMyCompanion)) {
            tempPetAdditionalAttackToCompanion = new float[4];
            tempPetAdditionalDefToCompanion = new float[4];
            tempPetAdditionalCritRateToCompanion = new float[4];
            tempPetAdditionalCritDamageToCompanion = new float[4];
            tempPetAdditionalReturnDamageToCompanion = new float[4];
            tempPetAdditionalMovementSpeedToCompanion = new float[4];
            tempPetAdditionalAttackSpeedToCompanion = new float[4];

            tempPetAdditionalAttackToCompanionDuration = new float[4];
            tempPetAdditionalDefToCompanionDuration = new float[4];
            tempPetAdditionalCritRateToCompanionDuration = new float[4];
            tempPetAdditionalCritDamageToCompanionDuration = new float[4];
            tempPetAdditionalReturnDamageToCompanionDuration = new float[4];
            tempPetAdditionalMovementSpeedToCompanionDuration = new float[4];
            tempPetAdditionalAttackSpeedToCompanionDuration = new float[4];

            isPetWillBuffCompanion = new bool[4];

            // The integer overload excludes its maximum, so this yields 1 to 7 seconds.
            randomCooldownFromStart = Random.Range(1, 8);
        }
    }

    void Start() {
        // Enemies carry a different tag in the "Guild Wars2" scene, so the target tag is chosen
        // per scene.
        targetTag = GameInformation.SceneName != "Guild Wars2" ? "EnemyParent" : "EnemyPlayer";

        controllerScreen = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();

        // The working offset starts equal to the configured one. FixedUpdate later flips its sign
        // to match the player's facing.
        tempPetDistanceToPlayer = petDistanceToPlayer;

        // These values are captured before the scene scaling below, so the network message carries
        // the configured values and not the multiplied ones.
        var _tmpCasePetDistanceToPlayer = petDistanceToPlayer; // Guild Wars2
        var _tmpCaseTempPetDistanceToPlayer = tempPetDistanceToPlayer; // Guild Wars2
        var _tmpCasePetMovementDistance = petMovementDistance; // Guild Wars2
        var _tmpCasePetMinusMovementDistance = petMinusMovementDistance; // Guild Wars2
        var _tmpCasePetAttack1Distance = petAttack1Distance; // Guild Wars2
        var _tmpCasePetAttack2Distance = petAttack2Distance; // Guild Wars2
        var _tmpCasePetSkillDistance = petSkillDistance; // Guild Wars2
        var _tmpCasePetAdditionalAbsorbDamageToPlayerDuration =
            PetAdditionalAbsorbDamageToPlayerDuration; // Guild Wars2

        // The "Guild Wars2" scene uses a tenfold scale. Movement distances and speed are
        // multiplied by 10, but attack and skill ranges by only 5. For example, an attack range of
        // 1.5 becomes 7.5 and a movement distance of 2 becomes 20. The vertical wander distances
        // copy the scaled horizontal ones.
        if (GameInformation.SceneName == "Guild Wars2") {
            const float i = 10f;

            petDistanceToPlayer *= i;
            tempPetDistanceToPlayer *= i;
            petMovementDistance *= i;
            petMinusMovementDistance *= i;
            petAttack1Distance *= i * .5f;
            petAttack2Distance *= i * .5f;
            petSkillDistance *= i * .5f;
            petMovementSpeed *= i;
            petMovementDistanceY = petMovementDistance;
            petMinusMovementDistanceY = petMinusMovementDistance;
        }

        // Only the owning client sends this. OthersBuffered makes the server keep the call, so
        // clients that join later also receive it, and the viewID lets receivers find this pet.
        if (PhotonNetwork.connected && isMyCompanion) {
            GetComponent<PhotonView>().RPC(
                "InstantiatePetData",
                PhotonTargets.OthersBuffered,
                new object[] {
        _tmpCasePetDistanceToPlayer,
        _tmpCaseTempPetDistanceToPlayer,
        _tmpCasePetMovementDistance,
        _tmpCasePetMinusMovementDistance,
        _tmpCasePetAttack1Distance,
        _tmpCasePetAttack2Distance,
        _tmpCasePetSkillDistance,
        _tmpCasePetAdditionalAbsorbDamageToPlayerDuration,
        GetComponent<PhotonView>().viewID});
        }

        // Holds the base speed after any scene scaling. Update restores it whenever the player
        // stands or fights.
        tmpPetMovementSpeed = petMovementSpeed;

        // Grann starts with a reflection of 10, and Update keeps it from falling below that.
        if (OriginalName.Equals("Grann"))
            thisPetInfo.DamageReflection = 10f;

        followSpeed = .3f;

        if (isSummon)
            StartCoroutine(SummonTimer());

        // Depth and player height are cached from the player controller's parent. zAxis is
        // refreshed again at the end of every FixedUpdate.
        zAxis = PlayerControllerParent.GetController().transform.parent.position.z;
        playerYAxis = PlayerControllerParent.GetController().transform.parent.position.y;

        StartCoroutine(CheckPlayerController());

        // Must come before ShowExhaustMark below, which needs the marks to exist.
        SetQuestionAndExhaustMark();

        // Archers and mages placed in slot 1 or 2 begin exhausted.
        if (petTypeName.Equals("Archer") || petTypeName.Equals("Mage"))
            if (petPositionIndex == 1 || petPositionIndex == 2)
                isExhaust = true;

        if (isExhaust)
            ShowExhaustMark();

        // Initial step size for moving while following. Update rolls a new value every second.
        randomSpeed = Random.Range(0.1f, 0.3f);
    }

    void Update() {
        // CheckUpdates gates both loops, so nothing below runs until it passes.
        if (!CheckUpdates())
            return;

        // The countdown stops once it is zero or below, so it can end slightly negative; for
        // example, 0.01 minus a 0.016 frame leaves -0.006.
        if (randomCooldownFromStart > 0f)
            randomCooldownFromStart -= Time.deltaTime;

        if (OriginalName.Equals("Grann"))
            if (thisPetInfo.DamageReflection <= 10f)
                thisPetInfo.DamageReflection = 10f;

        // While the player walks outside battle, the pet's speed follows the player's speed times
        // followSpeed (0.3). A player speed of 10 gives 3. The flag set here selects the follow
        // branch in FixedUpdate.
        if (!playerControlParent.isStanding && !playerControlParent.isBattling) {
            petMovementSpeed = GameInformation.PlayerMovementSpeed * followSpeed;
            isPlayerMoveAndNoBt = true;
        } else {
            petMovementSpeed = tmpPetMovementSpeed;
            isPlayerMoveAndNoBt = false;
        }

        if (!playerControlParent.isBattling || !playerControlParent.isStanding) {
            isOnAttackTimer = false;
        }

        // Accumulates frame time and rolls a new randomSpeed between 0.1 and 0.3 about once per
        // second.
        speedTimer += Time.deltaTime;

        if (speedTimer >= 1f) {
            randomSpeed = Random.Range(0.1f, 0.3f);
            speedTimer = 0f;
        }

        // Outside the attack timer, a hide of the question mark is scheduled one second ahead on
        // every frame.
        if (!isOnAttackTimer) {
            Invoke("HideQuestionMark", 1f);
        }

        // While a pet cut scene is showing, every pet except the one whose name matches the first
        // child of the canvas has its skeleton frozen at time scale 0 and skips the rest of
        // Update. When the canvas is empty, a frozen pet is released.
        if (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0) {
            if (!GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).name.Equals(OriginalName)) {
                pet.timeScale = 0;
                return;
            }

            pet.timeScale = 1;
        } else if (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0 && pet.timeScale == 0)
            pet.timeScale = 1;

        // Each change to the player triggers a delayed return to slot: a facing flip waits 1
        // second, and a horizontal move waits 0.3 seconds. Each frame the player keeps moving
        // resets the wait, so the return starts only after the player has stood still for that
        // long. FixedUpdate then acts on isBackToPosition.
        if (PlayerControllerParent.GetController().player.skeleton.FlipX != isPlayerFlip) {
            isPlayerFlip = PlayerControllerParent.GetController().player.skeleton.FlipX;
            timeForBackToPosition = 1f;
            isBackToPositionDone = false;
        } else if (playerOrigPosition != PlayerControllerParent.GetController().player.transform.parent.position.x) {
            playerOrigPosition = PlayerControllerParent.GetController().player.transform.parent.position.x;
            timeForBackToPosition = .3f;
            isBackToPositionDone = false;
        } else {
            if (!isBackToPositionDone) {
                if (timeForBackToPosition > 0f) {
                    timeForBackToPosition -= Time.deltaTime;
                } else if (timeForBackToPosition < 0f) {
                    timeForBackToPosition = 0f;
                }

                if (timeForBackToPosition == 0f) {
                    isBackToPosition = true;
                    isBackToPositionDone = true;
                }
            }
        }

        // Keeps the cut-scene skeleton drawn at sorting order 3 while it is active.
        if (cutSceneAnimation != null)
            if (cutSceneAnimation.gameObject.GetActive())
                if (cutSceneAnimation.gameObject.GetComponentInChildren<SkeletonAnimation>().gameObject.GetComponent<MeshRenderer>().sortingOrder != 3)
                    cutSceneAnimation.gameObject.GetComponentInChildren<SkeletonAnimation>().gameObject.GetComponent<MeshRenderer>().sortingOrder = 3;
    }

    void FixedUpdate() {
        if (!CheckUpdates())
            return;

        // While the player battles and the pet has no target, the question-mark timer coroutine is
        // started by name on each fixed step.
        if (playerControlParent.isBattling && targetEnemy == null) {
            StartCoroutine("TimerForQuestionMark");
        } else {
            isOnAttackTimer = false;
        }

        if (petBehaviourEvent == PetBehaviourEvent.Clear) {
            // The player is running outside battle. The wander latches are cleared so that the
            // next idle phase rolls a new choice.
            if (isPlayerMoveAndNoBt) {
                isRandomStandby = false;
                isRandomFlee = false;
                isRandomFleeY = false;
                isRandomStandbyY = false;

                // The animation is set only when no track is playing or a different one is, so the
                // loop is not restarted every step. The change is mirrored to other clients
                // through the PetAnim RPC.
                if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {
                    pet.state.SetAnimation(0, "Running", true);

                    if (PhotonNetwork.connected)
                        thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running", thisPhotonView.viewID);
                }

                if (pet.AnimationName.Equals("Running"))
                    pet.state.TimeScale = petMovementSpeedTimeScale;


                // The run band is centred on PositionToDistance() with a half-width of
                // DistanceForRunning(). Both are called again for each value computed below.
                FaceToDestination(PositionToDistance() + DistanceForRunning());

                Vector3 _vectorX = new Vector3(PositionToDistance() + DistanceForRunning(), yAxis,
                    zAxis);
                Vector3 _vectorXMinus = new Vector3(PositionToDistance() - DistanceForRunning(),
                    yAxis, zAxis);

                float tmpPosX = PositionToDistance() + DistanceForRunning();
                float tmpPosXMinus = PositionToDistance() - DistanceForRunning();

                // Inside the band while the player is flipped, the pet heads for the band's upper
                // edge at randomSpeed per step.
                if (transform.position.x <= tmpPosX && transform.position.x >= tmpPosXMinus &&
                    playerControlParent.player.skeleton.FlipX) {
                    transform.position = Vector3.MoveTowards(transform.position, _vectorX, randomSpeed);
                } else if (transform.position.x >= tmpPosX && transform.position.x <= tmpPosXMinus &&
                           !playerControlParent.player.skeleton.FlipX) {
                    transform.position = Vector3.MoveTowards(transform.position, _vectorX, randomSpeed);
                } else {
                    // In the remaining cases the step is fixed at 0.3 and a random point inside
                    // the band is chosen. While the pet stays in this case, the point is chosen
                    // again on every step.
                    randomSpeed = 0.3f;
                    destinationVectorX = Random.Range(tmpPosXMinus, tmpPosX);
                    transform.position = Vector3.MoveTowards(transform.position,
                        new Vector3(destinationVectorX, yAxis, zAxis), randomSpeed);
                }
            } else {
                // From here the player is standing or battling.
                if (isTreantWillMove)
                    isTreantWillMove = false;

                EnemyChecking();

                if (!isFindingRangeToAttack)
                {
                    isFindingRangeToAttackDone = false;

                    // A chosen attack of 0 means none has been picked yet. The pick happens once
                    // and is reused while the value stays nonzero. SupportBuff pets never chase.
                    if (targetEnemy != null && !petTypeName.Equals("SupportBuff")) {
                        isBackToPosition = false;

                        if (randomAttack == 0)
                            randomAttack = ChooseAttackNumber();

                        ChaseEnemy(randomAttack, targetEnemy);
                    } else if (petTypeName.Equals("SupportBuff") && targetEnemy == null ||
                               !petTypeName.Equals("SupportBuff")) {
                        float tmpDisToPlayer =
                            PlayerControllerParent.GetController().player.transform.parent.position.x +
                            tempPetDistanceToPlayer;

                        // The pet returns to its slot when it is off camera or a return has been
                        // requested. Otherwise it wanders.
                        if (!thisPet_Renderer.IsVisibleFrom(Camera.main) || isBackToPosition ||
                            isPlayerMoveAndNoBt) {
                            isRandomStandby = false;
                            isRandomFlee = false;
                            isRandomFleeY = false;
                            isRandomStandbyY = false;

                            // Being off camera sets the return flag, so the return continues after
                            // the pet becomes visible again and stops only on arrival at the slot.
                            if (!thisPet_Renderer.IsVisibleFrom(Camera.main))
                                isBackToPosition = true;

                            FaceToDestination(tmpDisToPlayer);
                            FaceToDestinationY(tmpDisToPlayer * .5f);

                            if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {
                                pet.state.SetAnimation(0, "Running", true);

                                if (PhotonNetwork.connected)
                                    thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running",
                                        thisPhotonView.viewID);
                            }

                            if (pet.AnimationName.Equals("Running"))
                                pet.state.TimeScale = petMovementSpeedTimeScale;

                            // The slot sits on the side the player faces. With the player at x 10
                            // and a distance of 2, the slot is 12 when the player is flipped and 8
                            // when not.
                            if (PlayerControllerParent.GetController().player.skeleton.FlipX) {
                                tempPetDistanceToPlayer = petDistanceToPlayer;
                            } else {
                                tempPetDistanceToPlayer = petDistanceToPlayer * -1f;
                            }

                            tmpDisToPlayer =
                                PlayerControllerParent.GetController().player.transform.parent.position.x +
                                tempPetDistanceToPlayer;

                            // When more than 19.5 units from the player, the pet closes 1 unit per
                            // step instead of petMovementSpeed so it can catch up.
                            if (Mathf.Abs(transform.position.x -
                                          PlayerControllerParent.GetController().player.transform.parent.position.x) >
                                19.5f) {
                                transform.position =
                                    Vector3.MoveTowards(transform.position,
                                        new Vector3(tmpDisToPlayer, yAxis, zAxis), 1f);
                            } else {
                                transform.position =
                                    Vector3.MoveTowards(transform.position,
                                        new Vector3(tmpDisToPlayer, yAxis, zAxis), petMovementSpeed);
                            }

                            // Arrival within 0.15 of the slot ends the return.
                            if (transform.position.x >= tmpDisToPlayer - .15f &&
                                transform.position.x <= tmpDisToPlayer + .15f) {
                                isBackToPosition = false;
                            }
                        } else {
                            // The latch rolls the wander mode once per phase. The integer range
                            // gives 1 or 2: 1 means idle, 2 means move. The latch is cleared only
                            // when following or returning.
                            if (!isRandomStandby) {
                                isRandomStandby = true;
                                randomStandby = Random.Range(1, 3);

                                if (randomStandby == 1) {
                                    StartCoroutine(CompleteAnim("Idle", 1f));
                                }
                            }


                            if (randomStandby == 1) {
                                if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Idle") {
                                    pet.state.SetAnimation(0, "Idle", true);
                                    pet.state.TimeScale = 1f;

                                    if (PhotonNetwork.connected)
                                        thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Idle",
                                            thisPhotonView.viewID);
                                }
                            } else {
                                if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {
                                    pet.state.SetAnimation(0, "Running", true);

                                    if (PhotonNetwork.connected)
                                        thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running",
                                            thisPhotonView.viewID);
                                }

                                if (pet.AnimationName.Equals("Running"))
                                    pet.state.TimeScale = petMovementSpeedTimeScale;

                                // In "Guild Wars2" the pet wanders in two dimensions, with the
                                // target height clamped to the range -56 to 8.1.
                                if (GameInformation.SceneName == "Guild Wars2") {
                                    float tmpDouX = RandomXAxis_Distance();
                                    float tmpDouY = RandomYAxis_Distance();

                                    tmpDouY = Mathf.Max(tmpDouY, -56f);
                                    tmpDouY = Mathf.Min(tmpDouY, 8.1f);

                                    if (PlayerControllerParent.GetController().player.skeleton.FlipX) {
                                        FaceToDestination(tmpDouX);

                                        transform.position = Vector3.MoveTowards(transform.position,
                                            new Vector3(tmpDouX, tmpDouY, zAxis), petMovementSpeed);

                                        // On reaching the random point, the pet switches to idle
                                        // mode and plays the Idle completion.
                                        if (transform.position.x >= tmpDouX - .015 &&
                                            transform.position.x <= tmpDouX + .15f) {
                                            isRandomFlee = false;
                                            tmpDouX = 0;
                                            randomStandby = 1;
                                            StartCoroutine(CompleteAnim("Idle", 1f));
                                        }
                                    } else {
                                        FaceToDestination(tmpDouX);

                                        transform.position = Vector3.MoveTowards(transform.position,
                                            new Vector3(tmpDouX, tmpDouY, zAxis), petMovementSpeed);

                                        if (transform.position.x >= tmpDouX - .015 &&
                                            transform.position.x <= tmpDouX + .15f) {
                                            isRandomFlee = false;
                                            tmpDouX = 0;
                                            randomStandby = 1;
                                            StartCoroutine(CompleteAnim("Idle", 1f));
                                        }
                                    }
                                } else {
                                    // Other scenes use horizontal wandering only.
                                    RandomXAxis();
                                }
                            }
                        }
                    }
                } else {
                    // The finding-range mode paces back and forth in a band beside the player
                    // while playing Running.
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running") {
                        pet.state.SetAnimation(0, "Running", true);

                        if (PhotonNetwork.connected)
                            thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running",
                                thisPhotonView.viewID);
                    }

                    if (pet.AnimationName.Equals("Running"))
                        pet.state.TimeScale = petMovementSpeedTimeScale;

                    // The band is chosen by the player's facing and the pet's slot: flipped with
                    // slots 1 or 2, or unflipped with slots 3 or 4, uses the band from player x
                    // minus petMinusMovementDistance to that value plus petMovementDistance. With
                    // the player at 0, a minus distance of 3 and a movement distance of 4, the
                    // band is -3 to 1.
                    if (PlayerControllerParent.GetController().player.skeleton.FlipX &&
                        (petPositionIndex == 1 || petPositionIndex == 2) ||
                        !PlayerControllerParent.GetController().player.skeleton.FlipX &&
                        (petPositionIndex == 3 || petPositionIndex == 4)) {
                        // The direction is decided once per leg. In the example band, a pet at x
                        // -2 or less goes right and one at 0 or more goes left. Between these, the
                        // previous direction is kept.
                        if (!isFindingRangeToAttackDone) {
                            isFindingRangeToAttackDone = true;

                            if (PlayerControllerParent.GetController().player.transform.parent.position.x -
                                petMinusMovementDistance + 1f >= transform.position.x) {
                                isFindingRangeToAttackMoveRight = true;
                            }

                            if (PlayerControllerParent.GetController().player.transform.parent.position.x -
                                petMinusMovementDistance + petMovementDistance - 1f <=
                                transform.position.x) {
                                isFindingRangeToAttackMoveRight = false;
                            }
                        }

                        if (isFindingRangeToAttackMoveRight) {
                            FaceToDestination(PlayerControllerParent.GetController().player.transform
                                                  .parent.position.x -
                                              petMinusMovementDistance + petMovementDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(
                                PlayerControllerParent.GetController().player.transform.parent.position.x -
                                petMinusMovementDistance + petMovementDistance, yAxis, zAxis), petMovementSpeed);

                            if (transform.position.x >=
                                PlayerControllerParent.GetController().player.transform.parent.position.x -
                                petMinusMovementDistance + petMovementDistance - 0.05f) {
                                // Arriving within 0.05 of the end reopens the decision. The pet is
                                // then past the opposite threshold, so the next leg reverses
                                // direction.
                                isFindingRangeToAttackDone = false;
                            }
                        } else {
                            FaceToDestination(PlayerControllerParent.GetController().player.transform
                                                  .parent.position.x -
                                              petMinusMovementDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(
                                PlayerControllerParent.GetController().player.transform.parent.position.x -
                                petMinusMovementDistance, yAxis, zAxis), petMovementSpeed);

                            if (transform.position.x <=
                                PlayerControllerParent.GetController().player.transform.parent.position.x -
                                petMinusMovementDistance + 0.05f) {
                                isFindingRangeToAttackDone = false;
                            }
                        }
                    } else {
                        // The mirrored band runs from player x plus petMinusMovementDistance down
                        // to that value minus petMovementDistance. With the same numbers this is 3
                        // down to -1. A pet at 2 or more goes left, and one at 0 or less goes
                        // right.
                        if (!isFindingRangeToAttackDone) {
                            isFindingRangeToAttackDone = true;

                            if (PlayerControllerParent.GetController().player.transform.parent.position.x +
                                petMinusMovementDistance - 1f <= transform.position.x) {
                                isFindingRangeToAttackMoveRight = false;
                            }

                            if (PlayerControllerParent.GetController().player.transform.parent.position.x +
                                petMinusMovementDistance - petMovementDistance + 1f >= transform.position.x) {
                                isFindingRangeToAttackMoveRight = true;
                            }
                        }

                        if (isFindingRangeToAttackMoveRight) {
                            FaceToDestination(PlayerControllerParent.GetController().player.transform
                                                  .parent.position.x +
                                              petMinusMovementDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(
                                PlayerControllerParent.GetController().player.transform.parent.position.x +
                                petMinusMovementDistance, yAxis, zAxis), petMovementSpeed);

                            if (transform.position.x >=
                                PlayerControllerParent.GetController().player.transform.parent.position.x +
                                petMinusMovementDistance - 0.05f) {
                                isFindingRangeToAttackDone = false;
                            }
                        } else {
                            FaceToDestination(PlayerControllerParent.GetController().player.transform
                                                  .parent.position.x +
                                              petMinusMovementDistance - petMovementDistance);
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(
                                PlayerControllerParent.GetController().player.transform.parent.position.x +
                                petMinusMovementDistance - petMovementDistance, yAxis, zAxis), petMovementSpeed);

                            if (transform.position.x <=
                                PlayerControllerParent.GetController().player.transform.parent.position.x +
                                petMinusMovementDistance - petMovementDistance + 0.05f) {
                                isFindingRangeToAttackDone = false;
                            }
                        }
                    }
                }
            }
        } else if (petBehaviourEvent == PetBehaviourEvent.Attack) {
            // During an attack a SupportBuff pet keeps facing the player.
            if (petTypeName.Equals("SupportBuff"))
                FaceEnemy(PlayerControllerParent.GetController().player.transform.parent.gameObject);

            // The treant skill move steps 0.5 per fixed step toward the origin plus or minus 2.5
            // times the skill distance. It ends once the pet passes the origin plus or minus
            // (skill distance minus 0.2). With an origin of 0 and a skill distance of 2, the pet
            // heads for 5 and stops at x 1.8 or more.
            if (isTreantWillMove) {
                if (pet.skeleton.FlipX) {
                    transform.position =
                        Vector3.MoveTowards(transform.position,
                            new Vector3(treanOrigPosition + petSkillDistance * 2.5f, yAxis, zAxis), 0.5f);

                    if (transform.position.x >= treanOrigPosition + petSkillDistance - 0.2f)
                        isTreantWillMove = false;
                } else {
                    pet.skeleton.FlipX = false;
                    transform.position =
                        Vector3.MoveTowards(transform.position,
                            new Vector3(treanOrigPosition - petSkillDistance * 2.5f, yAxis, zAxis), 0.5f);

                    if (transform.position.x <= treanOrigPosition - petSkillDistance + 0.2f)
                        isTreantWillMove = false;
                }
            }
        }

        // Runs on every step that passes CheckUpdates, so the pet keeps the player's current
        // depth.
        zAxis = PlayerControllerParent.GetController().transform.parent.position.z;
    }

    /// <summary>
    /// A DamagePet collider is either an enemy bullet whose bullet carries PetDamage or a PetDamage
    /// object itself. Both paths lead to the pet that owns the effect. That source buffs this pet
    /// when it includes companions and sits in another slot, or includes itself and sits in the
    /// same slot. The flag for the source's slot is cleared before the call, so each source buffs
    /// this pet once per entry. Pets without the array (remote copies) are skipped.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        if (col.tag.Equals("DamagePet") && isPetWillBuffCompanion != null) {
            if (col.GetComponent<EnemyBulletDamage>() != null) {
                var mimicPetComp = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>();

                if (mimicPetComp.skillBuffIncludeCompanion && mimicPetComp.petEquippedIndex != petEquippedIndex ||
                    mimicPetComp.skillBuffIncludeItself && mimicPetComp.petEquippedIndex == petEquippedIndex) {
                    if (isPetWillBuffCompanion[mimicPetComp.petEquippedIndex]) {
                        isPetWillBuffCompanion[mimicPetComp.petEquippedIndex] = false;

                        mimicPetComp.CheckBuffForCompanion(gameObject);
                    }
                }
            } else {
                Pet_ControlEvent _mimicPetComp = col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>();

                if (_mimicPetComp.skillBuffIncludeCompanion && _mimicPetComp.petEquippedIndex != petEquippedIndex ||
                    _mimicPetComp.skillBuffIncludeItself && _mimicPetComp.petEquippedIndex == petEquippedIndex) {
                    if (isPetWillBuffCompanion[_mimicPetComp.petEquippedIndex]) {
                        isPetWillBuffCompanion[_mimicPetComp.petEquippedIndex] = false;

                        _mimicPetComp.CheckBuffForCompanion(gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// On leaving the collider, the flag is set again only when the source's skill is an on/off
    /// AOE, and the source is called again with the flag now true. For other skills the flag stays
    /// false after the first entry.
    /// </summary>
    void OnTriggerExit(Collider col) {
        if (col.tag.Equals("DamagePet") && isPetWillBuffCompanion != null) {
            if (col.GetComponent<EnemyBulletDamage>() != null) {
                var mimicPetComp = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>()
                    .ParentCompanion.GetComponent<Pet_ControlEvent>();

                if (mimicPetComp.skillBuffIncludeCompanion && mimicPetComp.petEquippedIndex != petEquippedIndex ||
                    mimicPetComp.skillBuffIncludeItself && mimicPetComp.petEquippedIndex == petEquippedIndex) {
                    if (mimicPetComp.isSkillAOEOnAndOff) {
                        isPetWillBuffCompanion[mimicPetComp.petEquippedIndex] = true;
                        mimicPetComp.CheckBuffForCompanion(gameObject);
                    }
                }
            } else {
                Pet_ControlEvent _mimicPetComp = col.GetComponent<PetDamage>().ParentCompanion
                    .GetComponent<Pet_ControlEvent>();

                if (_mimicPetComp.skillBuffIncludeCompanion &&
                    _mimicPetComp.petEquippedIndex != petEquippedIndex ||
                    _mimicPetComp.skillBuffIncludeItself && _mimicPetComp.petEquippedIndex == petEquippedIndex) {
                    if (_mimicPetComp.isSkillAOEOnAndOff) {
                        isPetWillBuffCompanion[_mimicPetComp.petEquippedIndex] = true;
                        _mimicPetComp.CheckBuffForCompanion(gameObject);
                    }
                }
            }
        }
    }
}
