/*
 * Runs a pet's arena combat actions and applies the buffs it gives. PetAttack is the entry point.
 * It either casts the skill, which starts SkillCooldownStart and sends SetAttack hits at itself,
 * living companions, the master or the enemy, or it hands off to AttackNormal. Each attack path
 * plays sounds and a Spine animation, sends that animation to other Photon clients when connected,
 * then starts CompleteAnim. CheckBuff pushes this pet's buff values onto its master:
 * GameInformation and the player controller for a human master, or the AI's arena data when IsAi
 * is set. CheckBuffForCompanion changes another pet's stats. Timed buff values and their durations
 * go into arrays indexed by this pet's petEquippedIndex, so each equipped pet writes only its own
 * slot.
 */
using UnityEngine;
using Spine.Unity;

public partial class Pet_ControlEvent_Arena : MonoBehaviour {

	#region PET
	/// <summary>
	/// Clears isOnAttackTimer, sets the state to Attack and faces the target before any branch
	/// runs, so the state is Attack even on paths that later reset it to Clear. isPlayerTarget is
	/// read only by the skillDebuff hits: when true, the debuff hit on targetEnemy is skipped.
	/// </summary>
	public void PetAttack(int attackNumber, GameObject targetEnemy, bool isParent, bool isPlayerTarget = false){
		isOnAttackTimer = false;
		petBehaviourEvent = PetBehaviourEvent.Attack;
		FaceEnemy(targetEnemy);

		// The skill runs only when attackNumber is 3 and tempSkillCooldown is exactly 0. Any other
		// case goes to the else branch with attackNumber unchanged, and AttackNormal treats every
		// value but 1 as Attack2, so a 3 that arrives during cooldown plays Attack2.
		if(attackNumber == 3 && tempSkillCooldown == 0){
			// A premium companion first checks whether its owner is using a skill. If so it does
			// not cast; it falls back to a random normal attack, or to Clear for a SupportBuff
			// pet.
			if(premiumCompanion){
				bool isUsingSkill = false;
				// In the "Guild Wars2" scene the owner's skill flag is read from the guild panel's
				// GuildControlScreen; in every other scene it comes from controllerScreen.
				if(GameInformation.SceneName == "Guild Wars2"){
					if(GuildGenerator.guildGenerator.panelController.GetComponent<GuildControlScreen>().IsUseSkill == true){
						isUsingSkill = true;
					}
				}
				else if(controllerScreen.IsUseSkill == true){
					isUsingSkill = true;
				}
				if(isUsingSkill == false){
					// FindAllAllies runs only when the skill reaches at least one of itself,
					// companions or the player; a skill that only debuffs skips it.
					if(skillBuffIncludeItself || skillBuffIncludeCompanion || skillBuffIncludePlayer){
						FindAllAllies();
					}
					
					// The cooldown starts before any hits are scheduled, so the cast is spent even
					// when totalNumberSkill is 0 and only the animation plays.
					StartCoroutine(SkillCooldownStart());
					
					// Two sound keys are played, one without and one with an underscore after
					// OriginalName; the non-premium branch below plays only the first form.
					PlaySFX(OriginalName + "Skill");
                    PlaySFX(OriginalName + "_Skill");
					
                    // With totalNumberSkill at 0 or below, no hit coroutines start, but the
                    // animation, network call and CompleteAnim below still run.
                    if(totalNumberSkill > 0){
						GameObject enemy = null;
						//Normal Attack
						if(!OriginalName.Equals("Slugoom")){
							// With isBulletSkillFollowPosition set, each recipient gets its own
							// SetAttack coroutine, passing isParent true for allies. The flags are
							// independent, so one cast can start several coroutines: buffing
							// itself, two living companions and the player starts four.
							if(isBulletSkillFollowPosition){
								if(skillBuffIncludeItself){
									enemy = gameObject;
									StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, enemy, true));
								}
								if(skillBuffIncludeCompanion){
									// Only companions with tempPetHp above 0 get a hit, and this
									// pet is left out by comparing petEquippedIndex. A dead
									// companion gets nothing from this cast.
									for(int i = 0; i <  ArenaGenerator.arenaGenerator.petArenaEquipped.Count; i++){
										if(ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0){
											if(ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex != petEquippedIndex){
												enemy = ArenaGenerator.arenaGenerator.petArenaEquipped[i];
												StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, enemy, true));
											}
										}
									}
								}
								if(skillBuffIncludePlayer){
									// The player target is the parent GameObject of the master's
									// SkeletonAnimation transform, not the object holding the
									// SkeletonAnimation.
									enemy = MyMaster.GetComponent<SkeletonAnimation>().transform.parent.gameObject;
									StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, enemy, true));
								}
								// The debuff hit uses the caller's isParent, not true, and is
								// skipped when the target is a player.
								if(skillDebuff && !isPlayerTarget){
									enemy = targetEnemy;
									StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, enemy, isParent));
								}
							}else{
								// Without distance basing, the hits go at targetEnemy alone. With
								// it, SetAttack also gets an x position petSkillDistance away from
								// this pet toward the enemy. For example, with the pet at x 5 and
								// a distance of 3, an enemy at x 2 gives 2 and an enemy at x 8
								// gives 8.
								if(!isSkillBaseOnDistance){
									StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
								}else{
									if(transform.position.x > targetEnemy.transform.position.x){
										StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent,transform.position.x - petSkillDistance));
									}else{
										StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent,transform.position.x + petSkillDistance));
									}
								}
							}
							// "FireSerpent" turns off its CapsuleCollider once its skill hits are
							// scheduled.
							if(OriginalName.Equals("FireSerpent")){
								GetComponent<CapsuleCollider>().enabled = false;
							}

						}
						//Lasor Attack
						else{
							// The collider is turned off before the hits start. SetLastHitForSkill
							// is scheduled only when frameForLastHitSkill is above 0.
							GetComponent<CapsuleCollider>().enabled = false;
							StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
							if(frameForLastHitSkill > 0){
								StartCoroutine(SetLastHitForSkill(frameForLastHitSkill,targetEnemy));
							}
						}
					}
					
					// Plays on track 0 without looping, and TimeScale is set back to 1 so the
					// skill runs at normal speed.
					pet.state.SetAnimation(0, "Skill", false);
					pet.state.TimeScale = 1;

                    // Other clients get PetAnim with loop false, the animation name and this
                    // view's viewID; offline play skips the call.
                    if (PhotonNetwork.connected)
                    {
                        GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);
                    }

					StartCoroutine(CompleteAnim("Skill", 1));
				}else{
					// Random.Range with int arguments excludes the upper bound, so attackNum is 1
					// or 2 and maps to Attack1 or Attack2.
					if(!petTypeName.Equals("SupportBuff")){
						int attackNum = Random.Range(1,3);
						AttackNormal(attackNum, targetEnemy, isParent);
					}else{
						petBehaviourEvent = PetBehaviourEvent.Clear;
					}
				}
			}else{
				// This non-premium path repeats the premium skill flow without the owner-skill
				// check. It adds the "Treant" and "Malus" special cases and plays only one sound
				// key.
				if(skillBuffIncludeItself || skillBuffIncludeCompanion || skillBuffIncludePlayer){
					FindAllAllies();
				}
				
				StartCoroutine(SkillCooldownStart());
				
                PlaySFX(OriginalName + "Skill");

				if(totalNumberSkill > 0){
					if(!OriginalName.Equals("Slugoom")){
						// Same per-recipient scheduling as the premium branch: itself, living
						// companions other than this one, the master's parent object, then the
						// enemy debuff unless isPlayerTarget is set.
						if(isBulletSkillFollowPosition){
							if(skillBuffIncludeItself){
								StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, this.gameObject, true));
							}
							if(skillBuffIncludeCompanion){
								for(int i = 0; i <  ArenaGenerator.arenaGenerator.petArenaEquipped.Count; i++){
									if(ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0){
										if(ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex != petEquippedIndex){
											StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, ArenaGenerator.arenaGenerator.petArenaEquipped[i], true));
										}
									}
								}
							}
							if(skillBuffIncludePlayer){
								StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, MyMaster.GetComponent<SkeletonAnimation>().transform.parent.gameObject, true));
							}
							if(skillDebuff && !isPlayerTarget){
								StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
							}
						}else{
							if(!isSkillBaseOnDistance){
								StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
							}else{
								// The x offset works as in the premium branch: petSkillDistance
								// from this pet's x, on the enemy's side.
								if(transform.position.x > targetEnemy.transform.position.x){
									StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent,transform.position.x - petSkillDistance));
								}else{
									StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent,transform.position.x + petSkillDistance));
								}
							}
						}
						if(OriginalName.Equals("FireSerpent")){
							GetComponent<CapsuleCollider>().enabled = false;
						}

					}
					//Lasor Attack
					else{
						// Same as the premium "Slugoom" path: collider off, skill hits, and a last
						// hit only when frameForLastHitSkill is above 0.
						GetComponent<CapsuleCollider>().enabled = false;
						StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, targetEnemy, isParent));
						if(frameForLastHitSkill > 0){
							StartCoroutine(SetLastHitForSkill(frameForLastHitSkill,targetEnemy));
						}
					}
				}
				
				// "Treant" records its current x in treanOrigPosition before TreantSkill starts,
				// so the value is set by the time the coroutine runs.
				if(OriginalName.Equals("Treant")){
					treanOrigPosition = transform.position.x;
					StartCoroutine(TreantSkill());
				}
				
				pet.state.SetAnimation(0, "Skill", false);
				pet.state.TimeScale = 1;

                if (PhotonNetwork.connected)
                {
                    GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);
                }
                // "Malus" does not start CompleteAnim here; every other pet does.
                if (!OriginalName.Equals("Malus"))
                {
				    StartCoroutine(CompleteAnim("Skill", 1));
                }
			}
		}else{
			// A SupportBuff pet does nothing on a normal attack, and petBehaviourEvent goes back
			// to Clear.
			if(!petTypeName.Equals("SupportBuff")){
				AttackNormal(attackNumber, targetEnemy, isParent);
			}else{
				petBehaviourEvent = PetBehaviourEvent.Clear;
			}
		}
	}
	
	/// <summary>
	/// attackNumber 1 selects Attack1, and any other value, including 0 and 3, selects Attack2.
	/// Hits are scheduled only when that attack's count is above 0, but sound, animation, the
	/// network call and CompleteAnim always run.
	/// </summary>
	void AttackNormal(int attackNumber, GameObject targetEnemy, bool isParent){
		petBehaviourEvent = PetBehaviourEvent.Attack;
		
		if(attackNumber == 1){
			if(totalNumberAttack1 > 0){
				StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1, targetEnemy, isParent));
			}
		}else{
			if(totalNumberAttack2 > 0){
				StartCoroutine(SetAttack("Attack2", totalNumberAttack2, frameForAttack2, targetEnemy, isParent));	
			}
		}
		
		// This second check repeats the selection from above, so hits and animation always use the
		// same attack.
		if(attackNumber == 1){
			// Both sound key forms are played, as in the premium skill.
			PlaySFX(OriginalName + "Attack1");
            PlaySFX(OriginalName + "_Attack1");
			pet.state.SetAnimation(0, "Attack1", false);
			pet.state.TimeScale = 1;

            if (PhotonNetwork.connected)
            {
                GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Attack1", GetComponent<PhotonView>().viewID);
            }

			StartCoroutine(CompleteAnim("Attack1", 1));
		}else{
			PlaySFX(OriginalName + "Attack2");
            PlaySFX(OriginalName + "_Attack2");
			pet.state.SetAnimation(0, "Attack2", false);
			pet.state.TimeScale = 1;

            if (PhotonNetwork.connected)
            {
                GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Attack2", GetComponent<PhotonView>().viewID);
            }

			StartCoroutine(CompleteAnim("Attack2", 1));
		}
    }

    /// <summary>
    /// Applies this pet's effects to its master in two kinds. Instant HP and MP heals fire only
    /// when the master is at or below a threshold. Timed buffs add to a running total and store
    /// this pet's value and duration in its slot. Every check is independent, so one call can apply
    /// many buffs.
    /// </summary>
    public void CheckBuff()
    {
        // Human master: the stats live in GameInformation and the per-slot values in the player
        // controller.
        if (IsAi == false)
        {
            if (PetAdditionalHpToPlayer > 0)
            {
                // The threshold is a fraction of MaxHp. With 0.5 and MaxHp 1000, a CurHp of 400
                // heals and a CurHp of 600 does not. A threshold of 1 allows healing whenever
                // CurHp is at or below MaxHp.
                if (PetHpRequiredToPlayer * GameInformation.MaxHp >= GameInformation.CurHp)
                {
                    // Values up to 1 are a fraction of MaxHp and larger values are flat: 0.2 on
                    // MaxHp 1000 adds 200, while 150 adds 150. A value of exactly 1 adds the full
                    // MaxHp, and the result is then capped at MaxHp.
                    if (PetAdditionalHpToPlayer <= 1)
                    {
                        GameInformation.CurHp += PetAdditionalHpToPlayer * GameInformation.MaxHp;
                    }
                    else
                    {
                        GameInformation.CurHp += PetAdditionalHpToPlayer;
                    }
                    if (GameInformation.CurHp > GameInformation.MaxHp)
                    {
                        GameInformation.CurHp = GameInformation.MaxHp;

                    }
                    // When connected, the healed value is copied into the controller's playerHp as
                    // well.
                    if (PhotonNetwork.connected)
                    {
                        PlayerControllerParent.GetController().playerHp = GameInformation.CurHp;
                    }
                    ArenaGenerator.arenaGenerator.HpSliderChange();
                }
            }
            // The regen gate uses its own threshold field, separate from the instant heal's.
            if (PetAdditionalHpRegenToPlayer > 0)
            {
                if (PetHpRegenRequiredToPlayer * GameInformation.MaxHp >= GameInformation.CurHp)
                {
                    // The regen total in GameInformation grows by this pet's value on each call,
                    // while its slot keeps only the latest value and duration.
                    GameInformation.PetAdditionalHpRegenToPlayer += PetAdditionalHpRegenToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalHpRegenToPlayer[petEquippedIndex] = PetAdditionalHpRegenToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalHpRegenToPlayerDuration[petEquippedIndex] = PetAdditionalHpRegenToPlayerDuration;
                }
            }
            // MP uses the same threshold, fraction-or-flat amount and MaxMp cap as HP, but there
            // is no Photon copy, only MpSliderChange.
            if (PetAdditionalMpToPlayer > 0)
            {
                if (PetMpRequiredToPlayer * GameInformation.MaxMp >= GameInformation.CurMp)
                {
                    if (PetAdditionalMpToPlayer <= 1)
                    {
                        GameInformation.CurMp += PetAdditionalMpToPlayer * GameInformation.MaxMp;
                    }
                    else
                    {
                        GameInformation.CurMp += PetAdditionalMpToPlayer;
                    }
                    if (GameInformation.CurMp > GameInformation.MaxMp)
                    {
                        GameInformation.CurMp = GameInformation.MaxMp;
                    }
                    ArenaGenerator.arenaGenerator.MpSliderChange();
                }
            }
            if (PetAdditionalMpRegenToPlayer > 0)
            {
                if (PetMpRegenRequiredToPlayer * GameInformation.MaxMp >= GameInformation.CurMp)
                {
                    GameInformation.PetAdditionalMpRegenToPlayer += PetAdditionalMpRegenToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalMpRegenToPlayer[petEquippedIndex] = PetAdditionalMpRegenToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalMpRegenToPlayerDuration[petEquippedIndex] = PetAdditionalMpRegenToPlayerDuration;
                }
            }
            // From here on, timed stat buffs have no threshold and apply whenever nonzero, so
            // negative values are applied too and lower the total. Each one adds to the
            // GameInformation total and writes value and duration into this pet's slot.
            if (PetAdditionalAttackDamageToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalAttackDamageToPlayer += PetAdditionalAttackDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalAttackDamageToPlayer[petEquippedIndex] = PetAdditionalAttackDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalAttackDamageToPlayerDuration[petEquippedIndex] = PetAdditionalAttackDamageToPlayerDuration;
                }
            }
            if (PetAdditionalAttackSpeedToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalAttackSpeedToPlayer += PetAdditionalAttackSpeedToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalAttackSpeedToPlayer[petEquippedIndex] = PetAdditionalAttackSpeedToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalAttackSpeedToPlayerDuration[petEquippedIndex] = PetAdditionalAttackSpeedToPlayerDuration;
                }
            }
            if (PetAdditionalCritDamageToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalCritDamageToPlayer += PetAdditionalCritDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalCritDamageToPlayer[petEquippedIndex] = PetAdditionalCritDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalCritDamageToPlayerDuration[petEquippedIndex] = PetAdditionalCritDamageToPlayerDuration;
                }
            }
            if (PetAdditionalCritRateToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalCritRateToPlayer += PetAdditionalCritRateToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalCritRateToPlayer[petEquippedIndex] = PetAdditionalCritRateToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalCritRateToPlayerDuration[petEquippedIndex] = PetAdditionalCritRateToPlayerDuration;
                }
            }
            if (PetAdditionalSkillBonusDamageToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalSkillBonusDamageToPlayer += PetAdditionalSkillBonusDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalSkillBonusDamageToPlayer[petEquippedIndex] = PetAdditionalSkillBonusDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalSkillBonusDamageToPlayerDuration[petEquippedIndex] = PetAdditionalSkillBonusDamageToPlayerDuration;
                }
            }
            if (PetAdditionalHitRateToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalHitRateToPlayer += PetAdditionalHitRateToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalHitRateToPlayer[petEquippedIndex] = PetAdditionalHitRateToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalHitRateToPlayerDuration[petEquippedIndex] = PetAdditionalHitRateToPlayerDuration;
                }
            }
            if (PetAdditionalDefToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalDefToPlayer += PetAdditionalDefToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalDefToPlayer[petEquippedIndex] = PetAdditionalDefToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalDefToPlayerDuration[petEquippedIndex] = PetAdditionalDefToPlayerDuration;
                }
            }
            if (PetAdditionalDodgeRateToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalDodgeRateToPlayer += PetAdditionalDodgeRateToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalDodgeRateToPlayer[petEquippedIndex] = PetAdditionalDodgeRateToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalDodgeRateToPlayerDuration[petEquippedIndex] = PetAdditionalDodgeRateToPlayerDuration;
                }
            }
            if (PetAdditionalArmorPointsToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalArmorPointsToPlayer += PetAdditionalArmorPointsToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalArmorPointsToPlayer[petEquippedIndex] = PetAdditionalArmorPointsToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalArmorPointsToPlayerDuration[petEquippedIndex] = PetAdditionalArmorPointsToPlayerDuration;
                }
            }
            if (PetAdditionalReturnDamageToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalReturnDamageToPlayer += PetAdditionalReturnDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalReturnDamageToPlayer[petEquippedIndex] = PetAdditionalReturnDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalReturnDamageToPlayerDuration[petEquippedIndex] = PetAdditionalReturnDamageToPlayerDuration;
                }
            }
            if (PetAdditionalPoisonToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalPoisonToPlayer += PetAdditionalPoisonToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalPoisonToPlayer[petEquippedIndex] = PetAdditionalPoisonToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalPoisonToPlayerDuration[petEquippedIndex] = PetAdditionalPoisonToPlayerDuration;
                }
            }
            if (PetAdditionalStunToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalStunToPlayer += PetAdditionalStunToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalStunToPlayer[petEquippedIndex] = PetAdditionalStunToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalStunToPlayerDuration[petEquippedIndex] = PetAdditionalStunToPlayerDuration;
                }
            }
            if (PetAdditionalFreezeToPlayer != 0)
            {
                {
                    GameInformation.PetAdditionalFreezeToPlayer += PetAdditionalFreezeToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalFreezeToPlayer[petEquippedIndex] = PetAdditionalFreezeToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalFreezeToPlayerDuration[petEquippedIndex] = PetAdditionalFreezeToPlayerDuration;
                }
            }

            // Absorb is not summed or slotted: single controller fields hold one companion, so the
            // last pet to call replaces any earlier absorber.
            if (PetAdditionalAbsorbDamageToPlayer != 0)
            {
                {
                    PlayerControllerParent.GetController().absorbDamageCompanion = this.gameObject;
                    PlayerControllerParent.GetController().tempPetAdditionalAbsorbDamageToPlayer = PetAdditionalAbsorbDamageToPlayer;
                    PlayerControllerParent.GetController().tempPetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;
                }
            }
        }
        else
        {
            // AI master: only the HP heal and absorb apply, read from and written to the
            // AIControlEvent_Arena on MyMaster. MP and timed stat buffs are not given to AI
            // masters here.
            ArenaPlayerData myArenaData = MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData;
            if (PetAdditionalHpToPlayer > 0)
            {
                // Same threshold and fraction-or-flat rule as the human branch, measured against
                // aiArenaData's MaxHp and Hp.
                if (PetHpRequiredToPlayer * myArenaData.MaxHp >= myArenaData.Hp)
                {
                    if (PetAdditionalHpToPlayer <= 1)
                    {
                        myArenaData.Hp += PetAdditionalHpToPlayer * myArenaData.MaxHp;
                    }
                    else
                    {
                        myArenaData.Hp += PetAdditionalHpToPlayer;
                    }
                    if (myArenaData.Hp > myArenaData.MaxHp)
                    {
                        myArenaData.Hp = myArenaData.MaxHp;

                    }
                    ArenaGenerator.arenaGenerator.HpSliderChange();
                }
            }

            if (PetAdditionalAbsorbDamageToPlayer != 0)
            {
                {
                    MyMaster.GetComponent<AIControlEvent_Arena>().absorbDamageCompanion = this.gameObject;
                    MyMaster.GetComponent<AIControlEvent_Arena>().tempPetAdditionalAbsorbDamageToPlayer = PetAdditionalAbsorbDamageToPlayer;
                    MyMaster.GetComponent<AIControlEvent_Arena>().tempPetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;
                }
            }
        }
    }

    /// <summary>
    /// Changes petBuffed directly. The value and duration are written into petBuffed's arrays at
    /// this pet's petEquippedIndex, so each buffing pet owns one slot on the receiver.
    /// </summary>
    public void CheckBuffForCompanion(GameObject petBuffed)
    {
        // The heal is a fraction of origPetHp or a flat amount, capped at origPetHp. For example,
        // with origPetHp 800 and tempPetHp 500, a value of 0.25 adds 200 to reach 700.
        if (PetAdditionalHpToCompanion != 0)
        {
            if (PetAdditionalHpToCompanion <= 1)
            {
                petBuffed.GetComponent<Pet_Info>().tempPetHp += PetAdditionalHpToCompanion * petBuffed.GetComponent<Pet_Info>().origPetHp;
            }
            else
            {
                petBuffed.GetComponent<Pet_Info>().tempPetHp += PetAdditionalHpToCompanion;
            }
            if (petBuffed.GetComponent<Pet_Info>().tempPetHp >= petBuffed.GetComponent<Pet_Info>().origPetHp)
            {
                petBuffed.GetComponent<Pet_Info>().tempPetHp = petBuffed.GetComponent<Pet_Info>().origPetHp;
            }
        }
        // A fractional value scales min and max separately and rounds each: 0.1 on 40 and 70 gives
        // 44 and 77. A flat value is truncated by the int cast, so 12.7 adds 12. The change is
        // applied to the current stats, so repeated calls build on earlier boosts.
        if (PetAdditionalAttackToCompanion != 0)
        {
            if (PetAdditionalAttackToCompanion <= 1)
            {
                petBuffed.GetComponent<Pet_Info>().petAtkMin += Mathf.RoundToInt(PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info>().petAtkMin);
                petBuffed.GetComponent<Pet_Info>().petAtkMax += Mathf.RoundToInt(PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info>().petAtkMax);
            }
            else
            {
                petBuffed.GetComponent<Pet_Info>().petAtkMin += (int)PetAdditionalAttackToCompanion;
                petBuffed.GetComponent<Pet_Info>().petAtkMax += (int)PetAdditionalAttackToCompanion;
            }
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalAttackToCompanion[petEquippedIndex] = PetAdditionalAttackToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalAttackToCompanionDuration[petEquippedIndex] = PetAdditionalAttackToCompanionDuration;
        }
        // Defence follows the attack rule: a rounded fraction of the current petDef, or a
        // truncated flat amount.
        if (PetAdditionalDefToCompanion != 0)
        {
            if (PetAdditionalDefToCompanion <= 1)
            {
                petBuffed.GetComponent<Pet_Info>().petDef += Mathf.RoundToInt(PetAdditionalDefToCompanion * petBuffed.GetComponent<Pet_Info>().petDef);
            }
            else
            {
                petBuffed.GetComponent<Pet_Info>().petDef += (int)PetAdditionalDefToCompanion;
            }
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalDefToCompanion[petEquippedIndex] = PetAdditionalDefToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalDefToCompanionDuration[petEquippedIndex] = PetAdditionalDefToCompanionDuration;
        }
        // Return damage changes no stat here; only the value and duration are stored in the slot.
        if (PetAdditionalReturnDamageToCompanion != 0)
        {

            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalReturnDamageToCompanion[petEquippedIndex] = PetAdditionalReturnDamageToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalReturnDamageToCompanionDuration[petEquippedIndex] = PetAdditionalReturnDamageToCompanionDuration;
        }
        // Movement is always a fraction and has no flat case. Both speed and its time scale are
        // multiplied by one plus the value, so 0.2 on a speed of 5 gives 6.
        if (PetAdditionalMovementSpeedToCompanion != 0)
        {
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed += (PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed);
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale += (PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale);
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalMovementSpeedToCompanion[petEquippedIndex] = PetAdditionalMovementSpeedToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalMovementSpeedToCompanionDuration[petEquippedIndex] = PetAdditionalMovementSpeedToCompanionDuration;
        }
        // Attack speed changes only petAttackSpeedTimeScale, by the same one-plus-value factor;
        // the stored value and duration follow.
        if (PetAdditionalAttackSpeedToCompanion != 0)
        {
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().petAttackSpeedTimeScale += (PetAdditionalAttackSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent_Arena>().petAttackSpeedTimeScale);
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalAttackSpeedToCompanion[petEquippedIndex] = PetAdditionalAttackSpeedToCompanion;
            petBuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalAttackSpeedToCompanionDuration[petEquippedIndex] = PetAdditionalAttackSpeedToCompanionDuration;
        }

    }
	
	
	#endregion

}
