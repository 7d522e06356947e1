/*
 * Tracks and drives one companion pet. The pet holds tuning values, its current target, random
 * wander destinations, a skill cooldown and many hidden buff and debuff amounts and durations.
 * CheckPlayerController waits frame by frame for the player controller and caches it.
 * EnemyChecking drops a dead or off-camera target and picks a new one based on petTypeName.
 * RandomXAxis and RandomYAxis pick a point near the player once, then step toward it on each call
 * until arrival; the _Distance variants share that picked point. ChooseAttackNumber picks a basic
 * attack or the skill, and the skill is gated by a petUseSkill flag on
 * GeneratorParent.forestGenerator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public partial class Pet_ControlEvent : MonoBehaviour
{
    public PetBehaviourEvent petBehaviourEvent;

    public string OriginalName;
    public string InitialName;

    /// <summary>
    /// EnemyChecking compares this with the exact, case-sensitive strings "Fighter", "Assassin",
    /// "Tanker", "Archer", "Mage", "SupportBuff" and "SupportDeBuff". Any other value leaves the
    /// target search untouched.
    /// </summary>
    public string petTypeName;
    public int petEquippedIndex;
    /// <summary>
    /// The random wander methods treat 1 and 2 as one group and every other value as the other
    /// group. The two groups wander on opposite sides of the player, and which side is which
    /// depends on the player's FlipX.
    /// </summary>
    public int petPositionIndex;

    public float petDistanceToPlayer;
    public float tempPetDistanceToPlayer = 0;

    /// <summary>
    /// Sets the far edge of the random x wander range, measured from the player's parent x;
    /// petMinusMovementDistance pulls that edge back in. For example, with player x = 10, distance
    /// 5 and minus 1, the near side range starts at 11 and ends at 14, and the mirrored side runs
    /// from 9 to 6.
    /// </summary>
    public float petMovementDistance;
    public float petMinusMovementDistance;

    public float petAttack1Distance;
    public float petAttack2Distance;
    public float petSkillDistance;

    /// <summary>
    /// Passed straight to Vector3.MoveTowards as the step size, so it is the most distance covered
    /// in one call of RandomXAxis or RandomYAxis. It is not scaled by frame time here.
    /// </summary>
    public float petMovementSpeed;
    public float tmpPetMovementSpeed;
    public float petMovementSpeedTimeScale;

    [HideInInspector]
    public float petAttackSpeedTimeScale;
    /// <summary>
    /// Y-axis counterparts of petMovementDistance and petMinusMovementDistance. They are used only
    /// by RandomYAxis and RandomYAxis_Distance.
    /// </summary>
    [HideInInspector]
    public float petMovementDistanceY;
    [HideInInspector]
    public float petMinusMovementDistanceY;

    [SerializeField]
    private GameObject spawnPointMonsterText;

    [Header("Pet's Skeleton")]
    public SkeletonAnimation pet;
    public bool premiumCompanion;
    public SkeletonAnimation hitEffect;
    public GameObject hitEffect2Obj2;
    public GameObject farthestEnemy;
    public GameObject petType;

    [Header("Time Checker")]
    public float origSkillCooldown;
    /// <summary>
    /// A value of exactly 0f means the skill is ready. EnemyChecking (for support pets) and
    /// ChooseAttackNumber both gate on that equality.
    /// </summary>
    public float tempSkillCooldown;

    [SerializeField]
    private bool attack1Different, attack2Different, skillDifferent;
    [SerializeField]
    private float totalNumberAttack1, totalNumberAttack2, totalNumberSkill;
    [SerializeField]
    private List<float> frameForAttack1, frameForAttack2, frameForSkill;
    [SerializeField]
    private float frameForLastHitSkill;

    [Header("Is Instantiate Different?")]
    private readonly List<string> AirAttack = new List<string> { "Anura" };
    private readonly List<string> EndOfFrame = new List<string> { "Aegrus" };

    [Header("Randomize")]
    public int randomAttack;
    /// <summary>
    /// isRandomFlee and isRandomFleeY record that a wander destination has already been chosen.
    /// While a flag is true, the stored randomFlee or randomFleeY is reused instead of being rolled
    /// again.
    /// </summary>
    public bool isRandomStandby = false, isRandomFlee = false, isRandomStandbyY = false, isRandomFleeY = false;
    public float playerYAxis, destinationVectorX;
    /// <summary>
    /// randomCooldownFromStart must be at or below zero before ChooseAttackNumber allows the skill.
    /// yAxis and zAxis supply the y and z of the destination used by RandomXAxis.
    /// </summary>
    private float randomCooldownFromStart = 0f, randomFlee, randomFleeY, yAxis, zAxis;
    /// <summary>
    /// Set to 1 when a wander destination is reached.
    /// </summary>
    private int randomStandby, randomStandbyY;

    [Header("Back To Position Check")]
    public float speedTimer = 0.0f;
    public float randomSpeed;
    /// <summary>
    /// EnemyChecking clears isBackToPosition when a SupportBuff pet starts chasing a target.
    /// </summary>
    public bool isBackToPosition = false, isBackToPositionDone;

    [Header("Destination")]
    public GameObject closestEnemy;
    /// <summary>
    /// Current attack target. EnemyChecking keeps it only while its first child reports hp above
    /// zero and is visible from Camera.main.
    /// </summary>
    public GameObject targetEnemy;
    public GameObject targetEnemyForArcher;
    private string targetTag = string.Empty;

    [Header("Only For Important Pet:")]
    public bool disRegardSkill1;
    public bool hasSkill1, hasSkill2, willIgnoreBounce;
    public bool[] isPetWillBuffCompanion;
    public bool isPetWillBuffPlayer;

    [Header("Only For Buff Pet:")]
    public bool skillBuffIncludeItself;
    public bool skillBuffIncludeCompanion;
    public bool skillBuffIncludePlayer;
    public bool skillDebuff;

    public bool isBulletSkillFollowPosition;
    [Header("Only For AOE Skill and Summon Skill Pet")]
    public bool isSkillAOEOnAndOff;
    public bool isSkillBaseOnDistance;

    public float summonTime;
    public bool isSummon;
    public bool isTreantWillMove;

    public string LayerName;

    public float followSpeed;
    public int AreaDamageTimer = 0;

    private bool isFindingRangeToAttack = false;
    private bool isFindingRangeToAttackMoveRight;
    private bool isFindingRangeToAttackDone;

    public GameObject cutSceneAnimation;
    [SerializeField]
    private float cutsceneDelay;

    private bool isPlayerFlip;
    private float playerOrigPosition;

    public FindEnemyFor m_pFindEnemyFor;

    /// <summary>
    /// Refreshed from GeneratorParent.forestGenerator.AllEnemyPool at the start of every
    /// EnemyChecking call that finds a generator.
    /// </summary>
    private List<GameObject> EnemyPool;

    private readonly float TAKEDAMAGE__IMPULSE = 20.0f;
    private readonly float TAKEDAMAGE_TIME_CLOSECOMPANION = 0.05f;
    private readonly float TAKEDAMAGE_DISTANCE_CLOSECOMPANION = 0.3f;
    private readonly int TAKEDAMAGE_TIMES = 5;

    private bool isMyCompanion;

    private Pet_Info thisPetInfo;
    private Renderer thisPet_Renderer;
    private PhotonView thisPhotonView;
    private UnityEngine.UI.Image thisForegroundHP;

    public GameObject questionMark, exhaustMark;
    public SkeletonAnimation questionSkel, exhaustSkel;
    public float questionTimer;
    public bool isOnAttackTimer, isExhaust;

    private float timeForBackToPosition;

    private bool isPlayerMoveAndNoBt;

    /// <summary>
    /// Stays null until CheckPlayerController finds a controller.
    /// </summary>
    private PlayerController playerControlParent;

    private int cutAnimationCount;

    private GameObject[] cutSceneUIControl;

    private GameObject PetCutSceneCanvas;

    private ControllerScreen controllerScreen;

    private float treanOrigPosition;

    #region || [HideInVisible]- Original Condition Tempering ||

    #region || - - - - - PetInfo - - - - - ||
    [HideInInspector]
    public float[] tempPetAdditionalAttackToCompanion;
    [HideInInspector]
    public float[] tempPetAdditionalDefToCompanion;
    [HideInInspector]
    public float[] tempPetAdditionalCritRateToCompanion;
    [HideInInspector]
    public float[] tempPetAdditionalCritDamageToCompanion;
    [HideInInspector]
    public float[] tempPetAdditionalReturnDamageToCompanion;
    [HideInInspector]
    public float[] tempPetAdditionalMovementSpeedToCompanion;
    [HideInInspector]
    public float[] tempPetAdditionalAttackSpeedToCompanion;
    #endregion

    #region || - - - - - PetBehaviourEvent - - - - - ||
    #region || ~> Additional to Player ~ ||
    #region || [NOT APPLICABLE FOR BUFFING][NOT APPLICABLE FOR DEBUFFING][NOT APPLICABLE FOR BUFFING][NOT APPLICABLE FOR DEBUFFING] ~ ||
    [HideInInspector]
    public float PetHpRequiredToPlayer;
    [HideInInspector]
    public float PetHpRegenRequiredToPlayer;
    [HideInInspector]
    public float PetMpRequiredToPlayer;
    [HideInInspector]
    public float PetMpRegenRequiredToPlayer;
    #endregion

    #region || [NOT APPLICABLE FOR BUFFING][NOT APPLICABLE FOR DEBUFFING][APPLICABLE FOR BUFFING][APPLICABLE FOR DEBUFFING] - [DURATION] ~ ||
    [HideInInspector]
    public float PetAdditionalHpRegenToPlayer;
    [HideInInspector]
    public float PetAdditionalMpRegenToPlayer;
    [HideInInspector]
    public float PetAdditionalAttackDamageToPlayer;
    [HideInInspector]
    public float PetAdditionalAttackSpeedToPlayer;
    [HideInInspector]
    public float PetAdditionalCritDamageToPlayer;
    [HideInInspector]
    public float PetAdditionalCritRateToPlayer;
    [HideInInspector]
    public float PetAdditionalSkillBonusDamageToPlayer;
    [HideInInspector]
    public float PetAdditionalHitRateToPlayer;
    [HideInInspector]
    public float PetAdditionalDefToPlayer;
    [HideInInspector]
    public float PetAdditionalDodgeRateToPlayer;
    [HideInInspector]
    public float PetAdditionalArmorPointsToPlayer;
    [HideInInspector]
    public float PetAdditionalReturnDamageToPlayer;
    [HideInInspector]
    public float PetAdditionalPoisonToPlayer;
    [HideInInspector]
    public float PetAdditionalStunToPlayer;
    [HideInInspector]
    public float PetAdditionalFreezeToPlayer;
    [HideInInspector]
    public float PetAdditionalAbsorbDamageToPlayer;
    #endregion
    
    #region || [APPLICABLE FOR BUFFING][APPLICABLE FOR DEBUFFING][APPLICABLE FOR BUFFING][NOT APPLICABLE FOR DEBUFFING] ~ ||
    [HideInInspector]
    public float PetAdditionalHpToPlayer;
    [HideInInspector]
    public float PetAdditionalMpToPlayer;
    #endregion
    #endregion

    #region || ~> Additional to Companion ~ ||
    #region || [APPLICABLE FOR BUFFING][APPLICABLE FOR DEBUFFING] - [DURATION] ~ ||
    [HideInInspector]
    public float PetAdditionalHpToCompanion;
    [HideInInspector]
    public float PetAdditionalAttackToCompanion;
    [HideInInspector]
    public float PetAdditionalDefToCompanion;
    [HideInInspector]
    public float PetAdditionalCritRateToCompanion;
    [HideInInspector]
    public float PetAdditionalCritDamageToCompanion;
    [HideInInspector]
    public float PetAdditionalReturnDamageToCompanion;
    [HideInInspector]
    public float PetAdditionalMovementSpeedToCompanion;
    [HideInInspector]
    public float PetAdditionalAttackSpeedToCompanion;
    #endregion

    #region || Subtract for Enemy
    [HideInInspector]
    public float PetSubtractHpToEnemy;
    [HideInInspector]
    public float PetSubtractAttackToEnemy;
    [HideInInspector]
    public float PetSubtractDefToEnemy;
    [HideInInspector]
    public float PetSubtractCritRateToEnemy;
    [HideInInspector]
    public float PetSubtractCritDamageToEnemy;
    [HideInInspector]
    public float PetSubtractMovementSpeedToEnemy;
    [HideInInspector]
    public float PetSubtractAttackSpeedToEnemy;
    #endregion
    #endregion

    #region || -> To Player: Buffing /w Duration || 
    [HideInInspector]
    public float PetAdditionalHpRegenToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalMpRegenToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalAttackDamageToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalAttackSpeedToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalCritDamageToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalCritRateToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalSkillBonusDamageToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalHitRateToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalDefToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalDodgeRateToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalArmorPointsToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalReturnDamageToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalPoisonToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalStunToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalFreezeToPlayerDuration;
    [HideInInspector]
    public float PetAdditionalAbsorbDamageToPlayerDuration;
    #endregion

    #region || -> To Companion: Buffing /w Duration || 
    [HideInInspector]
    public float PetAdditionalHpToCompanionDuration;
    [HideInInspector]
    public float PetAdditionalAttackToCompanionDuration;
    [HideInInspector]
    public float PetAdditionalDefToCompanionDuration;
    [HideInInspector]
    public float PetAdditionalCritRateToCompanionDuration;
    [HideInInspector]
    public float PetAdditionalCritDamageToCompanionDuration;
    [HideInInspector]
    public float PetAdditionalMovementSpeedToCompanionDuration;
    [HideInInspector]
    public float PetAdditionalAttackSpeedToCompanionDuration;
    #endregion

    #region || -> To Enemy: Debuffing /w Duration || 
    [HideInInspector]
    public float PetSubtractHpToEnemyDuration;
    [HideInInspector]
    public float PetSubtractAttackToEnemyDuration;
    [HideInInspector]
    public float PetSubtractDefToEnemyDuration;
    [HideInInspector]
    public float PetSubtractCritRateToEnemyDuration;
    [HideInInspector]
    public float PetSubtractCritDamageToEnemyDuration;
    [HideInInspector]
    public float PetAdditionalReturnDamageToCompanionDuration;
    [HideInInspector]
    public float PetSubtractMovementSpeedToEnemyDuration;
    [HideInInspector]
    public float PetSubtractAttackSpeedToEnemyDuration;
    #endregion
    #endregion

    #region || - - - - - PetInfo Condition /w Duration - - - - - ||
    #region || Buffing ||
    [HideInInspector]
    public float[] tempPetAdditionalAttackToCompanionDuration;
    [HideInInspector]
    public float[] tempPetAdditionalDefToCompanionDuration;
    [HideInInspector]
    public float[] tempPetAdditionalCritRateToCompanionDuration;
    [HideInInspector]
    public float[] tempPetAdditionalCritDamageToCompanionDuration;
    [HideInInspector]
    public float[] tempPetAdditionalReturnDamageToCompanionDuration;
    [HideInInspector]
    public float[] tempPetAdditionalMovementSpeedToCompanionDuration;
    [HideInInspector]
    public float[] tempPetAdditionalAttackSpeedToCompanionDuration;
    #endregion
    #endregion

    #endregion

    /// <summary>
    /// Polls PlayerControllerParent.GetController() once per frame until it returns a non-null
    /// value, then casts that value to PlayerController and stores it. Each retry starts a new
    /// coroutine and waits on it, so one more waiting coroutine is nested for every frame the
    /// controller is absent; all of them finish in the frame the controller appears.
    /// </summary>
    private IEnumerator CheckPlayerController()
    {
        if (PlayerControllerParent.GetController() != null)
        {
            playerControlParent = PlayerControllerParent.GetController() as PlayerController;
            // Stops here so the recursive retry below never runs once the controller is cached.
            yield break;
        }
        yield return null;
        yield return StartCoroutine(CheckPlayerController());
    }

    #region || Enemy Checking ||
    /// <summary>
    /// Validates or replaces targetEnemy once per call and does nothing if no forest generator
    /// exists. The order matters. First it reads the current target's hp and visibility. Then it
    /// drops a dead or off-camera target. Then it asks a class-specific finder for a new one.
    /// Support pets then apply their own rules, which depend on whether the skill is ready.
    /// </summary>
    private void EnemyChecking()
    {
        // Defaults used when there is no target. Hp 0 and not visible both count as invalid.
        float enemyHp = 0;
        var statusForOnCam = false;

        if (GeneratorParent.forestGenerator == null)
            return;

        EnemyPool = GeneratorParent.forestGenerator.AllEnemyPool;

        if (targetEnemy != null)
        {
            // Expects the target's first child to carry both an EnemyInfo and a Renderer.
            // tempEnemyHp is read as the live hp.
            enemyHp = targetEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;

            statusForOnCam = targetEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
        }

        // Archer and Mage pets clear this flag on every check, whether or not they have a target.
        if (petTypeName.Equals("Archer") || petTypeName.Equals("Mage"))
        {
            isFindingRangeToAttack = false;
        }

        if (targetEnemy != null)
        {
            // A target is dropped when its hp is zero or below, or when it is not visible from the
            // main camera. This lets the block below choose a replacement within the same call.
            if (enemyHp <= 0 || !statusForOnCam)
            {
                targetEnemy = null;
            }
        }

        // Fighter, Assassin, Tanker, Archer and Mage each use their own finder. Support types and
        // unknown names get no new target from this block.
        if (targetEnemy == null)
        {
            if (petTypeName.Equals("Fighter"))
            {
                targetEnemy = FindEnemyForFighter();

            }
            else if (petTypeName.Equals("Assassin"))
            {
                targetEnemy = FindEnemyForAssassin();
            }
            else if (petTypeName.Equals("Tanker"))
            {
                targetEnemy = FindEnemyForTanker();
            }

            else if (petTypeName.Equals("Archer") || petTypeName.Equals("Mage"))
            {
                targetEnemy = FindEnemyForArcherMage();
            }
        }

        // A SupportBuff pet only looks for a target while its skill is ready. In that case it
        // replaces whatever target it held with FindEnemyForSupport's choice, revalidates it, and
        // starts chasing at once.
        if (petTypeName.Equals("SupportBuff"))
        {
            if (tempSkillCooldown == 0f)
            {
                targetEnemy = FindEnemyForSupport();

                #region Optimizing: Checking for Near Enemy if the enemy has been Dead.

                if (targetEnemy != null)
                {
                    enemyHp = targetEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                    // The support finder's result gets the same hp and camera test as above,
                    // because it may return an enemy that is dead or off screen.
                    statusForOnCam = targetEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
                    if (enemyHp <= 0 || !statusForOnCam)
                    {
                        targetEnemy = null;
                    }
                }   
                #endregion

                // Only a valid target reaches ChaseTarget. Back-to-position is switched off first
                // so the pet moves toward the enemy instead of returning.
                if (targetEnemy != null)
                {
                    isBackToPosition = false;
                    ChaseTarget();
                }
            }
            else
            {
                if (targetEnemy != null)
                    if (targetEnemy.transform.GetChild(0).GetComponent<EnemyControlEvent>() != null)
                    {

                    }
                // While the skill is cooling down, a SupportBuff pet holds no target at all.
                targetEnemy = null;
            }
        }

        else if (petTypeName.Equals("SupportDeBuff"))
        {
            // A SupportDeBuff pet only refreshes its target while the skill is ready, and it
            // borrows the Fighter finder when it needs a new one. During cooldown it keeps
            // whatever target it already has.
            if (tempSkillCooldown == 0f)
            {
                #region Optimizing: Checking for Near Enemy if the enemy has been Dead.
                if (targetEnemy != null)
                {
                    // Uses the hp and visibility captured at the top of the method for the target
                    // held when the method was entered.
                    if (enemyHp <= 0 || !statusForOnCam)
                    {
                        targetEnemy = null;
                    }
                }
                #endregion

                if(targetEnemy == null)
                    targetEnemy = FindEnemyForFighter();
            }
        }
    }
    #endregion

    #region - - - - - PetMovement - - - - - ||
    /// <summary>
    /// Picks a random x near the player's parent once, then steps toward it by petMovementSpeed on
    /// each call. On arrival it resets, so the next call picks a new point. The player's FlipX
    /// decides which side each position group wanders to. For example, with FlipX true, player x
    /// 10, distance 5 and minus 1, positions 1 and 2 aim between 11 and 14, and the others aim
    /// between 9 and 6.
    /// </summary>
    private void RandomXAxis()
    {
        if (PlayerControllerParent.GetController().player.skeleton.FlipX)
        {
            if (!isRandomFlee)
            {
                var playerX = PlayerControllerParent.GetController().transform.parent.position.x;
                isRandomFlee = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    randomFlee = Random.Range(playerX + 1, playerX + petMovementDistance - petMinusMovementDistance);
                }
                else
                {
                    randomFlee = Random.Range(playerX - 1, playerX - petMovementDistance + petMinusMovementDistance);
                }
            }
            
            // Turns the pet toward the destination before moving.
            FaceToDestination(randomFlee);

            // Only x comes from the roll. y and z come from the stored yAxis and zAxis fields.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(randomFlee, yAxis, zAxis), petMovementSpeed);

            // Arrival is counted when x falls between randomFlee - 0.015 and randomFlee + 0.15.
            // The window is wider on the high side.
            if (transform.position.x >= randomFlee - 0.015f)
            {
                if (transform.position.x <= randomFlee + 0.15f)
                {
                    // Clearing the flag and randomFlee makes the next call roll a new destination.
                    // randomStandby is set to 1 and Idle is played through CompleteAnim.
                    isRandomFlee = false;
                    randomFlee = 0;
                    randomStandby = 1;
                    StartCoroutine(CompleteAnim("Idle", 1.0f));
                }
            }
        }
        else
        {
            if (!isRandomFlee)
            {
                var playerX = PlayerControllerParent.GetController().transform.parent.position.x;
                isRandomFlee = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    randomFlee = Random.Range(playerX - 1, playerX - petMovementDistance + petMinusMovementDistance);
                }
                else
                {
                    randomFlee = Random.Range(playerX + 1, playerX + petMovementDistance - petMinusMovementDistance);
                }
            }
            // The mirrored branch for a non-flipped player: positions 1 and 2 now go to the low-x
            // side. Movement and the arrival test are the same as above.
            FaceToDestination(randomFlee);

            transform.position = Vector3.MoveTowards(transform.position, new Vector3(randomFlee, yAxis, zAxis), petMovementSpeed);
            if (transform.position.x >= randomFlee - 0.015)
            {
                if (transform.position.x <= randomFlee + 0.15f)
                {
                    isRandomFlee = false;
                    randomFlee = 0;
                    randomStandby = 1;
                    StartCoroutine(CompleteAnim("Idle", 1.0f));
                }
            }
        }
    }

    /// <summary>
    /// Vertical wander, which only runs in the scene named "Guild Wars2". The direction group is
    /// chosen by comparing the player's own y with the pet's y, but the range is measured from the
    /// player's parent y. Only y changes while moving; x is kept.
    /// </summary>
    private void RandomYAxis()
    {
        if (GameInformation.SceneName != "Guild Wars2")
            return;

        if (PlayerControllerParent.GetController().transform.position.y > transform.position.y)
        {
            if (!isRandomFleeY)
            {
                isRandomFleeY = true;

                    // When the player is above the pet, positions 1 and 2 aim above the player's
                    // parent y and the others aim below it. The ranges mirror the x logic but use
                    // the Y distance fields.
                    if (petPositionIndex == 1 || petPositionIndex == 2)
                    {
                        var playerY = PlayerControllerParent.GetController().transform.parent.position.y;
                        randomFleeY = Random.Range(playerY + 1, playerY + petMovementDistanceY - petMinusMovementDistanceY);
                    }
                    else
                    {
                        var playerY = PlayerControllerParent.GetController().transform.parent.position.y;
                        randomFleeY = Random.Range(playerY - 1, playerY - petMovementDistanceY + petMinusMovementDistanceY);
                }
            }
            
            FaceToDestinationY(randomFleeY);

            // Keeps the current x and steps only in y, using the same per-call speed as the x
            // movement.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, randomFleeY, zAxis), petMovementSpeed);

            // Uses the same asymmetric arrival window as RandomXAxis. On arrival it resets so the
            // next call picks a new y, sets randomStandbyY to 1 and plays Idle.
            if (transform.position.y >= randomFleeY - 0.015)
            {
                if (transform.position.y <= randomFleeY + 0.15f)
                {
                    isRandomFleeY = false;
                    randomFleeY = 0;
                    randomStandbyY = 1;
                    StartCoroutine(CompleteAnim("Idle", 1.0f));
                }
            }
        }
        else
        {
            // When the player is at or below the pet, the groups swap: positions 1 and 2 aim below
            // the player's parent y and the others aim above it.
            if (!isRandomFleeY)
            {
                isRandomFleeY = true;

                    if (petPositionIndex == 1 || petPositionIndex == 2)
                    {
                        var playerY = PlayerControllerParent.GetController().transform.parent.position.y;

                        randomFleeY = Random.Range(playerY - 1, playerY - petMovementDistanceY + petMinusMovementDistanceY);
                    }
                    else
                    {
                        var playerY = PlayerControllerParent.GetController().transform.parent.position.y;
                        randomFleeY = Random.Range(playerY + 1, playerY + petMovementDistanceY - petMinusMovementDistanceY);
                }
            }
            
            FaceToDestinationY(randomFleeY);

            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, randomFleeY, zAxis), petMovementSpeed);
            if (transform.position.y >= randomFleeY - 0.015)
            {
                if (transform.position.y <= randomFleeY + 0.15f)
                {
                    isRandomFleeY = false;
                    randomFleeY = 0;
                    randomStandbyY = 1;
                    StartCoroutine(CompleteAnim("Idle", 1.0f));
                }
            }
        }
    }
    #endregion

    #region || - - - - - Random Function - - - - - ||
    /// <summary>
    /// Chooses the x wander destination with the same rules as RandomXAxis, but only returns it and
    /// never moves the pet. It shares isRandomFlee and randomFlee with RandomXAxis, so once either
    /// method rolls a point, both keep returning it until RandomXAxis reaches it and clears the
    /// flag.
    /// </summary>
    private float RandomXAxis_Distance()
    {
        if (PlayerControllerParent.GetController().player.skeleton.FlipX)
        {
            if (!isRandomFlee)
            {
                isRandomFlee = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    randomFlee = Random.Range(PlayerControllerParent.GetController().transform.parent.position.x + 1, PlayerControllerParent.GetController().transform.parent.position.x + petMovementDistance - petMinusMovementDistance);
                }
                else
                {
                    randomFlee = Random.Range(PlayerControllerParent.GetController().transform.parent.position.x - 1, PlayerControllerParent.GetController().transform.parent.position.x - petMovementDistance + petMinusMovementDistance);
                }
            }
            return randomFlee;
        }
        else
        {
            if (!isRandomFlee)
            {
                isRandomFlee = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    randomFlee = Random.Range(PlayerControllerParent.GetController().transform.parent.position.x - 1, PlayerControllerParent.GetController().transform.parent.position.x - petMovementDistance + petMinusMovementDistance);
                }
                else
                {
                    randomFlee = Random.Range(PlayerControllerParent.GetController().transform.parent.position.x + 1, PlayerControllerParent.GetController().transform.parent.position.x + petMovementDistance - petMinusMovementDistance);
                }
            }
            return randomFlee;
        }
    }
    /// <summary>
    /// Y counterpart of RandomXAxis_Distance. It shares isRandomFleeY and randomFleeY with
    /// RandomYAxis, and unlike RandomYAxis it has no scene check.
    /// </summary>
    private float RandomYAxis_Distance()
    {
        if (PlayerControllerParent.GetController().transform.position.y > transform.position.y)
        {
            if (!isRandomFleeY)
            {
                isRandomFleeY = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    randomFleeY = Random.Range(PlayerControllerParent.GetController().transform.parent.position.y + 1, PlayerControllerParent.GetController().transform.parent.position.y + petMovementDistanceY - petMinusMovementDistanceY);
                }
                else
                {
                    randomFleeY = Random.Range(PlayerControllerParent.GetController().transform.parent.position.y - 1, PlayerControllerParent.GetController().transform.parent.position.y - petMovementDistanceY + petMinusMovementDistanceY);
                }
            }
            return randomFleeY;
        }
        else
        {
            if (!isRandomFleeY)
            {
                isRandomFleeY = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    randomFleeY = Random.Range(PlayerControllerParent.GetController().transform.parent.position.y - 1, PlayerControllerParent.GetController().transform.parent.position.y - petMovementDistanceY + petMinusMovementDistanceY);
                }
                else
                {
                    randomFleeY = Random.Range(PlayerControllerParent.GetController().transform.parent.position.y + 1, PlayerControllerParent.GetController().transform.parent.position.y + petMovementDistanceY - petMinusMovementDistanceY);
                }
            }
            return randomFleeY;
        }
    } 
    #endregion

    /// <summary>
    /// Returns 3 for the skill or 1 or 2 for a basic attack. The skill needs a roll at or below
    /// 0.20 from a float range of 0.01 to 1.0, which is roughly one chance in five. It also needs
    /// the cooldown at exactly 0, no active summon, randomCooldownFromStart at or below zero, and
    /// the generator's petUseSkill flag clear.
    /// </summary>
    private int ChooseAttackNumber()
    {
        #region Random Attack Base on " PetName "
        float ableToUseSkill = Random.Range(0.01f, 1.0f);

        if(ableToUseSkill <= .20f && tempSkillCooldown == 0f && isSummon == false && randomCooldownFromStart <= 0 && GeneratorParent.forestGenerator.petUseSkill == false)
        {
            // Claims the shared flag, so any other caller that checks petUseSkill on the same
            // generator cannot pick its skill until the flag is cleared again.
            GeneratorParent.forestGenerator.petUseSkill = true;
            return 3;
        }
        else
        {
            // The integer overload of Random.Range excludes its maximum, so this yields only 1 or
            // 2.
            int result = Random.Range(1, 3);
            {
                return result;                
            }
        }
        #endregion
    }
    #region || Check Bool ||
    /// <summary>
    /// Returns true only when every element is true, and stops at the first false. An empty array
    /// returns true. A null array throws when the foreach begins.
    /// </summary>
    private bool CheckBool(bool[] _bool)
    {
        foreach(bool boolObj in _bool)
        {
            if (boolObj)
                continue;
            else
                return false;
        }
        return true;
    }
    #endregion

    #region || Chase Target ||

    /// <summary>
    /// Passes the attack number and target unchanged to ForestChaseEnemy. The parameter hides the
    /// targetEnemy field, so this method never reads the field itself.
    /// </summary>
    private void ChaseEnemy(int attackNumber, GameObject targetEnemy)
    {
        ForestChaseEnemy(attackNumber, targetEnemy);
    }
    #endregion
}
