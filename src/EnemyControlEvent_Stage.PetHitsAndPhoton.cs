/*
 * Handles a pet's attack collider entering this stage enemy, and keeps the enemy in step across a
 * Photon session. RunOnTriggerEnterDamagePet is the entry point: it returns early on its exit
 * check, works out the attacking pet and the critical roll once, runs the per-hit steps in a fixed
 * order, plays a hit effect and applies damage last. Damage is read from the pet that owns the
 * collider, either through the collider's own PetDamage or through an EnemyBulletDamage bullet,
 * and goes through GameFormulas before reaching m_pEnemyInfo. The Photon methods split work by
 * role: the master client enables collisions and starts walking, offline games and the master
 * spawn bounce smoke, and other clients keep the parent collider off, play Dying at zero HP and
 * copy the local player's z.
 */
using UnityEngine;
using Spine.Unity;

public partial class EnemyControlEvent_Stage : EnemyControlEvent_Base
{
    /// <summary>
    /// Exposes the hitEffect skeleton that RunOnTriggerEnterDamagePet_HitEffect repositions and
    /// hands to the hit-animation coroutine.
    /// </summary>
    public SkeletonAnimation HitEffect { get { return hitEffect; } set { hitEffect = value; } }

    /// <summary>
    /// Plays one of two hit effects for a non-skill collider, places it against the enemy and, in a
    /// connected game, repeats it on the other clients.
    /// </summary>
    public void RunOnTriggerEnterDamagePet_HitEffect(Collider col)
    { 
        // Colliders whose name contains "Skill" get no hit effect here; their damage is still
        // handled in RunOnTriggerEnterDamagePet_Damage.
        if (!col.name.Contains("Skill"))
        {
            // Integer Random.Range excludes its upper bound, so this yields 1 or 2, giving the
            // animation name "Hit Effect 1" or "Hit Effect 2".
            int hitEffectToPlay = UnityEngine.Random.Range(1, 3);
            StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(PlayerController.playerController.transform.parent.gameObject,
                            gameObject, "Hit Effect " + hitEffectToPlay, hitEffect.gameObject, false));

            if (this.transform.position.x > PlayerController.playerController.transform.position.x)
            {
                // Substring(0, 2) throws if the parent's name is shorter than two characters;
                // parents whose names start with "Ar" get the effect at y 3.8, others keep its
                // current y.
                if (this.transform.parent.name.Substring(0, 2).Equals("Ar"))
                {
                    hitEffect.gameObject.transform.localPosition = new Vector3(1.5f, 3.8f, hitEffect.gameObject.transform.localPosition.z);
                }
                else
                {
                    hitEffect.gameObject.transform.localPosition = new Vector3(
                        1.5f, hitEffect.gameObject.transform.localPosition.y, hitEffect.gameObject.transform.localPosition.z);
                }
            }
            else
            {
                if (this.transform.parent.name.Substring(0, 2).Equals("Ar"))
                {
                    hitEffect.gameObject.transform.localPosition = new Vector3(1.5f, 3.8f, hitEffect.gameObject.transform.localPosition.z);
                }
                else
                {
                    hitEffect.gameObject.transform.localPosition = new Vector3(
                        1.5f, hitEffect.gameObject.transform.localPosition.y, hitEffect.gameObject.transform.localPosition.z);
                }
            }
            // The effect plays locally before the network call, so this client does not wait on
            // the RPC.
            HitEffects1(hitEffectToPlay);

            if (PhotonNetwork.connected)
            {
                // OthersBuffered sends to every other client and keeps the call in Photon's
                // buffer, so players who join later also receive it; the effect number goes out as
                // a float with this enemy's view ID.
                this.transform.parent.GetComponent<PhotonView>().RPC("HitEffects1", PhotonTargets.OthersBuffered, (float)hitEffectToPlay, this.transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
    }

    /// <summary>
    /// Computes a pet's damage against this enemy and applies it through
    /// m_pEnemyInfo.EnemyTakeDamage, choosing one of four paths by whether the collider carries
    /// EnemyBulletDamage and whether its name contains "Skill". Skill hits pass 4 and the pet's
    /// equipped index; normal hits pass 3 and 0. Every path clamps the damage to at least 1 and
    /// shows it with MonsterTextDelay.
    /// </summary>
    public void RunOnTriggerEnterDamagePet_Damage(Collider col, Pet_Info AttackPet, bool Critical)
    {
        // Bullet colliders reach the owning pet through bullet.PetDamage.ParentCompanion; any
        // other collider must carry PetDamage itself.
        if (col.GetComponent<EnemyBulletDamage>() != null)
        {

            if (col.name.Contains("Skill"))
            {
                // Skill damage is applied only when the owning pet's PetSubtractHpToEnemy is
                // nonzero; otherwise the hit deals nothing.
                if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy != 0)
                {
                    // Integer Random.Range excludes petAtkMax, so with petAtkMin 10 and petAtkMax
                    // 15 the roll is 10 to 14.
                    int PetRandAtk = UnityEngine.Random.Range(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin,
                                                    col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);

                    // PetSubtractHpToEnemy works as a fractional attack bonus: a roll of 40 with a
                    // value of 0.5 gives 40 + 20 = 60, which goes to PetTotalDamage with the
                    // enemy's defence and both levels.
                    int PetTakeDamage =
                        GameFormulas.Instance.PetTotalDamage(
                            PetRandAtk + Mathf.RoundToInt(PetRandAtk * col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy),
                            m_pEnemyInfo.tempEnemyDEF,
                            col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel,
                            m_pEnemyInfo.EnemyLevel);

                    if (PetTakeDamage <= 1)
                    {
                        PetTakeDamage = 1;
                    }

                    PetTakeDamage = Mathf.RoundToInt(PetTakeDamage * (1 + AttackPet.CriticalDamage * 0.01f)); // this is in case of it's critical hit
                    MonsterTextDelay(PetTakeDamage, false, false, true);
                    m_pEnemyInfo.EnemyTakeDamage(PetTakeDamage, 4, col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex);
                }
            }
            else
            {
                int PetRandAtk = UnityEngine.Random.Range(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin,
                                            col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);

                // Normal bullet hits use the plain roll, with no skill bonus added.
                int PetTakeDamage = GameFormulas.Instance.PetTotalDamage(PetRandAtk, m_pEnemyInfo.tempEnemyDEF,
                                    col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, m_pEnemyInfo.EnemyLevel);

                if (Critical)
                {
                    // A critical scales by 1.25 plus CriticalDamage as a percent: 100 damage with
                    // CriticalDamage 20 becomes RoundToInt(100 × 1.45) = 145.
                    PetTakeDamage = Mathf.RoundToInt(PetTakeDamage * (1.25f + AttackPet.CriticalDamage * 0.01f)); // this is in case of it's critical hit
                }

                // The clamp comes after the critical scaling, so even a rounded-down result deals
                // at least 1.
                if (PetTakeDamage <= 1)
                {
                    PetTakeDamage = 1;
                }
                MonsterTextDelay(PetTakeDamage, false, false, Critical);

                m_pEnemyInfo.EnemyTakeDamage(PetTakeDamage, 3, 0);
            }
        }
        else
        {
            if (col.name.Contains("Skill"))
            {
                if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy != 0)
                {
                    int criticalHitMultiplier = 1;
                    bool critical = false;

                    // 50% chances of critical hit
                    if (UnityEngine.Random.Range(0.00f, 1f) > 0.5f)
                    {
                        criticalHitMultiplier = 1;
                        critical = true;
                    }

                    int PetRandAtk = UnityEngine.Random.Range(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin,
                                                    col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);

                    int PetTakeDamage =
                        GameFormulas.Instance.PetTotalDamage(PetRandAtk + Mathf.RoundToInt(PetRandAtk * col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy)
                        , m_pEnemyInfo.tempEnemyDEF
                        , col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, m_pEnemyInfo.EnemyLevel) * criticalHitMultiplier;

                    if (PetTakeDamage <= 1)
                    {
                        PetTakeDamage = 1;
                    }

                    // On direct hits the locally rolled flag, not the Critical parameter, decides
                    // how MonsterTextDelay shows the number.
                    MonsterTextDelay(PetTakeDamage, false, false, critical);

                    m_pEnemyInfo.EnemyTakeDamage(PetTakeDamage, 4, col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex);
                }
            }
            else
            {
                int criticalHitMultiplier = 1;
                bool critical = false;

                // 50% chances of critical hit
                if (UnityEngine.Random.Range(0.00f, 1f) > 0.5f)
                {
                    criticalHitMultiplier = 1;
                    critical = true;
                }

                int PetRandAtk = UnityEngine.Random.Range(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin,
                                                    col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);

                int PetTakeDamage = GameFormulas.Instance.PetTotalDamage(PetRandAtk, m_pEnemyInfo.tempEnemyDEF
                    , col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, m_pEnemyInfo.EnemyLevel) * criticalHitMultiplier;

                if (PetTakeDamage <= 1)
                {
                    PetTakeDamage = 1;
                }
                MonsterTextDelay(PetTakeDamage, false, false, critical);

                m_pEnemyInfo.EnemyTakeDamage(PetTakeDamage, 3, 0);
            }
        }
    }

