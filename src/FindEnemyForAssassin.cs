/*
 * Picks a target by lowest current hp rather than distance. Among active enemies with hp above
 * zero, it keeps the one with the smallest tempEnemyHp. Candidates are enemies inside an x-zone
 * beside the player and, on either zone side, enemies outside the zone that one of the pet's
 * attack or skill reaches covers. Enemy visibility does not filter candidates here. When an
 * out-of-zone enemy wins, the reach code is written to randomAttack, and a fitting skill reach
 * sets the shared petUseSkill flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindEnemyForAssassin : FindEnemyFor
{
    public FindEnemyForAssassin(Pet_ControlEvent _pPet_ControlEvent) : base(_pPet_ControlEvent)
    {

    }

    public override void Init()
    {
        base.Init();
    }

    public override GameObject Find()
    {
        List<GameObject> enemyPool = EnemyPool;
        GameObject nearestEnemy = null;
        // playerPosition is the player's parent position; only its x is used to place the zone.
        Vector3 playerPosition = PlayerControllerParent.GetController().player.transform.parent.position;
        // Tracks the lowest hp seen so far; starting at infinity lets the first qualifying enemy
        // win, and strict comparisons keep the earlier enemy on equal hp.
        float closestEnemyHp = Mathf.Infinity;
        // One list is shared across every enemy in the loop and cleared for each enemy, so earlier
        // reaches do not carry over.
        List<int> listRandomAttack = new List<int>();

        foreach (GameObject enemy in enemyPool)
        {
            listRandomAttack.Clear();
            bool hpMoreThanZero = false;
            bool IsVisibleFrom = enemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            // In the scene named here, liveness comes from Pet_Info on the enemy root; elsewhere
            // it comes from the first child's EnemyInfo. The ranking below always reads EnemyInfo
            // on the first child, in both cases.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (enemy.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    hpMoreThanZero = true;
                }
            }
            else
            {
                if (enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0.0f)
                {
                    hpMoreThanZero = true;
                }
            }

            if (enemy.activeInHierarchy)
            {
                if (hpMoreThanZero)
                {
                    // Same zone side test as the other finders: a flipped skeleton with pet index
                    // 1 or 2, or an unflipped one with 3 or 4, puts the zone to the right of
                    // playerPosition.x - petMinusMovementDistance.
                    if (PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 1 || petPositionIndex == 2) || !PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 3 || petPositionIndex == 4))
                    {
                        float DistanceForBack = playerPosition.x - petMinusMovementDistance;

                        // The pet must sit strictly inside the open range from DistanceForBack to
                        // DistanceForBack + petMovementDistance. Example: player x 10, minus
                        // distance 2 and movement 6 give 8 to 14.
                        if (DistanceForBack + petMovementDistance > m_pPet_ControlEvent.transform.position.x && DistanceForBack < m_pPet_ControlEvent.transform.position.x)
                        {
                            // An in-zone enemy wins if its hp is below the best so far, and
                            // randomAttack is not touched for it. Example: enemies with 40 and 25
                            // hp in the zone, in that order, end with the 25 hp enemy chosen.
                            if (DistanceForBack + petMovementDistance > enemy.transform.GetChild(0).position.x && DistanceForBack < enemy.transform.GetChild(0).position.x)
                            {
                                if (enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < closestEnemyHp)
                                {
                                    nearestEnemy = enemy;
                                    closestEnemyHp = enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                }
                            }
                            else
                            {
                                // Outside the zone, each reach is tested along x toward the
                                // enemy's side. Example: pet at x 12 with petAttack1Distance 4 and
                                // an enemy at x 15 to the right; 12 + 4 = 16 reaches it, so 1 is
                                // added.
                                if (totalNumberAttack1 > 0.0f)
                                {
                                    if (m_pPet_ControlEvent.transform.position.x < enemy.transform.GetChild(0).position.x)
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x + petAttack1Distance >= enemy.transform.GetChild(0).position.x)
                                        {
                                            listRandomAttack.Add(1);
                                        }
                                    }
                                    else
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x - petAttack1Distance <= enemy.transform.GetChild(0).position.x)
                                        {
                                            listRandomAttack.Add(1);
                                        }
                                    }
                                }

                                if (totalNumberAttack2 > 0.0f)
                                {
                                    if (m_pPet_ControlEvent.transform.position.x < enemy.transform.GetChild(0).position.x)
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x + petAttack2Distance >= enemy.transform.GetChild(0).position.x)
                                        {
                                            listRandomAttack.Add(2);
                                        }
                                    }
                                    else
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x - petAttack2Distance <= enemy.transform.GetChild(0).position.x)
                                        {
                                            listRandomAttack.Add(2);
                                        }
                                    }
                                }

                                // Skill reach is tested only when the total is positive,
                                // tempSkillCooldown is exactly 0, the pet is not summoned,
                                // randomCooldownFromStart is at or below 0 and the shared flag is
                                // still false.
                                if (totalNumberSkill > 0.0f && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0.0f && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    if (m_pPet_ControlEvent.transform.position.x < enemy.transform.GetChild(0).position.x)
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x + petSkillDistance >= enemy.transform.GetChild(0).position.x)
                                        {
                                            // The flag is set before the hp comparison, so it
                                            // stays set even if this enemy loses; later enemies in
                                            // this loop then fail the skill test.
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            listRandomAttack.Add(3);
                                        }
                                    }
                                    else
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x - petSkillDistance <= enemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            listRandomAttack.Add(3);
                                        }
                                    }
                                }

                                // An out-of-zone enemy with at least one reach competes on hp with
                                // in-zone enemies in the same running minimum.
                                if (listRandomAttack.Count > 0)
                                {
                                    if (enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < closestEnemyHp)
                                    {
                                        // Int Random.Range excludes its upper bound, so any listed
                                        // reach can be drawn; a listed 3 then replaces the draw,
                                        // so the skill takes priority. Example: the list [1, 3]
                                        // always yields 3, while [1, 2] yields either.
                                        randomAttack = listRandomAttack[Random.Range(0, listRandomAttack.Count)];

                                        if (listRandomAttack.Contains(3))
                                        {
                                            randomAttack = 3;
                                        }

                                        nearestEnemy = enemy;
                                        closestEnemyHp = enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Mirror zone for the other facing, the open range from DistanceForBack -
                        // petMovementDistance to DistanceForBack. Example: player x 10, minus
                        // distance 2 and movement 6 give 6 to 12. Unlike FindEnemyForArcherMage,
                        // this side also checks out-of-zone reaches.
                        float DistanceForBack = playerPosition.x + petMinusMovementDistance;

                        if (DistanceForBack - petMovementDistance < m_pPet_ControlEvent.transform.position.x && DistanceForBack > m_pPet_ControlEvent.transform.position.x)
                        {
                            // In-zone enemies on this side are ranked by hp exactly as on the
                            // first side.
                            if (DistanceForBack - petMovementDistance < enemy.transform.GetChild(0).position.x && DistanceForBack > enemy.transform.GetChild(0).position.x)
                            {
                                if (enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < closestEnemyHp)
                                {
                                    nearestEnemy = enemy;
                                    closestEnemyHp = enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                }
                            }
                            else
                            {
                                // Same reach tests as the first side, run for enemies outside this
                                // mirror zone while the pet is inside it.
                                if (totalNumberAttack1 > 0.0f)
                                {
                                    if (m_pPet_ControlEvent.transform.position.x < enemy.transform.GetChild(0).position.x)
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x + petAttack1Distance >= enemy.transform.GetChild(0).position.x)
                                        {
                                            listRandomAttack.Add(1);
                                        }
                                    }
                                    else
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x - petAttack1Distance <= enemy.transform.GetChild(0).position.x)
                                        {
                                            listRandomAttack.Add(1);
                                        }
                                    }
                                }

                                if (totalNumberAttack2 > 0.0f)
                                {
                                    if (m_pPet_ControlEvent.transform.position.x < enemy.transform.GetChild(0).position.x)
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x + petAttack2Distance >= enemy.transform.GetChild(0).position.x)
                                        {
                                            listRandomAttack.Add(2);
                                        }
                                    }
                                    else
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x - petAttack2Distance <= enemy.transform.GetChild(0).position.x)
                                        {
                                            listRandomAttack.Add(2);
                                        }
                                    }
                                }

                                // Skill conditions and flag setting match the first side; the flag
                                // check also stops a second enemy in this scan from getting reach
                                // 3.
                                if (totalNumberSkill > 0.0f && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0.0f && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    if (m_pPet_ControlEvent.transform.position.x < enemy.transform.GetChild(0).position.x)
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x + petSkillDistance >= enemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            listRandomAttack.Add(3);
                                        }
                                    }
                                    else
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x - petSkillDistance <= enemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            listRandomAttack.Add(3);
                                        }
                                    }
                                }

                                // Hp comparison and reach choice mirror the first side;
                                // randomAttack keeps whatever value was last written if an in-zone
                                // enemy wins after it.
                                if (listRandomAttack.Count > 0)
                                {
                                    if (enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < closestEnemyHp)
                                    {
                                        randomAttack = listRandomAttack[Random.Range(0, listRandomAttack.Count)];

                                        if (listRandomAttack.Contains(3))
                                        {
                                            randomAttack = 3;
                                        }

                                        nearestEnemy = enemy;
                                        closestEnemyHp = enemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // The lowest-hp candidate is returned only if its first child is active; otherwise null,
        // with no fallback to the next candidate.
        if (nearestEnemy != null)
        {
            if (nearestEnemy.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                return nearestEnemy;
            }
        }

        return null;
    }
}
