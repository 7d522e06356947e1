/*
 * Plays knockback clips on an enemy when a player skill or a pet attack hits it, and shows the
 * pet's hit effect on the enemy. Each hit path first moves the parent transform to the enemy's
 * world position and zeroes the enemy's local position, so the clip animates from where the enemy
 * stands. It then sets the partial class's fields isSkillBouncePlaying (or isPushBackPlaying),
 * strengthBounce and skillBounceSpeed. Clips are registered on enemyBounceGround with AddClip
 * under a string name and started with Play by that same name. Where an IsPlaying guard on those
 * names is present, it keeps a running clip from being restarted by further hits.
 * InstantiatePetHitEffect takes a matching effect from EnemySpawn's pool or loads one from an
 * asset bundle, places it on the enemy, and then either gives it the pet's damage or detaches it
 * and starts its destruction.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inherits from EnemyControlEvent_Base to handle enemy behavior during regular stage gameplay.
/// </summary>
public partial class EnemyControlEvent_Stage : EnemyControlEvent_Base
{
    /// <summary>
    /// Handles enemy bounce animation when hit by a player skill.
    /// </summary>
    /// <param name="skillNameUsed">The name of the skill that hit the enemy.</param>
    /// <param name="colName">The name of the collider that was hit.</param>
    /// <param name="canBounce">True if the enemy can bounce.</param>
    /// <param name="isLowerPosition">True if the enemy is in a lower position.</param>
    /// <param name="player">The player GameObject.</param>
    public void SkillBounceAttack(string skillNameUsed, string colName, bool canBounce, bool isLowerPosition, GameObject player)
    {
        // Skill names are compared with ==, which is exact and case-sensitive. A name that matches
        // no branch changes nothing here except the network flag at the end of the method.
        if (skillNameUsed == "Bash")
        {
            // The speed is set before the guard, so a Bash hit that lands while a Bash clip is
            // still running still updates skillBounceSpeed.
            skillBounceSpeed = 1;

            // Either Bash clip still playing blocks a restart, so repeated Bash hits during one
            // bounce don't reset it.
            if (!enemyBounceGround.IsPlaying("Bash") && !enemyBounceGround.IsPlaying("Bash Air"))
            {
                // Order matters here. Reading transform.position before zeroing the local position
                // hands the parent the enemy's current world spot. If the two lines were swapped,
                // transform.position would equal the parent's position, the parent would not move,
                // and the enemy would jump back to it.
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                // isLowerPosition picks between the ground clip and the air clip. Bash uses
                // strength 0 on the ground and 1 in the air.
                if (isLowerPosition)
                {
                    strengthBounce = 0;
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.bashBounceGround, "Bash");
                    enemyBounceGround.Play("Bash");
                }
                else
                {
                    strengthBounce = 1;
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.bashBounceAir, "Bash Air");
                    enemyBounceGround.Play("Bash Air");
                }
            }
        }
        else if (skillNameUsed == "Sword Impact")
        {
            skillBounceSpeed = 0.5f;

            // The collider named "skill_last_damage_1" marks the final hit of the skill. Only that
            // hit is guarded by IsPlaying; the other hits fall to the else branch and restart
            // their clip every time.
            if (colName.Equals("skill_last_damage_1"))
            {
                if (!enemyBounceGround.IsPlaying("Sword Impact Last"))
                {
                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;

                    if (isLowerPosition)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.swordImpactLastBounceGround, "Sword Impact Last");
                        enemyBounceGround.Play("Sword Impact Last");
                    }
                    else
                    {
                        // For the final hit in the air, only strengthBounce is set to 1 and no
                        // clip is started. The transform has still been re-based and
                        // isSkillBouncePlaying is still true.
                        strengthBounce = 1;
                    }
                }
            }
            else
            {
                // Non-final hits have no IsPlaying guard, so each one re-bases the enemy and
                // replays the clip. strengthBounce keeps whatever value it already had.
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                if (isLowerPosition)
                {
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.swordImpactBounceGround, "Sword Impact");
                    enemyBounceGround.Play("Sword Impact");
                }
                else
                {
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.swordImpactBounceAir, "Sword Impact Air");
                    enemyBounceGround.Play("Sword Impact Air");
                }
            }
        }
        else if (skillNameUsed == "Charge")
        {
            // Unlike Bash, isStun and the speed are set only after the guard passes, so a Charge
            // hit during a running Charge clip changes nothing.
            if (!enemyBounceGround.IsPlaying("Charge"))
            {
                isStun = true;
                skillBounceSpeed = 1.2f;
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                // The condition reduces to "offline or master client", so a non-master client in a
                // room never starts the camera shake from here.
                if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient))
                {
                    // The shake is skipped while its "Charge" clip is already playing, or while
                    // petCutSceneCanvas has any child.
                    if (!CameraShake.cameraShake.cameraShakeAnim.IsPlaying("Charge") && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0)
                    {
                        CameraShake.cameraShake.OrigPos("Charge");
                    }
                }

                if (isLowerPosition)
                {
                    strengthBounce = 0;

                    // The clip plays only when the enemy is on the side that matches the player
                    // skeleton's FlipX. With FlipX true, the enemy's x must be greater than the
                    // player's parent x; with FlipX false, it must be smaller. Example: player
                    // parent at x=2 with FlipX true; an enemy at x=3 plays the clip, while an
                    // enemy at x=1 plays nothing, yet isStun and isSkillBouncePlaying are already
                    // set.
                    if (player.GetComponent<PlayerController>().player.skeleton.FlipX)
                    {
                        if (this.transform.position.x > player.transform.parent.position.x)
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Charge");
                            enemyBounceGround.Play("Charge");
                        }
                    }
                    else
                    {
                        if (this.transform.position.x < player.transform.parent.position.x)
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Charge");
                            enemyBounceGround.Play("Charge");
                        }
                    }
                }
                else
                {
                    // The air variant raises strengthBounce to 2 and uses the same FlipX side test
                    // as the ground variant above.
                    strengthBounce = 2;

                    if (player.GetComponent<PlayerController>().player.skeleton.FlipX)
                    {
                        if (this.transform.position.x > player.transform.parent.position.x)
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
                            enemyBounceGround.Play("Charge Air");
                        }
                    }
                    else
                    {
                        if (this.transform.position.x < player.transform.parent.position.x)
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
                            enemyBounceGround.Play("Charge Air");
                        }
                    }
                }

                // Stop the charge animation if it is still playing.
                if (player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().isPlaying == true)
                {
                    // This runs whenever the Charge guard passes, even if the side test above
                    // played no clip, so the player's chargeObject animation is cut off on any
                    // accepted Charge hit.
                    player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().Stop();
                }
            }
        }
        else if (skillNameUsed == "Sword Cannon")
        {
            // This branch has no ground or air split, and strengthBounce is left unchanged.
            skillBounceSpeed = 1;

            if (!enemyBounceGround.IsPlaying("Sword Cannon"))
            {
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Sword Cannon");
                enemyBounceGround.Play("Sword Cannon");
            }
        }
        else if (skillNameUsed == "Raging Force")
        {
            skillBounceSpeed = 1.7f;

            // Either "Raging Force Last" name blocks a restart, but only the ground clip is ever
            // started in this branch.
            if (!enemyBounceGround.IsPlaying("Raging Force Last") && !enemyBounceGround.IsPlaying("Raging Force Last Air"))
            {
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;
                // Strength 0 and the ground clip are used whatever isLowerPosition says.
                strengthBounce = 0;

                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceLastBounceGround, "Raging Force Last");
                enemyBounceGround.Play("Raging Force Last");
            }
        }
        else if (skillNameUsed == "Blade Rain")
        {
            // isStun is set on every Blade Rain hit, before any guard. The clips here are
            // registered under "Energy Burst" names, and those names, not the skill name, are what
            // the IsPlaying checks look for.
            isStun = true;

            if (colName.Equals("skill_last_damage_1"))
            {
                if (!enemyBounceGround.IsPlaying("Energy Burst Last") && !enemyBounceGround.IsPlaying("Energy Burst Last Air"))
                {
                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;
                    // The final hit uses speed 0.8 whether it lands on the ground or in the air.
                    // Only strengthBounce differs: 0 on the ground, 1 in the air.
                    skillBounceSpeed = 0.8f;

                    if (isLowerPosition)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.energyBurstLastBounceGround, "Energy Burst Last");
                        enemyBounceGround.Play("Energy Burst Last");
                    }
                    else
                    {
                        strengthBounce = 1;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.energyBurstLastBounceAir, "Energy Burst Last Air");
                        enemyBounceGround.Play("Energy Burst Last Air");
                    }
                }
            }
            else
            {
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                if (isLowerPosition)
                {
                    // Non-final hits choose the speed by position: 0.8 on the ground and 0.5 in
                    // the air.
                    skillBounceSpeed = 0.8f;
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.energyBurstBounceGround, "Energy Burst");
                    enemyBounceGround.Play("Energy Burst");
                }
                else
                {
                    skillBounceSpeed = 0.5f;
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.energyBurstBounceAir, "Energy Burst Air");
                    enemyBounceGround.Play("Energy Burst Air");
                }
            }
        }
        else if (skillNameUsed == "Tornado Slash")
        {
            // The speed of 2.1 is set before the guard, so it applies to every Tornado Slash hit.
            // The clips are registered under "Shockwave" names.
            skillBounceSpeed = 2.1f;

            if (colName.Equals("skill_last_damage_1"))
            {
                if (!enemyBounceGround.IsPlaying("Shockwave Last") && !enemyBounceGround.IsPlaying("Shockwave Last Air"))
                {
                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;

                    if (isLowerPosition)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveLastBounceGround, "Shockwave Last");
                        enemyBounceGround.Play("Shockwave Last");
                    }
                    else
                    {
                        // The final hit in the air uses strength 2. Non-final hits below leave
                        // strengthBounce untouched.
                        strengthBounce = 2;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveLastBounceAir, "Shockwave Last Air");
                        enemyBounceGround.Play("Shockwave Last Air");
                    }
                }
            }
            else
            {
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                if (isLowerPosition)
                {
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveBounceGround, "Shockwave");
                    enemyBounceGround.Play("Shockwave");
                }
                else
                {
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveBounceAir, "Shockwave Air");
                    enemyBounceGround.Play("Shockwave Air");
                }
            }
        }
        else if (skillNameUsed == "Unlimited Blades")
        {
            // Every hit sets speed 6. Non-final hits are unguarded and replay the clip each time,
            // and they have no air variant.
            skillBounceSpeed = 6;

            if (!colName.Equals("skill_last_damage_1"))
            {
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.unlimitedBladesBounceGround, "Unlimited Blades");
                enemyBounceGround.Play("Unlimited Blades");
            }
            else
            {
                // The guard checks the two names the final hit can start here, "Unlimited Blades
                // Last" and "Unlimited Blades Air".
                if (!enemyBounceGround.IsPlaying("Unlimited Blades Last") && !enemyBounceGround.IsPlaying("Unlimited Blades Air"))
                {
                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;

                    // Ground versus air is decided by the parent's local y rather than by
                    // isLowerPosition, and it is read after the re-base above. The comparison is
                    // exact: a local y of 0.01 picks the air clip and strength 2, and only exactly
                    // 0 picks the ground clip.
                    if (base.transform.parent.localPosition.y == 0)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.unlimitedBladesLastBounceGround, "Unlimited Blades Last");
                        enemyBounceGround.Play("Unlimited Blades Last");
                    }
                    else
                    {
                        strengthBounce = 2;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.unlimitedBladesBounceAir, "Unlimited Blades Air");
                        enemyBounceGround.Play("Unlimited Blades Air");
                    }
                }
            }
        }
        else if (skillNameUsed == "Fatal Slash")
        {
            // Fatal Slash gives the largest strengthBounce in this file, 4, when it lands in the
            // air.
            skillBounceSpeed = 1.5f;

            if (!enemyBounceGround.IsPlaying("Fatal Slash") && !enemyBounceGround.IsPlaying("Fatal Slash Air"))
            {
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                if (isLowerPosition)
                {
                    strengthBounce = 0;
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.FatalSlashBounceGround, "Fatal Slash");
                    enemyBounceGround.Play("Fatal Slash");
                }
                else
                {
                    strengthBounce = 4;
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.FatalSlashBounceAir, "Fatal Slash Air");
                    enemyBounceGround.Play("Fatal Slash Air");
                }
            }
        }
        else if (skillNameUsed == "Madness")
        {
            // No speed is set outside the inner branches, so a guarded final hit that is blocked
            // leaves skillBounceSpeed as it was.
            if (colName.Equals("skill_last_damage_1"))
            {
                if (!enemyBounceGround.IsPlaying("Madness Last") && !enemyBounceGround.IsPlaying("Madness Last Air"))
                {
                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;
                    skillBounceSpeed = 1;

                    if (isLowerPosition)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessLastBounceGround, "Madness Last");
                        enemyBounceGround.Play("Madness Last");
                    }
                    else
                    {
                        strengthBounce = 2;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessLastBounceAir, "Madness Last Air");
                        enemyBounceGround.Play("Madness Last Air");
                    }
                }
            }
            else
            {
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                if (isLowerPosition)
                {
                    skillBounceSpeed = 1;

                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessBounceGround, "Madness");
                    enemyBounceGround.Play("Madness");
                }
                else
                {
                    // Non-final air hits slow the bounce to 0.5, while ground hits use 1.
                    skillBounceSpeed = 0.5f;

                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessBounceAir, "Madness Air");
                    enemyBounceGround.Play("Madness Air");
                    // Besides the air clip, track 0 of the Spine state is set to the non-looping
                    // "Hit3" animation with TrackTime 2.4, so it starts 2.4 seconds into that
                    // animation rather than at its beginning.
                    enemy.state.SetAnimation(0, "Hit3", false).TrackTime = 2.4f;
                }
            }
        }

        // This runs after every branch, including a skill name that matched nothing. Non-master
        // clients in a room set isBouncing; the master and offline play leave it alone here.
        if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
        {
            isBouncing = true;
        }
    }

    /// <summary>
    /// Handles enemy bounce animation when hit by a pet.
    /// </summary>
    /// <param name="colName">The name of the collider that was hit.</param>
    /// <param name="canBounce">True if the enemy can bounce.</param>
    /// <param name="isLowerPosition">True if the enemy is in a lower position.</param>
    public void PetBounceAttack(string colName, bool canBounce, bool isLowerPosition)
    {
        // When canBounce is false, the push-back path below runs instead. colName is matched with
        // Contains in the order written, and the first match wins. Some named branches are empty:
        // matching one does nothing and also keeps the hit from reaching the default normal-attack
        // branch at the end.
        if (canBounce == true)
        {
            // Compare the pet's active bullet name to determine which bounce animation to play.
            if (colName.Contains("Agni"))
            {
            }
            else if (colName.Contains("Alexia"))
            {
                // Each named pet branch follows the same pattern: guard on its two clip names,
                // speed 1, re-base, then a ground clip with strength 0 or an air clip. This one
                // uses strength 1 in the air, while the following pets use 2.
                if (!enemyBounceGround.IsPlaying("Alexia") && !enemyBounceGround.IsPlaying("Alexia Air"))
                {
                    skillBounceSpeed = 1;

                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;

                    if (isLowerPosition)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.alexiaBounceGround, "Alexia");
                        enemyBounceGround.Play("Alexia");
                    }
                    else
                    {
                        strengthBounce = 1;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.alexiaBounceAir, "Alexia Air");
                        enemyBounceGround.Play("Alexia Air");
                    }
                }
            }
            else if (colName.Contains("Amunet"))
            {
                if (!enemyBounceGround.IsPlaying("Amunet") && !enemyBounceGround.IsPlaying("Amunet Air"))
                {
                    skillBounceSpeed = 1;

                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;

                    if (isLowerPosition)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.amunetBounceGround, "Amunet");
                        enemyBounceGround.Play("Amunet");
                    }
                    else
                    {
                        strengthBounce = 2;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.amunetBounceAir, "Amunet Air");
                        enemyBounceGround.Play("Amunet Air");
                    }
                }
            }
            else if (colName.Contains("Blair"))
            {
                if (!enemyBounceGround.IsPlaying("Blair") && !enemyBounceGround.IsPlaying("Blair Air"))
                {
                    skillBounceSpeed = 1;

                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;

                    if (isLowerPosition)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.blairBounceGround, "Blair");
                        enemyBounceGround.Play("Blair");
                    }
                    else
                    {
                        strengthBounce = 2;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.blairBounceAir, "Blair Air");
                        enemyBounceGround.Play("Blair Air");
                    }
                }
            }
            else if (colName.Contains("Deianeira"))
            {
                if (!enemyBounceGround.IsPlaying("Deianeira") && !enemyBounceGround.IsPlaying("Deianeira Air"))
                {
                    skillBounceSpeed = 1;

                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;

                    if (isLowerPosition)
                    {
                        strengthBounce = 0;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.deianeiraBounceGround, "Deianeira");
                        enemyBounceGround.Play("Deianeira");
                    }
                    else
                    {
                        strengthBounce = 2;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.deianeiraBounceAir, "Deianeira Air");
                        enemyBounceGround.Play("Deianeira Air");
                    }
                }
            }
            else if (colName.Contains("Lucy"))
            {

            }
            else if (colName.Contains("Mia"))
            {

            }
            else if (colName.Contains("Scarlett"))
            {
                // This branch has no IsPlaying guard, so every hit re-bases the enemy and restarts
                // its clip.
                skillBounceSpeed = 1;

                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isSkillBouncePlaying = true;

                if (isLowerPosition)
                {
                    strengthBounce = 0;
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.scarlettBounceGround, "Scarlett");
                    enemyBounceGround.Play("Scarlett");
                }
                else
                {
                    strengthBounce = 2;
                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.scarlettBounceAir, "Scarlett Air");
                    enemyBounceGround.Play("Scarlett Air");
                }
            }
            else if (!enemyBounceGround.IsPlaying("Normal Attack One Ground") &&
                !enemyBounceGround.IsPlaying("Normal Attack One Air"))
            {
                // This is the fallback for a colName that matches no pet. It runs only when
                // neither normal-attack clip is playing. On the ground, the clip plays only if the
                // enemy has no animation name, its animation is not "Hit3", or
                // isUpAlreadyByNormalAttack is set. An enemy in "Hit3" without that flag is left
                // where it is.
                if (isLowerPosition)
                {
                    // Handling the floating position of the enemy.
                    if (string.IsNullOrEmpty(enemy.AnimationName) || !enemy.AnimationName.Equals("Hit3") || isUpAlreadyByNormalAttack)
                    {
                        base.transform.parent.position = base.transform.position;
                        base.transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;

                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneGround, "Normal Attack One Ground");
                        enemyBounceGround.Play("Normal Attack One Ground");
                    }
                }
                else
                {
                    // The air variant has no extra condition and plays whenever the outer guard
                    // passes.
                    base.transform.parent.position = base.transform.position;
                    base.transform.localPosition = Vector3.zero;
                    isSkillBouncePlaying = true;

                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneAir, "Normal Attack One Air");
                    enemyBounceGround.Play("Normal Attack One Air");
                }
            }
        }
        else
        {
            // If the pet does not bounce on hit.
            if (!enemyBounceGround.IsPlaying("Push Back"))
            {
                // Push back sets isPushBackPlaying instead of isSkillBouncePlaying and leaves
                // strengthBounce and skillBounceSpeed untouched.
                base.transform.parent.position = base.transform.position;
                base.transform.localPosition = Vector3.zero;
                isPushBackPlaying = true;

                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
                enemyBounceGround.Play("Push Back");
            }
        }
    }

    
    /// <summary>
    /// Handles pet hit effect animation.
    /// </summary>
    /// <param name="colName">The name of the hit collider, which is the name of the pet that hit the enemy.</param>
    /// <param name="colPosition">The position of the pet that hit the enemy.</param>
    /// <param name="col">The collider of the pet that hit the enemy.</param>
    public void InstantiatePetHitEffect(string colName, float colPosition, GameObject col = null)
    {
        // Reuse a pooled hit effect if there is one, otherwise instantiate it.
        GameObject petHitEffect;

        // The effect name drops the last five characters of colName and appends "HitEffect". For
        // example, "Warlock" followed by five more characters gives "WarlockHitEffect". A colName
        // shorter than five characters makes Substring throw. The Count check short-circuits the
        // search on an empty pool, and the Find result converts to bool through
        // UnityEngine.Object, so a null or destroyed match counts as false.
        if (EnemySpawn.enemySpawn.petHitEffectPool.Count > 0 && EnemySpawn.enemySpawn.petHitEffectPool.Find(x => x.name.Equals(colName.Substring(0, colName.Length - 5) + "HitEffect")))
        {
            petHitEffect = EnemySpawn.enemySpawn.petHitEffectPool.Find(x => x.name.Equals(colName.Substring(0, colName.Length - 5) + "HitEffect"));
            // The pooled effect is reactivated and then removed from the pool. It is not put back
            // here.
            petHitEffect.gameObject.SetActive(true);
            // The object found in petHitEffectPool is removed from it, so it is not handed out
            // again while it is active.
            EnemySpawn.enemySpawn.petHitEffectPool.Remove(petHitEffect);
        }
        else
        {
            // When the pool has no match, the prefab of that derived name is loaded from the
            // animation prefab bundle at GameInformation.animationPrefabBundleVersion. It is
            // instantiated at the enemy's world position with no rotation.
            petHitEffect = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
            GameInformation.animationPrefabBundleVersion, colName.Substring(0, colName.Length - 5) + "HitEffect"), base.gameObject.transform.position, Quaternion.identity);
        }

        // Flip the effect if the pet is to the right of the enemy.
        if (base.transform.parent.position.x < colPosition)
        {
            // When the enemy's parent lies left of colPosition, the pet is to the right, so the
            // effect's skeleton is mirrored.
            petHitEffect.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = true;
        }
        // The parent is set before the local scale and position are copied, so the values taken
        // from this enemy's own hitEffect are applied in the enemy's space. The pet effect
        // therefore sits exactly where the enemy's hit effect does.
        petHitEffect.transform.parent = base.transform;
        petHitEffect.transform.localScale = this.hitEffect.transform.localScale;
        petHitEffect.transform.localPosition = this.hitEffect.transform.localPosition;

        // The "Warlock" hit effect stays on the enemy and carries the pet's damage.
        if (colName.Substring(0, colName.Length - 5).Equals("Warlock"))
        {
            // Only "Warlock" effects stay parented to the enemy. If col is null, they get no
            // enemy, pet or damage assigned here.
            if (col != null)
            {
                petHitEffect.GetComponent<Pet_HitEffects>().enemy = base.gameObject;

                // A hit delivered through an EnemyBulletDamage takes the pet from that bullet's
                // PetDamage. Otherwise col itself must carry PetDamage. In both cases the damage
                // is the pet's Pet_ControlEvent.PetSubtractHpToEnemy.
                if (col.GetComponent<EnemyBulletDamage>() != null)
                {
                    petHitEffect.GetComponent<Pet_HitEffects>().pet = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion;
                    petHitEffect.GetComponent<Pet_HitEffects>().multiplierDamage = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion. GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy;
                }
                else
                {
                    petHitEffect.GetComponent<Pet_HitEffects>().pet = col.GetComponent<PetDamage>().ParentCompanion;
                    petHitEffect.GetComponent<Pet_HitEffects>().multiplierDamage = col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy;
                }
            }
        }
        else
        {
            // Detach and destroy the effect if the pet does not deal additional damage.
            petHitEffect.transform.parent = null;
            // Assigning null to transform.parent keeps the world position, so the effect stays at
            // the spot where it was placed on the enemy while the enemy moves on. StartDestroy is
            // then called on it.
            petHitEffect.GetComponent<Pet_HitEffects>().StartDestroy();
        }
    }
}
