/*
 * Spawns and configures pet projectiles, applies incoming damage to pets, and drives their hit,
 * dying and exit animations through to cleanup. InstantiateBullet takes a bullet from the shared
 * pool in EnemySpawn, or builds one from the asset bundle, then fills in its EnemyBullet fields
 * from this pet's distances, flags and facing. PetTakeDamage lowers HP, shows damage text and hit
 * effects, and then plays a hit animation or calls PetDyingAnim. When Photon is connected, each
 * visible step is mirrored to other clients by RPC. Every animation started here is paired with
 * CompleteAnim, which waits for that animation's length and then resets behaviour state, sorting
 * order and the shared flags on GeneratorParent.forestGenerator, or returns the pet to the
 * animation pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class Pet_ControlEvent_AI : MonoBehaviour
{
    /// <summary>
    /// Fires up to two bullets for one attack step. The first bullet depends on the skill-1 flags.
    /// The second fires only for skill animations on pets with skill 2. counter picks a numbered
    /// animation variant, and baseOnDistance feeds the spacing of skill bullets that are placed by
    /// distance.
    /// </summary>
    public void InstantiateBullet(string attackAnim, GameObject destination, int counter, float baseOnDistance = 0)
    {
        // Builds the bullet key by dropping the first two and last seven characters of the
        // GameObject name, then stripping digits, hyphens and whitespace. Names shorter than nine
        // characters make Substring throw.
        var outputName1 = Regex.Replace((name.Substring(2, name.Length - 9)), "[\\d-]", string.Empty);
        outputName1 = Regex.Replace(outputName1, @"\s", string.Empty);
        
        // When disRegardSkill1 is set, skill animations never produce this bullet, but attacks
        // still do. Otherwise the bullet needs hasSkill1.
        if ((hasSkill1 && !disRegardSkill1) || (disRegardSkill1 && !attackAnim.Contains("Skill")))
        {
            GameObject fromPetBullet;
            // Pooled bullets are matched by their name minus its last seven characters, compared
            // with key plus "BulletForest". The Find result is tested through UnityEngine.Object's
            // implicit bool, so a missing match counts as false.
            if (EnemySpawn.enemySpawn.petBulletPool.Count > 0 && EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(outputName1 + "BulletForest")))
            {
                fromPetBullet = EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(outputName1 + "BulletForest"));
                fromPetBullet.gameObject.SetActive(true);
                // The reused bullet is removed from the pool so a second caller cannot take the
                // same object while it is active.
                EnemySpawn.enemySpawn.petBulletPool.Remove(EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(outputName1 + "BulletForest")));
            }
            else
            {
                // With no pooled match, a fresh instance is created from the asset bundle prefab
                // named key plus "BulletForest", at the pet's position.
                fromPetBullet = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.studio-host.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, outputName1 + "BulletForest"), gameObject.transform.position, Quaternion.identity);
            }

            fromPetBullet.GetComponent<EnemyBullet>().PetDamageName = outputName1;
            fromPetBullet.tag = tag;
            fromPetBullet.GetComponent<PetDamage>().ParentCompanion = gameObject;
            fromPetBullet.GetComponent<EnemyBullet>().isFromPet = true;
            // The bullet is parented to the pet and placed at local origin with a small z offset.
            // Moving the pet later, as the FireSerpent branch does, therefore carries the bullet
            // with it.
            fromPetBullet.transform.parent = transform;
            fromPetBullet.transform.localScale = Vector3.one;
            fromPetBullet.transform.localPosition = new Vector3(0, 0, -0.1f);
            // Pooled bullets keep their last settings, so the skill flags and duration are cleared
            // before each branch sets only what it needs.
            fromPetBullet.GetComponent<EnemyBullet>().hasSkill1 = false;
            fromPetBullet.GetComponent<EnemyBullet>().hasSkill2 = false;
            fromPetBullet.GetComponent<EnemyBullet>().baseOnDurationValue = 0;
            
            if (attackAnim.Contains("Attack1"))
            {
                fromPetBullet.GetComponent<SkeletonAnimation>().loop = false;
                // The plain animation name is used for the first step or when variants are off.
                // Otherwise the counter is appended, e.g. "Attack1" with counter 2 becomes
                // "Attack12".
                if (counter == 1 || !attack1Different)
                {
                    fromPetBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    fromPetBullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    fromPetBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    fromPetBullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                // The sign of the distance follows the pet's facing, with an extra 3 units for
                // this bullet. For example, petAttack1Distance 5 gives 8 when flipped and -8 when
                // not.
                if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    fromPetBullet.GetComponent<EnemyBullet>().distance = (petAttack1Distance + 3);
                else
                    fromPetBullet.GetComponent<EnemyBullet>().distance = -(petAttack1Distance + 3);

                // One named pet gets a fixed slower bullet speed of 0.5 for normal attacks.
                if (outputName1.Equals("Hilera"))
                    fromPetBullet.GetComponent<EnemyBullet>().bulletSpeed = 0.5f;
            }
            else if (attackAnim.Contains("Attack2"))
            {
                fromPetBullet.GetComponent<SkeletonAnimation>().loop = false;
                if (counter == 1 || !attack2Different)
                {
                    fromPetBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    fromPetBullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    fromPetBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    fromPetBullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    fromPetBullet.GetComponent<EnemyBullet>().distance = (petAttack2Distance + 3);
                else
                    fromPetBullet.GetComponent<EnemyBullet>().distance = -petAttack2Distance - 3;

                if (outputName1.Equals("Hilera"))
                    fromPetBullet.GetComponent<EnemyBullet>().bulletSpeed = 0.5f;
            }
            else if (attackAnim.Contains("Skill"))
            {
                fromPetBullet.GetComponent<SkeletonAnimation>().loop = false;
                // Two named pets have looping skill bullets with a duration: a fixed 12 for one,
                // and the absorb-duration value for the other.
                if (outputName1.Equals("Hillary") )
                {
                    fromPetBullet.GetComponent<SkeletonAnimation>().loop = true;
                    fromPetBullet.GetComponent<EnemyBullet>().baseOnDurationValue = 12;
                }
                else if (outputName1.Equals("Alexia") )
                {
                    fromPetBullet.GetComponent<SkeletonAnimation>().loop = true;
                    fromPetBullet.GetComponent<EnemyBullet>().baseOnDurationValue = PetAdditionalAbsorbDamageToPlayerDuration;
                }
                
                if (counter == 1 || !skillDifferent)
                {
                    fromPetBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    fromPetBullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    fromPetBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    fromPetBullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    fromPetBullet.GetComponent<EnemyBullet>().distance = petSkillDistance + 3;
                else
                    fromPetBullet.GetComponent<EnemyBullet>().distance = -(petSkillDistance + 3);

                fromPetBullet.GetComponent<EnemyBullet>().hasSkill1 = true;
                fromPetBullet.GetComponent<EnemyBullet>().isBulletSkillFollowPosition = isBulletSkillFollowPosition;
                // For FireSerpent, the pet itself jumps to the target's x at depth 6.9. Because
                // the bullet is already parented, it moves along.
                if (OriginalName.Equals("FireSerpent"))
                {
                    transform.position = new Vector3(destination.transform.position.x, transform.position.y, 6.9f);
                }
                else if (outputName1.Equals("Hilera"))
                {
                    fromPetBullet.GetComponent<EnemyBullet>().bulletSpeed = 0.2f;
                    // For this named pet, the skill bullet is slowed to 0.2 and CompleteAnimation
                    // is started at once with the name just assigned, so it must come after
                    // AnimationName is set.
                    fromPetBullet.GetComponent<EnemyBullet>().CompleteAnimation(fromPetBullet.GetComponent<SkeletonAnimation>().AnimationName);
                }
            }

            fromPetBullet.GetComponent<EnemyBullet>().enemy = gameObject;
            fromPetBullet.GetComponent<EnemyBullet>().characterEnemy = destination;
            fromPetBullet.GetComponent<EnemyBullet>().isSkillBaseOnDistance = isSkillBaseOnDistance;
            // Distance-based skills spread successive bullets one unit apart in the facing
            // direction. baseOnDistance 4 with counter 3 gives 6 when flipped and 2 when not.
            if (isSkillBaseOnDistance)
            {
                if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    fromPetBullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance + (counter -1);
                else
                    fromPetBullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance - (counter -1);
            }
            // CheckDirectAttack runs only after enemy, target and distance fields are filled in.
            fromPetBullet.GetComponent<EnemyBullet>().CheckDirectAttack();
            if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                fromPetBullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            else
                fromPetBullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
            fromPetBullet.GetComponent<EnemyBullet>().origPosition = transform.position.x;
            // canMove is switched on last, once position, facing and origin have all been set.
            fromPetBullet.GetComponent<EnemyBullet>().canMove = true;
        }

        // A second skill bullet fires only for pets with skill 2. As for the first bullet, its
        // name key has whitespace removed.
        if (hasSkill2 && attackAnim.Contains("Skill"))
        {
            string outputName2 = Regex.Replace(name.Substring(2, name.Length - 9),"[\\d-]",string.Empty);
            outputName2 = Regex.Replace(outputName2, @"\s", string.Empty);
            GameObject secondBullet;
            if ((EnemySpawn.enemySpawn.petBulletPool.Count > 0) && EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0,x.name.Length - 7).Equals(outputName2 + "BulletForest")))
            {
                secondBullet = EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0,x.name.Length - 7).Equals(outputName2 + "BulletForest"));
                secondBullet.gameObject.SetActive(true);
                EnemySpawn.enemySpawn.petBulletPool.Remove(EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0,x.name.Length - 7).Equals(outputName2 + "BulletForest")));
            }
            else
            {
                secondBullet = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.studio-host.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, outputName2 + "BulletForest"), gameObject.transform.position, Quaternion.identity);
            }

            secondBullet.GetComponent<EnemyBullet>().PetDamageName = outputName2;
            secondBullet.tag = tag;
            secondBullet.GetComponent<PetDamage>().ParentCompanion = gameObject;
            secondBullet.GetComponent<EnemyBullet>().isFromPet = true;
            secondBullet.transform.parent = transform;
            secondBullet.transform.localScale = Vector3.one;
            secondBullet.transform.localPosition = new Vector3(0,0,-0.1f);
            secondBullet.GetComponent<EnemyBullet>().hasSkill1 = false;
            secondBullet.GetComponent<EnemyBullet>().hasSkill2 = false;
            secondBullet.GetComponent<EnemyBullet>().baseOnDurationValue = 0;

            if (attackAnim.Contains("Attack1"))
            {
                secondBullet.GetComponent<SkeletonAnimation>().loop = false;
                if (counter == 1 || !attack1Different)
                {
                    secondBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    secondBullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    secondBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    secondBullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                // Unlike the first bullet, the second bullet uses the raw distances without the
                // extra 3 units.
                if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    secondBullet.GetComponent<EnemyBullet>().distance = petAttack1Distance;
                else
                    secondBullet.GetComponent<EnemyBullet>().distance = -petAttack1Distance;

            }
            else if (attackAnim.Contains("Attack2"))
            {
                secondBullet.GetComponent<SkeletonAnimation>().loop = false;
                if (counter == 1 || !attack2Different)
                {
                    secondBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    secondBullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    secondBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    secondBullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    secondBullet.GetComponent<EnemyBullet>().distance = petAttack2Distance;
                else
                    secondBullet.GetComponent<EnemyBullet>().distance = -petAttack2Distance;

            }
            else if (attackAnim.Contains("Skill"))
            {
                secondBullet.GetComponent<SkeletonAnimation>().loop = false;
                 if (outputName2.Equals("Hillary"))
                {
                    secondBullet.GetComponent<SkeletonAnimation>().loop = true;
                    secondBullet.GetComponent<EnemyBullet>().baseOnDurationValue = 12;
                }
                 else if (outputName2.Equals("Alexia"))
                 {
                     secondBullet.GetComponent<SkeletonAnimation>().loop = true;
                    secondBullet.GetComponent<EnemyBullet>().baseOnDurationValue = PetAdditionalAbsorbDamageToPlayerDuration;
                 }
                 
                // The second skill bullet defaults to the "2" variant, so "Skill" becomes
                // "Skill2". With variants on, counter 2 also yields "Skill2".
                if (counter == 1 || !skillDifferent)
                {
                    secondBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + 2;
                    secondBullet.GetComponent<EnemyBullet>().attackName = attackAnim + 2;
                }
                else
                {
                    secondBullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    secondBullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    secondBullet.GetComponent<EnemyBullet>().distance = petSkillDistance;
                else
                    secondBullet.GetComponent<EnemyBullet>().distance = -petSkillDistance;

                secondBullet.GetComponent<EnemyBullet>().hasSkill2 = true;
                secondBullet.GetComponent<EnemyBullet>().isBulletSkillFollowPosition = isBulletSkillFollowPosition;
            }

            secondBullet.GetComponent<EnemyBullet>().enemy = gameObject;
            secondBullet.GetComponent<EnemyBullet>().characterEnemy = destination;
            secondBullet.GetComponent<EnemyBullet>().isSkillBaseOnDistance = isSkillBaseOnDistance;
            if (isSkillBaseOnDistance)
            {
                // The second bullet takes baseOnDistance unchanged, without the per-counter spread
                // applied to the first.
                secondBullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance;
            }

            secondBullet.GetComponent<EnemyBullet>().CheckDirectAttack();
            if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                secondBullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            else
                secondBullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
            secondBullet.GetComponent<EnemyBullet>().origPosition = transform.position.x;
            secondBullet.GetComponent<EnemyBullet>().canMove = true;
        }
    }

    /// <summary>
    /// Plays SkillEnd, but the wait that follows is timed on DoneAnim's length, not on SkillEnd's.
    /// </summary>
    public void CompleteAnimCallDelay(string DoneAnim)
    {
        pet.state.SetAnimation(0, "SkillEnd", false);
        pet.state.TimeScale = 1f;
        if(PhotonNetwork.connected)
            GetComponent<PhotonView>().RPC("PetAnim",PhotonTargets.Others,false,"SkillEnd",GetComponent<PhotonView>().viewID);
        StartCoroutine(CompleteAnim(DoneAnim));       
    }

    /// <summary>
    /// Runs after every animation started in this class. It waits out DoneAnim, then resets state
    /// by animation prefix. DoneAnim must be at least three characters long, or Substring throws.
    /// </summary>
    private IEnumerator CompleteAnim(string DoneAnim, float divisor = 1f)
    {
        yield return StartCoroutine(CompleteAnimTimeScale(DoneAnim, divisor));
        // Sorting order goes back to 1 in one scene and to 0 everywhere else, undoing any raised
        // order used during the animation.
        if (GameInformation.SceneName == "Guild Wars2")
        {
            if (GetComponent<MeshRenderer>().sortingOrder != 1)
                GetComponent<MeshRenderer>().sortingOrder = 1;
        }
        else
        {
            if (GetComponent<MeshRenderer>().sortingOrder != 0)
                GetComponent<MeshRenderer>().sortingOrder = 0;
        }
            
        isRandomStandby = false;
        randomStandby = 0;
        // Any animation starting with "Ski" releases the shared petUseSkill flag so another pet
        // can use its skill.
        if (DoneAnim.Substring(0, 3).Equals("Ski"))
        {
            GeneratorParent.forestGenerator.petUseSkill = false;
        }

        randomAttack = 0;
        targetEnemy = null;

        // Hit, attack and skill endings return the pet to Clear. FireSerpent also gets back the
        // collider it lost during its skill.
        if (DoneAnim.Substring(0, 3).Equals("Hit") || DoneAnim.Substring(0, 3).Equals("Att") || DoneAnim.Substring(0, 3).Equals("Ski"))
        {
            if (this.OriginalName.Equals("FireSerpent"))
            {
                GetComponent<CapsuleCollider>().enabled = true;
            }

            petBehaviourEvent = PetBehaviourEvent.Clear;
        }
        else if (DoneAnim == "Dying" || DoneAnim == "Exit")
        {
            gameObject.SetActive(false);
            EnemySpawn.enemySpawn.PetAnimPool.Add(gameObject);
            if (isSummon)
            {
                petBehaviourEvent = PetBehaviourEvent.Clear;
            }
        }

        // Only the exact name "Skill" clears the doing-skill flag and all four per-pet skill kill
        // counters.
        if (DoneAnim == "Skill")
        {
            GeneratorParent.forestGenerator.isPetDoingSkill = false;
            GeneratorParent.forestGenerator.pet1Skillkill = 0;
            GeneratorParent.forestGenerator.pet2Skillkill = 0;
            GeneratorParent.forestGenerator.pet3Skillkill = 0;
            GeneratorParent.forestGenerator.pet4Skillkill = 0;
        }
    }

    /// <summary>
    /// Waits until the accumulated time exceeds the animation length divided by divisor. For
    /// example, a 1.2 s animation with divisor 2 ends after just over 0.6 s. Time only accumulates
    /// while pet.timeScale is non-zero, so a paused pet also pauses this wait.
    /// </summary>
    private IEnumerator CompleteAnimTimeScale(string DoneAnim, float divisor = 1)
    {
        float time = 0;
        while ((GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true)
                .FindAnimation(DoneAnim).duration / divisor) >= time)
        {
            if (pet.timeScale != 0)
                time += Time.deltaTime;
            yield return null;
        }
    }

    public void InstantiateDamageText(int totalEnemyDamage)
    {
        // In the first scene, text comes from the guild font pool with a fixed size 30. Forest
        // uses the memory pool below, and any other scene shows nothing.
        if (GameInformation.SceneName == "Guild Wars2")
        {
            GuildDamgaFontPool.Get.StartText(Color.white, spawnPointMonsterText.transform.position, 30, 0, totalEnemyDamage);
        }
        if (GameInformation.SceneName == "Forest")
        {
            // RemoveItem runs first to free finished entries. The loop then takes the first empty
            // slot in m_pCheckDamageText and drives the entry at the same index in m_arrTarget. If
            // no slot is empty, no text appears.
            MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();
            for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
            {
                if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
                {
                    MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] =
                    (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(
                        spawnPointMonsterText.transform.position, totalEnemyDamage));
                
                    MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamageCounter.color = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].critBackground.color;
                    MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamagePlayAnim(30, 0);
                    // Zero damage shows "Miss". PetTakeDamage raises damage to at least 1 before
                    // calling, so only other callers can produce it.
                    if (totalEnemyDamage == 0)
                    {
                        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamageCounter.text =
                            "Miss";
                    }
                    else
                    {
                        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamageCounter.text =
                            totalEnemyDamage.ToString();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Applies one hit from an enemy: checks for cutscene immunity, clamps damage, interrupts the
    /// pet if needed, lowers HP, shows feedback, then plays a hit animation or starts dying.
    /// </summary>
    public void PetTakeDamage(GameObject enemy, int totalEnemyDamage)
    {
        // Fighter, Tanker and Assassin types are never interrupted into the Hit state and play no
        // hit animation.
        bool battleHunter = petTypeName.Equals("Fighter") || petTypeName.Equals("Tanker") || petTypeName.Equals("Assassin");
        PlayerController player = PlayerControllerParent.GetController() as PlayerController;
     // A premium companion whose cutscene is showing, found as the first child of the cutscene
     // canvas with a matching name, ignores all damage.
     if (premiumCompanion == true && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0 &&
         GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).name.Equals(OriginalName))
     {
         return;
     }
     
        // Damage of 1 or less, including zero and negatives, becomes 1, so every accepted hit
        // costs HP.
        if (totalEnemyDamage <= 1)
        {
            totalEnemyDamage = 1;
        }

        // Pets in a skill animation are not interrupted. Summoned pets are interrupted only while
        // summonTime is still positive.
        if (!pet.AnimationName.Contains("Skill"))
        {
            if (isSummon == false)
            {
                if (battleHunter == false)
                {
                    petBehaviourEvent = PetBehaviourEvent.Hit;
                    // StopAllCoroutines cancels this pet's pending CompleteAnim and similar waits.
                    // It runs before the hit-effect coroutines below start, so those are not
                    // cancelled.
                    StopAllCoroutines();
                }
            }
            else if (summonTime > 0 && battleHunter == false)
            {
                petBehaviourEvent = PetBehaviourEvent.Hit;
                StopAllCoroutines();
            }
        }
        GetComponent<Pet_Info>().tempPetHp -= totalEnemyDamage;

        // Any damage resets the shared no-damage counter to zero.
        GeneratorParent.forestGenerator.isPetNoTakenDamage = 0;

        InstantiateDamageText(totalEnemyDamage);
        if(PhotonNetwork.connected)
            GetComponent<PhotonView>().RPC("InstantiateDamageText",PhotonTargets.Others,totalEnemyDamage,GetComponent<PhotonView>().viewID);
        // The integer form of Random.Range excludes its upper bound, so this picks effect 1 or 2.
        int randHitEffect = Random.Range(1, 3);
        StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(enemy, gameObject, "Hit Effect " + randHitEffect, hitEffect.gameObject));
        StartCoroutine(HitEffectsDelay(randHitEffect));
        if(PhotonNetwork.connected)
            GetComponent<PhotonView>().RPC("HitEffectsDelay",PhotonTargets.Others,randHitEffect,GetComponent<PhotonView>().viewID);
        if (GetComponent<Pet_Info>().tempPetHp <= 0)
        {
            // If the pet dies while randomAttack is 3, the shared skill flag is released here,
            // because the skill's CompleteAnim was cancelled above.
            if (randomAttack == 3)
                GeneratorParent.forestGenerator.petUseSkill = false;
            ChangeForegroundHp(0,true);
            if(PhotonNetwork.connected)
                GetComponent<PhotonView>().RPC("ChangeForegroundHp",PhotonTargets.Others,0f,true,GetComponent<PhotonView>().viewID);
            PetDyingAnim();
        }
        else
        {
            int rand;
            if (!pet.AnimationName.Contains("Skill"))
            {
                // rand is 0 or 1 and chooses Hit1 or Hit2. Battle hunters still trigger the player
                // battle coroutine and the damage sound.
                rand = Random.Range(0, 2);
                if (battleHunter == false)
                {
                    if (rand == 0)
                    {
                        pet.state.SetAnimation(0, "Hit1", false);
                        pet.state.TimeScale = 1f;
                        if(PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim",PhotonTargets.Others,false,"Hit1",GetComponent<PhotonView>().viewID);
                        StartCoroutine(CompleteAnim("Hit1"));
                    }
                    else
                    {
                        pet.state.SetAnimation(0, "Hit2", false);
                        pet.state.TimeScale = 1f;
                        if(PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("PetAnim",PhotonTargets.Others,false,"Hit2",GetComponent<PhotonView>().viewID);
                        StartCoroutine(CompleteAnim("Hit2"));
                    }
                }

                this.StartCoroutine(PlayerControlEvent.playerControlEvent.OnBattlingPlayer());
                this.PlaySFX(this.OriginalName + "_Damage");
            }
            // The ratio of current to original HP drives the bar fill, the remote bars and the
            // slider.
            double petHpArea = (GetComponent<Pet_Info>().tempPetHp / GetComponent<Pet_Info>().origPetHp);
            ChangeForegroundHp((float)petHpArea,true);
            if(PhotonNetwork.connected)
                GetComponent<PhotonView>().RPC("ChangeForegroundHp",PhotonTargets.Others,(float)petHpArea,true,GetComponent<PhotonView>().viewID);
            StartCoroutine(GetComponent<Pet_Info>().SliderHpOff((float)petHpArea));
        }
    }

    /// <summary>
    /// The fill is written only when active is true. Passing false hides the bar's parent and
    /// leaves the last fill in place.
    /// </summary>
    public void ChangeForegroundHp(float fillAmount,bool active)
    {
        if (active)
            thisForegroundHP.fillAmount = fillAmount;
        thisPetInfo.foregroundHp.transform.parent.gameObject.SetActive(active);
    }

    /// <summary>
    /// Sends damage back to the attacker. Forest attackers are enemies with EnemyInfo. Otherwise
    /// the attacker is another pet with a Pet_ControlEvent component.
    /// </summary>
    public void DamageReflect(GameObject enemy, int totalEnemyDamage, bool Forest = true)
    {
        float randomChance = UnityEngine.Random.Range(0.01f, 1.0f);

        // The roll is uniform between 0.01 and 1.0, so reflection happens about 86% of the time:
        // 0.85 out of a 0.99 span.
        if (randomChance > 0.15f)
        {
            // Reflected damage is the reflection bonus plus incoming damage minus rounded total
            // defence. For example, bonus 5, damage 40, petDef 10 and Defence 2.4 give 5 + (40 -
            // 12) = 33.
            int realDamage = Mathf.RoundToInt(GetComponent<Pet_Info>().DamageReflection + (totalEnemyDamage - Mathf.RoundToInt(GetComponent<Pet_Info>().petDef + GetComponent<Pet_Info>().Defence)));

            if (Forest == true)
            {
                enemy.GetComponent<EnemyInfo>().EnemyTakeDamage(realDamage, 1);
                enemy.GetComponent<EnemyInfo>().InstantiateDamageText(realDamage, "ReturnDamage");
            }
            else
            {
                enemy.GetComponent<Pet_ControlEvent>().PetTakeDamage(enemy, realDamage);
                enemy.GetComponent<Pet_ControlEvent>().InstantiateDamageText(realDamage);
            }

        }
    }

    /// <summary>
    /// Starts the death sequence: hides the slider, disables the collider so it cannot be hit
    /// again, and removes the pet from the equipped list so FindAllCharacter and other users of
    /// that list skip it. CompleteAnim("Dying") later deactivates and pools the pet.
    /// </summary>
    public void PetDyingAnim()
    {
        StartCoroutine(GetComponent<Pet_Info>().SliderHpOff(0f));
        GetComponent<CapsuleCollider>().enabled = false;

        petBehaviourEvent = PetBehaviourEvent.Dying;

        GeneratorParent.forestGenerator.petForestEquipped.Remove(gameObject);

        pet.state.SetAnimation(0, "Dying", false);
        pet.state.TimeScale = 1f;
        if(PhotonNetwork.connected)
            GetComponent<PhotonView>().RPC("PetAnim",PhotonTargets.Others,false,"Dying",GetComponent<PhotonView>().viewID);
        StartCoroutine(CompleteAnim("Dying"));
        this.PlaySFX(this.OriginalName + "_Die");
    }

    /// <summary>
    /// Same sequence as PetDyingAnim but with the Exit animation and no death sound. It also sets
    /// the Dying state, and CompleteAnim pools the pet in the same way.
    /// </summary>
    public void PetExitAnim()
    {
        StartCoroutine(GetComponent<Pet_Info>().SliderHpOff(0f));
        GetComponent<CapsuleCollider>().enabled = false;

        petBehaviourEvent = PetBehaviourEvent.Dying;

        GeneratorParent.forestGenerator.petForestEquipped.Remove(gameObject);

        pet.state.SetAnimation(0, "Exit", false);
        pet.state.TimeScale = 1f;
        if(PhotonNetwork.connected)
            GetComponent<PhotonView>().RPC("PetAnim",PhotonTargets.Others,false,"Exit",GetComponent<PhotonView>().viewID);
        StartCoroutine(CompleteAnim("Exit"));        
    }

    /// <summary>
    /// Waits one frame so it runs after the current frame's other updates, then re-enables the
    /// effect object if it was hidden.
    /// </summary>
    public IEnumerator HitEffectsDelay(int randHitEffect)
    {
        yield return null;

        if (hitEffect.gameObject.activeInHierarchy == false)
        {
            hitEffect.gameObject.SetActive(true);
            hitEffect.enabled = true;
            hitEffect.GetComponent<MeshRenderer>().enabled = true;
        }

        // Assigning "Empty" first means the next assignment is always a change of name, even when
        // the same effect number played last time.
        hitEffect.AnimationName = "Empty";
        hitEffect.loop = false;
        hitEffect.AnimationName = "Hit Effect " + randHitEffect;
    }

    /// <summary>
    /// Sets one animation timeScale on every enemy's first child skeleton, every equipped pet and
    /// the player. The default of 0 stops them all from advancing, and any other value resumes them
    /// at that speed.
    /// </summary>
    public void FindAllCharacter(int value = 0)
    {
        var enemyPool = EnemyPool;
        foreach (var enemy in enemyPool)
        {
            enemy.transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = value;
        }

        foreach (var pet in GeneratorParent.forestGenerator.petForestEquipped)
        {
            pet.GetComponent<SkeletonAnimation>().timeScale = value;
        }

        PlayerControllerParent.GetController().player.timeScale = value;
    }
    
    
    /// <summary>
    /// Sets isTreantWillMove after a fixed delay of about 1.53 seconds once started.
    /// </summary>
    IEnumerator TreantSkill()
    {
        yield return new WaitForSeconds(1.533333f);
        isTreantWillMove = true;
    }
}
