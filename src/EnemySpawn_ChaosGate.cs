/*
 * Spawns chaos gate monsters and scales them by cycle level and elite rank. IsMonsterSpawn walks a
 * list of spawn groups one monster per call and raises the cycle level in ChaosGateData each time
 * it wraps. InstantiateMonster creates the object, from the network on the master client, as a
 * rare Lulu, or from the animation bundle. It then names it, places it through the follow layer
 * manager and registers it. Init rolls a rank through InitEliteMonster and SelectEliteRank, which
 * write the shared buff fields, then multiplies the enemy's stats by them.
 */
using System;
using System.Text.RegularExpressions;
using Spine.Unity;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class EnemySpawn_ChaosGate : EnemySpawn_Base
{
    /// <summary>
    /// World X around which monsters appear. GetMonsterPos adds the offset from
    /// GetMonsterSpwanRandomPos(5) to it.
    /// </summary>
    private const float CHAOSGATE_MONSTERSPAWN_POS = 92f;

    private const float CHAOSGATE_MONSTERSPAWN_RANDOM = 5f;

    /// <summary>
    /// Rolls of 0 to 80 on the 0–100 scale give an ordinary monster, so about 80% of spawns are not
    /// elite.
    /// </summary>
    private const float CHAOSGATE_ELITEMONSTER_PROBABILITY = 80f;

    /// <summary>
    /// Base factor for elite buffs. The top tier uses its cube (125) times the cycle level.
    /// </summary>
    private const float BUFF = 5f;

    /// <summary>
    /// Width of each rank's band on the roll scale, and also the modulus that picks which stat is
    /// buffed.
    /// </summary>
    private const int RANK_GAP = 3;

    /// <summary>
    /// Each cycle level adds 0.3 to the speed factor: cycle 2 gives 1 + 0.6 = 1.6.
    /// </summary>
    private const float BUFF_BONUS_SPEED = 0.3f;

    /// <summary>
    /// Serves both as the 0–100 roll scale and as the spawn height for network-instantiated
    /// monsters.
    /// </summary>
    private const float LULU_GOLD_SPAWN = 100f;

    /// <summary>
    /// Number of reached waves per step in the Lulu chance table.
    /// </summary>
    private const int LULU_WAVE_GAP = 20;

    /// <summary>
    /// Current group in m_listListTest.
    /// </summary>
    private int m_nIDIdx;

    /// <summary>
    /// Next monster within that group.
    /// </summary>
    private int m_nNumIdx;

    private bool m_bFindPool;

    /// <summary>
    /// Only initialised in this class, so all speed growth comes from the cycle bonus.
    /// </summary>
    private float m_fBuffSpeed = 1f;

    /// <summary>
    /// Buff factors from the elite roll. Zero tells Init to leave the stat unchanged.
    /// </summary>
    private float m_fBuffHP;

    private float m_fBuffAtt;

    private float m_fBuffDef;

    /// <summary>
    /// Lulu chance as a fraction, starting at 0.1. It is reset from the wave table after each roll
    /// that spawns no Lulu.
    /// </summary>
    private float m_fLuluSpawn = 0.1f;

    /// <summary>
    /// Set when obj is a Lulu, which makes InstantiateMonster skip Init.
    /// </summary>
    private bool m_bLuluSpawn;

    public override void Init()
    {
        // Must run first, because the lines below read the buff fields it writes. It also tints or
        // scales obj, so obj must already exist.
        InitEliteMonster();

        // The stats live on the EnemyInfo of obj's first child.
        m_pEnemySpawn.m_pEnemyInfo = m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyInfo>();
        // A nonzero HP buff multiplies by its float value: the top tier at cycle 1 gives 125 times
        // the HP.
        m_pEnemySpawn.m_pEnemyInfo.origEnemyHp = m_fBuffHP != 0f ? m_pEnemySpawn.m_pEnemyInfo.origEnemyHp * m_fBuffHP : m_pEnemySpawn.m_pEnemyInfo.origEnemyHp;
        m_pEnemySpawn.m_pEnemyInfo.tempEnemyHp = m_fBuffHP != 0f ? m_pEnemySpawn.m_pEnemyInfo.tempEnemyHp * m_fBuffHP : m_pEnemySpawn.m_pEnemyInfo.tempEnemyHp;
        // Attack and defence multiply by the buff truncated to int, so a rolled 9.7 acts as 9.
        m_pEnemySpawn.m_pEnemyInfo.tempBaseEnemyAttack = m_fBuffAtt != 0f ? m_pEnemySpawn.m_pEnemyInfo.tempBaseEnemyAttack * (int)m_fBuffAtt : m_pEnemySpawn.m_pEnemyInfo.tempBaseEnemyAttack;
        m_pEnemySpawn.m_pEnemyInfo.tempMaxEnemyAttack = m_fBuffAtt != 0f ? m_pEnemySpawn.m_pEnemyInfo.tempMaxEnemyAttack * (int)m_fBuffAtt : m_pEnemySpawn.m_pEnemyInfo.tempMaxEnemyAttack;
        m_pEnemySpawn.m_pEnemyInfo.tempEnemyDEF = m_fBuffDef != 0f ? m_pEnemySpawn.m_pEnemyInfo.tempEnemyDEF * (int)m_fBuffDef : m_pEnemySpawn.m_pEnemyInfo.tempEnemyDEF;
        // Speed and its timescale are scaled on every non-Lulu spawn, elite or not. Cycle 0 leaves
        // them unchanged (factor 1); cycle 3 gives a factor of 1.9.
        m_pEnemySpawn.m_pEnemyInfo.GetComponent<EnemyControlEvent>().enemyMoveSpeed *= m_fBuffSpeed + Singleton<ChaosGateData>.Instance.m_nCycleLevel * EnemySpawn_ChaosGate.BUFF_BONUS_SPEED;
        m_pEnemySpawn.m_pEnemyInfo.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale *= m_fBuffSpeed + Singleton<ChaosGateData>.Instance.m_nCycleLevel * EnemySpawn_ChaosGate.BUFF_BONUS_SPEED;
    }

    public override void InstantiateMonster(string monsterName, int posToPlayer)
    {
        // A non-master client returns below with obj still null.
        m_pEnemySpawn.obj                     = null;
        if (PhotonNetwork.connected)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // Only the master client creates the networked monster, at height 100; the follow
                // layer moves it afterwards.
                m_pEnemySpawn.obj = PhotonNetwork.InstantiateSceneObject(monsterName, new Vector3(0f, EnemySpawn_ChaosGate.LULU_GOLD_SPAWN, 0f), Quaternion.identity, 0, null);
            }
            else
            {
                return;
            }
        }
        else if (!IsLuLuSpawn())
        {
            // Offline, IsLuLuSpawn may already have put a Lulu in obj. Otherwise the monsterName
            // prefab is instantiated from the animation bundle.
            m_pEnemySpawn.obj   = Object.Instantiate(
                AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                    "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, monsterName));
            m_bLuluSpawn = false;
        }
        else
        {
            m_bLuluSpawn = true;
        }
        // Removes digits, hyphens and whitespace, then the last seven characters. For example,
        // "Slime 2(Clone)" becomes "Slime(Clone)" and then "Slime".
        var s   = m_pEnemySpawn.obj.name;
        s       = Regex.Replace(s, @"[\d-]", string.Empty);
        s       = Regex.Replace(s, @"\s", string.Empty);
        m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().OriginalName = s.Substring(0, s.Length - 7);
        // Prefixes InitialName. FollowLayerManager.Run, called next, routes on the first two
        // characters of this new name.
        m_pEnemySpawn.obj.name = m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().InitialName + m_pEnemySpawn.obj.name;
        if (PhotonNetwork.connected)
        {
            // Buffered, so clients that join later also receive the new name.
            m_pEnemySpawn.obj.GetComponent<PhotonView>().RPC("MonsterName", PhotonTargets.OthersBuffered, m_pEnemySpawn.obj.name, m_pEnemySpawn.obj.GetComponent<PhotonView>().viewID);
        }
        // Parents the object under a scrolling layer. When spawning, it also places the object at
        // SelectMonsterPos, which for ChaosGate ignores posToPlayer.
        m_pFollowLayerManager.Run(m_pEnemySpawn.obj, m_pEnemySpawn.position, string.Empty, true, false, posToPlayer);
        StartCoroutine(m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().EntranceAnimationTimer());
        m_pEnemySpawn.obj.gameObject.SetActive(true);

        InstantiateEntranceAnimation(m_pEnemySpawn.obj);
        if (PhotonNetwork.connected)
        {
            PlayerController.playerController.transform.parent.GetComponent<PhotonView>().RPC("EnemyInstantiateEntranceAnimation", PhotonTargets.Others, m_pEnemySpawn.obj.GetComponent<PhotonView>().viewID);
        }
        // Init runs after these two calls, so its multipliers act on whatever values they leave.
        m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyInfo>().EnemyHitPoints();
        m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().setDefaultAfterDying();
        // A Lulu gets no elite roll and no stat or speed scaling.
        if (!m_bLuluSpawn)
        {
            Init();
        }
        // Every spawn that reaches this point is added to the shared enemy pool and the minimap.
        GeneratorParent.forestGenerator.AllEnemyPool.Add(m_pEnemySpawn.obj);
        AddMinimapEnemy();
    }

    /// <summary>
    /// True only while neither Lulu reward field is set. After a Lulu spawns, both spawn branches
    /// stay closed as long as that field stays 1.
    /// </summary>
    public bool IsLuLuEvent()
    {
        return Singleton<ChaosGateData>.Instance.m_nRewardGoldLulu == 0 && Singleton<ChaosGateData>.Instance.m_nRewardLulu == 0;
    }

    public bool IsLuLuSpawn()
    {
        // Returns early without rolling or updating the chance when ChaosGateData turns Lulu
        // spawns off.
        if (!Singleton<ChaosGateData>.Instance.m_bLuluSpawn) return false;
        // One roll on 0–100 serves both checks.
        var luluRandom      = Random.Range(0f, EnemySpawn_ChaosGate.LULU_GOLD_SPAWN);
        // The gold Lulu wins when the roll is at most the chance times 100. A chance of 0.3
        // accepts rolls up to 30, and a chance of 1.0 accepts every roll while IsLuLuEvent holds.
        if (luluRandom <= m_fLuluSpawn * EnemySpawn_ChaosGate.LULU_GOLD_SPAWN && IsLuLuEvent())
        {
            m_pEnemySpawn.obj                 = Instantiate(Resources.Load("ChaosGate_Test/LULU Gold_Test")) as GameObject;
            Singleton<ChaosGateData>.Instance.m_nRewardGoldLulu     = 1;
            Singleton<ChaosGateData>.Instance.m_nLuluSpawnCount     = 1;
            return true;
        }
        if (luluRandom <= m_fLuluSpawn && IsLuLuEvent())
        {
            m_pEnemySpawn.obj                 = Instantiate(Resources.Load("ChaosGate_Test/LULU_Test")) as GameObject;
            Singleton<ChaosGateData>.Instance.m_nRewardLulu         = 1;
            Singleton<ChaosGateData>.Instance.m_nLuluSpawnCount     = 1;
            return true;
        }
        // Sets next call's chance from reached wave / 20 using integer division. Waves 0–19 give
        // 0.1, 20–39 give 0.3, 40–59 give 0.5, 60–79 give 0.7, and 80 or more give 1.0.
        switch (Singleton<ChaosGateData>.Instance.m_nReachWave / EnemySpawn_ChaosGate.LULU_WAVE_GAP)
        {
            case 0:
                m_fLuluSpawn        = 0.1f; break;  //10%
            case 1:
                m_fLuluSpawn        = 0.3f; break;  //30%
            case 2:
                m_fLuluSpawn        = 0.5f; break;  //50%
            case 3:
                m_fLuluSpawn        = 0.7f; break;  //70%
            default:
                m_fLuluSpawn        = 1.0f; break;  //100%
        }
        return false;
    }

    /// <summary>
    /// posToPlayer is not used. The result is 92 plus the random offset.
    /// </summary>
    public override float GetMonsterPos(int posToPlayer)
    {
        return CHAOSGATE_MONSTERSPAWN_POS + GetMonsterSpwanRandomPos(CHAOSGATE_MONSTERSPAWN_RANDOM);
    }

    /// <summary>
    /// The wave count is not used. Each call spawns at most one monster, and IsMonsterSpawn's
    /// result is discarded.
    /// </summary>
    public override void SpawnMonster(int _nWaveCnt)
    {
        IsMonsterSpawn();
    }

    /// <summary>
    /// Called only from InitEliteMonster, after obj exists.
    /// </summary>
    public void SelectEliteRank(int _nBuffType, int _nEliteRank)
    {
        // Maps a rank to a level by its distance from SIX modulo 3, plus 1. FIVE (84) gives (84 −
        // 80) % 3 + 1 = 2. SIX gives 1, and every other rank passed here also gives 2.
        int nSelectRank = (_nEliteRank - (int)EEliteRank.SIX) % RANK_GAP + 1;
        int nCount      = Singleton<ChaosGateData>.Instance.m_nCycleLevel;
        // The buff type mod 3 chooses the randomly buffed stat and the tint: 0 is HP and green, 1
        // is attack and red, 2 is defence and magenta. A negative buff type leaves a negative
        // remainder in C#, which matches no case, so nothing is set.
        switch (_nBuffType % RANK_GAP)
        {
            case 0:
                // The range runs from 5 + 3(level − 1) to 5 + 3·level·cycle. Level 2 at cycle 1
                // gives 8 to 11.
                m_fBuffHP   = Random.Range(BUFF + RANK_GAP * (nSelectRank - 1), BUFF + RANK_GAP * nSelectRank * nCount);
                m_fBuffAtt *= BUFF * nSelectRank;
                m_fBuffDef *= BUFF * nSelectRank;
                // The tint goes on the Spine skeleton of obj's first child.
                m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<SkeletonAnimation>().Skeleton.SetColor(Color.green);
                break;
            case 1:
                m_fBuffAtt  = Random.Range(BUFF + RANK_GAP * (nSelectRank - 1), BUFF + RANK_GAP * nSelectRank * nCount);
                m_fBuffHP  *= BUFF * nSelectRank;
                m_fBuffDef *= BUFF * nSelectRank;
                m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<SkeletonAnimation>().Skeleton.SetColor(Color.red);
                break;
            case 2:
                m_fBuffDef  = Random.Range(BUFF + RANK_GAP * (nSelectRank - 1), BUFF + RANK_GAP * nSelectRank * nCount);
                m_fBuffAtt *= BUFF * nSelectRank;
                m_fBuffHP  *= BUFF * nSelectRank;
                m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<SkeletonAnimation>().Skeleton.SetColor(new Color(1, 0, 1, 1));
                break;
        }
    }

    public void InitEliteMonster()
    {
        // Buffs start at zero, so the *= lines below keep them zero; only the assignments (a
        // rank's Random.Range, the top tier's) set a nonzero value.
        m_fBuffHP = m_fBuffAtt = m_fBuffDef = 0f;

        // One roll on the 0–100 scale chooses the tier. The bands are tested from the lowest
        // threshold up, so each branch covers only the slice above the previous one.
        float nRandom   = Random.Range(0f, EnemySpawn_ChaosGate.LULU_GOLD_SPAWN);
        int nCount      = Singleton<ChaosGateData>.Instance.m_nCycleLevel;
        // Rolls up to 80 end here as ordinary monsters.
        if (nRandom <= EnemySpawn_ChaosGate.CHAOSGATE_ELITEMONSTER_PROBABILITY)
        {
            m_fBuffHP  *= EnemySpawn_ChaosGate.BUFF;
            m_fBuffAtt *= EnemySpawn_ChaosGate.BUFF;
            m_fBuffDef *= EnemySpawn_ChaosGate.BUFF;
            return;
        }

        // Above 80, each rank owns a three-wide band. A roll of 85.4 is above 83, so it misses SIX
        // and lands in FIVE (up to 87), with buff type 85 − 84 = 1, attack.
        if (nRandom <= (int)EEliteRank.SIX + EnemySpawn_ChaosGate.RANK_GAP)
        {
            SelectEliteRank((int)nRandom - (int)EEliteRank.SIX, (int)EEliteRank.SIX);
        }
        else if (nRandom <= (int)EEliteRank.FIVE + EnemySpawn_ChaosGate.RANK_GAP)
        {
            SelectEliteRank((int)nRandom - (int)EEliteRank.FIVE, (int)EEliteRank.FIVE);
        }
        else if (nRandom <= (int)EEliteRank.FOUR + EnemySpawn_ChaosGate.RANK_GAP)
        {
            SelectEliteRank((int)nRandom - (int)EEliteRank.FOUR, (int)EEliteRank.FOUR);
        }
        else if (nRandom <= (int)EEliteRank.THREE + EnemySpawn_ChaosGate.RANK_GAP)
        {
            SelectEliteRank((int)nRandom - (int)EEliteRank.THREE, (int)EEliteRank.THREE);
        }
        else if (nRandom <= (int)EEliteRank.TWO + EnemySpawn_ChaosGate.RANK_GAP)
        {
            SelectEliteRank((int)nRandom - (int)EEliteRank.TWO, (int)EEliteRank.TWO);
            // Rank TWO also doubles the object's scale, and ONE below triples it.
            m_pEnemySpawn.obj.transform.localScale = Vector3.one * 2;
        }
        else if (nRandom <= (int)EEliteRank.ONE + EnemySpawn_ChaosGate.RANK_GAP)
        {
            SelectEliteRank((int)nRandom - (int)EEliteRank.ONE, (int)EEliteRank.ONE);
            m_pEnemySpawn.obj.transform.localScale = Vector3.one * 3;
        }
        else if (nRandom > (int)EEliteRank.ZERO)
        {
            // Rolls above 99 form the top tier. Every stat gets 5³ × cycle (125 at cycle 1, 250 at
            // cycle 2) and the skeleton is tinted black. At cycle 0 this is 0, which Init treats
            // as no buff.
            m_fBuffHP    = EnemySpawn_ChaosGate.BUFF * EnemySpawn_ChaosGate.BUFF * EnemySpawn_ChaosGate.BUFF * nCount;
            m_fBuffAtt   = EnemySpawn_ChaosGate.BUFF * EnemySpawn_ChaosGate.BUFF * EnemySpawn_ChaosGate.BUFF * nCount;
            m_fBuffDef   = EnemySpawn_ChaosGate.BUFF * EnemySpawn_ChaosGate.BUFF * EnemySpawn_ChaosGate.BUFF * nCount;
            m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<SkeletonAnimation>().Skeleton.SetColor(new Color(0f, 0f, 0f, 1));
        }
    }

    public bool IsMonsterSpawn()
    {
        // Once every group has been used, the walk restarts at the first group and the shared
        // cycle level rises, which strengthens later buffs and speeds.
        if (m_nIDIdx >= InitializeData.Instance.m_listListTest.Count)
        {
            m_nIDIdx = 0;
            Singleton<ChaosGateData>.Instance.m_nCycleLevel++;
        }
        while (m_nIDIdx < InitializeData.Instance.m_listListTest.Count)
        {
            // This inner loop runs at most once per call. It spawns the next monster of the
            // current group, advances m_nNumIdx and returns true.
            while (m_nNumIdx < InitializeData.Instance.m_listListTest[m_nIDIdx].Count)
            {
                // Each entry's Key indexes MonsterNameSpawn to get the prefab name. The position
                // argument is 0.
                SpawnMonster(GameInformation.MonsterNameSpawn[InitializeData.Instance.m_listListTest[m_nIDIdx][m_nNumIdx++].Key], 0);
                return true;
            }
            // When a group is exhausted or empty, this call only moves to the next group and
            // returns false, so the following call spawns from it.
            if (m_nNumIdx >= InitializeData.Instance.m_listListTest[m_nIDIdx].Count)
            {
                m_nIDIdx++;
                m_nNumIdx = 0;
                return false;
            }
        }
        // Reached only when there are no groups at all, in which case every call also raises the
        // cycle level.
        return false;
    }

    /// <summary>
    /// Lower bound of each rank's roll band. Each band is three wide above its value, and SIX
    /// starts just above the 80 cutoff for non-elites.
    /// </summary>
    public enum EEliteRank
    {
        ZERO    = 99,
        ONE     = 96,
        TWO     = 93,
        THREE   = 90,
        FOUR    = 87,
        FIVE    = 84,
        SIX     = 80,
        END     = 81
    }
}
