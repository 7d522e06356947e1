/*
 * Spawns the projectiles that a pet fires, applies and shows the damage a pet takes, and runs the
 * bookkeeping that follows each finished animation. InstantiateBullet builds one or two bullets
 * from an asset-bundle prefab, keyed by a name sliced out of the GameObject's name, and sets their
 * animation, facing, travel distance and target from the pet's own state. PetTakeDamage lowers
 * Pet_Info hit points, shows damage text and a hit effect, and then plays a Hit animation or calls
 * PetDyingAnim. Each of these starts CompleteAnim, which waits out the animation's length before
 * it resets flags shared through ArenaGenerator.arenaGenerator. Most visible changes are repeated
 * on other clients through Photon RPCs while connected. FindEnemyForFighter picks the nearest
 * live, visible opponent from EnemyPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class Pet_ControlEvent_Arena : MonoBehaviour
{
    /// <summary>
    /// counter picks a numbered animation variant when the matching *Different flag is set, and
    /// also shifts baseOnDistanceValue. baseOnDistance only matters when isSkillBaseOnDistance is
    /// true. With hasSkill2 and a Skill animation, one call can spawn two bullets.
    /// </summary>
    public void InstantiateBullet(string attackAnim, GameObject destination, int counter, float baseOnDistance = 0)
    {
        // The arena clone is renamed and flagged as a summon so that the slicing below gives its
        // prefab key. Traced: "GdHuay Chivo(Clone)" has 19 characters, so Substring(2, 10) gives
        // "Huay Chivo", and removing whitespace gives "HuayChivo".
        if (name == "Huay ChivoArena(Clone)")
        {
            name = "GdHuay Chivo(Clone)";
            GetComponent<Pet_Info>().isSummon = true;
        }

        // The slice drops the first 2 characters and the last 7 ("(Clone)" is 7 long), so 9
        // characters in all. The name must be at least 9 characters long, or Substring throws.
        // Digits and hyphens are then removed, so numbered copies share one prefab key.
        string StripPetName = Regex.Replace(name.Substring(2, name.Length - 9), @"[\d-]", string.Empty);
        StripPetName = Regex.Replace(StripPetName, @"\s", string.Empty);

        // && binds tighter than ||. A primary bullet is made when hasSkill1 is set and not
        // disregarded, or when skill 1 is disregarded and the animation is not a Skill.
        if (hasSkill1 && !disRegardSkill1 || disRegardSkill1 && !attackAnim.Contains("Skill") )
        {
            GameObject BulletClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, StripPetName + "BulletForest"), gameObject.transform.position, Quaternion.identity);
            // This component is added here so that PhotonView_Arena.Get can find it when the
            // bullet is registered at the end of this block.
            BulletClone.AddComponent<PhotonView_Arena>();
            // The bullet is parented to the pet, so the local position set below is relative to
            // the pet and the bullet moves with it.
            BulletClone.transform.parent = gameObject.transform;

            BulletClone.tag = tag;
            BulletClone.GetComponent<EnemyBullet>().PetDamageName = StripPetName;
            BulletClone.GetComponent<PetDamage>().ParentCompanion = gameObject;
            BulletClone.GetComponent<EnemyBullet>().isFromPet = true;

            BulletClone.transform.localScale = Vector3.one;
            BulletClone.transform.localPosition = new Vector3(0, 0, -0.1f);
            // Both skill flags start cleared. Only the Skill branch sets hasSkill1, so attack
            // bullets never carry it.
            BulletClone.GetComponent<EnemyBullet>().hasSkill1 = false;
            BulletClone.GetComponent<EnemyBullet>().hasSkill2 = false;

            // Zero means no duration. Only the Hillary and Alexia skill bullets get a positive
            // value.
            BulletClone.GetComponent<EnemyBullet>().baseOnDurationValue = 0f;

            if (attackAnim.Contains("Attack1"))
            {
                BulletClone.GetComponent<SkeletonAnimation>().loop = false;

                // The first shot, or any shot when variants are off, plays attackAnim as given.
                // Otherwise the counter is appended: "Attack1" with counter 3 becomes "Attack13".
                if (counter == 1 || !attack1Different)
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                // The sign of the distance follows the pet's FlipX, and 3 is added to the range.
                // With petAttack1Distance 5 the distance is 8 when flipped and -8 when not.
                if (GetComponent<SkeletonAnimation>().skeleton.FlipX) { BulletClone.GetComponent<EnemyBullet>().distance = petAttack1Distance + 3; }
                else { BulletClone.GetComponent<EnemyBullet>().distance = -(petAttack1Distance + 3); }

                // Hilera's attack bullets get speed 0.5. Its skill bullet is set to 0.2 further
                // down.
                if (StripPetName.Equals("Hilera"))
                {
                    BulletClone.GetComponent<EnemyBullet>().bulletSpeed = 0.5f;
                }
            }
            else if (attackAnim.Contains("Attack2"))
            {
                BulletClone.GetComponent<SkeletonAnimation>().loop = false;

                if (counter == 1 || !attack2Different)
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (GetComponent<SkeletonAnimation>().skeleton.FlipX) BulletClone.GetComponent<EnemyBullet>().distance = petAttack2Distance + 3;
                else BulletClone.GetComponent<EnemyBullet>().distance = -petAttack2Distance - 3;

                if (StripPetName.Equals("Hilera"))
                {
                    BulletClone.GetComponent<EnemyBullet>().bulletSpeed = 0.5f;
                }
            }
            else if (attackAnim.Contains("Skill"))
            {
                BulletClone.GetComponent<SkeletonAnimation>().loop = false;

                // These two skill bullets loop instead of playing once. Hillary's lasts a fixed
                // 12, and Alexia's uses PetAdditionalAbsorbDamageToPlayerDuration.
                if (StripPetName.Equals("Hillary"))
                {
                    BulletClone.GetComponent<SkeletonAnimation>().loop = true;
                    BulletClone.GetComponent<EnemyBullet>().baseOnDurationValue = 12f;
                }
                else if (StripPetName.Equals("Alexia"))
                {
                    BulletClone.GetComponent<SkeletonAnimation>().loop = true;
                    BulletClone.GetComponent<EnemyBullet>().baseOnDurationValue = PetAdditionalAbsorbDamageToPlayerDuration;
                }

                if (counter == 1 || !skillDifferent)
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (GetComponent<SkeletonAnimation>().skeleton.FlipX) BulletClone.GetComponent<EnemyBullet>().distance = petSkillDistance + 3;
                else BulletClone.GetComponent<EnemyBullet>().distance = -(petSkillDistance + 3);

                BulletClone.GetComponent<EnemyBullet>().hasSkill1 = true;
                BulletClone.GetComponent<EnemyBullet>().isBulletSkillFollowPosition = isBulletSkillFollowPosition;

                // For FireSerpent the pet itself, not the bullet, jumps to the target's x while
                // keeping its own y at z 0. The parented bullet moves along with it. destination
                // must be non-null on this path.
                if (OriginalName.Equals("FireSerpent"))
                {
                    transform.position = new Vector3(destination.transform.position.x, transform.position.y, 0);
                }
                else if (StripPetName.Equals("Hilera"))
                {
                    BulletClone.GetComponent<EnemyBullet>().bulletSpeed = 0.2f;
                    // This is called after AnimationName is set above, so it receives the skill
                    // variant just chosen.
                    BulletClone.GetComponent<EnemyBullet>().CompleteAnimation(BulletClone.GetComponent<SkeletonAnimation>().AnimationName);
                }
            }

            BulletClone.GetComponent<EnemyBullet>().enemy = gameObject;
            BulletClone.GetComponent<EnemyBullet>().characterEnemy = destination;
            BulletClone.GetComponent<EnemyBullet>().isSkillBaseOnDistance = isSkillBaseOnDistance;

            if (isSkillBaseOnDistance)
            {
                // Each successive shot is pushed one unit further in the facing direction. With
                // baseOnDistance 4 and counter 3 the value is 6 when flipped and 2 when not, and
                // counter 1 leaves it at 4.
                if (GetComponent<SkeletonAnimation>().skeleton.FlipX) BulletClone.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance + counter - 1;
                else BulletClone.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance - counter + 1;
            }

            // This runs only after the target, distance and distance mode are assigned, so it sees
            // the final settings.
            BulletClone.GetComponent<EnemyBullet>().CheckDirectAttack();

            if (GetComponent<SkeletonAnimation>().skeleton.FlipX) BulletClone.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            else BulletClone.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;

            // The spawn x is recorded before canMove is enabled, so movement starts from a fully
            // configured bullet.
            BulletClone.GetComponent<EnemyBullet>().origPosition = transform.position.x;
            BulletClone.GetComponent<EnemyBullet>().canMove = true;

            // The bullet joins the pet's team as a Pet in the Alive state. The second bullet below
            // gets no PhotonView_Arena and is not registered this way.
            PhotonView_Arena.Get(BulletClone).Initializing(GetComponent<PhotonView_Arena>().Team, ePlayerMod.Pet, eState.Alive);
        }

        // The second bullet is independent of the first block, so with both skill flags set a
        // Skill animation spawns two bullets.
        if (hasSkill2 && attackAnim.Contains("Skill"))
        {
            // This repeats the same name slicing and whitespace stripping as above, so both
            // bullets use the same key.
            string StripPetName2 = Regex.Replace(gameObject.name.Substring(2, name.Length - 9), @"[\d-]", string.Empty);
            StripPetName2 = Regex.Replace(StripPetName2, @"\s", string.Empty);

            GameObject BulletClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, StripPetName2 + "BulletForest"), gameObject.transform.position, Quaternion.identity);
            // Unlike the first bullet, PetDamageName is set before the tag and parent, and the
            // same prefab key is used.
            BulletClone.GetComponent<EnemyBullet>().PetDamageName = StripPetName2;

            BulletClone.tag = tag;

            BulletClone.GetComponent<PetDamage>().ParentCompanion = gameObject;

            BulletClone.GetComponent<EnemyBullet>().isFromPet = true;

            BulletClone.transform.parent = transform;
            BulletClone.transform.localScale = Vector3.one;
            BulletClone.transform.localPosition = new Vector3(0, 0, -0.1f);
            BulletClone.GetComponent<EnemyBullet>().hasSkill1 = false;
            BulletClone.GetComponent<EnemyBullet>().hasSkill2 = false;

            BulletClone.GetComponent<EnemyBullet>().baseOnDurationValue = 0f;

            if (attackAnim.Contains("Attack1"))
            {
                BulletClone.GetComponent<SkeletonAnimation>().loop = false;

                if (counter == 1 || !attack1Different)
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                // Distances for this second bullet have no +3 added. petAttack1Distance 5 gives 5
                // or -5.
                if (GetComponent<SkeletonAnimation>().skeleton.FlipX) BulletClone.GetComponent<EnemyBullet>().distance = petAttack1Distance;
                else BulletClone.GetComponent<EnemyBullet>().distance = -petAttack1Distance;
            }
            else if (attackAnim.Contains("Attack2"))
            {
                BulletClone.GetComponent<SkeletonAnimation>().loop = false;

                if (counter == 1 || !attack2Different)
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim;
                }
                else
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (GetComponent<SkeletonAnimation>().skeleton.FlipX) BulletClone.GetComponent<EnemyBullet>().distance = petAttack2Distance;
                else BulletClone.GetComponent<EnemyBullet>().distance = -petAttack2Distance;
            }
            else if (attackAnim.Contains("Skill"))
            {
                BulletClone.GetComponent<SkeletonAnimation>().loop = false;

                if (StripPetName2.Equals("Hillary"))
                {
                    BulletClone.GetComponent<SkeletonAnimation>().loop = true;
                    BulletClone.GetComponent<EnemyBullet>().baseOnDurationValue = 12f;
                }
                else if (StripPetName2.Equals("Alexia"))
                {
                    BulletClone.GetComponent<SkeletonAnimation>().loop = true;
                    BulletClone.GetComponent<EnemyBullet>().baseOnDurationValue = PetAdditionalAbsorbDamageToPlayerDuration;
                }

                // For the first shot, or when skill variants are off, this bullet plays the
                // animation with "2" appended, so "Skill" becomes "Skill2". Otherwise the counter
                // is appended, as on the first bullet.
                if (counter == 1 || !skillDifferent)
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + 2;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim + 2;
                }
                else
                {
                    BulletClone.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    BulletClone.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (GetComponent<SkeletonAnimation>().skeleton.FlipX) BulletClone.GetComponent<EnemyBullet>().distance = petSkillDistance;
                else BulletClone.GetComponent<EnemyBullet>().distance = -petSkillDistance;

                // Marks this bullet with hasSkill2, where the primary skill bullet is marked with
                // hasSkill1.
                BulletClone.GetComponent<EnemyBullet>().hasSkill2 = true;
                BulletClone.GetComponent<EnemyBullet>().isBulletSkillFollowPosition = isBulletSkillFollowPosition;
            }

            BulletClone.GetComponent<EnemyBullet>().enemy = gameObject;
            BulletClone.GetComponent<EnemyBullet>().characterEnemy = destination;
            BulletClone.GetComponent<EnemyBullet>().isSkillBaseOnDistance = isSkillBaseOnDistance;

            // No counter offset is applied here, unlike the primary bullet, so every shot gets
            // baseOnDistance unchanged.
            if (isSkillBaseOnDistance) BulletClone.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance;

            BulletClone.GetComponent<EnemyBullet>().CheckDirectAttack();

            if (GetComponent<SkeletonAnimation>().skeleton.FlipX) BulletClone.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
            else BulletClone.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;

            BulletClone.GetComponent<EnemyBullet>().origPosition = transform.position.x;
            BulletClone.GetComponent<EnemyBullet>().canMove = true;
        }
    }

    /// <summary>
    /// Plays SkillEnd at normal speed and then waits for the duration of DoneAnim, not of SkillEnd,
    /// before the usual completion reset.
    /// </summary>
    public void CompleteAnimCallDelay(string DoneAnim)
    {
        pet.state.SetAnimation(0, "SkillEnd", false);
        pet.state.TimeScale = 1;

        if (PhotonNetwork.connected) GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "SkillEnd", GetComponent<PhotonView>().viewID);

        StartCoroutine(CompleteAnim(DoneAnim, 1f));
    }

    /// <summary>
    /// Runs after an animation finishes. It restores the sorting order, clears the standby and
    /// attack selection and the target, and then, depending on which animation ended, returns the
    /// pet to Clear or retires it.
    /// </summary>
    IEnumerator CompleteAnim(string DoneAnim, float divisor = 1)
    {
        yield return StartCoroutine(CompleteAnimTimeScale(DoneAnim, divisor));

        // The resting sorting order is 1 in the "Guild Wars2" scene and 0 elsewhere. It is only
        // written when it differs.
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

        // The check uses the first three characters, so DoneAnim must be at least 3 characters
        // long. "Skill" and "Skill2" both clear petUseSkill.
        if (DoneAnim.Substring(0, 3).Equals("Ski"))
        {
            ArenaGenerator.arenaGenerator.petUseSkill = false;
        }

        randomAttack = 0;
        targetEnemy = null;

        // Hit, Attack and Skill endings hand control back by setting the Clear event. For
        // FireSerpent and Slugoom they also turn the capsule collider back on.
        if (DoneAnim.Substring(0, 3).Equals("Hit") || DoneAnim.Substring(0, 3).Equals("Att") || DoneAnim.Substring(0, 3).Equals("Ski"))
        {
            if (OriginalName.Equals("FireSerpent"))
            {
                GetComponent<CapsuleCollider>().enabled = true;
            }

            if(OriginalName.Equals("Slugoom"))
            {
                GetComponent<CapsuleCollider>().enabled = true;
            }

            petBehaviourEvent = PetBehaviourEvent.Clear;
        }
        else if (DoneAnim == "Dying" || DoneAnim == "Exit")
        {
            PhotonView_Arena.Get(this).State = eState.Die;
            gameObject.SetActive(false);

            if (isSummon)
            {
                petBehaviourEvent = PetBehaviourEvent.Clear;
                Destroy(gameObject);
            }
        }

        // This is an exact match, so only "Skill" and not "Skill2" resets the shared skill flag
        // and the four per-pet skill kill counters.
        if (DoneAnim == "Skill")
        {
            ArenaGenerator.arenaGenerator.isPetDoingSkill = false;

            ArenaGenerator.arenaGenerator.pet1Skillkill = 0;
            ArenaGenerator.arenaGenerator.pet2Skillkill = 0;
            ArenaGenerator.arenaGenerator.pet3Skillkill = 0;
            ArenaGenerator.arenaGenerator.pet4Skillkill = 0;
        }
    }

    /// <summary>
    /// Waits about the animation's length divided by divisor. A 2-second clip with divisor 2 ends
    /// after roughly 1 second. The duration is looked up again each frame.
    /// </summary>
    IEnumerator CompleteAnimTimeScale(string DoneAnim, float divisor = 1)
    {
        float time = 0;
        while (GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor >= time)
        {
            // Time only accumulates while the pet's timeScale is nonzero, so a freeze from
            // FindAllCharacter(0) also holds back the completion logic.
            if (pet.timeScale != 0)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Frees pool items first, then puts the new text into the first empty slot of
    /// m_pCheckDamageText. If no slot is empty, no text is shown.
    /// </summary>
    public void InstantiateDamageText(int totalEnemyDamage)
    {
        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();

        for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
            if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
            {
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(spawnPointMonsterText.transform.position, totalEnemyDamage);
                // Sorting order 2 keeps the text above pets, which rest at 0 or 1 after
                // CompleteAnim.
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i].transform.GetComponent<Canvas>().sortingOrder = 2;
                break;
            }
    }

    /// <summary>
    /// Same slot search as InstantiateDamageText, but it shows the word "Miss" instead of a number.
    /// </summary>
    public void PetMissDamage()
    {
        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();

        for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
            if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
            {
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(spawnPointMonsterText.transform.position, "Miss");
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i].transform.GetComponent<Canvas>().sortingOrder = 2;
                break;
            }
    }

    public void PetTakeDamage(GameObject enemy, int totalEnemyDamage)
    {
        bool isMelee = petTypeName.Equals("Fighter") || petTypeName.Equals("Tanker") || petTypeName.Equals("Assassin");

        // Damage is never below 1, so a 0 or negative hit still costs 1 hit point.
        if (totalEnemyDamage <= 1) totalEnemyDamage = 1;

        // A pet playing a Skill animation is not interrupted. Otherwise a non-summon, or a summon
        // with summonTime above zero, switches to Hit. StopAllCoroutines cancels every coroutine
        // on this component, including a pending CompleteAnim, so that only the new one runs.
        if (!pet.AnimationName.Contains("Skill"))
        {
            if (!isSummon)
            {
                petBehaviourEvent = PetBehaviourEvent.Hit;
                StopAllCoroutines();
            }
            else
            {
                if (summonTime > 0)
                {
                    petBehaviourEvent = PetBehaviourEvent.Hit;
                    StopAllCoroutines();
                }
            }
        }

        GetComponent<Pet_Info>().tempPetHp -= totalEnemyDamage;
        // Any hit resets the shared no-damage flag to 0.
        ArenaGenerator.arenaGenerator.isPetNoTakenDamage = 0;
        InstantiateDamageText(totalEnemyDamage);
        if (PhotonNetwork.connected) GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, totalEnemyDamage, GetComponent<PhotonView>().viewID);

        // The integer Random.Range excludes its upper bound, so this picks hit effect 1 or 2. The
        // same number is sent to other clients, so every client shows the same effect.
        int randHitEffect = Random.Range(1, 3);
        StartCoroutine(ArenaGenerator.arenaGenerator.CompleteHitAnimation(enemy, gameObject, "Hit Effect " + randHitEffect, hitEffect.gameObject, false));
        StartCoroutine(HitEffectsDelay(randHitEffect));
        if (PhotonNetwork.connected) GetComponent<PhotonView>().RPC("HitEffectsDelay", PhotonTargets.Others, randHitEffect, GetComponent<PhotonView>().viewID);

        // At zero or below, a pending skill (randomAttack 3) releases petUseSkill, the bar is
        // emptied, and the dying sequence starts.
        if (GetComponent<Pet_Info>().tempPetHp <= 0)
        {
            if (randomAttack == 3)
            {
                ArenaGenerator.arenaGenerator.petUseSkill = false;
            }

            ChangeForegroundHp(0, true);
            if (PhotonNetwork.connected) GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, 0f, true, GetComponent<PhotonView>().viewID);
            PetDyingAnim();
        }
        else
        {
            if (!pet.AnimationName.Contains("Skill"))
            {
                // Gives 0 or 1, a roughly even choice between Hit1 and Hit2. Each starts its own
                // CompleteAnim to return to Clear afterwards.
                int rand = Random.Range(0, 2);
                petBehaviourEvent = PetBehaviourEvent.Hit;
                
                if (rand == 0)
                {
                    pet.state.SetAnimation(0, "Hit1", false);
                    pet.state.TimeScale = 1;
                    if (PhotonNetwork.connected) GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Hit1", GetComponent<PhotonView>().viewID);
                    StartCoroutine(CompleteAnim("Hit1"));
                }
                else
                {
                    pet.state.SetAnimation(0, "Hit2", false);
                    pet.state.TimeScale = 1;
                    if (PhotonNetwork.connected) GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Hit2", GetComponent<PhotonView>().viewID);
                    StartCoroutine(CompleteAnim("Hit2"));
                }

                PlaySFX(OriginalName + "_Damage");
            }

            // The remaining fraction of hit points drives the bar fill, the remote bar and the
            // slider.
            double HpPercent = GetComponent<Pet_Info>().tempPetHp / GetComponent<Pet_Info>().origPetHp;
            ChangeForegroundHp((float)HpPercent, true);
            if(PhotonNetwork.connected) GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, (float)HpPercent, true, GetComponent<PhotonView>().viewID);
            StartCoroutine(GetComponent<Pet_Info>().SliderHpOff((float)HpPercent));
        }
    }

    /// <summary>
    /// The fill is only written when active is true. The bar's parent object is always shown or
    /// hidden to match active.
    /// </summary>
    public void ChangeForegroundHp(float fillAmount, bool active)
    {
        if (active)
            thisForegroundHP.fillAmount = fillAmount;
        thisPetInfo.foregroundHp.transform.parent.gameObject.SetActive(active);
    }

    /// <summary>
    /// Hits back at the attacker. Forest selects an EnemyInfo target, and false selects another
    /// arena pet.
    /// </summary>
    public void DamageReflect(GameObject enemy, int totalEnemyDamage, bool Forest = true)
    {
        // The float Random.Range includes both ends, so values above 0.15 happen about 86% of the
        // time.
        float rand = Random.Range(0.01f, 1);

        if (rand > 0.15f)
        {
            // reflect = DamageReflection + (incoming damage - rounded total defence). With 10, 50
            // and 20 that is 10 + 30 = 40. The result can be zero or negative, and the pet path
            // then clamps it to 1.
            int reflectDamage = Mathf.RoundToInt(GetComponent<Pet_Info>().DamageReflection + (totalEnemyDamage - Mathf.RoundToInt(GetComponent<Pet_Info>().petDef + GetComponent<Pet_Info>().Defence)));

            if (Forest)
            {
                enemy.GetComponent<EnemyInfo>().EnemyTakeDamage(reflectDamage, 1, 0);
                enemy.GetComponent<EnemyInfo>().InstantiateDamageText(reflectDamage, "ReturnDamage");
            }
            else
            {
                enemy.GetComponent<Pet_ControlEvent_Arena>().PetTakeDamage(enemy, reflectDamage);
                enemy.GetComponent<Pet_ControlEvent_Arena>().InstantiateDamageText(reflectDamage);
            }
        }
    }

    /// <summary>
    /// Starts death. It disables the collider, sets Dying and removes the pet from
    /// petArenaEquipped, so later scans and time-scale changes skip it. CompleteAnim("Dying") later
    /// hides the pet or destroys a summon.
    /// </summary>
    public void PetDyingAnim()
    {
        StartCoroutine(GetComponent<Pet_Info>().SliderHpOff(0));
        GetComponent<CapsuleCollider>().enabled = false;
        petBehaviourEvent = PetBehaviourEvent.Dying;
        ArenaGenerator.arenaGenerator.petArenaEquipped.Remove(gameObject);
        pet.state.SetAnimation(0, "Dying", false);
        pet.state.TimeScale = 1;
        if (PhotonNetwork.connected) GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Dying", GetComponent<PhotonView>().viewID);
        StartCoroutine(CompleteAnim("Dying"));

        PlaySFX(OriginalName + "_Die");
    }

    /// <summary>
    /// Same teardown as PetDyingAnim, but it plays "Exit" and no death sound.
    /// </summary>
    public void PetExitAnim()
    {
        StartCoroutine(GetComponent<Pet_Info>().SliderHpOff(0));
        GetComponent<CapsuleCollider>().enabled = false;
        petBehaviourEvent = PetBehaviourEvent.Dying;
        ArenaGenerator.arenaGenerator.petArenaEquipped.Remove(gameObject);
        pet.state.SetAnimation(0, "Exit", false);
        pet.state.TimeScale = 1;
        if (PhotonNetwork.connected) GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Exit", GetComponent<PhotonView>().viewID);
        StartCoroutine(CompleteAnim("Exit"));
    }

    /// <summary>
    /// Also invoked remotely by RPC. Waiting one frame lets the effect object be switched back on
    /// before its animation is set.
    /// </summary>
    public IEnumerator HitEffectsDelay(int randHitEffect)
    {
        yield return null;

        if (!hitEffect.gameObject.activeInHierarchy)
        {
            hitEffect.gameObject.SetActive(true);
            hitEffect.enabled = true;
            hitEffect.GetComponent<MeshRenderer>().enabled = true;
        }

        // Setting "Empty" first means that assigning the same hit name again restarts the effect
        // instead of leaving it unchanged.
        hitEffect.AnimationName = "Empty";
        hitEffect.loop = false;
        hitEffect.AnimationName = "Hit Effect " + randHitEffect;
    }

    /// <summary>
    /// Sets one time scale on every enemy's first child, on every equipped pet and on the master. A
    /// value of 0 (the default) freezes them all and pauses CompleteAnimTimeScale.
    /// </summary>
    public void FindAllCharacter(int value = 0)
    {
        List<GameObject> tempEnemy = EnemyPool;

        foreach (GameObject enemy in tempEnemy)
        {
            enemy.transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = value;
        }

        foreach (GameObject pet in ArenaGenerator.arenaGenerator.petArenaEquipped)
        {
            pet.GetComponent<SkeletonAnimation>().timeScale = value;
        }

        MyMaster.GetComponent<SkeletonAnimation>().timeScale = value;
    }

    /// <summary>
    /// Sets isTreantWillMove once the fixed 1.533333-second wait has passed.
    /// </summary>
    IEnumerator TreantSkill()
    {
        yield return new WaitForSeconds(1.533333f);
        isTreantWillMove = true;
    }

    // Auto Choose Closest Enemy
    GameObject FindEnemyForFighter()
    {
        // EnemyCount starts at -1 and rises per entry up to a cap of 3. It is later used to index
        // the master's petItem, so the fifth and later entries all read index 3.
        List<GameObject> tempEnemy = EnemyPool;

        GameObject closest = null;
        float minSqrDist = float.PositiveInfinity;
        Vector3 myPos = transform.position;
        float sqrdDist;
        List<int> notCloseEnemy = new List<int>();
        EnemyCount = -1;

        // The counter is advanced before the null check, so a destroyed entry still uses up an
        // index.
        foreach (GameObject go in tempEnemy)
        {
            if (EnemyCount < 3)
                EnemyCount++;

            // A destroyed entry is skipped and the search goes on with the other enemies.
            if (go == null)
                continue;

            bool isEnemyActive = false;
            bool isInArena = false;

            Transform goTransform;

            // Entries that are not pets keep their renderer and components on child 0. Pet entries
            // hold them on the root.
            if (go.tag != "Pet" && go.tag != "AIPet" && go.tag != "EnemyPet")
            {
                goTransform = go.transform.GetChild(0);
            }
            else
            {
                goTransform = go.transform;
            }

            // An AI pet tests its own renderer for visibility. Other pets test the target's
            // renderer.
            if (IsAi)
            {
                isInArena = GetComponent<Renderer>().IsVisibleFrom(Camera.main);
            }
            else
            {
                isInArena = goTransform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
            }

            // In "Guild Wars2" a target only needs positive hit points. Visibility is not checked.
            if (GameInformation.SceneName == "Guild Wars2")
            {
                if (goTransform.GetComponent<Pet_Info>().tempPetHp > 0)
                {
                    isEnemyActive = true;
                }
            }
            else
            {
                // In player mode, hit points are read from this pet's master's data, not from the
                // target. A non-pet target counts when the master's Hp is positive, and a pet
                // target counts when petItem[EnemyCount] is alive and enemy data has loaded.
                if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
                {
                    if (go.tag != "AIPet" && go.tag != "Pet" && go.tag != "EnemyPet")
                    {
                        if (MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0)
                        {
                            if (isInArena)
                            {
                                isEnemyActive = true;
                            }
                        }
                    }
                    else
                    {
                        if (ArenaHandler.EnemyDataLoad)
                        {
                            if (MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[EnemyCount].petCurHP > 0)
                            {
                                if (isInArena)
                                {
                                    isEnemyActive = true;
                                }
                            }
                        }
                    }
                }
                else if (ArenaHandler.isUser == (int) ArenaType.NPC)
                {
                    if (!IsAi)
                    {
                        if (go.tag != "AIPet")
                        {
                            if (goTransform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0)
                            {
                                if (isInArena)
                                {
                                    isEnemyActive = true;
                                }
                            }
                        }
                        else
                        {
                            if (goTransform.GetComponent<Pet_Info>().tempPetHp > 0)
                            {
                                if (isInArena)
                                {
                                    isEnemyActive = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (go.tag != "Pet")
                        {
                            if (goTransform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0)
                            {
                                if (isInArena)
                                {
                                    isEnemyActive = true;
                                }
                            }
                        }
                        else
                        {
                            if (goTransform.GetComponent<Pet_Info>().tempPetHp > 0)
                            {
                                if (isInArena)
                                {
                                    isEnemyActive = true;
                                }
                            }
                        }
                    }
                }
            }

            // Only active, qualifying targets compete. Strict < keeps the earlier entry when two
            // are equally close.
            if (go.activeInHierarchy)
            {
                if (isEnemyActive)
                {
                    Vector3 diff = goTransform.position - myPos;
                    bool IsFlip = MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX;
                    sqrdDist = diff.sqrMagnitude;

                    if (sqrdDist < minSqrDist)
                    {
                        closest = go;
                        minSqrDist = sqrdDist;
                    }
                }
            }
        }

        // The winner is returned only if its first child is active. Otherwise, or when nothing
        // qualified, the result is null.
        if (closest != null)
        {
            if (closest.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                return closest;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
}
