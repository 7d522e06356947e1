using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Pet_ControlEvent_Arena : MonoBehaviour
{
	/// <summary>
	/// Picks the living, visible enemy with the lowest HP from EnemyPool; returns null when none
	/// qualifies or the chosen one's first child is inactive.
	/// </summary>
	private GameObject FindEnemyForAssassin()
	{
		List<GameObject> enemyPool = this.EnemyPool;
		GameObject result = null;
		float num = float.PositiveInfinity;
		// EnemyCount starts at -1 so the first enemy maps to petItem index 0; it stops rising at
		// 3, so enemies past the fourth all reuse index 3.
		this.EnemyCount = -1;
		using (List<GameObject>.Enumerator enumerator = enemyPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject gameObject = enumerator.Current;
				// A null entry ends the whole search with null, even if a valid target was already
				// found earlier in the pool.
				if (gameObject == null)
				{
					return null;
				}
				if (this.EnemyCount < 3)
				{
					this.EnemyCount++;
				}
				bool flag = false;
				bool flag2 = false;
				Transform transform = null;
				// Player-type entries keep their renderer and components on child 0; pet-tagged
				// entries carry them on the root.
				if (gameObject.tag != "AIPet" && gameObject.tag != "Pet" && gameObject.tag != "EnemyPet")
				{
					transform = gameObject.transform.GetChild(0);
				}
				else
				{
					transform = gameObject.transform;
				}
				// An AI pet tests its own renderer's visibility, not the enemy's, so for AI pets
				// every enemy passes or fails together.
				if (this.IsAi)
				{
					flag2 = base.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				else
				{
					flag2 = transform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				// In the "Guild Wars2" scene only the Pet_Info HP counts; visibility is ignored
				// there.
				if (GameInformation.SceneName == "Guild Wars2")
				{
					if (transform.GetComponent<Pet_Info>().tempPetHp > 0f)
					{
						flag = true;
					}
				}
				else if (ArenaHandler.isUser == 0)
				{
					if (gameObject.tag != "AIPet" && gameObject.tag != "Pet" && gameObject.tag != "EnemyPet")
					{
						if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP > 0 && flag2)
					{
						flag = true;
					}
				}
				else if (ArenaHandler.isUser == 1)
				{
					if (!this.IsAi)
					{
						if (gameObject.tag != "AIPet")
						{
							if (transform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0f && flag2)
							{
								flag = true;
							}
						}
						else if (transform.GetComponent<Pet_Info>().tempPetHp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (gameObject.tag != "Pet")
					{
						if (transform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (transform.GetComponent<Pet_Info>().tempPetHp > 0f && flag2)
					{
						flag = true;
					}
				}
				if (gameObject.activeInHierarchy)
				{
					if (flag)
					{
						// Lowest-HP comparison repeats the liveness branches; in "Guild Wars2"
						// with isUser outside 0 and 1 a live enemy passes but never becomes
						// result.
						if (ArenaHandler.isUser == 0)
						{
							if (gameObject.tag != "AIPet" && gameObject.tag != "Pet" && gameObject.tag != "EnemyPet")
							{
								if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp < num)
								{
									result = gameObject;
									num = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp;
								}
							}
							else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP < num)
							{
								result = gameObject;
								num = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP;
							}
						}
						else if (ArenaHandler.isUser == 1)
						{
							if (!this.IsAi)
							{
								if (gameObject.tag != "AIPet")
								{
									if (transform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp < num)
									{
										result = gameObject;
										num = transform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp;
									}
								}
								else if (transform.GetComponent<Pet_Info>().tempPetHp < num)
								{
									result = gameObject;
									num = transform.GetComponent<Pet_Info>().tempPetHp;
								}
							}
							else if (gameObject.tag != "Pet")
							{
								if (transform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp < num)
								{
									result = gameObject;
									num = transform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp;
								}
							}
							else if (transform.GetComponent<Pet_Info>().tempPetHp < num)
							{
								result = gameObject;
								num = transform.GetComponent<Pet_Info>().tempPetHp;
							}
						}
					}
				}
			}
		}
		// The final check reads child 0 for every result, so pet-tagged entries also need at least
		// one child or this throws.
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Returns the target of the lowest-HP visible ally pet, unless the master is alive and a
	/// closest enemy exists, which then wins; falls back to the current targetEnemy.
	/// </summary>
	private GameObject FindEnemyForTanker()
	{
		GameObject result = null;
		float num = float.PositiveInfinity;
		List<GameObject> list2 = null;
		if (!this.IsAi)
		{
			list2 = ArenaGenerator.arenaGenerator.petArenaEquipped;
		}
		else
		{
			list2 = ArenaGenerator.arenaGenerator.AIpetArenaEquipped;
		}
		foreach (GameObject gameObject in list2)
		{
			// Skips itself so a tanker never copies its own target.
			if (gameObject != base.gameObject)
			{
				Transform transform = null;
				if (gameObject.tag != "AIPet" && gameObject.tag != "Pet" && gameObject.tag != "EnemyPet")
				{
					transform = gameObject.transform.GetChild(0);
				}
				else
				{
					transform = gameObject.transform;
				}
				// A missing Renderer counts as not visible instead of throwing.
				bool flag = (!(transform.GetComponent<Renderer>() == null)) ? transform.GetComponent<Renderer>().IsVisibleFrom(Camera.main) : false;
				Pet_Info component = gameObject.GetComponent<Pet_Info>();
				if (component.tempPetHp > 0f)
				{
					// Ally pets without a target are skipped, so num keeps the lower HP of those
					// that have one.
					if (flag && component.tempPetHp < num)
					{
						if (gameObject.GetComponent<Pet_ControlEvent_Arena>().targetEnemy != null)
						{
							result = gameObject.GetComponent<Pet_ControlEvent_Arena>().targetEnemy;
							num = component.tempPetHp;
						}
					}
				}
			}
		}
		float num2 = 0f;
		if (!this.IsAi)
		{
			num2 = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp;
		}
		else
		{
			num2 = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp;
		}
		// While the master lives, the nearest enemy overrides any ally's target, so the ally scan
		// above only matters once the master is down or no enemy qualifies.
		if (num2 > 0f)
		{
			GameObject gameObject2 = this.FindClosestEnemy();
			if (gameObject2 != null)
			{
				result = gameObject2;
			}
		}
		if (result == null && this.targetEnemy != null)
		{
			result = this.targetEnemy;
		}
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Picks the living, visible enemy nearest the master, then returns it only if at least one
	/// buff on this pet currently applies.
	/// </summary>
	private GameObject FindEnemyForSupport()
	{
		List<GameObject> enemyPool = this.EnemyPool;
		GameObject result = null;
		float num = float.PositiveInfinity;
		// Distance is measured from the parent of the master's SkeletonAnimation, not from this
		// pet.
		Vector3 position = this.MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position;
		this.EnemyCount = -1;
		using (List<GameObject>.Enumerator enumerator = enemyPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject gameObject = enumerator.Current;
				if (gameObject == null)
				{
					return null;
				}
				if (this.EnemyCount < 3)
				{
					this.EnemyCount++;
				}
				bool flag = false;
				bool flag2 = false;
				Transform transform = null;
				if (gameObject.tag != "AIPet" && gameObject.tag != "Pet" && gameObject.tag != "EnemyPet")
				{
					transform = gameObject.transform.GetChild(0);
				}
				else
				{
					transform = gameObject.transform;
				}
				if (this.IsAi)
				{
					flag2 = base.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				else
				{
					flag2 = transform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				if (GameInformation.SceneName == "Guild Wars2")
				{
					if (transform.GetComponent<Pet_Info>().tempPetHp > 0f)
					{
						flag = true;
					}
				}
				else if (ArenaHandler.isUser == 0)
				{
					if (gameObject.tag != "Pet" && gameObject.tag != "AIPet" && gameObject.tag != "EnemyPet")
					{
						if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP > 0 && flag2)
					{
						flag = true;
					}
				}
				else if (ArenaHandler.isUser == 1)
				{
					if (!this.IsAi)
					{
						if (gameObject.tag != "AIPet")
						{
							if (transform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0f && flag2)
							{
								flag = true;
							}
						}
						else if (transform.GetComponent<Pet_Info>().tempPetHp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (gameObject.tag != "Pet")
					{
						if (transform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (transform.GetComponent<Pet_Info>().tempPetHp > 0f && flag2)
					{
						flag = true;
					}
				}
				if (gameObject.activeInHierarchy)
				{
					if (flag)
					{
						Vector3 rhs = transform.position - position;
						float sqrMagnitude = rhs.sqrMagnitude;
						if (sqrMagnitude < num)
						{
							result = gameObject;
							num = sqrMagnitude;
						}
					}
				}
			}
		}
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			// num2 counts applicable buffs; its value beyond zero is never used.
			int num2 = 0;
			float num3 = 0f;
			float num4 = 0f;
			float num5 = 0f;
			float num6 = 0f;
			if (!this.IsAi)
			{
				num3 = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().PlayerData.MaxHp;
				num4 = GameInformation.CurHp;
				num5 = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().PlayerData.MaxMp;
				num6 = GameInformation.CurMp;
			}
			else
			{
				num3 = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.MaxHp;
				num4 = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp;
				num5 = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.MaxMp;
				num6 = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.Mp;
			}
			// The HP buff only counts once current HP has fallen to the threshold fraction; e.g.
			// required 0.5 with MaxHp 200 applies at HP 100 or less.
			if (this.PetAdditionalHpToPlayer != 0f && this.PetHpRequiredToPlayer * num3 >= num4)
			{
				num2++;
			}
			if (this.PetAdditionalHpRegenToPlayer != 0f && this.PetHpRegenRequiredToPlayer * num3 >= num4)
			{
				num2++;
			}
			if (this.PetAdditionalMpToPlayer != 0f && this.PetMpRequiredToPlayer * num5 >= num6)
			{
				num2++;
			}
			if (this.PetAdditionalMpRegenToPlayer != 0f && this.PetMpRegenRequiredToPlayer * num5 >= num6)
			{
				num2++;
			}
			// The remaining buffs count whenever they are non-zero, with no HP or MP condition, so
			// any of them keeps a target selected.
			if (this.PetAdditionalAttackDamageToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalAttackSpeedToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalCritDamageToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalCritRateToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalSkillBonusDamageToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalHitRateToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalDefToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalDodgeRateToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalArmorPointsToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalReturnDamageToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalPoisonToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalStunToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalFreezeToPlayer != 0f)
			{
				num2++;
			}
			if (this.PetAdditionalAbsorbDamageToPlayer != 0f)
			{
				num2++;
			}
			if (num2 > 0)
			{
				return result;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Picks the nearest living, visible enemy whose child 0 lies no farther right than this pet's
	/// x plus petAttack1Distance.
	/// </summary>
	private GameObject FindEnemyForArcherMage()
	{
		List<GameObject> enemyPool = this.EnemyPool;
		GameObject result = null;
		float num = float.PositiveInfinity;
		// Unlike the support search, distance is measured from this pet, not the master.
		Vector3 position = base.transform.position;
		this.EnemyCount = -1;
		using (List<GameObject>.Enumerator enumerator = enemyPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject gameObject = enumerator.Current;
				if (gameObject == null)
				{
					return null;
				}
				if (this.EnemyCount < 3)
				{
					this.EnemyCount++;
				}
				bool flag = false;
				bool flag2 = false;
				Transform transform = null;
				if (gameObject.tag != "AIPet" && gameObject.tag != "Pet" && gameObject.tag != "EnemyPet")
				{
					transform = gameObject.transform.GetChild(0);
				}
				else
				{
					transform = gameObject.transform;
				}
				if (this.IsAi)
				{
					flag2 = base.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				else
				{
					flag2 = transform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				if (GameInformation.SceneName == "Guild Wars2")
				{
					if (transform.GetComponent<Pet_Info>().tempPetHp > 0f)
					{
						flag = true;
					}
				}
				else if (ArenaHandler.isUser == 0)
				{
					if (gameObject.tag != "Pet" && gameObject.tag != "AIPet" && gameObject.tag != "EnemyPet")
					{
						if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP > 0 && flag2)
					{
						flag = true;
					}
				}
				else if (ArenaHandler.isUser == 1)
				{
					if (!this.IsAi)
					{
						if (gameObject.tag != "AIPet")
						{
							if (transform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0f && flag2)
							{
								flag = true;
							}
						}
						else if (transform.GetComponent<Pet_Info>().tempPetHp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (gameObject.tag != "Pet")
					{
						if (transform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (transform.GetComponent<Pet_Info>().tempPetHp > 0f && flag2)
					{
						flag = true;
					}
				}
				if (gameObject.activeInHierarchy)
				{
					if (flag)
					{
						Vector3 v = transform.position - position;
						Vector3 position2 = base.transform.position;
						// Only the right side is bounded; an enemy any distance to the left
						// passes, e.g. pet at x 2 with distance 5 accepts every enemy at x 7 or
						// less.
						if (position2.x + this.petAttack1Distance >= gameObject.transform.GetChild(0).position.x)
						{
							float sqrMagnitude = v.sqrMagnitude;
							if (sqrMagnitude < num)
							{
								result = gameObject;
								num = sqrMagnitude;
							}
						}
					}
				}
			}
		}
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Nearest living, visible enemy to the master; unlike the other searches, visibility always
	/// uses the enemy's renderer.
	/// </summary>
	private GameObject FindClosestEnemy()
	{
		List<GameObject> enemyPool = this.EnemyPool;
		GameObject result = null;
		float num = float.PositiveInfinity;
		Vector3 position = this.MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position;
		this.EnemyCount = -1;
		using (List<GameObject>.Enumerator enumerator = enemyPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject gameObject = enumerator.Current;
				if (gameObject == null)
				{
					return null;
				}
				if (this.EnemyCount < 3)
				{
					this.EnemyCount++;
				}
				bool flag = false;
				bool flag2 = false;
				Transform transform = null;
				if (gameObject.tag != "AIPet" && gameObject.tag != "Pet" && gameObject.tag != "EnemyPet")
				{
					transform = gameObject.transform.GetChild(0);
				}
				else
				{
					transform = gameObject.transform;
				}
				flag2 = transform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				if (GameInformation.SceneName == "Guild Wars2")
				{
					if (transform.GetComponent<Pet_Info>().tempPetHp > 0f)
					{
						flag = true;
					}
				}
				else if (ArenaHandler.isUser == 0)
				{
					if (gameObject.tag != "Pet" && gameObject.tag != "AIPet" && gameObject.tag != "EnemyPet")
					{
						if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP > 0 && flag2)
					{
						flag = true;
					}
				}
				else if (ArenaHandler.isUser == 1)
				{
					if (!this.IsAi)
					{
						if (gameObject.tag != "AIPet")
						{
							if (transform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0f && flag2)
							{
								flag = true;
							}
						}
						else if (transform.GetComponent<Pet_Info>().tempPetHp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (gameObject.tag != "Pet")
					{
						if (transform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0f && flag2)
						{
							flag = true;
						}
					}
					else if (transform.GetComponent<Pet_Info>().tempPetHp > 0f && flag2)
					{
						flag = true;
					}
				}
				if (gameObject.activeInHierarchy)
				{
					if (flag)
					{
						Vector3 vector = transform.position - position;
						float sqrMagnitude = vector.sqrMagnitude;
						if (sqrMagnitude < num)
						{
							result = gameObject;
							num = sqrMagnitude;
						}
					}
				}
			}
		}
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Marks buff recipients by petEquippedIndex: itself, other equipped pets, and the player, each
	/// per the skillBuffInclude flags.
	/// </summary>
	public void FindAllAllies()
	{
		for (int i = 0; i < ArenaGenerator.arenaGenerator.petArenaEquipped.Count; i++)
		{
			if (ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex == this.petEquippedIndex)
			{
				if (this.skillBuffIncludeItself)
				{
					// Flags are only ever set to true here, never cleared.
					this.isPetWillBuffCompanion[this.petEquippedIndex] = true;
				}
			}
			else if (this.skillBuffIncludeCompanion)
			{
				// Each companion's isPetWillBuffCompanion must be long enough for this pet's
				// petEquippedIndex.
				ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_ControlEvent_Arena>().isPetWillBuffCompanion[this.petEquippedIndex] = true;
			}
		}
		if (this.skillBuffIncludePlayer)
		{
			this.isPetWillBuffPlayer = true;
		}
	}

	/// <summary>
	/// Sets FlipX false when the target is to the left and true when to the right; on equal x the
	/// facing is unchanged.
	/// </summary>
	private void FaceToDestination(float destination)
	{
		Vector3 position = base.transform.position;
		if (position.x > destination)
		{
			this.pet.skeleton.FlipX = false;
			if (this.thisPetInfo.foregroundHp != null && this.thisPetInfo.foregroundHp.activeInHierarchy)
			{
				// The HP bar fill origin follows the facing so it drains from the matching side.
				this.thisForegroundHP.fillOrigin = 0;
			}
		}
		else if (base.transform.position.x < destination)
		{
			this.pet.skeleton.FlipX = true;
			if (this.thisPetInfo.foregroundHp != null && this.thisPetInfo.foregroundHp.activeInHierarchy)
			{
				this.thisForegroundHP.fillOrigin = 1;
			}
		}
	}

	private void FaceToDestinationY(float destination)
	{
	}

	private void FaceEnemy(GameObject destination)
	{
		this.FaceToDestination(destination.transform.position.x);
	}

	/// <summary>
	/// Summoned pets are left running; others stop all coroutines, including cooldown and summon
	/// timers, and go Idle.
	/// </summary>
	public void PlayerDead()
	{
		if (!this.isSummon)
		{
			base.StopAllCoroutines();
			this.petBehaviourEvent = Pet_ControlEvent_Arena.PetBehaviourEvent.Clear;
			// Idle is set and sent to other clients only when not already playing, to avoid
			// restarting the loop or repeating RPCs.
			if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Idle")
			{
				this.pet.state.SetAnimation(0, "Idle", true);
				this.pet.state.TimeScale = 1f;
				if (PhotonNetwork.connected)
				{
					base.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, new object[]
					{
						true,
						"Idle",
						base.GetComponent<PhotonView>().viewID
					});
				}
			}
		}
	}

	/// <summary>
	/// Plays the sound locally and mirrors it to other clients when connected.
	/// </summary>
	public void PlaySFX(string audioName)
	{
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(audioName);
		if (PhotonNetwork.connected)
		{
			base.GetComponent<PhotonView>().RPC("PetPlaySFX", PhotonTargets.Others, new object[]
			{
				audioName
			});
		}
	}

	/// <summary>
	/// Returns false when this pet must not act this frame; in Forest and ArenaField it also stores
	/// yAxis from the pet's own y, in "Guild Wars2" from the master's parent y.
	/// </summary>
	private bool CheckUpdates()
	{
		if (GameInformation.SceneName == "Guild Wars2" && PlayerControllerParent.GetController() == null)
		{
			return false;
		}
		if (GameInformation.SceneName == "Forest")
		{
			if (ArenaGenerator.arenaGenerator.IsPause || GameInformation.CurHp <= 0f || this.thisPetInfo.tempPetHp <= 0f || (this.controllerScreen.IsUseSkill && this.pet.timeScale == 0f) || (this.isSummon && this.summonTime <= 0f) || this.petBehaviourEvent == Pet_ControlEvent_Arena.PetBehaviourEvent.Dying)
			{
				return false;
			}
			this.yAxis = base.transform.position.y;
		}
		else if (GameInformation.SceneName == "ArenaField")
		{
			if (ArenaGenerator.arenaGenerator.IsPause || GameInformation.CurHp <= 0f || this.thisPetInfo.tempPetHp <= 0f || (this.controllerScreen.IsUseSkill && this.pet.timeScale == 0f) || (this.isSummon && this.summonTime <= 0f) || this.petBehaviourEvent == Pet_ControlEvent_Arena.PetBehaviourEvent.Dying)
			{
				return false;
			}
			this.yAxis = base.transform.position.y;
		}
		else if (GameInformation.SceneName == "Guild Wars2")
		{
			if (ArenaGenerator.arenaGenerator.IsPause || GameInformation.CurHp <= 0f || this.thisPetInfo.tempPetHp <= 0f)
			{
				return false;
			}
			this.yAxis = this.MyMaster.transform.parent.position.y;
		}
		// Online, only the owner's copy acts; offline every pet acts.
		return !PhotonNetwork.connected || this.isMyCompanion;
	}

	/// <summary>
	/// Counts down once per frame end; clamped to 0 so later checks can test for zero exactly.
	/// </summary>
	private IEnumerator SkillCooldownStart()
	{
		this.tempSkillCooldown = this.origSkillCooldown;
		while (this.tempSkillCooldown > 0f)
		{
			yield return new WaitForEndOfFrame();
			this.tempSkillCooldown -= Time.deltaTime;
		}
		this.tempSkillCooldown = 0f;
		yield break;
	}

	private IEnumerator SummonTimer()
	{
		while (this.summonTime > 0f)
		{
			yield return new WaitForEndOfFrame();
			this.summonTime -= Time.deltaTime;
		}
		if (this.summonTime <= 0f)
		{
			// The loop only exits once summonTime is at most 0, so the exit animation always plays
			// when the timer runs out.
			this.PetExitAnim();
			yield break;
		}
		yield break;
	}

	/// <summary>
	/// Returns the x this pet should stand at beside the master; positions 1 and 2 use integer
	/// division, e.g. index 2 gives 8/2 = 4 in front or -6/2 = -3 behind.
	/// </summary>
	private float PositionToDistance()
	{
		float num = 0f;
		if (this.petPositionIndex == 1 || this.petPositionIndex == 2)
		{
			num = 8 / this.petPositionIndex;
			if (!this.MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
			{
				num = -6 / this.petPositionIndex;
			}
			Vector3 position = this.MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position;
			return position.x + num;
		}
		// Index 3 and up step 3 or 4 units per slot, e.g. index 4 gives -6 or +8 depending on the
		// master's FlipX.
		num = -3 * (this.petPositionIndex - 2);
		if (!this.MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
		{
			num = 4 * (this.petPositionIndex - 2);
		}
		return this.MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + num;
	}

	/// <summary>
	/// Run offset by slot and master facing: slots 1 and 2 use 3 or -2, others 2 or -3.
	/// </summary>
	private float DistanceForRunning()
	{
		float result = 0f;
		if (this.petPositionIndex == 1 || this.petPositionIndex == 2)
		{
			result = 3f;
			if (!this.MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
			{
				result = -2f;
			}
			return result;
		}
		result = 2f;
		if (!this.MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
		{
			result = -3f;
		}
		return result;
	}

	/// <summary>
	/// True when the collider belongs to an opposing side and its root is within 1 unit of this pet
	/// vertically; other pet tags never match.
	/// </summary>
	private bool Check(Collider col)
	{
		if (base.gameObject.tag == "Pet")
		{
			if (col.transform.root.GetChild(0).tag.Equals("EnemyParent"))
			{
				Vector3 position = base.transform.position;
				if (Math.Abs(position.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
			else if (col.transform.root.tag.Equals("AIPet") || col.transform.root.tag.Equals("AIPetSkill"))
			{
				Vector3 position2 = base.transform.position;
				if (Math.Abs(position2.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
			else if (col.transform.root.tag.Equals("EnemyPet") || col.transform.root.tag.Equals("EnemyPetSkill"))
			{
				Vector3 position3 = base.transform.position;
				if (Math.Abs(position3.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
		}
		else if (base.gameObject.tag == "AIPet")
		{
			if (col.transform.root.GetChild(0).tag.Equals("Player"))
			{
				Vector3 position4 = base.transform.position;
				if (Math.Abs(position4.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
			else if (col.transform.root.tag.Equals("Pet") || col.transform.root.tag.Equals("PetSkill"))
			{
				Vector3 position5 = base.transform.position;
				if (Math.Abs(position5.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void BulletRemove(Collider col)
	{
		// Only hostile bullets whose current animation is not aimed straight at the player are
		// destroyed; Skill bullets named Ariel or Hilera are kept.
		if (col.GetComponent<EnemyBulletDamage>() != null && col.transform.root.gameObject != base.gameObject && ((!col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera")) || (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack1")) || (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack2"))))
		{
			col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName, false);
		}
	}
}
