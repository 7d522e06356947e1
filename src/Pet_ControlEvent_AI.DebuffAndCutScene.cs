/*
 * Applies a pet's stat debuffs to an enemy, mirrors them to other Photon clients, and plays the
 * pet's skill cutscene before its skill hits. CheckDebuff lowers attack, defense, move speed and
 * attack speed on the enemy's EnemyInfo and EnemyControlEvent, stores each amount and duration in
 * this pet's petEquippedIndex slot, and sends buffered RPCs through the PhotonView on the enemy's
 * parent. PetCutScene takes the cutscene object from a pool or instantiates it, moves the camera,
 * and waits in PetCutSceneIgnoreTimeScale until the cutscene's first child goes inactive. It then
 * starts SetAttack hit sequences and the Skill animation, and restores the camera after
 * cutsceneDelay. SetAttack waits out a frame list and spawns one bullet per hit, locally and by
 * RPC.
 */
using System;
using UnityEngine;
using Spine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public partial class Pet_ControlEvent_AI : MonoBehaviour
{
    /// <summary>
    /// Each of the four debuff fields is handled on its own, and a value of zero skips that debuff.
    /// For attack and defense, a value up to 1 is a fraction of the current stat and a larger value
    /// is a flat amount. For example, 0.2 on a tempBaseEnemyAttack of 150 subtracts RoundToInt(30)
    /// = 30, leaving 120, while 25 subtracts exactly 25. Negative values also pass the &lt;= 1 test
    /// and take the fractional branch.
    /// </summary>
    public void CheckDebuff(GameObject monsterDebuffed)
    {
        if (PetSubtractAttackToEnemy != 0)
        {
            if (PetSubtractAttackToEnemy <= 1)
            {
                // The fraction is taken of the already-reduced current value, so debuffs from two
                // pets compound: 0.2 and then 0.2 on 100 gives 80 and then 64.
                monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack -= (int)Mathf.RoundToInt((PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack));
                monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack -= (int)Mathf.RoundToInt((PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack));
            }
            else
            {
                monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack -= (int)PetSubtractAttackToEnemy;
                monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack -= (int)PetSubtractAttackToEnemy;
            }
            // The amount and duration go into the slot for this pet's petEquippedIndex, so each
            // equipped pet writes only its own entry. The cast to int truncates a fractional
            // amount.
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemy[petEquippedIndex] = (int)PetSubtractAttackToEnemy;
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemyDuration[petEquippedIndex] = PetSubtractAttackToEnemyDuration;
            // OthersBuffered also delivers these calls to clients that join later. Each call
            // carries the resulting stat value, not the amount subtracted, and the per-pet arrays
            // are sent whole.
            if (PhotonNetwork.connected)
            {
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempBaseEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempMaxEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemy);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemyDuration);
            }
        }

        if (PetSubtractDefToEnemy != 0)
        {
            if (PetSubtractDefToEnemy <= 1)
            {
                monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF -= (int)Mathf.RoundToInt((PetSubtractDefToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF));
            }
            else
            {
                monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF -= (int)PetSubtractDefToEnemy;
            }
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy[petEquippedIndex] = (int)PetSubtractDefToEnemy;
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration[petEquippedIndex] = PetSubtractDefToEnemyDuration;
            if (PhotonNetwork.connected)
            {
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempEnemyDEF", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractDefToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractDefToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration);
            }
        }

        if (PetSubtractMovementSpeedToEnemy != 0)
        {
            // Movement speed has no flat branch and is always scaled as a fraction. For example,
            // 0.3 on a speed of 5 leaves 3.5. The move-animation timescale is cut by the same
            // proportion, and a value of 1 brings both to zero.
            monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed -= (PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed);
            monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale -= (PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale);
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemy[petEquippedIndex] = PetSubtractMovementSpeedToEnemy;
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemyDuration[petEquippedIndex] = PetSubtractMovementSpeedToEnemyDuration;
            if (PhotonNetwork.connected)
            {
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeed", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeedTimescale", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractMovementSpeedToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemy);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractMovementSpeedToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemyDuration);
            }
        }

        if (PetSubtractAttackSpeedToEnemy != 0)
        {
            // Only the attack animation timescale is reduced, again as a fraction of its current
            // value.
            monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale -= (PetSubtractAttackSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale);
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy[petEquippedIndex] = PetSubtractAttackSpeedToEnemy;
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration[petEquippedIndex] = PetSubtractAttackSpeedToEnemyDuration;
            if (PhotonNetwork.connected)
            {
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyAttackSpeedTimescale", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackSpeedToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackSpeedToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration);
            }
        }
    }

    /// <summary>
    /// destination and isParent are passed through to SetAttack, where isParent selects whether
    /// destination itself or its parent holds the PhotonView used in the bullet RPC. The hit
    /// sequences start only after the cutscene child has gone inactive.
    /// </summary>
    private IEnumerator PetCutScene(GameObject destination, bool isParent)
    {
        GeneratorParent.forestGenerator.isPetDoingSkill = true;

        if (cutSceneAnimation == null)
        {
            // Find returns null when no pooled object carries OriginalName, and the condition is
            // then false. A matched object is removed from the pool so it cannot be handed out
            // twice.
            if (EnemySpawn.enemySpawn.PetCutscenePool.Count > 0 && EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName)))
            {
                cutSceneAnimation = EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName));
                cutSceneAnimation.gameObject.SetActive(true);
                EnemySpawn.enemySpawn.PetCutscenePool.Remove(EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName)));
            }
            else
            {
                // On a pool miss, a fresh copy is instantiated from the prefab named OriginalName
                // + "CutScene" in the animation prefab bundle.
                cutSceneAnimation = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, OriginalName + "CutScene"));
            }
            // Renaming the object to OriginalName lets a later name lookup in the pool match it.
            cutSceneAnimation.name = OriginalName;
        }
        else
        {
            // On reuse, both the root and its first child are reactivated, because the wait loop
            // checks whether that child is active in the hierarchy.
            cutSceneAnimation.SetActive(true);
            cutSceneAnimation.transform.GetChild(0).gameObject.SetActive(true);
        }

        // Re-initialising the skeleton and setting "animation" on track 0 without looping restarts
        // the cutscene from its first frame on every use.
        cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().Initialize(false);
        cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);


        PlaySFX("CutSceneSFX");
        CameraShake.cameraShake.cameraShakeAnim.Stop();
        StartCoroutine(GeneratorParent.forestGenerator.DestroyObj(cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>(), cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName, cutsceneDelay, false));

        // Parenting with worldPositionStays false and zeroing both offsets makes the rect's edges
        // coincide with its anchors inside the cutscene canvas.
        cutSceneAnimation.GetComponent<RectTransform>().SetParent(GeneratorParent.forestGenerator.petCutSceneCanvas.transform, false);
        cutSceneAnimation.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        cutSceneAnimation.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        cutSceneAnimation.GetComponent<RectTransform>().localPosition = Vector3.zero;
        Camera.main.orthographicSize = 4.5f;
        Camera.main.transform.localPosition = new Vector3(0, 3.5f, Camera.main.transform.localPosition.z);
        // The camera parent's position is saved before it is moved so that it can be restored
        // after the skill delay.
        PlayerControllerParent.GetController().cameraParentOrigPos = PlayerControllerParent.GetController().cameraParent.transform.position;

        // When the pet's skeleton is flipped, the cutscene is mirrored on x and the camera is
        // placed 4 units to the right of the pet; otherwise it sits 4 units to the left. The y
        // position is fixed at -3.2 in both cases.
        if (pet.skeleton.FlipX)
        {
            cutSceneAnimation.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
            PlayerControllerParent.GetController().cameraParent.transform.position = new Vector3(transform.position.x + 4, -3.2f,
                PlayerControllerParent.GetController().cameraParent.transform.position.z);
        }
        else
        {
            cutSceneAnimation.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            PlayerControllerParent.GetController().cameraParent.transform.position = new Vector3(transform.position.x - 4, -3.2f,
                PlayerControllerParent.GetController().cameraParent.transform.position.z);
        }

        // Making the cutscene the first child of the canvas is what PetCutSceneIgnoreTimeScale
        // inspects through GetChild(0).
        cutSceneAnimation.transform.SetSiblingIndex(0);
        // Yielding on the started coroutine suspends this method until the wait loop ends.
        yield return StartCoroutine(PetCutSceneIgnoreTimeScale());
        // The pet's sorting order stays raised at 2 during the skill and is reset to 0 after the
        // delay.
        GetComponent<MeshRenderer>().sortingOrder = 2;
        if (totalNumberSkill > 0)
        {
            // In follow mode, buffs can go to the pet itself, to every other living equipped pet
            // and to the player, and a debuff to the target unless it is the player, each with its
            // own hit sequence, as in the non-cutscene path in PetAttack.
            if (isBulletSkillFollowPosition)
            {
                if (skillBuffIncludeItself)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, gameObject, true));
                }

                if (skillBuffIncludeCompanion)
                {
                    for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; i++)
                    {
                        if (GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0 &&
                            GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex)
                            StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, GeneratorParent.forestGenerator.petForestEquipped[i], true));
                    }
                }
                if (skillBuffIncludePlayer)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, PlayerControllerParent.GetController().player.transform.parent.gameObject, true));
                }
                if (skillDebuff && destination != PlayerControllerParent.GetController().player.transform.parent.gameObject)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent));
                }
            }
            else if (!isSkillBaseOnDistance)
            {
                // Without follow mode or distance mode, a single hit sequence runs at the
                // destination.
                StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent));
            }
            else
            {
                // In distance mode, the target x lies petSkillDistance from the pet toward the
                // destination. For example, a pet at x = 10 with the destination at x = 4 and a
                // distance of 3 gives 7.
                if (transform.position.x > destination.transform.position.x)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent, transform.position.x - petSkillDistance));
                }
                else
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent, transform.position.x + petSkillDistance));
                }
            }
            // The collider is disabled only for this pet, and only after its hit sequences have
            // been started.
            if (OriginalName.Equals("FireSerpent")) GetComponent<CapsuleCollider>().enabled = false;
        }

        pet.state.SetAnimation(0, "Skill", false);
        // Both sound names are tried, covering either naming of the skill clip.
        PlaySFX(OriginalName + "_Skill");
        PlaySFX(OriginalName + "Skill");
        pet.state.TimeScale = 1f;
        if (PhotonNetwork.connected)
        {
            // This RPC uses Others rather than OthersBuffered, so clients joining later do not
            // replay the animation.
            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);
        }
        StartCoroutine(CompleteAnim("Skill", 1f));


        // The delay counts from the end of the cutscene wait, not from the start of the method.
        // The 0.05 is shaved off cutsceneDelay before the camera is restored.
        yield return new WaitForSeconds(cutsceneDelay - 0.05f);
        GetComponent<MeshRenderer>().sortingOrder = 0;
        Camera.main.orthographicSize = 7.5f;
        PlayerControllerParent.GetController().cameraParent.transform.position = PlayerControllerParent.GetController().cameraParentOrigPos;

        FindAllCharacter(1);
    }

    /// <summary>
    /// The loop polls once per frame with yield null rather than a timed wait. It ends when the
    /// canvas has no children or the first child's first child is inactive, and a first child
    /// without children would make GetChild throw.
    /// </summary>
    private IEnumerator PetCutSceneIgnoreTimeScale()
    {
        while (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0 &&
            GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy)
        {
            yield return null;
        }
    }

    /// <summary>
    /// After frameAtk seconds, the pet is placed petAttack1Distance away from the destination on
    /// the side given by the destination's flip state, and it takes that same flip state. Its z is
    /// set to 6.9.
    /// </summary>
    private IEnumerator SetLastHitForSkill(float frameAtk, GameObject destination)
    {
        yield return new WaitForSeconds(frameAtk);
        if (destination.GetComponent<SkeletonAnimation>().skeleton.FlipX)
        {
            transform.position = new Vector3(destination.transform.position.x - petAttack1Distance, transform.position.y, 6.9f);
            pet.skeleton.FlipX = true;
        }
        else
        {
            transform.position = new Vector3(destination.transform.position.x + petAttack1Distance, transform.position.y, 6.9f);
            pet.skeleton.FlipX = false;
        }
    }

    /// <summary>
    /// counter runs from 1 to totNumAttack and reads frameAtk[counter - 1], so the list must have
    /// an entry for every hit. The waits are sequential: frames [0.2, 0.3] put the hits at 0.2 s
    /// and 0.5 s.
    /// </summary>
    private IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk, GameObject destination, bool isParent, float baseOnDistance = 0)
    {
        for (int counter = 1; counter <= totNumAttack; counter++)
        {
            if (!controllerScreen.IsDying)
            {
                // While the pet's timeScale is 0, decrementing the counter and yielding one frame
                // keeps paused frames from using up hits.
                if (pet.timeScale == 0)
                {
                    counter--;
                    yield return null;
                    continue;
                }

                // Normal attacks scale their wait by attack speed, so 0.4 at a timescale of 2
                // becomes 0.2. Skill waits are not scaled.
                if (!attackAnim.Contains("Skill")) yield return new WaitForSeconds(frameAtk[counter - 1] * (1f / petAttackSpeedTimeScale));
                else yield return new WaitForSeconds(frameAtk[counter - 1]);

                if (OriginalName.Equals("Slugoom"))
                {
                    // This pet moves to the destination's x on each hit instead of spawning a
                    // bullet.
                    transform.position = new Vector3(destination.transform.position.x, transform.position.y, 6.9f);
                    continue;
                }
                else
                {
                    InstantiateBullet(attackAnim, destination, counter, baseOnDistance);
                    if (PhotonNetwork.connected)
                    {
                        // When isParent is false, the view ID is read from the destination's
                        // parent, and the bool sent with it tells receivers which of the two was
                        // used.
                        if (!isParent) GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim, destination.transform.parent.GetComponent<PhotonView>().viewID, counter, false, baseOnDistance, GetComponent<PhotonView>().viewID);
                        else GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim, destination.GetComponent<PhotonView>().viewID, counter, true, baseOnDistance, GetComponent<PhotonView>().viewID);
                    }
                }
            }
            else
            {
                // The sequence stops at the first check made while the controller reports dying,
                // and no further hits are spawned.
                break;
            }
        }
    }
}
