/*
 * Drives one computer-controlled fighter in the arena over Photon. It waits for its data and then
 * builds its Spine skeleton, HP bar and skill cooldown table. On the master client only, it then
 * runs a state machine that chases, attacks, casts skills, reacts to hits and flees. Setup runs
 * InsteadStart → Initialize → WaitForPlayer → the Init steps, and loadDone turns true five seconds
 * later, which gates all hit handling. Hits arrive through OnTriggerEnter, are routed by attacker
 * type to one of three damage calculators, and all end in AiTakeDamage, which updates HP and
 * mirrors text, effects and the bar by RPC. m_status is the shared state that NowStatus reads and
 * that Hit, Skill, Attack, Move and the Target getter rewrite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System;

/// <summary>
/// Sits on a child of the networked root: AiRoot, ViewID and every RPC go through transform.parent,
/// so the parent must carry the PhotonView.
/// </summary>
public class AIControlEvent_Arena : MonoBehaviour
{

    /// <summary>
    /// Reassigned by every Awake, so with several AIs it holds the most recently awakened one; each
    /// instance is also added to ArenaGenerator.enemyAiList.
    /// </summary>
    public static AIControlEvent_Arena aiControlEventArena;
    /// <summary>
    /// States for the NowStatus loop. Run, Chase and RunAway all move toward destination, Threat
    /// casts the ranged skill, and Hit only idles the loop until the Hit coroutine picks the next
    /// state.
    /// </summary>
    public enum Status
    {
        Idle,
        Run,
        RunAway,
        Chase,
        Attack,
        Skill,
        Threat,
        Die,
        Hit
    }

    public const string GAME_VERSION = "0.1";
    /// <summary>
    /// Read from the parent's PhotonView on every call rather than cached.
    /// </summary>
    public int ViewID
    {
        get { return transform.parent.GetComponent<PhotonView>().viewID; }
    }
    /// <summary>
    /// Its parent must carry a Canvas; HPBarInit reconfigures that canvas and HpSliderChange fills
    /// this object's first child image.
    /// </summary>
    public GameObject HpBar;

    private SkeletonAnimation aiSkel;
    /// <summary>
    /// Resolved lazily on first read; InitAnim assigns it explicitly before the skeleton data is
    /// replaced.
    /// </summary>
    public SkeletonAnimation AiSkel
    {
        get
        {
            if (aiSkel == null)
            {
                aiSkel = GetComponent<SkeletonAnimation>();
            }
            return aiSkel;
        }
        set
        {
            aiSkel = value;
        }
    }


    private Transform aiRoot;
    /// <summary>
    /// Defaults to the parent transform; clamping, movement, spawn placement and the death
    /// knock-back all act on this root rather than on this object.
    /// </summary>
    public Transform AiRoot
    {

        get
        {
            if (aiRoot == null)
            {
                aiRoot = transform.parent;
            }
            return aiRoot;
        }

        set
        {
            aiRoot = value;
        }
    }

    /// <summary>
    /// True only while connected and acting as master client; clamping, target tracking and the AI
    /// loop run only where this holds.
    /// </summary>
    private bool Master
    {
        get { return (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true); }
    }

    /// <summary>
    /// lengthX and lengthY equal the extents of the clamp rectangle below: 14.79 − (−16.59) = 31.38
    /// and −3.065 − (−12.205) = 9.14. RunAway scales its random offsets by them.
    /// </summary>
    const float lengthX = 31.38f;
    const float lengthY = 9.14f;

    /// <summary>
    /// Upper corner of the rectangle that FixedUpdate and Move keep the root inside; minX and minY
    /// give the lower corner.
    /// </summary>
    const float maxX = 14.79f;
    const float maxY = -3.065f;

    const float minX = -16.59f;
    const float minY = -12.205f;

    /// <summary>
    /// Filled by ChangeArmor with the seven atlas names in shirt, short, gloves, boots, sword,
    /// hair, face order.
    /// </summary>
    private string[] EquipmentItemName;
    public ArenaPlayerData playerData;
    public ArenaPlayerData aiArenaData;
    public AIPlayerData aiPlayerData;
    /// <summary>
    /// Taken from aiPlayerData in InsteadStart; InitBaseInfo and every hit rewrite its MaxHp and
    /// CurHp.
    /// </summary>
    public OtherGameStatsInfo AIStatInfo;
    public GameObject EnemyObject;
    /// <summary>
    /// Registers with the generator and hides the mesh at once. Initialize shows the renderer again
    /// only after skeleton, armor, position and HP bar are set.
    /// </summary>
    private void Awake()
    {
        aiControlEventArena = this;
        ArenaGenerator.arenaGenerator.enemyAiList.Add(this);
        GetComponent<MeshRenderer>().enabled = false;
    }

    void Start()
    {
    }

    /// <summary>
    /// Reused skill-effect objects, found by the name "&lt;skill&gt;_&lt;owner name&gt;" in
    /// InstantiateSkillEffect; InsteadStart replaces it with an empty list.
    /// </summary>
    public List<GameObject> SkillEffectAnimPool;
    [SerializeField]
    private Transform m_target;
    /// <summary>
    /// Horizontal reach for ChaseCheck; the vertical band there is a fixed 0.5.
    /// </summary>
    private const float AttackDistance = 3f;

    /// <summary>
    /// Spine object replayed by InstantiateHitEffect for each landed hit.
    /// </summary>
    public SkeletonAnimation HitEffect;
    public AIControlEvent_Arena.Status m_status;

    /// <summary>
    /// While set, AiTakeDamage diverts tempPetAdditionalAbsorbDamageToPlayer, a fraction, of each
    /// hit to this pet; AlexiaBuffTime clears both when the duration runs out.
    /// </summary>
    public GameObject absorbDamageCompanion;
    public float tempPetAdditionalAbsorbDamageToPlayer;
    public float tempPetAdditionalAbsorbDamageToPlayerDuration;

    /// <summary>
    /// Anchor for the floating damage, Miss and Absorb texts; HPBarInit places it 5.82 units above
    /// the fighter.
    /// </summary>
    public GameObject playerTextPosition;
    public Vector3 targetPos;

    /// <summary>
    /// Set five seconds after setup in Initialize; until then OnTriggerEnter ignores every
    /// collider.
    /// </summary>
    public bool loadDone;
    public bool isFrontHit;
    /// <summary>
    /// Counts the absorb buff down by frame time. For example, a 5 s duration reaches zero after
    /// about 300 frames at 60 fps, and then the ratio drops to 0 and the companion link is cleared.
    /// It runs on every client, so each side expires its own copy.
    /// </summary>
    public void AlexiaBuffTime()
    {
        if (tempPetAdditionalAbsorbDamageToPlayerDuration > 0)
        {
            tempPetAdditionalAbsorbDamageToPlayerDuration -= Time.deltaTime;
            if (tempPetAdditionalAbsorbDamageToPlayerDuration <= 0)
            {
                tempPetAdditionalAbsorbDamageToPlayer = 0;
                absorbDamageCompanion = null;
            }
        }
    }
    /// <summary>
    /// FPS and the buff timer run on every client. Only the master refreshes targetPos, and reading
    /// Target here may also retarget through the property's lock-on logic.
    /// </summary>
    private void Update()
    {
        FPS();
        AlexiaBuffTime();
        if (!Master)
        {
            return;
        }
        if (Target != null)
        {
            targetPos = Target.position;
        }
    }

    /// <summary>
    /// Frame-counter state for FPS; CurFps stays 0 until the first full second has passed.
    /// </summary>
    float time = 0f;
    int Fps = 0;
    float CurFps = 0;
    /// <summary>
    /// Normal playback speed, restored after hit reactions and at death.
    /// </summary>
    public float animTimeScale = 1;

    /// <summary>
    /// Counts frames, and once the accumulated time passes one second it stores the count as CurFps
    /// and restarts. For example, 61 frames in 1.01 s gives CurFps = 61. Move divides by this value
    /// to keep speed per second steady.
    /// </summary>
    void FPS()
    {
        Fps++;
        time += Time.deltaTime;
        if (time > 1f)
        {
            CurFps = Fps;
            time = 0f;
            Fps = 0;
        }
    }

    /// <summary>
    /// On the master, keeps the root within x −16.59…14.79 and y −12.205…−3.065 every physics step.
    /// For example, a root at (15.2, −2.0) ends at (14.79, −3.065). The two-argument Vector3
    /// constructor leaves z at 0 whenever a clamp fires.
    /// </summary>
    private void FixedUpdate()
    {
        if (!Master)
        {
            return;
        }
        if (AiRoot.position.x < minX)
        {
            AiRoot.position = new Vector3(minX, AiRoot.position.y);
        }
        if (AiRoot.position.y < minY)
        {
            AiRoot.position = new Vector3(AiRoot.position.x, minY);
        }

        if (AiRoot.position.x > maxX)
        {
            AiRoot.position = new Vector3(maxX, AiRoot.position.y);
        }
        if (AiRoot.position.y > maxY)
        {
            AiRoot.position = new Vector3(AiRoot.position.x, maxY);
        }
    }


    /// <summary>
    /// Acts only on a pet skill bullet whose companion still has isPetWillBuffPlayer set. The flag
    /// is cleared before CheckBuff runs, so further hits from the same skill no longer match the
    /// condition.
    /// </summary>
    public void PetBuffCheck(Collider col)
    {
        if (col.tag.Equals("DamagePet") && col.name.Contains("Skill")
           && col.GetComponent<EnemyBulletDamage>() != null
            && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().isPetWillBuffPlayer
                 && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.tag == "Pet")
        {
            col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().isPetWillBuffPlayer = false;
            col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().CheckBuff();
        }
        return;
    }


    /// <summary>
    /// Stores the attacking object, which AlexiaBuffCheck later passes to the absorbing pet as the
    /// damage source. It starts from the collider's scene root and then takes that root's first
    /// child.
    /// </summary>
    public void EnemyRootCheck(Collider col)
    {
        EnemyObject = col.transform.root.gameObject;//pet object or player object;
        if (EnemyObject.tag != "Pet" || EnemyObject.tag != "AIPet" || EnemyObject.tag != "EnemyPet")
        {
            EnemyObject = EnemyObject.transform.GetChild(0).gameObject;//other object
        }
    }
    /// <summary>
    /// Applies only to enemy colliders that pass Check. A pet bullet is destroyed after touching
    /// this fighter when its current animation is a Skill, Attack1 or Attack2 whose matching
    /// DirectToPlayer flag is off. Skill bullets from Ariel or Hilera are kept. DestroyObject
    /// receives the animation name.
    /// </summary>
    public void BulletRemove(Collider col)
    {
        if (!Check(col))
        {
            return;
        }
        if (col.GetComponent<EnemyBulletDamage>() != null)
        {
            //direct to attack not remove

            if ((!col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill")
                && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera"))
                || (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack1"))
                || (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack2")))
            {

                col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName);
            }
        }
    }
    /// <summary>
    /// Only the master keeps this collider enabled (see Initialize), so damage is computed on one
    /// client and spread to the others by RPC.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        PhotonView_Arena pView = PhotonView_Arena.Get(col);
        if (!loadDone)
        {
            return;
        }

        if (!Check(col))
        {
            return;
        }


        // Runs before the damage checks so that AlexiaBuffCheck hands absorbed damage to the pet
        // with the current source.
        EnemyRootCheck(col);

        // Routes by the attacker's play mode. Any other mode is treated as AI unless the root is
        // tagged AiSkill, the tag InstantiateSkillEffect gives Sword Cannon projectiles.
        switch (pView.PlayMode)
        {
            case ePlayerMod.Player:
                TakePlayerAttackCheck(col);
                break;
            case ePlayerMod.Pet:
                TakePetAttackCheck(col);
                break;
            case ePlayerMod.AI:
                TakeAIAttackCheck(col);
                break;
            default:
                if (!col.transform.root.tag.Equals("AiSkill"))
                {
                    TakeAIAttackCheck(col);
                }
                break;
        }

        // Runs after damage, so pet bullets are removed only once their hit has been counted.
        BulletRemove(col);
    }

    private void OnTriggerExit(Collider col)
    {

    }

    /// <summary>
    /// Polls every 0.8 s until aiPlayerData has been assigned; nothing else in setup runs before
    /// that.
    /// </summary>
    public IEnumerator InsteadStart()
    {

        while (aiPlayerData == null)
        {
            yield return new WaitForSeconds(0.8f);
        }
        aiArenaData = aiPlayerData.aiArenaData;
        AIStatInfo = aiPlayerData.AIStatInfo;

        // Seeds skillCoolTime with each equipped skill's full cooldown, which Skill reads as
        // "ready". An empty name is logged and skipped. A repeated name makes Dictionary.Add
        // throw, which is also logged, so only the first entry stays.
        AIStatInfo.EquippedSkillsSlotList.ForEach((slot) =>
       {
           try
           {
               if (string.IsNullOrEmpty(slot.SkillItemData.skillName))
               {
                   throw new Exception("NULL NAME");
               }
               skillCoolTime.Add(slot.SkillItemData.skillName, slot.SkillItemData.currentSkillCooldown);
           }
           catch (Exception e)
           {
               Debug.LogError(e.Message);
           }
           return;
       });


        //skill effect anim pool
        SkillEffectAnimPool = new List<GameObject>();
        // Initialize sets arenaView synchronously before its first yield. AddAIInfo reads
        // arenaView.Team, so it must stay after this call.
        StartCoroutine(Initialize());
        AddAIInfo();
        // In arena type 1 the equipped pets from ArenaHandler.aiPlayerData are summoned with their
        // slot index, and this root joins AllEnemyPool.
        if (ArenaHandler.GetArenaType() == 1)
        {
            for (int i = 0; i < ArenaHandler.aiPlayerData.AIStatInfo.PetEquipSlotList.Count; i++)
            {
                if (ArenaHandler.aiPlayerData.AIStatInfo.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
                {
                    ArenaGenerator.arenaGenerator.PetSummon(ArenaHandler.aiPlayerData.AIStatInfo.PetEquipSlotList[i].PetItemData, i, ArenaHandler.isUser, this.transform.root.gameObject);
                }
            }
            ArenaGenerator.arenaGenerator.AllEnemyPool.Add(this.transform.root.gameObject);
        }
    }


    /// <summary>
    /// Only for the two 3v3 kinds: suffixes the root's name with the team name at aiDataIndex. It
    /// then registers that name in the enemy or the alias name list, live dictionary and object
    /// list, depending on whether its team differs from the local one. The live dictionaries use
    /// Add, so aiDataIndex must be unique per side.
    /// </summary>
    private void AddAIInfo()
    {
        if (ArenaStaticData.m_eMatchKind == eMatchKind.is3vs3_Ai ||
                                          ArenaStaticData.m_eMatchKind == eMatchKind.is3vs3_Solo)
        {
            if (!arenaView.Team.Equals(ArenaStaticData.m_eTeam))
            {
                transform.parent.gameObject.name = string.Format("{0}_{1}", transform.parent.gameObject.name, ArenaStaticData.arenaEnemyTeamName[aiPlayerData.aiDataIndex]);

                ArenaGenerator.arenaGenerator.enemyNames.Add(ArenaStaticData.arenaEnemyTeamName[aiPlayerData.aiDataIndex]);
                ArenaGenerator.arenaGenerator.enemyLiveDict.Add(ArenaStaticData.arenaEnemyTeamName[aiPlayerData.aiDataIndex], true);
                ArenaGenerator.arenaGenerator.enemyObj.Add(AiRoot.gameObject);
            }
            else
            {
                transform.parent.gameObject.name = string.Format("{0}_{1}", transform.parent.gameObject.name, ArenaStaticData.arenaAliasTeamName[aiPlayerData.aiDataIndex]);

                ArenaGenerator.arenaGenerator.aliasNames.Add(ArenaStaticData.arenaAliasTeamName[aiPlayerData.aiDataIndex]);
                ArenaGenerator.arenaGenerator.aliasLiveDict.Add(ArenaStaticData.arenaAliasTeamName[aiPlayerData.aiDataIndex], true);
                ArenaGenerator.arenaGenerator.aliasObj.Add(AiRoot.gameObject);
            }
        }
    }

    /// <summary>
    /// Holds Initialize until the Target getter finds a living enemy. In 3v3 it first waits for
    /// playerReadyDone. Each pass rebuilds the team lists when allPlayer exists, and the loop
    /// condition's read of Target calls LockOnTarget on those lists.
    /// </summary>
    private IEnumerator WaitForPlayer()
    {

        WaitForSeconds waitForSeconds = new WaitForSeconds(0.5f);

        while (Target == null)
        {
            if (ArenaStaticData.is3VS3 && !ArenaGenerator.arenaGenerator.playerReadyDone)
            {
                yield return waitForSeconds;
                continue;
            }

            if (ArenaGenerator.arenaGenerator.allPlayer != null)
            {
                InitTeamList();
            }

            yield return waitForSeconds;
        }
    }

    /// <summary>
    /// Step order matters. arenaView is needed by WaitForPlayer and InitTeamList, and InitAnim must
    /// build the skeleton before the renderer is shown. InitSkills reads the skillCoolTime filled
    /// in InsteadStart.
    /// </summary>
    private IEnumerator Initialize()
    {
        arenaView = PhotonView_Arena.Get(this);

        yield return StartCoroutine(WaitForPlayer());
        // Only the master keeps a live collider, so only it receives OnTriggerEnter hits.
        if (!PhotonNetwork.isMasterClient)
        {
            GetComponent<CapsuleCollider>().enabled = false;
        }
        else
        {
            GetComponent<CapsuleCollider>().enabled = true;
        }

        InitBaseInfo();
        InitAnim();
        InitPosition();
        InitSkills();
        HPBarInit();
        GetComponent<MeshRenderer>().enabled = true;
        // Grace period: hits are ignored until loadDone becomes true after these five seconds.
        // Non-master clients stop here, and only the master runs the decision loop.
        yield return new WaitForSeconds(5f);
        loadDone = true;
        if (!Master)
        {
            yield break;
        }
        yield return StartCoroutine(NowStatus());
    }

    /// <summary>
    /// Spends MP, shows the effect locally and on other clients, plays the skill's sounds and its
    /// "[Skill] " animation, then waits for that animation's length so the caller resumes after the
    /// cast.
    /// </summary>
    IEnumerator DoSkill(SkillsSlot curSkill, int mpCost)
    {
        string skillName = curSkill.SkillItemData.skillName;
        aiPlayerData.AIStatInfo.CurMp -= mpCost;
        MpSliderChange();
        InstantiateSkillEffect(skillName, AiRoot.gameObject);

        if (PhotonNetwork.connected)
        {
            arenaView.photonView.RPC("AiInstantiateSkillEffect", PhotonTargets.Others, skillName, arenaView.photonView.viewID);
            Debug.Log("SkillUsed by " + arenaView.photonView.viewID);
        }

        // Every listed skill plays its own "<character>_<skill>" sound. Only Sword Impact differs:
        // for CharacterPlayer 1 it plays strFemaleSkillName[0] or [1], picked by integer
        // Random.Range(0, 2).
        if (skillName == "Bash")
        {
            SetSFX(skillName);
        }
        else if (skillName == "Charge")
        {
            SetSFX(skillName);
        }
        else if (skillName == "Blade Rain")
        {
            SetSFX(skillName);
        }
        else if (skillName == "Fatal Slash")
        {
            SetSFX(skillName);
        }
        else if (skillName == "Madness")
        {
            SetSFX(skillName);
        }
        else if (skillName == "Raging Force")
        {
            SetSFX(skillName);
        }
        else if (skillName == "Tornado Slash")
        {
            SetSFX(skillName);
        }
        else if (skillName == "Sword Cannon")
        {
            SetSFX(skillName);
        }
        else if (skillName == "Sword Impact")
        {

            if (aiPlayerData.AIStatInfo.CharacterPlayer == 1) //(0:Male, 1:Female)
                SetSFX(strFemaleSkillName[UnityEngine.Random.Range(0, 2)]);
            else
                SetSFX(skillName);
        }
        else if (skillName == "Unlimited Blades")
        {
            SetSFX(skillName);
        }
        PlayAnim("[Skill] " + skillName);

        // A second pooled sound, keyed by the bare skill name, plays alongside the
        // character-prefixed one.
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(skillName);

        // GetAnimLength reads AiSkel.AnimationName, so it measures the skill animation just
        // started.
        yield return new WaitForSeconds(GetAnimLength());
    }

    private string[] strMaleSkillName = { "Bash", "Sword Impact" };
    private string[] strFemaleSkillName = { "Bash", "Raging Force" };

    /// <summary>
    /// Per-skill readiness: it holds the full cooldown while ready and 0 while cooling.
    /// SkillCoolTimeCheck sets and restores it, and Skill compares it against the skill's cooldown.
    /// </summary>
    private Dictionary<string, float> skillCoolTime = new Dictionary<string, float>();
    /// <summary>
    /// Built from skillCoolTime's keys in InitSkills; Skill picks a random index into it.
    /// </summary>
    private List<string> skillsNames = new List<string>();

    /// <summary>
    /// Marks the skill as cooling and waits in real time, unaffected by Time.timeScale. It then
    /// restores the current cooldown from the equipped slot. For example, an 8 s skill reads 0 for
    /// 8 s, then 8 again.
    /// </summary>
    IEnumerator SkillCoolTimeCheck(float time, string skillName)
    {
        skillCoolTime[skillName] = 0;
        yield return new WaitForSecondsRealtime(time);
        skillCoolTime[skillName] = AIStatInfo.EquippedSkillsSlotList.Find(x => x.SkillItemData.skillName.Equals(skillName)).SkillItemData.currentSkillCooldown;
    }

    /// <summary>
    /// Folds defense into HP, multiplies by ten and fills HP. For example, MaxHp 500 and Defense 20
    /// give (500 + 20) × 10 = 5200. It rewrites the shared stats, so it must run once per setup.
    /// </summary>
    private void InitBaseInfo()
    {
        AIStatInfo.MaxHp = AIStatInfo.MaxHp + AIStatInfo.Defense;
        AIStatInfo.MaxHp *= 10;
        AIStatInfo.CurHp = AIStatInfo.MaxHp;
    }

    /// <summary>
    /// Copies the cooldown keys into skillsNames and logs them; calling it again would append
    /// duplicates.
    /// </summary>
    private void InitSkills()
    {
        foreach (KeyValuePair<string, float> x in skillCoolTime)
        {
            skillsNames.Add(x.Key);
        }

        foreach (string x in skillsNames)
        {
            Debug.Log(x);
        }
    }

    /// <summary>
    /// Spawn rows use a base y of −6.5. In 3v3, index 0 stays at −6.5, index 1 moves to −3.5 and
    /// any other index to −9.5, with Blue on ArenaSpawn1_x and other teams on ArenaSpawn2_x.
    /// Outside 3v3 the AI always spawns at (ArenaSpawn2_x, −6.5).
    /// </summary>
    private void InitPosition()
    {
        float pos = -6.5f;
        if (ArenaStaticData.is3VS3)
        {
            float id = aiPlayerData.aiDataIndex == 0 ? pos : aiPlayerData.aiDataIndex == 1 ? pos + 3f : pos - 3f;
            if (arenaView.Team == eTeam.Blue)
            {
                AiRoot.position = new Vector3(ArenaStaticData.ArenaSpawn1_x, id);
            }
            else
            {
                AiRoot.position = new Vector3(ArenaStaticData.ArenaSpawn2_x, id);
            }
        }
        else
        {
            AiRoot.position = new Vector3(ArenaStaticData.ArenaSpawn2_x, pos);
        }
    }

    /// <summary>
    /// Order matters. Atlases are prepared first, then the skeleton data is replaced with a fresh
    /// copy of the gender-matching asset and Initialize(true) rebuilds the skeleton from it. Only
    /// then are armor, facing and the looping idle applied to the new skeleton. Blue-team AIs start
    /// flipped.
    /// </summary>
    private void InitAnim()
    {
        aiPlayerData.InitAtlas();
        AiSkel = GetComponent<SkeletonAnimation>();

        AiSkel.state.SetAnimation(0, "empty", false);
        bool isFlipx = arenaView.Team == eTeam.Blue ? true : false;

        AiSkel.skeletonDataAsset = Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion
             , AIStatInfo.CharacterPlayer.Equals(0) ? SkeletonNames.Male_All : SkeletonNames.Female_All));

        AiSkel.Initialize(true);

        ChangeArmor(AIStatInfo.CharacterPlayer);

        AiSkel.skeleton.FlipX = isFlipx;
        AiSkel.AnimationName = "empty";
        AiSkel.state.SetAnimation(0, "[Battle] Idle1", true);
        AiSkel.state.TimeScale = animTimeScale;

    }
    /// <summary>
    /// Rebuilds both lists from every PhotonView_Arena in the scene, split by whether its team
    /// equals this AI's own.
    /// </summary>
    private void InitTeamList()
    {
        myTeam.Clear();
        enemyTeam.Clear();

        List<PhotonView_Arena> tempList = new List<PhotonView_Arena>();
        tempList.AddRange(FindObjectsOfType<PhotonView_Arena>());

        foreach (PhotonView_Arena x in tempList)
        {
            if (x.Team == arenaView.Team)
            {
                myTeam.Add(x);
            }
            else
            {
                enemyTeam.Add(x);
            }
        }
    }
    /// <summary>
    /// Turns the HP bar's parent canvas into a unit-sized world-space canvas 4.6 units above the
    /// fighter, then shows the bar.
    /// </summary>
    private void HPBarInit()
    {
        playerTextPosition.transform.localPosition = new Vector3(0f, 5.82f, 0f);
        Canvas tempCanvas = HpBar.transform.parent.GetComponent<Canvas>();
        RectTransform tempCanvasRect = tempCanvas.GetComponent<RectTransform>();

        tempCanvas.renderMode = RenderMode.WorldSpace;
        tempCanvasRect.sizeDelta = new Vector2(1f, 1f);
        tempCanvas.transform.localPosition = new Vector3(0f, 4.6f);

        HpBar.SetActive(true);
    }
    /// <summary>
    /// Set at the start of Initialize; Check, the team lists, positioning and all RPCs rely on it.
    /// </summary>
    PhotonView_Arena arenaView;
    /// <summary>
    /// Counts a collider as a hit only when its root is within ArenaStaticData.atkAreaY vertically
    /// of this fighter and belongs to another team. For example, with atkAreaY 1, roots at y −6.5
    /// and −7.2 differ by 0.7 and pass.
    /// </summary>
    private bool Check(Collider col)
    {

        if (Math.Abs(transform.parent.position.y - col.transform.root.position.y) < ArenaStaticData.atkAreaY)
        {
            return !arenaView.Team.Equals(PhotonView_Arena.Get(col).Team);
        }

        return false;
    }

    /// <summary>
    /// Frees pooled texts first, then puts "Miss" into the first empty slot of m_pCheckDamageText;
    /// if every slot is taken, nothing is shown.
    /// </summary>
    public void AIDodgeDamage()
    {
        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();
        for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
        {
            if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
            {
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(playerTextPosition.transform.position, "Miss");
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same slot search as AIDodgeDamage but shows "Absorb". It then colours white and
    /// animates the m_arrTarget entry at the same index, so both arrays must share indexing.
    /// </summary>
    public void PlayerAbsorbDamage()
    {
        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();
        for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
        {
            if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
            {
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(playerTextPosition.transform.position, "Absorb");

                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamageCounter.color = UnityEngine.Color.white;
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].transform.position = playerTextPosition.transform.position;

                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[i].DamagePlayAnim(50, 0);
                break;
            }
        }
    }
    /// <summary>
    /// Shows the number in the first free text slot and raises its canvas sorting order to 2.
    /// </summary>
    public void InstantiateDamageText(int totalEnemyDamage)
    {
        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();
        for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
        {
            if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
            {
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(playerTextPosition.transform.position, totalEnemyDamage);
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i].transform.GetComponent<Canvas>().sortingOrder = 2;
                break;
            }
        }
    }

    /// <summary>
    /// When an absorbing companion is set, shows Absorb locally and remotely and passes the
    /// absorbed share to that pet, with EnemyObject as the source. For example, ratio 0.3 and 100
    /// damage send 30. The reduced total stays in this method, so the caller subtracts the share
    /// itself. Returns whether a companion absorbed.
    /// </summary>
    public bool AlexiaBuffCheck(int totalEnemyDamage)
    {
        if (this.GetComponent<AIControlEvent_Arena>().absorbDamageCompanion != null)
        {
            int absorbDamageComp = 0;
            absorbDamageComp = (int)(this.GetComponent<AIControlEvent_Arena>().tempPetAdditionalAbsorbDamageToPlayer * totalEnemyDamage);
            totalEnemyDamage = totalEnemyDamage - absorbDamageComp;
            PlayerAbsorbDamage();
            if (PhotonNetwork.connected)
            {
                this.transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others, this.transform.parent.GetComponent<PhotonView>().viewID, "AbsorbDamage", 0);
            }
            this.GetComponent<AIControlEvent_Arena>().absorbDamageCompanion.GetComponent<Pet_ControlEvent_Arena>().PetTakeDamage(EnemyObject, absorbDamageComp);
            return true;
        }
        return false;

    }

    /// <summary>
    /// Pet hits. A collider named Skill that has an EnemyBulletDamage, unless its root is named
    /// GdTribal Warrior(Clone), counts as a pet skill: stats come from the bullet's
    /// ParentCompanion, it cannot miss, and damage scales by SkillDamage percent. Other DamagePet
    /// colliders are basic attacks that can be dodged.
    /// </summary>
    public void TakePetAttackCheck(Collider col)
    {
        Pet_Info isShooter = col.transform.root.GetComponent<Pet_Info>();

        if (col.name.Contains("Skill") && col.transform.root.name != "GdTribal Warrior(Clone)"
            && col.GetComponent<EnemyBulletDamage>() != null)
        {
            if (col.GetComponent<EnemyBulletDamage>() != null)
            {
                isShooter = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>();
            }

            // For example, a roll of 120 with SkillDamage 150 gives round(120 × 1.5) = 180 before
            // defense.
            int attackPower = Mathf.RoundToInt(UnityEngine.Random.Range(isShooter.petAtkMin, isShooter.petAtkMax) * isShooter.SkillDamage * 0.01f);
            float criticalRate = isShooter.CriticalRate * 0.01f;
            float evasionRate = UnityEngine.Random.Range(0.01f, 1.0f);
            int totalPetDamage = GameFormulas.Instance.PetTotalDamage(attackPower, AIStatInfo.Defense, 0, 0);
            // Pet CriticalRate and CriticalDamage are percentages: 25 means a 25% chance, and 50
            // means ×1.5.
            if (criticalRate > evasionRate)
            {
                totalPetDamage = Mathf.RoundToInt(totalPetDamage * (1 + isShooter.CriticalDamage * 0.01f));
            }
            // Reflected damage: the ReturnDamage share of the final damage, at least 1, is sent to
            // the attacking pet on other clients; nothing is sent while offline.
            float mReturnValue = AIStatInfo.ReturnDamage;
            if (mReturnValue > 0f)
            {
                int mAtkValue = (int)(mReturnValue * totalPetDamage);
                if (mAtkValue <= 0)
                    mAtkValue = 1;

                if (PhotonNetwork.connected)
                {
                    this.transform.parent.GetComponent<PhotonView>().RPC("Pet_RDamage", PhotonTargets.Others, mAtkValue, col.transform.root.GetComponent<PhotonView>().viewID);
                }
            }
            AiTakeDamage(totalPetDamage, false);
        }
        else if (col.tag.Equals("DamagePet"))
        {
            int attackPower = UnityEngine.Random.Range(isShooter.petAtkMin, isShooter.petAtkMax);
            float evasionRate = UnityEngine.Random.Range(0.01f, 1.0f);
            float aiDodge = AIStatInfo.Dodge;
            float petHitRate = isShooter.HitRate * 0.01f;

            // A hit lands when Dodge ≤ roll + HitRate/100. For example, Dodge 0.6 and HitRate 20
            // need a roll of at least 0.4 from the 0.01–1 range, about 61% of the time.
            if (aiDodge <= evasionRate + petHitRate)
            {
                float criticalRate = isShooter.CriticalRate * 0.01f;
                float criticalRoll = UnityEngine.Random.Range(0.01f, 1.0f);
                int totalPetDamage = GameFormulas.Instance.PetTotalDamage(attackPower, AIStatInfo.Defense, 0, 0);
                if (criticalRate > criticalRoll)
                {
                    totalPetDamage = Mathf.RoundToInt(totalPetDamage * (1 + isShooter.CriticalDamage * 0.01f));
                }
                float mReturnValue = AIStatInfo.ReturnDamage;
                if (mReturnValue > 0f)
                {
                    int mAtkValue = (int)(mReturnValue * totalPetDamage);
                    if (mAtkValue <= 0)
                        mAtkValue = 1;

                    if (PhotonNetwork.connected)
                    {
                        this.transform.parent.GetComponent<PhotonView>().RPC("Pet_RDamage", PhotonTargets.Others, mAtkValue, isShooter.GetComponent<PhotonView>().viewID);
                    }
                }
                AiTakeDamage(totalPetDamage, false);//Hit
            }
            else
            {
                AIDodgeDamage();
                if (PhotonNetwork.connected)
                {
                    this.transform.parent.GetComponent<PhotonView>().RPC("AIDodgeDamage", PhotonTargets.Others, this.transform.parent.GetComponent<PhotonView>().viewID);
                }
            }
        }
    }
    /// <summary>
    /// Player hits. A sword collider's attacker is its own PhotonView. For a skill collider, the
    /// owner's nickname is the second underscore-separated part of a SkillEffectsTimer parent's
    /// name (the "&lt;skill&gt;_&lt;name&gt;" pattern), or else the view owner's nickname. The
    /// attacker view is then found through that player's ViewID custom property, and shooter stats
    /// are decoded from the owner's ArenaData property.
    /// </summary>
    public void TakePlayerAttackCheck(Collider col)
    {

        PhotonView attacker = null;
        ArenaPlayerData shooterData;
        shooterData = default(ArenaPlayerData);

        if (col.CompareTag("sword"))
        {
            attacker = PhotonView_Arena.Get(col).photonView;

        }
        else if (col.CompareTag("skill"))
        {
            string pName = string.Empty;

            if (col.transform.GetComponentInParent<SkillEffectsTimer>() != null)
            {
                string[] splitName = col.transform.GetComponentInParent<SkillEffectsTimer>().name.Split('_');
                pName = splitName[1];
            }
            else
            {
                pName = PhotonView_Arena.Get(col).photonView.owner.NickName;
            }


            if (string.IsNullOrEmpty(pName))
            {
                return;
            }

            PhotonPlayer enemy = Array.Find(PhotonNetwork.playerList, (PhotonPlayer x) => x.NickName.Equals(pName));

            attacker = PhotonView.Find((int)Array.Find(PhotonNetwork.playerList, (PhotonPlayer x) => x.NickName.Equals(pName)).CustomProperties["ViewID"]);
        }


        if (attacker == null)
        {
            return;
        }

        // Range here is measured to the attacker view's position. Player HitRate, CriticalRate and
        // CriticalDamage are fractions, unlike the pet percentages.
        if (Math.Abs(transform.parent.position.y - attacker.transform.position.y) < ArenaStaticData.atkAreaY)
        {
            PhotonPlayer owner = attacker.owner;
            string datastr = (string)owner.CustomProperties["ArenaData"];
            shooterData = ArenaPlayerData.LocalData.Converter(datastr);

            //basic attack
            if (col.tag.Equals("sword"))
            {
                float strikeRate = UnityEngine.Random.Range(0f, 1f);

                float evadeRapercent = UnityEngine.Random.Range(0.01f, 1.0f);
                float aiDodge = AIStatInfo.Dodge;
                float playerHitrate = shooterData.HitRate;
                if (aiDodge <= evadeRapercent + playerHitrate)
                {
                    int curDamage = (int)(UnityEngine.Random.Range(shooterData.AttackMin, shooterData.AttackMax));
                    int curEnemyTotalDamage = (int)(GameFormulas.Instance.ArenaPvPDamage(curDamage, AIStatInfo.Defense, shooterData.Level, AIStatInfo.PlayerLevel));
                    float playerCriRate = shooterData.CriticalRate;
                    float evaRate = UnityEngine.Random.Range(0.01f, 1.0f);
                    if (playerCriRate > evaRate)
                    {
                        // For example, 200 damage with CriticalDamage 0.5 becomes 300.
                        curEnemyTotalDamage = Mathf.RoundToInt(curEnemyTotalDamage * (1 + shooterData.CriticalDamage));
                    }


                    if (curEnemyTotalDamage <= 1)
                    {
                        curEnemyTotalDamage = 1;
                    }

                    float mReturnValue = AIStatInfo.ReturnDamage;
                    if (mReturnValue > 0f)
                    {
                        int mAtkValue = (int)(mReturnValue * curEnemyTotalDamage);
                        if (mAtkValue <= 0)
                            mAtkValue = 1;

                        if (PhotonNetwork.connected)
                        {
                            this.transform.parent.GetComponent<PhotonView>().RPC("Player_RDamage", PhotonTargets.Others, mAtkValue, col.transform.root.GetComponent<PhotonView>().viewID);
                        }
                    }

                    // Both facing cases pass false for a sword hit, so in Hit basic attacks get
                    // the Hit 2 reaction.
                    if (col.transform.GetComponentInParent<SkeletonAnimation>().skeleton.FlipX == transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    {
                        AiTakeDamage(curEnemyTotalDamage, false);
                    }
                    else
                    {
                        AiTakeDamage(curEnemyTotalDamage, false);
                    }
                }
                else
                {
                    AIDodgeDamage();
                    if (PhotonNetwork.connected)
                    {
                        this.transform.parent.GetComponent<PhotonView>().RPC("AIDodgeDamage", PhotonTargets.Others, this.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
            }
            else if (col.tag.Equals("skill"))
            {
                // The skill id comes from the attacker root's PhotonNetworkMovement_Arena and
                // selects the multiplier from the shooter's equipped skills; if the lookup throws,
                // the multiplier falls back to 0.
                int enemySkillID = col.transform.root.GetComponent<PhotonNetworkMovement_Arena>().mySkillId;
                int curDamage = (int)(UnityEngine.Random.Range(shooterData.AttackMin, shooterData.AttackMax));
                int curEnemyTotalDamage = (int)(GameFormulas.Instance.ArenaPvPDamage(curDamage, AIStatInfo.Defense, shooterData.Level, AIStatInfo.PlayerLevel));

                float skillMultiplierUsed = 0f;
                try
                {
                    ArenaPlayerData.SKILL skill = Array.Find(shooterData.EquipSkills, x => x.Skill_Id.Equals(enemySkillID));
                    skillMultiplierUsed = skill.SkillMultiplierUsed;
                }
                catch
                {
                    //attack1  2
                    skillMultiplierUsed = 0f;
                }

                int skillatk = GameFormulas.Instance.SkillDamage(curEnemyTotalDamage, skillMultiplierUsed);
                // Adds both bonus fractions to the skill damage. For example, 200 with
                // SkillDamageBonus 0.1 and AddSkillBonusDMG 0.05 becomes 200 + 20 + 10 = 230.
                skillatk = skillatk + (int)(skillatk * shooterData.SkillDamageBonus) + Mathf.RoundToInt(shooterData.AddSkillBonusDMG * skillatk);

                float playerCriRate = shooterData.CriticalRate;
                float evaRate = UnityEngine.Random.Range(0.01f, 1.0f);
                if (playerCriRate > evaRate)
                {
                    skillatk = Mathf.RoundToInt(skillatk * (1 + shooterData.CriticalDamage));
                }

                if (skillatk <= 1)
                {
                    skillatk = 1;
                }
                float mReturnValue = AIStatInfo.ReturnDamage;
                if (mReturnValue > 0f)
                {
                    int mAtkValue = (int)(mReturnValue * skillatk);
                    if (mAtkValue <= 0)
                        mAtkValue = 1;

                    if (PhotonNetwork.connected)
                    {
                        this.transform.parent.GetComponent<PhotonView>().RPC("Player_RDamage", PhotonTargets.Others, mAtkValue, col.transform.root.GetComponent<PhotonView>().viewID);
                    }
                }

                // Differing FlipX passes isHitFront true, which picks the faster Hit 1 reaction in
                // Hit and sets the branch Die takes.
                if (col.transform.GetComponentInParent<SkeletonAnimation>().skeleton.FlipX == transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                {
                    AiTakeDamage(skillatk, false);
                }
                else
                {
                    AiTakeDamage(skillatk, true);
                }
            }
        }
    }

    /// <summary>
    /// AI-versus-AI hits. The shooter's stats come from the first child of the collider's root.
    /// Base damage is rolled once before branching and feeds both the sword path and, through the
    /// multiplier, the skill path.
    /// </summary>
    public void TakeAIAttackCheck(Collider col)
    {
        PhotonView_Arena attacker;

        attacker = PhotonView_Arena.Get(col);
        Transform shooter = col.transform.root;
        ArenaPlayerData shooterData;
        shooterData = default(ArenaPlayerData);

        if (Math.Abs(transform.parent.position.y - shooter.position.y) < ArenaStaticData.atkAreaY)
        {
            if (shooter != null)//AIPool, EnemyPool
            {
                shooterData = shooter.GetChild(0).GetComponent<AIControlEvent_Arena>().aiPlayerData.aiArenaData;
            }
            int curDamage = (int)(UnityEngine.Random.Range(shooterData.AttackMin, shooterData.AttackMax));
            int curEnemyTotalDamage = (int)(GameFormulas.Instance.ArenaPvPDamage(curDamage, AIStatInfo.Defense, shooterData.Level, AIStatInfo.PlayerLevel));

            if (col.tag.Equals("sword"))
            {
                float strikeRate = UnityEngine.Random.Range(0f, 1f);

                float evadeRapercent = UnityEngine.Random.Range(0.01f, 1.0f);
                float aiDodge = AIStatInfo.Dodge;
                float aiHitrate = shooterData.HitRate;
                if (aiDodge <= evadeRapercent + aiHitrate)
                {
                    float aiCriRate = shooterData.CriticalRate;
                    float evaRate = UnityEngine.Random.Range(0.01f, 1.0f);
                    if (aiCriRate > evaRate)
                    {
                        curEnemyTotalDamage = Mathf.RoundToInt(curEnemyTotalDamage * (1 + shooterData.CriticalDamage));
                    }


                    if (curEnemyTotalDamage <= 1)
                    {
                        curEnemyTotalDamage = 1;
                    }

                    float mReturnValue = AIStatInfo.ReturnDamage;
                    if (mReturnValue > 0f)
                    {
                        int mAtkValue = (int)(mReturnValue * curEnemyTotalDamage);
                        if (mAtkValue <= 0)
                            mAtkValue = 1;

                        if (PhotonNetwork.connected)
                        {
                            this.transform.parent.GetComponent<PhotonView>().RPC("AI_RDamage", PhotonTargets.Others, mAtkValue, col.transform.root.GetComponent<PhotonView>().viewID);
                        }
                    }

                    if (col.transform.GetComponentInParent<SkeletonAnimation>().skeleton.FlipX == transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    {
                        AiTakeDamage(curEnemyTotalDamage, false);
                    }
                    else
                    {
                        AiTakeDamage(curEnemyTotalDamage, false);
                    }
                }
                else
                {
                    AIDodgeDamage();
                    if (PhotonNetwork.connected)
                    {
                        this.transform.parent.GetComponent<PhotonView>().RPC("AIDodgeDamage", PhotonTargets.Others, this.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
            }
            else if (col.tag.Equals("skill"))
            {
                // Reads the id the attacking AI stored on its view in Skill just before casting.
                int enemySkillID = PhotonView_Arena.Get(col).SkillID;

                float skillMultiplierUsed = 0f;
                try
                {
                    ArenaPlayerData.SKILL skill = Array.Find(shooterData.EquipSkills, x => x.Skill_Id.Equals(enemySkillID));
                    skillMultiplierUsed = skill.SkillMultiplierUsed;

                }
                catch
                {
                    skillMultiplierUsed = 0f;
                }
                int skillatk = GameFormulas.Instance.SkillDamage(curEnemyTotalDamage, skillMultiplierUsed);
                skillatk = skillatk + (int)(skillatk * shooterData.SkillDamageBonus) + Mathf.RoundToInt(shooterData.AddSkillBonusDMG * skillatk);

                float enemyCriRate = shooterData.CriticalRate;
                float evaRate = UnityEngine.Random.Range(0.01f, 1.0f);
                if (enemyCriRate > evaRate)
                {
                    skillatk = Mathf.RoundToInt(skillatk * (1 + shooterData.CriticalDamage));
                }

                if (skillatk <= 1)
                {
                    skillatk = 1;
                }

                float mReturnValue = AIStatInfo.ReturnDamage;
                if (mReturnValue > 0f)
                {
                    int mAtkValue = (int)(mReturnValue * skillatk);
                    if (mAtkValue <= 0)
                        mAtkValue = 1;

                    if (PhotonNetwork.connected)
                    {
                        this.transform.parent.GetComponent<PhotonView>().RPC("AI_RDamage", PhotonTargets.Others, mAtkValue, col.transform.root.GetComponent<PhotonView>().viewID);
                    }
                }
                if (col.transform.GetComponentInParent<SkeletonAnimation>().skeleton.FlipX == transform.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                {
                    AiTakeDamage(skillatk, false);
                }
                else
                {
                    AiTakeDamage(skillatk, true);
                }
            }
        }
    }

    /// <summary>
    /// All damage paths end here. The absorb share is computed before AlexiaBuffCheck and
    /// subtracted only if a companion took it, and the result is floored at 1. For example, 100
    /// damage with ratio 0.3 leaves 70 for this fighter.
    /// </summary>
    public void AiTakeDamage(int totalEnemyDamage, bool isHitFront)
    {
        //alexia
        int absorbedDamage = (int)(tempPetAdditionalAbsorbDamageToPlayer * totalEnemyDamage);
        if (AlexiaBuffCheck(totalEnemyDamage)) totalEnemyDamage -= absorbedDamage;

        if (totalEnemyDamage <= 1)
        {
            totalEnemyDamage = 1;
        }

        // Kept on the instance so that Hit and Die below start with it.
        isFrontHit = isHitFront;
        InstantiateHitEffect("Attack Splash");
        // Effect and number RPCs reach current clients only; the HP bar update below is buffered
        // so that later joiners receive the latest fill.
        if (PhotonNetwork.connected)
        {
            arenaView.photonView.RPC("AiInstantiateHitEffect", PhotonTargets.Others, "Attack Splash", arenaView.photonView.viewID);
            arenaView.photonView.RPC("AiInstantiateDamageText", PhotonTargets.Others, arenaView.photonView.viewID, "TakeDamage", totalEnemyDamage);
        }
        InstantiateDamageText(totalEnemyDamage);

        AIStatInfo.CurHp -= totalEnemyDamage;
        if (AIStatInfo.CurHp <= 0)
            AIStatInfo.CurHp = 0;

        float fillamount = AIStatInfo.CurHp / AIStatInfo.MaxHp;
        HpSliderChange(fillamount);

        if (PhotonNetwork.connected)
        {
            arenaView.photonView.RPC("UpdateHpBar", PhotonTargets.OthersBuffered, arenaView.photonView.viewID, fillamount);
        }

        // Death stops every coroutine on this component, including NowStatus, before Die starts. A
        // cast in progress keeps its Skill state, and only other states switch to Hit.
        if (AIStatInfo.CurHp <= 0)
        {
            m_status = Status.Die;
            StopAllCoroutines();
            StartCoroutine(Die(isFrontHit));
        }
        else
        {
            if (m_status != Status.Skill)
            {
                m_status = Status.Hit;
                StartCoroutine(Hit(isFrontHit, totalEnemyDamage));
            }
        }
    }
    public void HpSliderChange(float fillamount)
    {
        HpBar.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = fillamount;
    }
    public void MpSliderChange()
    {
        Debug.Log("MPSliderChange");
    }

    /// <summary>
    /// Clearing the name first makes assigning the same effect name count as a change, so repeated
    /// hits replay the splash.
    /// </summary>
    public void InstantiateHitEffect(string effect)
    {
        HitEffect.AnimationName = null;
        HitEffect.AnimationName = effect;
    }

    /// <summary>
    /// Records the seven atlas names, then swaps each equipment slot's attachment on AiSkel. A
    /// value of 0 uses the male slot set, 1 the female set, and any other value changes nothing.
    /// Gloves and sword use the same slot names for both.
    /// </summary>
    public void ChangeArmor(int character)
    {
        MeshPartsChanger meshpartschanger = new MeshPartsChanger();
        var slotname = new SlotNames();
        var attachmentname = new AttachmentNames();
        var regionname = new RegionNames();
        EquipmentItemName = new string[7];

        int mCount = 0;
        EquipmentItemName[mCount++] = aiPlayerData.ShirtAtlas.name;
        EquipmentItemName[mCount++] = aiPlayerData.ShortAtlas.name;
        EquipmentItemName[mCount++] = aiPlayerData.GlovestAtlas.name;
        EquipmentItemName[mCount++] = aiPlayerData.BootsAtlas.name;
        EquipmentItemName[mCount++] = aiPlayerData.SwordAtlas.name;
        EquipmentItemName[mCount++] = aiPlayerData.HairAtlas.name;
        EquipmentItemName[mCount++] = aiPlayerData.FaceAtlas.name;

        if (character == 0)//Male chacater
        {
            meshpartschanger.ChangeEquipment(AiSkel, slotname.SHIRTMALE, attachmentname.SHIRTMALE, aiPlayerData.ShirtAtlas, regionname.SHIRTMALE,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.SHORTMALE, attachmentname.SHORTMALE, aiPlayerData.ShortAtlas, regionname.SHORTMALE,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.GLOVES, attachmentname.GLOVES, aiPlayerData.GlovestAtlas, regionname.GLOVES,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.BOOTSMALE, attachmentname.BOOTSMALE, aiPlayerData.BootsAtlas, regionname.BOOTSMALE,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.SWORD, attachmentname.SWORD, aiPlayerData.SwordAtlas, regionname.SWORD,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.male_hair_slot, attachmentname.male_hair_attacgment, aiPlayerData.HairAtlas, regionname.male_hair_region,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.male_Face_slot, attachmentname.male_Face_attachment, aiPlayerData.FaceAtlas, regionname.male_Face_region,this);

        }
        else if (character == 1)//FeMale
        {
            meshpartschanger.ChangeEquipment(AiSkel, slotname.SHIRTFEMALE, attachmentname.SHIRTFEMALE, aiPlayerData.ShirtAtlas, regionname.SHIRTFEMALE,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.SHORTFEMALE, attachmentname.SHORTFEMALE, aiPlayerData.ShortAtlas, regionname.SHORTFEMALE,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.GLOVES, attachmentname.GLOVES, aiPlayerData.GlovestAtlas, regionname.GLOVES,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.BOOTSFEMALE, attachmentname.BOOTSFEMALE, aiPlayerData.BootsAtlas, regionname.BOOTSFEMALE,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.SWORD, attachmentname.SWORD, aiPlayerData.SwordAtlas, regionname.SWORD,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.female_hair_slot, attachmentname.female_hair_attacgment, aiPlayerData.HairAtlas, regionname.female_hair_region,this);
            meshpartschanger.ChangeEquipment(AiSkel, slotname.female_Face_slot, attachmentname.female_Face_attachment, aiPlayerData.FaceAtlas, regionname.female_Face_region,this);
        }
    }

    /// <summary>
    /// Returns the duration in seconds of whatever AiSkel.AnimationName currently names, looked up
    /// in the skeleton data. The attack, skill, hit and death waits rely on it, so it is read right
    /// after PlayAnim.
    /// </summary>
    private float GetAnimLength()
    {
        return AiSkel.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(AiSkel.AnimationName).duration;
    }

    /// <summary>
    /// Does nothing when the same animation is already current, so replaying one needs a switch
    /// away first, as Hit does with CancelAnim.
    /// </summary>
    public void PlayAnim(string animName, bool loop = false)
    {
        if (AiSkel.AnimationName.Equals(animName))
        {
            return;
        }
        AiSkel.loop = loop;
        AiSkel.state.SetAnimation(0, animName, AiSkel.loop);
    }

    public void CancelAnim()
    {
        PlayAnim("[Battle] Idle1", false);
    }

    /// <summary>
    /// Picks the voice clip number by combo step: step 3 draws 7–9, step 4 draws 10–12 and anything
    /// else 1–6, since integer Random.Range excludes its upper bound. Except on step 4, clips
    /// _Attack_1 to _Attack_9 are stopped first. For example, CharacterPlayer 1 on step 3 may play
    /// "1_Attack_8", followed by "SlashMiss".
    /// </summary>
    void SetPlayerAttackSFX(int nGroundAttackCount, string strName = "")
    {
        int nCount = 1;
        switch (nGroundAttackCount)
        {
            case 3:
                nCount = UnityEngine.Random.Range(7, 10);
                break;
            case 4:
                nCount = UnityEngine.Random.Range(10, 13);
                break;
            default:
                nCount = UnityEngine.Random.Range(1, 7);
                break;
        }

        if (nGroundAttackCount == 2)
            nGroundAttackCount = 1;
        if (nGroundAttackCount != 4)
        {
            for (int i = 1; i < 10; i++)
            {
                SoundManager.Instance.StopSFX(AIStatInfo.CharacterPlayer.ToString() + "_Attack_" + i);
            }
        }
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(AIStatInfo.CharacterPlayer.ToString() + "_Attack_" + nCount + strName);
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashMiss");
    }

    /// <summary>
    /// The sound key is "&lt;CharacterPlayer&gt;_&lt;skill&gt;", for example "0_Bash".
    /// </summary>
    public void SetSFX(string skillName)
    {
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(AIStatInfo.CharacterPlayer.ToString() + "_" + skillName);
    }

    /// <summary>
    /// Reuses the pooled effect named "&lt;skill&gt;_&lt;owner&gt;", where owner is the team name
    /// at aiDataIndex in 3v3 and the enemy name otherwise, or loads "&lt;skill&gt; Skill" from the
    /// bundle. It resets the effect to 1.5 scale at the player, turns it 180° on Y when the
    /// player's skeleton is flipped, starts its animation and parents it to the player's third
    /// child.
    /// </summary>
    public void InstantiateSkillEffect(string skillName, GameObject player)
    {
        SkillEffectsSpawned = null;
        string names = ArenaStaticData.is3VS3 ? ArenaStaticData.arenaEnemyTeamName[aiPlayerData.aiDataIndex] : ArenaStaticData.arenaEnemyName;
        bool Flipx = player.transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.FlipX;

        SkillEffectsSpawned = SkillEffectAnimPool.Find((x) => x.name.Equals(skillName + "_" + names));

        if (SkillEffectsSpawned == null)
        {
            SkillEffectsSpawned = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, skillName + " Skill"), player.transform.position, Quaternion.identity);

            SkillEffectsSpawned.name = string.Format("{0}_{1}", skillName, names);
        }

        SkillEffectsSpawned.SetActive(true);
        SkillEffectsSpawned.transform.localScale = Vector3.one;
        SkillEffectsSpawned.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        SkillEffectsSpawned.transform.position = player.transform.position;
        // Cleared first so that the later "[Skill] <name>" assignment restarts the animation on a
        // reused object.
        SkillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = null;
        SkillEffectsSpawned.GetComponent<MeshRenderer>().sortingOrder = 1;

        // Sword Cannon also gets a separate projectile tagged AiSkill, which OnTriggerEnter keeps
        // out of its fallback AI damage path.
        if (skillName == "Sword Cannon")
        {
            swordCannon = null;
            if (SkillEffectAnimPool.Count > 0)
            {
                swordCannon = SkillEffectAnimPool.Find((x) => x.name.Equals("SwordCannon_" + names));
            }
            if (swordCannon == null)
            {
                swordCannon = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordCannon"), player.transform.position, Quaternion.identity);
                swordCannon.transform.tag = "AiSkill";
                swordCannon.name = string.Format("SwordCannon_{0}", names);
            }

            swordCannon.gameObject.SetActive(true);
            swordCannon.GetComponent<SkeletonAnimation>().AnimationName = null;
            swordCannon.GetComponent<SkeletonAnimation>().AnimationName = "[Skills] Sword Cannon";
            swordCannon.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skills] Sword Cannon");
            swordCannon.transform.position = player.transform.position;
            if (Flipx)
            {
                swordCannon.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            }
            else
            {
                swordCannon.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
            SkillEffectAnimPool.Add(swordCannon);
            swordCannon.transform.parent = player.transform.GetChild(2);
        }

        SkillEffectsSpawned.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skill] " + skillName);
        SkillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = "[Skill] " + skillName;
        if (Flipx)
        {
            SkillEffectsSpawned.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            SkillEffectsSpawned.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        SkillEffectAnimPool.Add(SkillEffectsSpawned);

        SkillEffectsSpawned.transform.parent = player.transform.GetChild(2);
    }

    /// <summary>
    /// Reading Target has side effects. When the target is missing or dead, it resets m_status to
    /// Idle, sets waitForPlayer and draws a new one through LockOnTarget, which may return null.
    /// With a valid target it clears waitForPlayer.
    /// </summary>
    public Transform Target
    {
        get
        {
            if (m_target == null || PhotonView_Arena.Get(m_target).State == eState.Die)
            {
                m_status = Status.Idle;
                waitForPlayer = true;
                m_target = LockOnTarget();
            }
            else
            {
                waitForPlayer = false;
            }
            return m_target;
        }

    }
    private SkillsSlot curSkill;
    /// <summary>
    /// True while no usable target exists or WaitPattern holds; NowStatus then idles instead of
    /// chasing.
    /// </summary>
    private bool waitForPlayer;
    private GameObject skillEffectsSpawned;
    private GameObject swordCannon;
    public GameObject SkillEffectsSpawned
    {
        get
        {
            return skillEffectsSpawned;
        }

        set
        {
            skillEffectsSpawned = value;
        }
    }

    /// <summary>
    /// Set by FirstPattern's second branch; the next time ChaseCheck finds the target in reach, it
    /// forces one skill and clears the flag.
    /// </summary>
    private bool secondPattern;
    /// <summary>
    /// Set by Move when IsCanThreat fires; Skill receives it as its parameter and resets it.
    /// </summary>
    private bool isRangeSkill;

    /// <summary>
    /// Records which FirstPattern branch ran.
    /// </summary>
    public int patternNumber;
    /// <summary>
    /// Fractions of each combo animation's length that Attack waits before the next step.
    /// </summary>
    public float num1 = 0.5f;
    public float num2 = 1f;
    public float num3 = 0.5f;
    public float num4 = 0.5f;

    /// <summary>
    /// Filled by InitTeamList; LockOnTarget draws from enemyTeam.
    /// </summary>
    public List<PhotonView_Arena> myTeam = new List<PhotonView_Arena>();
    public List<PhotonView_Arena> enemyTeam = new List<PhotonView_Arena>();

    /// <summary>
    /// Vector3.zero means no pending move. FirstPattern, ChaseCheck and RunAway set it, and Move
    /// resets it on arrival.
    /// </summary>
    [SerializeField]
    private Vector3 destination = Vector3.zero;

    #region STRATEGY

    /// <summary>
    /// Upper bound for Move's chance to keep fleeing. It grows on each RunAway arrival and returns
    /// to 2 when the flight ends.
    /// </summary>
    private int runAwayRate = 2;

    /// <summary>
    /// Main loop on the master: one opening pattern, then one state step per pass while active and
    /// alive. Idle with a target calls ChaseCheck without yielding, and the new state yields on the
    /// next pass. Hit yields a frame at a time until the Hit coroutine sets the next state. Each
    /// Move call advances one frame and returns here.
    /// </summary>
    public IEnumerator NowStatus()
    {
        FirstPattern();
        while (gameObject.activeSelf && AIStatInfo.CurHp > 0)
        {
            switch (m_status)
            {
                // Die is set only once HP reaches 0, which also ends the loop condition.
                case Status.Die:
                    break;
                case Status.Idle:
                    if (!waitForPlayer)
                    {
                        ChaseCheck();
                    }
                    else
                    {
                        yield return StartCoroutine(Idle());//delay
                    }
                    break;
                case Status.RunAway:
                    yield return StartCoroutine(Move(destination));
                    break;
                case Status.Hit:
                    yield return null;
                    break;
                case Status.Chase:
                    yield return StartCoroutine(Move(destination));
                    ChaseCheck();
                    break;
                case Status.Attack:
                    yield return StartCoroutine(Attack());
                    break;
                case Status.Skill:
                    yield return StartCoroutine(Skill());
                    break;
                case Status.Threat:
                    yield return StartCoroutine(Skill(isRangeSkill));
                    break;
                case Status.Run:
                    yield return StartCoroutine(Move(destination));
                    break;
            }
        }
    }


    /// <summary>
    /// Picks an opening with Well512. Strategy 0 runs either 7.845 left on the same row or 6.276
    /// left and 2.742 up; these are a quarter and a fifth of lengthX and 0.3 of lengthY. For
    /// example, from (5, −6.5) the second choice targets (−1.276, −3.758) with z = −1.516. Strategy
    /// 1 decides whether the first close contact forces a skill, never when no skills exist.
    /// Strategy 2 starts WaitPattern.
    /// </summary>
    public void FirstPattern()
    {
        uint strategy;

        strategy = Well512.Next(0, 2);

        if (strategy == 0)
        {
            uint direction = Well512.Next(0, 2);
            m_status = Status.Run;
            float posx = (direction == 1) ? 7.845f : 6.276f;
            float ys = (direction == 1) ? 0 : 2.742f;
            ys = (direction == 0 ? ys : ys * -1);
            destination = new Vector3(AiRoot.position.x - posx, (AiRoot.position.y + ys), callZ(AiRoot.position.y + ys));
            patternNumber = 0;
        }
        else if (strategy == 1)
        {
            uint rate = Well512.Next(0, 1);
            if(skillCoolTime.Count <= 0)
            {
                rate = 1;
            }
            secondPattern = (rate == 0 ? true : false);
            patternNumber = 1;
        }
        else if (strategy == 2)
        {
            StartCoroutine(WaitPattern());
            patternNumber = 2;
        }
    }

    /// <summary>
    /// Picks a random enemyTeam entry. If that entry is not Alive the result is null, and the
    /// Target getter tries again on its next read.
    /// </summary>
    public Transform LockOnTarget()
    {
        if(enemyTeam.Count > 0)
        {
            uint index = Well512.Next(0, enemyTeam.Count);
            if(enemyTeam[(int)index].State != eState.Alive)
            {
                return null;
            }
            else
            {
                return enemyTeam[(int)index].transform;
            }
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Basic combo. strikeRate is a Well512 draw times 0.1: above 0.1 adds step 2, above 0.3 step 3
    /// and above 0.5 step 4. Each step waits its animation length times num1–num4, so for example
    /// 0.4 plays steps 1–3. A hit changing m_status stops the chain, and the state returns to Idle
    /// only if nothing else changed it.
    /// </summary>
    IEnumerator Attack()
    {
        float strikeRate = (float)Well512.Next(0, 11) * 0.1f;
        // Faces the target: FlipX is true when the AI stands to the target's left.
        AiSkel.skeleton.FlipX = AiRoot.position.x - Target.position.x < 0 ? true : false;
        PlayAnim("[Attack] Basic Combo 1");
        SetPlayerAttackSFX(1);
        yield return new WaitForSeconds(GetAnimLength() * num1);

        if (strikeRate > 0.1f && m_status == Status.Attack)
        {
            PlayAnim("[Attack] Basic Combo 2");
            SetPlayerAttackSFX(2);
            yield return new WaitForSeconds(GetAnimLength() * num2);
        }

        if (strikeRate > 0.3f && m_status == Status.Attack)
        {
            PlayAnim("[Attack] Basic Combo 3");
            SetPlayerAttackSFX(3);
            yield return new WaitForSeconds(GetAnimLength() * num3);
        }

        if (strikeRate > 0.5f && m_status == Status.Attack)
        {
            PlayAnim("[Attack] Basic Combo 4");
            SetPlayerAttackSFX(4);
            yield return new WaitForSeconds(GetAnimLength() * num4);
        }

        if (m_status == Status.Attack)
        {
            m_status = Status.Idle;
        }
    }

    /// <summary>
    /// Falls back to Attack when no skills exist, when the chosen skill is still cooling, or when
    /// MP is short. For example, an 8 s skill reads 8 when ready (8 − 8 = 0, so it casts) and 0
    /// while cooling (8 − 0 = 8, so it attacks). A cast tells the target which skill id hit it,
    /// stores the id on arenaView, waits for the cast and starts the cooldown.
    /// </summary>
    IEnumerator Skill(bool isRangeSkill = false)
    {
        if(skillCoolTime.Count <= 0)
        {
            m_status = Status.Attack;
            yield break;
        }
        int randSkill = (int)Well512.Next(0, skillCoolTime.Count);
        if (isRangeSkill)
        {
            curSkill = AIStatInfo.EquippedSkillsSlotList.Find(x => x.SkillItemData.skillName.Equals("Sword Cannon"));
            this.isRangeSkill = false;
        }
        else
        {
            curSkill = AIStatInfo.EquippedSkillsSlotList.Find(x => x.SkillItemData.skillName.Equals(skillsNames[randSkill]));
        }

        // The name is re-read through skillEquipSlotIndex into EquippedSkillsSlotList, so that
        // index must match the slot's position in the list.
        int Skill_Index = curSkill.SkillItemData.skillEquipSlotIndex;
        string skillName = AIStatInfo.EquippedSkillsSlotList[Skill_Index].SkillItemData.skillName;
        int manaCost = curSkill.SkillItemData.currentSkillMPCost;
        if (curSkill.SkillItemData.currentSkillCooldown - skillCoolTime[skillName] < 0.1f)
        {
            //mana
            if(aiPlayerData.AIStatInfo.CurMp >= manaCost)
            {
                PhotonView_Arena pwa = PhotonView_Arena.Get(Target);
                if(pwa.PlayMode == ePlayerMod.Pet)
                {
                    // For a pet target the id goes to its master's movement component, otherwise
                    // to the targeted player's own.
                    Target.GetComponent<Pet_ControlEvent_Arena>().MyMaster.transform.parent.GetComponent<PhotonNetworkMovement_Arena>().enemySkillId = curSkill.SkillItemData.skillID;
                }
                else if(pwa.PlayMode == ePlayerMod.Player)
                {
                    Target.GetComponent<PhotonNetworkMovement_Arena>().enemySkillId = curSkill.SkillItemData.skillID;
                }
                arenaView.SkillID = curSkill.SkillItemData.skillID;
                yield return StartCoroutine(DoSkill(curSkill, manaCost));
                // The cooldown starts after the cast animation finishes, not when it begins.
                StartCoroutine(SkillCoolTimeCheck(curSkill.SkillItemData.currentSkillCooldown, skillName));

                m_status = Status.Idle;
            }
            else
            {
                //mana not enough
                m_status = Status.Attack;
            }
        }
        else
        {
            //not enough time
            m_status = Status.Attack;
        }
    }

    /// <summary>
    /// Derives depth from height: z = (y + 3) × 2, so for example y −6.5 gives −7, and z tracks the
    /// row.
    /// </summary>
    public float callZ(float y)
    {
        return (y + 3f) * 2;
    }

    /// <summary>
    /// One frame of movement toward the given point, clamped 0.1 inside each arena edge; for
    /// example, x 20 becomes 14.69. The step is 88 / (5 × CurFps) units, about 0.293 at 60 fps, or
    /// 17.6 units per second at any steady rate. On arrival within 0.1, a RunAway may pick another
    /// leg with a shrinking chance; otherwise the state returns to Idle.
    /// </summary>
    IEnumerator Move(Vector3 movement, float PlusSpeed = 1f)
    {
        Vector3 temp = movement;
        if (temp.x < minX)
        {
            temp = new Vector3(-16.49f, temp.y);
        }
        if (temp.y < minY)
        {
            temp = new Vector3(temp.x, -12.105f);
        }
        if (temp.x > maxX)
        {
            temp = new Vector3(14.69f, temp.y);
        }
        if (temp.y > maxY)
        {
            temp = new Vector3(temp.x, -3.165f);
        }
        AiRoot.transform.position = Vector3.MoveTowards(AiRoot.position, temp, 88f / (5f * CurFps));
        AiSkel.skeleton.FlipX = AiRoot.position.x - temp.x < 0 ? true : false;
        PlayAnim("[Battle] Running", true);
        // Checked every step, so a chase can turn into a Sword Cannon cast mid-run.
        if (IsCanThreat())
        {
            isRangeSkill = true;
            m_status = Status.Threat;
            yield break;
        }
        if (Vector3.Distance(AiRoot.position, temp) <= .1f)
        {
            if (m_status == Status.RunAway && Well512.Next(0, runAwayRate++) == 0)
            {
                RunAway();
                yield return null;
                yield break;
            }
            m_status = Status.Idle;
            destination = Vector3.zero;
            runAwayRate = 2;
        }
        yield return null;
    }


    /// <summary>
    /// Fires only during Chase with Sword Cannon equipped, and only when the Well512 draw is 0.
    /// </summary>
    private bool IsCanThreat()
    {
        int think = (int)Well512.Next(0, 2);
        if (think == 0 && m_status == Status.Chase && skillCoolTime.Count > 0 && skillsNames.Contains("Sword Cannon"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Within 3 units across and 0.5 vertically the AI attacks or casts. A pending secondPattern
    /// forces a skill once. Otherwise a coin flip sets the preference, HP at or below 20% (for
    /// example 1040 of 5200) forces the skill side, and with no skills it always attacks. Farther
    /// away it sets a chase point one unit short of the target on its own side.
    /// </summary>
    private void ChaseCheck()
    {
        float fDixtanceX = Mathf.Abs(AiRoot.position.x - Target.position.x);
        float fDixtanceY = Mathf.Abs(AiRoot.position.y - Target.position.y);

        if (fDixtanceX < AttackDistance && fDixtanceY < 0.5f)
        {
            bool preferAttack = (Well512.Next(0, 2) != 0);
            if (AIStatInfo.CurHp / AIStatInfo.MaxHp <= 0.2f) preferAttack = false;
            if (secondPattern)
            {
                m_status = Status.Skill;
                secondPattern = false;
                return;
            }
            if (preferAttack || skillCoolTime.Count <= 0)
            {
                m_status = Status.Attack;
            }
            else
            {
                m_status = Status.Skill;
            }
        }
        else
        {
            float targetx;
            AiSkel.skeleton.FlipX = AiRoot.position.x - Target.position.x < 0 ? true : false;
            // For example, with the AI at x 0 and the target at x 5, FlipX is true and the goal is
            // x 4.
            targetx = AiSkel.skeleton.FlipX ? Target.position.x - 1f : Target.position.x + 1f;

            destination = new Vector3(targetx, Target.position.y, callZ(Target.position.y));
            m_status = Status.Chase;
        }
    }

    IEnumerator Idle()
    {
        PlayAnim("[Battle] Idle1", true);
        yield return null;
    }

    /// <summary>
    /// Front hits play Hit 1 at time scale 2 and others Hit 2 at 1.5, each waiting half the
    /// animation length. The follow-up depends on hit size against MaxHp. With 5200 HP, damage
    /// strictly between 520 and 1040 casts a skill if any exist, 1040 or more starts a RunAway, and
    /// anything else returns to Idle.
    /// </summary>
    IEnumerator Hit(bool isFront, int dmg = 0)
    {
        float divisor = 1f;
        CancelAnim();

        if (AIStatInfo.CurHp > 0)
        {
            string animName = string.Empty;
            if (isFront)
            {
                AiSkel.state.TimeScale = 2f;
                animName = "[Battle] Hit 1 BACKUP";
                divisor = 0.5f;
            }
            else
            {
                AiSkel.state.TimeScale = 1.5f;
                animName = "[Battle] Hit 2 BACKUP";
            }
            PlayAnim(animName);
            divisor = 0.5f;
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashHitEffect");
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(AIStatInfo.CharacterPlayer.ToString() + "_Damage");

            yield return new WaitForSeconds(GetAnimLength() * divisor);
        }

        // Restores the normal time scale before any next animation.
        AiSkel.state.TimeScale = animTimeScale;
        if (dmg > AIStatInfo.MaxHp * 0.1f && dmg < AIStatInfo.MaxHp * 0.2f && skillCoolTime.Count > 0)
        {
            CancelAnim();
            m_status = Status.Skill;
        }
        else if (dmg >= AIStatInfo.MaxHp * 0.2f)
        {
            CancelAnim();
            RunAway();
            m_status = Status.RunAway;
        }
        else
        {
            m_status = Status.Idle;
        }
    }
    /// <summary>
    /// Picks a flee point around the target. Each axis offset is a Well512 fraction between 0.15
    /// and 0.30 of the arena extent, times a Well512 direction factor between −1 and 1. For
    /// example, 0.2 × 31.38 = 6.276 across and 0.3 × 9.14 = 2.742 vertically. Move clamps the
    /// result into the arena.
    /// </summary>
    private void RunAway()
    {
        float cof_x = (float)Well512.Next(15, 30) * 0.01f;
        float cof_y = (float)Well512.Next(15, 30) * 0.01f;
        cof_x = lengthX * cof_x * (float)Well512.Next(-1, 1);
        cof_y = lengthY * cof_y * (float)Well512.Next(-1, 1);
        Vector3 temp = new Vector3(Target.position.x + cof_x, Target.position.y + cof_y, callZ(Target.position.y + cof_y));
        destination = temp;
    }

    /// <summary>
    /// Plays the death sound and animation and disables the collider so no further hits land. When
    /// the current FlipX matches the hit case, it flips FlipX, mirrors the root's x scale and aims
    /// 3 units to the side. It then steps at most 0.2 units toward that point and marks the view
    /// Die, so enemies' Target getters drop this fighter.
    /// </summary>
    IEnumerator Die(bool isFrontHit)
    {
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(AIStatInfo.CharacterPlayer.ToString() + "_Die");
        SkillEffectsSpawned = null;
        swordCannon = null;
        Vector3 throws = Vector3.zero;

        GetComponent<CapsuleCollider>().enabled = false;
        AiSkel.state.TimeScale = animTimeScale;

        PlayAnim("[Battle] Dying");
        if (isFrontHit)
        {
            if (AiSkel.skeleton.FlipX == true)
            {
                AiRoot.localScale = new Vector3(Mathf.Abs(AiRoot.localScale.x) * -1, AiRoot.localScale.y, AiRoot.localScale.z);
                throws = AiRoot.transform.position + new Vector3(-3, 0, 0);
                AiSkel.skeleton.FlipX = false;
            }
        }
        else
        {
            if (AiSkel.skeleton.FlipX == false)
            {
                AiRoot.localScale = new Vector3(Mathf.Abs(AiRoot.localScale.x) * -1, AiRoot.localScale.y, AiRoot.localScale.z);
                throws = AiRoot.transform.position + new Vector3(3, 0, 0);
                AiSkel.skeleton.FlipX = true;
            }
        }

        AiRoot.transform.position = Vector3.MoveTowards(AiRoot.transform.position, throws, 0.2f);
        arenaView.State = eState.Die;
        yield return new WaitForSeconds(GetAnimLength());
    }

    /// <summary>
    /// Holds waitForPlayer while the target stays within 0.1 of where it started, for at most about
    /// 3 s, then clears it.
    /// </summary>
    IEnumerator WaitPattern()
    {
        Vector3 targetOrig = Target.position;
        float timer = 0f;
        waitForPlayer = true;
        while (Vector3.Distance(targetOrig, Target.position) < 0.1f)
        {
            yield return null;
            timer += Time.deltaTime;
            if (timer >= 3f)
            {
                break;
            }
        }
        waitForPlayer = false;
    }
    #endregion
}
