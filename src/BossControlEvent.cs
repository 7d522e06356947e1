/*
 * Drives one enemy or boss in the battle scene from its Spine skeleton child, moving the parent
 * transform that holds the PhotonView. FixedUpdate runs a state machine: walk to the nearest pet
 * or player, pick a weighted attack in reach, wait in CompleteAnim for the clip to end, then walk
 * again. OnTriggerEnter turns sword, skill and pet hits into misses, hit effects, bounce clips on
 * enemyBounceGround and damage passed to BossInfo. FixedUpdate later lowers a bounced enemy back
 * to y 0. Online, only the master decides behaviour and mirrors it by RPCs keyed by the parent's
 * view id, while each hit is resolved by the client that owns the attacker.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using Animation = UnityEngine.Animation;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

public class BossControlEvent : MonoBehaviour {

	/// <summary>
	/// Behaviour states read by FixedUpdate. Attack is a one-step request: the Attack branch
	/// switches straight to Idle and starts an attack, and CompleteAnim later returns the state to
	/// WalkToPlayer. Hit is set by EnemyHitAnim and kept until the CompleteAnim of the hit
	/// animation ends.
	/// </summary>
	public enum EnemyBehaviourEvent{Attack,Hit,Dying,WalkToPlayer,Idle,Flee};

	/// <summary>
	/// Seconds that EntranceAnimationTimer waits before it marks the entrance as done.
	/// </summary>
	private const float STARTCUTSCENETIME = 1.5f;
	/// <summary>
	/// Extra seconds that CompleteAnim waits after a Hit1 or Hit2 animation before the enemy may
	/// walk again.
	/// </summary>
	private const float SPECIAL_ATTACK_EFFECT_TIME = 0.35f;
	/// <summary>
	/// Font size and text type passed to EnemyShowText.DamagePlayAnim for the Miss popup.
	/// </summary>
	private const int MISS_TEXT_FONT_SIZE = 80;
	private const int MISS_TEXT_TYPE = 1;
	/// <summary>
	/// Indexes into arCanAttack that match the attack numbers chosen by RandomAttackCal, where 5
	/// means the boss skill. Index 0 is never set, and index 4 is never set by PetCanAttackTarget.
	/// </summary>
	private const int FIRST_ATTACK = 1;
	private const int SECOND_ATTACK = 2;
	private const int BOSS_THIRD_ATTACK = 3;
	private const int BOSS_FIRST_SKILL = 5;
	/// <summary>
	/// Fraction of Hit3 that is skipped when a grounded sword hit lands while Hit3 is already
	/// current: EnemyHitAnim starts Hit3 at 70% of its length and waits only for the remaining 30%.
	/// </summary>
	private const float NORMAL_ATTACK_BOUNCE_TIME = 0.7f;

	public EnemyBehaviourEvent enemyBehaviourEvent1;

	/// <summary>
	/// Property over the public field enemyBehaviourEvent1, which is the value Unity serializes;
	/// all code in this class reads and writes the state through the property.
	/// </summary>
	public EnemyBehaviourEvent enemyBehaviourEvent{
		get{ return enemyBehaviourEvent1;}
		set{ enemyBehaviourEvent1 = value;}
	}


	public string InitialName;
	public ControllerScreen controllerScreen;
	/// <summary>
	/// Spine skeleton of this enemy; Awake replaces any Inspector value with the SkeletonAnimation
	/// on this object.
	/// </summary>
	public SkeletonAnimation enemy;
	public SkeletonAnimation hitEffect;

	public GameObject poisonEffect,freezeEffect,stunEffect,bounceAnim,hitEffectObj,hitEffect2Obj2;
	public GameObject Player;

	public float rangeDistance1, rangeDistance2;
	/// <summary>
	/// enemyMoveSpeed is multiplied by 50 while chasing but used as-is while fleeing. tempPos is
	/// the world x that a flee or a hit knock-back aims for, and rangeToFlee is the signed offset
	/// EnemyFleeAnim added to reach it.
	/// </summary>
	public float enemyMoveSpeed,enemyMoveSpeedTimescale, enemyAttackSpeedTimescale,tempPos,rangeToFlee;
	/// <summary>
	/// isSwordWillDamage and isSkillWillDamage are cleared by OnTriggerEnter as soon as a hit of
	/// that kind is accepted, so later overlaps are ignored until something sets them again.
	/// </summary>
	public bool isSwordWillDamage,isSkillWillDamage,willIgnoreBounce;
	/// <summary>
	/// Pet skill bullet or pet whose skill hit asked for no bounce; while its animation is a Skill
	/// clip that is not an End clip, pet hits skip PetBounceAttack.
	/// </summary>
	public GameObject petUseSkillIgnoreBounce;
	public GameObject spawnPointMonsterText,spawnPointDropItem;
	/// <summary>
	/// isSkillUsed pauses the AI in FixedUpdate. isStun is set by Charge and Blade Rain hits and is
	/// cleared on every step in which the player's ControllerScreen is not using a skill.
	/// </summary>
	public bool isSkillUsed,isStun;

	//forest
	[SerializeField]
	private float totalNumberAttack1,totalNumberAttack2,totalNumberSkill;
	/// <summary>
	/// Per-bullet delays in seconds used by SetAttack: entry b is waited before bullet b, so the
	/// delays add up from the start of the attack rather than being absolute times. Each list needs
	/// at least as many entries as its bullet count.
	/// </summary>
	[SerializeField]
	private List<float> frameForAttack1,frameForAttack2,frameForSkill;
	/// <summary>
	/// When false, EnemyHitAnim uses Hit1 or Hit2 instead of Hit3, and pet hits pass false to
	/// PetBounceAttack.
	/// </summary>
	[SerializeField]
	private bool isCanBounce;
	/// <summary>
	/// Bullet counts indexed by attack number minus one: Attack1, Attack2, then a fixed single
	/// bullet for Attack3. Built in Awake, and only in the Battle map.
	/// </summary>
	private float[] arTotalNumberAttack;

	/// <summary>
	/// Bounce phases checked by FixedUpdate: isSkillBouncePlaying waits for the first clip to end
	/// and then lowers the enemy, isSecondBounceIsPlaying does the same for the follow-up clip, and
	/// isPushBackPlaying only folds the offset back once the push back clip ends.
	/// </summary>
	public bool isSkillBouncePlaying,isSecondBounceIsPlaying,isPushBackPlaying;
	[SerializeField]
	private float skillBounceSpeed;
	/// <summary>
	/// Chooses the follow-up clip played on landing: 1 easy, 2 normal, 3 medium, 4 hard; 0 or any
	/// other value plays none.
	/// </summary>
	private int strengthBounce;
	/// <summary>
	/// Set on non-master clients when a bounce starts; while true, the online landing code in
	/// FixedUpdate waits even after the clip has ended.
	/// </summary>
	public bool isBouncing;
	public float isBouncingTimer;
	/// <summary>
	/// Blocks repeated pet hits while a pet damage collider stays inside: cleared when a pet hit is
	/// accepted, and restored by OnTriggerExit or by the early returns that deal no damage.
	/// </summary>
	public bool isPetWillDamage = true;
	/// <summary>
	/// Key into BossGenerator.EnemyAttackDistanceList; a pet hit removes this value from the list
	/// and resets it to 0.
	/// </summary>
	private float distanceToPlayer;
	private bool hasBounceSmoke;
	private int smokeAnimCount;
	private bool isRandomDistanceDone;
	/// <summary>
	/// Roll in [0, 1] from the last sword hit; a miss is only tested when it is above the player's
	/// crit chance.
	/// </summary>
	public float randomCrit;
	public string OriginalName;
	public bool isGuideTutorialOpen,isCanMove,isGuideOk;
	public float poisonDuration,stunDuration,freezeDuration;
	public bool isPoisonFragment,isStunFragment,isFreezeFragment;
	/// <summary>
	/// Four slots per pet debuff kind, with matching duration arrays on the next line; Awake sizes
	/// all twelve arrays to four.
	/// </summary>
	public float[] tempPetSubtractAttackToEnemy, tempPetSubtractDefToEnemy, tempPetSubtractCritRateToEnemy, tempPetSubtractCritDamageToEnemy, tempPetSubtractMovementSpeedToEnemy, tempPetSubtractAttackSpeedToEnemy;
	public float[] tempPetSubtractAttackToEnemyDuration, tempPetSubtractDefToEnemyDuration, tempPetSubtractCritRateToEnemyDuration, tempPetSubtractCritDamageToEnemyDuration, tempPetSubtractMovementSpeedToEnemyDuration, tempPetSubtractAttackSpeedToEnemyDuration;
	public float fDestroyTime;

	//boss
	public GameObject target;
	/// <summary>
	/// willAtk1, willAtk2, willAtk3 and willSkill1 are filled by CharacterThatCanTarget: each is
	/// true when a matched pet or player lies within that attack's range plus 30 units.
	/// </summary>
	public bool willAtk1,willAtk2,willAtk3,willAtk4,willSkill1;
	/// <summary>
	/// While true, OnTriggerEnter ignores every hit. StartMove clears it once the parent rises
	/// above local y 200, and Start clears it for one boss chosen by name.
	/// </summary>
	private bool bStartNoDamage;
	public bool StartNoDamage { get { return bStartNoDamage; } }

	public string LayerName;

	private float fStartDelayInfo;
	private float fMoveDelayInfo;
	private float fMoveDelayCount;

	private BossInfo cBossData;
	/// <summary>
	/// Most enemies that may book the same pet or player at once; recomputed by
	/// FindClosestCharacter on every search.
	/// </summary>
	private int nTargetLimit;

	/// <summary>
	/// Attack picked for the current swing, 1 to 5. CompleteAnim reads it to decide whether to
	/// reset the Attack3 timer and then sets it to 0.
	/// </summary>
	public int nAttackNumber;
	/// <summary>
	/// Reach per attack number, rebuilt by PetCanAttackTarget on every check and read by
	/// RandomAttackCal to reroll attacks that cannot reach.
	/// </summary>
	public bool[] arCanAttack;
	/// <summary>
	/// Seconds since the boss last finished Attack3, and (next field) since it last finished any
	/// attack or skill; FixedUpdate forces Attack3 after 12 s and, in berserk mode, the skill after
	/// 7 s.
	/// </summary>
	public float fBossAttack3Time;
	public float fBossSkill1Time;
	public float[] fDamagePercentage = { 1.0f, 1.8f, 0.7f, 1.5f, 0.6f };
	/// <summary>
	/// Enables the boss skill: both the 7 s forced skill in FixedUpdate and the skill reach check
	/// in PetCanAttackTarget depend on it.
	/// </summary>
	public bool bBossBerserkMode;
	public float BossBerserkAmpDmg = 0.3f;

	/// <summary>
	/// Child bone object named Shadow, found in Start; its world y sets the parent's z after every
	/// move.
	/// </summary>
	private GameObject shadowObject;

	/// <summary>
	/// Set by EntranceAnimationTimer, or by FixedUpdate when the enemy is off-screen or being hit.
	/// </summary>
	private bool isEntranceAnimDone;
	private bool bCanAttack;
	private bool firstWave;
	private bool secondWave;
	private bool findAllMonsterPassed;

	/// <summary>
	/// randX is drawn once per approach, guarded by randXDone, and cleared when an attack starts,
	/// so the stop distance stays fixed while chasing.
	/// </summary>
	private bool randXDone;
	private float randX;

	public SkeletonAnimation HitEffect{
		get { return hitEffect; } 
	}

	private GameObject objMissText;

	/// <summary>
	/// Legacy Animation that plays the bounce and push back clips. SwordBounceAttack and
	/// SkillBounceAttack add each clip under a name before playing it, and IsPlaying checks on
	/// those names keep a clip from restarting mid-flight.
	/// </summary>
	public Animation enemyBounceGround;
	/// <summary>
	/// Set when a grounded sword hit resumes Hit3 part way; while set, a further grounded hit plays
	/// Hit1/Hit2 or a ground bounce even though Hit3 is current. Cleared when a bouncing hit plays
	/// a full Hit3.
	/// </summary>
	private bool isUpAlreadyByNormalAttack;

	/// <summary>
	/// Reads BossGenerator.bossGenerator, so that singleton must already exist when this enemy
	/// wakes. The rest is Battle-only setup: starting state, status durations copied from
	/// GameInformation, the bullet count table and six reach slots; outside Battle
	/// arTotalNumberAttack stays unset.
	/// </summary>
	void Awake(){
		enemy = GetComponent<SkeletonAnimation> ();
		controllerScreen = BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ();
		tempPetSubtractAttackToEnemy = new float[4];
		tempPetSubtractDefToEnemy = new float[4];
		tempPetSubtractCritRateToEnemy = new float[4];
		tempPetSubtractCritDamageToEnemy = new float[4];
		tempPetSubtractMovementSpeedToEnemy = new float[4];
		tempPetSubtractAttackSpeedToEnemy = new float[4];
		tempPetSubtractAttackToEnemyDuration = new float[4];
		tempPetSubtractDefToEnemyDuration = new float[4];
		tempPetSubtractCritRateToEnemyDuration = new float[4];
		tempPetSubtractCritDamageToEnemyDuration = new float[4];
		tempPetSubtractMovementSpeedToEnemyDuration = new float[4];
		tempPetSubtractAttackSpeedToEnemyDuration = new float[4];
		if (GameInformation.CurMap == "Battle") {
			enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
			isSkillWillDamage = true;
			poisonDuration = GameInformation.PoisonDuration;
			stunDuration = GameInformation.StunDuration;
			freezeDuration = GameInformation.FreezeDuration;
			// Built here because the serialized totals are loaded by the time Awake runs; the
			// third entry fixes Attack3 at one bullet.
			arTotalNumberAttack = new float[]{ totalNumberAttack1, totalNumberAttack2, 1f };
			arCanAttack = new bool[6];
		}
	}

	void Start(){
		// A bone object named Shadow must exist under the SkeletonUtility root, since the z update
		// right after reads shadowObject.
		Transform BoneRoot = transform.GetComponent<SkeletonUtility> ().GetBoneRoot ().GetChild (0);
		foreach (SkeletonUtilityBone t in BoneRoot.GetComponentsInChildren<SkeletonUtilityBone>()){
			if (t.gameObject.name == "Shadow") {
				shadowObject = t.gameObject;
			}
		}
		// z is the shadow's world y minus 300; StartMove and ChasePlayer reapply the same formula
		// after every move so depth keeps following the shadow.
		transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);


		// One boss, chosen by object name, starts walking at once and can be hit from the start.
		if (gameObject.name == "SpiritReaver") {
			bStartNoDamage = false;
			EnemyWalkAnim ();
		}

		// BossInfo must sit on the same object; FixedUpdate reads cBossData from its first step,
		// which Unity runs after Start.
		cBossData = transform.GetComponent<BossInfo> ();
		fStartDelayInfo = cBossData.fStartDelay;
		fMoveDelayInfo = cBossData.fMoveDelay;
		fMoveDelayCount = 0;
	}

	/// <summary>
	/// Marks the entrance as done after STARTCUTSCENETIME; FixedUpdate can also end the entrance
	/// earlier.
	/// </summary>
	public IEnumerator EntranceAnimationTimer(){
		yield return new WaitForSeconds (STARTCUTSCENETIME);
		isEntranceAnimDone = true;
	}

	/// <summary>
	/// Moves the parent toward local (380, 250) by enemyMoveSpeed × 50 per call and keeps the
	/// shadow-based z. Hits are accepted again once local y passes 200: at y 201, 201 − 100 = 101
	/// &gt; 100.
	/// </summary>
	private void StartMove(){
		transform.parent.localPosition = Vector2.MoveTowards (transform.parent.localPosition, new Vector3(380f,250f), enemyMoveSpeed * 50);
		transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
		if (transform.parent.localPosition.y - 100 > 100) {
			bStartNoDamage = false;
		}
	}

	/// <summary>
	/// A pooled enemy is re-enabled here; resetting to WalkToPlayer keeps it from resuming a Dying
	/// or Hit state.
	/// </summary>
	void OnEnable(){
		if (GameInformation.CurMap == "Battle") {
			enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
		}
	}

	/// <summary>
	/// Per-physics-step driver. The order matters: global pauses and deaths first, then status
	/// timers, then bounce landing (run on every client), and only then the AI decisions, which
	/// only the master client or an offline game makes.
	/// </summary>
	void FixedUpdate(){
		if (BossGenerator.bossGenerator.IsCutScene) {
			return;
		}
		if (GameInformation.CurMap != "Battle") {
			return;
		}

		// Boss death ends the fight once; findAllMonsterPassed keeps FindAllMonster and the end
		// screen from repeating on later steps.
		if (cBossData.isBoss) {
			if (cBossData.tempEnemyHp <= 0 && !findAllMonsterPassed) {
				findAllMonsterPassed = true;
				FindAllMonster ();
				BossGenerator.bossGenerator.ShowEndScreen ();
			}
		}

		if (cBossData.tempEnemyHp <= 0) {
			return;
		}

		// Offline, the local player's HP decides; online, the fight is lost when no Player-tagged
		// object has HP above 0, and the failed screen is requested on each such step.
		if (!PhotonNetwork.connected) {
			if (GameInformation.CurHp <= 0) {
				return;
			}
		} else {
			if (!SomePlayerAlive ()) {
				BossGenerator.bossGenerator.ShowFailedScreen ();
				return;
			}
		}

		// Summon waves: the first starts when HP drops below 75% of the original; the second is
		// only checked on later steps, once the first has fired, and starts below 25%. With 1000
		// original HP, a hit to 700 starts wave one and a later drop to 240 starts wave two.
		if (cBossData.isBoss && BossGenerator.bossGenerator.isSummon) {
			if (cBossData.tempEnemyHp < cBossData.origEnemyHp * 0.75f) {
				if (!firstWave) {
					firstWave = true;
					StartCoroutine (BossGenerator.bossGenerator.CheckMaxSpawnCount (BossGenerator.bossGenerator.wavePositionCount));
				} else {
					if (!secondWave && cBossData.tempEnemyHp < cBossData.origEnemyHp * 0.25f) {
						secondWave = true;
						StartCoroutine (BossGenerator.bossGenerator.CheckMaxSpawnCount (BossGenerator.bossGenerator.wavePositionCount));
					}
				}
			}
		}

		// Stun and freeze count down only for non-boss enemies. When a timer runs out, or the
		// enemy is dying, the effect object is hidden, the timer is refilled from GameInformation,
		// and an unfrozen enemy walks again at time scale 1 unless a player skill is in use.
		if (!cBossData.isBoss) {
			if (isStunFragment) {
				if (stunDuration > 0f && enemyBehaviourEvent != EnemyBehaviourEvent.Dying) {
					stunDuration -= Time.deltaTime;
				} else {
					isStunFragment = false;
					stunDuration = GameInformation.StunDuration;
					stunEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
					stunEffect.SetActive(false);
				}
			}
			if (isFreezeFragment) {
				if (freezeDuration > 0f && enemyBehaviourEvent != EnemyBehaviourEvent.Dying) {
					freezeDuration -= Time.deltaTime;
				} else {
					isFreezeFragment = false;
					freezeDuration = GameInformation.FreezeDuration;
					freezeEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
					freezeEffect.SetActive(false);
					if (enemyBehaviourEvent != EnemyBehaviourEvent.Dying && !controllerScreen.IsUseSkill) {
						GetComponent<SkeletonAnimation>().timeScale = 1f;
						enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
					}
				}
			}
		}

		// Frozen, stunned or paused (time scale 0) enemies skip everything below, including bounce
		// landing.
		if (isStunFragment || isFreezeFragment || Time.timeScale == 0) {
			return;
		}


		//if there are no players
		if (!PhotonNetwork.connected && Player == null) {
			// Offline, the single player is found by tag and cached for FindClosestCharacter.
			Player = GameObject.FindGameObjectWithTag ("Player");
		}

		// The entrance counts as done early when the enemy is off-screen or is being hit.
		if (!isEntranceAnimDone) {
			if (GetComponent<Renderer> ().IsVisibleFrom (Camera.main) == false || enemyBehaviourEvent == EnemyBehaviourEvent.Hit) {
				isEntranceAnimDone = true;
			}
		}

		// Landing after the first bounce clip. Once the clip has ended (and, online, isBouncing is
		// clear) the child's offset is folded into the parent and the parent is lowered toward y 0
		// by skillBounceSpeed per step. On reaching the ground, strengthBounce picks a second
		// clip. Bosses never use this path.
		if (isSkillBouncePlaying && !cBossData.isBoss) {
			if ((!PhotonNetwork.connected && !enemyBounceGround.isPlaying) || (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing)) {
				// Only a positive child offset is folded in; the world position is copied to the
				// parent before the child is zeroed, so the enemy does not jump on screen.
				if (transform.localPosition.x > 0 || transform.localPosition.y > 0) {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
				}
				transform.parent.localPosition = Vector2.MoveTowards (transform.parent.localPosition, new Vector3 (transform.parent.localPosition.x, 0f), skillBounceSpeed);
				if (transform.parent.localPosition.y <= 0f) {
					if (strengthBounce == 1) {
						isSecondBounceIsPlaying = true;
						enemyBounceGround.AddClip (GeneratorParent.forestGenerator.secondEasyBounce, "Second Easy Bounce");
						enemyBounceGround.Play ("Second Easy Bounce");
					} else if (strengthBounce == 2) {
						isSecondBounceIsPlaying = true;
						enemyBounceGround.AddClip (GeneratorParent.forestGenerator.secondNormalBounce, "Second Normal Bounce");
						enemyBounceGround.Play ("Second Normal Bounce");
					} else if (strengthBounce == 3) {
						isSecondBounceIsPlaying = true;
						enemyBounceGround.AddClip (GeneratorParent.forestGenerator.secondMediumBounce, "Second Medium Bounce");
						enemyBounceGround.Play ("Second Medium Bounce");
					} else if (strengthBounce == 4) {
						isSecondBounceIsPlaying = true;
						enemyBounceGround.AddClip (GeneratorParent.forestGenerator.secondHardBounce, "Second Hard Bounce");
						enemyBounceGround.Play ("Second Hard Bounce");
					}
					// Cleared once the second clip (if any) has started, so the landing branch
					// runs once per bounce.
					isSkillBouncePlaying = false;
					smokeAnimCount = 0;
				}
				// The master tells the other clients about the bounce on every step of this
				// landing phase.
				if (PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
					transform.parent.GetComponent<PhotonView> ().RPC ("IsBouncing", PhotonTargets.Others, transform.parent.GetComponent<PhotonView> ().viewID);
				}
			}
			// A pending push back is dropped once a bounce is being handled.
			if (isPushBackPlaying) {
				isPushBackPlaying = false;
			}
		}
		// Landing after the second clip, with the same fold-and-lower steps; a newer first bounce
		// or push back cancels it.
		if (isSecondBounceIsPlaying && !cBossData.isBoss) {
			if ((!PhotonNetwork.connected && !enemyBounceGround.isPlaying) || (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing)) {
				if (transform.localPosition.x > 0 || transform.localPosition.y > 0) {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
				}
				transform.parent.localPosition = Vector2.MoveTowards (transform.parent.localPosition, new Vector2 (transform.parent.localPosition.x, 0f), skillBounceSpeed);
				if (transform.parent.localPosition.y <= 0f) {
					isSecondBounceIsPlaying = false;
				}
			}
			if (isSkillBouncePlaying) {
				isSecondBounceIsPlaying = false;
			}
			if (isPushBackPlaying) {
				isPushBackPlaying = false;
			}
		}
		// Push back only folds the child's offset into the parent after its clip ends; there is no
		// lowering, and the flag is cleared only when the offset was positive.
		if (isPushBackPlaying && !cBossData.isBoss) {
			if ((!PhotonNetwork.connected && !enemyBounceGround.isPlaying) || (PhotonNetwork.connected && !enemyBounceGround.isPlaying && !isBouncing)) {
				if (transform.localPosition.x > 0 || transform.localPosition.y > 0) {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isPushBackPlaying = false;
				}
			}
		}

		if (controllerScreen.IsUseSkill == false) {
			isStun = false;
		}
		// HP and player checks repeat here because the bounce code above runs on every client;
		// when all players are down the enemy switches to Idle if it is not already there, and
		// stops.
		if (cBossData.tempEnemyHp <= 0) {
			return;
		}
		if (!PhotonNetwork.connected) {
			if (GameInformation.CurHp <= 0) {
				if (enemy.AnimationName != "Idle") {
					EnemyIdleAnim (false,false);
				}
				return;
			}
		} else {
			if (!SomePlayerAlive ()) {
				if (enemy.AnimationName != "Idle") {
					EnemyIdleAnim (false,false);
				}
				return;
			}
		}

		// From here on only the master or an offline game decides behaviour; other clients follow
		// through the EnemyAnim and bullet RPCs.
		if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient) {
			return;
		}
		// Boss timers grow on every step the AI runs. While walking, a berserk boss casts its
		// skill once more than 7 s have passed since its last finished attack; otherwise Attack3
		// is forced after 12 s. With the last attack finished at t = 20 s, a berserk boss casts at
		// about t = 27 s.
		fBossAttack3Time += Time.deltaTime;
		fBossSkill1Time += Time.deltaTime;
		if (cBossData.isBoss && enemyBehaviourEvent == EnemyBehaviourEvent.WalkToPlayer) {
			if (bBossBerserkMode && fBossSkill1Time > 7f) {
				// Idle keeps this block and the walk logic from running again until the
				// CompleteAnim started by the animation call sets WalkToPlayer.
				enemyBehaviourEvent = EnemyBehaviourEvent.Idle;
				BossSkillAnim (GameObject.FindGameObjectsWithTag ("Player"));
			} else if (fBossAttack3Time > 12f) {
				enemyBehaviourEvent = EnemyBehaviourEvent.Idle;
				AttackAndCompleteAnim ("Attack3");

				SoundManager.Instance.PlaySFX (OriginalName + "Attack3", false);
				// Reset here as well, because this forced path does not set nAttackNumber to 3 and
				// CompleteAnim would leave the timer running.
				fBossAttack3Time = 0f;
			}
		}

		if (enemyBehaviourEvent == EnemyBehaviourEvent.Dying) {
			if (RendererExtensions.IsVisibleFrom (GetComponent<Renderer> (), Camera.main) == false && enemyBehaviourEvent != EnemyBehaviourEvent.Dying) {
				if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) >= 16 ){
					StopAllCoroutines ();
					enemyBounceGround.Stop ();
					transform.parent.position = new Vector3( transform.position.x, transform.position.y, transform.parent.position.z);
					transform.parent.localPosition = new Vector3( transform.parent.localPosition.x, 0f, transform.parent.localPosition.z);
					transform.localPosition = Vector3.zero;
					enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
					if (enemy.AnimationName != "Idle") {
						EnemyIdleAnim (false,false);
					}
				}
			}
		} else {
			// The AI acts only while no player skill pauses it and the enemy is not stunned.
			// Offline it also waits until the player is alive and the revive delay is over;
			// otherwise the else branch parks the enemy in Idle with state WalkToPlayer.
			if (!isSkillUsed && !isStun) {
				if ((!PhotonNetwork.connected && !controllerScreen.IsDying && BossGenerator.bossGenerator.isDelayReviveDone) || PhotonNetwork.connected) {
					if (enemyBehaviourEvent == EnemyBehaviourEvent.WalkToPlayer) {
						// A target is kept between steps and searched for only when empty;
						// FindClosestCharacter also books a slot on the chosen pet or player,
						// which CompleteAnim releases.
						if (target == null) {
							target = FindClosestCharacter ();
						}
						// Attack is only requested here; the attack itself starts on the next step
						// in the Attack branch, and the chase below is skipped this step.
						if (PetCanAttackTarget ()) {
							enemyBehaviourEvent = EnemyBehaviourEvent.Attack;
						}
						if (target != null) {
							if (enemyBehaviourEvent != EnemyBehaviourEvent.Attack) {
								if (enemy.AnimationName != "Walking") {
									EnemyWalkAnim ();
								}
								// The stop point is the target's x plus or minus (enemyAtk1Range −
								// randX), with randX in [1, 20% of the range]. With range 200,
								// randX is 1 to 40, so the offset from the target's x is 160 to
								// 199.
								if (!randXDone) {
									randXDone = true;
									randX = UnityEngine.Random.Range (1f, cBossData.enemyAtk1Range * 0.2f);
								}
								ChasePlayer ();
							}
						}
					} else if (enemyBehaviourEvent == EnemyBehaviourEvent.Flee) {
						// Flee: face toward tempPos and move there at enemyMoveSpeed per step;
						// within 0.15 of it the enemy turns Idle, and the CompleteAnim started by
						// EnemyIdleAnim returns it to WalkToPlayer after one Idle clip length.
						if (tempPos - transform.parent.position.x < 0) {
							enemy.skeleton.FlipX = false;
							if (transform.parent.position.x <= tempPos + 0.15f && transform.parent.position.x >= tempPos - 0.15f) {
								enemyBehaviourEvent = EnemyBehaviourEvent.Idle;
								if (enemy.AnimationName != "Idle") {
									EnemyIdleAnim (true,false);
								}
							}
						} else {
							enemy.skeleton.FlipX = true;
							if (transform.parent.position.x >= tempPos - 0.15f && transform.parent.position.x <= tempPos + 0.15f) {
								enemyBehaviourEvent = EnemyBehaviourEvent.Idle;
								if (enemy.AnimationName != "Idle") {
									EnemyIdleAnim (true,false);
								}
							}
						}
						transform.parent.position = Vector2.MoveTowards (transform.parent.position, new Vector3 (tempPos, transform.parent.position.y), enemyMoveSpeed);
					} else if (enemyBehaviourEvent == EnemyBehaviourEvent.Attack) {
						// randXDone is cleared so the next approach draws a new stop distance.
						// Switching to Idle first keeps this branch from firing again while the
						// attack plays.
						randXDone = false;
						enemyBehaviourEvent = EnemyBehaviourEvent.Idle;
						RandomAttackCal ();
						if (nAttackNumber > 0) {
							EnemyAttackAnim (target, nAttackNumber);
						}
					}
				} else{
					enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
					if (enemy.AnimationName != "Idle") {
						EnemyIdleAnim (false,false);
					}
				}
			} else {
				// With a player skill in use or a stun, the enemy stands in Idle (unless its hit
				// animation is running) and keeps WalkToPlayer as its state, so it chases again as
				// soon as the pause ends.
				if (isStun) {
					if (enemyBehaviourEvent != EnemyBehaviourEvent.Hit) {
						if (enemy.AnimationName != "Idle") {
							EnemyIdleAnim (false,false);
						}
					}
				}
				if (enemyBehaviourEvent != EnemyBehaviourEvent.Dying && enemyBehaviourEvent != EnemyBehaviourEvent.Hit) {
					enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
				}
			}
		}
	}
		
	/// <summary>
	/// Weighted pick from BossInfo.arRandomAttackFreq, read at indexes 1 to 4 as cumulative bands;
	/// a roll above the sum of all four gives 5, the skill. With weights 0.4, 0.3, 0.2, 0.1, a roll
	/// of 0.65 falls in the second band (0.4 to 0.7) and picks Attack2. When arCanAttack marks the
	/// pick as out of reach the method calls itself for a new roll, so it relies on at least one
	/// reachable attack.
	/// </summary>
	private void RandomAttackCal(){
		float random = UnityEngine.Random.Range (0f, 1f);
		nAttackNumber = 0;
		if (random <= cBossData.arRandomAttackFreq [1]) {
			nAttackNumber = 1;
		} else if (random <= cBossData.arRandomAttackFreq [1] + cBossData.arRandomAttackFreq [2]) {
			nAttackNumber = 2;
		} else if (random <= cBossData.arRandomAttackFreq [1] + cBossData.arRandomAttackFreq [2] + cBossData.arRandomAttackFreq [3]) {
			nAttackNumber = 3;
		} else if (random <= cBossData.arRandomAttackFreq [1] + cBossData.arRandomAttackFreq [2] + cBossData.arRandomAttackFreq [3] + cBossData.arRandomAttackFreq [4]) {
			nAttackNumber = 4;
		} else {
			nAttackNumber = 5;
		}
		if (arCanAttack [nAttackNumber] == false) {
			RandomAttackCal ();
		}
	}

	/// <summary>
	/// Plays a looping Idle locally and, from the master, on the other clients. With AfterAttack,
	/// CompleteAnim waits one Idle length and then sets WalkToPlayer; without it the state is left
	/// as the caller set it.
	/// </summary>
	void EnemyIdleAnim(bool AfterAttack, bool IdleAfterFlee){
		EnemyAnim (true, "Idle",1);
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
			transform.parent.GetComponent<PhotonView> ().RPC ("EnemyAnim", PhotonTargets.Others, true, "Idle",1f, transform.parent.GetComponent<PhotonView> ().viewID);
		}
		if (AfterAttack) {
			StartCoroutine (CompleteAnim ("Idle",IdleAfterFlee,1));
		}
	}

	/// <summary>
	/// Looping Walking at enemyMoveSpeedTimescale, mirrored to other clients by the master.
	/// </summary>
	void EnemyWalkAnim(){
		EnemyAnim (true, "Walking",enemyMoveSpeedTimescale);
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
			transform.parent.GetComponent<PhotonView> ().RPC ("EnemyAnim", PhotonTargets.Others, true, "Walking", enemyMoveSpeedTimescale, transform.parent.GetComponent<PhotonView> ().viewID);
		}
	}

	/// <summary>
	/// Turns toward the target, then plays AttackN (1 to 4) with its bullets and sound, or the
	/// skill on every Player-tagged object when atkNumber is 5. nAttackNumber is set here so
	/// CompleteAnim can tell whether Attack3 ended.
	/// </summary>
	void EnemyAttackAnim(GameObject destination, int atkNumber){
		FacePlayer (destination);
		string animName = string.Empty;
		nAttackNumber = atkNumber;
		if (atkNumber != 5) {
			animName = "Attack" + atkNumber.ToString ();
			AttackAndCompleteAnim (animName);
			// The bullet count comes from arTotalNumberAttack. Attack2 uses its own frame timing,
			// and the other attacks use the Attack1 timing.
			if (arTotalNumberAttack [atkNumber - 1] > 0) {
				StartCoroutine (SetAttack (animName, arTotalNumberAttack [atkNumber - 1], atkNumber == SECOND_ATTACK ? frameForAttack2 : frameForAttack1, destination));
			}
			// Attack3's sound is left out here; the forced Attack3 path in FixedUpdate plays its
			// own.
			if (atkNumber != 3) {
				SoundManager.Instance.PlaySFX (OriginalName + animName, false);
			}
		} else if (atkNumber == 5) {
			BossSkillAnim (GameObject.FindGameObjectsWithTag ("Player"));
		}
	}

	/// <summary>
	/// One-shot attack at time scale 1; CompleteAnim waits the clip's full length before releasing
	/// the target and returning to WalkToPlayer. Bullets are started separately by the caller.
	/// </summary>
	void AttackAndCompleteAnim(string strAttackName){
		EnemyAnim (false, strAttackName,1);
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
			transform.parent.GetComponent<PhotonView> ().RPC ("EnemyAnim", PhotonTargets.Others, false, strAttackName, 1f, transform.parent.GetComponent<PhotonView> ().viewID);
		}
		StartCoroutine (CompleteAnim (strAttackName, false));
	}

	/// <summary>
	/// Plays the skill at enemyAttackSpeedTimescale and passes the same value as the divisor of
	/// CompleteAnim, so the wait matches the sped-up clip: a 2 s skill at time scale 1.25 ends
	/// after 1.6 s. Each Player-tagged object's parent gets its own bullet series and its own skill
	/// sound.
	/// </summary>
	void BossSkillAnim(GameObject[] destination){
		EnemyAnim (false, "Skill",enemyAttackSpeedTimescale);
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
			transform.parent.GetComponent<PhotonView> ().RPC ("EnemyAnim", PhotonTargets.Others, false, "Skill", enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView> ().viewID);
		}
		StartCoroutine (CompleteAnim ("Skill",false,enemyAttackSpeedTimescale));
		if (totalNumberSkill > 0) {
			foreach (GameObject g in destination) {
				StartCoroutine (SetAttack ("Skill", totalNumberSkill, frameForSkill, g.transform.parent.gameObject));

				SoundManager.Instance.PlaySFX (OriginalName + "Skill", false);
			}
		}
	}

	/// <summary>
	/// Spawns totNumAttack bullets, waiting frameAtk[b] before bullet b. Online the bullet is made
	/// locally and the InstantiateBullet RPC sends the target's and this parent's view ids, so
	/// destination needs a PhotonView. StopAllCoroutines in EnemyDyingAnim and EnemyHitAnim cancels
	/// bullets still pending.
	/// </summary>
	IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk, GameObject destination){
		for (int b = 0; b < totNumAttack; b++) {
			yield return new WaitForSeconds (frameAtk [b]);
			if (!PhotonNetwork.connected) {
				InstantiateBullet (attackAnim, destination);
			} else {
				InstantiateBullet (attackAnim, destination);
				transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateBullet", PhotonTargets.Others, attackAnim, destination.GetComponent<PhotonView> ().viewID, gameObject.transform.parent.GetComponent<PhotonView> ().viewID);
			}
		}
	}

	/// <summary>
	/// Builds one bullet for the given animation. The prefab name is this object's name with every
	/// digit and hyphen removed, plus BulletForest. A pooled bullet is reused when its name minus
	/// its last seven characters (the length of the (Clone) suffix Unity adds) matches; otherwise
	/// the prefab is loaded from the animation asset bundle.
	/// </summary>
	public void InstantiateBullet(string attackAnim, GameObject destination){
		string outputName = Regex.Replace(this.name, "[\\d-]", string.Empty);
		GameObject obj;

		if (BossGenerator.bossGenerator.monsterBulletPool.Count > 0 && BossGenerator.bossGenerator.monsterBulletPool.Find (x => x.name.Substring (0, x.name.Length - 7).Equals (outputName + "BulletForest"))) {
			obj = BossGenerator.bossGenerator.monsterBulletPool.Find (x => x.name.Substring (0, x.name.Length - 7).Equals (outputName + "BulletForest"));
			obj.gameObject.SetActive (true);

			BossGenerator.bossGenerator.monsterBulletPool.Remove (BossGenerator.bossGenerator.monsterBulletPool.Find (x => x.name.Substring (0, x.name.Length - 7).Equals (outputName + "BulletForest")));
		} else {
			obj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, outputName + "BulletForest"), gameObject.transform.position, Quaternion.identity) as GameObject;		
		}

		// Parenting briefly to this enemy places the bullet at its origin, at unit scale and 0.1
		// in front in local z; it is detached again before it starts moving so it does not follow
		// the enemy.
		obj.transform.parent = this.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3 (0f, 0f, transform.localPosition.z - 0.1f);
		obj.GetComponent<SkeletonAnimation> ().AnimationName = attackAnim;
		obj.GetComponent<EnemyBullet> ().enemy = gameObject;
		obj.GetComponent<EnemyBullet> ().attackName = attackAnim;
		obj.GetComponent<EnemyBullet> ().isFromPet = false;

		obj.GetComponent<EnemyBullet> ().hasSkill1 = true;


		obj.transform.parent = null;
		// Per-boss timing values for EnemyBullet.baseOnDurationValue, set only for the bosses
		// named in these checks.
		if (attackAnim.Equals ("Attack1")) {
			if (this.name.Equals ("Gasha")) {
				obj.GetComponent<EnemyBullet> ().baseOnDurationValue = 0.0f;
			}
		} else if (attackAnim.Equals ("Attack2")) {
			if (this.name.Equals ("Gasha")) {
				obj.GetComponent<EnemyBullet> ().baseOnDurationValue = 0.83f;
			}
		} else if (attackAnim.Equals ("Skill")) {
			if (this.name.Equals ("SpiritReaver")) {
				obj.GetComponent<EnemyBullet> ().baseOnDurationValue = 3.1f;
			}
		}

		if(GameInformation.SceneName == "ForestBoss"){
			obj.GetComponent<EnemyBullet>().bulletSpeed = 12;
		}
		obj.GetComponent<EnemyBullet>().characterEnemy = destination;
		obj.GetComponent<EnemyBullet> ().CheckDirectAttack ();
		// Travel distance is the attack's range plus 30, positive when the skeleton is flipped and
		// negative otherwise. With enemyAtk1Range 200 and no flip, an Attack1 bullet gets −230;
		// origPosition records the start x.
		if (enemy.skeleton.FlipX == true) {
			obj.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
			if (attackAnim.Equals ("Attack1")) {
				obj.GetComponent<EnemyBullet> ().distance = cBossData.enemyAtk1Range + 30f;
			} else if (attackAnim.Equals ("Attack2")) {
				obj.GetComponent<EnemyBullet> ().distance = cBossData.enemyAtk2Range + 30f;
			}else if (attackAnim.Equals ("Skill")) {
				obj.GetComponent<EnemyBullet> ().distance = cBossData.enemySkill1Range + 30f;
			}
		} else {
			obj.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
			if (attackAnim.Equals ("Attack1")) {
				obj.GetComponent<EnemyBullet> ().distance = -(cBossData.enemyAtk1Range + 30f);
			} else if (attackAnim.Equals ("Attack2")) {
				obj.GetComponent<EnemyBullet> ().distance = -(cBossData.enemyAtk2Range + 30f);
			}else if (attackAnim.Equals ("Skill")) {
				obj.GetComponent<EnemyBullet> ().distance = -(cBossData.enemySkill1Range + 30f);
			}
		}
		obj.GetComponent<EnemyBullet> ().origPosition = gameObject.transform.position.x;
		obj.GetComponent<EnemyBullet> ().canMove = true;
	}

	/// <summary>
	/// Stops every coroutine on this enemy (pending bullets, CompleteAnim waits) before playing
	/// Dying, so no later callback can move it out of the Dying state. Online, both RPCs are sent
	/// by whichever client calls this, not only by the master.
	/// </summary>
	public void EnemyDyingAnim(){
		StopAllCoroutines ();
		enemyBehaviourEvent = EnemyBehaviourEvent.Dying;
		EnemyAnim (false, "Dying",1);
		if (PhotonNetwork.connected) {
			transform.parent.GetComponent<PhotonView> ().RPC ("EnemyAnim", PhotonTargets.Others, false, "Dying", 1f, transform.parent.GetComponent<PhotonView> ().viewID);
		}

		UpdateMonsterDying (1f);
		if (PhotonNetwork.connected) {
			transform.parent.GetComponent<PhotonView> ().RPC ("UpdateMonsterDying", PhotonTargets.Others, transform.parent.GetComponent<PhotonView> ().viewID, 1f);
		}
	}

	/// <summary>
	/// Disables the collider so no more hits land, drops the parent from the player's enemy list,
	/// and hands removal to BossGenerator after the Dying clip's length times timescale.
	/// </summary>
	public void UpdateMonsterDying(float timescale){
		
		this.GetComponent<CapsuleCollider> ().enabled = false;
		PlayerControllerBoss.playerControllerBoss.allEnemyInField.Remove (this.transform.parent.gameObject);
		StartCoroutine(BossGenerator.bossGenerator.MonsterDying (enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation ("Dying").duration * timescale, gameObject, true));
	}

	/// <summary>
	/// Plays Dying on every EnemyParent whose first child's name does not end in Boss; names
	/// shorter than four characters would make Substring throw.
	/// </summary>
	void FindAllEnemy(){
		GameObject[] allEnemyList = GameObject.FindGameObjectsWithTag ("EnemyParent");
		foreach (GameObject enemyObj in allEnemyList) {
			if (enemyObj.transform.GetChild(0).name.Substring (enemyObj.transform.GetChild(0).name.Length - 4) != "Boss") {
				enemyObj.transform.GetChild(0).GetComponent<BossControlEvent>().EnemyDyingAnim ();
			}
		}
	}

	/// <summary>
	/// FlipX is set when the destination lies to the right and the parent's x scale is positive;
	/// with a mirrored (negative) parent the flag is inverted, so the visible facing comes out the
	/// same.
	/// </summary>
	void FacePlayer(GameObject destination){
		if (transform.parent.localScale.x > 0) {
			if (transform.position.x - destination.transform.position.x < 0) {
				enemy.skeleton.FlipX = true;
			} else {
				enemy.skeleton.FlipX = false;
			}
		} else {
			if (transform.position.x - destination.transform.position.x < 0) {
				enemy.skeleton.FlipX = false;
			} else {
				enemy.skeleton.FlipX = true;
			}
		}
	}

	/// <summary>
	/// Same rule as FacePlayer but on explicit x values; ChasePlayer uses it to face the stop point
	/// rather than the target itself.
	/// </summary>
	void FaceToDestination(float monsterPos, float destinationPos){
		if (transform.parent.localScale.x > 0) {
			if (monsterPos < destinationPos) {
				enemy.skeleton.FlipX = true;
			} else {
				enemy.skeleton.FlipX = false;
			}
		} else {
			if (monsterPos < destinationPos) {
				enemy.skeleton.FlipX = false;
			} else {
				enemy.skeleton.FlipX = true;
			}
		}
	}

	/// <summary>
	/// Clears the name first when the same animation is requested again, because the
	/// SkeletonAnimation setter ignores a name equal to the current one; this restarts, for
	/// example, a second Hit1 in a row. loop and the state's time scale apply to the new clip.
	/// </summary>
	public void EnemyAnim(bool loop, string anim,float timeScale){
		if(!string.IsNullOrEmpty(enemy.AnimationName) && enemy.AnimationName.Equals(anim)){
			enemy.AnimationName = null;
		}
		enemy.loop = loop;
		enemy.AnimationName = anim;
		enemy.state.TimeScale = timeScale;
	}

	/// <summary>
	/// Picks which side of the target to stop on, using edges at target local x 60 and 660: coming
	/// from the left it stops on the target's right only when target local x minus the range is
	/// below 60, and coming from the right it stops on the left only when plus the range is above
	/// 660. With range 200 and target local x 150, 150 − 200 = −50 &lt; 60, so the enemy heads to
	/// the right side. Each call moves enemyMoveSpeed × 50 and reapplies the shadow-based z.
	/// </summary>
	private void ChasePlayer(){
		if (transform.parent.position.x < target.transform.position.x) {
			if (60f > target.transform.localPosition.x - cBossData.enemyAtk1Range) {
				FaceToDestination (transform.parent.position.x, target.transform.position.x + (cBossData.enemyAtk1Range - randX));
				transform.parent.position = Vector2.MoveTowards (transform.parent.position, new Vector2 (target.transform.position.x + (cBossData.enemyAtk1Range - randX), target.transform.position.y), enemyMoveSpeed * 50);
				transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
			} else {
				FaceToDestination (transform.parent.position.x, target.transform.position.x - (cBossData.enemyAtk1Range - randX));
				transform.parent.position = Vector2.MoveTowards (transform.parent.position, new Vector2(target.transform.position.x - (cBossData.enemyAtk1Range - randX), target.transform.position.y), enemyMoveSpeed * 50);
				transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
			}
		} else {
			if (660f < target.transform.localPosition.x + cBossData.enemyAtk1Range) {
				FaceToDestination (transform.parent.position.x, target.transform.position.x - (cBossData.enemyAtk1Range - randX));
				transform.parent.position = Vector2.MoveTowards (transform.parent.position, new Vector2(target.transform.position.x - (cBossData.enemyAtk1Range - randX), target.transform.position.y), enemyMoveSpeed * 50);
				transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
			} else {
				FaceToDestination (transform.parent.position.x, target.transform.position.x + (cBossData.enemyAtk1Range - randX));
				transform.parent.position = Vector2.MoveTowards (transform.parent.position, new Vector2 (target.transform.position.x + (cBossData.enemyAtk1Range - randX), target.transform.position.y), enemyMoveSpeed * 50);
				transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, shadowObject.transform.position.y - 300);
			}
		}
	}

	/// <summary>
	/// Waits the clip's length divided by divisor, then restores state by the first three letters
	/// of DoneAnim. After Attack or Skill: time scale 1, Attack3 timer reset when nAttackNumber is
	/// 3, skill timer always reset, the target's booking released, target cleared, state
	/// WalkToPlayer. After Idle or Hit: state WalkToPlayer. Names shorter than three characters
	/// would throw.
	/// </summary>
	IEnumerator CompleteAnim(string DoneAnim, bool idleAfterFlee, float divisor = 1f, string skillName = ""){
		yield return new WaitForSeconds (enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation (DoneAnim).duration / divisor);
		if (DoneAnim.Substring (0, 3).Equals ("Att") || DoneAnim.Substring(0, 3).Equals("Ski")) {
			enemy.timeScale = 1f;
			if (nAttackNumber == 3) {
				fBossAttack3Time = 0f;
			}
			fBossSkill1Time = 0f;
			nAttackNumber = 0;
			// Paired with the increment in FindClosestCharacter; the count lives on the target's
			// first child.
			if (target != null) {
				if (target.transform.GetChild (0).gameObject.tag.Equals ("PetObject")) {
					target.transform.GetChild (0).GetComponent<BossPetControlEvent> ().nTargetCount--;
				} else {
					target.transform.GetChild (0).GetComponent<PlayerControllerBoss> ().nTargetCount--;
				}
				target = null;
			}
			enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
		} else if (DoneAnim.Substring (0, 3).Equals ("Idl") || DoneAnim.Substring(0, 3).Equals("Hit")) {
			if (DoneAnim.Substring(0, 3).Equals("Hit")) {
				enemy.timeScale = 1f;
				// Hit1 and Hit2 are started with divisor 2, so the first wait covers half the clip
				// and this second wait the other half, followed by SPECIAL_ATTACK_EFFECT_TIME. A
				// 0.8 s Hit1 ends after 0.4 + 0.4 + 0.35 = 1.15 s.
				if (DoneAnim.Equals("Hit1") || DoneAnim.Equals("Hit2")) {
					yield return new WaitForSeconds(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor);
					yield return new WaitForSeconds(SPECIAL_ATTACK_EFFECT_TIME);
				}
				enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
			} else {
				enemy.timeScale = 1f;
				enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
			}
		}
	}
		
	/// <summary>
	/// Puts the enemy back into WalkToPlayer.
	/// </summary>
	public void setDefaultAfterDying(){
		enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
	}

	/// <summary>
	/// Plays the walk clip and picks a flee distance in whole units: a first roll of 0 to 3 selects
	/// the band 5–6, 4–5, 3–4 or 2–3 (integer Range excludes its top), so 2 and 6 come up half as
	/// often as 3, 4 and 5. rand2 0 flees left, any other value right, and −1 draws the side at
	/// random. The Flee branch of FixedUpdate walks to tempPos.
	/// </summary>
	void EnemyFleeAnim(int rand2 = -1){
		EnemyAnim (true, "Walking",enemyMoveSpeedTimescale);
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
			transform.parent.GetComponent<PhotonView> ().RPC ("EnemyAnim", PhotonTargets.Others, true, "Walking", enemyMoveSpeedTimescale, transform.parent.GetComponent<PhotonView> ().viewID);
		}
		int rand = UnityEngine.Random.Range (0, 4);
		if (rand == 0) {
			rand = UnityEngine.Random.Range (5, 7);
		} else if (rand == 1) {
			rand = UnityEngine.Random.Range (4, 6);
		} else if (rand == 2) {
			rand = UnityEngine.Random.Range (3, 5);
		} else if (rand == 3) {
			rand = UnityEngine.Random.Range (2, 4);
		}
		if (rand2 == -1) {
			rand2 = UnityEngine.Random.Range (0, 2);
		}
		if (rand2 == 0) {//left
			rangeToFlee = rand * -1;
		} else {
			rangeToFlee = rand;
		}
		tempPos = transform.parent.position.x + rangeToFlee;
	}

	/// <summary>
	/// Shows the shared hit effect skeleton with the clip Hit Effect N, where N is the float's text
	/// form (1f gives 1). Setting Empty first forces the clip to restart when the same effect plays
	/// twice.
	/// </summary>
	public void HitEffects1(float randHitEffect){
		if (!hitEffect.gameObject.activeInHierarchy) {
			hitEffect.gameObject.SetActive (true);
		}
		hitEffect.AnimationName = "Empty";
		hitEffect.loop = false;
		hitEffect.AnimationName = "Hit Effect " + randHitEffect;
	}
		
	/// <summary>
	/// Takes the first pooled damage text, or loads a new DamageText prefab, places it at
	/// spawnPointMonsterText and shows Miss in the crit background colour.
	/// </summary>
	public void EnemyDodgeDamage(){
		if (BossGenerator.bossGenerator.damageTextAnimPool.Count > 0) {
			objMissText = BossGenerator.bossGenerator.damageTextAnimPool [0];
			objMissText.GetComponent<EnemyShowText> ().NormalColor ();
			objMissText.SetActive (true);
			BossGenerator.bossGenerator.damageTextAnimPool.RemoveAt (0);
		} else {
			objMissText = Instantiate (AssetBundleLoader.Instance.GetAssetBundleUiPrefab (GameInformation.uiPrefabBundleUrl, GameInformation.uiPrefabBundleVersion, "DamageText"));
		}
		objMissText.transform.position = spawnPointMonsterText.transform.position;
		objMissText.GetComponent<EnemyShowText> ().DamagePlayAnim (MISS_TEXT_FONT_SIZE, MISS_TEXT_TYPE);
		objMissText.GetComponent<EnemyShowText>().DamageCounter.color = objMissText.GetComponent<EnemyShowText>().critBackground.color;
		objMissText.GetComponent<EnemyShowText> ().DamageCounter.text = "Miss";
	}

	/// <summary>
	/// Reaction to a player sword combo step: 0 pushes back, 1 to 3 bounce at speed 0.6 with no
	/// second bounce, and 4 bounces with an easy second bounce when airborne. Each branch first
	/// checks that the matching clip is not already playing, then folds the child's offset into the
	/// parent and zeroes it so the clip starts from where the enemy is shown.
	/// </summary>
	public void SwordBounceAttack(int attackCombo, bool isLowerPosition){
		if (attackCombo == 0) {
			if (!enemyBounceGround.IsPlaying ("Push Back")) {
				transform.parent.position = transform.position;
				transform.localPosition = Vector3.zero;
				isPushBackPlaying = true;
				enemyBounceGround.AddClip (BossGenerator.bossGenerator.pushBackBounceGround, "Push Back");
				enemyBounceGround.Play ("Push Back");
			}
		} else if (attackCombo == 1) {
			if (!enemyBounceGround.IsPlaying ("Normal Attack One Ground") && !enemyBounceGround.IsPlaying ("Normal Attack One Air")) {
				skillBounceSpeed = 0.6f;
				strengthBounce = 0;
				if (isLowerPosition) {
					// On the ground a new bounce is skipped while Hit3 is current, unless that
					// Hit3 was resumed part way by a normal attack.
					if (string.IsNullOrEmpty (enemy.AnimationName) || !enemy.AnimationName.Equals ("Hit3") || isUpAlreadyByNormalAttack) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.normalAttackOneGround, "Normal Attack One Ground");
						enemyBounceGround.Play ("Normal Attack One Ground");
					}
				} else {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					enemyBounceGround.AddClip (BossGenerator.bossGenerator.normalAttackOneAir, "Normal Attack One Air");
					enemyBounceGround.Play ("Normal Attack One Air");
				}
			}
		} else if (attackCombo == 2) {
			skillBounceSpeed = 0.6f;
			strengthBounce = 0;
			if (!enemyBounceGround.IsPlaying ("Normal Attack Two Ground") && !enemyBounceGround.IsPlaying ("Normal Attack Two Air")) {
				if (isLowerPosition) {
					if (string.IsNullOrEmpty (enemy.AnimationName) || !enemy.AnimationName.Equals ("Hit3") || isUpAlreadyByNormalAttack) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.normalAttackTwoGround, "Normal Attack Two Ground");
						enemyBounceGround.Play ("Normal Attack Two Ground");
					}
				} else {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					enemyBounceGround.AddClip (BossGenerator.bossGenerator.normalAttackTwoAir, "Normal Attack Two Air");
					enemyBounceGround.Play ("Normal Attack Two Air");
				}
			}
		} else if (attackCombo == 3) {
			skillBounceSpeed = 0.6f;
			strengthBounce = 0;
			if (!enemyBounceGround.IsPlaying ("Normal Attack Three Ground") && !enemyBounceGround.IsPlaying ("Normal Attack Three Air")) {
				if (isLowerPosition) {
					if (string.IsNullOrEmpty (enemy.AnimationName) || !enemy.AnimationName.Equals ("Hit3") || isUpAlreadyByNormalAttack) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.normalAttackThreeGround, "Normal Attack Three Ground");
						enemyBounceGround.Play ("Normal Attack Three Ground");
					}
				} else {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					enemyBounceGround.AddClip (BossGenerator.bossGenerator.normalAttackThreeAir, "Normal Attack Three Air");
					enemyBounceGround.Play ("Normal Attack Three Air");
				}
			}
		} else if (attackCombo == 4) {
			if (!enemyBounceGround.IsPlaying ("Normal Attack Four Ground") && !enemyBounceGround.IsPlaying ("Normal Attack Four Air")) {
				if (isLowerPosition) {
					strengthBounce = 0;
					skillBounceSpeed = 0.6f;
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					enemyBounceGround.AddClip (BossGenerator.bossGenerator.normalAttackFourGround, "Normal Attack Four Ground");
					enemyBounceGround.Play ("Normal Attack Four Ground");
				} else {
					strengthBounce = 1;
					skillBounceSpeed = 0.6f;
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					enemyBounceGround.AddClip (BossGenerator.bossGenerator.normalAttackFourAir, "Normal Attack Four Air");
					enemyBounceGround.Play ("Normal Attack Four Air");
				}
			}
		}
		// Non-master clients set isBouncing, which holds back the online landing branch in
		// FixedUpdate while it stays true.
		if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient) {
			isBouncing = true;
		}
	}

	/// <summary>
	/// Reaction to a player skill. colName skill_last_damage_1 marks a skill's final hit, which
	/// usually gets its own clip and a strengthBounce for the second bounce; earlier hits replay a
	/// ground or air clip and leave strengthBounce unchanged. isLowerPosition picks ground or air
	/// clips for most skills.
	/// </summary>
	public void SkillBounceAttack(string skillNameUsed,string colName, bool canBounce,bool isLowerPosition, GameObject player){
		if (canBounce) {
			if (skillNameUsed == "Bash") {
				skillBounceSpeed = 1f;
				if (!enemyBounceGround.IsPlaying ("Bash") && !enemyBounceGround.IsPlaying ("Bash Air")) {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if (isLowerPosition) {
						strengthBounce = 0;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.bashBounceGround, "Bash");
						enemyBounceGround.Play ("Bash");
					} else {
						strengthBounce = 1;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.bashBounceAir, "Bash Air");
						enemyBounceGround.Play ("Bash Air");
					}
				}
			} else if (skillNameUsed == "Sword Impact") {
				skillBounceSpeed = 0.5f;
				if (colName.Equals ("skill_last_damage_1")) {
					if (!enemyBounceGround.IsPlaying ("Sword Impact Last")) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						if (isLowerPosition) {
							strengthBounce = 0;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.swordImpactLastBounceGround, "Sword Impact Last");
							enemyBounceGround.Play ("Sword Impact Last");
						} else {
							strengthBounce = 1;
						}
					}
				} else {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if (isLowerPosition) {
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.swordImpactBounceGround, "Sword Impact");
						enemyBounceGround.Play ("Sword Impact");
					} else {
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.swordImpactBounceAir, "Sword Impact Air");
						enemyBounceGround.Play ("Sword Impact Air");
					}
				}
			} else if (skillNameUsed == "Charge") {
				// Charge stuns, shakes the camera (offline or master, only without a pet cutscene)
				// and plays its clip only when the enemy is in front of the player: a flipped
				// player reaches enemies to its right, an unflipped one enemies to its left.
				if (!enemyBounceGround.IsPlaying ("Charge")) {
					isStun = true;
					skillBounceSpeed = 1.2f;
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient)) {
						if (!CameraShake.cameraShake.cameraShakeAnim.IsPlaying ("Charge") && BossGenerator.bossGenerator.petCutSceneCanvas.transform.childCount == 0) {
							CameraShake.cameraShake.OrigPos ("Charge");
						}
					}
					if (isLowerPosition) {
						strengthBounce = 0;
						if (player.GetComponent<PlayerControllerBoss> ().player.skeleton.FlipX) {
							if (transform.position.x > player.transform.parent.position.x) {
								enemyBounceGround.AddClip (BossGenerator.bossGenerator.chargeBounceGround, "Charge");
								enemyBounceGround.Play ("Charge");
							}
						} else {
							if (transform.position.x < player.transform.parent.position.x) {
								enemyBounceGround.AddClip (BossGenerator.bossGenerator.chargeBounceGround, "Charge");
								enemyBounceGround.Play ("Charge");
							}
						}
					} else {
						strengthBounce = 2;
						if (player.GetComponent<PlayerControllerBoss> ().player.skeleton.FlipX) {
							if (transform.position.x > player.transform.parent.position.x) {
								enemyBounceGround.AddClip (BossGenerator.bossGenerator.chargeBounceAir, "Charge Air");
								enemyBounceGround.Play ("Charge Air");
							}
						} else {
							if (transform.position.x < player.transform.parent.position.x) {
								enemyBounceGround.AddClip (BossGenerator.bossGenerator.chargeBounceAir, "Charge Air");
								enemyBounceGround.Play ("Charge Air");
							}
						}
					}
					// Contact ends the player's charge animation whether or not a clip was played.
					if (player.GetComponent<PlayerControllerBoss> ().chargeObject.GetComponent<Animation> ().isPlaying) {
						player.GetComponent<PlayerControllerBoss> ().chargeObject.GetComponent<Animation> ().Stop ();
					}
				}
			} else if (skillNameUsed == "Sword Cannon") {
				// Sword Cannon reuses the Charge ground clip under its own name.
				skillBounceSpeed = 1f;
				if (!enemyBounceGround.IsPlaying ("Sword Cannon")) {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					enemyBounceGround.AddClip (BossGenerator.bossGenerator.chargeBounceGround, "Sword Cannon");
					enemyBounceGround.Play ("Sword Cannon");
				}
			} else if (skillNameUsed == "Raging Force") {
				skillBounceSpeed = 1.7f;
				if (colName.Equals ("skill_last_damage_1")) {
					if (!enemyBounceGround.IsPlaying ("Raging Force Last") && !enemyBounceGround.IsPlaying ("Raging Force Last Air")) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						if (isLowerPosition) {
							strengthBounce = 0;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.ragingForceLastBounceGround, "Raging Force Last");
							enemyBounceGround.Play ("Raging Force Last");
						} else {
							strengthBounce = 4;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.ragingForceLastBounceAir, "Raging Force Last Air");
							enemyBounceGround.Play ("Raging Force Last Air");
						}
					}
				} else {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if (isLowerPosition) {
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.ragingForceBounceGround, "Raging Force");
						enemyBounceGround.Play ("Raging Force");
					} else {
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.ragingForceBounceAir, "Raging Force Air");
						enemyBounceGround.Play ("Raging Force Air");
					}
				}
			} else if (skillNameUsed == "Blade Rain") {
				isStun = true;
				if (colName.Equals ("skill_last_damage_1")) {
					if (!enemyBounceGround.IsPlaying ("Energy Burst Last") && !enemyBounceGround.IsPlaying ("Energy Burst Last Air")) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						skillBounceSpeed = 0.8f;
						if (isLowerPosition) {
							strengthBounce = 0;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.energyBurstLastBounceGround, "Energy Burst Last");
							enemyBounceGround.Play ("Energy Burst Last");
						} else {
							strengthBounce = 1;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.energyBurstLastBounceAir, "Energy Burst Last Air");
							enemyBounceGround.Play ("Energy Burst Last Air");
						}
					}
				} else {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if (isLowerPosition) {
						skillBounceSpeed = 0.8f;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.energyBurstBounceGround, "Energy Burst");
						enemyBounceGround.Play ("Energy Burst");
					} else {
						skillBounceSpeed = 0.5f;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.energyBurstBounceAir, "Energy Burst Air");
						enemyBounceGround.Play ("Energy Burst Air");
					}
				}
			} else if (skillNameUsed == "Tornado Slash") {
				skillBounceSpeed = 2.1f;
				if (colName.Equals ("skill_last_damage_1")) {
					if (!enemyBounceGround.IsPlaying ("Shockwave Last") && !enemyBounceGround.IsPlaying ("Shockwave Last Air")) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						if (isLowerPosition) {
							strengthBounce = 0;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.shockwaveLastBounceGround, "Shockwave Last");
							enemyBounceGround.Play ("Shockwave Last");
						} else {
							strengthBounce = 2;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.shockwaveLastBounceAir, "Shockwave Last Air");
							enemyBounceGround.Play ("Shockwave Last Air");
						}
					}
				} else {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if (isLowerPosition) {
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.shockwaveBounceGround, "Shockwave");
						enemyBounceGround.Play ("Shockwave");
					} else {
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.shockwaveBounceAir, "Shockwave Air");
						enemyBounceGround.Play ("Shockwave Air");
					}
				}
			} else if (skillNameUsed == "Unlimited Blades") {
				skillBounceSpeed = 6f;
				if (!colName.Equals ("skill_last_damage_1")) {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					enemyBounceGround.AddClip (BossGenerator.bossGenerator.unlimitedBladesBounceGround, "Unlimited Blades");
					enemyBounceGround.Play ("Unlimited Blades");
				} else {
					if (!enemyBounceGround.IsPlaying ("Unlimited Blades Last") && !enemyBounceGround.IsPlaying ("Unlimited Blades Air")) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						// Unlimited Blades decides ground or air from the parent's local y being
						// exactly 0 rather than from isLowerPosition.
						if (transform.parent.localPosition.y == 0) {
							strengthBounce = 0;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.unlimitedBladesLastBounceGround, "Unlimited Blades Last");
							enemyBounceGround.Play ("Unlimited Blades Last");
						} else {
							strengthBounce = 2;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.unlimitedBladesBounceAir, "Unlimited Blades Air");
							enemyBounceGround.Play ("Unlimited Blades Air");
						}
					}
				}
			} else if (skillNameUsed == "Fatal Slash") {
				skillBounceSpeed = 1.5f;
				if (!enemyBounceGround.IsPlaying ("Fatal Slash") && !enemyBounceGround.IsPlaying ("Fatal Slash Air")) {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if (isLowerPosition) {
						strengthBounce = 0;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.FatalSlashBounceGround, "Fatal Slash");
						enemyBounceGround.Play ("Fatal Slash");
					} else {
						strengthBounce = 4;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.FatalSlashBounceAir, "Fatal Slash Air");
						enemyBounceGround.Play ("Fatal Slash Air");
					}
				}
			} else if (skillNameUsed == "Madness") {
				if (colName.Equals ("skill_last_damage_1")) {
					if (!enemyBounceGround.IsPlaying ("Madness Last") && !enemyBounceGround.IsPlaying ("Madness Last Air")) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						skillBounceSpeed = 1f;
						if (isLowerPosition) {
							strengthBounce = 0;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.madnessLastBounceGround, "Madness Last");
							enemyBounceGround.Play ("Madness Last");
						} else {
							strengthBounce = 2;
							enemyBounceGround.AddClip (BossGenerator.bossGenerator.madnessLastBounceAir, "Madness Last Air");
							enemyBounceGround.Play ("Madness Last Air");
						}
					}
				} else {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if (isLowerPosition) {
						skillBounceSpeed = 1f;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.madnessBounceGround, "Madness");
						enemyBounceGround.Play ("Madness");
					} else {
						skillBounceSpeed = 0.5f;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.madnessBounceAir, "Madness Air");
						enemyBounceGround.Play ("Madness Air");
					}
				}
			}
		} else {
			// Without bounce, Charge still stops the player's charge animation. Enemies whose
			// parent name starts with Ar still get the Charge Air clip with no second bounce; all
			// others, and any other skill, get a push back.
			if (skillNameUsed == "Charge") {
				if (player.GetComponent<PlayerControllerBoss> ().chargeObject.GetComponent<Animation> ().isPlaying) {
					player.GetComponent<PlayerControllerBoss> ().chargeObject.GetComponent<Animation> ().Stop ();
				}
			}
			if (transform.parent.name.Substring (0, 2).Equals ("Ar")) {
				if (skillNameUsed == "Charge") {
					if (!enemyBounceGround.IsPlaying ("Charge")) {
						isStun = true;
						skillBounceSpeed = 1.2f;
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient)) {
							if (!CameraShake.cameraShake.cameraShakeAnim.IsPlaying ("Charge") && BossGenerator.bossGenerator.petCutSceneCanvas.transform.childCount == 0) {
								CameraShake.cameraShake.OrigPos ("Charge");
							}
						}
						strengthBounce = 0;
						if (player.GetComponent<PlayerControllerBoss> ().player.skeleton.FlipX) {
							if (transform.position.x > player.transform.parent.position.x) {
								enemyBounceGround.AddClip (BossGenerator.bossGenerator.chargeBounceAir, "Charge Air");
								enemyBounceGround.Play ("Charge Air");
							}
						} else {
							if (transform.position.x < player.transform.parent.position.x) {
								enemyBounceGround.AddClip (BossGenerator.bossGenerator.chargeBounceAir, "Charge Air");
								enemyBounceGround.Play ("Charge Air");
							}
						}
						if (player.GetComponent<PlayerControllerBoss> ().chargeObject.GetComponent<Animation> ().isPlaying) {
							player.GetComponent<PlayerControllerBoss> ().chargeObject.GetComponent<Animation> ().Stop ();
						}
					}
				} else {
					if (!enemyBounceGround.IsPlaying ("Push Back")) {
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isPushBackPlaying = true;
						enemyBounceGround.AddClip (BossGenerator.bossGenerator.pushBackBounceGround, "Push Back");
						enemyBounceGround.Play ("Push Back");
					}
				}
			} else {
				if (!enemyBounceGround.IsPlaying ("Push Back")) {
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isPushBackPlaying = true;
					enemyBounceGround.AddClip (BossGenerator.bossGenerator.pushBackBounceGround, "Push Back");
					enemyBounceGround.Play ("Push Back");
				}
			}
		}
		// Same online hold on landing as in SwordBounceAttack.
		if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient) {
			isBouncing = true;
		}
	}

	public void PetBounceAttack(string colName, bool canBounce,bool isLowerPosition){
		
	}

	/// <summary>
	/// Resolves hits from three collider tags: sword (player normal attack), skill (player skill)
	/// and DamagePet (pet attack or pet bullet). Every path returns while StartNoDamage is set, and
	/// online each path only applies damage on the client that owns the attacker's PhotonView.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if (StartNoDamage) {
			return;
		}

		if (col.tag.Equals ("sword")) {
			if (isSwordWillDamage) {
				// Online, only the owner of the swinging player resolves the hit; others receive
				// the effects by RPC.
				if (PhotonNetwork.connected && !col.gameObject.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().isMine) {
					return;
				}
				if (PhotonNetwork.connected && cBossData.tempEnemyHp <= 0) {
					return;
				}
				// Cleared before any roll, so a swing counts at most once even when it misses.
				isSwordWillDamage = false;
				randomCrit = UnityEngine.Random.Range (0f, 1f);
				float randomMissChance;
				int EnemytLevelMinusPlayerLevel;
				float dodgeResult;
				// Misses are only possible on a non-critical roll. The dodge chance is 5% per
				// level the enemy has over the weapon's required level, capped at 0.8: enemy level
				// 30 against weapon level 24 gives 6 × 5 / 100 = 0.30.
				if (randomCrit > GameFormulas.Instance.PlayerCritRate ((float)GameInformation.Dexterity, (float)EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.critRate) + GameInformation.PetAdditionalCritRateToPlayer) {
					randomMissChance = UnityEngine.Random.Range (0.01f, 1f);
					EnemytLevelMinusPlayerLevel = cBossData.EnemyLevel - (EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.requiredLevel);
					dodgeResult = -1;

					if (EnemytLevelMinusPlayerLevel > 0) {
						dodgeResult = (5 * EnemytLevelMinusPlayerLevel) / 100f;
						if (dodgeResult > 0.8f) {
							dodgeResult = 0.8f;
						}
					}
					// The miss roll in [0.01, 1] is raised by the hit rates of five equipment
					// slots, and the dodge chance is lowered by the player's and pet's hit rates.
					// When the enemy is not above the weapon level, dodgeResult stays −1, so with
					// non-negative rates no miss happens.
					randomMissChance += EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.hitRate + EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.hitRate + EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.hitRate +
						EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.hitRate + EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.hitRate;
					if ((dodgeResult - GameInformation.HitRate - GameInformation.PetAdditionalHitRateToPlayer) >= randomMissChance) {
						SoundManager.Instance.PlaySFX ("SlashMiss", false);
						EnemyDodgeDamage ();
						if (PhotonNetwork.connected) {
							transform.parent.GetComponent<PhotonView> ().RPC ("DodgeDamage", PhotonTargets.Others, transform.parent.GetComponent<PhotonView> ().viewID);
						}
						return;
					}
				}

				// Hit effect 1 or 2 (integer Range excludes 3), placed on the side of the enemy
				// that faces the local player.
				int tempRandomHit = UnityEngine.Random.Range (1, 3); //generate ung hit effect
				if (transform.position.x > PlayerControllerBoss.playerControllerBoss.transform.position.x) {//ikot ang hit effect
					hitEffect.transform.localPosition = new Vector3 (-0.4f, hitEffect.transform.localPosition.y, hitEffect.transform.localPosition.z);
				} else {
					hitEffect.transform.localPosition = new Vector3 (0.4f, hitEffect.transform.localPosition.y, hitEffect.transform.localPosition.z);
				}
				StartCoroutine (BossGenerator.bossGenerator.CompleteHitAnimation (PlayerControllerBoss.playerControllerBoss.transform.parent.gameObject, gameObject, "Hit Effect " + tempRandomHit,hitEffect.gameObject,false));
				HitEffects1 (tempRandomHit);
				float tempRandomHit2 = tempRandomHit;
				// OthersBuffered keeps this effect RPC for clients that join later.
				if (PhotonNetwork.connected) {
					transform.parent.GetComponent<PhotonView> ().RPC ("HitEffects1", PhotonTargets.OthersBuffered, tempRandomHit2, transform.parent.GetComponent<PhotonView> ().viewID);
				}


				BossGenerator.bossGenerator.MpSliderChange ();
				// Disabling both SkeletonAnimation components stops their updates, so both poses
				// hold from this point while BossInfo.DelayNormalAttack runs.
				PlayerControllerBoss.playerControllerBoss.gameObject.GetComponent<SkeletonAnimation> ().enabled = false;
				enemy.enabled = false;
				StartCoroutine (cBossData.DelayNormalAttack (AssetBundleLoader.Instance.GetAssetBundleUiPrefab (GameInformation.uiPrefabBundleUrl, GameInformation.uiPrefabBundleVersion, "DamageText"), spawnPointMonsterText,false));
			}
		} else if (col.tag.Equals ("skill")) {//<!-------------EFFECTS FROM PLAYER'S SKILLS ON ENEMY---------------!>
			if (isSkillWillDamage) {
				// Bosses always take skill hits; other enemies ignore them while their Charge
				// bounce clip plays.
				if (cBossData.isBoss || !enemyBounceGround.IsPlaying("Charge")) {
					if (PhotonNetwork.connected && !col.gameObject.GetComponent<MultiPlayerInfo> ().player.transform.parent.GetComponent<PhotonView> ().isMine) {
						return;
					}
					if (PhotonNetwork.connected && cBossData.tempEnemyHp <= 0) {
						return;
					}
					isSkillWillDamage = false;

					// Zeroing the timers makes the next FixedUpdate that reaches them end the
					// freeze or stun for a non-boss enemy.
					if (isFreezeFragment) {
						freezeDuration = 0;
					}
					if (isStunFragment) {
						stunDuration = 0;
					}

//				==<!---------- HIT EFFECT BASED ON SKILL NAME USED ------------!>
					if (transform.position.x > col.gameObject.GetComponent<MultiPlayerInfo> ().player.transform.parent.position.x) {//ikot ang hit effect
						// The skill name comes from the local ControllerScreen; the RPC carries it
						// plus both view ids so other clients show the same effect.
						InstantiateSkillHitEffect (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed, true, col.gameObject.GetComponent<MultiPlayerInfo> ().player.transform.parent.gameObject);
						if (PhotonNetwork.connected) {
							transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateSkillHitEffect", PhotonTargets.Others, BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed, true, col.gameObject.GetComponent<MultiPlayerInfo> ().player.transform.parent.GetComponent<PhotonView> ().viewID, transform.parent.GetComponent<PhotonView> ().viewID);
						}
					} else {
						InstantiateSkillHitEffect (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed, false, col.gameObject.GetComponent<MultiPlayerInfo> ().player.transform.parent.gameObject);
						if (PhotonNetwork.connected) {
							transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateSkillHitEffect", PhotonTargets.Others, BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed, false, col.gameObject.GetComponent<MultiPlayerInfo> ().player.transform.parent.GetComponent<PhotonView> ().viewID, transform.parent.GetComponent<PhotonView> ().viewID);
						}
					}


//				==<!---------- ENEMY ANIM AND TIMESCALE RETURN, AND BUBBLE TEXT -------------!>
					if (transform.parent.position.x < col.gameObject.GetComponent<MultiPlayerInfo> ().player.transform.position.x) {//facePlayer
						if (transform.parent.localScale.x > 0) {
							transform.parent.localScale = new Vector3 (Mathf.Abs (transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
							if (enemy.skeleton.FlipX == true) {
								enemy.skeleton.FlipX = false;
							} else {
								enemy.skeleton.FlipX = true;
							}
						}
					}
					int randTrueFalse = UnityEngine.Random.Range(0,2);
					int randHit3 = UnityEngine.Random.Range(0,5);
					int tempRandomHit = UnityEngine.Random.Range (1, 3); //Hit Effect or Hit1 or Hit2
					if (transform.position.x > PlayerControllerBoss.playerControllerBoss.transform.position.x) {//ikot ang hit effect
						hitEffect.transform.localPosition = new Vector3 (-0.4f, hitEffect.transform.localPosition.y, hitEffect.transform.localPosition.z);
					} else {
						hitEffect.transform.localPosition = new Vector3 (0.4f, hitEffect.transform.localPosition.y, hitEffect.transform.localPosition.z);
					}
					StartCoroutine (BossGenerator.bossGenerator.CompleteHitAnimation (PlayerControllerBoss.playerControllerBoss.transform.parent.gameObject, gameObject, "Hit Effect " + tempRandomHit,hitEffect.gameObject,false)); //1 OR 2
					HitEffects1 (tempRandomHit);
					float tempRandomHit2 = tempRandomHit;
					if (PhotonNetwork.connected) {
						transform.parent.GetComponent<PhotonView> ().RPC ("HitEffects1", PhotonTargets.OthersBuffered, tempRandomHit2, transform.parent.GetComponent<PhotonView> ().viewID);
					}
					BossGenerator.bossGenerator.MpSliderChange ();

					// A random base in [AttackMin, AttackMax) (integer Range excludes the max)
					// goes through PlayerTotalDamage against the enemy's DEF and levels, is scaled
					// by the skill multiplier, then raised by the skill bonus (truncated) and the
					// pet bonus (rounded). From 100, a bonus of 0.15 and a pet bonus of 0.1 give
					// 100 + 15 + 10 = 125. The result is at least 1.
					int randomizeAttackValue = UnityEngine.Random.Range (GameInformation.AttackMin, GameInformation.AttackMax);
					int tempHp = GameFormulas.Instance.PlayerTotalDamage (randomizeAttackValue, cBossData.tempEnemyDEF, GameInformation.PlayerLevel, cBossData.EnemyLevel, false);
					tempHp = GameFormulas.Instance.SkillDamage (tempHp, controllerScreen.SkillMultiplierUsed);
					tempHp = tempHp + (int)(tempHp * GameInformation.SkillDamageBonus) + Mathf.RoundToInt(GameInformation.PetAdditionalSkillBonusDamageToPlayer * tempHp);
					if (tempHp <= 1) {
						tempHp = 1;
					}
					MonsterTextDelay (tempHp, true);
					// Damage kind 2 is what this class passes for player skills; pet normal hits
					// pass 3 and pet skills 4 with the pet's equipped index.
					cBossData.EnemyTakeDamage (tempHp, 2, 0);
				}
			}
		} else if (col.tag.Equals ("DamagePet")) {
			
			if (PhotonNetwork.connected && cBossData.tempEnemyHp <= 0) {
				return;
			}
			// c is the attacking pet's Pet_Info, reached through the bullet's companion for ranged
			// pets or straight from EnemyDamage for melee pets.
			Pet_Info c = null; 
			if (col.GetComponent<EnemyBulletDamage> () != null) {
				c = col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<Pet_Info> ();
			} else {
				c = col.GetComponent<EnemyDamage> ().Enemy.GetComponent<Pet_Info> ();
			}
			// Level-based miss for non-skill pet hits, tested before anything else. The gap is
			// enemy level minus player level, raised to 1 if not positive, times 5%; an enemy
			// below the player gets at least 0.2, otherwise at most 0.8. Enemy 20 against player
			// 25 gives 0.05, raised to 0.2. The roll in [0.01, 1] is increased by the pet's
			// HitRate percent.
			if (isPetWillDamage && !col.name.Contains("Skill")) {//miss or hit
				int EnemytLevelMinusPlayerLevel = cBossData.EnemyLevel;
				int level = EnemytLevelMinusPlayerLevel - GameInformation.PlayerLevel;
				if (level <= 0) {
					level = 1;
				}
				float missResult = level * 5 * 0.01f;
				float randomMissChance = UnityEngine.Random.Range (0.01f, 1f) + (float)(c.HitRate * 0.01f);
	
				if (EnemytLevelMinusPlayerLevel < GameInformation.PlayerLevel) {
					if (missResult < 0.2f) {
						missResult = 0.2f;
					}
				} else {
					if (missResult > 0.8f) {
						missResult = 0.8f;
					}
				}
				// A miss shows a 0 damage text and returns with isPetWillDamage still set, so the
				// collider can hit again.
				if (missResult >= randomMissChance) { //if true, miss occured
					MonsterTextDelay (0,false);
					return;
				}
			}
			bool crit = false;
			float randomizeCriticalChance = UnityEngine.Random.Range (0.01f, 1f);
			// CriticalRate is a percentage: 25 means a 25% chance against the roll in [0.01, 1].
			if ((c.CriticalRate / 100f)  >= randomizeCriticalChance) {
				crit = true;
			}

			if(isPetWillDamage){
				if (col.GetComponent<EnemyBulletDamage> () != null) {
					// Pet bullets not flagged as hitting directly are consumed on contact for
					// skill, Attack1 and Attack2 animations; skill bullets of two pets listed by
					// name are left alive. This runs on every client, before the ownership check
					// below.
					if ((!col.GetComponent<EnemyBulletDamage> ().bullet.isSkillDirectToPlayer && 
						col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("Skill") && 
						!col.GetComponent<EnemyBulletDamage> ().bullet.PetDamageName.Equals ("Ariel") && !col.GetComponent<EnemyBulletDamage> ().bullet.PetDamageName.Equals ("Hilera")) ||
						(!col.GetComponent<EnemyBulletDamage> ().bullet.isAttack1DirectToPlayer &&
							col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("Attack1")) ||
						(!col.GetComponent<EnemyBulletDamage> ().bullet.isAttack2DirectToPlayer &&
							col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("Attack2"))
					) {
						col.GetComponent<EnemyBulletDamage> ().bullet.DestroyObject (col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<SkeletonAnimation> ().AnimationName, false);
					}
				}
				


				if (col.GetComponent<EnemyBulletDamage>() != null) {
					if (PhotonNetwork.connected && !col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.transform.parent.GetComponent<PhotonView> ().isMine) {
						return;
					}
				}  else {
					if (PhotonNetwork.connected && !col.GetComponent<EnemyDamage> ().Enemy.transform.parent.GetComponent<PhotonView> ().isMine) {
						return;
					}
				}

				// Cleared so the collider counts once until OnTriggerExit; each early return below
				// that deals no damage sets it back.
				isPetWillDamage = false;

				// A grounded enemy within the first 2.4 s of Hit3 ignores pet hits and stays open
				// to the next one.
				if ((!string.IsNullOrEmpty(GetComponent<SkeletonAnimation>().AnimationName) && GetComponent<SkeletonAnimation>().AnimationName.Equals("Hit3")) && transform.parent.localPosition.y <= 0 && transform.localPosition.y <= 0 && 
					GetComponent<SkeletonAnimation>().state.GetCurrent(0).TrackTime < 2.4f) {
					isPetWillDamage = true;
					return;
				}

				// Non-skill pet hits get a second miss chance from GameFormulas based on the pet's
				// star rank and the enemy level, shown as Miss; pet skills instead apply the pet's
				// debuff when it has one.
				if(!col.name.Contains("Skill")){
					bool missChance;
					if (col.GetComponent<EnemyBulletDamage> () != null) {
						missChance = GameFormulas.Instance.MissChanceDamagePetToMonster (col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<Pet_Info>().petStar, cBossData.EnemyLevel);
						if (missChance) {
							EnemyDodgeDamage (); 
							if (PhotonNetwork.connected) {
								transform.parent.GetComponent<PhotonView> ().RPC ("DodgeDamage", PhotonTargets.Others, transform.parent.GetComponent<PhotonView> ().viewID);
							}
							isPetWillDamage = true;
							return;
						}
					}  else {
						missChance = GameFormulas.Instance.MissChanceDamagePetToMonster (col.GetComponent<EnemyDamage> ().Enemy.GetComponent<Pet_Info>().petStar, cBossData.EnemyLevel);
						if (missChance) {
							EnemyDodgeDamage (); 
							if (PhotonNetwork.connected) {
								transform.parent.GetComponent<PhotonView> ().RPC ("DodgeDamage", PhotonTargets.Others, transform.parent.GetComponent<PhotonView> ().viewID);
							}
							isPetWillDamage = true;
							return;
						}
					}
				} else {
					if (col.GetComponent<EnemyBulletDamage> () != null) {
						if(col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<BossPetControlEvent>().skillDebuff){
							col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<BossPetControlEvent>().CheckDebuff (gameObject);
						}
					}  else {
						if(col.GetComponent<EnemyDamage> ().Enemy.GetComponent<BossPetControlEvent>().skillDebuff){
							col.GetComponent<EnemyDamage> ().Enemy.GetComponent<BossPetControlEvent>().CheckDebuff (gameObject);
						}
					}
				}

				if (col.GetComponent<EnemyBulletDamage> () != null) {
					// Support buff pets never deal damage here, and skill hits from pets whose
					// PetSubtractHpToEnemy is 0 stop at this point.
					if (col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<BossPetControlEvent>().petTypeName.Equals("SupportBuff")) {
						isPetWillDamage = true;
						return;
					} else {
						if (col.name.Contains ("Skill") && col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy == 0) {
							isPetWillDamage = true;
							return;
						}
					}
				}  else {
					if (col.GetComponent<EnemyDamage> ().Enemy.GetComponent<BossPetControlEvent>().petTypeName.Equals("SupportBuff")) {
						isPetWillDamage = true;
						return;
					} else {
						if (col.name.Contains ("Skill") && col.GetComponent<EnemyDamage> ().Enemy.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy == 0) {
							isPetWillDamage = true;
							return;
						}
					}
				}

				if (col.GetComponent<EnemyBulletDamage> () != null) {
					// Records which pet skill suppresses bouncing; a later skill hit from a pet
					// without that setting clears the record, unless the recorded object has the
					// name checked below and is still playing a Skill animation.
					if (col.name.Contains ("Skill")) {
						if (col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<BossPetControlEvent>().willIgnoreBounce) {
							petUseSkillIgnoreBounce = col.GetComponent<EnemyBulletDamage> ().bullet.gameObject;
						} else {
							if (petUseSkillIgnoreBounce != null) {
								if (!petUseSkillIgnoreBounce.name.Contains ("Agni") || (petUseSkillIgnoreBounce.name.Contains ("Agni") && !petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("Skill"))) {
									petUseSkillIgnoreBounce = null;
								}
							}
						}
					}
				}  else {
					if (col.name.Contains ("Skill")) {
						if (col.GetComponent<EnemyDamage> ().Enemy.GetComponent<BossPetControlEvent>().willIgnoreBounce) {
							petUseSkillIgnoreBounce = col.GetComponent<EnemyDamage> ().Enemy;
						} else {
							if (petUseSkillIgnoreBounce != null) {
								if (!petUseSkillIgnoreBounce.name.Contains ("Agni") || (petUseSkillIgnoreBounce.name.Contains ("Agni") && !petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("Skill"))) {
									petUseSkillIgnoreBounce = null;
								}
							}
						}
					}
				}

				if (col.name.Contains ("Skill")) { //!<---PET USING SKILL

					// The hit effect prefab name is the collider name without its last five
					// characters (the length of Skill) plus HitEffect; when that prefab exists it
					// is shown here and on the other clients.
					if (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, col.name.Substring (0, col.name.Length - 5) + "HitEffect") != null) {
						string dir = col.name;
						InstantiatePetHitEffect (dir, col.transform.position.x);
						if (PhotonNetwork.connected) {
							transform.parent.GetComponent<PhotonView> ().RPC ("InstantiatePetHitEffect", PhotonTargets.Others, col.name, col.transform.position.x, transform.parent.GetComponent<PhotonView> ().viewID);
						}
						float zz = 0f;
						if (col.GetComponent<EnemyBulletDamage> () != null) {
							zz = col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.transform.position.x;
						} else {
							zz = col.GetComponent<EnemyDamage> ().Enemy.transform.position.x;
						}
						// Turn toward the pet when it is to the right, with the same mirroring
						// rule as for player skill hits.
						if (transform.position.x < zz) {
							if (transform.parent.localScale.x > 0) {
								transform.parent.localScale = new Vector3 (Mathf.Abs (transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
								if (enemy.skeleton.FlipX == true) {
									enemy.skeleton.FlipX = false;
								} else {
									enemy.skeleton.FlipX = true;
								}
							}
						}
						// Bounce is applied unless the recorded ignore-bounce source is still in a
						// Skill clip that is not an End clip. Below world y −1.9 counts as ground
						// level; the RPC also sends the parent's scale so other clients mirror the
						// same way.
						if (petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null && (!petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("Skill") || petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("End")))) {
							if (isCanBounce) {
								if (transform.position.y < -1.9f) {
									PetBounceAttack (col.name, true, true);
									if (PhotonNetwork.connected) {
										transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, true, true, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
									}
								} else {
									PetBounceAttack (col.name, true, false);
									if (PhotonNetwork.connected) {
										transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, true, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
									}
								}
							} else {
								PetBounceAttack (col.name, false, false);
								if (PhotonNetwork.connected) {
									transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, false, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
								}
							}
						}

						int randomHitEffect = UnityEngine.Random.Range (0, 2), random3Hit = UnityEngine.Random.Range (0, 5);

					} else {
						// Pet skills without a hit effect prefab follow the same facing and bounce
						// rules without showing an effect.
						if (petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null && (!petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("Skill") || petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("End")))) {
							float zz = 0f;
							if (col.GetComponent<EnemyBulletDamage> () != null) {
								zz = col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.transform.position.x;
							} else {
								zz = col.GetComponent<EnemyDamage> ().Enemy.transform.position.x;
							}
							if (transform.position.x < zz) {
								if (transform.parent.localScale.x > 0) {
									transform.parent.localScale = new Vector3 (Mathf.Abs (transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
									if (enemy.skeleton.FlipX == true) {
										enemy.skeleton.FlipX = false;
									} else {
										enemy.skeleton.FlipX = true;
									}
								}
							}
							if (isCanBounce) {
								if (transform.position.y < -1.9f) {
									PetBounceAttack (col.name, true, true);
									if (PhotonNetwork.connected) {
										transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, true, true, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
									}
								} else {
									PetBounceAttack (col.name, true, false);
									if (PhotonNetwork.connected) {
										transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, true, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
									}
								}
							} else {
								PetBounceAttack (col.name, false, false);
								if (PhotonNetwork.connected) {
									transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, false, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
								}
							}
						}
						int randomHitEffect = UnityEngine.Random.Range (0, 2);
					}
				} else { //!<======CHECK IF HEALER OR SUPPORT, NOT SKILL BUT STILL MAKES MON JUMP============
					// Normal pet attacks use the same facing and bounce rules as pet skills.
					if (petUseSkillIgnoreBounce == null || (petUseSkillIgnoreBounce != null && (!petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("Skill") || petUseSkillIgnoreBounce.GetComponent<SkeletonAnimation> ().AnimationName.Contains ("End")))) {
						float zz = 0f;
						if (col.GetComponent<EnemyBulletDamage> () != null) {
							zz = col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.transform.position.x;
						} else {
							zz = col.GetComponent<EnemyDamage> ().Enemy.transform.position.x;//if col is regular attack of pet
						}
						if (transform.position.x < zz) {
							if (transform.parent.localScale.x > 0) {
								transform.parent.localScale = new Vector3 (Mathf.Abs (transform.parent.localScale.x) * -1, transform.parent.localScale.y, transform.parent.localScale.z);
								if (enemy.skeleton.FlipX == true) {
									enemy.skeleton.FlipX = false;
								} else {
									enemy.skeleton.FlipX = true;
								}
							}
						}
						if (isCanBounce) {
							if (transform.position.y < -1.9f) {
								PetBounceAttack (col.name, true, true);
								if (PhotonNetwork.connected) {
									transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, true, true, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
								}
							} else {
								PetBounceAttack (col.name, true, false);
								if (PhotonNetwork.connected) {
									transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, true, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
								}
							}
						} else {
							PetBounceAttack (col.name, false, false);
							if (PhotonNetwork.connected) {
								transform.parent.GetComponent<PhotonView> ().RPC ("PetBounceAttack", PhotonTargets.Others, col.name, false, false, transform.parent.localScale, transform.parent.GetComponent<PhotonView> ().viewID);
							}
						}
					}

					int randomHitEffect = UnityEngine.Random.Range (0, 2), random3Hit = 0;
				}

				//=======CONSTRAINTS FROM HITS HERE========
				if (BossGenerator.bossGenerator.EnemyAttackDistanceList.Contains (distanceToPlayer)) {
					// Releases this enemy's reserved attack distance back to BossGenerator's
					// shared list and allows a new one to be drawn.
					BossGenerator.bossGenerator.EnemyAttackDistanceList.Remove (distanceToPlayer);
					distanceToPlayer = 0f;
					isRandomDistanceDone = false;
				}
				// Normal pet hits show hit effect 1 or 2 at local x 1.5; when the parent's name
				// starts with Ar, the effect is raised to y 3.8.
				if(!col.name.Contains("Skill")){
					int tempRandomHit = UnityEngine.Random.Range (1, 3);
					StartCoroutine (BossGenerator.bossGenerator.CompleteHitAnimation (PlayerControllerBoss.playerControllerBoss.transform.parent.gameObject, gameObject, "Hit Effect " + tempRandomHit,hitEffect.gameObject,false));
					if (transform.position.x > PlayerControllerBoss.playerControllerBoss.transform.position.x) {//ikot ang hit effect
						if (transform.parent.name.Substring (0, 2).Equals ("Ar")) {
							hitEffect.transform.localPosition = new Vector3 (1.5f, 3.8f, hitEffect.transform.localPosition.z);
						} else {
							hitEffect.transform.localPosition = new Vector3 (1.5f, hitEffect.transform.localPosition.y, hitEffect.transform.localPosition.z);
						}
					} else {
						if (transform.parent.name.Substring (0, 2).Equals ("Ar")) {
							hitEffect.transform.localPosition = new Vector3 (1.5f, 3.8f, hitEffect.transform.localPosition.z);
						} else {
							hitEffect.transform.localPosition = new Vector3 (1.5f, hitEffect.transform.localPosition.y, hitEffect.transform.localPosition.z);
						}
					}
					HitEffects1 (tempRandomHit);
					float tempRandomHit2 = tempRandomHit;
					if (PhotonNetwork.connected) {
						transform.parent.GetComponent<PhotonView> ().RPC ("HitEffects1", PhotonTargets.OthersBuffered, tempRandomHit2, transform.parent.GetComponent<PhotonView> ().viewID);
					}
				}

				//=======DAMAGE HERE=======
				if (col.GetComponent<EnemyBulletDamage> () != null) {
					// Ranged pet skill: a base in [petAtkMin, petAtkMax) plus base ×
					// PetSubtractHpToEnemy (rounded) goes through PetTotalDamage, is at least 1,
					// and is always multiplied by 1 + CriticalDamage%. With base 100 and
					// multiplier 0.5 the formula input is 150; a formula result of 120 with
					// CriticalDamage 50 gives 180.
					if (col.name.Contains("Skill")) {
						if(col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy != 0) {
							int generatedSkillDamage = UnityEngine.Random.Range (col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin, col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);
							int forSkill = GameFormulas.Instance.PetTotalDamage (generatedSkillDamage + Mathf.RoundToInt (generatedSkillDamage * col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy), cBossData.tempEnemyDEF, col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, cBossData.EnemyLevel);
							if (forSkill <= 1) {
								forSkill = 1;
							}
							forSkill = Mathf.RoundToInt (forSkill * (1 + ((float)c.CriticalDamage * 0.01f)));
							MonsterTextDelay (forSkill, true);
							cBossData.EnemyTakeDamage (forSkill, 4, col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<BossPetControlEvent> ().petEquippedIndex);
						}
					} else {
						// Ranged pet normal hit: a critical roll multiplies by 1.25 +
						// CriticalDamage%, so 80 with CriticalDamage 20 becomes round(80 × 1.45) =
						// 116; the minimum of 1 is applied afterwards.
						int randomDamage = UnityEngine.Random.Range (col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMin, col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petAtkMax);
						int result = GameFormulas.Instance.PetTotalDamage (randomDamage, cBossData.tempEnemyDEF, col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage>().ParentCompanion.GetComponent<Pet_Info>().petLevel, cBossData.EnemyLevel) ;
						if(crit){
							result = Mathf.RoundToInt (result * (1.25f + ((float)c.CriticalDamage * 0.01f)));
						}
						if (result <= 1) {
							result = 1;
						}
						MonsterTextDelay(result,false);
						cBossData.EnemyTakeDamage (result, 3, 0);
					}
				} else {
					if (col.name.Contains ("Skill")) {
						if (col.GetComponent<EnemyDamage> ().Enemy.GetComponent<BossPetControlEvent>().PetSubtractHpToEnemy != 0) {
							// Melee pet skill: adjust is 1 on both sides of the coin flip, so the
							// damage is the formula result with a minimum of 1 and no crit bonus.
							int adjust = 1;
							bool crit1 = false;
							float chance1 = UnityEngine.Random.Range (0f, 1f);
							if (chance1 > 0.5f) {
								adjust = 1;
								crit1 = true;
							}
							int generatedSkillDamage = UnityEngine.Random.Range (col.GetComponent<EnemyDamage> ().Enemy.GetComponent<Pet_Info> ().petAtkMin, col.GetComponent<EnemyDamage> ().Enemy.GetComponent<Pet_Info> ().petAtkMax);
							int forSkill = GameFormulas.Instance.PetTotalDamage (generatedSkillDamage + Mathf.RoundToInt (generatedSkillDamage * col.GetComponent<EnemyDamage> ().Enemy.GetComponent<BossPetControlEvent> ().PetSubtractHpToEnemy), cBossData.tempEnemyDEF, col.GetComponent<EnemyDamage> ().Enemy.GetComponent<Pet_Info> ().petLevel, cBossData.EnemyLevel) * adjust;
							if (forSkill <= 1) {
								forSkill = 1;
							}
							MonsterTextDelay (forSkill, true);
							cBossData.EnemyTakeDamage (forSkill, 4, col.GetComponent<EnemyDamage> ().Enemy.GetComponent<BossPetControlEvent> ().petEquippedIndex);
						}
					} else {
						// Melee pet normal hit: same as the ranged path but without any crit
						// multiplier.
						int adjust = 1;
						bool crit1 = false;
						float chance1 = UnityEngine.Random.Range (0f, 1f);
						if (chance1 > 0.5f) {
							adjust = 1;
							crit1 = true;
						}
						int randomDamage = UnityEngine.Random.Range (col.GetComponent<EnemyDamage> ().Enemy.GetComponent<Pet_Info> ().petAtkMin, col.GetComponent<EnemyDamage> ().Enemy.GetComponent<Pet_Info> ().petAtkMax);
						int result = GameFormulas.Instance.PetTotalDamage (randomDamage, cBossData.tempEnemyDEF, col.GetComponent<EnemyDamage> ().Enemy.GetComponent<Pet_Info> ().petLevel, cBossData.EnemyLevel) * adjust;
						if (result <= 1) {
							result = 1;
						}
						MonsterTextDelay (result, false);
						cBossData.EnemyTakeDamage (result, 3, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows a pet's skill hit effect on this enemy; without EnemySpawn.enemySpawn nothing happens.
	/// The effect is taken from EnemySpawn's pool by exact name or loaded from the bundle, flipped
	/// when the pet is to the right, and given the shared hitEffect's local scale and position by
	/// briefly parenting it here.
	/// </summary>
	public void InstantiatePetHitEffect(string colName, float colPosition, GameObject col = null){
		if (EnemySpawn.enemySpawn == null) {
			return;
		}
		GameObject obj;
		if (EnemySpawn.enemySpawn.petBulletPool.Count > 0 && EnemySpawn.enemySpawn.petBulletPool.Find (x => x.name.Equals (colName.Substring(0, colName.Length - 5) + "HitEffect"))) {
			obj = EnemySpawn.enemySpawn.petBulletPool.Find (x => x.name.Equals (colName.Substring(0, colName.Length - 5) + "HitEffect"));
			obj.gameObject.SetActive (true);
			EnemySpawn.enemySpawn.petBulletPool.Remove (obj);
		} else {
			obj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, colName.Substring(0, colName.Length - 5) + "HitEffect"), gameObject.transform.position, Quaternion.identity) as GameObject;
		}
		if (transform.parent.position.x < colPosition) {
			obj.GetComponent<SkeletonAnimation> ().skeleton.FlipX = true;
		}
		obj.transform.parent = transform;
		obj.transform.localScale = hitEffect.transform.localScale;
		obj.transform.localPosition = hitEffect.transform.localPosition;
		// Most effects are detached and start their own destroy timer; one pet's effect, matched
		// by name, stays attached and, when a collider is passed, is given this enemy, the pet and
		// the pet's damage multiplier.
		if (!colName.Substring (0, colName.Length - 5).Equals ("Warlock")) {
			obj.transform.parent = null;
			obj.GetComponent<Pet_HitEffects> ().StartDestroy ();
		} else {
			if (col != null) {
				obj.GetComponent<Pet_HitEffects> ().enemy = gameObject;
				if (col.GetComponent<EnemyBulletDamage> () != null) {
					obj.GetComponent<Pet_HitEffects> ().pet = col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.gameObject;
					obj.GetComponent<Pet_HitEffects> ().multiplierDamage = col.GetComponent<EnemyBulletDamage> ().bullet.GetComponent<PetDamage> ().ParentCompanion.GetComponent<Pet_ControlEvent> ().PetSubtractHpToEnemy;
				} else {
					obj.GetComponent<Pet_HitEffects> ().pet = col.GetComponent<PetDamage> ().ParentCompanion.gameObject;
					obj.GetComponent<Pet_HitEffects> ().multiplierDamage = col.GetComponent<PetDamage> ().ParentCompanion.GetComponent<Pet_ControlEvent> ().PetSubtractHpToEnemy;
				}
			}
		}
	}

	/// <summary>
	/// Shows a player skill hit effect. The pool search keys off the local ControllerScreen's
	/// SkillNameUsed, while the fallback load uses the skillNameUsed argument, which is the value
	/// sent in the RPC. New effects are renamed to the bare prefab name so later pool searches by
	/// exact name find them, and are marked as coming from a skill.
	/// </summary>
	public void InstantiateSkillHitEffect(string skillNameUsed, bool isFlipX, GameObject hitter){
		hitEffectObj = null;
		if (BossGenerator.bossGenerator.SkillEffectAnimPool.Count > 0) {
			if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Bash") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("BashHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Sword Impact") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("SwordImpactHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Charge") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("ChargeHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Sword Cannon") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("SwordCannonHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Raging Force") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("RagingForceHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Tornado Slash") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("ShockwaveHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Blade Rain") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("EnergyBurstHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Unlimited Blades") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("UnlimitedBladesHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Fatal Slash") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("FatalSlashHit"));
			} else if (BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Madness") {
				hitEffectObj = BossGenerator.bossGenerator.SkillEffectAnimPool.Find (x => x.name.Equals ("MadnessHit"));
			}
			if (hitEffectObj != null) {
				BossGenerator.bossGenerator.SkillEffectAnimPool.Remove (hitEffectObj);
			}
		}
		if (hitEffectObj == null) {
			if (skillNameUsed == "Bash") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "BashHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "BashHit";
			} else if (skillNameUsed == "Sword Impact") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "SwordImpactHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "SwordImpactHit";
			} else if (skillNameUsed == "Charge") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "ChargeHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.transform.parent = transform;
				hitEffectObj.transform.position = new Vector3 (transform.position.x, hitEffect.transform.position.y, transform.position.z - 0.5f);
				hitEffectObj.name = "ChargeHit";
			} else if (skillNameUsed == "Sword Cannon") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "SwordCannonHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "SwordCannonHit";
			} else if (skillNameUsed == "Raging Force") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "RagingForceHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "RagingForceHit";
			} else if (skillNameUsed == "Tornado Slash") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "ShockwaveHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "ShockwaveHit";
			} else if (skillNameUsed == "Blade Rain") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "EnergyBurstHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "EnergyBurstHit";
			} else if (skillNameUsed == "Unlimited Blades") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "UnlimitedBladesHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "UnlimitedBladesHit";
			} else if (skillNameUsed == "Fatal Slash") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "FatalSlashHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "FatalSlashHit";
			} else if (skillNameUsed == "Madness") {
				hitEffectObj = Instantiate (AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab (GameInformation.animationPrefabBundleUrl, GameInformation.animationPrefabBundleVersion, "MadnessHit"), gameObject.transform.position, Quaternion.identity) as GameObject;
				hitEffectObj.name = "MadnessHit";
			}
			hitEffectObj.GetComponent<HitEffectsTimer> ().fromSkill = true;
		}
		// Placed at this enemy's x and the hit effect's height, 0.11 in front of it; the animation
		// is cleared before being set so a reused effect restarts.
		if (hitEffectObj != null) {
			hitEffectObj.transform.parent = transform;
			hitEffectObj.transform.position = new Vector3 (transform.position.x, hitEffect.transform.position.y, hitEffect.transform.position.z - 0.11f);
			hitEffectObj.GetComponent<SkeletonAnimation> ().AnimationName = null;
			hitEffectObj.gameObject.SetActive (true);
			hitEffectObj.GetComponent<SkeletonAnimation> ().AnimationName = "Hit Effect 1";
			hitEffectObj.GetComponent<HitEffectsTimer> ().HitEffect2Anim ("Hit Effect 1");
			hitEffectObj.GetComponent<SkeletonAnimation> ().skeleton.FlipX = isFlipX;
		}
		// Only the master or an offline game starts CompleteHitAnimation for the effect.
		if (!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient)) {
			StartCoroutine (BossGenerator.bossGenerator.CompleteHitAnimation (hitter, gameObject, hitEffectObj.GetComponent<SkeletonAnimation> ().AnimationName,hitEffectObj.gameObject,false));
		}
	}

	/// <summary>
	/// Shows a damage number through BossInfo, styled SkillDamage when skill is true and PetDamage
	/// otherwise, and repeats it on the other clients. The player skill path passes true and pet
	/// normal hits false.
	/// </summary>
	public void MonsterTextDelay(int totDamage,bool skill = false){
		if (skill) {
			cBossData.InstantiateDamageText (totDamage,"SkillDamage");
			if (PhotonNetwork.connected) {
				transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateDamageText", PhotonTargets.Others, totDamage, "SkillDamage", transform.parent.GetComponent<PhotonView>().viewID);
			}
		} else {
			cBossData.InstantiateDamageText (totDamage,"PetDamage");
			if (PhotonNetwork.connected) {
				transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateDamageText", PhotonTargets.Others, totDamage, "PetDamage", transform.parent.GetComponent<PhotonView>().viewID);
			}
		}
	}

	/// <summary>
	/// Leaving a pet damage collider re-arms pet hits, pairing with the flag cleared in
	/// OnTriggerEnter.
	/// </summary>
	void OnTriggerExit(Collider col){
		if (col.tag.Equals ("DamagePet")) {
			isPetWillDamage = true;
		}
	}

	/// <summary>
	/// Picks the nearest pet or player by squared distance between parents and books it by
	/// incrementing its nTargetCount. The per-target limit is monster count divided by pets plus
	/// players, at least 2: 9 monsters, 2 pets and 1 player give 3. Candidates at the limit, dead
	/// players online and one pet type while in Skill are skipped. Offline, the player list holds
	/// only the cached Player. Returns the chosen object's parent, or null.
	/// </summary>
	GameObject FindClosestCharacter(){
		GameObject[] gos, gos1 = null;
		gos = GameObject.FindGameObjectsWithTag ("PetObject");
		if (PhotonNetwork.connected) {
			gos1 = GameObject.FindGameObjectsWithTag ("Player");
		} else {
			gos1 = new GameObject[1];
			gos1 [0] = Player;
		}
		nTargetLimit = BossGenerator.bossGenerator.nMonsterCount / (gos.Length + gos1.Length);
		if (nTargetLimit < 2) {
			nTargetLimit = 2;
		}
		GameObject closest = null;
		float distance = Mathf.Infinity;
		Vector3 position = transform.parent.position;
		for (int x1 = 0; x1 < gos.Length; x1++) {
			GameObject go = gos [x1];
			if ((go.GetComponent<BossPetControlEvent> ().OriginalName.Equals ("FireSerpent") && go.GetComponent<SkeletonAnimation> ().AnimationName.Equals ("Skill")) || go.GetComponent<BossPetControlEvent> ().nTargetCount == nTargetLimit) {
				continue;
			}
			DistanceCalculate (ref closest, ref distance, position, go);
		}
		// Offline with Player still null, the single player entry is skipped.
		if (PhotonNetwork.connected || Player != null) {
			for (int x1 = 0; x1 < gos1.Length; x1++) {
				GameObject go = gos1 [x1];
				if ((PhotonNetwork.connected && go.GetComponent<PlayerControllerBoss> ().playerHp <= 0) || go.GetComponent<PlayerControllerBoss> ().nTargetCount == nTargetLimit) {
					continue;
				}
				DistanceCalculate (ref closest, ref distance, position, go);
			}
		}
		if (closest != null) {
			if (closest.tag.Equals ("PetObject")) {
				closest.GetComponent<BossPetControlEvent> ().nTargetCount++;
			} else {
				closest.GetComponent<PlayerControllerBoss> ().nTargetCount++;
			}
			return closest.transform.parent.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Keeps the running minimum; comparing squared lengths gives the same order as true distances
	/// without a square root.
	/// </summary>
	static void DistanceCalculate(ref GameObject closestTarget, ref float distance, Vector3 position, GameObject go)
	{
		Vector3 diff = (go.transform.parent.position) - position;
		float curDistance = diff.sqrMagnitude;
		if (curDistance < distance) {
			closestTarget = go;
			distance = curDistance;
		}
	}

	/// <summary>
	/// Rebuilds arCanAttack for the current target and returns whether any attack reaches. The
	/// local y of this parent and the target must be within 5; then an attack reaches when the
	/// squared x gap is below its squared range. With a gap of 150, Attack1 range 120 and Attack2
	/// range 200, only Attack2 is marked. Attack3 and the skill are checked only for bosses, the
	/// skill only in berserk mode.
	/// </summary>
	bool PetCanAttackTarget(){
		if (target == null) {
			return false;
		}
		bCanAttack = false;
		for (int i = 0; i < 6; i++) {
			arCanAttack [i] = false;
		}
		if (transform.parent.localPosition.y >= target.transform.localPosition.y - 5 && transform.parent.localPosition.y <= target.transform.localPosition.y + 5) {
			if (Mathf.Pow (transform.parent.localPosition.x - target.transform.localPosition.x, 2) < Mathf.Pow (cBossData.enemyAtk1Range, 2)) {
				arCanAttack [FIRST_ATTACK] = true;
				bCanAttack = true;
			}
			if (Mathf.Pow (transform.parent.localPosition.x - target.transform.localPosition.x, 2) < Mathf.Pow (cBossData.enemyAtk2Range, 2)) {
				arCanAttack [SECOND_ATTACK] = true;
				bCanAttack = true;
			}
			if (cBossData.isBoss) {
				if (Mathf.Pow (transform.parent.localPosition.x - target.transform.localPosition.x, 2) < Mathf.Pow (cBossData.enemyAtk3Range, 2)) {
					arCanAttack [BOSS_THIRD_ATTACK] = true;
					bCanAttack = true;
				}
				if (bBossBerserkMode && Mathf.Pow (transform.parent.localPosition.x - target.transform.localPosition.x, 2) < Mathf.Pow (cBossData.enemySkill1Range, 2)) {
					arCanAttack [BOSS_FIRST_SKILL] = true;
					bCanAttack = true;
				}
			}
		}
		return bCanAttack;
	}

	/// <summary>
	/// Finds a pet, or failing that a living player, within reach of any attack plus a 30-unit
	/// margin on the side the enemy stands, and within 5 units in local y and z. Players are
	/// scanned only when no pet matched. In each scan the last match wins, while the willAtk flags
	/// are set by any match, not only the final one. The match's parent is stored in target and
	/// returned.
	/// </summary>
	GameObject CharacterThatCanTarget(){
		GameObject[] gos, gos1 = null;
		gos = GameObject.FindGameObjectsWithTag ("PetObject");
		gos1 = GameObject.FindGameObjectsWithTag ("Player");
		GameObject closest = null;
		willAtk1 = false;
		willAtk2 = false;
		willAtk3 = false;
		willSkill1 = false;
		bool stop = false;
		for (int x1 = 0; x1 < gos.Length; x1++) {
			GameObject enemyObject = gos [x1];
			if (enemyObject.GetComponent<BossPetControlEvent> ().OriginalName.Equals ("FireSerpent") && enemyObject.GetComponent<SkeletonAnimation> ().AnimationName.Equals ("Skill")) {
				continue;
			}
			if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x) {
				if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk1Range - 30f ||
				    transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk2Range - 30f || transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk3Range - 30f
				    || transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemySkill1Range - 30f) {
					if (transform.parent.localPosition.y >= enemyObject.transform.parent.localPosition.y - 5f && transform.parent.localPosition.y <= enemyObject.transform.parent.localPosition.y + 5f &&
						transform.parent.localPosition.z >= enemyObject.transform.parent.localPosition.z - 5f && transform.parent.localPosition.z <= enemyObject.transform.parent.localPosition.z + 5f) {
						if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk1Range - 30f) {
							willAtk1 = true;
						}
						if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk2Range - 30f) {
							willAtk2 = true;
						}
						if (cBossData.isBoss) {
							if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk3Range - 30f) {
								willAtk3 = true;
							}
						}
						if (cBossData.isBoss) {
							if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemySkill1Range - 30f) {
								willSkill1 = true;
							}
						}
						closest = enemyObject;
						stop = true;
					}
				}
			} else {
				if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk1Range + 30f ||
				    transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk2Range + 30f || transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk3Range + 30f 
				    || transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemySkill1Range + 30f) {
					if (transform.parent.localPosition.y >= enemyObject.transform.parent.localPosition.y - 5f && transform.parent.localPosition.y <= enemyObject.transform.parent.localPosition.y + 5f &&
						transform.parent.localPosition.z >= enemyObject.transform.parent.localPosition.z - 5f && transform.parent.localPosition.z <= enemyObject.transform.parent.localPosition.z + 5f) {
						if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk1Range + 30f) {
							willAtk1 = true;
						}
						if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk2Range + 30f) {
							willAtk2 = true;
						}
						if (cBossData.isBoss) {
							if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk3Range + 30f) {
								willAtk3 = true;
							}
						}
						if (cBossData.isBoss) {
							if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemySkill1Range + 30f) {
								willSkill1 = true;
							}
						}
						closest = enemyObject;
						stop = true;
					}
				}
			}
		}
		if (!stop) {
			for (int x1 = 0; x1 < gos1.Length; x1++) {
				GameObject enemyObject = gos1 [x1];
				if (enemyObject.GetComponent<PlayerControllerBoss> ().playerHp <= 0) {
					continue;
				}
				if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x) {
					if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk1Range - 30f ||
					    transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk2Range - 30f || transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk3Range - 30f 
					    || transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemySkill1Range - 30f) {
						if (transform.parent.localPosition.y >= enemyObject.transform.parent.localPosition.y - 5f && transform.parent.localPosition.y <= enemyObject.transform.parent.localPosition.y + 5f &&
							transform.parent.localPosition.z >= enemyObject.transform.parent.localPosition.z - 5f && transform.parent.localPosition.z <= enemyObject.transform.parent.localPosition.z + 5f) {
							if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk1Range - 30f) {
								willAtk1 = true;
							}
							if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk2Range - 30f) {
								willAtk2 = true;
							}
							if (cBossData.isBoss) {
								if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemyAtk3Range - 30f) {
									willAtk3 = true;
								}
							}
							if (cBossData.isBoss) {
								if (transform.parent.localPosition.x > enemyObject.transform.parent.localPosition.x - cBossData.enemySkill1Range - 30f) {
									willSkill1 = true;
								}
							}
							closest = enemyObject;
						}
					}
				} else {
					if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk1Range + 30f ||
					    transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk2Range + 30f || transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk3Range + 30f 
					    || transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemySkill1Range + 30f) {
						if (transform.parent.localPosition.y >= enemyObject.transform.parent.localPosition.y - 5f && transform.parent.localPosition.y <= enemyObject.transform.parent.localPosition.y + 5f &&
							transform.parent.localPosition.z >= enemyObject.transform.parent.localPosition.z - 5f && transform.parent.localPosition.z <= enemyObject.transform.parent.localPosition.z + 5f) {
							if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk1Range + 30f) {
								willAtk1 = true;
							}
							if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk2Range + 30f) {
								willAtk2 = true;
							}
							if (cBossData.isBoss) {
								if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemyAtk3Range + 30f) {
									willAtk3 = true;
								}
							}
							if (cBossData.isBoss) {
								if (transform.parent.localPosition.x < enemyObject.transform.parent.localPosition.x + cBossData.enemySkill1Range + 30f) {
									willSkill1 = true;
								}
							}
							closest = enemyObject;
						}
					}
				}
			}
		}
		if (closest != null) {
			return target = closest.transform.parent.gameObject;
		}
		return null;
	}

	/// <summary>
	/// True as soon as any Player-tagged object has HP above 0; with no such object it returns
	/// false.
	/// </summary>
	bool SomePlayerAlive(){
		GameObject[] gos = null;
		gos = GameObject.FindGameObjectsWithTag ("Player");
		for (int x1 = 0; x1 < gos.Length; x1++) {
			GameObject enemyObject = gos [x1];
			if (enemyObject.GetComponent<PlayerControllerBoss> ().playerHp > 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Iterates a copy because EnemyDyingAnim, through UpdateMonsterDying, removes each enemy from
	/// allEnemyInField, and changing a list while enumerating it would throw. Null and inactive
	/// entries are skipped.
	/// </summary>
	void FindAllMonster(){
		List<GameObject> monsterList = PlayerControllerBoss.playerControllerBoss.allEnemyInField.ToList ();
		foreach (GameObject enemyObj in monsterList) {
			if (enemyObj != null && enemyObj.GetActive()) {
				enemyObj.transform.GetChild (0).GetComponent<BossControlEvent> ().EnemyDyingAnim ();
			}
		}
	}

	/// <summary>
	/// Chooses the hit reaction. It first cancels every coroutine (pending bullets, CompleteAnim
	/// waits) and sets tempPos 1.05 to 1.5 units away from colPosition. Player skills use Hit1/Hit2
	/// for non-final hits of two skills or when the enemy cannot bounce, and Hit3 otherwise;
	/// non-boss enemies hit by pets use Hit1/Hit2; sword hits and the one pet named in the
	/// conditions go through the combo rules below.
	/// </summary>
	public void EnemyHitAnim(string name, string tagOfObject, float colPosition, string colName, int randomForHit12, int randomForHit3, string playerComboAttack = ""){
		StopAllCoroutines ();
		if (name == "Player") { //sword attack by player
			if (transform.parent.position.x - colPosition < 0) {
				tempPos = transform.parent.position.x - UnityEngine.Random.Range (1.05f, 1.5f);
			} else {
				tempPos = transform.parent.position.x + UnityEngine.Random.Range (1.05f, 1.5f);
			}
		} else { //sword attack by pet
			if (transform.parent.position.x - colPosition < 0) { //player right side, monster left position
				tempPos = transform.parent.position.x - UnityEngine.Random.Range (1.05f, 1.5f);
			} else {
				tempPos = transform.parent.position.x + UnityEngine.Random.Range (1.05f, 1.5f);
			}
		}
		if (tagOfObject == "skill") {
			enemyBehaviourEvent = EnemyBehaviourEvent.Hit;
			if ((BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Tornado Slash" && !colName.Equals ("skill_last_damage_1")) ||
				(BossGenerator.bossGenerator.panelController.GetComponent<ControllerScreen> ().SkillNameUsed == "Blade Rain" && !colName.Equals ("skill_last_damage_1")) || !isCanBounce) {
				// randomForHit12 0 selects Hit1 and anything else Hit2; divisor 2 pairs with the
				// second wait in CompleteAnim.
				if (randomForHit12 == 0) {
					EnemyAnim (false, "Hit1",1);
					StartCoroutine (CompleteAnim ("Hit1",false,2f));
				} else {
					EnemyAnim (false, "Hit2",1);
					StartCoroutine (CompleteAnim ("Hit2",false,2f));
				}
			} else {
				// Hit3 plays at a time scale chosen by randomForHit3, and the same value is used
				// as the divisor of CompleteAnim so the wait matches: a 1.2 s Hit3 at 1.1 ends
				// after about 1.09 s.
				if (randomForHit3 == 0) {
					EnemyAnim (false, "Hit3",1.03f);
					StartCoroutine (CompleteAnim ("Hit3",false,1.03f));
				} else if (randomForHit3 == 1) {
					EnemyAnim (false, "Hit3",1.05f);
					StartCoroutine (CompleteAnim ("Hit3",false,1.05f));
				} else if (randomForHit3 == 2) {
					EnemyAnim (false, "Hit3",1.08f);
					StartCoroutine (CompleteAnim ("Hit3",false,1.08f));
				} else if (randomForHit3 == 3) {
					EnemyAnim (false, "Hit3",1.1f);
					StartCoroutine (CompleteAnim ("Hit3",false,1.1f));
				} else if (randomForHit3 == 4) {
					EnemyAnim (false, "Hit3",1);
					StartCoroutine (CompleteAnim ("Hit3",false,1));
				}
			}
		} else if (colName != "Nerissa" && name == "Pet" && !base.name.Substring(base.name.Length - 4, 4).Equals("Boss")) {
			enemy.timeScale = 1f;
			enemyBehaviourEvent = EnemyBehaviourEvent.Hit;
			if (randomForHit12 == 0) {
				EnemyAnim (false, "Hit1",1);
				StartCoroutine (CompleteAnim ("Hit1",false,2f));
			} else {
				EnemyAnim (false, "Hit2",1);
				StartCoroutine (CompleteAnim ("Hit2",false,2f));
			}
		} else if ((tagOfObject == "skill" && base.name.Substring(base.name.Length - 4).Equals("Boss")) 
			|| ((tagOfObject == "sword" || colName == "Nerissa") && !base.name.Substring(base.name.Length - 4).Equals("Boss"))){
			enemyBehaviourEvent = EnemyBehaviourEvent.Hit;
			// Below world y −1.9 and not on the fourth combo hit, or when the enemy cannot bounce,
			// the enemy stays grounded and plays Hit1 or Hit2.
			if ((!playerComboAttack.Equals("FourthdAttack") && transform.position.y < -1.9f) || !isCanBounce) { //first or last player attack
				if (string.IsNullOrEmpty (enemy.AnimationName) || !enemy.AnimationName.Equals ("Hit3") || isUpAlreadyByNormalAttack) {
					enemy.timeScale = 1f;
					if (randomForHit12 == 0) {
						EnemyAnim (false, "Hit1",1);
						StartCoroutine (CompleteAnim ("Hit1",false,2f));
					} else {
						EnemyAnim (false, "Hit2",1);
						StartCoroutine (CompleteAnim ("Hit2",false,2f));
					}
				} else {
					// Hit3 is already playing from a bounce, so instead of restarting it Hit3
					// starts at 70% of its length and CompleteAnim waits for the remaining 30%.
					// The divisor d / (d − 0.7d) equals 1 / 0.3 ≈ 3.33, so a 1.5 s Hit3 waits 0.45
					// s.
					isUpAlreadyByNormalAttack = true;
					enemy.timeScale = 1f;
					enemy.state.SetAnimation (0, "Hit3", false).TrackTime = enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation("Hit3").duration * NORMAL_ATTACK_BOUNCE_TIME;
					float divisor = enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation("Hit3").duration / (enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation("Hit3").duration - (enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation("Hit3").duration * NORMAL_ATTACK_BOUNCE_TIME));
					StartCoroutine (CompleteAnim ("Hit3",false,divisor));
				}
			} else {
				if (randomForHit3 == 0) {
					EnemyAnim (false, "Hit3",1.03f);
					StartCoroutine (CompleteAnim ("Hit3",false,1.03f));
				} else if (randomForHit3 == 1) {
					EnemyAnim (false, "Hit3",1.05f);
					StartCoroutine (CompleteAnim ("Hit3",false,1.05f));
				} else if (randomForHit3 == 2) {
					EnemyAnim (false, "Hit3",1.08f);
					StartCoroutine (CompleteAnim ("Hit3",false,1.08f));
				} else if (randomForHit3 == 3) {
					EnemyAnim (false, "Hit3",1.1f);
					StartCoroutine (CompleteAnim ("Hit3",false,1.1f));
				} else if (randomForHit3 == 4) {
					EnemyAnim (false, "Hit3",1);
					StartCoroutine (CompleteAnim ("Hit3",false,1));
				}
				// A full Hit3 from a bouncing hit clears the resumed-Hit3 mark.
				isUpAlreadyByNormalAttack = false;
			}
		}
	}
}
