/*
 * Applies a pet's effects to three kinds of target: the local player, another pet and an enemy.
 * CheckBuff tops up the player's HP and MP when they fall below a threshold. It also adds stat
 * bonuses into the running totals in GameInformation and records each amount and duration in the
 * player controller's slot arrays at petEquippedIndex. CheckBuffForCompanion changes another pet's
 * Pet_Info stats and writes into that pet's own slot arrays. CheckDebuff subtracts from an enemy's
 * values and, when Photon is connected, sends the results to other clients through buffered RPCs.
 * Amounts of 1 or less usually count as a fraction of a base value, larger ones as flat points.
 */
using UnityEngine;

public partial class Pet_ControlEvent : MonoBehaviour {

	/// <summary>
	/// Each block is tested on its own, so one call can apply any mix of effects. The
	/// GameInformation totals grow with every call, while each slot array entry is overwritten with
	/// this pet's amount and duration.
	/// </summary>
	public void CheckBuff()
	{
		//HP only HP []
		if (PetAdditionalHpToPlayer > 0 && (PetHpRequiredToPlayer * GameInformation.MaxHp) >= GameInformation.CurHp) 
		{

			// The heal runs only when CurHp is at or below PetHpRequiredToPlayer times MaxHp; with
			// 0.5 and MaxHp 200 it fires at CurHp 100 or less. An amount of 1 or less is a
			// fraction of MaxHp: 0.25 with MaxHp 200 adds 50, and exactly 1 restores a full MaxHp
			// rather than 1 point.
			if (PetAdditionalHpToPlayer <= 1f) {
				GameInformation.CurHp += PetAdditionalHpToPlayer * GameInformation.MaxHp;
				
			} else {
				// Above 1 the amount is flat points, so 30 adds exactly 30 HP.
				GameInformation.CurHp +=  PetAdditionalHpToPlayer;

			}
			
			//Check the current hp (for instance) and upper then do a reassigning to upperbound
			if (GameInformation.CurHp > GameInformation.MaxHp) {
				// Caps the heal so that, for example, CurHp 180 plus a 50 heal with MaxHp 200 ends
				// at 200, not 230.
				GameInformation.CurHp = GameInformation.MaxHp;
			}

			// When networked, the controller's playerHp is set to the new value so the player
			// object carries the healed HP too.
			if (PhotonNetwork.connected) {
				PlayerControllerParent.GetController ().playerHp = GameInformation.CurHp;
			}

            // Refreshes the HP slider after CurHp has changed and been clamped.
            GeneratorParent.forestGenerator.HpSliderChange ();

		}

		//HP only HP
		if (PetAdditionalHpRegenToPlayer > 0 && (PetHpRegenRequiredToPlayer * GameInformation.MaxHp) >= GameInformation.CurHp) {

			// Regen uses the same threshold test as the heal, but nothing is restored here. The
			// amount is added to the GameInformation total, and this pet's amount and duration are
			// stored in its slot.
			GameInformation.PetAdditionalHpRegenToPlayer += PetAdditionalHpRegenToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalHpRegenToPlayer [petEquippedIndex] = PetAdditionalHpRegenToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalHpRegenToPlayerDuration [petEquippedIndex] = PetAdditionalHpRegenToPlayerDuration;

		}

		//MP only MP []
		if (PetAdditionalMpToPlayer > 0 && (PetMpRequiredToPlayer * GameInformation.MaxMp) >= GameInformation.CurMp) 
		{

			// Same fraction or flat rule as HP, measured against MaxMp. Unlike the HP block, this
			// block has no networked branch.
			if (PetAdditionalMpToPlayer <= 1f) {
				GameInformation.CurMp += PetAdditionalMpToPlayer * GameInformation.MaxMp;

			} else {
				GameInformation.CurMp +=  PetAdditionalMpToPlayer;

			}

			//Check the current mp (for instance) and upper then do a reassigning to upperbound
			if (GameInformation.CurMp > GameInformation.MaxMp) {
				// Clamps CurMp to MaxMp, as with HP.
				GameInformation.CurMp = GameInformation.MaxMp;
			}

			// Redraws the MP slider so it shows the clamped value.
			GeneratorParent.forestGenerator.MpSliderChange ();

		}

		//MP only MP
		if (PetAdditionalMpRegenToPlayer > 0 && (PetMpRegenRequiredToPlayer * GameInformation.MaxMp) >= GameInformation.CurMp) {

			// MP regen mirrors HP regen: the total is incremented and the slot entry for
			// petEquippedIndex is overwritten.
			GameInformation.PetAdditionalMpRegenToPlayer += PetAdditionalMpRegenToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalMpRegenToPlayer [petEquippedIndex] = PetAdditionalMpRegenToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalMpRegenToPlayerDuration [petEquippedIndex] = PetAdditionalMpRegenToPlayerDuration;

		}



		// From here on, buffs have no HP or MP threshold. Any nonzero amount, negative ones
		// included, is added to its GameInformation total and recorded in this pet's slot.
		if (PetAdditionalAttackDamageToPlayer != 0) {

			GameInformation.PetAdditionalAttackDamageToPlayer += PetAdditionalAttackDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalAttackDamageToPlayer [petEquippedIndex] = PetAdditionalAttackDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalAttackDamageToPlayerDuration [petEquippedIndex] = PetAdditionalAttackDamageToPlayerDuration;

		}

		// Attack speed follows the same add-and-record pattern as attack damage.
		if (PetAdditionalAttackSpeedToPlayer != 0) {
			GameInformation.PetAdditionalAttackSpeedToPlayer += PetAdditionalAttackSpeedToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalAttackSpeedToPlayer [petEquippedIndex] = PetAdditionalAttackSpeedToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalAttackSpeedToPlayerDuration [petEquippedIndex] = PetAdditionalAttackSpeedToPlayerDuration;

		}


		// Crit damage bonus, added and recorded per slot like the blocks above.
		if (PetAdditionalCritDamageToPlayer != 0) {

			GameInformation.PetAdditionalCritDamageToPlayer += PetAdditionalCritDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalCritDamageToPlayer [petEquippedIndex] = PetAdditionalCritDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalCritDamageToPlayerDuration [petEquippedIndex] = PetAdditionalCritDamageToPlayerDuration;

		}
		// Crit rate bonus, same pattern.
		if (PetAdditionalCritRateToPlayer != 0) {

			GameInformation.PetAdditionalCritRateToPlayer += PetAdditionalCritRateToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalCritRateToPlayer [petEquippedIndex] = PetAdditionalCritRateToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalCritRateToPlayerDuration [petEquippedIndex] = PetAdditionalCritRateToPlayerDuration;

		}

		// Skill bonus damage, same pattern.
		if (PetAdditionalSkillBonusDamageToPlayer != 0) {

			GameInformation.PetAdditionalSkillBonusDamageToPlayer += PetAdditionalSkillBonusDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalSkillBonusDamageToPlayer [petEquippedIndex] = PetAdditionalSkillBonusDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalSkillBonusDamageToPlayerDuration [petEquippedIndex] = PetAdditionalSkillBonusDamageToPlayerDuration;

		}
		// Hit rate bonus, same pattern.
		if (PetAdditionalHitRateToPlayer != 0) {

			GameInformation.PetAdditionalHitRateToPlayer += PetAdditionalHitRateToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalHitRateToPlayer [petEquippedIndex] = PetAdditionalHitRateToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalHitRateToPlayerDuration [petEquippedIndex] = PetAdditionalHitRateToPlayerDuration;

		}
		// Defence bonus, same pattern.
		if (PetAdditionalDefToPlayer != 0) {

			GameInformation.PetAdditionalDefToPlayer += PetAdditionalDefToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalDefToPlayer [petEquippedIndex] = PetAdditionalDefToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalDefToPlayerDuration [petEquippedIndex] = PetAdditionalDefToPlayerDuration;

		}


		// Dodge rate bonus, same pattern.
		if (PetAdditionalDodgeRateToPlayer != 0) {

			GameInformation.PetAdditionalDodgeRateToPlayer += PetAdditionalDodgeRateToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalDodgeRateToPlayer [petEquippedIndex] = PetAdditionalDodgeRateToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalDodgeRateToPlayerDuration [petEquippedIndex] = PetAdditionalDodgeRateToPlayerDuration;

		}
		// Armor points bonus, same pattern.
		if (PetAdditionalArmorPointsToPlayer != 0) {

			GameInformation.PetAdditionalArmorPointsToPlayer += PetAdditionalArmorPointsToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalArmorPointsToPlayer [petEquippedIndex] = PetAdditionalArmorPointsToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalArmorPointsToPlayerDuration [petEquippedIndex] = PetAdditionalArmorPointsToPlayerDuration;

		}
		// Return damage bonus, same pattern.
		if (PetAdditionalReturnDamageToPlayer != 0) {

			GameInformation.PetAdditionalReturnDamageToPlayer += PetAdditionalReturnDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalReturnDamageToPlayer [petEquippedIndex] = PetAdditionalReturnDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalReturnDamageToPlayerDuration [petEquippedIndex] = PetAdditionalReturnDamageToPlayerDuration;

		}
		// Poison bonus, same pattern.
		if (PetAdditionalPoisonToPlayer != 0) {

			GameInformation.PetAdditionalPoisonToPlayer += PetAdditionalPoisonToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalPoisonToPlayer [petEquippedIndex] = PetAdditionalPoisonToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalPoisonToPlayerDuration [petEquippedIndex] = PetAdditionalPoisonToPlayerDuration;

		}
		// Stun bonus, same pattern.
		if (PetAdditionalStunToPlayer != 0) {

			GameInformation.PetAdditionalStunToPlayer += PetAdditionalStunToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalStunToPlayer [petEquippedIndex] = PetAdditionalStunToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalStunToPlayerDuration [petEquippedIndex] = PetAdditionalStunToPlayerDuration;

		}
		// Freeze bonus, same pattern.
		if (PetAdditionalFreezeToPlayer != 0) {

			GameInformation.PetAdditionalFreezeToPlayer += PetAdditionalFreezeToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalFreezeToPlayer [petEquippedIndex] = PetAdditionalFreezeToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalFreezeToPlayerDuration [petEquippedIndex] = PetAdditionalFreezeToPlayerDuration;

		}



		// Absorb damage is kept in single controller fields rather than slot arrays, and it adds
		// nothing to GameInformation. The controller also remembers this pet's GameObject, so a
		// later call from another pet replaces both the pet and its values.
		if (PetAdditionalAbsorbDamageToPlayer != 0) {

			PlayerControllerParent.GetController ().absorbDamageCompanion = this.gameObject;
			PlayerControllerParent.GetController ().tempPetAdditionalAbsorbDamageToPlayer = PetAdditionalAbsorbDamageToPlayer;
			PlayerControllerParent.GetController ().tempPetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;
		}



	}

