/*
 * Drives a pet's combat turn. It moves the pet to a spot beside the player, picks a skill or a
 * normal attack, and pushes stat bonuses onto the player or onto another companion. ChaseTarget
 * moves the pet on each call and hands off to PetAttack once the pet reaches its stand-off spot.
 * PetAttack either starts a skill (cooldown, sound, effect coroutines, animation) or falls through
 * to AttackNormal. While a Photon connection exists, each animation change is mirrored to other
 * clients through the PetAnim RPC. CheckBuff and CheckBuffForCompanion write into shared state:
 * global totals in GameInformation, per-slot arrays on the player controller indexed by
 * petEquippedIndex, and the buffed pet's own stats.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Pet_ControlEvent_AI : MonoBehaviour
{
    #region Attack Target Controller
    /// <summary>
    /// Moves the pet one step toward a point petSkillDistance away from the player, on the side the
    /// pet is already on. When the pet is close enough it calls PetAttack with attack number 3 and
    /// the player's parent object as target. Each branch either attacks or moves, never both, so
    /// repeated calls walk the pet in and then trigger the attack.
    /// </summary>
    private void ChaseTarget()
    {
        // The player's parent transform, not the player object itself, is the reference position
        // and also the target passed to PetAttack.
        float playerTransformX = PlayerControllerParent.GetController().player.transform.parent.position.x;
        float playerTransformY = PlayerControllerParent.GetController().player.transform.parent.position.y;

        // The pet counts as on the left only when strictly left of the player. An equal x falls to
        // the right-hand branch, so the pet then heads to playerX + petSkillDistance.
        if (transform.position.x < playerTransformX)
        {
            // The destination is the stand-off point left of the player. For example, with player
            // x 5 and petSkillDistance 2, the pet aims for x 3.
            FaceToDestination(playerTransformX - petSkillDistance);

            // With no skill hits (totalNumberSkill exactly 0), the pet must sit inside a ±0.15
            // window around the stand-off point. With the numbers above, that window is x 2.85 to
            // 3.15.
            if (totalNumberSkill == 0.0f) 
            {
                if (transform.position.x >= playerTransformX - petSkillDistance - 0.15f && transform.position.x <= playerTransformX - petSkillDistance + 0.15f)
                {
                    PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
                }
                else
                {
                    // Running is only set when no track is active or another animation is playing.
                    // This keeps the looping animation from restarting on every call and sends the
                    // RPC only on the change.
                    if ((pet.state.GetCurrent(0) == null) || (pet.AnimationName != "Running"))
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                    }

                    // The movement time scale is applied only while Running is actually the
                    // current animation, so a skill or attack animation keeps its own speed.
                    if (pet.AnimationName.Equals("Running"))
                        pet.state.TimeScale = petMovementSpeedTimeScale;

                    // MoveTowards caps each step at petMovementSpeed and never overshoots the
                    // destination. The pet keeps its own y, and z is forced to zAxis.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(playerTransformX - petSkillDistance, transform.position.y, zAxis), petMovementSpeed);
                }
            }
            else
            {
                // When skill hits exist, the test is one-sided. Any x at or past 2.85 (in the
                // example) attacks, so a pet that ends up beyond the stand-off point attacks
                // immediately instead of walking back.
                if (transform.position.x >= playerTransformX - petSkillDistance - 0.15f)
                {
                    PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
                }
                else
                {
                    if ((pet.state.GetCurrent(0) == null)|| (pet.AnimationName != "Running"))
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                    }

                    if (pet.AnimationName.Equals("Running"))
                        pet.state.TimeScale = petMovementSpeedTimeScale;

                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(playerTransformX - petSkillDistance, transform.position.y, zAxis), petMovementSpeed);
                }
            }
        }
        else
        {
            // Mirror case: the destination is right of the player. For example, with player x 5
            // and distance 2, the pet aims for x 7.
            FaceToDestination(playerTransformX + petSkillDistance);

            if (totalNumberSkill == 0.0f)
            {
                // Same ±0.15 window as the left side, here 6.85 to 7.15 for the example above.
                if (transform.position.x >= playerTransformX + petSkillDistance - 0.15f && transform.position.x <= playerTransformX + petSkillDistance + 0.15f)
                {
                    PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
                }
                else
                {
                    if ((pet.state.GetCurrent(0) == null) || (pet.AnimationName != "Running"))
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                    }

                    if (pet.AnimationName.Equals("Running"))
                        pet.state.TimeScale = petMovementSpeedTimeScale;

                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(playerTransformX + petSkillDistance, transform.position.y, zAxis), petMovementSpeed);
                }
            }
            else
            {
                // One-sided again but reversed: any x at or below 7.15 attacks, including
                // positions between the player and the stand-off point.
                if (transform.position.x <= playerTransformX + petSkillDistance + 0.15f)
                {
                    PetAttack(3, PlayerControllerParent.GetController().player.transform.parent.gameObject, true, true);
                }
                else
                {
                    if ((pet.state.GetCurrent(0) == null) || (pet.AnimationName != "Running"))
                    {
                        pet.state.SetAnimation(0, "Running", true);
                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Running", GetComponent<PhotonView>().viewID);
                    }

                    if (pet.AnimationName.Equals("Running"))
                        pet.state.TimeScale = petMovementSpeedTimeScale;

                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(playerTransformX + petSkillDistance, transform.position.y, zAxis), petMovementSpeed);
                }
            }
        }
    }
    #endregion

    #region Pet Attack Handler
    /// <summary>
    /// Entry point for every pet attack. It switches the pet into the Attack state and faces the
    /// target. It runs the skill path only when attackNumber is 3 and tempSkillCooldown is exactly
    /// 0; otherwise it plays a normal attack. isPlayerTarget suppresses the debuff hit when the
    /// "enemy" is really the player object, as ChaseTarget passes.
    /// </summary>
    public void PetAttack(int attackNumber, GameObject targetEnemy, bool isParent, bool isPlayerTarget = false)
    {
        // StopCoroutine with a string only affects a coroutine started by that same name. Clearing
        // isOnAttackTimer goes with stopping that timer.
        StopCoroutine("TimerForQuestionMark");
        isOnAttackTimer = false;
        petBehaviourEvent = PetBehaviourEvent.Attack;

        FaceEnemy(targetEnemy);

        // Falling through here with attackNumber 3 (skill requested while still on cooldown)
        // reaches AttackNormal with 3, which plays Attack2 because AttackNormal treats every value
        // other than 1 as attack 2.
        if (attackNumber == 3 && tempSkillCooldown == 0.0f)
        {
            if (premiumCompanion)
            {
                bool isReady;

                // Readiness differs by scene. In the guild scene only the guild control screen's
                // IsUseSkill flag matters. Elsewhere, the cutscene canvas must also have no
                // children, so a pet cutscene already on screen blocks another skill.
                if (GameInformation.SceneName == "Guild Wars2")
                    isReady = !GuildGenerator.guildGenerator.panelController.GetComponent<GuildControlScreen>().IsUseSkill ? true : false;
                else
                    isReady = (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0) && !controllerScreen.IsUseSkill ? true : false;

                if (isReady)
                {
                    // Ally lists are gathered only when some buff reaches an ally, before any
                    // SetAttack coroutine that targets them starts.
                    if (skillBuffIncludeItself || skillBuffIncludeCompanion || skillBuffIncludePlayer)
                        FindAllAllies();

                    // The cooldown starts before the skill effect on both the cutscene and the
                    // direct path, so tempSkillCooldown is running no matter which one plays.
                    StartCoroutine(SkillCooldownStart());

                    // Under auto-play outside a party (PartyID null or empty) no animation or
                    // damage is started here: the cutscene runs them. In a party, auto-play runs
                    // the skill directly as in the branch below.
                    if (GameInformation.isAutoPlay && string.IsNullOrEmpty(GameInformation.PartyID))
                    {
                        FindAllCharacter(0);
                        StartCoroutine(PetCutScene(targetEnemy, isParent));
                    }
                    else
                    {                        
                        // Both sound name forms are requested, with and without an underscore.
                        // Whichever matches a clip is the one heard.
                        PlaySFX(OriginalName + "Skill");
                        PlaySFX(OriginalName + "_Skill");

                        // The skill animation and RPC below still play when totalNumberSkill is 0;
                        // only the hit and buff coroutines are skipped.
                        if (totalNumberSkill > 0.0f)
                        {
                            GameObject buffTarget = null;

                            // Slugoom skips all the per-target branching and uses its own path
                            // below.
                            if (!OriginalName.Equals("Slugoom"))
                            {
                                // When the skill effect follows a position, one SetAttack runs per
                                // recipient: self, each qualifying companion, the player and the
                                // debuffed enemy. Several flags together start several coroutines.
                                // Allied targets always get isParent true.
                                if (isBulletSkillFollowPosition)
                                {
                                    if (skillBuffIncludeItself)
                                    {
                                        buffTarget = gameObject;
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, buffTarget, true));
                                    }

                                    if (skillBuffIncludeCompanion)
                                    {
                                        for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; i++)
                                        {
                                            // A companion qualifies only if it is alive (tempPetHp
                                            // above 0) and is not this pet, matched by
                                            // petEquippedIndex.
                                            if (GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0.0f && GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex)
                                            {
                                                buffTarget = GeneratorParent.forestGenerator.petForestEquipped[i];
                                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, buffTarget, true));
                                            }
                                        }
                                    }

                                    if (skillBuffIncludePlayer)
                                    {
                                        buffTarget = PlayerControllerParent.GetController().player.transform.parent.gameObject;
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, buffTarget, true));
                                    }

                                    // The enemy is debuffed only when it is not the player object,
                                    // which keeps a player-targeted call from hitting the player
                                    // with a debuff.
                                    if (skillDebuff && !isPlayerTarget)
                                    {
                                        buffTarget = targetEnemy;
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, buffTarget, isParent));
                                    }
                                }
                                else
                                {
                                    // Otherwise there is a single SetAttack on the target. With
                                    // isSkillBaseOnDistance, an extra x is passed, offset
                                    // petSkillDistance from the pet toward the enemy.
                                    if (!isSkillBaseOnDistance)
                                    {
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
                                    }
                                    else
                                    {
                                        // Example: pet x 4, enemy x 1 and distance 2 pass x 2. An
                                        // enemy at x 6 would give x 6, and an equal x counts as
                                        // "enemy to the right".
                                        if (transform.position.x > targetEnemy.transform.position.x)
                                            StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent, transform.position.x - petSkillDistance));
                                        else
                                            StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent, transform.position.x + petSkillDistance));
                                    }
                                }

                                // FireSerpent turns its collider off during the skill, as Slugoom
                                // does below.
                                if (OriginalName.Equals("FireSerpent"))
                                    GetComponent<CapsuleCollider>().enabled = false;
                            }
                            else
                            {
                                // Slugoom's collider is turned off before its hits start. A
                                // positive frameForLastHitSkill adds a separate closing hit on the
                                // same target.
                                GetComponent<CapsuleCollider>().enabled = false;
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));

                                if (frameForLastHitSkill > 0.0f)
                                    StartCoroutine(SetLastHitForSkill(frameForLastHitSkill, targetEnemy));
                            }
                        }

                        // The skill animation is non-looping and runs at normal speed (time scale
                        // 1), overriding any movement or attack-speed scale set earlier.
                        pet.state.SetAnimation(0, "Skill", false);
                        pet.state.TimeScale = 1.0f;

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);

                        // CompleteAnim is started for every skill on this path; the non-premium
                        // path below skips it for Malus.
                        StartCoroutine(CompleteAnim("Skill", 1.0f));
                    }
                }
                else
                {
                    // A premium pet that is not ready falls back to a random normal attack.
                    // Random.Range with integers excludes the upper bound, so the value is 1 or 2.
                    // SupportBuff pets do nothing and their state is cleared instead.
                    if (!petTypeName.Equals("SupportBuff"))
                    {
                        int attackNum = Random.Range(1, 3);
                        AttackNormal(attackNum, targetEnemy, isParent);
                    }
                    else
                        petBehaviourEvent = PetBehaviourEvent.Clear;
                }
            }
            else
            {
                // Non-premium pets skip the readiness check and the cutscene and always run the
                // skill directly.
                if (skillBuffIncludeItself || skillBuffIncludeCompanion || skillBuffIncludePlayer)
                    FindAllAllies();

                StartCoroutine(SkillCooldownStart());

                // Only the form without an underscore is requested on this path.
                PlaySFX(OriginalName + "Skill");

                if (totalNumberSkill > 0.0f)
                {
                    if (!OriginalName.Equals("Slugoom"))
                    {
                        if (isBulletSkillFollowPosition)
                        {
                            if (skillBuffIncludeItself)
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, gameObject, true));

                            if (skillBuffIncludeCompanion)
                            {
                                for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; i++)
                                {
                                    if (GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0.0f && GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex)
                                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, GeneratorParent.forestGenerator.petForestEquipped[i], true));
                                }
                            }

                            if (skillBuffIncludePlayer)
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, PlayerControllerParent.GetController().player.transform.parent.gameObject, true));

                            if (skillDebuff && !isPlayerTarget)
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
                        }
                        else
                        {
                            if (!isSkillBaseOnDistance)
                            {
                                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
                            }
                            else
                            {
                                if (transform.position.x > targetEnemy.transform.position.x)
                                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent, transform.position.x - petSkillDistance));
                                else
                                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent, transform.position.x + petSkillDistance));
                            }
                        }

                        if (OriginalName.Equals("FireSerpent"))
                            GetComponent<CapsuleCollider>().enabled = false;
                    }
                    else
                    {
                        GetComponent<CapsuleCollider>().enabled = false;
                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));

                        if (frameForLastHitSkill > 0.0f)
                            StartCoroutine(SetLastHitForSkill(frameForLastHitSkill, targetEnemy));
                    }
                }

                // Treant records its x before TreantSkill starts, as the reference position for
                // that coroutine.
                if (OriginalName.Equals("Treant"))
                {
                    treanOrigPosition = transform.position.x;
                    StartCoroutine(TreantSkill());
                }

                pet.state.SetAnimation(0, "Skill", false);
                pet.state.TimeScale = 1.0f;

                if (PhotonNetwork.connected)
                    GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);

                // Malus is the one pet on this path whose skill never gets CompleteAnim started
                // here.
                if (!OriginalName.Equals("Malus"))
                    StartCoroutine(CompleteAnim("Skill", 1.0f));
            }
        }
        else
        {
            // SupportBuff pets have no normal attack; for them a non-skill call only leaves the
            // Attack state and facing set above.
            if (!petTypeName.Equals("SupportBuff"))
                AttackNormal(attackNumber, targetEnemy, isParent);
        }
    }

    /// <summary>
    /// Plays a normal attack. attackNumber 1 selects Attack1 and every other value selects Attack2.
    /// </summary>
    void AttackNormal(int attackNumber, GameObject targetEnemy, bool isParent)
    {
        // Hits are scheduled only when the attack has a positive hit count.
        if (attackNumber == 1)
        {
            if (totalNumberAttack1 > 0.0f)
                StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1, targetEnemy, isParent));
        }
        else
        {
            if (totalNumberAttack2 > 0.0f)
                StartCoroutine(SetAttack("Attack2", totalNumberAttack2, frameForAttack2, targetEnemy, isParent));
        }

        // Sound, animation, RPC and CompleteAnim run even when no hits were scheduled above.
        if (attackNumber == 1)
        {
            PlaySFX(OriginalName + "Attack1");
            PlaySFX(OriginalName + "_Attack1");

            pet.state.SetAnimation(0, "Attack1", false);
            pet.state.TimeScale = 1.0f;

            if (PhotonNetwork.connected)
                GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Attack1", GetComponent<PhotonView>().viewID);

            StartCoroutine(CompleteAnim("Attack1", 1.0f));
        }
        else
        {
            PlaySFX(OriginalName + "Attack2");
            PlaySFX(OriginalName + "_Attack2");

            pet.state.SetAnimation(0, "Attack2", false);
            pet.state.TimeScale = 1.0f;

            if (PhotonNetwork.connected)
                GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Attack2", GetComponent<PhotonView>().viewID);

            StartCoroutine(CompleteAnim("Attack2", 1.0f));
        }
    }
    #endregion

    #region CheckBuff
    /// <summary>
    /// Applies this pet's player buffs. HP and MP restores change GameInformation directly. Every
    /// other stat is added into a running GameInformation total and recorded in the controller's
    /// per-pet arrays at petEquippedIndex, together with its duration. Each call adds to the totals
    /// again while the per-slot entry is overwritten, so calling twice doubles the total but not
    /// the slot.
    /// </summary>
    public void CheckBuff()
    {
        #region Pet Buff
        //Hp
        if (PetAdditionalHpToPlayer > 0.0f && PetHpRequiredToPlayer * GameInformation.MaxHp >= GameInformation.CurHp)
        {
            // Amounts up to 1 are a fraction of MaxHp and larger ones are flat. Example: MaxHp
            // 1000, required 0.5, CurHp 400 meets the gate because 500 >= 400; adding 0.2 gives
            // +200, so CurHp becomes 600.
            if (PetAdditionalHpToPlayer <= 1.0f)
                GameInformation.CurHp += PetAdditionalHpToPlayer * GameInformation.MaxHp;
            else
                GameInformation.CurHp += PetAdditionalHpToPlayer;

            // The clamp keeps the result at most MaxHp. For example, CurHp 950 + 200 stops at
            // 1000.
            if (GameInformation.CurHp > GameInformation.MaxHp)
            {
                GameInformation.CurHp = GameInformation.MaxHp;
            }

            // Under Photon the controller's own HP copy is updated too. The MP branch below has no
            // such mirror.
            if (PhotonNetwork.connected)
                PlayerControllerParent.GetController().playerHp = GameInformation.CurHp;

            // Refreshes the HP slider after the change.
            GeneratorParent.forestGenerator.HpSliderChange();
        }

        //HpRegen
        if (PetAdditionalHpRegenToPlayer > 0.0f && PetHpRegenRequiredToPlayer * GameInformation.MaxHp >= GameInformation.CurHp)
        {
            // Regen applies only under the same low-HP gate as the restore. The amount is added to
            // the global total, while the slot keeps just this pet's amount and duration.
            GameInformation.PetAdditionalHpRegenToPlayer += PetAdditionalHpRegenToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalHpRegenToPlayer[petEquippedIndex] = PetAdditionalHpRegenToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalHpRegenToPlayerDuration[petEquippedIndex] = PetAdditionalHpRegenToPlayerDuration;
        }

        //Mp
        if (PetAdditionalMpToPlayer > 0.0f && PetMpRequiredToPlayer * GameInformation.MaxMp >= GameInformation.CurMp)
        {
            // Same fraction-or-flat rule and clamp as HP, using MaxMp and CurMp.
            if (PetAdditionalMpToPlayer <= 1.0f)
                GameInformation.CurMp += PetAdditionalMpToPlayer * GameInformation.MaxMp;
            else
                GameInformation.CurMp += PetAdditionalMpToPlayer;

            if (GameInformation.CurMp > GameInformation.MaxMp)
            {
                GameInformation.CurMp = GameInformation.MaxMp;
            }

            // Refreshes the MP slider after the change.
            GeneratorParent.forestGenerator.MpSliderChange();
        }

        //MpRegen
        if (PetAdditionalMpRegenToPlayer > 0.0f && PetMpRegenRequiredToPlayer * GameInformation.MaxMp >= GameInformation.CurMp)
        {
            // MP regen uses the same low-MP gate as the MP restore; the amount is added to the
            // global total and the slot keeps this pet's amount and duration.
            GameInformation.PetAdditionalMpRegenToPlayer += PetAdditionalMpRegenToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalMpRegenToPlayer[petEquippedIndex] = PetAdditionalMpRegenToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalMpRegenToPlayerDuration[petEquippedIndex] = PetAdditionalMpRegenToPlayerDuration;
        }

        //Attack
        if (PetAdditionalAttackDamageToPlayer != 0.0f)
        {
            // From here on there is no HP or MP gate and negative amounts pass too, since the only
            // test is non-zero. A negative value lowers the global total.
            GameInformation.PetAdditionalAttackDamageToPlayer += PetAdditionalAttackDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalAttackDamageToPlayer[petEquippedIndex] = PetAdditionalAttackDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalAttackDamageToPlayerDuration[petEquippedIndex] = PetAdditionalAttackDamageToPlayerDuration;
        }

        //AttackSpeed
        if (PetAdditionalAttackSpeedToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalAttackSpeedToPlayer += PetAdditionalAttackSpeedToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalAttackSpeedToPlayer[petEquippedIndex] = PetAdditionalAttackSpeedToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalAttackSpeedToPlayerDuration[petEquippedIndex] = PetAdditionalAttackSpeedToPlayerDuration;
        }

        //CritDamage
        if (PetAdditionalCritDamageToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalCritDamageToPlayer += PetAdditionalCritDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalCritDamageToPlayer[petEquippedIndex] = PetAdditionalCritDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalCritDamageToPlayerDuration[petEquippedIndex] = PetAdditionalCritDamageToPlayerDuration;
        }

        //CritRate
        if (PetAdditionalCritRateToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalCritRateToPlayer += PetAdditionalCritRateToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalCritRateToPlayer[petEquippedIndex] = PetAdditionalCritRateToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalCritRateToPlayerDuration[petEquippedIndex] = PetAdditionalCritRateToPlayerDuration;
        }

        //SkillBonusDamage
        if (PetAdditionalSkillBonusDamageToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalSkillBonusDamageToPlayer += PetAdditionalSkillBonusDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalSkillBonusDamageToPlayer[petEquippedIndex] = PetAdditionalSkillBonusDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalSkillBonusDamageToPlayerDuration[petEquippedIndex] = PetAdditionalSkillBonusDamageToPlayerDuration;
        }

        //HitRate
        if (PetAdditionalHitRateToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalHitRateToPlayer += PetAdditionalHitRateToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalHitRateToPlayer[petEquippedIndex] = PetAdditionalHitRateToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalHitRateToPlayerDuration[petEquippedIndex] = PetAdditionalHitRateToPlayerDuration;
        }

        //Def
        if (PetAdditionalDefToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalDefToPlayer += PetAdditionalDefToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalDefToPlayer[petEquippedIndex] = PetAdditionalDefToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalDefToPlayerDuration[petEquippedIndex] = PetAdditionalDefToPlayerDuration;
        }

        //DodgeRate
        if (PetAdditionalDodgeRateToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalDodgeRateToPlayer += PetAdditionalDodgeRateToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalDodgeRateToPlayer[petEquippedIndex] = PetAdditionalDodgeRateToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalDodgeRateToPlayerDuration[petEquippedIndex] = PetAdditionalDodgeRateToPlayerDuration;
        }

        //ArmorPoints
        if (PetAdditionalArmorPointsToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalArmorPointsToPlayer += PetAdditionalArmorPointsToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalArmorPointsToPlayer[petEquippedIndex] = PetAdditionalArmorPointsToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalArmorPointsToPlayerDuration[petEquippedIndex] = PetAdditionalArmorPointsToPlayerDuration;
        }

        //ReturnDamagePoints
        if (PetAdditionalReturnDamageToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalReturnDamageToPlayer += PetAdditionalReturnDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalReturnDamageToPlayer[petEquippedIndex] = PetAdditionalReturnDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalReturnDamageToPlayerDuration[petEquippedIndex] = PetAdditionalReturnDamageToPlayerDuration;
        }

        //PoisonPoints
        if (PetAdditionalPoisonToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalPoisonToPlayer += PetAdditionalPoisonToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalPoisonToPlayer[petEquippedIndex] = PetAdditionalPoisonToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalPoisonToPlayerDuration[petEquippedIndex] = PetAdditionalPoisonToPlayerDuration;
        }

        //StunPoints
        if (PetAdditionalStunToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalStunToPlayer += PetAdditionalStunToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalStunToPlayer[petEquippedIndex] = PetAdditionalStunToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalStunToPlayerDuration[petEquippedIndex] = PetAdditionalStunToPlayerDuration;
        }

        //FreezePoints
        if (PetAdditionalFreezeToPlayer != 0.0f)
        {
            GameInformation.PetAdditionalFreezeToPlayer += PetAdditionalFreezeToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalFreezeToPlayer[petEquippedIndex] = PetAdditionalFreezeToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalFreezeToPlayerDuration[petEquippedIndex] = PetAdditionalFreezeToPlayerDuration;
        }

        //AbsorbDamagePoints
        if (PetAdditionalAbsorbDamageToPlayer != 0.0f)
        {
            // Absorb is not per slot. The controller holds a single absorbing companion, so the
            // last pet to call this replaces any earlier one.
            PlayerControllerParent.GetController().absorbDamageCompanion = gameObject;
            PlayerControllerParent.GetController().tempPetAdditionalAbsorbDamageToPlayer = PetAdditionalAbsorbDamageToPlayer;
            PlayerControllerParent.GetController().tempPetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;
        }
        #endregion
    }

    /// <summary>
    /// Applies this pet's companion buffs to petBuffed. HP and stat changes are made directly on
    /// petBuffed's Pet_Info. Amounts and durations are recorded in petBuffed's Pet_ControlEvent
    /// arrays at this pet's petEquippedIndex. Fractions are taken of the current stat value, so
    /// repeated calls compound.
    /// </summary>
    public void CheckBuffForCompanion(GameObject petBuffed)
    {
        #region Pet Buff For Companion
        //Hp
        if (PetAdditionalHpToCompanion != 0.0f)
        {
            // Any non-zero amount up to 1 is a fraction of origPetHp, and that includes negative
            // values. Example: origPetHp 200, tempPetHp 120, 0.25 → +50 = 170.
            if (PetAdditionalHpToCompanion <= 1.0f)
                petBuffed.GetComponent<Pet_Info>().tempPetHp += PetAdditionalHpToCompanion * petBuffed.GetComponent<Pet_Info>().origPetHp;
            else
                petBuffed.GetComponent<Pet_Info>().tempPetHp += PetAdditionalHpToCompanion;

            // The heal is clamped so the result is at most origPetHp.
            if (petBuffed.GetComponent<Pet_Info>().tempPetHp >= petBuffed.GetComponent<Pet_Info>().origPetHp)
            {
                petBuffed.GetComponent<Pet_Info>().tempPetHp = petBuffed.GetComponent<Pet_Info>().origPetHp;
            }
        }

        //Attack
        if (PetAdditionalAttackToCompanion != 0.0f)
        {
            if (PetAdditionalAttackToCompanion <= 1.0f)
            {
                // Min and max each grow by their own rounded fraction. Example: atkMin 10, atkMax
                // 20 and 0.3 → +3 and +6, giving 13 and 26. Mathf.RoundToInt sends exact halves to
                // the even integer.
                petBuffed.GetComponent<Pet_Info>().petAtkMin += Mathf.RoundToInt(PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info>().petAtkMin);
                petBuffed.GetComponent<Pet_Info>().petAtkMax += Mathf.RoundToInt(PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info>().petAtkMax);
            }
            else
            {
                // Flat amounts are truncated by the int cast. For example, 5.7 adds 5 to both.
                petBuffed.GetComponent<Pet_Info>().petAtkMin += (int)PetAdditionalAttackToCompanion;
                petBuffed.GetComponent<Pet_Info>().petAtkMax += (int)PetAdditionalAttackToCompanion;
            }
            
            // Keyed by the buffer's slot, so buffs from different pets on the same companion are
            // kept apart.
            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackToCompanion[petEquippedIndex] = PetAdditionalAttackToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackToCompanionDuration[petEquippedIndex] = PetAdditionalAttackToCompanionDuration;
        }

        //Def
        if (PetAdditionalDefToCompanion != 0.0f)
        {
            if (PetAdditionalDefToCompanion <= 1.0f)
                petBuffed.GetComponent<Pet_Info>().petDef += Mathf.RoundToInt(PetAdditionalDefToCompanion * petBuffed.GetComponent<Pet_Info>().petDef);
            else
                petBuffed.GetComponent<Pet_Info>().petDef += (int)PetAdditionalDefToCompanion;

            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalDefToCompanion[petEquippedIndex] = PetAdditionalDefToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalDefToCompanionDuration[petEquippedIndex] = PetAdditionalDefToCompanionDuration;
        }

        //DamageReturn
        if (PetAdditionalReturnDamageToCompanion != 0.0f)
        {
            // Damage return changes no stat here; only the amount and duration are recorded on the
            // buffed pet.
            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion[petEquippedIndex] = PetAdditionalReturnDamageToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanionDuration[petEquippedIndex] = PetAdditionalReturnDamageToCompanionDuration;
        }

        //MovementSpeed
        if (PetAdditionalMovementSpeedToCompanion != 0.0f)
        {
            // Movement speed is always fractional, with no flat branch. Both the step size and the
            // running time scale are multiplied by (1 + amount). Example: speed 0.05 and 0.2 →
            // 0.06.
            petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeed += PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeed;
            petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale += PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale;

            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalMovementSpeedToCompanion[petEquippedIndex] = PetAdditionalMovementSpeedToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalMovementSpeedToCompanionDuration[petEquippedIndex] = PetAdditionalMovementSpeedToCompanionDuration;
        }

        //AttackSpeed
        if (PetAdditionalAttackSpeedToCompanion != 0.0f)
        {
            // Attack speed changes only the attack time scale, also as a fraction of its current
            // value.
            petBuffed.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale += PetAdditionalAttackSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale;

            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackSpeedToCompanion[petEquippedIndex] = PetAdditionalAttackSpeedToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackSpeedToCompanionDuration[petEquippedIndex] = PetAdditionalAttackSpeedToCompanionDuration;
        }
        #endregion
    }
    #endregion
}
