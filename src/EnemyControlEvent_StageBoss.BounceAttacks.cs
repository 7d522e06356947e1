/*
 * Turns a hit on this stage boss into a knockback reaction by choosing a named clip on the
 * enemyBounceGround Animation and playing it. A pet hit can also show a per-pet hit effect.
 * SkillBounceAttack and PetBounceAttack branch on the skill or collider name, on canBounce and on
 * whether the enemy is low, then follow one pattern: re-anchor the parent at the enemy's world
 * position, raise isSkillBouncePlaying or isPushBackPlaying, set skillBounceSpeed and
 * strengthBounce, and add and play a clip. Those flags and values are fields that other members of
 * the class read. InstantiatePetHitEffect reuses a pooled effect object by name or instantiates
 * one, then either lets it destroy itself or wires it to the pet that caused the hit.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Spine.Unity;
using Spine;
using Animation = UnityEngine.Animation;

public partial class EnemyControlEvent_StageBoss : EnemyControlEvent_Base {// EnemyControlEvent_StageBoss

    


    // GROUND BOUNCE

    #region Skill
    public void SkillBounceAttack(string skillNameUsed, string colName, bool canBounce, bool isLowerPosition, GameObject player)
    {
        // Dispatches on skillNameUsed with exact string matches. A name matching none of them, or
        // a boss whose name is in ForestBoss, gets no bounce at all. For several skills, a colName
        // of skill_last_damage_1 marks the final hit, which gets its own Last clip and a guard
        // against restarting it. When canBounce is false the enemy gets a push-back instead, with
        // a Charge exception for some parents. player is dereferenced only in the Charge paths, so
        // it may be null for the other skills.
        if (canBounce)
        {
            // If this object's own name is in EnemyControlEvent.ForestBoss, every bounce below is
            // skipped; only the networked isBouncing step at the end of the method still runs.
            if (!EnemyControlEvent.ForestBoss.Contains(name))
            {
                if (skillNameUsed == "Bash")
                {
                    // skillBounceSpeed and strengthBounce are only stored in fields here; this
                    // method never reads them itself.
                    skillBounceSpeed = 1;

                    // Both the ground and air names are checked, so a second Bash hit during
                    // either clip neither restarts it nor switches to the other variant.
                    if (!enemyBounceGround.IsPlaying("Bash") && !enemyBounceGround.IsPlaying("Bash Air"))
                    {
                        // Moving the parent to this object's world position and then zeroing the
                        // local offset leaves the enemy where it stands on screen, but the clip
                        // starts from a zero local position. Every branch that starts a bounce
                        // runs this pair first.
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;

                        // isLowerPosition chooses ground or air: on the ground strengthBounce is
                        // 0, and in the air Bash uses 1.
                        if (isLowerPosition)
                        {
                            strengthBounce = 0;

                            // The clip is added under a fixed name immediately before Play, so
                            // Play can find it by that name even on the very first hit.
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
                    // Sword Impact always sets speed 0.5, but only its final hit is guarded by
                    // IsPlaying; earlier hits restart their clip on every call.
                    skillBounceSpeed = 0.5f;

                    if (colName.Equals("skill_last_damage_1"))
                    {
                        if (!enemyBounceGround.IsPlaying("Sword Impact Last"))
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;

                            isSkillBouncePlaying = true;

                            if (isLowerPosition)
                            {
                                strengthBounce = 0;

                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.swordImpactLastBounceGround, "Sword Impact Last");
                                enemyBounceGround.Play("Sword Impact Last");
                            }
                            else
                            {
                                // In the air this final hit only stores strengthBounce 1 and sets
                                // isSkillBouncePlaying; no clip is added or played in this case.
                                strengthBounce = 1;
                            }

                        }
                    }
                    else
                    {
                        // Non-final hits leave strengthBounce unchanged, so it keeps whatever
                        // value an earlier hit stored.
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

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
                    // Only the ground clip name is checked, so a running Charge Air clip does not
                    // stop a new Charge from starting.
                    if (!enemyBounceGround.IsPlaying("Charge"))
                    {
                        // isStun is set as well as the bounce flags; the only other skill in this
                        // method that sets it is Blade Rain.
                        isStun = true;
                        skillBounceSpeed = 1.2f;

                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;

                        // The camera shake runs only offline or on the master client, so a
                        // non-master client in a connected session never starts it here. It is
                        // also skipped while a Charge shake is already playing or while
                        // petCutSceneCanvas has any child.
                        if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient))
                        {
                            if (!CameraShake.cameraShake.cameraShakeAnim.IsPlaying("Charge") && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0)
                            {
                                CameraShake.cameraShake.OrigPos("Charge");
                            }
                        }

                        // strengthBounce, like isSkillBouncePlaying above, is written before the
                        // side test, so both change even when the test below starts no clip.
                        if (isLowerPosition)
                        {
                            strengthBounce = 0;
                            // The clip plays only when the enemy's x compares to the player
                            // parent's x in the direction tied to the player skeleton's FlipX:
                            // greater when FlipX is true, smaller when false. Example: with FlipX
                            // false, the player parent at x 2 and the enemy at x 5, the test fails
                            // and no Charge clip starts.
                            if (player.GetComponent<PlayerController>().player.skeleton.FlipX)
                            {
                                if (transform.position.x > player.transform.parent.position.x)
                                {
                                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Charge");
                                    enemyBounceGround.Play("Charge");
                                }
                            }
                            else
                            {
                                if (transform.position.x < player.transform.parent.position.x)
                                {
                                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Charge");
                                    enemyBounceGround.Play("Charge");
                                }
                            }
                        }
                        else
                        {
                            // A Charge in the air stores strengthBounce 2 and applies the same
                            // side test before playing the air clip.
                            strengthBounce = 2;

                            if (player.GetComponent<PlayerController>().player.skeleton.FlipX)
                            {
                                if (transform.position.x > player.transform.parent.position.x)
                                {
                                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
                                    enemyBounceGround.Play("Charge Air");
                                }
                            }
                            else
                            {
                                if (transform.position.x < player.transform.parent.position.x)
                                {
                                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
                                    enemyBounceGround.Play("Charge Air");
                                }
                            }
                        }
                        
                        // A running animation on the player's chargeObject is stopped once the
                        // Charge hit lands, whether or not the side test above started a clip.
                        if(player.GetComponent<PlayerController> ().chargeObject.GetComponent<Animation> ().isPlaying )
                        {
                            player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().Stop();
                        }
                        

                    }
                    
                }
                else if (skillNameUsed == "Sword Cannon")
                {
                    // Sword Cannon has no ground or air split and leaves strengthBounce untouched.
                    // It reuses the chargeBounceGround clip under its own name, so its guard is
                    // separate from Charge's.
                    skillBounceSpeed = 1f;

                    if (!enemyBounceGround.IsPlaying("Sword Cannon"))
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;

                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Sword Cannon");
                        enemyBounceGround.Play("Sword Cannon");
                    }
                    
                }
                else if (skillNameUsed == "Raging Force")
                {
                    // As with Sword Impact, the final hit is guarded against both of its clip
                    // names, while earlier hits restart their clip on each call.
                    skillBounceSpeed = 1.7f;

                    if (colName.Equals("skill_last_damage_1"))
                    {
                        if (!enemyBounceGround.IsPlaying("Raging Force Last") && !enemyBounceGround.IsPlaying("Raging Force Last Air"))
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;

                            isSkillBouncePlaying = true;

                            if (isLowerPosition)
                            {
                                strengthBounce = 0;

                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceLastBounceGround, "Raging Force Last");
                                enemyBounceGround.Play("Raging Force Last");
                            }
                            else
                            {
                                // 4 is the largest strengthBounce stored in this method, used only
                                // here and for Fatal Slash in the air.
                                strengthBounce = 4;

                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceLastBounceAir, "Raging Force Last Air");
                                enemyBounceGround.Play("Raging Force Last Air");
                            }
                        }
                        
                    }
                    else
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;

                        if (isLowerPosition)
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceBounceGround, "Raging Force");
                            enemyBounceGround.Play("Raging Force");
                        }
                        else
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceBounceAir, "Raging Force Air");
                            enemyBounceGround.Play("Raging Force Air");
                        }
                    }
                    
                }
                else if (skillNameUsed == "Blade Rain")
                {
                    // isStun is set before any check, so even a final hit that is ignored because
                    // its clip is still running stuns the enemy. The branch plays the energyBurst
                    // clips under Energy Burst names. Speed is 0.8 for the final hit and for
                    // earlier ground hits, and 0.5 for earlier air hits.
                    isStun = true;

                    if (colName.Equals("skill_last_damage_1"))
                    {
                        if (!enemyBounceGround.IsPlaying("Energy Burst Last") && !enemyBounceGround.IsPlaying("Energy Burst Last Air"))
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;

                            isSkillBouncePlaying = true;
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
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;

                        if (isLowerPosition)
                        {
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
                    // Tornado Slash plays the shockwave clips under Shockwave names, so those are
                    // the names its guard tests.
                    skillBounceSpeed = 2.1f;

                    if (colName.Equals("skill_last_damage_1"))
                    {
                        if (!enemyBounceGround.IsPlaying("Shockwave Last") && !enemyBounceGround.IsPlaying("Shockwave Last Air"))
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;

                            isSkillBouncePlaying = true;

                            if (isLowerPosition)
                            {
                                strengthBounce = 0;

                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveLastBounceGround, "Shockwave Last");
                                enemyBounceGround.Play("Shockwave Last");
                            }
                            else
                            {
                                strengthBounce = 2;

                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveLastBounceAir, "Shockwave Last Air");
                                enemyBounceGround.Play("Shockwave Last Air");
                            }
                        }
                        

                    }
                    else
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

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
                    // Unlimited Blades ignores isLowerPosition: earlier hits always play the
                    // ground clip, and the final hit picks ground or air from the parent's local
                    // y.
                    skillBounceSpeed = 6f;

                    if (!colName.Equals("skill_last_damage_1"))
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;

                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.unlimitedBladesBounceGround, "Unlimited Blades");
                        enemyBounceGround.Play("Unlimited Blades");
                    }
                    else
                    {
                        // The guard tests the final ground clip name and the plain air clip name,
                        // which is the air clip this final hit plays.
                        if (!enemyBounceGround.IsPlaying("Unlimited Blades Last") && !enemyBounceGround.IsPlaying("Unlimited Blades Air"))
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;

                            isSkillBouncePlaying = true;

                            // This is an exact comparison with 0, so any nonzero local y, however
                            // small, selects the air clip with strengthBounce 2. The parent was
                            // just moved to this object's world position, so this y is measured
                            // relative to the parent's own parent, or the world if it has none.
                            if (transform.parent.localPosition.y == 0)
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
                    // Fatal Slash treats every hit the same regardless of colName, guarded against
                    // both of its clips.
                    skillBounceSpeed = 1.5f;


                    if (!enemyBounceGround.IsPlaying("Fatal Slash") && !enemyBounceGround.IsPlaying("Fatal Slash Air"))
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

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
                    
                    // Madness stores a speed only when a clip is about to start. The final hit
                    // uses 1; earlier hits use 1 on the ground and 0.5 in the air.
                    if (colName.Equals("skill_last_damage_1"))
                    {
                        if (!enemyBounceGround.IsPlaying("Madness Last") && !enemyBounceGround.IsPlaying("Madness Last Air"))
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;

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
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;

                        if (isLowerPosition)
                        {
                            skillBounceSpeed = 1;

                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessBounceGround, "Madness");
                            enemyBounceGround.Play("Madness");
                        }
                        else
                        {
                            skillBounceSpeed = 0.5f;

                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessBounceAir, "Madness Air");
                            enemyBounceGround.Play("Madness Air");

                            // Sets a non-looping Hit3 animation on Spine track 0 and moves its
                            // track time to 2.4 seconds, so it starts 2.4 seconds into the
                            // animation rather than at its beginning. This happens only for
                            // earlier Madness hits in the air.
                            enemy.state.SetAnimation(0, "Hit3", false).TrackTime = 2.4f;


                        }
                    }
                    
                }
            }
        }
        else
        {
            // Even without a bounce, a Charge hit stops any running chargeObject animation on the
            // player before the push-back logic runs.
            if(skillNameUsed == "Charge")
            {
                if (player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().isPlaying)
                {
                    player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().Stop();
                }
            }
            

            // Only the first two characters of the parent's name are compared, so a parent name
            // shorter than two characters makes Substring throw ArgumentOutOfRangeException.
            // Parents matching this prefix still bounce on Charge even though canBounce is false.
            if (transform.parent.name.Substring(0, 2).Equals("Ar"))
            {
                if (skillNameUsed == "Charge")
                {

                    if (!enemyBounceGround.IsPlaying("Charge"))
                    {
                        isStun = true;
                        skillBounceSpeed = 1.2f;

                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;
                        
                        if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient))
                        {
                            if (!CameraShake.cameraShake.cameraShakeAnim.IsPlaying("Charge") && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0)
                            {
                                CameraShake.cameraShake.OrigPos("Charge");
                            }
                        }



                        // In this path strengthBounce is 0 but the Charge Air clip is used,
                        // whatever isLowerPosition says. The same side test decides whether it
                        // plays.
                        strengthBounce = 0;
                        if (player.GetComponent<PlayerController>().player.skeleton.FlipX)
                        {
                            if (transform.position.x > player.transform.parent.position.x)
                            {
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
                                enemyBounceGround.Play("Charge Air");
                            }
                        }
                        else
                        {
                            if (transform.position.x < player.transform.parent.position.x)
                            {
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
                                enemyBounceGround.Play("Charge Air");
                            }
                        }

                        if (player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().isPlaying)
                        {
                            player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().Stop();
                        }
                    }
                    
                }
                else
                {
                    // Push Back sets isPushBackPlaying instead of isSkillBouncePlaying and changes
                    // neither speed nor strength. The guard keeps repeated hits from restarting
                    // it.
                    if (!enemyBounceGround.IsPlaying("Push Back"))
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isPushBackPlaying = true;

                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
                        enemyBounceGround.Play("Push Back");
                    }
                }
            }
            else
            {
                // Every other parent gets the same push-back for any skill, Charge included.
                if (!enemyBounceGround.IsPlaying("Push Back"))
                {
                    transform.parent.position = transform.position;
                    transform.localPosition = Vector3.zero;

                    isPushBackPlaying = true;

                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
                    enemyBounceGround.Play("Push Back");
                }
            }
        }

        // On a connected non-master client, isBouncing is set after every call, whichever branch
        // ran and even if no clip started. Offline or on the master it is left unchanged.
        if(PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
        {
            isBouncing = true;
        }

    }
    #endregion

    #region Pet
    /// <summary>
    /// Identifies the pet by substrings of colName tested in a fixed order, so the first listed
    /// name that colName contains wins. Some recognised names have empty branches and get no
    /// reaction, while an unrecognised name falls to the normal-attack bounce. Unlike
    /// SkillBounceAttack, this method never touches isBouncing or isStun and makes no networking
    /// checks.
    /// </summary>
    public void PetBounceAttack(string colName, bool canBounce, bool isLowerPosition)
    {
        if (canBounce)
        {
            if (colName.Contains("Agni"))
            {
            }
            else if (colName.Contains("Alexia"))
            {
                // Each guarded pet branch uses speed 1. The ground clip stores strengthBounce 0,
                // and the air clip stores 1 or 2 depending on the pet.
                if (!enemyBounceGround.IsPlaying("Alexia") && !enemyBounceGround.IsPlaying("Alexia Air"))
                {
                    skillBounceSpeed = 1;

                    transform.parent.position = transform.position;
                    transform.localPosition = Vector3.zero;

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

                    transform.parent.position = transform.position;
                    transform.localPosition = Vector3.zero;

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

                    transform.parent.position = transform.position;
                    transform.localPosition = Vector3.zero;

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

                    transform.parent.position = transform.position;
                    transform.localPosition = Vector3.zero;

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
            else if (colName.Contains("Lucy")){ }
            else if (colName.Contains("Mia")) { }
            else if (colName.Contains("Scarlett"))
            {
                // This branch has no IsPlaying guard, so every hit re-anchors the enemy and
                // restarts its clip.
                skillBounceSpeed = 1;

                transform.parent.position = transform.position;
                transform.localPosition = Vector3.zero;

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
            else
            {
                // Normal attacks never set skillBounceSpeed or strengthBounce, so the clip runs
                // with whatever values the last skill or pet hit stored.
                if (!enemyBounceGround.IsPlaying("Normal Attack One Ground") && !enemyBounceGround.IsPlaying("Normal Attack One Air"))
                {
                    if (isLowerPosition)
                    {
                        // On the ground the bounce is skipped only while the current Spine
                        // animation is Hit3 and isUpAlreadyByNormalAttack is false; a null or
                        // empty AnimationName always lets it through. Air hits below have no such
                        // check.
                        if(string.IsNullOrEmpty(enemy.AnimationName) || !enemy.AnimationName.Equals("Hit3") || isUpAlreadyByNormalAttack == true)
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;

                            isSkillBouncePlaying = true;

                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneGround, "Normal Attack One Ground");
                            enemyBounceGround.Play("Normal Attack One Ground");
                        }
                        
                    }
                    else
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;

                        isSkillBouncePlaying = true;

                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneAir, "Normal Attack One Air");
                        enemyBounceGround.Play("Normal Attack One Air");
                    }
                }
            }
        }
        else
        {
            // A pet hit that cannot bounce always gets a push-back, with none of the parent-name
            // exceptions used for skills.
            if (!enemyBounceGround.IsPlaying("Push Back"))
            {
                transform.parent.position = transform.position;
                transform.localPosition = Vector3.zero;

                isPushBackPlaying = true;

                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
                enemyBounceGround.Play("Push Back");
            }
        }
    }

    /// <summary>
    /// Builds the effect name by dropping the last five characters of colName and appending
    /// HitEffect; for example, the ten-character colName Abcde12345 gives AbcdeHitEffect. A colName
    /// shorter than five characters makes Substring throw. colPosition is an x coordinate used only
    /// for flipping, and col matters only for the Warlock effect.
    /// </summary>
    public void InstantiatePetHitEffect(string colName, float colPosition, GameObject col = null)
    {
        GameObject petHitEffect;

        // The pool is searched twice with the same predicate: once as a test, which relies on
        // UnityEngine.Object converting to false when null, and again to fetch the match. Count >
        // 0 skips the search on an empty pool.
        if (EnemySpawn.enemySpawn.petBulletPool.Count > 0 && EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Equals(colName.Substring(0, colName.Length - 5) + "HitEffect")))
        {
            petHitEffect = EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Equals(colName.Substring(0, colName.Length - 5) + "HitEffect"));

            // Calling gameObject on a GameObject returns the object itself, so this activates the
            // pooled object.
            petHitEffect.gameObject.SetActive(true);

            // The object is removed from petBulletPool, the pool it was found in.
            EnemySpawn.enemySpawn.petBulletPool.Remove(petHitEffect);
        }
        else
        {
            // With no pooled match, a new instance is created from the prefab of the derived name,
            // at this object's position with no rotation.
            petHitEffect = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab
                    ("https://www.assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, colName.Substring(0, colName.Length - 5) + "HitEffect"),
                  gameObject.transform.position, Quaternion.identity);
        }

        // When the hitter's x is greater than the parent's, the effect skeleton is flipped;
        // otherwise FlipX keeps whatever value the prefab or pooled object already had.
        if (transform.parent.position.x < colPosition)
        {
            petHitEffect.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
        }

        // Parenting to this object first lets the next two lines copy hitEffect's local scale and
        // position, which places the pet effect where hitEffect sits under this object.
        petHitEffect.transform.parent = transform;

        petHitEffect.transform.localScale = hitEffect.transform.localScale;
        petHitEffect.transform.localPosition = hitEffect.transform.localPosition;

        // Every effect except Warlock's is detached again, and setting parent this way keeps its
        // world position. StartDestroy is then called on its Pet_HitEffects component.
        if (!colName.Substring(0, colName.Length - 5).Equals("Warlock"))
        {
            petHitEffect.transform.parent = null;

            petHitEffect.GetComponent<Pet_HitEffects>().StartDestroy();
        }
        else
        {
            // The Warlock effect stays attached to this enemy; without col it is assigned no
            // enemy, pet or multiplier.
            if(col != null)
            {
                petHitEffect.GetComponent<Pet_HitEffects>().enemy = gameObject;

                // If col carries EnemyBulletDamage, the pet is found through its bullet's
                // PetDamage; otherwise col itself must carry PetDamage. Either way the multiplier
                // is copied from that pet's Pet_ControlEvent.PetSubtractHpToEnemy at this moment.
                if (col.GetComponent<EnemyBulletDamage>() != null)
                {
                    petHitEffect.GetComponent<Pet_HitEffects>().pet = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion;

                    petHitEffect.GetComponent<Pet_HitEffects>().multiplierDamage = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.
                        GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy;
                }
                else
                {
                    petHitEffect.GetComponent<Pet_HitEffects>().pet = col.GetComponent<PetDamage>().ParentCompanion;

                    petHitEffect.GetComponent<Pet_HitEffects>().multiplierDamage = col.GetComponent<PetDamage>().ParentCompanion.
                        GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy;
                }
            }            
        }
    }
    #endregion


}
