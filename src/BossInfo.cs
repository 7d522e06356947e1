/*
 * Holds a battle enemy's stats and hit points, applies damage to it, and drives its hit, death,
 * poison and boss-phase reactions. Awake loads the stats from the GameInformation monster tables
 * at the row matching the object's name, and pushes speed values into the sibling
 * BossControlEvent. Damage comes in through DelayNormalAttack, ReturnDamage and the poison tick in
 * Update; each shows a floating number with InstantiateDamageText and calls EnemyTakeDamage.
 * EnemyTakeDamage updates the HP bars and mirrors changes to other clients by RPC when connected.
 * It then runs either the one-time death sequence or the hit shake and boss phase changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Spine.Unity;
using System.Text.RegularExpressions;


public class BossInfo : MonoBehaviour
{
    public bool isBoss;             // ボスフラグ

    /// <summary>
    /// Copied from the monster table in Awake and passed to the player damage formula as the enemy
    /// level.
    /// </summary>
    public int EnemyLevel;
    public string EnemyAttackTrait;
    public string EnemyMovementSpeedTrait;
    public string EnemyAtkSpeedTrait;
    public string EnemyHpTrait;
    public string EnemyDefTrait;

    public float origEnemyHp;                  // ぶっちゃけボスのHPの大きさ
    public float tempEnemyHp;                  // ぶっちゃけ残っているボスのHP

    /// <summary>
    /// Stat copies taken from the monster table row in Awake; tempHP also seeds both HP values, and
    /// tempEnemyDEF is the base defense before the freeze reduction in DelayNormalAttack.
    /// </summary>
    public int tempBaseEnemyAttack;
    public int tempMaxEnemyAttack;
    public int tempHP;
    public int tempEnemyDEF;
    public int tempCritRate;
    public int tempCritDamage;
    public int EventPoints;
    public int ExperienceBonus;

    //for the  monster range for attack and skill
    public float enemyAtk1Range;        // Monster attack1 range
    public float enemyAtk2Range;        // Monster attack2 range
    public float enemyAtk3Range;        // Monster attack3 range
    public float enemySkill1Range;      // Monster skill1 range

    public Image foregroundHp;              //HPのゲージ

    public float poisonDuration;            // 毒状態継続時間
    public float poisonDurationCounter;     // 毒状態継続時間、長さカウント

    public float fStartDelay;
    public float fMoveDelay;

    /// <summary>
    /// Slot 0 is a fixed 1.0, slots 1 to 4 are attacks 1 to 4 and slot 5 is skill 1, all read from
    /// the monster table in Awake.
    /// </summary>
    public float[] arAttackCoe;          // 攻撃の係数

    /// <summary>
    /// Slot 0 starts at 0.0 and slots 1 to 5 follow arAttackCoe's order. The second boss phase
    /// overwrites slots 1, 2, 3 and 5 with 0.5, 0.15, 0.1 and 0.25, which sum to 1.0, and leaves
    /// slot 4 at its table value.
    /// </summary>
    public float[] arRandomAttackFreq; // 次の行動の統括用の配列

    /// <summary>
    /// Raw object name, used as the prefix of the "Hit" and "Dying" sound effect names.
    /// </summary>
    private string OriginalName;


    /// <summary>
    /// Spaced form of the name, used to find this monster's row in GameInformation.MonsterName.
    /// </summary>
    private string outputName;

    /// <summary>
    /// Keeps the death sequence to one run per life; EnemyHitPoints sets it back to false.
    /// </summary>
    private bool wasDead;                           //ボス死亡のフラグ

    /// <summary>
    /// Boss phase flags: each is set when its phase fires, so that phase runs once.
    /// </summary>
    private bool bIsFirstMob;
    private bool BisSecondMob;

    /// <summary>
    /// Last damage worked out by DelayNormalAttack.
    /// </summary>
    private int totDamage;
    private int tempDef2;
    /// <summary>
    /// Damage text object most recently taken from the pool or created by InstantiateDamageText.
    /// </summary>
    private GameObject obj;

    /// <summary>
    /// Runs only in the Battle map. Converts the object name to its table form, finds its row and
    /// copies that row's stats, delays, attack coefficients and frequencies into this component and
    /// BossControlEvent.
    /// </summary>
    void Awake()
    {
        if (GameInformation.CurMap != "Battle") return;

        OriginalName = this.name;
        // Puts a space where a lowercase letter (or '?') meets an uppercase one, dropping one
        // underscore or space between them, so "FireDragon" and "Fire_Dragon" both become "Fire
        // Dragon"; TrimStart then drops any leading spaces.
        outputName = Regex.Replace(this.name, "([a-z?])[_ ]?([A-Z])", "$1 $2").TrimStart(' ');

        // Every Monster_* table below is read at this same index, so all of them must keep the
        // same row order as MonsterName.
        int i = GameInformation.MonsterName.IndexOf(outputName);

        EnemyLevel = GameInformation.Monster_Level[i];

        tempBaseEnemyAttack = GameInformation.Monster_AttackMin[i];
        tempMaxEnemyAttack = GameInformation.Monster_AttackMax[i];
        tempHP = GameInformation.Monster_HP[i];
        origEnemyHp = tempHP;
        tempEnemyHp = origEnemyHp;
        tempEnemyDEF = GameInformation.Monster_DEF[i];
        tempCritRate = GameInformation.Monster_CritRate[i];
        tempCritDamage = GameInformation.Monster_CritDamage[i];

        gameObject.GetComponent<BossControlEvent>().enemyMoveSpeed = GameInformation.Monster_MovementSpeed[i];
        gameObject.GetComponent<BossControlEvent>().enemyMoveSpeedTimescale = GameInformation.Monster_MovementSpeedTimescale[i];
        gameObject.GetComponent<BossControlEvent>().enemyAttackSpeedTimescale = GameInformation.Monster_AttackSpeedTimescale[i];
        EventPoints = GameInformation.MonsterEventPoints[i];
        ExperienceBonus = GameInformation.MonsterExperienceBonus[i];

        if (isBoss == true)
        {
            // For a boss, the panel's HP texts at children 2 and 4 of its first child both start
            // at full HP; EnemyTakeDamage later rewrites only child 2.
            BossGenerator.bossGenerator.bossInfo.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = tempHP.ToString();
            BossGenerator.bossGenerator.bossInfo.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = tempHP.ToString();
        }

		if (foregroundHp != null)
		{
            foregroundHp.fillAmount = 1.0f;
		}

        fStartDelay = GameInformation.Monster_StartDelay[i];
        fMoveDelay = GameInformation.Monster_MoveDelay[i];

        arAttackCoe = new float[6]
        {
            1.0f, GameInformation.Monster_Attack1Coe[i], GameInformation.Monster_Attack2Coe[i], GameInformation.Monster_Attack3Coe[i], GameInformation.Monster_Attack4Coe[i], GameInformation.Monster_Skill1Coe[i]
        };

        arRandomAttackFreq = new float[6]
        {
            0.0f, GameInformation.Monster_Attack1Freq[i], GameInformation.Monster_Attack2Freq[i], GameInformation.Monster_Attack3Freq[i], GameInformation.Monster_Attack4Freq[i], GameInformation.Monster_Skill1Freq[i]
        };
    }



	/// <summary>
	/// For a boss, records its full HP with BossGenerator, opens the start animation panel and
	/// begins the fade-in. Start runs after Awake, so origEnemyHp is already loaded here.
	/// </summary>
	void Start()
    {
        if (isBoss == true)
        {
            BossGenerator.bossGenerator.TotalMonsterBossHP = (int)origEnemyHp;
            UIScreenManager.Instance.Show("StartAnimationPanel", "", -1);
            StartCoroutine(BossMonster_AppearEffect());
        }
    }

    /// <summary>
    /// Subtracts the damage, refreshes the boss panel and tells other clients the new HP. When HP
    /// reaches 0 or below it runs the death sequence once; otherwise it runs the hit reaction and
    /// the boss phase checks.
    /// </summary>
    public void EnemyTakeDamage(int PlayerDamage, int DamageType = 1, int PetSlot = 0)
    {
        // HP is not clamped: an enemy at 30 HP taking 50 ends at -20, and that is the value the
        // boss text then shows.
        tempEnemyHp -= PlayerDamage;

        if (isBoss == true)
        {
            BossGenerator.bossGenerator.bossInfo.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = tempEnemyHp.ToString();
            // The slider shows the remaining fraction, e.g. 450 of 1000 HP gives 0.45.
            BossGenerator.bossGenerator.bossInfo.transform.GetChild(0).GetChild(0).GetComponent<Slider>().value = tempEnemyHp / origEnemyHp;

            // Records this player's damage under its own index locally, then sends the same index
            // and amount with the player's view ID to the other clients.
            PlayerControllerBoss.playerControllerBoss.DamageDealt(PlayerControllerBoss.playerControllerBoss.indexInDamageDealt, PlayerDamage);

            if (PhotonNetwork.connected == true)
                PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("DamageDealt", PhotonTargets.Others, new object[] { PlayerControllerBoss.playerControllerBoss.indexInDamageDealt, PlayerDamage, PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().viewID});
        }

        // OthersBuffered keeps the RPC for clients that join later; the viewID tells receivers
        // which enemy the HP belongs to.
        if (PhotonNetwork.connected == true)
            transform.parent.GetComponent<PhotonView>().RPC("TempEnemyHp", PhotonTargets.OthersBuffered, new object[] { (int)tempEnemyHp, transform.parent.GetComponent<PhotonView>().viewID });

        if (tempEnemyHp <= 0)
        {
            // Hits that land after death still lower HP and sync it, but they skip this block
            // until EnemyHitPoints clears wasDead.
            if (wasDead == false)
            {
                wasDead = true;

                SoundManager.Instance.PlaySFX(OriginalName + "Dying");                      // 音  モンスター　死亡

                ChangeForegroundHp(0, true);

				if (PhotonNetwork.connected == true)
                    transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[] { 0.0f, true, transform.parent.GetComponent<PhotonView>().viewID });

                // Frees the target's slot. The target's first child is a pet when tagged PetObject
                // and otherwise the player, and its nTargetCount drops by one.
                if (GetComponent<BossControlEvent>().target != null)
                {
                    if (GetComponent<BossControlEvent>().target.transform.GetChild(0).gameObject.tag.Equals("PetObject"))
                    {
                        GetComponent<BossControlEvent>().target.transform.GetChild(0).GetComponent<BossPetControlEvent>().nTargetCount--;
                    }
                    else
                    {
                        GetComponent<BossControlEvent>().target.transform.GetChild(0).GetComponent<PlayerControllerBoss>().nTargetCount--;
                    }
                }
                OffForegroundHp();

                BossGenerator.bossGenerator.nMonsterCount--; // 敵を「倒した！」

                GetComponent<BossControlEvent>().EnemyDyingAnim();
            }
        }
        else
        {
            SoundManager.Instance.PlaySFX(OriginalName + "Hit");                      // 音  モンスター　被弾
            if (isBoss == true)
            {
                //要点　：　ボスモードによる条件分岐
                if ((bIsFirstMob == false) && (tempEnemyHp / origEnemyHp <= 0.6f))    //bool:First Boss Mode, When the monster s HP is less than 60%
                {
                    //怒り状態
                    //enragedの時に攻撃が早くなる設定
                    GetComponent<BossControlEvent>().enemyAttackSpeedTimescale *= 1.3f;
                    // Because of the else-if, one hit can fire only one phase. With 1000 HP, a hit
                    // from 700 down to 150 fires this first phase, and the second phase waits for
                    // the next hit that leaves the boss alive.
                    StartCoroutine(BossGenerator.bossGenerator.MonsterSpawnIndicator());     //追加のMonsterが出現

                    bIsFirstMob = true;
                }
                else if ((BisSecondMob == false) && (tempEnemyHp / origEnemyHp < 0.2f))    //bool:second Boss Mode,  When the monster s HP is less than 20%
                {
                    //超怒り状態
                    gameObject.transform.GetComponent<BossControlEvent>().bBossBerserkMode = true;

                    //It's enraged when his HP is less than 20%.
                    //the ratio of the Attack.

                    //各攻撃の割合
                    arRandomAttackFreq[1] = 0.5f;
                    arRandomAttackFreq[2] = 0.15f;
                    arRandomAttackFreq[3] = 0.1f;
                    arRandomAttackFreq[5] = 0.25f;


                    // The second phase also spawns extra monsters and switches on berserk mode;
                    // the new attack weights are set just above.
                    StartCoroutine(BossGenerator.bossGenerator.MonsterSpawnIndicator());    //追加のMonsterが出現

                    BisSecondMob = true;
                    
                }

            }

            // The overhead bar follows the HP ratio, except while the control panel's last used
            // skill is named "Charge"; then the bar keeps its old fill.
            if (foregroundHp != null && BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed != "Charge")
            {
                float fillAmount = tempEnemyHp / origEnemyHp;
                ChangeForegroundHp(fillAmount, true);
                if (PhotonNetwork.connected == true)
                    transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[] { fillAmount, true, transform.parent.GetComponent<PhotonView>().viewID });
            }

            // The reset first cancels any shake left from an earlier hit. The object then starts
            // 0.15 right of its rest point, and the two repeating calls move it by -0.3 and +0.3
            // in turn every 0.04 s, so it swings between -0.15 and +0.15 until the reset at 0.3 s.
            BossMonsterTakeDamageAnimReset();

            transform.localPosition += new Vector3(0.15f, 0, 0);

            InvokeRepeating("BossMonsterTakeDamageAnimRight", 0.04f, 0.08f);
            InvokeRepeating("BossMonsterTakeDamageAnimLeft", 0.08f, 0.08f);

            Invoke("BossMonsterTakeDamageAnimReset", 0.3f);
        }
    }

    void BossMonsterTakeDamageAnimRight()
    {
        transform.localPosition += new Vector3(-0.3f, 0, 0);
    }

    void BossMonsterTakeDamageAnimLeft()
    {
        transform.localPosition += new Vector3(0.3f, 0, 0);
    }

    void BossMonsterTakeDamageAnimReset()
    {
        // CancelInvoke with no name stops every pending Invoke on this component, including both
        // shake loops and any earlier reset; the position then snaps back to the parent's origin.
        CancelInvoke();
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Sets the overhead bar fill and shows the bar's parent object; returns early when no bar is
    /// assigned.
    /// </summary>
    public void ChangeForegroundHp(float fillAmount, bool active)
    {
        if (foregroundHp == null) return;

        foregroundHp.fillAmount = fillAmount;
        foregroundHp.transform.parent.gameObject.SetActive(true);
    }

    public void OffForegroundHp()
    {
        if (foregroundHp == null) return;

        foregroundHp.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Readies the enemy for reuse: full HP, living state, collider enabled and a full bar.
    /// </summary>
    public void EnemyHitPoints()
    {
        tempEnemyHp = origEnemyHp;
        wasDead = false;
        GetComponent<CapsuleCollider>().enabled = true;
        if (foregroundHp != null)
		{
            foregroundHp.fillAmount = 1.0f;
		}
    }


	/// <summary>
	/// After the delay, sets the bar to value through ChangeForegroundHp and mirrors it to other
	/// clients when connected and a bar exists. OnEnable uses it to refill the bar 0.01 s after
	/// activation.
	/// </summary>
	public IEnumerator SliderHpOff(float value, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		ChangeForegroundHp(value, false);
		if (PhotonNetwork.connected == true && foregroundHp != null)
		{
            transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[] { value, false, transform.parent.GetComponent<PhotonView>().viewID });
		}
	}

    /// <summary>
    /// Resolves one player normal attack on this enemy: rolls the player's attack, lowers defense
    /// if frozen and checks for a crit. It then adds the pet bonus, shows and syncs the number, and
    /// applies it through EnemyTakeDamage.
    /// </summary>
    public IEnumerator DelayNormalAttack(GameObject monsterText, GameObject spawnPointMonsterText, bool isPassed = false)
    {
        // The first call restarts itself with isPassed true through this component's
        // StartCoroutine, so the work below runs as a coroutine owned by this enemy, whoever
        // started the outer call.
        if (isPassed == false)
        {
            StartCoroutine(DelayNormalAttack(monsterText, spawnPointMonsterText, true));
            yield break;
        }

        // After a short wait, the player's skeleton animation is switched on, and one frame later
        // this enemy's, before the damage is worked out.
        yield return new WaitForSeconds(0.025f);

        PlayerControllerBoss.playerControllerBoss.gameObject.GetComponent<SkeletonAnimation>().enabled = true;

        yield return null;

        this.GetComponent<SkeletonAnimation>().enabled = true;

        // Integer Random.Range leaves out the maximum, so AttackMin 10 and AttackMax 20 give 10 to
        // 19.
        int randAttack = Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);

        tempDef2 = tempEnemyDEF;
        if (this.GetComponent<BossControlEvent>().isFreezeFragment == true)
        {
            // Freeze cuts defense by a fraction: 40 DEF with FreezeEffect 0.25 becomes 40 - 10 =
            // 30.
            tempDef2 -= Mathf.RoundToInt(tempDef2 * GameInformation.FreezeEffect);
        }

        // A crit happens when BossControlEvent's randomCrit is at or below the player's crit rate
        // (from Dexterity and the weapon) plus the pet's bonus.
        if (this.GetComponent<BossControlEvent>().randomCrit <= GameFormulas.Instance.PlayerCritRate(GameInformation.Dexterity, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.critRate) + GameInformation.PetAdditionalCritRateToPlayer)
        {
            // The pet crit bonus scales the roll: 100 with 0.2 becomes 120 before the damage
            // formula.
            randAttack += Mathf.RoundToInt(randAttack * GameInformation.PetAdditionalCritDamageToPlayer);
            totDamage = GameFormulas.Instance.PlayerTotalDamage(randAttack, tempDef2, GameInformation.PlayerLevel, EnemyLevel, true);
            // Shown and applied damage is at least 1.
            if (totDamage <= 1)
                totDamage = 1;

            InstantiateDamageText(totDamage, "CritDamage");
			if (PhotonNetwork.connected == true)
				transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[] { totDamage, "CritDamage", transform.parent.GetComponent<PhotonView>().viewID});
        }
        else
        {
            randAttack += Mathf.RoundToInt(randAttack * GameInformation.PetAdditionalAttackDamageToPlayer);
            totDamage = GameFormulas.Instance.PlayerTotalDamage(randAttack, tempDef2, GameInformation.PlayerLevel, EnemyLevel, false);
            if (totDamage <= 1)
                totDamage = 1;

            InstantiateDamageText(totDamage, "NormalColor");
			if (PhotonNetwork.connected == true)
				transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[] { totDamage, "NormalColor", transform.parent.GetComponent<PhotonView>().viewID});
        }

        // The number is applied after it has been shown locally and sent to the other clients.
        this.GetComponent<BossInfo>().EnemyTakeDamage(totDamage);
    }

    /// <summary>
    /// Shows and syncs a reflected-damage number, then applies it like any other damage.
    /// </summary>
    public void ReturnDamage(int totalDamage)
    {
        InstantiateDamageText(totalDamage, "ReturnDamage");
		if (PhotonNetwork.connected == true)
			transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[] { totalDamage, "ReturnDamage", transform.parent.GetComponent<PhotonView>().viewID});
        this.GetComponent<BossInfo>().EnemyTakeDamage(totalDamage); 
    }



	void Update()
    {
        // When connected, only the master client ticks poison; offline, every client ticks it.
        if (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == false) return;
        //---------Tick------------
        if (poisonDuration > 0)
        {
            poisonDuration -= Time.deltaTime;
            if (PhotonNetwork.connected == false || (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient))
            {
                // Damage fires when the rounded-up seconds left change, so that is once per whole
                // second. A 3.5 s poison ticks at 4, 3, 2 and 1.
                if (poisonDuration > 0 && poisonDurationCounter != Mathf.CeilToInt(poisonDuration))
                {
                    poisonDurationCounter = Mathf.CeilToInt(poisonDuration);

                    // Each tick costs a fixed share of full HP, not of remaining HP: 5000 HP with
                    // PoisonEffectDamage 0.01 loses 50 per tick, and at least 1.
                    int damage = Mathf.RoundToInt(origEnemyHp * GameInformation.PoisonEffectDamage);
                    if (damage <= 1)
                        damage = 1;

                    // Damage is applied before the text is shown, so the killing tick still shows
                    // its number.
                    this.GetComponent<BossInfo>().EnemyTakeDamage(damage);

                    InstantiateDamageText(damage, "Poison");
                    if (PhotonNetwork.connected == true)
                        transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[] { damage, "Poison", transform.parent.GetComponent<PhotonView>().viewID});
                }
            }

            if (poisonDuration <= 0)
            {
                // Resetting the counter makes the next poison tick again from its first whole
                // second; the poison flag and effect are read from EnemyControlEvent.
                poisonDurationCounter = 0;
                this.GetComponent<EnemyControlEvent>().isPoisonFragment = false;
                this.GetComponent<EnemyControlEvent>().poisonEffect.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Shows a floating number at the enemy's text spawn point, reusing the first pooled text
    /// object when one exists and otherwise instantiating the DamageText prefab from the UI asset
    /// bundle. colorForText picks the style and animation. RP and EXP replace the number with "+N
    /// RP" or "+N EXP", and an unlisted value leaves plain number text with no style or animation
    /// call.
    /// </summary>
    public void InstantiateDamageText(int totDamage, string colorForText)
    {
        if (BossGenerator.bossGenerator.damageTextAnimPool.Count > 0)
        {
            // Taken objects are removed from the pool, so one object is not handed out twice.
            obj = BossGenerator.bossGenerator.damageTextAnimPool[0];
            obj.SetActive(true);
            BossGenerator.bossGenerator.damageTextAnimPool.RemoveAt(0);
        }
        else
        {
            GameObject prefab = AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, "DamageText");
            obj = Instantiate(prefab) as GameObject;
        }

        obj.transform.position = GetComponent<BossControlEvent>().spawnPointMonsterText.transform.position;

        // RP writes its own text further down, so the plain number is skipped for it.
        if (colorForText.Equals("RP") == false)
            obj.GetComponent<EnemyShowText>().DamageCounter.text = string.Empty + totDamage;

        if (colorForText.Equals("Poison"))
        {
            obj.GetComponent<EnemyShowText>().Poison();
            obj.GetComponent<EnemyShowText>().DamagePlayAnim(50, 1);
        }
        else if (colorForText.Equals("CritDamage"))
        {
            obj.GetComponent<EnemyShowText>().CritDamage();
            obj.GetComponent<EnemyShowText>().DamagePlayAnim(120, 1);
        }
        else if (colorForText.Equals("NormalColor"))
        {
            obj.GetComponent<EnemyShowText>().NormalColor();
            obj.GetComponent<EnemyShowText>().DamagePlayAnim(80, 1);
        }

        else if (colorForText.Equals("SkillDamage"))
        {
            // SkillDamage tints the counter yellow directly instead of calling a preset colour
            // method.
            obj.GetComponent<EnemyShowText>().DamageCounter.GetComponent<Text>().color = Color.yellow;
            obj.GetComponent<EnemyShowText>().DamagePlayAnim(100, 1);
        }
        else if (colorForText.Equals("PetDamage"))
        {
            obj.GetComponent<EnemyShowText>().NormalColor();
            obj.GetComponent<EnemyShowText>().DamagePlayAnim(65, 1);
        }
        else if (colorForText.Equals("ReturnDamage"))
        {
            obj.GetComponent<EnemyShowText>().NormalColor();
            obj.GetComponent<EnemyShowText>().DamagePlayAnim(50, 1);
        }
        else if (colorForText.Equals("RP"))
        {
            obj.GetComponent<EnemyShowText>().GreenColor();
            obj.GetComponent<EnemyShowText>().DamagePlayAnim(50, 1);
            obj.GetComponent<EnemyShowText>().DamageCounter.text = "+" + totDamage + " RP";
        }
        else if (colorForText.Equals("EXP"))
        {
            obj.GetComponent<EnemyShowText>().NormalColor();
            obj.GetComponent<EnemyShowText>().DamagePlayAnim(50, 1);
            obj.GetComponent<EnemyShowText>().DamageCounter.text = "+" + totDamage + " EXP";
        }
    }

	/// <summary>
	/// Offline or on the master client, adds the enemy's parent to the player's allEnemyInField
	/// list at once; other clients first wait in TurnOffMonster. Every enable also schedules the
	/// bar refill to 1.0.
	/// </summary>
	private void OnEnable()
	{
        if (PhotonNetwork.connected == true)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                PlayerControllerBoss.playerControllerBoss.allEnemyInField.Add(transform.parent.gameObject);
            }
            else
            {
                StartCoroutine(TurnOffMonster());
            }
        }
        else
        {
            PlayerControllerBoss.playerControllerBoss.allEnemyInField.Add(transform.parent.gameObject);
        }

        StartCoroutine(SliderHpOff(1.0f, 0.01f));
    }

	private IEnumerator TurnOffMonster()
	{
        // After 0.1 s, an enemy whose HP is already 0 or below is hidden and parked at y -100
        // instead of being registered.
        yield return new WaitForSeconds(0.1f);
        if (tempEnemyHp <= 0)
        {
            transform.parent.gameObject.SetActive(false);
            transform.parent.position = new Vector3(0, -100, 0);
            yield break;
        }

        PlayerControllerBoss.playerControllerBoss.allEnemyInField.Add(transform.parent.gameObject);
	}

	/// <summary>
	/// Freezes the boss animation and fades it in: alpha goes 1/30, 2/30 up to 30/30 in 30 steps of
	/// 0.1 s, about 3 s in all. Then the animation resumes and BossGenerator's cut-scene flag is
	/// cleared.
	/// </summary>
	private IEnumerator BossMonster_AppearEffect()
	{
		GetComponent<SkeletonAnimation>().timeScale = 0;

		for (float transparency = 1.0f; transparency < 31; transparency += 1)
		{
            GetComponent<SkeletonAnimation>().skeleton.SetColor(new Color(1, 1, 1, transparency / 30));
            yield return new WaitForSeconds(0.1f);
		}

		GetComponent<SkeletonAnimation>().timeScale = 1;
        BossGenerator.bossGenerator.IsCutScene = false;

        yield return null;
	}
}
