/*
 * Runs one boss-raid battle scene. On wake it fills the team panel from the room string, sizes the
 * per-member damage list and starts a loading bar that counts to 100 before the raid begins. Each
 * frame, Update polls for a second login, toggles the Escape quit dialog, regenerates HP and MP on
 * timers, ticks potion cooldowns and fires auto potions, all through the shared GameInformation
 * statics. Waves run from EntranceComplete through MonsterSpawnWave and CheckMaxSpawnCount into
 * InstantiateMonster, and MonsterDying counts kills down, recycles bodies and triggers the next
 * wave. When online, only the master client creates monsters and counts kills, and it mirrors the
 * wave index and summon state to other clients by buffered RPCs. The end screens post the result
 * to the server once, then show the clear or fail panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Spine.Unity;
using Photon;
using Spine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Scene controller for the boss raid. It uses panelController, the hp/mp regen timers,
/// totalMonsterSpawn, entranceComplete, isPause and petForestEquipped, which are not declared here
/// and so come from GeneratorParent. Several methods override base hooks (HpSliderChange,
/// CompleteHitAnimation, DestroyObj, ShowType), so shared player and pet code reaches this class's
/// versions during a raid.
/// </summary>
public class BossGenerator : GeneratorParent
{
    #region Variables
    /// <summary>
    /// Static handle that other scripts use to reach this generator. Awake assigns it, so the most
    /// recently woken instance wins and the handle still points at a destroyed object after the
    /// scene unloads.
    /// </summary>
    public static BossGenerator bossGenerator;

    /// <summary>
    /// Background layer images. LoadMap gives layer i the i-th sprite whose name starts with
    /// "BossMap1", so there must be at least as many such sprites as there are layers.
    /// </summary>
    [SerializeField]
    private Image[] bossMapLayers;

    //Pools of Animation and Monster
    public List<GameObject> EntranceAnimPool;
    public List<GameObject> BounceAnimPool;
    public List<GameObject> SkillEffectAnimPool;
    public List<GameObject> HitEffect2AnimPool;
    public List<GameObject> damageTextAnimPool;
    public List<GameObject> monsterAnimPool;
    public List<GameObject> monsterBulletPool;
    public List<GameObject> petBulletPool;
    public List<GameObject> PetAnimPool;
    public List<GameObject> petHitEffectPool;
    public List<GameObject> PetCutscenePool;
    /// <summary>
    /// Holds the root object of every monster that InstantiateMonster creates. This class only adds
    /// to it and never removes or clears entries, including offline reuses of pooled bodies.
    /// </summary>
    public List<GameObject> MonsterPool;
    public int TotalMonsterBossHP;
    public int wavePositionCount;
    /// <summary>
    /// Gets one zero per '+'-separated entry of the room string in Awake. Empty entries and the
    /// local player are counted too, so its length can differ from the number of names shown in the
    /// team panel.
    /// </summary>
    public List<int> damageDealt = new List<int>();
    public GameObject teamInfo;
    public GameObject bossInfo;

    /// <summary>
    /// Incremented once per successful InstantiateMonster call. Nothing in this class decrements
    /// it, so it counts spawns, not living monsters.
    /// </summary>
    public int nMonsterCount;
    private GameObject objLoadingScreen;
    /// <summary>
    /// Latch set by whichever of ShowEndScreen or ShowFailedScreen runs first. Afterwards both
    /// return at once, so the server result is posted and a result panel is shown only once.
    /// </summary>
    public bool isGameEnd;
    private bool isCutScene;
    /// <summary>
    /// Level time of the last dual-login check. It starts at 0, so the first check starts about one
    /// second after the level loads.
    /// </summary>
    private float dualLoginTimer;
    /// <summary>
    /// Rounded copy of CurHp used only to build the HUD number text.
    /// </summary>
    private int tempCurHp;
    private int tempCurMp;

    /// <summary>
    /// Set true in Start and one second after a revive starts PlayerReviveDelay. This class never
    /// sets it false.
    /// </summary>
    public bool isDelayReviveDone;
    /// <summary>
    /// Becomes true when a last-wave monster type is spawned. After that, MonsterDying counts only
    /// deaths of objects whose BossInfo.isBoss is set, and MonsterSpawnIndicator stops advancing
    /// the wave index itself.
    /// </summary>
    public bool isSummon;
    /// <summary>
    /// Set when wave index 1 is being spawned. From then on totalMonsterSpawn is no longer
    /// increased on spawn, and MonsterDying no longer checks for a cleared wave.
    /// </summary>
    private bool bIsBossSpawn;
    /// <summary>
    /// Scratch reference to the monster that InstantiateMonster is building. It is reset to null at
    /// the start of every call, so a failed path is detected by the null check.
    /// </summary>
    private GameObject obj;

    /// <summary>
    /// Spawn spots for wave 0, in the order monsters are placed. CheckMaxSpawnCount walks one index
    /// per monster of the wave across all types, so a wave can place at most seven monsters, and an
    /// eighth would index past the end. The final Vector2.zero entry is used as the position (0, 0)
    /// like any other.
    /// </summary>
    private Vector2[] MonsterSpawnPosition1 =
                   { new Vector2(380, -110),    new Vector2(500, -110), 
                        new Vector2(620, -110), new Vector2(680, 0),    
                        new Vector2(680, 80),   new Vector2(680, 160), Vector2.zero};
    /// <summary>
    /// Spawn spots for wave 1, the wave during which bIsBossSpawn is set.
    /// </summary>
    private Vector2[] MonsterSpawnPosition2 =
                   { new Vector2(630, -250),   new Vector2(-83, -84),
                        new Vector2(60, -120),  new Vector2(380, -115),
                        new Vector2(800, 0),    new Vector2(800, 100), new Vector2(800, 200)};
    private Vector2[] MonsterSpawnPosition3 =
                   { new Vector2(380, -110),    new Vector2(500, -110), 
                        new Vector2(620, -110), new Vector2(680, 0),    
                        new Vector2(680, 80),   new Vector2(680, 160), Vector2.zero};
    /// <summary>
    /// Spawn spots for wave 3. Like the others, it has seven slots.
    /// </summary>
    private Vector2[] MonsterSpawnPosition4 =
                   { new Vector2(-83, -84),   new Vector2(60, -120),
                        new Vector2(380, -115),  new Vector2(500, -110),
                        new Vector2(620, -110),    new Vector2(800, 50),    
                        new Vector2(800, 150)};

    /// <summary>
    /// Per-wave position tables, filled in Awake from the four arrays above. The wave index is used
    /// directly as the row, so a wave index above 3 throws when spawning.
    /// </summary>
    private Vector2[][] arMonsterSpawnPositions = new Vector2[4][];

    /// <summary>
    /// Fixed placement used by SpawnMonster for "Spirit Reaver", ignoring the wave's position
    /// table.
    /// </summary>
    private Vector2 Boss_SpawnPoint = new Vector2(400, 80);

    /// <summary>
    /// Read-only view of bIsBossSpawn for other scripts. It only changes inside CheckMaxSpawnCount.
    /// </summary>
    public bool BIsBossSpawn
    {
        get { return bIsBossSpawn; }
    }

    /// <summary>
    /// Cutscene flag that other scripts can read and set. This class never reads it.
    /// </summary>
    public bool IsCutScene
    {
        get { return isCutScene; }
        set { isCutScene = value; }
    }

    #endregion

    #region Actions
    /// <summary>
    /// Runs before Start. It sets the static handle, starts the loading bar when a "Timer" object
    /// exists, and builds the team panel. For example, with the room string "A+B+C" and local user
    /// B, panel slots 0 and 1 show A and C, and damageDealt gets three zeros.
    /// </summary>
    void Awake()
    {
        bossGenerator = this;

        // Loading Screen
        objLoadingScreen = GameObject.Find("Timer");

        // When no "Timer" object is found, LoadingScreen never runs, so BossRaidStart is not
        // called from this path and the loading object is never destroyed here.
        if (objLoadingScreen != null)
            StartCoroutine(LoadingScreen());

        List<string> strPartyMember = new List<string>();
        // Splitting on '+' yields the party names. Empty pieces, such as those from a leading or
        // trailing '+', and the local user's own name are skipped.
        foreach (string strMemebers in GameInformation.currentRoom.Split('+').ToList())
        {
            if (!String.IsNullOrEmpty(strMemebers) && strMemebers != GameInformation.FinalUsername)
                strPartyMember.Add(strMemebers);
        }

        for (int i = 0; i < strPartyMember.Count; i++)
        {
            // Slot i of teamInfo must exist for every other member, and its first child must carry
            // a Text. Slots beyond the member count keep whatever active state the scene gave
            // them.
            teamInfo.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = strPartyMember[i];
            teamInfo.transform.GetChild(i).gameObject.SetActive(true);
        }

        for (int i = 0; i < GameInformation.currentRoom.Split('+').Length; i++)
            damageDealt.Add(0);

        // The position tables are linked here rather than in the field initializer, so
        // arMonsterSpawnPositions is usable only after Awake.
        arMonsterSpawnPositions[0] = MonsterSpawnPosition1;
        arMonsterSpawnPositions[1] = MonsterSpawnPosition2;
        arMonsterSpawnPositions[2] = MonsterSpawnPosition3;
        arMonsterSpawnPositions[3] = MonsterSpawnPosition4;
    }

    /// <summary>
    /// Recreates every effect and monster pool as an empty list, which discards any entries
    /// assigned in the inspector. It also shows the controller panel, starts loading the map art,
    /// hides the third loading window and sets the skill button icons.
    /// </summary>
    void Start()
    {
        EntranceAnimPool = new List<GameObject>();
        BounceAnimPool = new List<GameObject>();
        SkillEffectAnimPool = new List<GameObject>();
        HitEffect2AnimPool = new List<GameObject>();
        damageTextAnimPool = new List<GameObject>();
        monsterAnimPool = new List<GameObject>();
        monsterBulletPool = new List<GameObject>();
        petBulletPool = new List<GameObject>();
        PetAnimPool = new List<GameObject>();
        petHitEffectPool = new List<GameObject>();
        PetCutscenePool = new List<GameObject>();

        panelController.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        panelController.SetActive(true);
        StartCoroutine(LoadMap());
        UIScreenManager.Instance.ForceHide("LoadingWindowPanel3");

        // Each of the four skill buttons shows slot i if that slot is equipped, otherwise slot i +
        // 4. The equipped-skill list therefore needs at least eight entries. If neither slot is
        // equipped, the button keeps its current sprite.
        for (int i = 0; i < 4; ++i)
        {
            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
            {
                panelController.GetComponent<ControllerScreen>().SkillAnim[i].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName);
            }
                
            else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
            {
                panelController.GetComponent<ControllerScreen>().SkillAnim[i].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillName);
            }
        }

        // Starts the player in the revive-ready state before any death has happened.
        isDelayReviveDone = true;
    }


    /// <summary>
    /// Per-frame loop. The dual-login check and Escape handling always run. While online, the rest
    /// runs only once the client has joined the room. Regen runs only while the player is alive and
    /// monsters remain. Potion cooldowns, icons and auto potions follow in that order.
    /// </summary>
    void Update()
    {
        // Dual Login Check
        if (!GameInformation.isDualLogin)
        {
            // Throttles the login check to at most one started coroutine per second of level time,
            // even though Update runs every frame.
            if (dualLoginTimer + 1.0f < Time.timeSinceLevelLoad)
            {
                dualLoginTimer = Time.timeSinceLevelLoad;
                StartCoroutine(AccountLogin.Instance.CheckDualLogin());
            }
        
        }
        else
        {
            // Both isPause and isDuplicateAccount become true in one chained assignment. The chat
            // is then forced into view 3, the controls are hidden and the error message is shown.
            // This branch runs again on every frame while isDualLogin stays true.
            isPause = GameInformation.isDuplicateAccount = true;

            ChatHUDPanel.Get.ChattingViewStatus = 3;
            ChatHUDPanel.Get.OnChatButtonClick();

            panelController.transform.GetChild(0).gameObject.SetActive(false);

            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dei = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dei.InitializeMessage("Duplicate login detected. \n Please restart again.");


        }

        // Escape toggles a quit confirmation on any scene except "LoadingScreen". If no
        // confirmation is open, time is frozen with timeScale 0, the game is paused and the
        // controls are hidden. If one is open, it is closed and time and controls are restored.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("LoadingScreen"))
            {

                if (UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") == null)
                {
                    Time.timeScale = 0;
                    isPause = true;
                    panelController.transform.GetChild(0).gameObject.SetActive(false);


                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");

                    DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    dynamicYesNoConfirmationScreen.IsQuit = true;
                    dynamicYesNoConfirmationScreen.InitializeMessage("Do you wish to exit the game?", string.Empty);


                }
                else
                {
                    UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");


                    Time.timeScale = 1;
                    isPause = false;
                    panelController.transform.GetChild(0).gameObject.SetActive(true);
                }
            }

        }
        // While connected but not yet in the Joined state, the return skips regen, potion
        // cooldowns, icons and auto potions for that frame. Offline play always continues past
        // this point.
        if (PhotonNetwork.connected)
        {
            if (PhotonNetwork.networkingPeer.State != ClientState.Joined) return;
        }

        // Regen requires living HP and MonsterNeedToKill above zero, so it stops once the last
        // required kill is counted.
        if (GameInformation.CurHp > 0 && GameInformation.MonsterNeedToKill > 0)
        {
            if (GameInformation.CurHp < GameInformation.MaxHp)
            {
                // hpAddTimer counts down by frame time. On the first frame it is at or below zero,
                // one regen tick is applied and the timer restarts at 3 seconds. Example: with
                // MaxHp 1000, HpRegenBonus 0.02 and SkillAdditionalHPRegen 5, one tick adds the
                // formula value plus 20 plus 5.
                if (hpAddTimer > 0)
                {
                    hpAddTimer -= Time.deltaTime;
                }
                else if (hpAddTimer <= 0)
                {
                    GameInformation.CurHp += GameFormulas.Instance.PlayerHpRegen(GameInformation.Vitality) + (GameInformation.HpRegenBonus * GameInformation.MaxHp) + GameInformation.SkillAdditionalHPRegen;
                    hpAddTimer = 3f;

                    // The clamp keeps CurHp within MaxHp before it is copied to the network field
                    // and drawn.
                    if (GameInformation.CurHp > GameInformation.MaxHp)
                    {
                        GameInformation.CurHp = GameInformation.MaxHp;
                    }
                    // While online, the HP is copied onto the player controller's playerHp, so
                    // other code on the controller sees the same value.
                    if (PhotonNetwork.connected)
                    {
                        PlayerControllerBoss.playerControllerBoss.playerHp = GameInformation.CurHp;
                    }

                    HpSliderChange();

                }



                // A pet HP bonus ticks once per second. A value of 1 or less is a fraction of
                // MaxHp, and a larger value is a flat amount. Example: 0.05 with MaxHp 1000 adds
                // 50 per second, and 30 adds 30 per second.
                if (GameInformation.PetAdditionalHpRegenToPlayer > 0)
                {
                    if (hpBuffAddTimer > 0)
                    {
                        hpBuffAddTimer -= Time.deltaTime;
                    }
                    else if (hpBuffAddTimer <= 0)
                    {
                        if (GameInformation.PetAdditionalHpRegenToPlayer <= 1)
                        {
                            GameInformation.CurHp += (GameInformation.PetAdditionalHpRegenToPlayer * GameInformation.MaxHp);
                        }
                        else
                        {
                            GameInformation.CurHp += GameInformation.PetAdditionalHpRegenToPlayer;
                        }
                        hpBuffAddTimer = 1f;

                        if (GameInformation.CurHp > GameInformation.MaxHp)
                        {
                            GameInformation.CurHp = GameInformation.MaxHp;
                        }
                        if (PhotonNetwork.connected)
                        {
                            PlayerControllerBoss.playerControllerBoss.playerHp = GameInformation.CurHp;
                        }

                        HpSliderChange();

                    }
                }
            }

            // MP regen mirrors the HP timer with a 3-second tick. Unlike HP, MP is never copied to
            // the network controller.
            if (GameInformation.CurMp < GameInformation.MaxMp)
            {
                if (mpAddTimer > 0)
                {
                    mpAddTimer -= Time.deltaTime;
                }
                else if (mpAddTimer <= 0)
                {
                    GameInformation.CurMp += GameFormulas.Instance.PlayerMpRegen(GameInformation.Intelligence) + (GameInformation.MpRegenBonus * GameInformation.MaxMp);
                    mpAddTimer = 3f;

                    if (GameInformation.CurMp > GameInformation.MaxMp)
                    {
                        GameInformation.CurMp = GameInformation.MaxMp;
                    }

                    MpSliderChange();
                }

                if (GameInformation.PetAdditionalMpRegenToPlayer > 0)
                {
                    if (mpBuffAddTimer > 0)
                    {
                        mpBuffAddTimer -= Time.deltaTime;
                    }
                    else if (mpBuffAddTimer <= 0)
                    {
                        // Same fraction-or-flat rule as the pet HP bonus: a value of 1 or less is
                        // multiplied by MaxMp, and a larger value is added as is.
                        if (GameInformation.PetAdditionalMpRegenToPlayer <= 1)
                        {
                            GameInformation.CurMp += (GameInformation.PetAdditionalMpRegenToPlayer * GameInformation.MaxMp);
                        }
                        else
                        {
                            GameInformation.CurMp += GameInformation.PetAdditionalMpRegenToPlayer;
                        }
                        mpBuffAddTimer = 1f;

                        if (GameInformation.CurMp > GameInformation.MaxMp)
                        {
                            GameInformation.CurMp = GameInformation.MaxMp;
                        }

                        MpSliderChange();
                    }
                }
            }
        }


        // Potion cooldowns run at three times game time. For example, a cooldown of 9 empties in 3
        // seconds. The overlay fill is the remaining fraction of itemMaxCooldown, and the overlay
        // is turned on while counting.
        if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown > 0)
        {
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown > 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown -= Time.deltaTime * 3;

                if (!panelController.GetComponent<ControllerScreen>().PotionCooldown1.gameObject.activeInHierarchy)
                    panelController.GetComponent<ControllerScreen>().PotionCooldown1.gameObject.SetActive(true);

                panelController.GetComponent<ControllerScreen>().PotionCooldown1.fillAmount = (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown / EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemMaxCooldown);

            }

            // The overshoot below zero is clamped to exactly 0. This matters because the potion
            // checkers only fire when the cooldown equals 0, and the overlay is hidden only at
            // exactly 0.
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown < 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown = 0;
            }
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCooldown == 0 && panelController.GetComponent<ControllerScreen>().PotionCooldown1.gameObject.activeInHierarchy)
            {
                panelController.GetComponent<ControllerScreen>().PotionCooldown1.gameObject.SetActive(false);
            }
        }
        // The second potion slot's cooldown follows the same three-times-speed countdown and
        // overlay rules as slot one.
        if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown > 0)
        {
            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown > 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown -= Time.deltaTime * 3;

                if (!panelController.GetComponent<ControllerScreen>().PotionCooldown2.gameObject.activeInHierarchy)
                    panelController.GetComponent<ControllerScreen>().PotionCooldown2.gameObject.SetActive(true);

                panelController.GetComponent<ControllerScreen>().PotionCooldown2.fillAmount = (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown / EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemMaxCooldown);

            }

            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown < 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown = 0;
            }
            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCooldown == 0 && panelController.GetComponent<ControllerScreen>().PotionCooldown2.gameObject.activeInHierarchy)
            {
                panelController.GetComponent<ControllerScreen>().PotionCooldown2.gameObject.SetActive(false);
            }
        }

        // A slot's icon is fetched from the item bundle only while its image has no sprite. The
        // fetch therefore happens once per filled slot, and again after the slot empties and its
        // sprite is set to null.
        if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName))
        {
            if (panelController.GetComponent<ControllerScreen>().PotionImage1.sprite == null)
            {
                panelController.GetComponent<ControllerScreen>().PotionImage1.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
            }
        }

        if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName))
        {
            if (panelController.GetComponent<ControllerScreen>().PotionImage2.sprite == null)
            {
                panelController.GetComponent<ControllerScreen>().PotionImage2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
            }
        }

        // The auto HP potion fires when the HP fraction is at or below 90% of the chosen
        // threshold. Example: with AutoHPPotionValue 0.5, it triggers at 45% HP or lower. Only
        // slot one is used, and the healing amount comes from the potion's name: 250, 100 or 50.
        // This test passes every frame, but HpPotionChecker acts only when the cooldown is zero.
        if (GameInformation.AutoHPPotionIsOn && (GameInformation.AutoHPPotionValue * 0.9f) >= (GameInformation.CurHp / GameInformation.MaxHp))
        {
            if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Large HP Potion")
            {
                HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 250);
            }
            else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Medium HP Potion")
            {
                HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 100);
            }
            else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Small HP Potion")
            {
                HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne, 50);
            }
        }
        // Auto MP uses the same 90%-of-threshold rule, only from slot two, restoring 120, 55 or 25
        // by potion name.
        if (GameInformation.AutoMPPotionIsOn && (GameInformation.AutoMPPotionValue * 0.9f) >= (GameInformation.CurMp / GameInformation.MaxMp))
        {
            if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Large MP Potion")
            {
                MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 120);
            }
            else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Medium MP Potion")
            {
                MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 55);
            }
            else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Small MP Potion")
            {
                MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 25);
            }
        }
    }

    /// <summary>
    /// Marks the entrance as finished and starts the first wave at the current wave index.
    /// </summary>
    public void EntranceComplete()
    {
            entranceComplete = true;

            MonsterSpawnWave(false);
    }

    /// <summary>
    /// Applies one HP potion. It does nothing when the player is dead, HP is already full, or no
    /// kills remain. The hpPercentage value is added to CurHp as a flat amount, not scaled by
    /// MaxHp.
    /// </summary>
    public void HpPotionChecker(int PotEquipSlot, PotionSlot potSlot, float hpPercentage, bool isOnClick = false)
    {
        if (GameInformation.CurHp <= 0 || GameInformation.CurHp == GameInformation.MaxHp || GameInformation.MonsterNeedToKill <= 0)
        {
            return;
        }

        // The exact-zero test relies on Update clamping the finished cooldown to 0. Any remaining
        // cooldown blocks both manual and automatic use.
        if (potSlot.ItemData.itemCooldown == 0)
        {
            SoundManager.Instance.PlaySFX("UsePotion");
            GameInformation.CurHp += (hpPercentage);
            if (GameInformation.CurHp > GameInformation.MaxHp)
            {
                GameInformation.CurHp = GameInformation.MaxHp;
            }
            if (PhotonNetwork.connected)
            {
                PlayerControllerBoss.playerControllerBoss.playerHp = GameInformation.CurHp;
            }

            HpSliderChange();
            
            // Restarts the cooldown, uses up one potion and writes the new count to the inventory
            // entry with the same itemID. That entry must exist, or the Find result is null and
            // the assignment throws.
            potSlot.ItemData.itemCooldown = potSlot.ItemData.itemMaxCooldown;
            potSlot.ItemData.itemCount--;

            InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData.itemID.Equals(potSlot.ItemData.itemID)).ItemData.itemCount = potSlot.ItemData.itemCount;

            // PotEquipSlot 1 updates the slot-one widgets, and any other value updates slot two.
            // The remaining-count label reads from the equipment handler's slot, so potSlot must
            // be that same slot for the label to match.
            if (PotEquipSlot == 1)
            {
                if (potSlot.ItemData.itemCount <= 0)
                {
                    this.panelController.GetComponent<ControllerScreen>().PotionImage1.sprite = null;
                    this.panelController.GetComponent<ControllerScreen>().Potion1Value.text = "0";
                    this.panelController.GetComponent<ControllerScreen>().PotionImage1.gameObject.SetActive(false);

                    // An emptied slot gets a blank Item with EMPTY status, type and grade, and the
                    // slot itself is marked EMPTY. That clears the name, so Update stops reloading
                    // its icon.
                    potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, Int32.Parse("9999"), 0, Item.EffectType.EMPTY, 0, 0, 0, 0, 0);
                    potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;

                    InventoryDataHandler.Instance.FirstLoadItem = false;

                }
                else
                {
                    this.panelController.GetComponent<ControllerScreen>().Potion1Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
                }
            }
            else
            {
                if (potSlot.ItemData.itemCount <= 0)
                {
                    this.panelController.GetComponent<ControllerScreen>().PotionImage2.sprite = null;
                    this.panelController.GetComponent<ControllerScreen>().Potion2Value.text = "0";
                    this.panelController.GetComponent<ControllerScreen>().PotionImage2.gameObject.SetActive(false);

                    potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, Int32.Parse("9999"), 0, Item.EffectType.EMPTY, 0, 0, 0, 0, 0);
                    potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;

                    InventoryDataHandler.Instance.FirstLoadItem = false;

                }
                else
                {
                    this.panelController.GetComponent<ControllerScreen>().Potion2Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
                }
            }
        }
    }


    /// <summary>
    /// Applies one MP potion by the same flow as the HP checker. The gate tests that the player is
    /// alive and MP is not full, and the amount is added flat. The new MP is not copied to the
    /// network controller.
    /// </summary>
    public void MpPotionChecker(int PotEquipSlot, PotionSlot potSlot, float mpPercentage, bool isOnClick = false)
    {
        if (GameInformation.CurHp <= 0 || GameInformation.CurMp == GameInformation.MaxMp || GameInformation.MonsterNeedToKill <= 0)
        {
            return;
        }

        if (potSlot.ItemData.itemCooldown == 0)
        {
            SoundManager.Instance.PlaySFX("UsePotion");
            GameInformation.CurMp += mpPercentage;
            if (GameInformation.CurMp > GameInformation.MaxMp)
            {
                GameInformation.CurMp = GameInformation.MaxMp;
            }
            MpSliderChange();
          
            // The same cooldown restart, count decrement and inventory write-back as in the HP
            // checker. It needs a matching inventory entry.
            potSlot.ItemData.itemCooldown = potSlot.ItemData.itemMaxCooldown;
            potSlot.ItemData.itemCount--;

            InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData.itemID.Equals(potSlot.ItemData.itemID)).ItemData.itemCount = potSlot.ItemData.itemCount;

            if (PotEquipSlot == 1)
            {
                if (potSlot.ItemData.itemCount <= 0)
                {
                    this.panelController.GetComponent<ControllerScreen>().PotionImage1.sprite = null;
                    this.panelController.GetComponent<ControllerScreen>().Potion1Value.text = "0";
                    this.panelController.GetComponent<ControllerScreen>().PotionImage1.gameObject.SetActive(false);

                    potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, Int32.Parse("9999"), 0, Item.EffectType.EMPTY, 0, 0, 0, 0, 0);
                    potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;

                    InventoryDataHandler.Instance.FirstLoadItem = false;

                }
                else
                {
                    this.panelController.GetComponent<ControllerScreen>().Potion1Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
                }
            }
            else
            {
                if (potSlot.ItemData.itemCount <= 0)
                {
                    this.panelController.GetComponent<ControllerScreen>().PotionImage2.sprite = null;
                    this.panelController.GetComponent<ControllerScreen>().Potion2Value.text = "0";
                    this.panelController.GetComponent<ControllerScreen>().PotionImage2.gameObject.SetActive(false);

                    potSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, Int32.Parse("9999"), 0, Item.EffectType.EMPTY, 0, 0, 0, 0, 0);
                    potSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;

                    InventoryDataHandler.Instance.FirstLoadItem = false;

                }
                else
                {
                    this.panelController.GetComponent<ControllerScreen>().Potion2Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Clears the player's skill lock after the given number of scaled seconds. While timeScale is
    /// 0 during the quit dialog, the wait does not progress.
    /// </summary>
    public IEnumerator PlayerLockFromSkill(float timer)
    {
        yield return new WaitForSeconds(timer);
        PlayerControllerBoss.playerControllerBoss.isLockFromSkill = false;
    }

    /// <summary>
    /// Redraws the HP number and bar, and does nothing unless the forest HUD is the active screen.
    /// The number is the rounded HP, capped at MaxHp and shown as 0 when HP is not positive.
    /// Example: CurHp 99.6 with MaxHp 100 gives the text "100" and a fill of 0.996.
    /// </summary>
    public override void HpSliderChange()
    {
        ForestHUDScreen screen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
        if (screen == null) return;

        tempCurHp = Mathf.RoundToInt(GameInformation.CurHp);

        // Rounding can push the shown value past MaxHp. For example, 100.6 rounds to 101 with
        // MaxHp 100, so MaxHp is shown instead.
        if (tempCurHp > GameInformation.MaxHp)
        {
            screen.HpNumerator.text = GameInformation.MaxHp.ToString();
        }
        else if (GameInformation.CurHp > 0)
        {
            screen.HpNumerator.text = tempCurHp.ToString();
        }
        else
        {
            screen.HpNumerator.text = "0";
        }

        screen.HpSlider.fillAmount = GameInformation.CurHp / GameInformation.MaxHp;
    }

    /// <summary>
    /// Redraws the MP number and bar with the same rounding, capping and zero rules as
    /// HpSliderChange. It is also a no-op without an active forest HUD.
    /// </summary>
    public override void MpSliderChange()
    {
        ForestHUDScreen screen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
        if (screen == null) return;

        tempCurMp = Mathf.RoundToInt(GameInformation.CurMp);

        if (tempCurMp > GameInformation.MaxMp)
        {
            screen.MpNumerator.text = GameInformation.MaxMp.ToString();
        }
        else if (GameInformation.CurMp > 0)
        {
            screen.MpNumerator.text = tempCurMp.ToString();
        }
        else
        {
            screen.MpNumerator.text = "0";
        }

        screen.MpSlider.fillAmount = GameInformation.CurMp / GameInformation.MaxMp;
    }


    /// <summary>
    /// Sets isDelayReviveDone after one scaled second. A call without isPassed starts a second copy
    /// with isPassed true, and both copies wait one second before setting the flag.
    /// </summary>
    public IEnumerator PlayerReviveDelay(bool isPassed = false)
    {
        if (!isPassed)
        {
            StartCoroutine(PlayerReviveDelay(true));
        }

        yield return new WaitForSeconds(1f);

        isDelayReviveDone = true;
    }

    /// <summary>
    /// Victory path. It hides the controls, boss info and team panel, then starts the clear
    /// sequence. The shared isGameEnd latch makes later calls to either end method return early.
    /// </summary>
    public void ShowEndScreen()
    {
        if (isGameEnd)
        {
            return;
        }
        isGameEnd = true;

        panelController.SetActive(false);
        bossInfo.SetActive(false);
        teamInfo.SetActive(false);

        // Show Clear Panel
        StartCoroutine(ShowStageClear());
    }

    /// <summary>
    /// Defeat path with the same hiding and latch as ShowEndScreen, leading to the fail sequence.
    /// </summary>
    public void ShowFailedScreen()
    {
        if (isGameEnd)
        {
            return;
        }
        isGameEnd = true;

        panelController.SetActive(false);
        bossInfo.SetActive(false);
        teamInfo.SetActive(false);

        // Show Fail Panel
        StartCoroutine(ShowStageFail());
    }

    public void Cleaning_All_Monster()
    {
    }

    /// <summary>
    /// Waits 2.5 seconds and reports result 1 to the server. The fail panel is shown only after
    /// that report coroutine finishes.
    /// </summary>
    public IEnumerator ShowStageFail()
    {
        yield return new WaitForSeconds(2.5f);

        // Boss Result
        yield return StartCoroutine(BossRaidEndBattle(1));

        // Show the result UI
        UIScreenManager.Instance.Show("BossFailedPanel");
    }

    /// <summary>
    /// Waits 2.5 seconds and reports result 0. The clear panel appears once the report completes.
    /// </summary>
    public IEnumerator ShowStageClear()
    {
        yield return new WaitForSeconds(2.5f);
        // Boss Result
        yield return StartCoroutine(BossRaidEndBattle(0));


        UIScreenManager.Instance.Show("BossClearPanel");
    }

    /// <summary>
    /// Disconnects from the Photon room first, then posts the raid result. The form carries the
    /// user id, character, a hash code, the matched-room code and the result (0 clear, 1 fail). If
    /// the request reports an error, the whole coroutine runs again, so it repeats until a request
    /// succeeds.
    /// </summary>
    private IEnumerator BossRaidEndBattle(int BattleResult)
    {
        // Server Disconnection
        PhotonNetwork.Disconnect();

        //Key和Md5碰撞
        string passcode = timerLoadingScreen.key_val;
        // The hash input is the user id, the character value and the loading screen's key_val
        // joined without separators, passed through GameInformation.Md5Sum.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string UniqueValue = GameInformation.FinalUsername + ":" + GameInformation.PlayerLevel + ":" + GameInformation.CharacterPlayer + ":" + PhotonNetwork.player.ID + ":" + GameInformation.UserIDRandNumber;

        string EndBattle_Url = "https://www.gameserver.example/DatabasePhp/BossRaid/BossRaidEndBattle.php";

        WWWForm EndBattle_Form = new WWWForm();
        EndBattle_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        EndBattle_Form.AddField("chargen", GameInformation.CharacterPlayer);
        EndBattle_Form.AddField("codec", code);
        EndBattle_Form.AddField("uniqueValue", GameInformation.BossMatchedCode);
        EndBattle_Form.AddField("battleStatus", BattleResult);

        WWW EndBattle_post = new WWW(EndBattle_Url, EndBattle_Form);

        yield return EndBattle_post[0];

        // A retry is awaited before this call breaks out, so callers waiting on this coroutine
        // keep waiting through every retry.
        if (EndBattle_post.error != null)
        {
            yield return StartCoroutine(BossRaidEndBattle(BattleResult));
            yield break;
        }

        // Check null
        if (EndBattle_post.text != "-2")
        {
            string[] data = EndBattle_post.text.Split(',');
            var Result = int.Parse(data[0]);
            var Gold = int.Parse(data[1]);

            // 후에 UI에 반영할 Gold
            GameInformation.BossGetGold = Gold;
        }
    }

    /// <summary>
    /// Wraps the server revive call so Revive can start it without waiting on it.
    /// </summary>
    IEnumerator ReviveChar()
    {
        yield return StartCoroutine(ServerFunction.Forest.Revive());
    }

    /// <summary>
    /// Brings the player back during the raid. It starts the server revive, un-mirrors the
    /// character, swaps in the "BattleDying" skeleton if needed, plays the revive animation locally
    /// and on other clients, refills HP and MP, and closes the game-over panel. The forest HUD must
    /// be active, because its gem text is written without a null check.
    /// </summary>
    public void Revive()
    {
        ForestHUDScreen screen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;

        StartCoroutine(ReviveChar());

        Vector3 temppos = PlayerControllerBoss.playerControllerBoss.transform.parent.localScale;
        // A negative parent x scale is made positive, and FlipX is toggled at the same time. On a
        // scale change, the new scale is sent to other clients through the parent's PhotonView.
        if (temppos.x < 0)
        {
            PlayerControllerBoss.playerControllerBoss.transform.parent.localScale = new Vector3(Mathf.Abs(
                PlayerControllerBoss.playerControllerBoss.transform.parent.localScale.x),
                PlayerControllerBoss.playerControllerBoss.transform.parent.localScale.y, 
                PlayerControllerBoss.playerControllerBoss.transform.parent.localScale.z);

            if (PhotonNetwork.connected)
            {
                PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>()
                    .RPC("PlayerLocalScale", PhotonTargets.Others,
                     PlayerControllerBoss.playerControllerBoss.transform.parent.localScale,
                     PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().viewID);
            }

            if (PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX)
            {
                PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX = false;
            }
            else
            {
                PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX = true;
            }
        }
        StartCoroutine(PlayerReviveDelay());


        // The skeleton asset is swapped only when it is not already the character's "BattleDying"
        // asset. FlipX is saved first because Initialize rebuilds the skeleton, then it is put
        // back afterwards.
        if (!PlayerControllerBoss.playerControllerBoss.player.skeletonDataAsset.name.Equals(PlayerControllerBoss.playerControllerBoss.CharacterType + 
            "BattleDying"))
        {
            PlayerControllerBoss.playerControllerBoss.originalFlipX = PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX;

            PlayerControllerBoss.playerControllerBoss.player.state.SetAnimation(0, "empty", false);

            // Loaded assets are cached in skelData by name. Unity's Instantiate appends "(Clone)",
            // which is seven characters, so trimming it lets later lookups match. For example,
            // "<type>BattleDying(Clone)" becomes "<type>BattleDying".
            if (PlayerControllerBoss.playerControllerBoss.skelData.Find(x => x.name.Equals(PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying")) == null)
            {
                PlayerControllerBoss.playerControllerBoss.tempSkelData = (SkeletonDataAsset)Instantiate(AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle", GameInformation.forestSkeletonDataAssetBundleVersion, (PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying")));
                PlayerControllerBoss.playerControllerBoss.tempSkelData.name = PlayerControllerBoss.playerControllerBoss.tempSkelData.name.Substring(0, PlayerControllerBoss.playerControllerBoss.tempSkelData.name.Length - 7);

                PlayerControllerBoss.playerControllerBoss.skelData.Add(PlayerControllerBoss.playerControllerBoss.tempSkelData);
            }
            PlayerControllerBoss.playerControllerBoss.player.skeletonDataAsset = PlayerControllerBoss.playerControllerBoss.skelData.Find(x => x.name.Equals(PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying"));


            // Initialize(true) rebuilds the skeleton from the new asset, and ChangeArmor reapplies
            // the current character's armor to it.
            PlayerControllerBoss.playerControllerBoss.player.Initialize(true);
            PlayerControllerBoss.playerControllerBoss.ChangeArmor(GameInformation.CharacterPlayer);
            PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX = PlayerControllerBoss.playerControllerBoss.originalFlipX;
        }

        // The animation time scale is reset to 1 so the revive plays at normal speed. The same
        // animation, speed and skeleton name go to other clients through the PlayerAnim RPC.
        PlayerControllerBoss.playerControllerBoss.player.state.TimeScale = 1;
        PlayerControllerBoss.playerControllerBoss.player.state.SetAnimation(0, "[Battle] Revive", false);
        if (PhotonNetwork.connected)
        {
            PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim",
                PhotonTargets.Others, false, "[Battle] Revive",
                1f,
                PlayerControllerBoss.playerControllerBoss.CharacterType + "BattleDying", GameInformation.CharacterPlayer,
                PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().viewID);
        }

        StartCoroutine(PlayerControllerBoss.playerControllerBoss.CompleteAnimation("[Battle] Revive", 1f));
        StartCoroutine(PlayerControllerBoss.playerControllerBoss.CompleteReviveAnim("[Battle] Revive"));

        // A revive always restores full HP and MP, and the HP is copied to the network field
        // before the bars are redrawn.
        GameInformation.CurHp = GameInformation.MaxHp;
        GameInformation.CurMp = GameInformation.MaxMp;

        if (PhotonNetwork.connected)
        {
            PlayerControllerBoss.playerControllerBoss.playerHp = GameInformation.CurHp;
        }

        HpSliderChange();
        MpSliderChange();

        screen.GemValue.text = GameInformation.PlayerGem.ToString();

        UIScreenManager.Instance.ForceHide("GameOverPanel");
    }

    /// <summary>
    /// Shows a secondary hit effect on an enemy, and does nothing when isForEnemy is false. The
    /// effect object is taken from the front of the pool, or instantiated from the bundle when the
    /// pool is empty, and stored in the enemy's BossControlEvent, replacing any previous reference.
    /// </summary>
    public void InstantiateHitEffects2(GameObject character, Vector3 position, bool flipX, bool isForEnemy)
    {
        if (isForEnemy)
        {
            if (HitEffect2AnimPool.Count > 0)
            {
                character.GetComponent<BossControlEvent>().hitEffect2Obj2 = HitEffect2AnimPool[0];
                character.GetComponent<BossControlEvent>().hitEffect2Obj2.gameObject.SetActive(true);
                // The animation name is cleared so that assigning "Hit Effects 1" below counts as
                // a change for the reused object.
                character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<SkeletonAnimation>().AnimationName = null;
                HitEffect2AnimPool.RemoveAt(0);

            }
            else
            {
                character.GetComponent<BossControlEvent>().hitEffect2Obj2 = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "HitEffects2"), character.gameObject.transform.position, Quaternion.identity) as GameObject;
                character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<HitEffectsTimer>().fromHitEffect2 = true;
            }



            // The effect is parented to the enemy only long enough to place it at a position local
            // to the enemy. Then it is detached at that world spot and given a fixed scale of 20.
            character.GetComponent<BossControlEvent>().hitEffect2Obj2.transform.parent = character.transform;
            character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<SkeletonAnimation>().AnimationName = "Hit Effects 1";
            character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effects 1");
            character.GetComponent<BossControlEvent>().hitEffect2Obj2.transform.localPosition = position;
            character.GetComponent<BossControlEvent>().hitEffect2Obj2.GetComponent<SkeletonAnimation>().skeleton.FlipX = flipX;

            character.GetComponent<BossControlEvent>().hitEffect2Obj2.transform.parent = null;
            character.GetComponent<BossControlEvent>().hitEffect2Obj2.transform.localScale = new Vector3(20f, 20f, 20f);
        }
    }


    /// <summary>
    /// A call without isPassed relaunches itself and ends at once, so a caller that yields on it
    /// does not wait for the hit sequence. The relaunched copy replays the hit effect, waits the
    /// animation's length minus 0.42 seconds, then spawns the secondary effect on the enemy.
    /// Example: a 1.0-second animation gives a 0.58-second wait.
    /// </summary>
    public override IEnumerator CompleteHitAnimation(GameObject hitter, GameObject enemy, string animName, GameObject hitEffect, bool isPassed = false)
    {
        if (!isPassed)
        {
            StartCoroutine(CompleteHitAnimation(hitter, enemy, animName, hitEffect, true));
            yield break;
        }

        if (hitEffect.activeInHierarchy && hitEffect.GetComponent<HitEffectsTimer>() != null)
        {
            hitEffect.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effect 1");
        }

        // The hit effect needs a SkeletonAnimation whose data contains an animation named
        // animName. Otherwise FindAnimation gives nothing and reading its duration throws.
        yield return new WaitForSeconds(hitEffect.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration - 0.42f);


        if (enemy.GetComponent<BossControlEvent>() != null)
        {
            Vector3 vectorA = enemy.transform.position;

            // The effect is flipped when the enemy is to the right of the hitter. It is placed 0.8
            // below and 0.1 lower in z than the first effect's local position, and the same call
            // goes out to other clients through the enemy parent's PhotonView.
            if (vectorA.x > hitter.transform.position.x)
            {
                InstantiateHitEffects2(enemy, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), true, true);
                if (PhotonNetwork.connected)
                {
                    enemy.transform.parent.GetComponent<PhotonView>().RPC("InstantiateHitEffects2", PhotonTargets.Others, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), true, true, enemy.transform.parent.GetComponent<PhotonView>().viewID);
                }
            }
            else
            {
                InstantiateHitEffects2(enemy, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), false, true);
                if (PhotonNetwork.connected)
                {
                    enemy.transform.parent.GetComponent<PhotonView>().RPC("InstantiateHitEffects2", PhotonTargets.Others, new Vector3(hitEffect.transform.localPosition.x, hitEffect.transform.localPosition.y - 0.8f, hitEffect.transform.localPosition.z - 0.1f), false, true, enemy.transform.parent.GetComponent<PhotonView>().viewID);
                }
            }
        }
    }

    /// <summary>
    /// Advances the wave index by one. Other clients receive this as a buffered RPC, so a client
    /// that joins later replays every advance.
    /// </summary>
    public void UpdatewavePositionCount()
    {
        wavePositionCount += 1;
    }
    /// <summary>
    /// A call with false simply calls itself with true, so both entry forms do the same work. It
    /// starts spawning the wave at the current index, then advances the index. Example: with
    /// wavePositionCount 0, wave 0 spawns and the counter becomes 1.
    /// </summary>
    public void MonsterSpawnWave(bool isDoneSpawn = false)
    {

        if (!isDoneSpawn)
        {
            MonsterSpawnWave(true);
            return;
        }

        // The wave index is passed by value when the coroutine starts, so the increment just after
        // it does not change which wave it spawns.
        StartCoroutine(CheckMaxSpawnCount(wavePositionCount));

        UpdatewavePositionCount();

        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
        {
            PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("UpdatewavePositionCount", PhotonTargets.OthersBuffered);
        }
    }

    /// <summary>
    /// MonsterOfficialSpawnCount is read as a [wave, monster type] grid. For each type i, it spawns
    /// that many MonsterNameSpawn[i] monsters at successive positions in the wave's table, one per
    /// frame. Example: if the row for wave 0 holds {2, 1}, three monsters spawn at positions 0, 1
    /// and 2 over three frames.
    /// </summary>
    public IEnumerator CheckMaxSpawnCount(int wavePos)
    {

        int nIndex = 0;

        for (int i = 0; i < GameInformation.MonsterOfficialSpawnCount.GetLength(1); i++)
        {
            for (int j = 0; j < GameInformation.MonsterOfficialSpawnCount[wavePos, i]; j++)
            {
                // For a type flagged as last wave, each spawn sets MonsterNeedToKill to 1,
                // advances the wave index, sets isSummon, shows the boss info and stores the
                // type's name in GameInformation.map. The master mirrors the index and summon flag
                // to other clients. This runs once per monster of that type, not once per type.
                if (GameInformation.MonsterOfficialLastWave[i] == 1)
                {
                    GameInformation.MonsterNeedToKill = 1;

                    UpdatewavePositionCount();

                    if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                    {
                        PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("UpdatewavePositionCount", PhotonTargets.OthersBuffered);
                    }

                    isSummon = true;
                    if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                    {
                        PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("IsSummon", PhotonTargets.OthersBuffered);
                    }

                    bossInfo.SetActive(true);

                    GameInformation.map = GameInformation.MonsterNameSpawn[i];
                }

                // Wave index 1 marks the boss as spawned. From then on, spawns no longer add to
                // totalMonsterSpawn, which the refill logic counts down.
                if (wavePos == 1)
                {
                    bIsBossSpawn = true;
                }

                if (!bIsBossSpawn)
                {
                    totalMonsterSpawn++;
                }
                // On an online non-master client, InstantiateMonster creates nothing, but this
                // loop still runs its counters and flags. Only the master's network-created
                // monsters appear there.
                SpawnMonster(GameInformation.MonsterNameSpawn[i], arMonsterSpawnPositions[wavePos][nIndex]);
                nIndex++;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Routes "Spirit Reaver" to the fixed boss point. Every other name uses the wave table
    /// position passed in.
    /// </summary>
    public void SpawnMonster(string monsterName, Vector2 posToPlayer)
    {

        if (monsterName.Equals("Spirit Reaver"))
        {
            InstantiateMonster(monsterName, Boss_SpawnPoint);
        }
        else
        {
            InstantiateMonster(monsterName, posToPlayer);
        }
    }


    /// <summary>
    /// Creates one monster root named monsterName + "Boss". Online, only the master creates it as a
    /// scene object at (0, 100, 0) before it is moved, and other clients return early. Offline, a
    /// pooled root is reused when its name, without the last seven characters, equals monsterName.
    /// Otherwise the prefab is loaded from the animation bundle.
    /// </summary>
    public void InstantiateMonster(string monsterName, Vector2 posToPlayer)
    {
        obj = null;

        if (PhotonNetwork.connected)
        {
            if (PhotonNetwork.isMasterClient)
            {
                obj = PhotonNetwork.InstantiateSceneObject(monsterName + "Boss", new Vector3(0, 100, 0), Quaternion.identity, 0, null);
            }
        }

        else if (monsterAnimPool.Count > 0 && monsterAnimPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(monsterName)) != null)
        {
            obj = monsterAnimPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(monsterName));
            monsterAnimPool.Remove(monsterAnimPool.Find(x => x.transform.GetChild(0).name.Equals(monsterName)));
        }

        else
        { //OFFLINE
            obj = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, monsterName + "Boss")) as GameObject;
        }


        if (obj == null)
        {
            return;
        }

        // Digits, hyphens and whitespace are stripped, then the last seven characters are dropped
        // to form OriginalName. Example: "Spirit ReaverBoss(Clone)" becomes
        // "SpiritReaverBoss(Clone)" and then "SpiritReaverBoss".
        string name = obj.name;
        name = Regex.Replace(name, "[\\d-]", string.Empty);
        name = Regex.Replace(name, @"\s", string.Empty);
        obj.transform.GetChild(0).GetComponent<BossControlEvent>().OriginalName = name.Substring(0, name.Length - 7);
        // InitialName is put in front of the object's existing name, and the result is sent to
        // other clients as a buffered MonsterName RPC so late joiners also rename it.
        obj.name = obj.transform.GetChild(0).GetComponent<BossControlEvent>().InitialName + obj.name;

        if (PhotonNetwork.connected)
        {
            obj.GetComponent<PhotonView>().RPC("MonsterName", PhotonTargets.OthersBuffered, obj.name, obj.GetComponent<PhotonView>().viewID);
        }

        // The entrance timer runs on this generator rather than on the monster.
        StartCoroutine(obj.transform.GetChild(0).GetComponent<BossControlEvent>().EntranceAnimationTimer());       //Spawn Setting

        Vector2 playerToMonsterInstantiate;
        playerToMonsterInstantiate = new Vector2(UnityEngine.Random.Range(72f, 185f), -60);

        // The table position is applied as a local position, then the root is activated, recorded
        // in MonsterPool and counted. Its HP bar is set up and its death state is reset for reuse.
        obj.transform.localPosition = posToPlayer;
        obj.gameObject.SetActive(true);
        MonsterPool.Add(obj);

        nMonsterCount++;

        //Hp Bar
        obj.transform.GetChild(0).GetComponent<BossInfo>().EnemyHitPoints();
        obj.transform.GetChild(0).GetComponent<BossControlEvent>().setDefaultAfterDying();
    }

    /// <summary>
    /// A call with isNotEnteredCoroutine relaunches itself and returns, so callers are not held up.
    /// Timeline: wait 20% of timeAnim, count the kill, possibly start the next wave, wait the
    /// remaining 80%, then fade over one second and pool the body. Example: timeAnim 2 gives 0.4 s,
    /// then 1.6 s, then the 1 s fade.
    /// </summary>
    public IEnumerator MonsterDying(float timeAnim, GameObject monster, bool isNotEnteredCoroutine)
    {
        if (isNotEnteredCoroutine)
        {
            StartCoroutine(MonsterDying(timeAnim, monster, false));
            yield break;
        }
        yield return new WaitForSeconds(timeAnim*0.2f);

        // Kills are counted only offline or by the master. Once isSummon is set, only objects with
        // BossInfo.isBoss count. Because the summon sets MonsterNeedToKill to 1, the boss death
        // brings it to 0, which stops regen and potions in Update.
        if (PhotonNetwork.connected == false ||
            PhotonNetwork.connected && PhotonNetwork.isMasterClient)
        {
            if(isSummon == false || monster.GetComponent<BossInfo>().isBoss == true) {
            GameInformation.MonsterNeedToKill--;
            totalMonsterSpawn--;

                // When the last required kill is counted online, the party size at that moment is
                // recorded for the finish.
                if (PhotonNetwork.connected && PhotonNetwork.isMasterClient && GameInformation.MonsterNeedToKill <= 0)
                {
                    GameInformation.PartyTotalPlayerAfterFinishStage = GameInformation.partyMembersName.Count;
                }
            }
        }

        // Before the boss wave, the online master checks after each kill whether the current wave
        // is empty and, if so, spawns the next one. Offline play does not reach
        // MonsterSpawnIndicator from here.
        if (!bIsBossSpawn)
        {
            if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
            {
                if (GameInformation.MonsterNeedToKill > 0)
                {
                    yield return StartCoroutine(MonsterSpawnIndicator());
                }
            }
        }

        yield return new WaitForSeconds(timeAnim*0.8f);
        
        // The master drops the dead monster's buffered RPCs, so clients joining later do not
        // replay calls for a body that is being pooled.
        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.RemoveRPCs(monster.transform.parent.GetComponent<PhotonView>());
        }

        if (PhotonNetwork.connected && GameInformation.MonsterNeedToKill <= 0)
        {
            
            GameInformation.connectToJoinedLobby = false;
        }

        // Alpha falls from 1 by 0.1 every 0.1 seconds over ten steps. Then the root is hidden,
        // detached, parked at y = -100 and added to monsterAnimPool, where offline
        // InstantiateMonster can reuse it.
        if (monster != null)
        {
            float fAlpha = 1f;


            //Slowly fade away 
            for (int i = 0; i < 10; i++)
            {
                fAlpha -= 0.1f;
                monster.GetComponent<SkeletonAnimation>().skeleton.SetColor(new Color(1f, 1f, 1f, (float)fAlpha));
                yield return new WaitForSeconds(0.1f);
            }

                monster.transform.parent.gameObject.SetActive(false);
                monster.transform.parent.parent = null;
                monster.transform.parent.position = new Vector3(0, -100, 0);
                monsterAnimPool.Add(monster.transform.parent.gameObject);
        }
        yield return null;
    }

    /// <summary>
    /// When totalMonsterSpawn has dropped to zero or below, this waits one frame and spawns the
    /// wave at the current index. Unless a summon is active, it then advances the index and mirrors
    /// the advance to other clients.
    /// </summary>
    public IEnumerator MonsterSpawnIndicator()
    {
        if (totalMonsterSpawn <= 0)
        {
            yield return null;

            StartCoroutine(CheckMaxSpawnCount(wavePositionCount));

            if (!isSummon)
            {
                UpdatewavePositionCount();

                if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
                {
                    PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("UpdatewavePositionCount", PhotonTargets.OthersBuffered);

                }
            }
        }
    }

    /// <summary>
    /// Pets exist only online. Offline, obj stays null and the method returns. The pet is
    /// network-instantiated as petName + "PetBoss" at the player's position, and its first child's
    /// BossPetControlEvent receives every stat from petItem. The child is added to
    /// petForestEquipped, and its root is moved to the player's parent.
    /// </summary>
    public void PetSummon(PetItem petItem, int index)
    {
        GameObject obj = null;

        if (PhotonNetwork.connected)
        {
                obj = PhotonNetwork.Instantiate(petItem.petName + "PetBoss", PlayerControllerBoss.playerControllerBoss.transform.position, Quaternion.identity, 0);
        }

        if (obj == null)
        {
            return;
        }

        // The pet's OriginalName is its item name with digits, hyphens and whitespace removed.
        // Example: "Fire Fox 2" becomes "FireFox".
        string name = petItem.petName;
        name = Regex.Replace(name, "[\\d-]", string.Empty);
        name = Regex.Replace(name, @"\s", string.Empty);
        // From here on, obj is the first child that holds BossPetControlEvent. The final
        // positioning reaches the root through obj.transform.parent.
        obj = obj.transform.GetChild(0).gameObject;
        obj.GetComponent<BossPetControlEvent>().OriginalName = name;
        obj.GetComponent<BossPetControlEvent>().origSkillCooldown = petItem.petSkillTime;
        obj.GetComponent<BossPetControlEvent>().petEquippedIndex = index;
        obj.GetComponent<BossPetControlEvent>().petTypeName = petItem.petType;
        obj.GetComponent<BossPetControlEvent>().petPositionIndex = petItem.petPositionIndex;
        obj.GetComponent<BossPetControlEvent>().petMovementDistance = petItem.petMovementDistance;
        // The three range values are scaled by 10. For example, an attack distance of 3 becomes
        // 30. Movement speed is always set to 1.5 whatever the item says.
        obj.GetComponent<BossPetControlEvent>().petAttack1Distance = petItem.petAttack1Distance*10f;
        obj.GetComponent<BossPetControlEvent>().petAttack2Distance = petItem.petAttack2Distance*10f;
        obj.GetComponent<BossPetControlEvent>().petSkillDistance = petItem.petSkillDistance*10f;
        obj.GetComponent<BossPetControlEvent>().petMovementSpeed = 1.5f;
        obj.GetComponent<BossPetControlEvent>().petMovementSpeedTimeScale = petItem.petMovementSpeedTimeScale;
        obj.GetComponent<BossPetControlEvent>().petAttackSpeedTimeScale = petItem.petAttackSpeedTimeScale;
        obj.GetComponent<BossPetControlEvent>().premiumCompanion = petItem.premiumCompanion;

        obj.GetComponent<BossPetControlEvent>().petDistanceToPlayer = petItem.petDistanceToPlayer;

        obj.GetComponent<BossPetControlEvent>().PetHpRequiredToPlayer = petItem.PetHpRequiredToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetHpRegenRequiredToPlayer = petItem.PetHpRegenRequiredToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetMpRequiredToPlayer = petItem.PetMpRequiredToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetMpRegenRequiredToPlayer = petItem.PetMpRegenRequiredToPlayer;

        obj.GetComponent<BossPetControlEvent>().PetAdditionalHpToPlayer = petItem.PetAdditionalHpToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalHpRegenToPlayer = petItem.PetAdditionalHpRegenToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalMpToPlayer = petItem.PetAdditionalMpToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalMpRegenToPlayer = petItem.PetAdditionalMpRegenToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAttackDamageToPlayer = petItem.PetAdditionalAttackDamageToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAttackSpeedToPlayer = petItem.PetAdditionalAttackSpeedToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalCritDamageToPlayer = petItem.PetAdditionalCritDamageToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalCritRateToPlayer = petItem.PetAdditionalCritRateToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalSkillBonusDamageToPlayer = petItem.PetAdditionalSkillBonusDamageToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalHitRateToPlayer = petItem.PetAdditionalHitRateToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalDefToPlayer = petItem.PetAdditionalDefToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalDodgeRateToPlayer = petItem.PetAdditionalDodgeRateToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalArmorPointsToPlayer = petItem.PetAdditionalArmorPointsToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalReturnDamageToPlayer = petItem.PetAdditionalReturnDamageToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalPoisonToPlayer = petItem.PetAdditionalPoisonToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalStunToPlayer = petItem.PetAdditionalStunToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalFreezeToPlayer = petItem.PetAdditionalFreezeToPlayer;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAbsorbDamageToPlayer = petItem.PetAdditionalAbsorbDamageToPlayer;

        obj.GetComponent<BossPetControlEvent>().PetAdditionalHpToCompanion = petItem.PetAdditionalHpToCompanion;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalDefToCompanion = petItem.PetAdditionalDefToCompanion;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalCritRateToCompanion = petItem.PetAdditionalCritRateToCompanion;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalCritDamageToCompanion = petItem.PetAdditionalCritDamageToCompanion;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalMovementSpeedToCompanion = petItem.PetAdditionalMovementSpeedToCompanion;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAttackSpeedToCompanion = petItem.PetAdditionalAttackSpeedToCompanion;

        // The pet's skill damage multiplier is stored in PetSubtractHpToEnemy.
        obj.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy = petItem.petSkillDamageMultiplier;        //skill damage
        obj.GetComponent<BossPetControlEvent>().PetSubtractDefToEnemy = petItem.PetSubtractDefToEnemy;
        obj.GetComponent<BossPetControlEvent>().PetSubtractCritRateToEnemy = petItem.PetSubtractCritRateToEnemy;
        obj.GetComponent<BossPetControlEvent>().PetSubtractCritDamageToEnemy = petItem.PetSubtractCritDamageToEnemy;
        obj.GetComponent<BossPetControlEvent>().PetSubtractMovementSpeedToEnemy = petItem.PetSubtractMovementSpeedToEnemy;
        obj.GetComponent<BossPetControlEvent>().PetSubtractAttackSpeedToEnemy = petItem.PetSubtractAttackSpeedToEnemy;

        obj.GetComponent<BossPetControlEvent>().PetAdditionalHpRegenToPlayerDuration = petItem.PetAdditionalHpRegenToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalMpRegenToPlayerDuration = petItem.PetAdditionalMpRegenToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAttackDamageToPlayerDuration = petItem.PetAdditionalAttackDamageToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAttackSpeedToPlayerDuration = petItem.PetAdditionalAttackSpeedToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalCritDamageToPlayerDuration = petItem.PetAdditionalCritDamageToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalCritRateToPlayerDuration = petItem.PetAdditionalCritRateToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalSkillBonusDamageToPlayerDuration = petItem.PetAdditionalSkillBonusDamageToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalHitRateToPlayerDuration = petItem.PetAdditionalHitRateToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalDefToPlayerDuration = petItem.PetAdditionalDefToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalDodgeRateToPlayerDuration = petItem.PetAdditionalDodgeRateToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalArmorPointsToPlayerDuration = petItem.PetAdditionalArmorPointsToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalReturnDamageToPlayerDuration = petItem.PetAdditionalReturnDamageToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalPoisonToPlayerDuration = petItem.PetAdditionalPoisonToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalStunToPlayerDuration = petItem.PetAdditionalStunToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalFreezeToPlayerDuration = petItem.PetAdditionalFreezeToPlayerDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAbsorbDamageToPlayerDuration = petItem.PetAdditionalAbsorbDamageToPlayerDuration;

        obj.GetComponent<BossPetControlEvent>().PetAdditionalDefToCompanionDuration = petItem.PetAdditionalDefToCompanionDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalCritRateToCompanionDuration = petItem.PetAdditionalCritRateToCompanionDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalCritDamageToCompanionDuration = petItem.PetAdditionalCritDamageToCompanionDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalMovementSpeedToCompanionDuration = petItem.PetAdditionalMovementSpeedToCompanionDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAttackSpeedToCompanionDuration = petItem.PetAdditionalAttackSpeedToCompanionDuration;

        obj.GetComponent<BossPetControlEvent>().PetSubtractDefToEnemyDuration = petItem.PetSubtractDefToEnemyDuration;
        obj.GetComponent<BossPetControlEvent>().PetSubtractCritRateToEnemyDuration = petItem.PetSubtractCritRateToEnemyDuration;
        obj.GetComponent<BossPetControlEvent>().PetSubtractCritDamageToEnemyDuration = petItem.PetSubtractCritDamageToEnemyDuration;
        obj.GetComponent<BossPetControlEvent>().PetSubtractMovementSpeedToEnemyDuration = petItem.PetSubtractMovementSpeedToEnemyDuration;
        obj.GetComponent<BossPetControlEvent>().PetSubtractAttackSpeedToEnemyDuration = petItem.PetSubtractAttackSpeedToEnemyDuration;

        obj.GetComponent<BossPetControlEvent>().skillBuffIncludeItself = petItem.skillBuffIncludeItself;
        obj.GetComponent<BossPetControlEvent>().skillBuffIncludeCompanion = petItem.skillBuffIncludeCompanion;
        obj.GetComponent<BossPetControlEvent>().skillBuffIncludePlayer = petItem.skillBuffIncludePlayer;
        obj.GetComponent<BossPetControlEvent>().skillDebuff = petItem.skillDebuff;
        obj.GetComponent<BossPetControlEvent>().isBulletSkillFollowPosition = petItem.isBulletSkillFollowPosition;
        obj.GetComponent<BossPetControlEvent>().isSkillAOEOnAndOff = petItem.isSkillAOEOnAndOff;

        obj.GetComponent<BossPetControlEvent>().PetAdditionalAttackToCompanion = petItem.PetAdditionalAttackToCompanion;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalReturnDamageToCompanion = petItem.PetAdditionalReturnDamageToCompanion;
        obj.GetComponent<BossPetControlEvent>().PetSubtractAttackToEnemy = petItem.PetSubtractAttackToEnemy;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalAttackToCompanionDuration = petItem.PetAdditionalAttackToCompanionDuration;
        obj.GetComponent<BossPetControlEvent>().PetAdditionalReturnDamageToCompanionDuration = petItem.PetAdditionalReturnDamageToCompanionDuration;
        obj.GetComponent<BossPetControlEvent>().PetSubtractAttackToEnemyDuration = petItem.PetSubtractAttackToEnemyDuration;

        petForestEquipped.Add(obj);

        //Pet Instantiate Position
        obj.transform.parent.position = PlayerControllerBoss.playerControllerBoss.transform.parent.position;
    }

    /// <summary>
    /// Only shows the game-over panel. Revive later force-hides it.
    /// </summary>
    public void GameOver()
    {
        UIScreenManager.Instance.Show("GameOverPanel");
    }

    /// <summary>
    /// Waits for the map sprites to be read into GameInformation.bossMapAsset, then keeps those
    /// whose names start with "BossMap1" and assigns them to the layers in list order. Setting the
    /// color to white makes each layer fully visible. An asset name shorter than eight characters
    /// makes Substring throw, and fewer matches than layers makes the index fail.
    /// </summary>
    private IEnumerator LoadMap()
    {
        yield return StartCoroutine(DownloadAndCacheImageAssets(GameInformation.mapBossImageBundleVersion, "boss"));

        UnityEngine.Object[] map = new UnityEngine.Object[20];

        map = GameInformation.bossMapAsset.FindAll(x => x.name.Substring(0, 8).Equals("BossMap1")).ToArray();

        for (int i = 0; i < bossMapLayers.Length; i++)
        {
            bossMapLayers[i].sprite = map[i] as Sprite;
            bossMapLayers[i].color = Color.white;
        }
    }
    /// <summary>
    /// Downloads nothing. It waits for Unity's cache to be ready, then looks up an already-loaded
    /// bundle in AssetBundleLoader by a key built from the map name and version number. A missing
    /// key throws. Every asset in that bundle is loaded as a Sprite and appended to
    /// GameInformation.bossMapAsset.
    /// </summary>
    public IEnumerator DownloadAndCacheImageAssets(int mapAssetBundleVersion, string name)
    {
        while (!Caching.ready)
            yield return null;

      
        
        AssetBundle ab = AssetBundleLoader.Instance.dictAssetBundleRef["https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/map" + name + "bundle" + mapAssetBundleVersion.ToString()];
        string[] assetName = ab.GetAllAssetNames();
        for (int i = 0; i < assetName.Length; i++)
            GameInformation.bossMapAsset.Add(ab.LoadAsset(assetName[i], typeof(Sprite)));

        yield return null;
    }

    /// <summary>
    /// A call without isPassed relaunches itself and returns. The copy waits the cutscene
    /// animation's length, hides it and shows the parent's second child, waits cutsceneDelay, then
    /// hides both and detaches the parent. The parent goes back to
    /// EnemySpawn.enemySpawn.PetCutscenePool, not to this class's list of the same name.
    /// </summary>
    public override IEnumerator DestroyObj(SkeletonAnimation anim, string animName, float cutsceneDelay, bool isPassed = false)
    {
        if (!isPassed)
        {
            StartCoroutine(DestroyObj(anim, animName, cutsceneDelay, true));
            yield break;
        }

        yield return new WaitForSeconds(anim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animName).duration);

        if (anim != null)
        {
            anim.gameObject.SetActive(false);
            anim.transform.parent.GetChild(1).gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(cutsceneDelay);

        if (anim != null)
        {
            anim.transform.parent.GetChild(1).gameObject.SetActive(false);

            anim.transform.parent.gameObject.SetActive(false);
            anim.transform.parent.parent = null;
            EnemySpawn.enemySpawn.PetCutscenePool.Add(anim.transform.parent.gameObject);
        }
    }


    /// <summary>
    /// Attaches a pet type badge under the Pet_ControlEvent.petType of go, at local (2.1, -1.1, 0)
    /// and half scale. "SupportBuff" and "SupportDeBuff" share one badge, and any other string adds
    /// nothing. Each call instantiates a new badge without removing earlier ones.
    /// </summary>
    public override void ShowType(string petItemType, GameObject go)
    {
        if (petItemType == "Archer")
        {
            GameObject ArcherType = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ArcherType")) as GameObject;
            ArcherType.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
            ArcherType.transform.localPosition = new Vector3(2.1f, -1.1f, 0);
            ArcherType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else if (petItemType == "Assassin")
        {
            GameObject AssassinType = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "AssassinType")) as GameObject;
            AssassinType.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
            AssassinType.transform.localPosition = new Vector3(2.1f, -1.1f, 0);
            AssassinType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else if (petItemType == "Fighter")
        {
            GameObject FighterType = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FighterType")) as GameObject;
            FighterType.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
            FighterType.transform.localPosition = new Vector3(2.1f, -1.1f, 0);
            FighterType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else if (petItemType == "Tanker")
        {
            GameObject TankerType = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "TankerType")) as GameObject;
            TankerType.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
            TankerType.transform.localPosition = new Vector3(2.1f, -1.1f, 0);
            TankerType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else if (petItemType == "Mage")
        {
            GameObject MageType = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MageType")) as GameObject;
            MageType.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
            MageType.transform.localPosition = new Vector3(2.1f, -1.1f, 0);
            MageType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else if (petItemType == "SupportBuff" || petItemType == "SupportDeBuff")
        {
            GameObject SupportType = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SupportType")) as GameObject;
            SupportType.transform.parent = go.GetComponent<Pet_ControlEvent>().petType.transform;
            SupportType.transform.localPosition = new Vector3(2.1f, -1.1f, 0);
            SupportType.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// After half a second, the loading bar steps from 1 to 100, one step per frame, so it takes
    /// about 100 frames whatever the real load time. Then the raid starts.
    /// </summary>
    private IEnumerator LoadingScreen()
    {
        yield return new WaitForSeconds(0.5f);
        int rand = 0;
        for (int i = 1; i <= 100; i++)
        {
            rand = i;
            LoadingSlider(rand);

            yield return null;
        }

        BossRaidStart();
    }

    /// <summary>
    /// Destroys the loading object. The start animation panel is shown only when online, and the
    /// boss music starts in both cases.
    /// </summary>
    public void BossRaidStart()
    {
        // Loading Screen Off
        Destroy(objLoadingScreen);



        if (PhotonNetwork.connected)
        {
            UIScreenManager.Instance.Show("StartAnimationPanel");
        }
        SoundManager.Instance.PlayBGM("Bgm_spirit");
    }

    /// <summary>
    /// Turns a step count into bar fill and text. For example, 57 sets the slider to 0.57 and the
    /// text to the localized "Loading" word followed by " 57%".
    /// </summary>
    void LoadingSlider(int rand)
    {
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingSlider.value = rand / 100f;
        objLoadingScreen.transform.GetComponent<timerLoadingScreen>().loadingText.text = Localization.Localize("Loading") + " " + rand + "%";
    }

    /// <summary>
    /// On quit, it starts the offline player-status save and records playtime.
    /// </summary>
    private void OnApplicationQuit()
    {
        StartCoroutine(SavePlayerStat.UpdatePlayerStatusOffline());
        GameInformation.UpdateCharacter_Playtime(true);
    }

    #endregion
}
