/*
 * Applies one hit of damage to an enemy and routes it to alive or death handling, along with kill
 * statistics kept on GeneratorParent.forestGenerator. A caller gets a subclass from
 * GetEnemyTakeDamage by the enemy's monster type, then calls Init and then Run. Run lowers the HP,
 * adds the hit to the pending damage, sends the new HP to other Photon clients and calls Die or
 * Alive, which subclasses override. The death helpers keep streak counters for kills at low player
 * HP, skill kills and pet skill kills.
 */
using System;
using UnityEngine;

public class EnemyTakeDamage
{
	protected EnemyInfo m_pEnemyInfo;

	protected int PlayerDamage;

	/// <summary>
	/// The death helpers count a skill kill only for type 2 and a pet skill kill only for type 4.
	/// PetSlot 0 to 3 picks the pet counter, and any other value counts nothing.
	/// </summary>
	protected int DamageType;

	protected int PetSlot;

	public EnemyTakeDamage()
	{
	}

	/// <summary>
	/// Must be called before Run, because the objects from GetEnemyTakeDamage hold no enemy until
	/// then.
	/// </summary>
	public void Init(EnemyInfo _pEnemyInfo, int _PlayerDamage, int _DamageType, int _PetSlot)
	{
		this.m_pEnemyInfo = _pEnemyInfo;
		this.PlayerDamage = _PlayerDamage;
		this.DamageType = _DamageType;
		this.PetSlot = _PetSlot;
	}

	public virtual void Run()
	{
		// damage is the pending amount that EnemyInfo_StageBoss.LerpHp drains from the boss bar,
		// while tempEnemyHp is the real HP that decides between Die and Alive.
		this.m_pEnemyInfo.damage += (float)this.PlayerDamage;
		this.m_pEnemyInfo.tempEnemyHp -= (float)this.PlayerDamage;
		// Sent OthersBuffered so that clients joining later are also sent it. HP of zero or less
		// then calls Die, otherwise Alive.
		this.RunPhoton_TempEnemyHp();
		((this.m_pEnemyInfo.tempEnemyHp <= 0f) ? new Action(this.Die) : new Action(this.Alive))();
	}

	public virtual void Alive()
	{
	}

	public virtual void Die()
	{
	}

	public void RunPhoton_TempEnemyHp()
	{
		if (PhotonNetwork.connected)
		{
			this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().RPC("TempEnemyHp", PhotonTargets.OthersBuffered, new object[]
			{
				this.m_pEnemyInfo.tempEnemyHp,
				this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().viewID
			});
		}
	}

