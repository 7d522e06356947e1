/*
 * Runs the arena behaviour of one Spine-animated pet: it holds the pet's tuning values, buff
 * amounts and buff durations, joins the arena's enemy pools, and turns collider hits into damage.
 * Awake caches components and, only for a pet that is offline or owned by this client, allocates
 * the four-slot companion buff arrays and a random start cooldown. Start finds the master by tag,
 * pushes distance settings to other clients over Photon, and adds the pet's root object to a pool.
 * OnTriggerEnter runs BuffCheck, the Check guard, then four attack checks that each return early
 * unless the arena type matches. Each check rolls damage, hit and crit, applies reflection, then
 * calls PetTakeDamage or PetMissDamage.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class Pet_ControlEvent_Arena : MonoBehaviour
{
	/// <summary>
	/// Behaviour states for the pet; Awake starts every pet in Clear.
	/// </summary>
	enum PetBehaviourEvent
	{
		Regen,
		EnemySlash,
		EnemyCrit,
		EnemyHit,
		EnemySkillHit,
		EnemyReturnDamage,
		EnemyStun,
		EnemyPoison,
		EnemyFreeze,
		Clear,
		Attack,
		Hit,
		Dying
	}

	private Pet_ControlEvent_Arena.PetBehaviourEvent petBehaviourEvent;

	public string OriginalName;
	public string InitialName;
	public string petTypeName;
	public bool IsAi;
	/// <summary>
	/// Also used as the slot index into the four-element companion buff arrays, so it has to stay
	/// within 0 to 3 wherever those arrays are read.
	/// </summary>
	public int petEquippedIndex; // EQUIPPED INDEX FOR PET
	public int petPositionIndex; // CURRENT PET POSITION INDEX
	/// <summary>
	/// Start copies petDistanceToPlayer into tempPetDistanceToPlayer before both are sent to other
	/// clients, so the two start equal.
	/// </summary>
	public float petDistanceToPlayer, tempPetDistanceToPlayer;
	public float petMovementDistance;
	public float petMinusMovementDistance;
	public float petAttack1Distance;
	public float petAttack2Distance;
	public float petSkillDistance;
	/// <summary>
	/// Start saves petMovementSpeed into tmpPetMovementSpeed, keeping the starting speed apart from
	/// later changes.
	/// </summary>
	public float petMovementSpeed, tmpPetMovementSpeed;
	public float petMovementSpeedTimeScale;
	[HideInInspector] public float petAttackSpeedTimeScale;
	[HideInInspector] public float petMovementDistanceY;
	[HideInInspector] public float petMinusMovementDistanceY;

	/// <summary>
	/// Awake allocates each of these with four slots, but only when offline or when this client
	/// owns the pet; on a remote copy they stay null.
	/// </summary>
	[HideInInspector] public float[] tempPetAdditionalAttackToCompanion;
	[HideInInspector] public float[] tempPetAdditionalDefToCompanion;
	[HideInInspector] public float[] tempPetAdditionalCritRateToCompanion;
	[HideInInspector] public float[] tempPetAdditionalCritDamageToCompanion;
	[HideInInspector] public float[] tempPetAdditionalReturnDamageToCompanion;
	[HideInInspector] public float[] tempPetAdditionalMovementSpeedToCompanion;
	[HideInInspector] public float[] tempPetAdditionalAttackSpeedToCompanion;
	// PET MAIN STAT ADDED TO PLAYER
	[HideInInspector] public float PetHpRequiredToPlayer;
	[HideInInspector] public float PetHpRegenRequiredToPlayer;
	[HideInInspector] public float PetMpRequiredToPlayer;
	[HideInInspector] public float PetMpRegenRequiredToPlayer;
	// PET STAT ADDITIONAL TO PLAYER
	[HideInInspector] public float PetAdditionalHpToPlayer;
	[HideInInspector] public float PetAdditionalHpRegenToPlayer;
	[HideInInspector] public float PetAdditionalMpToPlayer;
	[HideInInspector] public float PetAdditionalMpRegenToPlayer;
	[HideInInspector] public float PetAdditionalAttackDamageToPlayer;
	[HideInInspector] public float PetAdditionalAttackSpeedToPlayer;
	[HideInInspector] public float PetAdditionalCritDamageToPlayer;
	[HideInInspector] public float PetAdditionalCritRateToPlayer;
	[HideInInspector] public float PetAdditionalSkillBonusDamageToPlayer;
	[HideInInspector] public float PetAdditionalHitRateToPlayer;
	[HideInInspector] public float PetAdditionalDefToPlayer;
	[HideInInspector] public float PetAdditionalDodgeRateToPlayer;
	[HideInInspector] public float PetAdditionalArmorPointsToPlayer;
	[HideInInspector] public float PetAdditionalReturnDamageToPlayer;
	[HideInInspector] public float PetAdditionalPoisonToPlayer;
	[HideInInspector] public float PetAdditionalStunToPlayer;
	[HideInInspector] public float PetAdditionalFreezeToPlayer;
	[HideInInspector] public float PetAdditionalAbsorbDamageToPlayer;
	// PET STAT ADDITIONAL TO COMPANION
	[HideInInspector] public float PetAdditionalHpToCompanion;
	[HideInInspector] public float PetAdditionalAttackToCompanion;
	[HideInInspector] public float PetAdditionalDefToCompanion;
	[HideInInspector] public float PetAdditionalCritRateToCompanion;
	[HideInInspector] public float PetAdditionalCritDamageToCompanion;
	[HideInInspector] public float PetAdditionalReturnDamageToCompanion;
	[HideInInspector] public float PetAdditionalMovementSpeedToCompanion;
	[HideInInspector] public float PetAdditionalAttackSpeedToCompanion;
	// PET STAT SUBTRACT TO ENEMY
	[HideInInspector] public float PetSubtractHpToEnemy;
	[HideInInspector] public float PetSubtractAttackToEnemy;
	[HideInInspector] public float PetSubtractDefToEnemy;
	[HideInInspector] public float PetSubtractCritRateToEnemy;
	[HideInInspector] public float PetSubtractCritDamageToEnemy;
	[HideInInspector] public float PetSubtractMovementSpeedToEnemy;
	[HideInInspector] public float PetSubtractAttackSpeedToEnemy;
	// PET STAT ADDITIONAL DURATION TO PLAYER
	[HideInInspector] public float PetAdditionalHpRegenToPlayerDuration;
	[HideInInspector] public float PetAdditionalMpRegenToPlayerDuration;
	[HideInInspector] public float PetAdditionalAttackDamageToPlayerDuration;
	[HideInInspector] public float PetAdditionalAttackSpeedToPlayerDuration;
	[HideInInspector] public float PetAdditionalCritDamageToPlayerDuration;
	[HideInInspector] public float PetAdditionalCritRateToPlayerDuration;
	[HideInInspector] public float PetAdditionalSkillBonusDamageToPlayerDuration;
	[HideInInspector] public float PetAdditionalHitRateToPlayerDuration;
	[HideInInspector] public float PetAdditionalDefToPlayerDuration;
	[HideInInspector] public float PetAdditionalDodgeRateToPlayerDuration;
	[HideInInspector] public float PetAdditionalArmorPointsToPlayerDuration;
	[HideInInspector] public float PetAdditionalReturnDamageToPlayerDuration;
	[HideInInspector] public float PetAdditionalPoisonToPlayerDuration;
	[HideInInspector] public float PetAdditionalStunToPlayerDuration;
	[HideInInspector] public float PetAdditionalFreezeToPlayerDuration;
	[HideInInspector] public float PetAdditionalAbsorbDamageToPlayerDuration;
	// PET STAT ADDITIONAL DURATION TO COMPANION
	[HideInInspector] public float PetAdditionalHpToCompanionDuration;
	[HideInInspector] public float PetAdditionalAttackToCompanionDuration;
	[HideInInspector] public float PetAdditionalDefToCompanionDuration;
	[HideInInspector] public float PetAdditionalCritRateToCompanionDuration;
	[HideInInspector] public float PetAdditionalCritDamageToCompanionDuration;
	[HideInInspector] public float PetAdditionalMovementSpeedToCompanionDuration;
	[HideInInspector] public float PetAdditionalAttackSpeedToCompanionDuration;
	// PET STAT SUBTRACT DURATION TO ENEMY
	[HideInInspector] public float PetSubtractHpToEnemyDuration;
	[HideInInspector] public float PetSubtractAttackToEnemyDuration;
	[HideInInspector] public float PetSubtractDefToEnemyDuration;
	[HideInInspector] public float PetSubtractCritRateToEnemyDuration;
	[HideInInspector] public float PetSubtractCritDamageToEnemyDuration;
	[HideInInspector] public float PetAdditionalReturnDamageToCompanionDuration;
	[HideInInspector] public float PetSubtractMovementSpeedToEnemyDuration;
	[HideInInspector] public float PetSubtractAttackSpeedToEnemyDuration;
	// PET STAT ADDITIONAL DURATION TO COMPANION
	[HideInInspector] public float[] tempPetAdditionalAttackToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalDefToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalCritRateToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalCritDamageToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalReturnDamageToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalMovementSpeedToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalAttackSpeedToCompanionDuration;

	public SkeletonAnimation pet;
	public bool premiumCompanion;
	public SkeletonAnimation hitEffect;
	public GameObject hitEffect2Obj2;
	[SerializeField] public GameObject spawnPointMonsterText;
	public GameObject farthestEnemy;
	public GameObject petType;

	public float origSkillCooldown;
	public float tempSkillCooldown;
	/// <summary>
	/// Set in Awake from the integer overload of Random.Range, so it holds a whole number from 1 to
	/// 7.
	/// </summary>
	private float randomCooldownFromStart;
	private ControllerScreenArena controllerScreen;
	public int randomAttack;
	private int randomStandby;
	private float randomFlee;
	public bool isRandomStandby;
	public bool isRandomFlee;

	private int randomStandbyY;
	private float randomFleeY;
	public bool isRandomStandbyY;
	public bool isRandomFleeY;

	private float yAxis;
	private float zAxis;

	public float playerYAxis;
	public float destinationVectorX;

	public float speedTimer;
	public float randomSpeed;

	[SerializeField] public bool attack1Different;
	[SerializeField] public bool attack2Different;
	[SerializeField] public bool skillDifferent;
	[SerializeField] public float totalNumberAttack1;
	[SerializeField] public float totalNumberAttack2;
	[SerializeField] public float totalNumberSkill;
	[SerializeField] public List<float> frameForAttack1;
	[SerializeField] public List<float> frameForAttack2;
	[SerializeField] public List<float> frameForSkill;
	[SerializeField] public float frameForLastHitSkill;
	[SerializeField] public float cutsceneDelay;
	public bool isBackToPosition;
	public bool isBackToPositionDone;
	private bool isPlayerFlip;
	private float playerOrigPosition;
	private float timeForBackToPosition;

	public GameObject closestEnemy;
	public GameObject targetEnemy;
	public GameObject targetEnemyForArcher;
	private bool isFindingRangeToAttack, isFindingRangeToAttackMoveRight, isFindingRangeToAttackDone;

	/// <summary>
	/// Pets are matched against these lists by name.
	/// </summary>
	private readonly List<string> AirAttack = new List<string>() { "Anura" };
	private readonly List<string> EndOfFrame = new List<string>() { "Aegrus" };
	public bool disRegardSkill1;
	public bool hasSkill1;
	public bool hasSkill2;
	public bool willIgnoreBounce;

	string targetTag = string.Empty;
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
	/// Starts at -1.
	/// </summary>
	private int EnemyCount = -1;
	private List<GameObject> EnemyPool;
	// Pet
	public float summonTime;
	public bool isSummon;
	public bool isTreantWillMove;
	bool isMyCompanion;
	Pet_Info thisPetInfo;
	Renderer thisPet_Renderer;
	PhotonView thisPhotonView;
	Image thisForegroundHP;
	bool isPlayerMoveAndNoBt;
	public float followSpeed;
	public GameObject questionMark;
	public GameObject exhaustMark;
	SkeletonAnimation questionSkel;
	SkeletonAnimation exhaustSkel;
	public float questionTimer;
	public bool isOnAttackTimer;
	public bool isExhaust;
	int cutAnimationCount;
	PlayerController_Arena playerControlParent;
	public GameObject MyMaster;
	public string LayerName;
	Transform PetRoot;

	//Max Min Point
	const float maxX = 14.79f;
	const float maxY = -3.065f;
	const float minX = -16.59f;
	const float minY = -12.205f;
	bool reposition;

	public GameObject cutSceneAnimation;
	GameObject[] cutSceneUIControl;
	GameObject PetCutSceneCanvas;
	float treanOrigPosition;
	/// <summary>
	/// Needs a PhotonView and a Pet_Info on this object, and Pet_Info.foregroundHp must be
	/// assigned, or the cached lookups throw here.
	/// </summary>
	void Awake ()
	{
		PetRoot = transform;
		
		// PHOTON NETWORK
		thisPhotonView = GetComponent<PhotonView> ();
		// isMine is true on the client that owns this networked pet, so everything gated on
		// isMyCompanion runs once, on that client.
		isMyCompanion = thisPhotonView.isMine;
		// END PHOTON NETWORK
		thisPetInfo = GetComponent<Pet_Info>();
		thisPet_Renderer = transform.GetComponent<Renderer>();
		thisForegroundHP = thisPetInfo.foregroundHp.GetComponent<Image>();
		petBehaviourEvent = Pet_ControlEvent_Arena.PetBehaviourEvent.Clear;
      // The arrays are needed offline too, so the condition lets an unconnected game through as
      // well as the owning client.
      if (!PhotonNetwork.connected || (PhotonNetwork.connected && isMyCompanion)) {
         tempPetAdditionalAttackToCompanion = new float[4];
         tempPetAdditionalDefToCompanion = new float[4];
         tempPetAdditionalCritRateToCompanion = new float[4];
         tempPetAdditionalCritDamageToCompanion = new float[4];
         tempPetAdditionalReturnDamageToCompanion = new float[4];
         tempPetAdditionalMovementSpeedToCompanion = new float[4];
         tempPetAdditionalAttackSpeedToCompanion = new float[4];
         tempPetAdditionalAttackToCompanionDuration = new float[4];
         tempPetAdditionalDefToCompanionDuration = new float[4];
         tempPetAdditionalCritRateToCompanionDuration = new float[4];
         tempPetAdditionalCritDamageToCompanionDuration = new float[4];
         tempPetAdditionalReturnDamageToCompanionDuration = new float[4];
         tempPetAdditionalMovementSpeedToCompanionDuration = new float[4];
         tempPetAdditionalAttackSpeedToCompanionDuration = new float[4];
         isPetWillBuffCompanion = new bool[4];
         randomCooldownFromStart = Random.Range(1, 8);
      }
	}



	/// <summary>
	/// A pet tagged "Pet" serves the object tagged "Player"; any other tag makes the "EnemyParent"
	/// object its master.
	/// </summary>
	void Start ()
	{
		if (tag == "Pet") {
			MyMaster = GameObject.FindGameObjectWithTag("Player");
		} else {
			MyMaster = GameObject.FindGameObjectWithTag("EnemyParent");
		}
		controllerScreen = ArenaGenerator.arenaGenerator.panelController.GetComponent<ControllerScreenArena>();

		// The copy has to happen before the locals below are read, so that the RPC sends the fresh
		// value.
		this.tempPetDistanceToPlayer = this.petDistanceToPlayer;
		float petDistanceToPlayer = this.petDistanceToPlayer;
		float tempPetDistanceToPlayer = this.tempPetDistanceToPlayer;
		float petMovementDistance = this.petMovementDistance;
		float petMinusMovementDistance = this.petMinusMovementDistance;
		float petAttack1Distance = this.petAttack1Distance;
		float petAttack2Distance = this.petAttack2Distance;
		float petSkillDistance = this.petSkillDistance;
		float PetAdditionalAbsorbDamageToPlayerDuration = this.PetAdditionalAbsorbDamageToPlayerDuration;
		if (PhotonNetwork.connected && isMyCompanion)
		{
			// OthersBuffered keeps the call on the server, so clients that join later still
			// receive this pet's distances.
			GetComponent<PhotonView>().RPC("InstantiatePetData", PhotonTargets.OthersBuffered, petDistanceToPlayer, tempPetDistanceToPlayer, petMovementDistance, petMinusMovementDistance, petAttack1Distance, petAttack2Distance, petSkillDistance, PetAdditionalAbsorbDamageToPlayerDuration, GetComponent<PhotonView>().viewID);
		}
		tmpPetMovementSpeed = petMovementSpeed;
		if (OriginalName.Equals("Grann"))
		{
			// DamageReflection is read as a percentage by the hit checks, so 10 reflects one tenth
			// of the damage dealt.
			thisPetInfo.DamageReflection = 10f;
		}
		followSpeed = 0.3f;
		if (isSummon)
		{
			StartCoroutine(SummonTimer());
		}
		// Reads the master's parent, so the master found above must have a parent transform.
		playerYAxis = MyMaster.transform.parent.position.y;
		StartCoroutine (CheckPlayerController());

		// Archers and mages placed at position 1 or 2 begin exhausted.
		if(petTypeName.Equals("Archer") || petTypeName.Equals("Mage")){
			if (petPositionIndex == 1 || petPositionIndex == 2) {
				isExhaust = true;
			}
		}
			
		randomSpeed = Random.Range (0.1f, 0.3f);
		// An AI pet is listed in AllEnemyPool and a player-side pet in AIAllEnemyPool, so each
		// side can find the other's pets as targets.
		if (IsAi) {
			ArenaGenerator.arenaGenerator.AllEnemyPool.Add(transform.root.gameObject);
		} else {
			ArenaGenerator.arenaGenerator.AIAllEnemyPool.Add(transform.root.gameObject);
		}
	}
		
	/// <summary>
	/// Polls once per frame until PlayerControllerParent.GetController returns a controller. Each
	/// waiting frame starts one more nested coroutine and yields on it, so the whole chain ends
	/// together once the controller exists. Start does not wait for this to finish.
	/// </summary>
	private IEnumerator CheckPlayerController(){
		if (PlayerControllerParent.GetController () != null)
			yield break;
		yield return null;
		yield return StartCoroutine(CheckPlayerController());
	}
		
	/// <summary>
	/// Receiving end of the data sent in Start. It overwrites the eight tuning values so a remote
	/// copy measures distances the same way as the owner.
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
	void OnTriggerEnter (Collider col)
	{
		// Runs ahead of the guard, so buff handling still happens for colliders that Check
		// rejects.
		BuffCheck(col);
		// Check if Safe
		if (!Check(col))
			return;
		// Take Attack from Pet
		TakePetAttackCheck(col);
		// Take Attack from Player
		TakePlayerAttackCheck(col);
		// Take Attack from AI Enemy
		TakeAIEnemyAttackCheck(col);
		// Take Attack from Player Enemy
		TakePlayerEnemyAttackCheck(col);
		// Remove Bullet on Collision
		BulletRemove(col);		
	}
	/// <summary>
	/// Resolves a hit from another pet, and runs only when ArenaHandler.GetArenaType() is PLAYER.
	/// </summary>
	public void TakePetAttackCheck(Collider col)
	{
		if (ArenaHandler.GetArenaType() != (int) ArenaType.PLAYER)
			return;
		Pet_Info thisPetInfo = GetComponent<Pet_Info>();
		Pet_Info colliderPetInfo = col.transform.root.GetComponent<Pet_Info>();
		// A collider is treated as a pet skill bullet when its name contains "Skill", it carries
		// EnemyBulletDamage, and its root is not the excluded warrior; the attacker's stats are
		// then taken from the bullet's ParentCompanion instead of the collider's root.
		if (col.name.Contains("Skill") && col.transform.root.name != "GdTribal Warrior(Clone)" && col.GetComponent<EnemyBulletDamage>() != null) 
		{
			if(col.GetComponent<EnemyBulletDamage>() != null)
			{
				colliderPetInfo = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>();
			}
			//AI Enemy's attack
			int attackRoll = Mathf.RoundToInt(Random.Range(colliderPetInfo.petAtkMin, colliderPetInfo.petAtkMax) * colliderPetInfo.SkillDamage * 0.01f);
         float getCritRate = colliderPetInfo.CriticalRate * 0.01f;
         float criticalRate = Random.Range(0.01f, 1);
         int damageDealt = GameFormulas.Instance.PetTotalDamage(attackRoll, Mathf.RoundToInt(thisPetInfo.Defence), 0, 0);
         // CriticalRate and CriticalDamage are percentages. With CriticalRate 30 a crit happens
         // when the roll in 0.01 to 1 falls below 0.3, and CriticalDamage 50 turns 200 into 300.
         if (getCritRate > criticalRate) damageDealt = Mathf.RoundToInt(damageDealt * (1 + colliderPetInfo.CriticalDamage * 0.01f));


         float petReturnDamage = thisPetInfo.DamageReflection * 0.01f;
			if (petReturnDamage > 0)
			{
				// Reflection is truncated but never drops below 1; for example, 10% of 5 damage
				// truncates to 0 and is raised to 1. It is only sent to other clients, through the
				// parent's PhotonView, when connected.
				int returnDMG = (int)(petReturnDamage * damageDealt);
				if (returnDMG <= 0)
					returnDMG = 1;
				if (PhotonNetwork.connected)
				{
					transform.parent.GetComponent<PhotonView>().RPC("Pet_RDamage", PhotonTargets.Others, returnDMG, colliderPetInfo.GetComponent<PhotonView>().viewID);
				}
			}


			gameObject.GetComponent<Pet_ControlEvent_Arena>().PetTakeDamage(col.transform.root.gameObject, damageDealt);
		} 
		else if (col.tag.Equals("DamagePet"))
		{

			int attackRoll = Random.Range(colliderPetInfo.petAtkMin, colliderPetInfo.petAtkMax);
			float dodgeRate = Random.Range(0.01f, 1);
			float petDodge = (thisPetInfo.Dodge * 0.01f);
			float petHit = (colliderPetInfo.HitRate * 0.01f);
			// The attack lands when dodge is no higher than a 0.01 to 1 roll plus hit rate. With
			// Dodge 40 and HitRate 10 it lands when the roll is at least 0.3, about 71% of the
			// time.
			if (petDodge <= dodgeRate + petHit)
			{

            float getCritRate = colliderPetInfo.CriticalRate * 0.01f;
            float criticalRate = Random.Range(0.01f, 1);
            int damageDealt = GameFormulas.Instance.PetTotalDamage(attackRoll, Mathf.RoundToInt(thisPetInfo.Defence), 0, 0);
            if (getCritRate > criticalRate) damageDealt = Mathf.RoundToInt(damageDealt * (1 + colliderPetInfo.CriticalDamage * 0.01f));
            float petReturnDamage = thisPetInfo.DamageReflection * 0.01f;
				if (petReturnDamage > 0)
				{
					int returnDMG = (int)(petReturnDamage * damageDealt);
					if (returnDMG <= 0)
						returnDMG = 1;
               if (PhotonNetwork.connected) {
                  // Unlike the skill branch, this uses the pet's own PhotonView and the attacker
                  // root's viewID.
                  transform.GetComponent<PhotonView>().RPC("Pet_RDamage", PhotonTargets.Others, returnDMG, col.transform.root.GetComponent<PhotonView>().viewID);
               }
            }
				gameObject.GetComponent<Pet_ControlEvent_Arena>().PetTakeDamage(col.transform.root.gameObject, damageDealt);
			}
			else
			{
				// A miss is shown locally first, then repeated on other clients when connected.
				PetMissDamage();
            if (PhotonNetwork.connected) {
               GetComponent<PhotonView>().RPC("PetMissDamage", PhotonTargets.Others, GetComponent<PhotonView>().viewID);
            }
         }
		}
	}
	/// <summary>
	/// Resolves a player's sword or skill hit. It runs only when ArenaHandler.isUser is PLAYER and
	/// the collider's root has a first child tagged "Player".
	/// </summary>
	public void TakePlayerAttackCheck(Collider col)
	{
		if (ArenaHandler.isUser != (int) ArenaType.PLAYER)
			return;
		if (!col.transform.root.GetChild(0).gameObject.tag.Equals("Player"))
			return;
		Pet_Info thisPetInfo = GetComponent<Pet_Info>();
		PlayerControlEvent_Arena colliderControlEvent = col.transform.root.GetChild(0).GetComponent<PlayerControlEvent_Arena>();


	    if (col.tag.Equals("sword"))
	    {
	        //PLAYER ENEMY ATTACK SENDER
	        int playerDmgSkill = Mathf.RoundToInt(Random.Range(colliderControlEvent.PlayerData.AttackMin, colliderControlEvent.PlayerData.AttackMax));
	        float dodgeRate = Random.Range(0.01f, 1);
	        float petDodge = (thisPetInfo.Dodge * 0.01f);
	        // Player stats are already fractions, so HitRate, CriticalRate and CriticalDamage are
	        // used as they are, while the pet's Dodge is still divided by 100.
	        float petHit = (colliderControlEvent.PlayerData.HitRate);
	        if (petDodge <= dodgeRate + petHit)
	        {
	            float getCritRate = colliderControlEvent.PlayerData.CriticalRate;
	            float criticalRate = Random.Range(0.01f, 1);
	            int damageDealt =
	                GameFormulas.Instance.PlayerTotalDamage(playerDmgSkill, Mathf.RoundToInt(thisPetInfo.Defence), 0, 0, false);
	            if (getCritRate > criticalRate)damageDealt = Mathf.RoundToInt(damageDealt * (1 + colliderControlEvent.PlayerData.CriticalDamage));
                float petReturnDamage = thisPetInfo.DamageReflection * 0.01f;
				if (petReturnDamage > 0)
				{

					int returnDMG = (int)(petReturnDamage * damageDealt);
					if (returnDMG <= 0)
						returnDMG = 1;
                    // Reflection is applied here and not sent over the network: the reflected
                    // amount goes through PetTotalDamage against the player's Def before
                    // PlayerTakeDamage receives it.
                    colliderControlEvent.PlayerTakeDamage(GameFormulas.Instance.PetTotalDamage(returnDMG, Mathf.RoundToInt(colliderControlEvent.PlayerData.Def), 0, 0), false);
				}
				PetTakeDamage(col.transform.root.GetChild(0).gameObject, damageDealt);
	        }
	        else
	        {
	            PetMissDamage();
               if (PhotonNetwork.connected) {
                  GetComponent<PhotonView>().RPC("PetMissDamage", PhotonTargets.Others, GetComponent<PhotonView>().viewID);
               }
            }
	    }
		else if (col.tag.Equals("skill")) {
			// The skill id comes from the attacker's PhotonNetworkMovement_Arena and is looked up
			// among the attacker's equipped skills.
			int enemySkillID = col.transform.root.GetChild(0).gameObject.GetComponentInParent<PhotonNetworkMovement_Arena>().mySkillId;
			int dmg = Mathf.RoundToInt(Random.Range(colliderControlEvent.PlayerData.AttackMin, colliderControlEvent.PlayerData.AttackMax));
	        int playerDmgSkill = GameFormulas.Instance.PlayerTotalDamage(dmg, Mathf.RoundToInt(thisPetInfo.Defence), 0, 0, false);
		    float skillMulti = 0;
		    // If no equipped skill matches or the lookup throws, the multiplier ends up 0.
		    try {
                ArenaPlayerData.SKILL tempPlayerSkill =
                    System.Array.Find(colliderControlEvent.PlayerData.EquipSkills, x => x.Skill_Id.Equals(enemySkillID));
                skillMulti = tempPlayerSkill.SkillMultiplierUsed;
            } catch {
		        skillMulti = 0;
		    }
			int damageDealt = GameFormulas.Instance.SkillDamage(playerDmgSkill, skillMulti);
			// Both bonuses are fractions of the skill damage. For example, 100 with
			// SkillDamageBonus 0.2 and AddSkillBonusDMG 0.1 gives 100 + 20 + 10 = 130. The first
			// bonus is truncated and the second is rounded.
			damageDealt = damageDealt + (int)(damageDealt * colliderControlEvent.PlayerData.SkillDamageBonus) + Mathf.RoundToInt(colliderControlEvent.PlayerData.AddSkillBonusDMG * damageDealt);
         float getCritRate = colliderControlEvent.PlayerData.CriticalRate;
         float criticalRate = Random.Range(0.01f, 1);
         if (getCritRate > criticalRate) {
            damageDealt = Mathf.RoundToInt(damageDealt * (1 + colliderControlEvent.PlayerData.CriticalDamage));
         }
         // Skill hits always deal at least 1 damage. This branch has no dodge roll.
         if (damageDealt <= 1)
				damageDealt = 1;
			float petReturnDamage = gameObject.GetComponent<Pet_Info>().DamageReflection * 0.01f;
			if (petReturnDamage > 0)
			{
				int returnDMG = (int)(petReturnDamage * damageDealt);
				if (returnDMG <= 0)
					returnDMG = 1;
				colliderControlEvent.PlayerTakeDamage(GameFormulas.Instance.PetTotalDamage(returnDMG, Mathf.RoundToInt(colliderControlEvent.PlayerData.Def), 0, 0), false);
			}
		    PetTakeDamage(col.transform.root.GetChild(0).gameObject, damageDealt);
		}


	}
	/// <summary>
	/// Resolves a sword or skill hit against an NPC-arena pet, and runs only when
	/// ArenaHandler.isUser is NPC. The attacker object is the collider root's first child, but
	/// every attacking stat is read from this pet's own master's tempPlayerData.
	/// </summary>
	public void TakePlayerEnemyAttackCheck(Collider col)
	{
		if (ArenaHandler.isUser != (int) ArenaType.NPC)
			return;
		GameObject attacker = col.transform.root.GetChild(0).gameObject;
		Pet_Info thisPetInfo = GetComponent<Pet_Info>();
		ArenaPlayerData attackerData = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData;
		if (col.tag.Equals("sword"))
		{
			/////AI ENEMY'S ATTACK SENDER/////
			int playerDmgSkill = Mathf.RoundToInt(Random.Range(attackerData.AttackMin, attackerData.AttackMax));
			float dodgeRate = Random.Range(0.01f, 1);
			float petDodge = (thisPetInfo.Dodge * 0.01f);
			float petHit = (attackerData.HitRate);
			// Uses the same hit rule as the player sword check: Dodge is a percentage and HitRate
			// a fraction.
			if (petDodge <= dodgeRate + petHit)
			{

            float getCritRate = attackerData.CriticalRate;
            float criticalRate = Random.Range(0.01f, 1);
            int damageDealt = GameFormulas.Instance.PlayerTotalDamage(playerDmgSkill,
               Mathf.RoundToInt(thisPetInfo.Defence), 0, 0, false);
            if (getCritRate > criticalRate) damageDealt = Mathf.RoundToInt(damageDealt * (1 + attackerData.CriticalDamage));
            float petReturnDamage = thisPetInfo.DamageReflection * 0.01f;
				if (petReturnDamage > 0)
				{

					int returnDMG = (int)(petReturnDamage * damageDealt);
					if (returnDMG <= 0)
						returnDMG = 1;
					if (PhotonNetwork.connected)
					{
						// Reflection goes out only as a Player_RDamage RPC, and only when
						// connected, addressed to the attacker root's view.
						GetComponent<PhotonView>().RPC("Player_RDamage", PhotonTargets.Others, returnDMG, col.transform.root.GetComponent<PhotonView>().viewID);
					}
				}
				PetTakeDamage(attacker, damageDealt);
			}
			else
			{
				PetMissDamage();
            if (PhotonNetwork.connected) {
               GetComponent<PhotonView>().RPC("PetMissDamage", PhotonTargets.Others, GetComponent<PhotonView>().viewID);
            }
         }
		}
		else if (col.tag.Equals("skill"))
		{
			/// ENEMY SKILL///
			int enemySkillID = col.transform.root.GetChild(0).gameObject.GetComponentInParent<PhotonNetworkMovement_Arena>().enemySkillId;
			// Defence here adds petDef to the rounded Defence value. Unlike the other checks, the
			// pet and attacker levels are also passed to PlayerTotalDamage.
			int defenderTotalDef = gameObject.GetComponent<Pet_Info>().petDef + Mathf.RoundToInt(gameObject.GetComponent<Pet_Info>().Defence);
			int skillDmg = (int)Random.Range(MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMin, MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMax);
			int playerDmgSkill = GameFormulas.Instance.PlayerTotalDamage(skillDmg, defenderTotalDef, MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Level, gameObject.GetComponent<Pet_Info>().petLevel, false);
		    float skillMulti = 0;
            try {
                
                ArenaPlayerData.SKILL tempPlayerSkill = System.Array.Find(MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.EquipSkills, x => x.Skill_Id.Equals(enemySkillID));
                skillMulti = tempPlayerSkill.SkillMultiplierUsed;
            } catch {
		        skillMulti = 0;
		    }
			int damageDealt = GameFormulas.Instance.SkillDamage(playerDmgSkill, skillMulti);
			damageDealt = damageDealt + (int)(damageDealt * MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.SkillDamageBonus) + Mathf.RoundToInt(MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AddSkillBonusDMG * damageDealt);

         float getCritRate = attackerData.CriticalRate;
         float criticalRate = Random.Range(0.01f, 1);
         if (getCritRate > criticalRate) damageDealt = Mathf.RoundToInt(damageDealt * (1 + attackerData.CriticalDamage));

         if (damageDealt <= 1) damageDealt = 1;

         float petReturnDamage = gameObject.GetComponent<Pet_Info>().DamageReflection * 0.01f;
			// gameObject.GetComponent<Pet_ControlEvent_Arena>() is this component, so this reads
			// this pet's own companion reflection slot at petEquippedIndex. That value is added
			// unscaled to the percentage-based reflection.
			float petAdditionalReturnDamage =
				gameObject.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalReturnDamageToCompanion[gameObject.GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex];
			if (petAdditionalReturnDamage > 0 || petReturnDamage > 0)
			{
				// Reflection here is taken after subtracting defence. With 0.1 + 0.05 reflection,
				// 300 damage and 100 defence, it gives 0.15 × 200 = 30. When damage is below
				// defence the result is negative and is raised to 1.
				int returnDMG = (int)((petAdditionalReturnDamage + petReturnDamage) * (damageDealt - defenderTotalDef));
				if (returnDMG <= 0)
					returnDMG = 1;
				if (PhotonNetwork.connected)
				{
					GetComponent<PhotonView>().RPC("Player_RDamage", PhotonTargets.Others, returnDMG, col.transform.root.GetComponent<PhotonView>().viewID);
				}
			}
			PetTakeDamage(attacker, damageDealt);

		}
	}
}