	/// <summary>
	/// petBuffed must carry both Pet_Info and Pet_ControlEvent, or the field accesses throw. Values
	/// are written into the buffed pet's arrays at this pet's petEquippedIndex, not the buffed
	/// pet's own index.
	/// </summary>
	public void CheckBuffForCompanion(GameObject petBuffed)
	{

	
		// Any nonzero value enters this block. Negative amounts also take the fractional branch,
		// because they are 1 or less.
		if (PetAdditionalHpToCompanion != 0) {

			if (PetAdditionalHpToCompanion <= 1f) {
				// Fraction of origPetHp: 0.1 with origPetHp 500 adds 50 to tempPetHp.
				petBuffed.GetComponent<Pet_Info> ().tempPetHp += PetAdditionalHpToCompanion * petBuffed.GetComponent<Pet_Info> ().origPetHp;

			} else {
				petBuffed.GetComponent<Pet_Info> ().tempPetHp += PetAdditionalHpToCompanion;

			}

			// Caps tempPetHp at origPetHp, so this buff heals but never raises HP above the pet's
			// original value.
			if (petBuffed.GetComponent<Pet_Info> ().tempPetHp >= petBuffed.GetComponent<Pet_Info> ().origPetHp) {
				petBuffed.GetComponent<Pet_Info> ().tempPetHp = petBuffed.GetComponent<Pet_Info> ().origPetHp;
			}




		}

		if (PetAdditionalAttackToCompanion != 0) {

			if (PetAdditionalAttackToCompanion <= 1f) {
				// The fraction applies to the current min and max, rounded: 0.2 of 12 is 2.4,
				// which rounds to 2, giving 14. Because the base is the current value, applying it
				// again compounds.
				petBuffed.GetComponent<Pet_Info> ().petAtkMin += Mathf.RoundToInt (PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info> ().petAtkMin);
				petBuffed.GetComponent<Pet_Info> ().petAtkMax += Mathf.RoundToInt (PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info> ().petAtkMax);

			} else {
				// The flat amount is truncated to int, so 5.7 adds 5 to both min and max.
				petBuffed.GetComponent<Pet_Info> ().petAtkMin += (int)PetAdditionalAttackToCompanion;
				petBuffed.GetComponent<Pet_Info> ().petAtkMax += (int)PetAdditionalAttackToCompanion;

			}

			// Stores this pet's amount and duration in the buffed pet's attack slot arrays.
			petBuffed.GetComponent<Pet_ControlEvent> ().tempPetAdditionalAttackToCompanion [petEquippedIndex] = PetAdditionalAttackToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent> ().tempPetAdditionalAttackToCompanionDuration [petEquippedIndex] = PetAdditionalAttackToCompanionDuration;

		}



		if (PetAdditionalDefToCompanion != 0) {

			// Defence uses the same rule: 0.25 of petDef 20 adds 5, and a flat 3.9 adds 3.
			if (PetAdditionalDefToCompanion <= 1f) {
				petBuffed.GetComponent<Pet_Info> ().petDef += Mathf.RoundToInt(PetAdditionalDefToCompanion * petBuffed.GetComponent<Pet_Info> ().petDef);

			} else {
				petBuffed.GetComponent<Pet_Info> ().petDef += (int)PetAdditionalDefToCompanion;

			}

			// Stores this pet's defence amount and duration in the buffed pet's slot arrays.
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalDefToCompanion [petEquippedIndex] = PetAdditionalDefToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalDefToCompanionDuration [petEquippedIndex] = PetAdditionalDefToCompanionDuration;

		}

		// Return damage changes no stat here; only the amount and duration are recorded on the
		// buffed pet.
		if (PetAdditionalReturnDamageToCompanion != 0) {

			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion [petEquippedIndex] = PetAdditionalReturnDamageToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanionDuration [petEquippedIndex] = PetAdditionalReturnDamageToCompanionDuration;

		}


		if (PetAdditionalMovementSpeedToCompanion != 0) {

				// Movement speed has no flat branch and always scales proportionally. 0.5 with
				// speed 4 gives 6, and the time scale gets the same factor.
				petBuffed.GetComponent<Pet_ControlEvent> ().petMovementSpeed += (PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent> ().petMovementSpeed) ;
				petBuffed.GetComponent<Pet_ControlEvent> ().petMovementSpeedTimeScale  += (PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent> ().petMovementSpeedTimeScale) ;

				// Stores the movement amount and duration in the buffed pet's slot arrays.
				petBuffed.GetComponent<Pet_ControlEvent> ().tempPetAdditionalMovementSpeedToCompanion [petEquippedIndex] = PetAdditionalMovementSpeedToCompanion;
				petBuffed.GetComponent<Pet_ControlEvent> ().tempPetAdditionalMovementSpeedToCompanionDuration [petEquippedIndex] = PetAdditionalMovementSpeedToCompanionDuration;


		}


		if (PetAdditionalAttackSpeedToCompanion != 0) {

			// Attack speed scales only the time scale, proportionally: 0.2 with 1.0 gives 1.2.
			petBuffed.GetComponent<Pet_ControlEvent> ().petAttackSpeedTimeScale  += (PetAdditionalAttackSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent> ().petAttackSpeedTimeScale) ;

			// Stores the attack speed amount and duration in the buffed pet's slot arrays.
			petBuffed.GetComponent<Pet_ControlEvent> ().tempPetAdditionalAttackSpeedToCompanion [petEquippedIndex] = PetAdditionalAttackSpeedToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent> ().tempPetAdditionalAttackSpeedToCompanionDuration [petEquippedIndex] = PetAdditionalAttackSpeedToCompanionDuration;
	
	}

	}
	/// <summary>
	/// monsterDebuffed needs EnemyInfo and EnemyControlEvent. When networked, its parent transform
	/// must also hold a PhotonView whose scripts handle the RPC names used below.
	/// </summary>
	public void CheckDebuff(GameObject monsterDebuffed)
	{

		if (PetSubtractAttackToEnemy != 0) {

			// A fraction cuts the current value: 0.3 of tempBaseEnemyAttack 40 removes 12, leaving
			// 28. Base and max are each cut by their own rounded share.
			if (PetSubtractAttackToEnemy <= 1f) {
				monsterDebuffed.GetComponent<EnemyInfo> ().tempBaseEnemyAttack -= Mathf.RoundToInt (PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<EnemyInfo> ().tempBaseEnemyAttack);
				monsterDebuffed.GetComponent<EnemyInfo> ().tempMaxEnemyAttack -= Mathf.RoundToInt (PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<EnemyInfo> ().tempMaxEnemyAttack);

			} else {
				// A flat amount is truncated to int before subtraction, so 7.8 removes 7 from both
				// base and max.
				monsterDebuffed.GetComponent<EnemyInfo> ().tempBaseEnemyAttack -= (int) PetSubtractAttackToEnemy;
				monsterDebuffed.GetComponent<EnemyInfo> ().tempMaxEnemyAttack  -= (int) PetSubtractAttackToEnemy;

			}

			// The enemy's slot arrays take int, so the amount is cast before it is stored at this
			// pet's index.
			monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractAttackToEnemy [petEquippedIndex] = (int) PetSubtractAttackToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractAttackToEnemyDuration [petEquippedIndex] = PetSubtractAttackToEnemyDuration;

			if (PhotonNetwork.connected) {
				// Sends the new attack values, then the whole slot arrays, not just this pet's
				// entry. OthersBuffered skips the sender and keeps the calls for clients who join
				// later.
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempBaseEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo> ().tempBaseEnemyAttack);
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempMaxEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo> ().tempMaxEnemyAttack);

				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempPetSubtractAttackToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractAttackToEnemy);
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempPetSubtractAttackToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractAttackToEnemyDuration);




			}

		}
		if (PetSubtractDefToEnemy != 0) {
			if (PetSubtractDefToEnemy <= 1f) {
				// Defence cut follows the attack rule: 0.25 of tempEnemyDEF 16 removes 4, and a
				// flat 5.5 removes 5.
				monsterDebuffed.GetComponent<EnemyInfo> ().tempEnemyDEF -= Mathf.RoundToInt(PetSubtractDefToEnemy * monsterDebuffed.GetComponent<EnemyInfo> ().tempEnemyDEF);

			} else {
				monsterDebuffed.GetComponent<EnemyInfo> ().tempEnemyDEF -= (int) PetSubtractDefToEnemy;


			}

			// Stores the defence cut and its duration in the enemy's slot arrays at this pet's
			// index.
			monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractDefToEnemy [petEquippedIndex] = (int)PetSubtractDefToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractDefToEnemyDuration [petEquippedIndex] = PetSubtractDefToEnemyDuration;

			if (PhotonNetwork.connected) {
				// Sends the new defence value and both arrays to the other clients.
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempEnemyDEF", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo> ().tempEnemyDEF);
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempPetSubtractDefToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractDefToEnemy);
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempPetSubtractDefToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractDefToEnemyDuration);

			}
				
		}


		if (PetSubtractMovementSpeedToEnemy != 0) {

			// Movement slow is always proportional: 0.25 with speed 8 leaves 6, and an amount of 1
			// drops both speed and time scale to zero.
			monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyMoveSpeed -= (PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyMoveSpeed);
			monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyMoveSpeedTimescale  -= (PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyMoveSpeedTimescale);


			// Stores the slow amount and duration in the enemy's slot arrays at this pet's index.
			monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractMovementSpeedToEnemy [petEquippedIndex] = PetSubtractMovementSpeedToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractMovementSpeedToEnemyDuration [petEquippedIndex] = PetSubtractMovementSpeedToEnemyDuration;

			if (PhotonNetwork.connected) {
				// Sends both speed values and both arrays, in the same buffered way as attack.
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("EnemyMoveSpeed", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyMoveSpeed);
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("EnemyMoveSpeedTimescale", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyMoveSpeedTimescale);


				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempPetSubtractMovementSpeedToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractMovementSpeedToEnemy);
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempPetSubtractMovementSpeedToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractMovementSpeedToEnemyDuration);



			}

		}

		if (PetSubtractAttackSpeedToEnemy != 0) {
			// Attack speed slow scales the enemy's time scale proportionally: 0.5 of 1.0 leaves
			// 0.5.
			monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyAttackSpeedTimescale -= (PetSubtractAttackSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyAttackSpeedTimescale);
			// Stores the attack speed cut and duration in the enemy's slot arrays at this pet's
			// index.
			monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractAttackSpeedToEnemy[petEquippedIndex] = PetSubtractAttackSpeedToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractAttackSpeedToEnemyDuration [petEquippedIndex] = PetSubtractAttackSpeedToEnemyDuration;
			if (PhotonNetwork.connected) {
				// Sends the time scale first, then the two arrays, to the other clients.
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("EnemyAttackSpeedTimescale", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().enemyAttackSpeedTimescale);
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempPetSubtractAttackSpeedToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractAttackSpeedToEnemy);
				monsterDebuffed.transform.parent.GetComponent<PhotonView> ().RPC ("TempPetSubtractAttackSpeedToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent> ().tempPetSubtractAttackSpeedToEnemyDuration);

			}

		}

	}

}
