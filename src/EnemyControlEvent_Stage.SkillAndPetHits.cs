/*
 * Resolves what happens when this stage enemy is struck by a player skill or by a pet attack:
 * facing, hit effects, bounce, hit animation, combo and MP bookkeeping, and damage. For player
 * skills, RunOnTriggerEnterSkill runs a fixed chain of helpers after an exit check, and the order
 * matters because the coroutine stop comes before the steps that start bounce and hit animations.
 * Pet hits are split into separate helpers for the exit check, finding the attacking Pet_Info,
 * accuracy, critical roll, bullet destruction, dodge, damage gating, bounce-ignore tracking and
 * hit effects; their caller sequences them. They share the fields isPetWillDamage,
 * petUseSkillIgnoreBounce and distanceToPlayer. Every visible effect run locally is repeated on
 * other clients through an RPC on the parent's PhotonView while connected.
 */
using Spine.Unity;
using UnityEngine;

public partial class EnemyControlEvent_Stage : EnemyControlEvent_Base
{
	// OnTriggerEnter 技能
	public void RunOnTriggerEnterSkill_MultiPlayer(Collider col)
	{
		// 面向不同的角色
		var multiPlayerInfo = col.GetComponent<MultiPlayerInfo>();
		// Effect placement needs the hitting player, so it is skipped when the collider's
		// MultiPlayerInfo has no player.
		if (multiPlayerInfo.player != null)
		{
			// The bool passed on is true when the enemy stands to the right of the player's parent
			// and false otherwise, so the effect can be oriented to match.
			if (transform.position.x > multiPlayerInfo.player.transform.parent.position.x)
			// 特效在野怪面向的角色身上
			{
				InstantiateSkillHitEffect(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, true, multiPlayerInfo.player.transform.parent.gameObject);

				// 聯機
				if (PhotonNetwork.connected)
				{
					// The RPC sends PhotonView ids instead of GameObjects, because Photon RPC
					// parameters must be serializable; the receiving client finds the player and
					// the enemy by those ids.
					transform.parent.GetComponent<PhotonView>().RPC("InstantiateSkillHitEffect", PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, true, multiPlayerInfo.player.transform.parent.GetComponent<PhotonView>().viewID, transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
			else
			{
				InstantiateSkillHitEffect(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, false, PlayerController.playerController.transform.parent.gameObject);
				// 聯機
				if (PhotonNetwork.connected)
				{
					transform.parent.GetComponent<PhotonView>().RPC("InstantiateSkillHitEffect", PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, false, multiPlayerInfo.player.transform.parent.GetComponent<PhotonView>().viewID, transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
		}

		// 不會被斷招的情況
		// 浮空招式 + 石化轉中間 + 拗不拗
		// 假如 怪物 被 浮空中間石化招式 打到
		if (!string.IsNullOrEmpty(enemy.AnimationName) && enemy.AnimationName.Equals("Hit3"))
		{
			// Together with the Hit3 check above, this returns early and skips facing, bounce,
			// damage-side animation and the hit anim when the enemy plays Hit3, both it and its
			// parent are at or below local y 0, track 0 is under 2.4 s in, and the skill is not
			// the single exempt name. For example, TrackTime 1.0 with any other skill returns
			// here, while 2.5 falls through.
			if (transform.parent.localPosition.y <= 0)
			{
				if (transform.localPosition.y <= 0)
				{
					if (enemy.state.GetCurrent(0).TrackTime < 2.4f)
					{
						if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed != "Raging Force")
						{
							return;
						}
					}
				}
			}
		}

		// 野怪面向玩家
		if (multiPlayerInfo.player != null)
		{
			// The enemy turns only when its parent is left of the player and its x scale is still
			// positive: the scale x is made negative and the skeleton's FlipX is toggled in the
			// same step, so both stay in sync. If the scale is already negative, nothing changes.
			if (transform.parent.position.x < multiPlayerInfo.player.transform.position.x)
			{
				if (transform.parent.localScale.x > 0)
				{
					transform.parent.localScale = new Vector3(Mathf.Abs(transform.parent.localScale.x) * -1, 
						transform.parent.localScale.y, transform.parent.localScale.z);
					if (enemy.skeleton.FlipX)
					{
						enemy.skeleton.FlipX = false;
					}
					else
					{
						enemy.skeleton.FlipX = true;
					}
				}
			}
		}

		// 反彈乘算
		if (isCanBounce)
		{
			// Bounce arguments depend on the enemy: with isCanBounce and a world y below -1.9 the
			// last two flags are true,true; above that, true,false; without isCanBounce,
			// false,false.
			if (transform.position.y < -1.9f)
			{
				SkillBounceAttack(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, true, true, col.GetComponent<MultiPlayerInfo>().player);
				// 聯機
				if (PhotonNetwork.connected)
				{
					// The RPC also carries the parent's localScale, which has just been flipped
					// above, so receivers apply the same facing.
					transform.parent.GetComponent<PhotonView>().RPC("SkillBounceAttack", PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, true, true, transform.parent.localScale, col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().viewID, transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
			else
			{
				SkillBounceAttack(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, true, false, col.GetComponent<MultiPlayerInfo>().player);
				// 聯機
				if (PhotonNetwork.connected)
				{
					transform.parent.GetComponent<PhotonView>().RPC("SkillBounceAttack", PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, true, false, transform.parent.localScale, col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().viewID, transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
		}
		else
		{
			SkillBounceAttack(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, false, false, col.GetComponent<MultiPlayerInfo>().player);
			// 聯機
			if (PhotonNetwork.connected)
			{
				transform.parent.GetComponent<PhotonView>().RPC("SkillBounceAttack", PhotonTargets.Others, GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed, col.name, false, false, transform.parent.localScale, col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().viewID, transform.parent.GetComponent<PhotonView>().viewID);
			}
		}

		// 隨機抓取角色動畫
		int randomChooseCharacter = Random.Range(0, 2);
		// 隨機抓取角色被打到的部位
		int randomAnimNum = Random.Range(0, 5);
		// Both random values are drawn once here and sent in the RPC, so every client plays the
		// same side (0 or 1) and body part (0 to 4); integer Random.Range never returns its
		// maximum. The local call passes an empty last argument, while the RPC passes the current
		// combo count.
		EnemyHitAnim("Player", "skill", col.transform.position.x, col.name, randomChooseCharacter, randomAnimNum, "");
		// 多人連線
		if (PhotonNetwork.connected)
		{
			transform.parent.GetComponent<PhotonView>().RPC("EnemyHitAnim", PhotonTargets.Others, "Player", "skill", col.transform.position.x, col.name, randomChooseCharacter, randomAnimNum, PlayerController.playerController.playerAttackCombo.ToString(), transform.parent.GetComponent<PhotonView>().viewID);
		}
	}

	public void RunOnTriggerEnterSkill_Stop()
	{
		// Set by the same four conditions as the early return in
		// RunOnTriggerEnterSkill_MultiPlayer, but here the animation is read straight from the
		// SkeletonAnimation component.
		bool isUnbreakable = false;
		// 敵人暫停
		// 浮空招式 + 石化轉中間 + 拗不拗
		// 假如 技能打到怪物 而且 怪物 被 浮空中間石化招式 打到
		if (!string.IsNullOrEmpty(GetComponent<SkeletonAnimation>().AnimationName) && GetComponent<SkeletonAnimation>().AnimationName.Equals("Hit3"))
		{
			if (transform.parent.localPosition.y <= 0)
			{
				if (transform.localPosition.y <= 0)
				{
					if (GetComponent<SkeletonAnimation>().state.GetCurrent(0).TrackTime < 2.4f)
					{
						// 主角遠距攻擊技能是「火焰衝擊」不受影響
						if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed != "Raging Force")
						{
							isUnbreakable = true;
						}
					}
				}
			}
		}

		// 全部停止
		if (!isUnbreakable)
		{
			// StopAllCoroutines cancels every coroutine on this component; it is skipped during
			// the protected Hit3 window so that sequence keeps running.
			StopAllCoroutines();
		}

		// 凍結暫停解除
		if (isFreezeFragment)
		{
			// Freeze and stun are ended whether or not coroutines were stopped.
			freezeDuration = 0.0f;
		}
		// 石化暫停解除
		if (isStunFragment)
		{
			stunDuration = 0.0f;
		}
	}

	public void RunOnTriggerEnterSkill_ForestGenerator()
	{
		// 如果技能有命中
		GeneratorParent.forestGenerator.AttackComboTimer = 1.5f;
		// Each landed skill resets the combo timer to 1.5 s and adds one hit; the totals and MP
		// refresh below run after the increment.
		GeneratorParent.forestGenerator.AttackCombo += 1;
		// 總計算
		GeneratorParent.forestGenerator.TotalAttackCombo();
		// mp回復
		GeneratorParent.forestGenerator.MpSliderChange();

		// 停止chant技能extra timer
		GeneratorParent.forestGenerator.doesUseSkill = true;
	}

	public void RunOnTriggerEnterSkill_Damage()
	{
		// Integer Random.Range excludes its upper bound, so AttackMax itself is never rolled.
		int totalAttackMax = Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
		int totalDamage = GameFormulas.Instance.PlayerTotalDamage(totalAttackMax, m_pEnemyInfo.tempEnemyDEF, GameInformation.PlayerLevel, m_pEnemyInfo.EnemyLevel, false);
		// The bonuses below are added to this value: with skillDamage 100, SkillDamageBonus 0.2
		// and a pet bonus of 0.05, the result is 100 + 20 + 5 = 125. The first bonus is truncated
		// and the second is rounded.
		int skillDamage = GameFormulas.Instance.SkillDamage(totalDamage, controllerScreen.SkillMultiplierUsed);
		// 加算招式增傷
		skillDamage += (int)(skillDamage * GameInformation.SkillDamageBonus) + Mathf.RoundToInt(GameInformation.PetAdditionalSkillBonusDamageToPlayer * skillDamage);

		// 如果傷害0
		if (skillDamage <= 1)
		{
			// Any result of 1 or less becomes 1, so a landed skill always shows and deals at least
			// 1 damage.
			skillDamage = 1;
		}

		// The damage text is queued before the damage is applied to the enemy info.
		MonsterTextDelay(skillDamage, true, false, false);

		m_pEnemyInfo.EnemyTakeDamage(skillDamage, 2, 0);
	}

	/// <summary>
	/// Entry point for a player skill hit. Stop runs before MultiPlayer, so anything the bounce and
	/// hit-animation calls start is not cancelled by StopAllCoroutines, and Damage runs last, after
	/// the combo update.
	/// </summary>
	public void RunOnTriggerEnterSkill(Collider col)
	{
		// 離開條件
		if (RunOnTriggerEnterSkill_IsExit(col))
		{
			return;
		}

		// Cleared on every hit that passes the exit check.
		isSkillWillDamage = false;

		RunOnTriggerEnterSkill_Tutorial();
		RunOnTriggerEnterSkill_RandomDistanceDone();
		RunOnTriggerEnterSkill_Stop();
		RunOnTriggerEnterSkill_MultiPlayer(col);
		RunOnTriggerEnterSkill_ForestGenerator();
		RunOnTriggerEnterSkill_Damage();
	}


	/// <summary>
	/// Any true result means this pet hit is ignored. The checks run in order: enemy HP at zero,
	/// damage not armed, the ownership check, then the Hit3 guard.
	/// </summary>
	public bool RunOnTriggerEnterDamagePet_IsExit(Collider col)
	{
		// 怪物死亡
		if (PhotonIsZeroEnemyHP())
		{
			return true;
		}

		if (!isPetWillDamage)
		{
			return true;
		}

		// 不是我的寵物
		if (RunOnTriggerEnterDamagePet_IsMinePet(col))
		{
			return true;
		}

		// 防重複傷害 浮空招式不會被杜莉亞的浮空攻擊打到
		if (RunOnTriggerEnterDamagePet_PetWillDamageHit3())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Bullet colliders carry EnemyBulletDamage, and their bullet's PetDamage links to the
	/// companion; any other collider holds PetDamage itself. Both paths end at the companion's
	/// Pet_Info.
	/// </summary>
	public Pet_Info RunOnTriggerEnterDamagePet_InitAttackPet(Collider col)
	{
		Pet_Info AttackPet = null;
		if (col.GetComponent<EnemyBulletDamage>() != null)
		{
			AttackPet = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>();
		}
		else
		{
			AttackPet = col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>();
		}
		return AttackPet;
	}

	public void RunOnTriggerEnterDamagePet_Accuracy(Collider col, Pet_Info AttackPet)
	{
		// 命中率 要在另外控制
		if (isPetWillDamage)
		{
			// Only non-skill pet hits roll for accuracy; skills always connect here.
			if (!col.name.Contains("Skill"))
			{
				int enemyLevel = m_pEnemyInfo.EnemyLevel;
				int levels = enemyLevel - GameInformation.PlayerLevel;

				// 如果等級為0或負
				if (levels <= 0)
				{
					// A level gap of zero or less counts as 1, so a lower-level enemy starts from
					// a 0.05 threshold.
					levels = 1;
				}

				// 等級差距
				float levelDifferences = (levels * 5) * 0.01f;
				// 機率總計算 + 寵物命中率
				float totalProbability = Random.Range(0.01f, 1f) + AttackPet.HitRate * 0.01f;

				// 怪物比玩家等級低 => 機率最低20% => 否則 機率最高80%
				if (enemyLevel < GameInformation.PlayerLevel)
				{
					// The miss threshold is 5% per level of gap, and the roll is 0.01 to 1 plus
					// HitRate/100. When the enemy is lower, the threshold is raised to at least
					// 0.2, which means such enemies always use 0.2. Otherwise it is capped at 0.8.
					// For example, enemy level 8 against player 5 gives 0.15; with HitRate 10 a
					// roll of 0.04 makes 0.14, which misses.
					if (levelDifferences < 0.2f)
					{
						levelDifferences = 0.2f;
					}
				}
				else
				{
					if (levelDifferences > 0.8f)
					{
						levelDifferences = 0.8f;
					}
				}
				if (levelDifferences >= totalProbability)
				{
					// 顯示傷害為0
					MonsterTextDelay(0, false, false, false);
					// On a miss, a damage text of 0 is shown.
					return;
				}
			}
		}
	}

	/// <summary>
	/// CriticalRate is on a 0 to 100 scale and is compared with a roll of 0.01 to 1. A rate of 25
	/// is critical about a quarter of the time, 100 always, and 0 never, since the roll is at least
	/// 0.01.
	/// </summary>
	public bool RunOnTriggerEnterDamagePet_Critical(Pet_Info AttackPet)
	{
		bool isCritical = false;
		// 確認暴擊機率
		float totalCriticalChance = Random.Range(0.01f, 1f);
		// 暴擊率成功 - 暴擊率(0-100)轉成0~1
		if ((AttackPet.CriticalRate / 100f) >= totalCriticalChance)
		{
			isCritical = true;
		}
		return isCritical;
	}

	public void RunOnTriggerEnterDamagePet_Destroy(Collider col)
	{
		if (col.GetComponent<EnemyBulletDamage>() != null)
		{
			// && binds tighter than ||, so the bullet is destroyed if any one holds: a non-direct
			// skill animation from a pet outside the two excluded names, a non-direct Attack1, or
			// a non-direct Attack2.
			if (col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer == false && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill")
				&& !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera")
				|| (col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer == false && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack1")
					|| (col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer == false && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack2"))))
			{
				col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName, false);
			}
		}
	}

	/// <summary>
	/// Non-skill hits roll a miss chance from the pet's star and the enemy level. Skill hits never
	/// dodge; instead they apply the companion's debuff to this enemy when it has one.
	/// </summary>
	public void RunOnTriggerEnterDamagePet_DodgeDamage(Collider col)
	{
		// 如果不是技能打到
		if (!col.name.Contains("Skill"))
		{
			// 如果是子彈
			if (col.GetComponent<EnemyBulletDamage>() != null)
			{
				if (GameFormulas.Instance.MissChanceDamagePetToMonster(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petStar, m_pEnemyInfo.EnemyLevel))
				{
					// 野怪閃躲動畫
					EnemyDodgeDamage();

					// 聯機
					if (PhotonNetwork.connected)
					{
						transform.parent.GetComponent<PhotonView>().RPC("DodgeDamage", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID);
					}

					// 防鎖死
					isPetWillDamage = true;
					return;
				}
			}
			else // 不是子彈
			{
				// 這邊跑MissChance
				if (GameFormulas.Instance.MissChanceDamagePetToMonster(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petStar, m_pEnemyInfo.EnemyLevel))
				{
					// 野怪閃躲動畫
					EnemyDodgeDamage();

					// 聯機
					if (PhotonNetwork.connected)
					{
						transform.parent.GetComponent<PhotonView>().RPC("DodgeDamage", PhotonTargets.Others, transform.parent.GetComponent<PhotonView>().viewID);
					}

					// 防鎖死
					isPetWillDamage = true;
					return;
				}
			}
		}
		else // 如果是技能
		{
			if (col.GetComponent<EnemyBulletDamage>() != null)
			{
				// 如果技能有debuff
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillDebuff)
				{
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckDebuff(gameObject);
				}
			}
			else // 不是子彈
			{
				// 如果技能有debuff
				if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillDebuff)
				{
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckDebuff(gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Support-buff pets, and skill hits from pets whose PetSubtractHpToEnemy is 0, re-arm
	/// isPetWillDamage and return. Every other hit leaves the flag unchanged.
	/// </summary>
	public void RunOnTriggerEnterDamagePet_PetDamage(Collider col)
	{
		if (col.GetComponent<EnemyBulletDamage>() != null)
		{
			if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petTypeName.Equals("SupportBuff"))
			{
				isPetWillDamage = true;
				return;
			}
			else if (col.name.Contains("Skill") && (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy == 0))
			{
				isPetWillDamage = true;
				return;
			}
		}
		else
		{
			if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petTypeName.Equals("SupportBuff"))
			{
				isPetWillDamage = true;
				return;
			}
			else if (col.name.Contains("Skill") && (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy == 0))
			{
				isPetWillDamage = true;
				return;
			}
		}
	}

	/// <summary>
	/// Keeps petUseSkillIgnoreBounce in step with pet skills: a willIgnoreBounce pet stores the
	/// bullet's GameObject (for bullets) or the companion. Another pet's skill clears it unless the
	/// stored object is the one named pet still in a Skill animation.
	/// </summary>
	public void RunOnTriggerEnterDamagePet_Skill(Collider col)
	{
		// 子彈
		if (col.GetComponent<EnemyBulletDamage>() != null)
		{
			// 寵物技能
			if (col.name.Contains("Skill"))
			{
				// 如果寵物技能 會忽略打到野怪的反彈
				if (col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().willIgnoreBounce)
				{
					petUseSkillIgnoreBounce = col.GetComponent<EnemyBulletDamage>().bullet.gameObject;
				}
				else if (petUseSkillIgnoreBounce != null)
				{
					// 名字不包含Agni 或 包含Agni而且不是技能動畫 可以覆蓋
					if (!petUseSkillIgnoreBounce.name.Contains("Agni") || (petUseSkillIgnoreBounce.name.Contains("Agni") && (!petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill"))))
					{
						petUseSkillIgnoreBounce = null;
					}
				}
			}
		}
		else
		{
			// 寵物技能
			if (col.name.Contains("Skill"))
			{
				// 如果寵物技能 會忽略打到野怪的反彈
				if (col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().willIgnoreBounce)
				{
					petUseSkillIgnoreBounce = col.GetComponent<PetDamage>().ParentCompanion;
				}
				else if (petUseSkillIgnoreBounce != null)
				{
					// 名字不包含Agni 或 包含Agni而且不是技能動畫 可以覆蓋
					if (!petUseSkillIgnoreBounce.name.Contains("Agni") || (petUseSkillIgnoreBounce.name.Contains("Agni") && (!petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill"))))
					{
						petUseSkillIgnoreBounce = null;
					}
				}
			}
		}
	}


	/// <summary>
	/// The hit-effect prefab name drops the last five characters of the collider name, which
	/// removes a trailing "Skill", and appends "HitEffect". Skills without such a prefab take the
	/// plain branch below.
	/// </summary>
	public void RunOnTriggerEnterDamagePet_PetHitEffect(Collider col)
	{
		// 如果是技能 + 有寵物的Prefab HitEffect
		if (col.name.Contains("Skill") && AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
				"https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
				GameInformation.animationPrefabBundleVersion,
				col.name.Substring(0, col.name.Length - 5) + "HitEffect") != null)
		{
			// 如果沒有連線 + 如果主機 => 主機跟玩家都要畫面震動
			if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient))
			{
				// Camera shake runs offline or on the master client only, and never restarts while
				// already playing.
				if (!CameraShake.cameraShake.cameraShakeAnim.isPlaying)
				{
					CameraShake.cameraShake.OrigPos("PetHitEffect");
				}
			}

			// Locally the effect is placed with null; other clients receive this enemy's viewID
			// instead.
			InstantiatePetHitEffect(col.name, col.transform.position.x, null);

			// 多人實時特效畫面
			if (PhotonNetwork.connected)
			{
				transform.parent.GetComponent<PhotonView>().RPC("InstantiatePetHitEffect", PhotonTargets.Others, col.name, col.transform.position.x, transform.parent.GetComponent<PhotonView>().viewID);
			}

			// The facing check uses the companion's position, not the collider's, so a bullet far
			// from its pet still turns the enemy toward the pet.
			float petPositionX = 0;
			// 子彈
			if (col.GetComponent<EnemyBulletDamage>() != null)
			{
				petPositionX = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.transform.position.x;
			}
			else
			{
				// 技能
				petPositionX = col.GetComponent<PetDamage>().ParentCompanion.transform.position.x;
			}

			if (transform.position.x < petPositionX)
			{
				if (transform.parent.localScale.x > 0)
				{
					transform.parent.localScale = new Vector3(Mathf.Abs(transform.parent.localScale.x) * -1,
						transform.parent.localScale.y, transform.parent.localScale.z);
					if (enemy.skeleton.FlipX)
					{
						enemy.skeleton.FlipX = false;
					}
					else
					{
						enemy.skeleton.FlipX = true;
					}
				}
			}

			// 反彈乘算
			if (petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null && (!petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") || petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("End"))))
			{
				// Bounce is skipped while a stored ignore-bounce object plays a Skill animation
				// that does not contain End. For example, "Skill" skips, "SkillEnd" proceeds, and
				// null proceeds.
				if (isCanBounce)
				{
					if (transform.position.y < -1.9f)
					{
						PetBounceAttack(col.name, true, true);
						// 聯機
						if (PhotonNetwork.connected)
						{
							transform.parent.GetComponent<PhotonView>().RPC("PetBounceAttack", PhotonTargets.Others, col.name, true, true, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
						}
					}
					else
					{
						PetBounceAttack(col.name, true, false);
						// 聯機
						if (PhotonNetwork.connected)
						{
							transform.parent.GetComponent<PhotonView>().RPC("PetBounceAttack", PhotonTargets.Others, col.name, true, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
						}
					}
				}
				else
				{
					PetBounceAttack(col.name, false, false);
					// 聯機
					if (PhotonNetwork.connected)
					{
						transform.parent.GetComponent<PhotonView>().RPC("PetBounceAttack", PhotonTargets.Others, col.name, false, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
					}
				}
			}

			// 隨機抓取角色動畫
			int randomChooseCharacter = Random.Range(0, 2);
			// 隨機抓取角色被打到的部位
			int randomAnimNum = Random.Range(0, 5);

			// The four named pets use the DamagePet hit animation; every other pet skill uses the
			// skill variant.
			if (col.name.Contains("Mia") || col.name.Contains("Agni") || col.name.Contains("Lucy") || col.name.Contains("Hillary"))
			{
				EnemyHitAnim("Pet", "DamagePet", col.transform.position.x, col.name, randomChooseCharacter, randomAnimNum, "");
				// 多人連線
				if (PhotonNetwork.connected)
				{
					transform.parent.GetComponent<PhotonView>().RPC("EnemyHitAnim", PhotonTargets.Others, "Pet", "DamagePet", col.transform.position.x, col.name, randomChooseCharacter, randomAnimNum, PlayerController.playerController.playerAttackCombo.ToString(), transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
			else
			{
				EnemyHitAnim("Pet", "skill", col.transform.position.x, col.name, randomChooseCharacter, randomAnimNum, "");
				// 多人連線
				if (PhotonNetwork.connected)
				{
					transform.parent.GetComponent<PhotonView>().RPC("EnemyHitAnim", PhotonTargets.Others, "Pet", "skill", col.transform.position.x, col.name, randomChooseCharacter, randomAnimNum, PlayerController.playerController.playerAttackCombo.ToString(), transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
		}
		else
		{
			// 反彈乘算
			if (petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null && (!petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") || petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation>().AnimationName.Contains("End"))))
			{
				// In this branch, turning toward the pet happens only when the bounce guard
				// passes.
				float petPositionX = 0;
				// 子彈
				if (col.GetComponent<EnemyBulletDamage>() != null)
				{
					petPositionX = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.transform.position.x;
				}
				else
				{
					// 技能
					petPositionX = col.GetComponent<PetDamage>().ParentCompanion.transform.position.x;
				}

				if (transform.position.x < petPositionX)
				{
					if (transform.parent.localScale.x > 0)
					{
						transform.parent.localScale = new Vector3(Mathf.Abs(transform.parent.localScale.x) * -1,
							transform.parent.localScale.y, transform.parent.localScale.z);
						if (enemy.skeleton.FlipX)
						{
							enemy.skeleton.FlipX = false;
						}
						else
						{
							enemy.skeleton.FlipX = true;
						}
					}
				}

				if (isCanBounce)
				{
					if (transform.position.y < -1.9f)
					{
						PetBounceAttack(col.name, true, true);
						// 聯機
						if (PhotonNetwork.connected)
						{
							transform.parent.GetComponent<PhotonView>().RPC("PetBounceAttack", PhotonTargets.Others, col.name, true, true, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
						}
					}
					else
					{
						PetBounceAttack(col.name, true, false);
						// 聯機
						if (PhotonNetwork.connected)
						{
							transform.parent.GetComponent<PhotonView>().RPC("PetBounceAttack", PhotonTargets.Others, col.name, true, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
						}
					}
				}
				else
				{
					PetBounceAttack(col.name, false, false);
					// 聯機
					if (PhotonNetwork.connected)
					{
						transform.parent.GetComponent<PhotonView>().RPC("PetBounceAttack", PhotonTargets.Others, col.name, false, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView>().viewID);
					}
				}
			}

			// 隨機  是否播放受擊動畫
			int randomChooseCharacter = Random.Range(0, 2);

			// Non-skill pet hits play a hit animation about half the time, and skill hits always
			// do; the side is then drawn again separately.
			if (randomChooseCharacter == 0 || (col.name.Contains("Skill")))
			{
				// 隨機  角色左右動畫
				int randomChooseSide = Random.Range(0, 2);
				// 隨機抓取角色被打到的部位
				int randomAnimNum = Random.Range(0, 5);

				EnemyHitAnim("Pet", "DamagePet", col.transform.position.x, col.name, randomChooseSide, randomAnimNum, "");

				// 多人連線
				if (PhotonNetwork.connected)
				{
					transform.parent.GetComponent<PhotonView>().RPC("EnemyHitAnim", PhotonTargets.Others, "Pet", "DamagePet", col.transform.position.x, col.name, randomChooseSide, randomAnimNum, PlayerController.playerController.playerAttackCombo.ToString(), transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
		}
	}

	public void RunOnTriggerEnterDamagePet_RandomDistanceDone()
	{
		// Frees this enemy's reserved attack distance in the shared list so another enemy can take
		// it, and resets the local claim. Nothing changes if the value is not listed.
		if (GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
		{
			GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
			distanceToPlayer = 0;
			isRandomDistanceDone = false;
		}
	}
}
