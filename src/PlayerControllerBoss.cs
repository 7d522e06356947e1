/*
 * Drives the locally owned player in a boss stage: d-pad movement in FixedUpdate, a four-stage
 * ground combo, taking damage, dying and reviving, and sending each animation change to other
 * Photon clients by RPC. Awake stores the instance in the static field only when offline or when
 * the parent PhotonView is owned, and FixedUpdate returns early for remote copies, so only the
 * owner reads input. Skeleton data is swapped between the Battle and Attack assets on demand,
 * cached in skelData, and armor is reapplied after each swap. Combo progress is shared by
 * groundAttackCount, groundAttactResetTimer (counted down in Update) and the ComboTimer coroutine,
 * which opens and closes controllerScreen.IsCanAttack and IsUseCombo. Camera and background
 * scrolling follow the parent's local position inside fixed bands.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using System.Linq;

public class PlayerControllerBoss : PhotonControl
{
    /// <summary>
    /// Behaviour state read by FixedUpdate to block input (Hit, Dying, Clear, Attack) and written
    /// by ComboTimer, PlayerTakeDamage and CompleteAnimation, which sets Dead, Walk or Idle when an
    /// animation ends.
    /// </summary>
    public enum PlayerBehaviourEvent
    {
        Attack, Walk, Jump, Hit, Dying, Idle, Clear,Dead
    }

    /// <summary>
    /// Set in Awake only for the offline or owned instance, so with several networked players it
    /// points at the local one.
    /// </summary>
    public static PlayerControllerBoss playerControllerBoss;

    /// <summary>
    /// Object with a SkeletonAnimation whose AnimationName is reassigned in instantiateHitEffect to
    /// replay a splash.
    /// </summary>
    [SerializeField] GameObject HitEffect;
    /// <summary>
    /// Its world position is where damage, Miss and Absorb texts are placed.
    /// </summary>
    [SerializeField] GameObject playerTextPosition;

    private BossBackgroundScroll bossBackgroundScroll;

    /// <summary>
    /// GameObject of the skeleton bone named "shadow", found in Start; its world y minus 300
    /// becomes the parent's local z after every move.
    /// </summary>
    private GameObject shadowObject;
    /// <summary>
    /// Horizontal offset added to the parent on each PlayerKnockback tick; copied from
    /// PlayerTakeDamage's fDirection.
    /// </summary>
    private float fKnockbackDirection;
    /// <summary>
    /// While true, FixedUpdate reads no d-pad input and only keeps the Battle idle animation
    /// playing, unless the state is Hit.
    /// </summary>
    public bool isLockFromSkill;
    public int nTargetCount;

    /// <summary>
    /// Slot of this player in BossGenerator.damageDealt, derived in Awake from the room string;
    /// stays at its default when not connected and owned.
    /// </summary>
    public int indexInDamageDealt;

    public SkeletonAnimation Revive;

    public PlayerBehaviourEvent playerBehaviourEvent;

    private void Awake()
    {
        // Offline there is only one player, so the instance is always stored; online only the copy
        // whose parent PhotonView is owned becomes the static reference.
        if (!PhotonNetwork.connected || (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine))
        {
            playerControllerBoss = this;
        }
        playerBehaviourEvent = PlayerBehaviourEvent.Walk;

        // CharacterPlayer 0 selects the male character and 1 the female one; any other value
        // leaves CharacterType as it was.
        if (GameInformation.CharacterPlayer == 0)
        {
            CharacterType = "MaleCharacter";
        }
        else if (GameInformation.CharacterPlayer == 1)
        {
            CharacterType = "FemaleCharacter";
        }

        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
        {
            Debug.Log("문자값 : " + GameInformation.currentRoom);
            Debug.Log("플레이어 인덱스 : " + GameInformation.currentRoom.Split('+').ToList().FindIndex(x => x.Split(':')[0].Equals(GameInformation.FinalUsername)));
            // Splits the room string on '+' and compares the part before ':' in each entry with
            // the username; for "A:3+B:5" and username "B" the index is 1, and -1 when no entry
            // matches.
            indexInDamageDealt = GameInformation.currentRoom.Split('+').ToList().FindIndex(x => x.Split(':')[0].Equals(GameInformation.FinalUsername));
        }
    }

    private void Start()
    {
        // BossGenerator.bossGenerator must already exist when Start runs; it supplies both the
        // background scroller and the control panel used by FixedUpdate.
        bossBackgroundScroll = BossGenerator.bossGenerator.GetComponent<BossBackgroundScroll>();
        controllerScreen = BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>();

        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
        {
            // The owner seeds playerHp from the shared HP and sends its equipment atlas names with
            // OthersBuffered, so clients that join later also receive them; the viewID tells
            // receivers which player to dress.
            playerHp = GameInformation.CurHp;
            transform.parent.GetComponent<PhotonView>().RPC("PlayerSetEquipment", PhotonTargets.OthersBuffered, GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name, GameInformation.GlovestAtlas.name, GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name, GameInformation.CharacterPlayer , transform.parent.GetComponent<PhotonView>().viewID);
        }


        if (!PhotonNetwork.connected || (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine))
        {
            // Skeleton swap pattern used throughout: remember FlipX, clear track 0 with "empty",
            // load the Battle asset from the bundle only if skelData lacks it, then reinitialize
            // with it.
            originalFlipX = player.skeleton.FlipX;

            player.state.SetAnimation(0, "empty", false);

            if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle))) == null)
            {
                tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                // Instantiate appends "(Clone)", which is seven characters, so trimming makes the
                // name equal the skeleton string and lets the Find below and every later lookup
                // hit the cached copy.
                tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                skelData.Add(tempSkelData);
            }

            player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
            player.Initialize(true);

            // Initialize(true) rebuilds the skeleton from the data asset, so equipment attachments
            // and the remembered facing are applied again afterwards.
            ChangeArmor(GameInformation.CharacterPlayer);

            player.skeleton.FlipX = originalFlipX;
        }

        // Runs for remote copies too, so every instance starts in the looping Battle idle at
        // normal speed.
        player.state.SetAnimation(0, "[Battle] Idle1", true);
        player.state.TimeScale = 1;

        // Camera bands: local x strictly between 260 and 460 makes the camera follow horizontally,
        // local y above 65 makes it follow vertically at parent y + 85; at (300, 80) both apply,
        // at (100, 80) only y, at (100, 40) the camera stays put.
        if (transform.parent.localPosition.x > 260 && transform.parent.localPosition.x < 460 && transform.parent.localPosition.y > 65)
        {
            Camera.main.transform.position = new Vector3(transform.parent.position.x, transform.parent.position.y + 85, Camera.main.transform.position.z);
        }
        else if (transform.parent.localPosition.x > 260 && transform.parent.localPosition.x < 460)
        {
            Camera.main.transform.position = new Vector3(transform.parent.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
        else if (transform.parent.localPosition.y > 65)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, transform.parent.position.y + 85, Camera.main.transform.position.z);
        }

        // Walks the bones under the first child of the SkeletonUtility root and keeps the last one
        // named "shadow".
        foreach (SkeletonUtilityBone utilityBone in transform.GetComponent<SkeletonUtility>().GetBoneRoot().GetChild(0).GetComponentsInChildren<SkeletonUtilityBone>())
        {
            if (utilityBone.gameObject.name == "shadow")
            {
                shadowObject = utilityBone.gameObject;
            }
        }

        // Depth from the shadow's height: a shadow at world y 120 gives local z -180, so a lower
        // ground position gives a smaller z.
        transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
    }

    private void Update()
    {
        // Runs every frame regardless of FixedUpdate's guards, so the combo reset timer keeps
        // counting during cutscenes and while input is blocked.
        ComboResetTimer();
    }

    private void FixedUpdate()
    {
        // Guards in order: cutscene, remote copy, and boss entrance not finished; any of them
        // skips the whole step, including the skill-lock idle handling.
        if (BossGenerator.bossGenerator.IsCutScene) return;

        if (PhotonNetwork.connected && !transform.parent.GetComponent<PhotonView>().isMine)
        {
            return;
        }


        if (!BossGenerator.bossGenerator.entranceComplete) return;


        if (isLockFromSkill)
        {
            if (!playerBehaviourEvent.Equals(PlayerBehaviourEvent.Hit))
            {
                // True when track 0 is empty or playing something other than Idle1, so the looping
                // idle is not restarted and its RPC not resent every physics step.
                if (!(player.state.GetCurrent(0) != null && player.AnimationName.Equals("[Battle] Idle1")))
                {
                    if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)))
                    {
                        originalFlipX = player.skeleton.FlipX;
                        player.state.SetAnimation(0, "empty", false);
                    
                        if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle))) == null)
                        {
                            tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                            tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                            skelData.Add(tempSkelData);
                        }



                        player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                        player.Initialize(true);

                        ChangeArmor(GameInformation.CharacterPlayer);

                        player.skeleton.FlipX = originalFlipX;
                    }

                    player.state.SetAnimation(0, "[Battle] Idle1", true);
                    player.state.TimeScale = 1;

                    // Remote copies receive the idle with time scale 1 and the Battle skeleton
                    // name so they can perform the same swap.
                    if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1F, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
                }
            }

            return;
        }

        // Looked up lazily by name; it can still be null afterwards, which the movement test below
        // allows for by falling through to the idle branch.
        if (dpadController == null)
        {
            dpadController = VCDPadBase.GetInstance("dpad");
        }

        if (controllerScreen.IsDying)
        {
            return;
        }

        // No movement while hit, dying, clearing the stage or inside a combo, nor while a skill is
        // active that does not allow attacking.
        if (playerBehaviourEvent.Equals(PlayerBehaviourEvent.Hit) ||
            playerBehaviourEvent.Equals(PlayerBehaviourEvent.Dying) ||
            playerBehaviourEvent.Equals(PlayerBehaviourEvent.Clear) ||
            playerBehaviourEvent.Equals(PlayerBehaviourEvent.Attack) ||
            (controllerScreen.IsUseSkill && !controllerScreen.IsSkillCanAttack))
        {
            return;
        }

        // Any pressed direction takes the moving branch; with no direction pressed, or no d-pad
        // yet, the else branch switches to idle.
        if (dpadController != null && !dpadController.Pressed(VCDPadBase.EDirection.None)) //움직일때.
        {
            if (!(player.state.GetCurrent(0) != null && player.AnimationName.Equals("[Battle] Running")))
            {
                if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)))
                {
                    originalFlipX = player.skeleton.FlipX;
                    player.state.SetAnimation(0, "empty", false);
                    
                    if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle))) == null)
                    {
                        tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                        tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                        skelData.Add(tempSkelData);
                    }

                    player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                    player.Initialize(true);

                    ChangeArmor(GameInformation.CharacterPlayer);

                    player.skeleton.FlipX = originalFlipX;
                }

                player.state.SetAnimation(0, "[Battle] Running", true);
                // The running RPC carries the movement time scale so remote playback speed matches
                // the local one.
                if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Running", GameInformation.PlayerMovementSpeedTimescale, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }

            // Reapplied every step while running, so a change to PlayerMovementSpeedTimescale
            // takes effect without restarting the animation.
            if (player.AnimationName.Equals("[Battle] Running"))
            {
                player.state.TimeScale = GameInformation.PlayerMovementSpeedTimescale;
            }

            if (dpadController.Right)
            {
                PlayerFace();

                // The bound is tested before moving, so x can end up to 4.5 past it; from 684 a
                // step reaches 688.5 and further right presses are then ignored.
                if (transform.parent.localPosition.x < 684.5f)
                {
                    // MoveTowards caps the step at PlayerMovementSpeed * 10: with speed 0.3 the
                    // step is 3 instead of 4.5. The Vector2 result drops z, so the next line
                    // restores z from the shadow.
                    transform.parent.localPosition = Vector2.MoveTowards(transform.parent.localPosition, new Vector2(transform.parent.localPosition.x + 4.5F, transform.parent.localPosition.y), GameInformation.PlayerMovementSpeed * 10);
                    transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);

                    // Background scrolls by the nominal 4.5 only while the player is inside the
                    // horizontal camera band, even when MoveTowards moved less.
                    if (transform.parent.localPosition.x > 260 && transform.parent.localPosition.x < 460)
                    {
                        bossBackgroundScroll.BackgroundRightMove(4.5F);
                    }
                }
            }

            if (dpadController.Left)
            {
                PlayerFace();

                if (transform.parent.localPosition.x > 32.5f)
                {
                    transform.parent.localPosition = Vector2.MoveTowards(transform.parent.localPosition, new Vector2(transform.parent.localPosition.x - 4.5F, transform.parent.localPosition.y), GameInformation.PlayerMovementSpeed * 10);
                    transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);

                    if (transform.parent.localPosition.x > 260 && transform.parent.localPosition.x < 460)
                    {
                        bossBackgroundScroll.BackgroundLeftMove(4.5F);
                    }
                }
            }

            // Vertical steps are 1.125 when combined with left or right and 3.375 when pressed
            // alone; up is allowed below y 188.5, and the background only scrolls while y is above
            // 67.5.
            if (dpadController.Up)
            {
                if (dpadController.Right || dpadController.Left)
                {
                    if (transform.parent.localPosition.y < 188.5f)
                    {
                        if (transform.parent.localPosition.y > 67.5f)
                        {
                            bossBackgroundScroll.BackgroundUpMove(1.125F);
                        }

                        transform.parent.localPosition = Vector2.MoveTowards(transform.parent.localPosition, new Vector2(transform.parent.localPosition.x, transform.parent.localPosition.y + 1.125F), GameInformation.PlayerMovementSpeed * 10);
                        transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
                    }
                }
                else
                {
                    if (transform.parent.localPosition.y < 188.5f)
                    {
                        if (transform.parent.localPosition.y > 67.5f)
                        {
                            bossBackgroundScroll.BackgroundUpMove(3.375F);
                        }

                        transform.parent.localPosition = Vector2.MoveTowards(transform.parent.localPosition, new Vector2(transform.parent.localPosition.x, transform.parent.localPosition.y + 3.375F), GameInformation.PlayerMovementSpeed * 10);
                        transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
                    }
                }
            }

            if (dpadController.Down)
            {
                if (dpadController.Right || dpadController.Left)
                {
                    // Down is allowed while y is above 5, checked before the step, so y can drop
                    // to about 5 - 3.375 = 1.625 at most.
                    if (transform.parent.localPosition.y > 5.0f)
                    {
                        if (transform.parent.localPosition.y > 67.5f)
                        {
                            bossBackgroundScroll.BackgroundDownMove(1.125F);
                        }

                        transform.parent.localPosition = Vector2.MoveTowards(transform.parent.localPosition, new Vector2(transform.parent.localPosition.x, transform.parent.localPosition.y - 1.125F), GameInformation.PlayerMovementSpeed * 10);
                        transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
                    }
                }
                else
                {
                    if (transform.parent.localPosition.y > 5.0f)
                    {
                        if (transform.parent.localPosition.y > 67.5f)
                        {
                            bossBackgroundScroll.BackgroundDownMove(3.375F);
                        }

                        transform.parent.localPosition = Vector2.MoveTowards(transform.parent.localPosition, new Vector2(transform.parent.localPosition.x, transform.parent.localPosition.y - 3.375F), GameInformation.PlayerMovementSpeed * 10);
                        transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
                    }
                }
            }


            // Camera follow is evaluated after all four directions have moved the parent in this
            // step.
            if (transform.parent.localPosition.x > 260 && transform.parent.localPosition.x < 460 && transform.parent.localPosition.y > 65)
            {
                Camera.main.transform.position = new Vector3(transform.parent.position.x, transform.parent.position.y + 85, Camera.main.transform.position.z);
            }
            else if (transform.parent.localPosition.x > 260 && transform.parent.localPosition.x < 460)
            {
                Camera.main.transform.position = new Vector3(transform.parent.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
            else if (transform.parent.localPosition.y > 65)
            {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, transform.parent.position.y + 85, Camera.main.transform.position.z);
            }
        }
        else
        {
            // Same idle switch as the skill-lock path, applied when no direction is pressed.
            if (!(player.state.GetCurrent(0) != null && player.AnimationName.Equals("[Battle] Idle1")))
            {
                if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)))
                {
                    originalFlipX = player.skeleton.FlipX;
                    player.state.SetAnimation(0, "empty", false);
                    
                    if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle))) == null)
                    {
                        tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                        tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                        skelData.Add(tempSkelData);
                    }

                    player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                    player.Initialize(true);

                    ChangeArmor(GameInformation.CharacterPlayer);

                    player.skeleton.FlipX = originalFlipX;
                }

                player.state.SetAnimation(0, "[Battle] Idle1", true);
                player.state.TimeScale = 1;
                if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, true, "[Battle] Idle1", 1F, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
    }

    /// <summary>
    /// Empty override: calling SetAttack on this class has no effect.
    /// </summary>
    public override void SetAttack(float resettime, float timeScale, string BasicComboAnimationName, string AttackName)
    {
        
    }

    public override void AttackPressGround()
    {
        // Stops the pending ComboTimer and any CompleteAnimation wait, so only the new stage's
        // timer runs; if called from inside ComboTimer, that coroutine ends here as well.
        StopAllCoroutines();

        // Each stage advances the count, sets the reset window and starts ComboTimer(first,
        // second): stage 1 uses 0.6 s and (0.425, 0.175), stage 2 0.7 s and (0.425, 0.475), stage
        // 3 0.925 s and (0.75, 0.325); under auto play the second wait is 0.
        if (groundAttackCount == 1)
        {
            groundAttackCount++;

            groundAttactResetTimer = 0.6F;

            if (GameInformation.isAutoPlay)
            {
                StartCoroutine(ComboTimer(0.425F, 0));
            }
            else
            {
                StartCoroutine(ComboTimer(0.425F, 0.175F));
            }

            player.state.TimeScale = 1.5F;

            // The Attack skeleton holds the combo animations, so it is swapped in if the Battle
            // asset is currently loaded.
            if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)))
            {
                originalFlipX = player.skeleton.FlipX;
                player.state.SetAnimation(0, "empty", false);
                
                if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack))) == null)
                {
                    tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)));
                    tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                    skelData.Add(tempSkelData);
                }

                player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)));
                player.Initialize(true);

                ChangeArmor(GameInformation.CharacterPlayer);

                player.skeleton.FlipX = originalFlipX;
            }

            player.state.SetAnimation(0, "[Attack] Basic Combo 1", false);
            if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 1", 1.5F, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
        }
        else if (groundAttackCount == 2)
        {
            groundAttackCount++;

            groundAttactResetTimer = 0.7F;

            if (GameInformation.isAutoPlay)
            {
                StartCoroutine(ComboTimer(0.425F, 0));
            }
            else
            {
                StartCoroutine(ComboTimer(0.425F, 0.475F));
            }

            player.state.TimeScale = 1.5F;

            if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)))
            {
                originalFlipX = player.skeleton.FlipX;
                player.state.SetAnimation(0, "empty", false);

                if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack))) == null)
                {
                    tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)));
                    tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                    skelData.Add(tempSkelData);
                }

                player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)));
                player.Initialize(true);

                ChangeArmor(GameInformation.CharacterPlayer);

                player.skeleton.FlipX = originalFlipX;
            }

            player.state.SetAnimation(0, "[Attack] Basic Combo 2", false);
            if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 2", 1.5F, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
        }
        else if (groundAttackCount == 3)
        {
            groundAttackCount++;

            groundAttactResetTimer = 0.925F;
            if (GameInformation.isAutoPlay)
            {
                StartCoroutine(ComboTimer(0.75F, 0));
            }
            else
            {
                StartCoroutine(ComboTimer(0.75F, 0.325F));
            }

            player.state.TimeScale = 1.5F;

            if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)))
            {
                originalFlipX = player.skeleton.FlipX;
                player.state.SetAnimation(0, "empty", false);
                
                if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack))) == null)
                {
                    tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)));
                    tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                    skelData.Add(tempSkelData);
                }

                player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)));
                player.Initialize(true);

                ChangeArmor(GameInformation.CharacterPlayer);

                player.skeleton.FlipX = originalFlipX;
            }

            // TrackTime is set to 0 on the returned entry so the stage plays from its first frame.
            player.state.SetAnimation(0, "[Attack] Basic Combo 3", false).TrackTime = 0;
            if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 3", 1.5F, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
        }
        else if (groundAttackCount == 4)
        {
            // Stage 4 wraps the count back to 1, so the next press starts the chain again; its
            // ComboTimer waits 0.525 s twice with no trailing wait.
            groundAttackCount = 1;

            groundAttactResetTimer = 1.05F;
            StartCoroutine(ComboTimer(1.05F, 0F));

            player.state.TimeScale = 1.5F;

            if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)))
            {
                originalFlipX = player.skeleton.FlipX;
                player.state.SetAnimation(0, "empty", false);
                
                if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack))) == null)
                {
                    tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)));
                    tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                    skelData.Add(tempSkelData);
                }

                player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack)));
                player.Initialize(true);

                ChangeArmor(GameInformation.CharacterPlayer);

                player.skeleton.FlipX = originalFlipX;
            }

            player.state.SetAnimation(0, "[Attack] Basic Combo 4", false).TrackTime = 0;
            if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 4", 1.5F, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
        }

        // Random.Range(0, 4) on ints yields 0 to 3, picking one of four attack voice clips; a
        // CharacterPlayer other than 0 or 1 plays none.
        if (GameInformation.CharacterPlayer == 0)
        {
            int randomValue = Random.Range(0, 4);
            if (randomValue == 0)
            {
                SoundManager.Instance.PlaySFX("MaleS_Attack01", false);
            }
            else if (randomValue == 1)
            {
                SoundManager.Instance.PlaySFX("MaleS_Attack02", false);
            }
            else if (randomValue == 2)
            {
                SoundManager.Instance.PlaySFX("MaleS_Attack03", false);
            }
            else
            {
                SoundManager.Instance.PlaySFX("MaleS_Attack04", false);
            }
        }
        else if (GameInformation.CharacterPlayer == 1)
        {
            int randomValue = Random.Range(0, 4);
            if (randomValue == 0)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Attack01", false);
            }
            else if (randomValue == 1)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Attack02", false);
            }
            else if (randomValue == 2)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Attack03", false);
            }
            else
            {
                SoundManager.Instance.PlaySFX("FemaleS_Attack04", false);
            }
        }
    }

    public override void FindAllEnemySeenInCameraWhenAttack()
    {
        // Flags every active object tagged "EnemyParent" whose first child still has tempEnemyHp
        // above 0; this body performs no position or camera test.
        GameObject[] enemys = GameObject.FindGameObjectsWithTag("EnemyParent");

        foreach (var enemy in enemys)
        {
            if (enemy.activeInHierarchy && enemy.transform.GetChild(0).GetComponent<BossInfo>().tempEnemyHp > 0)
            {
                enemy.transform.GetChild(0).GetComponent<BossControlEvent>().isSwordWillDamage = true;
            }
        }
    }

    public override void ChangeArmor(int character)
    {
        // Helpers are created per call; gloves and sword use shared slot names, while shirt,
        // shorts and boots use the male or female variant.
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();
        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();

        if (character == 0)
        {
            // Only ShirtAtlas is tested, yet all five atlases come from the same source: this
            // instance's fields when it is set, otherwise GameInformation's. A character value
            // other than 0 or 1 changes nothing.
            if (ShirtAtlas == null)
            {
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, GameInformation.ShirtAtlas, regionNames.SHIRTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE, GameInformation.ShortAtlas, regionNames.SHORTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, GameInformation.BootsAtlas, regionNames.BOOTSMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            }
            else
            {
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTMALE, attachmentNames.SHIRTMALE, ShirtAtlas, regionNames.SHIRTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTMALE, attachmentNames.SHORTMALE, ShortAtlas, regionNames.SHORTMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSMALE, attachmentNames.BOOTSMALE, BootsAtlas, regionNames.BOOTSMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, SwordAtlas, regionNames.SWORD, this);
            }
        }
        else if (character == 1)
        {
            if (ShirtAtlas == null)
            {
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, GameInformation.ShirtAtlas, regionNames.SHIRTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, GameInformation.ShortAtlas, regionNames.SHORTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GameInformation.GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, GameInformation.BootsAtlas, regionNames.BOOTSFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, GameInformation.SwordAtlas, regionNames.SWORD, this);
            }
            else
            {
                meshPartsChanger.ChangeEquipment(player, slotNames.SHIRTFEMALE, attachmentNames.SHIRTFEMALE, ShirtAtlas, regionNames.SHIRTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SHORTFEMALE, attachmentNames.SHORTFEMALE, ShortAtlas, regionNames.SHORTFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.GLOVES, attachmentNames.GLOVES, GlovestAtlas, regionNames.GLOVES, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.BOOTSFEMALE, attachmentNames.BOOTSFEMALE, BootsAtlas, regionNames.BOOTSFEMALE, this);
                meshPartsChanger.ChangeEquipment(player, slotNames.SWORD, attachmentNames.SWORD, SwordAtlas, regionNames.SWORD, this);
            }
        }
    }



    public void PlayerTakeDamage(int totalEnemyDamage, bool isHitFront, int nHitMove = 0, float fDirection = 0)
    {
        // Damage is floored at 1, so 0 or -5 both become 1.
        if (totalEnemyDamage <= 1)
        {
            totalEnemyDamage = 1;
        }

        // Random.Range(1, 4) on ints gives 1 to 3, choosing Hit01 to Hit03.
        int randomValue = Random.Range(1, 4);
        if (GameInformation.CharacterPlayer == 0)
        {
            SoundManager.Instance.PlaySFX("MaleS_Hit0" + randomValue, false);
        }
        else
        {
            SoundManager.Instance.PlaySFX("FemaleS_Hit0" + randomValue, false);
        }

        instantiateHitEffect("Attack Splash");
        if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateHitEffect", PhotonTargets.Others, "Attack Splash", transform.parent.GetComponent<PhotonView>().viewID); ;
        InstantiateDamageText(totalEnemyDamage);
        if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID, "TakeDamage", totalEnemyDamage);

        // HP is taken from the shared GameInformation value; playerHp is only synced online, and
        // the new HP is broadcast buffered with max HP and username before the local slider is
        // refreshed.
        GameInformation.CurHp -= totalEnemyDamage;
        if (PhotonNetwork.connected) playerHp = GameInformation.CurHp; ;

        if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerHpBoss", PhotonTargets.OthersBuffered, GameInformation.CurHp, GameInformation.MaxHp, GameInformation.FinalUsername);
        BossGenerator.bossGenerator.HpSliderChange();

        if (GameInformation.CurHp > 0)
        {
            // Only nHitMove 2 causes a stagger with knockback; any other value keeps the current
            // state and just runs the shake below.
            if (nHitMove == 2)
            {
                playerBehaviourEvent = PlayerBehaviourEvent.Hit;

                // The stagger cancels any combo in progress: attacks are allowed again, the queued
                // combo is dropped and the next press starts at stage 1.
                controllerScreen.IsCanAttack = true;
                controllerScreen.IsUseCombo = false;
                groundAttackCount = 1;

                string playerHitAnimation = string.Empty;
                if (isHitFront)
                {
                    playerHitAnimation = "[Battle] Hit 1 BACKUP";
                }
                else
                {
                    playerHitAnimation = "[Battle] Hit 2 BACKUP";
                }

                // Stops ComboTimer so it cannot later overwrite the Hit state with Attack or Idle.
                StopAllCoroutines();

                if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)))
                {
                    originalFlipX = player.skeleton.FlipX;
                    player.state.SetAnimation(0, "empty", false);
                    
                    if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle))) == null)
                    {
                        tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                        tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                        skelData.Add(tempSkelData);
                    }

                    player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                    player.Initialize(true);

                    ChangeArmor(GameInformation.CharacterPlayer);

                    player.skeleton.FlipX = originalFlipX;
                }

                // Time scale 2 is also passed to CompleteAnimation as the divisor, so for a 0.6 s
                // hit animation the Hit state ends after 0.3 s.
                player.state.TimeScale = 2;
                player.state.SetAnimation(0, playerHitAnimation, false);
                StartCoroutine(CompleteAnimation(playerHitAnimation, player.state.TimeScale));

                if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
                {
                    transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, playerHitAnimation, player.state.TimeScale, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
                    transform.parent.GetComponent<PhotonView>().RPC("CompleteAnim", PhotonTargets.Others, playerHitAnimation, player.state.TimeScale, transform.parent.GetComponent<PhotonView>().viewID);
                }

                // CancelInvoke first prevents two knockback loops from stacking; the loop runs
                // until CompleteAnimation's CancelInvoke stops it when the hit animation ends.
                fKnockbackDirection = fDirection;
                CancelInvoke("PlayerKnockback");
                InvokeRepeating("PlayerKnockback", 0, 0.01f);
            }

            // Shake: moves right 0.15 first, then alternates -0.3 and +0.3 every 0.08 s. Reset at
            // 0.3 s stops the shake invokes and puts the child back at the origin.
            PlayerTakeDamageAnimReset();
            transform.localPosition += new Vector3(0.15f, 0, 0);
            InvokeRepeating("PlayerTakeDamageAnimRight", 0.04f, 0.08f);
            InvokeRepeating("PlayerTakeDamageAnimLeft", 0.08f, 0.08f);
            Invoke("PlayerTakeDamageAnimReset", 0.3f);

        }
        else
        {
            // Death path: IsDying stops FixedUpdate input, colliders are disabled, equipped pets
            // are notified, and Dying plays at scale 1 until CompleteAnimation deactivates the
            // player.
            controllerScreen.IsDying = true;

            foreach (CapsuleCollider component in GetComponents<CapsuleCollider>())
            {
                component.enabled = false;
            }

            for (int i = 0; i < BossGenerator.bossGenerator.petForestEquipped.Count; i++)
            {
                BossGenerator.bossGenerator.petForestEquipped[i].GetComponent<BossPetControlEvent>().PlayerDead();
            }

            if (!player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)))
            {
                originalFlipX = player.skeleton.FlipX;
                player.state.SetAnimation(0, "empty", false);
                
                if (skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle))) == null)
                {
                    tempSkelData = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                    tempSkelData.name = tempSkelData.name.Substring(0, tempSkelData.name.Length - 7);

                    skelData.Add(tempSkelData);
                }

                player.skeletonDataAsset = skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle)));
                player.Initialize(true);

                ChangeArmor(GameInformation.CharacterPlayer);

                player.skeleton.FlipX = originalFlipX;
            }

            player.state.TimeScale = 1;
            // Remote copies get both the Dying animation and a CompleteAnim call so they run the
            // same end-of-animation handling.
            if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
            {
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Dying", 1F, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Battle), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
                transform.parent.GetComponent<PhotonView>().RPC("CompleteAnim", PhotonTargets.Others, "[Battle] Dying", 1F, transform.parent.GetComponent<PhotonView>().viewID);
            }

            player.state.SetAnimation(0, "[Battle] Dying", false);
            StartCoroutine(CompleteAnimation("[Battle] Dying"));
        }
    }

    public void instantiateHitEffect(string skillName)
    {
        // Assigning null first makes the following assignment of the same name restart the
        // animation.
        HitEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
        HitEffect.GetComponent<SkeletonAnimation>().AnimationName = skillName;
    }

    public void InstantiateDamageText(int totalEnemyDamage)
    {
        GameObject tempObj;

        // Reuses the first pooled text object and removes it from the pool; when the pool is empty
        // a new DamageText prefab is instantiated from the UI bundle.
        if (BossGenerator.bossGenerator.damageTextAnimPool.Count > 0)
        {
            tempObj = BossGenerator.bossGenerator.damageTextAnimPool[0];
            tempObj.SetActive(true);
            BossGenerator.bossGenerator.damageTextAnimPool.RemoveAt(0);
        }
        else
        {
            tempObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, "DamageText"), transform.position, Quaternion.identity);
        }

        // The number takes the color of the prefab's critBackground, unlike PlayerAbsorbDamage
        // which uses white.
        tempObj.GetComponent<EnemyShowText>().DamageCounter.color = tempObj.GetComponent<EnemyShowText>().critBackground.color;
        tempObj.transform.position = playerTextPosition.transform.position;
        tempObj.GetComponent<EnemyShowText>().DamagePlayAnim(26, 0);
        tempObj.GetComponent<EnemyShowText>().DamageCounter.text = totalEnemyDamage.ToString();
    }

    public void PlayerDodgeDamage()
    {
        GameObject tempObj;

        // Same pooling as InstantiateDamageText, but shows "Miss" with 80 passed to
        // DamagePlayAnim.
        if (BossGenerator.bossGenerator.damageTextAnimPool.Count > 0)
        {
            tempObj = BossGenerator.bossGenerator.damageTextAnimPool[0];
            tempObj.SetActive(true);
            BossGenerator.bossGenerator.damageTextAnimPool.RemoveAt(0);
        }
        else
        {
            tempObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, "DamageText"), transform.position, Quaternion.identity);
        }

        tempObj.GetComponent<EnemyShowText>().DamageCounter.color = tempObj.GetComponent<EnemyShowText>().critBackground.color;
        tempObj.transform.position = playerTextPosition.transform.position;
        tempObj.GetComponent<EnemyShowText>().DamagePlayAnim(80, 0);
        tempObj.GetComponent<EnemyShowText>().DamageCounter.text = "Miss";
    }

    public void PlayerAbsorbDamage()
    {
        GameObject tempObj;

        // Same pooling again, showing "Absorb" in white with 50 passed to DamagePlayAnim.
        if (BossGenerator.bossGenerator.damageTextAnimPool.Count > 0)
        {
            tempObj = BossGenerator.bossGenerator.damageTextAnimPool[0];
            tempObj.SetActive(true);
            BossGenerator.bossGenerator.damageTextAnimPool.RemoveAt(0);
        }
        else
        {
            tempObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.dungeon-assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, "DamageText"), transform.position, Quaternion.identity);
        }

        tempObj.GetComponent<EnemyShowText>().DamageCounter.color = Color.white;
        tempObj.transform.position = playerTextPosition.transform.position;
        tempObj.GetComponent<EnemyShowText>().DamagePlayAnim(50, 0);
        tempObj.GetComponent<EnemyShowText>().DamageCounter.text = "Absorb";
    }

    public void DamageDealt(int index, int damage)
    {
        Debug.Log("<color=red> " + index + " 플레이어가 적에게 준 데미지 : </color><color=yellow>" + damage + "</color>");
        // index must be a valid position in damageDealt; the damage is added to that player's
        // running total.
        BossGenerator.bossGenerator.damageDealt[index] += damage;

    }

    /// <summary>
    /// Three states: a positive timer counts down; a value that went below zero is clamped to 0 on
    /// the next frame; at exactly 0 the combo count is reset to 1 on every frame until an attack
    /// sets a new window.
    /// </summary>
    private void ComboResetTimer()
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

    private void PlayerKnockback()
    {
        // Moves the parent without the walking bounds or a z update, then applies the same camera
        // bands as movement.
        transform.parent.localPosition += new Vector3(fKnockbackDirection, 0, 0);

        if (transform.parent.localPosition.x > 260 && transform.parent.localPosition.x < 460 && transform.parent.localPosition.y > 65)
        {
            Camera.main.transform.position = new Vector3(transform.parent.position.x, transform.parent.position.y + 85, Camera.main.transform.position.z);
        }
        else if (transform.parent.localPosition.x > 260 && transform.parent.localPosition.x < 460)
        {
            Camera.main.transform.position = new Vector3(transform.parent.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
        else if (transform.parent.localPosition.y > 65)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, transform.parent.position.y + 85, Camera.main.transform.position.z);
        }
    }

    void PlayerTakeDamageAnimRight()
    {
        // Moves the child 0.3 toward negative x; paired with the +0.3 method to shake it around
        // its offset.
        transform.localPosition += new Vector3(-0.3f, 0, 0);
    }

    void PlayerTakeDamageAnimLeft()
    {
        transform.localPosition += new Vector3(0.3f, 0, 0);
    }

    void PlayerTakeDamageAnimReset()
    {
        // Also cancels its own pending Invoke, so calling it at the start of a new hit drops the
        // previous hit's scheduled reset before a new one is set.
        CancelInvoke("PlayerTakeDamageAnimRight");
        CancelInvoke("PlayerTakeDamageAnimLeft");
        CancelInvoke("PlayerTakeDamageAnimReset");

        transform.localPosition = Vector3.zero;
    }

    private void PlayerFace()
    {
        // Facing comes from the local x of the d-pad's first grandchild: positive sets FlipX,
        // negative clears it, zero keeps the current facing.
        if (dpadController.transform.GetChild(0).GetChild(0).localPosition.x > 0)
            GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
        else if (dpadController.transform.GetChild(0).GetChild(0).localPosition.x < 0)
            GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
    }

    public IEnumerator ComboTimer(float firstTime = 0, float secondTime = 0)
    {
        // firstTime is split in two halves; for stage 1 with 0.425 the checks happen at about
        // 0.2125 s and 0.425 s.
        yield return new WaitForSeconds(firstTime / 2f);

        // Mid-chain (count not 1) attacks are closed and any earlier combo request cleared, so
        // only a request made after this point can continue the chain.
        if(groundAttackCount != 1)
        {
            controllerScreen.IsCanAttack = false;
            controllerScreen.IsUseCombo = false;
        }

        yield return new WaitForSeconds(firstTime / 2f);

        // After stage 4 the count is back to 1, so any request is dropped and the chain ends.
        if (groundAttackCount == 1)
        {
            controllerScreen.IsUseCombo = false;
        }

        controllerScreen.IsCanAttack = true;



        if (controllerScreen.IsUseCombo)
        {
            playerBehaviourEvent = PlayerBehaviourEvent.Attack;

            FindAllEnemySeenInCameraWhenAttack();
            // A non-master client also asks the others to flag enemies, so the flag is set on
            // their copies too.
            if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient) transform.parent.GetComponent<PhotonView>().RPC("FindAllEnemySeenInCameraWhenAttack", PhotonTargets.Others);

            // Starts the next stage; its StopAllCoroutines ends this coroutine, so the trailing
            // wait and Idle below are skipped for chained stages.
            AttackPressGround();
        }

        yield return new WaitForSeconds(secondTime);

        // Under auto play the state is left as it is rather than reset to Idle.
        if (!GameInformation.isAutoPlay)
        {
            playerBehaviourEvent = PlayerBehaviourEvent.Idle;
        }
    }

    public IEnumerator CompleteAnimation(string DoneAnim, float divisor = 1)
    {
        // Waits the animation's duration from the currently loaded skeleton data divided by
        // divisor, e.g. 1.2 s at divisor 2 waits 0.6 s.
        yield return new WaitForSeconds(player.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor);

        // Cancels every pending Invoke on this component, which includes the knockback loop and
        // any shake steps.
        CancelInvoke();

        // Dying turns into Dead: the parent is moved to (0, -100, 0) and deactivated; Revive
        // restores Walk, input and colliders; any other animation returns to Idle.
        if (DoneAnim.Equals("[Battle] Dying"))
        {
            playerBehaviourEvent = PlayerBehaviourEvent.Dead;
            transform.parent.position = new Vector3(0, -100, 0);
            transform.parent.gameObject.SetActive(false);
        }
        else if (DoneAnim.Equals("[Battle] Revive"))
        {
            playerBehaviourEvent = PlayerBehaviourEvent.Walk;
            controllerScreen.IsDying = false;

            foreach (CapsuleCollider component in GetComponents<CapsuleCollider>())
            {
                component.enabled = true;
            }
        }
        else
        {
            playerBehaviourEvent = PlayerBehaviourEvent.Idle;
        }
    }

   public IEnumerator CompleteReviveAnim(string DoneAnim)
    {
        // Plays on the separate Revive skeleton and mirrors it to other clients, then clears it
        // with "empty" after the wait.
        Revive.AnimationName = "Revive";
        if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerRevive", PhotonTargets.Others, "Revive", transform.parent.GetComponent<PhotonView>().viewID);

        // The wait uses the duration of DoneAnim in this object's own skeleton data, not in the
        // Revive skeleton's data.
        yield return new WaitForSeconds(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration);

        Revive.AnimationName = "empty";
        if (PhotonNetwork.connected) transform.parent.GetComponent<PhotonView>().RPC("PlayerRevive", PhotonTargets.Others, "empty", transform.parent.GetComponent<PhotonView>().viewID);
    }
}
