/*
 * Picks the nearest target for a pet with no reach checks. Among active, live enemies, it keeps
 * the one with the smallest squared distance to the pet. Only enemies inside an x-zone beside the
 * player count, and only while the pet itself is inside that zone. It never tests attack reaches
 * and never writes randomAttack or the skill flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindEnemyForFighter : FindEnemyFor
{
    public FindEnemyForFighter(Pet_ControlEvent _pPet_ControlEvent) : base(_pPet_ControlEvent)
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
        float closestSqrDist = Mathf.Infinity;
        Vector3 petPosition = m_pPet_ControlEvent.transform.position;
        float sqrDist;
        List<int> listRandomAttack = new List<int>();

        foreach (GameObject enemy in enemyPool)
        {
            bool hpMoreThanZero = false;
            bool IsVisibleFrom = enemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            // In the scene named here, liveness comes from Pet_Info on the enemy root and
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

                    // Flipped skeleton with pet index 1 or 2, or unflipped with 3 or 4, puts the
                    // zone from playerX - petMinusMovementDistance up by petMovementDistance;
                    // otherwise it runs from playerX + petMinusMovementDistance down by
                    // petMovementDistance.
                    if (PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 1 || petPositionIndex == 2) || !PlayerControllerParent.GetController().player.skeleton.FlipX && (petPositionIndex == 3 || petPositionIndex == 4))
                    {
                        float DistanceForBack = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
                        if (DistanceForBack + petMovementDistance > m_pPet_ControlEvent.transform.position.x && DistanceForBack < m_pPet_ControlEvent.transform.position.x)
                        {
                            // Pet and enemy must both be strictly inside. Example: player x 10,
                            // minus 2 and movement 6 give 8 to 14, so an enemy at 14 is excluded
                            // and one at 13.9 counts.
                            if (DistanceForBack + petMovementDistance > enemy.transform.GetChild(0).position.x && DistanceForBack < enemy.transform.GetChild(0).position.x)
                            {
                                sqrDist = toEnemy.sqrMagnitude;
                                // Squared distance skips a square root yet keeps the same order;
                                // ties keep the earlier enemy in pool order.
                                if (sqrDist < closestSqrDist)
                                {
                                    nearestEnemy = enemy;
                                    closestSqrDist = sqrDist;
                                }
                            }
                        }
                    }
                    else
                    {
                        float DistanceForBack = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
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

        // Returned only if the winner's first child is active; otherwise null.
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
