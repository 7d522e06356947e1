/*
 * Drives a player avatar in the lobby and mine scenes on each physics step. It makes the main
 * camera follow the avatar between two x bounds, applies gravity through a CharacterController,
 * and then reads the joystick to choose walking, idle or mining. RightPress and LeftPress turn
 * input into a horizontal movement vector, which CheckIfPlayerIsGrounded applies on the following
 * step, so movement trails input by one step. PlayerAnim, PlayerIdleAnim and the MiningAnim
 * coroutine switch Spine animations and share the Duration timer and the isPlayMineAnim flag. In
 * the mine, standing still starts a mining cycle that plays the swing and then this player's
 * production effect.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class PlayerControllerLobby : MonoBehaviour {
    /// <summary>
    /// Camera bounds, compared with the parent's local x. Between them the camera follows the
    /// player; at or past them it is pulled to the bound and the portal arrow shows. They are
    /// static, so every instance shares them.
    /// </summary>
    public static float Max_X = 25.8f;
    public static float Min_X = 0.1f;
    /// <summary>
    /// Walking limits on the parent's x. They are wider than the camera bounds, so the player can
    /// walk past the point where the camera stops.
    /// </summary>
    public static float Char_Max_X = 34.175f;
    public static float Char_Min_X = -10f;

    /// <summary>
    /// Speed in units per second, also used in the mine. CheckIfPlayerIsGrounded scales movement by
    /// the step time, so over a 0.02 s step 4.8 becomes 0.096 units.
    /// </summary>
    float playerMoveSpeedInLobby = 4.8f;

    [SerializeField]
    SkeletonAnimation player;
    public CharacterController controller;
    public GameObject petFollowGround;
    public GameObject petFollowMidAir;
    public GameObject petFollowAir;
    /// <summary>
    /// Displacement applied by CheckIfPlayerIsGrounded. It stays scaled after each Move, so without
    /// new input the old horizontal speed shrinks by the step time each step (4.8, then 0.096, then
    /// 0.00192) instead of stopping at once.
    /// </summary>
    public Vector3 movement = Vector3.zero;
    /// <summary>
    /// Only y is read. It builds up while airborne and is zeroed once the controller is grounded.
    /// </summary>
    public Vector3 velocity;
    VCDPadBase.EDirection Lastdirection = VCDPadBase.EDirection.Left;

    public bool isPlayerSkillPreviewOpen = false;

    /// <summary>
    /// This player's slot in the Photon player list. MineMove sets it, and MiningAnim uses it to
    /// index the per-player effect arrays.
    /// </summary>
    int index = 0;
    int iCount = 0;
    public float MineAnimationSppeed = 0.7f;
    public float MineDelayTime = 0.9f;
    public float AnimDelay = 0.5f;
    public float DirectionValue = 2.5f;
    public bool isPlayMineAnim = false;
    public static bool EffectPlaying = false;
    public static bool g_EffectPlaying = false;
    float nowAnimDuration;
    /// <summary>
    /// Idle timer for PlayerIdleAnim. PlayerAnim sets it to -10 so the next idle call picks a new
    /// clip at once instead of waiting out nowAnimDuration.
    /// </summary>
    float Duration;

    void Start()
    {
        petFollowGround.transform.localPosition = new Vector3(petFollowGround.transform.localPosition.x, 0.2f, petFollowGround.transform.localPosition.z);
        Lastdirection = VCDPadBase.EDirection.Left;
        // Replaces the serialized reference, so the SkeletonAnimation must be on this same
        // GameObject.
        player = GetComponent<SkeletonAnimation>();
    }

    void FixedUpdate() {
        // Strictly inside (Min_X, Max_X), the camera follows the player in world space. This reads
        // transform.parent, so this object needs a parent.
        if (transform.parent.localPosition.x > Min_X && transform.parent.localPosition.x < Max_X) {
            // MoveTowards limits camera travel to 0.09 units per step, so the camera eases toward
            // the player instead of snapping.
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position,
                new Vector3(transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z), 0.09f);

            if (LobbyManager.Instance != null)
                LobbyManager.Instance.HidePortalArrow();
        }
        else if (transform.parent.localPosition.x >= Max_X || transform.parent.localPosition.x <= Min_X) {
            // While the skill preview is open, the camera stays put and the arrow state is not
            // changed.
            if (!isPlayerSkillPreviewOpen) {
                if (transform.parent.localPosition.x >= Max_X) {
                    if (Camera.main.transform.localPosition.x != Max_X) {
                        Camera.main.transform.localPosition = Vector3.MoveTowards(Camera.main.transform.localPosition,
                            new Vector3(Max_X, Camera.main.transform.localPosition.y, Camera.main.transform.localPosition.z), 0.09f);
                    }
                }
                else if (transform.parent.localPosition.x <= Min_X) {
                    if (Camera.main.transform.localPosition.x != Min_X) {
                        Camera.main.transform.localPosition = Vector3.MoveTowards(Camera.main.transform.localPosition,
                            new Vector3(Min_X, Camera.main.transform.localPosition.y, Camera.main.transform.localPosition.z), 0.09f);
                    }
                }

                if (LobbyManager.Instance != null)
                    LobbyManager.Instance.ShowPortalArrow();
            }
        }

        // Gravity and the previous step's movement are applied before this step's input is read,
        // so a press takes effect one step later.
        CheckIfPlayerIsGrounded();

        switch (VCDPadBase.eDirection) {
            case VCDPadBase.EDirection.Right:
                Lastdirection = VCDPadBase.EDirection.Right; // 가장 마지막 방향을 Right 로...
                break;
            case VCDPadBase.EDirection.Left:
                Lastdirection = VCDPadBase.EDirection.Left; // 가장 마지막 방향을 Left 로...
                break;
        }

        // Only "Mine" uses the mining controls; "Lobby" and every other scene walk with LobbyMove.
        switch (GameInformation.SceneName) {
            case "Lobby":
                LobbyMove();
                break;
            case "Mine":
                MineMove();
                break;
            default:
                LobbyMove();
                break;
        }
    }

    public void LobbyMove() {
        // Holding Right at Char_Max_X skips the walk and falls through to the checks below, which
        // can end in PlayerIdleAnim.
        if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Right)) {
            if (transform.parent.localPosition.x < Char_Max_X) {
                PlayerFace();
                PlayerAnim(true, "[Normal] Walking", 1.0f);
                RightPress(playerMoveSpeedInLobby);
                return;
            }
        }
        // Left stops walking at Char_Min_X; on reaching it, control falls through to the checks
        // below.
        if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Left) && transform.parent.localPosition.x > Char_Min_X) {
                PlayerFace();
                PlayerAnim(true, "[Normal] Walking", 1.0f);
                LeftPress(playerMoveSpeedInLobby);
        }
        else if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Down)) {
            PlayerFace();
            PlayerAnim(true, "[Normal] Idle1", 1.0f);
        }
        else if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Up)) {
            PlayerFace();
            PlayerAnim(true, "[Normal] Idle1", 1.0f);
        }
        else {
            PlayerIdleAnim();
        }
    }

    public void MineMove() {
        // While any direction is held, no mining starts. A direction blocked at its limit leaves
        // the animation unchanged.
        if (!UGUIjoystick.Get.Look(UGUIjoystick.EDirection.None)) {
                if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Right)) {
                    if (transform.parent.localPosition.x < Char_Max_X) {
                        PlayerFace();
                        PlayerAnim(true, AnimationNames.PRODUCTION_TYPE + " Walking", 1.0f);
                        RightPress(playerMoveSpeedInLobby);
                        return;
                    }
                }
                if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Left)) {
                    if (transform.parent.position.x > Char_Min_X) {
                        PlayerFace();
                        PlayerAnim(true, AnimationNames.PRODUCTION_TYPE + " Walking", 1.0f);
                        LeftPress(playerMoveSpeedInLobby);
                        return;
                    }
                }
                if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Down)) {
                    PlayerFace();
                    PlayerAnim(true, "[Jungle] Idle", 1.0f);
                }
                else if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Up)) {
                    PlayerFace();
                    PlayerAnim(true, "[Jungle] Idle", 1.0f);
                }
        }
        else if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.None) && PRODUCTION.ProductionBase.g_bStopProceeding == false) {
            // FindIndex returns the first player whose nickname matches, so duplicate nicknames
            // share the first slot.
            index = System.Array.FindIndex(PhotonNetwork.playerList, x => x.NickName == PhotonNetwork.player.NickName);
            StartCoroutine(MiningAnim(ProductionManager.Jungle));
        }
        else
            PlayerAnim(true, "[Jungle] Idle", 1.0f);
    }

    /// <summary>
    /// One mining swing: play the production animation, wait 40% of its length, stop and restart
    /// this player's effect in front of them, then wait another 50% before a new swing may start.
    /// With a 1 s clip, that is 0.4 s before the hit and 0.5 s after the effect coroutines finish.
    /// </summary>
    public IEnumerator MiningAnim(bool Jungle) {
        // When not mining, show idle and leave isPlayMineAnim untouched.
        if (!GameInformation.isMining) {
            PlayerAnim(true, "[Jungle] Idle", 1.0f);
            yield break;
        }

        if (isPlayMineAnim)
            yield break;

        isPlayMineAnim = true;

        ProductionEffectAnimation.EffectKinds eEffect = Jungle ? ProductionEffectAnimation.EffectKinds.JUNGLE_CUT :
            ProductionEffectAnimation.EffectKinds.MINE;

        string AnimationName = string.Format("{0}{1}", AnimationNames.PRODUCTION_TYPE, Jungle ? " farming" : " mining");

        // The clip does not loop, so the swing plays once per cycle.
        player.state.SetAnimation(0, AnimationName, 0.2f, false);
        float duration = player.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(AnimationName).duration;

        yield return new WaitForSeconds(duration* 0.4f);

        // If production stopped mid-swing, clear the flag so MineMove can start a later cycle, and
        // skip the sound and effects.
        if (PRODUCTION.ProductionBase.g_bStopProceeding) {
            isPlayMineAnim = false;
            yield break;
        }

        SoundManager.Instance.PlaySFX(Jungle ? "ForestMining" : "Mining", false, 0f, 1f, -1f);
        // Runs on the ProductionEffectAnimation object and waits for it, stopping whatever effect
        // this slot still shows before a new one starts.
        yield return ProductionEffectAnimation.Get.StartCoroutine(ProductionEffectAnimation.Get.
            OtherEffectStop(eEffect, index));

        Vector3 vPos = Vector3.zero;

        // FlipX true means facing right (see PlayerFace), so the effect goes DirectionValue ahead.
        // For parent x 10, it lands at 12.5 facing right and 7.5 facing left. Lastdirection is
        // updated to match.
        if(player.Skeleton.FlipX) {
            vPos = transform.parent.position + new Vector3(DirectionValue, 0, 0);
            Lastdirection = VCDPadBase.EDirection.Right;
        }
        else {
            vPos = transform.parent.position + new Vector3(-DirectionValue, 0, 0);
            Lastdirection = VCDPadBase.EDirection.Left;
        }

        vPos.y = -2.701486f;

        // Jungle cuts also show a grass skeleton at the effect spot before the effect starts.
        if (eEffect == ProductionEffectAnimation.EffectKinds.JUNGLE_CUT) {
            ProductionEffectAnimation.Get.m_OtherPlayerEffectAnimation[index].Jungle_Idle_Skeleton.gameObject.SetActive(true);
            ProductionEffectAnimation.Get.m_OtherPlayerEffectAnimation[index].Jungle_Idle_Skeleton.AnimationName = "[Grass] Idle";
            ProductionEffectAnimation.Get.m_OtherPlayerEffectAnimation[index].Jungle_Idle_Skeleton.transform.position = vPos;
        }

        yield return ProductionEffectAnimation.Get.StartCoroutine(ProductionEffectAnimation.Get.OtherEffectStart(eEffect, false, vPos, index));

        // Frees this slot once the effect coroutine has finished.
        ProductionEffectAnimation.Get.m_OtherEffectKinds[index] = ProductionEffectAnimation.EffectKinds.None;

        if (g_EffectPlaying)
        {
            g_EffectPlaying = false;
        }

        // For mine effects, silence the shared effect audio source.
        if (!ProductionManager.Jungle) {
            ProductionEffectAnimation.Get.EffectAnimation.audioSource.enabled = false;
            ProductionEffectAnimation.Get.EffectAnimation.audioSource.Stop();
        }

        yield return new WaitForSeconds(duration * 0.5f);

        // The flag is cleared only here and at the early stop exit, so MineMove's repeated
        // StartCoroutine calls cannot overlap swings.
        isPlayMineAnim = false;
    }

    /// <summary>
    /// Replaces the whole vector, so y and z restart at 0 and gravity is added again in the next
    /// CheckIfPlayerIsGrounded.
    /// </summary>
    public void RightPress(double movementSpeed) {
        movement = Vector3.right * (float)movementSpeed;
    }

    public void LeftPress(double movementSpeed) {
        movement = Vector3.left * (float)movementSpeed;
    }

    /// <summary>
    /// Right sets FlipX and Left clears it; with neither held, the facing is kept.
    /// </summary>
    void PlayerFace() {
        if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Right)) {
            player.skeleton.FlipX = true;
        }
        else if (UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Left)) {
            player.skeleton.FlipX = false;
        }
    }

    /// <summary>
    /// Adds the accumulated vertical velocity and a fixed -9.8 pull to movement, scales the result
    /// by the step time, and moves the controller.
    /// </summary>
    void CheckIfPlayerIsGrounded() {
        //calculate movement
        movement.y += velocity.y;
        movement += new Vector3(0, -9.8f, 0);
        movement *= Time.deltaTime;
        controller.Move(movement);

        //if grounded, reset velocity
        if (controller.isGrounded) {
            velocity = Vector3.zero;
        }
        else {
            // With gravity.y at -9.81 and a 0.02 s step, each airborne step changes velocity.y by
            // +0.196 - 0.3 = -0.104, so the fall speeds up slowly until grounded.
            velocity = new Vector3(velocity.x, velocity.y - (Physics.gravity.y * Time.deltaTime) - 0.3f, velocity.z);
        }
    }

    /// <summary>
    /// Does not restart a clip the component already reports as its current looping animation, so
    /// calling this every step keeps the walk loop smooth.
    /// </summary>
    public void PlayerAnim(bool loop, string anim, float timeScale) {
        Duration = -10f;

        if (!string.IsNullOrEmpty(player.AnimationName) && player.loop && player.AnimationName.Equals(anim))
        {
            return;
        }

        player.state.SetAnimation(0, anim, 0f, loop);
    }

    /// <summary>
    /// Plays random one-shot idle clips back to back. Each call adds the step time to Duration;
    /// once it reaches the clip length, or is negative after PlayerAnim, it picks Idle1 to Idle5
    /// and restarts the timer.
    /// </summary>
    public void PlayerIdleAnim() {
        Duration += Time.deltaTime;

        if (Duration >= 0f && Duration < nowAnimDuration)
            return;

        Duration = 0;
        string Animation = string.Empty;

        // Integer Random.Range excludes the upper bound, so this gives 1 to 5.
        int index = Random.Range(1, 6);
        Animation = string.Format("[Normal] Idle{0}", index);

        nowAnimDuration = player.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(Animation).duration;
        player.timeScale = 1.0f;
        player.state.SetAnimation(0, Animation, 0.2f, false);
    }
    /// <summary>
    /// Blanks AnimationName for one frame, then restores the previous name.
    /// </summary>
    private IEnumerator PlayerAnimCoroutine(bool loop, string anim, float timeScale) {
        var oldAnim = player.AnimationName;
        player.AnimationName = null;
        yield return null;
        player.AnimationName = oldAnim;
    }

    public void ChangeAnimation(string SkeletonAnimationName) {
    }
}
