/*
 * Runs the arena battle scene: it prepares effect pools and skill icons, drives a loading screen
 * that preloads effect prefabs, then waits for the Photon room and players, spawns AI fighters,
 * builds the team lists and polls them until one side has no living member. The loading flow
 * starts only when Awake finds an object named "Timer"; LoadingScreen then runs WaitCreateRoom,
 * which in turn runs WaitForPlayer, SetAIAlly (3v3 solo only), SetAI, and finally starts
 * CheckArenaClear, which ends in GameOver. Every frame Update regenerates HP and MP from the
 * static GameInformation stats, and HpSliderChange and MpSliderChange redraw the HUD and send the
 * fill amounts to other clients by RPC. PetSummon network-spawns a pet, copies its stats from a
 * PetItem, adjusts them by type and position slot, and assigns its team.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Members such as panelController, hpAddTimer, mpAddTimer, petUseSkill, petUseSkillTimer,
/// petArenaEquipped, AttackCombo, criticalHitCanvas and enemyDiedList are used without being
/// declared in this class, so they come from GeneratorParent.
/// </summary>
public class ArenaGenerator : GeneratorParent {
    // -------------------------- Variable Management --------------------------
    #region Variable Management
    private const string BundleBaseURL = "https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/";
    private static ArenaGenerator instance;
    /// <summary>
    /// Lazy singleton accessor. It first looks for a component already in the scene; only if none
    /// exists does it build a bare GameObject and add a new one. A component built that way has
    /// none of its Inspector fields assigned, such as Controllerjoystick.
    /// </summary>
    public static ArenaGenerator arenaGenerator {
        get {
            if (instance == null) {
                instance = FindObjectOfType<ArenaGenerator>();
                if (instance == null) {
                    GameObject container = new GameObject("ArenaGenerator");
                    instance = container.AddComponent<ArenaGenerator>();
                }
            }
            return instance;
        }
    }
    public List<GameObject> criticalHitPoolObject = new List<GameObject>();
    public List<AnimationClip> maleAnimationClips = new List<AnimationClip>();
    public List<AnimationClip> femaleAnimationClips = new List<AnimationClip>();
    /// <summary>
    /// Scratch value for HpSliderChange: the current HP rounded to an int, compared against MaxHp
    /// before it is shown.
    /// </summary>
    private int              tempCurHp     = 0;
    /// <summary>
    /// Filled by LoadBundleVersion by splitting the server reply on commas.
    /// </summary>
    private string[]         BundleVersion;
    /// <summary>
    /// Scratch value for MpSliderChange, the MP counterpart of tempCurHp.
    /// </summary>
    private int              tempCurMp     = 0;
    /// <summary>
    /// Found by name in Awake, and its presence alone decides whether the loading and matchmaking
    /// sequence starts. LoadingScreen destroys it once WaitCreateRoom has finished.
    /// </summary>
    private GameObject       objLoadingScreen;
    private GameObject       tapIndicator;
    private Vector3          fingerPos;
    private VCAnalogJoystickNgui vc = null;
    /// <summary>
    /// Most recent critical-hit banner that CriticalAnimation created or reused.
    /// </summary>
    private GameObject       critObj       = null;
    private AudioClip        arenaBGMClip  = null;

    /// <summary>
    /// Hidden and shown together with panelController by HideUI and ShowUI. Revive re-enables it
    /// directly.
    /// </summary>
    public  GameObject       Controllerjoystick;
    /// <summary>
    /// Awake creates this list and AIAllEnemyPool fresh each time the scene loads.
    /// </summary>
    public  List<GameObject> AllEnemyPool;                                    // Pool
    public  List<GameObject> AIAllEnemyPool;                                    // Pool
    public  List<float> tempPlayerPositionZ;
    public  List<GameObject> EntranceAnimPool;                                // Pool
    public  List<GameObject> BounceAnimPool;                                  // Pool
    public  List<GameObject> SkillEffectAnimPool;                             // Pool
    public  List<GameObject> HitEffect2AnimPool;                               // Pool
    public  List<GameObject> damageTextAnimPool;                              // Pool
    public  List<GameObject> monsterAnimPool;                                 // Pool
    public  List<GameObject> monsterBulletPool;                               // Pool
    public  List<GameObject> petBulletPool;                                   // Pool
    public  List<GameObject> PetAnimPool;                                     // Pool
    public  List<GameObject> petHitEffectPool;                                // Pool
    public  List<GameObject> PetCutscenePool;                                 // Pool
    public  List<GameObject> MonsterPool;                                     // Pool
    /// <summary>
    /// Public team rosters. allPlayer, myTeam and enemyTeam are only cleared and refilled by
    /// SetTeamList, never reassigned here, so they must already exist when SetTeamList first runs.
    /// </summary>
    public  List<PlayerControlEvent_Arena> playerList;
    /// <summary>
    /// Only read here. A non-master client in 3v3 waits in SetAI until its count equals
    /// ArenaHandler.enemyAiData.Length, then pairs its entries with that data by index.
    /// </summary>
    public List<AIControlEvent_Arena> enemyAiList;
    /// <summary>
    /// Every Player- or AI-mode view found in the scene. Pets are left out, so pets never count
    /// toward a win or a defeat.
    /// </summary>
    public  List<PhotonView_Arena>         allPlayer;
    public  List<PhotonView_Arena>         myTeam;
    public  List<PhotonView_Arena>         enemyTeam;
    /// <summary>
    /// This dictionary and the name/object lists below are created empty in Start.
    /// </summary>
    public Dictionary<string, bool>     enemyLiveDict;
    public List<string>                 enemyNames;
    public List<GameObject>             enemyObj;
    public Dictionary<string, bool>             aliasLiveDict;
    public List<string>                 aliasNames;
    public List<GameObject>             aliasObj;
    /// <summary>
    /// isEnemyDied, isDied, enemyIsDisconnect and meIsDisconnect are the inputs that
    /// DisconnectionCheck polls and acts on. DisconnectionCheck itself sets isEnemyDied when the
    /// enemy drops.
    /// </summary>
    public bool                         isEnemyDied   = false;
    public bool                         isDied        = false;
    public bool                         enemyIsDisconnect = false;
    public bool                         meIsDisconnect    = false;
    public bool                         isDelayReviveDone = false;
    /// <summary>
    /// Set to true by SetAI and SetAIAlly after each AI they configure.
    /// </summary>
    public bool                         playerReadyDone   = false;
    /// <summary>
    /// While this stays false, WaitForPlayer may hold in its final wait loop. Once it is true, that
    /// loop ends at once.
    /// </summary>
    public bool                         GoToField     = false;
    public Vector3                      vPos;
    private int                         iCount        = 0;
    /// <summary>
    /// One-shot gate for CriticalAnimation. Each time it is set to true, exactly one banner is
    /// shown, and the gate is cleared again.
    /// </summary>
    public  bool                        isCanShowCritical = false;
    #endregion
    // ------------------------ End Variable Management ------------------------

    // -------------------------- Unity Events --------------------------
    #region Unity Events
    void Awake() {
        GameInformation.UpdateCharacter_Playtime();
        // Looked up before anything else, because the branch below and the whole loading flow
        // depend on whether this object exists.
        objLoadingScreen = GameObject.Find("Timer");

        if (objLoadingScreen != null) {
            // Rescales the static MaxHp in place. For example, MaxHp 100 and Defense 20 become
            // (100 + 20) * 10 = 1200. It runs only when the loading screen object is present, once
            // per Awake.
            GameInformation.MaxHp = (GameInformation.MaxHp + GameInformation.Defense) * 10;

            // The single entry point of the match sequence: loading, room wait, AI spawning and
            // win/defeat polling all start from this coroutine.
            StartCoroutine(LoadingScreen());
        }

        // Keeps the device screen on for the whole battle.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameInformation.InBattleArea = true;
        
        enemyDiedList = new List<string>();
        AllEnemyPool = new List<GameObject>();
        AIAllEnemyPool = new List<GameObject>();
    }

    /// <summary>
    /// Runs after Awake. The pools and dictionaries created here exist from the first frame on,
    /// before LoadingScreen gets past its first 0.1 s wait.
    /// </summary>
    void Start () {
        SavePlayerStat.isOnline = true;

        // Caps rendering at 60 frames per second for the arena.
        Application.targetFrameRate = 60;

        SkillEffectAnimPool = new List<GameObject>();
        HitEffect2AnimPool = new List<GameObject>();
        damageTextAnimPool  = new List<GameObject>();
        monsterAnimPool     = new List<GameObject>();
        monsterBulletPool   = new List<GameObject>();
        petBulletPool       = new List<GameObject>();
        PetAnimPool         = new List<GameObject>();
        petHitEffectPool    = new List<GameObject>();
        PetCutscenePool     = new List<GameObject>();
        
        enemyLiveDict = new Dictionary<string, bool>();
        aliasLiveDict = new Dictionary<string, bool>();
        enemyNames = new List<string>();
        aliasNames = new List<string>();
        enemyObj = new List<GameObject>();
        aliasObj = new List<GameObject>();

        // Creates the pool of 10 hit-effect skeletons that InstantiateHitEffects2 draws from. It
        // has to exist before the first hit is shown.
        MemoryPool<MemoryPool_HitEffects, SkeletonAnimation>.Instance.Create(10, "MemoryPool_HitEffects");

        // Checks the first 8 skill slots, so EquippedSkillsSlotList needs at least 8 entries. Each
        // equipped skill without a sprite gets one loaded from the skills bundle, keyed by its
        // skill name.
        for (int i = 0; i < 8; i++) {
            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED &&
                SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillSprite == null) {
                SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillSprite =
                AssetBundleLoader.Instance.GetAssetBundleSprite(BundleBaseURL + "skillsbundle",
                                                                GameInformation.skillsBundleVersion,
                                                                SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName);
            }
        }

        // Fills the 4 HUD skill buttons. Slot i is used when it is equipped; otherwise slot i + 4
        // is used. For example, if slot 1 is empty and slot 5 is equipped, button 1 shows slot 5's
        // sprite. If neither is equipped, the button's sprite is left as it was.
        for (int i = 0; i < 4; i++) {
            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED) {
                panelController.GetComponent<ControllerScreenArena>().SkillAnim[i].GetComponent<Image>().sprite = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillSprite;
            } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED) {
                panelController.GetComponent<ControllerScreenArena>().SkillAnim[i].GetComponent<Image>().sprite = SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillSprite;
            }
        }
    }

    /// <summary>
    /// Polls every 0.5 s until Photon reports a room, then runs the setup steps in order: players,
    /// allied AI, enemy AI, teams.
    /// </summary>
    IEnumerator WaitCreateRoom() {
        while (PhotonNetwork.room == null) {
            yield return new WaitForSeconds(0.5f);
        }

        yield return StartCoroutine(WaitForPlayer());
        if (ArenaStaticData.m_eMatchKind == eMatchKind.is3vs3_Solo) {
            // Allied AI is spawned before enemy AI, and only in 3v3 solo matches.
            yield return StartCoroutine(SetAIAlly());
        }
        yield return StartCoroutine(SetAI());

        // Rebuilds the rosters every frame until both sides have at least one member. This guard
        // matters because CheckWin and CheckDefeate return true on an empty list, so starting
        // CheckArenaClear with empty teams would end the match at once.
        while (myTeam.Count < 1 || enemyTeam.Count < 1) {
            SetTeamList();
            yield return null;
        }
        StartCoroutine(CheckArenaClear());
    }

    /// <summary>
    /// Only the master client waits for the room to fill and then announces it to everyone.
    /// </summary>
    IEnumerator WaitForPlayer() {
        float timer = 0;
        if (ArenaHandler.isMaster) {
            yield return new WaitForSeconds(1f);
            // Polls every 0.5 s until the room holds ArenaHandler.PlayerCountForWait players,
            // giving up once the counter reaches 30. That is 60 polls, about 31 s including the
            // first 1 s wait.
            while (PhotonNetwork.room.PlayerCount != ArenaHandler.PlayerCountForWait) {
                yield return new WaitForSeconds(0.5f);
                if ((timer += 0.5f) >= 30) break;
            }
            // Sent AllBuffered, so a client that joins later still receives the call.
            GameInformation.MyPhotonView.RPC("WaitForPlayerDone", PhotonTargets.AllBuffered);
        }
        // Holds frame by frame (WaitForSeconds(0)) only while GoToField is false and the
        // wall-clock second is a multiple of 10. For example, entering at second 20 waits until
        // second 21 or until GoToField is set, while entering at second 23 returns at once.
        while (!GoToField && System.DateTime.Now.Second % 10 == 0) {
            yield return new WaitForSeconds(0);
        }
    }

    // Update is called once per frame
    void Update () {
        // While disconnected from Photon, regeneration, the pet skill timer and the skill icon
        // refresh all pause.
        if (!PhotonNetwork.connected) return;

        // The pet skill window counts down only while petUseSkill is set, and clears the flag when
        // it reaches 0. While the flag is off, the timer is held at 4 s, so the next use gets a
        // full 4 s again.
        if (petUseSkill) {
            if (petUseSkillTimer > 0) {
                petUseSkillTimer -= Time.deltaTime;
                if (petUseSkillTimer <= 0) {
                    petUseSkill = false;
                }
            }
        } else {
            if (petUseSkillTimer != 4f) {
                petUseSkillTimer = 4f;
            }
        }

        // All regeneration below is skipped once HP is 0 or less, so a dead character does not
        // recover.
        if (GameInformation.CurHp > 0) {                              // 캐릭터의 피가 0보다 클때
            if (GameInformation.CurHp < GameInformation.MaxHp) {       // 캐릭터의 피가 캐릭터의 Max피보다 낮은 경우
                if (hpAddTimer <= 0) {                             // 캐릭터의 피 회복시간
                    // One HP tick every 3 s. For example, base regen 5, HpRegenBonus 0.01, MaxHp
                    // 1200 and no skill bonus add 5 + 12 + 0 = 17 HP.
                    GameInformation.CurHp += GameFormulas.Instance.PlayerHpRegen(GameInformation.Vitality)
                                            + GameInformation.HpRegenBonus * GameInformation.MaxHp
                                            + GameInformation.SkillAdditionalHPRegen;   // 캐릭터의 원초적 피회복량 + 룬, 장비에서 PercentPerSecond회복 옵션값 + 버프 스킬에의한 + pet0
                    hpAddTimer = 3f; 
                    if (GameInformation.CurHp > GameInformation.MaxHp) {            // 캐릭터의 피를 회복중 Maxhp를 넘어서는 경우 자동으로 최대치 피를 맞추어줌
                        GameInformation.CurHp = GameInformation.MaxHp;
                    }

                    if (PhotonNetwork.connected) {
                        // Mirrors the new HP onto the arena player controller so that it holds the
                        // same value as GameInformation.
                        PlayerController_Arena.playerControllerArena.playerHp = GameInformation.CurHp;
                    }

                    HpSliderChange();
                } else {                                            // 피 회복시간이 아닌경우
                    hpAddTimer -= Time.deltaTime;
                }
         
                // The pet HP bonus ticks every 1 s and runs only while HP is below max. A value of
                // 1 or less is a fraction of MaxHp (0.02 with MaxHp 1200 gives +24); a value above
                // 1 is a flat amount (30 gives +30).
                if (GameInformation.PetAdditionalHpRegenToPlayer > 0) {
                    if (hpBuffAddTimer <= 0){
                        if (GameInformation.PetAdditionalHpRegenToPlayer <= 1) {
                            GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer * GameInformation.MaxHp;
                        } else {
                            GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer;
                        }
                        hpBuffAddTimer = 1f;
                        if (GameInformation.CurHp > GameInformation.MaxHp) {            // 캐릭터의 피를 회복중 Maxhp를 넘어서는 경우 자동으로 최대치 피를 맞추어줌
                            GameInformation.CurHp = GameInformation.MaxHp;
                        }

                        if (PhotonNetwork.connected) {
                            PlayerController_Arena.playerControllerArena.playerHp = GameInformation.CurHp;
                        }

                        HpSliderChange();
                    } else {
                        hpBuffAddTimer -= Time.deltaTime;
                    }
                }
            }

            // MP follows the HP pattern: a 3 s base tick and a 1 s pet tick. Unlike HP, it is not
            // mirrored to the player controller; MpSliderChange carries the update to other
            // clients.
            if (GameInformation.CurMp < GameInformation.MaxMp) {       // 캐릭터의 현재 마나가 캐릭터의 Max 마나 보다 낮은 경우 
                if (mpAddTimer <= 0) {                             // 캐릭터 마나 회복시간
                    GameInformation.CurMp += GameFormulas.Instance.PlayerMpRegen(GameInformation.Intelligence)
                                            + GameInformation.MpRegenBonus * GameInformation.MaxMp;    // 캐릭터의 원초적 마나회복량 + 룬, 장비에서 PercentPerSecond회복 옵션값 + pet0
                    mpAddTimer = 3f;
                    if (GameInformation.CurMp > GameInformation.MaxMp) {            // 캐릭터의 마나를 회복중 Maxhp를 넘어서는 경우 자동으로 최대치 마나를 맞추어줌
                        GameInformation.CurMp = GameInformation.MaxMp;
                    }

                    MpSliderChange();
                } else {
                    mpAddTimer -= Time.deltaTime;
                }

                if (GameInformation.PetAdditionalMpRegenToPlayer > 0) {
                    if (mpBuffAddTimer <= 0){
                        // Same rule as for HP: at most 1 means a fraction of MaxMp, above 1 means
                        // a flat MP amount.
                        if (GameInformation.PetAdditionalMpRegenToPlayer <= 1) {
                            GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer * GameInformation.MaxMp;
                        } else {
                            GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer;
                        }
                        mpBuffAddTimer = 1f;
                        if (GameInformation.CurMp > GameInformation.MaxMp) {            // 캐릭터의 마나를 회복중 Maxhp를 넘어서는 경우 자동으로 최대치 마나를 맞추어줌
                            GameInformation.CurMp = GameInformation.MaxMp;
                        }
                        
                        MpSliderChange();
                    } else {
                        mpBuffAddTimer -= Time.deltaTime;
                    }
                }
            }
        }
            
        // Each frame, any button still showing the sprite named "blank small" is refilled. This
        // picks up sprites that were not loaded yet when Start ran. The outer test already
        // requires slot i to be equipped, so slot i's sprite is the one assigned.
        for (int i = 0; i < 4; i++) {
            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED &&
                panelController.GetComponent<ControllerScreenArena>().SkillAnim[i].GetComponent<Image>().sprite.name == "blank small") {
                if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED) {
                    panelController.GetComponent<ControllerScreenArena>().SkillAnim[i].GetComponent<Image>().sprite = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillSprite;
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED) {
                    panelController.GetComponent<ControllerScreenArena>().SkillAnim[i].GetComponent<Image>().sprite = SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillSprite;
                }
            }
        }
    }

    void FixedUpdate() {
        // Pressing M disconnects from Photon and goes through the LoadingScreen scene with ToLobby
        // set and ToArenaField cleared.
        if (Input.GetKeyDown(KeyCode.M)) {
            PhotonNetwork.Disconnect();
            ArenaStaticData.ToArenaField = false;
            GameInformation.ToLobby = true;

            SceneManager.LoadScene("LoadingScreen");
        }
    }

    /// <summary>
    /// Rebuilds all three rosters from scratch by scanning the scene each call. Views go to myTeam
    /// when their Team equals the local ArenaStaticData.m_eTeam, and to enemyTeam otherwise.
    /// </summary>
    void SetTeamList() {
        myTeam.Clear();
        enemyTeam.Clear();
        allPlayer.Clear();
        
        PhotonView_Arena[] arenaViews = FindObjectsOfType<PhotonView_Arena>();
        foreach (PhotonView_Arena view in arenaViews) {
            if (view.PlayMode == ePlayerMod.Player || view.PlayMode == ePlayerMod.AI) {
                allPlayer.Add(view);
            }
        }

        foreach (PhotonView_Arena view in allPlayer) {
            if (view.Team == ArenaStaticData.m_eTeam) {
                myTeam.Add(view);
            } else {
                enemyTeam.Add(view);
            }
        }
    }
    #endregion
    // ------------------------ End Unity Events ------------------------

    // -------------------------- Overrides --------------------------
    #region Overrides
    public override void HpSliderChange() {
        // If the HUD panel is not the active screen, the method returns early, so neither the HUD
        // nor other clients are updated.
        ForestHUDScreen hud = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;

        if (hud == null) return;

        // The text shows rounded HP, capped at MaxHp, and "0" when HP is 0 or less. For example,
        // CurHp 1199.6 shows "1200", and -5 shows "0". The fill is CurHp / MaxHp, so 600 / 1200
        // gives 0.5.
        tempCurHp = Mathf.RoundToInt(GameInformation.CurHp);
        if (tempCurHp > GameInformation.MaxHp) {
            hud.HpNumerator.text = GameInformation.MaxHp.ToString();
        } else if (GameInformation.CurHp > 0) {
            hud.HpNumerator.text = tempCurHp.ToString();
        } else {
            hud.HpNumerator.text = "0";
        }
        hud.HpSlider.fillAmount = GameInformation.CurHp / GameInformation.MaxHp;

        // Only the client that owns the player's PhotonView sends the update. It goes
        // OthersBuffered with the view ID, so late joiners get the latest bar.
        if (PhotonNetwork.connected && PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>().isMine) {
            PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>()
                .RPC("HpFillAmount", PhotonTargets.OthersBuffered, PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>().viewID, hud.HpSlider.fillAmount);
        }
    }

    public override void MpSliderChange() {
        ForestHUDScreen hud = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;

        // Returns early without a HUD, in the same way as HpSliderChange.
        if (hud == null) return;

        tempCurMp = Mathf.RoundToInt(GameInformation.CurMp);
        if (tempCurMp > GameInformation.MaxMp) {
            hud.MpNumerator.text = GameInformation.MaxMp.ToString();
        } else if (GameInformation.CurMp > 0) {
            hud.MpNumerator.text = tempCurMp.ToString();
        } else {
            hud.MpNumerator.text = "0";
        }
        hud.MpSlider.fillAmount = GameInformation.CurMp / GameInformation.MaxMp;

        // The MP RPC sends only the fill amount, without the view ID that the HP RPC includes.
        if (PhotonNetwork.connected && PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>().isMine) {
            PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>().RPC("MpFillAmount", PhotonTargets.OthersBuffered, hud.MpSlider.fillAmount);
        }
    }

    /// <summary>
    /// When called without isPassed, it restarts itself with isPassed set as a coroutine owned by
    /// this component and returns, so the effect runs even if the caller never starts the
    /// enumerator. It waits for the named animation's length minus 0.42 s (a 1.0 s clip waits 0.58
    /// s), then shows a second hit effect on the struck object, 0.8 lower and 0.1 further toward
    /// the camera on z, mirrored when the target is right of the hitter, and repeats it on other
    /// clients.
    /// </summary>
    public override IEnumerator CompleteHitAnimation(GameObject hitter, GameObject enemy, string animName, GameObject hitEffect, bool isPassed = false) {
        if (!isPassed) {
            StartCoroutine(CompleteHitAnimation(hitter, enemy, animName, hitEffect, true));
            yield break;
        } else {
            // "Hit Effect 1" is played only when the effect object is active and carries a
            // HitEffectsTimer.
            if (hitEffect.activeInHierarchy && hitEffect.GetComponent<HitEffectsTimer>() != null) {
                hitEffect.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effect 1");
            }

            yield return new WaitForSeconds(hitEffect.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration - 0.42f);

            // Enemies are reached through their parent's PhotonView and pets through their own.
            // The final bool is true for enemies and false for pets.
            if (enemy.GetComponent<EnemyControlEvent>() != null) {
                Vector3 vTemp = enemy.transform.position;
                if (vTemp.x > hitter.transform.position.x) {
                    InstantiateHitEffects2(enemy, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), true, true);
                    if (PhotonNetwork.connected) {
                        enemy.transform.parent.GetComponent<PhotonView>().RPC("InstantiateHitEffects2", PhotonTargets.Others, new Vector3(hitEffect.transform.localPosition.x, 
                            hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), true, true, enemy.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                } else {
                    InstantiateHitEffects2(enemy, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), false, true);
                    if (PhotonNetwork.connected) {
                        enemy.transform.parent.GetComponent<PhotonView>().RPC("InstantiateHitEffects2", PhotonTargets.Others, new Vector3(hitEffect.transform.localPosition.x, 
                            hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), false, true, enemy.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                }
            } else if (enemy.GetComponent<Pet_ControlEvent>() != null) {
                Vector3 vTemp = enemy.transform.position;
                if (vTemp.x > hitter.transform.position.x) {
                    InstantiateHitEffects2(enemy, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), true, false);
                    if (PhotonNetwork.connected) {
                        enemy.GetComponent<PhotonView>().RPC("InstantiateHitEffects2", PhotonTargets.Others, new Vector3(hitEffect.transform.localPosition.x, 
                            hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), true, false, enemy.GetComponent<PhotonView>().viewID);
                    }
                } else {
                    InstantiateHitEffects2(enemy, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), false, false);
                    if (PhotonNetwork.connected) {
                        enemy.GetComponent<PhotonView>().RPC("InstantiateHitEffects2", PhotonTargets.Others, new Vector3(hitEffect.transform.localPosition.x, 
                            hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), false, false, enemy.GetComponent<PhotonView>().viewID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks a type badge prefab by pet type, loads it from the animation bundle, and attaches it
    /// under the pet's petType transform at offset (2.1, -1.1, 0) and half scale. SupportBuff and
    /// SupportDeBuff share "SupportType"; any other type adds nothing. PetSummon also triggers this
    /// on other clients by RPC.
    /// </summary>
    public override void ShowType(string petItemType, GameObject go) {
        if (petItemType == "Archer") {
            GameObject go_ArcherType = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ArcherType"));
            go_ArcherType.transform.parent = go.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
            go_ArcherType.transform.localPosition = new Vector3(2.1f, -1.1f, 0f);
            go_ArcherType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        } else if (petItemType == "Assassin") {
            GameObject go_AssassinType = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "AssassinType"));
            go_AssassinType.transform.parent = go.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
            go_AssassinType.transform.localPosition = new Vector3(2.1f, -1.1f, 0f);
            go_AssassinType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        } else if (petItemType == "Fighter") {
            GameObject go_FighterType = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FighterType"));
            go_FighterType.transform.parent = go.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
            go_FighterType.transform.localPosition = new Vector3(2.1f, -1.1f, 0f);
            go_FighterType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        } else if (petItemType == "Tanker") {
            GameObject go_TankerType = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TankerType"));
            go_TankerType.transform.parent = go.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
            go_TankerType.transform.localPosition = new Vector3(2.1f, -1.1f, 0f);
            go_TankerType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        } else if (petItemType == "Mage") {
            GameObject go_MageType = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MageType"));
            go_MageType.transform.parent = go.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
            go_MageType.transform.localPosition = new Vector3(2.1f, -1.1f, 0f);
            go_MageType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        } else if (petItemType == "SupportBuff" || petItemType == "SupportDeBuff") {
            GameObject go_SupportType = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SupportType"));
            go_SupportType.transform.parent = go.GetComponent<Pet_ControlEvent_Arena>().petType.transform;
            go_SupportType.transform.localPosition = new Vector3(2.1f, -1.1f, 0f);
            go_SupportType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Uses the same self-restart pattern as CompleteHitAnimation. It waits for the clip's
    /// duration, swaps the animation for its parent's second child, waits cutsceneDelay, then hides
    /// both, detaches the parent and pools it. The parent must have at least 2 children.
    /// </summary>
    public override IEnumerator DestroyObj(SkeletonAnimation anim, string animName, float cutsceneDelay, bool isPassed = false) {
        if (!isPassed) {
            StartCoroutine(DestroyObj(anim, animName, cutsceneDelay, true));
            yield break;
        } else {
            yield return new WaitForSeconds(anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration);

            // Checked after each wait because the object may have been destroyed in the meantime.
            if (anim != null) {
                anim.gameObject.SetActive(false);
                anim.transform.parent.GetChild(1).gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(cutsceneDelay);

            if (anim != null) {
                anim.transform.parent.GetChild(1).gameObject.SetActive(false);
                anim.transform.parent.gameObject.SetActive(false);
                anim.transform.parent.parent = null;

                // The cutscene goes back into EnemySpawn's PetCutscenePool, not this class's list
                // of the same name.
                EnemySpawn.enemySpawn.PetCutscenePool.Add(anim.transform.parent.gameObject);
            }
        }
    }
    #endregion
    // ------------------------ End Overrides ------------------------

    // -------------------------- Methods --------------------------
    #region Methods
    IEnumerator LoadBundleVersion() {
        // Fetches the comma-separated list of bundle versions from the server. On error, a new
        // attempt is started at once as its own coroutine and this one ends.
        string PatchVer_url = BundleBaseURL + "BundleVersions.php";
        WWW downloadVerPatch = new WWW(PatchVer_url);
        yield return downloadVerPatch[0];

        if (downloadVerPatch.error != null) {
            StartCoroutine(LoadBundleVersion());
        } else {
            // For example, a reply of "3,5,2" gives three entries: "3", "5" and "2". Lang then
            // runs, and it ends on its first step.
            BundleVersion = downloadVerPatch.text.Split(',');

            StartCoroutine(Lang());
        }
    }

    IEnumerator Lang() {
        yield break;
    }

    IEnumerator LoadingScreen() {
        // The controls are hidden for the whole loading and matchmaking phase. ShowUI brings them
        // back only at the end.
        HideUI();

        yield return new WaitForSeconds(0.1f);

        GameObject obj = null;
        int rand = 0;

        // ------------------------ START LOADING SCREEN ------------------------
        rand = UnityEngine.Random.Range(25, 28);
        // Progress is a random int inside a fixed band per step. Random.Range with ints excludes
        // its maximum, so (25, 28) gives 25, 26 or 27; for example, 26 sets the slider to 0.26 and
        // the text to "Loading 26%".
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = rand / 100f;
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = Localization.Localize("Loading") + " " + rand + "%";

        // Smoke Effect
        obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "BounceSmoke");
        yield return null;
        // Each preload instantiates the prefab and destroys it at once. This makes the prefab load
        // during the loading screen, and nothing is kept.
        if (obj != null) InstantiateObjects(obj);

        yield return null;

        rand = UnityEngine.Random.Range(28, 31);
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = rand / 100f;
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = Localization.Localize("Loading") + " " + rand + "%";

        // Hit Effects
        obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "HitEffects2");
        yield return null;
        if (obj != null) InstantiateObjects(obj);

        yield return null;

        // Each equipped slot i gets the band 31 + 2i to 32 + 2i; slot 3, for example, shows 37 or
        // 38. These bands stay below the next step's 53 for up to 11 slots.
        for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++) {
            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED) {
                rand = UnityEngine.Random.Range(31 + (i * 2), 31 + (i * 2) + 2);
                objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = rand / 100f;
                objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = Localization.Localize("Loading") + " " + rand + "%";

                // Maps skill names to hit prefabs. Some pairs differ in name, such as "Tornado
                // Slash" with "ShockwaveHit" and "Blade Rain" with "EnergyBurstHit". If no name
                // matches, obj keeps the prefab from the previous step, and that prefab is
                // instantiated again.
                if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Bash") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "BashHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Sword Impact") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordImpactHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Charge") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ChargeHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Sword Cannon") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordCannonHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Raging Force") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "RagingForceHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Tornado Slash") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ShockwaveHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Blade Rain") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "EnergyBurstHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Unlimited Blades") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "UnlimitedBladesHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Fatal Slash") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FatalSlashHit");
                } else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName == "Madness") {
                    obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MadnessHit");
                }

                yield return null;
                if (obj != null) InstantiateObjects(obj);
                yield return null;
            }
        }

        rand = UnityEngine.Random.Range(53, 55);
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = rand / 100f;
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = Localization.Localize("Loading") + " " + rand + "%";

        // Gold
        obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "GoldCoinDropParent");
        yield return null;
        if (obj != null) InstantiateObjects(obj);

        yield return null;

        // obj still holds the gold prefab at this point, so this step instantiates the same prefab
        // a second time.
        rand = UnityEngine.Random.Range(55, 57);
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = rand / 100f;
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = Localization.Localize("Loading") + " " + rand + "%";

        yield return null;
        if (obj != null)
        {
            InstantiateObjects(obj);
        }

        yield return null;

        rand = UnityEngine.Random.Range(57, 59);
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = rand / 100f;
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = Localization.Localize("Loading") + " " + rand + "%";

        // Sword Cannon
        obj = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(BundleBaseURL + "animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordCannon");
        yield return null;
        if (obj != null) InstantiateObjects(obj);
        yield return null;

        // The version fetch is skipped entirely when GameInformation.DisregardUpdate is set.
        if (!GameInformation.DisregardUpdate) yield return StartCoroutine(LoadBundleVersion());

        yield return null;
        // ------------------------ END LOADING SCREEN ------------------------

        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = 1f;
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = Localization.Localize("Loading") + " 100%";

        yield return new WaitForSeconds(0.5f);

        // The loading screen stays up until the room, the players, the AI and both team rosters
        // are ready and win/defeat polling has begun.
        yield return StartCoroutine(WaitCreateRoom());

        Destroy(objLoadingScreen);

        UIScreenManager.Instance.Show("StartAnimationPanel");
        MeshRenderer mesh = null;
        // Sorting order 5 is applied to the first child of the start animation panel, and only
        // when that panel became the active screen.
        if (UIScreenManager.Instance.GetActiveScreen("StartAnimationPanel") != null) {
            mesh = UIScreenManager.Instance.GetActiveScreen("StartAnimationPanel").transform.GetChild(0).GetComponent<MeshRenderer>();
        }

        if (mesh != null) {
            mesh.sortingOrder = 5;
        }

        yield return new WaitForSeconds(3.2f);       // 캐릭터 서있는 에니메이션이 나오는 시간
        // The controls and the background music come back only after the start animation has had
        // time to play.
        ShowUI();

        PlayBGMSound();
    }

    /// <summary>
    /// Does nothing when ArenaHandler.isUser is 0. The master client network-spawns the Red team's
    /// AI: one per enemyAiData entry in 3v3, otherwise a single one using aiPlayerData. In 3v3,
    /// another client spawns nothing; it waits for those spawned objects to appear in enemyAiList
    /// and gives them the same data by index.
    /// </summary>
    public IEnumerator SetAI() {
        if (ArenaHandler.isUser == 0) yield break;

        // Wait Room
        while (PhotonNetwork.room == null) {
            yield return new WaitForSeconds(0.8f);
        }
        
        if (PhotonNetwork.isMasterClient) {
            if (ArenaStaticData.is3VS3) {
                for (int i = 0; i < ArenaHandler.enemyAiData.Length; i++) {
                    GameObject ai = PhotonNetwork.Instantiate("AIPlayerArena_Photon", this.transform.position, Quaternion.identity, 0);
                    PhotonView_Arena.Get(ai).Initializing(eTeam.Red, ePlayerMod.AI, eState.Alive);

                    // The AI logic sits on the first child of the spawned root, not on the root
                    // itself.
                    AIControlEvent_Arena ace = ai.transform.GetChild(0).GetComponent<AIControlEvent_Arena>();
                    ace.aiPlayerData = ArenaHandler.enemyAiData[i];
                    ace.aiPlayerData.aiDataIndex = i;
                    StartCoroutine(ace.InsteadStart());
                    playerReadyDone = true;
                }
            } else {
                GameObject ai = PhotonNetwork.Instantiate("AIPlayerArena_Photon", this.transform.position, Quaternion.identity, 0);
                PhotonView_Arena.Get(ai).Initializing(eTeam.Red, ePlayerMod.AI, eState.Alive);
     
                AIControlEvent_Arena ace = ai.transform.GetChild(0).GetComponent<AIControlEvent_Arena>();
                ace.aiPlayerData = ArenaHandler.aiPlayerData;
                StartCoroutine(ace.InsteadStart());
            }
        } else {
            if (ArenaStaticData.is3VS3) {
                while(enemyAiList.Count != ArenaHandler.enemyAiData.Length) {
                    yield return new WaitForSeconds(0.5f);
                }
                for (int i = 0; i < ArenaHandler.enemyAiData.Length; i++) {
                    AIControlEvent_Arena ace = enemyAiList[i];
                    ace.aiPlayerData = ArenaHandler.enemyAiData[i];
                    ace.aiPlayerData.aiDataIndex = i;
                    // On non-master clients the component is enabled here, before InsteadStart
                    // runs.
                    ace.enabled = true;
                    StartCoroutine(ace.InsteadStart());
                    playerReadyDone = true;
                }
            }
        }
    }

    /// <summary>
    /// Spawns the Blue team's AI allies from aliasAiData, starting at index 1. For example, 3
    /// entries give two allies with indices 1 and 2. There is no master-client check here, unlike
    /// SetAI.
    /// </summary>
    public IEnumerator SetAIAlly() {
        if (ArenaHandler.isUser == 0) yield break;

        // Wait Room
        while (PhotonNetwork.room == null) {
            yield return new WaitForSeconds(0.8f);
        }

        if (ArenaStaticData.is3VS3) {
            for (int i = 1; i < ArenaHandler.aliasAiData.Length; i++) {
                GameObject ai = PhotonNetwork.Instantiate("AIPlayerArena_Photon", this.transform.position, Quaternion.identity, 0);
                PhotonView_Arena.Get(ai).Initializing(eTeam.Blue, ePlayerMod.AI, eState.Alive);

                AIControlEvent_Arena ace = ai.transform.GetChild(0).GetComponent<AIControlEvent_Arena>();
                ace.aiPlayerData = ArenaHandler.aliasAiData[i];
                ace.aiPlayerData.aiDataIndex = i;
                StartCoroutine(ace.InsteadStart());
                playerReadyDone = true;
            }
        }
    }

    /// <summary>
    /// The copy is removed immediately rather than at the end of the frame, so it never stays in
    /// the scene. Only the loading of the prefab remains.
    /// </summary>
    private void InstantiateObjects(GameObject obj) {
        if (obj == null) return;
        GameObject go = Instantiate(obj) as GameObject;
        DestroyImmediate(go);
    }


    /// <summary>
    /// Play the BGM music.
    /// </summary>
    private void PlayBGMSound() {
        // Uses its own full bundle address and arenaBundleVersion, not BundleBaseURL. The clip
        // name comes from ArenaStaticData.Arena_BGM_1.
        AudioClip bgm = AssetBundleLoader.Instance.GetAssetBundleAudioClip("https://www.gamestudio.example/DatabasePhp/AssetBundles/test/arenabundle", GameInformation.arenaBundleVersion, ArenaStaticData.Arena_BGM_1);
        SoundManager.Instance.PlayBGM(bgm);
    }


    /// <summary>
    /// Shows the combo counter and keeps maxCombo at its highest value. combo20Counter goes up
    /// whenever AttackCombo is a multiple of 50: 50 and 100 each add one, and so does 0.
    /// </summary>
    public void TotalAttackCombo() {
        UIScreenManager.Instance.Show("ComboPanel");
        ComboScreen cs = UIScreenManager.Instance.GetActiveScreen("ComboPanel") as ComboScreen;
        cs.Combo.text = AttackCombo.ToString();

        if (AttackCombo % 50 == 0) {
            combo20Counter += 1;
        }

        if (maxCombo < AttackCombo) {
            maxCombo = AttackCombo;
        }

        // The zero-length fades snap both graphics back to full alpha first, so each new combo
        // restarts the 1.5 s fade-out from fully visible.
        cs.ComboBackground.CrossFadeAlpha(1f, 0, false);
        cs.Combo.CrossFadeAlpha(1f, 0, false);
        cs.ComboBackground.CrossFadeAlpha(0f, 1.5f, false);
        cs.Combo.CrossFadeAlpha(0f, 1.5f, false);
    }



    // -------------------------- Pets --------------------------

    public void PetSummon(PetItem petItem, int index, int isUser = 0, GameObject Position = null) {
        // Network-spawns the prefab named after the pet plus "Arena", at the local player's
        // position.
        GameObject go;
        string petName = petItem.petName + "Arena";

        go = PhotonNetwork.Instantiate(petName, PlayerControlEvent_Arena.playerControlEventArena.transform.position, Quaternion.identity, 0);

        // Initializing at the end configures this PhotonView_Arena component with the team, mode
        // and state.
        go.AddComponent<PhotonView_Arena>();
        // isUser 1 marks the pet as an AI pet: it gets the "AIPet" tag, IsAi is set, and later it
        // gets the opposite team.
        if (isUser == 1) {
            go.tag = "AIPet";
            go.GetComponent<Pet_ControlEvent_Arena>().IsAi = true;
        }

        string petName1 = petItem.petName;
        // Removes digits and hyphens, then all whitespace. For example, "Fire Fox-2" becomes "Fire
        // Fox" and then "FireFox".
        petName1 = System.Text.RegularExpressions.Regex.Replace(petName1, @"[\d-]", string.Empty);
        petName1 = System.Text.RegularExpressions.Regex.Replace(petName1, @"\s", string.Empty);

        // Set Equiped Pet Info.
        go.transform.localScale *= ArenaStaticData.SizeMultiple;
        // Copies the item's stats onto the pet one field at a time, under the same names.
        go.GetComponent<Pet_ControlEvent_Arena>().OriginalName = petName1;
        go.GetComponent<Pet_ControlEvent_Arena>().origSkillCooldown = petItem.petSkillTime;
        go.GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex = index;
        go.GetComponent<Pet_ControlEvent_Arena>().petTypeName = petItem.petType;
        go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex = petItem.petPositionIndex;
        go.GetComponent<Pet_ControlEvent_Arena>().petMovementDistance = petItem.petMovementDistance;
        go.GetComponent<Pet_ControlEvent_Arena>().petAttack1Distance = petItem.petAttack1Distance;
        go.GetComponent<Pet_ControlEvent_Arena>().petAttack2Distance = petItem.petAttack2Distance;
        go.GetComponent<Pet_ControlEvent_Arena>().petSkillDistance = petItem.petSkillDistance;
        go.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed = petItem.petMovementSpeed;
        go.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale = petItem.petMovementSpeedTimeScale;
        go.GetComponent<Pet_ControlEvent_Arena>().petAttackSpeedTimeScale = petItem.petAttackSpeedTimeScale;
        go.GetComponent<Pet_ControlEvent_Arena>().premiumCompanion = petItem.premiumCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().petDistanceToPlayer = petItem.petDistanceToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetHpRequiredToPlayer = petItem.PetHpRequiredToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetHpRegenRequiredToPlayer = petItem.PetHpRegenRequiredToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetMpRequiredToPlayer = petItem.PetMpRequiredToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetMpRegenRequiredToPlayer = petItem.PetMpRegenRequiredToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalHpToPlayer = petItem.PetAdditionalHpToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalHpRegenToPlayer = petItem.PetAdditionalHpRegenToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalMpToPlayer = petItem.PetAdditionalMpToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalMpRegenToPlayer = petItem.PetAdditionalMpRegenToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackDamageToPlayer = petItem.PetAdditionalAttackDamageToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackSpeedToPlayer = petItem.PetAdditionalAttackSpeedToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalCritDamageToPlayer = petItem.PetAdditionalCritDamageToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalCritRateToPlayer = petItem.PetAdditionalCritRateToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalSkillBonusDamageToPlayer = petItem.PetAdditionalSkillBonusDamageToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalHitRateToPlayer = petItem.PetAdditionalHitRateToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalDefToPlayer = petItem.PetAdditionalDefToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalDodgeRateToPlayer = petItem.PetAdditionalDodgeRateToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalArmorPointsToPlayer = petItem.PetAdditionalArmorPointsToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalReturnDamageToPlayer = petItem.PetAdditionalReturnDamageToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalPoisonToPlayer = petItem.PetAdditionalPoisonToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalStunToPlayer = petItem.PetAdditionalStunToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalFreezeToPlayer = petItem.PetAdditionalFreezeToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAbsorbDamageToPlayer = petItem.PetAdditionalAbsorbDamageToPlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalHpToCompanion = petItem.PetAdditionalHpToCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalDefToCompanion = petItem.PetAdditionalDefToCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalCritRateToCompanion = petItem.PetAdditionalCritRateToCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalCritDamageToCompanion = petItem.PetAdditionalCritDamageToCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalMovementSpeedToCompanion = petItem.PetAdditionalMovementSpeedToCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackSpeedToCompanion = petItem.PetAdditionalAttackSpeedToCompanion;
        // The one field that is not copied under its own name: PetSubtractHpToEnemy receives
        // petSkillDamageMultiplier.
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractHpToEnemy = petItem.petSkillDamageMultiplier;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractDefToEnemy = petItem.PetSubtractDefToEnemy;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractCritRateToEnemy = petItem.PetSubtractCritRateToEnemy;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractCritDamageToEnemy = petItem.PetSubtractCritDamageToEnemy;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractMovementSpeedToEnemy = petItem.PetSubtractMovementSpeedToEnemy;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractAttackSpeedToEnemy = petItem.PetSubtractAttackSpeedToEnemy;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalHpRegenToPlayerDuration = petItem.PetAdditionalHpRegenToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalMpRegenToPlayerDuration = petItem.PetAdditionalMpRegenToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackDamageToPlayerDuration = petItem.PetAdditionalAttackDamageToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackSpeedToPlayerDuration = petItem.PetAdditionalAttackSpeedToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalCritDamageToPlayerDuration = petItem.PetAdditionalCritDamageToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalCritRateToPlayerDuration = petItem.PetAdditionalCritRateToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalSkillBonusDamageToPlayerDuration = petItem.PetAdditionalSkillBonusDamageToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalHitRateToPlayerDuration = petItem.PetAdditionalHitRateToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalDefToPlayerDuration = petItem.PetAdditionalDefToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalDodgeRateToPlayerDuration = petItem.PetAdditionalDodgeRateToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalArmorPointsToPlayerDuration = petItem.PetAdditionalArmorPointsToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalReturnDamageToPlayerDuration = petItem.PetAdditionalReturnDamageToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalPoisonToPlayerDuration = petItem.PetAdditionalPoisonToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalStunToPlayerDuration = petItem.PetAdditionalStunToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalFreezeToPlayerDuration = petItem.PetAdditionalFreezeToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAbsorbDamageToPlayerDuration = petItem.PetAdditionalAbsorbDamageToPlayerDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalDefToCompanionDuration = petItem.PetAdditionalDefToCompanionDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalCritRateToCompanionDuration = petItem.PetAdditionalCritRateToCompanionDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalCritDamageToCompanionDuration = petItem.PetAdditionalCritDamageToCompanionDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalMovementSpeedToCompanionDuration = petItem.PetAdditionalMovementSpeedToCompanionDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackSpeedToCompanionDuration = petItem.PetAdditionalAttackSpeedToCompanionDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractDefToEnemyDuration = petItem.PetSubtractDefToEnemyDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractCritRateToEnemyDuration = petItem.PetSubtractCritRateToEnemyDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractCritDamageToEnemyDuration = petItem.PetSubtractCritDamageToEnemyDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractMovementSpeedToEnemyDuration = petItem.PetSubtractMovementSpeedToEnemyDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractAttackSpeedToEnemyDuration = petItem.PetSubtractAttackSpeedToEnemyDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().skillBuffIncludeItself = petItem.skillBuffIncludeItself;
        go.GetComponent<Pet_ControlEvent_Arena>().skillBuffIncludeCompanion = petItem.skillBuffIncludeCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().skillBuffIncludePlayer = petItem.skillBuffIncludePlayer;
        go.GetComponent<Pet_ControlEvent_Arena>().skillDebuff = petItem.skillDebuff;
        go.GetComponent<Pet_ControlEvent_Arena>().isBulletSkillFollowPosition = petItem.isBulletSkillFollowPosition;
        go.GetComponent<Pet_ControlEvent_Arena>().isSkillAOEOnAndOff = petItem.isSkillAOEOnAndOff;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackToCompanion = petItem.PetAdditionalAttackToCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalReturnDamageToCompanion = petItem.PetAdditionalReturnDamageToCompanion;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractAttackToEnemy = petItem.PetSubtractAttackToEnemy;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalAttackToCompanionDuration = petItem.PetAdditionalAttackToCompanionDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetAdditionalReturnDamageToCompanionDuration = petItem.PetAdditionalReturnDamageToCompanionDuration;
        go.GetComponent<Pet_ControlEvent_Arena>().PetSubtractAttackToEnemyDuration = petItem.PetSubtractAttackToEnemyDuration;

        // Archer and Mage pets in positions 1 or 2 get their attack time scale multiplied by 0.8,
        // so 1.0 becomes 0.8.
        if (go.GetComponent<Pet_ControlEvent_Arena>().petTypeName.Equals("Archer") || go.GetComponent<Pet_ControlEvent_Arena>().petTypeName.Equals("Mage")) {
            if (go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex == 1 || go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex == 2) {
                float newPetAttackSpeedTimeScale = go.GetComponent<Pet_ControlEvent_Arena>().petAttackSpeedTimeScale * 0.8f;
                go.GetComponent<Pet_ControlEvent_Arena>().petAttackSpeedTimeScale = newPetAttackSpeedTimeScale;
            }
        }

        // Fighter, Tanker and Assassin pets in positions 3 or 4 get their distance to the player
        // multiplied by 0.7.
        if (go.GetComponent<Pet_ControlEvent_Arena>().petTypeName.Equals("Fighter") || go.GetComponent<Pet_ControlEvent_Arena>().petTypeName.Equals("Tanker") || go.GetComponent<Pet_ControlEvent_Arena>().petTypeName.Equals("Assassin")) {
            if (go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex == 3 || go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex == 4) {
                float newPetDistanceToPlayer = go.GetComponent<Pet_ControlEvent_Arena>().petDistanceToPlayer * 0.7f;      // Assassin, Warrior, Tanker TypeSkill 의 적과의 거리 3,4량 거리조절.
                go.GetComponent<Pet_ControlEvent_Arena>().petDistanceToPlayer = newPetDistanceToPlayer;
            }
        }

        // Positions 1 and 2 get fixed values of 13 for movement distance and 12 for distance to
        // player; positions 3 and 4 get 10 and -8. For those positions this replaces the item's
        // values and the scaling above. Other positions keep what they had.
        if (go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex == 1 || go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex == 2) {
            go.GetComponent<Pet_ControlEvent_Arena>().petMovementDistance = 13f;
            go.GetComponent<Pet_ControlEvent_Arena>().petDistanceToPlayer = 12f;
        } else if (go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex == 3 || go.GetComponent<Pet_ControlEvent_Arena>().petPositionIndex == 4) {
            go.GetComponent<Pet_ControlEvent_Arena>().petMovementDistance = 10f;
            go.GetComponent<Pet_ControlEvent_Arena>().petDistanceToPlayer = - 8f;
        }

        // Adds the type badge locally, and OthersBuffered adds it for clients that join later as
        // well.
        ShowType(petItem.petType, go);
        if (PhotonNetwork.connected) {
            go.GetComponent<PhotonView>().RPC("ShowType", PhotonTargets.OthersBuffered, petItem.petType, go.GetComponent<PhotonView>().viewID);
        }

        petArenaEquipped.Add(go);

        // A user pet starts at the player's parent position, moved 0.005 along z. An AI pet starts
        // at the fixed point (13.8, -3.065, 0).
        if (isUser == 0) {
            go.transform.position = new Vector3(PlayerControlEvent_Arena.playerControlEventArena.transform.parent.position.x, PlayerControlEvent_Arena.playerControlEventArena.transform.parent.position.y, PlayerControlEvent_Arena.playerControlEventArena.transform.parent.position.z + 0.005f);

        } else {
            go.transform.position = new Vector3(13.8f, -3.065f, 0f);
        }

        // Every pet first joins the local team. An AI pet is then set up again on the opposite
        // side, so a Red local team gives it Blue.
        PhotonView_Arena.Get(go).Initializing(ArenaStaticData.m_eTeam, ePlayerMod.Pet, eState.Alive);
        if (isUser == 1) {
            if (ArenaStaticData.m_eTeam == eTeam.Red) {
                PhotonView_Arena.Get(go).Initializing(eTeam.Blue, ePlayerMod.Pet, eState.Alive);
            } else {
                PhotonView_Arena.Get(go).Initializing(eTeam.Red, ePlayerMod.Pet, eState.Alive);
            }
        }
    }

    /// <summary>
    /// If the first child of the canvas is inactive, it is reused; otherwise, or when the canvas is
    /// empty, a new banner is created and put first. The new banner slides right at full alpha. The
    /// banner that was last, if still active, not this one and not already sliding up, is pushed
    /// up. Moving the new banner to last makes it the one the next call pushes away.
    /// </summary>
    public void CriticalAnimation() {
        if (isCanShowCritical) {
            isCanShowCritical = false;
            if (criticalHitCanvas.transform.childCount == 0 || criticalHitCanvas.transform.GetChild(0).gameObject.activeInHierarchy) {
                critObj = Instantiate(criticalHit);
                critObj.transform.SetParent(criticalHitCanvas.transform);
                critObj.transform.SetAsFirstSibling();
            } else {
                critObj = criticalHitCanvas.transform.GetChild(0).gameObject;
            }

            critObj.transform.localPosition = new Vector3(critObj.transform.localPosition.x, critObj.transform.localPosition.y, 0);

            critObj.GetComponent<RectTransform>().localScale = Vector3.one;
            critObj.gameObject.SetActive(true);
            critObj.GetComponent<CriticalHit>().CallingCritSlideRight();
            critObj.GetComponent<Image>().CrossFadeAlpha(1f, 0, false);

            if (criticalHitCanvas.transform.GetChild(criticalHitCanvas.transform.childCount - 1).gameObject.activeInHierarchy &&
                criticalHitCanvas.transform.GetChild(criticalHitCanvas.transform.childCount - 1).gameObject != critObj &&
                criticalHitCanvas.transform.GetChild(criticalHitCanvas.transform.childCount - 1).GetComponent<Animation>().IsPlaying("criticalHitSlideToUp") == false) {
                criticalHitCanvas.transform.GetChild(criticalHitCanvas.transform.childCount - 1).GetComponent<CriticalHit>().CallingCritSlideUp();
            }

            critObj.transform.SetAsLastSibling();
        }
    }

    public void InstantiateHitEffects2(GameObject character, Vector3 position, bool flipX, bool isForEnemy) {
        // Takes a hit-effect skeleton from the pool created in Start and places it for the
        // character, mirrored when flipX is set.
        MemoryPool<MemoryPool_HitEffects, SkeletonAnimation>.Instance.NewItem(character, position, flipX);
    }


    public void RedScreenAnim() {

    }


    public void HideUI() {
        panelController.gameObject.SetActive(false);
        Controllerjoystick.gameObject.SetActive(false);
    }

    public void ShowUI() {
        panelController.gameObject.SetActive(true);
        Controllerjoystick.gameObject.SetActive(true);
        // Also turns on the controller screen (the panel's first child), which HideUI does not
        // turn off on its own.
        panelController.transform.GetChild(0).gameObject.SetActive(true); // Active Controller Screen
    }

    public void ResetAsset() {
        // Clears the static GeneratorParent.forestGenerator reference.
        GeneratorParent.forestGenerator = null;
    }

    public void ResetObject() {
        GameInformation.MonsterWaveCountEnd = null;             // When entering the new field this object list wave count has to be null
        GameInformation.MonsterNameSpawn = null;                // When entering the new field this spawn list has to be null
        GameInformation.MonsterOfficialSpawnCount = null;       // When entering the new field this reset spawn count to null
    }



    // REVIVE GAME

    public void Revive() {
        // Revives the player, then redraws both bars, which also sends them to other clients. It
        // closes the game-over panel and restores the controller screen, the joystick and the
        // chat.
        PlayerController_Arena.playerControllerArena.Revive();

        HpSliderChange();
        MpSliderChange();

        UIScreenManager.Instance.ForceHide("GameOverPanel");

        // Show Master UI
        arenaGenerator.panelController.transform.GetChild(0).gameObject.SetActive(true);
        arenaGenerator.Controllerjoystick.SetActive(true);
        ChatUI.chatUi.hideChatUI = false;
    }

    public void DiconnectingUser() {
        // Shows two localized lines, joined by a newline, in the dynamic error panel.
        string message = Localization.Localize("Bad connection") + "\n" + Localization.Localize("Check your internet and try again later");
        UIScreenManager.Instance.Show("DynamicErrorPanel");
        DynamicErrorScreen des = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
        des.InitializeMessage(message);
    }

    IEnumerator DisconnectionCheck() {
        // Polls once per second until either side is flagged as disconnected. If someone has
        // already died by then, it ends without further action.
        while (!enemyIsDisconnect && !meIsDisconnect)
            yield return new WaitForSeconds(1f);

        if (isEnemyDied || isDied)
            yield break;
        else
            yield return new WaitForSeconds(0.3f);

        // An enemy disconnect counts as an enemy death and ends the match normally. A local
        // disconnect only shows the error panel and skips GameOver.
        if (enemyIsDisconnect)
            isEnemyDied = true;
        else if (meIsDisconnect) {
            DiconnectingUser();
            yield break;
        }

        // Other clients, including any that join later, are told that this player disconnected
        // before the local game-over runs.
        GameInformation.MyPhotonView.RPC("PlayerDisconnected", PhotonTargets.OthersBuffered);
        GameOver();
    }

    IEnumerator CheckArenaClear() {
        // Checks once per second. The 0.3 s pause after a result comes before GameOver.
        while (!CheckWin() && !CheckDefeate()) {
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(0.3f);
        GameOver();
    }

    public void GameOver() {
        HideUI();

        // In user mode, a defeat sets ArenaHandler.judg to 0 before the clear screen appears.
        if (CheckDefeate() && ArenaHandler.isUser == 1) {
            ArenaHandler.judg = 0;
        }

        SoundManager.Instance.StopBGM();
        Single<ArenaUIManager>.Get.Show(ArenaStaticData.Arena_Clear_Screen);
    }

    public bool CheckWin() {
        // True when no enemy is alive, including when enemyTeam is empty.
        return !enemyTeam.Any(x => x.State == eState.Alive && x != null);
    }

    public bool CheckDefeate() {
        // True when nobody on the local team is alive, including when myTeam is empty.
        bool isDefeat = !myTeam.Any(x => x.State == eState.Alive && x != null);
        return isDefeat;
    }

    void OnApplicationQuit() {
        // In user mode, quitting the application sets judg to 0 and starts sending the arena
        // result.
        if (ArenaHandler.isUser == 1) {
            ArenaHandler.judg = 0;
            StartCoroutine(ArenaHandler.ArenaWinResult());
        }
    }
    #endregion
    // ------------------------ End Methods ------------------------
}
