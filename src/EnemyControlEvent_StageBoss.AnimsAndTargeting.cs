/*
 * Drives a stage boss's attack timing, skill cooldowns, animation completion, skill and bullet
 * spawning, death and targeting. Attack and skill coroutines wait for set times or Spine animation
 * lengths, then spawn effects through the shared SpriteAnimationPool. They reuse a pooled
 * SpriteSheetAnimation by key and instantiate an asset bundle prefab only when none is pooled.
 * When connected through Photon, bullet spawning and dying are sent to other clients by RPC with
 * the parent's PhotonView ID. CompleteAnim waits for the handler core first, then frees the
 * reserved attack distance and picks the next behaviour. TitanRange sets the object's tag from the
 * nearest pet or living player.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public partial class EnemyControlEvent_StageBoss : EnemyControlEvent_Base
{



    /// <summary>
    /// Fires totNumAttack bullets and waits frameAtk[i] seconds before each one, so frameAtk must
    /// hold at least as many entries as the loop runs. For example, totNumAttack 3 with frameAtk
    /// {0.2, 0.4, 0.1} spawns at about 0.2, 0.6 and 0.7 seconds. IsDying is checked only at the top
    /// of each pass, so a death during a wait still lets that bullet spawn before the next check
    /// breaks.
    /// </summary>
    IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk)
    {
        for (int i = 0; i < totNumAttack; i++)
        {
            if (!controllerScreen.IsDying)
            {
                yield return new WaitForSeconds(frameAtk[i]);
                InstantiateBullet(attackAnim);

                // The local spawn runs first, then the same spawn goes by RPC to the other clients
                // with count 0 and the parent's PhotonView ID.
                if (PhotonNetwork.connected)
                    transform.parent.GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim, 0, transform.parent.GetComponent<PhotonView>().viewID);
            }
            else
                break;
        }
    }

    /// <summary>
    /// Runs a 20 second cooldown for the skill slot chosen by rand, which is 0, 1 or 2; any other
    /// value does nothing. The slot's UseSkill flag stays false for the whole countdown and returns
    /// to true at the end, while the matching tempSkillCooldown field holds the remaining seconds.
    /// </summary>
    IEnumerator SkillCooldownStart(int rand)
    {
        if (rand == 0)
        {
            UseSkill_One = false;
            tempSkillCooldown_one = 20;

            while (tempSkillCooldown_one > 0)
            {
                // Time.deltaTime is scaled, so the countdown stretches with Time.timeScale and
                // halts while it is zero; at 60 fps the 20 seconds take about 1200 frames.
                yield return new WaitForEndOfFrame();
                tempSkillCooldown_one -= Time.deltaTime;
            }
            // Clamping removes the overshoot of the last frame, for example 0.01 minus 0.016 would
            // leave -0.006.
            tempSkillCooldown_one = 0;

            UseSkill_One = true;
        }
        else if (rand == 1)
        {
            UseSkill_Two = false;
            tempSkillCooldown_two = 20;

            while (tempSkillCooldown_two > 0)
            {
                yield return new WaitForEndOfFrame();
                tempSkillCooldown_two -= Time.deltaTime;
            }
            tempSkillCooldown_two = 0;

            UseSkill_Two = true;
        }
        else if (rand == 2)
        {
            UseSkill_Three = false;
            tempSkillCooldown_three = 20;

            while (tempSkillCooldown_three > 0)
            {
                yield return new WaitForEndOfFrame();
                tempSkillCooldown_three -= Time.deltaTime;
            }
            tempSkillCooldown_three = 0;

            UseSkill_Three = true;
        }
    }

    /// <summary>
    /// Waits until DoneAnim has played for its length divided by divisor, counting only frames
    /// where the skeleton's timeScale is non-zero. A frozen boss therefore extends the wait, and
    /// any non-zero timeScale counts full deltaTime. For example, a 2 second animation with divisor
    /// 2 ends after about 1 second of unfrozen frames. For Skill1 on a boss whose name contains
    /// Kutum, the elapsed time is also copied into EnemyDamage.timer each frame and reset to zero
    /// at the end.
    /// </summary>
    public IEnumerator CompleteAnimTimeScale(string DoneAnim, float divisor)
    {
        var time = 0f;

        if (DoneAnim.Equals("Skill1") && enemy.name.Contains("Kutum"))
            KutanSkilltime = 0;

        // The duration is looked up again every frame, and if FindAnimation returns null for
        // DoneAnim, reading duration throws.
        while ((GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor) >= time)
        {
            if (enemy.timeScale != 0)
            {
                time += Time.deltaTime;

                if (DoneAnim.Equals("Skill1") && enemy.name.Contains("Kutum"))
                {
                    KutanSkilltime += Time.deltaTime;
                    EnemyDamage.timer = KutanSkilltime;
                }
            }
            yield return null;
        }

        if (DoneAnim.Equals("Skill1") && enemy.name.Contains("Kutum"))
            EnemyDamage.timer = 0;
    }

    /// <summary>
    /// Hides the base version: it waits for the handler core's CompleteAnim, then branches on the
    /// first three letters of DoneAnim, so DoneAnim needs at least three characters or Substring
    /// throws. The attack, skill and idle branches free the reserved distance, reset timeScale and
    /// roll for Flee, while hit branches return to WalkToPlayer. Other prefixes change nothing
    /// further.
    /// </summary>
    public new IEnumerator CompleteAnim(string DoneAnim, bool idleAfterFlee, float divisor = 1f, int skillRand = -1, string skillName = "")
    {
        yield return m_pStageBossHandler.GetCore().CompleteAnim(DoneAnim, idleAfterFlee, divisor, skillRand, skillName);

        if (DoneAnim.Substring(0, 3).Equals("Att") || DoneAnim.Substring(0, 3).Equals("Ski"))
        {
            tempPosition = 0;

            // Removing this boss's value from the shared EnemyAttackDistanceList, zeroing it and
            // clearing isRandomDistanceDone undoes the reservation. List.Remove drops only the
            // first equal value if another entry holds the same number.
            if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
            {
                GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
                distanceToPlayer = 0;
                isRandomDistanceDone = false;
            }

            enemy.timeScale = 1;

            // The int overload excludes the upper bound, so values run 0 to 39 and only 25 leads
            // to Flee, a 1 in 40 chance.
            var rand = UnityEngine.Random.Range(0, 40);

            if (rand != 25)
                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
            else
            {
                // EnemyFleeAnim(-1) runs before the behaviour is switched to Flee.
                EnemyFleeAnim(-1);
                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Flee;
            }
        }
        else if (DoneAnim.Substring(0, 3).Equals("Idl") || DoneAnim.Substring(0, 3).Equals("Hit"))
        {
            m_pStageBossHandler.GetCore().CompleteAnim_IdleHit();
            tempPosition = 0;

            if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
            {
                GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
                distanceToPlayer = 0;
                isRandomDistanceDone = false;
            }

            if (DoneAnim.Substring(0, 3).Equals("Hit"))
            {
                enemy.timeScale = 1;

                if (DoneAnim.Equals("Hit1") || DoneAnim.Equals("Hit2"))
                {
                    // For Hit1 and Hit2 the coroutine waits the hit animation's length divided by
                    // divisor plus 0.35 seconds before walking again; a 0.7 second hit with
                    // divisor 1 gives 1.05 seconds.
                    yield return new WaitForSeconds(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor);
                    yield return new WaitForSeconds(0.35f);
                }

                enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
            }
            else
            {
                enemy.timeScale = 1;

                var rand = UnityEngine.Random.Range(0, 40);

                if (rand != 25)
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                else
                {
                    EnemyFleeAnim(-1);
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Flee;
                }
            }
        }
    }

    /// <summary>
    /// After waiting SkillWaitTime plus 0.1 seconds, spawns skill effects, but only for a boss
    /// whose name contains Flam; a 2 second Skill1 waits 1.1 seconds. Skill1 places three
    /// stationary fires 0.3 seconds apart, Skill2 sends one moving slash and Skill3 places a
    /// stationary tornado. Any other skill name does nothing after the wait.
    /// </summary>
    public IEnumerator InstantiateSkillSpriteSheet(string aniName)
    {
        yield return new WaitForSeconds(SkillWaitTime(aniName) + 0.1f);

        if (enemy.name.Contains("Flam"))
        {
            if (aniName.Equals("Skill1"))
            {
                GameObject obj = null;
                // When f_anim is already set, the pooled entries 9th fire1 to 9th fire3 are found
                // and moved rather than instantiated; otherwise each is created and added to the
                // pool under those keys.
                if (f_anim != null)
                {
                    for (int j = 1; j < 4; j++)
                    {
                        f_anim = SpriteAnimationPool.Find("9th fire" + j);
                        // The offset is -7 when the skeleton is not flipped and 7 when it is, so
                        // the fires land 7, 14 and 21 units from the parent on one side, 6.5 units
                        // up.
                        float skillfloat = (enemy.skeleton.FlipX == false) ? -7 : 7;
                        f_anim.gameObject.transform.position = new Vector3(parentTransform.transform.position.x + (skillfloat * j), parentTransform.transform.position.y + 6.5f, parentTransform.transform.position.z);
                        f_anim.StartAnim(skillfloat, 0);
                        yield return new WaitForSeconds(0.3f);
                    }
                }
                else
                {
                    for (int j = 1; j < 4; j++)
                    {
                        float skillfloat = (enemy.skeleton.FlipX == false) ? -7 : 7;

                        // Each new fire gets an EnemyBullet that stays put (canMove false) and is
                        // marked as Skill1 from this boss before CheckDirectAttack runs.
                        obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, "9th fire"),
                        new Vector3(parentTransform.transform.position.x + (skillfloat * j), parentTransform.transform.position.y + 6.5f, parentTransform.transform.position.z), Quaternion.identity);
                        f_anim = obj.GetComponent<SpriteSheetAnimation>();
                        var enemyBullet = obj.GetComponent<EnemyBullet>();

                        enemyBullet.enemy = gameObject;
                        enemyBullet.attackName = "Skill1";
                        enemyBullet.isFromPet = false;
                        enemyBullet.hasSkill1 = true;
                        enemyBullet.canMove = false;
                        enemyBullet.CheckDirectAttack();

                        f_anim.Init();
                        f_anim.StartAnim(skillfloat, 0);

                        SpriteAnimationPool.Add("9th fire" + j, f_anim);
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
            else if (aniName.Equals("Skill2"))
            {
                GameObject obj = null;
                // rangeDistance1 becomes 20, so the slash travels 24 units (20 × 1.2) along the
                // facing; the field keeps this value, and later calls to InstantiateBullet read
                // it.
                rangeDistance1 = 20f;
                SpriteSheetAnimation anim = null;
                float skillfloat = enemy.skeleton.FlipX == false ? -6f : 6f;

                // A pooled slash is reused and moved 6 units to the facing side and 5 up;
                // otherwise a new one is instantiated there and added to the pool below.
                anim = SpriteAnimationPool.Find("9th Slash");
                if (anim != null)
                {
                    obj = anim.gameObject;
                    anim.transform.position = new Vector3(parentTransform.transform.position.x + skillfloat, parentTransform.transform.position.y + 5.0f, parentTransform.transform.position.z);
                }
                else
                    obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, "9th Slash"),
                        new Vector3(parentTransform.transform.position.x + skillfloat, parentTransform.transform.position.y + 5.0f, parentTransform.transform.position.z), Quaternion.identity);
                var enemyBullet = obj.GetComponent<EnemyBullet>();

                enemyBullet.enemy = gameObject;
                enemyBullet.attackName = "Skill2";
                enemyBullet.isFromPet = false;
                enemyBullet.hasSkill1 = true;
                enemyBullet.CheckDirectAttack();

                // enemyBullet.distance is a signed offset, while the local distance is the
                // absolute target x passed to StartAnim; with the boss at x 10 and FlipX true
                // these are 24 and 34.
                enemyBullet.distance = enemy.skeleton.FlipX == false ? -(rangeDistance1 * 1.2f) : (rangeDistance1 * 1.2f);
                var distance = enemy.skeleton.FlipX == true ? (transform.position.x + (rangeDistance1 * 1.2f)) :
                                                              (transform.position.x - (rangeDistance1 * 1.2f));

                enemyBullet.origPosition = transform.position.x;
                enemyBullet.canMove = true;

                if (anim == null)
                {
                    anim = obj.GetComponent<SpriteSheetAnimation>();
                    SpriteAnimationPool.Add("9th Slash", anim);
                }
                else
                    anim = obj.GetComponent<SpriteSheetAnimation>();

                anim.LocalScale = new Vector3(3, 3, 3);
                anim.Init();
                if (enemy.skeleton.FlipX == true)
                {
                    anim.SetFlipX(true);
                }
                else
                {
                    anim.SetFlipX(false);
                }

                anim.StartAnim(distance, enemyBullet.bulletSpeed);

                // Waits out the rest of the skill: a 2.6 second Skill2 has SkillWaitTime 2,
                // leaving 0.6 seconds, and Abs keeps the wait from going negative.
                yield return new WaitForSeconds(Mathf.Abs(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration - SkillWaitTime(aniName)));
            }
            else if (aniName.Equals("Skill3"))
            {
                GameObject obj = null;
                SpriteSheetAnimation anim = null;

                // The tornado sits 0.5 right and 6 up from the parent and starts with zero
                // distance and speed, so it plays in place.
                anim = SpriteAnimationPool.Find("9th TornadoFlame");
                if (anim != null)
                {
                    obj = anim.gameObject;
                    anim.transform.position = new Vector3(parentTransform.transform.position.x + 0.5f, parentTransform.transform.position.y + 6f, parentTransform.transform.position.z);
                }
                else
                    obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, "9th TornadoFlame"),
                        new Vector3(parentTransform.transform.position.x + 0.5f, parentTransform.transform.position.y + 6f, parentTransform.transform.position.z), Quaternion.identity);
                var enemyBullet = obj.GetComponent<EnemyBullet>();

                enemyBullet.enemy = gameObject;
                enemyBullet.attackName = "Skill3";
                enemyBullet.isFromPet = false;
                enemyBullet.hasSkill1 = true;
                enemyBullet.canMove = false;
                enemyBullet.CheckDirectAttack();

                if (anim == null)
                {
                    anim = obj.GetComponent<SpriteSheetAnimation>();
                    SpriteAnimationPool.Add("9th TornadoFlame", anim);
                }
                else
                    anim = obj.GetComponent<SpriteSheetAnimation>();

                anim.LocalScale = new Vector3(3, 3, 3);
                anim.Init();
                anim.StartAnim(0, 0);

                yield return new WaitForSeconds(Mathf.Abs(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration - SkillWaitTime(aniName)));
            }
        }
    }

    /// <summary>
    /// Sets the tag to EnemyLongMelee or EnemyMaxRange from horizontal distances to the nearest pet
    /// and nearest player. Pets are found by tag on each call. Players are the living Player-tagged
    /// objects when Photon is connected, otherwise the single Player object, which is also stored
    /// in Player. IsTagSwitch lets each random choice set the tag only while it is false. The
    /// near-player rule with no pets and the out-of-range rule with pets set the tag on every call.
    /// </summary>
    public void TitanRange()
    {
        GameObject closestPetObj = null;
        GameObject closestPlayObj = null;
        GameObject[] taggingObjects = null;
        GameObject[] taggingObjects1 = null;
        var minimumDistance = Mathf.Infinity;
        var minimumDistance1 = Mathf.Infinity;

        taggingObjects = GameObject.FindGameObjectsWithTag("PetObject");

        var tempVector = transform.parent.position;

        if (PhotonNetwork.connected)
            taggingObjects1 = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject thisPetObj_1 in taggingObjects)
        {
            var currentDistance = Mathf.Abs(thisPetObj_1.transform.position.x - transform.parent.position.x);

            if (currentDistance < minimumDistance)
            {
                closestPetObj = thisPetObj_1;
                minimumDistance = currentDistance;
            }
        }

        if (PhotonNetwork.connected)
        {
            foreach (var thisPlayerObj in taggingObjects1)
            {
                // Players with zero or less HP are skipped, so if all are down minimumDistance1
                // stays infinite.
                if (thisPlayerObj.GetComponent<PlayerController>().playerHp <= 0)
                    continue;

                // Online players are compared by absolute x distance, the same scale used for pets
                // and for the offline player.
                Vector3 diff1 = thisPlayerObj.transform.parent.position - tempVector;
                var distance1 = Mathf.Abs(diff1.x);

                if (distance1 < minimumDistance1)
                {
                    closestPlayObj = thisPlayerObj;
                    minimumDistance1 = distance1;
                }
            }
        }
        else
        {
            Player = GameObject.FindWithTag("Player");
            // Offline, FindWithTag must return a player, because its parent's position is read
            // directly.
            var currentDistance1 = Mathf.Abs(Player.transform.parent.position.x - transform.parent.position.x);
            if (currentDistance1 < minimumDistance1)
            {
                closestPlayObj = Player;
                minimumDistance1 = currentDistance1;
            }
        }

        // With no pets, a player nearer than rangeDistance2 forces EnemyLongMelee. Otherwise
        // Random.Range(0, 3) yields 0, 1 or 2, which gives EnemyMaxRange a 2 in 3 chance and
        // EnemyLongMelee 1 in 3.
        if (minimumDistance == Mathf.Infinity)
        {
            var tag = UnityEngine.Random.Range(0, 3);

            if (minimumDistance1 < rangeDistance2)
                gameObject.tag = "EnemyLongMelee";
            else if (tag == 0 || tag == 1)
            {
                if (!IsTagSwitch)
                {
                    gameObject.tag = "EnemyMaxRange";
                    IsTagSwitch = true;
                }
            }
            else
            {
                if (!IsTagSwitch)
                {
                    gameObject.tag = "EnemyLongMelee";
                    IsTagSwitch = true;
                }
            }
        }
        else
        {
            var tag = UnityEngine.Random.Range(0, 3);
            GameObject closestObj = null;

            // Ties go to the player. Within rangeDistance2 the odds flip to 2 in 3 EnemyLongMelee
            // and 1 in 3 EnemyMaxRange, and beyond it the tag is set to EnemyMaxRange.
            if (minimumDistance1 <= minimumDistance)
                closestObj = closestPlayObj;
            else
                closestObj = closestPetObj;

            if ((Mathf.Abs(closestObj.transform.position.x - tempVector.x)) <= rangeDistance2)
            {
                if (tag == 0 || tag == 1)
                {
                    if (!IsTagSwitch)
                    {
                        gameObject.tag = "EnemyLongMelee";
                        IsTagSwitch = true;
                    }
                }
                else
                {
                    if (!IsTagSwitch)
                    {
                        gameObject.tag = "EnemyMaxRange";
                        IsTagSwitch = true;
                    }
                }
            }
            else
                gameObject.tag = "EnemyMaxRange";
        }
    }

    public void OffStunEffect()
    {
        isStunFragment = false;
        // The chained assignment zeroes both the instance stun duration and the shared
        // GameInformation.StunDuration before the effect is hidden.
        GameInformation.StunDuration = stunDuration = 0;
        stunEffect.SetActive(false);
    }

    /// <summary>
    /// Caches the Player- and Castle-tagged objects that SelectTargetChaosGate chooses between, so
    /// it has to run first for those fields to be set.
    /// </summary>
    public void SetChaosGateCastle(int _nValue)
    {
        m_pChaosGatePlayer = GameObject.FindWithTag("Player");
        m_pChaosGateCastle = GameObject.FindWithTag("Castle");
    }

    public void SelectTargetForest(int _nValue = 0)
    {
        Player = GameObject.FindWithTag("Player");
    }

    public void SelectTargetChaosGate(int _nValue = 0)
    {
        // Random.Range(0, 2) yields 0 or 1, so the castle and the player are each picked half the
        // time.
        Player = ((UnityEngine.Random.Range(0, 2) % 2) != 0) ? m_pChaosGateCastle : m_pChaosGatePlayer;
    }

    /// <summary>
    /// Gives the point within a skill animation at which InstantiateSkillSpriteSheet spawns its
    /// effect. Skill1 and Skill3 use half the length, Skill2 uses the length divided by 1.3 (about
    /// 77%), and any other name uses 0. A 2 second Skill1 gives 1 second.
    /// </summary>
    public float SkillWaitTime(string aniName)
    {
        if (aniName.Equals("Skill1"))
            return (enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 2);
        else if (aniName.Equals("Skill2"))
            return (enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 1.3f);
        else if (aniName.Equals("Skill3"))
            return (enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 2);
        else
            return 0;
    }

    /// <summary>
    /// Spawns or reuses the bullet sprite for attackAnim, places it through the handler core, aims
    /// it 1.2 × rangeDistance1 along the facing and hands it to the core to start. Pool keys use
    /// the full object name, as name_attackAnim. Bosses load from the stage boss bundle, and other
    /// monsters try the sprite sheet bundle and then the stage monster bundle.
    /// </summary>
    public void InstantiateBullet(string attackAnim, int count = 0)
    {
        // Stripping digits and hyphens turns a name such as Boss-2 into Boss, and BulletSprite is
        // appended when loading; King Flamberg instead uses its full name plus attackAnim.
        var gVArrayName = Regex.Replace(name, @"[\d-]", string.Empty);

        Debug.Log(gVArrayName);

        if (name.Contains("King Flamberg"))
            gVArrayName = name + attackAnim;

        GameObject obj = null;
        SpriteSheetAnimation anim = null;

        anim = SpriteAnimationPool.Find(string.Format("{0}_{1}", name, attackAnim));

        Debug.Log(anim);

        if (anim != null)
            obj = anim.gameObject;
        else
        {
            if (ForestMonsterType == eMonsterType.Boss)
                obj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, gVArrayName + "BulletSprite"),
                                                gameObject.transform.position,Quaternion.identity);
            else
            {
                var enemyPrefab = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/spritesheetprefab", GameInformation.SpriteSheetPrefabBundleVersion, gVArrayName + "BulletSprite");
                // The null-coalescing operator tries the stage monster bundle only when the sprite
                // sheet bundle returns null.
                enemyPrefab = enemyPrefab ?? AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagemonsterbundle", GameInformation.StageMonsterBundleVersion, gVArrayName + "BulletSprite");
                obj = (GameObject)Instantiate(enemyPrefab, gameObject.transform.position, Quaternion.identity);
            }
        }

        // Returns without spawning anything when no object was pooled or created.
        if (obj == null)
            return;

        obj.transform.position = m_pStageBossHandler.GetCore().InstantiateBulletPosition(attackAnim, count);

        var enemyBullet = obj.GetComponent<EnemyBullet>();
        enemyBullet.enemy = this.gameObject;
        enemyBullet.attackName = attackAnim;
        enemyBullet.isFromPet = false;
        enemyBullet.hasSkill1 = true;

        // For Gasha, baseOnDurationValue is set before CheckDirectAttack: 0 for Attack1 and 0.83
        // for any other attack.
        if (name.Equals("Gasha"))
            enemyBullet.baseOnDurationValue = (attackAnim.Equals("Attack1")) ? 0f : 0.83f;
        enemyBullet.CheckDirectAttack();

        enemyBullet.distance = enemy.skeleton.FlipX == false ? -(rangeDistance1 * 1.2f) : (rangeDistance1 * 1.2f);

        enemyBullet.origPosition = transform.position.x;
        enemyBullet.canMove = true;

        // Only a new instance is added to the pool, so each name_attackAnim key holds one sprite
        // that later calls move and restart with Init.
        if (anim == null)
        {
            anim = obj.GetComponent<SpriteSheetAnimation>();
            SpriteAnimationPool.Add(string.Format("{0}_{1}", name, attackAnim), anim);
        }
        else
            anim = obj.GetComponent<SpriteSheetAnimation>();

        // Names listed in EndOfFrame get custom end-of-frame handling, a fixed 2.5 scale and a
        // collider lowered by 2; all others take their scale from the core for that attack.
        if (EndOfFrame.Contains(name))
        {
            anim.CustomEndOfFrame = true;
            anim.LocalScale = new Vector3(2.5f, 2.5f, 1f);
            anim.GetComponent<CapsuleCollider>().center = new Vector3(0, -2f, 0);
        }
        else
        {
            anim.LocalScale = m_pStageBossHandler.GetCore().SpriteScale(attackAnim);
        }

        anim.explosionEffect = false;
        anim.SpriteName = string.Format("{0}_{1}", name, attackAnim);
        anim.Init();
        anim.SetFlipX(enemy.skeleton.FlipX);
        float distanceX;
        // The target x is the boss's x plus 1.2 × rangeDistance1 when flipped and minus it
        // otherwise; with x 5 and rangeDistance1 20 that is 29 or -19.
        distanceX = (enemy.skeleton.FlipX == true) ? (transform.position.x + (rangeDistance1 * 1.2f)) : (transform.position.x - (rangeDistance1*1.2f));

        m_pStageBossHandler.GetCore().InstantiateBullet_SpriteSheet(anim, distanceX, enemyBullet);
    }

    /// <summary>
    /// Stops every coroutine on this component, switches to Dying, plays the non-looping Dying
    /// animation and runs the death steps, sending both to other clients by RPC when connected. Any
    /// SkillCooldownStart running on this component stops with its UseSkill flag still false.
    /// </summary>
    public void EnemyDyingAnim()
    {
        StopAllCoroutines();
        enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Dying;
        EnemyAnim(false, "Dying", 1f);

        if (PhotonNetwork.connected)
            transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, false, "Dying", 1f, transform.parent.GetComponent<PhotonView>().viewID);

        // The parent's PhotonView is read even offline, so the parent must carry one.
        UpdateMonsterDying(transform.parent.GetComponent<PhotonView>().viewID);

        if (PhotonNetwork.connected)
            transform.parent.GetComponent<PhotonView>().RPC("UpdateMonsterDying", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID, 1f);
    }

    /// <summary>
    /// Disables the collider and removes the enemy from PlayerController's field list before
    /// SelectForestType runs. Slow motion plays when the name is not hound and MonsterNeedToKill is
    /// at most 1.
    /// </summary>
    public void UpdateMonsterDying(int nViewID)
    {
        GetComponent<CapsuleCollider>().enabled = false;
        PlayerController.playerController.allEnemyInField.Remove(transform.gameObject);

        if (!name.Equals("hound") && GameInformation.MonsterNeedToKill <= 1)
            GeneratorParent.forestGenerator.SlowMotionWhenDying();

        var rand = UnityEngine.Random.Range(0, 5);

        SelectForestType(nViewID);
    }

    /// <summary>
    /// Switches the Spine animation only if the skeleton data contains anim. A missing Hit3 falls
    /// back to Hit2, and any other missing name keeps the current animation, while loop and
    /// TimeScale are applied in every case.
    /// </summary>
    public void EnemyAnim(bool loop, string anim, float timeScale)
    {
        enemy.loop = loop;
        var animation = enemy.state.Data.skeletonData.FindAnimation(anim);

        if (animation != null)
            enemy.AnimationName = anim;
        else
        {
            if (anim.Equals("Hit3"))
            {
                anim = "Hit2";
                enemy.AnimationName = anim;
            }
        }
        enemy.state.TimeScale = timeScale;
    }

    /// <summary>
    /// Like EnemyDyingAnim but without RPCs or death steps: it stops coroutines, forces Dying and
    /// plays the given animation.
    /// </summary>
    public void PhotonEnemyAnim(bool loop, string anim, float timesSale)
    {
        StopAllCoroutines();
        enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Dying;
        EnemyAnim(loop, anim, timesSale);
    }

    public void setDefaultAfterDying()
    {
        enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
    }

    public void HitEffects1(float randHitEffect)
    {
        if (!hitEffect.gameObject.activeInHierarchy)
            hitEffect.gameObject.SetActive(true);

        // Setting Empty first makes the next name differ from the current one, so the same hit
        // effect restarts when played twice in a row; randHitEffect 2 gives Hit Effect 2.
        hitEffect.AnimationName = "Empty";
        hitEffect.loop = false;
        hitEffect.AnimationName = "Hit Effect " + randHitEffect;
    }

    /// <summary>
    /// After RemoveItem, shows a white Miss text in the first null slot of the damage text pool,
    /// and shows nothing if every slot is taken. m_pCheckDamageText and m_arrTarget are indexed
    /// together.
    /// </summary>
    public void EnemyDodgeDamage()
    {
        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();
        for (var i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
        {
            if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
            {
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(spawnPointMonsterText.transform.position, "Miss");
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamageCounter.color = Color.white;
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamagePlayAnim(30, 0);
                break;
            }
        }
    }

    /// <summary>
    /// Combo 0 plays Push Back and combo 1 plays the ground clip, each only when its clip is not
    /// already playing. Before a clip starts, the parent moves to this object's world position and
    /// the local offset is zeroed, so the bounce starts from the current spot. Combo 1 also
    /// requires isLowerPosition and skips while the enemy is in Hit3, unless
    /// isUpAlreadyByNormalAttack is set.
    /// </summary>
    public void SwordBounceAttack(int attackCombo, bool isLowerPosition)
    {
        if (attackCombo == 0)
        {
            if (!enemyBounceGround.IsPlaying("Push Back"))
            {
                transform.parent.position = transform.position;
                transform.localPosition = Vector3.zero;
                isPushBackPlaying = true;
                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
                enemyBounceGround.Play("Push Back");
            }
        }
        else if (attackCombo == 1)
        {
            if (!enemyBounceGround.IsPlaying("Normal Attack One Ground") && !enemyBounceGround.IsPlaying("Normal Attack One Air"))
            {
                // These bounce values are reset whenever neither combo-1 clip is playing, even if
                // isLowerPosition then stops the clip from starting.
                skillBounceSpeed = 0.6f;
                strengthBounce = 0;

                if (isLowerPosition)
                {
                    if (string.IsNullOrEmpty(enemy.AnimationName) || !enemy.AnimationName.Equals("Hit3") || isUpAlreadyByNormalAttack)
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneGround, "Normal Attack One Ground");
                        enemyBounceGround.Play("Normal Attack One Ground");
                    }
                }
            }
        }

        // On connected non-master clients, isBouncing is set for any combo when the name is not in
        // ForestBoss.
        if (!EnemyControlEvent.ForestBoss.Contains(name) && PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
            isBouncing = true;
    }
}
