/*
 * Holds one duelist's combat stats and skill table in a PVP match, resolves hits landing on this
 * duelist, and mirrors its health and mana on the PVP HUD. Awake fills the parallel skill arrays
 * and Start fills the base stats, reading the local account data for player one and PVPDataHandler
 * for the opponent. Update counts skill cooldowns down until the shared battle timer reports game
 * over. OnTriggerEnter reads the attacker's own PVP_Info, found under the enemy's transform, to
 * roll damage, then passes the result to EnemyTakeDamage, which updates the HUD and ends the match
 * once health reaches zero.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase.Messaging;
using Spine;
using Spine.Unity;

public class PVP_Info : MonoBehaviour
{
    /// <summary>
    /// Controller of the duelist this data belongs to; it must be assigned in the inspector because
    /// Awake reads it before anything else runs.
    /// </summary>
    [SerializeField] private PVP_Controller player;

    private string playerName;
    private int playerLevel;
    /// <summary>
    /// Maximum health; playerTempHp holds the current value and is the one that damage lowers.
    /// </summary>
    private int playerHp;
    private int playerTempHp;
    /// <summary>
    /// Maximum mana, paired with playerTempMp as the current value, following the same split as
    /// health.
    /// </summary>
    private int playerMp;
    private int playerTempMp;
    private List<float> playerManaCooldown;
    private int playerDefense;
    private int playerAttackMin;
    private int playerAttackMax;
    private float playerAdditionalDamage;
    private float playerCriticalDamage;
    private float playerDexterity;
    private float playerCriticalRateBonus;

    /// <summary>
    /// Parallel skill arrays: the same index describes the same skill across name, cooldown, cost
    /// and multipliers, and the skill damage lookup depends on that alignment.
    /// </summary>
    private string[] playerSkillName;
    private float[] playerSkillOriginalManaCooldown;
    /// <summary>
    /// Seconds left before each skill is ready again; zero means ready, and Update counts it down.
    /// </summary>
    private float[] playerSkillTempManaCooldown;
    private int[] playerSkillManaCost;
    private float[] playerSkillDamageMultiplier;
    private float[] playerSkillLastDamageMultiplier;

    /// <summary>
    /// Damage number objects still on screen, oldest first; entries become null once their objects
    /// are destroyed and are pruned in DamageCounterStack.
    /// </summary>
    [SerializeField] private List<GameObject> damageCounterList = new List<GameObject>();
    private PVPHUDScreen pvpHudScreen;

    /// <summary>
    /// Guards the death handling in EnemyTakeDamage so that it runs only once, even if more hits
    /// arrive after health has reached zero.
    /// </summary>
    private bool wasDead = false;

    #region Properties

    /// <summary>
    /// Plain accessors; the opposing duelist reads these through
    /// GetComponentInChildren&lt;PVP_Info&gt;() to roll damage against this one.
    /// </summary>
    public PVP_Controller Player
    {
        get { return player; }
        set { player = value; }
    }

    public string PlayerName
    {
        get { return playerName; }
        set { playerName = value; }
    }

    public int PlayerLevel
    {
        get { return playerLevel; }
        set { playerLevel = value; }
    }

    public int PlayerHp
    {
        get { return playerHp; }
        set { playerHp = value; }
    }

    public int PlayerTempHp
    {
        get { return playerTempHp; }
        set { playerTempHp = value; }
    }

    public int PlayerMp
    {
        get { return playerMp; }
        set { playerMp = value; }
    }

    public int PlayerTempMp
    {
        get { return playerTempMp; }
        set { playerTempMp = value; }
    }

    public List<float> PlayerManaCooldown
    {
        get { return playerManaCooldown; }
        set { playerManaCooldown = value; }
    }

    public int PlayerDefense
    {
        get { return playerDefense; }
        set { playerDefense = value; }
    }

    public int PlayerAttackMin
    {
        get { return playerAttackMin; }
        set { playerAttackMin = value; }
    }

    public int PlayerAttackMax
    {
        get { return playerAttackMax; }
        set { playerAttackMax = value; }
    }

    public float PlayerAdditionalDamage
    {
        get { return playerAdditionalDamage; }
        set { playerAdditionalDamage = value; }
    }

    public float PlayerCriticalDamage
    {
        get { return playerCriticalDamage; }
        set { playerCriticalDamage = value; }
    }

    public float PlayerDexterity
    {
        get { return playerDexterity; }
        set { playerDexterity = value; }
    }

    public float PlayerCriticalRateBonus
    {
        get { return playerCriticalRateBonus; }
        set { playerCriticalRateBonus = value; }
    }

    public string[] PlayerSkillName
    {
        get { return playerSkillName; }
        set { playerSkillName = value; }
    }

    public float[] PlayerSkillOriginalManaCooldown
    {
        get { return playerSkillOriginalManaCooldown; }
        set { playerSkillOriginalManaCooldown = value; }
    }

    public float[] PlayerSkillTempManaCooldown
    {
        get { return playerSkillTempManaCooldown; }
        set { playerSkillTempManaCooldown = value; }
    }

    public int[] PlayerSkillManaCost
    {
        get { return playerSkillManaCost; }
        set { playerSkillManaCost = value; }
    }

    public float[] PlayerSkillDamageMultiplier
    {
        get { return playerSkillDamageMultiplier; }
        set { playerSkillDamageMultiplier = value; }
    }

    public float[] PlayerSkillLastDamageMultiplier
    {
        get { return playerSkillLastDamageMultiplier; }
        set { playerSkillLastDamageMultiplier = value; }
    }

    #endregion

    private void Awake()
    {
        // Summary:
        //     If the character is player then store the skill to this datasheet that is used
        //     for showing the skill icons and calculating skill condictions. But if the character
        //     is enemy (computer of human) then store the skill get from the PVPDataHandler.
        if (player.GetComponent<PVP_Controller>().isCharacterPlayer1)
        {
            // Player one always gets eight slots, so EquippedSkillsSlotList must hold at least
            // eight entries.
            playerSkillName = new string[8];
            playerSkillOriginalManaCooldown = new float[playerSkillName.Length];
            playerSkillTempManaCooldown = new float[playerSkillName.Length];
            playerSkillManaCost = new int[playerSkillName.Length];
            playerSkillDamageMultiplier = new float[playerSkillName.Length];
            playerSkillLastDamageMultiplier = new float[playerSkillName.Length];

            for (int i = 0; i < playerSkillName.Length; i++)
            {
                playerSkillName[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName;
                playerSkillOriginalManaCooldown[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                // Every skill starts the match ready to use.
                playerSkillTempManaCooldown[i] = 0;
                playerSkillManaCost[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillMPCost;
                playerSkillDamageMultiplier[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillDamageMultiplier;
                playerSkillLastDamageMultiplier[i] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillLastHitDamageMultiplier;
            }
        }
        else
        {
            if (PVPDataHandler.Instance.OpponentHasSkills == true)
            {
                // The arrays allocated here are mostly replaced below by the handler's own array
                // instances, so name, original cooldown, cost and multiplier data end up shared
                // with PVPDataHandler, not copied.
                playerSkillName = new string[PVPDataHandler.Instance.PlayerSkillName.Length];
                playerSkillOriginalManaCooldown = new float[PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown.Length];
                // Remaining cooldown gets a separate array sized by the original cooldowns, so the
                // countdown in Update never writes into the handler's data.
                playerSkillTempManaCooldown = new float[PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown.Length];
                playerSkillManaCost = new int[PVPDataHandler.Instance.PlayerSkillManaCost.Length];
                playerSkillDamageMultiplier = new float[PVPDataHandler.Instance.PlayerSkillDamageMultiplier.Length];
                playerSkillLastDamageMultiplier = new float[PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier.Length];

                playerSkillName = PVPDataHandler.Instance.PlayerSkillName;
                playerSkillOriginalManaCooldown = PVPDataHandler.Instance.PlayerSkillOriginalManaCooldown;

                for (int i = 0; i < playerSkillTempManaCooldown.Length; i++)
                {
                    playerSkillTempManaCooldown[i] = 0;
                }

                playerSkillManaCost = PVPDataHandler.Instance.PlayerSkillManaCost;
                playerSkillDamageMultiplier = PVPDataHandler.Instance.PlayerSkillDamageMultiplier;
                playerSkillLastDamageMultiplier = PVPDataHandler.Instance.PlayerSkillLastDamageMultiplier;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after every Awake, so the HUD screen must already be active under the name
        // "PVPHUDPanel" at this point; all HUD updates in this class go through this reference.
        pvpHudScreen = UIScreenManager.Instance.GetActiveScreen("PVPHUDPanel") as PVPHUDScreen;

        if (player.GetComponent<PVP_Controller>().isCharacterPlayer1)
        {
            playerName = GameInformation.FinalUsername;
            playerLevel = GameInformation.PlayerLevel;
            // Maximum values are cast to int; the current values below start equal to them, so
            // each duelist begins at full health and mana.
            playerHp = (int)GameInformation.MaxHp;
            playerTempHp = playerHp;
            playerMp = (int)GameInformation.MaxMp;
            playerTempMp = playerMp;
            playerAttackMin = GameInformation.AttackMin;
            playerAttackMax = GameInformation.AttackMax;
            playerAdditionalDamage = (int)GameInformation.AdditionalDamage;
            playerDefense = GameInformation.Defense;
            playerCriticalDamage = GameInformation.CriticalDamage;
            playerDexterity = GameInformation.Dexterity;
            playerCriticalRateBonus = GameInformation.CriticalRateBonus;

            pvpHudScreen.Player1playerName(playerName);
            pvpHudScreen.Player1playerLevel(GameInformation.PlayerLevel.ToString());
            pvpHudScreen.Player1HpNumerator(playerTempHp.ToString());
            pvpHudScreen.Player1HpDenominator(playerHp.ToString());
            // A foreground value of 1 shows a full bar; EnemyTakeDamage later sets it to current
            // health divided by maximum health.
            pvpHudScreen.Player1HpForeground(1);
            pvpHudScreen.Player1MpNumerator(playerTempMp.ToString());
            pvpHudScreen.Player1MpDenominator(PlayerMp.ToString());
            pvpHudScreen.Player1MpForeground(1);
        }
        else
        {
            // The opponent's stats come from PVPDataHandler and are used as given, with no casts
            // like the player one branch applies.
            playerName = PVPDataHandler.Instance.OpponentPlayerName;
            playerLevel = PVPDataHandler.Instance.OpponentPlayerLevel;
            playerHp = PVPDataHandler.Instance.OpponentPlayerMaxHp;
            playerTempHp = playerHp;
            playerMp = PVPDataHandler.Instance.OpponentPlayerMaxMp;
            playerTempMp = playerMp;
            playerAttackMin = PVPDataHandler.Instance.OpponentPlayerAttackMin;
            playerAttackMax = PVPDataHandler.Instance.OpponentPlayerAttackMax;
            playerAdditionalDamage = PVPDataHandler.Instance.OpponentPlayerAdditionalDamage;
            playerDefense = PVPDataHandler.Instance.OpponentPlayerDefense;
            playerCriticalDamage = PVPDataHandler.Instance.OpponentPlayerCriticalDamage;
            playerDexterity = PVPDataHandler.Instance.OpponentPlayerDexterity;
            playerCriticalRateBonus = PVPDataHandler.Instance.OpponentPlayerCriticalRateBonus;

            pvpHudScreen.Player2playerName(playerName);
            pvpHudScreen.Player2playerLevel(PVPDataHandler.Instance.OpponentPlayerLevel.ToString());
            pvpHudScreen.Player2HpNumerator(playerTempHp.ToString());
            pvpHudScreen.Player2HpDenominator(playerHp.ToString());
            pvpHudScreen.Player2HpForeground(1);
            pvpHudScreen.Player2MpNumerator(playerTempMp.ToString());
            pvpHudScreen.Player2MpDenominator(PlayerMp.ToString());
            pvpHudScreen.Player2MpForeground(1);
        }
    }

    private void Update()
    {
        // Summary:
        //     If this game is over, stop this method.
        if (PVP_BattleTimer.Instance.IsGamerOver)
        {
            // Returning here freezes every cooldown once either duelist dies, because
            // EnemyTakeDamage sets this flag.
            return;
        }
        
        // Summary:
        //     If this character has skill, then automatically count down each skill.
        if (player.isCharacterPlayer1 || PVPDataHandler.Instance.OpponentHasSkills)
        {
            for (int i = 0; i < playerSkillTempManaCooldown.Length; i++)
            {
                if (playerSkillTempManaCooldown[i] > 0)
                {
                    // A cooldown can go below zero for one frame, for example 0.01 left with a
                    // 0.016 frame gives -0.006, and the next branch resets it to 0 on the
                    // following frame.
                    playerSkillTempManaCooldown[i] -= Time.deltaTime;
                }
                else if (playerSkillTempManaCooldown[i] < 0)
                {
                    playerSkillTempManaCooldown[i] = 0;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // Summary:
        //     If the sword from player1 or from player2 collides with any body part of the player1 or player2, the system 
        //     will detect this collision that is happening.
        if (player.playerEnemy != null && col.transform.IsChildOf(player.playerEnemy.transform) && col.tag == "sword")
        {
            // A duelist in the middle of a skill is not interrupted; otherwise its running
            // coroutines are stopped and it switches to the hit reaction.
            if (player.isUseSkill == false)
            {
                player.StopAllCoroutines();
                player.playerBehaviourEvent = PVP_Controller.PlayerBehaviourEvent.Hit;
            }

            if (!player.playerEnemy.GetComponent<PVP_Controller>().isCharacterPlayer1)
            {
                // Setting the name to "empty" first makes the next assignment always a different
                // name, so the red hit overlay on the camera's first child plays again on every
                // hit while the attacker is not player one.
                Camera.main.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "empty";
                Camera.main.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "red - hit";
            }

            // The hit voice follows the hurt duelist: the local character choice for player one
            // and the opponent's gender otherwise, where 0 selects the male clips.
            if (player.isCharacterPlayer1)
            {
                if (GameInformation.CharacterPlayer == 0)
                {
                    HitSfx(true);
                }
                else
                {
                    HitSfx(false);
                }
            }
            else
            {
                if (PVPDataHandler.Instance.OpponentPlayerGender == 0)
                {
                    HitSfx(true);
                }
                else
                {
                    HitSfx(false);
                }
            }
            
            // The int overload of Random.Range leaves out the upper bound, so the spark is "Hit
            // Effect 1" or "Hit Effect 2"; clearing the name and turning loop off before setting
            // it replays the effect once per hit.
            int hitsparkNumber = UnityEngine.Random.Range(1, 3);
            player.hitEffects.GetComponent<SkeletonAnimation>().AnimationName = null;
            player.hitEffects.GetComponent<SkeletonAnimation>().loop = false;
            player.hitEffects.GetComponent<SkeletonAnimation>().AnimationName = "Hit Effect " + hitsparkNumber;
            CameraShake.cameraShake.OrigPos("PVPCameraShake");

            // Each hit spawns its own damage number at the controller's text anchor, and
            // DamageCounterStack pushes older numbers upward so they do not overlap.
            GameObject playerTextClone = Instantiate(player.playerText, transform.position, Quaternion.identity);
            playerTextClone.transform.position = player.damageTextPosition.transform.position;
            DamageCounterStack(playerTextClone);

            int playerTotalDamage;
            // Damage uses the attacker's attack range, level, dexterity and crit bonus against this
            // duelist's defense and level.
            float runCount = UnityEngine.Random.Range(0f, 1f);
            // The int overload leaves out the maximum, so with an attack range of 10 to 15 the
            // roll is 10 to 14; equal bounds give exactly the minimum.
            int attackDamage = UnityEngine.Random.Range(player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerAttackMin, player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerAttackMax);
            if (runCount <= GameFormulas.Instance.PlayerCritRate(player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerDexterity, player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerCriticalRateBonus))
            {
                // Arguments go in the order attack roll, this duelist's defense, attacker level,
                // defender level, crit flag; the two calls differ only in that flag.
                playerTotalDamage = GameFormulas.Instance.PlayerTotalDamage((int)attackDamage,
                                                                            playerDefense,
                                                                            player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerLevel,
                                                                            playerLevel,
                                                                            true);
            }
            else
            {
                playerTotalDamage = GameFormulas.Instance.PlayerTotalDamage((int)attackDamage,
                                                                            playerDefense,
                                                                            player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerLevel,
                                                                            playerLevel,
                                                                            false);
            }

            // The text shows the same value that is subtracted from health on the next line.
            playerTextClone.GetComponent<EnemyShowText>().DamageCounter.text = string.Empty + playerTotalDamage;
            EnemyTakeDamage(playerTotalDamage);
        }
        else if (player.playerEnemy != null && col.transform.IsChildOf(player.playerEnemy.transform) && col.tag == "skill")
        {
            // Skill hits run the same interruption, camera overlay and voice steps as sword hits
            // before choosing a skill effect.
            if (player.isUseSkill == false)
            {
                player.StopAllCoroutines();
                player.playerBehaviourEvent = PVP_Controller.PlayerBehaviourEvent.Hit;
            }

            if (!player.playerEnemy.GetComponent<PVP_Controller>().isCharacterPlayer1)
            {
                Camera.main.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "empty";
                Camera.main.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "red - hit";
            }

            if (player.isCharacterPlayer1)
            {
                if (GameInformation.CharacterPlayer == 0)
                {
                    HitSfx(true);
                }
                else
                {
                    HitSfx(false);
                }
            }
            else
            {
                if (PVPDataHandler.Instance.OpponentPlayerGender == 0)
                {
                    HitSfx(true);
                }
                else
                {
                    HitSfx(false);
                }
            }

            // The hit effect is picked by the attacker's current skillName; a few skills use an
            // effect named after a different skill, such as "Tornado Slash" using the shockwave
            // effect.
            GameObject skillHitEffectPrefabClone = null;

            if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Bash")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "BashHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Sword Impact")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "SwordImpactHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Charge")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "ChargeHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
                // Charge is attached and placed right away, half a unit lower on z than this
                // duelist; the later block does the same for every other skill and also mirrors
                // them.
                skillHitEffectPrefabClone.transform.parent = transform;
                skillHitEffectPrefabClone.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.5f);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Sword Cannon")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "SwordCannonHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Raging Force")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "RagingForceHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Tornado Slash")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "ShockwaveHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Blade Rain")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "EnergyBurstHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Unlimited Blades")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "UnlimitedBladesHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Fatal Slash")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "FatalSlashHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }
            else if (player.playerEnemy.GetComponent<PVP_Controller>().skillName == "Madness")
            {
                skillHitEffectPrefabClone = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                                                            "https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                            GameInformation.animationPrefabBundleVersion,
                                                            "MadnessHit"),
                                                        gameObject.transform.position,
                                                        Quaternion.identity);
            }

            // The effect is activated at once, while its animation and renderer are switched on
            // over the next frames by SkillHitEffectsDelay.
            skillHitEffectPrefabClone.SetActive(true);
            StartCoroutine(SkillHitEffectsDelay(skillHitEffectPrefabClone));

            if (skillHitEffectPrefabClone != null && player.playerEnemy.GetComponent<PVP_Controller>().skillName != "Charge")
            {
                skillHitEffectPrefabClone.transform.parent = transform;
                skillHitEffectPrefabClone.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.5f);
                
                // When this duelist stands to the right of the attacker, the effect skeleton is
                // mirrored so that it faces away from the attacker.
                if (player.transform.position.x > player.playerEnemy.transform.position.x)
                {
                    skillHitEffectPrefabClone.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
                }
            }
            
            CameraShake.cameraShake.OrigPos("PVPCameraShake");
            GameObject playerTextClone = Instantiate(player.playerText, transform.position, Quaternion.identity);
            playerTextClone.transform.position = player.damageTextPosition.transform.position;
            DamageCounterStack(playerTextClone);
            
            int playerTotalDamage;
            // Skill damage always uses the critical form of the base formula and then scales it by
            // the skill's multiplier.
            int attackDamage = UnityEngine.Random.Range(player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerAttackMin, player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerAttackMax);
            int playerNormalSkillDamage = GameFormulas.Instance.PlayerTotalDamage(attackDamage,
                                                                                  playerDefense,
                                                                                  player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerLevel,
                                                                                  playerLevel,
                                                                                  true);

            // The multiplier is found by the index of the attacker's current skillName in its
            // PlayerSkillName array, so that name has to appear there for the lookup to succeed.
            playerTotalDamage = GameFormulas.Instance.SkillDamage(playerNormalSkillDamage,
                                                                  player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerSkillDamageMultiplier[player.playerEnemy.GetComponentInChildren<PVP_Info>().PlayerSkillName.ToList().FindIndex(x => x.Equals(player.playerEnemy.GetComponent<PVP_Controller>().skillName))]);

            playerTextClone.GetComponent<EnemyShowText>().DamageCounter.text = string.Empty + playerTotalDamage;
            EnemyTakeDamage(playerTotalDamage);
        }
    }

    /// <summary>
    /// Keeps the on-screen damage numbers from overlapping by raising the earlier ones when a new
    /// number spawns close to the newest one.
    /// </summary>
    public void DamageCounterStack(GameObject obj)
    {
        // Walks backward so RemoveAt does not shift entries that are still to be checked;
        // destroyed objects compare equal to null in Unity.
        for (int i = damageCounterList.Count - 1; i >= 0; i--)
        {
            if (damageCounterList[i] == null)
            {
                damageCounterList.RemoveAt(i);
            }
        }
        if (damageCounterList.Count > 0)
        {
            Vector3 newestPosition = damageCounterList[(damageCounterList.Count - 1)].transform.localPosition;
            // For example, if the newest number sits at local y 0.02 and the new one at 0, then
            // 0.02 < 0.05, so every listed number moves up by 0.1 and the newest ends at 0.12.
            if (newestPosition.y < obj.transform.localPosition.y + 0.05f)
            {
                for (int i = 0; i < damageCounterList.Count; i++)
                {
                    Vector3 vector = damageCounterList[i].transform.localPosition;
                    vector.y = vector.y + 0.1f;
                    // z is reset to 0 while shifting, so raised numbers stay on the same depth
                    // plane.
                    vector.z = 0;
                    damageCounterList[i].transform.localPosition = vector;
                }
            }

        }
        // The new object is added last and becomes the newest entry checked on the next hit.
        damageCounterList.Add(obj);
    }

    /// <summary>
    /// Applies damage to this duelist, not to its opponent: it lowers current health, refreshes the
    /// HUD side that this duelist owns and triggers the end of the match on the first fatal hit.
    /// </summary>
    public void EnemyTakeDamage(int PlayerDamage)
    {
        playerTempHp -= PlayerDamage;

        if (player.GetComponent<PVP_Controller>().isCharacterPlayer1)
        {
            if (playerTempHp > 0)
            {
                // The displayed number stops at 0, while current health itself can drop below
                // zero.
                pvpHudScreen.Player1HpNumerator(playerTempHp.ToString());
            }
            else
            {
                pvpHudScreen.Player1HpNumerator(0.ToString());
            }
            // The bar is current health over maximum, for example 250 / 1000 gives 0.25; the float
            // cast keeps integer division from rounding every partial value down to 0.
            pvpHudScreen.Player1HpForeground((float)playerTempHp / playerHp);
        }
        else
        {
            if (playerTempHp > 0)
            {
                pvpHudScreen.Player2HpNumerator(playerTempHp.ToString());
            }
            else
            {
                pvpHudScreen.Player2HpNumerator(0.ToString());
            }
            pvpHudScreen.Player2HpForeground((float)playerTempHp / playerHp);
        }
        
        if (playerTempHp <= 0)
        {
            if (wasDead == false)
            {
                wasDead = true;
                // Setting the shared game over flag stops cooldowns in Update on both duelists.
                PVP_BattleTimer.Instance.IsGamerOver = true;
                // Turning off this duelist's capsule collider stops further hits from registering
                // after death.
                GetComponent<CapsuleCollider>().enabled = false;
                player.StopAllCoroutines();
                player.playerBehaviourEvent = PVP_Controller.PlayerBehaviourEvent.Clear;

                // DyingAction receives false when player one dies and true when the opponent dies.
                if (player.GetComponent<PVP_Controller>().isCharacterPlayer1)
                {
                    player.DyingAction(false);
                }
                else
                {
                    player.DyingAction(true);
                }
            }
        }
    }

    /// <summary>
    /// Turns on the effect's Spine animation and then its renderer on separate later frames;
    /// WaitForSeconds resumes no earlier than the next frame, so the tiny delay amounts to at least
    /// one frame each.
    /// </summary>
    private IEnumerator SkillHitEffectsDelay(GameObject hitEffectObj)
    {
        yield return new WaitForSeconds(0.0001f);
        hitEffectObj.GetComponent<SkeletonAnimation>().enabled = true;
        yield return new WaitForSeconds(0.0001f);
        hitEffectObj.GetComponent<MeshRenderer>().enabled = true;
    }

    private void HitSfx(bool maleVoice)
    {
        // The int overload of Random.Range returns 0, 1 or 2, so the branches below that match
        // pick one of three clips for either voice.
        int hitSfx = UnityEngine.Random.Range(0, 3);
        if (maleVoice)
        {
            if (hitSfx == 0)
            {
                SoundManager.Instance.PlaySFX("MaleS_Hit01");
            }
            else if (hitSfx == 1)
            {
                SoundManager.Instance.PlaySFX("MaleS_Hit02");
            }
            else if (hitSfx == 2)
            {
                SoundManager.Instance.PlaySFX("MaleS_Hit03");
            }
        }
        else
        {
            if (hitSfx == 0)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Hit01");
            }
            else if (hitSfx == 1)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Hit02");
            }
            else if (hitSfx == 2)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Hit03");
            }
            else if (hitSfx == 3)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Hit04");
            }
        }
    }
}
