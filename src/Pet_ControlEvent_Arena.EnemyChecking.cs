/*
 * Keeps an arena pet's target current and moves the pet around its master when idle. EnemyChecking
 * reads the target's HP from whichever component holds it, which depends on the scene, the arena
 * type and the target's tag. It also checks that the target is visible to the main camera, drops a
 * dead or hidden target, and then picks a new one by pet type. The Random*Axis methods pick a
 * wander point near the master's parent once, guarded by the isRandomFlee and isRandomFleeY flags,
 * step toward it on each call, and clear the flags on arrival. The _Distance variants share those
 * flags and fields but only pick and return the point.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
public partial class Pet_ControlEvent_Arena : MonoBehaviour
{
    /// <summary>
    /// Revalidates or replaces targetEnemy on each call. A target is kept only if a branch below
    /// reads an HP above 0 and it counts as visible. triggerHP starts at 0 and enemyIsExist at
    /// false, so any path that reads no HP ends with the target being cleared. One such path is a
    /// PLAYER arena with a pet target while ArenaHandler.EnemyDataLoad is false.
    /// </summary>
    private void EnemyChecking()
    {
        float triggerHP = 0;
        bool enemyIsExist = false;

        //搜尋敵人
        if (!IsAi)
        {
            // EnemyPool is reassigned on every call from IsAi, so the field always reflects the
            // current side: AllEnemyPool for non-AI pets and AIAllEnemyPool for AI pets.
            EnemyPool = ArenaGenerator.arenaGenerator.AllEnemyPool;
        }
        else if (IsAi)
        {
            EnemyPool = ArenaGenerator.arenaGenerator.AIAllEnemyPool;
        }

        //敵方死亡情況
        if (targetEnemy != null)
        {
            Transform TransformForIsVisible = null;
            // Pet-tagged targets (AIPet, Pet, EnemyPet) are checked for visibility on their own
            // transform. Any other target is checked through its first child, which must exist and
            // carry a Renderer.
            if (targetEnemy.tag != "AIPet" && targetEnemy.tag != "Pet" && targetEnemy.tag != "EnemyPet")
            {
                TransformForIsVisible = targetEnemy.transform.GetChild(0);
            }
            else
            {
                TransformForIsVisible = targetEnemy.transform;
            }
            // In the "Guild Wars2" scene, HP comes only from the target's Pet_Info and visibility
            // is never tested. enemyIsExist is forced true, so only HP at or below 0 drops the
            // target there.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                triggerHP = targetEnemy.transform.GetComponent<Pet_Info>().tempPetHp;
                enemyIsExist = true;
            }
            else
            {
                // PLAYER arena: HP is read from MyMaster's PlayerControlEvent_Arena, not from the
                // target. The master's Hp is used for a master target, and
                // petItem[EnemyCount].petCurHP for a pet target, so EnemyCount must index a valid
                // slot in petItem.
                if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
                {
                    if (targetEnemy.tag != "Pet" && targetEnemy.tag != "AIPet" && targetEnemy.tag != "EnemyPet")
                    {
                        triggerHP = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp;
                    }
                    else if (ArenaHandler.EnemyDataLoad)
                    {
                        triggerHP = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[EnemyCount].petCurHP;
                    }
                }
                else if (ArenaHandler.isUser == (int) ArenaType.NPC)
                {
                    // NPC arena: a non-AI pet's foe is either the AI master, whose HP is read from
                    // the first child's AIControlEvent_Arena, or an AIPet, read from Pet_Info. An
                    // AI pet's foe is the player master, read from the first child's
                    // PlayerControlEvent_Arena, or a Pet, read from Pet_Info.
                    if (!IsAi)
                    {

                        if (targetEnemy.tag != "AIPet")
                        {
                            triggerHP = targetEnemy.transform.GetChild(0).GetComponent<AIControlEvent_Arena>().aiArenaData.Hp;
                        }
                        else
                        {
                            triggerHP = targetEnemy.GetComponent<Pet_Info>().tempPetHp;
                        }
                    }
                    else
                    {
                        if (targetEnemy.tag != "Pet")
                        {
                            triggerHP = targetEnemy.transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp;
                        }
                        else
                        {
                            triggerHP = targetEnemy.GetComponent<Pet_Info>().tempPetHp;
                        }
                    }
                }
                // For AI pets this result is replaced by the visibility of the pet's own Renderer.
                // An AI pet therefore keeps its target while it is itself on screen, whether or
                // not the target is.
                enemyIsExist = TransformForIsVisible.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
                if (IsAi)
                {
                    enemyIsExist = GetComponent<Renderer>().IsVisibleFrom(Camera.main);
                }
            }
        }

        // Archer and Mage pets reset isFindingRangeToAttack on every call, before any target is
        // kept or chosen.
        if (petTypeName.Equals("Archer") || petTypeName.Equals("Mage"))
        {
            isFindingRangeToAttack = false;
        }
        if (targetEnemy != null)
        {
            // Example: a target with HP 12 that has left the camera view has enemyIsExist false,
            // so it is cleared just like one whose HP reached 0.
            if (triggerHP <= 0 || !enemyIsExist)
            {
                targetEnemy = null;
            }
        }
        // A new target is searched for only while the joystick is active and neither the
        // isEnemyDied nor the isDied flag is set. SupportBuff, SupportDeBuff and any unlisted type
        // match no branch here and stay null at this point.
        if (targetEnemy == null)
        {
            if (!ArenaGenerator.arenaGenerator.Controllerjoystick.GetActive())
            {
                targetEnemy = null;
            }
            else if (ArenaGenerator.arenaGenerator.isEnemyDied || ArenaGenerator.arenaGenerator.isDied)
            {
                targetEnemy = null;
            }
            else if (petTypeName.Equals("Fighter"))
            {
                targetEnemy = FindEnemyForFighter();
            }
            else if (petTypeName.Equals("Assassin"))
            {
                targetEnemy = FindEnemyForAssassin();
            }
            else if (petTypeName.Equals("Tanker"))
            {
                targetEnemy = FindEnemyForTanker();
            }
            else if (petTypeName.Equals("Archer") || petTypeName.Equals("Mage"))
            {
                targetEnemy = FindEnemyForArcherMage();
            }
        }
        // SupportBuff pets act only while tempSkillCooldown is exactly 0. On each such call they
        // choose afresh through FindEnemyForSupport rather than keeping the target validated
        // above. The new pick is checked by the same HP and visibility rules, but this check has
        // no "Guild Wars2" branch and no IsAi visibility override.
        if (petTypeName.Equals("SupportBuff"))
        {
            if (tempSkillCooldown == 0)
            {
                targetEnemy = FindEnemyForSupport();
                if (targetEnemy != null)
                {
                    Transform TransformForIsVisible = null;
                    if (targetEnemy.tag != "AIPet" && targetEnemy.tag != "Pet" && targetEnemy.tag != "EnemyPet")
                    {
                        TransformForIsVisible = targetEnemy.transform.GetChild(0);
                    }
                    else
                    {
                        TransformForIsVisible = targetEnemy.transform;
                    }
                    // Same HP lookup as in the first block. A target that matches no branch leaves
                    // triggerHP at whatever the first block set, which is 0 if no target was held
                    // then.
                    if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
                    {
                        if (targetEnemy.tag != "Pet" && targetEnemy.tag != "AIPet" && targetEnemy.tag != "EnemyPet")
                        {
                            triggerHP = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp;
                        }
                        else if (ArenaHandler.EnemyDataLoad)
                        {
                            triggerHP = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[EnemyCount].petCurHP;
                        }
                    }
                    else if (ArenaHandler.isUser == (int) ArenaType.NPC)
                    {
                        if (!IsAi)
                        {
                            if (targetEnemy.tag != "AIPet")
                            {
                                triggerHP = targetEnemy.transform.GetChild(0).GetComponent<AIControlEvent_Arena>().aiArenaData.Hp;
                            }
                            else
                            {
                                triggerHP = targetEnemy.GetComponent<Pet_Info>().tempPetHp;
                            }
                        }
                        else
                        {
                            if (targetEnemy.tag != "Pet")
                            {
                                triggerHP = targetEnemy.transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp;
                            }
                            else
                            {
                                triggerHP = targetEnemy.GetComponent<Pet_Info>().tempPetHp;
                            }
                        }
                    }
                    enemyIsExist = TransformForIsVisible.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
                    if (triggerHP <= 0 || !enemyIsExist)
                    {
                        targetEnemy = null;
                    }
                }
                // isBackToPosition is cleared before ChaseTarget, so the pet chases the supported
                // target instead of returning to its spot.
                if (targetEnemy != null)
                {
                    isBackToPosition = false;
                    ChaseTarget();
                }
            }
            else
            {
                if (targetEnemy != null && targetEnemy.transform.GetChild(0).GetComponent<EnemyControlEvent>() != null)
                {

                }
                // While the skill is cooling down, a SupportBuff pet always ends the call with no
                // target.
                targetEnemy = null;
            }
        }
        else if (petTypeName.Equals("SupportDeBuff"))
        {
            // SupportDeBuff reuses the triggerHP and enemyIsExist from the first block, then falls
            // back to the fighter search when it has no target. When tempSkillCooldown is not 0,
            // the current target is left untouched.
            if (tempSkillCooldown == 0)
            {
                if (targetEnemy != null)
                {
                    if (triggerHP <= 0 || !enemyIsExist)
                    {
                        targetEnemy = null;
                    }
                }
                if (targetEnemy == null)
                {
                    targetEnemy = FindEnemyForFighter();
                }
            }

        }
    }
    /// <summary>
    /// Wanders in X and Y around MyMaster's parent. Direction follows the master's skeleton FlipX,
    /// and positions 1 and 2 mirror it. Only half of petMovementDistance is used for positions 1
    /// and 2. Example, flipped at position 1 with parent x 2, petMovementDistance 6 and
    /// petMinusMovementDistance 1: randomFlee = Random.Range(3, 4).
    /// </summary>
    private void RandomXYAxis()
    {
        if (MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
        {
            if (!isRandomFlee)
            {
                isRandomFlee = true;
                float tempAxis = MyMaster.transform.parent.position.x;
                float tempAxisY = MyMaster.transform.parent.position.y;
                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    //海盜
                    randomFlee = Random.Range(tempAxis + 1, tempAxis + petMovementDistance / 2 - petMinusMovementDistance);
                    // X is kept to at most 14.69 on this side and at least -16.49 on the other, so
                    // a wander point never leaves that horizontal span.
                    randomFlee = Mathf.Min(14.69f, randomFlee);
                    randomFleeY = Random.Range(tempAxisY + 2, tempAxisY + petMovementDistanceY - petMinusMovementDistanceY);
                }
                else
                {
                    randomFlee = Random.Range(tempAxis - 1, tempAxis - petMovementDistance - petMinusMovementDistance);
                    randomFlee = Mathf.Max(-16.49f, randomFlee);
                    randomFleeY = Random.Range(tempAxisY - 2, tempAxisY - petMovementDistanceY + petMinusMovementDistanceY);
                }
            }
            FaceToDestination(randomFlee);
            // MoveTowards moves at most petMovementSpeed per call, so the pet needs several calls
            // to reach the point, and the chosen point stays fixed while isRandomFlee is true.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(randomFlee, randomFleeY, transform.position.z), petMovementSpeed);
            // The arrival window is lopsided: for a target x of 5 the pet counts as arrived
            // anywhere in [4.985, 5.15], and the same holds in Y.
            if (transform.position.x >= randomFlee - 0.015f && transform.position.x <= randomFlee + 0.15f &&
                transform.position.y >= randomFleeY - 0.015f && transform.position.y <= randomFleeY + 0.15f)
            {
                // Arrival clears the point and the flag so the next call picks a new one. It sets
                // randomStandby to 1 and starts the Idle animation coroutine.
                isRandomFlee = false;
                randomFlee = 0;
                randomFleeY = 0;
                randomStandby = 1;
                StartCoroutine(CompleteAnim("Idle", 1));
            }
        }
        else
        {
            if (!isRandomFlee)
            {
                isRandomFlee = true;
                float tempAxis = MyMaster.transform.parent.position.x;
                float tempAxisY = MyMaster.transform.parent.position.y;
                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    //海盜
                    randomFlee = Random.Range(tempAxis - 1, tempAxis - petMovementDistance / 2 + petMinusMovementDistance);
                    randomFlee = Mathf.Max(-16.49f, randomFlee);
                    randomFleeY = Random.Range(tempAxisY - 2, tempAxisY - petMovementDistanceY + petMinusMovementDistanceY);
                }
                else
                {
                    randomFlee = Random.Range(tempAxis + 1, tempAxis + petMovementDistance - petMinusMovementDistance);
                    randomFlee = Mathf.Min(14.69f, randomFlee);
                    randomFleeY = Random.Range(tempAxisY + 2, tempAxisY + petMovementDistanceY - petMinusMovementDistanceY);
                }
            }
            FaceToDestination(randomFlee);
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(randomFlee, randomFleeY, transform.position.z), petMovementSpeed);
            if (transform.position.x >= randomFlee - 0.015f && transform.position.x <= randomFlee + 0.15f &&
                transform.position.y >= randomFleeY - 0.015f && transform.position.y <= randomFleeY + 0.15f)
            {
                isRandomFlee = false;
                randomFlee = 0;
                randomFleeY = 0;
                randomStandby = 1;
                StartCoroutine(CompleteAnim("Idle", 1));
            }
        }
    }
    /// <summary>
    /// Same wander as RandomXYAxis but along X only, with no clamp to the 14.69 and -16.49 span,
    /// and with the full petMovementDistance for positions 1 and 2. Y and Z move toward the stored
    /// yAxis and zAxis fields, not the pet's current Y and Z.
    /// </summary>
    private void RandomXAxis()
    {
        if (MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
        {
            if (!isRandomFlee)
            {
                isRandomFlee = true;
                float tempAxis = MyMaster.transform.parent.position.x;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    //海盜
                    randomFlee = Random.Range(tempAxis + 1, tempAxis + petMovementDistance - petMinusMovementDistance);
                }
                else
                {
                    randomFlee = Random.Range(tempAxis - 1, tempAxis - petMovementDistance + petMinusMovementDistance);
                }
            }
            FaceToDestination(randomFlee);
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(randomFlee, yAxis, zAxis), petMovementSpeed);
            // Arrival is judged on X alone, using the same lopsided window of 0.015 below and 0.15
            // above.
            if (transform.position.x >= randomFlee - 0.015f && transform.position.x <= randomFlee + 0.15f)
            {
                isRandomFlee = false;
                randomFlee = 0;
                randomStandby = 1;
                StartCoroutine(CompleteAnim("Idle", 1));
            }
        }
        else
        {
            if (!isRandomFlee)
            {
                isRandomFlee = true;
                float tempAxis = MyMaster.transform.parent.position.x;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    //海盜
                    randomFlee = Random.Range(tempAxis - 1, tempAxis - petMovementDistance + petMinusMovementDistance);
                }
                else
                {
                    randomFlee = Random.Range(tempAxis + 1, tempAxis + petMovementDistance - petMinusMovementDistance);
                }
            }
            FaceToDestination(randomFlee);
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(randomFlee, yAxis, zAxis), petMovementSpeed);
            // 0.015 here is a double literal, so the comparison runs in double precision; the
            // window is the same as on the flipped side.
            if (transform.position.x >= randomFlee - 0.015 && transform.position.x <= randomFlee + 0.15f)
            {
                isRandomFlee = false;
                randomFlee = 0;
                randomStandby = 1;
                StartCoroutine(CompleteAnim("Idle", 1));
            }
        }
    }
    /// <summary>
    /// Wanders along Y only. The direction is chosen by whether the master stands above the pet
    /// rather than by FlipX, and positions 1 and 2 mirror it. It uses its own isRandomFleeY,
    /// randomFleeY and randomStandbyY, so it can run alongside an X wander.
    /// </summary>
    private void RandomYAxis()
    {
        if (MyMaster.transform.position.y > transform.position.y)
        {
            if (!isRandomFleeY)
            {
                isRandomFleeY = true;
                float tempAxisY = MyMaster.transform.parent.position.y;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    //海盜
                    randomFleeY = Random.Range(tempAxisY + 1, tempAxisY + petMovementDistanceY - petMinusMovementDistanceY);
                }
                else
                {
                    randomFleeY = Random.Range(tempAxisY - 1, tempAxisY - petMovementDistanceY + petMinusMovementDistanceY);
                }
            }
            FaceToDestinationY(randomFleeY);
            // X is kept at its current value and Z moves toward zAxis while Y steps by at most
            // petMovementSpeed.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, randomFleeY, zAxis), petMovementSpeed);
            // Y counts as arrived from 0.015 below to 0.15 above randomFleeY. Arrival then clears
            // the Y flag and point and starts the Idle animation.
            if (transform.position.y >= randomFleeY - 0.015 && transform.position.y <= randomFleeY + 0.15f)
            {
                isRandomFleeY = false;
                randomFleeY = 0;
                randomStandbyY = 1;
                StartCoroutine(CompleteAnim("Idle", 1));
            }
        }
        else
        {
            if (!isRandomFleeY)
            {
                isRandomFleeY = true;
                float tempAxisY = MyMaster.transform.parent.position.y;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    //海盜
                    randomFleeY = Random.Range(tempAxisY - 1, tempAxisY - petMovementDistanceY + petMinusMovementDistanceY);
                }
                else
                {
                    randomFleeY = Random.Range(tempAxisY + 1, tempAxisY + petMovementDistanceY - petMinusMovementDistanceY);
                }
            }
            FaceToDestinationY(randomFleeY);
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, randomFleeY, zAxis), petMovementSpeed);
            if (transform.position.y >= randomFleeY - 0.015 && transform.position.y <= randomFleeY + 0.15f)
            {
                isRandomFleeY = false;
                randomFleeY = 0;
                randomStandbyY = 1;
                StartCoroutine(CompleteAnim("Idle", 1));
            }
        }
    }
    /// <summary>
    /// Picks an X wander point by the same rules as RandomXAxis but does not move the pet. While
    /// isRandomFlee is already true, it returns the cached randomFlee unchanged. Because it shares
    /// that flag and field with RandomXAxis and RandomXYAxis, a point chosen by either is returned
    /// here, and arrival in those methods lets this method pick a new one.
    /// </summary>
    private float RandomXAxis_Distance()
    {
        if (MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
        {
            if (!isRandomFlee)
            {
                isRandomFlee = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    randomFlee = Random.Range(MyMaster.transform.parent.position.x + 1, MyMaster.transform.parent.position.x + petMovementDistance - petMinusMovementDistance);
                }
                else
                {
                    randomFlee = Random.Range(MyMaster.transform.parent.position.x - 1, MyMaster.transform.parent.position.x - petMovementDistance + petMinusMovementDistance);
                }
            }
            return randomFlee;
        }
        else
        {
            if (!isRandomFlee)
            {
                isRandomFlee = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    randomFlee = Random.Range(MyMaster.transform.parent.position.x - 1, MyMaster.transform.parent.position.x - petMovementDistance + petMinusMovementDistance);
                }
                else
                {
                    randomFlee = Random.Range(MyMaster.transform.parent.position.x + 1, MyMaster.transform.parent.position.x + petMovementDistance - petMinusMovementDistance);
                }
            }
            return randomFlee;
        }

    }
    /// <summary>
    /// Y counterpart of RandomXAxis_Distance, sharing isRandomFleeY and randomFleeY with
    /// RandomYAxis. The side is again chosen by whether the master is above the pet.
    /// </summary>
    private float RandomYAxis_Distance()
    {
        if (MyMaster.transform.position.y > transform.position.y)
        {
            if (!isRandomFleeY)
            {
                isRandomFleeY = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    //海盜
                    randomFleeY = Random.Range(MyMaster.transform.parent.position.y + 1, MyMaster.transform.parent.position.y + petMovementDistanceY - petMinusMovementDistanceY);
                }
                else
                {
                    randomFleeY = Random.Range(MyMaster.transform.parent.position.y - 1, MyMaster.transform.parent.position.y - petMovementDistanceY + petMinusMovementDistanceY);
                }
            }
            return randomFleeY;
        }
        else
        {
            if (!isRandomFleeY)
            {
                isRandomFleeY = true;

                if (petPositionIndex == 1 || petPositionIndex == 2)
                {
                    //海盜
                    randomFleeY = Random.Range(MyMaster.transform.parent.position.y - 1, MyMaster.transform.parent.position.y - petMovementDistanceY + petMinusMovementDistanceY);
                }
                else
                {
                    randomFleeY = Random.Range(MyMaster.transform.parent.position.y + 1, MyMaster.transform.parent.position.y + petMovementDistanceY - petMinusMovementDistanceY);
                }
            }
            return randomFleeY;
        }

    }
    /// <summary>
    /// Returns 3 (skill) or a basic attack of 1 or 2. The skill branch needs a roll at or below 0.2
    /// from a range of 0.01 to 1, which is about 0.19 / 0.99, roughly 19%. It also needs no
    /// cooldown, no summon, no start delay, and the shared petUseSkill flag to be clear.
    /// </summary>
    int ChooseAttackNumber()
    {
        float random = Random.Range(0.01f, 1f);
        if (random <= 0.2f && tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0 && !ArenaGenerator.arenaGenerator.petUseSkill)
        {
            // Claiming the shared flag stops every pet that reads it from choosing a skill. This
            // method never clears it.
            ArenaGenerator.arenaGenerator.petUseSkill = true;
            return 3;
        }
        else
        {
            // The integer Random.Range excludes its upper bound, so this yields only 1 or 2.
            int tempRandom = Random.Range(1, 3);
            return tempRandom;
        }

    }
    /// <summary>
    /// Returns true only if every element is true, returning at the first false. An empty array
    /// gives true.
    /// </summary>
    bool CheckBool(bool[] _bool)
    {
        foreach (bool item in _bool)
        {
            if (!item)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The targetEnemy parameter hides the field of the same name, so the passed object is what
    /// gets chased. The call goes to GuildChaseEnemy in the "Guild Wars2" scene and to
    /// ForestChaseEnemy in every other scene.
    /// </summary>
    void ChaseEnemy(int attackNumber, GameObject targetEnemy)
    {
        float petPositionY;

        if (GameInformation.SceneName == "Guild Wars2")
        {
            petPositionY = targetEnemy.transform.GetChild(0).position.y;
        }
        else
        {
            petPositionY = transform.position.y;
        }

        if (GameInformation.SceneName == "Guild Wars2")
        {
            GuildChaseEnemy(attackNumber, targetEnemy);
        }
        else
        {
            ForestChaseEnemy(attackNumber, targetEnemy);
        }
    }
}
