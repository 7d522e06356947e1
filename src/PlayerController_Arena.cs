/*
 * Runs the locally owned arena fighter in a Photon match, and keeps remote copies in step by
 * sending RPCs through the parent PhotonView. Awake attaches the camera helper and zeroes the pet
 * buff slots. Start loads the skeleton, applies equipment and sends equipment and the first
 * animation to others; on remote copies it disables the component. Each frame, Update counts down
 * the combo reset timer and the pet buff durations, removing expired buffs from the
 * GameInformation totals. FixedUpdate turns joystick direction into controller.Move calls and
 * animation changes, while AttackPressGround and the ComboTimer coroutine run a four-step ground
 * combo that can chain back into itself.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Spine.Unity;

public class PlayerController_Arena : PhotonControl
{
    #region 변수

    /// <summary>
    /// Static handle to the locally owned instance, assigned in Start only when this client owns
    /// the parent PhotonView; Revive works through it rather than through this.
    /// </summary>
    public static PlayerController_Arena playerControllerArena;
    /// <summary>
    /// Camera helper that Awake attaches to this object; Start links it to cameraParent and the
    /// skeleton, and FixedUpdate calls Run on it every physics step.
    /// </summary>
    private Camera_PlayerController_Arena m_pCameraPlayerControllerArena;


    private float tmpColorValue;
    /// <summary>
    /// Reset to 0 on every combo step in AttackPressGround.
    /// </summary>
    private float fTimer;
    private int randRangeForShockwave;

    #endregion

    /// <summary>
    /// Combo step counter that AttackPressGround reads and advances; only the values 1 to 4 select
    /// a step, so any other value makes a press do nothing beyond stopping coroutines.
    /// </summary>
    public int GroundAttackCount
    {
        set
        {
            groundAttackCount = value;
        }
        get
        {
            return groundAttackCount;
        }
    }

    /// <summary>
    /// Horizontal step length per Move call, set in Start to 0.3 ×
    /// GameInformation.PlayerMovementSpeed; with a speed of 10, each Left or Right press moves 3
    /// units.
    /// </summary>
    private float movementSpeed;
    [SerializeField]
   
    private float chargeDistance;
    public float onBattleTimer;
    public float zAxis;
    public float onStandingTimer;

    public float ThrAttackTime = 19;

    /// <summary>
    /// Left null on remote copies, which return from FixedUpdate before any use of it.
    /// </summary>
    protected ControllerScreenArena controllerScreenArena;//배틀인터페이스를 연결받아 온다 

    #region CameraControl

    /// <summary>
    /// Unity calls this before Start, so the pet buff arrays exist before the first Update uses
    /// them.
    /// </summary>
    private void Awake()
    {
        // The camera helper is attached at runtime, so every player object gets its own instance
        // without editor setup.
        gameObject.AddComponent<Camera_PlayerController_Arena>();
        m_pCameraPlayerControllerArena = GetComponent<Camera_PlayerController_Arena>();

        #region 서버
        // Only the owning client tracks pet buffs; remote copies of this player skip the
        // allocation.
        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
        {
            // Each buff kind has four slots; Update's loop walks indices 0 to 3, so these arrays
            // must keep a length of 4 and stay paired by index with the matching Duration arrays.
            tempPetAdditionalHpRegenToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalMpToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalMpRegenToPlayer = new float[4] { 0f, 0f, 0f, 0f };

            tempPetAdditionalAttackDamageToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalAttackSpeedToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalCritDamageToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalCritRateToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalSkillBonusDamageToPlayer = new float[4] { 0f, 0f, 0f, 0f };

            tempPetAdditionalHitRateToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalDefToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalDodgeRateToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalArmorPointsToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalReturnDamageToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalPoisonToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalStunToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalFreezeToPlayer = new float[4] { 0f, 0f, 0f, 0f };
            // Absorb is a single value, not a per-slot array, and is paired with the scalar
            // duration that Update counts down.
            tempPetAdditionalAbsorbDamageToPlayer = 0f;
            absorbDamageCompanion = null;

            // A slot counts as active while its duration is above 0; Update subtracts the matching
            // value from the GameInformation total when the duration reaches 0 or below.
            tempPetAdditionalHpRegenToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalMpRegenToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };

            tempPetAdditionalAttackDamageToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalAttackSpeedToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalCritDamageToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalCritRateToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalSkillBonusDamageToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };

            tempPetAdditionalHitRateToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalDefToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalDodgeRateToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalArmorPointsToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalReturnDamageToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalPoisonToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalStunToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalFreezeToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };

        }
        #endregion
    }

    #endregion

    void Start()
    {
        // Clears tracked position and the battle and standing timers before the first frame.
        nowPositionX = 0.0f;
        nowPositionY = 0.0f;
        nowPositionZ = 0.0f;
        onBattleTimer = 0.0f;
        onStandingTimer = 0.0f;

        tmpColorValue = 0f;

        // A speed of 10 gives 3 units per horizontal Move call; the vertical presses use 0.1 of
        // the same speed instead.
        movementSpeed = GameInformation.PlayerMovementSpeed * 0.3f;

        chargeDistance = 0.3f;

        // Starts with the auto-play re-attack flag raised, the same state ComboTimer restores
        // after an unchained attack.
        randomToAttackAgainAutoPlay = true;

     

        // Only the owner copies its HP and costume parts and announces its equipment;
        // OthersBuffered keeps the RPC so players who join later also receive it.
        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
        {
            playerHp = GameInformation.CurHp;

            CostumPart1 = SkinMerge.CostumPart1;
            CostumPart2 = SkinMerge.CostumPart2;

            // The two RPCs differ only in the character index argument: 0 when CharacterPlayer is
            // 0, and 1 for any other value.
            if (GameInformation.CharacterPlayer == 0)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerSetEquipment", PhotonTargets.OthersBuffered, GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name,
                    GameInformation.GlovestAtlas.name, GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name, 0, transform.parent.GetComponent<PhotonView>().viewID);
            }

            else
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerSetEquipment", PhotonTargets.OthersBuffered, GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name,
                    GameInformation.GlovestAtlas.name, GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name, 1, transform.parent.GetComponent<PhotonView>().viewID);
            }
        }

        // player is the SkeletonAnimation on this same object, used by all later animation and
        // flip calls.
        player = this.GetComponent<SkeletonAnimation>();

        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
        {
            // The owner takes the battle screen from ArenaGenerator's panel controller;
            // FixedUpdate, combo timing and Revive all read and write its flags.
            controllerScreenArena = ArenaGenerator.arenaGenerator.panelController.GetComponent<ControllerScreenArena>();
            //초기화 카메라
            m_pCameraPlayerControllerArena.Link(cameraParent, this.player);
            m_pCameraPlayerControllerArena.Init();

            //flipX값 초기화
            originalFlipX = player.skeleton.FlipX;

            // The track is cleared to "empty" before the skeleton asset is swapped, so no
            // animation from the old data stays on track 0.
            player.state.SetAnimation(0, "empty", false);
            // skelData works as a cache keyed by asset name, so the asset bundle is read only the
            // first time this skeleton is needed.
            if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All))) == null)
            {
                tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton",
                    GameInformation.characterBundleVersion,
                    SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                // Instantiate appends "(Clone)" (7 characters) to the copy's name; cutting it
                // turns "Name(Clone)" back into "Name", so later Find calls that compare against
                // the skeleton string match.
                tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                skelData.Add(tempSkelData);
            }
            player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
            // Rebuilding the skeleton drops the applied equipment attachments, so ChangeArmor runs
            // right after, and the saved flip is written back so the facing survives the rebuild.
            player.Initialize(true);

            ChangeArmor(GameInformation.CharacterPlayer);

            player.skeleton.FlipX = originalFlipX;

            playerControllerArena = this;

        }


        // Every copy, owned or remote, starts in the looping battle idle at normal speed.
        player.AnimationName = "empty";
        player.state.SetAnimation(0, "[Battle] Idle1", true);
        player.state.TimeScale = 1f;
        player.timeScale = 1f;

        // Others see idle when the owner starts alive and the dying animation when CurHp is
        // already 0 or below; both are buffered for late joiners.
        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine && GameInformation.CurHp > 0)
        {
            transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.OthersBuffered,
                       true, "[Battle] Idle1", 1.0f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
        }
        else if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine && GameInformation.CurHp <= 0)
        {
            transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.OthersBuffered,
                       true, "[Battle] Dying", 1.0f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
        }

        // Remote copies are driven by RPCs, so disabling the component stops Unity from calling
        // Update and FixedUpdate on them.
        if (PhotonNetwork.connected && !transform.parent.GetComponent<PhotonView>().isMine)
        {
            this.enabled = false;
        }

        // Team sets the starting facing: Blue gets FlipX true, which RightPress also uses for
        // moving toward +x.
        if (transform.parent.GetComponent<PhotonView>().isMine == true)
        {
            player.skeleton.FlipX = ArenaStaticData.m_eTeam == eTeam.Blue ? true : false;
        }
    }

    #region 유니티

    private void Update()
    {
        if (PhotonNetwork.connected && !transform.parent.GetComponent<PhotonView>().isMine)
        {
            return;
        }

        // Runs before the death check so the combo counter keeps resetting even while dead.
        ComboResetTimer();

        // On death, every buff total is zeroed and every duration cleared; because no slot stays
        // above 0, the loop below cannot subtract an expired slot from a total that is already 0.
        if (GameInformation.CurHp <= 0)
        {
            GameInformation.PetAdditionalHpRegenToPlayer = 0f;
            GameInformation.PetAdditionalMpRegenToPlayer = 0f;
            GameInformation.PetAdditionalAttackDamageToPlayer = 0f;
            GameInformation.PetAdditionalAttackSpeedToPlayer = 0f;
            GameInformation.PetAdditionalCritDamageToPlayer = 0f;
            GameInformation.PetAdditionalCritRateToPlayer = 0f;
            GameInformation.PetAdditionalSkillBonusDamageToPlayer = 0f;
            GameInformation.PetAdditionalHitRateToPlayer = 0f;
            GameInformation.PetAdditionalDefToPlayer = 0f;
            GameInformation.PetAdditionalDodgeRateToPlayer = 0f;
            GameInformation.PetAdditionalArmorPointsToPlayer = 0f;
            GameInformation.PetAdditionalReturnDamageToPlayer = 0f;
            GameInformation.PetAdditionalPoisonToPlayer = 0f;
            GameInformation.PetAdditionalStunToPlayer = 0f;
            GameInformation.PetAdditionalFreezeToPlayer = 0f;
            tempPetAdditionalAbsorbDamageToPlayer = 0f;
            absorbDamageCompanion = null;

            tempPetAdditionalHpRegenToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalMpRegenToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };

            tempPetAdditionalAttackDamageToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalAttackSpeedToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalCritDamageToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalCritRateToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalSkillBonusDamageToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };

            tempPetAdditionalHitRateToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalDefToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalDodgeRateToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalArmorPointsToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalReturnDamageToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalPoisonToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalStunToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };
            tempPetAdditionalFreezeToPlayerDuration = new float[4] { 0f, 0f, 0f, 0f };

            tempPetAdditionalAbsorbDamageToPlayerDuration = 0f;
        }

        // Example: a slot holding +5 attack damage with 3 s duration loses Time.deltaTime each
        // frame; on the frame it reaches 0 or below, the GameInformation total drops by 5 and the
        // slot is zeroed. The leftover negative duration is not above 0, so the slot is not
        // processed again.
        for (int i = 0; i < 4; i++)
        {
            if (tempPetAdditionalHpRegenToPlayerDuration[i] > 0)
            {
                tempPetAdditionalHpRegenToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalHpRegenToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalHpRegenToPlayer -= tempPetAdditionalHpRegenToPlayer[i];
                    tempPetAdditionalHpRegenToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalMpRegenToPlayerDuration[i] > 0)
            {
                tempPetAdditionalMpRegenToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalMpRegenToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalMpRegenToPlayer -= tempPetAdditionalMpRegenToPlayer[i];
                    tempPetAdditionalMpRegenToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalAttackDamageToPlayerDuration[i] > 0)
            {
                tempPetAdditionalAttackDamageToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalAttackDamageToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalAttackDamageToPlayer -= tempPetAdditionalAttackDamageToPlayer[i];
                    tempPetAdditionalAttackDamageToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalAttackSpeedToPlayerDuration[i] > 0)
            {
                tempPetAdditionalAttackSpeedToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalAttackSpeedToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalAttackSpeedToPlayer -= tempPetAdditionalAttackSpeedToPlayer[i];
                    tempPetAdditionalAttackSpeedToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalCritDamageToPlayerDuration[i] > 0)
            {
                tempPetAdditionalCritDamageToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalCritDamageToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalCritDamageToPlayer -= tempPetAdditionalCritDamageToPlayer[i];
                    tempPetAdditionalCritDamageToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalCritRateToPlayerDuration[i] > 0)
            {
                tempPetAdditionalCritRateToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalCritRateToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalCritRateToPlayer -= tempPetAdditionalCritRateToPlayer[i];
                    tempPetAdditionalCritRateToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalSkillBonusDamageToPlayerDuration[i] > 0)
            {
                tempPetAdditionalSkillBonusDamageToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalSkillBonusDamageToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalSkillBonusDamageToPlayer -= tempPetAdditionalSkillBonusDamageToPlayer[i];
                    tempPetAdditionalSkillBonusDamageToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalHitRateToPlayerDuration[i] > 0)
            {
                tempPetAdditionalHitRateToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalHitRateToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalHitRateToPlayer -= tempPetAdditionalHitRateToPlayer[i];
                    tempPetAdditionalHitRateToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalDefToPlayerDuration[i] > 0)
            {
                tempPetAdditionalDefToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalDefToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalDefToPlayer -= tempPetAdditionalDefToPlayer[i];
                    tempPetAdditionalDefToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalDodgeRateToPlayerDuration[i] > 0)
            {
                tempPetAdditionalDodgeRateToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalDodgeRateToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalDodgeRateToPlayer -= tempPetAdditionalDodgeRateToPlayer[i];
                    tempPetAdditionalDodgeRateToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalArmorPointsToPlayerDuration[i] > 0)
            {
                tempPetAdditionalArmorPointsToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalArmorPointsToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalArmorPointsToPlayer -= tempPetAdditionalArmorPointsToPlayer[i];
                    tempPetAdditionalArmorPointsToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalReturnDamageToPlayerDuration[i] > 0)
            {
                tempPetAdditionalReturnDamageToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalReturnDamageToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalReturnDamageToPlayer -= tempPetAdditionalReturnDamageToPlayer[i];
                    tempPetAdditionalReturnDamageToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalPoisonToPlayerDuration[i] > 0)
            {
                tempPetAdditionalPoisonToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalPoisonToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalPoisonToPlayer -= tempPetAdditionalPoisonToPlayer[i];
                    tempPetAdditionalPoisonToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalStunToPlayerDuration[i] > 0)
            {
                tempPetAdditionalStunToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalStunToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalStunToPlayer -= tempPetAdditionalStunToPlayer[i];
                    tempPetAdditionalStunToPlayer[i] = 0f;
                }
            }

            if (tempPetAdditionalFreezeToPlayerDuration[i] > 0)
            {
                tempPetAdditionalFreezeToPlayerDuration[i] -= Time.deltaTime;

                if (tempPetAdditionalFreezeToPlayerDuration[i] <= 0f)
                {
                    GameInformation.PetAdditionalFreezeToPlayer -= tempPetAdditionalFreezeToPlayer[i];
                    tempPetAdditionalFreezeToPlayer[i] = 0f;
                }
            }
        }

        // The absorb buff expires as a whole: its value and the companion reference are cleared
        // together.
        if (tempPetAdditionalAbsorbDamageToPlayerDuration > 0)
        {
            tempPetAdditionalAbsorbDamageToPlayerDuration -= Time.deltaTime;

            if (tempPetAdditionalAbsorbDamageToPlayerDuration <= 0f)
            {
                tempPetAdditionalAbsorbDamageToPlayer = 0f;
                absorbDamageCompanion = null;
            }
        }
    }


    void FixedUpdate()
    {
        if (PhotonNetwork.connected && !transform.parent.GetComponent<PhotonView>().isMine)
        {
            return;
        }

        // While loading, animation time is frozen; later calls such as PressReady, NonPress or
        // SkeletonChange set TimeScale again.
        if (ArenaGenerator.arenaGenerator.isLoadingOn)
        {
            player.state.TimeScale = 0f;
        }

        // The d-pad is looked up by name on first use and then kept.
        if (dpadController == null)
        {
            dpadController = VCDPadBase.GetInstance("dpad");
        }

        // The SkeletonAnimation is switched back on whenever the behaviour state is anything other
        // than Idle.
        if (PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Idle &&
            GetComponent<SkeletonAnimation>().enabled == false)
        {
            GetComponent<SkeletonAnimation>().enabled = true;
        }

        m_pCameraPlayerControllerArena.Run();

        // Movement input is read when the screen exists and no skill is in use, or when a skill
        // allows attacking and the main camera sits at local x 0.
        if (controllerScreenArena != null && controllerScreenArena.IsUseSkill == false || (controllerScreenArena.IsSkillCanAttack == true && Camera.main.transform.localPosition.x == 0.0f))
        {
            // Joystick input is applied only when the behaviour state is not Hit, Clear or Idle
            // and the screen does not report dying.
            if (PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit &&
            controllerScreenArena != null && controllerScreenArena.IsDying == false &&
                PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Clear &&
                PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Idle)
            {

                // Each case calls PressReady first, then one or two press methods; diagonals make
                // two separate Move calls, so a diagonal step adds the horizontal and vertical
                // displacements together.
                switch (UGUIjoystick.Get.eDirection())
                {
                    case UGUIjoystick.EDirection.None:
                        NonPress();
                        break;

                    case UGUIjoystick.EDirection.Up:
                        PressReady();
                        UpPress();
                        break;

                    case UGUIjoystick.EDirection.Down:
                        PressReady();
                        DownPress();
                        break;

                    case UGUIjoystick.EDirection.Left:
                        PressReady();
                        LeftPress();
                        break;

                    case UGUIjoystick.EDirection.Right: //오른쪽 버튼 
                        PressReady();
                        RightPress();
                        break;

                    case UGUIjoystick.EDirection.RightUp:
                        PressReady();
                        RightPress();
                        UpPress();
                        break;

                    case UGUIjoystick.EDirection.RightDown:
                        PressReady();
                        RightPress();
                        DownPress();
                        break;

                    case UGUIjoystick.EDirection.LeftUp:
                        PressReady();
                        LeftPress();
                        UpPress();
                        break;

                    case UGUIjoystick.EDirection.LeftDown:
                        PressReady();
                        LeftPress();
                        DownPress();
                        break;
                }


                // Runs after the press methods so LookAt and the icon follow a flip made in this
                // same step.
                PlayerFace();

            }
        }

        // While charging, the player is pushed chargeDistance along the facing direction on every
        // physics step; at Unity's default 0.02 s fixed step that is 0.3 × 50 = 15 units per
        // second.
        if (controllerScreenArena.IsChargeUse && !controllerScreenArena.IsSkillCanAttack)
        {
            if (player.skeleton.FlipX)
            {
                movement = new Vector3(chargeDistance, 0, 0);
                controller.Move(movement);
            }
            else
            {
                movement = new Vector3(-chargeDistance, 0, 0);
                controller.Move(movement);
            }
        }
    }


    #endregion

    #region 서버

    void OnDestroy()
    {
        #region 서버
        // When connected, this runs on every copy, since each instance owns its own cameraParent.
        if (PhotonNetwork.connected == true)
        {
            // The main camera is detached first when it hangs under this cameraParent, so
            // destroying cameraParent does not also destroy the camera.
            if (Camera.main != null && Camera.main.transform.parent != null && Camera.main.transform.parent.gameObject == cameraParent)
            {
                Camera.main.transform.parent = null;
            }
            DestroyImmediate(cameraParent);
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Called every physics step while a direction is held, so the running animation is started and
    /// sent to others only when it is not already playing; repeated calls do not restart it or
    /// resend the RPC.
    /// </summary>
    public void PressReady()
    {
        if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Running")
        {
            player.state.SetAnimation(0, "[Battle] Running", true);

            if (PhotonNetwork.connected == true)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others,
                    true, "[Battle] Running", GameInformation.PlayerMovementSpeedTimescale, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }

        }

        // The run speed is applied on every call, so a change to PlayerMovementSpeedTimescale
        // takes effect without restarting the animation.
        if (player.AnimationName.Equals("[Battle] Running"))
        {
            player.state.TimeScale = GameInformation.PlayerMovementSpeedTimescale;
        }


    }

    /// <summary>
    /// Handles a released joystick: movement is zeroed, and the idle animation is set and sent only
    /// when it is not already playing.
    /// </summary>
    void NonPress()
    {
        movement = Vector3.zero;


        if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Idle1")
        {

            // If an attack left a different skeleton asset loaded, the full skeleton is restored
            // from the cache, or from the bundle on first use, before idle is played.
            if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)))
            {
                originalFlipX = player.skeleton.FlipX;

                player.state.SetAnimation(0, "empty", false);
                if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All))) == null)
                {
                    tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton",
                            GameInformation.characterBundleVersion,
                            SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                    tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                    skelData.Add(tempSkelData);
                }
                player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                // AnimationName is reset to "empty" before Initialize, so the rebuilt
                // SkeletonAnimation starts without a named animation.
                player.AnimationName = "empty";
                player.Initialize(true);

                ChangeArmor(GameInformation.CharacterPlayer);

                player.skeleton.FlipX = originalFlipX;
            }

            player.state.SetAnimation(0, "[Battle] Idle1", true);
            player.state.TimeScale = 1f;

            if (PhotonNetwork.connected == true)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others,
                           true, "[Battle] Idle1", 1.0f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }
        }

        // Move still runs with a zero vector, once per physics step while no direction is held.
        controller.Move(movement);
    }

    /// <summary>
    /// FlipX true means facing and moving toward +x; ComboTimer also calls this for the lunge on
    /// combo steps 1 to 3.
    /// </summary>
    public void RightPress()
    {
        GetComponent<SkeletonAnimation>().skeleton.FlipX = true;

        movement = Vector3.right * movementSpeed;

        controller.Move(movement);
    }

    /// <summary>
    /// FlipX false means facing and moving toward −x.
    /// </summary>
    public void LeftPress()
    {
        GetComponent<SkeletonAnimation>().skeleton.FlipX = false;

        movement = Vector3.left * movementSpeed;

        controller.Move(movement);
    }

    /// <summary>
    /// Vertical steps use 0.1 × PlayerMovementSpeed, a third of the horizontal rate: a speed of 10
    /// gives 1 unit down per call.
    /// </summary>
    public void DownPress()
    {
        float tempY = this.transform.position.y;

        //이동속도 0.1
        movement = Vector3.down * GameInformation.PlayerMovementSpeed * 0.1f;

        controller.Move(movement);
    }

    /// <summary>
    /// Same rate as DownPress, toward +y.
    /// </summary>
    public void UpPress()
    {
        float tempY = this.transform.position.y;

        //이동속도 0.1
        movement = Vector3.up * GameInformation.PlayerMovementSpeed * 0.1f;

        controller.Move(movement);
    }

    /// <summary>
    /// Only replays the last movement vector through controller.Move; it makes no ground test.
    /// </summary>
    void CheckIfPlayerIsGrounded()
    {
        // let's move the player with our calculated movement information
        controller.Move(movement);
    }

    public override void AttackPressGround()
    {
        int viewID = GetComponentInParent<PhotonView>().viewID;

        #region 공격별 시간 set
        // Cancels the previous step's ComboTimer and any pending camera shake or aerial timer, so
        // only the new step's timer drives the screen flags.
        StopAllCoroutines();

        if (ArenaGenerator.arenaGenerator.isCanShowCritical == false)
        {
            ArenaGenerator.arenaGenerator.isCanShowCritical = true;
        }

        // Step 1 at a targetFrameRate of 60: reset window 60 × 0.5 × 1.057 × 19 × 0.001 × 1.5 ≈
        // 0.90 s, and ComboTimer first phase 60 × 0.5 × 19 × 0.001 = 0.57 s, then 0.175 s before
        // Idle.
        if (groundAttackCount == 1)
        {
            // The sound is chosen from the count before it is incremented, so it matches the step
            // being played.
            SetPlayerAttackSFX(GroundAttackCount);

            groundAttackCount++;
            groundAttactResetTimer = Application.targetFrameRate * 0.5f * 1.057f * 19 * 0.001f * 1.5f;//1.5
            playerAttackCombo = PlayerAttackCombo.FirstAttack;

            StartCoroutine(ComboTimer(Application.targetFrameRate * 0.5f * 19 * 0.001f, 0.175f));

            // Mix 0 makes the attack animation replace the current one at once; others receive the
            // same animation at time scale 1.5.
            SkeletonChange(SkeletonNames.AnimType.All, "[Attack] Basic Combo 1", false, 1f, 0f);

            if (PhotonNetwork.connected == true)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others,
                    false, "[Attack] Basic Combo 1", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }
            fTimer = 0.0f;

        }
        else if (groundAttackCount == 2)
        {
            SetPlayerAttackSFX(GroundAttackCount);

            groundAttackCount++;
            groundAttactResetTimer = Application.targetFrameRate * 0.5f * 0.913f * 16 * 0.001f * 1.5f;//1.5
            playerAttackCombo = PlayerAttackCombo.SecondAttack;

            StartCoroutine(ComboTimer(Application.targetFrameRate * 0.5f * 16 * 0.001f, 0.475f));

            SkeletonChange(SkeletonNames.AnimType.All, "[Attack] Basic Combo 2", false, 1f, 0f);

            if (PhotonNetwork.connected == true)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others,
                    false, "[Attack] Basic Combo 2", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }
            fTimer = 0.0f;

        }
        else if (groundAttackCount == 3)
        {
            SetPlayerAttackSFX(GroundAttackCount);

            groundAttackCount++;
            groundAttactResetTimer = Application.targetFrameRate * 0.5f * 18 * 0.001f * 1.5f;//1.5
            playerAttackCombo = PlayerAttackCombo.ThirdAttack;

            StartCoroutine(ComboTimer(Application.targetFrameRate * 0.5f * 18 * 0.001f, 0f));

            SkeletonChange(SkeletonNames.AnimType.All, "[Attack] Basic Combo 3", false, 1f, 0f);

            if (PhotonNetwork.connected == true)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others,
                    false, "[Attack] Basic Combo 3", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }
            fTimer = 0.0f;

        }
        else if (groundAttackCount == 4)
        {
            SetPlayerAttackSFX(GroundAttackCount);

            groundAttackCount = 1;
            groundAttactResetTimer = 1.05f;
            playerAttackCombo = PlayerAttackCombo.FourthdAttack;

            StartCoroutine(CameraShakeTImer(0.4f));
            StartCoroutine(ComboTimer(1.05f, 0f));

            SkeletonChange(SkeletonNames.AnimType.All, "[Attack] Basic Combo 4", false, 1f, 0f);
            // The local time scale is set to 1 again after SkeletonChange, although remote copies
            // receive 1.5.
            player.state.TimeScale = 1f;

            if (PhotonNetwork.connected == true)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others,
                    false, "[Attack] Basic Combo 4", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }
            fTimer = 0.0f;

        }

        #endregion
    }

    /// <summary>
    /// Applies equipment atlases to slots for character 0 or 1; any other value changes nothing.
    /// Whether the per-instance atlases or GameInformation's are used depends only on whether
    /// ShirtAtlas is set.
    /// </summary>
    public override void ChangeArmor(int character)
    {
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();

        // Character 0 uses the male shirt, shorts, boots, hair and face slots; gloves and sword
        // use the same slots for both characters.
        if (character == 0)
        {
            if (ShirtAtlas == null)
            {
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE,
                    GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE,
                    GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES,
                    GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE,
                    GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD,
                    GameInformation.SwordAtlas, regionNames.SWORD, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.male_hair_slot, attachmentNames.male_hair_attacgment,
                    GameInformation.HairAtlas, regionNames.male_hair_region, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.male_Face_slot, attachmentNames.male_Face_attachment,
                    GameInformation.FaceAtlas, regionNames.male_Face_region, this);
            }
            else
            {
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE,
                    ShirtAtlas, regionNames.SHIRTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE,
                    ShortAtlas, regionNames.SHORTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES,
                    GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE,
                    BootsAtlas, regionNames.BOOTSMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD,
                    SwordAtlas, regionNames.SWORD, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.male_hair_slot, attachmentNames.male_hair_attacgment,
                    HairAtlas, regionNames.male_hair_region, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.male_Face_slot, attachmentNames.male_Face_attachment,
                    FaceAtlas, regionNames.male_Face_region, this);
            }

            // Costume parts are merged on top after the equipment parts, using the values Start or
            // Revive copied from SkinMerge.
            SkinMerge.SetSkin(player, CostumPart1, CostumPart2, true);
        }
        else if (character == 1)
        {
            // Character 1 mirrors the branch above with the female slot, attachment and region
            // names.
            if (ShirtAtlas == null)
            {
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE,
                    GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE,
                    GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES,
                    GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE,
                    GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD,
                    GameInformation.SwordAtlas, regionNames.SWORD, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment,
                    GameInformation.HairAtlas, regionNames.female_hair_region, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.female_Face_slot, attachmentNames.female_Face_attachment,
                        GameInformation.FaceAtlas, regionNames.female_Face_region, this);
            }
            else
            {
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE,
                    ShirtAtlas, regionNames.SHIRTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE,
                    ShortAtlas, regionNames.SHORTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES,
                    GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE,
                    BootsAtlas, regionNames.BOOTSFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD,
                    SwordAtlas, regionNames.SWORD, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.female_hair_slot, attachmentNames.female_hair_attacgment,
                    HairAtlas, regionNames.female_hair_region, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.female_Face_slot, attachmentNames.female_Face_attachment,
                                    FaceAtlas, regionNames.female_Face_region, this);
            }

            SkinMerge.SetSkin(player, CostumPart1, CostumPart2, true);
        }
    }

    public override void SetAttack(float resettime, float timeScale, string BasicComboAnimationName, string AttackName)
    {

    }

    /// <summary>
    /// Started only by combo step 4; after the delay it resets the camera shake with the
    /// final-combo tag.
    /// </summary>
    IEnumerator CameraShakeTImer(float time)
    {
        yield return new WaitForSeconds(time);

        CameraShake.cameraShake.OrigPos("LastAttackCombo");
    }

    /// <summary>
    /// The camera is parented to cameraParent before cameraParent is detached, so afterwards it
    /// follows cameraParent rather than the player's hierarchy; the local height is 3.5 and the
    /// world y of cameraParent is -1.
    /// </summary>
    void InitCamera()
    {
        Camera.main.transform.parent = cameraParent.transform;
        Camera.main.transform.localPosition = new Vector3(0f, 3.5f, 0f);
        transform.parent.localPosition = new Vector3(-2f, transform.parent.localPosition.y, transform.parent.localPosition.z);

        cameraParent.transform.parent = null;
        cameraParent.transform.position = new Vector3(cameraParent.transform.position.x, -1f, 0f);
    }

    /// <summary>
    /// Eases cameraParent toward a point 5 units ahead on the facing side; at 60 fps,
    /// Time.deltaTime × 2 closes about 3.3% of the remaining gap each frame.
    /// </summary>
    void TestCamera()
    {
        //카메라흔드림 테스트
        bool flipX = player.skeleton.FlipX;
        if (flipX == true)
        {
            cameraParent.transform.position = Vector3.Lerp(cameraParent.transform.position, new Vector3(transform.position.x + 5f, cameraParent.transform.position.y, cameraParent.transform.position.z), Time.deltaTime * 2f);
        }
        else
        {
            cameraParent.transform.position = Vector3.Lerp(cameraParent.transform.position, new Vector3(transform.position.x - 5f, cameraParent.transform.position.y, cameraParent.transform.position.z), Time.deltaTime * 2f);
        }
    }


    /// <summary>
    /// Owner-only animation switch that first swaps in the skeleton asset for animType when a
    /// different one is loaded; unlike the idle path, it loads from the character-select skeleton
    /// bundle.
    /// </summary>
    void SkeletonChange(SkeletonNames.AnimType animType, string animationName,
        bool looping, float timeScale, float mix = 0.2f)
    {
        if (PhotonNetwork.connected == true && transform.parent.GetComponent<PhotonView>().isMine == false)
        {
            return;
        }

        if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(animType)))
        {
            // The same save, clear, load or cache, rebuild, re-equip and restore-flip order as
            // Start, so equipment and facing survive the swap.
            originalFlipX = player.skeleton.FlipX;

            player.AnimationName = "empty";
            player.state.SetAnimation(0, "empty", false);
            if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(animType))) == null)
            {
                tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/charselskeletondataassetbundle",
                        GameInformation.charSelSkeletonDataAssetBundleVersion,
                        SkeletonNames.GetSkeletonString(animType)));
                tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                skelData.Add(tempSkelData);
            }
            player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(animType)));
            player.Initialize(true);

            ChangeArmor(GameInformation.CharacterPlayer);

            player.skeleton.FlipX = originalFlipX;
        }

        // The four-argument SetAnimation passes the caller's mix value; AttackPressGround passes
        // 0, and the default is 0.2.
        player.state.SetAnimation(0, animationName, mix, looping);
        player.state.TimeScale = timeScale;
    }


    /// <summary>
    /// Same as SkeletonChange but with no asset check, so animationName must exist in the skeleton
    /// data already loaded.
    /// </summary>
    void AnimChange(string animationName, bool looping, float timeScale, float mix = 0.2f)
    {
        if (PhotonNetwork.connected == true && transform.parent.GetComponent<PhotonView>().isMine == false)
        {
            return;
        }

        player.state.SetAnimation(0, animationName, mix, looping);
        player.state.TimeScale = timeScale;
    }

    /// <summary>
    /// Passes facing to the network movement component (1 for FlipX true, 2 otherwise) and turns
    /// the player icon to match.
    /// </summary>
    void PlayerFace()
    {
        if (GetComponent<SkeletonAnimation>().skeleton.FlipX == true)
        {
            transform.parent.GetComponent<PhotonNetworkMovement_Arena>().LookAt = 1;
            playerIcon.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        }
        else
        {
            transform.parent.GetComponent<PhotonNetworkMovement_Arena>().LookAt = 2;
            playerIcon.transform.localRotation = Quaternion.Euler(new Vector3(270, 180, 0));
        }

    }

    /// <summary>
    /// With no closest enemy the player faces right; when the x positions are equal, the facing is
    /// left as it was.
    /// </summary>
    void PlayerFaceToEnemy()
    {
        if (closestEnemyToPlayer == null)
        {
            GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            playerIcon.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        }
        else
        {
            if (this.transform.parent.position.x > closestEnemyToPlayer.transform.position.x)
            {
                GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
                playerIcon.transform.localRotation = Quaternion.Euler(new Vector3(270, 180, 0));
            }
            else if (this.transform.parent.position.x < closestEnemyToPlayer.transform.position.x)
            {
                GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
                playerIcon.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
            }
        }

    }

    /// <summary>
    /// Returns early when the name already matches, so a call with the same animation but a
    /// different loop or timeScale changes nothing.
    /// </summary>
    public void PlayerAnim(bool loop, string anim, float timeScale)
    {
        if (GetComponent<SkeletonAnimation>().AnimationName == anim)
        {
            return;
        }

        GetComponent<SkeletonAnimation>().loop = loop;
        GetComponent<SkeletonAnimation>().AnimationName = anim;
        GetComponent<SkeletonAnimation>().timeScale = timeScale;
    }

    /// <summary>
    /// UnityEngine.Random.Range with int bounds excludes the maximum: step 3 picks 7 to 9, step 4
    /// picks 10 to 12, and every other step picks 1 to 6.
    /// </summary>
    void SetPlayerAttackSFX(int nGroundAttackCount, string strName = "")
    {
        int random = 1;
        switch (nGroundAttackCount)
        {
            case 3:
                random = UnityEngine.Random.Range(7, 10);
                break;
            case 4:
                random = UnityEngine.Random.Range(10, 13);
                break;

            default:
                random = UnityEngine.Random.Range(1, 7);
                break;
        }

        if (nGroundAttackCount == 2)
        {
            nGroundAttackCount = 1;
        }

        // Before every step except the last, the character's _Attack_1 to _Attack_9 clips are
        // stopped so swings do not overlap; the final step's sound plays over whatever is still
        // running.
        if (nGroundAttackCount != 4)
        {
            for (int i = 1; i < 10; i++)
            {
                SoundManager.Instance.StopSFX((int)GameInformation.CharacterPlayer + "_Attack_" + i);
            }
        }

        // Example: character 0, step 3, roll 8 and no suffix give "0_Attack_8", which is kept in
        // audioName and also requested from the sound pool.
        audioName = GameInformation.CharacterPlayer.ToString() + "_Attack_" + random.ToString() + strName;

        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer.ToString() + "_Attack_" + random.ToString() + strName);
    }

    /// <summary>
    /// Plays the sound locally through the pool; the owner also forwards the name so other clients
    /// play it.
    /// </summary>
    public void PlaySFX(string audioName)
    {
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(audioName);

        if (PhotonNetwork.connected == true && transform.parent.GetComponent<PhotonView>().isMine)
        {
            transform.parent.GetComponent<PhotonView>().RPC("PlayerPlaySFX", PhotonTargets.Others, audioName);
        }
    }

    /// <summary>
    /// Called once per frame from Update; the combo count goes back to 1 only on a frame when the
    /// timer is exactly 0.
    /// </summary>
    void ComboResetTimer()
    {
        if (groundAttactResetTimer > 0)
        {
            groundAttactResetTimer -= Time.deltaTime;

        }
        else if (groundAttactResetTimer < 0)
        {
            // A countdown that overshoots below 0 is clamped here, so the reset happens one frame
            // later: 0.01 s left with a 0.016 s frame gives −0.006, then 0, then the count returns
            // to 1.
            groundAttactResetTimer = 0; //순간이동 그 스크립트 방지
        }
        else if (groundAttactResetTimer == 0)
        {
            groundAttackCount = 1;
        }
    }

    #region ComboTimer, AerialTimer


    //공격, 공격모션 연출 시간, 다음 공격까지의 시간, 그 후 IDLE
    public IEnumerator ComboTimer(float firstTime = 0f, float secondTime = 0f)
    {
        // The coroutine body runs at once up to the first yield, so it sees the playerAttackCombo
        // value AttackPressGround set just before starting it; steps 1 to 3 lunge one movement
        // step in the facing direction.
        if (playerAttackCombo != PlayerAttackCombo.FourthdAttack)
        {
            int lungeMultiplier = 2;

            if (groundAttackCount == 4)
            {
                lungeMultiplier = 2;
            }

            if (player.skeleton.FlipX)
            {
                RightPress();
            }
            else
            {
                LeftPress();
            }
        }

        // After 75% of the first phase the miss swing sound plays; attack input is then closed for
        // steps 1 to 3, detected as a count other than 1.
        yield return new WaitForSeconds(firstTime * 0.75f);
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashMiss");

        if (groundAttackCount != 1)
        {
            controllerScreenArena.IsCanAttack = false;
            controllerScreenArena.IsUseCombo = false;
        }
        // The last 25% is the window in which IsUseCombo can be raised for a chain; after step 4,
        // with the count back at 1, the flag is cleared instead.
        yield return new WaitForSeconds(firstTime * 0.25f);

        if (groundAttackCount == 1)
        {
            controllerScreenArena.IsUseCombo = false;
        }

        controllerScreenArena.IsCanAttack = true;

        // When a chain is queued, the next step starts from inside this coroutine; that call's
        // StopAllCoroutines also covers this coroutine, so the next step's timer sets Idle instead
        // of the assignment below.
        if (controllerScreenArena.IsUseCombo)
        {
            PlayerControlEvent_Arena.playerBehaviourEvent = PlayerControlEvent_Arena.PlayerBehaviourEvent.Attack;

            AttackPressGround();
        }

        // With auto play on and no chain queued, the flags are raised so auto play may attack
        // again.
        if (GameInformation.isAutoPlay && !controllerScreenArena.IsUseCombo)
        {

            isReadyAttackAutoPlay = true;
            randomToAttackAgainAutoPlay = true;
        }

        // Example for step 2: 0.475 s after input reopens, the behaviour state returns to Idle,
        // which also stops FixedUpdate from applying joystick input.
        yield return new WaitForSeconds(secondTime);

        PlayerControlEvent_Arena.playerBehaviourEvent = PlayerControlEvent_Arena.PlayerBehaviourEvent.Idle;
    }

    /// <summary>
    /// Ends an aerial attack after the given delay by clearing the flag, restoring the full
    /// skeleton if needed, playing the falling animation once and sending it to others, then
    /// returning to Idle.
    /// </summary>
    IEnumerator AerialTimer(float time)
    {
        yield return new WaitForSeconds(time);

        controllerScreenArena.IsAerialAttack = false;

        if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Falling Down")
        {
            if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)))
            {
                originalFlipX = player.skeleton.FlipX;

                player.state.SetAnimation(0, "empty", false);
                if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All))) == null)
                {
                    tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton",
                            GameInformation.characterBundleVersion,
                            SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                    tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                    skelData.Add(tempSkelData);
                }
                player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                player.AnimationName = "empty";
                player.Initialize(true);

                ChangeArmor(GameInformation.CharacterPlayer);

                player.skeleton.FlipX = originalFlipX;
            }

            player.state.SetAnimation(0, "[Battle] Falling Down", false);
            player.state.TimeScale = 1f;

            if (PhotonNetwork.connected == true)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others,
                    false, "[Battle] Falling Down", 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }
        }

        PlayerControlEvent_Arena.playerBehaviourEvent = PlayerControlEvent_Arena.PlayerBehaviourEvent.Idle;

    }


    /// <summary>
    /// 5.9f - 슬래시 이펙트 최대 거리
    /// </summary>
    public bool FindClosestEnemyHitSlashEffect()
    {
        // Each tagged parent is judged by its first child's position, health and renderer; parents
        // with no children are skipped.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("EnemyParent");

        foreach (GameObject go in gos)
        {

            if (go.transform.childCount > 0)
            {
                // Only enemies on the side the player faces count: to the right for FlipX true and
                // to the left otherwise, within 5.9 units on x, alive and visible from the main
                // camera.
                if (player.skeleton.FlipX)
                {
                    if (Mathf.Abs(transform.parent.position.x - go.transform.GetChild(0).position.x) <= 5.9f)
                    {
                        if (transform.parent.position.x < go.transform.GetChild(0).position.x &&
                        go.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f &&
                        go.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main) == true)
                        {
                            // Returns on the first match in scene order instead of comparing
                            // distances.
                            return true;
                        }
                    }
                }
                else
                {
                    if (Mathf.Abs(transform.parent.position.x - go.transform.GetChild(0).position.x) <= 5.9f)
                    {
                        if (transform.parent.position.x > go.transform.GetChild(0).position.x &&
                        go.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f &&
                        go.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main) == true)
                        {
                            return true;
                        }
                    }
                }
            }

        }

        return false;
    }

    public override void FindAllEnemySeenInCameraWhenAttack()
    {

    }

    /// <summary>
    /// Picks the nearest first child of the tagged parents by squared distance, which ranks the
    /// same as real distance without a square root.
    /// </summary>
    public GameObject FindClosestEnemy()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("EnemyParent");

        GameObject closestEnemy = null;

        float distance = Mathf.Infinity;
        Vector3 position = transform.parent.position;
        foreach (GameObject go in gos)
        {
            if (go.transform.childCount > 0)
            {

                Vector3 diff = go.transform.GetChild(0).position - position;
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    closestEnemy = go.transform.GetChild(0).gameObject;
                    distance = curDistance;
                }
            }

        }

        // Activity, health and visibility are checked only for the nearest candidate, so a dead or
        // hidden nearest enemy makes the result null even when a farther one qualifies.
        if (closestEnemy && closestEnemy.activeInHierarchy &&
            closestEnemy.GetComponent<EnemyInfo>().tempEnemyHp > 0f &&
            closestEnemy.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
        {
            return closestEnemy;
        }

        return null;
    }

    /// <summary>
    /// Auto-play target search over allEnemyInField, measuring from the player's parent to each
    /// entry's root transform.
    /// </summary>
    GameObject AutoPlayClosestEnemy()
    {
        GameObject closest = null;
        Transform playerTransform = transform.parent;
        float minDistance = Mathf.Infinity;

        for (int i = 0; i < allEnemyInField.Count; i++)
        {
            if (allEnemyInField[i] == null)
                continue;
            if (allEnemyInField[i].GetActive() == false)
                continue;

            // A viewport x below 1 keeps enemies that are not past the camera's right edge: x =
            // 0.4 passes, x = 1.2 fails, and enemies left of the view (x < 0) still pass.
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(allEnemyInField[i].transform.position);

            if (allEnemyInField[i].activeInHierarchy == true &&
                allEnemyInField[i].transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f)
            {
                Vector3 diff = allEnemyInField[i].transform.position - playerTransform.position;
                float curDistance = diff.sqrMagnitude;

                if (curDistance < minDistance && 1 - viewportPoint.x > 0f)
                {
                    closest = allEnemyInField[i];
                    minDistance = curDistance;
                }
            }
        }

        // The winner is returned when its first child's EnemyInfo reports health, or when that
        // child is named "GdIndicator".
        if (closest != null &&
            closest.transform.GetChild(0).GetComponent<EnemyInfo>() != null &&
            closest.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0f)
        {
            return closest;
        }
        else if (closest != null &&
            closest.transform.GetChild(0).gameObject.name == "GdIndicator")
        {
            return closest;
        }

        return null;
    }

    /// '죽습니다'후 부활 했을 때 각 플레이어들의 사이즈가 크기의 연산을 2번 연속 수행해서 -가 붙으면서 이상하게 작게 보였다.
    /// 그러한 유닛의 크기가 0이 아닌 음수값은 불안정 요소라고 판단하여 버그 기점을 경험치제로 만드는 것과는 별개로
    /// 수정하였다.
    public void Revive()
    {
        // Folds the child's world offset into the parent: the parent moves to the child's x and y
        // and keeps its own z, then the child's local position is zeroed, and others receive the
        // new parent position.
        playerControllerArena.transform.parent.position = new Vector3(playerControllerArena.transform.position.x, playerControllerArena.transform.position.y,
               playerControllerArena.transform.parent.position.z);
        playerControllerArena.transform.localPosition = Vector3.zero;

        if (PhotonNetwork.connected)
        {
            playerControllerArena.transform.parent.GetComponent<PhotonView>().RPC("PlayerResetPosition", PhotonTargets.Others, playerControllerArena.transform.parent.position, playerControllerArena.transform.parent.GetComponent<PhotonView>().viewID);
        }

        // A negative x scale is made positive and FlipX is toggled, so the character keeps facing
        // the same way on screen while the mirroring moves from the transform to the skeleton.
        if (playerControllerArena.transform.parent.localScale.x < 0)
        {
            playerControllerArena.transform.parent.localScale = new Vector3(
                Mathf.Abs(playerControllerArena.transform.parent.localScale.x),
                playerControllerArena.transform.parent.localScale.y,
                playerControllerArena.transform.parent.localScale.z);

            if (PhotonNetwork.connected)
            {
                playerControllerArena.transform.parent.GetComponent<PhotonView>().RPC("PlayerLocalScale", PhotonTargets.Others,
                    playerControllerArena.transform.parent.localScale,
                    playerControllerArena.transform.parent.GetComponent<PhotonView>().viewID);
            }

            if (playerControllerArena.player.skeleton.FlipX) //오른쪽 가리키는 중
            {
                playerControllerArena.player.skeleton.FlipX = false;
            }
            else //왼쪽
            {
                playerControllerArena.player.skeleton.FlipX = true;
            }
        }



        // Re-enables the collider and clears the dying flag so FixedUpdate accepts input again.
        playerControllerArena.GetComponent<CapsuleCollider>().enabled = true;
        playerControllerArena.controllerScreenArena.IsDying = false;

        playerControllerArena.player.state.TimeScale = 1f;
        // Revive plays once at normal speed and is buffered for others, so late joiners also see
        // it.
        playerControllerArena.player.state.SetAnimation(0, "[Battle] Revive", false);

        if (PhotonNetwork.connected)
        {
            playerControllerArena.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.OthersBuffered,
                false, "[Battle] Revive", 1.0f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, playerControllerArena.transform.parent.GetComponent<PhotonView>().viewID);
        }

        // HP is restored after the state changes above; Update's death branch checks CurHp every
        // frame, so buffs stop being cleared from this frame on.
        GameInformation.CurHp = GameInformation.MaxHp;
        GameInformation.CurMp = GameInformation.MaxMp;

        if (PhotonNetwork.connected)
        {
            // The synced HP field and costume parts are refreshed only when connected, matching
            // what Start did for the owner.
            playerControllerArena.playerHp = GameInformation.CurHp;

            CostumPart1 = SkinMerge.CostumPart1;
            CostumPart2 = SkinMerge.CostumPart2;
        }
    }

    #endregion
}
