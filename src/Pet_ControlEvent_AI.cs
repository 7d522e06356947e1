/*
 * Runs the per-frame upkeep of a networked companion pet. Awake caches components, and only the
 * offline or locally owned copy allocates per-source buff tables and a random startup cooldown.
 * Start picks the enemy tag, scales distances and speed for the "Guild Wars2" scene, and has the
 * owner send the unscaled values to other clients through a buffered RPC, which InstantiatePetData
 * applies. Trigger enter and exit on "DamagePet" colliders toggle a per-source flag and ask that
 * source pet to re-check its buff on this object. Update returns early unless CheckUpdates passes,
 * then handles follow speed, the question mark, cutscene freezing and a delayed return-to-position
 * signal.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class Pet_ControlEvent_AI : MonoBehaviour {

	/// <summary>
	/// Awake resets the pet to Clear each time it spawns.
	/// </summary>
	private enum PetBehaviourEvent { Clear, Chase, NearPlayer, Attack, Dead, ChaseEnemy, PlayerHurt, Hit, Dying };
	private PetBehaviourEvent petBehaviourEvent = PetBehaviourEvent.Clear;
	public string OriginalName;
	public string InitialName;
	public string petTypeName;
	public int petEquippedIndex = 0;
	public int petPositionIndex = 0;
	public float petDistanceToPlayer;
	/// <summary>
	/// Start copies petDistanceToPlayer into this before any scene scaling, so both fields begin
	/// equal and are scaled by the same factor.
	/// </summary>
	public float tempPetDistanceToPlayer;
	public float petMovementDistance;
	public float petMinusMovementDistance;
	public float petAttack1Distance;
	public float petAttack2Distance;
	public float petSkillDistance;
	public float petMovementSpeed;
	public float tmpPetMovementSpeed;
	public float petMovementSpeedTimeScale;
	[HideInInspector] public float petAttackSpeedTimeScale;
	/// <summary>
	/// Set only in the "Guild Wars2" branch of Start, where it copies the already scaled
	/// petMovementDistance; in other scenes it keeps its default.
	/// </summary>
	[HideInInspector] public float petMovementDistanceY;
	[HideInInspector] public float petMinusMovementDistanceY;

	[HideInInspector]
	public float[] tempPetAdditionalAttackToCompanion;
	[HideInInspector]
	public float[] tempPetAdditionalDefToCompanion;
	[HideInInspector]
	public float[] tempPetAdditionalCritRateToCompanion;
	[HideInInspector]
	public float[] tempPetAdditionalCritDamageToCompanion;
	[HideInInspector]
	public float[] tempPetAdditionalReturnDamageToCompanion;
	[HideInInspector]
	public float[] tempPetAdditionalMovementSpeedToCompanion;
	[HideInInspector]
	public float[] tempPetAdditionalAttackSpeedToCompanion;

	[HideInInspector] public float PetHpRequiredToPlayer;
	[HideInInspector] public float PetHpRegenRequiredToPlayer;
	[HideInInspector] public float PetMpRequiredToPlayer;
	[HideInInspector] public float PetMpRegenRequiredToPlayer;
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
	[HideInInspector] public float PetAdditionalHpToCompanion;
	[HideInInspector] public float PetAdditionalAttackToCompanion;
	[HideInInspector] public float PetAdditionalDefToCompanion;
	[HideInInspector] public float PetAdditionalCritRateToCompanion;
	[HideInInspector] public float PetAdditionalCritDamageToCompanion;
	[HideInInspector] public float PetAdditionalReturnDamageToCompanion;
	[HideInInspector] public float PetAdditionalMovementSpeedToCompanion;
	[HideInInspector] public float PetAdditionalAttackSpeedToCompanion;
	[HideInInspector] public float PetSubtractHpToEnemy;
	[HideInInspector] public float PetSubtractAttackToEnemy;
	[HideInInspector] public float PetSubtractDefToEnemy;
	[HideInInspector] public float PetSubtractCritRateToEnemy;
	[HideInInspector] public float PetSubtractCritDamageToEnemy;
	[HideInInspector] public float PetSubtractMovementSpeedToEnemy;
	[HideInInspector] public float PetSubtractAttackSpeedToEnemy;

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
	/// <summary>
	/// Besides the distance fields, this is the only stat the owner sends to remote copies through
	/// InstantiatePetData.
	/// </summary>
	[HideInInspector] public float PetAdditionalAbsorbDamageToPlayerDuration;
	[HideInInspector] public float PetAdditionalHpToCompanionDuration;
	[HideInInspector] public float PetAdditionalAttackToCompanionDuration;
	[HideInInspector] public float PetAdditionalDefToCompanionDuration;
	[HideInInspector] public float PetAdditionalCritRateToCompanionDuration;
	[HideInInspector] public float PetAdditionalCritDamageToCompanionDuration;
	[HideInInspector] public float PetAdditionalMovementSpeedToCompanionDuration;
	[HideInInspector] public float PetAdditionalAttackSpeedToCompanionDuration;
	[HideInInspector] public float PetSubtractHpToEnemyDuration;
	[HideInInspector] public float PetSubtractAttackToEnemyDuration;
	[HideInInspector] public float PetSubtractDefToEnemyDuration;
	[HideInInspector] public float PetSubtractCritRateToEnemyDuration;
	[HideInInspector] public float PetSubtractCritDamageToEnemyDuration;
	[HideInInspector] public float PetAdditionalReturnDamageToCompanionDuration;
	[HideInInspector] public float PetSubtractMovementSpeedToEnemyDuration;
	[HideInInspector] public float PetSubtractAttackSpeedToEnemyDuration;
	[HideInInspector] public float[] tempPetAdditionalAttackToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalDefToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalCritRateToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalCritDamageToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalReturnDamageToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalMovementSpeedToCompanionDuration;
	[HideInInspector] public float[] tempPetAdditionalAttackSpeedToCompanionDuration;
	private readonly List<string> AirAttack = new List<string>() { "Anura" };
	private readonly List<string> EndOfFrame = new List<string>() { "Aegrus" };

	public Spine.Unity.SkeletonAnimation pet;
	public bool premiumCompanion;
	public Spine.Unity.SkeletonAnimation hitEffect;
	public GameObject hitEffect2Obj2;
	[SerializeField] private GameObject spawnPointMonsterText;
	public GameObject farthestEnemy;
	public GameObject petType;

	public float origSkillCooldown;
	public float tempSkillCooldown;
	/// <summary>
	/// Holds an integer from 1 to 7 seconds, because Random.Range with int arguments excludes the
	/// upper bound. Update counts it down while it is positive, so it can stop slightly below zero.
	/// Remote copies never set it, so it stays 0 there.
	/// </summary>
	private float randomCooldownFromStart;
	/// <summary>
	/// Taken from the forest generator's panel controller in Start.
	/// </summary>
	private ControllerScreen controllerScreen;
	
	public int randomAttack = 0;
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
	/// <summary>
	/// Update rerolls this within 0.1 to 0.3 once speedTimer passes one second, then resets the
	/// timer.
	/// </summary>
	public float randomSpeed;

	[SerializeField] private bool attack1Different;
	[SerializeField] private bool attack2Different;
	[SerializeField] private bool skillDifferent;
	[SerializeField] private float totalNumberAttack1;
	[SerializeField] private float totalNumberAttack2;
	[SerializeField] private float totalNumberSkill;
	[SerializeField] private List<float> frameForAttack1;
	[SerializeField] private List<float> frameForAttack2;
	[SerializeField] private List<float> frameForSkill;
	[SerializeField] private float frameForLastHitSkill;
	[SerializeField] private float cutsceneDelay;

	public bool isBackToPosition;
	/// <summary>
	/// Update sets this true and isBackToPosition true together once the post-move delay has run
	/// out; a flip or a player move clears it again.
	/// </summary>
	public bool isBackToPositionDone;
	private bool isPlayerFlip;
	private float playerOrigPosition;
	/// <summary>
	/// Delay in seconds before isBackToPosition is raised: 1 after a player flip, 0.3 after a
	/// horizontal player move.
	/// </summary>
	private float timeForBackToPosition;

	public GameObject closestEnemy;
	public GameObject targetEnemy;
	public GameObject targetEnemyForArcher;
	/// <summary>
	/// Start fills this with "EnemyPlayer" in the "Guild Wars2" scene and with "EnemyParent"
	/// everywhere else.
	/// </summary>
	private string targetTag = string.Empty;

	private bool isFindingRangeToAttack;
	private bool isFindingRangeToAttackMoveRight;
	private bool isFindingRangeToAttackDone;

	public bool disRegardSkill1;
	public bool hasSkill1;
	public bool hasSkill2;
	public bool willIgnoreBounce;
	/// <summary>
	/// Indexed by the buffing pet's petEquippedIndex. A true slot lets the next trigger entry from
	/// that pet apply its buff once; the entry clears the slot, and only an exit from an on-and-off
	/// area skill sets it again.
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
	public float summonTime;
	public bool isSummon;
	public bool isTreantWillMove;
	public string LayerName;
	private List<GameObject> EnemyPool;

	/// <summary>
	/// Cached from PhotonView.isMine in Awake and used to decide which copy allocates buff tables
	/// and sends the RPC.
	/// </summary>
	private bool isMyCompanion;
	private Pet_Info thisPetInfo;
	private Renderer thisPet_Renderer;
	private PhotonView thisPhotonView;
	private Image thisForegroundHP;
	private bool isPlayerMoveAndNoBt;
	/// <summary>
	/// Start fixes this at 0.3; Update multiplies the player's movement speed by it while the
	/// player walks outside battle.
	/// </summary>
	public float followSpeed;
	public GameObject questionMark;
	public GameObject exhaustMark;
	private Spine.Unity.SkeletonAnimation questionSkel;
	private Spine.Unity.SkeletonAnimation exhaustSkel;
	public float questionTimer;
	public bool isOnAttackTimer;
	public bool isExhaust;
	/// <summary>
	/// Filled by the CheckPlayerController coroutine, which may take several frames to find the
	/// controller.
	/// </summary>
	private PlayerController playerControlParent;
	private CustomAI[] behaviorNode;
	public GameObject cutSceneAnimation;
	private float treanOrigPosition;

	void Awake () {

		var state = new CustomAI ();
		var state2 = new CustomAI ();
		behaviorNode = new CustomAI[10];
		
		state.Start ();
		if (CustomAI.staticState == BehaviorState.Attack)
		{
		}
	
		thisPhotonView = GetComponent<PhotonView> ();
		// Requires a PhotonView on the same object; without one this line throws before the rest
		// of Awake runs.
		isMyCompanion = thisPhotonView.isMine;
		
		
		thisPetInfo = GetComponent<Pet_Info>();
		thisPet_Renderer = transform.GetComponent<Renderer>();
		// thisPetInfo.foregroundHp must carry an Image component.
		thisForegroundHP = thisPetInfo.foregroundHp.GetComponent<Image>();

		petBehaviourEvent = PetBehaviourEvent.Clear;

		// Buff tables are sized 4, one slot per equipped pet index; petEquippedIndex must stay in
		// 0..3 or the trigger handlers index out of range. Remote copies never allocate them, so
		// the trigger handlers skip a pet whose isPetWillBuffCompanion is null.
		if(PhotonNetwork.connected == false || (PhotonNetwork.connected == true && isMyCompanion == true)) {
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

			// The integer overload gives 1 to 7 inclusive, which is then stored as a float.
			randomCooldownFromStart = UnityEngine.Random.Range (1, 8);
		}
	}
	
	void Start () {
		// Recomputed each Start, so a pet spawned in the "Guild Wars2" scene targets enemy players
		// instead of enemy parents.
		targetTag = GameInformation.SceneName != "Guild Wars2" ? "EnemyParent" : "EnemyPlayer";
		controllerScreen = GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>();
		
		tempPetDistanceToPlayer = petDistanceToPlayer;

		// Snapshots the unscaled values before the scene multiplier runs, so the RPC below sends
		// the inspector values rather than the scaled ones. tempB equals tempA because of the copy
		// just above.
		float tempA = petDistanceToPlayer,
			tempB = tempPetDistanceToPlayer,
			tempC = petMovementDistance,
			tempD = petMinusMovementDistance,
			tempE = petAttack1Distance,
			tempF = petAttack2Distance,
			tempG = petSkillDistance,
			tempH = PetAdditionalAbsorbDamageToPlayerDuration;

		if (GameInformation.SceneName == "Guild Wars2") {
			// Distances to the player and the speed grow tenfold, while attack and skill ranges
			// grow only fivefold. For example, petAttack1Distance 2 becomes 2 × 10 × 0.5 = 10, and
			// petMovementDistance 2 becomes 20.
			const float multiplier = 10;
			petDistanceToPlayer = (petDistanceToPlayer * multiplier);
			tempPetDistanceToPlayer = (tempPetDistanceToPlayer * multiplier);
			petMovementDistance = (petMovementDistance * multiplier);
			petMinusMovementDistance = (petMinusMovementDistance * multiplier);

			const float divide = 0.5f;
			petAttack1Distance = ((petAttack1Distance * multiplier) * divide);
			petAttack2Distance = ((petAttack2Distance * multiplier) * divide);
			petSkillDistance = ((petSkillDistance * multiplier) * divide);

			petMovementSpeed *= multiplier;

			petMovementDistanceY = petMovementDistance;
			petMinusMovementDistanceY = petMinusMovementDistance;
		}

		// Only the owning client sends. OthersBuffered stores the call, so clients that join later
		// also receive these values.
		if (PhotonNetwork.connected && isMyCompanion) {
			GetComponent<PhotonView>().RPC("InstantiatePetData", PhotonTargets.OthersBuffered, 
				tempA, tempB, tempC, tempD, tempE, tempF, tempG, tempH);
		}

		// Keeps the resting speed, already scaled where the scene requires it, so Update can
		// restore it after following the player at a slower pace.
		tmpPetMovementSpeed = petMovementSpeed;

		// Gives "Grann" a damage reflection of 10; Update raises it back to 10 whenever it falls
		// to or below that value.
		if (OriginalName.Equals ("Grann")) {
			thisPetInfo.DamageReflection = 10;
		}

		followSpeed = 0.3f;

		if (isSummon) { StartCoroutine (SummonTimer ()); }

		// GetController is dereferenced directly here, so a player controller must already exist
		// when Start runs.
		zAxis = PlayerControllerParent.GetController ().transform.parent.position.z;
		playerYAxis = PlayerControllerParent.GetController ().transform.parent.position.y;
		StartCoroutine(CheckPlayerController());

		SetQuestionAndExhaustMark ();
		// Archer and Mage pets in position 1 or 2 start exhausted. isExhaust may also arrive true
		// from the inspector, so the mark check below covers both cases.
		if (petTypeName.Equals ("Archer") || petTypeName.Equals ("Mage")) {
			if (petPositionIndex == 1 || petPositionIndex == 2) {
				isExhaust = true;
			}
		}
		if (isExhaust) { ShowExhaustMark (); }

		randomSpeed = UnityEngine.Random.Range(0.1f, 0.3f);
	}

	/// <summary>
	/// Checks once per frame and chains a fresh call of itself after each yield until a controller
	/// exists. The "as" cast leaves playerControlParent null if the controller is some other type,
	/// and the coroutine still stops.
	/// </summary>
	private IEnumerator CheckPlayerController()
	{
		if (PlayerControllerParent.GetController() != null) {
			playerControlParent = PlayerControllerParent.GetController() as PlayerController;
			yield break;
		}
		yield return null;
		yield return StartCoroutine(CheckPlayerController());
	}
	
	/// <summary>
	/// Runs on remote copies with the owner's pre-scaling values. Its parameters shadow the fields
	/// of the same names, so each assignment needs "this.".
	/// </summary>
	[PunRPC]
	public void InstantiatePetData(float petDistanceToPlayer, float tempPetDistanceToPlayer, float petMovementDistance, float petMinusMovementDistance, 
		float petAttack1Distance, float petAttack2Distance, float petSkillDistance, float PetAdditionalAbsorbDamageToPlayerDuration) {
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
	/// A "DamagePet" collider leads to its source pet in one of two ways. An enemy bullet goes
	/// through EnemyBulletDamage, its bullet's PetDamage and then ParentCompanion; any other
	/// collider goes through its own PetDamage. The buff applies when the source buffs companions
	/// and is a different pet, or buffs itself and is this same pet. Example: source index 2 with
	/// skillBuffIncludeCompanion, and this pet at index 0. If slot 2 is true, it becomes false and
	/// CheckBuffForCompanion runs once, so repeated entries do nothing until an exit resets the
	/// slot.
	/// </summary>
	void OnTriggerEnter(Collider col) {
		if (col.tag.Equals("DamagePet") && isPetWillBuffCompanion != null) {
			if (col.GetComponent<EnemyBulletDamage>() != null) {
				Pet_ControlEvent owner = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>();
				if ((owner.skillBuffIncludeCompanion && owner.petEquippedIndex != petEquippedIndex) || (owner.skillBuffIncludeItself && owner.petEquippedIndex == petEquippedIndex)) {
					if (isPetWillBuffCompanion[owner.petEquippedIndex] == true) {
						isPetWillBuffCompanion[owner.petEquippedIndex] = false;
						owner.CheckBuffForCompanion (gameObject);
					}
				}
			} else {
				Pet_ControlEvent owner = col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>();
				if ((owner.skillBuffIncludeCompanion && owner.petEquippedIndex != petEquippedIndex) || (owner.skillBuffIncludeItself && owner.petEquippedIndex == petEquippedIndex)) {
					if (isPetWillBuffCompanion[owner.petEquippedIndex] == true) {
						isPetWillBuffCompanion[owner.petEquippedIndex] = false;
						owner.CheckBuffForCompanion (gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same two ways to find the source pet and the same inclusion test as OnTriggerEnter.
	/// Only a source with isSkillAOEOnAndOff re-arms its slot and calls CheckBuffForCompanion
	/// again. For any other source the slot stays false after the first entry, so the next entry
	/// applies nothing.
	/// </summary>
	void OnTriggerExit(Collider col) {
		if (col.tag.Equals("DamagePet") && isPetWillBuffCompanion != null) {
			if (col.GetComponent<EnemyBulletDamage>() != null) {
				Pet_ControlEvent owner = col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>();
				if ((owner.skillBuffIncludeCompanion && owner.petEquippedIndex != petEquippedIndex) || (owner.skillBuffIncludeItself && owner.petEquippedIndex == petEquippedIndex)) {
					if (owner.isSkillAOEOnAndOff) {
						isPetWillBuffCompanion[owner.petEquippedIndex] = true;
						owner.CheckBuffForCompanion (gameObject);
					}
				}
			} else {
				Pet_ControlEvent owner = col.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_ControlEvent>();
				if ((owner.skillBuffIncludeCompanion && owner.petEquippedIndex != petEquippedIndex) || (owner.skillBuffIncludeItself && owner.petEquippedIndex == petEquippedIndex)) {
					if (owner.isSkillAOEOnAndOff) {
						isPetWillBuffCompanion[owner.petEquippedIndex] = true;
						owner.CheckBuffForCompanion (gameObject);
					}
				}
			}
		}
	}

	void Update () {
		if (!CheckUpdates()) return;

		if (randomCooldownFromStart > 0) {
			randomCooldownFromStart -= Time.deltaTime;
		}

		// Acts as a floor: any reflection value at or below 10 is set back to 10 each frame.
		if (OriginalName.Equals ("Grann")) {
			if (thisPetInfo.DamageReflection <= 10f) {
				thisPetInfo.DamageReflection = 10f;
			}
		}

		// While the player walks outside battle, the pet's speed is tied to the player. For
		// example, PlayerMovementSpeed 5 gives 5 × 0.3 = 1.5. Otherwise the speed stored in Start
		// returns.
		if (playerControlParent.isStanding == false && playerControlParent.isBattling == false) {
			petMovementSpeed = (GameInformation.PlayerMovementSpeed * followSpeed);
			isPlayerMoveAndNoBt = true;
		} else {
			petMovementSpeed = tmpPetMovementSpeed;
			isPlayerMoveAndNoBt = false;
		}

		// The attack timer flag survives only while the player is both battling and standing.
		if (!playerControlParent.isBattling || !playerControlParent.isStanding)
		{
			isOnAttackTimer = false;
		}

		speedTimer += Time.deltaTime;
		if (speedTimer >= 1f) {
			randomSpeed = UnityEngine.Random.Range(0.1f, 0.3f);
			speedTimer = 0;
		}

		// Queues HideQuestionMark one second later on every frame where the attack timer flag is
		// false.
		if (!isOnAttackTimer) { Invoke("HideQuestionMark", 1f); }

		// While a cutscene child exists, every pet whose OriginalName differs from the first
		// child's name has its animation frozen. Update then returns early, which also pauses the
		// return-to-position timer. The pet whose name matches keeps playing.
		if (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0) {
			if (!GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).name.Equals(OriginalName)) {
				pet.timeScale = 0;
				return;
			} else {
				pet.timeScale = 1;
			}
		} else if (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0) {
			if (pet.timeScale == 0) {
				pet.timeScale = 1;
			}
		}

		//Back To Original Position When Player Flip Or Move
		if (PlayerControllerParent.GetController().player.skeleton.FlipX != isPlayerFlip) {
			isPlayerFlip = PlayerControllerParent.GetController().player.skeleton.FlipX;
			timeForBackToPosition = 1;
			isBackToPositionDone = false;
		} else if (playerOrigPosition != PlayerControllerParent.GetController().player.transform.parent.position.x) {
			playerOrigPosition = PlayerControllerParent.GetController().player.transform.parent.position.x;
			timeForBackToPosition = 0.3f;
			isBackToPositionDone = false;
		} else if (!isBackToPositionDone) {
			// A countdown that overshoots below zero is clamped to 0 first and then passes the
			// exact-zero test. For example, 0.01 minus 0.016 gives -0.006 on one frame, then 0 and
			// the flags on the next.
			if (timeForBackToPosition > 0) {
				timeForBackToPosition -= Time.deltaTime;
			} else if (timeForBackToPosition < 0) {
				timeForBackToPosition = 0f;
			}
			if (timeForBackToPosition == 0f) {
				isBackToPosition = true;
				isBackToPositionDone = true;
			}
		}
	}
}
