/*
 * Abstract Unity component that holds the shared state of a player character animated with Spine
 * and moved by a CharacterController. The state covers the combo step, jump and movement tuning,
 * camera-follow flags, per-slot pet bonuses with their durations, auto-play timers and the list of
 * enemies in view. Apart from empty virtual hooks it has no behaviour of its own. Subclasses must
 * implement SetAttack and may override the attack-press, enemy-search, armor and special-combo
 * hooks. They work on these public and protected fields directly, so no call order is enforced
 * here.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Because the class is abstract it cannot be added to a GameObject by itself, only through a
/// subclass that supplies SetAttack.
/// </summary>
public abstract class PhotonControl : MonoBehaviour
{
    #region Enumerator

    /// <summary>
    /// The combo steps take the default values 0 to 4 in declaration order, and Clear comes after
    /// the four attack steps.
    /// </summary>
    public enum PlayerAttackCombo
    {
        FirstAttack,
        SecondAttack,
        ThirdAttack,
        FourthdAttack,
        Clear,
    }

    #endregion

    #region Variable

    /// <summary>
    /// Nothing assigns this field here, so it starts at the enum default FirstAttack (0) until a
    /// subclass changes it.
    /// </summary>
    public PlayerAttackCombo playerAttackCombo;
    public string CharacterType;

    /** Code Position on Static VS Dynamic Character */
    public List<SkeletonDataAsset> skelData = new List<SkeletonDataAsset>();

    public bool originalFlipX = false;

    /** General **/
    public SkeletonAnimation player;

    protected ControllerScreen controllerScreen;

    public VCDPadBase dpadController;
    public CharacterController controller;
    public float playerHp;

    /* Costumer */
    public string CostumPart1;
    public string CostumPart2;
    /* End Costume */

    /* Movement */
    public float gravity;
    public float jumpSpeed1;
    public float jumpSpeed2;
    public float totalJump;
    public bool isPressJump = false;
    public bool isJump = false;
    public bool isPlayerCanMoveLeft = true;
    public bool isPlayerCanMoveRight = true;
    /// <summary>
    /// Starts at 0.05. This class never reads it; only subclass code gives it meaning.
    /// </summary>
    protected float delayJump = 0.05f;

    public Vector3 movement = Vector3.zero;
    protected float tempPlayerPosY = 0;

    public bool isHit3 = false;
    /* End Movement */

    //Boss Area
    public bool isMapLock;

    protected bool isGuardAlreadyPress;
    public bool isGuardCompleteAnim;

    /** Temporary Additional Stats **/
    public float[] tempPetAdditionalHpRegenToPlayer = new float[4];
    /// <summary>
    /// Each bonus array below has four slots, all starting at 0. The matching Duration arrays also
    /// have four slots, so one index is valid across a value array and its duration array.
    /// </summary>
    public float[] tempPetAdditionalMpToPlayer = new float[4];
    public float[] tempPetAdditionalMpRegenToPlayer = new float[4];
    public float[] tempPetAdditionalAttackDamageToPlayer = new float[4];
    public float[] tempPetAdditionalAttackSpeedToPlayer = new float[4];
    public float[] tempPetAdditionalCritDamageToPlayer = new float[4];
    public float[] tempPetAdditionalCritRateToPlayer = new float[4];
    public float[] tempPetAdditionalSkillBonusDamageToPlayer = new float[4];
    public float[] tempPetAdditionalHitRateToPlayer = new float[4];
    public float[] tempPetAdditionalDefToPlayer = new float[4];
    public float[] tempPetAdditionalDodgeRateToPlayer = new float[4];
    public float[] tempPetAdditionalArmorPointsToPlayer = new float[4];
    public float[] tempPetAdditionalReturnDamageToPlayer = new float[4];

    public float[] tempPetAdditionalPoisonToPlayer = new float[4];
    public float[] tempPetAdditionalStunToPlayer = new float[4];
    public float[] tempPetAdditionalFreezeToPlayer = new float[4];

    /// <summary>
    /// The durations are kept apart from the values, so code that expires a bonus must clear both
    /// arrays at the same index.
    /// </summary>
    public float[] tempPetAdditionalHpRegenToPlayerDuration = new float[4];
    public float[] tempPetAdditionalMpRegenToPlayerDuration = new float[4];
    public float[] tempPetAdditionalAttackDamageToPlayerDuration = new float[4];
    public float[] tempPetAdditionalAttackSpeedToPlayerDuration = new float[4];
    public float[] tempPetAdditionalCritDamageToPlayerDuration = new float[4];
    public float[] tempPetAdditionalCritRateToPlayerDuration = new float[4];
    public float[] tempPetAdditionalSkillBonusDamageToPlayerDuration = new float[4];
    public float[] tempPetAdditionalHitRateToPlayerDuration = new float[4];
    public float[] tempPetAdditionalDefToPlayerDuration = new float[4];
    public float[] tempPetAdditionalDodgeRateToPlayerDuration = new float[4];
    public float[] tempPetAdditionalArmorPointsToPlayerDuration = new float[4];
    public float[] tempPetAdditionalReturnDamageToPlayerDuration = new float[4];

    public float[] tempPetAdditionalPoisonToPlayerDuration = new float[4];
    public float[] tempPetAdditionalStunToPlayerDuration = new float[4];
    public float[] tempPetAdditionalFreezeToPlayerDuration = new float[4];

    public Vector3 velocity;

    public float nowPositionX;
    public float nowPositionY;
    public float nowPositionZ;

    public float groundAttactResetTimer = 0;

    public GameObject chargeObject;

    /* Camera */
    public GameObject cameraParent = null;
    public Vector2 cameraParentOrigPos = Vector2.zero;
    protected bool CameraParentSetToNull = false;
    /// <summary>
    /// SerializeField lets these protected flags be set in the Inspector and saved with the object
    /// while staying hidden from unrelated scripts.
    /// </summary>
    [SerializeField] protected bool isCameraFollowPlayer;
    [SerializeField] protected bool isCanMoveCameraParent;
    [SerializeField] protected bool isCanMoveCameraParentWhileNotPress;
    [SerializeField] protected bool isCameraRightNotMove;
    [SerializeField] protected bool isCameraLeftNotMove;
    [SerializeField] protected bool isCanMoveCameraParentAir;
    [SerializeField] protected bool isCanMoveCameraParentAir2;
    [SerializeField] protected bool isCameraNotMoveAir;
    /** End Camera **/

    /* Enemy */
    //List for all enemys that appear in Camera (visible in Camera)
    public List<GameObject> allEnemyInField = new List<GameObject>();

    protected GameObject closestEnemyToPlayer = null;

    [SerializeField] protected GameObject playerIcon;

    /* AUTO PLAY */
    public bool isReadyAttackAutoPlay;

    public List<GameObject> enemySetTimeScaleForSkill;

    public bool isGuideTutorialOpen;

    /// <summary>
    /// Unlike the arrays above, the absorb bonus is a single value and duration, starting at 0 with
    /// no companion set.
    /// </summary>
    public float tempPetAdditionalAbsorbDamageToPlayer = 0;
    public GameObject absorbDamageCompanion = null;
    public float tempPetAdditionalAbsorbDamageToPlayerDuration = 0;
    public bool isHitPassed = false;
    public float origPosX = 0;
    public int playerTeamTotal = 0;

    public bool randomToAttackAgainAutoPlay = false;

    protected bool idleAutoPlay;

    protected float randomValueAttackAutoPlay;
    protected float randomAttackTimerAutoPlay;

    #endregion

    #region UnityEngine

    /// <summary>
    /// The base body is empty, so nothing is found here unless a subclass overrides this method.
    /// </summary>
    public virtual void FindAllEnemySeenInCameraWhenAttack()
    {
    }

    /// <summary>
    /// The base coroutine ends on its first step and ignores both arguments, so StartCoroutine on
    /// an unoverridden subclass returns at once with no delay.
    /// </summary>
    public virtual IEnumerator SpecialCombo(float time, bool isPassed = false)
    {
        yield break;
    }

    #endregion

    #region Animations

    public string LayerName;
    /// <summary>
    /// Starts as an empty string rather than null, so string operations on it work before any sound
    /// name is assigned.
    /// </summary>
    protected string audioName = string.Empty;

    #endregion

    #region Equipment

    public SkeletonDataAsset tempSkelData;

    protected LobbyHUDScreen lobbyHUDScreen;

    public AtlasAsset ShirtAtlas, ShortAtlas, GlovestAtlas, BootsAtlas, SwordAtlas, HairAtlas, FaceAtlas;

    /// <summary>
    /// Empty here. Changing armor has an effect only when a subclass overrides this method.
    /// </summary>
    public virtual void ChangeArmor(int character)
    {
    }

    #endregion

    #region Skill

    public virtual void FindAllEnemySeenInCameraForSkill()
    {
    }

    #endregion

    #region Combo Attack

    public bool attack;
    public bool isAttackComboPlaying;
    public bool isBattling;
    public bool isStanding;

    /// <summary>
    /// Both attack counters start at 1 rather than 0.
    /// </summary>
    public int groundAttackCount = 1;
    public int airAttackCount = 1;

    #endregion

    #region StateMachine

    /// <summary>
    /// Both attack-press hooks are empty in the base, so a press does nothing unless a subclass
    /// overrides them. SetAttack, declared below, has no body and every concrete subclass must
    /// provide it.
    /// </summary>
    public virtual void AttackPressAir()
    {
    }

    public virtual void AttackPressGround()
    {
    }

    #endregion

    #region SetAttackCombo

    /** Set All Attack **/
    public abstract void SetAttack(float resettime, float timeScale, string BasicComboAnimationName, string AttackName);

    #endregion
}
