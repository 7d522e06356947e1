/*
 * Runs a Spine-animated stage boss enemy in the battle map, with setup split between Init, which
 * adds and starts a handler component and runs the type lookups, and InitAwake, which caches
 * components and allocates the per-pet debuff arrays. Run is the per-frame step: it settles
 * network roles, turns the HP bar fill to match the facing, spawns landing smoke, then counts down
 * pet debuffs and stun and freeze. The debuff arrays are indexed 0 to 3 by pet slot and line up
 * with the equipped pet list. Online, only the master (or an offline game) simulates landing smoke
 * and broadcasts restored stats to the other clients.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using Animation = UnityEngine.Animation;
using UnityEngine.UI;

public partial class EnemyControlEvent_StageBoss : EnemyControlEvent_Base
{
    readonly List<string> AttackSoloBoss = new List<string>() { "Kutum", "Salvathor",  "popoco", "King Flamberg" };
    readonly List<string> NotSkillBoss = new List<string>() {"Tren", "Titan" };

    readonly List<string> OneSkillBoss = new List<string>() { "Kutum", "Salvathor", "popoco", "Reaper" };
    readonly List<string> TwoSkillBoss = new List<string>() {"Desto", "Hell hound" };
    readonly List<string> ThreeSkillBoss = new List<string>() { "King Flamberg" };
    /// <summary>
    /// Names can sit in several of these lists at once, since one boss name appears in both this
    /// group and the one-skill group, so the lists are not exclusive categories.
    /// </summary>
    readonly List<string> AttackSolo = new List<string>() { "GoldenStinger", "Amantia", "Naga", "Salvathor", "Kutum", "popoco", "King Flamberg", "Hell hound", "hound" };
    public readonly List<string> AirAttack = new List<string>() { "Anura" };
    public readonly List<string> EndOfFrame = new List<string>() { "Aegrus"};

    public bool UseSkill_One = true;
    public bool UseSkill_Two = true;
    public bool UseSkill_Three = true;

    private int SwordColcount;

    public float tempSkillCooldown_one;
    public float tempSkillCooldown_two;
    public float tempSkillCooldown_three;

    public float totalNumberAttack1;
    public float totalNumberAttack2;
    public float totalNumberSkill1;
    public float totalNumberSkill2;
    public float totalNumberSkill3;

    public List<float> frameForAttack1;
    public List<float> frameForAttack2;
    public List<float> frameForSkill1;
    public List<float> frameForSkill2;
    public List<float> frameForSkill3;

    public float skillBounceSpeed;
    public bool isCanBounce;
    public Transform parentTransform;
    public float zAxis;
    public int strengthBounce;
    public float distanceToPlayer;
    public bool hasBounceSmoke;
    public int smokeAnimCount;

    public bool isRandomDistanceDone = false;

    public bool IsTagSwitch;
    public float KutanSkilltime;
    public bool returnEnemy;

    /// <summary>
    /// Fixed at four delegate slots, the same count as the per-pet arrays.
    /// </summary>
    public ForestGenerator.DelForestTypeFunc[] m_arrDelTarget = new ForestGenerator.DelForestTypeFunc[4];

    public bool isEntranceAnimDone;
    public bool isUpAlreadyByNormalAttack;
    public bool boolCount = true;
    public bool isPetWillDamage = true;

    public GameObject objMissText;
    public eMonsterType ForestMonsterType;
    public EnemyControlEvent.EnemyBehaviourEvent enemyBehaviourEvent;

    public SpriteSheetAnimation f_anim;
    public ControllerScreen controllerScreen;
    public List<GameObject> Summon = new List<GameObject>();
    public string InitialName;

    public SkeletonAnimation enemy;
    public SkeletonAnimation hitEffect;
    public GameObject poisonEffect;
    public GameObject freezeEffect;
    public GameObject stunEffect;
    public GameObject bounceAnim;
    public GameObject hitEffectObj;
    public GameObject hitEffect2Obj2;
    public GameObject Player;
    public GameObject m_pChaosGatePlayer;
    public GameObject m_pChaosGateCastle;

    public float defaultSound = 3f;
    public float tempPosition;

    public float rangeDistance1;
    public float rangeDistance2;

    public float enemyMoveSpeed;
    public float enemyMoveSpeedTimescale;
    public float enemyAttackSpeedTimescale;
    public float tempPos;
    public float rangeToFlee;

    public bool isSwordWillDamage;
    public bool isSkillWillDamage;

    public bool willIgnoreBounce;

    public GameObject petUseSkillIgnoreBounce;

    public GameObject spawnPointMonsterText;
    public GameObject spawnPointDropItem;

    public GameObject damageReference;

    public bool isSkillUsed;
    public bool isStun;

    public bool isSkillBouncePlaying;
    public bool isSecondBounceIsPlaying;
    public bool isPushBackPlaying;

    public bool isBouncing;
    public float isBouncingTimer;
    public float randomCrit;

    public string OriginalName;

    public bool isGuideTutorialOpen;
    public bool isCanMove;
    public bool isGuideOk;

    public float poisonDuration;
    public float stunDuration;
    public float freezeDuration;

    public bool isPoisonFragment;
    public bool isStunFragment;
    public bool isFreezeFragment;

    /// <summary>
    /// Per-pet debuff amounts by pet slot 0–3. For attack and defence, Run reads a value of 9 or
    /// less as a fraction and a larger value as a flat amount; movement and attack speed are always
    /// read as fractions.
    /// </summary>
    public float[] tempPetSubtractAttackToEnemy;
    public float[] tempPetSubtractDefToEnemy;
    public float[] tempPetSubtractCritRateToEnemy;
    public float[] tempPetSubtractCritDamageToEnemy;
    public float[] tempPetSubtractMovementSpeedToEnemy;
    public float[] tempPetSubtractAttackSpeedToEnemy;

    /// <summary>
    /// Seconds left on each matching debuff. When one crosses zero, Run undoes the debuff and
    /// zeroes its amount.
    /// </summary>
    public float[] tempPetSubtractAttackToEnemyDuration;
    public float[] tempPetSubtractDefToEnemyDuration;
    public float[] tempPetSubtractCritRateToEnemyDuration;
    public float[] tempPetSubtractCritDamageToEnemyDuration;
    public float[] tempPetSubtractMovementSpeedToEnemyDuration;
    public float[] tempPetSubtractAttackSpeedToEnemyDuration;

    public string LayerName;
    public EnemyInfo m_pEnemyInfo;
    public GameObject popocoRightControl;
    public GameObject Damage;
    public Animation enemyBounceGround;
    public EnemyControlEvent m_pEnemyControlEvent;

    public EnemyControlEvent_StageBossHandler m_pStageBossHandler;

    public SkeletonAnimation HitEffect
    {
        get { return hitEffect; }
        set { hitEffect = value; }
    }

    /// <summary>
    /// The SkeletonAnimation is written both here and onto the shared control event, so both refer
    /// to the same skeleton. The twelve debuff arrays are allocated before the map check, so they
    /// exist even outside the battle map.
    /// </summary>
    public override void InitAwake(EnemyControlEvent _pEnemyControlEvent)
    {
        m_pEnemyControlEvent = _pEnemyControlEvent;
        enemy = m_pEnemyControlEvent.enemy = gameObject.GetComponent<SkeletonAnimation>();
        
        InitValue();

        controllerScreen = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();

        tempPetSubtractAttackToEnemy = new float[4];
        tempPetSubtractDefToEnemy = new float[4];
        tempPetSubtractCritRateToEnemy = new float[4];
        tempPetSubtractCritDamageToEnemy = new float[4];
        tempPetSubtractMovementSpeedToEnemy = new float[4];
        tempPetSubtractAttackSpeedToEnemy = new float[4];

        tempPetSubtractAttackToEnemyDuration = new float[4];
        tempPetSubtractDefToEnemyDuration = new float[4];
        tempPetSubtractCritRateToEnemyDuration = new float[4];
        tempPetSubtractCritDamageToEnemyDuration = new float[4];
        tempPetSubtractMovementSpeedToEnemyDuration = new float[4];
        tempPetSubtractAttackSpeedToEnemyDuration = new float[4];

        // Outside the battle map the battle-only setup is skipped; Run also returns at once there.
        if (GameInformation.CurMap != "Battle")
            return;

        enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;

        damageReference = GameObject.FindWithTag("DamageReference");
        isSkillWillDamage = true;

        poisonDuration = GameInformation.PoisonDuration;
        stunDuration = GameInformation.StunDuration;
        freezeDuration = GameInformation.FreezeDuration;

        // Moving the hit effect to be a sibling of this object means the scale and position set
        // next are in the parent's local space, not this transform's.
        hitEffect.transform.SetParent(transform.parent);

        hitEffect.transform.localScale = Vector3.one;
        hitEffect.transform.localPosition = new Vector3(1.5f, 1, 0);

        // Run reads EnemyInfo every frame with no null check, so it must be on this same
        // GameObject.
        m_pEnemyInfo = GetComponent<EnemyInfo>();
        m_pEnemyInfo.InitSoundDelay(gameObject.name);

        LinkValue();
    }

    public override void InitOnEnable()
    {
        if (GameInformation.CurMap != "Battle")
            return;

        enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
    }

    /// <summary>
    /// Each call adds a new handler component. The handler is created and given this object before
    /// InitValue and before its core is initialised.
    /// </summary>
    public override void Init(EnemyControlEvent _pEnemyControlEvent)
    {
        m_pEnemyControlEvent = _pEnemyControlEvent;

        m_pStageBossHandler = gameObject.AddComponent<EnemyControlEvent_StageBossHandler>();
        m_pStageBossHandler.Init(this);

        InitValue();
        m_pStageBossHandler.GetCore().Init();

        InitForestMonsterType();
        InitContainsBoss();
        InitDelForestType();
        InitDelTargetType();
    }

    /// <summary>
    /// Non-master clients set returnEnemy once they start the Dying animation, so from then on Run
    /// does nothing on those clients.
    /// </summary>
    public override void Run()
    {
        if (GameInformation.CurMap != "Battle" || returnEnemy)
            return;

        if (PhotonNetwork.connected)
        {
            // Non-master clients don't simulate. They only start Dying once, because the animation
            // name check stops a repeat, and they disable the parent's capsule collider.
            if (!PhotonNetwork.isMasterClient)
            {
                if (m_pEnemyInfo.tempHP <= 0 && enemy.AnimationName != "Dying")
                {
                    enemy.loop = false;
                    enemy.AnimationName = "Dying";
                    enemy.state.TimeScale = 1f;
                    returnEnemy = true;
                }

                if (transform.parent.GetComponent<CapsuleCollider>().enabled)
                    transform.parent.GetComponent<CapsuleCollider>().enabled = false;
            }
            else
            {
                // On the master, a collider found disabled, as the non-master branch leaves it, is
                // re-enabled, and the enemy is sent back to walking with its entrance marked done.
                if (!transform.parent.GetComponent<CapsuleCollider>().enabled)
                {
                    transform.parent.GetComponent<CapsuleCollider>().enabled = true;
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                    isEntranceAnimDone = true;
                }
            }
        }

        // The fill origin is right when exactly one of flipX or a negative parent x scale holds,
        // and left otherwise. For example, flipped with scale −1 gives left, and flipped with
        // scale +1 gives right. A Boss-type enemy that has foregroundHp set gets no update.
        if (m_pEnemyInfo.foregroundHp != null)
        {
            if (ForestMonsterType != eMonsterType.Boss && m_pEnemyInfo.foregroundHp.activeInHierarchy)
            {
                if (enemy.skeleton.FlipX)
                {
                    if (transform.parent.localScale.x < 0)
                        m_pEnemyInfo.foregroundHp.GetComponent<Image>().fillOrigin = 0;			// origin left
                    else
                        m_pEnemyInfo.foregroundHp.GetComponent<Image>().fillOrigin = 1;			// origin right
                }
                else
                {
                    if (transform.parent.localScale.x < 0)
                        m_pEnemyInfo.foregroundHp.GetComponent<Image>().fillOrigin = 1;			// origin right
                    else
                        m_pEnemyInfo.foregroundHp.GetComponent<Image>().fillOrigin = 0;			// origin left
                }
            }
        }
        else
        {
            // With no single foreground bar, each active boss HP bar gets the same orientation
            // rule; inactive bars are left as they are.
            for (int n = 0; n < m_pEnemyInfo.BossHPList.Count; n++)
            {
                if (m_pEnemyInfo.BossHPList[n].gameObject.activeSelf)
                {
                    if (enemy.skeleton.FlipX)
                    {
                        if (transform.parent.localScale.x < 0)
                            m_pEnemyInfo.BossHPList[n].fillOrigin = 0;			// origin left
                        else
                            m_pEnemyInfo.BossHPList[n].fillOrigin = 1;			// origin right
                    }
                    else
                    {
                        if (transform.parent.localScale.x < 0)
                            m_pEnemyInfo.BossHPList[n].fillOrigin = 1;			// origin right
                        else
                            m_pEnemyInfo.BossHPList[n].fillOrigin = 0;			// origin left
                    }
                }
            }
        }

        // Landing smoke is spawned only offline or on the master.
        if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient))
        {
            // The enemy counts as landed when both the parent and this object are at a local y of
            // 0.1 or less. hasBounceSmoke latches so one landing spawns one smoke, and it clears
            // once either rises above that height.
            if (transform.parent.localPosition.y <= .1f && transform.localPosition.y <= .1f)
            {
                if (!hasBounceSmoke)
                {
                    hasBounceSmoke = true;

                    // Smoke is taken from the front of the pool, with its animation name cleared
                    // so the name set below restarts it. With an empty pool a new one is built
                    // from the asset bundle prefab and marked as coming from a bounce.
                    if (EnemySpawn.enemySpawn.BounceAnimPool.Count > 0)
                    {
                        bounceAnim = EnemySpawn.enemySpawn.BounceAnimPool[0];
                        bounceAnim.gameObject.SetActive(true);
                        bounceAnim.GetComponent<SkeletonAnimation>().AnimationName = null;
                        EnemySpawn.enemySpawn.BounceAnimPool.RemoveAt(0);
                    }
                    else
                    {
                        bounceAnim = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "BounceSmoke"));
                        bounceAnim.GetComponent<HitEffectsTimer>().fromBounce = true;
                    }

                    // The smoke is set 0.6 units to the left when flipped and to the right
                    // otherwise. Then its local y is forced to −2.8 and its local z is moved by
                    // −0.1.
                    if (enemy.skeleton.FlipX)
                        bounceAnim.transform.position = new Vector3(transform.position.x - .6f, transform.position.y, transform.position.z);
                    else
                        bounceAnim.transform.position = new Vector3(transform.position.x + .6f, transform.position.y, transform.position.z);

                    bounceAnim.transform.localPosition = new Vector3(bounceAnim.transform.localPosition.x, -2.8f, bounceAnim.transform.localPosition.z - .1f);

                    // The first landing during a skill bounce uses Medium. Once smokeAnimCount is
                    // above zero, later landings use Normal.
                    if (smokeAnimCount == 0 && isSkillBouncePlaying)
                    {
                        smokeAnimCount += 1;
                        bounceAnim.GetComponent<SkeletonAnimation>().AnimationName = "Medium";
                        bounceAnim.GetComponent<HitEffectsTimer>().BounceSmokeAnim("Medium");
                    }
                    else
                    {
                        bounceAnim.GetComponent<SkeletonAnimation>().AnimationName = "Normal";
                        bounceAnim.GetComponent<HitEffectsTimer>().BounceSmokeAnim("Normal");
                    }
                }

            }
            else
                hasBounceSmoke = false;
        }

        // At zero or negative HP the three damage flags are set back to true and all debuff, stun
        // and freeze countdowns stop.
        if (m_pEnemyInfo.tempEnemyHp <= 0)
        {
            isSwordWillDamage = isSkillWillDamage = isPetWillDamage = true;
            return;
        }

        // Offline, the local player's HP decides; online, any living player does. With no one
        // alive, every timer below pauses.
        if (!PhotonNetwork.connected)
        {
            if (GameInformation.CurHp <= 0)
                return;
        }
        else
        {
            if (!SomePlayerAlive())
                return;
        }

        for (int i = 0; i < 4; i++)
        {
            // Only slots below the equipped pet count tick, so a slot past that count keeps its
            // remaining time frozen.
            if (GeneratorParent.forestGenerator.petForestEquipped.Count > i)
            {
                if (tempPetSubtractAttackToEnemyDuration[i] > 0)
                {
                    tempPetSubtractAttackToEnemyDuration[i] -= Time.deltaTime;

                    if (tempPetSubtractAttackToEnemyDuration[i] <= 0)
                    {
                        // A fractional debuff is undone by dividing by (1 − fraction). For
                        // example, an attack of 80 after a 0.2 cut becomes 80 / 0.8 = 100. A flat
                        // debuff, such as 15, is added straight back. The int casts truncate, so
                        // the restored value can end up one below the original.
                        if (tempPetSubtractAttackToEnemy[i] <= 9)
                        {
                            m_pEnemyInfo.tempBaseEnemyAttack = (int)((float)m_pEnemyInfo.tempBaseEnemyAttack / (1 - tempPetSubtractAttackToEnemy[i]));
                            m_pEnemyInfo.tempMaxEnemyAttack = (int)((float)m_pEnemyInfo.tempMaxEnemyAttack / (1 - tempPetSubtractAttackToEnemy[i]));
                        }
                        else
                        {
                            m_pEnemyInfo.tempBaseEnemyAttack += (int)tempPetSubtractAttackToEnemy[i];
                            m_pEnemyInfo.tempMaxEnemyAttack += (int)tempPetSubtractAttackToEnemy[i];
                        }

                        tempPetSubtractAttackToEnemy[i] = 0;

                        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                        {
                            // OthersBuffered RPCs are kept by the room, so clients that join later
                            // also get the restored value.
                            transform.parent.GetComponent<PhotonView>().RPC("TempBaseEnemyAttack", PhotonTargets.OthersBuffered, m_pEnemyInfo.tempBaseEnemyAttack);
                            transform.parent.GetComponent<PhotonView>().RPC("TempMaxEnemyAttack", PhotonTargets.OthersBuffered, m_pEnemyInfo.tempMaxEnemyAttack);
                        }
                    }
                }

                if (tempPetSubtractDefToEnemyDuration[i] > 0)
                {
                    tempPetSubtractDefToEnemyDuration[i] -= Time.deltaTime;

                    if (tempPetSubtractDefToEnemyDuration[i] <= 0)
                    {
                        // Defence follows the same rule as attack: a fraction is undone by
                        // dividing, and a flat amount is added back.
                        if (tempPetSubtractDefToEnemy[i] <= 9)
                            m_pEnemyInfo.tempEnemyDEF = (int)((float)m_pEnemyInfo.tempEnemyDEF / (1 - tempPetSubtractDefToEnemy[i]));
                        else
                            m_pEnemyInfo.tempEnemyDEF += (int)tempPetSubtractDefToEnemy[i];

                        tempPetSubtractDefToEnemy[i] = 0;

                        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                            transform.parent.GetComponent<PhotonView>().RPC("TempEnemyDEF", PhotonTargets.OthersBuffered, m_pEnemyInfo.tempEnemyDEF);
                    }
                }

                if (tempPetSubtractMovementSpeedToEnemyDuration[i] > 0)
                {
                    tempPetSubtractMovementSpeedToEnemyDuration[i] -= Time.deltaTime;

                    if (tempPetSubtractMovementSpeedToEnemyDuration[i] <= 0)
                    {
                        // Movement speed is always undone as a fraction. For example, 2.4 with a
                        // 0.4 debuff becomes 2.4 / 0.6 = 4.
                        enemyMoveSpeed /= (1 - tempPetSubtractMovementSpeedToEnemy[i]);
                        enemyMoveSpeedTimescale /= (1 - tempPetSubtractMovementSpeedToEnemy[i]);
                        tempPetSubtractMovementSpeedToEnemy[i] = 0;

                        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                        {
                            // The values sent here are the fields of this class that were just
                            // restored.
                            transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeed", PhotonTargets.OthersBuffered, enemyMoveSpeed);
                            transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeedTimescale", PhotonTargets.OthersBuffered, enemyMoveSpeedTimescale);
                        }
                    }
                }
                if (tempPetSubtractAttackSpeedToEnemyDuration[i] > 0)
                {
                    tempPetSubtractAttackSpeedToEnemyDuration[i] -= Time.deltaTime;

                    if (tempPetSubtractAttackSpeedToEnemyDuration[i] <= 0)
                    {
                        // Attack speed timescale is undone the same fractional way, e.g. 0.7 with
                        // a 0.3 debuff becomes 1.
                        enemyAttackSpeedTimescale /= (1 - tempPetSubtractAttackSpeedToEnemy[i]);
                        tempPetSubtractAttackSpeedToEnemy[i] = 0;

                        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                            transform.parent.GetComponent<PhotonView>().RPC("EnemyAttackSpeedTimescale", PhotonTargets.OthersBuffered, enemyAttackSpeedTimescale);
                    }
                }
            }
        }

        // The stun ends when its time runs out or when the enemy is dying. Its duration is then
        // reset to the global value so the next stun starts full, and the effect is hidden.
        if (isStunFragment)
        {
            if (stunDuration > 0 && enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
                stunDuration -= Time.deltaTime;
            else
            {
                isStunFragment = false;
                stunDuration = GameInformation.StunDuration;
                stunEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
                stunEffect.SetActive(false);
            }
        }

        // Freeze ends the same way as stun. It also restores animation speed and walking, but only
        // if the enemy isn't dying and the controller screen isn't using a skill.
        if (isFreezeFragment)
        {
            if (freezeDuration > 0 && enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying)
                freezeDuration -= Time.deltaTime;
            else
            {
                isFreezeFragment = false;
                freezeDuration = GameInformation.FreezeDuration;
                freezeEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
                freezeEffect.SetActive(false);

                if (enemyBehaviourEvent != EnemyControlEvent.EnemyBehaviourEvent.Dying && !controllerScreen.IsUseSkill)
                {
                    GetComponent<SkeletonAnimation>().timeScale = 1f;
                    enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.WalkToPlayer;
                }
            }
        }
    }
}
