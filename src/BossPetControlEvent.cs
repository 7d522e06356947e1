/*
 * Drives one combat companion in a boss fight. Each physics step it picks the nearest live object
 * tagged EnemyParent, walks to a randomized spot within attack range, then plays a random allowed
 * move whose hits are spawned as bullet objects at listed delays. A single petBehaviourEvent value
 * carries the loop: WalkToPlayer searches and chases, Attack picks a move and parks the state at
 * Idle, and the CompleteAnim coroutine sets WalkToPlayer again once the animation's time has
 * passed. Damage, death, hit effects and hp bar changes are applied locally and, when connected
 * through Photon, mirrored to other clients through RPCs. Buff and debuff methods copy this pet's
 * stat fields onto the player's global stats, other companions or enemies, recording each value
 * and duration in per-slot arrays indexed by petEquippedIndex.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class BossPetControlEvent : MonoBehaviour {
	
	/// <summary>
	/// FixedUpdate acts on WalkToPlayer and Attack, stops on Dying, and waits in Idle until
	/// CompleteAnim sets WalkToPlayer; PetTakeDamage sets Hit but ends by setting WalkToPlayer.
	/// </summary>
	public enum PetBehaviourEvent { Attack, Hit, Dying, WalkToPlayer, Idle, Flee }
	private PetBehaviourEvent petBehaviourEvent;
	
	#region MonsterBuff
	public string OriginalName;
	public string InitialName;
	public string petTypeName;
	/// <summary>
	/// Slot of this pet among equipped companions; it indexes the four-element arrays built in
	/// Awake, so it must lie in 0 to 3 for them, and it also selects this pet's slot in the
	/// player's and enemies' per-slot arrays.
	/// </summary>
	public int petEquippedIndex;
	public int petPositionIndex;

	/// <summary>
	/// Start copies petDistanceToPlayer into tempPetDistanceToPlayer and, when online and owned,
	/// sends these distances to other clients through InstantiatePetData.
	/// </summary>
	public float petDistanceToPlayer;
	public float tempPetDistanceToPlayer;
	public float petMovementDistance;
	public float petMinusMovementDistance;
	/// <summary>
	/// Reach along x for each move: PetCanAttackTarget allows 5 extra units on each side,
	/// InstantiateBullet gives bullets this reach plus 30, and ChasePlayer stands off by
	/// petAttack1Distance minus randX.
	/// </summary>
	public float petAttack1Distance;
	public float petAttack2Distance;
	public float petSkillDistance;
	
	/// <summary>
	/// Passed as the maximum step to Vector2.MoveTowards once per FixedUpdate, so it is distance
	/// per physics step rather than per second.
	/// </summary>
	public float petMovementSpeed;
	public float petMovementSpeedTimeScale;
	/// <summary>
	/// Spine time scale for attack animations; CompleteAnim divides the clip length by it, so a
	/// value of 2 ends a 1.2 s clip's wait after 0.6 s.
	/// </summary>
	public float petAttackSpeedTimeScale;
	
	/// <summary>
	/// Values that buffs from other companions put on this pet, indexed by the giver's
	/// petEquippedIndex; allocated with four entries in Awake, and only on the owning or offline
	/// client.
	/// </summary>
	public float[] tempPetAdditionalAttackToCompanion;
	public float[] tempPetAdditionalDefToCompanion;
	public float[] tempPetAdditionalCritRateToCompanion;
	public float[] tempPetAdditionalCritDamageToCompanion;
	public float[] tempPetAdditionalReturnDamageToCompanion;
	public float[] tempPetAdditionalMovementSpeedToCompanion;
	public float[] tempPetAdditionalAttackSpeedToCompanion;
	
	/// <summary>
	/// Fractions of max hp or mp at or below which CheckBuff applies the matching heal or regen;
	/// e.g. 0.5 with MaxHp 1000 lets the heal apply only while CurHp is 500 or less.
	/// </summary>
	public float PetHpRequiredToPlayer;
	public float PetHpRegenRequiredToPlayer;
	public float PetMpRequiredToPlayer;
	public float PetMpRegenRequiredToPlayer;
	
	/// <summary>
	/// Buff amounts: for player hp and mp, values of 1 or less are fractions of the maximum and
	/// larger ones flat amounts, while companion attack and defense use 9 as the same cut-off.
	/// </summary>
	public float PetAdditionalHpToPlayer;
	public float PetAdditionalHpRegenToPlayer;
	public float PetAdditionalMpToPlayer;
	public float PetAdditionalMpRegenToPlayer;
	
	public float PetAdditionalAttackDamageToPlayer;
	public float PetAdditionalAttackSpeedToPlayer;
	public float PetAdditionalCritDamageToPlayer;
	public float PetAdditionalCritRateToPlayer;
	public float PetAdditionalSkillBonusDamageToPlayer;
	public float PetAdditionalHitRateToPlayer;
	
	public float PetAdditionalDefToPlayer;
	public float PetAdditionalDodgeRateToPlayer;
	public float PetAdditionalArmorPointsToPlayer;
	public float PetAdditionalReturnDamageToPlayer;
	public float PetAdditionalPoisonToPlayer;
	public float PetAdditionalStunToPlayer;
	public float PetAdditionalFreezeToPlayer;
	public float PetAdditionalAbsorbDamageToPlayer;

	public float PetAdditionalHpToCompanion;
	public float PetAdditionalAttackToCompanion;
	public float PetAdditionalDefToCompanion;
	public float PetAdditionalCritRateToCompanion;
	public float PetAdditionalCritDamageToCompanion;
	public float PetAdditionalReturnDamageToCompanion;
	public float PetAdditionalMovementSpeedToCompanion;
	public float PetAdditionalAttackSpeedToCompanion;
	
	/// <summary>
	/// Amounts CheckDebuff removes from a hit enemy; attack and defense values of 9 or less act as
	/// fractions of the enemy's current value.
	/// </summary>
	public float PetSubtractHpToEnemy;
	public float PetSubtractAttackToEnemy;
	public float PetSubtractDefToEnemy;
	public float PetSubtractCritRateToEnemy;
	public float PetSubtractCritDamageToEnemy;
	public float PetSubtractMovementSpeedToEnemy;
	public float PetSubtractAttackSpeedToEnemy;

	/// <summary>
	/// Durations copied beside each buff or debuff into the receiver's per-slot duration arrays;
	/// this class only writes them.
	/// </summary>
	public float PetAdditionalHpRegenToPlayerDuration;
	public float PetAdditionalMpRegenToPlayerDuration;
	public float PetAdditionalAttackDamageToPlayerDuration;
	public float PetAdditionalAttackSpeedToPlayerDuration;
	public float PetAdditionalCritDamageToPlayerDuration;
	public float PetAdditionalCritRateToPlayerDuration;
	public float PetAdditionalSkillBonusDamageToPlayerDuration;
	public float PetAdditionalHitRateToPlayerDuration;

	public float PetAdditionalDefToPlayerDuration;
	public float PetAdditionalDodgeRateToPlayerDuration;
	public float PetAdditionalArmorPointsToPlayerDuration;
	public float PetAdditionalReturnDamageToPlayerDuration;
	public float PetAdditionalPoisonToPlayerDuration;
	public float PetAdditionalStunToPlayerDuration;
	public float PetAdditionalFreezeToPlayerDuration;
	public float PetAdditionalAbsorbDamageToPlayerDuration;

	public float PetAdditionalHpToCompanionDuration;
	public float PetAdditionalAttackToCompanionDuration;
	public float PetAdditionalDefToCompanionDuration;
	public float PetAdditionalCritRateToCompanionDuration;
	public float PetAdditionalCritDamageToCompanionDuration;
	public float PetAdditionalMovementSpeedToCompanionDuration;
	public float PetAdditionalAttackSpeedToCompanionDuration;

	public float PetSubtractHpToEnemyDuration;
	public float PetSubtractAttackToEnemyDuration;
	public float PetSubtractDefToEnemyDuration;
	public float PetSubtractCritRateToEnemyDuration;
	public float PetSubtractCritDamageToEnemyDuration;
	public float PetAdditionalReturnDamageToCompanionDuration;
	public float PetSubtractMovementSpeedToEnemyDuration;
	public float PetSubtractAttackSpeedToEnemyDuration;

	/// <summary>
	/// Durations paired with the per-slot companion buff arrays above, with the same indexing and
	/// allocation.
	/// </summary>
	public float[] tempPetAdditionalAttackToCompanionDuration;
	public float[] tempPetAdditionalDefToCompanionDuration;
	public float[] tempPetAdditionalCritRateToCompanionDuration;
	public float[] tempPetAdditionalCritDamageToCompanionDuration;
	public float[] tempPetAdditionalReturnDamageToCompanionDuration;
	public float[] tempPetAdditionalMovementSpeedToCompanionDuration;
	public float[] tempPetAdditionalAttackSpeedToCompanionDuration;
	#endregion
	
	/// <summary>
	/// The Spine skeleton whose animation name, loop flag, time scale and FlipX this class sets for
	/// every move.
	/// </summary>
	public SkeletonAnimation pet;
	public bool premiumCompanion;
	
	/// <summary>
	/// Spine hit spark that HitEffectsDelay switches on and replays.
	/// </summary>
	public SkeletonAnimation hitEffect;
	public GameObject hitEffect2Obj2;
	
	/// <summary>
	/// Anchor whose position is where InstantiateDamageText spawns the damage number.
	/// </summary>
	[SerializeField]
	private GameObject spawnPointMonsterText;

	public GameObject farthestEnemy;
	public GameObject petType;
	
	/// <summary>
	/// tempSkillCooldown counts down by Time.deltaTime in FixedUpdate and is reset to zero once it
	/// goes negative.
	/// </summary>
	public float origSkillCooldown;
	public float tempSkillCooldown;

	/// <summary>
	/// Set in Awake to a whole number from 1 to 7, since the int overload of Random.Range excludes
	/// the upper bound.
	/// </summary>
	private float randomCooldownFromStart;
	
	/// <summary>
	/// Fetched in Start from the boss generator's panel; FixedUpdate and SetAttack read its
	/// IsUseSkill and IsDying flags.
	/// </summary>
	private ControllerScreen controllerScreen;
	
	public int randomAttack;
	private int randomStandby;
	private float randomFlee;
	
	public bool isRandomStandby;
	public bool isRandomFlee;
	
	[SerializeField]
    private bool attack1Different;
	[SerializeField]
    private bool attack2Different;
	[SerializeField]
    private bool skillDifferent;
	
	/// <summary>
	/// How many hits SetAttack spawns for each move; zero means the move spawns no bullet at all.
	/// </summary>
	[SerializeField]
	private float totalNumberAttack1;
	[SerializeField]
	private float totalNumberAttack2;
	[SerializeField]
	private float totalNumberSkill;
	
	/// <summary>
	/// Delays in seconds between successive hits; each list needs at least as many entries as its
	/// matching total.
	/// </summary>
	[SerializeField]
	private List<float> frameForAttack1;
	[SerializeField]
	private List<float> frameForAttack2;
	[SerializeField]
	private List<float> frameForSkill;
	
	[SerializeField]
	private float frameForLastHitSkill;

	[SerializeField]
	private float cutsceneDelay;
	
	private bool isBackToPosition;
	private bool isBackToPositionDone;
	private bool isPlayerFlip;
	private float playerOrigPosition;
	private float timeForBackToPosition;
	
	public GameObject closestEnemy;
	public GameObject targetEnemy;
	public GameObject targetEnemyForArcher;
	private bool isFindingRangeToAttack;
	private bool isFindingRangeToAttackMoveRight;
	private bool isFindingRangeToAttackDone;
	
	#region Skills Toggle
	public bool disRegardSkill1;
	public bool hasSkill1;
	public bool hasSkill2;
	public bool willIgnoreBounce;
	/// <summary>
	/// One flag per giving slot: the trigger handlers apply a companion buff from that slot only
	/// while its flag is true and then clear it; leaving the area of an on-and-off area skill sets
	/// it again.
	/// </summary>
	public bool[] isPetWillBuffCompanion;
	public bool isPetWillBuffPlayer;
	public bool skillBuffIncludeItself;
	public bool skillBuffIncludeCompanion;
	public bool skillBuffIncludePlayer;
	public bool skillDebuff;
	public bool isBulletSkillFollowPosition;
	public bool isSkillAOEOnAndOff;
	public bool isSkillBaseOnDistance;

	/// <summary>
	/// Summons stop acting in FixedUpdate once summonTime is zero or less, are marked Dying after
	/// their Dying or Exit clip, and are left alone by PlayerDead.
	/// </summary>
	public float summonTime;
	public bool isSummon;
	public bool isTreantWillMove;

	public string LayerName;
	
	#endregion
	
	/// <summary>
	/// Enemy picked by FindClosestCharacter; cleared when an attack starts so the next WalkToPlayer
	/// search picks afresh.
	/// </summary>
	private GameObject target;
	
	/// <summary>
	/// Which moves are in range, written by PetCanAttackTarget and read when the Attack state picks
	/// a move.
	/// </summary>
	public bool willAtk1, willAtk2, willAtk3;
	public bool willSkill1;
	/// <summary>
	/// Set true whenever an attack starts.
	/// </summary>
	public bool colliderWillDamage;

	/// <summary>
	/// Control component of the enemy FindClosestCharacter last returned.
	/// </summary>
	private BossControlEvent cBossControl;
	public int nTargetCount;

	/// <summary>
	/// Bone object named "shadow" found in Start; ChasePlayer does nothing without it and derives
	/// the parent's z from its world y.
	/// </summary>
	private GameObject shadowObject;
	/// <summary>
	/// randXDone makes randX be rolled once per approach; the Attack branch clears it so the next
	/// approach rolls a new offset.
	/// </summary>
	private bool randXDone;

	private float randX;
	
	/// <summary>
	/// Every copy starts in WalkToPlayer, but the arrays and random cooldown are set up only
	/// offline or on the client owning the parent's PhotonView, so remote copies keep null arrays
	/// and their trigger handlers return early.
	/// </summary>
	private void Awake()
	{			
		petBehaviourEvent = PetBehaviourEvent.WalkToPlayer;
		
		if(!PhotonNetwork.connected || (PhotonNetwork.connected && this.gameObject.transform.parent.GetComponent<PhotonView>().isMine))
		{
			// Four slots, one per possible petEquippedIndex of a buffing companion.
			tempPetAdditionalAttackToCompanion 			= new float[4];
			tempPetAdditionalDefToCompanion 			= new float[4];
			tempPetAdditionalCritRateToCompanion 		= new float[4];
			tempPetAdditionalCritDamageToCompanion 		= new float[4];
			tempPetAdditionalReturnDamageToCompanion 	= new float[4];
			tempPetAdditionalMovementSpeedToCompanion 	= new float[4];
			tempPetAdditionalAttackSpeedToCompanion 	= new float[4];
			
			tempPetAdditionalAttackToCompanionDuration 			= new float[4];
			tempPetAdditionalDefToCompanionDuration 			= new float[4];
			tempPetAdditionalCritRateToCompanionDuration	 	= new float[4];
			tempPetAdditionalCritDamageToCompanionDuration 		= new float[4];
			tempPetAdditionalReturnDamageToCompanionDuration 	= new float[4];
			tempPetAdditionalMovementSpeedToCompanionDuration 	= new float[4];
			tempPetAdditionalAttackSpeedToCompanionDuration 	= new float[4];
			
			isPetWillBuffCompanion = new bool[4];
			
			randomCooldownFromStart = UnityEngine.Random.Range(1, 8);
		}
	}
	// Use this for initialization
	void Start () {
		// Cached here, so BossGenerator.bossGenerator and its panel must exist before this
		// companion starts.
		controllerScreen = BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen>();
				
		tempPetDistanceToPlayer = petDistanceToPlayer;

		if(PhotonNetwork.connected && (this.gameObject.transform.parent.GetComponent<PhotonView>().isMine))
		{
			// Buffered, so clients that join later also receive these distances; the parent's view
			// id goes as the last argument.
			this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("InstantiatePetData", PhotonTargets.OthersBuffered, petDistanceToPlayer, tempPetDistanceToPlayer, petMovementDistance, petMinusMovementDistance, petAttack1Distance, petAttack2Distance, petSkillDistance, PetAdditionalAbsorbDamageToPlayerDuration, this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
		}

		// Searches under the first child of the skeleton utility's bone root for a bone named
		// "shadow"; if several match, the last one found wins.
		foreach (Spine.Unity.SkeletonUtilityBone item in this.transform.GetComponent<SkeletonUtility>().GetBoneRoot().GetChild(0).GetComponentsInChildren<Spine.Unity.SkeletonUtilityBone>())
		{
			if(item.gameObject.name == "shadow")
			{
				shadowObject = item.gameObject;
			}
		}
		
		// Falls back to the bone root's second child when the first held no shadow bone.
		if(shadowObject == null)
		{
			foreach (Spine.Unity.SkeletonUtilityBone item in this.transform.GetComponent<SkeletonUtility>().GetBoneRoot().GetChild(1).GetComponentsInChildren<Spine.Unity.SkeletonUtilityBone>())
			{
				if(item.gameObject.name == "shadow")
				{
					shadowObject = item.gameObject;
				}
			}
		}

		// z becomes the shadow's world y minus 300, so a pet standing lower on screen gets a
		// smaller z; e.g. shadow y 120 gives z -180. When no shadow was found the null access
		// throws and the catch leaves the position unchanged.
		try {
			transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
		}

		catch (Exception) {
		}
	}
	
	/// <summary>
	/// Sets the range and distance fields from the owner's values sent in Start, so range checks
	/// and bullet reach on this copy use the same numbers.
	/// </summary>
	public void InstantiatePetData(float petDistanceToPlayer, float tempPetDistanceToPlayer, float petMovementDistance, float petMinusMovementDistance, float petAttack1Distance, float petAttack2Distance, float petSkillDistance, float PetAdditionalAbsorbDamageToPlayerDuration)
	{
		this.petDistanceToPlayer = petDistanceToPlayer;
		this.tempPetDistanceToPlayer = tempPetDistanceToPlayer;
		this.petMovementDistance = petMovementDistance;
		this.petMinusMovementDistance = petMinusMovementDistance;
		this.petAttack1Distance = petAttack1Distance;
		this.petAttack2Distance = petAttack2Distance;
		this.petSkillDistance = petSkillDistance;
		this.PetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;
	}
	
	/// <summary>
	/// Applies a companion buff when this pet enters the area of a companion's buff skill; works
	/// only in the ForestBoss scene, on colliders tagged DamagePet, and only after Awake allocated
	/// the flag array.
	/// </summary>
	private void OnTriggerEnter(Collider col){
		if(col.tag.Equals("DamagePet") && GameInformation.SceneName == "ForestBoss" && isPetWillBuffCompanion != null) {
			// Bullet colliders reach the source pet through their bullet's PetDamage; other
			// colliders carry PetDamage themselves. Either way ParentCompanion must hold a
			// Pet_ControlEvent.
			if(col.GetComponent<EnemyBulletDamage>() != null)
			{
				// Another slot's skill with skillBuffIncludeCompanion buffs this pet once and
				// clears the giver's flag, so staying in or re-entering the area does not stack
				// the buff.
				if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex && isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex])
				{
					isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = false;
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(this.gameObject);
				}
				
				// Same rule for a skill that buffs its caster, matched by equal slot numbers. The
				// flags start false in Awake, so either case fires only after OnTriggerExit has
				// set that slot's flag.
				if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex == petEquippedIndex && isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex])
				{
					isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = false;
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(this.gameObject);
				}
			}
			
			else
			{
				// Same two checks for colliders that carry PetDamage directly instead of through a
				// bullet.
				if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex && isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex])
				{
					isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = false;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(this.gameObject);
				}
				
				if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex == petEquippedIndex && isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex])
				{
					isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = false;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(this.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the slot flag again when this pet leaves the area of a skill with isSkillAOEOnAndOff,
	/// so the next entry can buff again.
	/// </summary>
	private void OnTriggerExit(Collider col){
		if(col.tag.Equals("DamagePet") && GameInformation.SceneName == "ForestBoss" && isPetWillBuffCompanion != null) {
			if(col.GetComponent<EnemyBulletDamage>() != null)
			{
				// For another slot's bullet only the flag is set; no buff is applied on this exit.
				if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = true;
				}
				
				// For its own skill the flag is set and the buff is applied at once; the flag
				// stays true, so the next entry applies it again and clears it.
				if(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex == petEquippedIndex && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					isPetWillBuffCompanion[col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = true;
					
					col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(this.gameObject);
				}
			}
			
			else
			{
				// For colliders carrying PetDamage directly, both cases set the flag and apply the
				// buff right away.
				if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeCompanion && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex != petEquippedIndex && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = true;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(this.gameObject);
				}
				
				if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().skillBuffIncludeItself && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex == petEquippedIndex && col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().isSkillAOEOnAndOff)
				{
					isPetWillBuffCompanion[col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().petEquippedIndex] = true;
					col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>().CheckBuffForCompanion(this.gameObject);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Returns early when the player or this pet is down; there is no other per-frame work.
		if(GameInformation.CurHp <= 0 || petBehaviourEvent == PetBehaviourEvent.Dying) { return; }
	}
	
	/// <summary>
	/// Main AI step. Guards run in this order: cutscene, player hp, a paused pet during a player
	/// skill, an expired summon, dying, then the cooldown tick, then the map, own hp and
	/// living-enemy checks.
	/// </summary>
	void FixedUpdate() {
		if(BossGenerator.bossGenerator.IsCutScene)
			return;
		
		if(GameInformation.CurHp <= 0 || (controllerScreen.IsUseSkill && pet.timeScale == 0) || (isSummon && summonTime <= 0) || petBehaviourEvent == PetBehaviourEvent.Dying) { return; }

		// The cooldown ticks before the map check, so it keeps counting outside the Battle map; a
		// negative overshoot is reset to 0 on the next step.
		if(tempSkillCooldown > 0) { tempSkillCooldown -= Time.deltaTime; }
		else if(tempSkillCooldown < 0) { tempSkillCooldown = 0; }
		
		if(GameInformation.CurMap != "Battle") { return; }
		
		if(GetComponent<Pet_Info>().tempPetHp <= 0) { return; }
		
		// Offline the player's hp decides; online the pet switches to Idle once no EnemyParent
		// object has hp left.
		if(!PhotonNetwork.connected) {
			if(GameInformation.CurHp <= 0) { return; }
		} else {
			if(!SomePlayerAlive()) { 
				if(pet.AnimationName != "Idle")
					EnemyIdleAnim();
				return; 
			}
		}
		
		if(petBehaviourEvent != PetBehaviourEvent.Dying)
		{
			// Online the pet always acts; offline it waits while the player is dying or the revive
			// delay runs, sitting in WalkToPlayer with the Idle animation meanwhile.
			if(PhotonNetwork.connected || (!controllerScreen.IsDying && BossGenerator.bossGenerator.isDelayReviveDone))
			{
				if(petBehaviourEvent == PetBehaviourEvent.WalkToPlayer)
				{
					// Re-searches every step, so the pet switches to a nearer enemy while walking.
					target = FindClosestCharacter();
				
					// PetCanAttackTarget also refreshes willAtk1, willAtk2 and willSkill1, which
					// the Attack branch reads on the next step.
					if(PetCanAttackTarget())
					{
						petBehaviourEvent = PetBehaviourEvent.Attack;
					}
					
					if(target != null && petBehaviourEvent != PetBehaviourEvent.Attack)
					{
						if(pet.AnimationName != "Walking")
						{
							EnemyWalkAnim();
						}
						
						// randX is rolled once per approach from 1 up to a fifth of
						// petAttack1Distance; with reach 50 it lies between 1 and 10, so pets stop
						// at slightly different spots.
						if(!randXDone)
						{
							randXDone = true;
							randX = UnityEngine.Random.Range(1, petAttack1Distance * 0.2f);
						}

						ChasePlayer();
					}
				}
				else if(petBehaviourEvent == PetBehaviourEvent.Attack)
				{
					// The state becomes Idle before the move starts, so no other move is chosen
					// until CompleteAnim sets WalkToPlayer again.
					randXDone = false;
					petBehaviourEvent = PetBehaviourEvent.Idle;
					
					// Codes are 0 for Attack1, 1 for Attack2 and 3 for Skill. The list cannot be
					// empty here, because Attack is set only when PetCanAttackTarget found at
					// least one move in range.
					List<int> listAtkState = new List<int>();
					
					if(willAtk1)
					{
						listAtkState.Add(0);
					}
					if(willAtk2)
					{
						listAtkState.Add(1);
					}
					if(willSkill1)
					{
						listAtkState.Add(3);
					}
					
					// The int overload of Random.Range excludes the maximum, so each listed move
					// is equally likely; with all three in range the index is 0, 1 or 2.
					int randAtkState = UnityEngine.Random.Range(0, listAtkState.Count);
					
					if(listAtkState[randAtkState] == 0)
					{
						EnemyAttackAnim(target, 0);
					}
					else if(listAtkState[randAtkState] == 1)
					{
						EnemyAttackAnim(target, 1);
					}
					else if(listAtkState[randAtkState] == 3)
					{
						EnemyAttackAnim(target, 3);
					}
				}
			}
			else
			{
				petBehaviourEvent = PetBehaviourEvent.WalkToPlayer;
				
				if(pet.AnimationName != "Idle")
				{
					EnemyIdleAnim();
				}
			}
		}
	}
	
	/// <summary>
	/// Ends a held skill: plays SkillEnd once at normal speed, tells other clients through this
	/// object's own PhotonView, then waits out DoneAnim in CompleteAnim.
	/// </summary>
	public void CompleteAnimCallDelay(string DoneAnim) {
		pet.state.SetAnimation(0, "SkillEnd", false);
		pet.state.TimeScale = 1;

		if(PhotonNetwork.connected)
		{
			GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "SkillEnd", GetComponent<PhotonView>().viewID);
		}

		StartCoroutine(CompleteAnim(DoneAnim));
	}
	
	/// <summary>
	/// Waits the length of DoneAnim divided by divisor, e.g. a 1.5 s clip with divisor 1.5 waits 1
	/// s, then resets the time scale and returns to WalkToPlayer. After Dying or Exit it also
	/// deactivates the object and hands it to the spawner's pool when one exists, and a summon is
	/// set back to Dying.
	/// </summary>
	public IEnumerator CompleteAnim(string DoneAnim, float divisor = 1f, string skillName = "") {			
		yield return new WaitForSeconds(pet.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor);
		
		pet.timeScale = 1;
		
		petBehaviourEvent = PetBehaviourEvent.WalkToPlayer;
		
		if(DoneAnim == "Dying" || DoneAnim == "Exit")
		{
			gameObject.SetActive(false);

			if(EnemySpawn.enemySpawn != null)
				EnemySpawn.enemySpawn.PetAnimPool.Add(this.gameObject);

			if(isSummon)
			{
				petBehaviourEvent = PetBehaviourEvent.Dying;
			}
		}
	}
	
	/// <summary>
	/// Clearing the name first when it already matches makes the next assignment count as a change,
	/// so a repeated animation restarts from its first frame.
	/// </summary>
	public void EnemyAnim(bool loop, string anim, float timeScale) {
		if(!string.IsNullOrEmpty(pet.AnimationName) && pet.AnimationName.Equals(anim))
		{
			pet.AnimationName = null;
		}
		
		pet.loop = loop;
		pet.AnimationName = anim;
		pet.state.TimeScale = timeScale;
	}
	
	/// <summary>
	/// Local animation change plus a PetAnim RPC on the parent's view so other clients show the
	/// same; EnemyWalkAnim follows the same pattern.
	/// </summary>
	private void EnemyIdleAnim() {
		EnemyAnim(true, "Idle", 1);
		
		if(PhotonNetwork.connected)
		{
			this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Idle", this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
		}
	}
	
	private void EnemyWalkAnim() {
		EnemyAnim(true, "Walking", 1);
		
		if(PhotonNetwork.connected)
		{
			this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Walking", this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
		}
	}
	
	/// <summary>
	/// Faces the target and clears it so the next WalkToPlayer search starts fresh; each move then
	/// plays its animation at attack speed, sends an RPC, schedules CompleteAnim with the same
	/// speed, starts timed hits if it has any, and plays the sound named OriginalName plus the
	/// move. Codes other than 0, 1 and 3 only face and clear the target.
	/// </summary>
	private void EnemyAttackAnim(GameObject destination, int atkNumber) {
		FacePlayer(destination);
		colliderWillDamage = true;
		
		target = null;
		
		if(atkNumber == 0)
		{
			EnemyAnim(false, "Attack1", petAttackSpeedTimeScale);
			
			if(PhotonNetwork.connected)
			{
				this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Attack1", this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
			}
			
			// Using the attack speed as divisor keeps the state change in step with the sped-up or
			// slowed animation.
			StartCoroutine(CompleteAnim("Attack1", petAttackSpeedTimeScale));
			
			if(totalNumberAttack1 > 0)
			{
				StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1, destination));
			}

			SoundManager.Instance.PlaySFX(OriginalName + "Attack1");
		}
		else if(atkNumber == 1)
		{
			EnemyAnim(false, "Attack2", petAttackSpeedTimeScale);
			
			if(PhotonNetwork.connected)
			{
				this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Attack2", this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
			}
			
			StartCoroutine(CompleteAnim("Attack2", petAttackSpeedTimeScale));
			
			if(totalNumberAttack2 > 0)
			{
				StartCoroutine(SetAttack("Attack2", totalNumberAttack2, frameForAttack2, destination));
			}
			
			SoundManager.Instance.PlaySFX(OriginalName + "Attack2");
		}
		else if(atkNumber == 3)
		{
			EnemyAnim(false, "Skill", petAttackSpeedTimeScale);
			
			if(PhotonNetwork.connected)
			{
				this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
			}
			
			StartCoroutine(CompleteAnim("Skill", petAttackSpeedTimeScale));
			
			if(totalNumberSkill > 0)
			{
				StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination));
			}
			
			SoundManager.Instance.PlaySFX(OriginalName + "Skill");
		}
	}
	
	/// <summary>
	/// Returns true as soon as any EnemyParent object's first child reports BossInfo hp above zero;
	/// returns false when none do or none exist.
	/// </summary>
	private bool SomePlayerAlive() {
		GameObject[] allEnemies = null;
		allEnemies = GameObject.FindGameObjectsWithTag("EnemyParent");
		
		foreach(GameObject obj in allEnemies) {					
			if(obj.transform.GetChild(0).GetComponent<BossInfo>().tempEnemyHp > 0)
			{
				return true;
			}
		}
		
		return false; 
	}
	
	/// <summary>
	/// Moves the parent one step toward a spot petAttack1Distance from the target, less randX, on a
	/// side chosen by where the pet is and how near the target is to x 60 or 660. E.g. pet left of
	/// a target at x 100 with reach 50: 100 minus 50 is 50, below 60, so it heads to the right side
	/// at 150 minus randX.
	/// </summary>
	private void ChasePlayer() {
		if(shadowObject != null) {
			if(transform.parent.position.x < target.transform.position.x) {
				// From the left, the pet approaches the target's left side unless that spot would
				// fall below x 60.
				if(60 > target.transform.localPosition.x - petAttack1Distance) {
					FaceToDestination(this.gameObject.transform.parent.position.x, target.transform.position.x + petAttack1Distance - randX);
					this.gameObject.transform.parent.localPosition = Vector2.MoveTowards(this.gameObject.transform.parent.localPosition, new Vector2(target.transform.localPosition.x + petAttack1Distance - randX, target.transform.localPosition.y), petMovementSpeed);
					// z is derived from the shadow again after every step.
					this.gameObject.transform.parent.localPosition = new Vector3(this.gameObject.transform.parent.localPosition.x, this.gameObject.transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
				} else {
					FaceToDestination(this.gameObject.transform.parent.position.x, target.transform.position.x - petAttack1Distance + randX);
					this.gameObject.transform.parent.localPosition = Vector2.MoveTowards(this.gameObject.transform.parent.localPosition, new Vector2(target.transform.localPosition.x - petAttack1Distance + randX, target.transform.localPosition.y), petMovementSpeed);
					this.gameObject.transform.parent.localPosition = new Vector3(this.gameObject.transform.parent.localPosition.x, this.gameObject.transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
				}
			} else if(660 < target.transform.localPosition.x + petAttack1Distance) {					
				FaceToDestination(this.gameObject.transform.parent.position.x, target.transform.position.x - petAttack1Distance + randX);
				this.gameObject.transform.parent.localPosition = Vector2.MoveTowards(this.gameObject.transform.parent.localPosition, new Vector2(target.transform.localPosition.x - petAttack1Distance + randX, target.transform.localPosition.y), petMovementSpeed);
				this.gameObject.transform.parent.localPosition = new Vector3(this.gameObject.transform.parent.localPosition.x, this.gameObject.transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
			} else {
				FaceToDestination(this.gameObject.transform.parent.position.x, target.transform.position.x + petAttack1Distance - randX);
				this.gameObject.transform.parent.localPosition = Vector2.MoveTowards(this.gameObject.transform.parent.localPosition, new Vector2(target.transform.localPosition.x + petAttack1Distance - randX, target.transform.localPosition.y), petMovementSpeed);
				this.gameObject.transform.parent.localPosition = new Vector3(this.gameObject.transform.parent.localPosition.x, this.gameObject.transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
			}
		
			// Keeps x between 32.5 and 684.5.
			if(this.gameObject.transform.parent.localPosition.x < 32.5f) {
				this.gameObject.transform.parent.localPosition = new Vector3(32.5f, this.gameObject.transform.parent.position.y, this.gameObject.transform.parent.localPosition.z);
			} else if(this.gameObject.transform.parent.localPosition.x > 684.5f) {
				this.gameObject.transform.parent.localPosition = new Vector3(684.5f, this.gameObject.transform.parent.position.y, this.gameObject.transform.parent.localPosition.z);
			}
			
			if(this.gameObject.transform.parent.localPosition.y < 5f) {
				this.gameObject.transform.parent.localPosition = new Vector3(this.gameObject.transform.parent.position.x, 67.5f, this.gameObject.transform.parent.localPosition.z);
			} else if(this.gameObject.transform.parent.localPosition.y > 188.5f) {
				this.gameObject.transform.parent.localPosition = new Vector3(this.gameObject.transform.parent.position.x, 188.5f, this.gameObject.transform.parent.localPosition.z);
			}
		}
	}
	
	/// <summary>
	/// Spawns hits one after another: each waits frameAtk[i] after the previous one, so delays
	/// [0.2, 0.3] fire at 0.2 s and 0.5 s. The loop stops once the player is dying, and
	/// StopAllCoroutines, as in PetTakeDamage, cancels the remaining hits.
	/// </summary>
	IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk, GameObject destination) {
		for(int i = 0; i < totNumAttack; i++) {
			if(!controllerScreen.IsDying) { 
				yield return new WaitForSeconds(frameAtk[i]);

				InstantiateBullet(attackAnim, destination);

				if(PhotonNetwork.connected)
				{
					// Sends the move name, the target's view id and the delay so other clients
					// spawn the same bullet; destination needs a PhotonView when online.
					this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim, destination.GetComponent<PhotonView>().viewID, 0, false, frameAtk[i], this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
				}
			}
			else { break; }
		}
	}
	
	/// <summary>
	/// Takes a bullet named after this pet plus "BulletForest", reused from the boss generator's
	/// pool or created from the animation prefab bundle, and sets it up to fly from this pet toward
	/// destination.
	/// </summary>
	public void InstantiateBullet(string attackAnim, GameObject destination)
	{
		//Strip away name
		string outputName1 = name.Replace("Gd", string.Empty);
		// Replace removes every "Gd" anywhere in the name, then the "(Clone)" suffix Unity adds to
		// instances, leaving the base name used to find the bullet.
		outputName1 = outputName1.Replace("(Clone)", string.Empty);
		
		GameObject bulletOfEnemy;
		
		// Pooled names are compared without their last 7 characters, the length of "(Clone)". The
		// found GameObject converts to true only when a match exists, and the match is taken off
		// the pool while in use.
		if(BossGenerator.bossGenerator.monsterBulletPool.Count > 0 && BossGenerator.bossGenerator.monsterBulletPool.Find(x=>x.name.Substring(0, x.name.Length - 7).Equals(outputName1 + "BulletForest")))
		{
			bulletOfEnemy = BossGenerator.bossGenerator.monsterBulletPool.Find(x=>x.name.Substring(0, x.name.Length - 7).Equals(outputName1 + "BulletForest"));
			
			bulletOfEnemy.gameObject.SetActive(true);
			BossGenerator.bossGenerator.monsterBulletPool.Remove(BossGenerator.bossGenerator.monsterBulletPool.Find(x=>x.name.Substring(0, x.name.Length - 7).Equals(outputName1 + "BulletForest")));
		}
		else
		{
			bulletOfEnemy = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, outputName1 + "BulletForest"), this.gameObject.transform.position, Quaternion.identity);
		}
		bulletOfEnemy.GetComponent<EnemyBullet>().PetDamageName = outputName1;
		bulletOfEnemy.GetComponent<PetDamage>().ParentCompanion = this.gameObject;
		// Parenting to the pet and then clearing the parent places the bullet at the pet's
		// position, at scale one and slightly in front on z, while leaving it free in the scene.
		bulletOfEnemy.transform.parent = this.transform;
		bulletOfEnemy.transform.localScale = Vector3.one;
		
		bulletOfEnemy.transform.localPosition = new Vector3(0, 0, this.transform.localPosition.z - 0.1f);
		
		bulletOfEnemy.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
		bulletOfEnemy.GetComponent<EnemyBullet>().enemy = this.gameObject;
		bulletOfEnemy.GetComponent<EnemyBullet>().attackName = attackAnim;
		bulletOfEnemy.GetComponent<EnemyBullet>().isFromPet = true;
		bulletOfEnemy.GetComponent<EnemyBullet>().hasSkill1 = true;

		bulletOfEnemy.transform.parent = null;
	
		// Per-name values for baseOnDurationValue; the check uses the full object name, not the
		// stripped one.
		if(attackAnim.Equals("Attack1")) 
		{
			if(name.Equals("Gasha")) {
				bulletOfEnemy.GetComponent<EnemyBullet>().baseOnDurationValue = 0f;
			}
		}	
		else if(attackAnim.Equals("Attack2")) 
		{
			if(name.Equals("Gasha")) {
				bulletOfEnemy.GetComponent<EnemyBullet>().baseOnDurationValue = 0.83f;
			}
		}	
		else if(attackAnim.Equals("Skill") && name.Equals("SpiritReaver"))
		{
			bulletOfEnemy.GetComponent<EnemyBullet>().baseOnDurationValue = 3.1f;
		}
		
		// Bullets in the ForestBoss scene get speed 12.
		if(GameInformation.SceneName == "ForestBoss") {
			bulletOfEnemy.GetComponent<EnemyBullet>().bulletSpeed = 12;
		}
		
		// The target is set before CheckDirectAttack runs.
		bulletOfEnemy.GetComponent<EnemyBullet>().characterEnemy = destination;
		bulletOfEnemy.GetComponent<EnemyBullet>().CheckDirectAttack();
		
		// The bullet copies the pet's facing, and distance is the move's reach plus 30, signed by
		// that facing: reach 50 gives 80 when flipped and -80 otherwise.
		if(pet.skeleton.FlipX) {
			bulletOfEnemy.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
			
			if(attackAnim.Equals("Attack1")) {
				bulletOfEnemy.GetComponent<EnemyBullet>().distance = (petAttack1Distance + 30);
			} else if(attackAnim.Equals("Attack2")) {
				bulletOfEnemy.GetComponent<EnemyBullet>().distance = (petAttack2Distance + 30);
			} else if(attackAnim.Equals("Skill")) {
				bulletOfEnemy.GetComponent<EnemyBullet>().distance = (petSkillDistance + 30);
			}
		} else {
			bulletOfEnemy.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
			
			if(attackAnim.Equals("Attack1")) {
				bulletOfEnemy.GetComponent<EnemyBullet>().distance = -(petAttack1Distance + 30);
			} else if(attackAnim.Equals("Attack2")) {
				bulletOfEnemy.GetComponent<EnemyBullet>().distance = -(petAttack2Distance + 30);
			} else if(attackAnim.Equals("Skill")) {
				bulletOfEnemy.GetComponent<EnemyBullet>().distance = -(petSkillDistance + 30);
			}
		}
		
		// origPosition records the launch x; canMove is set last, after every other field is
		// filled.
		bulletOfEnemy.GetComponent<EnemyBullet>().origPosition = this.gameObject.transform.position.x;
		bulletOfEnemy.GetComponent<EnemyBullet>().canMove = true;
	}
	
	/// <summary>
	/// Returns the nearest active EnemyParent object that is not in StartNoDamage and has hp above
	/// zero, by squared 2D distance, and caches its BossControlEvent. The start value 640000 is 800
	/// squared, so nothing 800 units or more away is chosen; with no match it returns null.
	/// </summary>
	private GameObject FindClosestCharacter() {
		GameObject closest = null;
		
		GameObject[] allEnemies = null;
		allEnemies = GameObject.FindGameObjectsWithTag("EnemyParent");
		
		float distance = 640000f;
		Vector3 position = this.transform.parent.position;
		
		foreach(GameObject obj in allEnemies) {					
			if(!obj.GetActive() || obj.transform.GetChild(0).GetComponent<BossControlEvent>().StartNoDamage)
			{
				continue;
			}
			else
			if(obj.transform.GetChild(0).GetComponent<BossInfo>().tempEnemyHp <= 0)
			{
				continue;
			}
			else
			{
				Vector3 diff = obj.transform.position - position;
				Vector2 currDistance = new Vector2(diff.x, diff.y);
				
				float curDistance = currDistance.sqrMagnitude;
				
				if(curDistance < distance) {
					closest = obj;
					distance = curDistance;
				}
			}
		}
		
		if(closest != null)
		{
			cBossControl = closest.transform.GetChild(0).GetComponent<BossControlEvent>();
			return closest;
		}
		
		return null;
	}
	
	/// <summary>
	/// Resets all move flags, then checks the target: y within 2 units, and x within each move's
	/// reach plus 5 on either side. E.g. target at x 200 with reach 50 accepts pet x from 145 to
	/// 255. The Attack1 left bound is inclusive, the other two exclusive; a null target sets no
	/// flag.
	/// </summary>
	private bool PetCanAttackTarget() {					
		bool petCanAtk = false;
		
		willAtk1 = false;
		willAtk2 = false;
		willAtk3 = false;
		willSkill1 = false;
		
		if(target == null)
		{
			return petCanAtk;
		}
		
		if(this.gameObject.transform.parent.localPosition.y >= target.transform.localPosition.y - 2)
		{
			if(this.gameObject.transform.parent.localPosition.y <= target.transform.localPosition.y + 2)
			{
				if(this.gameObject.transform.parent.localPosition.x >= target.transform.localPosition.x - petAttack1Distance - 5)
				{
					if(this.gameObject.transform.parent.localPosition.x <= target.transform.localPosition.x + petAttack1Distance + 5)
					{
						willAtk1 = true;
						petCanAtk = true;
					}
				}
				
				if(this.gameObject.transform.parent.localPosition.x > target.transform.localPosition.x - petAttack2Distance - 5)
				{
					if(this.gameObject.transform.parent.localPosition.x <= target.transform.localPosition.x + petAttack2Distance + 5)
					{
						willAtk2 = true;
						petCanAtk = true;
					}
				}

				if(this.gameObject.transform.parent.localPosition.x > target.transform.localPosition.x - petSkillDistance - 5)
				{
					if(this.gameObject.transform.parent.localPosition.x <= target.transform.localPosition.x + petSkillDistance + 5)
					{
						willSkill1 = true;
						petCanAtk = true;
					}
				}
			}
		}
		
		return petCanAtk;
	}
	
	/// <summary>
	/// Searches by range instead of distance: for every living EnemyParent it checks reach on the
	/// side the pet stands on, and y and z within 2 units. Flags are not reset per object, so they
	/// become the union over all qualifying objects, and the stored and returned target is the last
	/// one qualifying in scan order, not the nearest.
	/// </summary>
	private GameObject CharacterThatCanTarget() {
		GameObject closest = null;
		GameObject[] allEnemies = null;
		allEnemies = GameObject.FindGameObjectsWithTag("EnemyParent");
		
		float distance = Mathf.Infinity;
		Vector3 position = this.transform.parent.position;
		
		willAtk1 = false;
		willAtk2 = false;
		willAtk3 = false;
		willSkill1 = false;
		
		foreach(GameObject obj in allEnemies) {
			if(obj.transform.GetChild(0).GetComponent<BossInfo>().tempEnemyHp <= 0)
			{
				continue;
			}
			
			if(this.gameObject.transform.parent.localPosition.x < obj.transform.localPosition.x)			//Did not pass
			{
				if(this.gameObject.transform.parent.localPosition.x > obj.transform.localPosition.x - petAttack1Distance - 5
				|| this.gameObject.transform.parent.localPosition.x > obj.transform.localPosition.x - petAttack2Distance - 5
				|| this.gameObject.transform.parent.localPosition.x > obj.transform.localPosition.x - petSkillDistance - 5)
				{
					if(this.gameObject.transform.parent.localPosition.y >= obj.transform.localPosition.y - 2)
					{
						if(this.gameObject.transform.parent.localPosition.y <= obj.transform.localPosition.y + 2)
						{
							if(this.gameObject.transform.parent.localPosition.z >= obj.transform.localPosition.z - 2)
							{
								if(this.gameObject.transform.parent.localPosition.z <= obj.transform.localPosition.z + 2)
								{
									if(this.gameObject.transform.parent.localPosition.x > obj.transform.localPosition.x - petAttack1Distance - 5) {
										willAtk1 = true;
									}
									if(this.gameObject.transform.parent.localPosition.x > obj.transform.localPosition.x - petAttack2Distance - 5) {
										willAtk2 = true;
									}
									if(this.gameObject.transform.parent.localPosition.x > obj.transform.localPosition.x - petSkillDistance - 5) {
										willSkill1 = true;
									}
									
									closest = obj;
								}
							}
						}
					}
				}
			}
			else
			{
				if(this.gameObject.transform.parent.localPosition.x < obj.transform.localPosition.x + petAttack1Distance + 5
				|| this.gameObject.transform.parent.localPosition.x < obj.transform.localPosition.x + petAttack2Distance + 5
				|| this.gameObject.transform.parent.localPosition.x < obj.transform.localPosition.x + petSkillDistance + 5)
				{
					if(this.gameObject.transform.parent.localPosition.y >= obj.transform.localPosition.y - 2)
					{
						if(this.gameObject.transform.parent.localPosition.y <= obj.transform.localPosition.y + 2)
						{
							if(this.gameObject.transform.parent.localPosition.z >= obj.transform.localPosition.z - 2)
							{
								if(this.gameObject.transform.parent.localPosition.z <= obj.transform.localPosition.z + 2)
								{
									if(this.gameObject.transform.parent.localPosition.x < obj.transform.localPosition.x + petAttack1Distance + 5) {
										willAtk1 = true;
									}
									if(this.gameObject.transform.parent.localPosition.x < obj.transform.localPosition.x + petAttack2Distance + 5) {
										willAtk2 = true;
									}
									if(this.gameObject.transform.parent.localPosition.x < obj.transform.localPosition.x + petSkillDistance + 5) {
										willSkill1 = true;
									}
									
									closest = obj;
								}
							}
						}
					}
				}
			}
		}
		
		if(closest != null) {
			return target = closest.gameObject;
		}
		
		return null;
	}
	
	/// <summary>
	/// FlipX depends on which side destination is on and on the sign of the parent's x scale: with
	/// positive scale a destination to the right sets FlipX true, and a negative scale mirrors
	/// that.
	/// </summary>
	private void FacePlayer(GameObject destination) {
		if(this.gameObject.transform.parent.localScale.x > 0) {
			if(this.gameObject.transform.position.x - destination.transform.position.x < 0) {
				pet.skeleton.FlipX = true;
			} else {
				pet.skeleton.FlipX = false;
			}
		} else {
			if(this.gameObject.transform.position.x - destination.transform.position.x < 0) {
				pet.skeleton.FlipX = false;
			} else {
				pet.skeleton.FlipX = true;
			}						
		}
	}
	
	/// <summary>
	/// Applies this pet's player buffs. Heals go straight onto current hp or mp, capped at the
	/// maximum, only while the current value is at or below the required fraction; e.g.
	/// PetAdditionalHpToPlayer 0.2 with MaxHp 1000 adds 200, while 50 adds a flat 50.
	/// </summary>
	public void CheckBuff()
	{
		if(PetAdditionalHpToPlayer > 0 && (PetHpRequiredToPlayer * GameInformation.MaxHp) >= GameInformation.CurHp)
		{
			if(PetAdditionalHpToPlayer <= 1)
			{
				GameInformation.CurHp += (PetAdditionalHpToPlayer * GameInformation.MaxHp);
			}
			else
			{
				GameInformation.CurHp += (PetAdditionalHpToPlayer);
			}

			if(GameInformation.CurHp > GameInformation.MaxHp)
			{
				GameInformation.CurHp = GameInformation.MaxHp;
			}
			
			if(PhotonNetwork.connected)
			{
				// Online, the healed hp is also copied to the boss-fight player controller.
				PlayerControllerBoss.playerControllerBoss.playerHp = GameInformation.CurHp;
			}
			
			GeneratorParent.forestGenerator.HpSliderChange();
		}

		if(PetAdditionalHpRegenToPlayer > 0 && (PetHpRegenRequiredToPlayer * GameInformation.MaxHp) >= GameInformation.CurHp)
		{
			// Regen buffs add to the global total and record their value and duration in this
			// pet's slot on the player controller.
			GameInformation.PetAdditionalHpRegenToPlayer += PetAdditionalHpRegenToPlayer;
			PlayerController.playerController.tempPetAdditionalHpRegenToPlayer[petEquippedIndex] = PetAdditionalHpRegenToPlayer;
			PlayerController.playerController.tempPetAdditionalHpRegenToPlayerDuration[petEquippedIndex] = PetAdditionalHpRegenToPlayerDuration;
		}

		if(PetAdditionalMpToPlayer > 0 && (PetMpRequiredToPlayer * GameInformation.MaxMp) >= GameInformation.CurMp)
		{
			if(PetAdditionalMpToPlayer <= 1)
			{
				GameInformation.CurMp += (PetAdditionalMpToPlayer * GameInformation.MaxMp);
			}
			else
			{
				GameInformation.CurMp += (PetAdditionalMpToPlayer);
			}

			if(GameInformation.CurMp > GameInformation.MaxMp)
			{
				GameInformation.CurMp = GameInformation.MaxMp;
			}
			
			GeneratorParent.forestGenerator.MpSliderChange();
		}

		if(PetAdditionalMpRegenToPlayer > 0 && (PetMpRegenRequiredToPlayer * GameInformation.MaxMp) >= GameInformation.CurMp)
		{
			GameInformation.PetAdditionalMpRegenToPlayer += PetAdditionalMpRegenToPlayer;
			PlayerController.playerController.tempPetAdditionalMpRegenToPlayer[petEquippedIndex] = PetAdditionalMpRegenToPlayer;
			PlayerController.playerController.tempPetAdditionalMpRegenToPlayerDuration[petEquippedIndex] = PetAdditionalMpRegenToPlayerDuration;
		}

		// Stat buffs apply whenever nonzero, negative values included, each added to its global
		// total with value and duration recorded in this pet's slot.
		if(PetAdditionalAttackDamageToPlayer != 0)
		{
			GameInformation.PetAdditionalAttackDamageToPlayer += PetAdditionalAttackDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalAttackDamageToPlayer[petEquippedIndex] = PetAdditionalAttackDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalAttackDamageToPlayerDuration[petEquippedIndex] = PetAdditionalAttackDamageToPlayerDuration;
		}

		if(PetAdditionalAttackSpeedToPlayer != 0)
		{
			GameInformation.PetAdditionalAttackSpeedToPlayer += PetAdditionalAttackSpeedToPlayer;
			PlayerController.playerController.tempPetAdditionalAttackSpeedToPlayer[petEquippedIndex] = PetAdditionalAttackSpeedToPlayer;
			PlayerController.playerController.tempPetAdditionalAttackSpeedToPlayerDuration[petEquippedIndex] = PetAdditionalAttackSpeedToPlayerDuration;
		}

		if(PetAdditionalCritDamageToPlayer != 0)
		{
			GameInformation.PetAdditionalCritDamageToPlayer += PetAdditionalCritDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalCritDamageToPlayer[petEquippedIndex] = PetAdditionalCritDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalCritDamageToPlayerDuration[petEquippedIndex] = PetAdditionalCritDamageToPlayerDuration;
		}

		if(PetAdditionalCritRateToPlayer != 0)
		{
			GameInformation.PetAdditionalCritRateToPlayer += PetAdditionalCritRateToPlayer;
			PlayerController.playerController.tempPetAdditionalCritRateToPlayer[petEquippedIndex] = PetAdditionalCritRateToPlayer;
			PlayerController.playerController.tempPetAdditionalCritRateToPlayerDuration[petEquippedIndex] = PetAdditionalCritRateToPlayerDuration;
		}

		if(PetAdditionalSkillBonusDamageToPlayer != 0)
		{
			GameInformation.PetAdditionalSkillBonusDamageToPlayer += PetAdditionalSkillBonusDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalSkillBonusDamageToPlayer[petEquippedIndex] = PetAdditionalSkillBonusDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalSkillBonusDamageToPlayerDuration[petEquippedIndex] = PetAdditionalSkillBonusDamageToPlayerDuration;
		}
		
		if(PetAdditionalHitRateToPlayer != 0)
		{
			GameInformation.PetAdditionalHitRateToPlayer += PetAdditionalHitRateToPlayer;
			PlayerController.playerController.tempPetAdditionalHitRateToPlayer[petEquippedIndex] = PetAdditionalHitRateToPlayer;
			PlayerController.playerController.tempPetAdditionalHitRateToPlayerDuration[petEquippedIndex] = PetAdditionalHitRateToPlayerDuration;
		}
		
		if(PetAdditionalDefToPlayer != 0)
		{
			GameInformation.PetAdditionalDefToPlayer += PetAdditionalDefToPlayer;
			PlayerController.playerController.tempPetAdditionalDefToPlayer[petEquippedIndex] = PetAdditionalDefToPlayer;
			PlayerController.playerController.tempPetAdditionalDefToPlayerDuration[petEquippedIndex] = PetAdditionalDefToPlayerDuration;
		}
		
		if(PetAdditionalDodgeRateToPlayer != 0)
		{
			GameInformation.PetAdditionalDodgeRateToPlayer += PetAdditionalDodgeRateToPlayer;
			PlayerController.playerController.tempPetAdditionalDodgeRateToPlayer[petEquippedIndex] = PetAdditionalDodgeRateToPlayer;
			PlayerController.playerController.tempPetAdditionalDodgeRateToPlayerDuration[petEquippedIndex] = PetAdditionalDodgeRateToPlayerDuration;
		}
		
		if(PetAdditionalArmorPointsToPlayer != 0)
		{
			GameInformation.PetAdditionalArmorPointsToPlayer += PetAdditionalArmorPointsToPlayer;
			PlayerController.playerController.tempPetAdditionalArmorPointsToPlayer[petEquippedIndex] = PetAdditionalArmorPointsToPlayer;
			PlayerController.playerController.tempPetAdditionalArmorPointsToPlayerDuration[petEquippedIndex] = PetAdditionalArmorPointsToPlayerDuration;
		}
		
		if(PetAdditionalReturnDamageToPlayer != 0)
		{
			GameInformation.PetAdditionalReturnDamageToPlayer += PetAdditionalReturnDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalReturnDamageToPlayer[petEquippedIndex] = PetAdditionalReturnDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalReturnDamageToPlayerDuration[petEquippedIndex] = PetAdditionalReturnDamageToPlayerDuration;
		}
		
		if(PetAdditionalPoisonToPlayer != 0)
		{
			GameInformation.PetAdditionalPoisonToPlayer += PetAdditionalPoisonToPlayer;
			PlayerController.playerController.tempPetAdditionalPoisonToPlayer[petEquippedIndex] = PetAdditionalPoisonToPlayer;
			PlayerController.playerController.tempPetAdditionalPoisonToPlayerDuration[petEquippedIndex] = PetAdditionalPoisonToPlayerDuration;
		}
		
		if(PetAdditionalStunToPlayer != 0)
		{
			GameInformation.PetAdditionalStunToPlayer += PetAdditionalStunToPlayer;
			PlayerController.playerController.tempPetAdditionalStunToPlayer[petEquippedIndex] = PetAdditionalStunToPlayer;
			PlayerController.playerController.tempPetAdditionalStunToPlayerDuration[petEquippedIndex] = PetAdditionalStunToPlayerDuration;
		}

		if(PetAdditionalFreezeToPlayer != 0)
		{
			GameInformation.PetAdditionalFreezeToPlayer += PetAdditionalFreezeToPlayer;
			PlayerController.playerController.tempPetAdditionalFreezeToPlayer[petEquippedIndex] = PetAdditionalFreezeToPlayer;
			PlayerController.playerController.tempPetAdditionalFreezeToPlayerDuration[petEquippedIndex] = PetAdditionalFreezeToPlayerDuration;
		}
		
		// Absorb has a single slot on the player, so the last pet to call this becomes the
		// absorbing companion.
		if(PetAdditionalAbsorbDamageToPlayer != 0)
		{
			PlayerController.playerController.absorbDamageCompanion = this.gameObject;
			PlayerController.playerController.tempPetAdditionalAbsorbDamageToPlayer = PetAdditionalAbsorbDamageToPlayer;
			PlayerController.playerController.tempPetAdditionalAbsorbDamageToPlayerDuration = PetAdditionalAbsorbDamageToPlayerDuration;
		}
	}

	/// <summary>
	/// Applies this pet's companion buffs to petBuffed, which needs Pet_Info and Pet_ControlEvent.
	/// Hp is a fraction of origPetHp at 1 or less and flat above, capped at origPetHp.
	/// </summary>
	public void CheckBuffForCompanion(GameObject petBuffed)
	{
		if (PetAdditionalHpToCompanion != 0)
		{
			if (PetAdditionalHpToCompanion <= 1)
			{
				petBuffed.GetComponent<Pet_Info>().tempPetHp += (PetAdditionalHpToCompanion * petBuffed.GetComponent<Pet_Info>().origPetHp);
			}
			else
			{
				petBuffed.GetComponent<Pet_Info>().tempPetHp += (PetAdditionalHpToCompanion);
			}
			
			if (petBuffed.GetComponent<Pet_Info>().tempPetHp >= petBuffed.GetComponent<Pet_Info>().origPetHp)
			{
				petBuffed.GetComponent<Pet_Info>().tempPetHp = petBuffed.GetComponent<Pet_Info>().origPetHp;
			}
		}
		
		if (PetAdditionalAttackToCompanion != 0)
		{
			// At 9 or less the value multiplies current attack: 0.2 on min 50 and max 70 adds 10
			// and 14. Above 9 it is added flat. Because it scales current values, repeated buffs
			// compound.
			if (PetAdditionalAttackToCompanion <= 9f)
			{
				petBuffed.GetComponent<Pet_Info>().petAtkMin += (int)(Mathf.RoundToInt(PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info>().petAtkMin));
				petBuffed.GetComponent<Pet_Info>().petAtkMax += (int)(Mathf.RoundToInt(PetAdditionalAttackToCompanion * petBuffed.GetComponent<Pet_Info>().petAtkMax));
			}
			else
			{
				petBuffed.GetComponent<Pet_Info>().petAtkMin += (int)PetAdditionalAttackToCompanion;
				petBuffed.GetComponent<Pet_Info>().petAtkMax += (int)PetAdditionalAttackToCompanion;
			}
			
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackToCompanion[petEquippedIndex] = PetAdditionalAttackToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackToCompanionDuration[petEquippedIndex] = PetAdditionalAttackToCompanionDuration;
		}
		
		if (PetAdditionalDefToCompanion != 0)
		{
			if (PetAdditionalDefToCompanion <= 9f)
			{
				petBuffed.GetComponent<Pet_Info>().petDef += (int)(Mathf.RoundToInt(PetAdditionalDefToCompanion * petBuffed.GetComponent<Pet_Info>().petDef));
			}
			else
			{
				petBuffed.GetComponent<Pet_Info>().petDef += (int)PetAdditionalDefToCompanion;
			}
			
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalDefToCompanion[petEquippedIndex] = PetAdditionalDefToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalDefToCompanionDuration[petEquippedIndex] = PetAdditionalDefToCompanionDuration;
		}
		
		// Return damage is only recorded in petBuffed's slot arrays; no stat of petBuffed changes
		// here.
		if (PetAdditionalReturnDamageToCompanion != 0)
		{
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion[petEquippedIndex] = PetAdditionalReturnDamageToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanionDuration[petEquippedIndex] = PetAdditionalReturnDamageToCompanionDuration;
		}
		
		if (PetAdditionalMovementSpeedToCompanion != 0)
		{
			// Speed and walk time scale grow by the same fraction: 0.1 on speed 5 gives 5.5.
			petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeed += (PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeed);
			petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale += (PetAdditionalMovementSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale);
			
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalMovementSpeedToCompanion[petEquippedIndex] = PetAdditionalMovementSpeedToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalMovementSpeedToCompanionDuration[petEquippedIndex] = PetAdditionalMovementSpeedToCompanionDuration;
		}
		
		if (PetAdditionalAttackSpeedToCompanion != 0)
		{
			petBuffed.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale += (PetAdditionalAttackSpeedToCompanion * petBuffed.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale);
			
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackSpeedToCompanion[petEquippedIndex] = PetAdditionalAttackSpeedToCompanion;
			petBuffed.GetComponent<Pet_ControlEvent>().tempPetAdditionalAttackSpeedToCompanionDuration[petEquippedIndex] = PetAdditionalAttackSpeedToCompanionDuration;
		}
	}

	/// <summary>
	/// Works like CheckBuffForCompanion but subtracts from a hit enemy, which needs EnemyInfo and
	/// EnemyControlEvent; online each changed value and array is sent as a buffered RPC on the
	/// enemy's parent view, so clients joining later receive the debuffed state.
	/// </summary>
	public void CheckDebuff(GameObject monsterDebuffed)
	{
		if (PetSubtractAttackToEnemy != 0)
		{
			if (PetSubtractAttackToEnemy <= 9f)
			{
				// E.g. 0.25 on a base attack of 40 removes 10.
				monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack -= (int)(Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack));
				monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack -= (int)(Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack));
			}
			else
			{
				monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack -= (int)PetSubtractAttackToEnemy;
				monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack -= (int)PetSubtractAttackToEnemy;
			}
			
			// The per-slot value is stored cast to int.
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemy[petEquippedIndex] = (int)PetSubtractAttackToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemyDuration[petEquippedIndex] = PetSubtractAttackToEnemyDuration;
			
			if(PhotonNetwork.connected)
			{
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempBaseEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo>().tempBaseEnemyAttack);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempMaxEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemy);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemyDuration);
			}
		}
		
		if (PetSubtractDefToEnemy != 0)
		{
			if (PetSubtractDefToEnemy <= 9f)
			{
				monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF -= (int)(Mathf.RoundToInt(PetSubtractDefToEnemy * monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF));
			}
			else
			{
				monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF -= (int)PetSubtractDefToEnemy;
			}
			
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy[petEquippedIndex] = (int)PetSubtractDefToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration[petEquippedIndex] = PetSubtractDefToEnemyDuration;
			
			if(PhotonNetwork.connected)
			{
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempEnemyDEF", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyInfo>().tempEnemyDEF);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractDefToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractDefToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration);
			}
		}
		
		if (PetSubtractMovementSpeedToEnemy != 0)
		{
			// Move speed and its time scale drop by the same fraction: 0.2 on speed 5 gives 4.
			monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed -= (PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed);
			monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale -= (PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale);
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemy[petEquippedIndex] = PetSubtractMovementSpeedToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemyDuration[petEquippedIndex] = PetSubtractMovementSpeedToEnemyDuration;
			
			if(PhotonNetwork.connected)
			{
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeed", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeed);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyMoveSpeedTimescale", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractMovementSpeedToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemy);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractMovementSpeedToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemyDuration);
			}
		}
		
		if (PetSubtractAttackSpeedToEnemy != 0)
		{
			monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale -= (PetSubtractAttackSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale);
			
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy[petEquippedIndex] = PetSubtractAttackSpeedToEnemy;
			monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration[petEquippedIndex] = PetSubtractAttackSpeedToEnemyDuration;
			
			if(PhotonNetwork.connected)
			{
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyAttackSpeedTimescale", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackSpeedToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy);
				monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackSpeedToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration);
			}
		}
	}
	
	/// <summary>
	/// Frees a damage text through RemoveItem, then places a new one in the first empty slot at the
	/// spawn point; if every slot is taken, nothing is shown. The text color is taken from the
	/// item's crit background.
	/// </summary>
	public void InstantiateDamageText(int totalEnemyDamage)
	{
		MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();
		
		for(int j = 0; j < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; j++)
		{
			if(MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[j] == null)
			{
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[j] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(spawnPointMonsterText.transform.position, totalEnemyDamage.ToString());
				
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[j].DamageCounter.color = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[j].critBackground.color;
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[j].DamagePlayAnim(26, 1);
				break;
			}
		}
	}
	
	/// <summary>
	/// Damage below 1 counts as 1. Unless a skill is playing, the hit stops all coroutines,
	/// including pending CompleteAnim and SetAttack, so the current move ends early; a summon whose
	/// summonTime has run out is not interrupted.
	/// </summary>
	public void PetTakeDamage(GameObject enemy, int totalEnemyDamage) {
		if(totalEnemyDamage <= 1) {
			totalEnemyDamage = 1;
		}
		
		if(!pet.AnimationName.Contains("Skill"))
		{
			if(!isSummon)
			{
				petBehaviourEvent = PetBehaviourEvent.Hit;
				StopAllCoroutines();
			}
			else
			{
				if(summonTime > 0)
				{
					petBehaviourEvent = PetBehaviourEvent.Hit;
					StopAllCoroutines();
				}
			}
		}
		
		GetComponent<Pet_Info>().tempPetHp -= (totalEnemyDamage);
		
		InstantiateDamageText(totalEnemyDamage);
		
		if(PhotonNetwork.connected)
		{
			this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, totalEnemyDamage, this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
		}
		
		// The int overload gives 1 or 2, used for the effect name both locally and in the RPC.
		int randHitEffect = UnityEngine.Random.Range(1, 3);
		
		StartCoroutine(BossGenerator.bossGenerator.CompleteHitAnimation(enemy, this.gameObject, "Hit Effect " + randHitEffect, hitEffect.gameObject, false));
		StartCoroutine(HitEffectsDelay(randHitEffect));
		
		if(PhotonNetwork.connected)
		{
			this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("HitEffectsDelay", PhotonTargets.Others, randHitEffect, this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
		}
		
		// At zero hp the bar is emptied and dying starts; otherwise the hit sound plays and the
		// bar fill is hp over max, so 300 of 1000 gives 0.3.
		if(GetComponent<Pet_Info>().tempPetHp <= 0) {
			ChangeForegroundHp(0, true);
			
			if(PhotonNetwork.connected)
			{
				this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, 0f, true, this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
			}
			
			PetDyingAnim();
		} else {
			
			PlaySFX(OriginalName + "Hit");
			
			double foregroundFill = System.Convert.ToSingle(GetComponent<Pet_Info>().tempPetHp) / System.Convert.ToSingle(GetComponent<Pet_Info>().origPetHp);
			
			ChangeForegroundHp((float)foregroundFill, true);
			
			if(PhotonNetwork.connected)
			{
				this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, (float)foregroundFill, true, this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
			}
		}
		
		// This also runs after PetDyingAnim, so a dead pet ends in WalkToPlayer; the hp check in
		// FixedUpdate keeps it from acting.
		petBehaviourEvent = PetBehaviourEvent.WalkToPlayer;
	}
	
	/// <summary>
	/// Waits one frame, turns the effect back on if hidden, and sets "Empty" before the hit name so
	/// the same effect replays from the start.
	/// </summary>
	public IEnumerator HitEffectsDelay(int randHitEffect) {
		yield return null;
		
		if(!(hitEffect.gameObject.activeInHierarchy)) {
			hitEffect.gameObject.SetActive(true);
			hitEffect.enabled = true;
			hitEffect.GetComponent<MeshRenderer>().enabled = true;
		}
		
		hitEffect.AnimationName = "Empty";			
		hitEffect.loop = false;
		hitEffect.AnimationName = "Hit Effect " + randHitEffect;
	}
	
	/// <summary>
	/// fillAmount is written only when active; passing false just hides the bar's parent.
	/// </summary>
	public void ChangeForegroundHp(float fillAmount, bool active) {
		if(active) {
			GetComponent<Pet_Info>().foregroundHp.GetComponent<UnityEngine.UI.Image>().fillAmount = fillAmount; 
		}
		
		GetComponent<Pet_Info>().foregroundHp.transform.parent.gameObject.SetActive(active);
	}
	
	/// <summary>
	/// Disables every capsule collider so no more hits register, removes the pet from
	/// petForestEquipped, plays Dying and lets CompleteAnim deactivate and pool it after the clip;
	/// the PetCompleteAnim RPC goes out on the parent's view.
	/// </summary>
	public void PetDyingAnim() {		
		for(int i = 0; i < GetComponents<CapsuleCollider>().Length; i++) {
			GetComponents<CapsuleCollider>()[i].enabled = false;
		}
		
		petBehaviourEvent = PetBehaviourEvent.Dying;
		
		BossGenerator.bossGenerator.petForestEquipped.Remove(this.gameObject);
		
		EnemyAnim(false, "Dying", 1);
		
		if(PhotonNetwork.connected)
		{
			this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Dying", this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
		}
		
		StartCoroutine(CompleteAnim("Dying"));
		
		this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetCompleteAnim", PhotonTargets.Others, "Dying", this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
		
		PlaySFX(OriginalName + "Dying");
	}
	
	/// <summary>
	/// When the player dies, a non-summon pet cancels its running move and waits, and shows Idle
	/// locally and on other clients.
	/// </summary>
	public void PlayerDead() {
		if(!isSummon)
		{
			this.StopAllCoroutines();
				
			petBehaviourEvent = PetBehaviourEvent.Idle;
			
			EnemyAnim(true, "Idle", 1);
			
			if(PhotonNetwork.connected)
			{
				this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Idle", this.gameObject.transform.parent.GetComponent<PhotonView>().viewID);
			}
		}
	}
	
	/// <summary>
	/// Same facing rule as FacePlayer, but on given x values; ChasePlayer passes world positions.
	/// </summary>
	private void FaceToDestination(float monsterPos, float destinationPos) {
		if(this.gameObject.transform.parent.localScale.x > 0) {
			if(monsterPos < destinationPos) {
				pet.skeleton.FlipX = true;
			} else {
				pet.skeleton.FlipX = false;
			}
		} else {
			if(monsterPos < destinationPos) {
				pet.skeleton.FlipX = false;
			} else {
				pet.skeleton.FlipX = true;
			}						
		}
	}
	
	/// <summary>
	/// Faces destination by world x alone, ignoring the parent's scale.
	/// </summary>
	private void FaceEnemy(GameObject destination) {
		if(this.gameObject.transform.position.x < destination.transform.position.x) {
			pet.skeleton.FlipX = true;
		} else {
			pet.skeleton.FlipX = false;
		}
	}
	
	/// <summary>
	/// Plays the sound locally and, online, asks other clients through a PetPlaySFX RPC to play it
	/// too.
	/// </summary>
	public void PlaySFX(string audioName)
    {
		SoundManager.Instance.PlaySFX(audioName);

		if(PhotonNetwork.connected)
		{
			this.gameObject.transform.parent.GetComponent<PhotonView>().RPC("PetPlaySFX", PhotonTargets.Others, audioName);
		}
	}
}