    /// <summary>
    /// Returns true only when connected and the pet owning this collider belongs to another client;
    /// offline it is always false. Bullet colliders are resolved through their bullet's PetDamage,
    /// others through their own PetDamage.
    /// </summary>
    public bool RunOnTriggerEnterDamagePet_IsMinePet(Collider col)
    {
        if (col.GetComponent<EnemyBulletDamage>() != null)
        {
            if (PhotonNetwork.connected && !col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<PhotonView>().isMine)
            {
                return true;
            }
        }
        else
        {
            if (PhotonNetwork.connected && !col.GetComponent<PetDamage>().ParentCompanion.GetComponent<PhotonView>().isMine)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reports whether a pet hit counts during the Hit3 animation and stores the same answer in
    /// isPetWillDamage. It is true only while Hit3 plays, both the parent and this object sit at
    /// local y 0 or below, and track 0 has run under 2.4 seconds.
    /// </summary>
    public bool RunOnTriggerEnterDamagePet_PetWillDamageHit3()
    {
        // Reset first so every false return also leaves the field false.
        isPetWillDamage = false;
        if (!string.IsNullOrEmpty(enemy.AnimationName) && enemy.AnimationName.Equals("Hit3"))
        {
            if (transform.parent.localPosition.y <= 0)
            {
                if (transform.localPosition.y <= 0)
                {
                    if (this.GetComponent<SkeletonAnimation>().state.GetCurrent(0).TrackTime < 2.4f)
                    {
                        isPetWillDamage = true;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Entry point for a pet collider hitting this enemy; after the exit check every step runs on
    /// each hit in the order below. AttackPet and Critical are worked out once and passed to the
    /// final damage step, so the hit effect always plays before damage lands.
    /// </summary>
    public void RunOnTriggerEnterDamagePet(Collider col)
    {
        // When the exit check holds, none of the effects, destruction or damage below happen.
        if (RunOnTriggerEnterDamagePet_IsExit(col))
        {
            return;
        }

        Pet_Info AttackPet = RunOnTriggerEnterDamagePet_InitAttackPet(col);
        RunOnTriggerEnterDamagePet_Accuracy(col, RunOnTriggerEnterDamagePet_InitAttackPet(col));

        // Rolled before the collider is handed to the Destroy step.
        bool Critical = RunOnTriggerEnterDamagePet_Critical(AttackPet);

        RunOnTriggerEnterDamagePet_Destroy(col);

        RunOnTriggerEnterDamagePet_DodgeDamage(col);

        RunOnTriggerEnterDamagePet_PetDamage(col);
        RunOnTriggerEnterDamagePet_Skill(col);
        RunOnTriggerEnterDamagePet_PetHitEffect(col);

        RunOnTriggerEnterDamagePet_RandomDistanceDone();

        RunOnTriggerEnterDamagePet_HitEffect(col);

        RunOnTriggerEnterDamagePet_Damage(col, AttackPet, Critical);
    }

    /// <summary>
    /// True only in a connected game where the enemy's tempEnemyHp is 0 or below; offline it is
    /// always false.
    /// </summary>
    public bool PhotonIsZeroEnemyHP()
    {
        if (PhotonNetwork.connected && m_pEnemyInfo.tempEnemyHp <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Splits enemy behaviour by Photon role and does nothing offline.
    /// </summary>
    public void RunPhoton()
    {
        if (PhotonNetwork.connected)
        {
            // Non-master clients only play Dying when HP reaches 0 and keep the parent's capsule
            // collider off, so only the master's copy collides.
            if (!PhotonNetwork.isMasterClient)
            {
                if (m_pEnemyInfo.tempHP <= 0 && enemy.AnimationName != "Dying") // this is to make sure not spam
                {
                    // Dying plays once, unlooped and at normal speed, with returnEnemy set
                    // alongside it.
                    enemy.loop = false;
                    enemy.AnimationName = "Dying";
                    enemy.state.TimeScale = 1.0f;
                    returnEnemy = true;
                }

                if (transform.parent.GetComponent<CapsuleCollider>().enabled)
                {
                    transform.parent.GetComponent<CapsuleCollider>().enabled = false;
                }
            }
            else
            {
                // On the master the disabled collider works as a one-time flag: the first call
                // turns it on, starts WalkToPlayer and marks the entrance done, and later calls
                // find it enabled and skip.
                if (!transform.parent.GetComponent<CapsuleCollider>().enabled) // for initially
                {
                    transform.parent.GetComponent<CapsuleCollider>().enabled = true;
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                    isEntranceAnimDone = true;
                }
            }
        }
    }

    /// <summary>
    /// Spawns bounce smoke once per landing, in offline games or on the master client only. Landing
    /// means both the parent and this object are at local y 0.1 or below; hasBounceSmoke stays true
    /// while grounded and is cleared once either rises, so the next landing spawns again.
    /// </summary>
    public void RunPhotonBounceAnim()
    {
        if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient))
        {
            if (transform.parent.localPosition.y <= 0.1f)
            {
                if (transform.localPosition.y <= 0.1f)
                {
                    if (!hasBounceSmoke)
                    {
                        hasBounceSmoke = true;

                        // Reuses the first pooled smoke object when one exists, removing it from
                        // the pool, and otherwise instantiates a new one from the asset bundle.
                        if (EnemySpawn.enemySpawn.BounceAnimPool.Count > 0)
                        {
                            bounceAnim = EnemySpawn.enemySpawn.BounceAnimPool[0];
                            bounceAnim.gameObject.SetActive(true);
                            // Clearing the name makes the later "Normal" or "Medium" assignment a
                            // change even when the pooled object last played the same animation.
                            bounceAnim.GetComponent<SkeletonAnimation>().AnimationName = null;
                            EnemySpawn.enemySpawn.BounceAnimPool.RemoveAt(0);
                        }
                        else
                        {
                            bounceAnim = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "BounceSmoke")) as GameObject;
                            // Only newly created smoke is marked fromBounce here.
                            bounceAnim.GetComponent<HitEffectsTimer>().fromBounce = true;
                        }

                        // The smoke sits 0.6 units to one side of the enemy, the side chosen by
                        // FlipX.
                        if (enemy.skeleton.FlipX)
                        {
                            bounceAnim.transform.position = new Vector3(transform.position.x - 0.6f, transform.position.y, transform.position.z);
                        }
                        else
                        {
                            bounceAnim.transform.position = new Vector3(transform.position.x + 0.6f, transform.position.y, transform.position.z);
                        }

                        // After world placement, local y is forced to -2.8 and local z lowered by
                        // 0.1, keeping the local x the world position produced.
                        bounceAnim.transform.localPosition = new Vector3(bounceAnim.transform.localPosition.x, -2.8f, bounceAnim.transform.localPosition.z - 0.1f);

                        // Only the first landing during a skill bounce, while smokeAnimCount is 0,
                        // uses Medium smoke; the count then becomes 1, so later landings use
                        // Normal.
                        if (smokeAnimCount == 0 && isSkillBouncePlaying)
                        {
                            smokeAnimCount++;
                            bounceAnim.GetComponent<SkeletonAnimation>().AnimationName = "Medium";
                            bounceAnim.GetComponent<HitEffectsTimer>().BounceSmokeAnim("Medium");
                        }
                        else
                        {
                            bounceAnim.GetComponent<SkeletonAnimation>().AnimationName = "Normal";
                            bounceAnim.GetComponent<HitEffectsTimer>().BounceSmokeAnim("Normal");

                        }
                    }
                    // Returning here skips the reset below, so the flag stays set for as long as
                    // the enemy stays grounded.
                    return;
                }

            }


            hasBounceSmoke = false;
        }
    }

    /// <summary>
    /// Returns false when no player is alive: offline that means GameInformation.CurHp is 0 or
    /// below, online that SomePlayerAlive returns false; otherwise true.
    /// </summary>
    public bool RunPhotonCheckCurHP()
    {
        if (!PhotonNetwork.connected)
        {
            if (GameInformation.CurHp <= 0)
            {
                return false;
            }
        }
        else
        {
            if (!SomePlayerAlive())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// On non-master clients, moves parentTransform to the z of the local player controller's
    /// parent and keeps its x and y; the master and offline games leave it alone.
    /// </summary>
    public void RunFixedPhotonParentTransform()
    {
        if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
        {
            zAxis = PlayerControllerParent.GetController().transform.parent.position.z;
            parentTransform.position = new Vector3(parentTransform.position.x, parentTransform.position.y, zAxis);

        }
    }
}
