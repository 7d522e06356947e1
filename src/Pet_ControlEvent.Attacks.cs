/*
 * Runs a pet's normal attacks and skills. PetAttack chooses between a normal attack and a skill
 * from the attack number and the cooldown. A skill may first play a full-screen cutscene through
 * PetCutScene, or it may fire at once. SetAttack spaces hits out over time, spawns bullets locally
 * and mirrors them to other clients through Photon RPCs. CompleteAnim waits out an animation's
 * length, pausing while the pet's time scale is zero, then resets behaviour state and the shared
 * flags on GeneratorParent.forestGenerator. SkillCooldownStart and SummonTimer count per-frame
 * timers down to zero.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public partial class Pet_ControlEvent : MonoBehaviour
{
    #region PUBLIC_FUNCTION
    /// <summary>
    /// Plays the skill cutscene, waits for it to end, then fires the skill hits and restores
    /// camera, UI and sorting. The destination and isParent arguments are passed to SetAttack
    /// unchanged.
    /// </summary>
    private IEnumerator PetCutScene(GameObject destination, bool isParent)
    {
        #region BEFORE_ACTION
        // Marks the skill as active. CompleteAnim("Skill") clears the flag again and resets the
        // per-pet skill kill counters.
        GeneratorParent.forestGenerator.isPetDoingSkill = true;
        // Looks up the canvas and the HUD objects by name once and caches them. GameObject.Find
        // only returns active objects, so this lookup must happen while they are still active.
        if (cutSceneUIControl == null)
        {
            PetCutSceneCanvas = GameObject.Find("PetCutSceneCanvas");
            cutSceneUIControl = new GameObject[]
            {
                GameObject.Find("MiniMap Camera"),
                GameObject.Find("ForestHUDPanel"),
                GameObject.Find("ControllerPanel")
            };
        }
        if (cutSceneAnimation == null)
        {
            // Reuses a pooled cutscene object whose name matches OriginalName when one exists. The
            // Find result is a UnityEngine.Object, so it counts as true only when non-null. The
            // object is removed from the pool so it cannot be handed out twice.
            if (EnemySpawn.enemySpawn.PetCutscenePool.Count > 0 && EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName)))
            {
                cutSceneAnimation = EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName));
                cutSceneAnimation.gameObject.SetActive(true);
                cutSceneAnimation.transform.GetChild(0).gameObject.SetActive(true);
                EnemySpawn.enemySpawn.PetCutscenePool.Remove(
                    EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName)));
            }
            else
            {
                // With no pooled copy, the cutscene prefab is loaded from the animation asset
                // bundle under OriginalName + "CutScene", and its second child is positioned and
                // scaled by hand.
                cutSceneAnimation =
                    Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                        GameInformation.animationPrefabBundleVersion, OriginalName + "CutScene"));
                cutSceneAnimation.transform.GetChild(1).localPosition = new Vector3(-169f, -336f, -1f);
                cutSceneAnimation.transform.GetChild(1).localScale = new Vector3(226.7971f, 151.312f, 1f);
            }
            // Instantiate adds "(Clone)" to the name. Renaming the object to OriginalName lets the
            // pool lookup above match it when it comes back.
            cutSceneAnimation.name = OriginalName;
        }
        else
        {
            // The cutscene is already cached on this pet, so only the root and its skeleton child
            // (child 0) need reactivating.
            cutSceneAnimation.SetActive(true);
            cutSceneAnimation.transform.GetChild(0).gameObject.SetActive(true);
        }
        // Raises the cutscene canvas above other canvases for the length of the cutscene. It drops
        // back to 0 once the wait below ends.
        PetCutSceneCanvas.GetComponent<Canvas>().sortingOrder = 2;
        if (cutSceneUIControl == null)
        {
            foreach (var obj in cutSceneUIControl)
            {
                obj.SetActive(false);
            }
        }
        // Re-initializes the skeleton so the clip "animation" plays from its first frame, without
        // looping, each time the cutscene is reused.
        cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().Initialize(false);
        cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        PlaySFX("CutSceneSFX");
        CameraShake.cameraShake.cameraShakeAnim.Stop();
        // Hands the skeleton, its animation name and cutsceneDelay to the generator's DestroyObj
        // coroutine, which runs alongside this one.
        StartCoroutine(GeneratorParent.forestGenerator.DestroyObj(cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>(), cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName, cutsceneDelay, false));
        #endregion
        #region TOTAL_ATTACK_PART
        // Parents the cutscene under the generator's cutscene canvas without keeping world
        // position. Zero offsets make the rect match its anchors.
        cutSceneAnimation.GetComponent<RectTransform>().SetParent(GeneratorParent.forestGenerator.petCutSceneCanvas.transform, false);
        cutSceneAnimation.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        cutSceneAnimation.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        cutSceneAnimation.GetComponent<RectTransform>().localPosition = Vector3.zero;

        Camera.main.transform.localPosition = new Vector3(0, 3.5f, Camera.main.transform.localPosition.z);
        // Saves the camera rig position, which is put back at the end of this coroutine.
        PlayerControllerParent.GetController().cameraParentOrigPos =
            PlayerControllerParent.GetController().cameraParent.transform.position;
        // Mirrors the cutscene to match the pet's facing and moves the camera rig 4 units to the
        // pet's side. For example, a flipped pet at x 10 puts the rig at x 14, y -3.2.
        if (pet.skeleton.FlipX)
        {
            cutSceneAnimation.GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
            PlayerControllerParent.GetController().cameraParent.transform.position =
                new Vector3(transform.position.x + 4, -3.2f,
                    PlayerControllerParent.GetController().cameraParent.transform.position.z);
        }
        else
        {
            cutSceneAnimation.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            PlayerControllerParent.GetController().cameraParent.transform.position =
                new Vector3(transform.position.x - 4, -3.2f,
                    PlayerControllerParent.GetController().cameraParent.transform.position.z);
        }
        // Moves the cutscene to index 0, the child that PetCutSceneIgnoreTimeScale watches.
        cutSceneAnimation.transform.SetSiblingIndex(0);

        // Blocks until the cutscene's skeleton child is no longer active in the hierarchy.
        yield return StartCoroutine(PetCutSceneIgnoreTimeScale());
        PetCutSceneCanvas.GetComponent<Canvas>().sortingOrder = 0;
        if (cutSceneUIControl == null)
        {
            foreach (var obj in cutSceneUIControl)
            {
                obj.SetActive(true);
            }
        }
        // Draws the pet above other renderers during the skill. The value drops to 0 after
        // cutsceneDelay, and CompleteAnim sets it again.
        gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
        // The target choice matches the non-cutscene path in PetAttack. A debuff is skipped when
        // the destination passed in is the player.
        if (totalNumberSkill > 0)
        {
            // Follow-position skills start a separate hit sequence for each chosen ally: itself,
            // every other living companion, and the player. A debuff is aimed at the destination.
            if (isBulletSkillFollowPosition)
            {
                if (skillBuffIncludeItself)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, gameObject, true));
                }

                if (skillBuffIncludeCompanion)
                {
                    for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; i++)
                    {
                        // Skips dead companions and this pet's own slot, so the self-buff above is
                        // not applied twice.
                        if (GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0 && GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex)
                        {
                            StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, GeneratorParent.forestGenerator.petForestEquipped[i], true));
                        }
                    }
                }

                if (skillBuffIncludePlayer)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, PlayerControllerParent.GetController().player.transform.parent.gameObject, true));
                }

                if (skillDebuff && destination != PlayerControllerParent.GetController().player.transform.parent.gameObject)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent));
                }
            }
            else if (!isSkillBaseOnDistance)
            {
                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent));
            }
            else
            {
                // Distance-based skills pass a base x that lies petSkillDistance from the pet
                // toward the target. For example, a pet at x 5, a target at x 2 and a distance of
                // 3 give a base x of 2.
                if (transform.position.x > destination.transform.position.x)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent, transform.position.x - petSkillDistance));
                }
                else
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent, transform.position.x + petSkillDistance));
                }
            }

            // Turns this pet's collider off during the skill. CompleteAnim turns it back on after
            // a Hit, Attack or Skill animation.
            if (OriginalName.Equals("FireSerpent"))
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }
        }

        pet.state.SetAnimation(0, "Skill", false);
        // Both sound names, with and without the underscore, are played.
        PlaySFX(OriginalName + "_Skill");
        Debug.Log(SoundManager.Instance.SFXVolume);
        PlaySFX(OriginalName + "Skill");
        // Resets the animation state to normal speed for the skill clip.
        pet.state.TimeScale = 1;

        #endregion

        // Tells the other clients to play the same Skill animation on this pet's view.
        if (PhotonNetwork.connected)
        {
            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);
        }

        // CompleteAnim runs alongside the delay below, so the state reset does not wait for the
        // camera restore.
        StartCoroutine(CompleteAnim("Skill"));
        // Waits 0.05 s less than cutsceneDelay before the camera and sorting are restored.
        yield return new WaitForSeconds(cutsceneDelay - 0.05f);
        GetComponent<MeshRenderer>().sortingOrder = 0;

        Camera.main.orthographicSize = 7.5f;
        PlayerControllerParent.GetController().cameraParent.transform.position = PlayerControllerParent.GetController().cameraParentOrigPos;
        // Pairs with the FindAllCharacter(0) call that PetAttack makes before it starts the
        // cutscene.
        FindAllCharacter(1);
    }

    /// <summary>
    /// Waits one frame at a time while the first child of the cutscene canvas still has an active
    /// first child. Yielding null, rather than WaitForSeconds, keeps the wait free of
    /// Time.timeScale. With no children on the canvas, it ends at once.
    /// </summary>
    private IEnumerator PetCutSceneIgnoreTimeScale()
    {
        while (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0 && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy)
        {
            yield return null;
        }
    }

    /// <summary>
    /// After frameAtk seconds, places the pet petAttack1Distance beside the destination at the
    /// player's z depth and sets its facing. If the destination is flipped, a destination at x 8
    /// with a distance of 2 puts the pet at x 6 and flips it.
    /// </summary>
    private IEnumerator SetLastHitForSkill(float frameAtk, GameObject destination)
    {
        yield return new WaitForSeconds(frameAtk);

        if (destination.GetComponent<SkeletonAnimation>().skeleton.FlipX)
        {
            transform.position = new Vector3(destination.transform.position.x - petAttack1Distance, transform.position.y, PlayerControllerParent.GetController().player.transform.parent.position.z);
            pet.skeleton.FlipX = true;
        }
        else
        {
            transform.position = new Vector3(destination.transform.position.x + petAttack1Distance, transform.position.y, PlayerControllerParent.GetController().player.transform.parent.position.z);
            pet.skeleton.FlipX = false;
        }
    }

    /// <summary>
    /// Fires totNumAttack hits at the destination, one per entry of frameAtk. Each delay counts
    /// from the previous hit, so the entries are gaps between hits rather than absolute times.
    /// </summary>
    private IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk, GameObject destination,
        bool isParent, float baseOnDistance = 0)
    {
        // i starts at 1 and indexes frameAtk[i - 1]. frameAtk therefore needs at least as many
        // entries as whole hits requested.
        for (int i = 1; i <= totNumAttack; i++)
        {
            // Stops the whole sequence as soon as the controller screen reports dying. Hits not
            // yet fired are dropped.
            if (!controllerScreen.IsDying)
            {
                // While the pet is paused, this undoes the loop increment and waits a frame, so
                // the same hit is retried and no hit is skipped.
                if (pet.timeScale == 0)
                {
                    i -= 1;
                    yield return null;
                }
                else
                {
                    // Normal attack gaps shrink as attack speed rises. A gap of 0.4 with
                    // petAttackSpeedTimeScale 2 waits 0.2 s. Skill gaps are never scaled.
                    if (!attackAnim.Contains("Skill"))
                    {
                        yield return new WaitForSeconds(frameAtk[i - 1] * (1 / petAttackSpeedTimeScale));
                    }
                    else
                    {
                        yield return new WaitForSeconds(frameAtk[i - 1]);
                    }

                    // This pet fires no bullet. It moves onto the destination's x at each hit
                    // instead.
                    if (OriginalName.Equals("Slugoom"))
                    {
                        transform.position = new Vector3(destination.transform.position.x, transform.position.y,
                            PlayerControllerParent.GetController().player.transform.parent.position.z);
                    }
                    else
                    {
                        InstantiateBullet(attackAnim, destination, i, baseOnDistance);
                        if (PhotonNetwork.connected)
                        {
                            // When isParent is true the destination carries the PhotonView.
                            // Otherwise its parent does, and that view's id is sent so other
                            // clients can find the same target.
                            if (isParent)
                            {
                                GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim,
                                    destination.GetComponent<PhotonView>().viewID, i, isParent, baseOnDistance,
                                    GetComponent<PhotonView>().viewID);
                            }
                            else
                            {
                                GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim,
                                    destination.transform.parent.GetComponent<PhotonView>().viewID, i, isParent,
                                    baseOnDistance, GetComponent<PhotonView>().viewID);
                            }
                        }
                    }
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Runs after an animation has played in full, then resets per-attack state based on the first
    /// three letters of DoneAnim. DoneAnim must therefore be at least three characters long.
    /// </summary>
    private IEnumerator CompleteAnim(string DoneAnim, float divisor = 1)
    {
        #region FEEDBACK_AND_VARIABLE_CHANGE
        yield return StartCoroutine(CompleteAnimTimeScale(DoneAnim, divisor));
        // In the "Guild Wars2" scene the pet's resting sorting order is 1; in other scenes it is
        // 0.
        if (GameInformation.SceneName == "Guild Wars2")
        {
            if (gameObject.GetComponent<MeshRenderer>().sortingOrder != 1)
            {
                gameObject.GetComponent<MeshRenderer>().sortingOrder = 1;
            }
        }
        else
        {
            if (gameObject.GetComponent<MeshRenderer>().sortingOrder != 0)
            {
                gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;
            }
        }

        isRandomStandby = false;
        randomStandby = 0;
        if (DoneAnim.Substring(0, 3).Equals("Ski"))
        {
            GeneratorParent.forestGenerator.petUseSkill = false;
        }

        randomAttack = 0;
        targetEnemy = null;

        // After a hit, attack or skill, re-enables the collider that these two pets turn off and
        // returns the behaviour to Clear.
        if (DoneAnim.Substring(0, 3).Equals("Hit") || DoneAnim.Substring(0, 3).Equals("Att") || DoneAnim.Substring(0, 3).Equals("Ski"))
        {
            if (OriginalName.Equals("FireSerpent") || OriginalName.Equals("Slugoom"))
            {
                GetComponent<CapsuleCollider>().enabled = true;
            }
            petBehaviourEvent = PetBehaviourEvent.Clear;
        }
        else if (DoneAnim == "Dying" || DoneAnim == "Exit")
        {
            // Dying and Exit put the pet back in the animation pool inactive. Only summoned pets
            // also reset their behaviour here.
            gameObject.SetActive(false);
            EnemySpawn.enemySpawn.PetAnimPool.Add(gameObject);
            if (isSummon)
            {
                petBehaviourEvent = PetBehaviourEvent.Clear;
            }
        }

        // Ends the skill state that PetCutScene set, and zeroes the skill kill counter of each of
        // the four pet slots.
        if (DoneAnim == "Skill")
        {
            GeneratorParent.forestGenerator.isPetDoingSkill = false;
            GeneratorParent.forestGenerator.pet1Skillkill = 0;
            GeneratorParent.forestGenerator.pet2Skillkill = 0;
            GeneratorParent.forestGenerator.pet3Skillkill = 0;
            GeneratorParent.forestGenerator.pet4Skillkill = 0;
        }
        #endregion
    }

    /// <summary>
    /// Counts elapsed time until it passes the animation's duration divided by divisor. A 1.2 s
    /// clip with divisor 2 waits about 0.6 s. Time stops counting while the pet's time scale is
    /// zero.
    /// </summary>
    private IEnumerator CompleteAnimTimeScale(string DoneAnim, float divisor = 1)
    {
        float time = 0;
        while (GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor >= time)
        {
            if (pet.timeScale != 0)
            {
                time += Time.deltaTime;
            }

            yield return null;
        }
    }

    private IEnumerator TreantSkill()
    {
        // Sets the flag that lets the Treant move once the fixed skill delay has passed.
        yield return new WaitForSeconds(1.533333f);
        isTreantWillMove = true;
    }

    /// <summary>
    /// Counts the skill cooldown down once per frame, starting from origSkillCooldown.
    /// </summary>
    private IEnumerator SkillCooldownStart()
    {   //Start cooldown and wait until done
        tempSkillCooldown = origSkillCooldown;

        while (tempSkillCooldown > 0)
        {
            yield return new WaitForEndOfFrame();
            tempSkillCooldown -= Time.deltaTime;
        }

        // Clamps the last frame's overshoot to exactly 0. PetAttack only takes the skill branch
        // when tempSkillCooldown == 0.
        if (tempSkillCooldown <= 0)
        {
            tempSkillCooldown = 0;
        }
    }

    /// <summary>
    /// Counts summonTime down once per frame, then plays the exit animation. A value that is
    /// already zero or less exits on the first check.
    /// </summary>
    private IEnumerator SummonTimer()
    {
        //Start summon timer and wait until done
        while (summonTime > 0)
        {
            yield return new WaitForEndOfFrame();
            summonTime -= Time.deltaTime;
        }

        if (summonTime <= 0)
        {
            //Exit Pets
            PetExitAnim();
        }
    }

    /// <summary>
    /// Copies the distances used for placement into this pet. These include petAttack1Distance,
    /// used by SetLastHitForSkill, and petSkillDistance, used for distance-based skills.
    /// </summary>
    public void InstantiatePetData(float petDistanceToPlayer, float tempPetDistanceToPlayer, float petMovementDistance,
        float petMinusMovementDistance, float petAttack1Distance, float petAttack2Distance, float petSkillDistance, float PetAdditionalAbsorbDamageToPlayerDuration)
    {
        this.petDistanceToPlayer = petDistanceToPlayer;
        this.tempPetDistanceToPlayer = tempPetDistanceToPlayer;
        this.petMovementDistance = petMovementDistance;
        this.petMinusMovementDistance = petMinusMovementDistance;
        this.petAttack1Distance = petAttack1Distance;
        this.petAttack2Distance = petAttack2Distance;
        this.petSkillDistance = petSkillDistance;
        this.PetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;
    }

    public void PetAttack(int attackNumber, GameObject targetEnemy, bool isParent, bool isPlayerTarget = false)
    {
        //Attack Event
        StopCoroutine("TimerForQuestionMark");
        // Cancels the idle question-mark timer and marks the pet as attacking before it turns
        // toward the target.
        isOnAttackTimer = false;
        petBehaviourEvent = PetBehaviourEvent.Attack;
        FaceEnemy(targetEnemy);
        Debug.Log(targetEnemy.name);
        // Attack number 3 becomes a skill only when the cooldown is at zero. Otherwise the pet
        // makes a normal attack, unless it is a SupportBuff pet.
        if (attackNumber == 3 && tempSkillCooldown == 0)
        {
            if (premiumCompanion)
            {
                // A premium companion may use its skill only when no other skill is in progress.
                // In the guild scene the guild control screen decides this. Elsewhere the cutscene
                // canvas must be empty and the controller screen must not be using a skill.
                bool isFree = GameInformation.SceneName == "Guild Wars2" ? !GuildGenerator.guildGenerator.panelController.GetComponent<GuildControlScreen>().IsUseSkill : GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0 && !controllerScreen.IsUseSkill;
                if (isFree)
                {
                    #region TOTAL_ATTACK_PART
                    // Gathers allies first whenever the skill buffs anyone.
                    if (skillBuffIncludeItself || skillBuffIncludeCompanion || skillBuffIncludePlayer)
                    {
                        FindAllAllies();
                    }

                    // The cooldown starts as soon as the skill is committed, whichever path
                    // follows.
                    StartCoroutine(SkillCooldownStart());
                    // The cinematic runs only during auto-play outside a party. PetCutScene then
                    // fires the hits itself after the cutscene ends.
                    if (GameInformation.isAutoPlay && string.IsNullOrEmpty(GameInformation.PartyID))
                    {
                        FindAllCharacter(0);
                        // The cinematic runs only outside a party. In a party with auto-play, the
                        // skill runs directly as in the branch below.
                        StartCoroutine(PetCutScene(targetEnemy, isParent));
                    }
                    else
                    {
                        PlaySFX(OriginalName + "Skill");
                        PlaySFX(OriginalName + "_Skill");
                        if (totalNumberSkill > 0)
                        {
                            // Holds the last target given to SetAttack. Each branch still passes
                            // its own target directly.
                            GameObject destination = null;
                            if (!OriginalName.Equals("Slugoom"))
                            {
                                if (isBulletSkillFollowPosition)
                                {
                                    if (skillBuffIncludeItself)
                                    {
                                        destination = gameObject;
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, true));
                                    }

                                    if (skillBuffIncludeCompanion)
                                    {
                                        for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; i++)
                                        {
                                            if (GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0 && GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex)
                                            {
                                                destination = GeneratorParent.forestGenerator.petForestEquipped[i];
                                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, true));
                                            }
                                        }
                                    }

                                    if (skillBuffIncludePlayer)
                                    {
                                        destination = PlayerControllerParent.GetController().player.transform.parent.gameObject;
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, true));
                                    }

                                    if (skillDebuff && !isPlayerTarget)
                                    {
                                        destination = targetEnemy;
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent));
                                    }
                                }
                                else if (!isSkillBaseOnDistance)
                                {
                                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
                                }
                                else
                                {
                                    if (transform.position.x > targetEnemy.transform.position.x)
                                    {
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent, transform.position.x - petSkillDistance));
                                    }
                                    else
                                    {
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent, transform.position.x + petSkillDistance));
                                    }
                                }

                                if (OriginalName.Equals("FireSerpent"))
                                {
                                    GetComponent<CapsuleCollider>().enabled = false;
                                }
                            }
                            else
                            {
                                // For Slugoom the collider is turned off, and SetAttack moves the
                                // pet onto the target for each hit. An optional final placement
                                // follows after frameForLastHitSkill seconds.
                                GetComponent<CapsuleCollider>().enabled = false;
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
                                if (frameForLastHitSkill > 0)
                                {
                                    StartCoroutine(SetLastHitForSkill(frameForLastHitSkill, targetEnemy));
                                }
                            }
                        }

                        // Plays the skill clip on this client and the same clip on other clients.
                        // CompleteAnim then clears the state once the clip has run its length.
                        pet.state.SetAnimation(0, "Skill", false);
                        pet.state.TimeScale = 1;

                        if (PhotonNetwork.connected)
                        {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);
                        }
                        StartCoroutine(CompleteAnim("Skill", 1));
                    }
                    #endregion

                }
                else
                {
                    if (!petTypeName.Equals("SupportBuff"))
                    {
                        // While a skill is blocked, a non-support pet makes normal attack 1 or 2,
                        // since the integer Random.Range excludes its upper bound.
                        int attackNum = UnityEngine.Random.Range(1, 3);
                        AttackNormal(attackNum, targetEnemy, isParent);
                    }
                    else
                    {
                        // A support pet has no normal attack, so it just returns to Clear.
                        petBehaviourEvent = PetBehaviourEvent.Clear;
                    }
                }
            }
            else
            {
                // Non-premium pets skip the free-slot check and the cutscene, and run the skill
                // straight away.
                if (skillBuffIncludeItself || skillBuffIncludeCompanion || skillBuffIncludePlayer)
                {
                    FindAllAllies();
                }

                StartCoroutine(SkillCooldownStart());

                PlaySFX(OriginalName + "Skill");

                if (totalNumberSkill > 0)
                {
                    if (!OriginalName.Equals("Slugoom"))
                    {
                        if (isBulletSkillFollowPosition)
                        {
                            if (skillBuffIncludeItself)
                            {
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, gameObject, true));
                            }

                            if (skillBuffIncludeCompanion)
                            {
                                for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; i++)
                                {
                                    if (GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0 && GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex)
                                    {
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, GeneratorParent.forestGenerator.petForestEquipped[i], true));
                                    }
                                }
                            }

                            if (skillBuffIncludePlayer)
                            {
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, PlayerControllerParent.GetController().player.transform.parent.gameObject, true));
                            }

                            if (skillDebuff && !isPlayerTarget)
                            {
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
                            }
                        }
                        else if (!isSkillBaseOnDistance)
                        {
                            StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
                        }
                        else
                        {
                            if (transform.position.x > targetEnemy.transform.position.x)
                            {
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent, transform.position.x - petSkillDistance));
                            }
                            else
                            {
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent, transform.position.x + petSkillDistance));
                            }
                        }

                        if (OriginalName.Equals("FireSerpent"))
                        {
                            GetComponent<CapsuleCollider>().enabled = false;
                        }
                    }
                    else
                    {
                        GetComponent<CapsuleCollider>().enabled = false;
                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
                        if (frameForLastHitSkill > 0)
                        {
                            StartCoroutine(SetLastHitForSkill(frameForLastHitSkill, targetEnemy));
                        }
                    }
                }

                if (OriginalName.Equals("Treant"))
                {
                    // Records the Treant's starting x before TreantSkill lets it move.
                    treanOrigPosition = transform.position.x;
                    StartCoroutine(TreantSkill());
                }

                pet.state.SetAnimation(0, "Skill", false);
                pet.state.TimeScale = 1;

                if (PhotonNetwork.connected)
                {
                    GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);
                }

                // This branch does not start CompleteAnim for Malus, so its state reset does not
                // come from this call.
                if (OriginalName != "Malus")
                {
                    StartCoroutine(CompleteAnim("Skill"));
                }

            }
        }
        else
        {
            // Other attack numbers, or a skill still cooling down, go to the normal attack.
            // SupportBuff pets do nothing here.
            if (!petTypeName.Equals("SupportBuff"))
            {
                AttackNormal(attackNumber, targetEnemy, isParent);
            }
        }
    }
    #endregion
}
