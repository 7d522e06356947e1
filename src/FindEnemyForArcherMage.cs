/*
 * Picks a target for ranged pets: the enemy closest to the pet by squared distance among active,
 * live enemies. Candidates are enemies inside an x-zone beside the player and, on one facing only,
 * enemies outside that zone that one of the pet's reaches covers. The pet must itself be inside
 * the zone for any enemy to count. When an out-of-zone enemy wins, its reach code is written to
 * randomAttack. A fitting skill reach sets the shared generator flag petUseSkill.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindEnemyForArcherMage : FindEnemyFor
{
    public FindEnemyForArcherMage(Pet_ControlEvent _pPet_ControlEvent) : base(_pPet_ControlEvent)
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
        // Starts at infinity so the first qualifying enemy always wins; later ones must be
        // strictly closer, so ties keep the earlier enemy in pool order.
        float closestSqrDist = Mathf.Infinity;
        Vector3 petPosition = m_pPet_ControlEvent.transform.position;
        float sqrDist;
        // One list is shared across all enemies and cleared before each enemy's reaches are
        // collected, so it only holds reaches for the enemy being checked.
        List<int> listRandomAttack = new List<int>();

        foreach (GameObject enemy in enemyPool)
        {
            bool hpMoreThanZero = false;
            bool IsVisibleFrom = enemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            // In the scene named here, liveness comes from Pet_Info hp on the enemy root and
            // visibility is ignored; elsewhere the first child's EnemyInfo hp must be above zero
            // and the enemy must be on camera.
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
                    if (IsVisibleFrom)
                    {
                        hpMoreThanZero = true;
                    }
                }
            }

            if (enemy.activeInHierarchy)
            {
                if (hpMoreThanZero)
                {
                    Vector3 toEnemy = enemy.transform.GetChild(0).position - petPosition;

                    // Chooses the zone side: with a flipped skeleton and pet index 1 or 2, or an
                    // unflipped one and index 3 or 4, the zone runs right from playerX -
                    // petMinusMovementDistance; otherwise it runs left from playerX +
                    // petMinusMovementDistance.
                    if (PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 1 || petPositionIndex == 2) || !PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 3 || petPositionIndex == 4))
                    {
                        float DistanceForBack = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;

                        // The pet must be strictly inside the zone or this enemy is skipped.
                        // Example: player parent x 10, petMinusMovementDistance 2 and
                        // petMovementDistance 6 give the open range 8 to 14, so a pet at x 9
                        // qualifies and one at 14 does not.
                        if (DistanceForBack + petMovementDistance > m_pPet_ControlEvent.transform.position.x && DistanceForBack < m_pPet_ControlEvent.transform.position.x)
                        {
                            // Enemies inside the same zone compete on full 3D squared distance
                            // alone, with no reach test and no change to randomAttack.
                            if (DistanceForBack + petMovementDistance > enemy.transform.GetChild(0).position.x && DistanceForBack < enemy.transform.GetChild(0).position.x)
                            {
                                sqrDist = toEnemy.sqrMagnitude;
                                if (sqrDist < closestSqrDist)
                                {
                                    nearestEnemy = enemy;
                                    closestSqrDist = sqrDist;
                                }
                            }
                            else
                            {
                                // Reach tests use x only, toward whichever side the enemy lies.
                                // Example: pet at x 9 with petAttack1Distance 3 reaches x 12, so
                                // an enemy at 16 fails; with petAttack2Distance 8 the reach is 17,
                                // so 2 is added.
                                listRandomAttack.Clear();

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

                                // The skill needs a positive total, a cooldown of exactly 0, a
                                // non-summon pet, an expired start cooldown and the shared flag
                                // still false.
                                if (totalNumberSkill > 0.0f && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0.0f && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    if (m_pPet_ControlEvent.transform.position.x < enemy.transform.GetChild(0).position.x)
                                    {
                                        if (m_pPet_ControlEvent.transform.position.x + petSkillDistance >= enemy.transform.GetChild(0).position.x)
                                        {
                                            // The flag is set as soon as the reach fits, before it
                                            // is known whether this enemy ends up chosen, and this
                                            // method never sets it back to false.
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

                                if (listRandomAttack.Count > 0)
                                {
                                    sqrDist = toEnemy.sqrMagnitude;
                                    if (sqrDist < closestSqrDist)
                                    {
                                        // Random.Range with int bounds excludes the upper bound,
                                        // so each listed reach has an equal chance; a listed 3
                                        // then overrides the draw, so the skill always wins when
                                        // it fits.
                                        randomAttack = listRandomAttack[Random.Range(0, listRandomAttack.Count)];

                                        if (listRandomAttack.Contains(3))
                                        {
                                            randomAttack = 3;
                                        }

                                        // Out-of-zone enemies share closestSqrDist with in-zone
                                        // ones, so the nearest overall is kept; if an in-zone
                                        // enemy wins later, randomAttack keeps the value last
                                        // written here.
                                        nearestEnemy = enemy;
                                        closestSqrDist = sqrDist;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        float DistanceForBack = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;

                        // Mirror-side zone from DistanceForBack - petMovementDistance up to
                        // DistanceForBack; on this side only enemies inside the zone are
                        // considered, with no reach test.
                        if (DistanceForBack - petMovementDistance < m_pPet_ControlEvent.transform.position.x && DistanceForBack > m_pPet_ControlEvent.transform.position.x)
                        {
                            if (DistanceForBack - petMovementDistance < enemy.transform.GetChild(0).position.x && DistanceForBack > enemy.transform.GetChild(0).position.x)
                            {
                                sqrDist = toEnemy.sqrMagnitude;
                                if (sqrDist < closestSqrDist)
                                {
                                    nearestEnemy = enemy;
                                    closestSqrDist = sqrDist;
                                }
                            }
                        }
                    }
                }
            }
        }

        // The winner is returned only if its first child is active; otherwise the result is null
        // even if another enemy qualified.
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
