/*
 * Handles hits and deaths for enemies whose monster type is STAGE_BOSS. Alive works like the stage
 * version: it plays the hit sound, updates the HP bar fill, syncs it to other clients and starts
 * the battle-state coroutine. Die picks the dying sound by ForestMonsterType and updates the same
 * player-HP, skill and pet-skill streak counters as the base helpers. A non-Boss enemy then has
 * its bar emptied and its summons cleared, while a Boss only starts the dying animation. Both
 * paths end by disabling the collider, setting HP to -1 and clearing the player's battling flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyTakeDamage_StageBoss : EnemyTakeDamage
{
	public EnemyTakeDamage_StageBoss()
	{
	}

	public override void Run()
	{
		base.Run();
	}

	public override void Alive()
	{
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(this.m_pEnemyInfo.OriginalName + "Hit");
		if (this.m_pEnemyInfo.foregroundHp != null && GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed != "Charge")
		{
			// Shows the real HP fraction, for example 0.3 with 300 of 1000 left, rather than the
			// fill of the segmented bar in EnemyInfo_StageBoss.
			float fillAmoun = this.m_pEnemyInfo.tempEnemyHp / this.m_pEnemyInfo.origEnemyHp;
			this.m_pEnemyInfo.ChangeForegroundHp(fillAmoun, true);
			if (PhotonNetwork.connected)
			{
				this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[]
				{
					fillAmoun,
					true,
					this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().viewID
				});
			}
			this.m_pEnemyInfo.StartCoroutine(this.m_pEnemyInfo.SliderHpOff(fillAmoun, 2f));
		}
		this.m_pEnemyInfo.StartCoroutine(PlayerControlEvent.playerControlEvent.OnBattlingPlayer(false));
	}

	public override void Die()
	{
		this.m_pEnemyInfo.wasDead = true;
		// Boss-type enemies use a sound key prefixed with "StageBoss": OriginalName "Titan" gives
		// "StageBossTitanDying".
		if (this.m_pEnemyInfo.GetComponent<EnemyControlEvent>().ForestMonsterType != eMonsterType.Boss)
		{
			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(this.m_pEnemyInfo.OriginalName + "Dying");
		}
		else
		{
			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + this.m_pEnemyInfo.OriginalName + "Dying");
		}
		// This block and the two after it repeat the DiedUnder10HP, DiedUsedSkill and
		// DoPetRangeSkill rules in that order, so a change to those counters has to be made in
		// both places.
		if (Mathf.RoundToInt(GameInformation.CurHp / GameInformation.MaxHp * 100f) < 10)
		{
			GeneratorParent.forestGenerator.countMonsterDiedUnder10HPplayer++;
		}
		else
		{
			GeneratorParent.forestGenerator.countMonsterDiedUnder10HPplayer = 0;
		}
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
		// Only non-Boss enemies empty their HP bar here and on other clients.
		if (this.m_pEnemyInfo.GetComponent<EnemyControlEvent>().ForestMonsterType != eMonsterType.Boss)
		{
			this.m_pEnemyInfo.ChangeForegroundHp(0f, true);
			// For an enemy named "Hell hound", each summon gets the "Dying" animation name and is
			// deactivated. Summons whose name contains "und" are then removed from the list.
			if (this.m_pEnemyInfo.name.Equals("Hell hound"))
			{
				if (GeneratorParent.forestGenerator.Summon != null)
				{
					using (List<GameObject>.Enumerator enumerator = GeneratorParent.forestGenerator.Summon.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							GameObject summon = enumerator.Current;
							// Expects the EnemyControlEvent_StageBoss on the first child of each
							// summon.
							summon.transform.GetChild(0).GetComponent<EnemyControlEvent_StageBoss>().enemy.AnimationName = "Dying";
							summon.gameObject.SetActive(false);
						}
					}
				}
				GeneratorParent.forestGenerator.Summon.RemoveAll((GameObject x) => x.name.Contains("und"));
			}
			if (PhotonNetwork.connected)
			{
				this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[]
				{
					0f,
					true,
					this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().viewID
				});
			}
			this.m_pEnemyInfo.GetComponent<EnemyControlEvent_StageBoss>().EnemyDyingAnim();
		}
		else
		{
			this.m_pEnemyInfo.GetComponent<EnemyControlEvent_StageBoss>().EnemyDyingAnim();
		}
		// Both branches end here. HP is set to -1 so it stays below zero, and the player leaves
		// battle.
		this.m_pEnemyInfo.gameObject.GetComponent<CapsuleCollider>().enabled = false;
		this.m_pEnemyInfo.tempEnemyHp = -1f;
		PlayerController.playerController.isBattling = false;
	}
}
