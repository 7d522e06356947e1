/*
 * Target selection and helper routines for an arena pet controller. Role-specific searches
 * (assassin, tanker, support, archer/mage) scan EnemyPool or the equipped-ally list and return one
 * enemy GameObject or null. They share a liveness test that depends on the scene name,
 * ArenaHandler.isUser and IsAi. Each enemy-pool search resets and advances EnemyCount, which
 * indexes the master's petItem array, so any search overwrites the counter left by another; the
 * tanker search reaches FindClosestEnemy internally. The other helpers handle facing, idle reset
 * on master death, networked sound, per-frame update gating, cooldown and summon countdowns,
 * formation offsets relative to the master, and hit and bullet filtering.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Pet_ControlEvent_Arena : MonoBehaviour
{
	/// <summary>
	/// Picks the living, visible, active enemy with the lowest HP, using a different HP source for
	/// each mode and tag, and returns null if none qualifies.
	/// </summary>
	private GameObject FindEnemyForAssassin()
	{
		List<GameObject> enemyPool = this.EnemyPool;
		GameObject result = null;
		// Starting at infinity lets the first eligible enemy always replace it. Later candidates
		// need strictly lower HP, so on a tie the earlier pool entry is kept.
		float lowestHp = float.PositiveInfinity;
		// EnemyCount starts at -1 and rises by one per entry but stops at 3. A pool of six yields
		// indices 0, 1, 2, 3, 3, 3 into petItem.
		this.EnemyCount = -1;
		using (List<GameObject>.Enumerator enumerator = enemyPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject gameObjectEnemy = enumerator.Current;
				// A single null entry ends the whole search with null, even if valid enemies come
				// later in the pool.
				if (gameObjectEnemy == null)
				{
					return null;
				}
				if (this.EnemyCount < 3)
				{
					this.EnemyCount++;
				}
				bool isEnemyHealthy = false;
				bool isEnemyRendererVisible = false;
				Transform enemyTransform = null;
				// Objects not tagged as a pet are wrappers whose first child carries the Renderer
				// and controller components; pets carry them on their own transform.
				if (gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "EnemyPet")
				{
					enemyTransform = gameObjectEnemy.transform.GetChild(0);
				}
				else
				{
					enemyTransform = gameObjectEnemy.transform;
				}
				// With IsAi set, visibility is read from this object's own Renderer instead of the
				// enemy's.
				if (this.IsAi)
				{
					isEnemyRendererVisible = base.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				else
				{
					isEnemyRendererVisible = enemyTransform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				// In the Guild Wars2 scene an enemy counts as alive on its Pet_Info HP alone;
				// visibility is not required there.
				if (GameInformation.SceneName == "Guild Wars2")
				{
					if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f)
					{
						isEnemyHealthy = true;
					}
				}
				else if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
				{
					// In PLAYER mode, liveness for non-pet enemies reads Hp from the master's
					// tempPlayerData, and pet enemies read petItem[EnemyCount].petCurHP, which
					// also requires ArenaHandler.EnemyDataLoad.
					if (gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "EnemyPet")
					{
						if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP > 0 && isEnemyRendererVisible)
					{
						isEnemyHealthy = true;
					}
				}
				else if (ArenaHandler.isUser == (int) ArenaType.NPC)
				{
					// In NPC mode, a non-AI pet treats non-AIPet enemies as AI masters
					// (AIControlEvent_Arena) and AIPet as pets. An AI pet treats non-Pet enemies
					// as players (PlayerControlEvent_Arena.PlayerData) and Pet as pets.
					if (!this.IsAi)
					{
						if (gameObjectEnemy.tag != "AIPet")
						{
							if (enemyTransform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0f && isEnemyRendererVisible)
							{
								isEnemyHealthy = true;
							}
						}
						else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (gameObjectEnemy.tag != "Pet")
					{
						if (enemyTransform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f && isEnemyRendererVisible)
					{
						isEnemyHealthy = true;
					}
				}
				// A candidate must be active in the hierarchy and have passed the liveness check
				// before its HP is compared.
				if (gameObjectEnemy.activeInHierarchy)
				{
					if (isEnemyHealthy)
					{
						// Selection is keyed on ArenaHandler.isUser, not on the scene. In Guild
						// Wars2 an enemy is picked only when isUser is PLAYER or NPC, and then by
						// that mode's HP source.
						if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
						{
							if (gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "EnemyPet")
							{
								if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp < lowestHp)
								{
									result = gameObjectEnemy;
									lowestHp = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp;
								}
							}
							else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP < lowestHp)
							{
								result = gameObjectEnemy;
								lowestHp = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP;
							}
						}
						else if (ArenaHandler.isUser == (int) ArenaType.NPC)
						{
							if (!this.IsAi)
							{
								if (gameObjectEnemy.tag != "AIPet")
								{
									if (enemyTransform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp < lowestHp)
									{
										result = gameObjectEnemy;
										lowestHp = enemyTransform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp;
									}
								}
								else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp < lowestHp)
								{
									result = gameObjectEnemy;
									lowestHp = enemyTransform.GetComponent<Pet_Info>().tempPetHp;
								}
							}
							else if (gameObjectEnemy.tag != "Pet")
							{
								if (enemyTransform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp < lowestHp)
								{
									result = gameObjectEnemy;
									lowestHp = enemyTransform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp;
								}
							}
							else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp < lowestHp)
							{
								result = gameObjectEnemy;
								lowestHp = enemyTransform.GetComponent<Pet_Info>().tempPetHp;
							}
						}
					}
				}
			}
		}
		// The winner's first child must also be active. GetChild(0) is called on pets as well
		// here, so a chosen object with no children would throw.
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Protects the weakest ally by taking over its target, unless the master is alive, in which
	/// case the enemy nearest the master wins. Its own current target is the last fallback.
	/// </summary>
	private GameObject FindEnemyForTanker()
	{
		GameObject result = null;
		float lowestAllyHp = float.PositiveInfinity;
		List<GameObject> allyPets = null;
		// A player-side pet scans petArenaEquipped and an AI pet scans AIpetArenaEquipped.
		if (!this.IsAi)
		{
			allyPets = ArenaGenerator.arenaGenerator.petArenaEquipped;
		}
		else
		{
			allyPets = ArenaGenerator.arenaGenerator.AIpetArenaEquipped;
		}
		foreach (GameObject gameObjectPet in allyPets)
		{
			// This pet is excluded by object reference, so it never copies its own target here.
			if (gameObjectPet != base.gameObject)
			{
				Transform petTransform = null;
				if (gameObjectPet.tag != "AIPet" && gameObjectPet.tag != "Pet" && gameObjectPet.tag != "EnemyPet")
				{
					petTransform = gameObjectPet.transform.GetChild(0);
				}
				else
				{
					petTransform = gameObjectPet.transform;
				}
				// A missing Renderer counts as not visible and the ally is ignored.
				bool isPetRendererVisible = (!(petTransform.GetComponent<Renderer>() == null)) ? petTransform.GetComponent<Renderer>().IsVisibleFrom(Camera.main) : false;
				Pet_Info gameObjectPetInfo = gameObjectPet.GetComponent<Pet_Info>();
				if (gameObjectPetInfo.tempPetHp > 0f)
				{
					// Ally pets without a target are skipped, so lowestAllyHp keeps the lower HP of those
					// that have one.
					if (isPetRendererVisible && gameObjectPetInfo.tempPetHp < lowestAllyHp)
					{
						if (gameObjectPet.GetComponent<Pet_ControlEvent_Arena>().targetEnemy != null)
						{
							result = gameObjectPet.GetComponent<Pet_ControlEvent_Arena>().targetEnemy;
							lowestAllyHp = gameObjectPetInfo.tempPetHp;
						}
					}
				}
			}
		}
		// Master HP comes from PlayerData or aiArenaData, depending on IsAi.
		float masterHp = 0f;
		if (!this.IsAi)
		{
			masterHp = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp;
		}
		else
		{
			masterHp = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp;
		}
		// While the master lives, a non-null FindClosestEnemy result replaces the ally-derived
		// target. Example: the weakest ally targets A, but B is nearer the master, so B is
		// returned. This call also resets EnemyCount.
		if (masterHp > 0f)
		{
			GameObject nearestEnemy = this.FindClosestEnemy();
			if (nearestEnemy != null)
			{
				result = nearestEnemy;
			}
		}
		// Only when nothing else was found is the pet's existing targetEnemy reused.
		if (result == null && this.targetEnemy != null)
		{
			result = this.targetEnemy;
		}
		// Whatever the source, the result is returned only if its first child is active.
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Finds the enemy nearest the master, then returns it only when at least one of this pet's
	/// buffs to the player currently applies; otherwise it returns null.
	/// </summary>
	private GameObject FindEnemyForSupport()
	{
		List<GameObject> enemyPool = this.EnemyPool;
		GameObject result = null;
		float closestDistanceSquare = float.PositiveInfinity;
		// Distance is measured from the parent of the master's SkeletonAnimation transform, not
		// from the pet.
		Vector3 masterPosition = this.MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position;
		this.EnemyCount = -1;
		using (List<GameObject>.Enumerator enumerator = enemyPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject gameObjectEnemy = enumerator.Current;
				if (gameObjectEnemy == null)
				{
					return null;
				}
				if (this.EnemyCount < 3)
				{
					this.EnemyCount++;
				}
				bool isEnemyHealthy = false;
				bool isEnemyRendererVisible = false;
				Transform enemyTransform = null;
				if (gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "EnemyPet")
				{
					enemyTransform = gameObjectEnemy.transform.GetChild(0);
				}
				else
				{
					enemyTransform = gameObjectEnemy.transform;
				}
				// The liveness test matches FindEnemyForAssassin, including taking visibility from
				// this object's own Renderer when IsAi is set.
				if (this.IsAi)
				{
					isEnemyRendererVisible = base.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				else
				{
					isEnemyRendererVisible = enemyTransform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				if (GameInformation.SceneName == "Guild Wars2")
				{
					if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f)
					{
						isEnemyHealthy = true;
					}
				}
				else if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
				{
					if (gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "EnemyPet")
					{
						if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP > 0 && isEnemyRendererVisible)
					{
						isEnemyHealthy = true;
					}
				}
				else if (ArenaHandler.isUser == (int) ArenaType.NPC)
				{
					if (!this.IsAi)
					{
						if (gameObjectEnemy.tag != "AIPet")
						{
							if (enemyTransform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0f && isEnemyRendererVisible)
							{
								isEnemyHealthy = true;
							}
						}
						else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (gameObjectEnemy.tag != "Pet")
					{
						if (enemyTransform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f && isEnemyRendererVisible)
					{
						isEnemyHealthy = true;
					}
				}
				if (gameObjectEnemy.activeInHierarchy)
				{
					if (isEnemyHealthy)
					{
						// Squared distance keeps the same ordering as true distance without a
						// square root. An offset of (3, 4, 0) gives 25.
						Vector3 offsetPosition = enemyTransform.position - masterPosition;
						float distanceSquare = offsetPosition.sqrMagnitude;
						if (distanceSquare < closestDistanceSquare)
						{
							result = gameObjectEnemy;
							closestDistanceSquare = distanceSquare;
						}
					}
				}
			}
		}
		// A nearest enemy alone is not enough; the buff count decides whether it is returned.
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			// Only whether applicableBuffCount is above zero is used.
			int applicableBuffCount = 0;
			float masterMaxHp = 0f;
			float masterHp = 0f;
			float masterMaxMp = 0f;
			float masterMp = 0f;
			// A non-AI master takes max HP and MP from PlayerData but current HP and MP from
			// GameInformation; an AI master takes all four from aiArenaData.
			if (!this.IsAi)
			{
				masterMaxHp = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().PlayerData.MaxHp;
				masterHp = GameInformation.CurHp;
				masterMaxMp = this.MyMaster.GetComponent<PlayerControlEvent_Arena>().PlayerData.MaxMp;
				masterMp = GameInformation.CurMp;
			}
			else
			{
				masterMaxHp = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.MaxHp;
				masterHp = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp;
				masterMaxMp = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.MaxMp;
				masterMp = this.MyMaster.GetComponent<AIControlEvent_Arena>().aiArenaData.Mp;
			}
			// An HP or MP buff counts only below its threshold. Example: PetHpRequiredToPlayer 0.5
			// and MaxHp 1000 give 500, so current HP 400 counts and 600 does not.
			if (this.PetAdditionalHpToPlayer != 0f && this.PetHpRequiredToPlayer * masterMaxHp >= masterHp)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalHpRegenToPlayer != 0f && this.PetHpRegenRequiredToPlayer * masterMaxHp >= masterHp)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalMpToPlayer != 0f && this.PetMpRequiredToPlayer * masterMaxMp >= masterMp)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalMpRegenToPlayer != 0f && this.PetMpRegenRequiredToPlayer * masterMaxMp >= masterMp)
			{
				applicableBuffCount++;
			}
			// From here on, every buff counts whenever its amount is nonzero, whatever the
			// master's state.
			if (this.PetAdditionalAttackDamageToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalAttackSpeedToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalCritDamageToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalCritRateToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalSkillBonusDamageToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalHitRateToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalDefToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalDodgeRateToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalArmorPointsToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalReturnDamageToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalPoisonToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalStunToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalFreezeToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			if (this.PetAdditionalAbsorbDamageToPlayer != 0f)
			{
				applicableBuffCount++;
			}
			// With no applicable buff the found enemy is discarded and null returned.
			if (applicableBuffCount > 0)
			{
				return result;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Picks the visible, living enemy nearest the pet itself, among those whose first child is not
	/// beyond the pet's attack-1 reach along positive x.
	/// </summary>
	private GameObject FindEnemyForArcherMage()
	{
		List<GameObject> enemyPool = this.EnemyPool;
		GameObject result = null;
		float closestDistanceSquare = float.PositiveInfinity;
		// Distance here is from the pet's own position, unlike the support and closest-enemy
		// searches, which measure from the master.
		Vector3 petPosition = base.transform.position;
		this.EnemyCount = -1;
		using (List<GameObject>.Enumerator enumerator = enemyPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject gameObjectEnemy = enumerator.Current;
				if (gameObjectEnemy == null)
				{
					return null;
				}
				if (this.EnemyCount < 3)
				{
					this.EnemyCount++;
				}
				bool isEnemyHealthy = false;
				bool isEnemyRendererVisible = false;
				Transform enemyTransform = null;
				if (gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "EnemyPet")
				{
					enemyTransform = gameObjectEnemy.transform.GetChild(0);
				}
				else
				{
					enemyTransform = gameObjectEnemy.transform;
				}
				if (this.IsAi)
				{
					isEnemyRendererVisible = base.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				else
				{
					isEnemyRendererVisible = enemyTransform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				}
				if (GameInformation.SceneName == "Guild Wars2")
				{
					if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f)
					{
						isEnemyHealthy = true;
					}
				}
				else if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
				{
					if (gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "EnemyPet")
					{
						if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP > 0 && isEnemyRendererVisible)
					{
						isEnemyHealthy = true;
					}
				}
				else if (ArenaHandler.isUser == (int) ArenaType.NPC)
				{
					if (!this.IsAi)
					{
						if (gameObjectEnemy.tag != "AIPet")
						{
							if (enemyTransform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0f && isEnemyRendererVisible)
							{
								isEnemyHealthy = true;
							}
						}
						else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (gameObjectEnemy.tag != "Pet")
					{
						if (enemyTransform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f && isEnemyRendererVisible)
					{
						isEnemyHealthy = true;
					}
				}
				if (gameObjectEnemy.activeInHierarchy)
				{
					if (isEnemyHealthy)
					{
						Vector3 offsetPosition = enemyTransform.position - petPosition;
						// Only the right-hand limit is checked. A pet at x = 2 with
						// petAttack1Distance 5 accepts enemies whose first child is at x ≤ 7,
						// including any far to the left.
						if (base.transform.position.x + this.petAttack1Distance >= gameObjectEnemy.transform.GetChild(0).position.x)
						{
							float distanceSquare = offsetPosition.sqrMagnitude;
							if (distanceSquare < closestDistanceSquare)
							{
								result = gameObjectEnemy;
								closestDistanceSquare = distanceSquare;
							}
						}
					}
				}
			}
		}
		// The same first-child activity check applies before returning.
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Finds the visible, living enemy nearest the master. It matches the support search except for
	/// the buff gate, and is the override used by FindEnemyForTanker.
	/// </summary>
	private GameObject FindClosestEnemy()
	{
		List<GameObject> enemyPool = this.EnemyPool;
		GameObject result = null;
		float closestDistanceSquare = float.PositiveInfinity;
		Vector3 masterPosition = this.MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position;
		this.EnemyCount = -1;
		using (List<GameObject>.Enumerator enumerator = enemyPool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject gameObjectEnemy = enumerator.Current;
				if (gameObjectEnemy == null)
				{
					return null;
				}
				if (this.EnemyCount < 3)
				{
					this.EnemyCount++;
				}
				bool isEnemyHealthy = false;
				bool isEnemyRendererVisible = false;
				Transform enemyTransform = null;
				if (gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "EnemyPet")
				{
					enemyTransform = gameObjectEnemy.transform.GetChild(0);
				}
				else
				{
					enemyTransform = gameObjectEnemy.transform;
				}
				// Unlike the other searches, visibility is always read from the enemy's own
				// Renderer, whatever IsAi is.
				isEnemyRendererVisible = enemyTransform.GetComponent<Renderer>().IsVisibleFrom(Camera.main);
				if (GameInformation.SceneName == "Guild Wars2")
				{
					if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f)
					{
						isEnemyHealthy = true;
					}
				}
				else if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
				{
					if (gameObjectEnemy.tag != "Pet" && gameObjectEnemy.tag != "AIPet" && gameObjectEnemy.tag != "EnemyPet")
					{
						if (this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Hp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (ArenaHandler.EnemyDataLoad && this.MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[this.EnemyCount].petCurHP > 0 && isEnemyRendererVisible)
					{
						isEnemyHealthy = true;
					}
				}
				else if (ArenaHandler.isUser == (int) ArenaType.NPC)
				{
					if (!this.IsAi)
					{
						if (gameObjectEnemy.tag != "AIPet")
						{
							if (enemyTransform.GetComponent<AIControlEvent_Arena>().aiArenaData.Hp > 0f && isEnemyRendererVisible)
							{
								isEnemyHealthy = true;
							}
						}
						else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (gameObjectEnemy.tag != "Pet")
					{
						if (enemyTransform.GetComponent<PlayerControlEvent_Arena>().PlayerData.Hp > 0f && isEnemyRendererVisible)
						{
							isEnemyHealthy = true;
						}
					}
					else if (enemyTransform.GetComponent<Pet_Info>().tempPetHp > 0f && isEnemyRendererVisible)
					{
						isEnemyHealthy = true;
					}
				}
				if (gameObjectEnemy.activeInHierarchy)
				{
					if (isEnemyHealthy)
					{
						Vector3 offsetPosition = enemyTransform.position - masterPosition;
						float distanceSquare = offsetPosition.sqrMagnitude;
						if (distanceSquare < closestDistanceSquare)
						{
							result = gameObjectEnemy;
							closestDistanceSquare = distanceSquare;
						}
					}
				}
			}
		}
		// Returns null when nothing qualifies or the winner's first child is inactive.
		if (result != null && result.transform.GetChild(0).gameObject.activeInHierarchy)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Marks which pets and whether the player receive this pet's skill buff, according to the
	/// skillBuffInclude flags. It only ever sets flags to true and never clears them.
	/// </summary>
	public void FindAllAllies()
	{
		for (int i = 0; i < ArenaGenerator.arenaGenerator.petArenaEquipped.Count; i++)
		{
			// Entries are matched by petEquippedIndex, not by reference, so the entry sharing this
			// pet's index counts as itself.
			if (ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex == this.petEquippedIndex)
			{
				if (this.skillBuffIncludeItself)
				{
					this.isPetWillBuffCompanion[this.petEquippedIndex] = true;
				}
			}
			else if (this.skillBuffIncludeCompanion)
			{
				// Writes into the other pet's isPetWillBuffCompanion at this pet's index, so each
				// pet's array must be longer than every equipped index.
				ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_ControlEvent_Arena>().isPetWillBuffCompanion[this.petEquippedIndex] = true;
			}
		}
		// The player flag is set independently of the loop, even when no pets are equipped.
		if (this.skillBuffIncludePlayer)
		{
			this.isPetWillBuffPlayer = true;
		}
	}

	/// <summary>
	/// Turns the skeleton toward an x coordinate and mirrors the HP bar's fill direction to match.
	/// When x equals the destination, nothing changes.
	/// </summary>
	private void FaceToDestination(float destination)
	{
		// Destination to the left means FlipX false and fillOrigin 0; to the right means FlipX
		// true and fillOrigin 1.
		if (base.transform.position.x > destination)
		{
			this.pet.skeleton.FlipX = false;
			// The fill origin is changed only while the foreground HP object exists and is active.
			if (this.thisPetInfo.foregroundHp != null && this.thisPetInfo.foregroundHp.activeInHierarchy)
			{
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

	/// <summary>
	/// Only the target's x position is used; vertical offset does not affect facing.
	/// </summary>
	private void FaceEnemy(GameObject destination)
	{
		this.FaceToDestination(destination.transform.position.x);
	}

	/// <summary>
	/// Halts a non-summoned pet when its master dies: it stops every coroutine on this component,
	/// sets the Clear behaviour, and returns the pet to a looping Idle animation.
	/// </summary>
	public void PlayerDead()
	{
		if (!this.isSummon)
		{
			base.StopAllCoroutines();
			this.petBehaviourEvent = Pet_ControlEvent_Arena.PetBehaviourEvent.Clear;
			// The animation is reset only when track 0 is empty or not already Idle, which avoids
			// restarting Idle and sending redundant RPCs.
			if (this.pet.state.GetCurrent(0) == null || this.pet.AnimationName != "Idle")
			{
				this.pet.state.SetAnimation(0, "Idle", true);
				// TimeScale goes back to 1 so an Idle entered during slowed or frozen animation
				// plays at normal speed.
				this.pet.state.TimeScale = 1f;
				if (PhotonNetwork.connected)
				{
					// Remote copies receive the loop flag, the animation name and this view's id
					// so they can play the same Idle.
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
	/// Plays a sound locally through the AudioSource pool and, when online, asks other clients to
	/// play it too.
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
	/// Gate for per-frame behaviour: it returns false while the pet should not act, and otherwise
	/// records yAxis. Online, only the client that owns this companion gets true.
	/// </summary>
	private bool CheckUpdates()
	{
		// In Guild Wars2 nothing runs until a player controller exists.
		if (GameInformation.SceneName == "Guild Wars2" && PlayerControllerParent.GetController() == null)
		{
			return false;
		}
		if (GameInformation.SceneName == "Forest")
		{
			// Forest and ArenaField stop on pause, a dead master or pet, a skill freeze
			// (IsUseSkill with timeScale 0), an expired summon, or Dying.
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
			// Guild Wars2 checks only pause and HP, and takes yAxis from the master's parent
			// rather than from the pet.
			if (ArenaGenerator.arenaGenerator.IsPause || GameInformation.CurHp <= 0f || this.thisPetInfo.tempPetHp <= 0f)
			{
				return false;
			}
			this.yAxis = this.MyMaster.transform.parent.position.y;
		}
		// Scenes other than these three skip the checks and leave yAxis unchanged, reaching only
		// this ownership test.
		return !PhotonNetwork.connected || this.isMyCompanion;
	}

	/// <summary>
	/// Counts tempSkillCooldown down from origSkillCooldown once per frame. Callers can treat 0 as
	/// ready.
	/// </summary>
	private IEnumerator SkillCooldownStart()
	{
		this.tempSkillCooldown = this.origSkillCooldown;
		while (this.tempSkillCooldown > 0f)
		{
			// The value drops by Time.deltaTime after each end of frame. A 1.5 s cooldown at 60
			// fps lasts about 90 frames.
			yield return new WaitForEndOfFrame();
			this.tempSkillCooldown -= Time.deltaTime;
		}
		// Clamping removes the small negative overshoot left by the last subtraction.
		this.tempSkillCooldown = 0f;
		yield break;
	}

	/// <summary>
	/// Counts summonTime down each frame and plays the exit animation once it reaches zero or
	/// below.
	/// </summary>
	private IEnumerator SummonTimer()
	{
		while (this.summonTime > 0f)
		{
			yield return new WaitForEndOfFrame();
			this.summonTime -= Time.deltaTime;
		}
		if (this.summonTime <= 0f)
		{
			this.PetExitAnim();
			yield break;
		}
		yield break;
	}

	/// <summary>
	/// Returns the x position this pet should hold beside the master, based on its formation slot
	/// and the master's facing.
	/// </summary>
	private float PositionToDistance()
	{
		float movementDistance = 0f;
		// Slots 1 and 2 sit closer in: 8 or 4 units when the master's FlipX is true, -6 or -3 when
		// it is false.
		if (this.petPositionIndex == 1 || this.petPositionIndex == 2)
		{
			movementDistance = 8 / this.petPositionIndex;
			if (!this.MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
			{
				movementDistance = -6 / this.petPositionIndex;
			}
			return this.MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + movementDistance;
		}
		// Slots 3 and up spread out with the slot. Example: slot 4 gives -6 when the master is
		// flipped and +8 when not.
		movementDistance = -3 * (this.petPositionIndex - 2);
		if (!this.MyMaster.GetComponent<SkeletonAnimation>().skeleton.FlipX)
		{
			movementDistance = 4 * (this.petPositionIndex - 2);
		}
		return this.MyMaster.GetComponent<SkeletonAnimation>().transform.parent.position.x + movementDistance;
	}

	/// <summary>
	/// Returns a signed x offset for running by slot group and the master's facing: 3 or -2 for
	/// slots 1 and 2, and 2 or -3 for the rest.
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
	/// Decides whether a collider is an opposing hit for this pet. The collider's root must belong
	/// to the other side and lie within 1 unit vertically, which keeps hits in the same lane.
	/// </summary>
	private bool Check(Collider col)
	{
		// A Pet accepts roots whose first child is tagged EnemyParent, or roots tagged AIPet,
		// AIPetSkill, EnemyPet or EnemyPetSkill.
		if (base.gameObject.tag == "Pet")
		{
			if (col.transform.root.GetChild(0).tag.Equals("EnemyParent"))
			{
				// Example: pet at y 2.0 and root at y 2.8 gives 0.8, a hit; a root at 3.5 gives
				// 1.5, which is ignored.
				if (Math.Abs(base.transform.position.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
			else if (col.transform.root.tag.Equals("AIPet") || col.transform.root.tag.Equals("AIPetSkill"))
			{
				if (Math.Abs(base.transform.position.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
			else if (col.transform.root.tag.Equals("EnemyPet") || col.transform.root.tag.Equals("EnemyPetSkill"))
			{
				if (Math.Abs(base.transform.position.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
		}
		else if (base.gameObject.tag == "AIPet")
		{
			// An AIPet accepts roots whose first child is Player, or roots tagged Pet or PetSkill.
			// Any other tag on this pet yields false.
			if (col.transform.root.GetChild(0).tag.Equals("Player"))
			{
				if (Math.Abs(base.transform.position.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
			else if (col.transform.root.tag.Equals("Pet") || col.transform.root.tag.Equals("PetSkill"))
			{
				if (Math.Abs(base.transform.position.y - col.transform.root.position.y) <= 1f)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Destroys an incoming bullet not fired by this pet when its current animation is a Skill,
	/// Attack1 or Attack2 that is not flagged as going straight to the player.
	/// </summary>
	public void BulletRemove(Collider col)
	{
		// Skill bullets with either of the two excluded PetDamageName values are never removed
		// here; Attack1 and Attack2 have no such exclusion.
		if (col.GetComponent<EnemyBulletDamage>() != null && col.transform.root.gameObject != base.gameObject && ((!col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera")) || (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack1")) || (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack2"))))
		{
			// The bullet's current animation name is passed on to DestroyObject together with
			// false.
			col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName, false);
		}
	}
}
