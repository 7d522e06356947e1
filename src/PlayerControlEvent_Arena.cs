using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PlayerControlEvent_Arena : MonoBehaviour {

    [SerializeField]
    SkeletonAnimation HitEffect;

    [SerializeField]
    GameObject playerTextPosition;

    public GameObject petFollowGround;
    public GameObject petFollowMidAir;
    public GameObject petFollowAir;
    public GameObject damageReference;
    Transform aiTransform;

    [SerializeField]
    ControllerScreenArena controllerScreenArena;

    SkeletonAnimation playerSkel;

    PhotonView_Arena arenaView;

    PlayerController_Arena playerControllerArena;

    public static PlayerControlEvent_Arena playerControlEventArena;

    public enum PlayerBehaviourEvent { Attack, Walk, Jump, Hit, Dying, Idle, Clear };
    public static PlayerBehaviourEvent playerBehaviourEvent;

    public GameObject EnemyObject;
    Transform PlayerRoot;

    public GameObject HpBar;

    const float maxX = 14.79f;
    const float maxY = -3.065f;
    const float minX = -16.59f;
    const float minY = -12.205f;

    string BattleDying = "[Battle] Dying";

    public const string uGAME_VERSION = "0.1";

    void Awake()
    {
        PlayerRoot = transform.root;

        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
            playerControlEventArena = this;
    }

    void Start()
    {
        if (PhotonNetwork.connected && transform.parent.GetComponent<PhotonView>().isMine)
        {
            controllerScreenArena = ArenaGenerator.arenaGenerator.panelController.GetComponent<ControllerScreenArena>();

            playerBehaviourEvent = PlayerBehaviourEvent.Idle;

            damageReference = GameObject.FindWithTag("DamageReference");

            MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.Create(10, "MemoryPool_DamageText");
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.Create(10, "MemoryPool_Sound");
        }

        if (PhotonNetwork.connected && !transform.parent.GetComponent<PhotonView>().isMine)
        {
            GetComponent<CapsuleCollider>().enabled = false;
        }

        playerControllerArena = PlayerController_Arena.playerControllerArena;

        PlayerData.SetProperties();

        ArenaGenerator.arenaGenerator.AIAllEnemyPool.Add(transform.root.gameObject);

        ArenaHandler.EnemyDataLoad = false;
        playerSkel = GetComponent<SkeletonAnimation>();
        arenaView = PhotonView_Arena.Get(this);

        if (!arenaView.photonView.isMine)
        {
            HPBarInit();
        }
    }

    public ArenaPlayerData tempPlayerData = new ArenaPlayerData();
    public ArenaPlayerData PlayerData = new ArenaPlayerData();

    void Update()
    {
        //Json 데이터 초기화
        if (2 <= PhotonNetwork.playerList.Length && !ArenaHandler.EnemyDataLoad)
        {
            //1. 적 NickName 가져오기
            string NickName = string.Empty;
            if (GameInformation.CharacterPlayer == 0)
                NickName = GameInformation.MaleName;
            else if (GameInformation.CharacterPlayer == 1)
                NickName = GameInformation.FemaleName;

            var DataList = PhotonNetwork.playerList;
            var EnemyInfo = Array.Find(DataList, delegate (PhotonPlayer x)
            {
                return !x.NickName.Equals(NickName);
            });
            Debug.Log("Json - " + NickName);
            //2. 해당 적 String Data
            var EnemyJson = (string)EnemyInfo.CustomProperties["ArenaData"];
            //3. String Json을 ArenaPlayerData Json으로 변환
            tempPlayerData = new ArenaPlayerData();
            tempPlayerData = ArenaPlayerData.LocalData.Converter(EnemyJson);

            ArenaHandler.EnemyDataLoad = true;
        }
    }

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

    bool Check(PhotonView other_view, Collider col)
    {
        if (!GetComponentInParent<PhotonNetworkMovement_Arena>().photonView.isMine)
        {

            return true;
        }

        //자신 혹은 타격존일시 리턴
        if (col.transform.parent == null || other_view == null)
        {
            return true;
        }

        if (PhotonNetwork.connected && !other_view.isMine && !col.transform.parent.name.Equals("ArenaEdge"))
        {
            return false;
        }

        return true;
    }

    private bool BulletCheck(Collider col)
    {
        if (transform.root.GetChild(0).tag.Equals("Player"))
        {
            if (col.transform.root.tag.Equals("EnemyPet") && Math.Abs(transform.position.y - col.transform.root.position.y) <= 1)
            {
                return true;
            }
            else if (col.transform.root.tag.Equals("AIPet") && Math.Abs(transform.position.y - col.transform.root.position.y) <= 1)
            {
                return true;
            }
        }

        return false;
    }

    bool PetCheck(Collider col)
    {
        if (transform.root.GetChild(0).tag.Equals("Player") && col.transform.root.tag.Equals("EnemyPet"))
        {
            if (Math.Abs(transform.position.y - col.transform.root.position.y) <= 1)
                return true;
        }

        return false;
    }

    bool AIPetCheck(Collider col)
    {
        if (transform.root.GetChild(0).tag.Equals("Player") && col.transform.root.tag.Equals("AIPet"))
        {
            if (Math.Abs(transform.position.y - col.transform.root.position.y) <= 1)
                return true;
        }

        return false;
    }

    public void PetBuffCheck(Collider col)
    {
        if (col.tag.Equals("DamagePet") && col.name.Contains("Skill"))
        {
            //펫 버프 발동 후 버프 종료되면 다시 참 값으로 넣어줌.
            if (col.GetComponent<EnemyBulletDamage>() != null)
            {
                if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().isPetWillBuffPlayer)
                {
                    //PLayer가 OnTriggerEnter
                    if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.tag == "Pet")
                    {
                        col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().isPetWillBuffPlayer = false;
                        col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().CheckBuff();
                    }
                }
            }
        }
    }

    public void EnemyRootCheck(Collider col)
    {
        EnemyObject = col.transform.root.gameObject;

        if (EnemyObject.tag != "Pet" && EnemyObject.tag != "AIPet" && EnemyObject.tag != "EnemyPet")
            EnemyObject = EnemyObject.transform.GetChild(0).gameObject;
    }

    public void BulletRemove(Collider col)
    {
        if (!BulletCheck(col))
            return;

        if (col.GetComponent<EnemyBulletDamage>() != null)
        {
            if (((!col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill")) && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera")) ||
                ((!col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack1")) ||
                (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack2"))))
                col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName, false);
        }
    }

    public void HPBarInit()
    {
        playerTextPosition.transform.localPosition = new Vector3(0, 5.82f);

        var parentCanvas = HpBar.transform.parent.GetComponent<Canvas>();
        var parentRect = parentCanvas.GetComponent<RectTransform>();
        parentCanvas.renderMode = RenderMode.WorldSpace;
        parentRect.sizeDelta = new Vector2(1, 1);
        parentCanvas.transform.localPosition = new Vector3(0, 4.6f);

        HpBar.SetActive(true);
    }

    void OnTriggerEnter(Collider col)
    {
        #region RarAlice Check
        PetBuffCheck(col);
        #endregion

        EnemyRootCheck(col);

        #region Photon Check
        if (PhotonView_Arena.Get(col) == null)
        {
            return;
        }

        switch (PhotonView_Arena.Get(col).PlayMode)
        {
            case ePlayerMod.Player:
                {
                    TakeAttackCheck(col);
                    break;
                }
            case ePlayerMod.AI:
                {
                    TakeAIAttackCheck(col);
                    break;
                }
            case ePlayerMod.Pet:
                {
                    TakeAttackCheck(col);
                    break;
                }
            default:
                {
                    if (!col.transform.root.tag.Equals("AiSkill"))
                        TakeAIAttackCheck(col);
                    break;
                }
        }
        #endregion

        BulletRemove(col);
    }

    void OnTriggerExit(Collider col)
    {
        #region RarAlice Check
        //광역기 스킬에서 버프 가능하게 살짝 텀을 줌
        if (col.tag.Equals("DamagePet"))
        {
            if (col.GetComponent<EnemyBulletDamage>() != null)
            {
                if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().isSkillAOEOnAndOff)
                    col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().isPetWillBuffPlayer = true;
            }
            else
            {
                if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().isSkillAOEOnAndOff)
                    col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent_Arena>().isPetWillBuffPlayer = true;
            }
        }
        #endregion
    }

    void FixedUpdate()
    {
        #region 지정된 맵 범위 밖으로 벗어나는 것을 방지 (Map Range)
        if (transform.parent.position.x < minX)
            transform.parent.position = new Vector3(minX, transform.parent.position.y);
        if (transform.parent.position.y < minY)
            transform.parent.position = new Vector3(transform.parent.position.x, minY);
        if (transform.parent.position.x > maxX)
            transform.parent.position = new Vector3(maxX, transform.parent.position.y);
        if (transform.parent.position.y > maxY)
            transform.parent.position = new Vector3(transform.parent.position.x, maxY);
        #endregion

        float vZ;
        vZ = (transform.parent.position.y + 3) * 2f;
        transform.parent.position = new Vector3(transform.parent.position.x, transform.parent.position.y, vZ);
    }

    public void TakeAIAttackCheck(Collider col)
    {
        PhotonView_Arena enemyArenaView;

        try
        {
            enemyArenaView = PhotonView_Arena.Get(col);
            if (enemyArenaView == null)
            {
                ArenaFieldTest.Instance.AddText(GameInformation.FinalUsername + "의 view_Other상태", "null");
            }
            if (enemyArenaView.PlayMode == ePlayerMod.AI)
            {
                aiTransform = col.transform.root;
            }
            else if ((col.transform.root.tag.Equals("AiSkill")))
            {
            }
            else //그 이외의 경우는 넘김
            {
                return;
            }
        }
        catch (Exception ex)
        {
            ArenaFieldTest.Instance.AddText("예외", ex.Message);
            return;
        }

        if (Math.Abs(transform.parent.position.y - aiTransform.position.y) < ArenaStaticData.atkAreaY)
        {
            if (PhotonView_Arena.Get(col).Team == ArenaStaticData.m_eTeam)
            {
                return;
            }
            //ai 공격
            if (aiTransform)
            {
                tempPlayerData = aiTransform.GetChild(0).GetComponent<AIControlEvent_Arena>().aiPlayerData.aiArenaData;
            }
            if (col.tag.Equals("sword"))
            {
                float motherFucker;
                motherFucker = UnityEngine.Random.Range(0f, 1f);
                #region 실제 공격 대상 관련
                float randomVal = UnityEngine.Random.Range(0.01f, 1);
                float dodge = GameInformation.Dodge;
                float enemyHitRate = tempPlayerData.HitRate;

                if (dodge <= randomVal + enemyHitRate)
                {
                    int enemyAtk = (int)UnityEngine.Random.Range(tempPlayerData.AttackMin, tempPlayerData.AttackMax);


                    int enemyTotalDamage = (int)GameFormulas.Instance.ArenaPvPDamage(enemyAtk, GameInformation.Defense, tempPlayerData.Level, GameInformation.PlayerLevel);

                    //유저의 연산 필요.
                    float enemyCriticalRate = tempPlayerData.CriticalRate;
                    float randomValue = UnityEngine.Random.Range(0.01f, 1);

                    if (enemyCriticalRate > randomValue)
                    {
                        enemyTotalDamage = Mathf.RoundToInt(enemyTotalDamage * (1f + tempPlayerData.CriticalDamage));
                    }

                    if (enemyTotalDamage <= 1)
                        enemyTotalDamage = 1;

                    float playerReturnDmg = GameInformation.ReturnDamage;

                    if (playerReturnDmg > 0)
                    {
                        int RdamageValue = (int)(playerReturnDmg * enemyTotalDamage);

                        if (RdamageValue <= 0)
                            RdamageValue = 1;

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("AI_RDamage", PhotonTargets.Others, RdamageValue, col.transform.root.GetComponent<PhotonView>().viewID);
                    }
                    PlayerController_Arena.playerControllerArena.gameObject.GetComponent<SkeletonAnimation>().enabled = false;
                    ArenaGenerator.arenaGenerator.doesAttack = true;
                    ArenaGenerator.arenaGenerator.isDoSkillorNot = false;
                    if (col.transform.GetComponentInParent<SkeletonAnimation>().skeleton.FlipX == GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    {
                        PlayerTakeDamage(enemyTotalDamage, false);
                    }
                    else
                    {
                        PlayerTakeDamage(enemyTotalDamage, false);
                    }
                }
                #endregion
                else
                {
                    PlayerDodgeDamage();

                    if (PhotonNetwork.connected)
                        transform.parent.GetComponent<PhotonView>().RPC("PlayerDodgeDamage", PhotonTargets.Others, GetComponent<PhotonView>().viewID);
                }
            }
            else if (col.tag.Equals("skill"))
            {
                int enemySkillID = PhotonView_Arena.Get(col).SkillID;
                int enemyBaseDmg = (int)UnityEngine.Random.Range(tempPlayerData.AttackMin, tempPlayerData.AttackMax);

                int enemyBaseDamage = (int)GameFormulas.Instance.ArenaPvPDamage(enemyBaseDmg, GameInformation.Defense, tempPlayerData.Level, GameInformation.PlayerLevel);

                float skillPercent = 0;

                try
                {
                    ArenaPlayerData.SKILL enemySkill = Array.Find(tempPlayerData.EquipSkills, x => x.Skill_Id.Equals(enemySkillID));
                    skillPercent = enemySkill.SkillMultiplierUsed;
                }
                catch
                {
                    skillPercent = 0;
                }

                int enemySkillTotalDamage = GameFormulas.Instance.SkillDamage(enemyBaseDamage, skillPercent);
                //우린 컨디셔널 && 앤드가 없음.
                enemySkillTotalDamage = enemySkillTotalDamage + (int)(enemySkillTotalDamage * tempPlayerData.SkillDamageBonus) + Mathf.RoundToInt(tempPlayerData.AddSkillBonusDMG * enemySkillTotalDamage);
                //유저의 연산 필요.
                float enemyCriticalRate = tempPlayerData.CriticalRate;
                float randomValue = UnityEngine.Random.Range(0.01f, 1);

                if (enemyCriticalRate > randomValue)
                {
                    enemySkillTotalDamage = Mathf.RoundToInt(enemySkillTotalDamage * (1f + tempPlayerData.CriticalDamage));
                }

                if (enemySkillTotalDamage <= 1)
                    enemySkillTotalDamage = 1;

                float playerReturnDmg = GameInformation.ReturnDamage;

                if (playerReturnDmg > 0)
                {
                    int RdamageValue = (int)(playerReturnDmg * enemySkillTotalDamage);

                    if (RdamageValue <= 0)
                        RdamageValue = 1;

                    if (PhotonNetwork.connected)
                        GetComponent<PhotonView>().RPC("AI_RDamage", PhotonTargets.Others, RdamageValue, col.transform.root.GetComponent<PhotonView>().viewID);
                }

                if (col.transform.GetComponentInParent<SkeletonAnimation>().skeleton.FlipX == GetComponent<SkeletonAnimation>().skeleton.FlipX)
                {
                    PlayerTakeDamage(enemySkillTotalDamage, false);
                }
                else
                {
                    PlayerTakeDamage(enemySkillTotalDamage, true);
                }
            }
        }
    }

    public void TakeAttackCheck(Collider col)
    {
        if (PhotonView_Arena.Get(col).Team == ArenaStaticData.m_eTeam)
        {
            return;
        }
        PhotonView photonTarget = null;

        ArenaPlayerData playerInfo = new ArenaPlayerData();

        PhotonPlayer player;
        #region Photon Team Check

        //적 펫 공격 체크
        if (PetCheck(col) || AIPetCheck(col))
        {
            TakePetAttackCheck(col);
            return;
        }

        if (col.CompareTag("sword"))
            photonTarget = PhotonView_Arena.Get(col).photonView;
        //적 검 체크
        else if (col.CompareTag("skill"))
        {
            string pName = string.Empty;
            //적 스킬 체크
            if (col.transform.GetComponentInParent<SkillEffectsTimer>() != null)
            {
                string[] sTemp = col.transform.GetComponentInParent<SkillEffectsTimer>().name.Split('_');
                pName = sTemp[1];
            }
            else
            {
                pName = col.transform.GetComponentInParent<PhotonNetworkMovement_Arena>().playerName;
            }
            if (string.IsNullOrEmpty(pName))
            {
                return;
            }
            player = Array.Find(PhotonNetwork.playerList, x => x.NickName.Equals(pName));
            photonTarget = PhotonView.Find((int)Array.Find(PhotonNetwork.playerList, x => x.NickName.Equals(pName)).CustomProperties["ViewID"]);
        }

        if (Check(photonTarget, col))
        {
            return;
        }

        if (PhotonView_Arena.Get(col).Team != ArenaStaticData.m_eTeam)
        {
            if (Math.Abs(transform.parent.position.y - photonTarget.transform.position.y) < ArenaStaticData.atkAreaY)
            {
                player = photonTarget.owner;
                var usrJson = (string)player.CustomProperties["ArenaData"];
                playerInfo = ArenaPlayerData.LocalData.Converter(usrJson);

                if (col.tag.Equals("sword"))
                {
                    #region 실제 공격 대상 관련
                    float randomVal = UnityEngine.Random.Range(0.01f, 1);
                    float dodge = GameInformation.Dodge;
                    float usrHitRate = playerInfo.HitRate;
                    if (dodge <= randomVal + usrHitRate)
                    {

                        int enemyAtk = (int)UnityEngine.Random.Range(playerInfo.AttackMin, playerInfo.AttackMax);
                        enemyAtk += Mathf.RoundToInt(enemyAtk * GameInformation.PetAdditionalAttackDamageToPlayer);

                        int enemyTotalDamage = (int)GameFormulas.Instance.ArenaPvPDamage(enemyAtk, GameInformation.Defense, playerInfo.Level, GameInformation.PlayerLevel);

                        //유저의 연산 필요.
                        float enemyCriticalRate = playerInfo.CriticalRate;
                        float randomValue = UnityEngine.Random.Range(0.01f, 1);

                        if (enemyCriticalRate > randomValue)
                        {
                            enemyTotalDamage = Mathf.RoundToInt(enemyTotalDamage * (1f + playerInfo.CriticalDamage));
                        }

                        if (enemyTotalDamage <= 1)
                            enemyTotalDamage = 1;

                        float playerReturnDmg = GameInformation.ReturnDamage;

                        if (playerReturnDmg > 0)
                        {
                            int RdamageValue = (int)(playerReturnDmg * enemyTotalDamage);

                            if (RdamageValue <= 0)
                                RdamageValue = 1;

                            if (PhotonNetwork.connected)
                                GetComponent<PhotonView>().RPC("Player_RDamage", PhotonTargets.Others, RdamageValue, col.transform.root.GetComponent<PhotonView>().viewID);
                        }
                        PlayerController_Arena.playerControllerArena.gameObject.GetComponent<SkeletonAnimation>().enabled = false;
                        ArenaGenerator.arenaGenerator.doesAttack = true;
                        ArenaGenerator.arenaGenerator.isDoSkillorNot = false;
                        if (col.transform.GetComponentInParent<SkeletonAnimation>().skeleton.FlipX == GetComponent<SkeletonAnimation>().skeleton.FlipX)
                        {
                            PlayerTakeDamage(enemyTotalDamage, false);
                        }
                        else
                        {
                            PlayerTakeDamage(enemyTotalDamage, false);
                        }
                    }
                    #endregion
                    else
                    {
                        PlayerDodgeDamage();

                        if (PhotonNetwork.connected)
                            transform.parent.GetComponent<PhotonView>().RPC("PlayerDodgeDamage", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
                else if (col.tag.Equals("skill"))
                {
                    int enemySkillID = transform.parent.GetComponent<PhotonNetworkMovement_Arena>().enemySkillId;
                    int enemyBaseDmg = (int)UnityEngine.Random.Range(playerInfo.AttackMin, playerInfo.AttackMax);
                    int enemyBaseDamage = (int)GameFormulas.Instance.ArenaPvPDamage(enemyBaseDmg, GameInformation.Defense, playerInfo.Level, GameInformation.PlayerLevel);

                    float skillPercent = 0;

                    try
                    {
                        ArenaPlayerData.SKILL enemySkill = Array.Find(playerInfo.EquipSkills, x => x.Skill_Id.Equals(enemySkillID));
                        skillPercent = enemySkill.SkillMultiplierUsed;
                    }
                    catch
                    {
                        skillPercent = 0;
                    }

                    int enemySkillTotalDamage = GameFormulas.Instance.SkillDamage(enemyBaseDamage, skillPercent);
                    //우린 컨디셔널 && 앤드가 없음.
                    enemySkillTotalDamage = enemySkillTotalDamage + (int)(enemySkillTotalDamage * playerInfo.SkillDamageBonus) + Mathf.RoundToInt(playerInfo.AddSkillBonusDMG * enemySkillTotalDamage);
                    //유저의 연산 필요.
                    float enemyCriticalRate = playerInfo.CriticalRate;
                    float randomValue = UnityEngine.Random.Range(0.01f, 1);

                    if (enemyCriticalRate > randomValue)
                    {
                        enemySkillTotalDamage = Mathf.RoundToInt(enemySkillTotalDamage * (1f + playerInfo.CriticalDamage));
                    }

                    if (enemySkillTotalDamage <= 1)
                        enemySkillTotalDamage = 1;

                    float playerReturnDmg = GameInformation.ReturnDamage;

                    if (playerReturnDmg > 0)
                    {
                        int RdamageValue = (int)(playerReturnDmg * enemySkillTotalDamage);

                        if (RdamageValue <= 0)
                            RdamageValue = 1;

                        if (PhotonNetwork.connected)
                            GetComponent<PhotonView>().RPC("Player_RDamage", PhotonTargets.Others, RdamageValue, col.transform.root.GetComponent<PhotonView>().viewID);
                    }

                    if (col.transform.GetComponentInParent<SkeletonAnimation>().skeleton.FlipX == GetComponent<SkeletonAnimation>().skeleton.FlipX)
                    {
                        PlayerTakeDamage(enemySkillTotalDamage, false);
                    }
                    else
                    {
                        PlayerTakeDamage(enemySkillTotalDamage, true);
                    }
                }
            }
        }
        #endregion
    }

    public void TakePetAttackCheck(Collider col)
    {
        Pet_Info petInfo = col.transform.root.GetComponent<Pet_Info>();

        if (col.name.Contains("Skill") && col.transform.root.name != "GdTribal Warrior(Clone)" && col.GetComponent<EnemyBulletDamage>() != null)
        {
            if (col.GetComponent<EnemyBulletDamage>() != null)
            {
                petInfo = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>();
            }
            //펫의 스킬은 스킬 공격력이 0으로 고정되어 있음을 이용한 펫 변동 최종 데미지 계산 식
            int petBaseDmg = Mathf.RoundToInt(UnityEngine.Random.Range(petInfo.petAtkMin, petInfo.petAtkMax) * petInfo.SkillDamage * 0.01f);
            //플레이어의 치명타 계산
            float enemyCriticalRate = petInfo.CriticalRate * 0.01f;
            float randomValue = UnityEngine.Random.Range(0.01f, 1f);

            int petEnemyTotalDamage = GameFormulas.Instance.PetTotalDamage(petBaseDmg, GameInformation.Defense, 0, 0);

            if (enemyCriticalRate > randomValue)
            {
                petEnemyTotalDamage = Mathf.RoundToInt(petEnemyTotalDamage * (1f + petInfo.CriticalDamage * 0.01f));
            }

            float playerReturnDmg = GameInformation.ReturnDamage;

            if (playerReturnDmg > 0)
            {
                int RdamageValue = (int)(playerReturnDmg * petEnemyTotalDamage);

                if (RdamageValue <= 0)
                    RdamageValue = 1;

                if (PhotonNetwork.connected)
                    transform.parent.GetComponent<PhotonView>().RPC("Pet_RDamage", PhotonTargets.Others, RdamageValue, petInfo.GetComponent<PhotonView>().viewID);
            }
            PlayerTakeDamage(petEnemyTotalDamage, false);
        }
        else if (col.tag.Equals("DamagePet"))
        {
            #region 실제 공격 대상 관련
            int petBaseDmg = UnityEngine.Random.Range(petInfo.petAtkMin, petInfo.petAtkMax);
            float randomVal = UnityEngine.Random.Range(0.01f, 1);
            float dodge = GameInformation.Dodge;
            float petHitRate = petInfo.HitRate * 0.01f;
            if (dodge <= randomVal + petHitRate)
            {
                //플레이어의 치명타 계산
                float enemyCriticalRate = petInfo.CriticalRate * 0.01f;
                float randomValue = UnityEngine.Random.Range(0.01f, 1);

                int petEnemyTotalDamage = GameFormulas.Instance.PetTotalDamage(petBaseDmg, GameInformation.Defense, 0, 0);

                if (enemyCriticalRate > randomValue)
                {
                    petEnemyTotalDamage = Mathf.RoundToInt(petEnemyTotalDamage * (1f + petInfo.CriticalDamage * 0.01f));
                }

                float playerReturnDmg = GameInformation.ReturnDamage;

                if (playerReturnDmg > 0)
                {
                    int RdamageValue = (int)(playerReturnDmg * petEnemyTotalDamage);

                    if (RdamageValue <= 0)
                        RdamageValue = 1;

                    if (PhotonNetwork.connected)
                        transform.parent.GetComponent<PhotonView>().RPC("Pet_RDamage", PhotonTargets.Others, RdamageValue, petInfo.GetComponent<PhotonView>().viewID);
                }

                PlayerTakeDamage(petEnemyTotalDamage, false);
            }
            #endregion
            else
            {
                PlayerDodgeDamage();
                if (PhotonNetwork.connected)
                    transform.parent.GetComponent<PhotonView>().RPC("PlayerDodgeDamage", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID);
            }
        }
    }

    public void PlayerDodgeDamage()
    {
        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();

        for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
        {
            if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
            {
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(
                    playerTextPosition.transform.position, "Miss");
                break;
            }
        }
    }

    public void PlayerAbsorbDamage()
    {
        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();

        for (int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++)
        {
            if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] == null)
            {
                MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(playerTextPosition.transform.position, "Absorb");
                MemoryPool<MemoryPool_DamageText, EnemyShowText> temp = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance;
                temp.m_arrTarget[i].DamageCounter.color = Color.white;
                temp.m_arrTarget[i].transform.position = playerTextPosition.transform.position;
                temp.m_arrTarget[i].DamagePlayAnim(50, 0);
                break;
            }
        }
    }

    public bool AlexiaBuffCheck(int totalEnemyDamage)
    {
        if (GetComponent<PlayerController_Arena>().absorbDamageCompanion != null)
        {
            {
                int petTakeDamage = 0;

                petTakeDamage = (int)(GetComponent<PlayerController_Arena>().tempPetAdditionalAbsorbDamageToPlayer * totalEnemyDamage);
                totalEnemyDamage -= petTakeDamage;

                PlayerAbsorbDamage();
                if (PhotonNetwork.connected)
                    transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID, "AbsorbDamage", 0);

                GetComponent<PlayerController_Arena>().absorbDamageCompanion.GetComponent<Pet_ControlEvent_Arena>().PetTakeDamage(EnemyObject, petTakeDamage);
                return true;
            }
        }
        else
        {
            return false;
        }
    }

    public void PlayerTakeDamage(int totalEnemyDamage, bool isHitFront)
    {
        #region Alexia Ability Check
        int absorbedDamage = (int)(GetComponent<PlayerController_Arena>().tempPetAdditionalAbsorbDamageToPlayer * totalEnemyDamage);
        if (AlexiaBuffCheck(totalEnemyDamage))
            totalEnemyDamage -= absorbedDamage;
        #endregion

        if (totalEnemyDamage <= 1)
            totalEnemyDamage = 1;

        if (!controllerScreenArena.IsUseSkill && !controllerScreenArena.IsUseSpecialCombo)
            playerBehaviourEvent = PlayerBehaviourEvent.Hit;

        if (!controllerScreenArena.IsUseSkill && !controllerScreenArena.IsUseSpecialCombo)
        {
            playerControllerArena.velocity = Vector3.zero;
            playerControllerArena.isPressJump = false;
        }
        playerControllerArena.isHitPassed = false;
        controllerScreenArena.IsAerialAttack = false;
        playerControllerArena.groundAttackCount = 1;

        instantiateHitEffect("Attack Splash");
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SlashHitEffect");

        if (PhotonNetwork.connected)
            transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateHitEffect", PhotonTargets.Others, "Attack Splash", transform.parent.GetComponent<PhotonView>().viewID);

        ArenaGenerator.arenaGenerator.RedScreenAnim();

        InstantiateDamageText(totalEnemyDamage);
        if (PhotonNetwork.connected)
            transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID, "TakeDamage", totalEnemyDamage);

        GameInformation.CurHp -= totalEnemyDamage;

        if (PhotonNetwork.connected)
            playerControllerArena.playerHp = GameInformation.CurHp;

        ArenaGenerator.arenaGenerator.isNoTakenDamage = 0;
        ArenaGenerator.arenaGenerator.MissX5Count = 0;
        ArenaGenerator.arenaGenerator.HpSliderChange();

        if (GameInformation.CurHp > 0 && !controllerScreenArena.IsUseSkill && !controllerScreenArena.IsUseSpecialCombo)
        {
            if (isHitFront)
            {
                StopAllCoroutines();

                if (!playerControllerArena.player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)))
                {
                    playerControllerArena.originalFlipX = playerControllerArena.player.skeleton.FlipX;
                    playerControllerArena.player.state.SetAnimation(0, "empty", false);
                    if (playerControllerArena.skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All))) == null)
                    {
                        playerControllerArena.tempSkelData = Instantiate<SkeletonDataAsset>(
                            AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion,
                                SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                        playerControllerArena.tempSkelData.name = playerControllerArena.tempSkelData.name.Substring(0, playerControllerArena.tempSkelData.name.Length - 7);
                        playerControllerArena.skelData.Add(playerControllerArena.tempSkelData);
                    }
                    playerControllerArena.player.skeletonDataAsset = playerControllerArena.skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                    playerControllerArena.player.Initialize(true);
                    playerControllerArena.ChangeArmor(GameInformation.CharacterPlayer);
                    playerControllerArena.player.skeleton.FlipX = playerControllerArena.originalFlipX;
                }

                playerControllerArena.player.state.TimeScale = 2f;

                playerControllerArena.player.state.SetAnimation(0, "[Battle] Hit 1 BACKUP", false);
                if (PhotonNetwork.connected)
                    transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Hit 1 BACKUP", 2f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
                StartCoroutine(CompleteHitAnim("[Battle] Hit 1 BACKUP", 3));
            }
            else
            {
                StopAllCoroutines();

                if (!playerControllerArena.player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)))
                {
                    playerControllerArena.originalFlipX = playerControllerArena.player.skeleton.FlipX;
                    playerControllerArena.player.state.SetAnimation(0, "empty", false);
                    if (playerControllerArena.skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All))) == null)
                    {
                        playerControllerArena.tempSkelData = Instantiate<SkeletonDataAsset>(
                            AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion,
                                SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                        playerControllerArena.tempSkelData.name = playerControllerArena.tempSkelData.name.Substring(0, playerControllerArena.tempSkelData.name.Length - 7);
                        playerControllerArena.skelData.Add(playerControllerArena.tempSkelData);
                    }
                    playerControllerArena.player.skeletonDataAsset = playerControllerArena.skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                    playerControllerArena.player.Initialize(true);
                    playerControllerArena.ChangeArmor(GameInformation.CharacterPlayer);
                    playerControllerArena.player.skeleton.FlipX = playerControllerArena.originalFlipX;
                }

                playerControllerArena.player.state.TimeScale = 1.5f;

                playerControllerArena.player.state.SetAnimation(0, "[Battle] Hit 2 BACKUP", false);
                if (PhotonNetwork.connected)
                    transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Battle] Hit 2 BACKUP", 1.5f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
                StartCoroutine(CompleteHitAnim("[Battle] Hit 2 BACKUP", 3));
            }
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer.ToString() + "_Damage");
        }

        else if (GameInformation.CurHp <= 0) //Death Anim
        {
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer.ToString() + "_Die");

            controllerScreenArena.IsDying = true;
            ArenaGenerator.arenaGenerator.isDelayReviveDone = false;
            GetComponent<CapsuleCollider>().enabled = false;

            if (!playerControllerArena.player.skeletonDataAsset.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)))
            {
                playerControllerArena.originalFlipX = playerControllerArena.player.skeleton.FlipX;
                playerControllerArena.player.state.SetAnimation(0, "empty", false);
                if (playerControllerArena.skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All))) == null)
                {
                    playerControllerArena.tempSkelData = Instantiate<SkeletonDataAsset>(
                        AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/characterskeleton", GameInformation.characterBundleVersion,
                        SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                    playerControllerArena.tempSkelData.name = playerControllerArena.tempSkelData.name.Substring(0, playerControllerArena.tempSkelData.name.Length - 7);
                    playerControllerArena.skelData.Add(playerControllerArena.tempSkelData);
                }
                playerControllerArena.player.skeletonDataAsset = playerControllerArena.skelData.Find(x => x.name.Equals(SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All)));
                playerControllerArena.player.Initialize(true);
                playerControllerArena.ChangeArmor(GameInformation.CharacterPlayer);
                playerControllerArena.player.skeleton.FlipX = playerControllerArena.originalFlipX;
            }

            playerControllerArena.player.state.TimeScale = 1f;

            playerControllerArena.player.state.SetAnimation(0, BattleDying, false);

            if (PhotonNetwork.connected)
                transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.OthersBuffered, false, BattleDying, 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, transform.parent.GetComponent<PhotonView>().viewID);
            StartCoroutine(CompleteHitAnim(BattleDying, 1f));

            Camera.main.transform.localPosition = new Vector3(0, 3.5f, 0);
            Camera.main.orthographicSize = 7.5f;

            for (int i = 0; i < ArenaGenerator.arenaGenerator.petForestEquipped.Count; i++)
            {
                ArenaGenerator.arenaGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent_Arena>().PlayerDead();
            }

            if (isHitFront)
            {
                if (GetComponent<SkeletonAnimation>().skeleton.FlipX)
                {
                    transform.parent.localScale = new Vector3(Mathf.Abs(transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
                    if (PhotonNetwork.connected)
                        transform.parent.GetComponent<PhotonView>().RPC("PlayerLocalScale", PhotonTargets.Others, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
                    GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
                }
            }
            else
            {
                if (!GetComponent<SkeletonAnimation>().skeleton.FlipX)
                {
                    transform.parent.localScale = new Vector3(Mathf.Abs(transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
                    if (PhotonNetwork.connected)
                        transform.parent.GetComponent<PhotonView>().RPC("PlayerLocalScale", PhotonTargets.Others, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
                    GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
                }
            }
            PlayerDyingAnimation(true);
            if (PhotonNetwork.connected)
                transform.parent.GetComponent<PhotonView>().RPC("PlayerDyingAnimation", PhotonTargets.Others, true, transform.parent.GetComponent<PhotonView>().viewID);

            CameraShake.cameraShake.cameraShakeAnim.Stop();
            if (PhotonNetwork.connected)
                ArenaGenerator.arenaGenerator.isDied = true;
            arenaView.State = eState.Die;
        }
    }

    public void PlayerDyingAnimation(bool isGrounded)
    {
        if (isGrounded)
        {
            if (!GetComponent<Animation>().IsPlaying("PlayerDyingGround"))
                GetComponent<Animation>().Play("PlayerDyingGround");
        }
        else
        {
            if (!GetComponent<Animation>().IsPlaying("PlayerDyingAir"))
                GetComponent<Animation>().Play("PlayerDyingAir");
        }
    }

    public void instantiateHitEffect(string skillName)
    {
        HitEffect.AnimationName = null;
        HitEffect.AnimationName = skillName;
    }

    float GetAnimLength()
    {
        return playerSkel.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(playerSkel.AnimationName).duration;
    }

    public IEnumerator CompleteHitAnim(string DoneAnim, float divisor, float addTime = 0)
    {
        yield return new WaitForSeconds(GetAnimLength() / divisor + addTime);

        if (DoneAnim != "[Battle] Guard")
        {
            playerControllerArena.isHit3 = false;
            playerBehaviourEvent = PlayerBehaviourEvent.Idle;
            HitEffect.AnimationName = "Empty";
            if (GameInformation.isAutoPlay && !controllerScreenArena.IsUseCombo)
            {
                playerControllerArena.isReadyAttackAutoPlay = true;
                playerControllerArena.randomToAttackAgainAutoPlay = true;
            }

            if (DoneAnim == BattleDying)
            {
                yield break;
            }
        }
        else
        {
            playerControllerArena.isGuardCompleteAnim = true;
        }
    }

    public IEnumerator CompleteRecoverHitAnim()
    {
        playerControllerArena.isHit3 = false;
        HitEffect.AnimationName = "Empty";
        if (GameInformation.isAutoPlay && !controllerScreenArena.IsUseCombo)
        {
            playerControllerArena.isReadyAttackAutoPlay = true;
            playerControllerArena.randomToAttackAgainAutoPlay = true;
        }
        yield break;
    }
}
