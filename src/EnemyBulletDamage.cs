/*
 * Applies a bullet's hit when its trigger collider touches something, with one branch for bullets
 * fired by a pet and one for bullets fired by an enemy or boss. Start reads the owning EnemyBullet
 * once to choose the branch. OnTriggerEnter then rolls dodge, miss and return-damage chances,
 * computes damage through GameFormulas, and hands the result to the player, pet or boss
 * controller, sending Photon RPCs when connected. The target list stops one collider from being
 * hit twice by the same bullet; OnTriggerExit and objects named "OffCollider" clear entries so a
 * later contact can count again.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyBulletDamage : MonoBehaviour
{
	/// <summary>
	/// Owning bullet; its enemy field is the shooter (a pet or a monster), and its
	/// SkeletonAnimation name is passed back to DestroyObject on every hit.
	/// </summary>
	public EnemyBullet bullet;
	/// <summary>
	/// Set only in Start, so OnTriggerEnter and OnTriggerExit branch on the shooter type fixed at
	/// spawn.
	/// </summary>
	bool isPetBullet;
	/// <summary>
	/// Colliders already damaged by this bullet, used to skip duplicate trigger entries.
	/// </summary>
	List<GameObject> target = new List<GameObject>();
	BossControlEvent cBossControl;
	
	/// <summary>
	/// Start must run before any trigger, because isPetBullet defaults to false and a pet bullet
	/// would otherwise be treated as an enemy bullet. Pet bullets are retagged so other colliders
	/// can recognise them by tag.
	/// </summary>
	void Start()
	{
		if (bullet.isFromPet)
		{
			gameObject.tag = "DamagePet";
			isPetBullet = true;
		}
		else
		{
			cBossControl = bullet.enemy.GetComponent<BossControlEvent>();
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Enemy bullets split by scene: the boss scene uses BossInfo and PlayerControllerBoss,
		// other scenes use EnemyInfo and PlayerControlEvent.
		if (!isPetBullet) //Bullet From Boss
		{
			if (GameInformation.SceneName == "ForestBoss") // Boss Fight Mode
			{
				if (col.tag.Equals("Player"))
				{
					// Online, only the client that owns the hit player applies damage, so the hit
					// is not counted once per client.
					if (PhotonNetwork.connected)
					{
						if (!col.transform.parent.GetComponent<PhotonView>().isMine)
						{
							return;
						}
					}

					// A collider already in target is skipped, so overlapping triggers damage it
					// only once until it exits or the list is reset.
					if (target.Contains(col.gameObject))
					{
						return;
					}
					else
					{
						target.Add(col.gameObject);
					}

					bullet.DestroyObject(bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName, false);

					float fRand = Random.Range(0, 1f);
					// Player level is the rounded average of the four equipped items' required
					// levels, e.g. 10+10+11+12 = 43, 43/4 = 10.75, rounded to 11.
					int playerLevel = Mathf.RoundToInt((EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.requiredLevel + EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.requiredLevel + EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.requiredLevel + EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.requiredLevel) / 4f);
					int levelMargin = bullet.enemy.GetComponent<BossInfo>().EnemyLevel - playerLevel;
					float dodgeAffectLevel = -1;
					if (levelMargin > 0)
					{
						// Each level the boss is above the player takes 5 points off the dodge
						// bonus, capped at 0.75 from a 15-level gap on. Example: a 10-level gap
						// gives 0.5; with an agility dodge of 0.6 the bonus becomes 0.1, while
						// with 0.4 it becomes -1.
						dodgeAffectLevel = 5 * levelMargin / 100f;

						if (dodgeAffectLevel > 0.75f)
							dodgeAffectLevel = 0.75f;

						// When the level penalty exceeds the agility dodge, the value -1 pulls the
						// threshold below zero, so Dodge plus the pet bonus must exceed 1 before
						// any dodge can happen.
						if (dodgeAffectLevel > GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility))
						{
							dodgeAffectLevel = -1;
						}
						else
						{
							dodgeAffectLevel = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility) - dodgeAffectLevel;
						}
					}
					else
					{
						// At an equal or higher player level, the full agility dodge applies with
						// no penalty.
						dodgeAffectLevel = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility);
					}

						// One roll in [0,1] is compared with the sum of agility dodge, flat Dodge
						// and the pet's dodge bonus; rolling at or under the sum means a dodge.
						if (fRand <= dodgeAffectLevel + GameInformation.Dodge + GameInformation.PetAdditionalDodgeRateToPlayer)
					{
						PlayerControllerBoss.playerControllerBoss.PlayerDodgeDamage();

						if (PhotonNetwork.connected)
						{
							// Other clients receive the dodge text through an RPC carrying the
							// local player's view ID.
							PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others, PlayerControllerBoss.playerControllerBoss.transform.parent.GetComponent<PhotonView>().viewID, "DodgeDamage", 0);
						}
					}
					else
					{
						// Random.Range with int arguments excludes the upper bound, so
						// tempMaxEnemyAttack itself is never rolled.
						int iEnemyAtk = UnityEngine.Random.Range(bullet.enemy.GetComponent<BossInfo>().tempBaseEnemyAttack, bullet.enemy.GetComponent<BossInfo>().tempMaxEnemyAttack);
						// Defense is raised by the pet's percentage bonus (truncated) before the
						// monster damage formula runs.
						int enemyDamage = GameFormulas.Instance.TotalMonsterDamage(iEnemyAtk, GameInformation.Defense + (int)(GameInformation.Defense * GameInformation.PetAdditionalDefToPlayer), bullet.enemy.GetComponent<BossInfo>().EnemyLevel, GameInformation.PlayerLevel);
	
						if (GameInformation.ReturnDamage > 0 || GameInformation.PetAdditionalReturnDamageToPlayer > 0f)
						{
							float fReturnDamage = UnityEngine.Random.Range(0f, 1f);
	
							// Return damage fires on 15% of hits. The amount is the summed return
							// rate times enemyDamage, truncated, e.g. (0.2 + 0.1) * 50 = 15.
							if (fReturnDamage <= 0.15f)
							{
								bullet.enemy.GetComponent<BossInfo>().ReturnDamage((int)((GameInformation.ReturnDamage + GameInformation.PetAdditionalReturnDamageToPlayer) * enemyDamage));
							}
						}
	
						if (enemyDamage > 0)
						{
							// The bool passed to PlayerTakeDamage is true when the boss is at or
							// right of the player and the player sprite is flipped, or left of the
							// player and not flipped; otherwise it is false.
							if (bullet.enemy.transform.parent.position.x >= col.transform.parent.position.x)
							{
								if (col.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX)
								{
									PlayerControllerBoss.playerControllerBoss.PlayerTakeDamage(enemyDamage, true, 0, 0);
								}
								else
								{
									PlayerControllerBoss.playerControllerBoss.PlayerTakeDamage(enemyDamage, false, 0, 0);
								}
							}
							else
							{
								if (col.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX)
								{
									PlayerControllerBoss.playerControllerBoss.PlayerTakeDamage(enemyDamage, false, 0, 0);
								}
								else
								{
									PlayerControllerBoss.playerControllerBoss.PlayerTakeDamage(enemyDamage, true, 0, 0);
								}
							}
						}
					}
				}
				else if (col.tag.Equals("PetObject"))
				{
					if (PhotonNetwork.connected)
					{
						if (!col.transform.parent.GetComponent<PhotonView>().isMine)
						{
							return;
						}
					}

					if (target.Contains(col.gameObject))
					{
						return;
					}
					else
					{
						target.Add(col.gameObject);
					}

					bullet.DestroyObject(bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName, false);

					// Pets in the boss scene use only petDef, and their hit has no dodge roll.
					int iPetTakenDamageDef = col.gameObject.GetComponent<Pet_Info>().petDef;
					int iEnemyAtk = UnityEngine.Random.Range(bullet.enemy.GetComponent<BossInfo>().tempBaseEnemyAttack, bullet.enemy.GetComponent<BossInfo>().tempMaxEnemyAttack);
	
					if (col.gameObject.GetComponent<BossPetControlEvent>().tempPetAdditionalReturnDamageToCompanion[col.gameObject.GetComponent<BossPetControlEvent>().petEquippedIndex] > 0f)
					{
						// Pet return damage is based on the raw attack roll, not the final damage,
						// and is raised to at least 1.
						int iReturnDamage =(int)(col.gameObject.GetComponent<BossPetControlEvent>().tempPetAdditionalReturnDamageToCompanion[col.gameObject.GetComponent<BossPetControlEvent>().petEquippedIndex] * iEnemyAtk);
						if (iReturnDamage <= 0) { iReturnDamage = 1; }
	                    bullet.enemy.GetComponent<BossInfo>().ReturnDamage(iReturnDamage);
					}
					col.gameObject.GetComponent<BossPetControlEvent>().PetTakeDamage(bullet.enemy, GameFormulas.Instance.TotalMonsterDamage(iEnemyAtk, iPetTakenDamageDef, bullet.enemy.GetComponent<BossInfo>().EnemyLevel, col.gameObject.GetComponent<Pet_Info>().petLevel));
				}
				else if (col.name.Equals("OffCollider"))
				{
					// Reaching the OffCollider object clears every recorded target at once,
					// letting this bullet hit the same colliders again.
					this.target = new List<GameObject>();
				}
			}
			else if (col.tag.Equals("Player"))
			{
				if (PhotonNetwork.connected)
				{
					if (!col.transform.parent.GetComponent<PhotonView>().isMine)
					{
						return;
					}
				}

				bullet.DestroyObject(bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName, false);
	
				float fRand = Random.Range(0, 1f);
				int playerLevel = Mathf.RoundToInt((EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.requiredLevel + EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.requiredLevel + EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.requiredLevel + EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.requiredLevel) / 4f);
				int levelMargin = bullet.enemy.GetComponent<EnemyInfo>().EnemyLevel - playerLevel;
				float dodgeAffectLevel = -1;
				if (levelMargin > 0)
				{
					dodgeAffectLevel = 5 * levelMargin / 100f;

					if (dodgeAffectLevel > 0.75f)
						dodgeAffectLevel = 0.75f;

					if (dodgeAffectLevel > GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility))
					{
						dodgeAffectLevel = -1;
					}
					else
					{
						dodgeAffectLevel = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility) - dodgeAffectLevel;
					}
				}
				else
				{
					dodgeAffectLevel = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility);
				}

				if (fRand <= dodgeAffectLevel + GameInformation.Dodge + GameInformation.PetAdditionalDodgeRateToPlayer)
				{
					PlayerControlEvent.playerControlEvent.PlayerDodgeDamage();

					if (PhotonNetwork.connected)
					{
						PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others, PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().viewID, "DodgeDamage", 0);
					}
				}
				else
				{
					int iEnemyAtk = UnityEngine.Random.Range(bullet.enemy.GetComponent<EnemyInfo>().tempBaseEnemyAttack, bullet.enemy.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
					int enemyDamage = GameFormulas.Instance.TotalMonsterDamage(iEnemyAtk, GameInformation.Defense + (int)(GameInformation.Defense * GameInformation.PetAdditionalDefToPlayer), bullet.enemy.GetComponent<EnemyInfo>().EnemyLevel, GameInformation.PlayerLevel);
	
					if (GameInformation.ReturnDamage > 0 || GameInformation.PetAdditionalReturnDamageToPlayer > 0f)
					{
						float fReturnDamage = UnityEngine.Random.Range(0f, 1f);
	
						if (fReturnDamage <= 0.15f)
						{
							bullet.enemy.GetComponent<EnemyInfo>().ReturnDamage((int)((GameInformation.ReturnDamage + GameInformation.PetAdditionalReturnDamageToPlayer) * enemyDamage));
						}
					}
	
					// With an absorbing companion set, part of the damage moves to that pet, e.g.
					// 0.3 * 50 = 15 absorbed, 35 left for the player, 15 sent to the companion's
					// PetTakeDamage.
					if (PlayerController.playerController.absorbDamageCompanion != null)
					{
						int iAbsorbDamage = 0;
						iAbsorbDamage = (int)(PlayerController.playerController.tempPetAdditionalAbsorbDamageToPlayer * enemyDamage);
						enemyDamage -= iAbsorbDamage;
						PlayerControlEvent.playerControlEvent.PlayerAbsorbDamage();
						if (PhotonNetwork.connected) {
							PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others, PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().viewID, "AbsorbDamage", 0);
						}
						PlayerController.playerController.absorbDamageCompanion.GetComponent<Pet_ControlEvent>().PetTakeDamage(bullet.enemy, iAbsorbDamage);
					}
					// Damage of zero or less, including after absorption, skips the player hit
					// entirely.
					if (enemyDamage > 0)
					{
						if (bullet.enemy.transform.parent.position.x >= col.transform.parent.position.x)
						{
							if (col.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX)
							{
								PlayerControlEvent.playerControlEvent.PlayerTakeDamage(enemyDamage, true);
							}
							else
							{
								PlayerControlEvent.playerControlEvent.PlayerTakeDamage(enemyDamage, false);
							}
						}
						else
						{
							if (col.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX)
							{
								PlayerControlEvent.playerControlEvent.PlayerTakeDamage(enemyDamage, false);
							}
							else
							{
								PlayerControlEvent.playerControlEvent.PlayerTakeDamage(enemyDamage, true);
							}
						}
					}
				}
			}
			else if (col.tag.Substring(0, 3).Equals("Pet") && !col.tag.Equals("PetDamage"))
			{
				bullet.DestroyObject(bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName, false);

				// The pet's defense is its base petDef plus its rounded Defence stat.
				int iPetTakenDamageDef = col.gameObject.GetComponent<Pet_Info>().petDef + Mathf.RoundToInt(col.gameObject.GetComponent<Pet_Info>().Defence);
				int iEnemyAtk = UnityEngine.Random.Range(bullet.enemy.GetComponent<EnemyInfo>().tempBaseEnemyAttack, bullet.enemy.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
				Pet_Info currentPetInfo = col.gameObject.GetComponent<Pet_Info>(); 

				float petDodge = col.gameObject.GetComponent<Pet_Info>().Dodge;
				// Dodge is a percentage: the pet is hit when Dodge/100 is at or under a roll in
				// [0.01,1], so Dodge 30 dodges only rolls below 0.3.
				float fdodge = UnityEngine.Random.Range(0.01f, 1f);
				if(petDodge*0.01f <= fdodge){
					float petConfDamageReflection = col.gameObject.GetComponent<Pet_Info>().DamageReflection * 0.01f;
					float petAdditionalDamageReflection = col.gameObject.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion[col.gameObject.GetComponent<Pet_ControlEvent>().petEquippedIndex];
					if (petAdditionalDamageReflection > 0 || petConfDamageReflection > 0)
					{
						// Reflection adds the configured percentage and the equipped-slot bonus,
						// times attack minus defense; when defense is higher the result is raised
						// to 1.
						int iReturnDamage =(int)((petAdditionalDamageReflection + petConfDamageReflection) * (iEnemyAtk - iPetTakenDamageDef));
						if (iReturnDamage <= 0) { iReturnDamage = 1; }
						bullet.enemy.GetComponent<EnemyInfo>().ReturnDamage(iReturnDamage);

					}

					col.gameObject.GetComponent<Pet_ControlEvent>().PetTakeDamage(bullet.enemy, GameFormulas.Instance.TotalMonsterDamage(iEnemyAtk, iPetTakenDamageDef, bullet.enemy.GetComponent<EnemyInfo>().EnemyLevel, col.gameObject.GetComponent<Pet_Info>().petLevel));
				}else{
					// A dodged pet hit shows a zero damage text instead of taking damage.
					col.gameObject.GetComponent<Pet_ControlEvent>().InstantiateDamageText(0);
				}
			}
		}
		else // Bullet From Pet
		{
			// Colliders with no parent are ignored before the parent tag is read.
			if (col.transform.parent == null)
				return;

			if (col.transform.parent.tag.Equals("EnemyParent"))
			{
				if (col.GetComponent<BossControlEvent>() != null)
				{
					// Bosses flagged StartNoDamage ignore pet bullets entirely.
					if (col.GetComponent<BossControlEvent>().StartNoDamage)
					{
						return;
					}
				}

				if (PhotonNetwork.connected)
				{
					BossInfo enemy_Info = col.GetComponent<BossInfo>();  
	                if(enemy_Info != null){
						// Online, a boss at zero HP or less takes no further pet hits.
						if(col.GetComponent<BossInfo>().tempEnemyHp <= 0){
							return;
						}
	                }
				}
					
				// Outside arena user mode 1, only the owner of the hit object's root PhotonView
				// applies the hit.
				if (ArenaHandler.isUser != 1)
				{
					if (PhotonNetwork.connected)
					{
						if (!col.transform.root.GetComponent<PhotonView>().isMine)
						{
							return;
						}
					}
				}

				if (target.Contains(col.gameObject))
				{
					return;
				}
				else
				{
					target.Add(col.gameObject);
				}

				// Bullets whose animation is "Skill" stay alive after a hit, so one skill can
				// reach several targets, each once via target.
				if(bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName != "Skill"){
					bullet.DestroyObject(bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName, false);
				}

				if(!col.name.Contains("Skill")){
					Pet_Info bulletPetInfo = bullet.enemy.GetComponent<Pet_Info>(); 
					BossInfo enemyHitInfo = col.GetComponent<BossInfo>();
					// Miss chance depends on the pet's star and the monster level; a miss shows a
					// dodge on the boss and stops here.
					if(bulletPetInfo != null && enemyHitInfo != null && GameFormulas.Instance.MissChanceDamagePetToMonster(bulletPetInfo.petStar, enemyHitInfo.EnemyLevel)){
	                    col.GetComponent<BossControlEvent>().EnemyDodgeDamage();
						return;
					}
				}

				if(!col.name.Contains("Skill")){
					// Int Random.Range(1, 3) yields 1 or 2, selecting "Hit Effect 1" or "Hit
					// Effect 2".
					int Animationhitnumber = UnityEngine.Random.Range(1, 3);
					if (BossGenerator.bossGenerator != null && col.GetComponent<BossControlEvent>() != null)
					{
						StartCoroutine(BossGenerator.bossGenerator.CompleteHitAnimation(bullet.enemy.gameObject, col.gameObject, "Hit Effect " + Animationhitnumber, col.GetComponent<BossControlEvent>().hitEffect.gameObject, false));
					}
					if (col.GetComponent<BossControlEvent>() != null)
					{
						// The hit effect is placed 0.4 units toward the side the bullet came from,
						// keeping its y and z.
						if (transform.position.x > col.transform.position.x)
						{
							col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition = new Vector3(-0.4f, col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition.y, col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition.z);
						}
						else
						{
							col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition = new Vector3(0.4f, col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition.y, col.GetComponent<BossControlEvent>().hitEffect.transform.localPosition.z);
						}
						col.GetComponent<BossControlEvent>().HitEffects1(Animationhitnumber);
	
						float Animationnum = Animationhitnumber;
						if (PhotonNetwork.connected)
						{
							// OthersBuffered keeps the RPC buffered, so clients that join later
							// also replay the hit effect.
							col.transform.parent.GetComponent<PhotonView>().RPC("HitEffects1", PhotonTargets.OthersBuffered, Animationnum, col.transform.parent.GetComponent<PhotonView>().viewID);
						}
					}
				}

				if (col.name.Contains("Skill"))
				{
					// Skill colliders deal damage only outside the arena scene and only while
					// PetSubtractHpToEnemy is nonzero.
					if (!GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
					{
						if (bullet.enemy.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy != 0)
						{
							int iAtk = UnityEngine.Random.Range(bullet.enemy.GetComponent<Pet_Info>().petAtkMin, bullet.enemy.GetComponent<Pet_Info>().petAtkMax);

							// Attack is raised by PetSubtractHpToEnemy as a fraction, e.g. 40 +
							// round(40 * 0.25) = 50, before the pet damage formula applies the
							// boss DEF.
							int petSkillDamage = GameFormulas.Instance.PetTotalDamage(iAtk + Mathf.RoundToInt(iAtk * bullet.enemy.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy), col.GetComponent<BossInfo>().tempEnemyDEF, bullet.enemy.GetComponent<Pet_Info>().petLevel, col.GetComponent<BossInfo>().EnemyLevel); 
							if(petSkillDamage <= 1){
								petSkillDamage = 1;
							}
							col.GetComponent<BossControlEvent>().MonsterTextDelay(petSkillDamage, false);
							// Skill hits call EnemyTakeDamage with 4 and the pet's equipped index;
							// normal hits further down use 3 and 0.
							col.GetComponent<BossInfo>().EnemyTakeDamage(petSkillDamage, 4, bullet.enemy.GetComponent<BossPetControlEvent>().petEquippedIndex);
						}
					}
				}
				else
				{
					Pet_Info bulletPetInfo = bullet.enemy.GetComponent<Pet_Info>(); 
					EnemyInfo enemyHitInfo = bullet.enemy.GetComponent<EnemyInfo>();
					Pet_Info petInfo = bullet.GetComponent<Pet_Info>();
	                
					int iAtk = UnityEngine.Random.Range(bullet.enemy.GetComponent<Pet_Info>().petAtkMin, bullet.enemy.GetComponent<Pet_Info>().petAtkMax);
					float iDamage = 0f;
					if (col.GetComponent<BossInfo>() != null)
					{
						// Normal pet damage is attack minus the target's DEF, with no level
						// factor; BossInfo is checked first, then EnemyInfo, and with neither,
						// attack is used as is.
						iDamage = iAtk - col.GetComponent<BossInfo>().tempEnemyDEF;
					}
					else if (col.GetComponent<EnemyInfo>() != null)
					{
						iDamage = iAtk - col.GetComponent<EnemyInfo>().tempEnemyDEF;
					}
					else
					{
						iDamage = iAtk;
					}

					int iPetDamage = Mathf.RoundToInt(iDamage);

					// GetComponentInChildren also searches the collider's own object, so the flag
					// is set on the first EnemyControlEvent found there or in a child.
					col.GetComponentInChildren<EnemyControlEvent>().isPetWillDamage = true;

					// Damage is raised to at least 1, so a 30 attack against 45 DEF still deals 1.
					if (iPetDamage <= 1)
					{
						iPetDamage = 1;
					}

					if (col.GetComponent<BossInfo>() != null)
					{
						col.GetComponent<BossControlEvent>().MonsterTextDelay(iPetDamage, false);
					}

					// Damage text and damage are applied only to targets with BossInfo.
					if (col.GetComponent<BossInfo>() != null)
					{
						col.GetComponent<BossInfo>().EnemyTakeDamage(iPetDamage, 3, 0);
					}
				}
			}
			else if (col.name.Equals("OffCollider"))
			{
				this.target = new List<GameObject>();
			}
	
		}
	}
	
	/// <summary>
	/// Only enemy bullets in the boss scene track targets, so only they remove a collider on exit,
	/// letting it be hit again when it re-enters.
	/// </summary>
	public void OnTriggerExit(Collider col)
	{
	    if (!isPetBullet)
	    {
	        if (GameInformation.SceneName == "ForestBoss")
	        {
	            if (target.Contains(col.gameObject))
	            {
	                target.Remove(col.gameObject);
	            }
	        }
	    }
	}
}
