/*
 * Picks the target a pet should pursue, with one search per role: fighter, assassin, tanker and
 * support. Each search walks a pool of candidate objects and treats child 0 of each one as its
 * body, reading that body's position, renderer and health. The fighter, assassin and tanker
 * searches only work while the pet stands inside a horizontal band beside the player, and that
 * band flips sides with the player's facing and the pet's slot index. The fighter and assassin
 * searches also write the chosen attack number into the shared randomAttack field. They can set
 * the generator's shared petUseSkill flag while they scan. Every search returns null when nothing
 * qualifies, or when the chosen object's body is inactive.
 */
using System.Collections.Generic;
using UnityEngine;


public partial class Pet_ControlEvent_AI : MonoBehaviour {

    /// <summary>
    /// Returns the nearest valid creep, measured from the pet, that falls in one of two cases. In
    /// the first case the creep's body lies inside the pet's band, and it is taken as a chase
    /// target. In the second case the creep lies outside the band but within reach of at least one
    /// of the pet's attacks. Both cases compete on one shared squared distance, so the closest
    /// creep over both wins. Only the second case writes randomAttack, and it writes it to 1, 2 or
    /// 3 for the caller to use.
    /// </summary>
    GameObject FindEnemyForFighter()
    {
        // Each entry is a root object. Its child 0 is the body that all position, Renderer and
        // EnemyInfo lookups use, so an entry with no children throws here.
        var EnemyList = EnemyPool;
        GameObject nearestCreep = null;
        float distance = Mathf.Infinity;
        // One list is reused across the loop to gather the attack numbers that can reach the
        // current creep.
        List<int> randomAttackList = new List<int>();
        foreach (GameObject creep in EnemyList)
        {
            // The list is cleared per creep so that attacks that reached an earlier creep are not
            // counted for this one.
            randomAttackList.Clear();
            bool check = false;
            bool isCreepVisible = creep.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
            // In the scene named here, liveness comes from Pet_Info on the root and visibility is
            // not required. In every other scene the body's EnemyInfo must show HP above zero and
            // the body must be visible to the main camera.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (creep.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    check = true;
                }
            }
            else
            {
                if (creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    if (isCreepVisible)
                    {
                        check = true;
                    }
                }
            }
            // An inactive root is skipped even when its HP check passed.
            if (creep.activeInHierarchy)
            {
                if (check)
                {
                    // The offset runs from the pet to the creep's body. Later only its squared
                    // length is compared, which orders candidates the same way as true distance
                    // without a square root.
                    Vector3 diff = (creep.transform.GetChild(0).position - transform.position);
                    // This test decides which side of the player the pet's band lies on. With
                    // FlipX true and slot 1 or 2, or with FlipX false and slot 3 or 4, the band
                    // runs rightward from playerX minus petMinusMovementDistance. Every other
                    // combination uses the mirrored band in the else branch.
                    if ((PlayerControllerParent.GetController().player.skeleton.FlipX == true && (petPositionIndex == 1 || petPositionIndex == 2)) || (PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 3 || petPositionIndex == 4)))
                    {
                        // For example, with the player at x 10, petMinusMovementDistance 2 and
                        // petMovementDistance 6, backwardPos is 8 and the band is the open
                        // interval 8 to 14.
                        float backwardPos = (PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance);
                        // The pet itself must be strictly inside the band, so in the example its x
                        // must lie between 8 and 14. Otherwise this creep is skipped entirely,
                        // which means a pet outside its band gets null from the whole search.
                        if (backwardPos + petMovementDistance > transform.position.x)
                        {
                            if (backwardPos < transform.position.x)
                            {
                                // A creep body strictly inside the same band becomes a chase
                                // candidate. It wins only if it is nearer than the best so far,
                                // and randomAttack is left as it was.
                                if (backwardPos + petMovementDistance > creep.transform.GetChild(0).position.x && backwardPos < creep.transform.GetChild(0).position.x)
                                {
                                    float curDistance = diff.sqrMagnitude;
                                    if (curDistance < distance)
                                    {
                                        nearestCreep = creep;
                                        distance = curDistance;
                                    }
                                }
                                else
                                {
                                    // A creep outside the band counts only if an attack can reach
                                    // it from where the pet stands now. Each range test below
                                    // reduces to the absolute x gap being at most the attack's
                                    // distance. For example, a pet at x 5 with petAttack1Distance
                                    // 3 adds 1 for a creep at 7.5, because 8 is at least 7.5.
                                    if (totalNumberAttack1 > 0)
                                    {
                                        if (transform.position.x < creep.transform.GetChild(0).position.x)
                                        {
                                            if (transform.position.x + petAttack1Distance >= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(1);
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x - petAttack1Distance <= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(1);
                                            }
                                        }
                                    }if (totalNumberAttack2 > 0)
                                    {
                                        if (transform.position.x < creep.transform.GetChild(0).position.x)
                                        {
                                            if (transform.position.x + petAttack2Distance >= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(2);
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x - petAttack2Distance <= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(2);
                                            }
                                        }
                                    }
                                    // The skill is offered only when it is configured, its
                                    // cooldown is exactly 0, the pet is not a summon, and
                                    // randomCooldownFromStart has run out.
                                    if (totalNumberSkill > 0)
                                    {
                                        //Has Skill && Skill not in cooldown
                                        if (tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0)
                                        {
                                            // petUseSkill lives on the shared forestGenerator. It
                                            // is set as soon as any creep in this scan is within
                                            // skill range, before the final target is known. From
                                            // then on, later creeps in the same scan cannot add 3
                                            // while the flag stays set.
                                            if (!GeneratorParent.forestGenerator.petUseSkill)
                                            {
                                                if (transform.position.x < creep.transform.GetChild(0).position.x)
                                                {
                                                    if (transform.position.x + petSkillDistance >= creep.transform.GetChild(0).position.x)
                                                    {
                                                        GeneratorParent.forestGenerator.petUseSkill = true;
                                                        randomAttackList.Add(3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (transform.position.x - petSkillDistance <= creep.transform.GetChild(0).position.x)
                                                    {
                                                        GeneratorParent.forestGenerator.petUseSkill = true;
                                                        randomAttackList.Add(3);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The creep becomes a candidate only if at least one attack
                                    // reaches it. It competes on the same distance variable as the
                                    // in-band chase candidates.
                                    if (randomAttackList.Count > 0)
                                    {
                                        float curDistance = diff.sqrMagnitude;
                                        if (curDistance < distance)
                                        {
                                            // The integer Random.Range excludes its upper bound,
                                            // so the index falls between 0 and Count minus 1. A
                                            // list of [1, 2] gives each attack an even chance.
                                            randomAttack = randomAttackList[Random.Range(0, randomAttackList.Count)];
                                            // When the skill is available it overrides the random
                                            // pick. For example, [1, 3] always yields 3.
                                            if (randomAttackList.Contains(3))
                                            {
                                                randomAttack = 3;
                                            }
                                            // randomAttack is overwritten each time a nearer
                                            // out-of-band creep is accepted. It therefore ends up
                                            // holding the attack for the last such creep accepted,
                                            // even if a nearer in-band creep is picked later.
                                            nearestCreep = creep;
                                            distance = curDistance;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // This is the mirrored band, ending at backwardPos. With the player at x
                        // 10, petMinusMovementDistance 2 and petMovementDistance 6, backwardPos is
                        // 12 and the band is the open interval 6 to 12.
                        float backwardPos = (PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance);
                        // As on the other side, the pet must be strictly inside the band, or this
                        // creep is not considered.
                        if (backwardPos - petMovementDistance < transform.position.x)
                        {
                            if (backwardPos > transform.position.x)
                            {
                                // A creep body inside the mirrored band is a chase candidate by
                                // distance alone and does not touch randomAttack.
                                if (backwardPos - petMovementDistance < creep.transform.GetChild(0).position.x && backwardPos > creep.transform.GetChild(0).position.x)
                                {
                                    float curDistance = diff.sqrMagnitude;
                                    if (curDistance < distance)
                                    {
                                        nearestCreep = creep;
                                        distance = curDistance;
                                    }
                                }
                                else
                                {
                                    // The out-of-band reach tests are the same as in the other
                                    // branch. Attack 1 and attack 2 are checked independently, so
                                    // both can land in the list.
                                    if (totalNumberAttack1 > 0)
                                    {
                                        if (transform.position.x < creep.transform.GetChild(0).position.x)
                                        {
                                            if (transform.position.x + petAttack1Distance >= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(1);
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x - petAttack1Distance <= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(1);
                                            }
                                        }
                                    }
                                    if (totalNumberAttack2 > 0)
                                    {
                                        if (transform.position.x < creep.transform.GetChild(0).position.x)
                                        {
                                            if (transform.position.x + petAttack2Distance >= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(2);
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x - petAttack2Distance <= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(2);
                                            }
                                        }
                                    }
                                    // The skill gating matches the other branch, including setting
                                    // the shared flag during the scan.
                                    if (totalNumberSkill > 0)
                                    {
                                        //Has Skill && Skill not in cooldown
                                        if (tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0)
                                        {
                                            if (!GeneratorParent.forestGenerator.petUseSkill)
                                            {
                                                if (transform.position.x < creep.transform.GetChild(0).position.x)
                                                {
                                                    if (transform.position.x + petSkillDistance >= creep.transform.GetChild(0).position.x)
                                                    {
                                                        GeneratorParent.forestGenerator.petUseSkill = true;
                                                        randomAttackList.Add(3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (transform.position.x - petSkillDistance <= creep.transform.GetChild(0).position.x)
                                                    {
                                                        GeneratorParent.forestGenerator.petUseSkill = true;
                                                        randomAttackList.Add(3);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The creep is accepted only when something reaches it and it
                                    // beats the current nearest squared distance.
                                    if (randomAttackList.Count > 0)
                                    {
                                        float curDistance = diff.sqrMagnitude;
                                        if (curDistance < distance)
                                        {
                                            // A random attack is picked from those that reach,
                                            // then 3 forces the skill if it is in the list.
                                            randomAttack = randomAttackList[Random.Range(0, randomAttackList.Count)];
                                            if (randomAttackList.Contains(3))
                                            {
                                                randomAttack = 3;
                                            }
                                            nearestCreep = creep;
                                            distance = curDistance;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
        // The winner is returned only if its body child is active in the hierarchy. An active root
        // with an inactive body yields null.
        if (nearestCreep != null)
        {
            if (nearestCreep.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                return nearestCreep;
            }
            else
            {
                return null;
            }

        }
        return null;
    }


    /// <summary>
    /// Chooses the creep with the lowest current HP rather than the nearest one. The band and
    /// attack-reach rules match the fighter search. A creep inside the band competes directly,
    /// while a creep outside it must be reachable by attack 1, attack 2 or the skill. Both kinds
    /// compete on one lowestHp value, and the winner's HP is always read from EnemyInfo on its body
    /// child.
    /// </summary>
    GameObject FindEnemyForAssassin()
    {
        var EnemyList = EnemyPool;
        GameObject nearestCreep = null;
        //Lowest hpCreep
        Vector3 posPlayerAlive = PlayerControllerParent.GetController().player.transform.parent.position;
        // Here lowestHp holds the lowest enemy HP seen so far. Starting at
        // infinity lets the first qualifying creep win.
        float lowestHp = Mathf.Infinity;
        // The list collects the attack numbers that can reach the current creep. It is cleared at
        // the top of each iteration.
        List<int> randomAttackList = new List<int>();
        foreach (GameObject creep in EnemyList)
        {
            randomAttackList.Clear();
            bool check = false;
            bool isCreepVisible = creep.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
            // In this scene liveness is read from Pet_Info on the root. Elsewhere only the body's
            // EnemyInfo HP has to be above zero. Unlike the fighter and support searches, no
            // camera visibility is required.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (creep.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    check = true;
                }
            }
            else
            {
                if (creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    check = true;
                }
            }
            if (creep.activeInHierarchy)
            {
                if (check)
                {
                    // The band orientation is the same as in the fighter search. It depends on the
                    // player's FlipX and on petPositionIndex.
                    if ((PlayerControllerParent.GetController().player.skeleton.FlipX == true && (petPositionIndex == 1 || petPositionIndex == 2)) || (PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 3 || petPositionIndex == 4)))
                    {
                        // The band is based on the player position captured once before the loop,
                        // so every creep in one call is judged against the same band.
                        float backwardPos = (posPlayerAlive.x - petMinusMovementDistance);
                        // The pet must sit strictly inside the band, or the creep is skipped.
                        if (backwardPos + petMovementDistance > transform.position.x)
                        {
                            if (backwardPos < transform.position.x)
                            {
                                if (backwardPos + petMovementDistance > creep.transform.GetChild(0).position.x && backwardPos < creep.transform.GetChild(0).position.x)
                                {
                                    // The comparison is strict, so on equal HP the creep met first
                                    // in EnemyPool keeps the slot.
                                    if (creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < lowestHp)
                                    {
                                        nearestCreep = creep;
                                        lowestHp = creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                    }
                                }
                                else
                                {
                                    // A creep outside the band counts only if the absolute x gap
                                    // is within an attack's distance. For example, a pet at x 4
                                    // with petAttack2Distance 2 reaches a creep at x 2.5, because
                                    // 2 is at most 2.5.
                                    if (totalNumberAttack1 > 0)
                                    {
                                        if (transform.position.x < creep.transform.GetChild(0).position.x)
                                        {
                                            if (transform.position.x + petAttack1Distance >= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(1);
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x - petAttack1Distance <= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(1);
                                            }
                                        }
                                    }
                                    if (totalNumberAttack2 > 0)
                                    {
                                        if (transform.position.x < creep.transform.GetChild(0).position.x)
                                        {
                                            if (transform.position.x + petAttack2Distance >= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(2);
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x - petAttack2Distance <= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(2);
                                            }
                                        }
                                    }
                                    // The skill needs a zero cooldown, a pet that is not a summon,
                                    // an expired randomCooldownFromStart and a clear shared
                                    // petUseSkill flag. Setting the flag happens during the scan.
                                    if (totalNumberSkill > 0)
                                    {
                                        //Has Skill && Skill not in cooldown
                                        if (tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0)
                                        {
                                            if (!GeneratorParent.forestGenerator.petUseSkill)
                                            {
                                                if (transform.position.x < creep.transform.GetChild(0).position.x)
                                                {
                                                    if (transform.position.x + petSkillDistance >= creep.transform.GetChild(0).position.x)
                                                    {
                                                        GeneratorParent.forestGenerator.petUseSkill = true;
                                                        randomAttackList.Add(3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (transform.position.x - petSkillDistance <= creep.transform.GetChild(0).position.x)
                                                    {
                                                        GeneratorParent.forestGenerator.petUseSkill = true;
                                                        randomAttackList.Add(3);
                                                    }
                                                }
                                            }
                                        }
                                    }


                                    // A reachable out-of-band creep must still have lower HP than
                                    // the best so far before it replaces the target and sets
                                    // randomAttack.
                                    if (randomAttackList.Count > 0)
                                    {
                                        if (creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < lowestHp)
                                        {
                                            // The pick is uniform over the reachable attacks,
                                            // unless the skill is present, in which case it is
                                            // forced to 3.
                                            randomAttack = randomAttackList[Random.Range(0, randomAttackList.Count)];
                                            if (randomAttackList.Contains(3))
                                            {
                                                randomAttack = 3;
                                            }
                                            nearestCreep = creep;
                                            lowestHp = creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The mirrored band ends at backwardPos. The pet must lie between
                        // backwardPos minus petMovementDistance and backwardPos.
                        float backwardPos = (posPlayerAlive.x + petMinusMovementDistance);
                        if (backwardPos - petMovementDistance < transform.position.x)
                        {
                            if (backwardPos > transform.position.x)
                            {
                                // An in-band creep is chosen on HP alone and leaves randomAttack
                                // unchanged.
                                if (backwardPos - petMovementDistance < creep.transform.GetChild(0).position.x && backwardPos > creep.transform.GetChild(0).position.x)
                                {
                                    if (creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < lowestHp)
                                    {
                                        nearestCreep = creep;
                                        lowestHp = creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                    }
                                }
                                else
                                {
                                    // The reach tests match the other branch.
                                    if (totalNumberAttack1 > 0)
                                    {
                                        if (transform.position.x < creep.transform.GetChild(0).position.x)
                                        {
                                            if (transform.position.x + petAttack1Distance >= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(1);
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x - petAttack1Distance <= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(1);
                                            }
                                        }
                                    }
                                    if (totalNumberAttack2 > 0)
                                    {
                                        if (transform.position.x < creep.transform.GetChild(0).position.x)
                                        {
                                            if (transform.position.x + petAttack2Distance >= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(2);
                                            }
                                        }
                                        else
                                        {
                                            if (transform.position.x - petAttack2Distance <= creep.transform.GetChild(0).position.x)
                                            {
                                                randomAttackList.Add(2);
                                            }
                                        }
                                    }
                                    if (totalNumberSkill > 0)
                                    {
                                        //Has Skill && Skill not in cooldown
                                        if (tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0)
                                        {
                                            if (!GeneratorParent.forestGenerator.petUseSkill)
                                            {
                                                if (transform.position.x < creep.transform.GetChild(0).position.x)
                                                {
                                                    if (transform.position.x + petSkillDistance >= creep.transform.GetChild(0).position.x)
                                                    {
                                                        GeneratorParent.forestGenerator.petUseSkill = true;
                                                        randomAttackList.Add(3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (transform.position.x - petSkillDistance <= creep.transform.GetChild(0).position.x)
                                                    {
                                                        GeneratorParent.forestGenerator.petUseSkill = true;
                                                        randomAttackList.Add(3);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The same HP competition applies, and the winning creep's
                                    // attack is recorded in randomAttack.
                                    if (randomAttackList.Count > 0)
                                    {
                                        if (creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < lowestHp)
                                        {
                                            randomAttack = randomAttackList[Random.Range(0, randomAttackList.Count)];
                                            if (randomAttackList.Contains(3))
                                            {
                                                randomAttack = 3;
                                            }
                                            nearestCreep = creep;
                                            lowestHp = creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
        // The result is returned only when the chosen creep's body child is active, and null
        // otherwise.
        if (nearestCreep != null)
        {
            if (nearestCreep.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                return nearestCreep;
            }
            else
            {
                return null;
            }

        }
        return null;
    }

    /// <summary>
    /// Returns an enemy for the tanker to engage, choosing it in up to three stages. The first
    /// stage finds the lowest-HP visible ally that has a targetEnemy lying in the pet's band, and
    /// takes that enemy. The second stage, while the player has HP, replaces that choice with
    /// whatever FindClosestEnemy returns, if it lies in the band. The third stage runs only when
    /// both gave nothing, and keeps the pet's own current targetEnemy if it is still in the band.
    /// Despite the variable name, nearestFriend holds the enemy chosen, never an ally.
    /// </summary>
    GameObject FindEnemyForTanker()
    {
        GameObject nearestFriend = null;
        // lowestAllyHp is raised only when an ally's target passes the band test, so an ally whose
        // target lies outside the band does not block a weaker ally checked later.
        float lowestAllyHp = Mathf.Infinity;
        //Prioritize FriendPet Lowest hpPetEnemy
        List<int> randomAttackList = new List<int>();
        // The pool is the generator's list of equipped pets. The pet itself is in that list, which
        // is why it is skipped below.
        List<GameObject> FriendPool = GeneratorParent.forestGenerator.petForestEquipped;
        foreach (GameObject friend in FriendPool)
        {
            if (friend != gameObject)
            {
                bool isFriendVisible = false;
                // An ally whose body child has no Renderer is treated as not visible, so it never
                // qualifies.
                if(friend.transform.GetChild(0).GetComponent<Renderer>() != null)
                {
                    isFriendVisible = friend.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
                }
                Pet_Info friendPetInfo = friend.GetComponent<Pet_Info>();
                if (friendPetInfo.tempPetHp > 0)
                {
                    // lowestAllyHp tracks the lowest teammate HP seen so far. A teammate counts only
                    // if it is alive, visible, currently targeting something, and weaker than any
                    // earlier match.
                    if (isFriendVisible && friendPetInfo.tempPetHp < lowestAllyHp && friend.GetComponent<Pet_ControlEvent>().targetEnemy != null)
                    {
                        // Only the x coordinate of the ally's target body is used. The bands are
                        // purely horizontal.
                        float posEnemy = friend.GetComponent<Pet_ControlEvent>().targetEnemy.transform.GetChild(0).position.x;
                        // The band orientation is the same as in the other searches, based on
                        // FlipX and petPositionIndex.
                        if ((PlayerControllerParent.GetController().player.skeleton.FlipX == true && (petPositionIndex == 1 || petPositionIndex == 2)) || (PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 3 || petPositionIndex == 4)))
                        {
                            float backwardPos = (PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance);
                            // The pet itself must be strictly inside its band before an ally's
                            // target can be adopted.
                            if (backwardPos + petMovementDistance > transform.position.x)
                            {
                                if (backwardPos < transform.position.x)
                                {
                                    if (backwardPos + petMovementDistance > posEnemy)
                                    {
                                        if (backwardPos < posEnemy)
                                        {
                                            // The enemy that this ally is fighting is stored, and
                                            // the ally's HP becomes the new bar for later allies
                                            // to beat.
                                            nearestFriend = friend.GetComponent<Pet_ControlEvent>().targetEnemy;
                                            lowestAllyHp = friendPetInfo.tempPetHp;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This is the mirrored band. With the player at x 10 and the two
                            // distances 2 and 6, the band runs from 6 to 12.
                            float backwardPos = (PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance);
                            if (backwardPos - petMovementDistance < transform.position.x)
                            {
                                if (backwardPos > transform.position.x)
                                {
                                    if (backwardPos - petMovementDistance < posEnemy)
                                    {
                                        if (backwardPos > posEnemy)
                                        {
                                            nearestFriend = friend.GetComponent<Pet_ControlEvent>().targetEnemy;
                                            lowestAllyHp = friendPetInfo.tempPetHp;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
        {
            // The block below can override the ally-based choice.
            GameObject nearestEnemy = null;
            // The closest-enemy stage is skipped while GameInformation.CurHp is 0 or less.
            if (GameInformation.CurHp > 0)
            {
                if ((PlayerControllerParent.GetController().player.skeleton.FlipX == true && (petPositionIndex == 1 || petPositionIndex == 2)) || (PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 3 || petPositionIndex == 4)))
                {
                    float backwardPos = (PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance);
                    if (backwardPos + petMovementDistance > transform.position.x)
                    {
                        if (backwardPos < transform.position.x)
                        {
                            // When the enemy returned here is in the band, it replaces any target
                            // taken from an ally, so it has the higher priority. If it is null or
                            // out of the band, the ally's target stands.
                            nearestEnemy = FindClosestEnemy();
                            if (nearestEnemy != null)
                            {
                                float tempEnemyPos = nearestEnemy.transform.GetChild(0).position.x;
                                {
                                    // Both bounds are exclusive. An enemy exactly at the band edge
                                    // is not taken.
                                    if (backwardPos + petMovementDistance > tempEnemyPos)
                                    {
                                        if (backwardPos < tempEnemyPos)
                                        {
                                            nearestFriend = nearestEnemy;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    float backwardPos = (PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance);
                    if (backwardPos - petMovementDistance < transform.position.x)
                    {
                        if (backwardPos > transform.position.x)
                        {
                            // The same closest-enemy lookup runs for the mirrored band.
                            nearestEnemy = FindClosestEnemy();
                            if (nearestEnemy != null)
                            {
                                float tempEnemyPos = nearestEnemy.transform.GetChild(0).position.x;
                                {
                                    // The mirrored bounds are also exclusive, read directly from
                                    // the enemy's body position.
                                    if (backwardPos - petMovementDistance < nearestEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (backwardPos > nearestEnemy.transform.GetChild(0).position.x)
                                        {
                                            nearestFriend = nearestEnemy;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // This is the last fallback. The pet keeps its current targetEnemy only if neither
            // earlier stage produced anything and that target is still in the band.
            if (nearestFriend == null)
            {
                if(targetEnemy != null)
                {
                    // The band is recomputed for the fallback with the same orientation rule.
                    if ((PlayerControllerParent.GetController().player.skeleton.FlipX == true && (petPositionIndex == 1 || petPositionIndex == 2)) || (PlayerControllerParent.GetController().player.skeleton.FlipX == false && (petPositionIndex == 3 || petPositionIndex == 4)))
                    {
                        float backwardPos = (PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance);
                        if (backwardPos + petMovementDistance > transform.position.x)
                        {
                            if (backwardPos < transform.position.x)
                            {
                                if (backwardPos + petMovementDistance > targetEnemy.transform.GetChild(0).position.x)
                                {
                                    if (backwardPos < targetEnemy.transform.GetChild(0).position.x)
                                    {
                                        nearestFriend = targetEnemy;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The fallback uses the mirrored band here.
                        float backwardPos = (PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance);
                        if (backwardPos - petMovementDistance < transform.position.x)
                        {
                            if (backwardPos > transform.position.x)
                            {
                                if (backwardPos - petMovementDistance < targetEnemy.transform.GetChild(0).position.x)
                                {
                                    if (backwardPos > targetEnemy.transform.GetChild(0).position.x)
                                    {
                                        nearestFriend = targetEnemy;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // As in the other searches, a chosen target whose body child is inactive returns null.
            if (nearestFriend != null)
            {
                if (nearestFriend.transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    return nearestFriend;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
        
    }


    /// <summary>
    /// Finds the valid creep nearest to the player, not to the pet, and applies no band or
    /// attack-reach rules. It returns that creep only if at least one of the pet's player buffs
    /// currently applies. HP and MP buffs apply only when the player's current value is at or below
    /// a threshold. Every other buff applies whenever its amount is non-zero. randomAttack is never
    /// written here.
    /// </summary>
    GameObject FindEnemyForSupport()
    {
        var EnemyList = EnemyPool;

        
        GameObject nearestCreep = null;
        float distance = Mathf.Infinity;
        // Distances are measured from the player's parent position, captured once for the whole
        // scan.
        Vector3 posPlayerAlive = PlayerControllerParent.GetController().player.transform.parent.position;
        foreach (GameObject creep in EnemyList)
        {
            bool check = false;
            bool isCreepVisible = creep.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);
            // Liveness and visibility follow the same rules as the fighter search. The root's
            // Pet_Info is used in the scene named here, and the body's EnemyInfo plus camera
            // visibility everywhere else.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (creep.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    check = true;
                }
            }
            else
            {
                if (creep.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    if (isCreepVisible)
                    {
                        check = true;
                    }
                }
            }
            if (creep.activeInHierarchy)
            {
                if (check)
                {
                    Vector3 diff = (creep.transform.GetChild(0).position - posPlayerAlive);
                    float curDistance = diff.sqrMagnitude;
                    // The comparison is strict, so on equal distance the creep found earlier
                    // stays.
                    if (curDistance < distance)
                    {
                        nearestCreep = creep;
                        distance = curDistance;
                    }
                }
            }

        }
        // The buff count is evaluated only after a creep is found. With no valid creep, null is
        // returned whatever the buffs are.
        if (nearestCreep != null)
        {
            if (nearestCreep.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                int applicableBuffCount = 0;
                
                // The HP buff counts only when the player's HP has fallen to the threshold. For
                // example, PetHpRequiredToPlayer 0.5 with MaxHp 200 gives a threshold of 100, so
                // CurHp 90 counts and CurHp 120 does not.
                if (PetAdditionalHpToPlayer != 0)
                {
                    if (PetHpRequiredToPlayer * GameInformation.MaxHp >= GameInformation.CurHp)
                    {
                        applicableBuffCount += 1;
                    }
                }if (PetAdditionalHpRegenToPlayer != 0)
                {
                    // The HP regen buff uses its own required fraction against the same MaxHp and
                    // CurHp.
                    if (PetHpRegenRequiredToPlayer * GameInformation.MaxHp >= GameInformation.CurHp)
                    {
                        applicableBuffCount += 1;
                    }
                }
                // The MP buff counts when PetMpRequiredToPlayer times MaxMp is at least CurMp. For
                // example, 0.3 times 100 gives 30, so CurMp 25 qualifies.
                if (PetAdditionalMpToPlayer != 0)
                {
                    if (PetMpRequiredToPlayer * GameInformation.MaxMp >= GameInformation.CurMp)
                    {
                        applicableBuffCount += 1;
                    }
                }if (PetAdditionalMpRegenToPlayer != 0)
                {
                    // The MP regen buff is gated by its own fraction of MaxMp in the same way.
                    if (PetMpRegenRequiredToPlayer * GameInformation.MaxMp >= GameInformation.CurMp)
                    {
                        applicableBuffCount += 1;
                    }
                }
                // From here on, each buff counts whenever its amount is non-zero, whatever the
                // player's current state. Any one of them alone is enough to return the creep.
                if (PetAdditionalAttackDamageToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalAttackSpeedToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalCritDamageToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalCritRateToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalSkillBonusDamageToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalHitRateToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalDefToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalDodgeRateToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalArmorPointsToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalReturnDamageToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalPoisonToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalStunToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalFreezeToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                if (PetAdditionalAbsorbDamageToPlayer != 0)
                {
                    applicableBuffCount += 1;
                }
                // If no buff applies, this branch does not return and control falls through to the
                // final return null.
                if(applicableBuffCount > 0)
                { 
                    return nearestCreep; }
            }
            else
            {
                // The body child of the nearest creep is inactive, so no target is given.
                return null;
            }

        }
        // This is reached when no creep qualified or no buff applied.
        return null;
    }
}
