/*
 * Moves a stage boss toward its target each call, keeps it from stacking on other enemies, and
 * starts its attack or skill on arrival. It also holds helpers for fleeing, choosing the nearest
 * target, facing, damage text and timed projectile spawning. MoveEnemy steps the boss's parent
 * transform toward a standing spot beside the destination and claims that spot in the forest
 * generator's shared EnemyAttackDistanceList. Once there it starts EnemyAttackAnim or
 * EnemySkillAnim, and if every melee spot on its side is taken it calls EnemyFleeAnim instead.
 * Both coroutines play Idle, wait half a second, face the target, then notify the stage-boss core
 * from m_pStageBossHandler and start CompleteAnim. In Photon sessions only the master client
 * mirrors animation changes to others, while damage text and bullets are sent by any connected
 * client.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class EnemyControlEvent_StageBoss : EnemyControlEvent_Base {

    // ------------------------------------------------------------------------
    // Name	:	MoveEnemy
    // Desc	:	move enemy toward destination and judge to call attack or skill
    // ------------------------------------------------------------------------
    private void MoveEnemy(GameObject destination, float distance,float additionalDistance = 0, string anim = "")
    {
        // to prevent sorting mess when boss has attack/spawn squire animation
        enemy.gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;

        // Integer Random.Range excludes its upper bound, so this is 0 (attack) or 1 (skill). The
        // checks below force 0 for bosses that have no skill they are allowed to use.
        int rand = Random.Range(0, 2); // monster choose to attack or support (randomly)
        // A boss in NotSkillBoss, or any monster whose ForestMonsterType is None, always attacks.
        if (NotSkillBoss.Contains(this.name) || ForestMonsterType == eMonsterType.None)
            rand = 0;
        // Each skill list forces an attack only when every skill flag that list uses is off. For
        // example, a TwoSkillBoss with UseSkill_One false and UseSkill_Two true keeps its random
        // pick, and EnemySkillAnim later checks the flag of the skill it draws.
        if (OneSkillBoss.Contains(this.name) && !UseSkill_One)
            rand = 0;
        if (TwoSkillBoss.Contains(this.name) && !UseSkill_One && !UseSkill_Two)
            rand = 0;
        if (ThreeSkillBoss.Contains(this.name) && !UseSkill_One && !UseSkill_Two && !UseSkill_Three)
            rand = 0;
        if (ForestMonsterType == eMonsterType.None)
            rand = 0;
        // The side is sampled before any movement this call. A boss left of the destination stands
        // at destination x minus an offset. One to the right, or at exactly the same x (0 is not
        // less than 0), stands at destination x plus the offset.
        Vector3 tempMonsterPos = this.transform.parent.position;
        if (tempMonsterPos.x - destination.transform.position.x < 0)
        {
            // The tag is read from its sixth character on, so a tag shorter than five characters
            // makes Substring throw. Tags ending in MinRange or MaxRange take a random standoff
            // gap, and every other tag uses the three fixed melee spots below.
            if (tag.Substring(5).Equals("MinRange") || tag.Substring(5).Equals("MaxRange"))
            {
                // First phase: keep drawing a standoff gap until one is found that no other enemy
                // has claimed. Movement only starts on a later call.
                if (!isRandomDistanceDone)
                {
                    // Float Random.Range includes both ends, and the result is rounded to one
                    // decimal so exact Contains checks can match. Example: distance 3 and
                    // additionalDistance 1 give Random.Range(2, 4). A draw of 3.47 becomes 34.7,
                    // rounds to 35, and ends as 3.5.
                    distanceToPlayer = Mathf.RoundToInt(Random.Range(distance-additionalDistance, distance + 1f) * 10f) / 10f;
                    // The list lives on the shared generator, so two ranged enemies cannot hold
                    // the same gap. A gap that is already listed is dropped and a new one is drawn
                    // on the next call.
                    if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
                    {
                        // The done flag is set only after a successful claim, so a failed draw
                        // leaves the boss in the drawing phase.
                        isRandomDistanceDone = true;
                        GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(distanceToPlayer);
                    }
                    else if (enemy.AnimationName != "Idle")
                    {
                        // While its draws keep colliding the boss idles in place. The
                        // AnimationName check keeps the idle from being restarted on every call.
                        EnemyIdleAnim(false, false);
                    }
                }
                else if (distanceToPlayer != 0)
                {
                    // Second phase: the destination is re-read each call, so the spot follows a
                    // moving target. MoveTowards moves at most enemyMoveSpeed per call and never
                    // overshoots, so the boss can land exactly on the spot.
                    FaceToDestination(this.transform.parent.position.x, destination.transform.position.x - distanceToPlayer);
                    this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position,
                        new Vector3(destination.transform.position.x - distanceToPlayer, this.transform.parent.position.y, this.transform.parent.position.z),
                        enemyMoveSpeed);

                    // Being right of its spot on this side means the boss is nearer the target
                    // than its gap and is backing away leftward.
                    if (this.transform.parent.position.x > destination.transform.position.x - distanceToPlayer)
                    {
                        // tempPosition keeps the widest gap seen so far. While each call widens
                        // the gap the boss keeps retreating, and on the first call that does not
                        // widen it, the boss acts from where it stands. Example: gaps of 1.0, 1.3
                        // and then 1.3 make the third call act.
                        if (destination.transform.position.x - this.transform.parent.position.x > tempPosition)
                        {
                            tempPosition = destination.transform.position.x - this.transform.parent.position.x;
                        }
                        else
                        {
                            // Uses the decision drawn at the top of this call.
                            if (rand == 0)
                            {
                                //attack
                                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                                // enemyBehaviourEvent is changed before the coroutine starts.
                                // Unity then runs the coroutine synchronously up to its first
                                // yield, the 0.5-second windup.
                                StartCoroutine(EnemyAttackAnim(destination));
                            }
                            else if (rand == 1)
                            {
                                //skill
                                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                                StartCoroutine(EnemySkillAnim(destination));
                            }
                        }
                    }
                    else if (Mathf.Round(this.transform.parent.position.x * 100) / 100 == Mathf.Round((destination.transform.position.x - distanceToPlayer) * 100) / 100)
                    {
                        // Arrival means both x values are equal after rounding to two decimals.
                        // For example, 7.496 and 7.5 both become 7.5.
                        if (rand == 0)
                        {
                            //attack
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                            StartCoroutine(EnemyAttackAnim(destination));
                        }
                        else if (rand == 1)
                        {
                            //skill
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                            StartCoroutine(EnemySkillAnim(destination));
                        }
                    }
                }

            }
            else
            {
                // The melee spots are absolute x positions at distance, distance+0.2 and
                // distance+0.4 left of the destination. Example: destination x 10 and distance 1.5
                // give about 8.5, 8.3 and 8.1. Contains compares floats exactly, so a spot counts
                // as taken only when its recomputed value equals a stored one.
                if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance))
                {
                    if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.2f))
                    {
                        if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.4f))
                        {
                            // The flee is started only when the boss is not already Walking, so a
                            // flee in progress is not rerolled every call.
                            if (enemy.AnimationName != "Walking")
                            {
                                // All three slots are taken, so the boss backs off. Passing 0
                                // fixes the sign of rangeToFlee as negative instead of random.
                                EnemyFleeAnim(0);
                            }
                            // The Flee state is set even when no new flee was started, and the
                            // return skips all spot-seeking below.
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Flee;
                            return;
                        }
                    }
                }

                // Spots are tried nearest-first: the first free one in order is the one walked to.
                if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance))
                {
                    this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, new Vector3(destination.transform.position.x - distance, this.transform.parent.position.y, this.transform.parent.position.z),
                                    enemyMoveSpeed);

                    // A boss coming from the left counts as arrived once its rounded x reaches or
                    // passes the spot's rounded x.
                    if (Mathf.Round(this.transform.parent.position.x * 100) / 100 >= Mathf.Round((destination.transform.position.x - distance) * 100) / 100)
                    {
                        // The spot is claimed only on arrival. In this branch distanceToPlayer
                        // holds the spot's absolute x, not a gap as in the ranged branch.
                        GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance);
                        distanceToPlayer = destination.transform.position.x - distance;
                        if (rand == 0)
                        {
                            //attack
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                            StartCoroutine(EnemyAttackAnim(destination));
                        }
                        else if (rand == 1)
                        {
                            //skill
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                            StartCoroutine(EnemySkillAnim(destination));
                        }
                    }
                    else
                    {
                        // Until arrival, the boss keeps turning toward the spot rather than toward
                        // the target itself.
                        FaceToDestination(this.transform.parent.position.x, destination.transform.position.x - distance);
                    }
                }
                else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.2f))
                {
                    // Second spot, 0.2 farther from the destination, used only when the first is
                    // already claimed.
                    this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, new Vector3(destination.transform.position.x - distance - 0.2f, this.transform.parent.position.y, this.transform.parent.position.z),
                                    enemyMoveSpeed);

                    // Same arrival rule as the first spot, rounded to two decimals.
                    if (Mathf.Round(this.transform.parent.position.x * 100) / 100 >= Mathf.Round((destination.transform.position.x - distance - 0.2f) * 100) / 100)
                    {
                        GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance - 0.2f);
                        distanceToPlayer = destination.transform.position.x - distance - 0.2f;
                        if (rand == 0)
                        {
                            //attack
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                            StartCoroutine(EnemyAttackAnim(destination));
                        }
                        else if (rand == 1)
                        {
                            //skill
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                            StartCoroutine(EnemySkillAnim(destination));
                        }
                    }
                    else
                    {
                        FaceToDestination(this.transform.parent.position.x, destination.transform.position.x - distance - 0.2f);
                    }
                }
                else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.4f))
                {
                    // Third spot, 0.4 farther, used only when the first two are claimed.
                    this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, new Vector3(destination.transform.position.x - distance - 0.4f, this.transform.parent.position.y, this.transform.parent.position.z),
                                    enemyMoveSpeed);

                    if (Mathf.Round(this.transform.parent.position.x * 100) / 100 >= Mathf.Round((destination.transform.position.x - distance - 0.4f) * 100) / 100)
                    {
                        GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance - 0.4f);
                        distanceToPlayer = destination.transform.position.x - distance - 0.4f;
                        if (rand == 0)
                        {
                            //attack
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                            StartCoroutine(EnemyAttackAnim(destination));
                        }
                        else if (rand == 1)
                        {
                            //skill
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                            StartCoroutine(EnemySkillAnim(destination));
                        }
                    }
                    else
                    {
                        FaceToDestination(this.transform.parent.position.x, destination.transform.position.x - distance - 0.4f);
                    }
                }
            }
        }
        else
        {
            // Mirror of the left side: the boss is right of the destination (or level with it), so
            // every spot lies at destination x plus an offset.
            if (tag.Substring(5).Equals("MinRange") || tag.Substring(5).Equals("MaxRange"))
            {
                if (!isRandomDistanceDone)
                {
                    // Same one-decimal random gap as on the left side, claimed in the same shared
                    // list.
                    distanceToPlayer = Mathf.RoundToInt(Random.Range(distance - additionalDistance, distance + 1f) * 10f) / 10f;
                    if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
                    {
                        isRandomDistanceDone = true;
                        GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(distanceToPlayer);
                    }
                    else if (enemy.AnimationName != "Idle")
                    {
                        EnemyIdleAnim(false, false);
                    }
                }
                else if (distanceToPlayer != 0)
                {
                    // The spot lies distanceToPlayer to the right of the destination, and the boss
                    // faces and steps toward it.
                    FaceToDestination(this.transform.parent.position.x, destination.transform.position.x + distanceToPlayer);
                    this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position,
                        new Vector3(destination.transform.position.x + distanceToPlayer, this.transform.parent.position.y, this.transform.parent.position.z),
                        enemyMoveSpeed);

                    // On this side, a boss left of its spot is too close and is backing away to
                    // the right.
                    if (destination.transform.position.x + distanceToPlayer > this.transform.parent.position.x)
                    {
                        // The same widening-gap rule applies, with the gap measured as boss x
                        // minus destination x.
                        if (this.transform.parent.position.x - destination.transform.position.x > tempPosition)
                        {
                            tempPosition = this.transform.parent.position.x - destination.transform.position.x;
                        }
                        else
                        {
                            if (rand == 0)
                            {
                                //attack
                                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                                StartCoroutine(EnemyAttackAnim(destination));
                            }
                            else if (rand == 1)
                            {
                                //skill
                                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                                StartCoroutine(EnemySkillAnim(destination));
                            }
                        }
                    }
                    else if (Mathf.Round(this.transform.parent.position.x * 100) / 100 == Mathf.Round((destination.transform.position.x + distanceToPlayer) * 100) / 100)
                    {
                        // Arrived by the two-decimal equality check, so act with this call's
                        // decision.
                        if (rand == 0)
                        {
                            //attack
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                            StartCoroutine(EnemyAttackAnim(destination));
                        }
                        else if (rand == 1)
                        {
                            //skill
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                            StartCoroutine(EnemySkillAnim(destination));
                        }
                    }
                }
            }
            else
            {
                // The right-side melee spots are destination x plus distance, plus 0.2, and plus
                // 0.4.
                if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance))
                {
                    if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.2f))
                    {
                        if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.4f))
                        {
                            // When all three right-side spots are taken, the flee is started
                            // unless the boss is already Walking.
                            if (enemy.AnimationName != "Walking")
                            {
                                // Passing 1 makes rangeToFlee positive.
                                EnemyFleeAnim(1);
                            }
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Flee;
                            return;
                        }
                    }
                }
            
                if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance))
                {
                    this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, new Vector3(destination.transform.position.x + distance, this.transform.parent.position.y, this.transform.parent.position.z),
                                    enemyMoveSpeed);

                    // A boss coming from the right counts as arrived once its rounded x is at or
                    // below the spot's rounded x.
                    if (Mathf.Round(this.transform.parent.position.x * 100) / 100 <= Mathf.Round((destination.transform.position.x + distance) * 100) / 100)
                    {
                        // The spot is claimed on arrival, and distanceToPlayer stores its absolute
                        // x.
                        GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance);
                        distanceToPlayer = destination.transform.position.x + distance;
                        if (rand == 0)
                        {
                            //attack
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                            StartCoroutine(EnemyAttackAnim(destination));
                        }
                        else if (rand == 1)
                        {
                            //skill
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                            StartCoroutine(EnemySkillAnim(destination));
                        }
                    }
                    else
                    {
                        FaceToDestination(this.transform.parent.position.x, destination.transform.position.x + distance);
                    }
                }
                else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.2f))
                {
                    // Second right-side spot, used only when the first is claimed.
                    this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, new Vector3(destination.transform.position.x + distance + 0.2f, this.transform.parent.position.y, this.transform.parent.position.z),
                                    enemyMoveSpeed);

                    if (Mathf.Round(this.transform.parent.position.x * 100) / 100 <= Mathf.Round((destination.transform.position.x + distance + 0.2f) * 100) / 100)
                    {
                        GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance + 0.2f);
                        distanceToPlayer = destination.transform.position.x + distance + 0.2f;
                        if (rand == 0)
                        {
                            //attack
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                            StartCoroutine(EnemyAttackAnim(destination));
                        }
                        else if (rand == 1)
                        {
                            //skill
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                            StartCoroutine(EnemySkillAnim(destination));
                        }
                    }
                    else
                    {
                        FaceToDestination(this.transform.parent.position.x, destination.transform.position.x + distance + 0.2f);
                    }
                }
                else if (!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.4f))
                {
                    // Third right-side spot, used only when the first two are claimed.
                    this.transform.parent.position = Vector3.MoveTowards(this.transform.parent.position, new Vector3(destination.transform.position.x + distance + 0.4f, this.transform.parent.position.y, this.transform.parent.position.z),
                                    enemyMoveSpeed);

                    if (Mathf.Round(this.transform.parent.position.x * 100) / 100 <= Mathf.Round((destination.transform.position.x + distance + 0.4f) * 100) / 100)
                    {
                        GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance + 0.4f);
                        distanceToPlayer = destination.transform.position.x + distance + 0.4f;
                        if (rand == 0)
                        {
                            //attack
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Attack;
                            StartCoroutine(EnemyAttackAnim(destination));
                        }
                        else if (rand == 1)
                        {
                            //skill
                            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Skill;
                            StartCoroutine(EnemySkillAnim(destination));
                        }
                    }
                    else
                    {
                        FaceToDestination(this.transform.parent.position.x, destination.transform.position.x + distance + 0.4f);
                    }
                }
            }
        }
    }


    // ------------------------------------------------------------------------
    // Name	:	FacePlayer
    // Desc	:	Set the monster to face to player target
    // ------------------------------------------------------------------------
    private void FacePlayer(GameObject destination)
    {
        // This compares this object's own world x, not its parent's, with the destination. A
        // negative parent x scale already mirrors the object, so the FlipX choice is inverted to
        // keep the same visible facing. Example: with a positive scale and the target to the
        // right, FlipX becomes true.
        if (transform.parent.localScale.x > 0)
        {
            if (transform.position.x - destination.transform.position.x < 0)
            {
                enemy.skeleton.FlipX = true;
            }
            else
            {
                enemy.skeleton.FlipX = false;
            }
        }
        else
        {
            if (transform.position.x - destination.transform.position.x < 0)
            {
                enemy.skeleton.FlipX = false;
            }
            else
            {
                enemy.skeleton.FlipX = true;
            }
        }
    }

    /// <summary>
    /// Follows the same rule as FacePlayer but takes x values directly, so MoveEnemy can face a
    /// standing spot rather than the target. With a positive scale, equal values give FlipX false.
    /// </summary>
    private void FaceToDestination(float monsterPos, float destinationPos)
    {
        if (this.transform.parent.localScale.x > 0)
        {
            if (monsterPos < destinationPos)
            {
                enemy.skeleton.FlipX = true;
            }
            else
            {
                enemy.skeleton.FlipX = false;
            }
        }
        else
        {
            if (monsterPos < destinationPos)
            {
                enemy.skeleton.FlipX = false;
            }
            else
            {
                enemy.skeleton.FlipX = true;
            }
        }
    }

    /// <summary>
    /// Plays a looping walk and stores in tempPos the absolute x to flee to. rand2 chooses the
    /// direction: 0 gives negative x, any other value gives positive x, and -1 means a coin flip.
    /// </summary>
    private void EnemyFleeAnim(int rand2 = -1)
    {
        // Set walking backward animation
        EnemyAnim(true, "Walking", enemyMoveSpeedTimescale);
        // Only the master client mirrors the walking animation to the other clients.
        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
            transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, true, "Walking", enemyMoveSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID);

        // Random distance to run
        int rand = Random.Range(0, 4);
        // The first roll picks a band and the second picks within it. Integer Range excludes its
        // max, so band 0 gives 5 or 6 and band 3 gives 2 or 3. The total spans 2 to 6 units, with
        // 3, 4 and 5 each reachable from two bands.
        if (rand == 0) { rand = Random.Range(5, 7); }
        else if (rand == 1) { rand = Random.Range(4, 6); }
        else if (rand == 2) { rand = Random.Range(3, 5); }
        else if (rand == 3) { rand = Random.Range(2, 4); }

        if (rand2 == -1)
            rand2 = Random.Range(0, 2);
        // A 0 sends the boss toward smaller x. MoveEnemy passes 0 when the boss is left of its
        // target and 1 when it is right, so the flee leads away from the target.
        if (rand2 == 0)
        {
            rangeToFlee = rand * -1;
        }
        else
        {
            rangeToFlee = rand;
        }
        // The target is measured from the parent's current x. Example: x 4 with rangeToFlee -5
        // gives tempPos -1.
        tempPos = this.transform.parent.position.x + rangeToFlee;
    }

    // ------------------------------------------------------------------------
    // Name	:	FindClosestCharacter
    // Desc	:	find the closest character in the game, and return it.
    // ------------------------------------------------------------------------
    private GameObject FindClosestCharacter()
    {
        // Pets are always candidates. Tagged players are candidates only when connected to Photon,
        // and offline the single cached Player is used instead.
        GameObject[] objectPet;
        GameObject[] objectPlayer = null;
        objectPet = GameObject.FindGameObjectsWithTag("PetObject");
        if (PhotonNetwork.connected)
        {
            objectPlayer = GameObject.FindGameObjectsWithTag("Player");
        }
        
        GameObject closest = null;
        // Starting at infinity lets the first candidate win. Squared distances keep the same order
        // as real ones without a square root.
        float distance = Mathf.Infinity;
        Vector3 position = this.transform.parent.position;
        // Distances are measured from each tagged object's parent, so the tags sit on child
        // objects.
        foreach (GameObject go in objectPet)
        {
            // A pet matching this check is not a candidate until its Skill animation ends.
            if (go.transform.parent.GetComponent<Pet_ControlEvent>().OriginalName.Equals("FireSerpent") &&
                go.transform.parent.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName.Equals("Skill")) // FireSerpent skill is a buff animation
                continue;

            Vector3 diff = go.transform.parent.position - position;
            float curDistance = diff.sqrMagnitude;
            // The strict less-than keeps the earlier candidate on a tie, and pets are scanned
            // before players, so a pet wins ties.
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        if (PhotonNetwork.connected)
        {
            foreach (GameObject go in objectPlayer)
            {
                // Online, a player at 0 hp or below is never chosen.
                if (go.GetComponent<PlayerController>().playerHp <= 0)
                    continue;

                Vector3 diff = go.transform.parent.position - position;
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    closest = go;
                    distance = curDistance;
                }
            }
        }
        else
        {
            // The player is looked up once and cached. Offline its hp is not checked.
            if (Player == null)
                Player = GameObject.FindWithTag("Player");

            Vector3 diff = Player.transform.parent.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = Player;
                distance = curDistance;
            }
        }
   
        // Returns null when nothing was found or when the winner's parent is inactive in the
        // hierarchy. There is no fallback to the next-closest candidate.
        if (closest != null && closest.transform.parent.gameObject.activeInHierarchy == true)
        {
            if (closest.tag.Equals("Castle")) // castle does not have any transform so it will return null
            {
                return closest.transform.gameObject;
            }
            // The usual result is the tagged object's parent, the same object whose distance was
            // measured.
            return closest.transform.parent.gameObject;
        }
        return null;
    }
    /// <summary>
    /// Returns true at the first Player-tagged object with hp above 0. It returns false when all
    /// are at 0 or below, or when none exist.
    /// </summary>
    private bool SomePlayerAlive()
    {
        GameObject[] objectPlayer = null;
        objectPlayer = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject go in objectPlayer)
        {
            if (go.GetComponent<PlayerController>().playerHp > 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// One damage-text type is chosen by priority: skill, then critical, then pet critical,
    /// otherwise pet damage. When several flags are true the first wins. The text is shown locally
    /// and, whenever connected, sent to the other clients whether or not this one is master.
    /// </summary>
    private void MonsterTextDelay(int totDamage, bool skill = false, bool bCritical = false, bool bPetCritical = false)
    {
        if (skill)
        {
            m_pEnemyInfo.InstantiateDamageText(totDamage, DamageType.SkillDamage.ToString());
            if (PhotonNetwork.connected)
                transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, totDamage, DamageType.SkillDamage.ToString(), transform.parent.GetComponent<PhotonView>().viewID);
        }
        else if (bCritical)
        {
            m_pEnemyInfo.InstantiateDamageText(totDamage, DamageType.CritDamage.ToString());
            if (PhotonNetwork.connected)
                transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, totDamage, DamageType.CritDamage.ToString(), transform.parent.GetComponent<PhotonView>().viewID);
        }
        else if (bPetCritical)
        {
            m_pEnemyInfo.InstantiateDamageText(totDamage, DamageType.PetCritDamage.ToString());
            if (PhotonNetwork.connected)
                transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, totDamage, DamageType.PetCritDamage.ToString(), transform.parent.GetComponent<PhotonView>().viewID);
        }
        else
        {
            m_pEnemyInfo.InstantiateDamageText(totDamage, DamageType.PetDamage.ToString());
            if (PhotonNetwork.connected)
                transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, totDamage, DamageType.PetDamage.ToString(), transform.parent.GetComponent<PhotonView>().viewID);
        }
    }

    /// <summary>
    /// Waits the Spine duration, in seconds, of the Summonning animation, then marks the entrance
    /// as done and switches to Idle.
    /// </summary>
    private IEnumerator HoundSummonning()
    {
        yield return new WaitForSeconds(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Summonning").duration);
        isEntranceAnimDone = true;
        enemy.AnimationName = "Idle";
    }

    /// <summary>
    /// Spawns a skill's bullets at timed points. The waits run back to back, so frameAtk[i] is
    /// measured from the previous bullet, not from the start. totNumAttack is a float: 2.5 runs i =
    /// 0, 1, 2, giving three bullets and needing at least three entries in frameAtk.
    /// </summary>
    public IEnumerator SetSkill(string SkillAnim,float totNumAttack, List<float> frameAtk)
    {
        for (int i = 0; i < totNumAttack; i++)
        {
            // The dying check runs before each wait, not after it, so a wait already begun still
            // ends in a spawn. Once dying is seen, no further bullets follow.
            if (!controllerScreen.IsDying)
            {
                yield return new WaitForSeconds(frameAtk[i]);
                // The local spawn gets index i, while the other clients are sent index 0 for every
                // bullet.
                InstantiateBullet(SkillAnim, i);
                // To everybody (Multiplayer mode)
                if (PhotonNetwork.connected)
                    transform.parent.GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, SkillAnim, 0, transform.parent.GetComponent<PhotonView>().viewID);
            }
            else
                break;
        }
    }
    /// <summary>
    /// Runs a short Idle windup, faces the target, and lets the stage-boss core react. It then
    /// plays one skill, starts its cooldown and hands completion to CompleteAnim. If no skill can
    /// be played, it returns the boss to walking instead.
    /// </summary>
    private IEnumerator EnemySkillAnim(GameObject destination)
    {
        // Set skill animation
        int rand = 0;
        string animName = string.Empty;
        // Plays Idle at normal speed (true, 1f) during the half-second windup.
        EnemyAnim(true, "Idle", 1f);

        // The lists are checked in order, so a boss in several lists uses the last match. A boss
        // in none keeps index 0.
        if (OneSkillBoss.Contains(this.name))
            rand = 0;
        if (TwoSkillBoss.Contains(this.name))
            rand = Random.Range(0, 2);
        if (ThreeSkillBoss.Contains(this.name))
            rand = Random.Range(0, 3);

        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
            transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, true, "Idle", 1f, transform.parent.GetComponent<PhotonView>().viewID);

        // The boss faces the target only after the windup, so it turns toward where the target is
        // now.
        yield return new WaitForSeconds(0.5f);
        FacePlayer(destination);

        // for stage boss cores to do something
        m_pStageBossHandler.GetCore().EnemySkillAnim();

        // A drawn skill plays only when its own UseSkill flag is set. The core's SetSkill receives
        // that skill's hit count and timing list.
        if (rand == 0 && UseSkill_One)
        {
            animName = "Skill1";
            m_pStageBossHandler.GetCore().SetSkill(animName,totalNumberSkill1,frameForSkill1);

            EnemyAnim(false, animName, enemyAttackSpeedTimescale);
            if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, false, animName, enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID);

            // The pooled sound name combines the boss name and the skill, and its start is delayed
            // by that skill's value in m_pEnemyInfo.
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Skill1", false, m_pEnemyInfo.Sound_Skill1Delay, 1f);
        }
        else if (rand == 1 && UseSkill_Two)
        {
            animName = "Skill2";
            m_pStageBossHandler.GetCore().SetSkill(animName, totalNumberSkill2, frameForSkill2);

            EnemyAnim(false, animName, enemyAttackSpeedTimescale);
            if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, false, animName, enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID);

            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Skill2", false, m_pEnemyInfo.Sound_Skill2Delay, 1f);
        }
        else if (rand == 2 && UseSkill_Three)
        {
            animName = "Skill3";
            m_pStageBossHandler.GetCore().SetSkill(animName, totalNumberSkill3, frameForSkill3);

            EnemyAnim(false, animName, enemyAttackSpeedTimescale);
            if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, false, animName, enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID);

            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Skill3", false, m_pEnemyInfo.Sound_Skill3Delay, 1f);
        }

        // for hound/others (non skill boss)
        if (string.IsNullOrEmpty(animName))
        {
            // Reached when the drawn skill's flag is off, for example a TwoSkillBoss that draws 1
            // while UseSkill_Two is false. The boss goes back to walking with no cooldown started.
            enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
            yield break;
        }
        // The drawn index is passed both to the cooldown and to CompleteAnim.
        StartCoroutine(SkillCooldownStart(rand));
        StartCoroutine(CompleteAnim(animName, false, 1f, rand, string.Empty));
    }
    /// <summary>
    /// Yields a single wait of defaultSound seconds and then ends.
    /// </summary>
    private IEnumerator StageBossAttackSound()
    {
        yield return new WaitForSeconds(defaultSound);
    }
    /// <summary>
    /// Runs the same half-second Idle windup and facing step as the skill path. The core then
    /// supplies the attack index: 0 plays Attack1, 1 plays Attack2 and 2 hands a squire spawn to
    /// the core, while other values play nothing.
    /// </summary>
    private IEnumerator EnemyAttackAnim(GameObject destination)
    {
        // to prevent sorting mess when boss has attack/spawn squire animation
        enemy.gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;

        int rand = 0;

        EnemyAnim(true, "Idle", 1f);
        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
            transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, true, "Idle", 1f, transform.parent.GetComponent<PhotonView>().viewID);

        // The boss faces the target only after the windup, matching EnemySkillAnim.
        yield return new WaitForSeconds(0.5f);
        FacePlayer(destination);

        // Set attack animation
        rand = m_pStageBossHandler.GetCore().EnemyAttackAnimRand(rand);

        // for single attack monster
        if (AttackSolo.Contains(this.name))
            rand = 0;

        // Only ranged bosses start SetAttack here for timed projectiles. Melee bosses only play
        // the animation below.
        if (tag.Substring(5).Equals("MinRange") || tag.Substring(5).Equals("MaxRange"))
        {
            if (rand == 0)
            {
                StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1));
            }
            else if (rand == 1)
            {
                if (AttackSolo.Contains(this.name))
                {
                    // An AttackSolo boss always uses Attack1.
                    rand = 0;
                    StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1));
                }
                else
                {
                    StartCoroutine(SetAttack("Attack2", totalNumberAttack2, frameForAttack2));
                }
            }
        }

        // The index can be reset above, so the animation played here matches any projectile timing
        // started for ranged bosses.
        if (rand == 0)
        {
            EnemyAnim(false, "Attack1", enemyAttackSpeedTimescale);

            // for stage boss to do something
            m_pStageBossHandler.GetCore().EnemyAttackAnimRand0();

            if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, false, "Attack1", enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID);

            // CompleteAnim receives the same attack speed timescale that the animation plays at.
            StartCoroutine(CompleteAnim("Attack1", false, enemyAttackSpeedTimescale));
            // Non-Boss types use the plain sound name with default arguments. A Boss uses the
            // StageBoss-prefixed name with its own per-attack delay.
            if (ForestMonsterType != eMonsterType.Boss)
            {
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(OriginalName + "Attack1");
            }
            else
            {
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Attack1", false, m_pEnemyInfo.Sound_Attack1Delay, 1f);
            }
        }
        else if (rand == 1)
        {
            EnemyAnim(false, "Attack2", enemyAttackSpeedTimescale);

            // for stage boss to do something
            m_pStageBossHandler.GetCore().EnemyAttackAnimRand1();

            if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, false, "Attack2", enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID);

            // Attack2 is finished the same way as Attack1.
            StartCoroutine(CompleteAnim("Attack2", false, enemyAttackSpeedTimescale));
            if (ForestMonsterType != eMonsterType.Boss)
            {
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(OriginalName + "Attack2");
            }
            else
            {
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Attack2", false, m_pEnemyInfo.Sound_Attack2Delay, 1f);
            }
        }
        else if (rand == 2)
        {
            // spawn squire
            m_pStageBossHandler.GetCore().EnemyAttackAnimRand2();
        }
    }
}
