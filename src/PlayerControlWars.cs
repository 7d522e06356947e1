/*
 * Drives a Spine-animated character in the guild-war scene. The copy owned by this client reads
 * the virtual d-pad in FixedUpdate, moves through the inherited controller within fixed bounds,
 * pans the camera and plays a four-step ground combo; remote copies return early from FixedUpdate.
 * Each animation change is also sent to other clients as a PlayerAnim RPC through the parent's
 * PhotonView. AttackPressGround starts a combo step and a ComboTimer coroutine. ComboTimer nudges
 * the character forward, toggles the GuildControlScreen attack flags and may chain the next step,
 * while ComboResetTimer in Update returns the combo to step 1 once groundAttactResetTimer runs
 * out.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControlWars : PhotonControl

{
    /// <summary>
    /// Set in Awake to the instance this client owns, or to any instance when offline; with several
    /// instances offline, the last one to wake overwrites the others.
    /// </summary>
    public static PlayerControlWars playerController;
    /// <summary>
    /// Speed in units per second. The press methods store it in movement, and
    /// CheckIfPlayerIsGrounded scales it by Time.deltaTime before moving.
    /// </summary>
    private float playerMoveSpeedInLobby = 85f;

    //펫
    public GameObject petFollowGround;//ui
    public GameObject petFollowMidAir;
    public GameObject petFollowAir;

    public bool OnVisible = false;
    public GuildControlScreen GcontrolScreen;

    /// <summary>
    /// Camera follow window on the parent's local x: the camera tracks the player only while that x
    /// is strictly between Min_X and Max_X.
    /// </summary>
    public static float Max_X = 198f;
    public static float Min_X = -1450f;
    /// <summary>
    /// Walk bounds. Char_Max_X is tested against the parent's local x, while Char_Min_X and the Y
    /// limits are tested against its world position.
    /// </summary>
    public static float Char_Max_X = 410f;
    public static float Char_Min_X = -1650f;
    public static float Char_Max_Y = 38f;
    public static float Char_Min_Y = -56f;

    private void Awake()
    {       

        if (!PhotonNetwork.connected || (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine))
            playerController = this;

        // CharacterType prefixes the animation keys sent in PlayerAnim RPCs; values of
        // CharacterPlayer other than 0 and 1 leave it unchanged.
        if (GameInformation.CharacterPlayer == 0)
        {
            this.CharacterType = "MaleCharacter";
        }
        else if (GameInformation.CharacterPlayer == 1)
        {
            this.CharacterType = "FemaleCharacter";
        }

        // The owned character gets sorting order 3 and other players get 2, so within the same
        // sorting layer the local player renders in front.
        if (transform.parent.GetComponent<PhotonView>().isMine)
        {
            gameObject.GetComponent<MeshRenderer>().sortingOrder = 3;
        }
        else
            gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
    }


    void Start()
    {
        OnVisible = true;

        // Only the owner broadcasts its equipment, and only when connected.
        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine)
        {
            playerHp = GameInformation.CurHp;

            if (GameInformation.CharacterPlayer == 0)
            {
                // OthersBuffered keeps the RPC on the server, so players who join later also
                // receive it; the 0 or 1 argument repeats the male/female choice of
                // CharacterPlayer.
                transform.parent.GetComponent<PhotonView>().RPC("PlayerSetEquipment", PhotonTargets.OthersBuffered,
                GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name, GameInformation.GlovestAtlas.name,
                GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name,
                0, transform.parent.GetComponent<PhotonView>().viewID);
            }
            else
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerSetEquipment", PhotonTargets.OthersBuffered,
                GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name, GameInformation.GlovestAtlas.name,
                GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name,
                1, transform.parent.GetComponent<PhotonView>().viewID);
            }
        }

        player = gameObject.GetComponent<SkeletonAnimation>();
        player.skeleton.FlipX = true;

        if (!PhotonNetwork.connected || (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine))
            gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;


        player.AnimationName = "empty";
        player.state.SetAnimation(0, "[Battle] Idle1", true);
        player.state.TimeScale = 1f;

        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
        {            
            // The idle state is buffered like the equipment, so late joiners see this character
            // idling until a newer PlayerAnim arrives.
            transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.OthersBuffered, true, "[Battle] Idle1", 1f, CharacterType + "BattleIdle"
                , GameInformation.CharacterPlayer, this.transform.parent.GetComponent<PhotonView>().viewID);
        }

        // Tells GuildGenerator that the player has entered and takes the control screen from its
        // panel; FixedUpdate falls back to the d-pad's grandparent if this is still null.
        GuildGenerator.guildGenerator.EntranceComplete();
            GcontrolScreen = GuildGenerator.guildGenerator.panelController.GetComponent<GuildControlScreen>();
    }

    void Update()
    {
        // Counts down the combo window every frame, regardless of the early returns in
        // FixedUpdate.
        ComboResetTimer();
    }

    void FixedUpdate()
    {
        // Another player's copy is moved and animated from its owner (PhotonNetworkMovement_Guild), not by this d-pad.
        if (PhotonNetwork.connected && !transform.parent.GetComponent<PhotonView>().isMine)
            return;

        if (dpadController == null)
        {
            // The d-pad is looked up by name on each step until it is found.
            dpadController = VCDPadBase.GetInstance("dpad");
        }

        if (GcontrolScreen == null)
        {
            GcontrolScreen = dpadController.transform.parent.parent.GetComponent<GuildControlScreen>();
        }

        // While InabilityToAct is set, the owned character neither moves nor pulls the camera, and
        // any stored movement stays unapplied.
        if (GameInformation.InabilityToAct == true)
        {
            return;
        }

        // Moves the camera at most 9 units per step toward the player's world x, keeping the
        // camera's own y and z.
        if (transform.parent.localPosition.x > Min_X && transform.parent.localPosition.x < Max_X)
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z), 9);
        
        // Applies the movement stored on the previous step, so input read below takes effect one
        // FixedUpdate later. It also runs during attacks, which is how ComboTimer's forward nudge
        // is applied.
        CheckIfPlayerIsGrounded();

        #region 이동
        if (dpadController == null )
        {
            dpadController = VCDPadBase.GetInstance("dpad");
        }

        // Input is ignored during a ground attack, skill, aerial attack or special combo;
        // ComboTimer clears attack when its last wait ends.
        if (dpadController != null && attack == false && !GcontrolScreen.IsUseSkill && !GcontrolScreen.IsAerialAttack && !GcontrolScreen.IsUseSpecialCombo)
        {
            // Facing follows the knob even when a bound blocks motion; a released d-pad switches
            // to idle.
            if (!dpadController.Pressed(VCDPadBase.EDirection.None) && dpadController.gameObject.activeInHierarchy)
            {
                PlayerFace();

                // Left and Right replace movement while Down and Up add to it, so checking
                // horizontal first lets a diagonal combine both axes. The Right branch is skipped
                // entirely at Char_Max_X, while Left still plays the run animation at Char_Min_X.
                if (dpadController.Right && transform.parent.localPosition.x < Char_Max_X)
                {
                    Running();
                    RightPress(playerMoveSpeedInLobby);
                }
                else if (dpadController.Left)
                {
                    Running();

                    if (transform.parent.position.x > Char_Min_X)
                        LeftPress(playerMoveSpeedInLobby);
                }
                if (dpadController.Down)
                {
                    if (transform.parent.position.y > Char_Min_Y)// 맵의 크기
                        DownPress(playerMoveSpeedInLobby);
                    Running();
                }
                else if (dpadController.Up)
                {
                    if (transform.parent.position.y < Char_Max_Y)// 맵의 크기
                        UpPress(playerMoveSpeedInLobby);
                    Running();
                }
            }
            else
            {
                Idle();
            }
        }
        #endregion
    }

    void Running()
    {
        // Restarts the run loop and notifies others only when track 0 is empty or reports a
        // different animation, so holding the d-pad does not resend the RPC every step; unlike the
        // idle sent in Start, this RPC is not buffered.
        if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Running")
        {
            player.AnimationName = "empty";
            player.state.SetAnimation(0, "[Battle] Running", true);

            if (PhotonNetwork.connected)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Running", GameInformation.PlayerMovementSpeedTimescale, CharacterType + "BattleIdle"
                   , GameInformation.CharacterPlayer, this.transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
    }

    void Idle()
    {
        if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Idle1")
        {
            player.AnimationName = "empty";
            player.state.SetAnimation(0, "[Battle] Idle1", true);
            // Attacks leave TimeScale at 1.5 or 2, so returning to idle restores normal speed;
            // Running does not reset it.
            player.state.TimeScale = 1f;

            if (PhotonNetwork.connected)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", GameInformation.PlayerMovementSpeedTimescale, CharacterType + "BattleIdle"
                   , GameInformation.CharacterPlayer, this.transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
    }

    void PlayerFace()
    {
        // Uses the x of the d-pad knob (the first grandchild) relative to the pad: positive sets
        // FlipX true, the direction RightPress moves in ComboTimer, negative clears it, and
        // exactly zero keeps the current facing.
        if (dpadController.transform.GetChild(0).GetChild(0).localPosition.x > 0)
        {
            gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
        }
        else if (dpadController.transform.GetChild(0).GetChild(0).localPosition.x < 0)
        {
            gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
        }
    }

    public void RightPress(double movementSpeed)
    {
        // The stored value is a per-second velocity, which CheckIfPlayerIsGrounded turns into a
        // per-step distance.
        this.movement = Vector3.right * (float)movementSpeed;
    }

    public void LeftPress(double movementSpeed)
    {       
        this.movement = Vector3.left * (float)movementSpeed;
    }

    public void UpPress(double movementSpeed)
    {
        this.movement += Vector3.up * (float)movementSpeed;
    }

    public void DownPress(double movementSpeed)
    {
        this.movement += Vector3.down * (float)movementSpeed;
    }

    void CheckIfPlayerIsGrounded()
    {
        // movement is never cleared. Each step scales it by Time.deltaTime, which is the fixed
        // step inside FixedUpdate, and keeps the scaled value. With a 0.02 s step, RightPress
        // stores 85; the next step moves 1.7 and keeps 1.7, and if nothing is pressed the step
        // after moves 0.034, so the motion dies out within a few steps.
        movement *= Time.deltaTime;
        controller.Move(movement);
    }

    #region Attack
    public void Attack()
    {
        
    }
    #endregion
    #region ChangeArmor
    /// <summary>
    /// Re-skins the local skeleton with the atlases held in GameInformation through
    /// MeshPartsChanger, but only while this object's inherited ShirtAtlas is null. Character 0
    /// uses the male shirt, shorts and boots slots and 1 the female ones; gloves and sword slots
    /// are shared, and any other value changes nothing.
    /// </summary>
    public override void ChangeArmor(int character)
    {
     
        PhotonView photonView = transform.GetComponentInParent<PhotonView>();
        MeshPartsChanger meshpartchange = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();

        if (character == 0)
        {
            if (ShirtAtlas == null)
            {
                meshpartchange.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
                meshpartchange.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
                meshpartchange.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshpartchange.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
                meshpartchange.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            }

        }
        else if(character == 1)
        {
            if (ShirtAtlas == null)
            {
                meshpartchange.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
                meshpartchange.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
                meshpartchange.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshpartchange.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
                meshpartchange.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);

            }
        }
    }
    #endregion

    #region SetAttack
    /// <summary>
    /// Plays combo step playerAttackCombo with a reset time, time scale and animation supplied by
    /// the caller, choosing ComboTimer durations from the current step and the autoplay mode; in
    /// autoplay the first step's trailing wait is 0.
    /// </summary>
    public override void SetAttack(float resettime, float timeScale, string BasicComboAnimationName, string AttackName)
    {
        if (GameInformation.isAutoPlay == true)
        {
            switch (playerAttackCombo)
            {
                case PlayerAttackCombo.FirstAttack:
                    StartCoroutine(this.ComboTimer(0.425f, 0));
                    break;
                case PlayerAttackCombo.SecondAttack:
                    StartCoroutine(this.ComboTimer(0.425f, 0.175f));
                    break;
                case PlayerAttackCombo.ThirdAttack:
                    StartCoroutine(this.ComboTimer(0.5f, 0));
                    break;
                case PlayerAttackCombo.FourthdAttack:
                    StartCoroutine(this.ComboTimer(1.05f, 0));
                    break;
            }
        }
        else
        {
            switch (playerAttackCombo)
            {
                case PlayerAttackCombo.FirstAttack:
                    StartCoroutine(this.ComboTimer(0.425f, 0.175f));
                    break;
                case PlayerAttackCombo.SecondAttack:
                    StartCoroutine(this.ComboTimer(0.425f, 0.175f));
                    break;
                case PlayerAttackCombo.ThirdAttack:
                    StartCoroutine(this.ComboTimer(0.5f, 0));
                    break;
                case PlayerAttackCombo.FourthdAttack:
                    StartCoroutine(this.ComboTimer(1.05f, 0));
                    break;
            }
        }

        attack = true;
        groundAttactResetTimer = resettime;
        player.state.TimeScale = timeScale;
        player.AnimationName = "empty";


        if (playerAttackCombo == PlayerAttackCombo.ThirdAttack)
        {
            // Third and fourth steps force TrackTime to 0, so the clip starts from its first
            // frame.
            player.state.SetAnimation(0, AttackName, false).TrackTime = 0;
        }
        else if (playerAttackCombo == PlayerAttackCombo.FourthdAttack)
        {
            player.state.SetAnimation(0, AttackName, false).TrackTime = 0;
        }
        else
            player.state.SetAnimation(0, AttackName, false);

        if (PhotonNetwork.connected)
        {
            // Remote copies always get time scale 1.5 here; their animation key combines
            // CharacterType with BasicComboAnimationName.
            this.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, AttackName, 1.5f, CharacterType + BasicComboAnimationName
             , GameInformation.CharacterPlayer, this.transform.parent.GetComponent<PhotonView>().viewID);
        }
    }
    #endregion

    public override void AttackPressGround()
    {
        // Cancels every coroutine on this component, including a running ComboTimer, so only the
        // new step's timer can clear attack and the control flags.
        StopAllCoroutines();
       
        attack = true;

        //첫번째 공격모션
        if (groundAttackCount == 1)
        {
            // groundAttackCount goes 1, 2, 3, 4, and step 4 wraps it back to 1. Each step also
            // sets how long ComboResetTimer waits before forcing step 1: 0.6, 0.7, 0.8 or 1.05 s.
            SetPlayerAttackSFX(groundAttackCount);

            groundAttackCount++;
            groundAttactResetTimer = 0.6f;

            playerAttackCombo = PlayerAttackCombo.FirstAttack;

            if (GameInformation.isAutoPlay == true)
            {
                StartCoroutine(this.ComboTimer(0.425f, 0));
            }
            else
            {
                // In manual play, attack stays set for an extra 0.175 s after firstTime; in
                // autoplay it is released right away.
                StartCoroutine(this.ComboTimer(0.425f, 0.175f));
            }

            player.state.TimeScale = 1.5f;
            player.AnimationName = "empty";
            player.state.SetAnimation(0, "[Attack] Basic Combo 1", false);

            if (PhotonNetwork.connected)
            {
                this.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 1", 1.5f, CharacterType + "BasicCombo12"
                  , GameInformation.CharacterPlayer, this.transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
        //두번째 공격
        else if (groundAttackCount == 2)
        {
            SetPlayerAttackSFX(groundAttackCount);

            groundAttackCount++;
            groundAttactResetTimer = 0.7f;

            playerAttackCombo = PlayerAttackCombo.SecondAttack;

            if (GameInformation.isAutoPlay == true)
            {
                StartCoroutine(this.ComboTimer(0.425f, 0));
            }
            else
            {
                StartCoroutine(this.ComboTimer(0.425f, 0.475f));
            }

            player.state.TimeScale = 1.5f;
            player.AnimationName = "empty";
            player.state.SetAnimation(0, "[Attack] Basic Combo 2", false);

            if (PhotonNetwork.connected)
            {
                this.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 2", 1.5f, CharacterType + "BasicCombo12"
                  , GameInformation.CharacterPlayer, this.transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
        //세번째 공격
        else if (groundAttackCount == 3)
        {
            SetPlayerAttackSFX(groundAttackCount);

            groundAttackCount++;
            groundAttactResetTimer = 0.8f;

            playerAttackCombo = PlayerAttackCombo.ThirdAttack;

            if (GameInformation.isAutoPlay == true)
            {
                StartCoroutine(this.ComboTimer(0.5f, 0));
            }
            else
            {
                StartCoroutine(this.ComboTimer(0.5f, 0));
            }

            player.state.TimeScale = 1.5f;
            player.AnimationName = "empty";
            player.state.SetAnimation(0, "[Attack] Basic Combo 3", false).TrackTime = 0;
            // This overrides the 1.5 set above, so step 3 plays at double speed locally while
            // remote copies are told 1.5.
            player.state.TimeScale = 2.0f;

            if (PhotonNetwork.connected)
            {
                this.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 3", 1.5f, CharacterType + "BasicCombo34"
                  , GameInformation.CharacterPlayer, this.transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
        //네번째 공격
        else if (groundAttackCount == 4)
        {
            SetPlayerAttackSFX(groundAttackCount);

            // Because of the wrap, ComboTimer sees groundAttackCount == 1 on the last step, which
            // makes it clear IsUseCombo instead of chaining.
            groundAttackCount = 1;
            groundAttactResetTimer = 1.05f;
            playerAttackCombo = PlayerAttackCombo.FourthdAttack;
            StartCoroutine(CameraShakeTImer(0.4f));
            // The fourth step uses the same timer in both modes, and ComboTimer skips the forward
            // nudge for it.
            StartCoroutine(this.ComboTimer(1.05f, 0));
            player.state.TimeScale = 1.5f;
            player.AnimationName = "empty";
            player.state.SetAnimation(0, "[Attack] Basic Combo 4", false).TrackTime = 0;

            if (PhotonNetwork.connected)
            {
                this.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 4", 1.5f, CharacterType + "BasicCombo34"
                  , GameInformation.CharacterPlayer, this.transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
    }

    IEnumerator CameraShakeTImer(float time)
    {
        yield return new WaitForSeconds(time);
    }

    private void SetPlayerAttackSFX(int nGroundAttackCount, string strName = "")
    {
        // Steps 1 and 2 share the clip ending in Attack1; for CharacterPlayer 1 on step 3, the
        // name is "1_Attack3" followed by strName.
        if (nGroundAttackCount == 2)
        {
            nGroundAttackCount = 1;
        }
        // Every step except 4 stops the previous clip first, so the finishing blow overlaps the
        // sound before it.
        if (nGroundAttackCount != 4)
        {
            SoundManager.Instance.StopSFX(audioName);
        }
        SoundManager.Instance.PlaySFX(GameInformation.CharacterPlayer.ToString() + "_Attack" + nGroundAttackCount.ToString() + strName);
        // Stored so the next step can stop this clip.
        audioName = GameInformation.CharacterPlayer.ToString() + "_Attack" + nGroundAttackCount.ToString() + strName;

    }
    #region ComboResetTimer
    /// <summary>
    /// Three-state countdown: while positive it loses Time.deltaTime each frame, a negative
    /// overshoot is clamped to 0 on the next frame, and only a frame that finds exactly 0 restarts
    /// the combo at step 1. After step 1's 0.6 s at 60 fps, that is about 36 frames of counting,
    /// one frame to clamp and one to reset.
    /// </summary>
    void ComboResetTimer()
    {
        if (groundAttactResetTimer > 0)
        {
            groundAttactResetTimer -= Time.deltaTime;
        }
        else if (groundAttactResetTimer < 0)
        {
            groundAttactResetTimer = 0;
        }
        else if (groundAttactResetTimer == 0)
        {
            groundAttackCount = 1;
        }
    }
    #endregion

    #region ComboTimer
    /// <summary>
    /// Times one combo step in three waits. With ComboTimer(0.425, 0.175): after 0.31875 s come the
    /// forward nudge and slash sounds; after another 0.10625 s the next input is allowed or a
    /// queued step is chained; after a final 0.175 s attack is cleared, 0.6 s in all.
    /// </summary>
    public IEnumerator ComboTimer(float firstTime = 0, float secondTime = 0)
    {
        yield return new WaitForSeconds(firstTime * 0.75f);
        // On every step but the fourth, sets movement to a forward push in the facing direction;
        // FixedUpdate applies it and lets it decay.
        if (playerAttackCombo != PlayerAttackCombo.FourthdAttack)
        {
            if (player.skeleton.FlipX)
            {
                RightPress(playerMoveSpeedInLobby);
            }
            else
            {
                LeftPress(playerMoveSpeedInLobby);
            }
            
        }

        // A reported hit plays the hit sound together with the miss sound; otherwise only the miss
        // sound plays.
        if (FindClosestEnemyHitSlashEffect())
        {
            SoundManager.Instance.PlaySFX("SlashHitEffect");
            SoundManager.Instance.PlaySFX("SlashMiss");
        }
        else
        {
            SoundManager.Instance.PlaySFX("SlashMiss");
        }

        // Mid-combo, attack input and the queued-combo flag are closed for the rest of this step's
        // window.
        if (groundAttackCount != 1)
        {
            GcontrolScreen.IsCanAttack = false;
            GcontrolScreen.IsUseCombo = false;
        }

        
        yield return new WaitForSeconds((firstTime * 0.25f));
        // After the last step the count has wrapped to 1, so a queued combo is dropped rather than
        // starting a new cycle.
        if(groundAttackCount == 1)
        {
            GcontrolScreen.IsUseCombo = false;
        }
        GcontrolScreen.IsCanAttack = true;

        // AttackPressGround calls StopAllCoroutines, which also stops this coroutine at its next
        // yield. The autoplay check below still runs, but the secondTime wait and the attack reset
        // are left to the new step's timer.
        if (GcontrolScreen.IsUseCombo == true)
        {
            PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Attack;

            AttackPressGround();
        }
        if(GameInformation.isAutoPlay == true)
        {
            if(GcontrolScreen.IsUseCombo == false)
            {
                // These autoplay flags are set only when no step was chained.
                isReadyAttackAutoPlay = true;
                randomToAttackAgainAutoPlay = true;
            }
        }
        yield return new WaitForSeconds(secondTime);

        if(GameInformation.isAutoPlay == false)
        {
            PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Idle;
        }
        
        // Clearing attack re-enables d-pad movement in FixedUpdate.
        attack = false;
    }
    #endregion

    #region FindClosestEnemyHitSlashEffect
    public bool FindClosestEnemyHitSlashEffect()
    {
        return true;
    }
    #endregion

    #region FindAllEnemySeenInCameraWhenAttack
    public override void FindAllEnemySeenInCameraWhenAttack()
    {
    }
    #endregion


}
