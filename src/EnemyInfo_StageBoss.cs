/*
 * Sets a stage boss's stats from the GameInformation tables and drives its health bar of five
 * images. Init turns the object name into a display name, finds that name's position in
 * GameInformation.MonsterName and copies level, HP, attack, defence, crit, speed and reward values
 * from the same position in the parallel tables. Each Run then calls LerpHp, which drains the
 * pending damage left by EnemyTakeDamage.Run into the current bar segment and moves to the next
 * image in BossHPList when a segment empties. InitSoundDelay sets per-boss sound delays. An object
 * named "hound" skips both Init and the bar update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class EnemyInfo_StageBoss : EnemyInfo_Base
{
	/// <summary>
	/// Maps a boss name to a case in InitSoundDelay's switch. It is static, so all instances share
	/// one table, built on the first call with a non-null name.
	/// </summary>
	private static Dictionary<string, int> bossSoundIndex;

	public EnemyInfo_StageBoss(EnemyInfo _pEnemyInfo) : base(_pEnemyInfo)
	{
	}

	public override void Init()
	{
		// Objects named "hound" keep whatever stats they already have.
		if (!this.m_pEnemyInfo.gameObject.name.Equals("hound"))
		{
			this.m_pEnemyInfo.OriginalName = this.m_pEnemyInfo.name;
			// Puts a space between a lowercase letter (or '?') and the capital after it, dropping
			// one underscore or space between them: "KingFlamberg" and "King_Flamberg" both become
			// "King Flamberg".
			this.m_pEnemyInfo.outputName = Regex.Replace(this.m_pEnemyInfo.name, "([a-z?])[_ ]?([A-Z])", "$1 $2").TrimStart(new char[]
			{
				' '
			});
			// Every table below is read at outputName's position in MonsterName, so all of them
			// must stay in the same order as MonsterName.
			this.m_pEnemyInfo.EnemyLevel = GameInformation.Monster_Level[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.tempHP = GameInformation.Monster_HP[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.origEnemyHp = this.m_pEnemyInfo.tempHP;
			this.m_pEnemyInfo.tempEnemyHp = this.m_pEnemyInfo.origEnemyHp;
			this.m_pEnemyInfo.prevHP = this.m_pEnemyInfo.origEnemyHp;
			// The bar is split into five segments of a fifth of the HP each, and tempBossHp holds
			// what is left of the current one. With 1000 HP, each segment is 200.
			this.m_pEnemyInfo.tempBossHp = this.m_pEnemyInfo.origEnemyHp * 0.2f;
			this.m_pEnemyInfo.tempBaseEnemyAttack = GameInformation.Monster_AttackMin[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.tempMaxEnemyAttack = GameInformation.Monster_AttackMax[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.tempEnemyDEF = GameInformation.Monster_DEF[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.tempCritRate = GameInformation.Monster_CritRate[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.tempCritDamage = GameInformation.Monster_CritDamage[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.GetComponent<EnemyControlEvent>().enemyMoveSpeed = GameInformation.Monster_MovementSpeed[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale = GameInformation.Monster_MovementSpeedTimescale[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale = GameInformation.Monster_AttackSpeedTimescale[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.m_nSiegeType = GameInformation.MonsterOfficialLastWave[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.EventPoints = GameInformation.MonsterEventPoints[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
			this.m_pEnemyInfo.ExperienceBonus = GameInformation.MonsterExperienceBonus[GameInformation.MonsterName.IndexOf(this.m_pEnemyInfo.outputName)];
		}
	}

	public override void Run()
	{
		if (!this.m_pEnemyInfo.gameObject.name.Equals("hound"))
		{
			this.LerpHp();
		}
	}

	/// <summary>
	/// Lowers the bar step by step toward the damage already dealt, and sets the current image's
	/// fill to the share of its segment that is left.
	/// </summary>
	private void LerpHp()
	{
		// A segment is used up: refill the counter by a full segment, hide the spent image and
		// move to the next one.
		if (this.m_pEnemyInfo.tempBossHp <= 0f)
		{
			// Image 4 is the last one. When it empties, the bar is cleared and pending damage is
			// dropped. tempBossHp stays negative, so later calls come back here and return.
			if (this.m_pEnemyInfo.ImageCount == 4)
			{
				this.m_pEnemyInfo.BossHPList[this.m_pEnemyInfo.ImageCount].fillAmount = 0f;
				this.m_pEnemyInfo.BossHPList[this.m_pEnemyInfo.ImageCount].gameObject.SetActive(false);
				this.m_pEnemyInfo.damage = 0f;
				this.m_pEnemyInfo.tempBossHp = -1f;
				return;
			}
			// Adding a segment instead of setting it keeps any overshoot: with a 200 segment, -2
			// becomes 198.
			this.m_pEnemyInfo.tempBossHp += this.m_pEnemyInfo.origEnemyHp * 0.2f;
			this.m_pEnemyInfo.BossHPList[this.m_pEnemyInfo.ImageCount].gameObject.SetActive(false);
			this.m_pEnemyInfo.ImageCount++;
		}
		if (this.m_pEnemyInfo.damage > 0f)
		{
			// A large backlog drains 40% of a segment per call and a small one drains 0.2% of
			// total HP. With 1000 HP, a damage of 250 drops by 80 per call and a damage of 150
			// drops by 2.
			if (this.m_pEnemyInfo.damage >= this.m_pEnemyInfo.origEnemyHp * 0.2f)
			{
				this.m_pEnemyInfo.damage -= this.m_pEnemyInfo.origEnemyHp * 0.2f * 0.4f;
				this.m_pEnemyInfo.tempBossHp -= this.m_pEnemyInfo.origEnemyHp * 0.2f * 0.4f;
			}
			else
			{
				this.m_pEnemyInfo.damage -= this.m_pEnemyInfo.origEnemyHp * 0.01f * 0.2f;
				this.m_pEnemyInfo.tempBossHp -= this.m_pEnemyInfo.origEnemyHp * 0.01f * 0.2f;
			}
			this.m_pEnemyInfo.BossHPList[this.m_pEnemyInfo.ImageCount].fillAmount = this.m_pEnemyInfo.tempBossHp / (this.m_pEnemyInfo.origEnemyHp * 0.2f);
		}
	}

	/// <summary>
	/// A null or unlisted name leaves every delay unchanged. Each case sets only some delay fields,
	/// and the others keep their earlier values.
	/// </summary>
	public override void InitSoundDelay(string BossName)
	{
		if (BossName != null)
		{
			if (EnemyInfo_StageBoss.bossSoundIndex == null)
			{
				EnemyInfo_StageBoss.bossSoundIndex = new Dictionary<string, int>(9)
				{
					{
						"Tren",
						0
					},
					{
						"Desto",
						1
					},
					{
						"Hell hound",
						2
					},
					{
						"Kutum",
						3
					},
					{
						"Salvathor",
						4
					},
					{
						"popoco",
						5
					},
					{
						"Titan",
						6
					},
					{
						"Reaper",
						7
					},
					{
						"King Flamberg",
						8
					}
				};
			}
			int soundIndex;
			if (EnemyInfo_StageBoss.bossSoundIndex.TryGetValue(BossName, out soundIndex))
			{
				switch (soundIndex)
				{
				case 0:
					this.m_pEnemyInfo.Sound_Attack1Delay = 1f;
					this.m_pEnemyInfo.Sound_Attack2Delay = 1.2f;
					break;
				case 1:
					this.m_pEnemyInfo.Sound_Attack1Delay = 0.8f;
					this.m_pEnemyInfo.Sound_Attack2Delay = 1f;
					this.m_pEnemyInfo.Sound_Skill1Delay = 0.7f;
					this.m_pEnemyInfo.Sound_Skill2Delay = 1f;
					break;
				case 2:
					this.m_pEnemyInfo.Sound_Attack1Delay = 0f;
					this.m_pEnemyInfo.Sound_Skill1Delay = 0f;
					this.m_pEnemyInfo.Sound_Skill2Delay = 0.5f;
					break;
				case 3:
					this.m_pEnemyInfo.Sound_Attack1Delay = 0f;
					this.m_pEnemyInfo.Sound_Skill1Delay = 0.8f;
					break;
				case 4:
					this.m_pEnemyInfo.Sound_Attack1Delay = 1.5f;
					this.m_pEnemyInfo.Sound_Skill1Delay = 3f;
					break;
				case 5:
					this.m_pEnemyInfo.Sound_Attack1Delay = 1f;
					this.m_pEnemyInfo.Sound_Skill1Delay = 1.2f;
					break;
				case 6:
					this.m_pEnemyInfo.Sound_Attack1Delay = 0.8f;
					this.m_pEnemyInfo.Sound_Attack2Delay = 0.9f;
					this.m_pEnemyInfo.Sound_Attack3Delay = 1.2f;
					break;
				case 7:
					this.m_pEnemyInfo.Sound_Attack1Delay = 0.8f;
					this.m_pEnemyInfo.Sound_Attack2Delay = 0.8f;
					this.m_pEnemyInfo.Sound_Skill1Delay = 0f;
					break;
				case 8:
					this.m_pEnemyInfo.Sound_Attack1Delay = 1f;
					this.m_pEnemyInfo.Sound_Skill1Delay = 2.5f;
					this.m_pEnemyInfo.Sound_Skill2Delay = 0.8f;
					this.m_pEnemyInfo.Sound_Skill3Delay = 1.5f;
					break;
				}
			}
		}
	}
}
