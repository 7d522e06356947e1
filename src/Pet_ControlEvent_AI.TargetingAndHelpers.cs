/*
 * Targeting and upkeep helpers for a companion pet driven by Spine animation and Photon messaging.
 * FindEnemyForArcherMage and FindClosestEnemy walk EnemyPool and keep the nearest live, active
 * enemy by squared distance. The first also limits the search to a strip beside the player, writes
 * the chosen move into randomAttack, and raises GeneratorParent.forestGenerator.petUseSkill
 * whenever the skill is in reach. CheckUpdates decides whether per-frame logic may run and
 * refreshes yAxis, while coroutines count down tempSkillCooldown, summonTime and the question-mark
 * delay. SetQuestionAndExhaustMark must run before any Show or Hide mark call, since those use the
 * objects it creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public partial class Pet_ControlEvent_AI : MonoBehaviour
{
    /// <summary>
    /// Picks the enemy this pet should engage and, as a side effect, sets randomAttack to 1, 2 or
    /// 3. Each enemy is tested against a strip of width petMovementDistance beside the player. If
    /// both pet and enemy are strictly inside, the enemy competes on distance alone. If only the
    /// pet is inside, the enemy competes only when some move can reach it. The smallest squared
    /// distance from the pet wins, and the result is null when nothing qualifies.
    /// </summary>
    GameObject FindEnemyForArcherMage()
    {
        // Same list object as EnemyPool, not a copy, so it must not change while this loop runs.
        List<GameObject> activePlayerList = EnemyPool;
        //Current Nearest Enemy Object
        GameObject nearestEnemy = null;
        // Starting at infinity lets the first qualifying enemy always win the comparison.
        float nearestDistance = Mathf.Infinity;
        //Current Player GameObject Position
        Vector3 position = transform.position;
        float directionSqr;
        // Holds the moves in reach of the current enemy; it is cleared at the top of each pass so
        // one enemy's moves never carry over to the next.
        List<int> randomList = new List<int>();
        foreach (GameObject player in activePlayerList)
        {
            randomList.Clear();
            bool isFocused = false;
            // Computed for every enemy but only consulted outside the scene tested just below.
            bool visiblity = player.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            // In the scene named by TestStaticData.GuildWar_SceneName, health comes from Pet_Info
            // on the root and visibility is ignored. Elsewhere the enemy needs EnemyInfo health
            // above zero on child 0 and must be visible to the main camera.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (player.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {

                    isFocused = true;
                }
            }
            else
            {
                if (player.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    if (visiblity)
                    {

                        isFocused = true;
                    }
                }
            }
            // Inactive entries are skipped even if their health and visibility checks passed.
            if (player.activeInHierarchy)
            {
                if (isFocused)
                {
                    //Get Direction
                    Vector3 directionVector = player.transform.GetChild(0).position - position;
                    bool isFlip = PlayerControllerParent.GetController().player.skeleton.FlipX;
                    // Chooses which side of the player the strip lies on. Slots 1 and 2 with the
                    // player flipped, or slots 3 and 4 unflipped, use the strip from playerX to
                    // playerX + petMovementDistance. Every other case uses the mirrored strip in
                    // the else branch.
                    if ((isFlip && (petPositionIndex == 1 || petPositionIndex == 2)) ||
                        (!isFlip && (petPositionIndex == 3 || petPositionIndex == 4)))
                    {
                        // Example: player at x 10, petMinusMovementDistance 2 and
                        // petMovementDistance 6 give playerX 8 and the open strip 8 to 14.
                        float playerX = PlayerControllerParent.GetController().player.transform.parent.position.x - petMinusMovementDistance;

                        // Pet and enemy are both strictly inside the strip, so the enemy competes
                        // on distance only and randomAttack is left as it was.
                        if (playerX + petMovementDistance > transform.position.x &&
                            playerX < transform.position.x &&
                            playerX + petMovementDistance > player.transform.GetChild(0).position.x &&
                            playerX < player.transform.GetChild(0).position.x)
                        {
                            // Squared length orders distances the same way as the true length,
                            // without a square root.
                            directionSqr = directionVector.sqrMagnitude;
                            //Check if Direction is Smaller Than others
                            if (directionSqr < nearestDistance)
                            {
                                nearestEnemy = player;
                                //Save Enemies Distance
                                nearestDistance = directionSqr;
                            }

                        }
                        else if (playerX + petMovementDistance > transform.position.x &&
                            playerX < transform.position.x)
                        {

                            // Pet inside the strip but enemy outside it. Each move whose count is
                            // above zero and whose range reaches the enemy, on either side of the
                            // pet, is added to randomList.
                            if (totalNumberAttack1 > 0)
                            {
                                if (transform.position.x < player.transform.GetChild(0).position.x)
                                {
                                    // Example: a pet at x 4 with petAttack1Distance 3 reaches an
                                    // enemy at 6.5 (4 + 3 >= 6.5). It does not reach one at 0.5,
                                    // because 4 - 3 = 1 is not <= 0.5.
                                    if (transform.position.x + petAttack1Distance >= player.transform.GetChild(0).position.x)
                                    {
                                        randomList.Add(1);
                                    }
                                }
                                else
                                {
                                    if (transform.position.x - petAttack1Distance <= player.transform.GetChild(0).position.x)
                                    {
                                        randomList.Add(1);
                                    }
                                }
                            }

                            if (totalNumberAttack2 > 0)
                            {
                                if (transform.position.x < player.transform.GetChild(0).position.x)
                                {
                                    if (transform.position.x + petAttack2Distance >= player.transform.GetChild(0).position.x)
                                    {
                                        randomList.Add(2);
                                    }
                                }
                                else
                                {
                                    if (transform.position.x - petAttack2Distance <= player.transform.GetChild(0).position.x)
                                    {
                                        randomList.Add(2);
                                    }
                                }
                            }

                            if (totalNumberSkill > 0)
                            {
                                // The skill is offered only when tempSkillCooldown is exactly 0
                                // (SkillCooldownStart clamps it there), the pet is not a summon,
                                // the start delay has run out, and the shared petUseSkill flag is
                                // clear.
                                if (tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0 && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    if (transform.position.x < player.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petSkillDistance >= player.transform.GetChild(0).position.x)
                                        {
                                            // The shared flag is raised as soon as the skill is in
                                            // reach, before the distance comparison below, and it
                                            // blocks every later skill check that reads it.
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            randomList.Add(3);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petSkillDistance <= player.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            randomList.Add(3);
                                        }
                                    }
                                }
                            }


                            // Only enemies with at least one move in reach compete; the distance
                            // test is the same as in the strip case above.
                            if (randomList.Count > 0)
                            {
                                directionSqr = directionVector.sqrMagnitude;
                                //Check if Direction is Smaller Than others
                                if (directionSqr < nearestDistance)
                                {
                                    // A random move is drawn, but the skill always overrides it: a
                                    // list of {1, 3} ends as 3.
                                    randomAttack = randomList[Random.Range(0, randomList.Count)];
                                    if (randomList.Contains(3))
                                    {
                                        randomAttack = 3;
                                    }
                                    nearestEnemy = player;
                                    //Save Enemies Distance
                                    nearestDistance = directionSqr;
                                }

                            }

                        }
                    }
                    else
                    {
                        // Mirrored strip: playerX is shifted right by petMinusMovementDistance,
                        // and the strip runs leftward to playerX - petMovementDistance, again with
                        // open bounds. With player x 10, 2 and 6 this gives 6 to 12.
                        float playerX = PlayerControllerParent.GetController().player.transform.parent.position.x + petMinusMovementDistance;

                        if (playerX - petMovementDistance < transform.position.x &&
                           playerX > transform.position.x &&
                           playerX - petMovementDistance < player.transform.GetChild(0).position.x &&
                           playerX > player.transform.GetChild(0).position.x
                           )
                        {
                            directionSqr = directionVector.sqrMagnitude;
                            //Check if Direction is Smaller Than others
                            if (directionSqr < nearestDistance)
                            {
                                nearestEnemy = player;
                                //Save Enemies Distance
                                nearestDistance = directionSqr;
                            }

                        }
                        else if (playerX - petMovementDistance < transform.position.x &&
                           playerX > transform.position.x)
                        {

                            // Same move collection as in the first strip, so any change to ranges
                            // or skill gating must be made in both branches.
                            if (totalNumberAttack1 > 0)
                            {
                                if (transform.position.x < player.transform.GetChild(0).position.x)
                                {
                                    if (transform.position.x + petAttack1Distance >= player.transform.GetChild(0).position.x)
                                    {
                                        randomList.Add(1);
                                    }
                                }
                                else
                                {
                                    if (transform.position.x - petAttack1Distance <= player.transform.GetChild(0).position.x)
                                    {
                                        randomList.Add(1);
                                    }
                                }
                            }

                            if (totalNumberAttack2 > 0)
                            {
                                if (transform.position.x < player.transform.GetChild(0).position.x)
                                {
                                    if (transform.position.x + petAttack2Distance >= player.transform.GetChild(0).position.x)
                                    {
                                        randomList.Add(2);
                                    }
                                }
                                else
                                {
                                    if (transform.position.x - petAttack2Distance <= player.transform.GetChild(0).position.x)
                                    {
                                        randomList.Add(2);
                                    }
                                }
                            }

                            if (totalNumberSkill > 0)
                            {
                                if (tempSkillCooldown == 0 && !isSummon && randomCooldownFromStart <= 0 && !GeneratorParent.forestGenerator.petUseSkill)
                                {
                                    if (transform.position.x < player.transform.GetChild(0).position.x)
                                    {
                                        if (transform.position.x + petSkillDistance >= player.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            randomList.Add(3);
                                        }
                                    }
                                    else
                                    {
                                        if (transform.position.x - petSkillDistance <= player.transform.GetChild(0).position.x)
                                        {
                                            GeneratorParent.forestGenerator.petUseSkill = true;
                                            randomList.Add(3);
                                        }
                                    }
                                }
                            }


                            if (randomList.Count > 0)
                            {
                                directionSqr = directionVector.sqrMagnitude;
                                //Check if Direction is Smaller Than others
                                if (directionSqr < nearestDistance)
                                {
                                    randomAttack = randomList[Random.Range(0, randomList.Count)];
                                    if (randomList.Contains(3))
                                    {
                                        randomAttack = 3;
                                    }
                                    nearestEnemy = player;
                                    //Save Enemies Distance
                                    nearestDistance = directionSqr;
                                }

                            }

                        }


                    }
                }
            }
        }
        // The winner is returned only if its child 0 is still active; otherwise the result is
        // null, though randomAttack may already have been written.
        if (nearestEnemy != null && nearestEnemy.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            return nearestEnemy;
        }
        return null;
    }


    /// <summary>
    /// Finds the nearest live enemy to the player rather than to the pet. It uses the same health,
    /// visibility and activity filter as FindEnemyForArcherMage, but applies no strip limit and
    /// leaves randomAttack untouched.
    /// </summary>
    GameObject FindClosestEnemy()
    {
        List<GameObject> activePlayerList = EnemyPool;
        //Current Nearest Enemy Object
        GameObject nearestEnemy = null;
        float nearestDistance = Mathf.Infinity;
        //Current Player GameObject Position
        Vector3 position = PlayerControllerParent.GetController().player.transform.parent.position;
        float directionSqr;

        foreach (GameObject player in activePlayerList)
        {

            bool isFocused = false;
          
            bool visiblity = player.transform.GetChild(0).GetComponent<Renderer>().IsVisibleFrom(Camera.main);

            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (player.transform.GetComponent<Pet_Info>().tempPetHp > 0)
                {

                    isFocused = true;
                }
            }
            else
            {


                if (player.transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
                {
                    if (visiblity)
                    {

                        isFocused = true;
                    }
                }
            }
            if (player.activeInHierarchy)
            {


                if (isFocused)
                {
                    //Get Direction
                    directionSqr = (player.transform.GetChild(0).position - position).sqrMagnitude;
                    //Check if Direction is Smaller Than others
                    if (directionSqr < nearestDistance)
                    {
                        nearestEnemy = player;
                        //Save Enemies Distance
                        nearestDistance = directionSqr;
                    }
                }
            }
        }
        // Same final check as in FindEnemyForArcherMage: an inactive child 0 turns the result into
        // null.
        if (nearestEnemy != null && nearestEnemy.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            return nearestEnemy;
        }
        return null;
    }
    /// <summary>
    /// Marks which targets this pet's buff will reach. Each equipped pet, this one included, has an
    /// isPetWillBuffCompanion array indexed by the buffing pet's petEquippedIndex, so entry k means
    /// pet k will buff that array's owner. Flags are only ever set to true here, never cleared.
    /// </summary>
    public void FindAllAllies()
    {
        for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; i++)
        {

            // A pet recognises itself by a matching petEquippedIndex, so two pets sharing an index
            // would both take the self branch.
            if (GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex == petEquippedIndex)
            {
                if (skillBuffIncludeItself)
                {
                    isPetWillBuffCompanion[petEquippedIndex] = true;
                }
            }
            else
            {
                if (skillBuffIncludeCompanion)
                {

                    GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().isPetWillBuffCompanion[petEquippedIndex] = true;
                }
            }
        }
        if (skillBuffIncludePlayer)
        {
            isPetWillBuffPlayer = true;
        }

    }
    /// <summary>
    /// Turns the pet toward an x position. A destination to the left gives FlipX false and HP bar
    /// fill origin 0; one to the right gives FlipX true and origin 1. An equal x leaves the facing
    /// untouched.
    /// </summary>
    void FaceToDestination(float destination)
    {

        if (transform.position.x > destination)
        {
            pet.skeleton.FlipX = false;
            // The HP bar is only touched when foregroundHp exists and is active, so a hidden bar
            // keeps its old fill origin until the next turn.
            if (thisPetInfo.foregroundHp != null && thisPetInfo.foregroundHp.activeInHierarchy)
            {
                thisForegroundHP.fillOrigin = 0;
            }
        }
        else
        {

            if (transform.position.x < destination)
            {
                pet.skeleton.FlipX = true;
                if (thisPetInfo.foregroundHp != null && thisPetInfo.foregroundHp.activeInHierarchy)
                {
                    thisForegroundHP.fillOrigin = 1;
                }
            }
        }


    }
    void FaceToDestinationY(float destination)
    {
       
    }
    void FaceEnemy(GameObject destination)
    {

        // Uses the destination's root x, not child 0 as the targeting methods do.
        FaceToDestination(destination.transform.position.x);

    }
    /// <summary>
    /// Only non-summoned pets react. Every coroutine on this component is stopped, behaviour is set
    /// to Clear, and the looping Idle animation starts unless track 0 already plays it. Other
    /// clients receive the same animation through the PetAnim RPC with this view's id.
    /// </summary>
    public void PlayerDead()
    {

        if (!isSummon)
        {
            StopAllCoroutines();
            petBehaviourEvent = PetBehaviourEvent.Clear;
            // An empty track 0 also counts as not idle, so a pet with no animation still gets
            // Idle.
            if (pet.state.GetCurrent(0) == null || pet.AnimationName != "Idle")
            {

                pet.state.SetAnimation(0, "Idle", true);
                pet.state.TimeScale = 1;
                if (PhotonNetwork.connected)
                {
                    GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Idle",
                      GetComponent<PhotonView>().viewID);
                }
            }
        }
    }

    public void PlaySFX(string audioName)
    {
        // Plays the clip locally through the sound pool, then asks every other client to play the
        // same clip by name.
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(audioName);

        if (PhotonNetwork.connected)
        {
            GetComponent<PhotonView>().RPC("PetPlaySFX", PhotonTargets.Others, audioName);
        }
    }
    /// <summary>
    /// Gate for per-frame pet logic: false means skip this frame. When it passes in the Forest or
    /// the guild scene, it also refreshes yAxis, from the pet's own y in the Forest and from the
    /// player's parent y in the other. Online, only the local owner's companion passes.
    /// </summary>
    private bool CheckUpdates()
    {

        // This null check must stay ahead of the scene block below, which dereferences the
        // controller to read yAxis.
        if (GameInformation.SceneName == "Guild Wars2")
        {
            if (PlayerControllerParent.GetController() == null)
                return false;
        }

        if (GameInformation.SceneName == "Forest")
        {
            // The Forest scene stops on pause, player or pet death, a skill pause with the pet's
            // time scale at 0, an expired summon, or a dying pet.
            if (GeneratorParent.forestGenerator.IsPause || GameInformation.CurHp <= 0 || thisPetInfo.tempPetHp <= 0 ||
            (controllerScreen.IsUseSkill && pet.timeScale == 0) || (isSummon && summonTime <= 0) || petBehaviourEvent == PetBehaviourEvent.Dying)
            {
                return false;
            }
            else
            {
                yAxis = transform.position.y;
            }
        }
        else if (GameInformation.SceneName == "Guild Wars2")
        {
            if (GeneratorParent.forestGenerator.IsPause || GameInformation.CurHp <= 0 || thisPetInfo.tempPetHp <= 0)
            {
                return false;
            }
            else
            {
                yAxis = PlayerControllerParent.GetController().transform.parent.position.y;
            }
        }
        // Checked last, so yAxis is refreshed even for a companion that then returns false.
        if (PhotonNetwork.connected)
        {
            if(!isMyCompanion)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Runs one cooldown from origSkillCooldown down to zero, subtracting frame time after each end
    /// of frame. Example: 1.0 with 0.3 s frames goes 0.7, 0.4, 0.1, -0.2, then clamps to 0, the
    /// exact value the skill gate in FindEnemyForArcherMage waits for.
    /// </summary>
    IEnumerator SkillCooldownStart()
    {
        tempSkillCooldown = origSkillCooldown;
        while (tempSkillCooldown > 0)
        {
            yield return new WaitForEndOfFrame();

            tempSkillCooldown -= Time.deltaTime;
        }
        if (tempSkillCooldown < 0)
        {
            tempSkillCooldown = 0;
        }
    }

    /// <summary>
    /// Counts summonTime down once per frame and plays the exit animation when it reaches zero.
    /// PlayerDead leaves this running, since it does nothing for summons.
    /// </summary>
    IEnumerator SummonTimer()
    {
        while (summonTime > 0)
        {
            yield return new WaitForEndOfFrame();
            summonTime -= Time.deltaTime;
        }

        // This check always holds after the loop; it also covers a summonTime already at or below
        // zero, which exits on the first call.
        if (summonTime <= 0)
        {
            PetExitAnim();
        }



    }
    /// <summary>
    /// Returns the absolute x the pet should stand at beside the player for its slot. Slots 1 and 2
    /// use integer division, giving offsets 8 and 4 with the player flipped and -6 and -3
    /// unflipped. Example: slot 2 with the player unflipped at x 10 returns 7.
    /// </summary>
    float PositionToDistance()
    {
        float movementDistance = 0;


        if (petPositionIndex == 1 || petPositionIndex == 2)
        {
            movementDistance = 8 / petPositionIndex;
            if (!PlayerControllerParent.GetController().player.skeleton.FlipX)
            {
                movementDistance = -6 / petPositionIndex;
            }

            return PlayerControllerParent.GetController().player.transform.parent.position.x + movementDistance;
        }
        // For slots 3 and 4, a flipped player gives -3 and -6 and an unflipped one gives 4 and 8,
        // so these slots sit on the opposite side to slots 1 and 2.
        movementDistance = -3 * (petPositionIndex - 2);
        if (!PlayerControllerParent.GetController().player.skeleton.FlipX)
        {
            movementDistance = 4 * (petPositionIndex - 2);
        }
        return PlayerControllerParent.GetController().player.transform.parent.position.x + movementDistance;
    }
    /// <summary>
    /// Returns a signed offset, not a position. Slots 1 and 2 give 3 with the player flipped and -2
    /// otherwise; other slots give 2 and -3.
    /// </summary>
    float DistanceForRunning()
    {
        float distanceOnlyBeforeMove = 0;
        if (petPositionIndex == 1 || petPositionIndex == 2)
        {
            distanceOnlyBeforeMove = 3f;
            if (!PlayerControllerParent.GetController().player.skeleton.FlipX)
            {
                distanceOnlyBeforeMove = -2f;
            }
            return distanceOnlyBeforeMove;
        }
        else
        {
            distanceOnlyBeforeMove = 2f;
            if (!PlayerControllerParent.GetController().player.skeleton.FlipX)
            {
                distanceOnlyBeforeMove = -3f;
            }
        }

        return distanceOnlyBeforeMove;
    }

    /// <summary>
    /// Shows the question mark after 2.5 s of accumulated frame time. isOnAttackTimer stops a
    /// second start from running in parallel, and clearing it from elsewhere cancels the wait
    /// before the mark appears.
    /// </summary>
    IEnumerator TimerForQuestionMark()
    {

        if (!isOnAttackTimer)
        {
            isOnAttackTimer = true;
            questionTimer = 0;
        }
        else
        {
            yield break;
        }



        // Time is added before each wait, so the first pass counts a frame straight away.
        while (isOnAttackTimer)
        {
            questionTimer += Time.deltaTime;

            if (questionTimer >= 2.5f)
            {
                ShowQuestionMark();
                isOnAttackTimer = false;

                break;
            }

            yield return new WaitForSeconds(0.01f);
        }

    }

    /// <summary>
    /// Builds the question and exhaust marks once, as hidden children placed at the child named
    /// StunEffect (2). The Show and Hide methods below depend on these objects and their
    /// SkeletonAnimation components. Transform.Find returns null when that child is missing, so the
    /// .gameObject read then throws.
    /// </summary>
    private void SetQuestionAndExhaustMark()
    {

        GameObject stunMeteor = transform.Find("StunEffect (2)").gameObject;
        questionMark = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion,
       "QuestionMarkAnimation"), transform);
        exhaustMark = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion,
       "ExhaustMarkAnimation"), transform);

        questionMark.transform.SetParent(transform);
        exhaustMark.transform.SetParent(transform);

        questionMark.SetActive(false);
        exhaustMark.SetActive(false);

        questionMark.transform.position = stunMeteor.transform.position;
        exhaustMark.transform.position = stunMeteor.transform.position;

        // Small stun effects, with either axis at most 0.5, get larger multipliers. A 0.4 scale
        // gives a question mark of 0.8 by 0.84 and an exhaust mark of 0.48; a scale of 1 gives 1
        // by 1.1 and 1.5.
        if (stunMeteor.transform.localScale.x <= 0.5f || stunMeteor.transform.localScale.y <= 0.5f)
        {
            questionMark.transform.localScale = new Vector3(stunMeteor.transform.localScale.x * 2f, stunMeteor.transform.localScale.y * 2.1f,
          stunMeteor.transform.localScale.z * 1f);

            exhaustMark.transform.localScale = new Vector3(stunMeteor.transform.localScale.x * 1.2f, stunMeteor.transform.localScale.y * 1.2f,
              stunMeteor.transform.localScale.z * 1f);
        }
        else
        {
            questionMark.transform.localScale = new Vector3(stunMeteor.transform.localScale.x * 1f, stunMeteor.transform.localScale.y * 1.1f,
         stunMeteor.transform.localScale.z * 1f);

            exhaustMark.transform.localScale = new Vector3(stunMeteor.transform.localScale.x * 1.5f, stunMeteor.transform.localScale.y * 1.5f,
              stunMeteor.transform.localScale.z * 1f);
        }

        // After scaling, both marks are raised above the stun effect and moved 0.5 lower on z.
        questionMark.transform.position = new Vector3(questionMark.transform.position.x, questionMark.transform.position.y + 0.2f, questionMark.transform.position.z - 0.5f);
        exhaustMark.transform.position = new Vector3(exhaustMark.transform.position.x, exhaustMark.transform.position.y + 0.5f, exhaustMark.transform.position.z - 0.5f);

        questionSkel = questionMark.transform.GetComponent<SkeletonAnimation>();
        exhaustSkel = exhaustMark.transform.GetComponent<SkeletonAnimation>();

        questionMark.transform.GetComponent<MeshRenderer>().sortingOrder = 0;
        exhaustMark.transform.GetComponent<MeshRenderer>().sortingOrder = 0;
        // Both marks loop their single animation so they keep playing while shown.
        questionSkel.loop = true;
        exhaustSkel.loop = true;
        questionSkel.AnimationName = "QuestionMark";
        exhaustSkel.AnimationName = "Exhausted";





    }

    /// <summary>
    /// Hides the exhaust mark first so the two never show together. The skeleton is reset to its
    /// setup pose only when the mark was hidden, so a visible mark keeps playing uninterrupted.
    /// </summary>
    void ShowQuestionMark()
    {
        if (exhaustMark.activeSelf)
        {
            HideExhaustMark();
        }

        if (questionMark.activeSelf == false)
        {
            questionSkel.Skeleton.SetToSetupPose();
            questionMark.SetActive(true);

        }

    }

    /// <summary>
    /// Each call queues its own hide 16 s later without cancelling earlier ones, so the mark
    /// disappears 16 s after the oldest pending call.
    /// </summary>
    public void ShowExhaustMark()
    {

        if (exhaustMark.GetActive() == false)
        {
            exhaustSkel.Skeleton.SetToSetupPose();
            exhaustMark.SetActive(true);
        }

        Invoke("HideExhaustMark", 16f);
    }

    void HideQuestionMark()
    {
        questionMark.SetActive(false);
    }

    /// <summary>
    /// Called by name through Invoke in ShowExhaustMark, so renaming it breaks that timer.
    /// </summary>
    void HideExhaustMark()
    {
        exhaustMark.SetActive(false);
    }
}
