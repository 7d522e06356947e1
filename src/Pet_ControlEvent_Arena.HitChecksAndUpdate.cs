/*
 * Resolves hits on an arena pet from NPC AI enemies into damage, and runs the pet's per-frame
 * behaviour. A sword or skill collider is turned into damage through dodge, critical and
 * damage-reflection rolls. Trigger exits re-arm companion buffs through per-index flags in
 * isPetWillBuffCompanion. Update watches the master's facing and x position and sets
 * isBackToPosition after a short delay; FixedUpdate reads that flag, keeps the pet inside the
 * arena bounds, and moves and animates it according to petBehaviourEvent. When connected,
 * animation changes are sent to other clients through the PetAnim RPC.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System;
using System.Linq;

public partial class Pet_ControlEvent_Arena : MonoBehaviour
{
    /// <summary>
    /// Handles a collider from an AI enemy. Sword hits roll dodge, defence, crit and reflection;
    /// skill hits add a skill multiplier and skill bonuses, then crit and reflection. Colliders
    /// with any other tag do nothing. In both paths, reflected damage reaches the enemy before
    /// PetTakeDamage is applied to this pet.
    /// </summary>
    public void TakeAIEnemyAttackCheck(Collider col)
    {
        // Runs only in the NPC arena mode; in any other mode the collider is ignored.
        if (ArenaHandler.isUser != (int) ArenaType.NPC)
        {
            return;
        }

        // The enemy is found as the first child of the collider's root, so the root needs at least
        // one child. Stats come only from a child tagged EnemyParent, so other colliders are
        // ignored.
        GameObject parent = col.transform.root.GetChild(0).gameObject;
        if (!parent.tag.Equals("EnemyParent"))
            return;
        Pet_Info thisPetInfo = GetComponent<Pet_Info>();
        AIControlEvent_Arena thisAIEnemyInfo = col.transform.root.GetChild(0).GetComponent<AIControlEvent_Arena>();
        if (col.tag.Equals("sword"))
        {
            // Raw attack is a random value between the enemy's AttackMin and AttackMax, rounded to
            // an integer.
            int atkDMG = Mathf.RoundToInt(UnityEngine.Random.Range(thisAIEnemyInfo.aiArenaData.AttackMin, thisAIEnemyInfo.aiArenaData.AttackMax));
            float dodgeRandom = UnityEngine.Random.Range(0.01f, 1f);
            // Dodge is stored as a percentage, so a Dodge of 50 becomes a rate of 0.5.
            float dodgeRate = thisPetInfo.Dodge * 0.01f;
            float enemyHitRate = thisAIEnemyInfo.aiArenaData.HitRate;
            // The hit lands when the pet's dodge rate is no greater than the roll plus the enemy
            // hit rate. Example: dodge 0.5, hit rate 0.2 and roll 0.25 give 0.5 <= 0.45, which is
            // false, so the attack misses. With a roll of 0.4 the sum is 0.6 and the attack hits.
            if (dodgeRate <= dodgeRandom + enemyHitRate)
            {
                float enemyCritRate = thisAIEnemyInfo.aiArenaData.CriticalRate;
                float myCritRandom = UnityEngine.Random.Range(0.01f, 1f);
                // Pet defence is rounded before the formula reduces the raw attack.
                int totalDMG = GameFormulas.Instance.PlayerTotalDamage(atkDMG, Mathf.RoundToInt(thisPetInfo.Defence), 0, 0, false);
                // A crit happens when the enemy's CriticalRate, a fraction, beats a roll in
                // 0.01..1. CriticalDamage is then added as a fraction: 100 damage with
                // CriticalDamage 0.5 becomes 150.
                if (enemyCritRate > myCritRandom)
                {
                    totalDMG = Mathf.RoundToInt(totalDMG * (1.0f + thisAIEnemyInfo.aiArenaData.CriticalDamage));
                }
                // DamageReflection is a percentage of the final damage and is truncated. At 20% of
                // 37 the result is 7.4, so 7 is reflected. Any positive rate reflects at least 1,
                // and that value then passes through the enemy's Def in PetTotalDamage before
                // AiTakeDamage.
                float petRefRate = thisPetInfo.DamageReflection * 0.01f;
                if (petRefRate > 0)
                {
                    int ReflectionDMG = (int)(petRefRate * totalDMG);
                    if (ReflectionDMG <= 0)
                    {
                        ReflectionDMG = 1;
                    }
                    thisAIEnemyInfo.AiTakeDamage(GameFormulas.Instance.PetTotalDamage(ReflectionDMG, Mathf.RoundToInt(thisAIEnemyInfo.aiArenaData.Def), 0, 0), false);
                }

                PetTakeDamage(parent, totalDMG);
            }
            else
            {
                // The miss is shown locally first, then mirrored to the other clients, identified
                // by this pet's view ID.
                PetMissDamage();
                if (PhotonNetwork.connected)
                {
                    GetComponent<PhotonView>().RPC("PetMissDamage", PhotonTargets.Others, GetComponent<PhotonView>().viewID);
                }
            }
        }
        else if (col.tag.Equals("skill"))
        {
            // The id of the skill that hit is read from the movement component on the enemy parent
            // or one of its ancestors.
            int enemySkillID = parent.GetComponentInParent<PhotonNetworkMovement_Arena>().mySkillId;
            int atkDMG = Mathf.RoundToInt(UnityEngine.Random.Range(thisAIEnemyInfo.aiArenaData.AttackMin, thisAIEnemyInfo.aiArenaData.AttackMax));
            // Defence is applied to the raw attack before the skill multiplier, unlike the sword
            // path, where the multiplier does not exist.
            int totalDMG = GameFormulas.Instance.PlayerTotalDamage(atkDMG, Mathf.RoundToInt(thisPetInfo.Defence), 0, 0, false);
            float skillPercentage = 0;
            ArenaPlayerData.SKILL selectedSkill;
            // Looks up the multiplier of the equipped skill whose id matches. If the lookup
            // throws, the multiplier falls back to 0 before SkillDamage is called.
            try
            {
                selectedSkill = System.Array.Find(thisAIEnemyInfo.aiArenaData.EquipSkills, x => x.Skill_Id.Equals(enemySkillID));
                skillPercentage = selectedSkill.SkillMultiplierUsed;
            }
            catch
            {
                skillPercentage = 0;
            }
            totalDMG = GameFormulas.Instance.SkillDamage(totalDMG, skillPercentage);
            // Adds two bonuses on top of the skill damage. The SkillDamageBonus share is truncated
            // and the AddSkillBonusDMG share is rounded. Example: 200 with 0.1 and 0.05 gives 200
            // + 20 + 10 = 230.
            totalDMG = totalDMG + (int)(totalDMG * thisAIEnemyInfo.aiArenaData.SkillDamageBonus) +
                Mathf.RoundToInt(thisAIEnemyInfo.aiArenaData.AddSkillBonusDMG * totalDMG);
            float critRate = thisAIEnemyInfo.aiArenaData.CriticalRate;
            float myCritRandom = UnityEngine.Random.Range(0.01f, 1f);
            if (critRate > myCritRandom)
            {
                totalDMG = Mathf.RoundToInt(totalDMG * (1.0f + thisAIEnemyInfo.aiArenaData.CriticalDamage));
            }
            // Skill damage is floored at 1 after the crit. The sword path has no such floor on its
            // own damage.
            if (totalDMG <= 1)
            {
                totalDMG = 1;
            }
            // Reads the same Pet_Info component as thisPetInfo. Reflection follows the sword
            // rules: truncated, at least 1, then reduced by the enemy's Def.
            float petRefRate = gameObject.GetComponent<Pet_Info>().DamageReflection * 0.01f;
            if (petRefRate > 0)
            {
                int ReflectionDMG = (int)(petRefRate * totalDMG);
                if (ReflectionDMG <= 0)
                {
                    ReflectionDMG = 1;
                }
                thisAIEnemyInfo.AiTakeDamage(GameFormulas.Instance.PetTotalDamage(ReflectionDMG, Mathf.RoundToInt(thisAIEnemyInfo.aiArenaData.Def), 0, 0), false);
            }

            PetTakeDamage(parent, totalDMG);
        }
    }
    /// <summary>
    /// Applies a companion buff when this pet overlaps a DamagePet collider. The source pet is
    /// found either through an enemy bullet's PetDamage or through a PetDamage on the collider
    /// itself. The buff counts when the source buffs companions and this is a different equipped
    /// pet, or when the source buffs itself and the indexes match. The flag for the source's index
    /// is cleared before CheckBuffForCompanion runs, so repeated overlaps do not reapply the buff
    /// until BuffCheckEND sets the flag again.
    /// </summary>
    private void BuffCheck(Collider col)
    {
        if (col.tag.Equals("DamagePet") && isPetWillBuffCompanion != null)
        {
            if (col.GetComponent<EnemyBulletDamage>() != null)
            {
                // Bullet colliders carry EnemyBulletDamage, so the owning pet is reached through
                // the bullet's PetDamage instead of the collider's own.
                Pet_ControlEvent_Arena otherChar = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>();
                if ((otherChar.skillBuffIncludeCompanion && otherChar.petEquippedIndex != this.petEquippedIndex) ||
                    (otherChar.skillBuffIncludeItself && otherChar.petEquippedIndex == this.petEquippedIndex))
                {
                    // Indexed by the source pet's equipped index, which must fall inside the flag
                    // array.
                    if (isPetWillBuffCompanion[otherChar.petEquippedIndex])
                    {
                        isPetWillBuffCompanion[otherChar.petEquippedIndex] = false;
                        otherChar.CheckBuffForCompanion(gameObject);
                    }
                }
            }
            else
            {
                Pet_ControlEvent_Arena otherChar = col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>();
                if ((otherChar.skillBuffIncludeCompanion && otherChar.petEquippedIndex != this.petEquippedIndex) ||
                    (otherChar.skillBuffIncludeItself && otherChar.petEquippedIndex == this.petEquippedIndex))
                {
                    if (isPetWillBuffCompanion[otherChar.petEquippedIndex])
                    {
                        isPetWillBuffCompanion[otherChar.petEquippedIndex] = false;
                        otherChar.CheckBuffForCompanion(gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Leaving a trigger only ends buff overlap; damage is not handled on exit.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        BuffCheckEND(col);

    }
    /// <summary>
    /// Mirror of BuffCheck, run when the overlap ends. It uses the same source lookup and the same
    /// companion-or-self rule. It sets the flag again and calls CheckBuffForCompanion only when the
    /// source's isSkillAOEOnAndOff is set. Without that setting the flag stays cleared after the
    /// first entry, so the buff is granted once.
    /// </summary>
    private void BuffCheckEND(Collider col)
    {
        if (col.tag.Equals("DamagePet") && isPetWillBuffCompanion != null)
        {
            if (col.GetComponent<EnemyBulletDamage>() != null)
            {
                Pet_ControlEvent_Arena otherChar = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>();
                if ((otherChar.skillBuffIncludeCompanion && otherChar.petEquippedIndex != this.petEquippedIndex) ||
                    (otherChar.skillBuffIncludeItself && otherChar.petEquippedIndex == this.petEquippedIndex))
                {
                    if (otherChar.isSkillAOEOnAndOff)
                    {
                        isPetWillBuffCompanion[otherChar.petEquippedIndex] = true;
                        otherChar.CheckBuffForCompanion(gameObject);
                    }
                }
            }
            else
            {
                Pet_ControlEvent_Arena otherChar = col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>();
                if ((otherChar.skillBuffIncludeCompanion && otherChar.petEquippedIndex != this.petEquippedIndex) ||
                    (otherChar.skillBuffIncludeItself && otherChar.petEquippedIndex == this.petEquippedIndex))
                {
                    if (otherChar.isSkillAOEOnAndOff)
                    {
                        isPetWillBuffCompanion[otherChar.petEquippedIndex] = true;
                        otherChar.CheckBuffForCompanion(gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-frame bookkeeping: cooldowns, movement speed, attack-timer reset, and the delay that
    /// decides when FixedUpdate should walk the pet back to its master.
    /// </summary>
    void Update()
    {
        // When CheckUpdates returns false, every step below is skipped for this frame, including
        // the timers.
        if (!CheckUpdates())
        {
            return;
        }
        // Counts down only while positive, so the last step can leave the value slightly below
        // zero.
        if (randomCooldownFromStart > 0)
        {
            randomCooldownFromStart -= Time.deltaTime;
        }
        // Pets with this original name keep at least 10% damage reflection; the minimum is
        // enforced every frame, so lowering it elsewhere has no lasting effect.
        if (OriginalName.Equals("Grann"))
        {
            if (thisPetInfo.DamageReflection <= 10)
            {
                thisPetInfo.DamageReflection = 10;
            }
        }
        // Space toggles reposition. While it is on, FixedUpdate stops chasing and range-finding
        // and walks the pet back to its master.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            reposition = !reposition;
        }

        // A master that is neither standing nor battling is moving, so the pet follows at the
        // player's speed scaled by followSpeed. Otherwise the stored tmpPetMovementSpeed is
        // restored.
        if (!PlayerControllerParent.GetController().isStanding && !PlayerControllerParent.GetController().isBattling)
        {
            petMovementSpeed = GameInformation.PlayerMovementSpeed * followSpeed;
            isPlayerMoveAndNoBt = false;
        }
        else
        {
            petMovementSpeed = tmpPetMovementSpeed;
            isPlayerMoveAndNoBt = false;
        }
        // The attack timer stays on only while the master is both battling and standing.
        if (!PlayerControllerParent.GetController().isBattling || !PlayerControllerParent.GetController().isStanding)
        {
            isOnAttackTimer = false;
        }
        // Once per second, randomSpeed is rerolled in 0.1..0.3. It is the MoveTowards step used in
        // the running-with-master branch of FixedUpdate.
        speedTimer += Time.deltaTime;
        if (speedTimer >= 1)
        {
            randomSpeed = UnityEngine.Random.Range(0.1f, 0.3f);
            speedTimer = 0;
        }
        // While no attack timer is running, HideQuestionMark is scheduled one second ahead; a new
        // call is scheduled on each frame this holds.
        if (!isOnAttackTimer)
        {
            Invoke("HideQuestionMark", 1f);
        }

        // The branch order gives a flip priority. Turning around sets a 1.0 s delay, moving on x
        // sets 0.3 s, and continuous movement keeps resetting the delay, so the countdown only
        // runs once the master stands still.
        if (MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX != isPlayerFlip)
        {
            isPlayerFlip = MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX;
            timeForBackToPosition = 1.0f;
            isBackToPositionDone = false;
        }
        else if (playerOrigPosition != MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x)
        {
            playerOrigPosition = MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x;
            timeForBackToPosition = 0.3f;
            isBackToPositionDone = false;
        }
        else if (isBackToPositionDone == false)
        {
            // The countdown can overshoot below zero, so it is clamped to exactly 0 before the
            // equality check. Example: 0.01 minus a 0.016 frame gives -0.006. On the next frame it
            // is clamped to 0 and the flags are set.
            if (timeForBackToPosition > 0)
            {
                timeForBackToPosition -= Time.deltaTime;
            }
            else if (timeForBackToPosition < 0)
            {
                timeForBackToPosition = 0;
            }

            if (timeForBackToPosition == 0)
            {
                // isBackToPosition is consumed by FixedUpdate, which clears it once the pet is
                // within 0.15 of the master.
                isBackToPosition = true;
                isBackToPositionDone = true;
            }
        }

    }

    /// <summary>
    /// Keeps the pet inside the arena and sets its depth every physics step, then moves and
    /// animates it according to its behaviour state.
    /// </summary>
    void FixedUpdate()
    {
        // Each clamp builds a two-component vector, which zeroes z for a moment; the depth
        // assignment below always replaces z.
        if (PetRoot.position.x < minX) PetRoot.position = new Vector3(minX, PetRoot.position.y);
        if (PetRoot.position.y < minY) PetRoot.position = new Vector3(PetRoot.position.x, minY);
        if (PetRoot.position.x > maxX) PetRoot.position = new Vector3(maxX, PetRoot.position.y);
        if (PetRoot.position.y > maxY) PetRoot.position = new Vector3(PetRoot.position.x, maxY);

        // Depth follows height: z = (y + 3) * 2, so y = 1 gives z = 8. These clamp and depth steps
        // run before the CheckUpdates gate, so they apply even when behaviour is paused.
        float desiredZ = (PetRoot.position.y + 3) * 2;
        PetRoot.position = new Vector3(PetRoot.position.x, PetRoot.position.y, desiredZ);

        if (!CheckUpdates())
        {
            return;
        }
        // The attack timer survives only while the master is battling and this pet has no target.
        if (!(PlayerControllerParent.GetController().isBattling == true && targetEnemy == null))
        {
            isOnAttackTimer = false;
        }

        // In the Clear state the pet either runs with its master, chases a target, returns to the
        // master or idles, or patrols for attack range.
        if (petBehaviourEvent == PetBehaviourEvent.Clear)
        {

            // Running-with-master branch. Any random standby or flee state is dropped so that the
            // pet follows straight away.
            if (isPlayerMoveAndNoBt)
            {
                isRandomStandby = false;
                isRandomFlee = false;
                isRandomFleeY = false;
                isRandomStandbyY = false;
                // The animation is set only when the track is empty or playing something else, so
                // a looping Running is not restarted on every step. The same rule applies to every
                // animation switch below.
                if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                {
                    pet.state.SetAnimation(0, "Running", true);
                    if (PhotonNetwork.connected)
                    {
                        thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running", thisPhotonView.viewID);
                    }
                }

                if (pet.AnimationName.Equals("Running"))
                {
                    pet.state.TimeScale = petMovementSpeedTimeScale;
                }
                // The window around PositionToDistance() is plus or minus DistanceForRunning().
                // When the pet is outside the matched conditions, the step resets to 0.3 and a new
                // random x inside the window is picked.
                FaceToDestination(PositionToDistance() + DistanceForRunning());
                Vector3 DestRight = new Vector3(PositionToDistance() + DistanceForRunning(), yAxis, zAxis);
                Vector3 DestLeft = new Vector3(PositionToDistance() - DistanceForRunning(), yAxis, zAxis);
                float destx = PositionToDistance() + DistanceForRunning();
                float destz = PositionToDistance() - DistanceForRunning();
                if (gameObject.transform.position.x <= destx && gameObject.transform.position.x >= destz && MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, DestRight, randomSpeed);
                }
                else if (gameObject.transform.position.x >= destx && gameObject.transform.position.x <= destz && !MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, DestRight, randomSpeed);
                }
                else
                {
                    randomSpeed = 0.3f;
                    destinationVectorX = UnityEngine.Random.Range(destz, destx);
                }
            }
            else
            {
                // Leaving the Attack state cancels any treant move still in progress.
                if (isTreantWillMove) {
                    isTreantWillMove = false;
                }

                // EnemyChecking is called before targetEnemy and isFindingRangeToAttack are read
                // below.
                EnemyChecking();
                if (!isFindingRangeToAttack || reposition)
                {
                    isFindingRangeToAttackDone = false;
                    // Only non-support pets chase, and only when reposition is off. randomAttack
                    // uses 0 for "not chosen", so one attack number is picked per chase and kept
                    // until it is reset elsewhere.
                    if (targetEnemy != null && !petTypeName.Equals("SupportBuff") && !reposition)
                    {
                        isBackToPosition = false;
                        if (randomAttack == 0)
                        {
                            randomAttack = ChooseAttackNumber();
                        }
                        ChaseEnemy(randomAttack, targetEnemy);
                    }
                    else if ((petTypeName.Equals("SupportBuff") && targetEnemy == null) || !petTypeName.Equals("SupportBuff"))
                    {
                        float destinationX;
                        destinationX = MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + tempPetDistanceToPlayer;
                        // Return to the master when the pet is off camera, flagged by Update,
                        // following a moving master, or when reposition is on. Going off camera
                        // also sets isBackToPosition, so the return continues after the pet is
                        // visible again.
                        if (!thisPet_Renderer.IsVisibleFrom(Camera.main) || isBackToPosition || isPlayerMoveAndNoBt || reposition)
                        {
                            isRandomStandby = false;
                            isRandomFlee = false;
                            isRandomFleeY = false;
                            isRandomStandbyY = false;
                            if (!thisPet_Renderer.IsVisibleFrom(Camera.main))
                            {
                                isBackToPosition = true;
                            }
                            FaceToDestination(destinationX);
                            FaceToDestinationY(destinationX / 2);
                            if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                            {
                                pet.state.SetAnimation(0, "Running", true);
                                if (PhotonNetwork.connected)
                                {
                                    thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running", thisPhotonView.viewID);
                                }
                            }

                            if (pet.AnimationName.Equals("Running"))
                            {
                                pet.state.TimeScale = petMovementSpeedTimeScale;
                            }
                            // The side offset flips with the master's facing, and destinationX is
                            // computed again with the new sign.
                            if (MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                            {
                                tempPetDistanceToPlayer = petDistanceToPlayer;
                            }
                            else
                            {
                                tempPetDistanceToPlayer = petDistanceToPlayer * -1f;
                            }

                            destinationX = MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + tempPetDistanceToPlayer;
                            // Beyond 19.5 units from the master, the step is 1 unit per physics
                            // step so that a far pet catches up. The move target is the master's
                            // position, not destinationX.
                            if (Mathf.Abs(gameObject.transform.position.x - MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x) > 19.5f)
                            {
                                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                                    new Vector3(
                                        MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x,
                                        MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.y,
                                        gameObject.transform.position.z),
                                    1);
                            }
                            else
                            {
                                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                                    new Vector3(
                                        MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x,
                                        MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.y,
                                        gameObject.transform.position.z),
                                    petMovementSpeed);
                            }

                            // Arriving within 0.15 of the master's x ends the return.
                            if (gameObject.transform.position.x >= MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - 0.15f && gameObject.transform.position.x <= MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + 0.15f)
                            {
                                isBackToPosition = false;
                            }
                        }
                        else
                        {
                            // A standby mode is rolled once per idle spell: Random.Range(1, 3) on
                            // integers yields 1 (idle) or 2 (wander). The roll is repeated only
                            // after isRandomStandby is cleared.
                            if (!isRandomStandby)
                            {
                                isRandomStandby = true;
                                randomStandby = UnityEngine.Random.Range(1, 3);
                                if (randomStandby == 1)
                                {
                                    StartCoroutine(CompleteAnim("Idle", 1.0f));
                                }
                            }

                            if (randomStandby == 1)
                            {
                                if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Idle")
                                {
                                    pet.state.SetAnimation(0, "Idle", true);
                                    pet.state.TimeScale = 1;
                                    if (PhotonNetwork.connected)
                                    {
                                        thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Idle", thisPhotonView.viewID);
                                    }
                                }
                            }
                            else
                            {
                                if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                                {
                                    pet.state.SetAnimation(0, "Running", true);
                                    if (PhotonNetwork.connected)
                                    {
                                        thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running", thisPhotonView.viewID);
                                    }
                                }

                                if (pet.AnimationName.Equals("Running"))
                                {
                                    pet.state.TimeScale = petMovementSpeedTimeScale;
                                }
                                // In this scene the wander target is picked by the random axis
                                // helpers, with y clamped to -56..8.1. On arrival at randX the pet
                                // switches to idle.
                                if (GameInformation.SceneName == "Guild Wars2")
                                {
                                    float randX = RandomXAxis_Distance();
                                    float randY = RandomYAxis_Distance();
                                    randY = Mathf.Max(randY, -56);
                                    randY = Mathf.Min(randY, 8.1f);
                                    if (MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                                    {
                                        FaceToDestination(randX);
                                        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(randX, randY, zAxis), petMovementSpeed);
                                        if (gameObject.transform.position.x >= randX -0.015 && gameObject.transform.position.x <= randX + 0.15f)
                                        {
                                            isRandomFlee = false;
                                            randX = 0;
                                            randomStandby = 1;
                                            StartCoroutine(CompleteAnim("Idle", 1.0f));
                                        }
                                    }
                                    else
                                    {
                                        FaceToDestination(randX);
                                        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(randX, randY, zAxis), petMovementSpeed);
                                        if (gameObject.transform.position.x >= randX - 0.015 && gameObject.transform.position.x <= randX + 0.15f)
                                        {
                                            isRandomFlee = false;
                                            randX = 0;
                                            randomStandby = 1;
                                            StartCoroutine(CompleteAnim("Idle", 1.0f));
                                        }
                                    }
                                }
                                else
                                {
                                    // In every other scene, wandering is handled by RandomXYAxis.
                                    RandomXYAxis();
                                }

                            }

                        }
                    }
                }
                else
                {
                    // Range-finding patrol: the pet walks back and forth on a band of width
                    // petMovementDistance placed by petMinusMovementDistance relative to the
                    // master. The direction is chosen once per leg and chosen again after an end
                    // is reached.
                    if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Running")
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                        {
                            thisPhotonView.RPC("PetAnim", PhotonTargets.Others, true, "Running", thisPhotonView.viewID);
                        }
                    }
                    if (pet.AnimationName.Equals("Running"))
                    {
                        pet.state.TimeScale = petMovementSpeedTimeScale;
                    }
                    // The band lies on the master's left side (x - petMinusMovementDistance
                    // upward) for positions 1 and 2 when the master is flipped, and for 3 and 4
                    // when not.
                    if (MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX && (petPositionIndex == 1 || petPositionIndex == 2) ||
                        !MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX && (petPositionIndex == 3 || petPositionIndex == 4))
                    {
                        if (isFindingRangeToAttackDone == false)
                        {
                            isFindingRangeToAttackDone = true;
                            // Example: master at 10, petMinus 6 and petMovement 4 give the band
                            // 4..8. A pet at 4.5 satisfies 5 >= 4.5 and fails 7 <= 4.5, so it
                            // moves right. Near 8 it satisfies 7 <= 7.95 and turns left. When
                            // neither test holds, the previous direction is kept.
                            if (MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - petMinusMovementDistance + 1 >= gameObject.transform.position.x)
                            {
                                isFindingRangeToAttackMoveRight = true;
                            }
                            if (MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - petMinusMovementDistance + petMovementDistance - 1 <= gameObject.transform.position.x)
                            {
                                isFindingRangeToAttackMoveRight = false;
                            }
                        }

                        if (isFindingRangeToAttackMoveRight)
                        {
                            FaceToDestination(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - petMinusMovementDistance + petMovementDistance);
                            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                                new Vector3(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - petMinusMovementDistance + petMovementDistance, yAxis, zAxis),
                                petMovementSpeed);
                            // Within 0.05 of the band end the leg counts as finished, so the
                            // direction is chosen again on the next step.
                            if (gameObject.transform.position.x >= MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - petMinusMovementDistance + petMovementDistance - 0.05f)
                            {
                                isFindingRangeToAttackDone = false;
                            }
                        }
                        else
                        {
                            FaceToDestination(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - petMinusMovementDistance);
                            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                                new Vector3(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - petMinusMovementDistance, yAxis, zAxis),
                                petMovementSpeed);
                            if (gameObject.transform.position.x <= MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x - petMinusMovementDistance + 0.05f)
                            {
                                isFindingRangeToAttackDone = false;
                            }
                        }
                    }
                    else
                    {
                        // Mirror band on the other side: with the same numbers it spans 10 + 6 - 4
                        // = 12 up to 16. Being near 16 sends the pet left, and being near 12 sends
                        // it right.
                        if (isFindingRangeToAttackDone == false)
                        {
                            isFindingRangeToAttackDone = true;
                            if (MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + petMinusMovementDistance - 1 <= gameObject.transform.position.x)
                            {
                                isFindingRangeToAttackMoveRight = false;
                            }
                            if (MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + petMinusMovementDistance - petMovementDistance + 1 >= gameObject.transform.position.x)
                            {
                                isFindingRangeToAttackMoveRight = true;
                            }
                        }

                        if (isFindingRangeToAttackMoveRight)
                        {
                            FaceToDestination(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + petMinusMovementDistance);
                            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                                new Vector3(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + petMinusMovementDistance, yAxis, zAxis),
                                petMovementSpeed);
                            if (gameObject.transform.position.x >= MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + petMinusMovementDistance - 0.05f)
                            {
                                isFindingRangeToAttackDone = false;
                            }
                        }
                        else
                        {
                            FaceToDestination(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + petMinusMovementDistance - petMovementDistance);
                            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                                new Vector3(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + petMinusMovementDistance - petMovementDistance, yAxis, zAxis),
                                petMovementSpeed);
                            if (gameObject.transform.position.x <= MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + petMinusMovementDistance - petMovementDistance + 0.05f)
                            {
                                isFindingRangeToAttackDone = false;
                            }
                        }
                    }

                }
            }
        }
        else if (petBehaviourEvent == PetBehaviourEvent.Attack)
        {
            // In the Attack state, a support pet keeps facing its master instead of an enemy.
            if (petTypeName.Equals("SupportBuff"))
            {
                FaceEnemy(MyMaster.GetComponent<SkeletonAnimation>().transform.parent.gameObject);
            }

            // The treant moves toward its origin plus or minus 2.5 times petSkillDistance at 0.5
            // per step, but stops once it passes petSkillDistance minus 0.2. Example: origin 0 and
            // distance 2 give a target of 5, and the move ends at x >= 1.8.
            if (isTreantWillMove) {
                if (pet.skeleton.FlipX) {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(treanOrigPosition + petSkillDistance * 2.5f, yAxis, zAxis), 0.5f);
                    if (gameObject.transform.position.x >= treanOrigPosition + petSkillDistance - 0.2f) {
                        isTreantWillMove = false;
                    }
                }
                else
                {
                    pet.skeleton.FlipX = false;
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(treanOrigPosition - petSkillDistance * 2.5f, yAxis, zAxis), 0.5f);
                    if (gameObject.transform.position.x <= treanOrigPosition - petSkillDistance + 0.2f) {
                        isTreantWillMove = false;
                    }
                }
            }
            
        }
        
    }
}
