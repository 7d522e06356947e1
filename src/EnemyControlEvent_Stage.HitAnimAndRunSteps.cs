/*
 * Drives how an enemy reacts to being hit and runs its per-frame upkeep steps.
 * InstantiateSkillHitEffect takes a skill hit effect from a shared pool or loads a new one, plays
 * it on the enemy and, offline or on the master client, starts the shared hit-completion
 * coroutine. EnemyHitAnim picks a Hit1, Hit2 or Hit3 reaction from the collider tag, the attacker
 * and two random indices passed in by the caller. The Run* and RunFixed* methods are small steps
 * meant to be called each frame: timers for pet debuffs, stun and freeze, early-exit checks, HP
 * bar orientation and the landing of an enemy after a skill bounce. On the master client, restored
 * stats and bounce state are pushed to other clients through the parent's PhotonView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Photon;

public partial class EnemyControlEvent_Stage : EnemyControlEvent_Base {









































    /// <summary>
    /// Reuses a pooled effect when one matches, otherwise creates one; in either case it is
    /// parented to this enemy, restarted on its first animation and mirrored by isFlipX. The pool
    /// lookup keys on the skill name held by ControllerScreen, while creation keys on the
    /// skillNameUsed argument, and the two name-to-effect tables must stay aligned (Tornado Slash
    /// maps to ShockwaveHit and Blade Rain to EnergyBurstHit, not to names of their own). The
    /// hitter is only forwarded to CompleteHitAnimation.
    /// </summary>
    public void InstantiateSkillHitEffect(string skillNameUsed, bool isFlipX, GameObject hitter)
    {
        // Cleared first so that a skill with no pooled match falls through to the creation branch
        // below.
        hitEffectObj = null;
        // The pool is shared through EnemySpawn, so an effect found here may have been used by any
        // enemy before.
        if (EnemySpawn.enemySpawn.SkillEffectAnimPool.Count > 0)
        {
            if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Bash")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("BashHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Sword Impact")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("SwordImpactHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Charge")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("ChargeHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Sword Cannon")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("SwordCannonHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Raging Force")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("RagingForceHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Tornado Slash")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("ShockwaveHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Blade Rain")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("EnergyBurstHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Unlimited Blades")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("UnlimitedBladesHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Fatal Slash")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("FatalSlashHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Madness")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("MadnessHit"));
            }

            if (hitEffectObj != null)
            {
                // Taking the object out of the pool keeps two enemies from playing the same pooled
                // effect at once.
                EnemySpawn.enemySpawn.SkillEffectAnimPool.Remove(hitEffectObj);
            }
        }

        // Reached when the pool is empty or holds no effect for this skill.
        if (hitEffectObj == null)
        {
            if (skillNameUsed == "Bash")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "BashHit"), transform.position, Quaternion.identity);
                // The name is set to match what the pool lookup above searches for, so this object
                // can be found again once it is back in the pool.
                hitEffectObj.name = "BashHit";
            }
            else if (skillNameUsed == "Sword Impact")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordImpactHit"), transform.position, Quaternion.identity);
                hitEffectObj.name = "SwordImpactHit";
            }
            else if (skillNameUsed == "Charge")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ChargeHit"), transform.position, Quaternion.identity);
                hitEffectObj.transform.parent = transform;
                // Charge is parented and positioned here as well, but the common block below
                // parents it again and overwrites this position.
                hitEffectObj.transform.position = new Vector3(transform.position.x, hitEffect.transform.position.y, transform.position.z - 0.5f);
                hitEffectObj.name = "ChargeHit";
            }
            else if (skillNameUsed == "Sword Cannon")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordCannonHit"), transform.position, Quaternion.identity);
                hitEffectObj.name = "SwordCannonHit";
            }
            else if (skillNameUsed == "Raging Force")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "RagingForceHit"), transform.position, Quaternion.identity);
                hitEffectObj.name = "RagingForceHit";
            }
            else if (skillNameUsed == "Tornado Slash")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ShockwaveHit"), transform.position, Quaternion.identity);
                hitEffectObj.name = "ShockwaveHit";
            }
            else if (skillNameUsed == "Blade Rain")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "EnergyBurstHit"), transform.position, Quaternion.identity);
                hitEffectObj.name = "EnergyBurstHit";
            }
            else if (skillNameUsed == "Unlimited Blades")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "UnlimitedBladesHit"), transform.position, Quaternion.identity);
                hitEffectObj.name = "UnlimitedBladesHit";
            }
            else if (skillNameUsed == "Fatal Slash")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FatalSlashHit"), transform.position, Quaternion.identity);
                hitEffectObj.name = "FatalSlashHit";
            }
            else if (skillNameUsed == "Madness")
            {
                hitEffectObj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MadnessHit"), transform.position, Quaternion.identity);
                hitEffectObj.name = "MadnessHit";
            }

            // Set only on newly created effects; pooled ones keep whatever flag they already had.
            hitEffectObj.GetComponent<HitEffectsTimer>().fromSkill = true;
        }

        if (hitEffectObj != null)
        {
            hitEffectObj.transform.parent = transform;
            // Places the effect at the enemy's x, at the y of the hitEffect child and 0.11 lower
            // on z than that child.
            hitEffectObj.transform.position = new Vector3(transform.position.x, hitEffect.transform.position.y, hitEffect.transform.position.z - 0.11f);
            // Setting a Spine SkeletonAnimation to the animation name it already has does not
            // restart it, so clearing the name first makes a reused effect, whose name is still
            // Hit Effect 1, play again from the start.
            hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName = null;
            hitEffectObj.gameObject.SetActive(true);
            hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName = "Hit Effect 1";
            hitEffectObj.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effect 1");
            hitEffectObj.GetComponent<SkeletonAnimation>().skeleton.FlipX = isFlipX;
        }

        // Offline every client runs the completion itself; when connected only the master client
        // does, so it runs once per hit across the room.
        if (PhotonNetwork.connected == false || (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true))
        {
            StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(hitter, gameObject, hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName, hitEffectObj.gameObject));
        }
    }

    /// <summary>
    /// name is the kind of attacker, tagOfObject the collider tag, colPosition the collider's x and
    /// colName its name. randomForHit12 picks Hit1 when 0 and Hit2 otherwise; randomForHit3 picks
    /// the Hit3 speed, and values outside 0 to 4 play no Hit3 at all. Enemies named in
    /// EnemyControlEvent.ForestBoss ignore this call completely.
    /// </summary>
    public void EnemyHitAnim(string name, string tagOfObject, float colPosition, string colName, int randomForHit12, int randomForHit3, string playerComboAttack = "")
    {
        if (EnemyControlEvent.ForestBoss.Contains(gameObject.name) == false)
        {
            if (gameObject.activeSelf == false)
            {
                // An inactive object cannot start coroutines, so the reaction is skipped.
                return;
            }

            // Cancels any pending CompleteAnim so a new hit replaces the previous reaction; it
            // also cancels EntranceAnimationTimer if that is still waiting.
            StopAllCoroutines();

            if (name == "Player")
            {
                // tempPos is set 1.05 to 1.5 units from the parent's x on the side away from the
                // collider. For example, with the parent at x 2 and the collider at x 3, the
                // difference is negative and tempPos falls between 0.5 and 0.95. Both attacker
                // branches compute it the same way.
                if (transform.parent.position.x - colPosition < 0)
                {
                    tempPos = transform.parent.position.x - UnityEngine.Random.Range(1.05f, 1.5f);
                }
                else
                {
                    tempPos = transform.parent.position.x + UnityEngine.Random.Range(1.05f, 1.5f);
                }
            }
            else
            {
                if (transform.parent.position.x - colPosition < 0)
                {
                    tempPos = transform.parent.position.x - UnityEngine.Random.Range(1.05f, 1.5f);
                }
                else
                {
                    tempPos = transform.parent.position.x + UnityEngine.Random.Range(1.05f, 1.5f);
                }
            }

            if (tagOfObject == "skill")
            {
                // Skill hits always enter the Hit state, whatever the attacker.
                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Hit;
                
                // Clearing the name lets the EnemyAnim call below start a new reaction even when
                // that animation is already set.
                enemy.AnimationName = null;
                // && binds tighter than ||, so this reads as (Tornado Slash and the collider isn't
                // skill_last_damage_1) or (Blade Rain and the same) or the enemy cannot bounce.
                // Those cases get a Hit1 or Hit2 flinch; every other skill hit, including the
                // last-damage collider of those two skills, launches the enemy with Hit3.
                if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Tornado Slash" && !colName.Equals("skill_last_damage_1") ||
                    GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Blade Rain" && !colName.Equals("skill_last_damage_1") || isCanBounce == false)
                {
                    if (randomForHit12 == 0)
                    {
                        EnemyAnim(false, "Hit1", 1f);
                        // Hit1 and Hit2 pass 2f to CompleteAnim while EnemyAnim gets 1f; in the
                        // Hit3 cases both calls get the same value.
                        StartCoroutine(CompleteAnim("Hit1", false, 2f));
                    }
                    else
                    {
                        EnemyAnim(false, "Hit2", 1f);
                        StartCoroutine(CompleteAnim("Hit2", false, 2f));
                    }
                }
                else
                {
                    // randomForHit3 only varies the Hit3 speed: 0 to 4 give 1.03, 1.05, 1.08, 1.1
                    // and 1.0.
                    if (randomForHit3 == 0)
                    {
                        EnemyAnim(false, "Hit3", 1.03f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1.03f));
                    }
                    else if (randomForHit3 == 1)
                    {
                        EnemyAnim(false, "Hit3", 1.05f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1.05f));
                    }
                    else if (randomForHit3 == 2)
                    {
                        EnemyAnim(false, "Hit3", 1.08f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1.08f));
                    }
                    else if (randomForHit3 == 3)
                    {
                        EnemyAnim(false, "Hit3", 1.1f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1.1f));
                    }
                    else if (randomForHit3 == 4)
                    {
                        EnemyAnim(false, "Hit3", 1f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1f));
                    }
                }
            }
            else
            {
                // Pet hits on an enemy whose name is at least four characters and doesn't end in
                // Boss always flinch. A collider named Nerissa is kept out of this branch so it
                // gets the sword-style handling below. Names shorter than four characters also go
                // below.
                if (colName != "Nerissa" && name == "Pet" && gameObject.name.Length >= 4 && gameObject.name.Substring(gameObject.name.Length - 4, 4).Equals("Boss") == false)
                {
                    // Resets any slowed or frozen Spine playback speed so the flinch plays at
                    // normal rate.
                    enemy.timeScale = 1f;
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Hit;
                    enemy.AnimationName = null;
                    if (randomForHit12 == 0)
                    {
                        EnemyAnim(false, "Hit1", 1f);
                        StartCoroutine(CompleteAnim("Hit1", false, 2f));
                    }
                    else
                    {
                        EnemyAnim(false, "Hit2", 1f);
                        StartCoroutine(CompleteAnim("Hit2", false, 2f));
                    }
                }
                else
                {
                    // Clamping to 0 keeps Substring in range: a name shorter than four characters
                    // is compared as a whole and so only matches if it is exactly Boss.
                    int sub = gameObject.name.Length - 4;
                    if(gameObject.name.Length - 4 < 0)
                    {
                        sub = 0;
                    }

                    // Groups as (skill and name ends in Boss) or ((sword or Nerissa) and name does
                    // not end in Boss). Any other combination leaves the enemy's state and
                    // animation unchanged.
                    if (tagOfObject == "skill" && gameObject.name.Substring(sub).Equals("Boss") ||
                        (tagOfObject == "sword" || colName == "Nerissa") && gameObject.name.Substring(sub).Equals("Boss") == false)
                    {
                        enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Hit;

                        // A hit that isn't the FourthdAttack combo step while the enemy is below y
                        // -1.9, or any hit on an enemy that cannot bounce, is a flinch; otherwise
                        // the enemy is launched with a full Hit3.
                        if ((playerComboAttack.Equals("FourthdAttack") == false && transform.position.y < -1.9f) || isCanBounce == false)
                        {
                            // A flinch normally plays Hit1 or Hit2. The else branch runs only when
                            // Hit3 is already playing and the enemy hasn't yet been kept up by a
                            // normal attack, letting one extra hit extend the airborne animation.
                            if (string.IsNullOrEmpty(enemy.AnimationName) || enemy.AnimationName.Equals("Hit3") == false || isUpAlreadyByNormalAttack == true)
                            {
                                enemy.timeScale = 1f;
                                enemy.AnimationName = null;
                                if (randomForHit12 == 0)
                                {
                                    EnemyAnim(false, "Hit1", 1f);
                                    StartCoroutine(CompleteAnim("Hit1", false, 2f));
                                }
                                else
                                {
                                    EnemyAnim(false, "Hit2", 1f);
                                    StartCoroutine(CompleteAnim("Hit2", false, 2f));
                                }
                            }
                            else
                            {
                                // Setting the flag means the next hit of this kind during Hit3
                                // falls back to Hit1 or Hit2, so a normal attack can keep the
                                // enemy up only once per launch.
                                isUpAlreadyByNormalAttack = true;
                                enemy.timeScale = 1f;
                                // Restarts Hit3 at 70 percent of its duration. mult is duration
                                // divided by the remaining 30 percent, so it is about 3.33
                                // whatever the length; for a 1.2 s Hit3, 1.2 / 0.36 = 3.33.
                                enemy.state.SetAnimation(0, "Hit3", false).TrackTime = enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Hit3").duration * 0.7f;
                                float mult = enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Hit3").duration / (enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Hit3").duration - (enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Hit3").duration * 0.7f));
                                StartCoroutine(CompleteAnim("Hit3", false, mult));
                            }
                        }
                        else
                        {
                            enemy.AnimationName = null;
                            if (randomForHit3 == 0)
                            {
                                EnemyAnim(false, "Hit3", 1.03f);
                                StartCoroutine(CompleteAnim("Hit3", false, 1.03f));
                            }
                            else if (randomForHit3 == 1)
                            {
                                EnemyAnim(false, "Hit3", 1.05f);
                                StartCoroutine(CompleteAnim("Hit3", false, 1.05f));
                            }
                            else if (randomForHit3 == 2)
                            {
                                EnemyAnim(false, "Hit3", 1.08f);
                                StartCoroutine(CompleteAnim("Hit3", false, 1.08f));
                            }
                            else if (randomForHit3 == 3)
                            {
                                EnemyAnim(false, "Hit3", 1.1f);
                                StartCoroutine(CompleteAnim("Hit3", false, 1.1f));
                            }
                            else if (randomForHit3 == 4)
                            {
                                EnemyAnim(false, "Hit3", 1f);
                                StartCoroutine(CompleteAnim("Hit3", false, 1f));
                            }

                            // A full launch clears the flag so one more mid-air extension is
                            // allowed.
                            isUpAlreadyByNormalAttack = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that marks the entrance as done after 1.5 s of scaled game time;
    /// RunFixedEntranceAnimDone can end the wait sooner.
    /// </summary>
    public IEnumerator EntranceAnimationTimer()
    {
        yield return new WaitForSeconds(1.5f);
        isEntranceAnimDone = true;
    }

    
    public bool IsNotCurMapBattle()
    {
        if (GameInformation.CurMap != "Battle")
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Besides the check, it turns off the stun effect whenever HP is zero or below, so calling it
    /// has a side effect.
    /// </summary>
    public bool IsZeroEnemyHP()
    {
        if (m_pEnemyInfo.tempEnemyHp <= 0)
        {
            OffStunEffect();
            return true;
        }

        return false;
    }
    /// <summary>
    /// Returns true when the per-frame step should stop. Thanks to short-circuit evaluation,
    /// RunCheckEnemyHP and its flag changes only run when the map is Battle and returnEnemy is
    /// false.
    /// </summary>
    public bool RunCheckExit()
    {
        if (GameInformation.CurMap != "Battle" || returnEnemy == true || RunCheckEnemyHP() == false || RunPhotonCheckCurHP() == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets which end the HP bar fills from. It fills from the left when the skeleton flip and a
    /// negative parent x scale agree (both or neither) and from the right when only one is set, so
    /// the two mirrorings cancel out. Nothing changes when there is no HP bar or it is hidden in
    /// the hierarchy.
    /// </summary>
    public void RunForegroundHP()
    {
        if (m_pEnemyInfo.foregroundHp != null && m_pEnemyInfo.foregroundHp.activeInHierarchy == true)
        {
            if (enemy.skeleton.FlipX == true)
            {
                if (transform.parent.localScale.x < 0)
                {
                    m_pEnemyInfo.foregroundHp.GetComponent<Image>().fillOrigin = (int)Image.OriginHorizontal.Left;
                }
                else
                {
                    m_pEnemyInfo.foregroundHp.GetComponent<Image>().fillOrigin = (int)Image.OriginHorizontal.Right;
                }
            }
            else
            {
                if (transform.parent.localScale.x < 0)
                {
                    m_pEnemyInfo.foregroundHp.GetComponent<Image>().fillOrigin = (int)Image.OriginHorizontal.Right;
                }
                else
                {
                    m_pEnemyInfo.foregroundHp.GetComponent<Image>().fillOrigin = (int)Image.OriginHorizontal.Left;
                }
            }
        }
    }
    /// <summary>
    /// Returns false at zero HP or below and then sets all three damage flags to true.
    /// </summary>
    public bool RunCheckEnemyHP()
    {
        if (m_pEnemyInfo.tempEnemyHp <= 0f)
        {
            isSwordWillDamage = isSkillWillDamage = isPetWillDamage = true;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Counts down up to four pet debuff timers per enemy, one per equipped pet slot; slots at or
    /// beyond the equipped count are skipped and their timers keep their values. When a timer
    /// reaches zero, the stat it lowered is restored, the stored amount is cleared and, on the
    /// master client, the restored value is sent buffered to the other clients.
    /// </summary>
    public void RunPetForestEquipped()
    {
        for (int i = 0; i < 4; i++)
        {
            if (GeneratorParent.forestGenerator.petForestEquipped.Count > i)
            {
                if (tempPetSubtractAttackToEnemyDuration[i] > 0f)
                {
                    tempPetSubtractAttackToEnemyDuration[i] -= Time.deltaTime;
                    if (tempPetSubtractAttackToEnemyDuration[i] <= 0f)
                    {
                        // An amount of 9 or less is undone as a fraction: 80 attack with 0.2
                        // stored becomes 80 / 0.8 = 100. A larger amount is added back as a whole
                        // number. The int casts drop any fraction, so the restored value can come
                        // out one below the value before the debuff.
                        if (tempPetSubtractAttackToEnemy[i] <= 9f)
                        {
                            m_pEnemyInfo.tempBaseEnemyAttack = (int)(m_pEnemyInfo.tempBaseEnemyAttack / (1f - tempPetSubtractAttackToEnemy[i]));
                            m_pEnemyInfo.tempMaxEnemyAttack = (int)(m_pEnemyInfo.tempMaxEnemyAttack / (1f - tempPetSubtractAttackToEnemy[i]));
                        }
                        else
                        {
                            m_pEnemyInfo.tempBaseEnemyAttack += (int)tempPetSubtractAttackToEnemy[i];
                            m_pEnemyInfo.tempMaxEnemyAttack += (int)tempPetSubtractAttackToEnemy[i];
                        }

                        // Clearing the amount keeps it from being applied twice; the timer has
                        // already reached zero and stops counting.
                        tempPetSubtractAttackToEnemy[i] = 0;
                        if (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true)
                        {
                            transform.parent.GetComponent<PhotonView>().RPC("TempBaseEnemyAttack", PhotonTargets.OthersBuffered, m_pEnemyInfo.tempBaseEnemyAttack);
                            transform.parent.GetComponent<PhotonView>().RPC("TempMaxEnemyAttack", PhotonTargets.OthersBuffered, m_pEnemyInfo.tempMaxEnemyAttack);
                        }
                    }
                }

                if (tempPetSubtractDefToEnemyDuration[i] > 0f)
                {
                    tempPetSubtractDefToEnemyDuration[i] -= Time.deltaTime;
                    if (tempPetSubtractDefToEnemyDuration[i] <= 0f)
                    {
                        if (tempPetSubtractDefToEnemy[i] <= 9f)
                        {
                            m_pEnemyInfo.tempEnemyDEF = (int)(m_pEnemyInfo.tempEnemyDEF / (1f - tempPetSubtractDefToEnemy[i]));
                        }
                        else
                        {
                            m_pEnemyInfo.tempEnemyDEF += (int)tempPetSubtractDefToEnemy[i];
                        }

                        tempPetSubtractDefToEnemy[i] = 0f;
                        if (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true)
                        {
                            transform.parent.GetComponent<PhotonView>().RPC("TempEnemyDEF", PhotonTargets.OthersBuffered, m_pEnemyInfo.tempEnemyDEF);
                        }
                    }
                }

                // Movement and attack speed are always restored by dividing, with no flat-amount
                // case: 2.4 with 0.25 stored becomes 2.4 / 0.75 = 3.2.
                if (tempPetSubtractMovementSpeedToEnemyDuration[i] > 0f)
                {
                    tempPetSubtractMovementSpeedToEnemyDuration[i] -= Time.deltaTime;
                    if (tempPetSubtractMovementSpeedToEnemyDuration[i] <= 0f)
                    {
                        enemyMoveSpeed /= (1f - tempPetSubtractMovementSpeedToEnemy[i]);
                        enemyMoveSpeedTimescale /= (1f - tempPetSubtractMovementSpeedToEnemy[i]);
                        tempPetSubtractMovementSpeedToEnemy[i] = 0f;
                        if (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true)
                        {
                            // The values sent are the fields of this class that were just
                            // restored.
                            transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeed", PhotonTargets.OthersBuffered, enemyMoveSpeed);
                            transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeedTimescale", PhotonTargets.OthersBuffered, enemyMoveSpeedTimescale);
                        }
                    }
                }

                if (tempPetSubtractAttackSpeedToEnemyDuration[i] > 0f)
                {
                    tempPetSubtractAttackSpeedToEnemyDuration[i] -= Time.deltaTime;
                    if (tempPetSubtractAttackSpeedToEnemyDuration[i] <= 0f)
                    {
                        enemyAttackSpeedTimescale /= (1f - tempPetSubtractAttackSpeedToEnemy[i]);
                        tempPetSubtractAttackSpeedToEnemy[i] = 0;
                        if (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true)
                        {
                            transform.parent.GetComponent<PhotonView>().RPC("EnemyAttackSpeedTimescale", PhotonTargets.OthersBuffered, enemyAttackSpeedTimescale);
                        }
                    }
                }


            }
        }
    }
    /// <summary>
    /// Counts the stun down once per call while the enemy isn't dying. When it runs out, or as soon
    /// as the enemy starts dying, the duration is reset to the GameInformation default for the next
    /// stun and the effect is cleared and hidden.
    /// </summary>
    public void RunStun()
    {
        if (isStunFragment == true)
        {
            if (stunDuration > 0f && enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
            {
                stunDuration -= Time.deltaTime;
            }
            else
            {
                isStunFragment = false;
                stunDuration = GameInformation.StunDuration;
                stunEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
                stunEffect.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Works like RunStun for freeze. On expiry it also restores normal Spine speed and sends the
    /// enemy back to walking toward the player, unless it is dying or a skill is in use, in which
    /// case the behaviour is left as it is.
    /// </summary>
    public void RunFreeze()
    {
        if (isFreezeFragment == true)
        {
            if (freezeDuration > 0f && enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
            {
                freezeDuration -= Time.deltaTime;
            }
            else
            {
                isFreezeFragment = false;
                freezeDuration = GameInformation.FreezeDuration;
                freezeEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
                freezeEffect.SetActive(false);

                if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying && controllerScreen.IsUseSkill == false)
                {
                    GetComponent<SkeletonAnimation>().timeScale = 1f;
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the fixed-step logic should be skipped this step. The checks run in order
    /// and stop at the first match, so IsZeroEnemyHP, which also turns off the stun effect, only
    /// runs when the battle is on, the game is not paused, the enemy is neither stunned nor frozen,
    /// time is running, no pet cut-scene child exists and the entrance is done.
    /// </summary>
    public bool RunFixedCheckExit()
    {
        if (IsNotCurMapBattle() || RunFixedPause())
        {
            return true;
        }

        if (isStunFragment == true || isFreezeFragment == true || Time.timeScale == 0f || GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
        {
            return true;
        }

        if (isEntranceAnimDone == false)
        {
            return true;
        }
        if (IsZeroEnemyHP())
        {
            return true;
        }

        if (RunFixedCheckCurHP() == false)
        {
            return true;
        }

        return false;
    }

    public void RunFixedLoadingOn()
    {
        if (GeneratorParent.forestGenerator.isLoadingOn == true)
        {
            // Freezes only this enemy's Spine playback while loading; the speed is not restored
            // here.
            enemy.timeScale = 0f;
        }
    }
    public void RunFixedEntranceAnimDone()
    {
        if (isEntranceAnimDone == false)
        {
            // Ends the entrance wait early once the enemy is off the main camera or has been hit,
            // so an enemy outside the view doesn't stall for the whole timer.
            if (RendererExtensions.IsVisibleFrom(GetComponent<Renderer>(), Camera.main) == false || enemyBehaviourEvent == EnemyControlEvent.EnemyBehaviourEvent.Hit)
            {
                isEntranceAnimDone = true;
            }
        }
    }


    public void RunFixedUseSkill()
    {
        if (controllerScreen.IsUseSkill == false)
        {
            isStun = false;
        }
    }
    public bool RunFixedPause()
    {
        if (GeneratorParent.forestGenerator.IsPause)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lands the enemy once the bounce clip has stopped, and when connected also waits until
    /// isBouncing is false. Any positive x or y offset of this child is first moved into the parent
    /// so nothing jumps. The parent's local y then moves toward 0 by at most skillBounceSpeed per
    /// call: from 0.9 with a speed of 0.3 it lands on the third call.
    /// </summary>
    public void RunFixedSkillBouncePlaying()
    {
        if (isSkillBouncePlaying == true)
        {
            if ((PhotonNetwork.connected == false && enemyBounceGround.isPlaying == false) || (PhotonNetwork.connected == true && enemyBounceGround.isPlaying == false && isBouncing == false))
            {
                if (transform.localPosition.x > 0f || transform.localPosition.y > 0f)
                {
                    transform.parent.position = transform.position;
                    transform.localPosition = new Vector3(0f, 0f, 0f);
                }

                transform.parent.localPosition = Vector3.MoveTowards(transform.parent.localPosition, new Vector3(transform.parent.localPosition.x, 0, transform.parent.localPosition.z), skillBounceSpeed);

                if (transform.parent.localPosition.y <= 0f)
                {
                    // strengthBounce 1 to 4 picks the second bounce clip from the forest
                    // generator; any other value plays none, but the skill bounce still ends.
                    if (strengthBounce == 1)
                    {
                        isSecondBounceIsPlaying = true;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.secondEasyBounce, "Second Easy Bounce");
                        enemyBounceGround.Play("Second Easy Bounce");
                    }
                    else if (strengthBounce == 2)
                    {
                        isSecondBounceIsPlaying = true;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.secondNormalBounce, "Second Normal Bounce");
                        enemyBounceGround.Play("Second Normal Bounce");
                    }
                    else if (strengthBounce == 3)
                    {
                        isSecondBounceIsPlaying = true;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.secondMediumBounce, "Second Medium Bounce");
                        enemyBounceGround.Play("Second Medium Bounce");
                    }
                    else if (strengthBounce == 4)
                    {
                        isSecondBounceIsPlaying = true;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.secondHardBounce, "Second Hard Bounce");
                        enemyBounceGround.Play("Second Hard Bounce");
                    }

                    isSkillBouncePlaying = false;
                    smokeAnimCount = 0;
                }

                if (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true)
                {
                    // Sent while the enemy is dropping, on each call until it lands, to Others
                    // without buffering, so only clients already in the room receive it.
                    transform.parent.GetComponent<PhotonView>().RPC("IsBouncing", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID);
                }
            }

            // Any pending push-back is cancelled whenever a skill bounce is active, even while the
            // clip is still playing.
            if (isPushBackPlaying)
            {
                isPushBackPlaying = false;
            }
        }
    }

    /// <summary>
    /// Lands the enemy after the second bounce clip using the same descent as
    /// RunFixedSkillBouncePlaying. It ends when local y reaches 0, or at once if a new skill bounce
    /// has started, and it also cancels any pending push-back.
    /// </summary>
    public void RunFixedSecondBounceIsPlaying()
    {
        if (isSecondBounceIsPlaying == true)
        {
            if ((PhotonNetwork.connected == false && enemyBounceGround.isPlaying == false) || (PhotonNetwork.connected == true && enemyBounceGround.isPlaying == false && isBouncing == false))
            {
                if (transform.localPosition.x > 0f || transform.localPosition.y > 0f)
                {
                    transform.parent.position = transform.position;
                    transform.localPosition = new Vector3(0f, 0f, 0f);
                }

                transform.parent.localPosition = Vector3.MoveTowards(transform.parent.localPosition, new Vector3(transform.parent.localPosition.x, 0, transform.parent.localPosition.z), skillBounceSpeed);

                if (transform.parent.localPosition.y <= 0f)
                {
                    isSecondBounceIsPlaying = false;
                }
            }

            if (isSkillBouncePlaying)
            {
                isSecondBounceIsPlaying = false;
            }

            if (isPushBackPlaying)
            {
                isPushBackPlaying = false;
            }

        }
    }

}
