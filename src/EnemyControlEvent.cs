/*
 * Drives one enemy in a side-scrolling battle. It moves the enemy toward a target and reserves an
 * attack spot. It picks a normal attack or a boss skill, spawns bullets and skill effects, reacts
 * to player and pet hits with hit animations and knockback clips, and dies. Unity's lifecycle and
 * trigger callbacks are forwarded to an EnemyControlEventHandler component added in Awake.
 * Behaviour is tracked in enemyBehaviourEvent, which CompleteAnim resets to WalkToPlayer or Flee
 * when an attack, skill, idle or hit animation ends. Enemies share ForestGenerator's
 * EnemyAttackDistanceList so two of them do not claim the same spot. When Photon is connected,
 * animation, bullet, damage-text and death changes are mirrored to other clients through RPCs on
 * the parent's PhotonView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Spine.Unity;

using EventName = ControllerScreen.EventName;
using System.Linq;

/// <summary>
/// Sits on a child of the enemy's root object. Movement and distance checks use transform.parent,
/// while this object carries the tag (for example "EnemyMinRange") and the name that the boss lists
/// below are matched against.
/// </summary>
public class EnemyControlEvent : MonoBehaviour
{
	/// <summary>
	/// Values for enemyBehaviourEvent. In this file, attack and skill coroutines set Attack or
	/// Skill, hits set Hit, death sets Dying, and CompleteAnim or MoveEnemy set WalkToPlayer or
	/// Flee.
	/// </summary>
	public enum EnemyBehaviourEvent {Attack, Hit, Skill, Dying, WalkToPlayer, Idle, Flee}
	/// <summary>
	/// Type of m_eMonsterType. The boss checks in this class read ForestMonsterType instead, which
	/// InitForestMonsterType sets from the ForestBoss list.
	/// </summary>
	public enum EMonsterType { NORMAL, STAGE_BOSS, END }
	/// <summary>
	/// Exact, case-sensitive GameObject names treated as bosses. A match makes
	/// InitForestMonsterType mark the enemy as a boss, makes EnemyHitAnim skip hit reactions, and
	/// makes the bounce methods skip knockback.
	/// </summary>
	public static readonly List<string> ForestBoss = new List<string>() {"Tren", "Desto", "Hell hound", "Kutum", "Salvathor", "popoco", "Titan", "Reaper", "King Flamberg"};
	public readonly List<string> AttackSoloBoss = new List<string>() {"Kutum", "Salvathor", "popoco", "King Flamberg"};
	/// <summary>
	/// Bosses that only use normal attacks. InitContainsBoss turns all three skill flags off for
	/// them, and MoveEnemy forces the attack branch.
	/// </summary>
	public readonly List<string> NotSkillBoss = new List<string>() {"Tren", "Titan"};
	/// <summary>
	/// Bosses with only Skill1. EnemySkillAnim keeps their skill index at 0, and MoveEnemy falls
	/// back to a normal attack while UseSkill_One is cooling down.
	/// </summary>
	public readonly List<string> OneSkillBoss = new List<string>() {"Kutum", "Salvathor", "popoco", "Reaper"};
	/// <summary>
	/// Bosses with Skill1 and Skill2. EnemySkillAnim rolls Random.Range(0, 2), which gives index 0
	/// or 1.
	/// </summary>
	public readonly List<string> TwoSkillBoss = new List<string>() {"Desto", "Hell hound"};
	/// <summary>
	/// Bosses with all three skills. EnemySkillAnim rolls Random.Range(0, 3), which gives index 0,
	/// 1 or 2.
	/// </summary>
	public readonly List<string> ThreeSkillBoss = new List<string>() {"King Flamberg"};
	/// <summary>
	/// Enemies that only play Attack1. EnemyAttackAnim overrides their random attack index to 0.
	/// </summary>
	public readonly List<string> AttackSolo = new List<string>() {"GoldenStinger", "Amantia", "Naga", "Salvathor", "Kutum", "popoco", "King Flamberg", "Hell hound", "hound"};
	/// <summary>
	/// InstantiateBullet spawns these enemies' bullets at the enemy's own position, keeping its
	/// height, instead of at ground height y = 0.
	/// </summary>
	public readonly List<string> AirAttack = new List<string>() {"Anura"};
	/// <summary>
	/// InstantiateBullet spawns these enemies' bullets at y = 4.6. It also enables
	/// CustomEndOfFrame, scales the sprite by 2.5 and lowers its collider center by 2.
	/// </summary>
	public readonly List<string> EndOfFrame = new List<string>() {"Aegrus"};

	/// <summary>
	/// Seconds left on each skill's cooldown. SkillCooldownStart sets them to 20 and counts them
	/// down to 0 frame by frame.
	/// </summary>
	public float tempSkillCooldown_one, tempSkillCooldown_two, tempSkillCooldown_three;

	/// <summary>
	/// A true flag means the skill is ready. SkillCooldownStart clears it for 20 seconds after use,
	/// and InitContainsBoss fixes which flags start on for each boss.
	/// </summary>
	public bool UseSkill_One = true;
	public bool UseSkill_Two = true;
	public bool UseSkill_Three = true;

	//사용할 스킬을 골라서 적용시키는 기능 사용을 위해 설정하였습니다.
	public float totalNumberAttack1, totalNumberAttack2, totalNumberSkill1, totalNumberSkill2, totalNumberSkill3;
	/// <summary>
	/// SetAttack fires totalNumber bullets and waits frameFor[i] seconds before bullet i. Each
	/// delay counts from the previous bullet, so the list needs at least as many entries as the
	/// total. For example, [0.3, 0.2] with a total of 2 fires at 0.3 s and 0.5 s.
	/// </summary>
	public List<float> frameForAttack1, frameForAttack2, frameForSkill1, frameForSkill2, frameForSkill3;

	/// <summary>
	/// Set by the bounce methods for each knockback clip. For example, Bash sets 1, Sword Impact
	/// 0.5 and Unlimited Blades 6.
	/// </summary>
	public float skillBounceSpeed = 0f;
	public bool isCanBounce = false;
	public Transform parentTransform = null;
	public float zAxis = 0f;
	/// <summary>
	/// Set by the bounce methods to 0 for ground clips and to 1, 2 or 4 for the air variants,
	/// depending on the skill.
	/// </summary>
	public int strengthBounce = 0;
	/// <summary>
	/// Holds the entry this enemy reserved in EnemyAttackDistanceList. For ranged-tag enemies it is
	/// the rolled offset from the target, and for melee enemies it is the absolute x of the claimed
	/// spot. CompleteAnim removes this exact value from the list and resets it to 0.
	/// </summary>
	public float distanceToPlayer = 0f;
    public bool boolCount = true;

	[HideInInspector]
	public bool hasBounceSmoke = false;

	public int smokeAnimCount = 0;

	/// <summary>
	/// Set once a ranged enemy has rolled an offset that no other enemy holds. CompleteAnim clears
	/// it together with the reservation, so each attack cycle rolls a new offset.
	/// </summary>
	public bool isRandomDistanceDone = false;
	/// <summary>
	/// Lets TitanRange change the tag at most once in its random branches until EnemyAttackAnim
	/// clears this for Titan.
	/// </summary>
	public bool IsTagSwitch  = false;
	/// <summary>
	/// Unpaused time elapsed in Kutum's Skill1, copied into EnemyDamage.timer each frame by
	/// CompleteAnimTimeScale and reset when the skill ends.
	/// </summary>
	public float KutanSkilltime = 0;
	public bool returnEnemy = false;

	/// <summary>
	/// Set after the summon animation (HoundSummonning) or after a fixed 1.5 s
	/// (EntranceAnimationTimer).
	/// </summary>
	public bool isEntranceAnimDone = false;
    /// <summary>
    /// Marks that a ground hit has already jumped an airborne Hit3 forward to its last 30%. Later
    /// ground hits then play Hit1 or Hit2 until an air hit clears the flag in EnemyHitAnim.
    /// </summary>
    public bool isUpAlreadyByNormalAttack = false;
	/// <summary>
	/// Four target-selection delegates filled by InitDelTargetType. Slot 0 runs SelectTargetForest,
	/// slot 3 runs SelectTargetChaosGate, and slots 1 and 2 do nothing. SelectAttackTarget hands
	/// the array to ForestGenerator.SelectForestTypeFunc.
	/// </summary>
	public ForestGenerator.DelForestTypeFunc[] m_arrDelTarget = new ForestGenerator.DelForestTypeFunc[4];

	public GameObject objMissText;

	[HideInInspector]
	public eMonsterType ForestMonsterType;

	/// <summary>
	/// Current behaviour state. The coroutines in this class write it as each animation starts and
	/// ends.
	/// </summary>
	public EnemyBehaviourEvent enemyBehaviourEvent;

	/// <summary>
	/// Last King Flamberg Skill1 sprite animation. Whether it is null decides if
	/// InstantiateSkillSpriteSheet reuses the pooled "9th fire" objects or instantiates new ones.
	/// </summary>
	public SpriteSheetAnimation f_anim = null;

	/// <summary>
	/// Its IsDying flag stops SetAttack from firing further bullets.
	/// </summary>
	public ControllerScreen controllerScreen = null;
	public string InitialName = "";

    /// <summary>
    /// Spine skeleton of the enemy. Its FlipX is the facing direction used for bullets and skills,
    /// and its animation durations time every completion coroutine.
    /// </summary>
    public SkeletonAnimation enemy = null;
	/// <summary>
	/// Template hit effect. Its local position and scale are copied onto pet hit effects, and its
	/// height and depth place skill hit effects.
	/// </summary>
	public SkeletonAnimation hitEffect = null;

	public GameObject poisonEffect = null;
	public GameObject freezeEffect = null;
	public GameObject stunEffect = null;
	public GameObject bounceAnim = null;
    public GameObject hitEffectObj = null, hitEffect2Obj2 = null;
    
    /// <summary>
    /// Current attack target, filled by the target-selection delegates or lazily by
    /// FindClosestCharacter and TitanRange.
    /// </summary>
    public GameObject Player = null;
    /// <summary>
    /// Player and castle cached by SetChaosGateCastle. SelectTargetChaosGate picks one of them at
    /// random.
    /// </summary>
    public GameObject m_pChaosGatePlayer = null, m_pChaosGateCastle = null;

	//enemyAttackAnim 관련
    [HideInInspector]
    public float tempPosition = 0f;

	/// <summary>
	/// rangeDistance1 sets how far bullets travel (×1.2). rangeDistance2 is Titan's melee threshold
	/// in TitanRange and is set to 5 for Titan and Kutum.
	/// </summary>
	[HideInInspector]
	public float rangeDistance1 = 0f, rangeDistance2 = 0f;

	public bool isSwordWillDamage = false, isSkillWillDamage = false, isPetWillDamage = true, willIgnoreBounce = false;
	public GameObject petUseSkillIgnoreBounce = null;

	/// <summary>
	/// enemyMoveSpeed is the per-call step given to Vector3.MoveTowards in MoveEnemy. The two
	/// timescales feed Spine's playback speed for walking and attacking.
	/// </summary>
	public float enemyMoveSpeed, enemyMoveSpeedTimescale, enemyAttackSpeedTimescale;
	/// <summary>
	/// tempPos is an x position to move toward. EnemyFleeAnim sets it to parent x + rangeToFlee,
	/// and EnemyHitAnim sets it to a short knockback position.
	/// </summary>
	public float tempPos = 0f, rangeToFlee = 0f;

	/// <summary>
	/// spawnPointMonsterText is where EnemyDodgeDamage spawns the "Miss" text.
	/// </summary>
	[HideInInspector]
	public GameObject spawnPointMonsterText = null, spawnPointDropItem = null, damageReference = null;
	/// <summary>
	/// isPushBackPlaying and isSkillBouncePlaying are raised whenever a push-back or skill clip
	/// starts on enemyBounceGround. isBouncing is raised by the bounce methods only on connected
	/// non-master clients.
	/// </summary>
	[HideInInspector]
	public bool isSkillUsed = false, isStun = false, isSkillBouncePlaying = false, isSecondBounceIsPlaying = false, isPushBackPlaying = false, isBouncing = false;
	[HideInInspector]
	public float isBouncingTimer = 0f;
	[HideInInspector]
	public float randomCrit = 0f;
	//정보
	[HideInInspector]
	public string OriginalName = "";
	[HideInInspector]
	public bool isGuideTutorialOpen = false, isCanMove = false, isGuideOk = false;
	/// <summary>
	/// OffStunEffect zeroes stunDuration together with the global GameInformation.StunDuration.
	/// </summary>
	[HideInInspector]
	public float poisonDuration = 0f, stunDuration = 0f, freezeDuration = 0f;
	[HideInInspector]
	public bool isPoisonFragment = false, isStunFragment = false, isFreezeFragment = false;
	//정령에 따른 바뀐 값 설정
	[HideInInspector]
	public float[] tempPetSubtractAttackToEnemy;
	[HideInInspector]
	public float[] tempPetSubtractDefToEnemy;
	[HideInInspector]
	public float[] tempPetSubtractCritRateToEnemy;
	[HideInInspector]
	public float[] tempPetSubtractCritDamageToEnemy;
	[HideInInspector]
	public float[] tempPetSubtractMovementSpeedToEnemy;
	[HideInInspector]
	public float[] tempPetSubtractAttackSpeedToEnemy;
	[HideInInspector]
	public float[] tempPetSubtractAttackToEnemyDuration;
	[HideInInspector]
	public float[] tempPetSubtractDefToEnemyDuration;
	[HideInInspector]
	public float[] tempPetSubtractCritRateToEnemyDuration;
	[HideInInspector]
	public float[] tempPetSubtractCritDamageToEnemyDuration;
	[HideInInspector]
	public float[] tempPetSubtractMovementSpeedToEnemyDuration;
	[HideInInspector]
	public float[] tempPetSubtractAttackSpeedToEnemyDuration;
	[HideInInspector]
	public string LayerName;

	/// <summary>
	/// Source of damage-text spawning and of the per-attack and per-skill sound delays for bosses.
	/// </summary>
	public EnemyInfo m_pEnemyInfo = null;

	/// <summary>
	/// Damage holds a CapsuleCollider and a SphereCollider. Titan and Kutum switch between them per
	/// attack, and both are disabled again once the attack completes.
	/// </summary>
	public GameObject popocoRightControl, Damage;
	/// <summary>
	/// Animation component onto which the knockback clips from ForestGenerator are added by name
	/// and played.
	/// </summary>
	public Animation enemyBounceGround;

	/// <summary>
	/// Defaults to NORMAL. The boss checks in this file use ForestMonsterType, not this field.
	/// </summary>
	public EMonsterType m_eMonsterType = EMonsterType.NORMAL;

	public EnemyControlEventHandler m_pEnemyControlEventHandler = null;

	/// <summary>
	/// Delay in seconds waited by StageBossAttackSound.
	/// </summary>
	public float defaultSound = 3f;

	/// <summary>
	/// Adds the handler here so it exists before OnEnable runs. InitAwake runs once now,
	/// InitOnEnable on every enable, and Init once in Start.
	/// </summary>
	void Awake()
	{
		m_pEnemyControlEventHandler = gameObject.AddComponent< EnemyControlEventHandler >();
		m_pEnemyControlEventHandler.InitAwake( this );
	}

	void OnEnable()
	{
		m_pEnemyControlEventHandler.InitOnEnable();
	}

	void Start()
	{
		m_pEnemyControlEventHandler.Init( this );
	}

	void Update()
	{
		m_pEnemyControlEventHandler.Run();
	}

	void FixedUpdate()
	{
		m_pEnemyControlEventHandler.RunFixed();
	}

	void OnTriggerEnter( Collider col )
	{
		m_pEnemyControlEventHandler.RunOnTriggerEnter( col );
	}

	void OnTriggerExit( Collider col )
	{
		m_pEnemyControlEventHandler.RunOnTriggerExit( col );
	}

	/// <summary>
	/// Plain accessor for hitEffect with no extra logic.
	/// </summary>
	public SkeletonAnimation HitEffect
	{
		set
		{
			hitEffect = value;
		}
		get
		{
			return hitEffect;
		}
	}

	/// <summary>
	/// Marks the enemy as a boss when its exact name is in ForestBoss, otherwise as normal. It also
	/// caches the parent transform that King Flamberg's skill effects are positioned from.
	/// InitContainsBoss reads ForestMonsterType, so this must run first.
	/// </summary>
	void InitForestMonsterType()
	{
		//보스 몬스터를 판단
		if(ForestBoss.Contains(this.name))
		{
			ForestMonsterType = eMonsterType.Boss;
		}
		else
		{
			ForestMonsterType = eMonsterType.Normal;
		}
		parentTransform = transform.parent;
	}

	/// <summary>
	/// Normal monsters and skill-less bosses get every skill flag off, then the skill-count lists
	/// override that. For example, "Desto" ends with Skill1 and Skill2 on and Skill3 off, and
	/// "Titan" ends with all three off. Every name in ForestBoss falls into exactly one of the four
	/// boss lists.
	/// </summary>
	void InitContainsBoss()
	{
		if(ForestMonsterType == eMonsterType.Normal || NotSkillBoss.Contains(this.name))    // 스킬을 아예 안쓰는 몬스터들
		{
			UseSkill_One = false;
			UseSkill_Two = false;
			UseSkill_Three = false;
		}
		if(OneSkillBoss.Contains(this.name))
		{
			UseSkill_One = true;
			UseSkill_Two = false;
			UseSkill_Three = false;
		}
		else if(TwoSkillBoss.Contains(this.name))
		{
			UseSkill_One = true;
			UseSkill_Two = true;
			UseSkill_Three = false;
		}
		else if(ThreeSkillBoss.Contains(this.name))
		{
			UseSkill_One = true;
			UseSkill_Two = true;
			UseSkill_Three = true;
		}

		if(this.name.Equals("Titan")
			|| this.name.Equals("Kutum")
			)
		{
			// Titan and Kutum start with both damage colliders off. Their attack and skill
			// coroutines enable the one they need and CompleteAnim switches them off again.
			Damage.GetComponent<CapsuleCollider>().enabled = false;
			Damage.GetComponent<SphereCollider>().enabled = false;
			rangeDistance2 = 5;
		}
	}

	/// <summary>
	/// 델리게이트 형 변수 설정.
	/// </summary>
	void InitDelForestType()
	{
		// Builds four per-stage-type delegates. Only slot 3 does work: it caches the chaos-gate
		// player and castle. The array is passed to ForestGenerator.SelectForestTypeFunc with 0.
		ForestGenerator.DelForestTypeFunc[] arrDelForestType = new ForestGenerator.DelForestTypeFunc[4];
		arrDelForestType[0] = (int n) => { };
		arrDelForestType[1] = (int n) => { };
		arrDelForestType[2] = (int n) => { };
		arrDelForestType[3] = new ForestGenerator.DelForestTypeFunc(SetChaosGateCastle);
		GeneratorParent.forestGenerator.SelectForestTypeFunc(arrDelForestType, 0);
	}

	/// <summary>
	/// 델리게이트 형 변수 설정.
	/// </summary>
	void InitDelTargetType()
	{
		// Fills the slots SelectAttackTarget passes on. Slot 0 picks the Player-tagged object and
		// slot 3 picks randomly between the cached chaos-gate player and castle.
		m_arrDelTarget[0] = new ForestGenerator.DelForestTypeFunc(SelectTargetForest);
		m_arrDelTarget[1] = (int n) => { };
		m_arrDelTarget[2] = (int n) => { };
		m_arrDelTarget[3] = new ForestGenerator.DelForestTypeFunc(SelectTargetChaosGate);
	}

	/// <summary>
	/// Runs target selection only while no target is set, so an existing target is kept until
	/// something clears Player.
	/// </summary>
	void SelectAttackTarget()
	{
		//주변 플레이어와 펫중에서 거리가 가까운 대상 선택.
		if(Player == null)
		{
			GeneratorParent.forestGenerator.SelectForestTypeFunc(m_arrDelTarget, 0);
		}
	}

	/// <summary>
	/// Plays the looping Idle locally, and on the master client mirrors it to others. With
	/// AfterAttack set, CompleteAnim runs once the idle clip's duration has passed. That releases
	/// any reserved spot and returns to WalkToPlayer, with a 1 in 40 chance of fleeing instead.
	/// IdleAfterFlee is passed through but CompleteAnim does not read it.
	/// </summary>
	void EnemyIdleAnim(bool AfterAttack, bool IdleAfterFlee)
	{

		EnemyAnim(true, "Idle", 1f);

		if(PhotonNetwork.connected)
			if(PhotonNetwork.isMasterClient)
				transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{true, "Idle", 1f, transform.parent.GetComponent<PhotonView>().viewID});

		if(AfterAttack == true)
			StartCoroutine(CompleteAnim("Idle", IdleAfterFlee));
	}

	/// <summary>
	/// Loops Walking at the move timescale. The master client also sends it to other clients.
	/// </summary>
	void EnemyWalkAnim()
	{
		EnemyAnim(true, "Walking", enemyMoveSpeedTimescale);

		if(PhotonNetwork.connected)
			if(PhotonNetwork.isMasterClient)
				transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{true, "Walking", enemyMoveSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID});
	}

    //forest 정보에 따라 애니메이션이 다르게 진행됨, nViewID != -1이면 포톤 관련하여 사망처리 해줌
    void SelectForestType(int nViewID)
    {
        // Picks the death handling from the current stage's type. Forest stages pass nViewID on to
        // MonsterDying, chaos-gate stages call it without one, and "Boss" or "None" stages
        // schedule nothing here. The wait is the length of the skeleton's Dying clip.
        string strForest = ForestGenerator.GetForestType(GameInformation.StageAvailable);
        switch(strForest)
        {
            case "Forest":
                StartCoroutine(GeneratorParent.forestGenerator.MonsterDying(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Dying").duration, gameObject, true, nViewID));
            break;

            case "None":
            case "Boss":
            break;

            case "ChaosGate":
                StartCoroutine(GeneratorParent.forestGenerator.MonsterDying(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Dying").duration, gameObject));
            break;
        }
    }

	/// <summary>
	/// Runs one movement step toward destination and starts an attack or skill on arrival.
	/// Ranged-tag enemies hold a rolled offset from the target. Melee enemies claim one of three
	/// fixed spots at distance, distance + 0.2 or distance + 0.4 on their side of the target.
	/// Claimed positions go into the shared EnemyAttackDistanceList so other enemies pick a
	/// different spot.
	/// </summary>
	void MoveEnemy(GameObject destination, float distance, float additionalDistance = 0f, string anim = "")
	{
		enemy.gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;
        // rand 0 means normal attack and 1 means skill, rolled 50/50. The checks below force 0 for
        // normal monsters, skill-less bosses, popoco, and bosses whose every listed skill is
        // cooling down. A two- or three-skill boss with at least one skill ready can still roll 1,
        // and EnemySkillAnim then handles a skill that is not ready.
        int rand = Random.Range(0, 2);

		//보스 몬스터는 평타만 사용.
		if(NotSkillBoss.Contains(this.name) || ForestMonsterType == eMonsterType.Normal)
			rand = 0;
		
		if(OneSkillBoss.Contains(this.name) && !UseSkill_One)
			rand = 0;
		else if(TwoSkillBoss.Contains(this.name) && !UseSkill_One && !UseSkill_Two)
			rand = 0;
		else if(ThreeSkillBoss.Contains(this.name) && !UseSkill_One && !UseSkill_Two && !UseSkill_Three)
			rand = 0;

		if(ForestMonsterType == eMonsterType.Normal)
			rand = 0;

		if(this.name.Equals("popoco"))    // 포포코는 노멀공격만 하도록
			rand = 0;

        // A negative difference means the enemy stands left of the target, so every spot in this
        // branch is at target x minus an offset.
        if(transform.parent.position.x - destination.transform.position.x < 0f)		//Check if the monster is left to the player.
        {
			//사정거리가 따로 있는 몬스터일 경우
			if(tag.Substring(5).Equals("MinRange")
				|| tag.Substring(5).Equals("MaxRange")
				)
			{
				// The branch is taken for tags whose text after the first five characters is
				// "MinRange" or "MaxRange", such as "EnemyMaxRange".
				if(isRandomDistanceDone == false)
				{
					// Rolls an offset in [distance - additionalDistance, distance + 1] and rounds
					// it to one decimal. For example, distance 5 and additionalDistance 1 give a
					// range of 4 to 6; a roll of 5.37 becomes RoundToInt(53.7) / 10 = 5.4.
					distanceToPlayer = Mathf.RoundToInt(Random.Range(distance - additionalDistance, distance + 1f) * 10) / 10f;

					// An offset another enemy already holds is rejected. The enemy idles and rolls
					// again on the next call, because isRandomDistanceDone stays false.
					if(!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
					{
						isRandomDistanceDone = true;
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(distanceToPlayer);
					}
					else
					{
						if(enemy.AnimationName != "Idle")
							EnemyIdleAnim(false, false);
					}
				}
				else
				{
					// A zero offset is treated as "nothing reserved", so the enemy does not move
					// in that case.
					if(distanceToPlayer != 0f)
					{
						// MoveTowards moves at most enemyMoveSpeed per call toward the stand point
						// target x - offset, keeping the enemy's height and depth.
						FaceToDestination(transform.parent.position.x, destination.transform.position.x - distanceToPlayer);
						transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(destination.transform.position.x - distanceToPlayer, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);
						// The enemy is between the stand point and the target, so it is stepping
						// left away from the target. tempPosition keeps the largest gap seen so
						// far. The attack starts on the first step where the gap stops growing,
						// for example because the target is following it.
						if(transform.parent.position.x > destination.transform.position.x - distanceToPlayer)
						{
							if(destination.transform.position.x - transform.parent.position.x > tempPosition)
							{
								tempPosition = destination.transform.position.x - transform.parent.position.x;
							}
							else
							{
								if(rand == 0)
								{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
								else if(rand == 1)
								{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
							}
						}
						else
						{
							// The enemy is at or left of the stand point. It attacks once its x
							// matches the stand point to two decimals; it may be approaching from
							// the left, since MoveTowards is applied before this test.
							if(Mathf.Round(transform.parent.position.x * 100f) / 100f == Mathf.Round((destination.transform.position.x - distanceToPlayer) * 100f) / 100f)
							{
								if(rand == 0)
								{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
								else if(rand == 1)
								{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
							}
						}
					}
				}
			}
			else
			{
				// All three melee spots are taken: target x - distance, - 0.2 and - 0.4. For a
				// target at 10 with distance 2 these are 8.0, 7.8 and 7.6. The enemy flees left
				// instead of queuing.
				if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance))	//4 spot check
				{
					if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.2f))
					{
						if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.4f))
						{
							// The flee is started only when Walking is not already playing.
							if(enemy.AnimationName != "Walking")
								EnemyFleeAnim(0);	//flee to left
							enemyBehaviourEvent = EnemyBehaviourEvent.Flee;
							return;
						}
					}
				}

				// Takes the nearest free spot first. The enemy reserves the spot once its rounded
				// x reaches or passes it from the left. The spot's absolute x is stored in
				// distanceToPlayer so CompleteAnim can release that exact entry later.
				if(!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance))		// first spot
				{
					transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(destination.transform.position.x - distance, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);						
					// Positions are rounded to two decimals before comparing, so small float drift
					// does not stop an arrival.
					if(Mathf.Round(transform.parent.position.x * 100f) / 100f >= Mathf.Round((destination.transform.position.x - distance) * 100f) / 100f)
					{
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance);
						distanceToPlayer = destination.transform.position.x - distance;
						if(rand == 0)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
						else if(rand == 1)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
					}
					else
						FaceToDestination(transform.parent.position.x, destination.transform.position.x - distance);
				}
				else if(!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.2f))		// second spot
				{
					// Same approach for the second spot, 0.2 farther from the target, used when
					// the first is taken.
					transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(destination.transform.position.x - distance - 0.2f, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);						
					if(Mathf.Round(transform.parent.position.x * 100f) / 100f >= Mathf.Round((destination.transform.position.x - distance - 0.2f) * 100f) / 100f)
					{
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance - 0.2f);
						distanceToPlayer = destination.transform.position.x - distance - 0.2f;
						if(rand == 0)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
						else if(rand == 1)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
					}
					else
						FaceToDestination(transform.parent.position.x, destination.transform.position.x - distance - 0.2f);
				}
				else if(!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x - distance - 0.4f))	//third spot
				{
					// Same approach for the third spot, 0.4 farther from the target.
					transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(destination.transform.position.x - distance - 0.4f, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);						
					if(Mathf.Round(transform.parent.position.x * 100f) / 100f >= Mathf.Round((destination.transform.position.x - distance - 0.4f) * 100f) / 100f)
					{
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x - distance - 0.4f);
						distanceToPlayer = destination.transform.position.x - distance - 0.4f;
						if(rand == 0)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
						else if(rand == 1)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
					}
					else
						FaceToDestination(transform.parent.position.x, destination.transform.position.x - distance - 0.4f);
				}
			}
        }
        else	//if the monster is right to the player
        {
			//사정거리가 따로 있는 몬스터일 경우
			if(tag.Substring(5).Equals("MinRange")
				|| tag.Substring(5).Equals("MaxRange")
				)
			{
				// Mirror of the left-side ranged logic with the stand point at target x + offset.
				if(isRandomDistanceDone == false)
				{
					distanceToPlayer = Mathf.RoundToInt(Random.Range(distance - additionalDistance, distance + 1f) * 10) / 10f;

					if(!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
					{
						isRandomDistanceDone = true;
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(distanceToPlayer);
					}
					else
					{
						if(enemy.AnimationName != "Idle")
							EnemyIdleAnim(false, false);				
					}
				}
				else
				{
					if(distanceToPlayer != 0f)
					{
						FaceToDestination(transform.parent.position.x, destination.transform.position.x + distanceToPlayer);
						transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(destination.transform.position.x + distanceToPlayer, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);
						// The stand point is right of the enemy, so the enemy is between it and
						// the target and is stepping right. It attacks once the gap to the target
						// stops growing, using the same tempPosition rule as the left side.
						if(destination.transform.position.x + distanceToPlayer > transform.parent.position.x)
						{
							if(transform.parent.position.x - destination.transform.position.x > tempPosition)
							{
								tempPosition = transform.parent.position.x - destination.transform.position.x;
							}
							else
							{
								if(rand == 0)
								{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
								else if(rand == 1)
								{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
							}
						}
						else
						{
							// The enemy is at or right of the stand point and attacks when x
							// matches it to two decimals.
							if(Mathf.Round(transform.parent.position.x * 100f) / 100f == Mathf.Round((destination.transform.position.x + distanceToPlayer) * 100f) / 100f)
							{
								if(rand == 0)
								{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
								else if(rand == 1)
								{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
							}
						}
					}
				}
			}
			else
			{
				// Right-side spots are target x + distance, + 0.2 and + 0.4. When all three are
				// taken the enemy flees to the right.
				if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance))	//4 spot check
				{
					if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.2f))
					{
						if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.4f))
						{
							if(enemy.AnimationName != "Walking")
								EnemyFleeAnim(1);	//flee to right
							enemyBehaviourEvent = EnemyBehaviourEvent.Flee;
							return;
						}
					}
				}

				if(!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance))		// first spot
				{
					transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(destination.transform.position.x + distance, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);						
					// The arrival test uses <= because the enemy comes in from the right.
					if(Mathf.Round(transform.parent.position.x * 100f) / 100f <= Mathf.Round((destination.transform.position.x + distance) * 100f) / 100f)
					{
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance);
						distanceToPlayer = destination.transform.position.x + distance;
						if(rand == 0)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
						else if(rand == 1)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
					}
					else
						FaceToDestination(transform.parent.position.x, destination.transform.position.x + distance);
				}
				else if(!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.2f))		// second spot
				{
					transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(destination.transform.position.x + distance + 0.2f, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);						
					// Second right-side spot, 0.2 farther out, with the same reserve-then-attack
					// sequence.
					if(Mathf.Round(transform.parent.position.x * 100f) / 100f <= Mathf.Round((destination.transform.position.x + distance + 0.2f) * 100f) / 100f)
					{
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance + 0.2f);
						distanceToPlayer = destination.transform.position.x + distance + 0.2f;
						if(rand == 0)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
						else if(rand == 1)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
					}
					else
						FaceToDestination(transform.parent.position.x, destination.transform.position.x + distance + 0.2f);
				}
				else if(!GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(destination.transform.position.x + distance + 0.4f))	//third spot
				{
					transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(destination.transform.position.x + distance + 0.4f, transform.parent.position.y, transform.parent.position.z), enemyMoveSpeed);						
					// Third right-side spot, 0.4 farther out.
					if(Mathf.Round(transform.parent.position.x * 100f) / 100f <= Mathf.Round((destination.transform.position.x + distance + 0.4f) * 100f) / 100f)
					{
						GeneratorParent.forestGenerator.EnemyAttackDistanceList.Add(destination.transform.position.x + distance + 0.4f);
						distanceToPlayer = destination.transform.position.x + distance + 0.4f;
						if(rand == 0)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Attack; StartCoroutine(EnemyAttackAnim(destination)); }
						else if(rand == 1)
						{	enemyBehaviourEvent = EnemyBehaviourEvent.Skill; StartCoroutine(EnemySkillAnim(destination)); }
					}
					else
						FaceToDestination(transform.parent.position.x, destination.transform.position.x + distance + 0.4f);
				}
			}
        }
	}

	/// <summary>
	/// Sets facing by flipping the skeleton. With a positive parent X scale, FlipX is true when the
	/// target is to the right. A negative parent scale already mirrors the sprite, so the flip is
	/// inverted. It compares this object's x with the destination's own x, not with their parents.
	/// </summary>
	void FacePlayer(GameObject destination)
	{
		if(transform.parent.localScale.x > 0f)
		{
			if(transform.position.x - destination.transform.position.x < 0f)
				enemy.skeleton.FlipX = true;
			else
				enemy.skeleton.FlipX = false;
		}
		else
		{
			if(transform.position.x - destination.transform.position.x < 0f)
				enemy.skeleton.FlipX = false;
			else
				enemy.skeleton.FlipX = true;
		}
	}

	/// <summary>
	/// Same facing rule as FacePlayer, but for two raw x values, such as the enemy and a spot it is
	/// walking to.
	/// </summary>
	void FaceToDestination(float monsterPos, float destinationPos)
	{
		if(transform.parent.localScale.x > 0f)
		{
			if(monsterPos < destinationPos)
				enemy.skeleton.FlipX = true;
			else
				enemy.skeleton.FlipX = false;
		}
		else
		{
			if(monsterPos < destinationPos)
				enemy.skeleton.FlipX = false;
			else
				enemy.skeleton.FlipX = true;
		}
	}

	/// <summary>
	/// Starts walking and sets a flee target 2 to 6 units away. The first roll picks one of four
	/// overlapping integer ranges. For example, roll 1 uses Random.Range(4, 6), which gives 4 or 5.
	/// rand2 is -1 for a random side, 0 for left and 1 for right. From parent x 3, fleeing left by
	/// 4 gives tempPos -1.
	/// </summary>
	void EnemyFleeAnim(int rand2 = -1)
	{
		EnemyAnim(true, "Walking", enemyMoveSpeedTimescale);
		if(PhotonNetwork.connected)
			if(PhotonNetwork.isMasterClient)
				transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{true, "Walking", enemyMoveSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID});

		int rand = Random.Range(0, 4);
		if(rand == 0)
			rand = Random.Range(5, 7);
		else if(rand == 1)
			rand = Random.Range(4, 6);
		else if(rand == 2)
			rand = Random.Range(3, 5);
		else if(rand == 3)
			rand = Random.Range(2, 4);

		if(rand2 == -1)	//-1 to left or right randomly
			rand2 = Random.Range(0, 2);

		if(rand2 == 0)			// to left
			rangeToFlee = rand * -1;
		else if(rand2 == 1)		// to right
			rangeToFlee = rand;

		tempPos = transform.parent.position.x + rangeToFlee;
	}

    /// <summary>
    /// Returns the nearest living target among pets and players. It compares squared distances,
    /// which keeps the order without a square root. It skips a FireSerpent pet while it plays its
    /// Skill animation. Players with hp &lt;= 0 are skipped online; offline the single Player is
    /// found lazily. The result is the winner's parent, or the object itself if it is tagged
    /// Castle. It returns null when nothing is found or the winner's parent is inactive.
    /// </summary>
    GameObject FindClosestCharacter()	//Find closest object that has a tag of Pet and Player
    {
        GameObject[] petPlayer = null, arrTarget = null;
        petPlayer = GameObject.FindGameObjectsWithTag("PetObject");
		if(PhotonNetwork.connected)
			arrTarget = GameObject.FindGameObjectsWithTag("Player");
		
        GameObject closest = null;            
        float distance = Mathf.Infinity;            
        Vector3 position = transform.parent.position;
        foreach (GameObject petPlayer1 in petPlayer)
        {
			if(petPlayer1.transform.parent.GetComponent<Pet_ControlEvent>().OriginalName.Equals("FireSerpent") && petPlayer1.transform.parent.GetComponent<SkeletonAnimation>().AnimationName.Equals("Skill"))
				continue;
			
            // Pets and players are measured from their parents, which carry the world position of
            // the character.
            Vector3 diff = (petPlayer1.transform.parent.position - position);
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = petPlayer1;
                distance = curDistance;
            }
        }
		if(PhotonNetwork.connected)
			foreach(GameObject target in arrTarget)
			{
				if(target.GetComponent<PlayerController>().playerHp <= 0f)
					continue;
				
				Vector3 diff = (target.transform.parent.position - position);
				float curDistance = diff.sqrMagnitude;
				
				if (curDistance < distance)
				{
					closest = target;
					distance = curDistance;
				}
			}
		else
		{
			if(Player == null)
				Player = GameObject.FindWithTag("Player");
			
			Vector3 diff = (Player.transform.parent.position - position);
			float curDistance = diff.sqrMagnitude;
			if (curDistance < distance)
			{
				closest = Player;
				distance = curDistance;
			}
		}
        // Returns null when the chosen object's parent is inactive, so a hidden character is never
        // treated as a target.
        if (closest != null && closest.transform.parent.gameObject.activeInHierarchy == true)		//If no one has an active hierarchy, send a null
		{
			if(closest.tag.Equals("Castle"))
				return closest.transform.gameObject;

			return closest.transform.parent.gameObject;
		}
        else
            return null;
    }

	/// <summary>
	/// Returns true as soon as one Player-tagged object has hp above zero, and false when none do
	/// or none exist.
	/// </summary>
	bool SomePlayerAlive()
	{
		GameObject[] arrPlayer = null;
		arrPlayer = GameObject.FindGameObjectsWithTag("Player");

		foreach(GameObject player in arrPlayer)
		{
				if(player.GetComponent<PlayerController>().playerHp > 0f)
					return true;
		}

		return false;
	}
	
	/// <summary>
	/// Spawns the damage number locally and, whenever connected, on other clients too; unlike the
	/// animation RPCs, this is not limited to the master. Style priority is skill, then critical,
	/// then pet critical, then plain pet damage, so a skill crit shows as SkillDamage.
	/// </summary>
	void MonsterTextDelay(int totDamage, bool skill = false, bool bCritical = false, bool bPetCritical = false)
	{
		if(skill)
		{
			//the text that shows the amount of damage an enemy has received from getting hit by a player
			m_pEnemyInfo.InstantiateDamageText(totDamage, "SkillDamage");

			if(PhotonNetwork.connected)
				transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[]{totDamage, "SkillDamage", transform.parent.GetComponent<PhotonView>().viewID});

		}
		else if(bCritical)
		{
			//the text that shows the amount of damage an enemy has received from getting hit by a player
			m_pEnemyInfo.InstantiateDamageText(totDamage, "CritDamage");

			if(PhotonNetwork.connected)
				transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[]{totDamage, "CritDamage", transform.parent.GetComponent<PhotonView>().viewID});
		}
		else if(bPetCritical)
		{
			//the text that shows the amount of damage an enemy has received from getting hit by a player
			m_pEnemyInfo.InstantiateDamageText(totDamage, "PetCritDamage");

			if(PhotonNetwork.connected)
				transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[]{totDamage, "PetCritDamage", transform.parent.GetComponent<PhotonView>().viewID});
		}
		else
		{
			//the text that shows the amount of damage an enemy has received from getting hit by a player
			m_pEnemyInfo.InstantiateDamageText(totDamage, "PetDamage");

			if(PhotonNetwork.connected)
				transform.parent.GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, new object[]{totDamage, "PetDamage", transform.parent.GetComponent<PhotonView>().viewID});
		}
	}

	/// <summary>
	/// Waits out the Summonning clip, then marks the entrance done. It sets Idle directly on the
	/// skeleton, so loop and timescale keep their current values.
	/// </summary>
	IEnumerator HoundSummonning()
	{
		yield return new WaitForSeconds(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Summonning").duration);
		isEntranceAnimDone = true;
		enemy.AnimationName = "Idle";
	}

	/// <summary>
	/// Idles for 0.5 s, faces the target, then plays the chosen boss skill with its sound. The
	/// skill index comes from the boss's skill-count list. If the chosen skill's flag is off, no
	/// skill plays, the state goes back to WalkToPlayer and no cooldown starts.
	/// </summary>
	IEnumerator EnemySkillAnim(GameObject destination)
	{
		int rand = 0;
		string animName = string.Empty;
		EnemyAnim(true, "Idle", 1f);

		if(OneSkillBoss.Contains(this.name))
		{	rand = 0; }
		if(TwoSkillBoss.Contains(this.name))
		{	rand = UnityEngine.Random.Range(0, 2); }
		if(ThreeSkillBoss.Contains(this.name))
		{	rand = UnityEngine.Random.Range(0, 3); }

		if(PhotonNetwork.connected)
			if(PhotonNetwork.isMasterClient)
				transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{true, "Idle", 1f, transform.parent.GetComponent<PhotonView>().viewID});

		yield return new WaitForSeconds(0.5f);
		// Facing is set after the pause, so a target that moved during the idle is still faced.
		FacePlayer(destination);

		if(rand == 0 && UseSkill_One)
		{
			animName = "Skill1";
			EnemyAnim(false, animName, 1f);

            // Kutum's Skill1 damages through the sphere collider only. CompleteAnim switches both
            // colliders off afterwards.
            if (name.Equals("Kutum"))
            {
                Damage.GetComponent<CapsuleCollider>().enabled = false;
                Damage.GetComponent<SphereCollider>().enabled = true;
            }

			if(PhotonNetwork.connected)
				if(PhotonNetwork.isMasterClient)
					transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{false, animName, enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID});

			// Boss skill sounds are looked up as "StageBoss" + OriginalName + "Skill1" and played
			// after the per-boss delay stored in EnemyInfo.
			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Skill1", false, m_pEnemyInfo.Sound_Skill1Delay);
		}
		else if(rand == 1 && UseSkill_Two)
		{
			animName = "Skill2";
			EnemyAnim(false, animName, 1f);
			if(PhotonNetwork.connected)
				if(PhotonNetwork.isMasterClient)
					transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{false, animName, enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID});

			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Skill2", false, m_pEnemyInfo.Sound_Skill2Delay);
		}
		else if(rand == 2 && UseSkill_Three)
		{
			animName = "Skill3";
			EnemyAnim(false, animName, 1f);
			if(PhotonNetwork.connected)
				if(PhotonNetwork.isMasterClient)
					transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{false, animName, enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID});

			MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Skill3", false, m_pEnemyInfo.Sound_Skill3Delay);
		}
		
		if(string.IsNullOrEmpty(animName))
		{	enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;	yield break;	}

		// The 20 s cooldown and the completion wait run side by side. The cooldown keeps counting
		// after the skill finishes.
		StartCoroutine(SkillCooldownStart(rand));
		StartCoroutine(CompleteAnim(animName, false, 1f, rand));
	}

	/// <summary>
	/// Only waits defaultSound seconds and does nothing after.
	/// </summary>
	IEnumerator StageBossAttackSound()
	{
		yield return new WaitForSeconds(defaultSound);
	}

	/// <summary>
	/// Idles for 0.5 s, faces the target, then plays Attack1, Attack2 or, for Titan, Attack3. For
	/// ranged-tag enemies it also starts SetAttack so bullets leave on the animation's frame
	/// timings. AttackSolo enemies always get index 0.
	/// </summary>
	IEnumerator EnemyAttackAnim(GameObject destination)
	{
		// Sorting order 0 is reset here as in MoveEnemy.
		enemy.gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;
		int rand = 0;
		EnemyAnim(true, "Idle", 1f);

		if(PhotonNetwork.connected)
			if(PhotonNetwork.isMasterClient)
				transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{true, "Idle", 1f, transform.parent.GetComponent<PhotonView>().viewID});

		yield return new WaitForSeconds(0.5f);
		FacePlayer(destination);

		string animName = string.Empty;
		if(this.name.Equals("Titan"))
		{
			// A Titan retagged "EnemyMaxRange" by TitanRange always uses Attack3; otherwise it
			// rolls Attack1 or Attack2. Clearing IsTagSwitch lets TitanRange retag it before the
			// next attack.
			if(this.gameObject.tag == "EnemyMaxRange")
				rand = 2;
			else
				rand = Random.Range(0, 2);
			IsTagSwitch = false;
		}
		else
		{
			rand = Random.Range(0, 2);
		}
		
		if(AttackSolo.Contains(this.name))
			rand = 0;

		// Only ranged-tag enemies spawn bullets from here. Melee enemies rely on their own damage
		// colliders, and popoco gets its bullet from CompleteAnim.
		if(this.tag.Substring(5).Equals("MinRange")
			|| this.tag.Substring(5).Equals("MaxRange")
			)
		{
			//모션 타이밍에 따른 코루틴 넣기
			if(rand == 0)
			{
				StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1));
			}
			else if(rand == 1)
			{
				if(AttackSolo.Contains(this.name))
				{
					rand = 0;
					StartCoroutine(SetAttack("Attack1", totalNumberAttack1, frameForAttack1));
				}
				else
				{
					StartCoroutine(SetAttack("Attack2", totalNumberAttack2, frameForAttack2));
				}
			}
		}
		
		if(rand == 0)
		{
			// The attack plays at enemyAttackSpeedTimescale, and CompleteAnim divides the clip
			// length by the same value. For example, a 1.2 s clip at 1.5 completes after 0.8 s.
			EnemyAnim(false, "Attack1", enemyAttackSpeedTimescale);
			// Titan's Attack1 and Attack2 hit through the sphere collider and its Attack3 through
			// the capsule. Kutum's Attack1 hits through the capsule.
			if(this.name.Equals("Titan"))
			{
				Damage.GetComponent<CapsuleCollider>().enabled = false;
				Damage.GetComponent<SphereCollider>().enabled = true;
			}
            else if (name.Equals("Kutum"))
            {
                Damage.GetComponent<CapsuleCollider>().enabled = true;
                Damage.GetComponent<SphereCollider>().enabled = false;
            }
			
			if(PhotonNetwork.connected)
				if(PhotonNetwork.isMasterClient)
					transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{false, "Attack1", enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID});

			StartCoroutine(CompleteAnim("Attack1", false, enemyAttackSpeedTimescale));
			// Normal monsters play OriginalName + "Attack1" with no delay. Bosses use the
			// "StageBoss" sound key with the per-boss delay from EnemyInfo.
			if(ForestMonsterType != eMonsterType.Boss)
				MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(OriginalName + "Attack1");
			else
				MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Attack1", false, m_pEnemyInfo.Sound_Attack1Delay);
		}
		else if(rand == 1)
		{
			EnemyAnim(false, "Attack2", enemyAttackSpeedTimescale);
			if(this.name.Equals("Titan"))
			{
				Damage.GetComponent<CapsuleCollider>().enabled = false;
				Damage.GetComponent<SphereCollider>().enabled = true;
			}
			
			if(PhotonNetwork.connected)
				if(PhotonNetwork.isMasterClient)
					transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{false, "Attack2", enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID});

			StartCoroutine(CompleteAnim("Attack2", false, enemyAttackSpeedTimescale));
			if(ForestMonsterType != eMonsterType.Boss)
				MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(OriginalName + "Attack2");
			else
				MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Attack2", false, m_pEnemyInfo.Sound_Attack2Delay);
		}
		else if(rand == 2)
		{
			//Titan Attack3
			if(this.name.Equals("Titan"))
			{
				EnemyAnim(false, "Attack3", enemyAttackSpeedTimescale);
				Damage.GetComponent<CapsuleCollider>().enabled = true;
				Damage.GetComponent<SphereCollider>().enabled = false;
				
				if(PhotonNetwork.connected)
					if(PhotonNetwork.isMasterClient)
						transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{false, "Attack3", enemyAttackSpeedTimescale, transform.parent.GetComponent<PhotonView>().viewID});

				// Attack3 completes with the default divisor of 1, so its wait is the clip's full
				// length.
				StartCoroutine(CompleteAnim("Attack3"));
				MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBoss" + OriginalName + "Attack3", false, m_pEnemyInfo.Sound_Attack3Delay);
			}
		}
	}

	/// <summary>
	/// Fires totNumAttack bullets, waiting frameAtk[i] before each one. When connected, the same
	/// bullet is sent to other clients. It stops without firing more once controllerScreen.IsDying
	/// is true.
	/// </summary>
	IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk)
	{
		for(var i = 0; i < totNumAttack; i++)
		{
			if(controllerScreen.IsDying == false)
			{
				yield return new WaitForSeconds(frameAtk[i]);
				InstantiateBullet(attackAnim);
				if(PhotonNetwork.connected)
					transform.parent.GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, new object[]{attackAnim, 0, transform.parent.GetComponent<PhotonView>().viewID});
			}
			else
				break;
		}
	}

	/// <summary>
	/// Locks the skill with the given index (0, 1 or 2) for 20 seconds. Time.deltaTime is
	/// subtracted after each end of frame, so the countdown follows scaled game time and slows
	/// during slow motion. Any other index does nothing.
	/// </summary>
	IEnumerator SkillCooldownStart(int rand)
	{
		if(rand == 0)
		{
			UseSkill_One = false;
			tempSkillCooldown_one = 20f;
			while(tempSkillCooldown_one > 0f)
			{
				yield return new WaitForEndOfFrame();
				tempSkillCooldown_one -= Time.deltaTime;
			}
			tempSkillCooldown_one = 0f;
			UseSkill_One = true;
		}
		else if(rand == 1)
		{
			UseSkill_Two = false;
			tempSkillCooldown_two = 20f;
			while(tempSkillCooldown_two > 0f)
			{
				yield return new WaitForEndOfFrame();
				tempSkillCooldown_two -= Time.deltaTime;
			}
			tempSkillCooldown_two = 0f;
			UseSkill_Two = true;
		}
		else if(rand == 2)
		{
			UseSkill_Three = false;
			tempSkillCooldown_three = 20f;
			while(tempSkillCooldown_three > 0f)
			{
				yield return new WaitForEndOfFrame();
				tempSkillCooldown_three -= Time.deltaTime;
			}
			tempSkillCooldown_three = 0f;
			UseSkill_Three = true;
		}
	}

	/// <summary>
	/// Waits until the clip's duration divided by divisor has passed. Frames where the enemy's
	/// timeScale is 0 are not counted, so a frozen enemy pauses the wait. For example, a 2 s clip
	/// with divisor 2 ends after 1 s of unfrozen time. The duration is read from this object's own
	/// SkeletonAnimation.
	/// </summary>
	IEnumerator CompleteAnimTimeScale(string DoneAnim, float divisor)
	{
		float time = 0f;
		// Kutum's Skill1 timer starts from zero each time, so EnemyDamage.timer shows the elapsed
		// time of this cast only.
		if (DoneAnim.Equals("Skill1") && ((SkeletonAnimation)enemy).name.Contains("Kutum")) KutanSkilltime = 0;
		while(GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor >= time)
		{
			if(enemy.timeScale != 0f)
			{
				time += Time.deltaTime;
				if (DoneAnim.Equals("Skill1") && ((SkeletonAnimation) enemy).name.Contains("Kutum"))
				{
					KutanSkilltime += Time.deltaTime;
					EnemyDamage.timer = KutanSkilltime;
				}
			}

			yield return null;
		}

		if (DoneAnim.Equals("Skill1") && ((SkeletonAnimation) enemy).name.Contains("Kutum"))
		{
			// The shared timer is reset to 0 once Kutum's Skill1 is over.
			EnemyDamage.timer= 0;
		}
	}

	/// <summary>
	/// Waits for an animation to finish, then decides what the enemy does next. Attacks, skills and
	/// idles release the reserved spot and return to WalkToPlayer, with a 1 in 40 chance of
	/// fleeing. Hits release the spot and return to WalkToPlayer. How long it waits depends on the
	/// monster: popoco waits a fixed time, King Flamberg's skills wait on their effects, and
	/// everything else waits on the scaled clip length.
	/// </summary>
	IEnumerator CompleteAnim(string DoneAnim, bool idleAfterFlee = false, float divisor = 1f, int skillRand = -1, string skillName = "")
	{
		// Hell hound's Skill2 spawns an extra "hound" prefab at the enemy, then waits the clip
		// length. The generic wait below still runs afterwards for this monster.
		if(DoneAnim.Contains("Skill2") && enemy.name.Equals("Hell hound"))
		{
			GameObject ninthFire = null;
			ninthFire = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, "hound"), gameObject.transform.position, Quaternion.identity);
			yield return new WaitForSeconds(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor);
		}
		// popoco waits a fixed 1.3 s instead of the clip length. On Attack1 it fires its bullet
		// itself at that moment.
		if(this.name.Equals("popoco"))
		{
			yield return new WaitForSeconds(1.3f);
			if(DoneAnim.Equals("Attack1"))
			{
				InstantiateBullet(DoneAnim);
			}
		}
		else if(this.name.Equals("King Flamberg"))
		{
			// King Flamberg's skills finish when their sprite-sheet effects finish. Its normal
			// attacks use the timed wait.
			if(DoneAnim.Contains("Skill"))
				yield return StartCoroutine(InstantiateSkillSpriteSheet(DoneAnim));
			else
				yield return StartCoroutine(CompleteAnimTimeScale(DoneAnim, divisor));
		}
		else
		{
			yield return StartCoroutine(CompleteAnimTimeScale(DoneAnim, divisor));

			if(this.name.Equals("Titan") || this.name.Equals("Kutum"))
			{
				// After any completed animation, Titan's and Kutum's damage colliders are disabled
				// so a finished attack cannot keep dealing damage.
				Damage.GetComponent<CapsuleCollider>().enabled = false;
				Damage.GetComponent<SphereCollider>().enabled = false;
			}
		}

		// Branches on the first three letters of the animation name, so "Attack1" to "Attack3" and
		// "Skill1" to "Skill3" share this path.
		if(DoneAnim.Substring(0, 3).Equals("Att") || DoneAnim.Substring(0, 3).Equals("Ski"))
		{
			tempPosition = 0f;
			// Releases the spot this enemy reserved so another enemy can take it, and lets a
			// ranged enemy roll a new offset.
			if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
			{
				GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
				distanceToPlayer = 0f;
					isRandomDistanceDone = false;
			}

			enemy.timeScale = 1f;
			// Random.Range(0, 40) gives 0 to 39, so fleeing happens only on 25, a 1 in 40 chance.
			int rand = Random.Range(0, 40);

			if(rand != 25)
				enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
			else
			{
				EnemyFleeAnim();
				enemyBehaviourEvent = EnemyBehaviourEvent.Flee;
			}
		}
		else if(DoneAnim.Substring(0, 3).Equals("Idl") || DoneAnim.Substring(0, 3).Equals("Hit"))
		{
			// Idle and hit endings also switch Titan's colliders off and release the reserved
			// spot.
			if(this.name.Equals("Titan"))
			{
				Damage.GetComponent<CapsuleCollider>().enabled = false;
				Damage.GetComponent<SphereCollider>().enabled = false;
			}
			tempPosition = 0f;
			if(GeneratorParent.forestGenerator.EnemyAttackDistanceList.Contains(distanceToPlayer))
			{
				GeneratorParent.forestGenerator.EnemyAttackDistanceList.Remove(distanceToPlayer);
				distanceToPlayer = 0f;
				isRandomDistanceDone = false;
			}

			if(DoneAnim.Substring(0, 3).Equals("Hit"))
			{
				enemy.timeScale = 1f;
				if(DoneAnim.Equals("Hit1") || DoneAnim.Equals("Hit2"))
				{
					// Hit1 and Hit2 add a second wait of clip length / divisor plus 0.35 s on top
					// of the wait already done. With a 0.6 s Hit1 and divisor 2 that is 0.3 + 0.3
					// + 0.35 = 0.95 s before walking again. Hit3 returns right after the first
					// wait.
					yield return new WaitForSeconds(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor);
					yield return new WaitForSeconds(0.35f);
				}
				enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
			}
			else
			{
				enemy.timeScale = 1f;
				int rand = Random.Range(0, 40);

				if(rand != 25)
					enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
				else
				{
					EnemyFleeAnim();
					enemyBehaviourEvent = EnemyBehaviourEvent.Flee;
				}
			}
		}
	}

	/// <summary>
	/// Waits until the release point of King Flamberg's skill (SkillWaitTime + 0.1 s), then spawns
	/// its effect. For example, a 3 s Skill1 waits 1.6 s. It acts only when the skeleton's name
	/// contains "Flam", and it reuses pooled effects by name when they exist.
	/// </summary>
	IEnumerator InstantiateSkillSpriteSheet(string aniName)
	{
		yield return new WaitForSeconds(SkillWaitTime(aniName) + 0.1f);

		if(((SkeletonAnimation)enemy).name.Contains("Flam"))
		{
			if(aniName.Equals("Skill1"))
			{
				GameObject ninthFire = null;
				if(f_anim != null)
				{
					// Three fires are placed 7, 14 and 21 units ahead of the parent in the facing
					// direction, 6.5 units up, 0.3 s apart. From parent x 10 facing right they
					// land at 17, 24 and 31.
					for(int i = 1; i < 4; i++)
					{
						f_anim = SpriteAnimationPool.Find("9th fire" + i);
						float skillfloat = enemy.skeleton.FlipX ? 7.0f : -7.0f;
						f_anim.gameObject.transform.position = new Vector3(parentTransform.transform.position.x + skillfloat * i, parentTransform.transform.position.y + 6.5f, parentTransform.transform.position.z);
						f_anim.StartAnim(skillfloat, 0f);
						yield return new WaitForSeconds(0.3f);
					}
				}
				else
				{
					for(int i = 1; i < 4; i++)
					{
						float skillfloat = enemy.skeleton.FlipX ? 7.0f : -7.0f;
						// The first time, each fire is instantiated as a stationary enemy bullet
						// and pooled as "9th fire1" to "9th fire3". The branch above reuses them.
						ninthFire = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, "9th fire"), new Vector3(parentTransform.transform.position.x + skillfloat * i, parentTransform.transform.position.y + 6.5f , parentTransform.transform.position.z), Quaternion.identity);
						f_anim = ninthFire.GetComponent<SpriteSheetAnimation>();
						EnemyBullet enemyBullet = ninthFire.GetComponent<EnemyBullet>();
						enemyBullet.enemy = gameObject;
						enemyBullet.attackName = "Skill1";
						enemyBullet.isFromPet = false;
						enemyBullet.hasSkill1 = true;
						enemyBullet.canMove = false;
						enemyBullet.CheckDirectAttack();
						f_anim.Init();
						f_anim.StartAnim(skillfloat, 0f);
						SpriteAnimationPool.Add("9th fire" + i, f_anim);
						yield return new WaitForSeconds(0.3f);
					}
				}
			}
			else if(aniName.Equals("Skill2"))
			{
				GameObject slash = null;
				// The slash always gets a travel range of 20, so the bullet runs 24 units from the
				// enemy toward its facing side.
				rangeDistance1 = 20f;
				SpriteSheetAnimation anim = null;
				float skillfloat = enemy.skeleton.FlipX ? 6.0f : -6.0f;

				anim = SpriteAnimationPool.Find("9th Slash");
				if(anim != null)
				{
					slash = anim.gameObject;
					anim.transform.position = new Vector3(parentTransform.transform.position.x + skillfloat, parentTransform.transform.position.y + 5.0f , parentTransform.transform.position.z);
				}
				else
				{
					slash = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, "9th Slash"), new Vector3(parentTransform.transform.position.x + skillfloat, parentTransform.transform.position.y + 5.0f , parentTransform.transform.position.z), Quaternion.identity);
				}
				EnemyBullet enemyBullet = slash.GetComponent<EnemyBullet>();
				enemyBullet.enemy = gameObject;
				enemyBullet.attackName = "Skill2";
				enemyBullet.isFromPet = false;
				enemyBullet.hasSkill1 = true;
				enemyBullet.CheckDirectAttack();
				enemyBullet.distance = enemy.skeleton.FlipX ? rangeDistance1 * 1.2f : - (rangeDistance1 * 1.2f);
				float distance = enemy.skeleton.FlipX ? transform.position.x + (rangeDistance1 * 1.2f) : transform.position.x - (rangeDistance1 * 1.2f);
				enemyBullet.origPosition = transform.position.x;
				enemyBullet.canMove = true;
				if(anim == null)
				{
					anim = slash.GetComponent<SpriteSheetAnimation>();
					SpriteAnimationPool.Add("9th Slash", anim);
				}
				else
					anim = slash.GetComponent<SpriteSheetAnimation>();
				anim.LocalScale = new Vector3(3f, 3f, 3f);
				anim.Init();
				if(enemy.skeleton.FlipX == true)
				{	anim.SetFlipX(true); }
				else
				{	anim.SetFlipX(false); }
				anim.StartAnim(distance, enemyBullet.bulletSpeed);
				// After launching, it waits the rest of the clip. For a 2.6 s Skill2,
				// SkillWaitTime is 2.0, so it waits 0.6 s.
				yield return new WaitForSeconds(Mathf.Abs(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration - SkillWaitTime(aniName)));
			}
			else if(aniName.Equals("Skill3"))
			{
				GameObject tornadoFlame = null;
				SpriteSheetAnimation anim = null;

				anim = SpriteAnimationPool.Find("9th TornadoFlame");
				if(anim != null)
				{
					tornadoFlame = anim.gameObject;
					// The tornado is placed 0.5 units right of and 6 units above the parent, and
					// does not move.
					anim.transform.position = new Vector3(parentTransform.transform.position.x + 0.5f, parentTransform.transform.position.y + 6.0f , parentTransform.transform.position.z);
				}
				else
				{
					tornadoFlame = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, "9th TornadoFlame"), new Vector3(parentTransform.transform.position.x + 0.5f , parentTransform.transform.position.y + 6.0f , parentTransform.transform.position.z), Quaternion.identity);
				}
				EnemyBullet enemyBullet = tornadoFlame.GetComponent<EnemyBullet>();
				enemyBullet.enemy = gameObject;
				enemyBullet.attackName = "Skill3";
				enemyBullet.isFromPet = false;
				enemyBullet.hasSkill1 = true;
				enemyBullet.canMove = false;
				enemyBullet.CheckDirectAttack();
				if(anim == null)
				{
					anim = tornadoFlame.GetComponent<SpriteSheetAnimation>();
					SpriteAnimationPool.Add("9th TornadoFlame", anim);
				}
				else
					anim = tornadoFlame.GetComponent<SpriteSheetAnimation>();
				anim.LocalScale = new Vector3(3f, 3f, 3f);
				anim.Init();
				anim.StartAnim(0f,0f);
				yield return new WaitForSeconds(Mathf.Abs(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration - SkillWaitTime(aniName)));
			}
		}
	}

	//거리에 따라 tag 바꿔주기
	public void TitanRange()
	{
		// Retags Titan between "EnemyLongMelee" and "EnemyMaxRange", which MoveEnemy and
		// EnemyAttackAnim read. It uses horizontal distance only. Pets are measured from their own
		// position, players from their parent.
		GameObject closest = null, closestPet = null, closestTarget = null;
		GameObject[] arrPetObject = null, arrTarget = null;
		float distanceClosest = Mathf.Infinity, distanceClosestPet = Mathf.Infinity;
		arrPetObject = GameObject.FindGameObjectsWithTag("PetObject");
		Vector3 position = transform.parent.position;
		
		//태그 이름이 PetObject일떄만 추적
		foreach(GameObject petobj in arrPetObject)
		{
			//위치에 따라서 타겟 선정하기
			float curDistance = Mathf.Abs(petobj.transform.position.x - transform.parent.position.x);
			if (curDistance < distanceClosestPet)
			{
				closestPet = petobj;
				distanceClosestPet = curDistance;
			}
		}

		if(PhotonNetwork.connected)
			arrTarget = GameObject.FindGameObjectsWithTag("Player");
		
		if(PhotonNetwork.connected)
			foreach(GameObject targetObj in arrTarget)
			{
				// Online, dead players are ignored. Offline, the Player-tagged object is looked up
				// again on every call and stored as Player.
				if(targetObj.GetComponent<PlayerController>().playerHp <= 0f)
					continue;
					
				Vector3 diff = (targetObj.transform.parent.position - position);
				float curDistance = Mathf.Abs(diff.x);
				
				if (curDistance < distanceClosest)
				{
					closestTarget = targetObj;
					distanceClosest = curDistance;
				}
			}
		else
		{
			Player = GameObject.FindWithTag("Player");
			float curDistance = Mathf.Abs(Player.transform.parent.position.x - transform.parent.position.x);
			if (curDistance < distanceClosest)
			{
				closestTarget = Player;
				distanceClosest = curDistance;
			}
		}

			//펫이 없을시
			if(distanceClosestPet == Mathf.Infinity)
			{
				// No pets: a player within rangeDistance2 always forces "EnemyLongMelee", even if
				// the tag was already switched. Otherwise a 0 to 2 roll gives "EnemyMaxRange" two
				// times in three and "EnemyLongMelee" one time in three, applied once per
				// IsTagSwitch cycle.
				int rand = Random.Range(0, 3);

				if(distanceClosest < rangeDistance2)
				{
					this.gameObject.tag = "EnemyLongMelee";
				}
				//아닐경우 Random으로 돌림
				else
				{
					if(rand == 0 || rand == 1)
					{
						if(IsTagSwitch == false)
						{
							this.gameObject.tag = "EnemyMaxRange";
							IsTagSwitch = true;
						}
					}
					else
					{
						if(IsTagSwitch == false)
						{
							this.gameObject.tag = "EnemyLongMelee";
							IsTagSwitch = true;
						}
					}
				}
			}
			else
			{
				int rand = Random.Range(0, 3);
				
				// With pets present, the nearer of the closest player and closest pet is used; a
				// tie goes to the player.
				if(distanceClosest <= distanceClosestPet)
				{
					closest = closestTarget;
				}
				else
				{
					closest = closestPet;	
				}
				
				// With rangeDistance2 = 5, a target 3 units away gives "EnemyLongMelee" two times
				// in three (once per switch cycle). A target beyond 5 units always gives
				// "EnemyMaxRange".
				if(Mathf.Abs(closest.transform.position.x - position.x) <= rangeDistance2 )
				{
					if(rand == 0 || rand == 1)
					{
						if(IsTagSwitch == false)
						{
							this.gameObject.tag = "EnemyLongMelee";
							IsTagSwitch = true;
						}
					}
					else
					{
						if(IsTagSwitch == false)
						{
							this.gameObject.tag = "EnemyMaxRange";
							IsTagSwitch = true;
						}
					}
				}
				//범위가 아님
				else
				{
					//원거리로 변경
					this.gameObject.tag = "EnemyMaxRange";
				}
			}
	}

	public void OffStunEffect()
	{
		// Ends the stun both on this enemy and in the shared GameInformation.StunDuration, then
		// hides the stun effect.
		isStunFragment = false;
		stunDuration = GameInformation.StunDuration = 0;
		stunEffect.SetActive(false);
	}

	///<summary> 케이오스 게이트에서 적이 공격을 하는 방식을 셋팅하는 기능 </summary>
	public void SetChaosGateCastle(int _nValue)
	{
		// The argument is ignored. It caches the first Player-tagged and Castle-tagged objects for
		// SelectTargetChaosGate.
		m_pChaosGatePlayer = GameObject.FindWithTag("Player");
		m_pChaosGateCastle = GameObject.FindWithTag("Castle");
	}

	///<summary> 타겟(공격 목표)을 셋팅하는 기능 </summary>
	public void SelectTargetForest(int _nValue = 0)
	{
		// The argument is ignored, and the target becomes the first Player-tagged object found.
		Player = GameObject.FindWithTag("Player");
	}

	///<summary> 타겟(공격 목표)을 셋팅하는 기능 </summary>
	public void SelectTargetChaosGate(int _nValue = 0)
	{
		// Random.Range(0, 2) gives 0 or 1, so the player and castle are each picked half the time.
		// Both are null until SetChaosGateCastle has run.
		Player = ((Random.Range(0, 2) % 2) == 0 ? m_pChaosGatePlayer : m_pChaosGateCastle);
	}

	/// <summary>
	/// Point in a skill clip when King Flamberg's effect is released: half the clip for Skill1 and
	/// Skill3, clip / 1.3 for Skill2, and 0 for any other name. For example, a 2.6 s Skill2 gives
	/// 2.0 s.
	/// </summary>
	public float SkillWaitTime(string aniName)
	{
		if(aniName.Equals("Skill1"))
			return enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 2f;
		else if(aniName.Equals("Skill2"))
			return enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 1.3f;
		else if(aniName.Equals("Skill3"))
			return enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation(aniName).duration / 2f;
		else
			return 0f;
	}

	//몹들의 총알교체하기
	public void InstantiateBullet(string attackAnim)
    {
		// Digits and hyphens are removed to get the prefab base name, so "Anura-1" looks up
		// "AnuraBulletSprite". The pool key below uses the unstripped name.
		string name = Regex.Replace(this.name, @"[\d-]", string.Empty);
		GameObject bullet = null;
		SpriteSheetAnimation anim = null;

		// Each enemy name and attack pair has one pooled bullet. Once one exists it is reused
		// instead of instantiating a new one.
		anim = SpriteAnimationPool.Find( string.Format("{0}_{1}", this.name, attackAnim) );
		Debug.Log( anim );

		if(anim != null)
		{
			bullet = anim.gameObject;
		}
		else if(ForestMonsterType == eMonsterType.Boss)
		{
			// Bosses load their bullet from the stage-boss bundle.
			bullet = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, name + "BulletSprite"), gameObject.transform.position, Quaternion.identity);
		}
		else
		{
			GameObject bundle = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab( "https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/spritesheetprefab", GameInformation.SpriteSheetPrefabBundleVersion, name + "BulletSprite");
			// Normal monsters try the sprite-sheet bundle first and fall back to the stage-monster
			// bundle when that lookup returns null.
			bundle = bundle ?? AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/stagemonsterbundle", GameInformation.StageMonsterBundleVersion, name + "BulletSprite");
			bullet = Instantiate( bundle, gameObject.transform.position, Quaternion.identity );
		}
        
		if(bullet == null)
			return;

		// Spawn height depends on the monster: AirAttack enemies keep their own height, EndOfFrame
		// enemies use 4.6, popoco spawns 1.5 units to its left at -1, and everyone else spawns at
		// ground height 0.
		if(AirAttack.Contains(this.name))	// 날아가는 총알류
			bullet.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		else if(EndOfFrame.Contains(this.name))
			bullet.transform.position = new Vector3(transform.position.x, 4.6f, transform.position.z);
		else if(this.name.Equals("popoco"))
			bullet.transform.position = new Vector3(transform.position.x - 1.5f, -1.0f, transform.position.z);
		else
			bullet.transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		
		EnemyBullet enemyBullet = bullet.GetComponent<EnemyBullet>();
		enemyBullet.enemy = gameObject;
		enemyBullet.attackName = attackAnim;
		enemyBullet.isFromPet = false;
		enemyBullet.hasSkill1 = true;
		if(this.name.Equals("Gasha"))
			enemyBullet.baseOnDurationValue = attackAnim.Equals("Attack1") ? 0f : 0.83f;
		enemyBullet.CheckDirectAttack();
		// Signed travel along x: rangeDistance1 10 gives +12 when facing right (FlipX) and -12
		// otherwise. origPosition is the x it starts from.
		enemyBullet.distance = enemy.skeleton.FlipX ? rangeDistance1 * 1.2f : - (rangeDistance1 * 1.2f);
		enemyBullet.origPosition = transform.position.x;
		enemyBullet.canMove = true;
		if(anim == null)
		{
			// The first bullet for this key is registered in the pool, and later calls find and
			// reuse that same object.
			anim = bullet.GetComponent<SpriteSheetAnimation>();
			SpriteAnimationPool.Add( string.Format("{0}_{1}", this.name, attackAnim), anim );
		}
		else
			anim = bullet.GetComponent<SpriteSheetAnimation>();
		
		if(EndOfFrame.Contains(this.name))
		{
			anim.CustomEndOfFrame = true;
			anim.LocalScale = new Vector3(2.5f, 2.5f, 1f);
			anim.GetComponent<CapsuleCollider>().center = new Vector3(0, -2f, 0);
		}
		anim.explosionEffect = false;
		anim.SpriteName = string.Format("{0}_{1}", this.name, attackAnim);
		
		anim.Init();
		anim.SetFlipX(enemy.skeleton.FlipX);
		
		// Absolute x where the bullet's animation ends, computed with the same ±rangeDistance1 ×
		// 1.2 as above.
		float distance = enemy.skeleton.FlipX ? transform.position.x + (rangeDistance1 * 1.2f) : transform.position.x - (rangeDistance1 * 1.2f);
		
		// popoco's bullet is enlarged to 2.5, its collider is re-centred, and its name is passed
		// to StartAnim.
		if(this.name.Contains("popo"))
		{
			anim.LocalScale = new Vector3(2.5f, 2.5f, 2.5f);
			anim.GetComponent<CapsuleCollider>().center = new Vector3(0, 0, 0);
			anim.StartAnim(distance, enemyBullet.bulletSpeed, this.name);
		}
		else
			anim.StartAnim(distance, enemyBullet.bulletSpeed);

    }

	
	/// <summary>
	/// Bosses keep their running coroutines, such as skill cooldowns and effects, while normal
	/// monsters have all coroutines stopped. Dying plays once. UpdateMonsterDying runs locally with
	/// the parent's viewID and, when connected, on other clients too. The parent needs a PhotonView
	/// even offline, because the viewID is read unconditionally.
	/// </summary>
	public void EnemyDyingAnim()
	{
		if(ForestMonsterType != eMonsterType.Boss)
			StopAllCoroutines();

		enemyBehaviourEvent = EnemyBehaviourEvent.Dying;
		EnemyAnim(false, "Dying", 1f);

		if(PhotonNetwork.connected)
			transform.parent.GetComponent<PhotonView>().RPC("EnemyAnim", PhotonTargets.Others, new object[]{false, "Dying", 1f, transform.parent.GetComponent<PhotonView>().viewID});

		UpdateMonsterDying(transform.parent.GetComponent<PhotonView>().viewID);

		if(PhotonNetwork.connected)
			transform.parent.GetComponent<PhotonView>().RPC("UpdateMonsterDying", PhotonTargets.Others, new object[]{transform.parent.GetComponent<PhotonView>().viewID, 1f});
	}

	public void UpdateMonsterDying(int nViewID)
	{
		// Disables this enemy's collider so it takes no more hits, and removes it from the
		// player's list of enemies in the field.
		GetComponent<CapsuleCollider>().enabled = false;
		PlayerController.playerController.allEnemyInField.Remove(transform.gameObject);

		//맵이 끝났으면 enemyNeedToKill 이 0이 되므로 죽이는대로 모션을 느리게 만들어준다
		if(GameInformation.MonsterNeedToKill <= 1)
		{
			// When at most one kill is still needed, each death triggers the slow-motion effect.
			GeneratorParent.forestGenerator.SlowMotionWhenDying();
		}

		int rand = Random.Range(0, 5);

        // Hands removal timing to SelectForestType, which depends on the stage type.
        SelectForestType(nViewID);
	}

	/// <summary>
	/// Sets loop and timescale, and switches animation only if the skeleton has a clip with that
	/// name. A missing "Hit3" falls back to "Hit2". Any other missing name keeps the current clip,
	/// but the loop and timescale still change.
	/// </summary>
	public void EnemyAnim(bool loop, string anim, float timeScale)
	{
		enemy.loop = loop;
		Spine.Animation foundAnimation = enemy.state.Data.skeletonData.FindAnimation(anim);
		
		if (foundAnimation != null)
		{
			enemy.AnimationName = anim;
		}
		else if(anim.Equals("Hit3"))
		{
			anim = "Hit2";
			enemy.AnimationName = anim;
		}
		enemy.state.TimeScale = timeScale;
	}

	public void PhotonEnemyAnim(bool loop, string anim, float timesSale)
	{
		// Stops every coroutine and sets the Dying state whatever animation is requested.
		StopAllCoroutines();
		enemyBehaviourEvent = EnemyBehaviourEvent.Dying;
		EnemyAnim(loop, anim, timesSale);
	}

	public void setDefaultAfterDying()
	{
		// Puts the state back to WalkToPlayer.
		enemyBehaviourEvent = EnemyBehaviourEvent.WalkToPlayer;
	}


	public void HitEffects1(float randHitEffect)
	{
		// The hit effect is activated if needed. It is set to "Empty" before "Hit Effect N", so
		// the effect is assigned anew even when the same number repeats. For example, 2 plays "Hit
		// Effect 2" once, without looping.
		if(hitEffect.gameObject.activeInHierarchy == false)
			hitEffect.gameObject.SetActive(true);

		hitEffect.AnimationName = "Empty";
		hitEffect.loop = false;
		hitEffect.AnimationName = "Hit Effect " + randHitEffect;
	}

	public void EnemyDodgeDamage()
	{
		// Shows "Miss" in white in the first empty damage-text slot. If every slot is in use, no
		// text appears.
		MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem( );
		
		for(int index = 0; index < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; ++index)
        {
			if(MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[index] == null)
			{
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[index] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(spawnPointMonsterText.transform.position, "Miss");
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[index].DamageCounter.color = Color.white;
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[index].DamagePlayAnim(30, 0);
				break;
			}
        }
	}

	/// <summary>
	/// Combo 0 plays the push-back clip unless it is already playing. Combo 1 bounces only an enemy
	/// on the ground, and not one already lifted into Hit3 that the normal-attack rule still holds
	/// up.
	/// </summary>
	public void SwordBounceAttack(int attackCombo, bool isLowerPosition)
	{
		if(attackCombo == 0)	//primary attack repel
		{
			if(enemyBounceGround.IsPlaying("Push Back") == false)
			{
				// Before each clip, the parent is moved to this object's world position and the
				// local offset is zeroed, so the clip starts from where the enemy is now.
				transform.parent.position = transform.position;
				transform.localPosition = Vector3.zero;
				isPushBackPlaying = true;
				enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
				enemyBounceGround.Play("Push Back");
			}				
		}
		else if(attackCombo == 1)	//normal attack 1
		{
			if(enemyBounceGround.IsPlaying("Normal Attack One Ground") == false &&
                enemyBounceGround.IsPlaying("Normal Attack One Air") == false)
            {
				skillBounceSpeed = 0.6f;
				strengthBounce = 0;
				if(isLowerPosition == true)
				{
					if (string.IsNullOrEmpty(enemy.AnimationName) ||
						enemy.AnimationName.Equals("Hit3") == false ||
						isUpAlreadyByNormalAttack == true)
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneGround, "Normal Attack One Ground");
                        enemyBounceGround.Play("Normal Attack One Ground");
                    }
				}
			}
		}

        // Non-boss enemies on a connected non-master client mark themselves as bouncing.
        if (!ForestBoss.Contains(this.name) && PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
            isBouncing = true;
	}

	/// <summary>
	/// Plays the knockback clip for a player skill, picking ground or air variants and setting
	/// speed and strength per skill. The hit named "skill_last_damage_1" gets a separate final
	/// clip. With canBounce false it plays push back, or a Charge clip on enemies whose parent name
	/// starts with "Ar". Bosses with canBounce true get no clip. Connected non-master clients
	/// always set isBouncing.
	/// </summary>
	public void SkillBounceAttack(string skillNameUsed, string colName, bool canBounce, bool isLowerPosition, GameObject player)
	{
        if(canBounce == true)
		{
            if(!ForestBoss.Contains(this.name))
            {
                if(skillNameUsed == "Bash")
                {
                    skillBounceSpeed = 1f;

                    // The IsPlaying checks keep a clip from restarting on every hit of the same
                    // skill.
                    if(enemyBounceGround.IsPlaying("Bash") == false &&
                        enemyBounceGround.IsPlaying("Bash Air") == false)
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        if(isLowerPosition == true)
                        {
                            strengthBounce = 0;
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.bashBounceGround, "Bash");
                            enemyBounceGround.Play("Bash");
                        }
                        else
                        {
                            strengthBounce = 1;
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.bashBounceAir, "Bash Air");
                            enemyBounceGround.Play("Bash Air");
                        }
                    }
                }
                else if(skillNameUsed == "Sword Impact")
                {
                    // On the last hit while the enemy is airborne, only strengthBounce is set and
                    // no clip is played.
                    skillBounceSpeed = 0.5f;

                    //last skill needs to differ in terms of bounce
                    if(colName.Equals("skill_last_damage_1"))
                    {
                        if(enemyBounceGround.IsPlaying("Sword Impact Last") == false)
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;
                            isSkillBouncePlaying = true;
                            if(isLowerPosition == true)
                            {
                                strengthBounce = 0;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.swordImpactLastBounceGround, "Sword Impact Last");
                                enemyBounceGround.Play("Sword Impact Last");
                            }
                            else		//enemy on the air
                            {
                                strengthBounce = 1;
                            }
                        }
                    }
                    else
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        if(isLowerPosition == true)
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.swordImpactBounceGround, "Sword Impact");
                            enemyBounceGround.Play("Sword Impact");
                        }
                        else		//enemy on air
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.swordImpactBounceAir, "Sword Impact Air");
                            enemyBounceGround.Play("Sword Impact Air");
                        }
                    }
                }
                else if(skillNameUsed == "Charge")
                {
                    //to prevent charge anim from looping
                    if(enemyBounceGround.IsPlaying("Charge") == false)
                    {
                        isStun = true;
                        skillBounceSpeed = 1.2f;
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        // The camera shakes only offline or on the master, and not while a pet cut
                        // scene has children on its canvas.
                        if(PhotonNetwork.connected == false ||
                            (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true))
                        {
                            if(CameraShake.cameraShake.cameraShakeAnim.IsPlaying("Charge") == false &&
                                GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0)
                            {
                                CameraShake.cameraShake.OrigPos("Charge");
                            }
                        }

                        if(isLowerPosition == true)
                        {
                            strengthBounce = 0;
                            // Charge knocks the enemy back only if it stands on the side the
                            // player is facing: right of the player when the player's FlipX is
                            // true, left of the player otherwise.
                            if(player.GetComponent<PlayerController>().player.skeleton.FlipX == true)
                            {
                                if(transform.position.x > player.transform.parent.position.x)
                                {
                                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Charge");
                                    enemyBounceGround.Play("Charge");
                                }
                            }
                            else
                            {
                                if(transform.position.x < player.transform.parent.position.x)
                                {
                                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Charge");
                                    enemyBounceGround.Play("Charge");
                                }
                            }      
                        }
                        else		//enemy on air
                        {
                            strengthBounce = 2;
                            if(player.GetComponent<PlayerController>().player.skeleton.FlipX == true)
                            {
                                if(transform.position.x > player.transform.parent.position.x)
                                {
                                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
                                    enemyBounceGround.Play("Charge Air");
                                }
                            }
                            else
                            {
                                if(transform.position.x < player.transform.parent.position.x)
                                {
                                    enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
                                    enemyBounceGround.Play("Charge Air");
                                }
                            }      
                        }
                        // The player's charge animation is stopped once it has hit an enemy.
                        if(player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().isPlaying == true)
                            player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().Stop();
                    }
                }
                else if(skillNameUsed == "Sword Cannon")
                {
                    skillBounceSpeed = 1f;

                    if(enemyBounceGround.IsPlaying("Sword Cannon") == false)
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceGround, "Sword Cannon");		// Note: using charge bounce ground only
                        enemyBounceGround.Play("Sword Cannon");
                    }
                }
                else if(skillNameUsed == "Raging Force")
                {
                    skillBounceSpeed = 1.7f;
                    //last skill needs to differ in terms of bounce
                    if(colName.Equals("skill_last_damage_1"))
                    {
                        if(enemyBounceGround.IsPlaying("Raging Force Last") == false &&
                            enemyBounceGround.IsPlaying("Raging Force Last Air") == false)
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;
                            isSkillBouncePlaying = true;
                            if(isLowerPosition == true)
                            {
                                strengthBounce = 0;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceLastBounceGround, "Raging Force Last");
                                enemyBounceGround.Play("Raging Force Last");
                            }
                            else		//enemy on the air
                            {
                                strengthBounce = 4;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceLastBounceAir, "Raging Force Last Air");
                                enemyBounceGround.Play("Raging Force Last Air");
                            }
                        }
                    }
                    else
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        if(isLowerPosition == true)
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceBounceGround, "Raging Force");
                            enemyBounceGround.Play("Raging Force");
                        }
                        else		//enemy on air
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.ragingForceBounceAir, "Raging Force Air");
                            enemyBounceGround.Play("Raging Force Air");
                        }
                    }
                }
                else if(skillNameUsed == "Blade Rain")
                {
                    // Blade Rain stuns the enemy on every hit. Its clips reuse the Energy Burst
                    // names, and its speed depends on ground or air.
                    isStun = true;
                    //last skill needs to differ in terms of bounce
                    if(colName.Equals("skill_last_damage_1"))
                    {
                        if(enemyBounceGround.IsPlaying("Energy Burst Last") == false &&
                            enemyBounceGround.IsPlaying("Energy Burst Last Air") == false)
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;
                            isSkillBouncePlaying = true;
                            skillBounceSpeed = 0.8f;
                            if(isLowerPosition == true)
                            {
                                strengthBounce = 0;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.energyBurstLastBounceGround, "Energy Burst Last");
                                enemyBounceGround.Play("Energy Burst Last");
                            }
                            else		//enemy on the air
                            {
                                strengthBounce = 1;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.energyBurstLastBounceAir, "Energy Burst Last Air");
                                enemyBounceGround.Play("Energy Burst Last Air");
                            }
                        }
                    }
                    else
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        if(isLowerPosition == true)
                        {
                            skillBounceSpeed = 0.8f;
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.energyBurstBounceGround, "Energy Burst");
                            enemyBounceGround.Play("Energy Burst");
                        }
                        else		//enemy on air
                        {
                            skillBounceSpeed = 0.5f;
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.energyBurstBounceAir, "Energy Burst Air");
                            enemyBounceGround.Play("Energy Burst Air");
                        }
                    }
                }
                else if(skillNameUsed == "Tornado Slash")
                {
                    skillBounceSpeed = 2.1f;
                    //last skill needs to differ in terms of bounce
                    if(colName.Equals("skill_last_damage_1"))
                    {
                        if(enemyBounceGround.IsPlaying("Shockwave Last") == false &&
                            enemyBounceGround.IsPlaying("Shockwave Last Air") == false)
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;
                            isSkillBouncePlaying = true;
                            if(isLowerPosition == true)
                            {
                                strengthBounce = 0;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveLastBounceGround, "Shockwave Last");
                                enemyBounceGround.Play("Shockwave Last");
                            }
                            else		//enemy on the air
                            {
                                strengthBounce = 2;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveLastBounceAir, "Shockwave Last Air");
                                enemyBounceGround.Play("Shockwave Last Air");
                            }
                        }
                    }
                    else
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        if(isLowerPosition == true)
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveBounceGround, "Shockwave");
                            enemyBounceGround.Play("Shockwave");
                        }
                        else		//enemy on air
                        {
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.shockwaveBounceAir, "Shockwave Air");
                            enemyBounceGround.Play("Shockwave Air");
                        }
                    }
                }
                else if(skillNameUsed == "Unlimited Blades")
                {
                    //to enable bounce on last skill for different skill
                    skillBounceSpeed = 6f;
                    if(colName.Equals("skill_last_damage_1") == false)
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        enemyBounceGround.AddClip(GeneratorParent.forestGenerator.unlimitedBladesBounceGround, "Unlimited Blades");
                        enemyBounceGround.Play("Unlimited Blades");
                    }
                    else
                    {
                        if(enemyBounceGround.IsPlaying("Unlimited Blades Last") == false &&
                            enemyBounceGround.IsPlaying("Unlimited Blades Air") == false)
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;
                            isSkillBouncePlaying = true;
                            //if last skill will hit the enemy on ground, 
                            if(transform.parent.localPosition.y == 0f)
                            {
                                strengthBounce = 0;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.unlimitedBladesLastBounceGround, "Unlimited Blades Last");
                                enemyBounceGround.Play("Unlimited Blades Last");
                            }
                            else		//final skill will hit the enemy on air
                            {
                                strengthBounce = 2;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.unlimitedBladesBounceAir, "Unlimited Blades Air");
                                enemyBounceGround.Play("Unlimited Blades Air");
                            }
                        }
                    }
                }
                else if(skillNameUsed == "Fatal Slash")
                {
                    skillBounceSpeed = 1.5f;

                    if(enemyBounceGround.IsPlaying("Fatal Slash") == false &&
                        enemyBounceGround.IsPlaying("Fatal Slash Air") == false)
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        if(isLowerPosition == true)
                        {
                            strengthBounce = 0;
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.FatalSlashBounceGround, "Fatal Slash");
                            enemyBounceGround.Play("Fatal Slash");
                        }
                        else
                        {
                            strengthBounce = 4;
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.FatalSlashBounceAir, "Fatal Slash Air");
                            enemyBounceGround.Play("Fatal Slash Air");
                        }
                    }
                }
                else if(skillNameUsed == "Madness")
                {
                    //last skill needs to differ in terms of bounce
                    if(colName.Equals("skill_last_damage_1"))
                    {
                        if(enemyBounceGround.IsPlaying("Madness Last") == false &&
                            enemyBounceGround.IsPlaying("Madness Last Air") == false)
                        {
                            transform.parent.position = transform.position;
                            transform.localPosition = Vector3.zero;
                            isSkillBouncePlaying = true;
                            skillBounceSpeed = 1f;
                            if(isLowerPosition == true)						// bounce ground
                            {
                                strengthBounce = 0;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessLastBounceGround, "Madness Last");
                                enemyBounceGround.Play("Madness Last");
                            }
                            else											// bounce air
                            {
                                strengthBounce = 2;
                                enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessLastBounceAir, "Madness Last Air");
                                enemyBounceGround.Play("Madness Last Air");
                            }
                        }
                    }
                    else						//regular madness bounce
                    {
                        transform.parent.position = transform.position;
                        transform.localPosition = Vector3.zero;
                        isSkillBouncePlaying = true;
                        if(isLowerPosition == true)					
                        {
                            skillBounceSpeed = 1f;
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessBounceGround, "Madness");
                            enemyBounceGround.Play("Madness");
                        }
                        else											// bounce air
                        {
                            skillBounceSpeed = 0.5f;
                            enemyBounceGround.AddClip(GeneratorParent.forestGenerator.madnessBounceAir, "Madness Air");
                            enemyBounceGround.Play("Madness Air");
                            // An airborne Madness hit also starts Hit3 at 2.4 s into its track.
                            enemy.state.SetAnimation(0, "Hit3", false).TrackTime = 2.4f;
                        }
                    }
                }
            }
        }
		else
		{
			if(skillNameUsed == "Charge")
			{
				//kill charge player's animation
				if(player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().isPlaying == true)
					player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().Stop();
			}
			// Enemies whose parent name starts with "Ar" still react to unbounceable skills, with
			// a Charge Air clip or push back.
			if(transform.parent.name.Substring(0, 2).Equals("Ar"))
			{
				if(skillNameUsed == "Charge")
				{
					if(enemyBounceGround.IsPlaying("Charge") == false)
					{
						isStun = true;
						skillBounceSpeed = 1.2f;
						
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
                        if(PhotonNetwork.connected == false ||
                            (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true))
                        {
                            if(CameraShake.cameraShake.cameraShakeAnim.IsPlaying("Charge") == false &&
                                GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount == 0)
                            {
                                CameraShake.cameraShake.OrigPos("Charge");
                            }
                        }
						
						strengthBounce = 0;
						if(player.GetComponent<PlayerController>().player.skeleton.FlipX == true)
						{
							if(transform.position.x > player.transform.parent.position.x)
							{
								enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
								enemyBounceGround.Play("Charge Air");
							}
						}
						else
						{
							if(transform.position.x < player.transform.parent.position.x)
							{
								enemyBounceGround.AddClip(GeneratorParent.forestGenerator.chargeBounceAir, "Charge Air");
								enemyBounceGround.Play("Charge Air");
							}
						}      
						if(player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().isPlaying == true)
							player.GetComponent<PlayerController>().chargeObject.GetComponent<Animation>().Stop();
					}
				}
				else
				{
					if(enemyBounceGround.IsPlaying("Push Back") == false)
					{
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isPushBackPlaying = true;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
						enemyBounceGround.Play("Push Back");
					}
				}
			}
			else
			{
				if(enemyBounceGround.IsPlaying("Push Back") == false)
				{
					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isPushBackPlaying = true;
					enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
					enemyBounceGround.Play("Push Back");
				}
			}
		}

		if(PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
			isBouncing = true;
	}

	/// <summary>
	/// Picks the pet's knockback clip by substrings of the collider name. Agni, Lucy and Mia hits
	/// play nothing. Scarlett restarts its clip on every hit. Unknown names use the normal-attack
	/// clips. With canBounce false, push back plays.
	/// </summary>
	public void PetBounceAttack(string colName, bool canBounce, bool isLowerPosition)
	{
		//colName = agnisword, alexiabow, amunetstaff, blairdagger, deianeirabow, normalattack, lucycane, miashield, scarletbook
		if(canBounce)
		{
			if(colName.Contains("Agni"))
			{
			}
			else if(colName.Contains("Alexia"))
			{
				if(enemyBounceGround.IsPlaying("Alexia") == false && enemyBounceGround.IsPlaying("Alexia Air") == false)
				{
					skillBounceSpeed = 1f;

					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if(isLowerPosition == true)
					{
						strengthBounce = 0;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.alexiaBounceGround, "Alexia");
						enemyBounceGround.Play("Alexia");
					}
                    else
					{
						strengthBounce = 1;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.alexiaBounceAir, "Alexia Air");
						enemyBounceGround.Play("Alexia Air");
					}
				}
			}
			else if(colName.Contains("Amunet"))
			{
				if(enemyBounceGround.IsPlaying("Amunet") == false && enemyBounceGround.IsPlaying("Amunet Air") == false)
				{
					skillBounceSpeed = 1f;

					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if(isLowerPosition == true)
					{
						strengthBounce = 0;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.amunetBounceGround, "Amunet");
						enemyBounceGround.Play("Amunet");
					}
					else
					{
						strengthBounce = 2;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.amunetBounceAir, "Amunet Air");
						enemyBounceGround.Play("Amunet Air");
					}
				}
			}
			else if(colName.Contains("Blair"))
			{
				if(enemyBounceGround.IsPlaying("Blair") == false && enemyBounceGround.IsPlaying("Blair Air") == false)
				{
					skillBounceSpeed = 1f;

					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if(isLowerPosition == true)
					{
						strengthBounce = 0;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.blairBounceGround, "Blair");
						enemyBounceGround.Play("Blair");
					}
					else
					{
						strengthBounce = 2;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.blairBounceAir, "Blair Air");
						enemyBounceGround.Play("Blair Air");
					}
				}
			}
			else if(colName.Contains("Deianeira"))
			{
				if(enemyBounceGround.IsPlaying("Deianeira") == false && enemyBounceGround.IsPlaying("Deianeira Air") == false)
				{
					skillBounceSpeed = 1f;

					transform.parent.position = transform.position;
					transform.localPosition = Vector3.zero;
					isSkillBouncePlaying = true;
					if(isLowerPosition == true)
					{
						strengthBounce = 0;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.deianeiraBounceGround, "Deianeira");
						enemyBounceGround.Play("Deianeira");
					}
					else
					{
						strengthBounce = 2;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.deianeiraBounceAir, "Deianeira Air");
						enemyBounceGround.Play("Deianeira Air");
					}
				}
			}
			else if(colName.Contains("Lucy"))
			{
			}
			else if(colName.Contains("Mia"))
			{
			}
			else if (colName.Contains( "Scarlett")  )
			{
				skillBounceSpeed = 1f;
				
				transform.parent.position = transform.position;
				transform.localPosition = Vector3.zero;
				isSkillBouncePlaying = true;
				if(isLowerPosition == true)
				{
					strengthBounce = 0;
					enemyBounceGround.AddClip(GeneratorParent.forestGenerator.scarlettBounceGround, "Scarlett");
					enemyBounceGround.Play("Scarlett");
				}
				else
				{
					strengthBounce = 2;
					enemyBounceGround.AddClip(GeneratorParent.forestGenerator.scarlettBounceAir, "Scarlett Air");
					enemyBounceGround.Play("Scarlett Air");
				}
			}
			else
			{
				// The ground normal-attack clip is skipped for an enemy held in Hit3, under the
				// same rule as SwordBounceAttack.
				if(enemyBounceGround.IsPlaying("Normal Attack One Ground") == false && enemyBounceGround.IsPlaying("Normal Attack One Air") == false)
				{
					if(isLowerPosition == true)
					{
						if(string.IsNullOrEmpty(enemy.AnimationName) ||
							   enemy.AnimationName.Equals("Hit3") == false ||
							   isUpAlreadyByNormalAttack == true)
						{
							transform.parent.position = transform.position;
							transform.localPosition = Vector3.zero;
							isSkillBouncePlaying = true;
							enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneGround, "Normal Attack One Ground");
							enemyBounceGround.Play("Normal Attack One Ground");
						}
					}		// regular bounce, no need for strengthBounce
					else
					{
						transform.parent.position = transform.position;
						transform.localPosition = Vector3.zero;
						isSkillBouncePlaying = true;
						enemyBounceGround.AddClip(GeneratorParent.forestGenerator.normalAttackOneAir, "Normal Attack One Air");
						enemyBounceGround.Play("Normal Attack One Air");
					}
				}
			}
		}
		else
		{
			if(enemyBounceGround.IsPlaying("Push Back") == false)
			{
				transform.parent.position = transform.position;
				transform.localPosition = Vector3.zero;
				isPushBackPlaying = true;
				enemyBounceGround.AddClip(GeneratorParent.forestGenerator.pushBackBounceGround, "Push Back");
				enemyBounceGround.Play("Push Back");
			}
		}
	}

	/// <summary>
	/// The effect prefab name is the collider name without its last five characters plus
	/// "HitEffect", so "WarlockBullet" gives "WarlockHitEffect". A pooled copy is taken out of the
	/// pool before use; otherwise one is instantiated. The effect is flipped when the attacker is
	/// right of the enemy, and it copies the template hit effect's local placement.
	/// </summary>
	public void InstantiatePetHitEffect(string colName, float colPosition, GameObject col = null)
	{
		GameObject tempHitEffect;
		if(EnemySpawn.enemySpawn.petBulletPool.Count > 0 &&
			EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Equals(colName.Substring(0, (colName.Length - 5)) + "HitEffect")))
		{
			tempHitEffect = EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Equals(colName.Substring(0, (colName.Length - 5)) + "HitEffect"));
			tempHitEffect.gameObject.SetActive(true);
			EnemySpawn.enemySpawn.petBulletPool.Remove(tempHitEffect);
		}
		else
		{
			tempHitEffect = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, colName.Substring(0, (colName.Length - 5)) + "HitEffect"), gameObject.transform.position, Quaternion.identity);
		}

		if(transform.parent.position.x < colPosition)
		{
			tempHitEffect.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
		}

		// Parenting first makes the local scale and position copied from hitEffect line up with
		// the enemy.
		tempHitEffect.transform.parent = transform;
		tempHitEffect.transform.localScale = hitEffect.transform.localScale;
		tempHitEffect.transform.localPosition = hitEffect.transform.localPosition;

		if(!colName.Substring(0, (colName.Length - 5)).Equals("Warlock"))
		{
			// Effects other than Warlock are detached and start their own destruction. Warlock's
			// effect stays on the enemy and gets the pet and damage multiplier from the collider.
			// It reads these through the bullet when the collider is an EnemyBulletDamage.
			tempHitEffect.transform.parent = null;
			tempHitEffect.GetComponent<Pet_HitEffects>().StartDestroy();
		}
		else
		{
			if (col != null)
			{
				tempHitEffect.GetComponent<Pet_HitEffects>().enemy = gameObject;

				if (col.GetComponent<EnemyBulletDamage>() != null)
				{
					tempHitEffect.GetComponent<Pet_HitEffects>().pet =
						col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion;
					tempHitEffect.GetComponent<Pet_HitEffects>().multiplierDamage =
						col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<PetDamage>().ParentCompanion
							.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy;
				}
				else
				{
					tempHitEffect.GetComponent<Pet_HitEffects>().pet = col.GetComponent<PetDamage>().ParentCompanion;
					tempHitEffect.GetComponent<Pet_HitEffects>().multiplierDamage = col.GetComponent<PetDamage>()
						.ParentCompanion.GetComponent<Pet_ControlEvent>().PetSubtractHpToEnemy;
				}
			}
		}
	}

	/// <summary>
	/// Gets a skill hit effect from the pool or creates one, attaches it in front of the enemy and
	/// plays "Hit Effect 1". The pool lookup keys on the skill name currently stored in
	/// ControllerScreen, while the fallback below keys on the skillNameUsed argument. Offline or on
	/// the master it also starts ForestGenerator.CompleteHitAnimation.
	/// </summary>
	public void InstantiateSkillHitEffect(string skillNameUsed, bool isFlipX, GameObject hitter)
	{
		hitEffectObj = null;
		if(EnemySpawn.enemySpawn.SkillEffectAnimPool.Count > 0)
		{
			if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Bash")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("BashHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Sword Impact")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("SwordImpactHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Charge")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("ChargeHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Sword Cannon")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("SwordCannonHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Raging Force")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("RagingForceHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Tornado Slash")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("ShockwaveHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Blade Rain")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("EnergyBurstHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Unlimited Blades")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("UnlimitedBladesHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Fatal Slash")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("FatalSlashHit"));
			else if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Madness")
				hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find(x => x.name.Equals("MadnessHit"));

			// A found effect leaves the pool so two enemies cannot use it at once.
			if(hitEffectObj != null)
				EnemySpawn.enemySpawn.SkillEffectAnimPool.Remove(hitEffectObj);
			
		}
		if(hitEffectObj == null)
		{
			if(skillNameUsed == "Bash")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, skillNameUsed + "Hit"), gameObject.transform.position, Quaternion.identity);
				// Each new effect is named to match the pool lookup, for example "Tornado Slash"
				// becomes "ShockwaveHit" and "Blade Rain" becomes "EnergyBurstHit".
				hitEffectObj.name = "BashHit";
			}
			else if(skillNameUsed == "Sword Impact")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordImpactHit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.name = "SwordImpactHit";
			}
			else if(skillNameUsed == "Charge")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, skillNameUsed + "Hit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.transform.parent = transform;
				hitEffectObj.transform.position = new Vector3(transform.position.x, hitEffect.transform.position.y , transform.position.z - 0.5f );
				hitEffectObj.name = "ChargeHit";
			}
			else if(skillNameUsed == "Sword Cannon")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordCannonHit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.name = "SwordCannonHit";
			}
			else if(skillNameUsed == "Raging Force")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "RagingForceHit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.name = "RagingForceHit";
			}
			else if(skillNameUsed == "Tornado Slash")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ShockwaveHit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.name = "ShockwaveHit";
			}
			else if(skillNameUsed == "Blade Rain")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "EnergyBurstHit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.name = "EnergyBurstHit";
			}
			else if(skillNameUsed == "Unlimited Blades")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "UnlimitedBladesHit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.name = "UnlimitedBladesHit";
			}
			else if(skillNameUsed == "Fatal Slash")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FatalSlashHit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.name = "FatalSlashHit";
			}
			else if(skillNameUsed == "Madness")
			{
				hitEffectObj = (GameObject)Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.bundles.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, skillNameUsed + "Hit"), gameObject.transform.position, Quaternion.identity);
				hitEffectObj.name = "MadnessHit";
			}

			// Only newly created effects are marked as coming from a skill.
			hitEffectObj.GetComponent<HitEffectsTimer>().fromSkill = true;
		}

		if(hitEffectObj != null)
		{
			hitEffectObj.transform.parent = transform;
			// The effect sits at the template's height, 0.11 in front of it, so it draws over the
			// enemy.
			hitEffectObj.transform.position = new Vector3(transform.position.x, hitEffect.transform.position.y , hitEffect.transform.position.z - 0.11f);

			// Clearing the animation before reactivating it lets the same "Hit Effect 1" start
			// again on a reused object.
			hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName = null;
			hitEffectObj.gameObject.SetActive(true);
			hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName = "Hit Effect " + 1;
			hitEffectObj.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effect 1");
			hitEffectObj.GetComponent<SkeletonAnimation>().skeleton.FlipX = isFlipX;
		}

        if(PhotonNetwork.connected == false || 
            (PhotonNetwork.connected == true && PhotonNetwork.isMasterClient == true))
            StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(hitter, gameObject, hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName, hitEffectObj.gameObject));
	}

	/// <summary>
	/// Plays the hit reaction for non-boss enemies only. It stops all of the enemy's coroutines,
	/// cancelling any attack, skill wait or reserved-spot timer. It sets a knockback target 1.05 to
	/// 1.5 units away from the attacker's side, then chooses Hit1/Hit2 for plain hits or Hit3 for
	/// lifting hits. Each Hit1 or Hit2 completes with divisor 2.
	/// </summary>
	public void EnemyHitAnim(string name, string tagOfObject, float colPosition, string colName, int randomForHit12, int randomForHit3, string playerComboAttack = "")
	{
		/* parameters explanation
		 * 1. name - determines whether the attack was a pet or a player's
		 * 2. tagOfObject - determines whether if it were the sword attack or the skill that hit
		 * 3. colPosition - object position for hit animation left or right determination
		 * 4. colName - name of the attacking skill
		 * 5. randomForHit12 - for enemy receiving regular hits only see EnemyHitAnim
		 * 6. randomForHit3 - only for enemies who gets bounced while receiving a normal attack
		 */
        if(!ForestBoss.Contains(this.name))
        {
            if(!gameObject.activeSelf)
                return;
            StopAllCoroutines();
            //if it's hit by player(not pet)
            if(name == "Player")
            {
                // A negative difference means the attacker is to the right, so the enemy is pushed
                // left. Both branches use the same range.
                if(transform.parent.position.x - colPosition < 0f)
                    tempPos = transform.parent.position.x - UnityEngine.Random.Range(1.05f, 1.5f);
                else
                    tempPos = transform.parent.position.x + UnityEngine.Random.Range(1.05f, 1.5f);
            }
            else
            {
                if(transform.parent.position.x - colPosition < 0f)
                    tempPos = transform.parent.position.x - UnityEngine.Random.Range(1.05f, 1.5f);
                else
                    tempPos = transform.parent.position.x + UnityEngine.Random.Range(1.05f, 1.5f);
            }

            //and, if the attacker is a pet, then enemy hit animation Hit1 or Hit2 (since Hit3 animation is for enemy who gets pushed up giving the player a chance to attack by the enemy's side)
            //   no matter whether the attack is on the ground or at the air.
            if(tagOfObject == "skill")
            {
                enemyBehaviourEvent = EnemyBehaviourEvent.Hit;
                enemy.AnimationName = null;

                // With isCanBounce true, skill hits lift the enemy into Hit3. The exceptions are
                // Tornado Slash and Blade Rain, whose hits before "skill_last_damage_1" play Hit1
                // or Hit2. With isCanBounce false every skill hit plays Hit1 or Hit2.
                if(GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Tornado Slash" &&
                    colName.Equals("skill_last_damage_1") == false ||
                    (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Blade Rain" &&
                        colName.Equals("skill_last_damage_1") == false || isCanBounce == false))
                {
                    if(randomForHit12 == 0)
                    {
                        EnemyAnim(false, "Hit1", 1f);
                        StartCoroutine(CompleteAnim("Hit1", false, 2f));
                    }
                    else
                    {
                        EnemyAnim(false, "Hit2", 1f);
                        StartCoroutine(CompleteAnim("Hit2", false, 2f));
                    }
                }
                else	//last skill
                {
                    // randomForHit3 from 0 to 4 picks a Hit3 speed of 1.03, 1.05, 1.08, 1.1 or 1.
                    // The same value is the CompleteAnim divisor, so faster clips finish sooner.
                    if(randomForHit3 == 0)
                    {
                        EnemyAnim(false, "Hit3", 1.03f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1.03f));
                    }
                    else if(randomForHit3 == 1)
                    {
                        EnemyAnim(false, "Hit3", 1.05f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1.05f));
                    }
                    else if(randomForHit3 == 2)
                    {
                        EnemyAnim(false, "Hit3", 1.08f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1.08f));
                    }
                    else if(randomForHit3 == 3)
                    {
                        EnemyAnim(false, "Hit3", 1.1f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1.1f));
                    }
                    else if(randomForHit3 == 4)
                    {
                        EnemyAnim(false, "Hit3", 1f);
                        StartCoroutine(CompleteAnim("Hit3", false, 1f));
                    }
                }
            }
            else if(colName != "Nerissa" && name == "Pet" && this.name.Length >= 4 && this.name.Substring(this.name.Length - 4, 4).Equals("Boss") == false)
            {
                enemy.timeScale = 1f;
                enemyBehaviourEvent = EnemyBehaviourEvent.Hit;
                enemy.AnimationName = null;
                if(randomForHit12 == 0)
                {
                    EnemyAnim(false, "Hit1", 1f);
                    StartCoroutine(CompleteAnim("Hit1", false, 2f));
                }
                else
                {
                    EnemyAnim(false, "Hit2", 1f);
                    StartCoroutine(CompleteAnim("Hit2", false, 2f));
                }
            }
            else
            {
                // Guards against names shorter than four characters before checking for a "Boss"
                // suffix.
                int aniNameLength = this.name.Length - 4 < 0 ? 0 : this.name.Length - 4;
                if((tagOfObject == "skill" && this.name.Substring(aniNameLength).Equals("Boss")) || ((tagOfObject == "sword" || colName == "Nerissa") && this.name.Substring(aniNameLength).Equals("Boss") == false))	//no need to differentiate between sword and skill
                {
                    enemyBehaviourEvent = EnemyBehaviourEvent.Hit;

                    // A ground hit is any hit except the fourth combo attack while the enemy is
                    // below y = -1.9, or any hit when the enemy cannot bounce.
                    if((playerComboAttack.Equals("FourthdAttack") == false &&
                        transform.position.y < -1.9f)|| isCanBounce == false)	//normal attack, monster is on the ground
                    {
                        if (string.IsNullOrEmpty(enemy.AnimationName) ||
							enemy.AnimationName.Equals("Hit3") == false ||
							isUpAlreadyByNormalAttack == true)
                        {
							enemy.timeScale = 1f;
							enemy.AnimationName = null;
							if(randomForHit12 == 0)
							{
								EnemyAnim(false, "Hit1", 1f);
								StartCoroutine(CompleteAnim("Hit1", false, 2f));
							}
							else
							{
								EnemyAnim(false, "Hit2", 1f);
								StartCoroutine(CompleteAnim("Hit2", false, 2f));
							}
                        }
                        else
                        {
                            isUpAlreadyByNormalAttack = true;
                            enemy.timeScale = 1f;
                            // The first ground hit on an enemy playing Hit3 jumps that clip to 70%
                            // instead of restarting it.
                            enemy.state.SetAnimation(0, "Hit3", false).TrackTime = enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Hit3").duration * 0.7f;
                           
                            // mult = d / (d - 0.7d) = 1 / 0.3 ≈ 3.33, so CompleteAnim waits only
                            // the remaining 30%. A 1 s Hit3 finishes 0.3 s later.
                            float mult = enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Hit3").duration /(enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Hit3").duration -enemy.skeletonDataAsset.GetSkeletonData(true).FindAnimation("Hit3").duration * 0.7f);
                            StartCoroutine(CompleteAnim("Hit3", false, mult));
                        }
                    }
                    else	//counter attack, monster is on the air Hit3 randomly assigned
                    {
                        enemy.AnimationName = null;
                        if(randomForHit3 == 0)
                        {
                            EnemyAnim(false, "Hit3", 1.03f);
                            StartCoroutine(CompleteAnim("Hit3", false, 1.03f));
                        }
                        else if(randomForHit3 == 1)
                        {
                            EnemyAnim(false, "Hit3", 1.05f);
                            StartCoroutine(CompleteAnim("Hit3", false, 1.05f));
                        }
                        else if(randomForHit3 == 2)
                        {
                            EnemyAnim(false, "Hit3", 1.08f);
                            StartCoroutine(CompleteAnim("Hit3", false, 1.08f));
                        }
                        else if(randomForHit3 == 3)
                        {
                            EnemyAnim(false, "Hit3", 1.1f);
                            StartCoroutine(CompleteAnim("Hit3", false, 1.1f));
                        }
                        else if(randomForHit3 == 4)
                        {
                            EnemyAnim(false, "Hit3", 1f);
                            StartCoroutine(CompleteAnim("Hit3", false, 1f));
                        }
                        // An air hit clears the flag, so the next ground hit can again jump a Hit3
                        // forward.
                        isUpAlreadyByNormalAttack = false;
                    }
                }
            }
        }

	}

	public IEnumerator EntranceAnimationTimer()
	{
		// Fixed 1.5 s entrance delay, used instead of HoundSummonning's clip-based wait.
		yield return new WaitForSeconds(1.5f);
		isEntranceAnimDone = true;
	}
}
