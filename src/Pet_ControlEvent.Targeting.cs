/*
 * Chooses the enemy a companion acts on, with one finder per role, plus facing helpers and a
 * per-frame gate. Fighter, guard and ranged finders share a band beside the player, whose side
 * depends on petPositionIndex and the player's facing. Fighter and ranged finders also accept
 * enemies that a move can reach. For those, they write the chosen move to randomAttack and may
 * claim the shared petUseSkill flag. Helper and guard finders rely on FindClosestEnemy, measured
 * from the player. Every finder drops a result whose first child is inactive, and CheckUpdates
 * decides whether the pet acts at all.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public partial class Pet_ControlEvent : MonoBehaviour
{
    /// <summary>
    /// Fighter targeting: returns the lowest-HP living, active enemy that is either inside this
    /// pet's band beside the player or within reach of one of its moves. It sets randomAttack for
    /// the reach case. Returns null when nothing qualifies.
    /// </summary>
    GameObject FindEnemyForAssassin()
    {
        // Each pool entry is read through GetChild(0) for position and, in most scenes, for hit
        // points, so every entry needs at least one child.
        List<GameObject> enemyList = EnemyPool;
        GameObject result = null;
        // Only the x of the player's parent object is used, as the anchor of the band.
        Vector3 playerPosition = PlayerControllerParent.GetController().player.transform.parent.position;
        float lowestHp = Mathf.Infinity;
        // Reused for every enemy and cleared at the top of each pass. It holds the move numbers
        // (1, 2, or 3 for the skill) that can reach the current enemy.
        List<int> resultListAttack = new List<int>();

        // Each pass tests health, then activity, then band and reach. An enemy that fails any test
        // is simply not considered.
        foreach (GameObject gameObjectEnemy in enemyList)
        {
            resultListAttack.Clear();
            bool isEnemyHealthy = false;
            bool isEnemyRendererVisible = gameObjectEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            // In this scene the enemy list holds opposing pets, so health is read from Pet_Info on
            // the root. Other scenes read EnemyInfo on the first child.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (gameObjectEnemy.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    isEnemyHealthy = true;
                }
            }
            else
            {
                if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    isEnemyHealthy = true;
                }
            }

            // An inactive root is skipped even when it still has hit points.
            if (gameObjectEnemy.activeInHierarchy)
            {
                if (isEnemyHealthy)
                {
                    // Facing is read inside the loop, so the band side always follows the player's
                    // current facing.
                    bool playerFlipped = PlayerControllerParent.GetController().player.skeleton.FlipX;

                    // Pets in slots 1–2 use the band left of the player when the player is
                    // flipped, and slots 3–4 use it when not flipped. In every other case the
                    // mirrored band on the right is used, so each pet guards one side of the
                    // player.
                    if ((playerFlipped && (petPositionIndex == 1 || petPositionIndex == 2)) || (!playerFlipped && (petPositionIndex == 3 || petPositionIndex == 4)))
                    {
                        // Band is (player.x − petMinusMovementDistance, that +
                        // petMovementDistance), exclusive. For example, player at 10, minus 3,
                        // movement 6 gives a band of 7 to 13. Both the pet and the enemy must be
                        // inside it.
                        float petLeftPosition = playerPosition.x - petMinusMovementDistance;
                        if (petLeftPosition + petMovementDistance > transform.position.x)
                        {
                            // The pet itself must be inside the band. A pet outside it gets no
                            // candidate from this side at all, whatever the enemies' positions.
                            if (petLeftPosition < transform.position.x)
                            {
                                if (petLeftPosition + petMovementDistance > gameObjectEnemy.transform.GetChild(0).position.x)
                                {
                                    if (petLeftPosition < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        // The lowest tempEnemyHp wins. The first enemy always
                                        // beats the starting value of Infinity.
                                        if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < lowestHp)
                                        {
                                            result = gameObjectEnemy;
                                            lowestHp = gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                        }
                                        // An enemy inside the band is picked on hit points alone
                                        // and skips the reach checks, so randomAttack keeps its
                                        // old value for it.
                                        continue;
                                    }
                                }
                                // An enemy outside the band can still be chosen if any move can
                                // reach it. Reach is measured on x only, in whichever direction
                                // the enemy lies.
                                if (totalNumberAttack1 > 0)
                                {
                                    // Direction test: for an enemy to the right, the pet's x plus
                                    // reach must reach it; otherwise, x minus reach must. With the
                                    // pet at 5 and an attack-1 reach of 2: an enemy at 6.5 gives 7
                                    // ≥ 6.5, so 1 is added; an enemy at 2.5 gives 3 > 2.5, so
                                    // nothing is added. An enemy at the same x takes the second
                                    // branch and is always in reach.
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petAttack1Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(1);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petAttack1Distance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(1);
                                        }
                                    }
                                }
                                // Attack 2 uses the same test with its own reach, and only while
                                // totalNumberAttack2 is positive.
                                if (totalNumberAttack2 > 0)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petAttack2Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(2);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petAttack2Distance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(2);
                                        }
                                    }
                                }
                                // Only one pet may queue a skill at a time. The flag lives on the
                                // shared forest generator, so setting it here stops every other
                                // pet's skill check until something clears it, even if this enemy
                                // is not chosen in the end.
                                if (totalNumberSkill > 0 && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0 && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    // Once one enemy claims the shared flag, the skill test fails
                                    // for every later enemy in this scan. At most one enemy per
                                    // call can have 3 in its list.
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petSkillDistance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            resultListAttack.Add(3);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petSkillDistance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            resultListAttack.Add(3);
                                        }
                                    }
                                }

                                // Reachable and in-band candidates share one lowestHp. The lowest
                                // wins whichever way it qualified, but a reachable enemy needs at
                                // least one move in its list to compete.
                                if (resultListAttack.Count > 0)
                                {
                                    if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < lowestHp)
                                    {
                                        // A move is picked at random from the ones in range, but a
                                        // skill in range always wins. For example, a list of {1,
                                        // 2, 3} always gives 3.
                                        randomAttack = resultListAttack[Random.Range(0, resultListAttack.Count)];
                                        if (resultListAttack.Contains(3))
                                        {
                                            randomAttack = 3;
                                        }
                                        // Only a winning reachable enemy updates randomAttack. A
                                        // later, weaker in-band enemy can take result while
                                        // randomAttack still names this enemy's move.
                                        result = gameObjectEnemy;
                                        lowestHp = gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        // Mirrored band: its right edge is player.x + petMinusMovementDistance and
                        // it extends petMovementDistance to the left. With player 10, minus 3 and
                        // movement 6, this is also 7 to 13.
                        float petLeftPosition = playerPosition.x + petMinusMovementDistance;
                        // Same order as the left band: the pet's own x is tested against the band
                        // before any enemy.
                        if (petLeftPosition - petMovementDistance < transform.position.x)
                        {
                            if (petLeftPosition > transform.position.x)
                            {
                                if (petLeftPosition - petMovementDistance < gameObjectEnemy.transform.GetChild(0).position.x)
                                {
                                    if (petLeftPosition > gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < lowestHp)
                                        {
                                            result = gameObjectEnemy;
                                            lowestHp = gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                        }
                                        // As on the left band, an enemy inside the band skips the
                                        // reach tests and leaves randomAttack alone.
                                        continue;
                                    }
                                }
                                // The reach tests from here on repeat the left band's unchanged.
                                // They measure from the pet's x and do not depend on the band's
                                // side.
                                if (totalNumberAttack1 > 0)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petAttack1Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(1);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petAttack1Distance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(1);
                                        }
                                    }
                                }
                                if (totalNumberAttack2 > 0)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petAttack2Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(2);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petAttack2Distance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(2);
                                        }
                                    }
                                }
                                // Same skill claim as on the left band: the shared flag is set as
                                // soon as any enemy is in skill reach.
                                if (totalNumberSkill > 0 && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0 && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petSkillDistance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            resultListAttack.Add(3);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petSkillDistance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            resultListAttack.Add(3);
                                        }
                                    }
                                }
                                if (resultListAttack.Count > 0)
                                {
                                    // Chosen as on the left band: lowest hit points wins, and a
                                    // skill in reach forces randomAttack to 3.
                                    if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp < lowestHp)
                                    {
                                        randomAttack = resultListAttack[Random.Range(0, resultListAttack.Count)];
                                        if (resultListAttack.Contains(3))
                                        {
                                            randomAttack = 3;
                                        }
                                        result = gameObjectEnemy;
                                        lowestHp = gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // The enemy root is active, but its first child may have been deactivated. A result with
        // an inactive child is dropped.
        if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            return result;
        }
        // A null return does not undo side effects: randomAttack and the shared petUseSkill flag
        // may already have been changed during the scan.
        return null;
    }


    /// <summary>
    /// Guard targeting, checked in order: first the target of the weakest visible allied pet whose
    /// target lies in this pet's band; then the enemy closest to the player, if it lies in the band
    /// and the player is alive; then this pet's current target, kept if it is still in the band.
    /// Each later step overrides the earlier one.
    /// </summary>
    GameObject FindEnemyForTanker()
    {
        // result is filled by three passes in turn. A later pass replaces an earlier one when it
        // finds something, except the last, which runs only when result is still null.
        GameObject result = null;
        float lowestAllyHp = Mathf.Infinity;
        List<int> resultListAttack = new List<int>();
        // The shared list of equipped companions. This pet is skipped by reference comparison.
        List<GameObject> petInfo = GeneratorParent.forestGenerator.petForestEquipped;

        foreach (GameObject gameObjectPet in petInfo)
        {
            if (gameObjectPet != this.gameObject)
            {
                // The renderer is null-checked here because allied pets may lack a Renderer on the
                // first child. Such an ally counts as not visible.
                bool isPetRendererVisible = gameObjectPet.transform.GetChild(0).GetComponent<Renderer>() != null ? gameObjectPet.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main) : false;
                Pet_Info gameObjectPetInfo = gameObjectPet.GetComponent<Pet_Info>();
                bool playerFlipped = PlayerControllerParent.GetController().player.skeleton.FlipX;
                // Dead allies are ignored, whatever target they hold.
                if (gameObjectPetInfo.tempPetHp > 0)
                {
                    // Only allies that currently have a target count. lowestAllyHp tracks the
                    // lowest ally HP, so the most hurt ally's target is the one protected.
                    if (isPetRendererVisible && gameObjectPetInfo.tempPetHp < lowestAllyHp && gameObjectPet.GetComponent<Pet_ControlEvent>().targetEnemy != null)
                    {
                        // The ally's target is located by its first child's x, the same point used
                        // for enemies in the band tests elsewhere.
                        float gameObjectPetDestination = gameObjectPet.GetComponent<Pet_ControlEvent>().targetEnemy.transform.GetChild(0).position.x;

                        if ((playerFlipped && (petPositionIndex == 1 || petPositionIndex == 2)) || (!playerFlipped && (petPositionIndex == 3 || petPositionIndex == 4)))
                        {
                            float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;

                            // Both this pet and the ally's target must be strictly inside this
                            // pet's band. The ally's own position plays no part.
                            if ((petLeftPosition + petMovementDistance > transform.position.x)
                             && (petLeftPosition < transform.position.x)
                             && (petLeftPosition + petMovementDistance > gameObjectPetDestination)
                             && (petLeftPosition < gameObjectPetDestination)
                             )
                            {
                                result = gameObjectPet.GetComponent<Pet_ControlEvent>().targetEnemy;
                                // Example: allies at 40 and 25 HP, both with targets in the band.
                                // The second replaces the first because 25 < 40, and a third at 30
                                // would not replace it.
                                lowestAllyHp = gameObjectPetInfo.tempPetHp;
                            }
                        }
                        else
                        {
                            float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
                            if ((petLeftPosition - petMovementDistance < transform.position.x)
                              && (petLeftPosition > transform.position.x)
                              && (petLeftPosition - petMovementDistance < gameObjectPetDestination)
                              && (petLeftPosition > gameObjectPetDestination)
                              )
                            {
                                result = gameObjectPet.GetComponent<Pet_ControlEvent>().targetEnemy;
                                lowestAllyHp = gameObjectPetInfo.tempPetHp;
                            }
                        }
                    }
                }
            }
        }
        GameObject nearestEnemy = null;
        // With the player at 0 HP or below, this pass is skipped, so only the ally pass and the
        // current-target pass can give a result.
        if (GameInformation.CurHp > 0)
        {
            bool playerFlipped = PlayerControllerParent.GetController().player.skeleton.FlipX;
            if ((playerFlipped && (petPositionIndex == 1 || petPositionIndex == 2)) || (!playerFlipped && (petPositionIndex == 3 || petPositionIndex == 4)))
            {
                float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
                // The pet's own place in the band is tested before FindClosestEnemy runs. A pet
                // outside its band never scans the pool in this pass.
                if ((petLeftPosition + petMovementDistance > transform.position.x)
                    && (petLeftPosition < transform.position.x))
                {
                    // The closest enemy is measured from the player, not from this pet. It
                    // replaces any ally target found above, but only if it lies in the band.
                    nearestEnemy = FindClosestEnemy();
                    // FindClosestEnemy already requires a living, visible, active enemy. Only the
                    // band test is added here.
                    if (nearestEnemy != null)
                    {
                        float enemyDestination = nearestEnemy.transform.GetChild(0).position.x;
                        if ((petLeftPosition + petMovementDistance > enemyDestination)
                            && (petLeftPosition < enemyDestination))
                        {
                            result = nearestEnemy;
                        }
                    }
                }
            }
            else
            {
                float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
                if ((petLeftPosition - petMovementDistance < transform.position.x)
                    && (petLeftPosition > transform.position.x))
                {
                    // Mirrored band, with the same rule: pet inside first, then the closest enemy
                    // must also be inside.
                    nearestEnemy = FindClosestEnemy();
                    if (nearestEnemy != null)
                    {
                        if ((petLeftPosition - petMovementDistance < nearestEnemy.transform.GetChild(0).position.x)
                            && (petLeftPosition > nearestEnemy.transform.GetChild(0).position.x))
                        {
                            result = nearestEnemy;
                        }
                    }
                }
            }
        }
        // The current target is kept only as a last resort, when neither an ally's target nor the
        // closest enemy qualified.
        if (result == null && targetEnemy != null)
        {
            // targetEnemy is this pet's own field. It is only read here; the method never writes
            // it.
            bool playerFlipped = PlayerControllerParent.GetController().player.skeleton.FlipX;
            if ((playerFlipped && (petPositionIndex == 1 || petPositionIndex == 2)) || (!playerFlipped && (petPositionIndex == 3 || petPositionIndex == 4)))
            {
                float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
                // Both the pet and the current target must still be strictly inside the band for
                // the target to be kept.
                if ((petLeftPosition + petMovementDistance > transform.position.x)
                    && (petLeftPosition < transform.position.x)
                    && ((petLeftPosition + petMovementDistance > targetEnemy.transform.GetChild(0).position.x))
                    && (petLeftPosition < targetEnemy.transform.GetChild(0).position.x)
                    )
                {
                    result = targetEnemy;
                }
            }
            else
            {
                float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
                if ((petLeftPosition - petMovementDistance < transform.position.x)
                    && (petLeftPosition > transform.position.x)
                    && (petLeftPosition - petMovementDistance < targetEnemy.transform.GetChild(0).position.x)
                    && (petLeftPosition > targetEnemy.transform.GetChild(0).position.x)
                    )
                {
                    result = targetEnemy;
                }
            }
        }

        // A kept or newly found result is still dropped when its first child is inactive, as in
        // the other finders.
        if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// Helper targeting: finds the visible, living enemy nearest the player. It returns that enemy
    /// only if this pet has at least one effect worth using, and otherwise returns null even when
    /// enemies exist.
    /// </summary>
    GameObject FindEnemyForSupport()
    {
        // Unlike the band-based finders, the enemy here is chosen purely by distance from the
        // player, with no band or reach test.
        List<GameObject> enemyList = EnemyPool;
        GameObject result = null;
        float closestDistanceSquare = Mathf.Infinity;
        Vector3 playerPosition = PlayerControllerParent.GetController().player.transform.parent.position;

        foreach (GameObject gameObjectEnemy in enemyList)
        {
            bool isEnemyHealthy = false;
            // Visibility only matters outside the scene where the pool holds opposing pets. There,
            // health alone qualifies, as in the fighter finder.
            bool isEnemyRendererVisible = gameObjectEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (gameObjectEnemy.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    isEnemyHealthy = true;
                }
            }
            else
            {
                if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    if (isEnemyRendererVisible)
                    {
                        isEnemyHealthy = true;
                    }
                }
            }

            if (gameObjectEnemy.activeInHierarchy)
            {
                if (isEnemyHealthy)
                {
                    // Distance runs from the player's parent object to the enemy's first child, in
                    // all three axes, not from this pet.
                    Vector3 offsetPosition = gameObjectEnemy.transform.GetChild(0).position - playerPosition;
                    float distanceSquare = (offsetPosition).sqrMagnitude;

                    // Strict less-than keeps the earlier of two enemies at equal distance.
                    if (distanceSquare < closestDistanceSquare)
                    {
                        result = gameObjectEnemy;
                        closestDistanceSquare = distanceSquare;
                    }
                }
            }
        }
        // This is used as a yes/no test. Any count above zero returns the enemy.
        int applicableBuffCount = 0;
        // The effect tests run only for a result whose first child is active. Otherwise null is
        // returned without counting.
        if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            if (PetAdditionalHpToPlayer != 0)
            {
                // The restore effect counts only when the player is at or below the threshold
                // fraction of max. For example, 0.5 × 200 max HP = 100, so it counts when CurHp is
                // 100 or less.
                if ((PetHpRequiredToPlayer * GameInformation.MaxHp) >= GameInformation.CurHp)
                {
                    applicableBuffCount++;
                }
            }
            // Regen has its own threshold. For example, 0.3 × 200 max HP = 60, so it counts only
            // at 60 HP or less, independent of the restore threshold.
            if (PetAdditionalHpRegenToPlayer != 0)
            {
                if ((PetHpRegenRequiredToPlayer * GameInformation.MaxHp) >= GameInformation.CurHp)
                {
                    applicableBuffCount++;
                }
            }
            // Mana effects compare the same way against MaxMp and CurMp, each with its own
            // threshold.
            if (PetAdditionalMpToPlayer != 0)
            {
                if ((PetMpRequiredToPlayer * GameInformation.MaxMp) >= GameInformation.CurMp)
                {
                    applicableBuffCount++;
                }
            }
            if (PetAdditionalMpRegenToPlayer != 0)
            {
                if ((PetMpRegenRequiredToPlayer * GameInformation.MaxMp) >= GameInformation.CurMp)
                {
                    applicableBuffCount++;
                }
            }
            // Stat and status effects count whenever they are nonzero, with no threshold, so a pet
            // with any of them always acts once an enemy is found.
            if (PetAdditionalAttackDamageToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalAttackSpeedToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalCritDamageToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalCritRateToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalSkillBonusDamageToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalHitRateToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalDefToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalDodgeRateToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalArmorPointsToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalReturnDamageToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalPoisonToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalStunToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalFreezeToPlayer != 0)
            {
                applicableBuffCount++;
            }
            if (PetAdditionalAbsorbDamageToPlayer != 0)
            {
                applicableBuffCount++;
            }
            // A pet with no nonzero effect, or with only restore effects whose thresholds are not
            // met, never gets a target from this finder.
            if (applicableBuffCount > 0)
            {
                return result;
            }
        }
        return null;
    }



    /// <summary>
    /// Ranged targeting uses the same band and reach rules as the fighter, but ranks candidates by
    /// squared distance from this pet instead of by HP.
    /// </summary>
    GameObject FindEnemyForArcherMage()
    {
        List<GameObject> enemyList = EnemyPool;
        GameObject result = null;
        // Holds the smallest squared distance so far. In-band and reachable candidates compete on
        // this one value.
        float closestDistanceSquare = Mathf.Infinity;
        // The name is misleading here: distances are measured from this pet, not from the player.
        Vector3 playerPosition = transform.position;
        float distanceSquare;
        List<int> resultListAttack = new List<int>();

        foreach (GameObject gameObjectEnemy in enemyList)
        {
            resultListAttack.Clear();
            bool isEnemyHealthy = false;
            bool isEnemyRendererVisible = gameObjectEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (gameObjectEnemy.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    isEnemyHealthy = true;
                }
            }
            else
            {
                if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    // Outside the pet scene, only enemies visible to the main camera are
                    // considered, so off-screen enemies are never targeted.
                    if (isEnemyRendererVisible)
                    {
                        isEnemyHealthy = true;
                    }
                }
            }

            if (gameObjectEnemy.activeInHierarchy)
            {
                if (isEnemyHealthy)
                {
                    // The offset is taken once per enemy and used by both the in-band and the
                    // reach case. It includes y and z, so vertical separation also counts in the
                    // ranking.
                    Vector3 offsetPosition = gameObjectEnemy.transform.GetChild(0).position - playerPosition;
                    bool playerFlipped = PlayerControllerParent.GetController().player.skeleton.FlipX;

                    // The band side is chosen exactly as in the fighter finder.
                    if ((playerFlipped && (petPositionIndex == 1 || petPositionIndex == 2)) || (!playerFlipped && (petPositionIndex == 3 || petPositionIndex == 4)))
                    {
                        float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;
                        if (petLeftPosition + petMovementDistance > transform.position.x)
                        {
                            if (petLeftPosition < transform.position.x)
                            {
                                if (petLeftPosition + petMovementDistance > gameObjectEnemy.transform.GetChild(0).position.x)
                                {
                                    if (petLeftPosition < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        // In-band enemies are ranked by distance only and leave
                                        // randomAttack untouched.
                                        distanceSquare = (offsetPosition).sqrMagnitude;

                                        // Example: an in-band enemy at squared distance 4 beats an
                                        // earlier one at 9, and a later reachable one at 6 does
                                        // not replace it.
                                        if (distanceSquare < closestDistanceSquare)
                                        {
                                            result = gameObjectEnemy;
                                            closestDistanceSquare = distanceSquare;
                                        }
                                        continue;
                                    }
                                }
                                // The reach tests are the fighter's: x only, checked toward
                                // whichever side the enemy lies.
                                if (totalNumberAttack1 > 0)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petAttack1Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(1);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petAttack1Distance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(1);
                                        }
                                    }
                                }
                                if (totalNumberAttack2 > 0)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petAttack2Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(2);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petAttack2Distance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(2);
                                        }
                                    }
                                }
                                // The skill claim follows the fighter rule: the shared flag is set
                                // as soon as any enemy is in skill reach, before the distance
                                // comparison.
                                if (totalNumberSkill > 0 && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0 && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petSkillDistance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            resultListAttack.Add(3);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petSkillDistance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            resultListAttack.Add(3);
                                        }
                                    }
                                }

                                // A reachable enemy competes with in-band ones on the same
                                // closestDistanceSquare.
                                if (resultListAttack.Count > 0)
                                {
                                    distanceSquare = (offsetPosition).sqrMagnitude;

                                    if (distanceSquare < closestDistanceSquare)
                                    {
                                        randomAttack = resultListAttack[Random.Range(0, resultListAttack.Count)];
                                        if (resultListAttack.Contains(3))
                                        {
                                            randomAttack = 3;
                                        }
                                        result = gameObjectEnemy;
                                        closestDistanceSquare = distanceSquare;
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        // Mirrored band, built as in the fighter finder.
                        float petLeftPosition = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;
                        if (petLeftPosition - petMovementDistance < transform.position.x)
                        {
                            if (petLeftPosition > transform.position.x)
                            {
                                if (petLeftPosition - petMovementDistance < gameObjectEnemy.transform.GetChild(0).position.x)
                                {
                                    if (petLeftPosition > gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        distanceSquare = (offsetPosition).sqrMagnitude;

                                        if (distanceSquare < closestDistanceSquare)
                                        {
                                            result = gameObjectEnemy;
                                            closestDistanceSquare = distanceSquare;
                                        }
                                        // As on the left band, in-band enemies skip the reach
                                        // tests.
                                        continue;
                                    }
                                }
                                if (totalNumberAttack1 > 0)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petAttack1Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(1);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petAttack1Distance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(1);
                                        }
                                    }
                                }
                                if (totalNumberAttack2 > 0)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petAttack2Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(2);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petAttack2Distance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            resultListAttack.Add(2);
                                        }
                                    }
                                }
                                // The same skill claim as on the left band. Once set, the flag
                                // blocks the skill test for the rest of the scan.
                                if (totalNumberSkill > 0 && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0 && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    if (transform.position.x < gameObjectEnemy.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petSkillDistance >= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            resultListAttack.Add(3);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petSkillDistance <= gameObjectEnemy.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            resultListAttack.Add(3);
                                        }
                                    }
                                }
                                if (resultListAttack.Count > 0)
                                {
                                    distanceSquare = (offsetPosition).sqrMagnitude;
                                    if (distanceSquare < closestDistanceSquare)
                                    {
                                        // The move is chosen as in the fighter finder: random
                                        // among those in reach, with a skill in reach overriding
                                        // to 3.
                                        randomAttack = resultListAttack[Random.Range(0, resultListAttack.Count)];

                                        if (resultListAttack.Contains(3))
                                        {
                                            randomAttack = 3;
                                        }

                                        result = gameObjectEnemy;
                                        closestDistanceSquare = distanceSquare;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // As in every finder, a result with an inactive first child is dropped, and any
        // randomAttack or flag change stays in place.
        if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            return result;
        }
        return null;
    }



    /// <summary>
    /// Returns the visible, living, active enemy nearest the player by squared distance, or null.
    /// Squared distance gives the same order as true distance without a square root.
    /// </summary>
    GameObject FindClosestEnemy()
    {
        List<GameObject> enemyList = EnemyPool;
        GameObject result = null;
        float closestDistanceSquare = Mathf.Infinity;
        Vector3 playerPosition = PlayerControllerParent.GetController().player.transform.parent.position;
        float distanceSquare;

        foreach (GameObject gameObjectEnemy in enemyList)
        {
            bool isEnemyHealthy = false;
            bool isEnemyRendererVisible = gameObjectEnemy.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            // As in the other finders, one scene reads health from Pet_Info on the root and skips
            // visibility. All other scenes need a living EnemyInfo on the first child and a
            // visible renderer.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (gameObjectEnemy.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    isEnemyHealthy = true;
                }
            }
            else
            {
                if (gameObjectEnemy.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    if (isEnemyRendererVisible)
                    {
                        isEnemyHealthy = true;
                    }
                }
            }

            if (gameObjectEnemy.activeInHierarchy)
            {
                if (isEnemyHealthy)
                {
                    // Example: with the player at (0,0,0), first children at (3,4,0) and (−2,0,0)
                    // give 25 and 4, so the second enemy wins.
                    distanceSquare = (gameObjectEnemy.transform.GetChild(0).position - playerPosition).sqrMagnitude;

                    if (distanceSquare < closestDistanceSquare)
                    {
                        result = gameObjectEnemy;
                        closestDistanceSquare = distanceSquare;
                    }
                }
            }
        }

        // The guard finder calls this and applies its own band test to the result.
        if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// Faces the pet toward an x position. An equal x leaves the facing unchanged. The HP bar's
    /// fill origin is flipped with the pet so the bar drains from the matching side.
    /// </summary>
    void FaceToDestination(float destination)
    {
        // A destination at smaller x gives FlipX false and fill origin 0. A destination at larger
        // x gives FlipX true and fill origin 1.
        if (transform.position.x > destination)
        {
            pet.skeleton.FlipX = false;
            // The HP bar is only touched when its object exists and is active.
            if (thisPetInfo.foregroundHp != null && thisPetInfo.foregroundHp.activeInHierarchy)
            {
                thisForegroundHP.fillOrigin = 0;
            }
        }
        else if (transform.position.x < destination)
        {
            pet.skeleton.FlipX = true;
            if (thisPetInfo.foregroundHp != null && thisPetInfo.foregroundHp.activeInHierarchy)
            {
                thisForegroundHP.fillOrigin = 1;
            }
        }
    }

    void FaceToDestinationY(float destination)
    {
    }

    /// <summary>
    /// Uses the root position of the destination, not its first child as the targeting code does.
    /// </summary>
    void FaceEnemy(GameObject destination)
    {
        // A null destination throws here, since its transform is read directly.
        FaceToDestination(destination.transform.position.x);
    }

    /// <summary>
    /// Returns false when this pet must not act this frame. In the forest scene this covers:
    /// paused, player dead, pet dead, a skill freeze with the pet's timescale at zero, an expired
    /// summon, or the pet is dying. Online, it also returns false for pets this client does not
    /// own.
    /// </summary>
    bool CheckUpdates()
    {
        //Check Scene
        if (GameInformation.SceneName == "Forest")
        {
            // The skill-freeze case needs both conditions: the controller screen is using a skill
            // and this pet's animation timescale is 0. Either one alone lets the pet act.
            if (GeneratorParent.forestGenerator.IsPause || GameInformation.CurHp <= 0 || thisPetInfo.tempPetHp <= 0 || (controllerScreen.IsUseSkill && pet.timeScale == 0) || (isSummon && summonTime <= 0) || petBehaviourEvent == PetBehaviourEvent.Dying)
            {
                return false;
            }
            // yAxis is refreshed only in the forest and only when the pet may act.
            yAxis = transform.position.y;
        }
        // Only the owning client drives its companion; remote copies are left to network sync.
        if (PhotonNetwork.connected && !isMyCompanion)
        {
            return false;
        }
        // In scenes other than Forest, none of the forest checks apply, so only the ownership test
        // can stop the pet there.
        return true;
    }
}