	public void ChangeForegroundHp()
	{
		// Empties the HP bar here and on other clients. Unlike the HP update, this RPC is not
		// buffered.
		this.m_pEnemyInfo.ChangeForegroundHp(0f, true);
		if (PhotonNetwork.connected)
		{
			this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[]
			{
				0f,
				true,
				this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().viewID
			});
		}
	}

	public void DoPetRangeSkill()
	{
		// Counts the kill for its pet slot. Once a slot's count reaches 5, passPetSkillKill takes
		// it if it is larger, so passPetSkillKill holds the best slot count of at least 5.
		if (GeneratorParent.forestGenerator.isPetDoingSkill && this.DamageType == 4)
		{
			if (this.PetSlot == 0)
			{
				GeneratorParent.forestGenerator.pet1Skillkill++;
				if (GeneratorParent.forestGenerator.pet1Skillkill >= 5)
				{
					if (GeneratorParent.forestGenerator.pet1Skillkill > GeneratorParent.forestGenerator.passPetSkillKill)
					{
						GeneratorParent.forestGenerator.passPetSkillKill = GeneratorParent.forestGenerator.pet1Skillkill;
					}
				}
			}
			else if (this.PetSlot == 1)
			{
				GeneratorParent.forestGenerator.pet2Skillkill++;
				if (GeneratorParent.forestGenerator.pet2Skillkill >= 5)
				{
					if (GeneratorParent.forestGenerator.pet2Skillkill > GeneratorParent.forestGenerator.passPetSkillKill)
					{
						GeneratorParent.forestGenerator.passPetSkillKill = GeneratorParent.forestGenerator.pet2Skillkill;
					}
				}
			}
			else if (this.PetSlot == 2)
			{
				GeneratorParent.forestGenerator.pet3Skillkill++;
				if (GeneratorParent.forestGenerator.pet3Skillkill >= 5)
				{
					if (GeneratorParent.forestGenerator.pet3Skillkill > GeneratorParent.forestGenerator.passPetSkillKill)
					{
						GeneratorParent.forestGenerator.passPetSkillKill = GeneratorParent.forestGenerator.pet3Skillkill;
					}
				}
			}
			else if (this.PetSlot == 3)
			{
				GeneratorParent.forestGenerator.pet4Skillkill++;
				if (GeneratorParent.forestGenerator.pet4Skillkill >= 5)
				{
					if (GeneratorParent.forestGenerator.pet4Skillkill > GeneratorParent.forestGenerator.passPetSkillKill)
					{
						GeneratorParent.forestGenerator.passPetSkillKill = GeneratorParent.forestGenerator.pet4Skillkill;
					}
				}
			}
		}
	}

	public void DiedUnder10HP()
	{
		// Counts consecutive kills while the player's HP is under 10% after rounding, and any kill
		// at higher HP resets the streak. A ratio of 0.094 gives 9 and counts, while 0.096 rounds
		// to 10 and resets.
		if (Mathf.RoundToInt(GameInformation.CurHp / GameInformation.MaxHp * 100f) < 10)
		{
			GeneratorParent.forestGenerator.countMonsterDiedUnder10HPplayer++;
		}
		else
		{
			GeneratorParent.forestGenerator.countMonsterDiedUnder10HPplayer = 0;
		}
	}

	public void DiedUsedSkill()
	{
		// Keeps a streak of kills by skill damage, copied to passMonsDiedwithSkills from 5 onward.
		// currentSkill picks the per-skill counter, and an unlisted name counts only in the
		// streak. Any other kill resets the streak.
		if (GeneratorParent.forestGenerator.isDoSkillorNot && this.DamageType == 2)
		{
			GeneratorParent.forestGenerator.monsDiedUsedSkill++;
			if (GeneratorParent.forestGenerator.monsDiedUsedSkill >= 5)
			{
				GeneratorParent.forestGenerator.passMonsDiedwithSkills = GeneratorParent.forestGenerator.monsDiedUsedSkill;
			}
			if (GeneratorParent.forestGenerator.currentSkill == "Bash")
			{
				GeneratorParent.forestGenerator.bashKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Sword Impact")
			{
				GeneratorParent.forestGenerator.sword_impactKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Raging Force")
			{
				GeneratorParent.forestGenerator.raging_forceKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Charge")
			{
				GeneratorParent.forestGenerator.chargeKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Unlimited Blades")
			{
				GeneratorParent.forestGenerator.unlimited_bladesKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Sword Cannon")
			{
				GeneratorParent.forestGenerator.sword_cannonKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Tornado Slash")
			{
				GeneratorParent.forestGenerator.tornado_slashKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Blade Rain")
			{
				GeneratorParent.forestGenerator.blade_rainKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Fatal Slash")
			{
				GeneratorParent.forestGenerator.fatal_slashKillCount++;
			}
			else if (GeneratorParent.forestGenerator.currentSkill == "Madness")
			{
				GeneratorParent.forestGenerator.madnessKillCount++;
			}
		}
		else
		{
			GeneratorParent.forestGenerator.monsDiedUsedSkill = 0;
		}
	}

	public void DiedUsedKill()
	{
		this.DiedUnder10HP();
		this.DiedUsedSkill();
		this.DoPetRangeSkill();
	}

	public static EnemyTakeDamage GetEnemyTakeDamage(EnemyInfo _pEnemyInfo)
	{
		// NORMAL gets the stage handler and STAGE_BOSS the boss handler. Any other type throws.
		EnemyControlEvent.EMonsterType monsterType = _pEnemyInfo.GetComponent<EnemyControlEvent>().m_eMonsterType;
		switch (monsterType)
		{
		case EnemyControlEvent.EMonsterType.NORMAL:
			return new EnemyTakeDamage_Stage();
		case EnemyControlEvent.EMonsterType.STAGE_BOSS:
			return new EnemyTakeDamage_StageBoss();
		}
		throw new Exception("EnemyControlEvent : m_eMonsterType is ???");
	}
}
